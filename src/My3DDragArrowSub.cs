/*
 * Drives one drag-arrow handle: it highlights the handle by raising its material alpha while the
 * pointer is over it, hides it in 3D when it is seen at a steep angle, and passes press, drag and
 * release to the shared my3DDragArrow controller. Hover state is set by mouse events or by
 * raycasts from Update or from a finger-down. A finger-down while hovered sets isMouseDown and
 * begins the drag. Update then calls dragArrowUpdate every frame until a finger-up ends the drag.
 */
using System.Collections.Generic;
using UnityEngine;

public class My3DDragArrowSub : MonoBehaviour
{
    Material myMaterial;

    /// <summary>
    /// Alpha as a 0–1 fraction, so 70/255 is about 0.27 and the hover value of 150/255 is about
    /// 0.59.
    /// </summary>
    float defAlpha = 70 / 255f;
    float mouseOverAlpha = 150 / 255f;

    bool isMouseOver = false;
    bool isMouseDown = false;

    public GameObject beginGObj;
    public GameObject endGObj;
    public GameObject centerObj;

    void Start()
    {
        // Reading .material gives this renderer its own material, so changing its alpha does not
        // affect other handles.
        myMaterial = GetComponent<Renderer>().material;

        //choose standard shader
        try
        {
            List<string> str = new List<string>();
            str.Add("Intel(R) G41 Express Chipset");
            // Only on a listed graphics device, the Standard shader is switched into its
            // transparent blend setup so the alpha changes are visible. Any exception during this
            // is swallowed, and the original shader is kept.
            if (str.Contains(SystemInfo.graphicsDeviceName))
            {
                myMaterial.shader = Shader.Find("Standard");
                myMaterial.SetFloat("_Mode", 3);
                myMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                myMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                myMaterial.SetInt("_ZWrite", 0);
                myMaterial.DisableKeyword("_ALPHATEST_ON");
                myMaterial.EnableKeyword("_ALPHABLEND_ON");
                myMaterial.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                myMaterial.renderQueue = 3000;
            }
        }
        catch { }
    }

    private void Update()
    {
        if (ShareMethods.shareMethods!=null 
            && ShareMethods.shareMethods.my3DDragArrow!=null 
            && ShareMethods.shareMethods.my3DDragArrow.isOpen
            && ShareMethods.is3D)
        {
            // During a drag, the visibility check is skipped, so the handle cannot hide or lose
            // its collider partway through a drag.
            if (isMouseDown)
            {
                myMouseDrag();
            }
            else
            {
                Vector3 center = ShareMethods.EvnorenScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height/2, 0)
                    , GlobalObject.camera3D);
                float angle = 0f;
                if(beginGObj != null && endGObj != null)
                {
                    // The vertex passed here is beginGObj, so the angle is measured at the arrow's
                    // start, between the screen-centre world point and the arrow's end, and lies
                    // in 0–180 degrees.
                    angle = Angle(beginGObj.transform.position, center,endGObj.transform.position);
                }
                // Angles under 45 or over 135 (for example, 30) mean the arrow points nearly
                // toward or away from the view, so it is put on layer 15 with its collider off. An
                // angle of 90 takes the else branch. A NaN angle also goes to the else branch,
                // because both comparisons are false.
                if (angle % 180 > 135 || angle % 180 < 45)
                {
                    if(gameObject != null)
                    {
                        gameObject.layer = 15;
                    }
                    if(GetComponent<BoxCollider>()!=null)
                    {
                        GetComponent<BoxCollider>().enabled = false;
                        if(centerObj!= null)
                        {
                            centerObj.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (gameObject != null)
                    {
                        gameObject.layer = 0;
                    }
                    if (GetComponent<BoxCollider>() != null)
                    {
                        GetComponent<BoxCollider>().enabled = true;
                        if (centerObj != null)
                        {
                            centerObj.gameObject.SetActive(true);
                        }
                    }
                }
                // On Windows, hover is polled every frame by raycast, as well as through the
                // OnMouse events.
                if (ShareMethods.curDeviceType==MyDeviceType.Windows)
                {
                    MyCheckMouseEnter();
                }
            }
        }
        else if(DrawRoomScript.drawRoomScript.Arrow2D.activeSelf && ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            MyCheckMouseEnter();
        }
    }

    /// <summary>
    /// 计算角度
    /// </summary>
    /// <param name="cen">圆心</param>
    /// <param name="first">被求点</param>
    /// <param name="second">被求点</param>
    /// <returns>cen点与被求点的夹角 范围:0-180  </returns>
    float Angle(Vector3 cen, Vector3 first, Vector3 second)
    {
        float pi = 3.1415925f;
        float x1 = (first.x - cen.x);
        float y1 = first.y - cen.y;
        float z1 = (first.z - cen.z);
        float x2 = (second.x - cen.x);
        float y2 = (second.y - cen.y);
        float z2 = (second.z - cen.z);
        float d = (x1 * x2 + y1 * y2 + z1 * z2);
        float x = Mathf.Sqrt(x1 * x1 + y1 * y1 + z1 * z1);
        float y = Mathf.Sqrt(x2 * x2 + y2 * y2 + z2 * z2);
        // Acos of the normalised dot product gives radians, and the factor 180/pi converts them to
        // degrees. Coincident points make the divisor zero.
        float csAngle = (Mathf.Acos(d / (x * y)) * 180 / pi);//d/(x*y)=cos(A)，
        return csAngle;
    }

    //主动检测当前鼠标位置是否选中
    void MyCheckMouseEnter()
    {
        Camera currentCamera = ShareMethods.is3D ? GlobalObject.camera3D : GlobalObject.camera2D;

        Ray tempRay = ShareMethods.EvnorenScreenPointToRay(Input.mousePosition, currentCamera);
        RaycastHit[] hitMessageList;

        if (DrawCeilingPartition.current.isDrawCeilingState)
        {
            // Used as a mask, 1 << 22 keeps only hits on layer 22 while the ceiling-drawing state
            // is on.
            LayerMask ignoreLayer = 1 << 22;

            hitMessageList = Physics.RaycastAll(tempRay, 10000, ignoreLayer);
        }
        else
        {
            hitMessageList = Physics.RaycastAll(tempRay, 10000);
        }

        bool show = false;

        // Hits are read in array order. The first one that carries the arrow tag decides the
        // result: it counts only if it is this object, and any other tagged arrow stops the
        // search.
        for (int i = 0; i < hitMessageList.Length; i++)
        {
            RaycastHit rayHit = hitMessageList[i];

            string dragArrowTag = ShareMethods.is3D ? "3DDragArrow" : "2DArrow";

            if (rayHit.transform.CompareTag(dragArrowTag) && rayHit.transform.name == name)
            {
                show = true;
                break;
            }
            else if (rayHit.transform.CompareTag(dragArrowTag))
            {
                break;
            }
        }
        setMouseOverColor(show);
    }
    //触碰
    void OnFingerDown(FingerDownEvent gesture)
    {
        // Touch devices send no mouse-enter events, so hover is found by a raycast at the moment
        // of the touch.
        if (ShareMethods.curDeviceType != MyDeviceType.Windows)
        {
            MyCheckMouseEnter();
        }
        if (isMouseOver)
            myMouseDown();
    }
    void OnFingerUp(FingerUpEvent gesture)
    {
        if (isMouseOver)
            myMouseUp();
    }
    void setMouseOverColor(bool status)
    {
        // While the shared controller has a drag in progress, hover and colour are left as they
        // are, so the highlight stays on the dragged arrow.
        if (myMaterial != null 
            && ShareMethods.shareMethods.my3DDragArrow != null 
            && !ShareMethods.shareMethods.my3DDragArrow.beginDragArrow)
        {
            isMouseOver = status;
            // The hover flag is mirrored into the shared controller so it knows whether the
            // pointer is over an arrow.
            ShareMethods.shareMethods.my3DDragArrow.isOverArrow = status;

            if (isMouseOver)
            {
                // Only alpha changes; the RGB values of the current colour are kept.
                myMaterial.color = new Color(myMaterial.color.r,myMaterial.color.g,myMaterial.color.b, mouseOverAlpha);
            }
            else
            {
                myMaterial.color = new Color(myMaterial.color.r, myMaterial.color.g, myMaterial.color.b, defAlpha); 
            }
        }
    }
    void OnMouseEnter()
    {
        if (ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            setMouseOverColor(true);
        }
    }
    void OnMouseOver()
    {
        if (ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            setMouseOverColor(true);
        }
    }
    void OnMouseExit()
    {
        if (ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            setMouseOverColor(false);
        }
    }
    void myMouseDown()
    {
        if (isMouseOver)
        {
            if (ShareMethods.curDeviceType == MyDeviceType.Windows)
            {
                // On Windows, a drag starts only when the left button alone is held. Holding the
                // right or middle button as well cancels the press.
                if (!Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))//！鼠标左键
                {
                    return;
                }
            }

            // Setting isMouseDown switches Update from the visibility check to calling myMouseDrag
            // every frame.
            isMouseDown = true;
            setMouseOverColor(true);

            ShareMethods.shareMethods.my3DDragArrow.dragArrowBegin(gameObject);
        }
    }
    void myMouseDrag()
    {
        if (isMouseOver)
        {
            if (ShareMethods.curDeviceType == MyDeviceType.Windows)
            {
                // If the button check fails, the frame is skipped without ending the drag; only
                // myMouseUp clears isMouseDown.
                if (!Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))//！鼠标左键
                {
                    return;
                }
            }
            ShareMethods.shareMethods.my3DDragArrow.dragArrowUpdate();
        }
    }
    void myMouseUp()
    {
        if (isMouseOver)
        {
            // Clearing isMouseDown before dragArrowEnd returns Update to the visibility check on
            // the next frame.
            isMouseDown = false;
            ShareMethods.shareMethods.my3DDragArrow.dragArrowEnd();
            setMouseOverColor(false);
        }
    }
}
