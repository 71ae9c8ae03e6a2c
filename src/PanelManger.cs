/*
 * Static helpers for the scene's UI root, the object named MobileCanvas. GetRoot finds it, makes
 * sure it has a Canvas and a CanvasScaler, and sets the scaler to scale with screen size against
 * 1920x1080. LoadPanel uses the cached root to find a child panel, activate it and stretch it over
 * its parent. CombineInfo serialises layout-drawing options to JSON for CSencesController, and two
 * properties test whether the pointer is over UI.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelManger
{
    static GameObject root;
    private static Canvas canvas;
    public static CanvasScaler scaler;


    /// <summary>
    /// 获取根节点
    /// </summary>
    /// <returns></returns>
    public static GameObject GetRoot()
    {
        // Searches the scene on every call and overwrites the cached root, so a null result also
        // clears the cache.
        root = GameObject.Find("MobileCanvas");
        if (root == null)
            return null;
        canvas = root.GetComponent<Canvas>();
        if (canvas == null)
            canvas = root.AddComponent<Canvas>();
        if (canvas != null)
        {
            scaler = canvas.GetComponent<CanvasScaler>();
            if (scaler == null)
                scaler = canvas.gameObject.AddComponent<CanvasScaler>();
        }
        else
        {
            scaler = canvas.transform.gameObject.AddComponent<CanvasScaler>();
        }


        // Reapplied on every call, so each caller gets the 1920x1080 reference with screen-size
        // scaling.
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        scaler.referenceResolution = new Vector2(1920, 1080);
        return root;
    }


    /// <summary>
    /// 加载面板
    /// </summary>
    /// <returns>The panel.</returns>
    /// <param name="path">Path.</param>
    public static GameObject LoadPanel(string path)
    {
        // Fetches the root lazily; path is relative to the root transform and may name nested
        // children with slashes.
        if (root == null)
            GetRoot();
        GameObject panel = root.transform.Find(path).gameObject;
        panel.SetActive(true);
        RectTransform r = panel.GetComponent<RectTransform>();
        // Zero inset and zero size at the left and top edges leave all offsets at zero, so
        // widening the anchors to 0..1 next makes the panel fill its parent exactly.
        r.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
        r.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
        r.anchorMin = Vector2.zero;
        r.anchorMax = Vector2.one;
        panel.transform.localEulerAngles = Vector3.zero;
        panel.transform.localScale = Vector3.one;
        return panel;
    }

    //合并平面图
    public static void CombineInfo(int drawWay = 1, string scanJson = null, int mobileIndex = -1, string scanJsonID = null)
    {
        // With default Json.NET settings, null scanJson or scanJsonID become JSON nulls, and the
        // defaults drawWay 1 and mobileIndex -1 go in as numbers.
        string strDesignHouseLayoutInfo = JsonConvert.SerializeObject(new DesignHouseLayoutInfoData()
        {
            ProvideVersion = drawWay,
            ScanningJsonUrl = scanJson,
            mobileSelectDrawType = mobileIndex,
            ScanningID = scanJsonID,
        });

        CSencesController.Instance.uiSelectDesignHouseLayoutInfo(strDesignHouseLayoutInfo);

    }


    /// <summary>
    /// 全透明检测法
    /// </summary>
    public static bool IsClickOnUGUI
    {
        get
        {
            // True when an EventSystem raycaster hits any object under the pointer, including
            // fully transparent graphics that are raycast targets.
            return EventSystem.current.IsPointerOverGameObject();
        }
    }


    /// <summary>
    /// 射线检测方法
    /// </summary>
    public static string IsClickOnUGUI_old
    {
        get
        {
            // Raycasts all UI at the mouse position and returns the topmost hit's name, then the
            // selected object's name as a fallback, or null when neither exists.
            PointerEventData eventData = new PointerEventData(EventSystem.current);

            Vector2 pos = Vector2.zero;

            pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            eventData.position = pos;

            List<RaycastResult> results = new List<RaycastResult>();

            EventSystem.current.RaycastAll(eventData, results);

            if (results.Count > 0)
            {
                return results[0].gameObject.name;
            }
            else if (EventSystem.current.currentSelectedGameObject != null)
            {
                return EventSystem.current.currentSelectedGameObject.name;
            }
            return null;
        }
    }
}
