/*
 * Three pointer-drag components for the product UI. DragProductItem drags a product icon into the
 * 2D plan or the 3D scene and reports start, move and end positions through CUserInterface.
 * DragRotationProduct turns a dial, either by preset buttons or by dragging around its center, and
 * reports the resulting z angle. DragSelectColor moves a marker over a color texture, copies the
 * sampled pixel into an Image, and on enable puts the marker on the pixel that matches the Image's
 * current color.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragProductItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int ID;
    Sprite sprite;
    private bool beginDrag=false;
    public System.Action<int> OnDragEnd;
    public bool canShow = false;
    public string guid;

    void Start()
    {
        sprite = transform.Find("Image").GetComponent<Image>().sprite;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // In 3D any product may be dragged. In 2D the product's category must not be limited to 3D
        // creation.
        Products goodInfo = CSencesController.Instance.fnGetProducts(ID.ToString());
        if (ShareMethods.is3D)
        {
            beginDrag = true;
        }
        else if (!ShareMethods.shareMethods.isOnlyCreateIn3D(goodInfo.CategoryID))
        {
            beginDrag = true;
        }



        if (beginDrag)
        {
            if (ShareMethods.is3D)
            {
                // Camera orbit rotation is turned off so the drag does not also turn the view.
                // OnEndDrag turns it back on.
                GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
            }
            // The sprite is read again at drag start, so the drag image uses whatever the Image
            // shows now.
            sprite = transform.Find("Image").GetComponent<Image>().sprite;
            DragImage.Instance.ShowItem(ID, sprite, true,canShow,guid);

            if (canShow)
            {
                if (!ShareMethods.is3D)
                {
                    // The guid identifies the item when it is non-empty; otherwise the numeric ID
                    // is used.
                    CUserInterface.userInterface.fnDragProduce2DStart(guid == null || guid == "" ? ID.ToString() : guid);
                }
                else
                {
                    CUserInterface.userInterface.fnDragProduce3DStart(guid == null || guid == "" ? ID.ToString() : guid);
                }
            }
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("此类产品不可以拖到2D平面图,请进入3D后重试", 0);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (beginDrag)
        {
            // The messages have the form "id_x_y". ID 12 at mouse (300, 200) gives "12_300_200".
            // The 3D move sends only "x_y", for example "300_200".
            string start2DInfo = string.Format("{0}_{1}_{2}", ID, Input.mousePosition.x, Input.mousePosition.y);
            string start3DInfo = string.Format("{0}_{1}", Input.mousePosition.x, Input.mousePosition.y);
            string start2DInfoNew = string.Format("{0}_{1}_{2}", guid, Input.mousePosition.x, Input.mousePosition.y);
            if (canShow)
            {
                if (!ShareMethods.is3D)
                {
                    CUserInterface.userInterface.fnMoveingProduce2D(guid == null || guid == "" ? start2DInfo : start2DInfoNew);
                }
                else
                {
                    CUserInterface.userInterface.fnMoveingProduce3D(start3DInfo);
                }
            }



            // This is set on every drag frame while the drag is active.
            DrawRoomScript.drawRoomScript.SetCursDragStatus(true);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (beginDrag)
        {
            string end2DInfo = string.Format("{0}_{1}_{2}", ID, Input.mousePosition.x, Input.mousePosition.y);
            // Despite its name, end3DInfo holds the guid form "guid_x_y". It is sent in both 2D
            // and 3D whenever the guid is non-empty.
            string end3DInfo = string.Format("{0}_{1}_{2}", guid, Input.mousePosition.x, Input.mousePosition.y);

            if (canShow)
            {
                if (!string.IsNullOrEmpty(guid))
                {
                    // The group details are fetched asynchronously, so the drag-end calls below
                    // are made before the download is stored and announced.
                    PCController.pcController.personGroupsDetailOnline(guid, (bool n, FavrioutGroupsDetailReponseData tempData) =>
                    {
                        if (n && tempData.IsOperationSuccess)
                        {
                            PCDatabase.pcDatabase.InsertFavrioutGroup(tempData.Result);

                            CUserInterface.userInterface.GruopDownloaded(guid);
                        }
                    });
                }
                if (!ShareMethods.is3D)
                {
                    CUserInterface.userInterface.fnDragProduce2DEnd(guid == null || guid == "" ? end2DInfo : end3DInfo);
                }
                else
                {
                    CUserInterface.userInterface.fnDragProduce3DEnd(guid == null || guid == "" ? end2DInfo : end3DInfo);
                }
            }

            if (eventData.pointerEnter != null)
            {
                List<RaycastResult> objectsHit = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, objectsHit);

                // One raycast hit or none leads to End(true); more hits only hide the drag image.
                if (objectsHit.Count <= 1)
                {
                    DragImage.Instance.End(true);
                }
                else
                {
                    DragImage.Instance.Hide();
                }
            }


            if (ShareMethods.is3D)
            {
                GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
            }
            // beginDrag is reset, so the next drag must pass the check in OnBeginDrag again.
            beginDrag = false;
        }
        // This runs outside the check, so the drag status is cleared even when the drag was
        // refused at the start.
        DrawRoomScript.drawRoomScript.SetCursDragStatus(false);
    }
}

public class DragRotationProduct : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{

    /// <summary>
    /// This is the unit direction from the dial center to the pointer when the drag started. OnDrag
    /// measures rotation against it.
    /// </summary>
    public Vector3 originalDirect;
    public Vector3 orginAngle;

    public Button _0Btn;
    public Button _45Btn;
    public Button _90Btn;
    public Button _135Btn;
    public Button _180Btn;

    public Button _Del45Btn;
    public Button _Del90Btn;
    public Button _Del135Btn;
    /// <summary>
    /// 设置旋转角度返回给主页面进行查询操作
    /// </summary>
    public System.Action<float> RotationAngleHandle;
    public void Start()
    {
        _0Btn.onClick.AddListener(() => 
        {
            RotationHandle(0);

        });
        _45Btn.onClick.AddListener(() =>
        {
            RotationHandle(45);
        });
        _90Btn.onClick.AddListener(() =>
        {
            RotationHandle(90);
        });
        _135Btn.onClick.AddListener(() =>
        {
            RotationHandle(135);
        });
        _180Btn.onClick.AddListener(() =>
        {
            RotationHandle(180);
        });
        _Del45Btn.onClick.AddListener(() =>
        {
            RotationHandle(-45);
        });
        _Del90Btn.onClick.AddListener(() =>
        {
            RotationHandle(-90);
        });
        _Del135Btn.onClick.AddListener(() =>
        {
            RotationHandle(-135);
        });
    }

    /// <summary>
    /// A preset sets an absolute angle rather than adding to the current one. Unity reports
    /// localEulerAngles in 0 to 360, so -45 reaches the handler as 315.
    /// </summary>
    private void RotationHandle(float angle) 
    {
        transform.localEulerAngles = new Vector3(0, 0, angle);
        if (RotationAngleHandle != null)
        {
            RotationAngleHandle(transform.localEulerAngles.z);
        }
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        originalDirect = (Input.mousePosition - transform.position).normalized;
        // The starting rotation is stored so every OnDrag frame rotates from it, not from the
        // previous frame.
        orginAngle = transform.localEulerAngles;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 currentDirect = (Input.mousePosition - transform.position).normalized;
        float d = Vector3.Dot(originalDirect, currentDirect);//point product
        Vector3 c = Vector3.Cross(originalDirect, currentDirect); // cross product


        // The acos of the dot product gives the unsigned angle in 0 to 180, and the sign of the
        // cross product's z picks the direction. For a start of (1,0) and a current direction of
        // (0,1), the dot is 0, giving 90, and the cross z is 1, giving +90.
        float rotationAngle = Mathf.Acos(d);
        rotationAngle *= Mathf.Rad2Deg;//degree

        // Acos returns NaN when float error pushes the dot just outside -1 to 1. That frame is
        // skipped.
        if (!float.IsNaN(rotationAngle))
        {
            // The dial is reset to its starting rotation before Rotate is applied, so the total
            // turn equals the angle from the drag start.
            transform.localEulerAngles = orginAngle;
            if (c.z > 0)
            {
                transform.Rotate(new Vector3(0, 0, rotationAngle));
            }
            else
            {
                transform.Rotate(new Vector3(0, 0, -rotationAngle));
            }
            if (RotationAngleHandle != null)
            {
                RotationAngleHandle(transform.localEulerAngles.z);
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        originalDirect = (Input.mousePosition - transform.position).normalized;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A press also records the direction, so a drag that starts right after the press measures
        // from the pressed point.
        originalDirect = (Input.mousePosition - transform.position).normalized;
    }
}

public class DragSelectColor : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

    public RectTransform raw;
    public Texture2D texture;
    public Image image;

    float paretnHeight;
    float parentWidth;
    float width;
    float height;
    Vector3 _offset;
    void Awake()
    {
        // The texture comes from the parent RawImage. GetPixel and GetPixels32 need a readable
        // Texture2D, and the cast gives null for any other texture type.
        texture = transform.parent.GetComponent<RawImage>().mainTexture as Texture2D;
        width = GetComponent<RectTransform>().rect.width;
        height = GetComponent<RectTransform>().rect.height;
        parentWidth = raw.GetComponent<RectTransform>().rect.width;
        paretnHeight = raw.GetComponent<RectTransform>().rect.height;
    }
    void OnEnable()
    {
        // Each time the object is enabled, the marker moves to the texture pixel whose color
        // matches the Image.
        SetPostionByVector();
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The color is sampled before the marker moves, so each frame reads the pixel under the
        // previous position.
        GetColor();

        Vector3 localPos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, eventData.position, eventData.pressEventCamera, out localPos))
            this.transform.position = localPos;
    }

    public void OnEndDrag(PointerEventData eventData)
    {

    }

    private void GetColor()
    {
        Vector3 vector = raw.transform.InverseTransformPoint(transform.position);
        // The raw rect's local space is shifted by half its size so the center of the rect maps to
        // its middle. With a 256 by 256 rect, a local point of (0,0) samples pixel (128,128).
        Vector2 pos = new Vector2(vector.x + parentWidth / 2, vector.y + paretnHeight / 2);
        Color color = texture.GetPixel((int)pos.x, (int)pos.y);
        image.color = new Color(color.r, color.g, color.b, color.a);
    }

    private void SetPostionByVector()
    {
        Vector3 vector = GetVectorByColor(image.color);
        // This reverses that mapping with the texture's size instead of the rect's size. Pixel
        // (128,128) on a 256-pixel texture gives a local position of (0,0).
        transform.localPosition = new Vector3(vector.x - texture.width / 2, vector.y - texture.height / 2);
    }
    /// <summary>
    /// 通过颜色获取坐标向量
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    private Vector3 GetVectorByColor(Color color)
    {
        Vector3 vector = Vector3.zero;
        // Only the red, green and blue values are compared, and only pixels with alpha above 0 are
        // checked. If nothing matches, the result stays zero.
        Color32[] cs = texture.GetPixels32();
        for (int i = 0; i < texture.width; ++i)
        {
            for (int j = 0; j < texture.height; ++j)
            {
                Color32 c = cs[texture.width * j + i];
                if (c.a > 0)
                {
                    string a = string.Format("{0},{1},{2}", c.r, c.g, c.b);
                    // F0 rounds the scaled channels to whole numbers so they can be compared with
                    // the 0 to 255 values, for example 0.2 becomes "51".
                    string b = string.Format("{0:F0},{1:F0},{2:F0}", color.r * 255, color.g * 255, color.b * 255);
                    if (a.Equals(b))
                    {
                        vector = new Vector3(i, j, 0);
                        break;
                    }
                }
            }
        }
        return vector;
    }
}
