/*
 * Drags a light from the light list into the scene. It shows a floating copy of the item's sprite
 * on the parent canvas. When the drag ends, it builds an AddLightDto from lightData's defaults
 * plus the screen position, serialises it to JSON and sends it to the web layer through
 * fnAddLight. Cursor drag status and, in 3D mode, orbit camera rotation are toggled for the
 * duration of the drag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 拖动灯光
/// </summary>
public class DragLight : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    Dictionary<int, GameObject> m_DraggingIcons = new Dictionary<int, GameObject>();
    Dictionary<int, RectTransform> m_DraggingPlanes = new Dictionary<int, RectTransform>();


    public bool dragOnSurfaces = true;
    /// <summary>
    /// 灯类型信息
    /// </summary>
    public LightTypeData lightData;
    public void OnBeginDrag(PointerEventData eventData)
    {
        // These steps run before the button check, so a non-left drag still sets the cursor
        // status, stops rotation and clears the selected light, but creates no icon.
        DrawRoomScript.drawRoomScript.SetCursDragStatus(true);
        if (ShareMethods.is3D)
        {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
        }
        if (CHouse3D.cHouse3D != null)
            CHouse3D.cHouse3D.clearTapOneSelectLight();
        if (eventData.button != PointerEventData.InputButton.Left) return;
        Canvas canvas = FindInParents<Canvas>(gameObject);
        if (canvas == null)
            return;
        // Icons and planes are stored per pointerId.
        m_DraggingIcons[eventData.pointerId] = new GameObject("icon");

        m_DraggingIcons[eventData.pointerId].transform.SetParent(canvas.transform, false);
        m_DraggingIcons[eventData.pointerId].transform.SetAsLastSibling();

        var image = m_DraggingIcons[eventData.pointerId].AddComponent<Image>();
       CanvasGroup group= m_DraggingIcons[eventData.pointerId].AddComponent<CanvasGroup>();
        group.blocksRaycasts = true;
        // The icon sprite comes from the RenderDragLightPrefabNode on this same object.
        image.sprite = transform.GetComponent<RenderDragLightPrefabNode>().image.sprite;
     
        image.GetComponent<RectTransform>().sizeDelta = new Vector2(90, 90);
        if (dragOnSurfaces)
            m_DraggingPlanes[eventData.pointerId] = transform as RectTransform;
        else
            m_DraggingPlanes[eventData.pointerId] = canvas.transform as RectTransform;

        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The key check skips pointers that never created an icon, such as right-button drags.
        if (m_DraggingIcons.ContainsKey(eventData.pointerId) && m_DraggingIcons[eventData.pointerId] != null)
            SetDraggedPosition(eventData);
    }

    void SetDraggedPosition(PointerEventData eventData)
    {
        if (dragOnSurfaces && eventData.pointerEnter != null && eventData.pointerEnter.transform as RectTransform != null)
            m_DraggingPlanes[eventData.pointerId] = eventData.pointerEnter.transform as RectTransform;

        var rt = m_DraggingIcons[eventData.pointerId].GetComponent<RectTransform>();
        Vector3 globalMousePos;
        // If projecting the screen point fails, the icon keeps its last position.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlanes[eventData.pointerId], eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
            rt.rotation = m_DraggingPlanes[eventData.pointerId].rotation;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        DrawRoomScript.drawRoomScript.SetCursDragStatus(false);
        if (m_DraggingIcons.ContainsKey(eventData.pointerId) && m_DraggingIcons[eventData.pointerId] != null)
            Destroy(m_DraggingIcons[eventData.pointerId]);
        // The entry is set to null rather than removed; the next drag with this pointerId
        // overwrites it.
        m_DraggingIcons[eventData.pointerId] = null;
        AddLightDto dto = new AddLightDto();
        // The request is sent whenever lightData is set, independent of whether an icon was
        // created.
        if (lightData != null)
        {
            //上传颜色和强度修改成灯源的默认强度
            dto.LightType = lightData.LightType.ToString();
            dto.brightness = lightData.DefaultLight;
            // Position uses Input.mousePosition in the form "x_y", for example "640_360".
            string sendJson = string.Format("{0}_{1}", Input.mousePosition.x, Input.mousePosition.y);
            dto.pos = sendJson;
            dto.color = lightData.DefaultColor;
            dto.intensityType = lightData.intensityType;
            // Serialised with Newtonsoft.Json from the DTO's public members.
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dto);
            CUserInterface.userInterface.fnAddLight(json);//发送到web
        }

        if (ShareMethods.is3D)
        {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        }
    }



    /// <summary>
    /// Returns the first T on go or its nearest ancestor, or null if none exists.
    /// </summary>
    static public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        var comp = go.GetComponent<T>();

        if (comp != null)
            return comp;

        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }
}
