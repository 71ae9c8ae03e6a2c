/*
 * Shows a texture enlarged in a panel and lets the user zoom it with buttons or the mouse wheel.
 * ShowImage must run first. It fits the texture into a 1600 by 1000 box and sets CompareValue,
 * which BiggerImage, SmallerImage and CheckEnable use as the zoom bounds. Each zoom step resizes
 * the image and its content rect together, then updates which buttons can be pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
 using UnityEngine.UI;

/// <summary>
/// 图片 放大面板
/// </summary>
public class ChangePhotoBigShowPanel : MonoBehaviour
{
    private static ChangePhotoBigShowPanel instance;
    public Button CloseBtn;
    public Button BiggerBtn;
    public Button SmallerBtn;

    public RawImage ImageShow;
    public RectTransform imageTrans;
    public RectTransform ContentTrans;
    //图片原始大小
    int imageWidth;
    int imageHeight;
    //图片改变后大小
    Vector2 imageScale;
    //缩小比较值
    float CompareValue;

    //容器宽高
    Vector2 ContentVec = new Vector2(1600, 1000);


    /// <summary>
    /// The panel is created on first use from the BigShowPanel prefab, under PCCanvas in the PC3D
    /// scene and under Canvas otherwise. If that canvas isn't found, this returns null and the
    /// lookup is tried again on the next access.
    /// </summary>
    public static ChangePhotoBigShowPanel Instance
    {
        get
        {
            // Unity's overloaded null check treats a destroyed panel as null, so a fresh one is
            // instantiated.
            if (instance == null || instance.gameObject == null)
            {
                if (ZFTools.IsCurrentScene((int)ZFEnum.SceneType.PC3D))
                {
                    if (GameObject.Find("PCCanvas") != null)
                        instance = Instantiate(Resources.Load<GameObject>("PC/3D/BigShowPanel"), GameObject.Find("PCCanvas").transform).GetComponent<ChangePhotoBigShowPanel>();
                }
                else
                {
                    if (GameObject.Find("Canvas") != null)
                        instance = Instantiate(Resources.Load<GameObject>("PC/3D/BigShowPanel"), GameObject.Find("Canvas").transform).GetComponent<ChangePhotoBigShowPanel>();
                }
            }
            return instance;
        }
    }



    /// <summary>
    /// Buttons are wired once here; the mouse wheel in Update calls the same zoom methods.
    /// </summary>
    public void Awake()
    {
        CloseBtn.onClick.AddListener(() => { Close(); });
        BiggerBtn.onClick.AddListener(() => { BiggerImage(); });
        SmallerBtn.onClick.AddListener(() => { SmallerImage(); });
    }

    /// <summary>
    /// Each frame with scroll input makes one 10% step, so a fast scroll over several frames zooms
    /// several steps.
    /// </summary>
    public void Update()
    {
        //缩小
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            SmallerImage();
        }
        //放大
        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            BiggerImage();
        }
    }
   

    /// <summary>
    /// 获取上方UI名称。
    /// </summary>
    public string ClickUIname
    {
        // Returns the name of the topmost UI object under the mouse, else the currently selected
        // object, else null.
        get {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            //存储射线投射的结果。  
            List<RaycastResult> raycastResults = new List<RaycastResult>();
            // RaycastAll sorts its hits, so index 0 is the frontmost object.
            EventSystem.current.RaycastAll(eventData, raycastResults);
            //得到上一个点击的图片的名称  
            if (raycastResults.Count > 0)
            {
                if (raycastResults[0].gameObject != null)
                {
                    return raycastResults[0].gameObject.name;
                }
            }
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                return EventSystem.current.currentSelectedGameObject.name;
            }
            return null;
        }
    }

    //放大图片
    public void BiggerImage()
    {
        // The ceiling is checked before growing, so the last step can leave the width up to 10%
        // above 50 times CompareValue. With a 1600-wide fit, a width of 7999 grows to about 8799,
        // and CheckEnable then disables the button.
        if (imageTrans.sizeDelta.x < CompareValue * 50)
        {
            imageScale = imageScale + (imageScale * 0.1f);
            imageTrans.sizeDelta = imageScale;
            ContentTrans.sizeDelta = imageTrans.sizeDelta;
            CheckEnable();
        }
    }
    //缩小
    public void SmallerImage()
    {
        // The floor is also checked first, so the width can end just under CompareValue.
        if (imageTrans.sizeDelta.x > CompareValue)
        {
            // Divides by the factor that BiggerImage multiplies by, so one step out undoes one
            // step in.
            imageScale = imageScale / 1.1f;
            imageTrans.sizeDelta = imageScale;
            ContentTrans.sizeDelta = imageTrans.sizeDelta;
            CheckEnable();
        }
    }
    //开关检测
    public void CheckEnable()
    {
        // These bounds mirror the checks in BiggerImage and SmallerImage, so a button is disabled
        // exactly when its next press would do nothing.
        if (imageTrans.sizeDelta.x >= (CompareValue * 50))
            BiggerBtn.interactable = false;
        else BiggerBtn.interactable = true;
        if (imageTrans.sizeDelta.x <= CompareValue)
            SmallerBtn.interactable = false;
        else SmallerBtn.interactable = true;
    }


    public void ShowImage(Texture2D texture)
    {
        // A null texture leaves the panel and its previous zoom state as they were.
        if (texture == null) return;
        ImageShow.texture = texture;
        imageWidth = texture.width;
        imageHeight = texture.height;
        imageScale = new Vector2(imageWidth, imageHeight);
        // Zoom limits follow the fitted width, not the texture width: for a 1600-wide fitted
        // image the floor is 160 and the ceiling 8000 on the displayed width.

        if (imageWidth > imageHeight)
        {//横向
            // Landscape: the width fills 1600 and the height keeps the ratio, so 3200x1600 becomes
            // 1600x800.
            imageScale = new Vector2(ContentVec.x, imageHeight * ContentVec.x / imageWidth);
        }
        else
        {//纵向
            // Portrait or square: the height fills 1000, so 1000x2000 becomes 500x1000, with
            // CompareValue 50.
            imageScale = new Vector2(imageWidth * ContentVec.y / imageHeight , ContentVec.y);
        }
        imageTrans.sizeDelta = imageScale;
        ContentTrans.sizeDelta = imageTrans.sizeDelta;
        // This is recomputed for every image, so each new image starts from its fitted size with
        // fresh zoom bounds.
        CompareValue = imageScale.x * 0.1f;
        CheckEnable();
        gameObject.SetActive(true);
    }

    public void Close()
    {
        // This needs a UiappearAnmiEvent on the same object. The texture is cleared so the panel
        // stops referencing the image.
        GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        ImageShow.texture = null;
    }
}
