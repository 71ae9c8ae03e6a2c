/*
 * Runs a three-arrow 3D move gizmo that sits on one selected room product or light, moves it along
 * an axis or across a wall while the pointer is held, and shows the distance moved in millimetres.
 * openOrCloseDragArrow attaches the gizmo to a target, and setArrowStatus sets which arrows show
 * and how they turn. A drag runs dragArrowBegin, then dragArrowUpdate each frame, then
 * dragArrowEnd, which passes the final position to CHouse3D_Drag through reflushData. The drag
 * methods share the target fields (curGobj and the product, light and group objects), the previous
 * pointer point and the start position. FixedUpdate keeps the arrows a steady size on screen and
 * closes the gizmo once the selection is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class My3DDragArrow : MonoBehaviour
{
    [HideInInspector]
    public bool isOpen = false;
    [HideInInspector]
    public bool isOverArrow = false;
    [HideInInspector]
    public bool isRoomPro = true;
    /// <summary>
    /// After opening, curRoomPro or curLightDto is set but not both; curGroupProduct is only set
    /// together with a room product.
    /// </summary>
    private RoomProductDto curRoomPro;
    private LightDto curLightDto;
    private HouseGroupProduct curGroupProduct;
    private GameObject curGobj;
    private GameObject curXNT;

    /// <summary>
    /// Filled with the room height by setDragYDefValue, and only on WebGL and Android.
    /// </summary>
    private float roomMaxYNum = 0;
    [HideInInspector]
    public bool beginDragArrow = false;
    private GameObject curDragArrowGObj;

    public GameObject ArrowParent;

    /// <summary>
    /// wallL1 and wallL2 are two points on the camera ray through the pointer; wallV1 to wallV3 are
    /// three points fixed at drag begin that span the wall product's plane.
    /// </summary>
    private Vector3 wallL1;//相交直线
    private Vector3 wallL2;
    private Vector3 wallV1;//共面三点
    private Vector3 wallV2;
    private Vector3 wallV3;
    /// <summary>
    /// Offset from the ray/wall hit point to the object's position at drag begin, added back on
    /// each frame so the object keeps its grip point and does not jump onto the cursor.
    /// </summary>
    private Vector3 mouseOffset;
    /// <summary>
    /// World point under the pointer at the previous frame, so each dragArrowUpdate applies only
    /// the movement since the last frame.
    /// </summary>
    private Vector3 dragBeginV3 = Vector3.zero;
    /// <summary>
    /// Target's local position when the drag began; the millimetre readout is measured from it.
    /// </summary>
    private Vector3 oldLocalPosition = Vector3.zero;

    private GameObject arrowNumText;

    /// <summary>
    /// Opens the gizmo on clickGObj for a room product (optionally in a group) or a light, or
    /// closes it; a null object or no dto is treated as a close.
    /// </summary>
    public void openOrCloseDragArrow(bool open, GameObject clickGObj = null, RoomProductDto roomPro = null, LightDto lightDto = null, HouseGroupProduct groupProduct = null)
    {
        isOpen = open;
        // isOpen was just set to open, so this only tests open.
        if (open && isOpen)
        {
            // The readout object is looked up once and kept; on non-Windows devices its box and
            // font are made larger.
            if (arrowNumText == null)
            {
                arrowNumText = GameObject.Find("3DDragArrowNumber");
                if (ShareMethods.curDeviceType != MyDeviceType.Windows)
                {
                    RectTransform rt = arrowNumText.GetComponent<RectTransform>();
                    rt.sizeDelta = new Vector2(240, 60);
                    arrowNumText.GetComponentInChildren<Text>().fontSize = 30;
                }
            }
            curGobj = clickGObj;
            if (curGobj != null)
            {
                this.transform.localPosition = curGobj.transform.localPosition;
            	// When both roomPro and lightDto are passed, the product wins.
            	if (roomPro != null)
            	{
            		curLightDto = null;
            		isRoomPro = true;
            		curRoomPro = roomPro;
                if (groupProduct != null)
                {
                    curGroupProduct = groupProduct;
                }
                else
                {
                    curGroupProduct = null;
                }
            		setArrowStatus();
            	}
            	else if (lightDto != null)
            	{
            		curRoomPro = null;
                curGroupProduct = null;
            		isRoomPro = false;
            		curLightDto = lightDto;
            		setArrowStatus();
            	}
            	else
            	{
            		isOpen = false;
            	}
            }else{
                isOpen = false;
            }
        }
        if (!isOpen)
        {
            curRoomPro = null;
            curLightDto = null;
            curGobj = null;
            curGroupProduct = null;
            // Closing parks the gizmo far out of view instead of deactivating it, so the component
            // keeps running and can be reopened by moving it back.
            transform.localPosition = new Vector3(-10000, -10000, -10000);
        }
    }

    /// <summary>
    /// Moves the gizmo back onto its target after the target has been moved elsewhere;
    /// setArrowPosition does the same with extra null checks.
    /// </summary>
    public void setMyLocalPos()
    {
        if(curGobj != null && isOpen)
        {
            transform.localPosition = curGobj.transform.localPosition;
        }
    }
    private void setArrowStatus()
    {
        setMyScale();
        float fs = 0.25f;
        if (!isRoomPro)
        {
            fs = 0.1f;
        }

        GameObject front = ShareMethods.GetSubGameObjectBySubName(ArrowParent, "front");
        if (front != null)
        {
            front.transform.localPosition = new Vector3(fs, 0, 0);
            front.SetActive(true);
            // On non-Windows devices each arrow gets a fixed collider size for touch picking.
            if (ShareMethods.curDeviceType != MyDeviceType.Windows)
            {
                front.GetComponent<BoxCollider>().size = new Vector3(0.04f, 0.04f, 0.07f);
            }
            front.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        }
        GameObject up = ShareMethods.GetSubGameObjectBySubName(ArrowParent, "up");
        if (up != null)
        {
            up.transform.localPosition = new Vector3(0, fs, 0);
            up.SetActive(true);
            if (ShareMethods.curDeviceType != MyDeviceType.Windows)
            {
                up.GetComponent<BoxCollider>().size = new Vector3(0.04f, 0.04f, 0.07f);
            }
        }
        GameObject right = ShareMethods.GetSubGameObjectBySubName(ArrowParent, "right");
        if (right != null)
        {
            right.transform.localPosition = new Vector3(0, 0, fs);
            right.SetActive(true);
            if (ShareMethods.curDeviceType != MyDeviceType.Windows)
            {
                right.GetComponent<BoxCollider>().size = new Vector3(0.04f, 0.04f, 0.07f);
            }
        }
        // Rotation is reset first. Wall products take the object's rotation, and ceiling-hung
        // products keep zero rotation. Other non-group products turn to 180 - angle degrees of
        // yaw, so an angle of 0 gives 180 and an angle of 90 gives 90. Groups keep zero rotation
        // with all three arrows.
        this.transform.localRotation = Quaternion.Euler(0, 0, 0);
        if (this.isRoomPro && curRoomPro != null)
        {
            if (curRoomPro != null && curRoomPro.checkOnTheWall() && curGroupProduct == null)
            {
                this.transform.localRotation = curGobj.transform.localRotation;
                // A wall product is moved only within its wall plane, so the right (depth) arrow
                // and its center object are hidden. front is rolled 90 degrees. This happens only
                // when right carries My3DDragArrowSub.
                if (right != null && right.GetComponent<My3DDragArrowSub>() != null)
                {
                    GameObject centerObj = right.GetComponent<My3DDragArrowSub>().centerObj;
                    if (centerObj != null) { centerObj.SetActive(false); }
                    if (right != null) { right.SetActive(false); }
                    if (front != null)
                    {
                        front.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 90));
                    }
                }
                // Modeling walls also lose the up arrow, which leaves front as their only handle.
                if (curRoomPro.checkIsModelingWall())
                {
                    if (up != null && up.GetComponent<My3DDragArrowSub>() != null)
                    {
                        GameObject centerObj = up.GetComponent<My3DDragArrowSub>().centerObj;
                        if (centerObj != null) { centerObj.SetActive(false); }
                        up.SetActive(false);
                    }
                }
            }
            else if (curRoomPro != null && curRoomPro.checkHangCeilling() && curGroupProduct == null)
            {
                if (up != null && up.GetComponent<My3DDragArrowSub>() != null)
                {
                    GameObject centerObj = up.GetComponent<My3DDragArrowSub>().centerObj;
                    if (centerObj != null) { centerObj.SetActive(false); }
                    up.SetActive(false);
                }
            }
            else if(curGroupProduct == null )
            {
                this.transform.localRotation = Quaternion.Euler(new Vector3(0, -(float)curRoomPro.angle + 180, 0));
            }
        }
    }

    /// <summary>
    /// Same as setMyLocalPos, with extra checks that this component and its object still exist.
    /// </summary>
    public void setArrowPosition()
    {
        if (isOpen && curGobj != null && this != null && this.gameObject != null)
        {
            transform.localPosition = curGobj.transform.localPosition;
        }
    }

    /// <summary>
    /// 按下鼠标
    /// </summary>
    /// <param name="dragArrowGObj"></param>
    public void dragArrowBegin(GameObject dragArrowGObj)
    {
        if (dragArrowGObj != null && isOpen && this.transform != null && curGobj != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("dragArrowBegin 11 ", false);
            // The gizmo's screen depth is paired with the pointer's x and y, so the start point
            // lies at the same depth as the gizmo, as the points in dragArrowUpdate do.
            Vector3 projectedObjectPos = Camera.main.WorldToScreenPoint(this.transform.position);
            Vector3 currentScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, projectedObjectPos.z);
            ShareMethods.shareMethods.AddLogStrMessage("dragArrowBegin 11 aa", false);
            dragBeginV3 = ShareMethods.DiliScreenToWorldPoint(currentScreenSpace, Camera.main);
            beginDragArrow = true;
            curDragArrowGObj = dragArrowGObj;
            // Camera orbiting is turned off so the pointer drag does not also rotate the view;
            // dragArrowEnd turns it back on.
            GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
            GlobalObject.camera3D.GetComponent<TBOrbit>().isrotate = false;

            CHouse3D_Drag.lastPosition = curGobj.transform.position;

            ShareMethods.shareMethods.AddLogStrMessage("dragArrowBegin 11 bb", false);
            oldLocalPosition = curGobj.transform.localPosition;
            // For wall products, the wall plane is built from the object's position plus 10 units
            // along its local right and up. The camera ray is built from the camera to a point at
            // depth 100 under the pointer. Their hit point gives mouseOffset.
            if (isRoomPro && curRoomPro != null && curRoomPro.checkOnTheWall())
            {
                ShareMethods.shareMethods.AddLogStrMessage("dragArrowBegin 22 ", false);
                wallV1 = curGobj.transform.position;
                wallV2 = curGobj.transform.position + curGobj.transform.TransformDirection(Vector3.right * 10);
                wallV3 = curGobj.transform.position + curGobj.transform.TransformDirection(Vector3.up*10);

                wallL1 = GlobalObject.camera3D.transform.position;
                wallL2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100), GlobalObject.camera3D);

                Vector3 interpos =DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(wallL1, wallL2, wallV1, wallV2, wallV3);

                mouseOffset = curGobj.transform.position - interpos;

                setDragYDefValue();
            }
            else if (isRoomPro && curRoomPro != null  && curGroupProduct == null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("dragArrowBegin 33 ", false);
                CHouse2D_API.RecordOnProductsRelativePos(ShareMethods.GetProduct3DGObj(curRoomPro.gUID), true, false);
                setDragYDefValue();
            }
            ShareMethods.shareMethods.AddLogStrMessage("dragArrowBegin end" , false);
        }
    }
    private void setDragYDefValue()
    {
        if (ShareMethods.curDeviceType == MyDeviceType.WebGL || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            curXNT = ShareMethods.GetSubGameObjectOnAllChildrenBySubName(curGobj, "furniture_xnt");
            RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            roomMaxYNum = ShareMethods.returnRoomHeight(roomDto);
        }
    }

    /// <summary>
    /// 按下状态的刷新
    /// </summary>
    public void dragArrowUpdate()
    {
        if (this.transform == null || curGobj == null || curDragArrowGObj == null) { return; }
        Vector3 projectedObjectPos = Camera.main.WorldToScreenPoint(this.transform.position);
        Vector3 currentScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, projectedObjectPos.z);
        Vector3 pos = ShareMethods.DiliScreenToWorldPoint(currentScreenSpace, Camera.main);
        int realD = 0;
        if (curDragArrowGObj.name.ToLower() == "up")
        {
            float ddd = (pos.y - dragBeginV3.y);
            transform.position = new Vector3(transform.position.x, transform.position.y + ddd, transform.position.z);
            curGobj.transform.position = new Vector3(curGobj.transform.position.x, curGobj.transform.position.y + ddd, curGobj.transform.position.z);
            realD = (int)((curGobj.transform.localPosition.y - oldLocalPosition.y) * ShareMethods.exceptNum * 10);
            checkDragUpArrowProPosition(true);
        }
        else if (curDragArrowGObj.name.ToLower() == "right")
        {
            // Free-standing non-group products move along the arrow's own ground direction. The
            // previous and current points and the arrow tip go into furniturePanel local space.
            // Both pointer points are passed to GetVerticalIntersectionPoints against the line
            // through the object's and the arrow's XZ positions, and the difference of the two
            // results is the step.
            if (curRoomPro != null && !curRoomPro.checkOnTheWall() && !curRoomPro.checkHangCeilling() && curGroupProduct == null)
            {
                Vector3 pos2 = GlobalObject.furniturePanel.transform.InverseTransformPoint(dragBeginV3);
                Vector3 pos3 = GlobalObject.furniturePanel.transform.InverseTransformPoint(pos);
                Vector3 localArrowPos = GlobalObject.furniturePanel.transform.InverseTransformPoint(curDragArrowGObj.transform.position);

                Vector2 v2 = new Vector2(curGobj.transform.localPosition.x, curGobj.transform.localPosition.z);
                Vector2 v22 = new Vector2(localArrowPos.x, localArrowPos.z);
                
                Vector2 beginP = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(new Vector2(pos2.x, pos2.z), v2, v22);
                Vector2 endP = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(new Vector2(pos3.x, pos3.z), v2, v22);
                Vector2 posv2 = endP - beginP;

                // The assignment adds the delta to the local x and z, so the sum is
                // taken in local space; posv2 is a delta between two points projected onto the
                // arrow's ground line.
                transform.localPosition = new Vector3(transform.localPosition.x + posv2.x, transform.localPosition.y, transform.localPosition.z + posv2.y);
                curGobj.transform.localPosition = new Vector3(curGobj.transform.localPosition.x + posv2.x, curGobj.transform.localPosition.y, curGobj.transform.localPosition.z + posv2.y);
                // This readout is a distance from the start, so it never goes negative, unlike the
                // single-axis cases.
                realD = (int)(Vector3.Distance(oldLocalPosition, curGobj.transform.localPosition) * ShareMethods.exceptNum * 10);
            }
            else
            {
                // Wall, ceiling-hung and group targets move by the world z change instead.
                float ddd = pos.z - dragBeginV3.z;
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + ddd);
                curGobj.transform.position = new Vector3(curGobj.transform.position.x, curGobj.transform.position.y, curGobj.transform.position.z + ddd);
                realD = (int)((curGobj.transform.localPosition.z - oldLocalPosition.z) * ShareMethods.exceptNum * 10);
            }
        }
        else if (curDragArrowGObj.name.ToLower() == "front")
        {
            if (curRoomPro != null && !curRoomPro.checkOnTheWall() && !curRoomPro.checkHangCeilling() && curGroupProduct == null)
            {
                Vector3 pos2 = GlobalObject.furniturePanel.transform.InverseTransformPoint(dragBeginV3);
                Vector3 pos3 = GlobalObject.furniturePanel.transform.InverseTransformPoint(pos);
                Vector3 localArrowPos = GlobalObject.furniturePanel.transform.InverseTransformPoint(curDragArrowGObj.transform.position);

                Vector2 v2 = new Vector2(curGobj.transform.localPosition.x, curGobj.transform.localPosition.z);
                Vector2 v22 = new Vector2(localArrowPos.x, localArrowPos.z);
                
                Vector2 beginP = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(new Vector2(pos2.x, pos2.z), v2, v22);
                Vector2 endP = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(new Vector2(pos3.x, pos3.z), v2, v22);
                Vector2 posv2 = endP - beginP;

                transform.localPosition = new Vector3(transform.localPosition.x + posv2.x, transform.localPosition.y, transform.localPosition.z + posv2.y);
                curGobj.transform.localPosition = new Vector3(curGobj.transform.localPosition.x + posv2.x, curGobj.transform.localPosition.y, curGobj.transform.localPosition.z + posv2.y);
                realD = (int)(Vector3.Distance(oldLocalPosition, curGobj.transform.localPosition) * ShareMethods.exceptNum * 10);
            }
            else if (isRoomPro && curRoomPro.checkOnTheWall())
            {
                wallL1 = GlobalObject.camera3D.transform.position;
                wallL2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100), GlobalObject.camera3D);
                Vector3 interpos = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(wallL1, wallL2, wallV1, wallV2, wallV3);
                interpos = interpos + mouseOffset;
                transform.position = new Vector3(interpos.x, transform.position.y, interpos.z);
                curGobj.transform.position = new Vector3(interpos.x, curGobj.transform.position.y, interpos.z);
                realD = (int)(Vector3.Distance(oldLocalPosition, curGobj.transform.localPosition) * ShareMethods.exceptNum * 10);
            }
            else
            {
                // Other cases move by the world x change.
                float ddd = pos.x - dragBeginV3.x;
                transform.position = new Vector3(transform.position.x + ddd, transform.position.y, transform.position.z);
                curGobj.transform.position = new Vector3(curGobj.transform.position.x + ddd, curGobj.transform.position.y, curGobj.transform.position.z);
                realD = (int)((curGobj.transform.localPosition.x - oldLocalPosition.x) * ShareMethods.exceptNum * 10);
            }
        }
        if (arrowNumText != null)
        {
            // The readout is placed at the pointer's screen position.
            arrowNumText.GetComponent<InputField>().text = realD.ToString() + " mm";
            arrowNumText.transform.position = currentScreenSpace;
        }

        // Saving this frame's point makes the next delta incremental; reusing the start point
        // would add the whole distance again on every frame.
        dragBeginV3 = pos;
    }

    private void checkDragUpArrowProPosition(bool isDragUpdate)
    {
    }
    /// <summary>
    /// 从U3D发送指令通知Productpos 
    /// </summary>
    public void setUpArrowProductPositionToU3D(string json)
    {
        if (!string.IsNullOrEmpty(json))
        {
            if (json.Split('_').Length == 2)
            {
                string sendType = json.Split('_')[0];
                string rProGuid = json.Split('_')[1]; 
                GameObject product3DGObj = ShareMethods.GetProduct3DGObj(rProGuid);
                if (product3DGObj != null)
                {
                    GameObject xnt = ShareMethods.GetSubGameObjectOnAllChildrenBySubName(product3DGObj, "Furniture_XNT");
                    if (xnt != null)
                    {
                        bool isNotChange = false;
                        bool onTheWall = false;
                        // Height of the Furniture_XNT child's collider, from its world-space
                        // bounds.
                        float maxY = Mathf.Abs(xnt.GetComponent<BoxCollider>().bounds.max.y - xnt.GetComponent<BoxCollider>().bounds.min.y);
                        if (ShareMethods.GetProductDataByGUID(rProGuid) != null && curRoomPro != null && curRoomPro.checkOnTheWall())
                        {
                            onTheWall = true;
                        }
                        if (sendType == "0")
                        {
                            isNotChange = true;
                            if (onTheWall)
                            {
                                product3DGObj.transform.localPosition = new Vector3(product3DGObj.transform.localPosition.x, 0, product3DGObj.transform.localPosition.z);
                            }
                            else
                            {
                                product3DGObj.transform.localPosition = new Vector3(product3DGObj.transform.localPosition.x, 0, product3DGObj.transform.localPosition.z);
                            }
                        }
                        else if (sendType == "1")
                        {
                            isNotChange = true;
                            RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                            float maxdtoY = ShareMethods.returnRoomHeight(roomDto);
                            if (onTheWall)
                            {
                                product3DGObj.transform.localPosition = new Vector3(product3DGObj.transform.localPosition.x, maxdtoY - maxY, product3DGObj.transform.localPosition.z);
                            }
                            else
                            {
                                product3DGObj.transform.localPosition = new Vector3(product3DGObj.transform.localPosition.x, maxdtoY - maxY, product3DGObj.transform.localPosition.z);
                            }
                        }
                        // After a type "0" or "1" change, the new position is handed to
                        // moveEndReflushData when the child carries FurnitureInfo3D.
                        if (isNotChange)
                        {
                            if (xnt.GetComponent<FurnitureInfo3D>() != null)
                            {
                                if (product3DGObj != null && CHouse3D_Drag.current != null)
                                {
                                    FurnitureInfo3D furgi = xnt.GetComponent<FurnitureInfo3D>();
                                    CHouse3D_Drag.current.moveEndReflushData(furgi, product3DGObj.transform, xnt, true, false);
                                }
                            }
                        }
                    }
                }
            }
        }
        CheckCabinetCollider.set3DGobjDefTex(curGobj);
    }

    public void dragArrowEnd()
    {
        if (curDragArrowGObj != null && curDragArrowGObj.name.ToLower() == "up")
        {
            checkDragUpArrowProPosition(false);
        }
        string arrow = "";
        if(curDragArrowGObj != null)
        {
            arrow = curDragArrowGObj.name.ToLower();
        }
        curDragArrowGObj = null;
        beginDragArrow = false;
        GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;

        reflushData(arrow);
        if (arrowNumText != null)
        {
            arrowNumText.transform.position = new Vector3(-1000000 , 0, 0);
        }

    }
    private void reflushData(string arrow)
    {
        if (isRoomPro)
        {
            if (curGroupProduct != null)
            {
                if (curGobj != null && CHouse3D_Drag.current != null)
                {
                    CHouse3D_Drag.current.moveEndReflushData(null, curGobj.transform, curGobj, true, false);
                }
            } else if(curRoomPro != null)
            {
                GameObject xnt = ShareMethods.GetSubGameObjectOnAllChildrenBySubName(curGobj, "Furniture_XNT");
                if (xnt != null && xnt.GetComponent<FurnitureInfo3D>() != null)
                {
                    if (curGobj != null && CHouse3D_Drag.current != null)
                    {
                        FurnitureInfo3D furgi = xnt.GetComponent<FurnitureInfo3D>();
                        bool resizeSizeWithRoom = false;
                        CHouse3D_Drag.current.moveEndReflushData(furgi, curGobj.transform, xnt, true, resizeSizeWithRoom);
                    }
                }
            }
        }else if(!isRoomPro && curLightDto != null)
        {
            if (curGobj != null && CHouse3D_Drag.current != null)
            {
                CHouse3D_Drag.current.moveEndReflushLightData(curLightDto, curGobj.transform);
            }
        }
    }

    void FixedUpdate()
    {
        if (ShareMethods.is3D && isOpen)
        {
            setMyScale();
            if(DrawWallSizeInfo.current.currentObj == null && curRoomPro != null)
            {
                openOrCloseDragArrow(false, null, null, null, null);
                return;
            }
            if (CHouse3D.cHouse3D.curTapOneSelectLight == null && curLightDto != null)
            {
                openOrCloseDragArrow(false, null, null, null, null);
            }
        }
    }
    /// <summary>
    /// 设置arrow的缩放值
    /// </summary>
    private void setMyScale()
    {
        float scl = 1;
        float dis = Vector3.Distance(GlobalObject.camera3D.transform.position, ArrowParent.transform.position);
        if (ShareMethods.shareMethods != null && ShareMethods.shareMethods.my3DDragArrow != null && ShareMethods.shareMethods.my3DDragArrow.isRoomPro)
        {
            scl = 2 * dis;
        }
        else
        {
            scl = 1 * dis;
        }
        if (ArrowParent != null)
        {
            scl = scl / 6;
            ArrowParent.transform.localScale = new Vector3(scl, scl, scl);
        }
    }
    
}
