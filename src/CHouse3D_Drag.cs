/*
 * Moves objects in the 3D room view under a finger or mouse drag and writes the result back into
 * the scene's data objects. Each kind of drag runs as Begin, per-frame Update and End calls on one
 * shared instance: furniture, doors, windows, holes, groups, custom images, bodaxian items and
 * ceiling partitions go through OnDragMoveBegin, OnDragMoveUpDate and OnDragMoveEnd, while lights
 * and the QuanJingXiangJi object have their own three methods. Begin picks the target, stops
 * camera orbiting and builds a drag plane from three points (v1, v2, v3) plus the offset between
 * the grabbed point and the object's pivot. Update intersects the camera-to-finger line (l1, l2)
 * with that plane, removes the offset and applies per-type limits; End stores positions, margins
 * and undo records and turns orbiting back on. The mesh-snapping helpers raise or lower a product
 * onto other products' meshes during and after a drag, and setDoorTransform and isInRoomWall keep
 * wall openings on their wall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Dest.Math;
using DilitechUnityShare;



public class CHouse3D_Drag : MonoBehaviour
{
    /// <summary>
    /// Set back to false when OnDragMoveEnd finishes a drag. It is static, so it is one flag for
    /// the whole scene.
    /// </summary>
    public static bool isTriggerStay = false;
    /// <summary>
    /// Static switch read by OnDragMoveBegin, OnDragMoveUpDate and OnDragMoveEnd: while it is false
    /// none of them starts, moves or finishes a furniture-type drag.
    /// </summary>
    public static bool isEnabled = true;
    /// <summary>
    /// Highlight colour. setObjectColorWithChild remembers every object painted with exactly this
    /// colour in greenColorGObjs, so moveEndReflushData can paint those objects back to cWhite when
    /// a drag ends.
    /// </summary>
    public static Color overColor = new Color(0.58f, 0.79f, 0.53f);
    public static Color outColor = new Color(1.0f, 1.0f, 1.0f);
    public static Color cWhite = Color.white;
    /// <summary>
    /// Static list of objects currently painted with overColor. setObjectColorWithChild fills it;
    /// moveEndReflushData repaints its entries white and empties it when a drag with a
    /// FurnitureInfo3D target ends, skipping entries that have become null.
    /// </summary>
    private static List<GameObject> greenColorGObjs = new List<GameObject>();
    private Vector3 objPoint = Vector3.zero;
    /// <summary>
    /// Set back to zero when OnDragMoveEnd finishes a drag.
    /// </summary>
    private Vector3 wallPoint = Vector3.zero;
    /// <summary>
    /// Lower-cased tag that picks the branch in OnDragMoveUpDate and moveEndReflushData, e.g.
    /// "untagged", "wall", "customimage", "bodaxian", "bodaxianfenqu", "ceilingpartition" or
    /// "ceilingpartitionfloor". The light and camera drags store "MyLightTag" and "QuanJingXiangJi"
    /// with their capitals and compare them exactly. The Begin methods set it to null before
    /// looking for a new target.
    /// </summary>
    private string raytag = string.Empty;
    /// <summary>
    /// Local position of the dragged door, window or hole when the drag starts. setDoorTransform
    /// puts the object back here when the drop spot is rejected, and passes it as an "F6" string to
    /// the undo record when the drop is accepted.
    /// </summary>
    private Vector3 doorWinHoleOldV3 = Vector3.zero;
    /// <summary>
    /// World positions of vertices 0 and 3 of the zhuzi face mesh, taken in OnDragMoveBegin.
    /// isInRoomWall uses them, scaled by exceptNum, as the ends of the segment a product on a zhuzi
    /// may move along.
    /// </summary>
    private Vector3 dragOnZhuZimesh0 = Vector3.zero;
    private Vector3 dragOnZhuZimesh3 = Vector3.zero;

  /// <summary>
  /// Product sorts that may be set onto a category 22180 product while DrawRoomScript reports
  /// CurRoomhasDiTai above zero. The snapping helpers test membership here, and the result is also
  /// the filter flag passed to getOverLapProduct.
  /// </summary>
  ProduceSortList[] productsortList = new[] { ProduceSortList.defaultBedID, ProduceSortList.defaultHuanRaoZhuo, ProduceSortList.defaultHuanRaoYi,
    ProduceSortList.defaultCommon, ProduceSortList.defaultDiTanID , ProduceSortList.defaultSolriRel
    };

  /// <summary>
  /// Room centre returned by ShareMethods.GetRoomCenter for the room of the light being dragged;
  /// set in OnDragMyLightBegin.
  /// </summary>
  Vector2 curDragLightInRoomCenter=Vector2.zero;
    /// <summary>
    /// Last instance whose Awake ran, so other scripts reach the drag handler through this static
    /// field.
    /// </summary>
    public static CHouse3D_Drag current;
    [HideInInspector]
    public bool isDrag = false;
    /// <summary>
    /// Helper object created in OnDragMoveBegin for group and SolriRel drags as a sibling of the
    /// dragged object and placed at its stored data coordinate. Updates move it by frame deltas and
    /// copy its X and Z to currentObj, keeping currentObj's Y; OnDragMoveEnd destroys it.
    /// </summary>
    GameObject tempSolriRelObj;
    /// <summary>
    /// Transform that is actually moved. For products it is the grandparent of the hit collider
    /// object; for groups, SolriRel products, bodaxian items and ceiling partitions it is the
    /// object selected in DrawWallSizeInfo; for custom images the hit object itself.
    /// </summary>
    Transform currentObj;
    /// <summary>
    /// l1 is the camera position and l2 a world point 100 units along the ray through the finger;
    /// the line through them is what gets intersected with the drag plane.
    /// </summary>
    Vector3 l1;
    Vector3 l2;
    /// <summary>
    /// v1, v2 and v3 are three points spanning the drag plane: right and up from the pivot for
    /// wall-mounted items, which gives a vertical plane, and right and forward for the rest, which
    /// gives a horizontal one.
    /// </summary>
    Vector3 v1;
    Vector3 v2;
    Vector3 v3;
    /// <summary>
    /// Difference between where the plane was first hit and the object's pivot, so the object keeps
    /// its grab point under the finger instead of jumping its pivot there. For ceiling partitions
    /// it instead holds the finger's world point from the previous frame.
    /// </summary>
    Vector3 mouseOffset;
    /// <summary>
    /// Object carrying the drag's FurnitureInfo3D when it has one; its name is also read as the
    /// GUID of a group or custom image.
    /// </summary>
    GameObject currentXNT;
    /// <summary>
    /// realSize string of the data object, copied when a furniture, door, window or hole drag
    /// starts.
    /// </summary>
    string realSize;


    /// <summary>
    /// Data, 3D object and box-collider footprint (length and width) of the product being dragged.
    /// The footprint, multiplied by exceptNum, is the rectangle tested for overlaps in
    /// getOverLapProduct and getOverLapDiaoDing.
    /// </summary>
    private RoomProductDto _curMovePro;
    private GameObject _curMoveProGObj;
    private float _curMoveProGObjLength;
    private float _curMoveProGObjWidth;
    /// <summary>
    /// Door, window or hole data found in OnDragMoveBegin and cleared in OnDragMoveEnd;
    /// setDoorTransform picks its branch from which of them is set.
    /// </summary>
    private RoomWallDoorDto _curMoveDoor;
    private RoomWallWindowDto _curMoveWin;
    private RoomWallHoleDto _curMoveHole;
    /// <summary>
    /// Wall of the dragged opening, or of a product with a wallGUID; setDoorTransform and
    /// isInRoomWall read it. OnDragMoveEnd does not clear it.
    /// </summary>
    private RoomWallDto _curWall;


    /// <summary>
    /// Set when the dragged product has a BeddingGUID. The bedding's 3D object then follows the
    /// product in X and Z on untagged (floor) drags, and the flag and objects are cleared when such
    /// a drag ends.
    /// </summary>
    private bool isBeddingInBed = false;
    private RoomProductDto cBeddingInBedDto;
    private GameObject cBeddingInBedObj3D;
    private GameObject cBeddingInBedObj2D;


    private GameObject onPressDownGameobject = null;

    /// <summary>
    /// Y range in which a product on a zhuzi may be placed, taken from the world Y of vertices 0
    /// (minimum) and 1 (maximum) of the zhuzi face mesh.
    /// </summary>
    private float dragOnZhuZiMinY;
    private float dragOnZhuZiMaxY;

    /// <summary>
    /// State of a light drag: whether the object named "taiyang" is moved, otherwise the LightDto
    /// found by its name, plus the room the light belongs to.
    /// </summary>
    private bool isDragTaiYang;
    private LightDto curDragLightDto;
    private RoomDto curDragLightInRoom;


    /// <summary>
    /// Registers this instance as current and creates the "_tmp_Transform" helper object. Both
    /// fields are static, so a second instance would replace the references.
    /// </summary>
    void Awake()
    {
        current = this;
        tmpTransform= new GameObject();
        tmpTransform.name = "_tmp_Transform";
    }

    void Start()
    {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    void OnGUI()
    {
    }


    /// <summary>
    /// Empty helper object created in Awake.
    /// </summary>
    public static GameObject tmpTransform;


    /// <summary>
    /// Previous position used to turn frame-to-frame movement into deltas. An X of -5000 means
    /// there is no previous frame yet: the first valid position then becomes lastPosition and
    /// yields a zero delta. moveEndReflushData puts products dropped outside the room back at it,
    /// then stores the final world position in it.
    /// </summary>
    public static Vector3 lastPosition;


    /// <summary>
    /// Starts a furniture-type drag of hitGObj under fingerPos, doing nothing while the 3D view is
    /// locked or isEnabled is false. One branch is chosen by tag: Furniture (or, when both provider
    /// types are 1, the default door, window and YaKou tags) for groups, products and openings;
    /// CustomImage for pictures; otherwise the selected bodaxian item. Afterwards, during
    /// ceiling-partition editing, a selected partition or partition point takes over the drag. Each
    /// branch that accepts a target stops camera orbiting, fills the plane and offset fields and
    /// sets isDrag; many guards just return, leaving isDrag false so later updates are ignored.
    /// </summary>
    public void OnDragMoveBegin(int fingerIndex, Vector2 fingerPos, GameObject hitGObj)
    {
      ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin start");
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
            return;
        
        // Tells the drawing script a drag is running; OnDragMoveEnd sets it back to false. It is
        // set before any target check, so it is set even when no drag starts.
        DrawRoomScript.drawRoomScript.SetCursDragStatus(true);
        // Forget the previous target, so a drag that is not accepted below cannot move a stale
        // object.
        currentObj = null;
        currentXNT = null;
        raytag = null;

        if (isEnabled)
        {
            if (hitGObj != null)
            {
                // Besides normal furniture, the default door, window and YaKou objects are dragged
                // through this branch when basicsProviderType and ProviderType are both 1.
                if (hitGObj.transform.CompareTag("Furniture") ||
                (ShareMethods.currentProgramData.basicsProviderType == 1 && ShareMethods.currentProgramData.ProviderType == 1 &&
                 (hitGObj.CompareTag("3DDefaultYaKouTag") || hitGObj.CompareTag("3DDefaultWinTag") || hitGObj.CompareTag("3DDefaultDoorTag"))))
                {
                  ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin hit.transform tag Furniture");
                    FurnitureInfo3D fiTest = hitGObj.GetComponent<FurnitureInfo3D>();
                    bool isGroupProduct = false;
                    if (fiTest != null)
                    {
                        // The collider object only carries the product GUID; the data object is
                        // looked up from it.
                        RoomProductDto cRoomProDto = ShareMethods.GetProductDataByGUID(fiTest.myProGUID);
                        if (cRoomProDto != null)
                        {
                      ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin cRoomProDto =" + cRoomProDto.gUID);
                            HouseGroupProduct cHouseGroupProduct = null;
                            HouseGroupProduct cHouseLeve1Group = null;
                            // Finds the group the product belongs to and its top-level group.
                            if (cRoomProDto != null)
                                GroupController.Instance.GetProductInGroupAndLevel1Group(cRoomProDto.gUID, out cHouseGroupProduct, out cHouseLeve1Group);
                            // A group is dragged as a whole only when the selected object is that
                            // top-level group's node, whose name equals the group GUID; otherwise
                            // the product is handled on its own below.
                            if (cHouseLeve1Group != null
                                && DrawWallSizeInfo.current.currentObj!=null
                                && DrawWallSizeInfo.current.currentObj.name==cHouseLeve1Group.GUID)
                            {
                          ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin cHouseLeve1GroupLast!=null");
                                if (DrawWallSizeInfo.current.currentObj == null)
                                    return;
                                currentObj = DrawWallSizeInfo.current.currentObj.transform;
                                // The helper starts at the group's stored "X_Y" coordinate,
                                // divided by exceptNum into scene units, keeping the node's
                                // current Y; e.g. "1200_-300" with an exceptNum of 100 would give
                                // local (12, y, -3). Updates then move this helper by deltas.
                                tempSolriRelObj = new GameObject();
                                tempSolriRelObj.transform.parent = currentObj.transform.parent;
                                float X = float.Parse(cHouseLeve1Group.coordinate.Split('_')[0]);
                                float Y = float.Parse(cHouseLeve1Group.coordinate.Split('_')[1]);
                                tempSolriRelObj.transform.localPosition = new Vector3(X / ShareMethods.exceptNum, currentObj.transform.localPosition.y, Y / ShareMethods.exceptNum);
                                tempSolriRelObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                currentXNT = DrawWallSizeInfo.current.currentObj;
                                raytag = currentObj.transform.tag.ToLower();

                                // Stop the orbit camera so the same finger movement does not also
                                // rotate the view; OnDragMoveEnd turns it back on.
                                GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
                                GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;

                                l1 = GlobalObject.camera3D.transform.position;
                                l2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100), GlobalObject.camera3D);

                                // Every hit whose grandparent name contains the product GUID
                                // overwrites mouseOffset, so the last such hit in RaycastAll's
                                // order wins. The offset is taken in currentObj's local space by
                                // InverseTransformPoint.
                                RaycastHit[] objHits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(fingerPos, GlobalObject.camera3D), 10000);
                                foreach (RaycastHit objHit in objHits)
                                {
                                    if (objHit.transform.parent != null
                                        && objHit.transform.parent.parent != null
                                        && objHit.transform.parent.parent.name.Contains(cRoomProDto.gUID)
                                        )
                                    {
                                        mouseOffset = currentObj.transform.InverseTransformPoint(objHit.point);
                                    }
                                }

                                // Horizontal drag plane through the grab point, spanned by the
                                // group node's own right and forward axes.
                                v1 = currentObj.transform.position + mouseOffset;
                                v2 = currentObj.transform.position + mouseOffset + currentObj.TransformDirection(Vector3.right * 10);
                                v3 = currentObj.transform.position + mouseOffset + currentObj.TransformDirection(Vector3.forward * 10);

                                // Sentinel: the first update only records the position and moves
                                // nothing.
                                lastPosition = new Vector3(-5000, 0, 0);
                                isDrag = true;
                        

                                isGroupProduct = true;
                            }
                        }
                        // Not a group drag: SolriRel products come first, then ordinary products
                        // and wall openings.
                        if (!isGroupProduct)
                        {
                      ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin !isGroupProduct");
                            // SolriRel products are moved through the helper object, and only when
                            // the hit object is itself the selected one.
                            if (cRoomProDto != null && ShareMethods.shareMethods.CheckRoomProductIsSolriRel(cRoomProDto))
                            {
                                if (DrawWallSizeInfo.current.currentObj == null)
                                    return;
                                if (hitGObj == null)
                                    return;
                                if (DrawWallSizeInfo.current.currentObj.name != hitGObj.name)
                                    return;

                                ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin CheckRoomProductIsSolriRel cRoomProDto.coordinate = " + cRoomProDto.coordinate);
                                // Without an underscore the coordinate cannot be split into X and
                                // Y, so this branch sets no target.
                                if (cRoomProDto.coordinate.Contains("_"))
                                {
                                    float X = float.Parse(cRoomProDto.coordinate.Split('_')[0]);
                                    float Y = float.Parse(cRoomProDto.coordinate.Split('_')[1]);

                                    currentObj = DrawWallSizeInfo.current.currentObj.transform;
                                    tempSolriRelObj = new GameObject();
                                    tempSolriRelObj.transform.parent = currentObj.transform.parent;
                                    tempSolriRelObj.transform.localPosition = new Vector3(X / ShareMethods.exceptNum, currentObj.transform.localPosition.y, Y / ShareMethods.exceptNum);
                                    tempSolriRelObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                    currentXNT = DrawWallSizeInfo.current.currentObj;
                                    raytag = currentObj.transform.tag.ToLower();

                                    l1 = GlobalObject.camera3D.transform.position;
                                    l2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100), GlobalObject.camera3D);



                                    // Wall-mounted products (parentTag wall or wallparent) drag in
                                    // a vertical plane spanned by the object's right and up axes;
                                    // mouseOffset is then the world difference between the plane
                                    // hit and the pivot.
                                    if (fiTest.parentTag.ToLower() == "wall" ||
                                        fiTest.parentTag.ToLower() == "wallparent")
                                    {
                                        v1 = currentObj.transform.position;
                                        v2 = currentObj.transform.position + currentObj.TransformDirection(Vector3.right * 10);
                                        v3 = DrawWallSizeInfo.current.currentObj.transform.position + currentObj.TransformDirection(Vector3.up * 10);

                                        Vector3 t = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
                                        mouseOffset = t - currentObj.position;
                                    }
                                    else
                                    {
                                        // Other SolriRel products take the last ray hit on a child
                                        // of the object as the grab point and drag in a horizontal
                                        // plane through it.
                                        RaycastHit[] objHits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(fingerPos, GlobalObject.camera3D), 10000);
                                        foreach (RaycastHit objHit in objHits)
                                        {
                                            if (objHit.transform.parent != null
                                                && objHit.transform.parent.parent != null
                                                && objHit.transform.parent.parent.name == currentObj.name)
                                            {
                                                mouseOffset = currentObj.transform.InverseTransformPoint(objHit.point);
                                            }
                                        }

                                        v1 = currentObj.transform.position + mouseOffset;
                                        v2 = currentObj.transform.position + mouseOffset + currentObj.TransformDirection(Vector3.right * 10);
                                        v3 = DrawWallSizeInfo.current.currentObj.transform.position + mouseOffset + currentObj.TransformDirection(Vector3.forward * 10);
                                    }


                                    lastPosition = new Vector3(-5000, 0, 0);
                                }
                            }
                            else
                            {
                                if(fiTest!=null)
                                {
                              ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin furData !=null");
                                    RoomProductDto cProductDto = ShareMethods.GetProductDataByGUID(fiTest.myProGUID);

                                    // Product parameters are fetched the first time the product is
                                    // dragged and kept on the FurnitureInfo3D.
                                    if(fiTest.dtoParms == null)
                                    {
                                        if(cProductDto != null)
                                        {
                                            fiTest.dtoParms = CSencesController.Instance.fnGetProducts(cProductDto.productID, null, null);
                                        }
                                    }
                                    // Guard so a drag moves only the selected product. On iPad,
                                    // macOS and Windows the selected object must be the hit
                                    // collider's grandparent; on other devices the two
                                    // grandparents are compared when the selection has one,
                                    // otherwise the selection itself is compared. A mismatch
                                    // returns with isDrag still false.
                                    if (DrawWallSizeInfo.current.currentObj == null)
                                        return;
                                    if (DrawWallSizeInfo.current.currentObj != null && hitGObj != null && hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null)
                                    {

                                        if (ShareMethods.curDeviceType == MyDeviceType.iPad ||
                                            ShareMethods.curDeviceType == MyDeviceType.MacOS ||
                                            ShareMethods.curDeviceType == MyDeviceType.Windows)
                                        {
                                            if (DrawWallSizeInfo.current.currentObj.name != hitGObj.transform.parent.parent.name)
                                            {
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            if (DrawWallSizeInfo.current.currentObj.transform.parent != null &&
                                                DrawWallSizeInfo.current.currentObj.transform.parent.parent != null)
                                            {
                                                if (DrawWallSizeInfo.current.currentObj.transform.parent.parent.name !=
                                                    hitGObj.transform.parent.parent.name)
                                                {
                                                    return;
                                                }
                                            }
                                            else if (DrawWallSizeInfo.current.currentObj.transform.parent == null ||
                                                     DrawWallSizeInfo.current.currentObj.transform.parent.parent == null)
                                            {
                                                if (DrawWallSizeInfo.current.currentObj.name !=
                                                    hitGObj.transform.parent.parent.name)
                                                {
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                    // At least three levels must exist above the hit: the
                                    // grandparent is moved, and the great-grandparent's tag (for
                                    // example "untagged" or "wall") becomes raytag, which the
                                    // switch below may still override.
                                    if (hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null &&
                                        hitGObj.transform.parent.parent.parent != null)
                                    {
                                  ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin set currentObj begin");
                                        currentObj = hitGObj.transform.parent.parent;
                                        raytag = hitGObj.transform.parent.parent.parent.tag.ToLower();
                                        // Unlike the group and SolriRel paths, lastPosition starts
                                        // at the object's real position, so moveEndReflushData has
                                        // a valid place to return it to.
                                        lastPosition = currentObj.position;

                                        l1 = GlobalObject.camera3D.transform.position;
                                        l2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100), GlobalObject.camera3D);

                                        if (fiTest.parentTag.ToLower() == "wall" ||
                                            fiTest.parentTag.ToLower() == "wallparent")
                                        {
                                            // Vertical plane through the hit collider object,
                                            // using the moved object's right and up axes.
                                            v1 = hitGObj.transform.position;
                                            v2 = hitGObj.transform.position + currentObj.TransformDirection(Vector3.right * 10);
                                            v3 = hitGObj.transform.position + currentObj.TransformDirection(Vector3.up * 10);

                                            Vector3 t = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
                                            mouseOffset = t - currentObj.position;
                                        }
                                        else
                                        {
                                            // Horizontal case: the grab point is the last ray hit
                                            // on a child of the moved object, converted to its
                                            // local space.
                                            RaycastHit[] objHits0 =
                                                Physics.RaycastAll(
                                                    ShareMethods.DiliScreenPointToRay(fingerPos,
                                                        GlobalObject.camera3D), 10000);
                                            foreach (RaycastHit objHit in objHits0)
                                            {
                                                if (objHit.transform.parent != null &&
                                                    objHit.transform.parent.parent != null &&
                                                    objHit.transform.parent.parent.name == currentObj.name)
                                                {
                                                    mouseOffset = currentObj.transform.InverseTransformPoint(
                                                        objHit.point);
                                                    RoomProductDto ProDtoParentin = fiTest.GetMyProductDto();
                                                    // For category 7333 the local offset is multiplied
                                                    // by the object's localScale, since
                                                    // InverseTransformPoint has divided the scale out;
                                                    // e.g. a local offset of 0.5 on an axis scaled by 2
                                                    // becomes 1.
                                                    if (ProDtoParentin != null && ProDtoParentin.categoryID == 7333)
                                                    {
                                                        //calculate scale offset
                                                        mouseOffset = new Vector3(mouseOffset.x*currentObj.transform.localScale.x,
                                                            mouseOffset.y*currentObj.transform.localScale.y,
                                                            mouseOffset.z*currentObj.transform.localScale.z);
                                                    }
                                                }
                                            }

                                            // The horizontal plane goes through the grab point and
                                            // uses the moved object's right and forward axes.
                                            v1 = hitGObj.transform.position + mouseOffset;
                                            v2 = hitGObj.transform.position + mouseOffset +
                                                 currentObj.TransformDirection(Vector3.right * 10);
                                            v3 = hitGObj.transform.position + mouseOffset +
                                                 currentObj.TransformDirection(Vector3.forward * 10);
                                        }

                                        if(fiTest.GetMyProductDto() != null)
                                        {
                                            // A product standing on a zhuzi (onZhuZiGUID longer
                                            // than 5 characters) takes its allowed Y range and
                                            // movement segment from the face object named
                                            // onZhuZiMeshName under child 0 of the zhuzi object.
                                            if(fiTest.GetMyProductDto().onZhuZiGUID != null && fiTest.GetMyProductDto().onZhuZiGUID.Length > 5)
                                            {
                                                RoomProductDto zhuziProduct = fiTest.GetMyProductDto();
                                                GameObject zhuziObj = ShareMethods.GetProduct3DGObj(zhuziProduct.onZhuZiGUID);
                                                if (zhuziObj != null)
                                                {
                                                    GameObject zhuzi2Dim = ShareMethods.GetSubGameObjectBySubName(zhuziObj.transform.GetChild(0).gameObject, zhuziProduct.onZhuZiMeshName);
                                                    if (zhuzi2Dim != null)
                                                    {
                                                        // The face object is detached while vertices 0, 1
                                                        // and 3 are converted to world points with its own
                                                        // transform, then reattached under child 0 of the
                                                        // zhuzi.
                                                        zhuzi2Dim.transform.parent = null;
                                                        Mesh zhuzimesh = zhuzi2Dim.GetComponent<MeshFilter>().mesh;

                                                        dragOnZhuZimesh0 = zhuzi2Dim.transform.TransformPoint(zhuzimesh.vertices[0]);
                                                        Vector3 dragOnZhuZimesh1 = zhuzi2Dim.transform.TransformPoint(zhuzimesh.vertices[1]);
                                                        dragOnZhuZimesh3 = zhuzi2Dim.transform.TransformPoint(zhuzimesh.vertices[3]);

                                                        zhuzi2Dim.transform.parent = zhuziObj.transform.GetChild(0);

                                                        dragOnZhuZiMinY = dragOnZhuZimesh0.y;
                                                        dragOnZhuZiMaxY = dragOnZhuZimesh1.y;
                                                    }
                                                    
                                                }
                                                
                                            }
                                            
                                        }

                                  ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin set currentObj end");
                                    }
                                }
                            }

                            // Orbiting stops for every non-group product path, even when the
                            // guards above set no target.
                            GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
                            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;

                      ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin get currentXNT");
                            // Whatever path ran above, the hit object becomes currentXNT and its
                            // box collider, if any, is enabled for the drag.
                            currentXNT = hitGObj;
                            if (currentXNT.GetComponent<BoxCollider>() != null)
                            {
                                currentXNT.GetComponent<BoxCollider>().enabled = true;
                            }

                            FurnitureInfo3D fi = currentXNT.GetComponent<FurnitureInfo3D>();
                            if (fi != null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin fi.myType = " + fi.myType);
                                
                                // myType decides which data object is tracked. Products look up
                                // their data, 3D object and footprint; doors, windows and holes
                                // store their old local position and record an undo entry before
                                // moving.
                                switch (fi.myType)
                                {
                                    case CHous3D_UndoAndRedo.Num_Furniture:
                                        _curMovePro = ShareMethods.GetProductDataByGUID(fi.myProGUID);
                                        _curMoveProGObj = ShareMethods.GetProduct3DGObj(fi.myProGUID);
                                        // The box-collider footprint is measured once here because
                                        // the overlap tests read it on every snapping run.
                                        CHouse2D.cHouse2D.GetProBoxcolliderMinAndMaxPoint(_curMoveProGObj, out _curMoveProGObjLength,out _curMoveProGObjWidth);
                                        if (_curMovePro == null)
                                            break;
                                        // A wallGUID or onZhuZiGUID longer than 5 characters marks
                                        // a product fixed to a wall or zhuzi; raytag becomes
                                        // "wall" so updates take the non-floor branch.
                                        if (_curMovePro.wallGUID != null && _curMovePro.wallGUID.Length > 5)
                                        {
                                            raytag = "wall";
                                            _curWall = ShareMethods.GetWallDataByGUID(_curMovePro.wallGUID);
                                        }
                                        else if (_curMovePro.onZhuZiGUID != null && _curMovePro.onZhuZiGUID.Length > 5)
                                        {
                                            raytag = "wall";
                                        }
                                        realSize = _curMovePro.realSize;
                                        // Called here with true when the drag starts, and again
                                        // with false from moveEndReflushData after the drop.
                                        CHouse2D_API.RecordOnProductsRelativePos(ShareMethods.GetProduct3DGObj(fi.myProGUID), true, false);

                                        RoomProductDto curProductDto = fi.GetMyProductDto();
                                        // Bedding linked to the product is remembered so it can
                                        // follow the product during floor drags.
                                        if (curProductDto != null && curProductDto.BeddingGUID != null && curProductDto.BeddingGUID.Length > 5)
                                        {
                                            isBeddingInBed = true;
                                            cBeddingInBedDto = ShareMethods.GetProductDataByGUID(curProductDto.BeddingGUID);
                                            cBeddingInBedObj2D = ShareMethods.GetProductGObj(curProductDto.BeddingGUID);
                                            cBeddingInBedObj3D = ShareMethods.GetProduct3DGObj(curProductDto.BeddingGUID);
                                        }

                                        // Products for which the drawing engine's data context
                                        // returns a beam or a room floor mark are not draggable:
                                        // isDrag stays false, so updates and the end handler skip
                                        // them.
                                        bool canDrag = true;
                                        if (curProductDto != null)
                                        {
                                            if (AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetBeam(curProductDto.gUID) != null)
                                            {
                                                ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin 11 _canDrag = false;");
                                                canDrag = false;
                                            }
                                            else if (AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMark(curProductDto.gUID) != null)
                                            {
                                                ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin 22 _canDrag = false;");
                                                canDrag = false;
                                            }
                                        }
                                        if (!canDrag)
                                            break;

                                        ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin");
                                        isDrag = true;
                                        break;
                                    case CHous3D_UndoAndRedo.Num_Door:
                                        // The old local position is kept before the door data is
                                        // checked; a door without data or without a wallGUID
                                        // cannot be dragged.
                                        doorWinHoleOldV3 = hitGObj.transform.parent.parent.transform.localPosition;
                                        _curMoveDoor = ShareMethods.searchDoorFromData(fi.myProGUID, false);
                                        if (_curMoveDoor == null || _curMoveDoor.wallGUID == null)
                                            break;
                                        realSize = _curMoveDoor.realSize;
                                        _curWall = ShareMethods.GetWallDataByGUID(_curMoveDoor.wallGUID);
                                        // Undo for a door move is recorded when the drag starts;
                                        // setDoorTransform records a further entry with the old
                                        // position when an accepted drop ends.
                                        CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.MoveDoorOrWin, null, null, null, _curMoveDoor, null, null, null, null);
                                        isDrag = true;
                                        ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin");
                                        break;
                                    case CHous3D_UndoAndRedo.Num_Window:
                                        // Windows and holes follow the door pattern, but only the
                                        // data object itself has to be found.
                                        doorWinHoleOldV3 =  hitGObj.transform.parent.parent.transform.localPosition;
                                        _curMoveWin = ShareMethods.searchWindowFromData(fi.myProGUID, false);
                                        if (_curMoveWin == null)
                                            break;
                                        realSize = _curMoveWin.realSize;
                                        _curWall = ShareMethods.GetWallDataByGUID(_curMoveWin.wallGUID);
                                        CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.MoveDoorOrWin, null, null, null, null, _curMoveWin, null, null, null);
                                        isDrag = true;
                                        ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin _curMoveWin");
                                        break;
                                    case CHous3D_UndoAndRedo.Num_Hole:
                                        doorWinHoleOldV3 =  hitGObj.transform.parent.parent.transform.localPosition;
                                        _curMoveHole = ShareMethods.searchHoleFromData(fi.myProGUID, false);
                                        if (_curMoveHole == null)
                                            break;
                                        realSize = _curMoveHole.realSize;
                                        _curWall = ShareMethods.GetWallDataByGUID(_curMoveHole.wallGUID);
                                        CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.MoveDoorOrWin, null, null, null, null, null, _curMoveHole, null, null);
                                        isDrag = true;
                                        ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin _curMoveHole ");
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
                else if (hitGObj.transform.CompareTag("CustomImage"))
                {
                  // Custom images drag over the wall object found for them. The plane comes from
                  // the first three entries of that wall mesh's vertex array, and undo is recorded
                  // before any movement; without a wall object isDrag stays false.
                  ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin hit.transform tag CustomImage");
                    GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
                    GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;

                    currentXNT = hitGObj;
                    currentObj = hitGObj.transform;
                    raytag = hitGObj.tag.ToLower();
                    lastPosition = currentObj.position;

                    HouseUsedCustomImage userCustomImage =
                        ShareMethods.GetUserCustomImageDataByGUID(currentXNT.name);
                    GameObject curPicWall = CHouse3D.cHouse3D.GetCustomCurrentWallObj(userCustomImage, false);
                    if (curPicWall != null)
                    {
                        CHous3D_UndoAndRedo.Instance.InsertOperation(
                            ThreeDUndoOrRedoType.ChangeCustomerImage, userCustomImage, null, null,
                            null, null, null);

                        v1 = curPicWall.GetComponent<MeshFilter>().mesh.vertices[0];
                        v2 = curPicWall.GetComponent<MeshFilter>().mesh.vertices[1];
                        v3 = curPicWall.GetComponent<MeshFilter>().mesh.vertices[2];

                        l1 = GlobalObject.camera3D.transform.position;
                        l2 = ShareMethods.DiliScreenToWorldPoint(
                            new Vector3(fingerPos.x, fingerPos.y, 100), GlobalObject.camera3D);

                        Vector3 t = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
                        mouseOffset = t - currentObj.position;
                        isDrag = true;
                    }
                }
                else
                {
                    // Any other tag: only a selected boDaXian or boDaXianFenQu object starts a
                    // drag here, in a plane through the selected object's pivot; undo records its
                    // BoDaXianDto when it has one.
                    if (DrawWallSizeInfo.current.currentObj == null)
                        return;
                    if (DrawWallSizeInfo.current.currentObj.CompareTag("boDaXianFenQu") ||
                        DrawWallSizeInfo.current.currentObj.CompareTag("boDaXian"))
                    {
                      ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin hit.transform tag bodaxianfenqu bodaxian");
                        GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
                        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;

                        currentObj = DrawWallSizeInfo.current.currentObj.transform;
                        currentXNT = DrawWallSizeInfo.current.currentObj;
                        raytag = currentObj.transform.tag.ToLower();




                        v1 = currentObj.transform.position;
                        v2 = currentObj.transform.position + currentObj.TransformDirection(Vector3.right*10);

                        if (raytag == "wall" || raytag == "wallparent")
                            v3 = DrawWallSizeInfo.current.currentObj.transform.position + currentObj.TransformDirection(Vector3.up*10);
                        else
                            v3 = DrawWallSizeInfo.current.currentObj.transform.position + currentObj.TransformDirection(Vector3.forward * 10);


                        l1 = GlobalObject.camera3D.transform.position;
                        l2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100),
                            GlobalObject.camera3D);

                        Vector3 t = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);

                        mouseOffset = t - currentObj.position;



                        // Sentinel so DragRefreshBodaxian's first update records the position and
                        // moves no points.
                        lastPosition = new Vector3(-5000, 0, 0);

                        isDrag = true;

                        FurnitureInfo3D fiTest = currentXNT.GetComponent<FurnitureInfo3D>();

                        if (fiTest != null && fiTest.boDaXianDto != null)
                        {
                            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeBoDaXian, null, fiTest.boDaXianDto, "", null, "");
                        }
                    }
                }
            }


      // Ceiling-partition editing runs after the tag branches, even without a hit object, and
      // takes over the drag when the selected object is a whole partition (CeilingPartitionFloor)
      // or one of its points (CeilingPartition).
      if (DrawCeilingPartition.current.isDrawCeilingState)
      {
        if (DrawWallSizeInfo.current.currentObj == null)
          return;
                if (DrawWallSizeInfo.current.currentObj.CompareTag("CeilingPartition") ||
                    DrawWallSizeInfo.current.currentObj.CompareTag("CeilingPartitionFloor"))
                {
                  ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin hit.transform tag CeilingPartition CeilingPartitionFloor");
                    currentObj = DrawWallSizeInfo.current.currentObj.transform;
                    currentXNT = DrawWallSizeInfo.current.currentObj;
                    raytag = DrawWallSizeInfo.current.currentObj.tag.ToLower();

                    if (currentObj != null && currentObj.GetComponent<MeshFilter>() != null && currentObj.GetComponent<MeshFilter>().mesh != null)
                    {
                        Vector3[] objs = currentObj.GetComponent<MeshFilter>().mesh.vertices;

                        // At least three vertices are needed to fill v1 to v3; a mesh with fewer
                        // leaves isDrag unchanged.
                        if (objs.Length >= 3)
                        {
                            v1 = objs[0];
                            v2 = objs[1];
                            v3 = objs[2];

                            l1 = GlobalObject.camera3D.transform.position;
                            l2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100), GlobalObject.camera3D);

                            // For partitions mouseOffset holds the finger's world point; each
                            // update moves the partition by the change in this point and then
                            // stores the new one.
                            mouseOffset = l2;
                            lastPosition = new Vector3(-5000, 0, 0);

                            isDrag = true;
                        }
                    }
                }
            }



            ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin end");
        }

    }

    /// <summary>
    /// Moves the current target for one drag frame. When 3D is unlocked and a drag is active,
    /// custom images shown centred are re-centred and their mesh rebuilt. Targets with
    /// FurnitureInfo3D are placed at the intersection of the camera-to-finger line with the drag
    /// plane, minus the grab offset, through the SolriRel, floor, wall or bodaxian path. Targets
    /// without one are ceiling partitions, moved by the finger's world-space change, or whole
    /// groups moved by deltas through the helper object. The drag arrow is repositioned at the end.
    /// </summary>
    public void OnDragMoveUpDate(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  start");
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
            return;
        if (isEnabled && isDrag)
      {
            // For centred (JuZhong) custom images the plane hit itself is stored as the "x_y_z"
            // coordinate and the image mesh is rebuilt for the surface named in BelongCategory;
            // other show types are not moved here.
            if (raytag == "customimage")
            {
                HouseUsedCustomImage customerImageData = ShareMethods.GetUserCustomImageDataByGUID(currentXNT.name);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  customimage parms.ShowType = " + customerImageData.ShowType);
        if (customerImageData.ShowType == CustomImageType.JuZhong)
                {
                    l1 = GlobalObject.camera3D.transform.position;
                    l2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100), GlobalObject.camera3D);
                    Vector3 t = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
                    GameObject curPicWall = CHouse3D.cHouse3D.GetCustomCurrentWallObj(customerImageData, false);
                    customerImageData.coordinate = t.x.ToString() + "_" + t.y + "_" + t.z;
                    switch (customerImageData.BelongCategory.ToLower())
                    {
                        case "wall":
                            CHouse3D_DragObject.current.CreateCustomImageMeshUV_Center(currentXNT, ShareMethods.GetWallDataByGUID(customerImageData.WallGUID), customerImageData, (float)customerImageData.Width, (float)customerImageData.Height);
                            break;
                        case "floor":
                            CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter(currentXNT, customerImageData, (float)customerImageData.Width, (float)customerImageData.Height, true);
                            ShareMethods.Refresh3DFloorMesh(currentXNT, (float)customerImageData.Width, (float)customerImageData.Height);
                            break;
                        case "celling":
                            CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter(currentXNT, customerImageData, (float)customerImageData.Width, (float)customerImageData.Height, false);
                            ShareMethods.Refresh3DFloorMesh(currentXNT, (float)customerImageData.Width, (float)customerImageData.Height);
                            break;
                        case "bodaxianfenqu":
                            CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter(currentXNT, customerImageData, (float)customerImageData.Width, (float)customerImageData.Height, true);
                            ShareMethods.Refresh3DFloorMesh(currentXNT, (float)customerImageData.Width, (float)customerImageData.Height);
                            break;
                        case "yaoxianfenqu":
                            YaoXianDto curPicYaoXian = curPicWall.GetComponent<FurnitureInfo3D>().yaoXianDto;
                            // On a yaoxian the image's WallMeshName follows the yaoxian's: "a"
                            // gives "_A", anything else gives "_B".
                            if (curPicYaoXian.WallMeshName == "a") { customerImageData.WallMeshName = "_A"; }
                            else { customerImageData.WallMeshName = "_B"; }
                            CHouse3D_DragObject.current.CreateCustomImageMeshUV_Center(currentXNT, ShareMethods.GetWallDataByGUID(curPicYaoXian.WallGUID), customerImageData, (float)customerImageData.Width, (float)customerImageData.Height);
                            break;
                    }
                }
            }
            // Every path below needs the drag object.
            if (currentXNT == null)
                    return;

            
            FurnitureInfo3D fiTest = currentXNT.GetComponent<FurnitureInfo3D>();
            

      if (fiTest != null)
      {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  fiTest!=null");
                if (currentXNT.GetComponent<BoxCollider>() != null)
                {
                    currentXNT.GetComponent<BoxCollider>().enabled = true;
                }

                if (currentObj == null)
                    return;

                l1 = GlobalObject.camera3D.transform.position;
                l2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100), GlobalObject.camera3D);

                // The plane is rebuilt every frame from the object's current position.
                // Wall-mounted items keep the vertical plane through the pivot; others use a
                // horizontal plane through pivot plus offset with world axes, so the drag keeps
                // the height of the grab point.
                if (fiTest.parentTag.ToLower() == "wall" ||
                            fiTest.parentTag.ToLower() == "wallparent")
                {
                    v1 = currentObj.transform.position;
                    v2 = currentObj.transform.position + currentObj.TransformDirection(Vector3.right * 10);
                    v3 = currentObj.transform.position + currentObj.TransformDirection(Vector3.up * 10);
                }
                else
                {
                    v1 = currentObj.transform.position + mouseOffset;
                    v2 = currentObj.transform.position + mouseOffset + Vector3.right * 10;
                    v3 = currentObj.transform.position + mouseOffset + Vector3.forward * 10;
                }


                Vector3 t = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);



                // Without a BoDaXianDto the target is a product or wall opening.
                if (fiTest.boDaXianDto == null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  fiTest.boDaXianDto==null");
                    RoomProductDto cProductDto = ShareMethods.GetProductDataByGUID(fiTest.myProGUID);
                    
                    if (ShareMethods.shareMethods.CheckRoomProductIsSolriRel(cProductDto))
                    {
                      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  3");

                        // SolriRel path: the object moves only while isInRoomWall accepts v, and
                        // then only by the change since the last accepted frame; the helper
                        // carries the position and the data coordinate is read back from it.
                        Vector3 v = t - mouseOffset;

                        bool isCanSetPos = false;
                        Vector3 lp = v;

                        float X = float.Parse(cProductDto.coordinate.Split('_')[0]);
                        float Y = float.Parse(cProductDto.coordinate.Split('_')[1]);

                        if (isInRoomWall(v))
                        {
                            if (lastPosition.x == -5000)
                            {
                                lastPosition = v;
                            }

                            if (lastPosition != v)
                            {
                                isCanSetPos = true;

                                // lp is old minus new position, so subtracting it moves the helper
                                // by the finger's motion; e.g. lastPosition (2, 0, 3) and v (2.5,
                                // 0, 3) give lp (-0.5, 0, 0) and a move of +0.5 in X.
                                lp = lastPosition - v;
                                lastPosition = v;
                            }
                        }

                        if (isCanSetPos)
                        {

                            X -= lp.x * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                            Y -= lp.z * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                            tempSolriRelObj.transform.position -= lp;
                            // The data coordinate is "x_z" of the helper's local position times
                            // exceptNum.
                            cProductDto.coordinate = tempSolriRelObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + tempSolriRelObj.transform.localPosition.z * ShareMethods.exceptNum;
                            currentObj.transform.position = new Vector3(tempSolriRelObj.transform.position.x, currentObj.transform.position.y, tempSolriRelObj.transform.position.z);
                        }

                    }
                    else
                    {
                      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  4");
                        Vector3 v = t - mouseOffset;

                        // Floor-standing products: onDragMoveOnMesh first tries to set the object
                        // on another product's mesh; only when it returns false is the product put
                        // at v with a fixed height.
                        if (raytag == "untagged")
                        {
                            Vector3 floorVec = new Vector3(v.x, 0f, v.z);
                            if(!onDragMoveOnMesh(fingerPos, floorVec, fiTest, null, null, false))
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  raytag == untagged");
                                if(cProductDto!=null)
                                {
                                    // Categories 3305 and 10110 keep their current height; every
                                    // other product is put at its marginFloor divided by
                                    // exceptNum.
                                    if(cProductDto.categoryID == 3305 || cProductDto.categoryID == 10110)
                                    {
                                        v.Set(v.x, currentObj.position.y, v.z);
                                    } else 
                                    {
                                        v.Set(v.x, (float)cProductDto.marginFloor / ShareMethods.exceptNum, v.z);
                                    }

                                }


                                currentObj.position = v;

                                // Bedding copies the new X and Z but keeps its own height.
                                if (isBeddingInBed && cBeddingInBedObj3D != null)
                                {
                                    cBeddingInBedObj3D.transform.position = new Vector3(
                                        currentObj.position.x, cBeddingInBedObj3D.transform.position.y,
                                        currentObj.position.z);
                                }
                            }
                        }
                        else if (ShareMethods.currentProgramData.basicsProviderType != 2 ||
                                 !raytag.ToLower().Contains("default"))
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  raytag != untagged");

                            // Categories 3305 and 10110 also try mesh snapping here, and otherwise
                            // slide in X and Z at their current height.
                            if (cProductDto != null && (cProductDto.categoryID == 3305 || cProductDto.categoryID == 10110 ))
                            {
                                v = t - mouseOffset;
                                Vector3 floorVecEle = new Vector3(v.x, 0f, v.z);
                                if (!onDragMoveOnMesh(fingerPos, floorVecEle, fiTest, null, null, false))
                                {
                                    v.Set(v.x, currentObj.position.y, v.z);
                                    currentObj.position = v;
                                }
                            } else
                            {
                                // Other products follow the plane hit minus the offset exactly.
                                currentObj.position = t - mouseOffset;
                            }
                            // During the drag setDoorTransform fixes opening heights, updates
                            // distanceFromStart, moves the 2D symbol and rebuilds the wall mesh,
                            // but checks no limits and records no undo.
                            setDoorTransform(fiTest, false);
                        }
                    }


                }
                else
                {
                    // bodaxian objects (FurnitureInfo3D with a BoDaXianDto) move their point data
                    // instead of the transform.
                    DragRefreshBodaxian(t, fiTest.boDaXianDto);
                }
            }
            else if (raytag.ToLower() == "ceilingpartition" || raytag.ToLower() == "ceilingpartitionfloor")
            {


                l2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100), GlobalObject.camera3D);
                // XZDirection is how far the finger's world point, 100 units along the screen ray,
                // moved since the previous frame; its X and Z are applied without projecting onto
                // any plane.
                Vector3 XZDirection = l2 - mouseOffset; 

                // Partitions move only in editing mode and not while a new partition is being
                // drawn. The plan's single room is used when it has exactly one, otherwise the
                // clicked room.
                if (DrawCeilingPartition.current.isDrawCeilingState && !DrawCeilingPartition.current.isBeginDrawCeiling)
                {
                    RoomDto curRoomObj = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                    if(ShareMethods.currentProgramData.RoomList.Count==1)
                    {
                        curRoomObj = ShareMethods.currentProgramData.RoomList[0];
                    }


                    if (raytag.ToLower() == "ceilingpartitionfloor" && curRoomObj != null && currentObj != null)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate raytag ==ceilingpartitionfloor");
                        CeilingPartitionDto curDragCeilingPartition = null;
                        foreach (CeilingPartitionDto oneCeilingPartitionDto in curRoomObj.CeilingPartitionList)
                        {
                            if (oneCeilingPartitionDto != null && currentObj.name == oneCeilingPartitionDto.GUID)
                            {
                                curDragCeilingPartition = oneCeilingPartitionDto;
                                break;
                            }
                        }
                        if (curDragCeilingPartition != null)
                        {
                            // Whole partition: a shifted copy of every point, times exceptNum, is
                            // tested first. The stored points move only when
                            // ISContainsCeilingPartitions returns false for the shifted shape, so
                            // a rejected frame changes nothing.
                            List<Vector2> curDragSurroundPointList = new List<Vector2>();
                            for (int pointInde = 0; pointInde < curDragCeilingPartition.CeilingPartitionPointList.Count; pointInde++)
                            {
                                CeilingPartitionPointDto onePointDto = curDragCeilingPartition.CeilingPartitionPointList[pointInde];
                                curDragSurroundPointList.Add(new Vector2((float)onePointDto.x + XZDirection.x, (float)onePointDto.y + XZDirection.z) * ShareMethods.exceptNum);
                            }
                            if (!DrawCeilingPartition.current.ISContainsCeilingPartitions(curDragCeilingPartition, curRoomObj, curDragSurroundPointList))
                            {
                                for (int pointInde = 0; pointInde < curDragCeilingPartition.CeilingPartitionPointList.Count; pointInde++)
                                {
                                    CeilingPartitionPointDto onePointDto = curDragCeilingPartition.CeilingPartitionPointList[pointInde];
                                    onePointDto.x = (float)onePointDto.x + XZDirection.x;
                                    onePointDto.y = (float)onePointDto.y + XZDirection.z;
                                }
                                DrawCeilingPartition.current.RefreshCeilingPartitionMesh(curDragCeilingPartition);
                            }
                        }
            
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate raytag ==ceilingpartitionfloor end");
                    }
                    else if (raytag.ToLower() == "ceilingpartition" && curRoomObj != null && DrawCeilingPartition.current.isDrawCeilingState && currentObj != null)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate raytag ==ceilingpartition");
                        // Edge drag: currentObj is named after one partition point; the edge runs
                        // from it to the next point, with index 3 wrapping to point 0.
                        CeilingPartitionDto curDragCeilingPartition = null;
                        CeilingPartitionPointDto curClikPointDto = null;
                        CeilingPartitionPointDto curOtherPointDto = null;

                        foreach (CeilingPartitionDto oneCeilingPartitionDto in curRoomObj.CeilingPartitionList)
                        {
                            if (oneCeilingPartitionDto != null)
                            {
                                for (int pointInde = 0; pointInde < oneCeilingPartitionDto.CeilingPartitionPointList.Count; pointInde++)
                                {
                                    CeilingPartitionPointDto onePointDto = oneCeilingPartitionDto.CeilingPartitionPointList[pointInde];
                                    if (onePointDto != null && currentObj.name == onePointDto.GUID)
                                    {
                                        curDragCeilingPartition = oneCeilingPartitionDto;
                                        curClikPointDto = onePointDto;

                                        if (pointInde == 3) {
                                            curOtherPointDto = oneCeilingPartitionDto.CeilingPartitionPointList[0];
                                        }
                                        else if (oneCeilingPartitionDto.CeilingPartitionPointList.Count > pointInde + 1){
                                            curOtherPointDto = oneCeilingPartitionDto.CeilingPartitionPointList[(pointInde + 1)];
                                        }
                                        break;
                                    }
                                }
                                if (curDragCeilingPartition != null) break;
                            }
                        }
                        if (curDragCeilingPartition != null)
                        {
                            List<Vector2> curDragSurroundPointList = new List<Vector2>();
                            for (int pointInde = 0; pointInde < curDragCeilingPartition.CeilingPartitionPointList.Count; pointInde++)
                            {
                                CeilingPartitionPointDto onePointDto = curDragCeilingPartition.CeilingPartitionPointList[pointInde];
                                if (onePointDto != null)
                                {
                                    // Only the grabbed point and its neighbour are shifted in the
                                    // candidate shape; the remaining points are copied unchanged,
                                    // all scaled by exceptNum.
                                    if (onePointDto.GUID == curClikPointDto.GUID || curOtherPointDto.GUID == onePointDto.GUID)
                                    {
                                        Vector2 start = new Vector2((float)curClikPointDto.x, (float)curClikPointDto.y);
                                        Vector2 end = new Vector2((float)curOtherPointDto.x, (float)curOtherPointDto.y);
                                        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start, end);
                                        float chaneOffsetXNum = (float)onePointDto.x;
                                        float chaneOffsetZNum = (float)onePointDto.y;
                                        //Is Horizontal or Vertical
                                        if (angle < 45.0F || (angle < 225 && angle > 135.0F || angle > 315.0F))
                                        {
                                            chaneOffsetZNum = (float)onePointDto.y + XZDirection.z;
                                        }
                                        else
                                        {
                                            chaneOffsetXNum = (float)onePointDto.x + XZDirection.x;
                                        }
                                        curDragSurroundPointList.Add(new Vector2(chaneOffsetXNum, chaneOffsetZNum) * ShareMethods.exceptNum);
                                    } else
                                    {
                                        curDragSurroundPointList.Add(new Vector2((float)onePointDto.x, (float)onePointDto.y) * ShareMethods.exceptNum);
                                    }
                                }
                            }

                            // As for whole partitions, the two edge points change only when the
                            // moved shape passes ISContainsCeilingPartitions.
                            if (!DrawCeilingPartition.current.ISContainsCeilingPartitions(curDragCeilingPartition, curRoomObj, curDragSurroundPointList) && curClikPointDto != null)
                            {
                                Vector2 start = new Vector2((float)curClikPointDto.x, (float)curClikPointDto.y);
                                Vector2 end = new Vector2((float)curOtherPointDto.x, (float)curOtherPointDto.y);
                                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start, end);
                                //Is Horizontal or Vertical
                                if (angle < 45.0F || (angle < 225 && angle > 135.0F || angle > 315.0F))
                                {
                                    curClikPointDto.y = (float)curClikPointDto.y + XZDirection.z;
                                    curOtherPointDto.y = (float)curOtherPointDto.y + XZDirection.z;
                                }
                                else
                                {
                                    curClikPointDto.x = (float)curClikPointDto.x + XZDirection.x;
                                    curOtherPointDto.x = (float)curOtherPointDto.x + XZDirection.x;
                                }
                                DrawCeilingPartition.current.RefreshCeilingPartitionMesh(curDragCeilingPartition);
                            }
                        }
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate raytag ==ceilingpartition end");
                    }
                }
                // The finger point is stored every frame, so movement from a rejected frame is
                // dropped rather than added to the next one.
                mouseOffset = l2;

            }
            else
            {
                // Remaining case: currentXNT names a group. The group follows the horizontal plane
                // through its grab point unless onDragMoveOnMesh sets it on another product first.
                HouseGroupProduct cHouseGroupProductLast = GroupController.Instance.GetHouseGroupProductByGUID(currentXNT.name);
                if (cHouseGroupProductLast != null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate move zu he");
                    l1 = GlobalObject.camera3D.transform.position;
                    l2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100), GlobalObject.camera3D);

                    v1 = currentObj.transform.position + mouseOffset;
                    v2 = currentObj.transform.position + mouseOffset + Vector3.right * 10;
                    v3 = currentObj.transform.position + mouseOffset + Vector3.forward * 10;

                    Vector3 t0 = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
                    Vector3 t = t0 - mouseOffset;

                    Vector3 floorVec = new Vector3(t.x, 0f, t.z);
                    if (!onDragMoveOnMesh(fingerPos, floorVec, null, null, cHouseGroupProductLast, false))
                    {
                        // Same delta scheme as the SolriRel path: the first frame after the -5000
                        // sentinel only records t, later frames move the helper by the change and
                        // copy its X and Z.
                        bool isCanSetPos = false;
                        Vector3 lp = t;
                        if (lastPosition.x == -5000)
                        {
                            lastPosition = t;
                        }

                        if (lastPosition != t)
                        {
                            isCanSetPos = true;

                            lp = lastPosition - t;
                            lastPosition = t;
                        }
                        if (isCanSetPos)
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate move zu he cDrag");

                            tempSolriRelObj.transform.position -= lp;
                            GroupController.Instance.GetHouseGroupProductByGUID(currentXNT.name);
                            currentObj.transform.position = new Vector3(tempSolriRelObj.transform.position.x, currentObj.transform.position.y, tempSolriRelObj.transform.position.z);

                        }

                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate move zu he end");
                    }
                }
            }
        }

        // Runs whether or not a drag is active.
        if (ShareMethods.shareMethods.my3DDragArrow != null)
        {
            ShareMethods.shareMethods.my3DDragArrow.setArrowPosition();
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  end");
    }

    /// <summary>
    /// Moves bodaxian point data by the frame delta of p minus the grab offset. Movement is taken
    /// only when isInRoomWall accepts the new position and it differs from lastPosition. For
    /// bodaxianfenqu every point moves by the delta in X and Z; for a single bodaxian segment only
    /// its two end points move, along one axis chosen from the segment's angle. The changed data is
    /// then rebuilt through RefulshBoDaXian.
    /// </summary>
    public void DragRefreshBodaxian(Vector3 p, BoDaXianDto boDaXianDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  5");
        Vector3 v = p - mouseOffset;

        bool isCanSetPos = false;
        Vector3 lp = v;

        if (isInRoomWall(v))
        {
            if (lastPosition.x == -5000)
            {
                lastPosition = v;
            }

            if (lastPosition != v)
            {
                isCanSetPos = true;

                lp = lastPosition - v;
                lastPosition = v;
            }
        }


        if (isCanSetPos)
        {
            if (raytag.ToLower() == "bodaxianfenqu")
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate raytag ==boDaXianFenQu");
                // The delta is in scene units and the points in exceptNum-scaled units, hence the
                // multiplication; point X follows scene X and point Y follows scene Z.
                for (int i = 0; i < boDaXianDto.BoDaXianPoints.Count; i++)
                {
                    BoDaXianPointDto bodaxianp = boDaXianDto.BoDaXianPoints[i];
                    bodaxianp.X -= lp.x * ShareMethods.exceptNum;
                    bodaxianp.Y -= lp.z * ShareMethods.exceptNum;
                }

                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian(boDaXianDto, true);
            }

            
            else if (raytag.ToLower() == "bodaxian")
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate raytag ==boDaXian");
                // currentObj's name identifies the bodaxian wall entry, which gives the GUIDs of
                // its begin and end points.
                BoDaXianDto bodaxian = currentObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
                BoDaXianWallDto bodaxianw = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianWallDto(currentObj.name, bodaxian);

                BoDaXianPointDto bodaxianp0 = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(bodaxianw.BeginPointGUID, bodaxian);
                BoDaXianPointDto bodaxianp1 = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(bodaxianw.EndPointGUID, bodaxian);

                if (bodaxianp0 != null)
                {
                    Vector2 start = new Vector2((float)bodaxianp0.X, (float)bodaxianp0.Y);
                    Vector2 end = new Vector2((float)bodaxianp1.X, (float)bodaxianp1.Y);



                    float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start, end);

                    // Same horizontal/vertical rule as for ceiling partitions: a near-horizontal
                    // segment moves only in Y, others only in X, so the segment slides sideways
                    // and keeps its length.
                    if (angle < 45.0F || (angle < 225 && angle > 135.0F || angle > 315.0F))
                    {
                        bodaxianp0.Y -= lp.z * ShareMethods.exceptNum;
                        bodaxianp1.Y -= lp.z * ShareMethods.exceptNum;
                    }
                    else
                    {
                        bodaxianp0.X -= lp.x * ShareMethods.exceptNum;
                        bodaxianp1.X -= lp.x * ShareMethods.exceptNum;
                    }

                    DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian(boDaXianDto, false);
                }

            }
        }
    }

    /// <summary>
    /// Sets the height of a dragged product or group from the products it overlaps. Passing curObj
    /// makes that object, and the data behind fiTest, the tracked product. The first section
    /// handles ShiPin products and, when the room has a DiTai, productsortList sorts and groups;
    /// the second handles DiaoDeng and XiDingDeng lamps. Both run the mesh test when FrameCoount
    /// reaches 15 or the isDrag parameter (not the field) is false, the first also whenever curObj
    /// is passed; between runs the object keeps PosHeight. With setData the product's marginFloor
    /// is written too.
    /// </summary>
    public void onDragMoveUpdateSetAdsorbentMesh(FurnitureInfo3D fiTest, GameObject curObj, HouseGroupProduct houseGroupProduct, bool setData = true, bool isDrag = true)
    {
        if (curObj != null)
        {
            _curMoveProGObj = curObj;

            if (fiTest != null)
                _curMovePro = ShareMethods.GetProductDataByGUID(fiTest.myProGUID);
        }

        // A group moves as its node: currentObj during a drag, otherwise the group node found by
        // GUID.
        GameObject curOnDragObj = _curMoveProGObj;
        if (houseGroupProduct != null)
        {
            if (currentObj != null)
                curOnDragObj = currentObj.gameObject;
            else
            {
                curOnDragObj = GroupController.Instance.getGroupNodeObjIn3D(houseGroupProduct.GUID);
            }
        }


        if (curOnDragObj != null)
        {
            if (_curMovePro != null || houseGroupProduct != null)
            {
                if ((fiTest != null && fiTest.myProSort == ProduceSortList.defaultShiPinID) || (DrawRoomScript.drawRoomScript.CurRoomhasDiTai > 0 && ((fiTest != null && productsortList.Contains(fiTest.myProSort)) || houseGroupProduct != null)))
                {

                    // FrameCoount is shared with the lamp section below and reset to 0 after each
                    // full calculation.
                    FrameCoount++;
                    // 每15帧动态计算mesh高度
                    if (FrameCoount == 15 || isDrag==false || curObj != null)
                    {
                        List<Vector2> fourPoints = new List<Vector2>();
                        List<RoomProductDto> overLapList = getOverLapProduct((fiTest != null && productsortList.Contains(fiTest.myProSort)) || houseGroupProduct != null,houseGroupProduct, curOnDragObj, out fourPoints);
                        if (overLapList != null && overLapList.Count > 0)
                        {
                            // The footprint's centre is tested as a fifth point next to its four
                            // corners.
                            fourPoints.Add(new Vector2(curOnDragObj.transform.position.x * ShareMethods.exceptNum, curOnDragObj.transform.position.z * ShareMethods.exceptNum));

                            // OldY is the highest top among the overlapped products: marginFloor
                            // times 10 plus the third realSize value. E.g. marginFloor 40 and
                            // height 750 give 1150, which is then divided by exceptNum and
                            // furnitureScale into scene units. A height that does not parse counts
                            // as 0.
                            float OldY = 0f;
                            foreach (RoomProductDto cDto in overLapList)
                            {
                                string[] sizes = cDto.realSize.Split('_');

                                int height = 0;
                                int.TryParse(sizes[2], out height);

                                if (cDto.marginFloor * 10 + height > OldY)
                                {
                                    OldY = (float)cDto.marginFloor * 10 + height;
                                }
                            }
                            OldY = OldY / ShareMethods.exceptNum / ShareMethods.furnitureScale;

                            float allTransformY = curOnDragObj.transform.position.y;
                            bool isFirst = true;

                            for (int i = 0; i < fourPoints.Count; i++)
                            {
                                Vector2 p = fourPoints[i];

                                // At each test point a vertical segment from OldY down to 0, in
                                // the parent's space, is cut with every overlapped product's
                                // meshes; the highest hit becomes the object's Y, and with no hit
                                // the current Y stays.
                                Vector3 bottomPoint = curOnDragObj.transform.parent.transform.TransformPoint(p.x / ShareMethods.exceptNum, OldY, p.y / ShareMethods.exceptNum);
                                Vector3 topPoint = curOnDragObj.transform.parent.transform.TransformPoint(p.x / ShareMethods.exceptNum, 0, p.y / ShareMethods.exceptNum);

                                for (int j = 0; j < overLapList.ToArray().Length; j++)
                                {
                                    GameObject curOverLapGObj3D = ShareMethods.GetProduct3DGObj(overLapList[j].gUID);
                                    if (curOverLapGObj3D == null)
                                        continue;
                                    MeshFilter[] ChildenMesh = curOverLapGObj3D.GetComponentsInChildren<MeshFilter>();

                                    bool isHit = false;
                                    float outY = CHouse2D.cHouse2D.FindSegmentIntersectionFurnitureGObj(ChildenMesh,
                                        bottomPoint, topPoint, out isHit, false);

                                    if (isHit)
                                    {
                                        if (isFirst)
                                        {
                                            allTransformY = outY;
                                            isFirst = false;
                                        }
                                        else if(allTransformY < outY)
                                        {
                                            allTransformY = outY;
                                        }
                                    }
                                }

                            }

                            curOnDragObj.transform.position = new Vector3(curOnDragObj.transform.position.x, allTransformY,
                                                  curOnDragObj.transform.position.z);

                            // The stored margin is the new world Y times exceptNum.
                            if (setData && _curMovePro != null)
                            {
                                _curMovePro.setProMarginFloor(allTransformY * ShareMethods.exceptNum);
                            }
                        }
                        else
                        {
                            // No overlapping product: the object goes down to Y 0.
                            curOnDragObj.transform.position = new Vector3(curOnDragObj.transform.position.x, 0f, curOnDragObj.transform.position.z);


                            if (setData && _curMovePro != null)
                            {
                                _curMovePro.setProMarginFloor(0);
                            }
                        }
                        // The height from this run is kept for the calls in between.
                        PosHeight = curOnDragObj.transform.position.y;
                        FrameCoount = 0;
                    } else
                    {
                        // Between calculations the height from the last run is reapplied, so the
                        // height stays fixed while only X and Z follow the finger.
                        curOnDragObj.transform.position = new Vector3(curOnDragObj.transform.position.x, PosHeight, curOnDragObj.transform.position.z);
                    }

                  ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  9");

                    return;
                }

            }
        }
        // Ceiling lamps: only category 7333 products count as overlaps. Segments start 1 unit
        // below the lamp's marginFloor in scene units and reach 5 units above that, and the lowest
        // hit becomes the lamp's Y. With no overlap the lamp goes to the height returnRoomHeight
        // gives for the clicked room.
        if (curOnDragObj != null && _curMovePro != null && fiTest != null && (fiTest.myProSort == ProduceSortList.defaultDiaoDengID || fiTest.myProSort == ProduceSortList.defaultXiDingDengID))
        {
          FrameCoount++;
          // 每15帧动态计算mesh高度
          if (FrameCoount == 15 || isDrag == false)
          {
            if (curOnDragObj != null)
            {
              List<Vector2> fourPoints = new List<Vector2>();
              List<RoomProductDto> overLapList = getOverLapDiaoDing(out fourPoints);
              if (overLapList != null && overLapList.Count > 0)
              {
                fourPoints.Add(new Vector2(curOnDragObj.transform.position.x * ShareMethods.exceptNum, curOnDragObj.transform.position.z * ShareMethods.exceptNum));

                float OldY = (float)(_curMovePro.marginFloor / ShareMethods.exceptNum - 1d);
                float allTransformY = curOnDragObj.transform.position.y;
                bool isFirst = true;

                for (int i = 0; i < fourPoints.Count; i++)
                {
                  Vector2 p = fourPoints[i];

                  Vector3 bottomPoint = curOnDragObj.transform.parent.transform.TransformPoint(p.x / ShareMethods.exceptNum, OldY, p.y / ShareMethods.exceptNum);
                  Vector3 topPoint = curOnDragObj.transform.parent.transform.TransformPoint(p.x / ShareMethods.exceptNum, OldY + 5, p.y / ShareMethods.exceptNum);

                  for (int j = 0; j < overLapList.ToArray().Length; j++)
                  {
                    GameObject curOverLapGObj3D = ShareMethods.GetProduct3DGObj(overLapList[j].gUID);
                    if (curOverLapGObj3D == null)
                      continue;
                    MeshFilter[] ChildenMesh = curOverLapGObj3D.GetComponentsInChildren<MeshFilter>();

                    bool isHit = false;
                    // The segment is passed top point first with the last argument true, the
                    // reverse of the product section.
                    float outY = CHouse2D.cHouse2D.FindSegmentIntersectionFurnitureGObj(ChildenMesh,
                                 topPoint, bottomPoint, out isHit , true);

                    if (isHit)
                    {   
                      if (isFirst)
                      {
                        allTransformY = outY;
                        isFirst = false;
                      }
                      else if (allTransformY > outY)
                      {
                        allTransformY = outY;
                      }
                    }                        
                  }
                }

                curOnDragObj.transform.position = new Vector3(curOnDragObj.transform.position.x, allTransformY,
                                      curOnDragObj.transform.position.z);

                if (setData && _curMovePro != null)
                {
                  _curMovePro.setProMarginFloor(allTransformY * ShareMethods.exceptNum);
                }
              }
              else
              {
                // 默认最大高度
                RoomDto curRoomObj = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                float roomMaxMargin = ShareMethods.returnRoomHeight(curRoomObj);
                curOnDragObj.transform.position = new Vector3(curOnDragObj.transform.position.x, roomMaxMargin, curOnDragObj.transform.position.z);

                if (setData && _curMovePro != null)
                {
                  _curMovePro.setProMarginFloor(ShareMethods.returnRoomHeight(curRoomObj));
                }
              }
              PosHeight = curOnDragObj.transform.position.y;
              FrameCoount = 0;
            }              
          }

          ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  9");
        }
    }

    /// <summary>
    /// Tries to set a ShiPin product, a DiaoDeng or XiDingDeng lamp, or (with a DiTai in the room)
    /// a productsortList product or group onto another product's mesh under the finger. Returns
    /// true when it placed the object, false when the target is none of these, so callers do their
    /// own positioning. A ray through the finger point collects objects whose names contain "_xnt";
    /// the nearest mesh hit wins. Without a hit, lamps go to the room-height plane and others to
    /// the floor point. With setData the tracked product's coordinate and margin are written; the
    /// drag update passes false.
    /// </summary>
    public bool onDragMoveOnMesh(Vector2 fingerPos,Vector3 floorVec, FurnitureInfo3D fiTest, GameObject curObj, HouseGroupProduct houseGroupProduct, bool setData = true)
    {
        if (curObj != null)
        {
            _curMoveProGObj = curObj;

            if (fiTest != null)
                _curMovePro = ShareMethods.GetProductDataByGUID(fiTest.myProGUID);
        }

        GameObject curOnDragObj = _curMoveProGObj;
        if (houseGroupProduct != null)
        {
            if (currentObj != null) curOnDragObj = currentObj.gameObject; else
            {
                curOnDragObj = GroupController.Instance.getGroupNodeObjIn3D(houseGroupProduct.GUID);
            }
        }

        bool isShiPin = curOnDragObj != null && (_curMovePro != null || houseGroupProduct != null) && fiTest != null &&
            fiTest.myProSort == ProduceSortList.defaultShiPinID;
        bool isDiaoDeng = curOnDragObj != null && (_curMovePro != null || houseGroupProduct != null) && fiTest != null &&
            (fiTest.myProSort == ProduceSortList.defaultDiaoDengID || fiTest.myProSort == ProduceSortList.defaultXiDingDengID);
        bool isOnDiTai = DrawRoomScript.drawRoomScript.CurRoomhasDiTai > 0 &&
            ((fiTest != null && productsortList.Contains(fiTest.myProSort)) || houseGroupProduct != null);

        if (isShiPin || isDiaoDeng || isOnDiTai)
        {
            Vector3 freezePointToTopVec = Vector3.zero;
            bool isFreezeMarginFloor = false;

            // The screen point is converted with Camera.main at depth -1 and shifted back by the
            // grab offset; the ray points from there towards the main camera's position.
            Vector3 mouse_position = Camera.main.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, -1));

            Ray ray = new Ray(mouse_position - mouseOffset, Camera.main.transform.position - mouse_position);

            RaycastHit[] objHits = Physics.RaycastAll(ray, 10000);
            foreach (RaycastHit objHit in objHits)
            {
                // For non-lamps a floor hit replaces floorVec, so the fallback point is where this
                // ray meets the floor.
                if (!isDiaoDeng && objHit.transform.CompareTag("Floor"))
                {
                    floorVec = objHit.point;

                }
                if (objHit.transform.name.ToLower().Contains("_xnt") && objHit.transform.parent != null)
                {
                    FurnitureInfo3D fiTop = objHit.transform.GetComponent<FurnitureInfo3D>();
                    if (fiTop != null)
                    {
                        // The dragged product itself, or any product of the dragged top-level
                        // group, is skipped so an object cannot land on itself.
                        if (houseGroupProduct != null)
                        {
                            HouseGroupProduct cHouseGroupProduct = null;
                            HouseGroupProduct cHouseLeve1Group = null;
                            GroupController.Instance.GetProductInGroupAndLevel1Group(fiTop.myProGUID, out cHouseGroupProduct, out cHouseLeve1Group);
                            if (cHouseLeve1Group != null && cHouseLeve1Group.GUID == houseGroupProduct.GUID)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (_curMovePro != null && fiTop.myProGUID == _curMovePro.gUID)
                                continue;
                        }

                        // ShiPin only lands on products whose parentTag is "floor", lamps only on
                        // ones under "celling", and while isOnDiTai holds only on category 22180
                        // products.
                        if (fiTest != null && fiTest.myProSort == ProduceSortList.defaultShiPinID
                            && fiTop.parentTag.ToLower() != "floor")
                        {
                            continue;
                        }

                        if (fiTest != null && (fiTest.myProSort == ProduceSortList.defaultDiaoDengID || fiTest.myProSort == ProduceSortList.defaultXiDingDengID)
                            && fiTop.parentTag.ToLower() != "celling")
                        {
                            continue;
                        }

                        // 吸附地台
                        if (isOnDiTai && fiTop.GetMyProductDto() != null && fiTop.GetMyProductDto().categoryID != 22180)
                        {
                            continue;
                        }

                        MeshFilter[] ChildenMesh = objHit.transform.parent.GetComponentsInChildren<MeshFilter>();

                        bool isHave = false;
                        Vector3 outTop = CHouse2D.cHouse2D.FindSegmentIntersectionFurnitureGObjVec(ChildenMesh, ray.GetPoint(0), ray.GetPoint(100), false,out isHave);


                        // Keeps the hit closest to the ray's start; the first hit found is taken
                        // as is.
                        if (isHave)
                        {
                            if (isFreezeMarginFloor == false ||
                                Vector3.Distance(ray.GetPoint(0), outTop) <
                                Vector3.Distance(ray.GetPoint(0), freezePointToTopVec))
                            {
                                isFreezeMarginFloor = true;
                                freezePointToTopVec = outTop;
                            }
                        }
                    }

                }
            }


            if (isFreezeMarginFloor == true)
            {
                curOnDragObj.transform.position = freezePointToTopVec;

                if (setData && _curMovePro != null)
                {
                    _curMovePro.coordinate = freezePointToTopVec.x * ShareMethods.exceptNum + "_" + freezePointToTopVec.z * ShareMethods.exceptNum;
                    _curMovePro.setProMarginFloor(freezePointToTopVec.y * ShareMethods.exceptNum);
                }
            }
            else if (isDiaoDeng)
            {
                RoomDto curRoomObj = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                float MaxHeight = ShareMethods.returnRoomHeight(curRoomObj);
                // Lamps without a hit: a horizontal plane at room height through the floor point
                // plus offset is cut with the camera line l1-l2, so the lamp follows the finger
                // across the ceiling.
                freezePointToTopVec = new Vector3(floorVec.x, MaxHeight, floorVec.z) + mouseOffset;
                Vector3 point1 = freezePointToTopVec + Vector3.right * 10;
                Vector3 point2 = freezePointToTopVec + Vector3.forward * 10;
                Vector3 intersectionVec3 = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, freezePointToTopVec, point1, point2);
                curOnDragObj.transform.position = intersectionVec3 - mouseOffset;

                if (setData && _curMovePro != null)
                {
                    _curMovePro.setProMarginFloor(MaxHeight * ShareMethods.exceptNum);
                }
                
            }
            else
            {
                // Other types without a hit go to floorVec: the floor hit, or else the Y 0 point
                // the callers in this class pass.
                curOnDragObj.transform.position = floorVec;

                if (setData && _curMovePro != null)
                {
                    _curMovePro.setProMarginFloor(0);
                }
            }
            PosHeight = curOnDragObj.transform.position.y;

            ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  9");

            return true;
        }



        return false;
    }

    /// <summary>
    /// One-time snap of a product or group onto the product below, or for lamps the product above,
    /// when it is placed. A product is handled only while IsChangeHeight is false, and the call
    /// sets it to true; a group only while AutoAttract is true. A ray cast down from Y 10 at the
    /// object's position finds candidates with filters like those of onDragMoveOnMesh. Lamps fall
    /// back to room height and others to Y 0. With setData the position, margin and ShiPin parent
    /// link are written to the data.
    /// </summary>
    public void onEndMoveOnMesh(RoomProductDto productDto, FurnitureInfo3D fiTest, GameObject curObj, HouseGroupProduct houseGroupProduct, bool setData = true)
    {
        if (curObj != null)
        {
            _curMoveProGObj = curObj;

            if (fiTest != null)
                _curMovePro = ShareMethods.GetProductDataByGUID(fiTest.myProGUID);
        }

        GameObject curOnDragObj = _curMoveProGObj;
        if (productDto != null)
        {
            // IsChangeHeight works as a once-only flag: a product already marked returns without
            // any change.
            if (!productDto.IsChangeHeight)
            {
                productDto.IsChangeHeight = true;
            }
            else
            {
                return;
            }
        }
        else if (houseGroupProduct != null)
        {
            // Group: AutoAttract is switched off on the group and every subgroup, and each member
            // product gets IsChangeHeight, so this method will not snap any of them again.
            if (houseGroupProduct.AutoAttract)
            {
                houseGroupProduct.AutoAttract = false;
                foreach (HouseGroupProduct items in GroupController.Instance.GetGroupSubGroups(houseGroupProduct))
                {
                    items.AutoAttract = false;
                }
                foreach (string productGUID in GroupController.Instance.GetGroupSubProduct(houseGroupProduct))
                {
                    RoomProductDto tempFur = ShareMethods.GetProductDataByGUID(productGUID);
                    if (tempFur != null)
                    {
                        tempFur.IsChangeHeight = true;
                    }
                }
            }
            else
            {
                return;
            }

            if (currentObj != null) curOnDragObj = currentObj.gameObject; else
            {
                curOnDragObj = GroupController.Instance.getGroupNodeObjIn3D(houseGroupProduct.GUID);
            }
        }

        bool isShiPin = curOnDragObj != null && (_curMovePro != null || houseGroupProduct != null) && fiTest != null &&
            fiTest.myProSort == ProduceSortList.defaultShiPinID;
        bool isDiaoDeng = curOnDragObj != null && (_curMovePro != null || houseGroupProduct != null) && fiTest != null &&
            (fiTest.myProSort == ProduceSortList.defaultDiaoDengID || fiTest.myProSort == ProduceSortList.defaultXiDingDengID);
        bool isOnDiTai = DrawRoomScript.drawRoomScript.CurRoomhasDiTai > 0 &&
            ((fiTest != null && productsortList.Contains(fiTest.myProSort)) || houseGroupProduct != null);

        if (isShiPin || isDiaoDeng || isOnDiTai)
        {
            Vector3 freezePointToTopVec = Vector3.zero;

            bool isFreezeMarginFloor = false;
            string markOverLapProGUID = null;

            Vector3 sourPoisition = curOnDragObj.transform.position;
            // Products other than lamps are measured from their bottom centre; lamps and groups
            // from the object's position.
            if (!isDiaoDeng && houseGroupProduct == null)
            {
                CHouse2D.cHouse2D.FindFurnitureCenterBottonPoint(curOnDragObj, ref sourPoisition);
            }

            // The ray starts at Y 10 above that point and points straight down.
            Ray ray = new Ray(new Vector3(sourPoisition.x, 10, sourPoisition.z), new Vector3(0, -1f, 0));

            RaycastHit[] objHits = Physics.RaycastAll(ray, 10000);
            foreach (RaycastHit objHit in objHits)
            {
                if (objHit.transform.name.ToLower().Contains("_xnt")
                    && objHit.transform.parent != null)
                {
                    FurnitureInfo3D fiTop = objHit.transform.GetComponent<FurnitureInfo3D>();
                    if (fiTop != null)
                    {
                        if (houseGroupProduct != null)
                        {
                            HouseGroupProduct cHouseGroupProduct = null;
                            HouseGroupProduct cHouseLeve1Group = null;
                            GroupController.Instance.GetProductInGroupAndLevel1Group(fiTop.myProGUID, out cHouseGroupProduct, out cHouseLeve1Group);
                            if (cHouseLeve1Group != null && cHouseLeve1Group.GUID == houseGroupProduct.GUID)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (_curMovePro != null && fiTop.myProGUID == _curMovePro.gUID)
                                continue;
                        }

                        if (fiTest != null && fiTest.myProSort == ProduceSortList.defaultShiPinID)
                        {
                            if (fiTop.parentTag.ToLower() != "floor")
                            {
                                continue;
                            }
                        }
                        else if (fiTest != null && (fiTest.myProSort == ProduceSortList.defaultDiaoDengID || fiTest.myProSort == ProduceSortList.defaultXiDingDengID))
                        {
                            if (fiTop.parentTag.ToLower() != "celling")
                            {
                                continue;
                            }
                        }
                        // 吸附地台
                        else if (isOnDiTai && fiTop.GetMyProductDto() != null && fiTop.GetMyProductDto().categoryID != 22180)
                        {
                            continue;
                        }


                        MeshFilter[] ChildenMesh = objHit.transform.parent.GetComponentsInChildren<MeshFilter>();

                        bool isHave = false;
                        Vector3 outTop = CHouse2D.cHouse2D.FindSegmentIntersectionFurnitureGObjVec(ChildenMesh,
                            ray.GetPoint(0), ray.GetPoint(100), isDiaoDeng, out isHave);


                        if (isHave)
                        {
                            // Lamps keep the hit farthest from the ray start (the lowest) and
                            // others the nearest (the highest); markOverLapProGUID remembers which
                            // product gave it.
                            if (isDiaoDeng)
                            {
                                if (isFreezeMarginFloor == false ||
                                    Vector3.Distance(ray.GetPoint(0), outTop) >
                                    Vector3.Distance(ray.GetPoint(0), freezePointToTopVec))
                                {
                                    isFreezeMarginFloor = true;
                                    freezePointToTopVec = outTop;
                                    markOverLapProGUID = fiTop.myProGUID;
                                }
                            }
                            else
                            {
                                if (isFreezeMarginFloor == false ||
                                    Vector3.Distance(ray.GetPoint(0), outTop) <
                                    Vector3.Distance(ray.GetPoint(0), freezePointToTopVec))
                                {
                                    isFreezeMarginFloor = true;
                                    freezePointToTopVec = outTop;
                                    markOverLapProGUID = fiTop.myProGUID;
                                }
                            }
                        }
                    }
                }
            }


            if (isFreezeMarginFloor == true)
            {
                // Only the height is taken from the hit: adding back the X/Z difference restores
                // the object's own X and Z. E.g. an object at (3, y, 4) and a hit at (3.1, 0.8,
                // 3.9) end at (3, 0.8, 4).
                float differX = curOnDragObj.transform.position.x - freezePointToTopVec.x;
                float differZ = curOnDragObj.transform.position.z - freezePointToTopVec.z;

                freezePointToTopVec = freezePointToTopVec + new Vector3(differX, 0.0f, differZ);
                curOnDragObj.transform.position = freezePointToTopVec;
                if (setData)
                {
                    if (houseGroupProduct != null)
                    {
                        houseGroupProduct.coordinate = freezePointToTopVec.x * ShareMethods.exceptNum + "_" + freezePointToTopVec.z * ShareMethods.exceptNum;
                        houseGroupProduct.marginFloor = freezePointToTopVec.y * ShareMethods.exceptNum;
                    }
                    else if (_curMovePro != null)
                    {
                        _curMovePro.coordinate = freezePointToTopVec.x * ShareMethods.exceptNum + "_" + freezePointToTopVec.z * ShareMethods.exceptNum;
                        _curMovePro.setProMarginFloor(freezePointToTopVec.y * ShareMethods.exceptNum);

                        // A ShiPin product is linked to the product it sits on: it is removed from
                        // its old parent's OnProductGUIDList, its UpProductGUID is set to the new
                        // parent, and it is added to that parent's list, which is created when
                        // missing.
                        if (isShiPin)
                        {
                            RoomProductDto cProDtoParent = ShareMethods.GetProductDataByGUID(markOverLapProGUID);
                            if (cProDtoParent != null)
                            {
                                if (!string.IsNullOrEmpty(_curMovePro.UpProductGUID))
                                {
                                    //有上线产品，要先去掉之前的绑定
                                    RoomProductDto cProDtoOld = ShareMethods.GetProductDataByGUID(_curMovePro.UpProductGUID);
                                    if (cProDtoOld != null)
                                    {
                                        if (cProDtoOld.OnProductGUIDList != null && cProDtoOld.OnProductGUIDList.Contains(_curMovePro.gUID))
                                        {
                                            cProDtoOld.OnProductGUIDList.Remove(_curMovePro.gUID);
                                        }
                                    }
                                }
                                _curMovePro.UpProductGUID = cProDtoParent.gUID;
                                if (cProDtoParent.OnProductGUIDList == null) cProDtoParent.OnProductGUIDList = new List<string>();
                                cProDtoParent.OnProductGUIDList.Add(_curMovePro.gUID);
                            }
                        }
                    }
                }
            }
            else if (isDiaoDeng)
            {
                // Lamps with no hit go to the clicked room's height.
                RoomDto curRoomObj = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                float roomMaxMargin = ShareMethods.returnRoomHeight(curRoomObj);
                curOnDragObj.transform.position = new Vector3(curOnDragObj.transform.position.x,
                    roomMaxMargin,
                    curOnDragObj.transform.position.z);

                if (setData)
                {
                    if (houseGroupProduct != null)
                    {
                        houseGroupProduct.marginFloor = roomMaxMargin * ShareMethods.exceptNum;
                    }
                    else if (_curMovePro != null)
                    {
                        _curMovePro.setProMarginFloor(roomMaxMargin * ShareMethods.exceptNum);
                    }
                }
            }
            else
            {
                curOnDragObj.transform.position = new Vector3(curOnDragObj.transform.position.x, 0.0f, curOnDragObj.transform.position.z);
                if (setData)
                {
                    if (houseGroupProduct != null)
                    {
                        houseGroupProduct.marginFloor = 0;
                    }
                    else if (_curMovePro != null)
                    {
                        _curMovePro.setProMarginFloor(0);

                        // A ShiPin that ends on the floor is removed from its old parent's list
                        // and its UpProductGUID becomes empty.
                        if (isShiPin)
                        {
                            if (!string.IsNullOrEmpty(_curMovePro.UpProductGUID))
                            {
                                //有上线产品，要先去掉之前的绑定
                                RoomProductDto cProDtoOld = ShareMethods.GetProductDataByGUID(_curMovePro.UpProductGUID);
                                if (cProDtoOld != null)
                                {
                                    if (cProDtoOld.OnProductGUIDList != null && cProDtoOld.OnProductGUIDList.Contains(_curMovePro.gUID))
                                    {
                                        cProDtoOld.OnProductGUIDList.Remove(_curMovePro.gUID);
                                    }
                                }
                            }
                            _curMovePro.UpProductGUID = "";
                        }
                    }
                }
            }
            PosHeight = curOnDragObj.transform.position.y;

            ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  9");
        }
    }


    /// <summary>
    /// Height from the last full mesh calculation, reapplied between the counted runs of
    /// onDragMoveUpdateSetAdsorbentMesh and updated by the other snapping methods as well.
    /// </summary>
    private float PosHeight;
    /// <summary>
    /// Call counter for onDragMoveUpdateSetAdsorbentMesh; a mesh calculation runs when it reaches
    /// 15.
    /// </summary>
    private int FrameCoount = 0;
    /// <summary>
    /// Returns the category 7333 products whose rotated footprint intersects the dragged product's
    /// footprint, plus that footprint's four corners through fourPoints. The dragged footprint uses
    /// the box-collider length and width and the local position, times exceptNum, rotated by the
    /// product's angle; other products use realSize divided by furnitureScale around their stored
    /// coordinate. Deleted products and the dragged one are skipped. With no dragged object the
    /// list and the corners are empty.
    /// </summary>
    private List<RoomProductDto> getOverLapDiaoDing(out List<Vector2> fourPoints)
    {
        List<RoomProductDto> overLapList = new List<RoomProductDto>();
        fourPoints = new List<Vector2>();


        if (_curMoveProGObj == null)
            return overLapList;

        if (_curMoveProGObj != null)
        {
            fourPoints = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(_curMoveProGObjLength * ShareMethods.exceptNum, _curMoveProGObjWidth * ShareMethods.exceptNum,
                new Vector2(_curMoveProGObj.transform.localPosition.x * ShareMethods.exceptNum, _curMoveProGObj.transform.localPosition.z * ShareMethods.exceptNum),
                Mathf.Deg2Rad * (float)_curMovePro.angle);

        }

        // The corners are passed in reverse order to build the convex polygons for
        // TestConvexPolygon2ConvexPolygon2.
        Polygon2 firstPoly2 = new Polygon2(new Vector2[] { fourPoints[3], fourPoints[2], fourPoints[1], fourPoints[0]});
        foreach (RoomProductDto tempDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {

            // 删除的不算 自身不算
            if (tempDto == null || tempDto.DeleteStatus == 1 || (_curMovePro != null && tempDto.gUID == _curMovePro.gUID))
                continue;


            if (tempDto.categoryID == 7333)
            {
                string[] sizes = tempDto.realSize.Split('_');
                string[] coordinateStrArr = tempDto.coordinate.Split('_');

                float tempDtoTmpX = float.Parse(coordinateStrArr[0]);
                float tempDtoTmpZ = float.Parse(coordinateStrArr[1]);

                float dtoLenght = (float)System.Convert.ToDouble(sizes[0]);
                float dtoWidth = (float)System.Convert.ToDouble(sizes[1]);
                List<Vector2> dtoFourPoints = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(dtoLenght / ShareMethods.furnitureScale, dtoWidth / ShareMethods.furnitureScale, new Vector2(tempDtoTmpX, tempDtoTmpZ), Mathf.Deg2Rad * (float)tempDto.angle);

                Polygon2 tempPoly2 = new Polygon2(new Vector2[] { dtoFourPoints[3], dtoFourPoints[2], dtoFourPoints[1], dtoFourPoints[0]});
                if (Intersection.TestConvexPolygon2ConvexPolygon2(firstPoly2, tempPoly2) == true)
                {
                    overLapList.Add(tempDto);

                }
            }
        }

        firstPoly2 = null;
        return overLapList;
    }

    /// <summary>
    /// Returns the products whose footprint intersects that of the dragged product or group, with
    /// that footprint's corners through fourPoints; returns null when neither a product object nor
    /// a group is given. A group's footprint comes from its realSize and angel around changeObj, a
    /// product's from its box-collider size around its own object. Candidates are filtered before
    /// the polygon test.
    /// </summary>
    private List<RoomProductDto> getOverLapProduct(bool isAdsorptionDiTai,HouseGroupProduct houseGroupProduct,GameObject changeObj, out List<Vector2> fourPoints)
    {

        List<RoomProductDto> overLapList = new List<RoomProductDto>();
        fourPoints = new List<Vector2>();


        if (_curMoveProGObj == null && houseGroupProduct == null)
            return null;

        if (houseGroupProduct != null)
        {
            string[] sizes = houseGroupProduct.realSize.Split('_');
            float cLenght = (float)System.Convert.ToDouble(sizes[0]);
            float cWidth = (float)System.Convert.ToDouble(sizes[1]);

            fourPoints = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(cLenght, cWidth,
                 new Vector2(changeObj.transform.localPosition.x * ShareMethods.exceptNum, changeObj.transform.localPosition.z * ShareMethods.exceptNum),
                Mathf.Deg2Rad * (float)houseGroupProduct.angel);
        }

        else if (_curMoveProGObj != null)
        {
            fourPoints = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(_curMoveProGObjLength * ShareMethods.exceptNum, _curMoveProGObjWidth * ShareMethods.exceptNum,
                new Vector2(_curMoveProGObj.transform.localPosition.x * ShareMethods.exceptNum, _curMoveProGObj.transform.localPosition.z * ShareMethods.exceptNum),
                Mathf.Deg2Rad * (float)_curMovePro.angle);
        }

        Polygon2 firstPoly2 = new Polygon2(new Vector2[] { fourPoints[3], fourPoints[2], fourPoints[1], fourPoints[0]});
        foreach (RoomProductDto tempDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {

            // 删除的不算 自身不算
            if (tempDto == null || tempDto.DeleteStatus == 1 || (_curMovePro != null && tempDto.gUID == _curMovePro.gUID))
                continue;

            // 是否吸附地台 
            if (isAdsorptionDiTai == true && tempDto.categoryID != 22180)
                continue;


            // These categories are never counted as supports.
            if (tempDto.categoryID == 7333 || tempDto.categoryID == 3305 || tempDto.categoryID == 10110
                || tempDto.categoryID == 7396 || tempDto.categoryID == 22300)
                continue;

            // These categories count only when raised above the floor, i.e. with a marginFloor
            // other than 0.
            if ((tempDto.categoryID == 3219 || tempDto.categoryID == 3306 || tempDto.categoryID == 7360 || tempDto.categoryID == 3220
                 || tempDto.categoryID == 3235 || tempDto.categoryID == 3085 || tempDto.categoryID == 3090 || tempDto.categoryID == 3180
                 || tempDto.categoryID == 3175 || tempDto.categoryID == 9046 || tempDto.categoryID == 3405 || tempDto.categoryID == 9034
                 || tempDto.categoryID == 3307)
                && tempDto.marginFloor == 0)
                continue;

            // Products standing on the dragged one are skipped, so it cannot be lifted onto its
            // own children.
            if (_curMovePro != null && _curMovePro.OnProductGUIDList != null && _curMovePro.OnProductGUIDList.Contains(tempDto.gUID))
                continue;

            // 判断坐标是否相交
            string[] sizes = tempDto.realSize.Split('_');
            string[] coordinateStrArr = tempDto.coordinate.Split('_');
            float tempDtoTmpX = float.Parse(coordinateStrArr[0]);
            float tempDtoTmpZ = float.Parse(coordinateStrArr[1]);


            HouseGroupProduct cHouseGroupProduct = null;
            HouseGroupProduct cHouseLeve1Group = null;
            GroupController.Instance.GetProductInGroupAndLevel1Group(tempDto.gUID, out cHouseGroupProduct, out cHouseLeve1Group);

            // For a product inside a group the stored coordinate is replaced by values from its 2D
            // object's position converted into houseAnchor's local space.
            if (cHouseGroupProduct != null && cHouseLeve1Group!=null)
            {
                GameObject tgroup = ShareMethods.GetProductGObj(tempDto.gUID);
                if (tgroup != null)
                {
                    Vector3 tempLocalPostion = GlobalObject.houseAnchor.transform.InverseTransformPoint(tgroup.transform.position);
                    tempDtoTmpX = tempLocalPostion.x;
                    tempDtoTmpZ = tempLocalPostion.y;
                }
            }
            
            

            float dtoLenght = (float)System.Convert.ToDouble(sizes[0]);
            float dtoWidth = (float)System.Convert.ToDouble(sizes[1]);
            List<Vector2> dtoFourPoints = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(dtoLenght / ShareMethods.furnitureScale, dtoWidth / ShareMethods.furnitureScale, new Vector2(tempDtoTmpX, tempDtoTmpZ), Mathf.Deg2Rad * (float)tempDto.angle);

            Polygon2 tempPoly2 = new Polygon2(new Vector2[] { dtoFourPoints[3], dtoFourPoints[2], dtoFourPoints[1], dtoFourPoints[0]});


            if (Intersection.TestConvexPolygon2ConvexPolygon2(firstPoly2, tempPoly2) == true)
            {
                overLapList.Add(tempDto);
            }
        }

        firstPoly2 = null;
        return overLapList;
    }

    /// <summary>
    /// Finishes a furniture-type drag. During ceiling-partition editing it returns at once, before
    /// the drag status is cleared, and it also returns while 3D is locked. With an active drag it
    /// turns camera orbiting back on, lets moveEndReflushData write the result, clears the target
    /// fields and destroys the helper object. After that block the drag arrow is repositioned.
    /// </summary>
    public void OnDragMoveEnd()
    {
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd  start");
        if (DrawCeilingPartition.current.isDrawCeilingState)
        {
            return;
        }
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
            return;
        
        DrawRoomScript.drawRoomScript.SetCursDragStatus(false);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse3d_drag OnDragMoveEnd begin");
        if (isEnabled && isDrag)
        {
            GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;

            // With no target the method returns after re-enabling orbiting; isDrag is only cleared
            // inside moveEndReflushData.
            if (currentXNT == null)
                return;

            if (currentObj == null)
                return;

            FurnitureInfo3D fi = currentXNT.GetComponent<FurnitureInfo3D>();

            moveEndReflushData(fi, currentObj, currentXNT);

            isTriggerStay = false;
            currentXNT = null;
            currentObj = null;
            wallPoint = Vector3.zero;
            // The helper exists only for group and SolriRel drags.
            if (tempSolriRelObj != null)
            {
                Destroy(tempSolriRelObj);
                tempSolriRelObj = null;
            }

            _curMovePro = null;
            _curMoveDoor = null;
            _curMoveWin = null;
            _curMoveHole = null;
        }

        if (ShareMethods.shareMethods.my3DDragArrow != null)
        {
            ShareMethods.shareMethods.my3DDragArrow.setArrowPosition();
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse3d_drag OnDragMoveEnd end");
    }

    /// <summary>
    /// Writes the result of a drag into the data and checks where the object ended up. The
    /// transform and object are passed in, so callers other than OnDragMoveEnd (with isDragArrow)
    /// use it too. It clears isDrag and the highlights, then handles SolriRel products, other
    /// products and openings, bodaxian items, or whole groups. Products dropped outside the clicked
    /// room are pulled back: wall-mounted sorts are kept on their wall and within room height,
    /// other products return to lastPosition.
    /// </summary>
    public void moveEndReflushData(FurnitureInfo3D fi, Transform dragTransfor, GameObject dragXNT, bool isDragArrow = false, bool isAutoMarginFloor = false)
    {

        isDrag = false;
        if (fi != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd fi != null");
            if (greenColorGObjs != null && greenColorGObjs.Count > 0)
            {
                foreach (GameObject grennGobj in greenColorGObjs)
                {
                    if (grennGobj == null) continue;
                    setObjectColorWithChild(grennGobj, cWhite);
                }
                greenColorGObjs.Clear();
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd greenColorGObjs.Clear");
            }
            if (fi.boDaXianDto == null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd fi.boDaXianDto==null");
                RoomProductDto cProductDto = ShareMethods.GetProductDataByGUID(fi.myProGUID);
                // SolriRel products: the product's 2D object takes the data coordinate as its
                // local X and Y.
                if (cProductDto != null && ShareMethods.shareMethods.CheckRoomProductIsSolriRel(cProductDto))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd cProductDto");
                    GameObject proGameObject = ShareMethods.GetProductGObj(fi.myProGUID);
                    if (proGameObject != null)
                    {
                        float X = float.Parse(cProductDto.coordinate.Split('_')[0]);
                        float Y = float.Parse(cProductDto.coordinate.Split('_')[1]);
                        proGameObject.transform.localPosition = new Vector3(X, Y, proGameObject.transform.localPosition.z);
                    }
                }
                else
                {
                    if (fi.myType == CHous3D_UndoAndRedo.Num_Furniture && cProductDto != null)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd 11 fi.myType == 0");
                        GameObject currentProGObj = ShareMethods.GetProduct3DGObj(fi.myProGUID);
                        // Undo is recorded before marginFloor is overwritten with the 3D object's
                        // local height times exceptNum.
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.DragMoveFurniture, null, null, cProductDto, null, null);
                        cProductDto.setProMarginFloor(currentProGObj.transform.localPosition.y * ShareMethods.exceptNum);

                        string inRoomFid = null;
                        // The room test uses the 3D local X and Z at a fixed height of 0.5.
                        inRoomFid = ShareMethods.GetLoactionIn3DRoomInside(new Vector3(currentProGObj.transform.localPosition.x,0.5f, currentProGObj.transform.localPosition.z));

                        bool isWallMoveOutFlag = false;
                        if (inRoomFid != null)
                        {
                            // For wall-mounted sorts a drop counts as outside the room unless the
                            // object's world Y is above 0 and at most the room height;
                            // isWallMoveOutFlag then skips the wall correction below.
                            if (fi.myProSort == ProduceSortList.defaultChuangLianID
                                || fi.myProSort == ProduceSortList.default3DWallParentID
                                || fi.myProSort == ProduceSortList.defaultShiGaoXian
                                || fi.myProSort == ProduceSortList.defaultWallDengID
                                || fi.myProSort == ProduceSortList.defaultGuaHuaID)
                            {
                                // 在房间内不可以拖到天花板上
                                if (dragXNT.transform.position.y > 0 && dragXNT.transform.position.y <= ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByProduct(currentProGObj.name)))
                                {
                                }
                                else
                                {
                                    isWallMoveOutFlag = true;
                                    inRoomFid = null;
                                }
                            }
                        }
                        // 内墙
                        if (string.IsNullOrEmpty(inRoomFid) || !ShareMethods.currentClickRoomGUID.Contains(inRoomFid))
                        // 或者移动后在外面
                        {
                            // 墙面挂画跨内外墙 以墙为x轴镜像翻转
                            if (fi.myProSort == ProduceSortList.defaultChuangLianID
                                || fi.myProSort == ProduceSortList.default3DWallParentID
                                || fi.myProSort == ProduceSortList.defaultShiGaoXian
                                || fi.myProSort == ProduceSortList.defaultWallDengID
                                || fi.myProSort == ProduceSortList.defaultGuaHuaID)
                            {
                                RoomProductDto wallPro = ShareMethods.GetProductDataByGUID(fi.myProGUID);

                                float resultX = currentProGObj.transform.localPosition.x;
                                float resultY = currentProGObj.transform.localPosition.y;
                                float resultZ = currentProGObj.transform.localPosition.z;

                                // Height is clamped: below 0 goes to 0; above the room height goes
                                // to the room height, lowered by the third realSize value divided
                                // by exceptNum and 10 when realSize has three parts.
                                if (dragXNT.transform.position.y <= 0)
                                {
                                    resultY = 0;
                                }
                                else
                                {
                                    if (dragXNT.transform.position.y > ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByProduct(currentProGObj.name)))
                                    {
                                        resultY = ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByProduct(currentProGObj.name));

                                        if (wallPro != null && wallPro.realSize.Split('_').Length == 3)
                                        {
                                            string[] sizes = wallPro.realSize.Split('_');
                                            float curDepth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizes[2]);

                                            resultY = ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByProduct(currentProGObj.name)) - curDepth / ShareMethods.exceptNum / 10;
                                        }
                                    }
                                }

                                // 判断墙里面不可以拖动到外面
                                if (wallPro != null && wallPro.realSize.Split('_').Length == 3 && !isWallMoveOutFlag)
                                {
                                    string[] sizes = wallPro.realSize.Split('_');
                                    float curDepth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizes[0]);

                                    Vector2 curObjPos = new Vector2(resultX * ShareMethods.exceptNum,resultZ * ShareMethods.exceptNum);
                                    Vector2 tempObjPos = new Vector2(lastPosition.x * ShareMethods.exceptNum,lastPosition.z * ShareMethods.exceptNum);
                                    RoomWallDto tempWallDto = ShareMethods.GetWallDataByGUID(wallPro.wallGUID);
                                    if (tempWallDto != null)
                                    {
                                        RoomPointDto tempWallPoint = ShareMethods.GetPointDataByGUID(tempWallDto.BeginPointGUID);
                                        RoomPointDto tempWallPoint1 = ShareMethods.GetPointDataByGUID(tempWallDto.EndPointGUID);

                                        if (tempWallPoint != null && tempWallPoint1 != null)
                                        {
                                            bool interIsHit0 = false;
                                            Vector2 vec0 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(curObjPos, tempObjPos, tempWallPoint.MyV2(), out interIsHit0);
                                            bool interIsHit1 = false;
                                            Vector2 vec1 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(curObjPos, tempObjPos, tempWallPoint1.MyV2(), out interIsHit1);

                                            if (interIsHit0)
                                            {
                                                Vector2 vec2 = Vector2.MoveTowards(vec0, vec1, curDepth / 10f / 2f + 5f);
                                                resultX = vec2.x/ShareMethods.exceptNum;
                                                resultZ = vec2.y / ShareMethods.exceptNum;
                                            }
                                            else if (interIsHit1)
                                            {
                                                Vector2 vec2 = Vector2.MoveTowards(vec1, vec0, curDepth / 10f / 2f + 5f);
                                                resultX = vec2.x / ShareMethods.exceptNum;
                                                resultZ = vec2.y / ShareMethods.exceptNum;
                                            }
                                        }
                                    }
                                    

                                }

                                currentProGObj.transform.localPosition = new Vector3(resultX, resultY, resultZ);

                            }
                            else
                            {
                                // 非墙面挂画 传入上一帧的坐标
                                currentProGObj.transform.localPosition = lastPosition;
                            }
                           


                            // The drag arrow takes the corrected position.
                            if (ShareMethods.shareMethods.my3DDragArrow != null)
                            {
                                ShareMethods.shareMethods.my3DDragArrow.setMyLocalPos();
                            }

                            // Custom cabinets re-check their collisions and refresh the wall size
                            // labels after being moved back.
                            if (cProductDto.checkCustomCabinet())
                            {
                                CheckCabinetCollider.checkCurDragCabinetCollider(cProductDto);
                                DrawWallSizeInfo.current.refreshWallSize();
                            }

                        }

                        // Second call of the pair started in OnDragMoveBegin, now with false.
                        if ( currentProGObj != null)
                        {
                            CHouse2D_API.RecordOnProductsRelativePos(currentProGObj, false, false);
                        }
                    }

                    if (dragTransfor != null)
                    {
                        // Floor-standing products are handed to CHouse2D_API.MoveProductEnd to
                        // update the 2D plan.
                        if (raytag == "untagged")
                        {
                          ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd untagged");
                            CHouse2D_API.MoveProductEnd(dragTransfor.gameObject);

                            if (isBeddingInBed)
                            {
                                isBeddingInBed = false;
                                cBeddingInBedObj2D = null;
                                cBeddingInBedObj3D = null;
                            }
                        }
                        else
                        {

                            if (fi.myType == CHous3D_UndoAndRedo.Num_Furniture && cProductDto != null)
                            {
                              ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd 22 fi.myType == 0");
                                RoomProductDto pdt = ShareMethods.GetProductDataByGUID(fi.myProGUID);
                                if (pdt == null) return;

                                // A non-floor product is first removed from the product it was
                                // recorded on.
                                RoomProductDto pdtDtoOld = ShareMethods.GetProductDataByGUID(pdt.UpProductGUID);
                                if (pdtDtoOld != null)
                                {
                                    pdtDtoOld.delProToOnProductGUIDList(pdt);
                                }

                                CSencesController.Instance.fnGetProducts(pdt.productID, null, null);

                                float depthHalf = 0;
                                // Modeling-wall categories record their coordinate and margin half
                                // the second realSize value behind the object: the transform is
                                // moved back and then forward again, so its visible position does
                                // not change. With exceptNum 100, a value of 2000 gives 2000 / 100
                                // / 10 / 2 = 1 unit.
                                if (DrawRoomScript.drawRoomScript.modelingWallCategorys.Contains(pdt.categoryID.ToString()))
                                {
                                    string[] sizes = pdt.realSize.Split('_');
                                    depthHalf = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizes[1]) / ShareMethods.exceptNum / 10 / 2;

                                    dragTransfor.transform.Translate(Vector3.back * depthHalf);

                                    Vector3 pos = dragTransfor.localPosition;
                                    pdt.coordinate = pos.x * ShareMethods.exceptNum + "_" + pos.z * ShareMethods.exceptNum;
                                    pdt.setProMarginFloor(pos.y * ShareMethods.exceptNum);

                                    dragTransfor.transform.Translate(Vector3.forward * depthHalf);
                                }
                                else if (!ShareMethods.shareMethods.isOnlyCreateIn3D(pdt.categoryID) & isDragArrow)
                                {
                                    // 要移动3D坐标对 2D坐标加载
                                    CHouse2D_API.MoveProductEnd(dragTransfor.gameObject);
                                }
                                else if(isDragArrow)
                                {
                                    // 放大缩小不要移动3D坐标对 2D坐标加载
                                    pdt.coordinate = dragTransfor.transform.localPosition.x * ShareMethods.exceptNum + "_" + dragTransfor.transform.localPosition.z * ShareMethods.exceptNum;
                                }

                                // With isAutoMarginFloor the height is stored directly; otherwise
                                // it goes through HandleSetProMarginFloor.
                                double marginFloor = dragTransfor.localPosition.y * ShareMethods.exceptNum;

                                if (isAutoMarginFloor)
                                {
                                    pdt.marginFloor = marginFloor;
                                }
                                else
                                {
                                    pdt.HandleSetProMarginFloor(marginFloor);
                                }

                              ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd 22 fi.myType == 0 end");
                            }
                        }

                        // The final world position becomes lastPosition.
                        lastPosition = dragTransfor.position;

                        // End call: openings are checked against their wall, reverted when needed
                        // and recorded for undo; other sorts pass through unchanged.
                        setDoorTransform(fi, true);

                        if (fi.myType == CHous3D_UndoAndRedo.Num_Furniture && cProductDto != null)
                        {
                            RoomProductDto _proDto = ShareMethods.GetProductDataByGUID(fi.myProGUID);
                            if (_proDto != null)
                            {
                              ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd _proDto != null");
                                // Products get check3DQiangShiPoint with their final object.
                                ShareMethods.shareMethods.check3DQiangShiPoint(dragTransfor.gameObject, _proDto);
                            }
                        }
                    }
                }

            }
            else if (raytag.ToLower() == "bodaxian")
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian(fi.boDaXianDto, true);
                return;
            }
        }
        else if(dragXNT != null 
          && GroupController.Instance.GetHouseGroupProductByGUID(dragXNT.name) != null)
        {
            // Group drop: undo holds the group before its data changes.
            HouseGroupProduct cHouseGroupProductLast = GroupController.Instance.GetHouseGroupProductByGUID(dragXNT.name);

            // move搜有3D部分设计产品，绑定历史记录，根据GVUID遍历
            List<HouseGroupProduct> undoData = new List<HouseGroupProduct>();
            undoData.Add(cHouseGroupProductLast);
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeGroup, null, undoData, null, null, null);

            // The room test uses the node's 2D position in exceptNum units; outside the clicked
            // room the node goes back to its stored coordinate and margin.
            string inRoomHId = ShareMethods.GetLoactionInRoomInside(new Vector2(dragXNT.transform.localPosition.x * ShareMethods.exceptNum, dragXNT.transform.localPosition.z * ShareMethods.exceptNum));
            // 墙内
            if (string.IsNullOrEmpty(inRoomHId) || !ShareMethods.currentClickRoomGUID.Contains(inRoomHId))
            // 拖动到房间外
            {
                string[] tmpCoord = cHouseGroupProductLast.coordinate.Split('_');
                dragXNT.transform.localPosition = new Vector3(float.Parse(tmpCoord[0]) / ShareMethods.exceptNum, (float)cHouseGroupProductLast.marginFloor/ShareMethods.exceptNum, float.Parse(tmpCoord[1]) / ShareMethods.exceptNum);
            }
            else
            {
              ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd  GroupController.Instance.GetHouseGroupProductByGUID(currentXNT.name)!=null");
              // Inside the room the new coordinate is stored with a trailing underscore. A height
              // changed by hand (isAutoMarginFloor false) switches off AutoAttract, so
              // onEndMoveOnMesh leaves the group alone later.
              cHouseGroupProductLast.coordinate = dragXNT.transform.localPosition.x * ShareMethods.exceptNum + "_" + dragXNT.transform.localPosition.z * ShareMethods.exceptNum + "_";

              if (cHouseGroupProductLast.marginFloor != dragXNT.transform.localPosition.y * ShareMethods.exceptNum && !isAutoMarginFloor)
              {
                cHouseGroupProductLast.AutoAttract = false;
              }
              cHouseGroupProductLast.marginFloor = dragXNT.transform.localPosition.y * ShareMethods.exceptNum;
            }
            


            // 设计中组产品根据ID查找
            GameObject cHouseGroupProduct2DObj = GroupController.Instance.getGroupNodeObjIn2D(cHouseGroupProductLast.GUID);

            // The 2D group node takes the coordinate values unscaled, at the fixed 2D depth
            // default2DZNum.
            string[] tmpCoord2 = cHouseGroupProductLast.coordinate.Split('_');
              if (cHouseGroupProduct2DObj != null)
                cHouseGroupProduct2DObj.transform.localPosition = new Vector3(float.Parse(tmpCoord2[0]), float.Parse(tmpCoord2[1]), ShareMethods.default2DZNum);

            // Group size labels are refreshed for the new position.
            FurnitureSize2D.Instance.GroupSetLabels(cHouseGroupProductLast, true);

        }
    }


    /// <summary>
    /// Starts dragging a light or the sun. When any ray hit is tagged 3DDragArrow it returns before
    /// resetting anything. Otherwise only a hit tagged MyLightTag whose parent is the currently
    /// selected light is accepted; its parent moves in a horizontal plane through it, "taiyang" as
    /// the sun and other names as a LightDto of the clicked room.
    /// </summary>
    public void OnDragMyLightBegin(int fingerIndex, Vector2 fingerPos)


    {
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMyLightBegin  start");
      RaycastHit[] objHits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(fingerPos, GlobalObject.camera3D), 10000);
        bool isRotateIt = false;
        foreach (RaycastHit objHit in objHits)
        {
            if (objHit.transform.CompareTag("3DDragArrow"))
            {
                isRotateIt = true;
            }
        }
        if (isRotateIt)
            return;
        currentObj = null;
        currentXNT = null;
        raytag = null;
        isDragTaiYang = false;
        curDragLightDto = null;
        curDragLightInRoom = null;
        foreach (RaycastHit objHit in objHits)
        {
            if (objHit.transform.CompareTag("MyLightTag") && CHouse3D.cHouse3D.curTapOneSelectLight != null && objHit.transform.parent.name == CHouse3D.cHouse3D.curTapOneSelectLight.name)
            {
                isDrag = true;
                GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
                GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;

                curDragLightInRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                currentObj = objHit.transform.parent;
                raytag = "MyLightTag";


                if (currentObj.name == "taiyang")
                {
                    isDragTaiYang = true;
                    
                } else
                {
                    curDragLightDto = ShareMethods.getLightByName(curDragLightInRoom, currentObj.name);
                }

                // Horizontal plane through the light, spanned by its own right and forward axes.
                v1 = currentObj.transform.position;
                v2 = currentObj.transform.position + currentObj.TransformDirection(Vector3.right * 10);
                v3 = currentObj.transform.position + currentObj.TransformDirection(Vector3.forward * 10);

                l1 = GlobalObject.camera3D.transform.position;
                l2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100), GlobalObject.camera3D);

                Vector3 t = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);

                mouseOffset = t - currentObj.position;

                float curRoomMidHeight = 0f;
                // The room centre is stored; the room's mid height is not used.
                curDragLightInRoomCenter = ShareMethods.GetRoomCenter(curDragLightInRoom, out curRoomMidHeight);
                break;

            }

        }
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMyLightBegin  end");
    }

    /// <summary>
    /// Moves the light to the plane hit minus the grab offset, then casts a ray straight down from
    /// its local position. If nothing named "LightRange" is hit the old position is restored, so
    /// the light cannot leave that area. The 3D arrow objects then follow it.
    /// </summary>
    public void onDragMyLightUpdate(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onDragMyLightUpdate  start");
        if (currentObj != null && raytag == "MyLightTag")
        {
            l1 = GlobalObject.camera3D.transform.position;
            l2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100), GlobalObject.camera3D);

            Vector3 t = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
            Vector3 t0 = t - mouseOffset;

            Vector3 dPosy = new Vector3(currentObj.position.x, currentObj.position.y, currentObj.position.z);
            currentObj.position = t0;

            bool needMoveCenter = true;
            RaycastHit[] objHits = Physics.RaycastAll(currentObj.localPosition, Vector3.down, 10000);
            foreach (RaycastHit objHit in objHits)
            {
                if (objHit.transform != null && objHit.transform.name == ("LightRange"))
                {
                    needMoveCenter = false ;
                    break;
                }
            }
            if (needMoveCenter)
            {
                currentObj.position = dPosy;
            }
            
            if (GlobalObject.threeDJianTou.activeSelf)
            {
                GlobalObject.threeDJianTou.transform.localPosition = currentObj.localPosition;
            }

            if (ShareMethods.shareMethods.my3DDragArrow != null)
            {
                ShareMethods.shareMethods.my3DDragArrow.setArrowPosition();
            }
        }
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onDragMyLightUpdate  end");
    }

    /// <summary>
    /// Ends a light drag, turning orbiting back on in every case. The sun stores only its "x_z"
    /// coordinate; other lights go through moveEndReflushLightData.
    /// </summary>
    public void onDragMyLightEnd(int fingerIndex, Vector2 fingerPos)
    {
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onDragMyLightEnd  start");
        isDrag = false;
        GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;

        if (currentObj != null && raytag == "MyLightTag")
        {
            if (isDragTaiYang && curDragLightInRoom != null && curDragLightInRoom.sunDto != null)
            {
                curDragLightInRoom.sunDto.coordinate = (currentObj.transform.localPosition.x * ShareMethods.exceptNum)  + "_" + (currentObj.transform.localPosition.z * ShareMethods.exceptNum); 
            } else
            {
                if (curDragLightDto != null)
                {
                    moveEndReflushLightData(curDragLightDto, currentObj);
                }
                
            }

            currentObj = null;
        }
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onDragMyLightEnd  end");
    }

    /// <summary>
    /// Stores a light's local position: X and Z times exceptNum as "x_z", and the height times
    /// exceptNum times 10, an extra factor of 10 compared with the coordinate. Null arguments
    /// change nothing.
    /// </summary>
    public void moveEndReflushLightData(LightDto lightDto, Transform dragGobj)
    {
        if(lightDto != null && dragGobj != null)
        {
            
                lightDto.coordinate = (dragGobj.transform.localPosition.x * ShareMethods.exceptNum) + "_" + (dragGobj.transform.localPosition.z * ShareMethods.exceptNum);
                lightDto.marginFloor = dragGobj.transform.localPosition.y * ShareMethods.exceptNum * 10;  
        }
    }

    /// <summary>
    /// Starts dragging the object tagged QuanJingXiangJi in a horizontal plane through it; the
    /// first such hit is used and the light fields are reset as well.
    /// </summary>
    public void OnDragQuanJingCameraBegin(int fingerIndex, Vector2 fingerPos)


    {
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragQuanJingCameraBegin  start");

      currentObj = null;
        currentXNT = null;
        raytag = null;
        isDragTaiYang = false;
        curDragLightDto = null;
        curDragLightInRoom = null;

        RaycastHit[] objHits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(fingerPos, GlobalObject.camera3D), 10000);
        foreach (RaycastHit objHit in objHits)
        {
            if (objHit.transform.CompareTag("QuanJingXiangJi"))
            {
                isDrag = true;

                GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
                GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;

                curDragLightInRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                currentObj = objHit.transform;
                raytag = "QuanJingXiangJi";

                v1 = currentObj.transform.position;
                v2 = currentObj.transform.position + currentObj.TransformDirection(Vector3.right * 10);
                v3 = currentObj.transform.position + currentObj.TransformDirection(Vector3.forward * 10);


                l1 = GlobalObject.camera3D.transform.position;
                l2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100), GlobalObject.camera3D);

                Vector3 t = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);

                mouseOffset = t - currentObj.position;
                break;
            }
        }
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragQuanJingCameraBegin  end");
    }

    /// <summary>
    /// Same move-and-check as the light update, but the downward ray must hit an object tagged
    /// Floor, so the object stays over a floor. No data is written here.
    /// </summary>
    public void onDragQuanJingCameraUpdate(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onDragQuanJingCameraUpdate  start");
        if (currentObj != null && raytag == "QuanJingXiangJi")
        {
            l1 = GlobalObject.camera3D.transform.position;
            l2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100), GlobalObject.camera3D);

            Vector3 t = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
            Vector3 t0 = t - mouseOffset;

            Vector3 dPosy = new Vector3(currentObj.position.x, currentObj.position.y, currentObj.position.z);
            currentObj.position = t0;

            bool needMoveCenter = true;
            RaycastHit[] objHits = Physics.RaycastAll(currentObj.localPosition, Vector3.down, 10000);
            foreach (RaycastHit objHit in objHits)
            {
                if (objHit.transform != null && objHit.transform.CompareTag("Floor"))
                {
                    needMoveCenter = false;
                    break;
                }
            }
            if (needMoveCenter)
            {
                currentObj.position = dPosy;
            }


        }
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onDragQuanJingCameraUpdate  end");
    }

    /// <summary>
    /// Ends the drag by turning orbiting back on; no position is written to data.
    /// </summary>
    public void onDragQuanJingCameraEnd(int fingerIndex, Vector2 fingerPos)
    {
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onDragQuanJingCameraEnd  start");
      isDrag = false;
        GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onDragQuanJingCameraEnd  end");
    }

    /// <summary>
    /// Keeps an opening of sort MenID, ChuangID, LuoDiChuangID, defultYangTai or WallHole on its
    /// wall. During the drag (isDragEndCall false) it fixes the height, updates distanceFromStart
    /// and moves the 2D symbol. At the end it also checks the drop: too close to either wall end,
    /// off the wall segment or, for windows, outside the room height puts the object back at
    /// doorWinHoleOldV3; otherwise undo is recorded. The wall mesh is rebuilt afterwards;
    /// ZaoXinQiang products only get their height set to zeroY.
    /// </summary>
    private void setDoorTransform(FurnitureInfo3D fi, bool isDragEndCall)
    {
        ShareMethods.shareMethods.AddLogStrMessage("setDoorTransform  start");
        if (fi == null || currentObj == null)
        {
            return;
        }
        if (fi.myProSort == ProduceSortList.defaultMenID || fi.myProSort == ProduceSortList.defaultChuangID
            || fi.myProSort == ProduceSortList.defaultLuoDiChuangID || fi.myProSort == ProduceSortList.defultYangTai ||
            fi.myProSort == ProduceSortList.defaultWallHole)
        {
            if (_curWall != null)
            {
                RoomPointDto wallStart = null, wallEnd = null;
                ShareMethods.GetWallBeginAndEndPoint(_curWall, out wallStart, out wallEnd);
                if (fi.myProSort == ProduceSortList.defaultMenID && _curMoveDoor != null && wallStart != null && wallEnd != null)
                {
                  ShareMethods.shareMethods.AddLogStrMessage("setDoorTransform  fi.myProSort == ProduceSortList.defaultMenID");
                    // Doors stay at their stored marginFloor height; the position is then taken in
                    // exceptNum units to compare with the wall's points.
                    currentObj.position = new Vector3(currentObj.position.x, (float)_curMoveDoor.marginFloor / ShareMethods.exceptNum, currentObj.position.z);
                    Vector2 curObjPos = new Vector2(currentObj.position.x * ShareMethods.exceptNum, currentObj.position.z * ShareMethods.exceptNum);

                    // tmps is the distance from the wall's start point along which
                    // distanceFromStart is stored.
                    double tmps = Vector2.Distance(new Vector2((float)wallStart.x, (float)wallStart.y), curObjPos);
                    float len = _curWall.WallLength();



                    if (isDragEndCall)
                    {
                        // 最小距离
                        string[] sizes = _curMoveDoor.realSize.Split('_');
                        // The width is the first realSize value divided by 10, parsed as an int or
                        // else as a float.
                        int realWidth = 0;
                        float realWidth1 = 0;
                        if (int.TryParse(sizes[0],out realWidth))
                        {
                            realWidth /= 10;
                        } else
                        {
                            if (float.TryParse(sizes[0], out realWidth1))
                            {
                                realWidth = (int) (realWidth1/10f);
                            }
                        }

                        // Rejected if the centre is closer than half the width to the start, or
                        // (for walls longer than the width) to the end, or off the segment. E.g.
                        // width 90 on a wall of 400: distance 30 is under 45 and reverts, 380 is
                        // over 355 and reverts, 200 stays. realWidth / 2 is integer division.
                        if (tmps < realWidth / 2
                            || (len > realWidth && tmps > len - realWidth / 2)
                            || !DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(wallStart.MyV2(), wallEnd.MyV2(), curObjPos))
                        {
                      currentObj.transform.localPosition = doorWinHoleOldV3;
                            curObjPos = new Vector2(currentObj.position.x * ShareMethods.exceptNum, currentObj.position.z * ShareMethods.exceptNum);

                            tmps = Vector2.Distance(new Vector2((float)wallStart.x, (float)wallStart.y), curObjPos);
                        }
                        else
                        {
                            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.DragMoveDoorWinHole, null,
                                           _curMoveDoor, null, null, doorWinHoleOldV3.ToString("F6"));
                        }
                    }





                    _curMoveDoor.distanceFromStart = tmps;
                    // The door's 2D symbol is found by the part of the object name before the
                    // first underscore.
                    GameObject _2dXntObj = ShareMethods.GetWinAndDoor2DGObj(currentObj.name.Split('_')[0]);
                    if (_2dXntObj != null)
                    {
                        if (isDragEndCall)
                        {
                            // At drag end the symbol is briefly parented to accurateDraw2DParent
                            // so its local position is set in that space, then returned to its old
                            // parent; Unity's parent setter keeps its world position.
                            Transform oldParent = _2dXntObj.transform.parent.transform;

                            _2dXntObj.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
                            _2dXntObj.transform.localPosition = new Vector3(curObjPos.x, curObjPos.y, _2dXntObj.transform.localPosition.z);
                            _2dXntObj.transform.parent = oldParent;
                        }
                        else
                        {
                            _2dXntObj.transform.localPosition = new Vector3(curObjPos.x, curObjPos.y, _2dXntObj.transform.localPosition.z);
                        }

                    }
                }
                else if (fi.myProSort == ProduceSortList.defaultWallHole && _curMoveHole != null && wallStart != null && wallEnd != null)
                {
                  ShareMethods.shareMethods.AddLogStrMessage("setDoorTransform  fi.myProSort == ProduceSortList.defaultWallHole");
                    // Holes sit at zeroY during and after the drag, and their data margin is set
                    // to match.
                    currentObj.position = new Vector3(currentObj.position.x, ShareMethods.zeroY, currentObj.position.z);
                    Vector2 curObjPos = new Vector2(currentObj.position.x * ShareMethods.exceptNum, currentObj.position.z * ShareMethods.exceptNum);

                    double tmps = Vector2.Distance(new Vector2((float)wallStart.x, (float)wallStart.y), curObjPos);
                    float len = _curWall.WallLength();

                    if (isDragEndCall)
                    {
                        // 最小距离
                        string[] sizes = _curMoveHole.realSize.Split('_');
                        int realWidth = 0;
                        float realWidth1 = 0;
                        if (int.TryParse(sizes[0], out realWidth))
                        {
                            realWidth /= 10;
                        }
                        else
                        {
                            if (float.TryParse(sizes[0], out realWidth1))
                            {
                                realWidth = (int)(realWidth1 / 10f);
                            }
                        }

                        // Same end-of-wall and segment checks as for doors.
                        if (tmps < realWidth / 2
                            || (len > realWidth && tmps > len - realWidth / 2)
                            || !DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(wallStart.MyV2(), wallEnd.MyV2(), curObjPos))
                        {
                            currentObj.transform.localPosition = doorWinHoleOldV3;
                            curObjPos = new Vector2(currentObj.position.x * ShareMethods.exceptNum, currentObj.position.z * ShareMethods.exceptNum);

                            tmps = Vector2.Distance(new Vector2((float)wallStart.x, (float)wallStart.y), curObjPos);
                        }
                        else
                        {
                            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.DragMoveDoorWinHole, null,
                                         null, null, _curMoveHole, doorWinHoleOldV3.ToString("F6"));
                        }
                    }

                    _curMoveHole.distanceFromStart = tmps;
                    _curMoveHole.marginFloor = ShareMethods.zeroY;
                    // Hole and window symbols are found by the full object name.
                    GameObject _2dXntObj = ShareMethods.GetWinAndDoor2DGObj(currentObj.name);
                    if (_2dXntObj != null)
                    {
                        if (isDragEndCall)
                        {
                            Transform oldParent = _2dXntObj.transform.parent.transform;

                            _2dXntObj.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
                            _2dXntObj.transform.localPosition = new Vector3(curObjPos.x, curObjPos.y, _2dXntObj.transform.localPosition.z);
                            _2dXntObj.transform.parent = oldParent;
                        }
                        else
                        {
                            _2dXntObj.transform.localPosition = new Vector3(curObjPos.x, curObjPos.y, _2dXntObj.transform.localPosition.z);
                        }
                    }
                }
                else if (_curMoveWin != null && wallStart != null && wallEnd != null)
                {
                  ShareMethods.shareMethods.AddLogStrMessage("setDoorTransform  fi.myProSort == else");
                    // Windows measure from fi.furniture's world position rather than currentObj.
                    Vector2 curObjPos = new Vector2(fi.furniture.transform.position.x * ShareMethods.exceptNum, fi.furniture.transform.position.z * ShareMethods.exceptNum);

                    double tmps = Vector2.Distance(new Vector2((float)wallStart.x, (float)wallStart.y), curObjPos);
                    float len = _curWall.WallLength();

                    if (isDragEndCall)
                    {
                        // 最小距离
                        string[] sizes = _curMoveWin.realSize.Split('_');
                        int realWidth = 0;
                        float realWidth1 = 0;
                        if (int.TryParse(sizes[0], out realWidth))
                        {
                            realWidth /= 10;
                        }
                        else
                        {
                            if (float.TryParse(sizes[0], out realWidth1))
                            {
                                realWidth = (int)(realWidth1 / 10f);
                            }
                        }

                        // The third realSize value divided by 1000 is added to the window's local
                        // Y in the below-floor check.
                        int realMargin = 0;
                        float realMargin1 = 0;
                        if (sizes.Length == 3 && int.TryParse(sizes[2], out realMargin))
                        {
                            realMargin1 = realMargin/ 1000f;
                        } else
                        {
                            if (sizes.Length == 3 && float.TryParse(sizes[2], out realMargin1))
                            {
                                realMargin1 /= 1000f;
                            }
                        }

                        RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

                        // Beyond the door checks, a window is also rejected when its local Y is
                        // above the clicked room's height or its Y plus that margin is below 0.
                        if (tmps < realWidth / 2
                            || (len > realWidth && tmps > len - realWidth / 2)
                            || !DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(wallStart.MyV2(), wallEnd.MyV2(), curObjPos)
                            || currentObj.transform.localPosition.y > ShareMethods.returnRoomHeight(curRoom)
                            || currentObj.transform.localPosition.y + realMargin1 < 0.0f)
                        {

                            currentObj.transform.localPosition = doorWinHoleOldV3;
                            curObjPos = new Vector2(currentObj.position.x * ShareMethods.exceptNum, currentObj.position.z * ShareMethods.exceptNum);

                            tmps = Vector2.Distance(new Vector2((float)wallStart.x, (float)wallStart.y), curObjPos);
                        }
                        else
                        {
                            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.DragMoveDoorWinHole, null,
                                         null, _curMoveWin, null, doorWinHoleOldV3.ToString("F6"));
                        }
                    }

                    _curMoveWin.distanceFromStart = tmps;
                    // LuoDiChuang sorts keep their stored margin height; other windows store their
                    // current height as marginFloor.
                    if (fi.myProSort == ProduceSortList.defaultLuoDiChuangID)
                    {
                        currentObj.position = new Vector3(currentObj.position.x, (float)_curMoveWin.marginFloor / ShareMethods.exceptNum, currentObj.position.z);
                    }
                    else
                    {
                        _curMoveWin.marginFloor = fi.furniture.transform.position.y * ShareMethods.exceptNum;
                    }

                    GameObject _2dXntObj = ShareMethods.GetWinAndDoor2DGObj(currentObj.name);
                    if (_2dXntObj != null)
                    {
                        if (isDragEndCall)
                        {
                            // With ProviderVersion 2 a defultYangTai symbol is placed like the
                            // others and then raised by half its second realSize value / 10.
                            if (ShareMethods.currentProgramData.ProviderVersion == 2)
                            {
                              ShareMethods.shareMethods.AddLogStrMessage("setDoorTransform  ShareMethods.currentProgramData.ProviderVersion  == 2");
                                float realHHight = 0;
                                FurnitureInfo3D fi3d = _2dXntObj.GetComponent<FurnitureInfo3D>();
                                RoomWallWindowDto curWindow = ShareMethods.searchWindowFromData(fi3d.myProGUID, false);
                                if (fi3d.myProSort == ProduceSortList.defultYangTai)
                                {
                                    if (curWindow != null)
                                    {
                                        string[] sizes = curWindow.realSize.Split('_');
                                        realHHight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizes[1]);
                                    }

                                    Transform curWinowTrans = _2dXntObj.transform.parent.transform;
                                    _2dXntObj.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;

                                    _2dXntObj.transform.localPosition = new Vector3(curObjPos.x, curObjPos.y, _2dXntObj.transform.localPosition.z);
                                    _2dXntObj.transform.parent = curWinowTrans;
                                    
                
                                    float curPointY = realHHight / 10f / 2f;
                                    _2dXntObj.transform.localPosition = new Vector3(_2dXntObj.transform.localPosition.x,
                                           _2dXntObj.transform.localPosition.y + curPointY,
                                           _2dXntObj.transform.localPosition.z);
                                }
                                else
                                {
                                    Transform oldParent = _2dXntObj.transform.parent.transform;

                                    _2dXntObj.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
                                    _2dXntObj.transform.localPosition = new Vector3(curObjPos.x, curObjPos.y, _2dXntObj.transform.localPosition.z);
                                    _2dXntObj.transform.parent = oldParent;
                                }
                            }
                            else
                            {
                              ShareMethods.shareMethods.AddLogStrMessage("setDoorTransform  ShareMethods.currentProgramData.ProviderVersion  == 1");
                                Transform oldParent = _2dXntObj.transform.parent.transform;
                                _2dXntObj.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;

                                _2dXntObj.transform.localPosition = new Vector3(curObjPos.x, curObjPos.y, _2dXntObj.transform.localPosition.z);
                                _2dXntObj.transform.parent = oldParent;
                            }
                        }
                        else
                        {
                            _2dXntObj.transform.localPosition = new Vector3(curObjPos.x, curObjPos.y, _2dXntObj.transform.localPosition.z);
                        }
                    }
                }
            }
            if (_curWall != null)
            {
              ShareMethods.shareMethods.AddLogStrMessage("setDoorTransform  _curWall != null");
                // Rebuilds the wall's mesh so its openings follow the new position.
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_curWall);
            }
        }
        else if (fi.myProSort == ProduceSortList.defaultZaoXinQiang)
        {
            // ZaoXinQiang products are kept at zeroY.
            currentObj.position = new Vector3(currentObj.position.x, ShareMethods.zeroY, currentObj.position.z);
        }
      ShareMethods.shareMethods.AddLogStrMessage("setDoorTransform  end");
    }

    /// <summary>
    /// Says whether a proposed position is valid for the current target, moving the object to a
    /// valid place when it is not. Openings (myType above Num_Furniture with a known wall) must
    /// keep both side edges on the wall segment, and windows must stay between floor and room
    /// height. Products on a zhuzi must stay near the zhuzi face segment and within its Y range.
    /// Everything else is accepted.
    /// </summary>
    private bool isInRoomWall(Vector3 newcurrentObj)
    {
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWall  start");
        if (currentXNT == null)
        {
            return false;
        }
        FurnitureInfo3D fi = currentXNT.GetComponent<FurnitureInfo3D>();

        if (fi.myType > CHous3D_UndoAndRedo.Num_Furniture && _curWall != null)
            {

                RoomPointDto startPoint = null, endPoint = null;
                ShareMethods.GetWallBeginAndEndPoint(_curWall, out startPoint, out endPoint);
                float width = 0, height = 0, markinFloor = 0;
                string wallGUID = null;
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWall  fi.myType =" + fi.myType);
                switch (fi.myType)
                {
                    case CHous3D_UndoAndRedo.Num_Door:
                        RoomWallDoorDto curDoorWindow = ShareMethods.searchDoorFromData(fi.myProGUID, false);
                        wallGUID = curDoorWindow.wallGUID;
                        // Half of the opening's width; doors also read the second realSize value,
                        // used for the ProviderVersion 2 correction.
                        width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(curDoorWindow.realSize.Split('_')[0]) / 2f;
                        markinFloor = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(curDoorWindow.realSize.Split('_')[1]);
                        break;
                    case CHous3D_UndoAndRedo.Num_Window:
                        RoomWallWindowDto curWindow = ShareMethods.searchWindowFromData(fi.myProGUID, false);
                        width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(curWindow.realSize.Split('_')[0]) / 2f;
                        height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(curWindow.realSize.Split('_')[2]);
                        wallGUID = curWindow.wallGUID;
                        break;
                    case CHous3D_UndoAndRedo.Num_Hole:
                        RoomWallHoleDto curHole = ShareMethods.searchHoleFromData(fi.myProGUID, false);
                        width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(curHole.realSize.Split('_')[0]) / 2f;
                        wallGUID = curHole.wallGUID;
                        break;
                }


                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWall  1");

                // myWallObj is the RoomDto returned for wallGUID; the window height checks below
                // need it to be non-null.
                var myWallObj = ShareMethods.GetRoomDtoDataByGUID(wallGUID);

                Vector2 startP = new Vector2((float)startPoint.x, (float)startPoint.y);
                Vector2 endP = new Vector2((float)endPoint.x, (float)endPoint.y);
                float angele = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startP, endP);

                // Offsets along the wall direction give the opening's two side points, in
                // exceptNum units.
                float offsetX = width / ShareMethods.furnitureScale * Mathf.Cos(Mathf.Deg2Rad * angele);
                float offsetZ = width / ShareMethods.furnitureScale * Mathf.Sin(Mathf.Deg2Rad * angele);

                Vector2 newCurrentOplus = new Vector2((newcurrentObj.x * ShareMethods.exceptNum + offsetX), (newcurrentObj.z * ShareMethods.exceptNum + offsetZ));
                Vector2 newCurrentOMinus = new Vector2((newcurrentObj.x * ShareMethods.exceptNum - offsetX), (newcurrentObj.z * ShareMethods.exceptNum - offsetZ));


                // A point is on the segment when its distances to both ends add up to the segment
                // length within 2 units. E.g. wall (0, 0)-(100, 0): a side at (101, 0) gives 101 +
                // 1 - 100 = 2 and passes, one at (102, 0) gives 4 and fails.
                if (Mathf.Abs(Vector2.Distance(startP, newCurrentOplus)
                              + Vector2.Distance(newCurrentOplus, endP)
                              - Vector2.Distance(startP, endP)) > 2)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWall  22");
                    
                    // The failing side snaps the opening to a point half the width from the start
                    // (the next branch measures from the length instead) and returns false, so the
                    // caller takes no delta this frame.
                    Vector2 standbyP = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(startP,
                        endP, width / ShareMethods.furnitureScale);

                    currentObj.localPosition = new Vector3(standbyP.x / ShareMethods.exceptNum, currentObj.localPosition.y, standbyP.y / ShareMethods.exceptNum);
                    
                    // With ProviderVersion 2 the object is also moved back along its forward axis
                    // by half of the second realSize value / exceptNum / Scale.
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        float floatmarginfloor = markinFloor / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
                        currentObj.localPosition = currentObj.localPosition + currentObj.TransformDirection(Vector3.forward * -floatmarginfloor);

                    }

                    return false;
                }
                else if (Mathf.Abs(Vector2.Distance(startP, newCurrentOMinus)
                                   + Vector2.Distance(newCurrentOMinus, endP)
                                   - Vector2.Distance(startP, endP)) > 2)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWall  33");
                    
                    Vector2 standbyP = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(startP,
                         endP,
                         Vector2.Distance(startP, endP) - width / ShareMethods.furnitureScale);
                    currentObj.localPosition = new Vector3(standbyP.x / ShareMethods.exceptNum, currentObj.localPosition.y, standbyP.y / ShareMethods.exceptNum);
                   
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        float floatmarginfloor = markinFloor / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
                        currentObj.localPosition = currentObj.localPosition + currentObj.TransformDirection(Vector3.forward * -floatmarginfloor);

                    }
                    return false;
                }

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWall  44");
                if (fi.myType == CHous3D_UndoAndRedo.Num_Window && myWallObj != null)
                {

                    // Windows below the floor are set to Y 0, and those whose top passes the room
                    // height are lowered until it fits.
                    if (newcurrentObj.y < 0)
                    {
                        currentObj.position = new Vector3(newcurrentObj.x, 0, newcurrentObj.z);
                        return false;
                    }
                    else if (newcurrentObj.y + height / ShareMethods.exceptNum / ShareMethods.furnitureScale > ShareMethods.returnRoomHeight(myWallObj))
                    {
                        currentObj.position = new Vector3(newcurrentObj.x, ShareMethods.returnRoomHeight(myWallObj) - height / ShareMethods.exceptNum / ShareMethods.furnitureScale, newcurrentObj.z);
                        return false;
                    }
                }

                return true;



        }

        if (fi.GetMyProductDto() != null && fi.GetMyProductDto().onZhuZiGUID != null && fi.GetMyProductDto().onZhuZiGUID.Length > 5)
        {
          ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWall  55");
            var realSize = fi.GetMyProductDto().realSize;

            float realLength = float.Parse(realSize.Split('_')[0]);
            float realHeight = float.Parse(realSize.Split('_')[2]);
            float realWidth = float.Parse(realSize.Split('_')[1]);
            
            // Products on a zhuzi: GetPointIsAdsorbsSegment decides isInLine from the vertex 0 to
            // 3 segment in exceptNum units with an absorb distance of 100, and a Y outside the
            // min/max range makes it false.
            Vector2 startP = new Vector2((float)dragOnZhuZimesh0.x * ShareMethods.exceptNum, (float)dragOnZhuZimesh0.z * ShareMethods.exceptNum);
            Vector2 endP = new Vector2((float)dragOnZhuZimesh3.x * ShareMethods.exceptNum, (float)dragOnZhuZimesh3.z * ShareMethods.exceptNum);
            Vector2 new4Point = new Vector2((float)newcurrentObj.x * ShareMethods.exceptNum, (float)newcurrentObj.z * ShareMethods.exceptNum);

            bool isInLine = true;
            Vector2 OldZhan4Point = Vector2.zero;
            int WithDeep = 100;

            DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment(startP, endP,
                  new4Point, WithDeep, out OldZhan4Point, out isInLine);

            Vector3 originPos = Vector3.zero;
            float realMargin1 = 0;
            realMargin1 = realHeight / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale;
            if (newcurrentObj.y < dragOnZhuZiMinY || newcurrentObj.y > dragOnZhuZiMaxY)
            {
                isInLine = false;
            }

            return isInLine;
        }

        return true;
    }
    /// <summary>
    /// Same side-edge test as isInRoomWall for the current wall with a given half length, but it
    /// only reports the result and moves nothing.
    /// </summary>
    private bool isInRoomWalls(Vector3 newcurrentObj, float length)
    {
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWalls  start");
        RoomPointDto startPoint = null, endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(_curWall, out startPoint, out endPoint);
        Vector2 startP = new Vector2((float)startPoint.x, (float)startPoint.y);
        Vector2 endP = new Vector2((float)endPoint.x, (float)endPoint.y);
        float angele = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startP, endP);
        float offsetX = length / ShareMethods.furnitureScale * Mathf.Cos(Mathf.Deg2Rad * angele);
        float offsetZ = length / ShareMethods.furnitureScale * Mathf.Sin(Mathf.Deg2Rad * angele);
        Vector2 newCurrentOplus = new Vector2((newcurrentObj.x * ShareMethods.exceptNum + offsetX), (newcurrentObj.z * ShareMethods.exceptNum + offsetZ));
        Vector2 newCurrentOMinus = new Vector2((newcurrentObj.x * ShareMethods.exceptNum - offsetX), (newcurrentObj.z * ShareMethods.exceptNum - offsetZ));
        if (Mathf.Abs(Vector2.Distance(startP, newCurrentOplus)
                      + Vector2.Distance(newCurrentOplus, endP)
                      - Vector2.Distance(startP, endP)) > 2)
        {
            return false;
        }
        else if (Mathf.Abs(Vector2.Distance(startP, newCurrentOMinus)
                           + Vector2.Distance(newCurrentOMinus, endP)
                           - Vector2.Distance(startP, endP)) > 2)
        {
            return false;
        }
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWalls  end");
        return true;
    }
    /// <summary>
    /// Depth-first search for the first object whose name contains "xnt" in any case. That object's
    /// MeshRenderer is disabled, one being added first when missing. Returns null when none is
    /// found.
    /// </summary>
    public static GameObject getXNT(GameObject go)
    {
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getXNT  start");
        if (go != null && go.name.ToLower().Contains("xnt"))
        {
            MeshRenderer meshRende = go.GetComponent<MeshRenderer>();
            if (meshRende == null)
            {
                meshRende = go.AddComponent<MeshRenderer>();
            }

            meshRende.enabled = false;
            return go;
        }
        else
        {
            if (go != null)
            {
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    GameObject gobj = getXNT(go.transform.GetChild(i).gameObject);
                    if (gobj != null)
                    {
                        return gobj;
                    }
                }
            }
        }
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getXNT  end");
        return null;
    }
    /// <summary>
    /// Depth-first search for the first object whose name contains "_Floor", case-sensitive; null
    /// when none is found.
    /// </summary>
    public static GameObject getFloor(GameObject go)
    {
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getFloor  start");
        if (go != null && go.name.Contains("_Floor"))
        {
            return go;
        }
        else
        {
            if (go != null)
            {
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    GameObject gobj = getFloor(go.transform.GetChild(i).gameObject);
                    if (gobj != null)
                    {
                        return gobj;
                    }
                }
            }
        }
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getFloor  end");
        return null;
    }
    /// <summary>
    /// Paints an object and all its descendants with c, recursively. Each object painted with
    /// exactly overColor is added once to greenColorGObjs so it can be reset later. Reading
    /// Renderer.material gives each renderer its own material instance.
    /// </summary>
    public static void setObjectColorWithChild(GameObject go, Color c)
    {
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setObjectColorWithChild  start");

      if (!greenColorGObjs.Contains(go) && c == overColor)
            greenColorGObjs.Add(go);

        if (go != null && go.GetComponent<Renderer>() != null)
        {
            go.GetComponent<Renderer>().material.color = c;
        }

        if (go != null)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                setObjectColorWithChild(go.transform.GetChild(i).gameObject, c);
            }
        }
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setObjectColorWithChild  end");
    }
    /// <summary>
    /// Paints only the given object and does not record it in greenColorGObjs.
    /// </summary>
    public static void setObjectColor(GameObject go, Color c)
    {
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setObjectColor  start");

      if (go != null && go.GetComponent<Renderer>() != null)
        {
            go.GetComponent<Renderer>().material.color = c;
        }
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setObjectColor  end");
    }
}
