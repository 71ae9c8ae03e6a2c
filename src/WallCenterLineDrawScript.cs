/*
 * Handles the 2D floor-plan gestures: dragging walls, points, furniture and the 2D move arrow,
 * tapping walls, points, rooms, doors and closing buttons, and editing wall lengths, thicknesses
 * and lock states. The drag callbacks read and write flags held on DrawRoomScript.drawRoomScript,
 * such as isBeginDrag, isDragWall, isDragFurniture, isDrag2DArrow and ontapGObj, so the begin,
 * update and end handlers must run in that order for one drag. Tapping a wall or point fills
 * relationAthenaWalls, and one frame later a coroutine turns those walls' length labels into a
 * selected, tappable state. Tapping such a label stores it in clickRelationAthenaWalls, which
 * changeWallSize uses to pick the wall and the anchor it passes on. On phones, lock icons rotate
 * lock states across relationAthenaWalls, changeWallLockStatus turns those states into sprites,
 * colors and collider tags, and clearRealtionAthenaWalls undoes all of it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallCenterLineDrawScript : MonoBehaviour
{
    /// <summary>
    /// Static reference assigned in Awake; clearSelectWallRelationWallStatus and other scripts
    /// reach the instance through it, and a later instance's Awake replaces it.
    /// </summary>
    public static WallCenterLineDrawScript current;
    /// <summary>
    /// Created in Awake rather than by Unity. It supplies the modifiable-wall list
    /// (getCanBeModifiyWalls) and performs every length change made in changeWallSize.
    /// </summary>
    Athena2DWallEdit athena2DWallEdit;
    /// <summary>
    /// Walls currently shown as editable around the selected wall or point. The refresh coroutines
    /// fill it, and so does onTapChangeWallLabel during room drawing. changeWallSize and the lock
    /// branch of OnTapWallOrPoint read it, and clearRealtionAthenaWalls empties it. It can be null
    /// before the first fill, which is why several readers check for null first.
    /// </summary>
    private List<AthenaWall> relationAthenaWalls;
    /// <summary>
    /// Alert animation objects that createWallSelectAlertGObjs places under wall labels. Every
    /// refresh begins by destroying them through clearWallSelectAlertGObjs, so alerts from an
    /// earlier selection never remain.
    /// </summary>
    private List<GameObject> wallSelectAlertGObjs = new List<GameObject>();
    /// <summary>
    /// Label object last tapped to edit a length. changeWallSize reads its parent chain to find the
    /// wall GUID: normally the grandparent's name, or, for interior marking lines, the parent's
    /// name up to the first underscore.
    /// </summary>
    private GameObject clickRelationAthenaWalls;
    /// <summary>
    /// Tip object. The refresh coroutines show it once when the ZFTools status flag is 1, and every
    /// OnTapWallOrPoint hides it first.
    /// </summary>
    public GameObject ChangeWallTip;
    /// <summary>
    /// Snapshot made by saveRelationAthenaWalls as clones of the walls. The bool overload of
    /// refreshRelationAthenaWalls uses it to carry lock states across a rebuild of the list, then
    /// sets it to null.
    /// </summary>
    List<AthenaWall> oldRelationAthenaWalls;
    /// <summary>
    /// Clones of the end points of the snapshot walls. They are read together with
    /// oldRelationAthenaWalls to restore each point's changePointLock.
    /// </summary>
    List<AthenaPoint> oldRelationAthenaPoints;
    /// <summary>
    /// Lets the measuring-mode toast in wallCenterOnDragUpdate appear only once per drag. It is set
    /// to false when the toast shows and back to true in wallCenterOnDragEnd.
    /// </summary>
    bool isMesureDragWall = true;

    /// <summary>
    /// Pointer position at drag start, in houseAnchor local space. For arrow objects named UP or
    /// Right it moves to the current pointer on every update, so each frame applies only its own
    /// new movement. For other arrow objects it stays fixed, and the whole offset is added to
    /// drag2DArrowOldV3.
    /// </summary>
    public Vector2 BeginDragPos;

    void Awake()
    {
        // Awake runs before this object's Start and its gesture callbacks, so current and the wall
        // editor are set whenever those use them.
        current = this;
        athena2DWallEdit = new Athena2DWallEdit();
    }
    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Recolors the length labels of each wall that getCanBeModifiyWalls returns for the wall named
    /// by selectWall, passing status straight to SetUITextureColor. The wall object's name is used
    /// as its GUID. A null selectWall or an empty list changes nothing.
    /// </summary>
    public void clearSelectWallRelationWallStatus(GameObject selectWall, int status = 0)
    {
        if (selectWall != null)
        {
            // Goes through the static current, so the editor belonging to the instance from the
            // most recent Awake is the one used.
            List<AthenaWall> tempRelationAthenaWalls = current.athena2DWallEdit.getCanBeModifiyWalls(AthenaWall.GetAthenaWallByGUID(selectWall.name));
            if (tempRelationAthenaWalls.Count > 0)
            {
                foreach (AthenaWall _w in tempRelationAthenaWalls)
                {
                    // Each wall's GameObject is found from its data record, and the label under
                    // its child named Sprite_B is found from that. Any missing link along the way
                    // just skips that wall.
                    GameObject _wallGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(_w.GUID));
                    if (_wallGObj != null)
                    {
                        GameObject _spriteBGObj = ShareMethods.GetSubGameObjectBySubName(_wallGObj, "Sprite_B");
                        if (_spriteBGObj != null)
                        {
                            UISprite _spriteB = _spriteBGObj.GetComponent<UISprite>();
                            if (_spriteB != null)
                            {
                                UILabel _uiLabel = _spriteB.GetComponentInChildren<UILabel>();
                                WallSizeController.Instance.SetUITextureColor(_uiLabel, status);
                            }
                            
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walls the center on drag begin.
    /// </summary>
    public void wallCenterOnDragBegin(DragGesture gesture)
    {
        // The drag cursor state, the arrow's start position and BeginDragPos are all recorded
        // before the early return below. Arrow dragging in wallCenterOnDragUpdate therefore has a
        // starting point even when this method does nothing else.
        DrawRoomScript.drawRoomScript.SetCursDragStatus(true);
        DrawRoomScript.drawRoomScript.drag2DArrowOldV3 = DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition;
        // The screen position goes to world space through camera2D and then into houseAnchor local
        // space, which is the space the update handler later compares against.
        BeginDragPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(ShareMethods.EvnorenScreenToWorldPoint(gesture.Position, GlobalObject.camera2D));
        // While a product group is being added, a drag is already running, or cloud lights are
        // being placed, the rest is skipped.
        if (ShareMethods.shareMethods.isAddProductGroup || DrawRoomScript.drawRoomScript.isBeginDrag || CHouse3D.cHouse3D.isSetCloudLight)
        {
            return;
        }
        Vector2 tmpPosition;
        // When DrawRoomScript has recorded a finger-down point, that point is used instead of the
        // gesture position, so the distance test measures from where the finger first touched.
        if (DrawRoomScript.drawRoomScript.userFingerDownV2)
        {
            tmpPosition = DrawRoomScript.drawRoomScript.fingerDownV2;
        }
        else
        {
            tmpPosition = gesture.Position;
        }
        // Only a move farther than tapPointDistanceNum from the last tap counts as a drag; a
        // shorter move leaves DrawLineTo2D unchanged. Example: if the threshold is 10 and the last
        // tap was at (100,100), a start at (105,100) is ignored and a start at (115,100) goes on.
        if (Vector2.Distance(DrawLineTo2D.current.lastTapPos, tmpPosition) > ShareMethods.tapPointDistanceNum)
        {
            // The size-label state is saved before OnDragMoveEnd, so the check below can tell
            // whether ending and restarting the measurement turned it off.
            bool oldWallShowSizeLabel = DrawLineTo2D.current.showWallSize;
            DrawLineTo2D.current.OnDragMoveEnd();
            // With the 2D arrow hidden, a fresh My2DDrag measurement starts in DrawLineTo2D. While
            // the arrow is shown, the size display is forced on instead.
            if (DrawRoomScript.drawRoomScript.Arrow2D.activeSelf == false)
            {
                DrawLineTo2D.current.OnDragMoveBegin(1, tmpPosition, My2DFingerGestureType.My2DDrag);
                // On phones, if restarting the measurement hid a size label that was showing
                // before, the host is told through fnTwoClickCloseIOSUI with the argument "2".
                if ((ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android) && oldWallShowSizeLabel && !DrawLineTo2D.current.showWallSize)
                {
                    CSencesController.Instance.fnTwoClickCloseIOSUI("2");
                }
            }
            else
            {
                DrawLineTo2D.current.showWallSize = true;
            }
        }
    }

    /// <summary>
    /// Walls the center on drag update.
    /// </summary>
    public void wallCenterOnDragUpdate(DragGesture gesture)
    {
        // Has three modes. isBeginDrag is false on the first update of a drag, so that call falls
        // to the last else branch, which decides what is being dragged. Later updates go to the
        // first branch for canvas, wall, point and furniture drags, or to the second branch for
        // the 2D arrow.
        if (DrawRoomScript.drawRoomScript.isBeginDrag)
        {
            // The move is passed to DrawRoomScript and DrawLineTo2D on every frame, before any of
            // the mode checks.
            DrawRoomScript.drawRoomScript.MyDragMove(1, gesture.Position, gesture.DeltaMove);
            DrawLineTo2D.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove, true);
            // Cloud-light placement, adding a product group and dot dragging stop here, after the
            // generic move has already been forwarded.
            if (CHouse3D.cHouse3D.isSetCloudLight || ShareMethods.shareMethods.isAddProductGroup || DrawRoomScript.drawRoomScript.IsDragDot)
            {
                return;
            }
            // Wall or point movement goes to DragPoingOrWall only when no furniture drag, fast
            // load, facsimile scan, wall-and-point lock or rectangle-room drawing is active.
            if (DrawRoomScript.drawRoomScript.isDragWall && !DrawRoomScript.drawRoomScript.isDragFurniture && !FastLoadShowRoom.current.isFastLoad && !DrawRoomScript.drawRoomScript.isBeginFacsimileScanning && !DrawRoomScript.drawRoomScript.lockWallAndPoint && !DrawRoomScript.drawRoomScript.isDrawRectRoom)
            {
                DragPoingOrWall.current.OnDragUpDate(gesture.Position);
            }
            // A furniture drag refreshes with false here, while the arrow branches below pass true
            // or isRefresh.
            if (!DrawRoomScript.drawRoomScript.isDragWall && DrawRoomScript.drawRoomScript.isDragFurniture)
            {
                DragFurnitureOrDoorWin.current.OnUpDateDrag(false);
            }
        }
        else if (DrawRoomScript.drawRoomScript.isDrag2DArrow && DrawRoomScript.drawRoomScript.drag2DArrowGObj != null && DrawLineTo2D.current.currentDrawLine2DProductObj != null)
        {
            // Arrow drag. The selected product and its level-1 group are looked up. A non-null
            // group moves the whole group node with the arrow; otherwise only the single product
            // moves.
            HouseGroupProduct productData = null;
            HouseGroupProduct productGroupData = null;
            GroupController.Instance.GetProductInGroupAndLevel1Group(DrawLineTo2D.current.currentDrawLine2DProductObj.name, out productData, out productGroupData);
            if (productGroupData != null)
            {
                // The first arrow update only starts the furniture drag and stores the arrow's
                // start position and the selection. Movement begins on the following update.
                if (!DrawRoomScript.drawRoomScript.isBeginDragBox)
                {

                    DrawRoomScript.drawRoomScript.isBeginDragBox = true;
                    DragFurnitureOrDoorWin.current.OnBeingDrag(DrawLineTo2D.current.currentDrawLine2DProductObj);
                    DrawRoomScript.drawRoomScript.drag2DArrowOldV3 = DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition;
                    DrawRoomScript.drawRoomScript.ontapGObj = DrawLineTo2D.current.currentDrawLine2DProductObj;
                }
                else
                {
                    // Group branch: the group's node in the 2D view moves together with the arrow.
                    GameObject _groupNodeObj = GroupController.Instance.getGroupNodeObjIn2D(productGroupData.GUID);
                    // worldOffset is the current pointer (in houseAnchor local space) minus
                    // BeginDragPos, and it is added to the arrow's start position. Example: arrow
                    // starting at (200,50), drag starting at (10,10), pointer now at (40,25) gives
                    // (230,65).
                    Vector3 _worldPosition = GlobalObject.houseAnchor.transform.InverseTransformPoint(ShareMethods.EvnorenScreenToWorldPoint(gesture.Position, GlobalObject.camera2D));
                    Vector3 worldOffset = _worldPosition - new Vector3(BeginDragPos.x, BeginDragPos.y);
                    Vector3 _v3 = DrawRoomScript.drawRoomScript.drag2DArrowOldV3 + worldOffset;
                    // Arrow objects named UP or Right replace the free offset above with a
                    // constrained, incremental move.
                    if (DrawRoomScript.drawRoomScript.drag2DArrowGObj.name == "UP" || DrawRoomScript.drawRoomScript.drag2DArrowGObj.name == "Right")
                    {
                        Vector3 _worldP1 = BeginDragPos;
                        Vector3 _worldP2 = _worldPosition;
                        // The handle's world position is brought into houseAnchor local space so
                        // it can be compared with the group node's local position.
                        Vector3 tempPoint2DArrowPosition = GlobalObject.houseAnchor.transform.InverseTransformPoint(DrawRoomScript.drawRoomScript.drag2DArrowGObj.transform.position);
                        Vector2 linePos1 = Vector2.zero;
                        // Without a group node, the first point of the line stays at the origin.
                        if (_groupNodeObj != null)
                        {
                            linePos1 = new Vector2(_groupNodeObj.transform.localPosition.x, _groupNodeObj.transform.localPosition.y);
                        }
                        Vector2 linePos2 = new Vector2(tempPoint2DArrowPosition.x, tempPoint2DArrowPosition.y);
                        // Both the previous and the current pointer positions are passed through
                        // GetVerticalIntersectionPoints against the line from linePos1 to
                        // linePos2. The difference between the two results is the step added to
                        // the arrow's current position.
                        Vector2 point = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(new Vector2(_worldP1.x, _worldP1.y), linePos1, linePos2);
                        Vector2 _pointOffset = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(new Vector2(_worldP2.x, _worldP2.y), linePos1, linePos2) - point;
                        _v3 = new Vector3(DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.x + _pointOffset.x, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.y + _pointOffset.y, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.z);
                        // BeginDragPos moves up to the current pointer, so the next frame's step
                        // starts from here and no movement is applied twice.
                        BeginDragPos = _worldPosition;
                    }
                    // Only x and y follow the computed target; z stays as the arrow's own.
                    DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition = new Vector3(_v3.x, _v3.y, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.z);
                    if (_groupNodeObj != null)
                    {
                        // The group node takes the arrow's new x and y and keeps its own z.
                        _groupNodeObj.transform.localPosition = new Vector3(DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.x, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.y, _groupNodeObj.transform.localPosition.z);
                    }
                    // These calls keep DrawLineTo2D and the furniture dragger in step with the
                    // arrow. Here the update passes false and the drag refresh passes true.
                    DrawLineTo2D.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove, false);
                    DragFurnitureOrDoorWin.current.OnUpDateDrag(true);
                }
            }
            else
            {
                // Single-product branch. It does the same first-update setup as the group branch,
                // but falls back to the existing ontapGObj when DrawLineTo2D has no current
                // product.
                if (!DrawRoomScript.drawRoomScript.isBeginDragBox)
                {
                    DrawRoomScript.drawRoomScript.isBeginDragBox = true;
                    DrawRoomScript.drawRoomScript.drag2DArrowOldV3 = DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition;
                    if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
                    {
                        DragFurnitureOrDoorWin.current.OnBeingDrag(DrawLineTo2D.current.currentDrawLine2DProductObj);
                        DrawRoomScript.drawRoomScript.ontapGObj = DrawLineTo2D.current.currentDrawLine2DProductObj;
                    }
                    else
                    {
                        if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                        {
                            DragFurnitureOrDoorWin.current.OnBeingDrag(DrawRoomScript.drawRoomScript.ontapGObj);
                        }
                    }
                }
                else
                {
                    Vector3 _worldPosition = GlobalObject.houseAnchor.transform.InverseTransformPoint(ShareMethods.EvnorenScreenToWorldPoint(gesture.Position, GlobalObject.camera2D));
                    Vector3 worldOffset = _worldPosition - new Vector3(BeginDragPos.x, BeginDragPos.y);
                    // Free offset from the arrow's start position, worked out the same way as in
                    // the group branch.
                    Vector3 _v3 = DrawRoomScript.drawRoomScript.drag2DArrowOldV3 + worldOffset;
                    // isRefresh is passed on to OnUpDateDrag. It becomes false for any arrow
                    // object other than UP and Right.
                    bool isRefresh = true;
                    if (DrawRoomScript.drawRoomScript.drag2DArrowGObj.name == "UP" || DrawRoomScript.drawRoomScript.drag2DArrowGObj.name == "Right")
                    {
                        Vector3 _worldP1 = BeginDragPos;
                        Vector3 _worldP2 = _worldPosition;
                        Vector3 tempPoint2DArrowPosition = GlobalObject.houseAnchor.transform.InverseTransformPoint(DrawRoomScript.drawRoomScript.drag2DArrowGObj.transform.position);

                        Vector2 linePos1 = Vector2.zero;
                        // The first point of the line is the selected object's position, or else
                        // DrawLineTo2D's current product, or else the origin.
                        if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                        {
                            linePos1 = new Vector2(DrawRoomScript.drawRoomScript.ontapGObj.transform.localPosition.x, DrawRoomScript.drawRoomScript.ontapGObj.transform.localPosition.y);
                        }
                        else if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
                        {
                            linePos1 = new Vector2(DrawLineTo2D.current.currentDrawLine2DProductObj.transform.localPosition.x, DrawLineTo2D.current.currentDrawLine2DProductObj.transform.localPosition.y);
                        }
                        Vector2 linePos2 = new Vector2(tempPoint2DArrowPosition.x, tempPoint2DArrowPosition.y);
                        Vector2 point = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(new Vector2(_worldP1.x, _worldP1.y), linePos1, linePos2);
                        Vector2 _pointOffset = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(new Vector2(_worldP2.x, _worldP2.y), linePos1, linePos2) - point;
                        _v3 = new Vector3(DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.x + _pointOffset.x, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.y + _pointOffset.y, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.z);
                        BeginDragPos = _worldPosition;
                    }
                    else {
                        isRefresh = false;
                    }
                    DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition = new Vector3(_v3.x, _v3.y, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.z);
                    // The moved object takes the computed x and y. The selected object has
                    // priority over DrawLineTo2D's current product.
                    if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                    {
                        DrawRoomScript.drawRoomScript.ontapGObj.transform.localPosition = new Vector3(_v3.x, _v3.y, DrawRoomScript.drawRoomScript.ontapGObj.transform.localPosition.z);
                    }
                    else if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
                    {
                        DrawLineTo2D.current.currentDrawLine2DProductObj.transform.localPosition = new Vector3(_v3.x, _v3.y, DrawLineTo2D.current.currentDrawLine2DProductObj.transform.localPosition.z);
                    }
                    DrawLineTo2D.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove, false);
                    DragFurnitureOrDoorWin.current.OnUpDateDrag(isRefresh);
                }
            }
        }
        else
        {
            // First update of a drag. Everything the camera2D ray hits within 1000 units is
            // checked for an arrow handle or the arrow's center box.
            RaycastHit[] hits = Physics.RaycastAll(ShareMethods.EvnorenScreenPointToRay(gesture.Position, GlobalObject.camera2D), 1000f);

            foreach (RaycastHit hit in hits)
            {
                // A 2DArrow hit ends the search. A 2DArrowCenterBox hit is kept but the loop goes
                // on, so a handle found later in the hit array takes over from the box.
                if (hit.collider.CompareTag("2DArrow"))
                {
                    DrawRoomScript.drawRoomScript.isDrag2DArrow = true;
                    DrawRoomScript.drawRoomScript.drag2DArrowGObj = hit.collider.gameObject;
                    break;
                }
                else if (hit.collider.CompareTag("2DArrowCenterBox"))
                {
                    DrawRoomScript.drawRoomScript.isDrag2DArrow = true;
                    DrawRoomScript.drawRoomScript.drag2DArrowGObj = hit.collider.gameObject;
                }
            }
            // An arrow hit starts a furniture drag on the selected object, and the next update
            // then runs the arrow branch.
            if (DrawRoomScript.drawRoomScript.isDrag2DArrow && DrawRoomScript.drawRoomScript.drag2DArrowGObj != null)
            {
                DragFurnitureOrDoorWin.current.OnBeingDrag(DrawRoomScript.drawRoomScript.ontapGObj);
            }
            else
            {
                // No arrow was hit, so a general drag starts and later updates run the first
                // branch.
                DrawRoomScript.drawRoomScript.isBeginDrag = true;
                DrawRoomScript.drawRoomScript.MyDragBegin(1, gesture.Position);
                if (CHouse3D.cHouse3D.isSetCloudLight || ShareMethods.shareMethods.isAddProductGroup)
                {
                    return;
                }
                // A wall or point drag begins only if the touched object is already the selection
                // (ontapGObj). Touching a different object while something is selected cancels the
                // drag by clearing isBeginDrag.
                if (!DrawRoomScript.drawRoomScript.isDrawRectRoom && !DrawRoomScript.drawRoomScript.isDragFurniture && !FastLoadShowRoom.current.isFastLoad && !DrawRoomScript.drawRoomScript.isBeginFacsimileScanning && !DrawRoomScript.drawRoomScript.lockWallAndPoint)
                {
                    if (UICamera.lastHit.collider != null)
                    {
                        // Points are matched by their collider object; dot-dragging mode is
                        // excluded.
                        if (UICamera.lastHit.collider.CompareTag("Point") && !DrawRoomScript.drawRoomScript.IsDragDot)
                        {
                            if (UICamera.lastHit.collider.gameObject == DrawRoomScript.drawRoomScript.ontapGObj)
                            {
                                DragPoingOrWall.current.OnDragBeing(UICamera.lastHit.collider.gameObject, gesture.Position);
                                DrawRoomScript.drawRoomScript.isDragWall = true;
                            }
                            else
                            {
                                DrawRoomScript.drawRoomScript.isDragWall = false;
                                if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                                {
                                    DrawRoomScript.drawRoomScript.isBeginDrag = false;
                                }
                            }
                        }
                        else if (UICamera.lastHit.collider.CompareTag("Wall") && !DrawRoomScript.drawRoomScript.isDrawRoom && !DrawRoomScript.drawRoomScript.IsDragDot)
                        {
                            GameObject clickWallObj = null;
                            // A hit on a child whose name contains Sprite_ or BOX is mapped to its
                            // parent, which is the wall object.
                            if (UICamera.lastHit.collider.name.Contains("Sprite_") || UICamera.lastHit.collider.name.Contains("BOX"))
                            {
                                clickWallObj = UICamera.lastHit.collider.transform.parent.gameObject;
                            }
                            else
                            {
                                clickWallObj = UICamera.lastHit.collider.gameObject;
                            }
                            // While measuring, even the selected wall can't be dragged. The toast
                            // shows only once per drag, because isMesureDragWall turns false after
                            // it appears.
                            if (ShareMethods.shareMethods.isMeasuringDistance && clickWallObj == DrawRoomScript.drawRoomScript.ontapGObj)
                            {
                                DrawRoomScript.drawRoomScript.isDragWall = false;
                                if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                                {
                                    DrawRoomScript.drawRoomScript.isBeginDrag = false;
                                }
                                if (isMesureDragWall)
                                {
                                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请关闭测距后,再移动墙壁",0);
                                    isMesureDragWall = false;
                                }
                            }
                            else if (clickWallObj == DrawRoomScript.drawRoomScript.ontapGObj)
                            {
                                DragPoingOrWall.current.OnDragBeing(clickWallObj, gesture.Position);
                                DrawRoomScript.drawRoomScript.isDragWall = true;
                            }
                            else
                            {
                                DrawRoomScript.drawRoomScript.isDragWall = false;
                                if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                                {
                                    DrawRoomScript.drawRoomScript.isBeginDrag = false;
                                }
                            }
                        }
                    }
                }
                // When no wall or point drag started, a furniture drag is tried on the topmost
                // product under the finger. This needs an existing selection.
                if (!DrawRoomScript.drawRoomScript.isDragWall && !DrawRoomScript.drawRoomScript.IsDragDot)
                {
                    GameObject tempGObj = null;
                    //获取当前选择相邻的Product 
                    tempGObj = ShareMethods.OverlapProductSuperstratum(gesture.Position);
                    if (tempGObj != null && DrawRoomScript.drawRoomScript.ontapGObj != null)
                    {
                        //移动组合中的家具
                        if (tempGObj.CompareTag("Furniture") || tempGObj.CompareTag("Door") || tempGObj.CompareTag("Window") || tempGObj.CompareTag("Hole") || ((tempGObj.CompareTag("2DDefaultDoorTag") || tempGObj.CompareTag("2DDefaultWinTag") || tempGObj.CompareTag("2DDefaultYaKouTag")) && ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 1))
                        {
                            HouseGroupProduct selfProduct = null;
                            HouseGroupProduct selfProductGroup = null;
                            GroupController.Instance.GetProductInGroupAndLevel1Group(DrawRoomScript.drawRoomScript.ontapGObj.name, out selfProduct, out selfProductGroup);
                            // If the selection belongs to a group, any product in the same level-1
                            // group can be dragged. A product from another group, or from no
                            // group, clears the selection instead.
                            if (selfProductGroup != null)
                            {
                                HouseGroupProduct productData = null;
                                HouseGroupProduct productGroupData = null;
                                GroupController.Instance.GetProductInGroupAndLevel1Group(tempGObj.name, out productData, out productGroupData);
                                if (productGroupData != null && selfProductGroup.GUID == productGroupData.GUID)
                                {
                                    DragFurnitureOrDoorWin.current.OnBeingDrag(tempGObj);
                                    DrawRoomScript.drawRoomScript.isDragFurniture = true;
                                }
                                else
                                {
                                    DrawRoomScript.drawRoomScript.ontapGObj = null;
                                    DrawLineTo2D.current.clearCurDrawLine2DProduct();
                                }
                            }
                            else
                            {
                                // Outside groups, only the selected object itself can be dragged.
                                // Anything else clears the selection and ends the drag.
                                if (tempGObj == DrawRoomScript.drawRoomScript.ontapGObj)
                                {
                                    DragFurnitureOrDoorWin.current.OnBeingDrag(tempGObj);
                                    DrawRoomScript.drawRoomScript.isDragFurniture = true;
                                }
                                else
                                {
                                    DrawRoomScript.drawRoomScript.isDragFurniture = false;
                                    DrawRoomScript.drawRoomScript.isBeginDrag = false;
                                    tempGObj = null;
                                    DrawRoomScript.drawRoomScript.ontapGObj = null;
                                    DrawLineTo2D.current.clearCurDrawLine2DProduct();
                                }
                            }
                        }
                    }
                    else {
                        // With no product under the finger or no selection, a selected object that
                        // is not a wall or point is deselected, while walls and points stay
                        // selected. DrawLineTo2D's current product is cleared in both cases.
                        if (DrawRoomScript.drawRoomScript.ontapGObj != null && !DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("Wall") && !DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("Point"))
                        {
                            DrawRoomScript.drawRoomScript.ontapGObj = null;
                        }
                        DrawLineTo2D.current.clearCurDrawLine2DProduct();
                    }
                }
            }
        }
    }


    /// <summary>
    /// Walls the center on drag end.
    /// </summary>
    public void wallCenterOnDragEnd(DragGesture gesture)
    {
        // This cleanup runs at the end of every drag, whichever branch ran. Markers and guide
        // lines move to fixed distant positions, the drag flags are cleared, and the toast guard
        // is re-armed.
        DrawRoomScript.drawRoomScript.SetCursDragStatus(false);
        GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
        GlobalObject.pointChooseState.transform.localPosition = new Vector3(100000f, 0, 0);
        DrawRoomScript.drawRoomScript.DragHorLine.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
        DrawRoomScript.drawRoomScript.DragVerLine.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
        DrawRoomScript.drawRoomScript.isBeginDrag = false;
        DrawRoomScript.drawRoomScript.isBeginDragBox = false;
        // isBeginDragBox is already false at this point, so the next arrow drag starts with its
        // setup update.
        DrawRoomScript.drawRoomScript.MyDragEnd(1, gesture.Position);
        isMesureDragWall = true;
        if (!CHouse3D.cHouse3D.isSetCloudLight && !ShareMethods.shareMethods.isAddProductGroup)
        {
            // The wall or point drag is finished in DragPoingOrWall only for ProviderVersion 1 and
            // outside rectangle-room drawing. isDragWall is still cleared in every case that
            // enters this block.
            if (DrawRoomScript.drawRoomScript.isDragWall && !DrawRoomScript.drawRoomScript.isDragFurniture && !FastLoadShowRoom.current.isFastLoad && !DrawRoomScript.drawRoomScript.isBeginFacsimileScanning && !DrawRoomScript.drawRoomScript.lockWallAndPoint)
            {
                if (!DrawRoomScript.drawRoomScript.isDrawRectRoom && ShareMethods.currentProgramData.ProviderVersion == 1)
                {
                    DragPoingOrWall.current.OnDragEnd(gesture.Position);
                }
                DrawRoomScript.drawRoomScript.isDragWall = false;
            }
            // After a furniture drag, door sizes are refreshed when the last hit is a door, window
            // or hole; otherwise wall sizes are refreshed around the release point.
            if (DrawRoomScript.drawRoomScript.isDragFurniture)
            {
                DragFurnitureOrDoorWin.current.OnEndDrag();
                if (UICamera.lastHit.collider != null && (UICamera.lastHit.collider.CompareTag("Door") || UICamera.lastHit.collider.CompareTag("Window") || UICamera.lastHit.collider.CompareTag("Hole")))
                {
                    DrawLineTo2D.current.refreshDoorWallSize();
                }
                else
                {
                    DrawLineTo2D.current.refreshWallSize(gesture.Position);
                }
                DrawRoomScript.drawRoomScript.isDragFurniture = false;
            }
            // End of an arrow drag. The arrow state is cleared, and the size lines are refreshed
            // at the arrow's screen position.
            if (DrawRoomScript.drawRoomScript.isDrag2DArrow && DrawRoomScript.drawRoomScript.drag2DArrowGObj != null)
            {
                DrawRoomScript.drawRoomScript.isDrag2DArrow = false;
                DrawRoomScript.drawRoomScript.drag2DArrowGObj = null;
                DragFurnitureOrDoorWin.current.OnEndDrag();
                if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                {
                    // The arrow position is taken to screen space through UICamera.mainCamera;
                    // this is the point that refreshWallSize and setCurDrawLine2DObj receive.
                    Vector3 _win2DPos = UICamera.mainCamera.WorldToScreenPoint(DrawRoomScript.drawRoomScript.Arrow2D.transform.position);
                    if (DrawLineTo2D.current.currentDrawLine2DProductObj == null)
                    {
                        // DrawLineTo2D gets the selected object as its current product only when
                        // it has none yet.
                        DrawLineTo2D.current.setCurDrawLine2DObj(DrawRoomScript.drawRoomScript.ontapGObj, _win2DPos);
                    }
                    
                    DrawLineTo2D.current.refreshWallSize(_win2DPos);
                }
                else if(DrawLineTo2D.current.currentDrawLine2DProductObj != null)
                {
                    // With no selection but a current product in DrawLineTo2D, that product
                    // becomes the selection.
                    DrawRoomScript.drawRoomScript.ontapGObj = DrawLineTo2D.current.currentDrawLine2DProductObj;
                    Vector3 _win2DPos = UICamera.mainCamera.WorldToScreenPoint(DrawRoomScript.drawRoomScript.Arrow2D.transform.position);
                    DrawLineTo2D.current.refreshWallSize(_win2DPos);
                }
                else
                {
                    // With nothing selected and no current product, the 2D arrow is closed.
                    DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null, null);
                }
                // On devices other than iPad, Windows and macOS, when the top panel is not open or
                // not in DrawWall mode, doubleTapFurniture runs on the selection.
                if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.MacOS && (MobileUIManager.GetWindow<MobileTopBtnPanel>() == null || MobileUIManager.GetWindow<MobileTopBtnPanel>().getOpenType() != OpenType.DrawWall))
                {
                    if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                    {
                        DrawRoomScript.drawRoomScript.doubleTapFurniture(DrawRoomScript.drawRoomScript.ontapGObj, true);
                    }
                }
            }
        }
        // The magnifier is hidden at drag end unless bilichiObj is active.
        if (DrawRoomScript.drawRoomScript.magnifierObj.activeSelf && !GlobalObject.bilichiObj.activeSelf)
        {
            DrawRoomScript.drawRoomScript.magnifierObj.SetActive(false);
        }
    }

    /// <summary>
    /// 自动从最右侧的端点开始绘制
    /// </summary>
    public IEnumerator autoStartDraw()
    {
        // Waits for the end of the frame, so the plan data and the point objects are in place
        // before they are read.
        yield return new WaitForEndOfFrame();
        // Counts how many non-deleted walls use each point GUID. A point counted once is an open
        // end of a chain. Example: walls A–B and B–C give A 1, B 2 and C 1.
        Dictionary<string, int> pointWallCount = new Dictionary<string, int>();
        foreach (RoomWallDto _w in ShareMethods.currentProgramData.WallList)
        {
            if (_w != null && _w.DeleteStatus != 1)
            {
                if (pointWallCount.ContainsKey(_w.BeginPointGUID))
                {
                    pointWallCount[_w.BeginPointGUID] += 1;
                }
                else
                {
                    pointWallCount.Add(_w.BeginPointGUID, 1);
                }
                if (pointWallCount.ContainsKey(_w.EndPointGUID))
                {
                    pointWallCount[_w.EndPointGUID] += 1;
                }
                else
                {
                    pointWallCount.Add(_w.EndPointGUID, 1);
                }
            }
        }
        // Maps each GUID to a non-deleted point. If a GUID appears twice, the first record is
        // kept.
        Dictionary<string, RoomPointDto> pointDic = new Dictionary<string, RoomPointDto>();
        foreach (RoomPointDto _p in ShareMethods.currentProgramData.PointList)
        {
            if (_p != null && _p.DeleteStatus != 1 && !pointDic.ContainsKey(_p.gUID))
            {
                pointDic.Add(_p.gUID, _p);
            }
        }
        // Among the open ends, the one with the largest x becomes the start. Because the
        // comparison is strict, a tie keeps the point met first in dictionary order. Example: A at
        // x 100 and C at x 400 gives C.
        RoomPointDto startPoint = null;
        foreach (string pointGUID in pointWallCount.Keys)
        {
            if (pointWallCount[pointGUID] == 1 && pointDic.ContainsKey(pointGUID))
            {
                RoomPointDto _p = pointDic[pointGUID];
                if (startPoint == null)
                {
                    startPoint = _p;
                }
                else if (startPoint.x < _p.x)
                {
                    startPoint = _p;
                }
            }
        }
        // When an open end is found, the tip panel's anchor moving is turned off, the host is told
        // drawing starts, the tip is removed, the view is shifted to show the point, and drawing
        // continues from it.
        if (startPoint != null)
        {
            MobileUIManager.GetWindow<MobileTipPanel>().SetMoveAnchor(false);
            CSencesController.Instance.fnStartDrawHouse(false);
            DrawHouseImage.current.DestoryTip();
            displayMobilePointAlert(startPoint);
            DrawHouseImage.current.ClickedCreatePoint(startPoint.MyV2(), true);
        }
        else if (ZFTools.getMobileAnchorFirstSetStatus() < 3)
        {
            // With no open end (no walls, or every point used by two or more walls), the drag-dot
            // hint is shown while the ZFTools counter is below 3, and the counter goes up each
            // time. Starting from 0, it appears at most three times. Turning it off and then on
            // re-runs its enable logic even if it was already showing.
            MobileUIManager.GetWindow<MobileTipPanel>().DragDotPop.SetActive(false);
            MobileUIManager.GetWindow<MobileTipPanel>().DragDotPop.SetActive(true);
            ZFTools.setMobileAnchorFirstSetStatus(ZFTools.getMobileAnchorFirstSetStatus() + 1);
        }
    }

    /// <summary>
    /// Makes sure a point is on screen and shows the slider tip just above it.
    /// </summary>
    public void displayMobilePointAlert(RoomPointDto startPoint)
    {
        GameObject _pointGObj = ShareMethods.GetPointGObj(startPoint);
        if (_pointGObj != null)
        {
            Vector3 _screenPosition = GlobalObject.camera2D.WorldToScreenPoint(_pointGObj.transform.position);
            // The plan moves only when the point is off screen. Each axis that is off screen is
            // replaced by the screen center on that axis. Example: on a 1080×1920 screen with the
            // point at (-200, 500), the target becomes (540, 500).
            if (!(_screenPosition.x >= 0 && _screenPosition.x <= Screen.width && _screenPosition.y >= 0 && _screenPosition.y <= Screen.height))
            {
                float _x = _screenPosition.x;
                float _y = _screenPosition.y;
                if (_screenPosition.x < 0 || _screenPosition.x > Screen.width)
                {
                    // Screen.width / 2 is integer division, so an odd width of 1081 gives 540.
                    _x = Screen.width / 2;
                }
                if (_screenPosition.y < 0 || _screenPosition.y > Screen.height)
                {
                    _y = Screen.height / 2;
                }
                Vector2 _targetScreenPosition = new Vector2(_x, _y);
                Vector3 _targetWorldPosition = GlobalObject.camera2D.ScreenToWorldPoint(_targetScreenPosition);
                // houseAnchor is shifted by the vector from the target to the point, so the point
                // lands on the target. The result goes through the camera transform's
                // InverseTransformPoint and is assigned as localPosition.
                Vector3 _anchorPosition = GlobalObject.camera2D.gameObject.transform.InverseTransformPoint(GlobalObject.houseAnchor.transform.position - (_pointGObj.transform.position - _targetWorldPosition));
                GlobalObject.houseAnchor.transform.localPosition = _anchorPosition;
                // The screen position is worked out again after the move, so the tip follows the
                // shifted point.
                _screenPosition = GlobalObject.camera2D.WorldToScreenPoint(_pointGObj.transform.position);
            }
            MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.SetActive(true);
            // The tip sits 103 pixels above the point in screen coordinates.
            MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.transform.position = new Vector3(_screenPosition.x, _screenPosition.y + 103f, 0f);
            // The layouts under the tip are rebuilt at once, so their content size fitters have
            // the right sizes in this frame.
            foreach (UnityEngine.UI.ContentSizeFitter _fitter in MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.GetComponentsInChildren<UnityEngine.UI.ContentSizeFitter>())
            {
                UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(_fitter.transform.GetComponent<RectTransform>());
            }
        }
    }

    /// <summary>
    /// Handles a tap while rooms are being drawn. A right click on Windows undoes or ends drawing;
    /// other taps create points through DrawHouseImage.
    /// </summary>
    public void OnTapDrawRoomPoint(Vector2 gesturePos, bool isMobileAnchor = false, bool isDragEnd = false, bool isLocalPosition = false)
    {
        ShareMethods.shareMethods.AddLogStrMessage("OnTapDrawRoomPoint 11");
        // The selection markers are moved away first, whatever happens next.
        if (GlobalObject.pointChooseState != null)
        {
            GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
        }
        if (GlobalObject.wallChooseState != null)
        {
            GlobalObject.wallChooseState.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
        }
        // Right click on Windows. If _lastPoint is set, it is cleared along with
        // DrawRoom.ClearLastPoint and nothing else happens. Without a last point, the camera
        // refocuses on all points at 2800 and drawing ends, except on iOS.
        if (DrawRoomScript.drawRoomScript.isMouseRightBtnClick && ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            ShareMethods.shareMethods.AddLogStrMessage("OnTapDrawRoomPoint 33");
            if (DrawRoomScript.drawRoomScript._lastPoint != null)
            {
                DrawRoomScript.drawRoomScript._lastPoint = null;
                DORBERIX.DrawRoom.ClearLastPoint();
                return;
            }
            if (DrawRoomScript.drawRoomScript._lastPoint == null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom _lastPoint == null");
                DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
                if (!ShareMethods.CheckPlatformIsiOS())
                {
                    DrawRoomScript.drawRoomScript.EndDrawRoom();
                }
            }
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTapDrawRoomPoint 22");
        // isLocalPosition means gesturePos is already in houseAnchor local space; otherwise it is
        // taken from screen space through camera2D.
        Vector2 _localPosition = gesturePos;
        if (!isLocalPosition)
        {
            Vector3 _worldPosition = ShareMethods.EvnorenScreenToWorldPoint(gesturePos, GlobalObject.camera2D);
            _localPosition = GlobalObject.houseAnchor.transform.InverseTransformPoint(_worldPosition);
        }
        // On phones, every tap creates a point. On other devices a point is created only when the
        // last hit is something other than the closing button or the change-wall label, or when
        // isDragEnd is set.
        if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android || (UICamera.lastHit.collider != null && !UICamera.lastHit.collider.CompareTag("ClosingBtn") && !UICamera.lastHit.collider.CompareTag("ChangeWallLabel")))
        {
            DrawHouseImage.current.ClickedCreatePoint(_localPosition, isMobileAnchor);
            return;
        }
        if (isDragEnd)
        {
            DrawHouseImage.current.ClickedCreatePoint(_localPosition, isMobileAnchor);
            return;
        }
        // A desktop tap on the closing button closes the room. With no last hit and no isDragEnd,
        // nothing happens.
        if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("ClosingBtn"))
        {
            OnTapIsClosing();
        }
    }

    public void OnTapIsClosing()
    {
        // A null transform on UICamera.lastHit means nothing was hit, so there is nothing to
        // close.
        if (UICamera.lastHit.transform == null)
        {
            return;
        }
        if (UICamera.lastHit.collider.CompareTag("ClosingBtn"))
        {
            ShareMethods.callUMEventByData("OnTapCloseRoom", null, null, 0);
            GameObject _closeBtnGObj = UICamera.lastHit.transform.gameObject;
            // The closing path whose closeBtnGUID equals the button object's name is created. Only
            // the first match is used.
            if (DrawHouseImage.current.ClosePaths != null && _closeBtnGObj != null)
            {
                foreach (ClosePathDto _path in DrawHouseImage.current.ClosePaths)
                {
                    if (_path != null && _closeBtnGObj.name == _path.closeBtnGUID)
                    {
                        CustomDrawCreateObj.instance.CreateClosingElectPath(_path, true);
                        DrawRoomScript.drawRoomScript.currentChooseWall = null;
                        DrawHouseImage.current.DestoryTip();
                        // On phones in the top panel's DrawWall mode, the tip panel's anchor
                        // button is reset after closing.
                        if ((ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android) && MobileUIManager.GetWindow<MobileTopBtnPanel>() != null && MobileUIManager.GetWindow<MobileTopBtnPanel>().getOpenType() == OpenType.DrawWall && MobileUIManager.GetWindow<MobileTipPanel>() != null)
                        {
                            MobileUIManager.GetWindow<MobileTipPanel>().ResetAnchorBtnAction();
                        }
                        break;
                    }
                }
                // Suggested closing points are cleared whether or not a path matched.
                if (DrawHouseImage.current.ClosePaths != null)
                {
                    CustomDrawCreateObj.instance.clearSuggestionClosingPoints(DrawHouseImage.current.ClosePaths);
                }
            }
        }
    }

    public void OnTapCancel()
    {
        // Does nothing outside draw mode. Otherwise the camera always refocuses on all points at
        // 2800 and drawing ends; a pending last point is cleared first.
        if (!DrawRoomScript.drawRoomScript.isDrawRoom)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTapDrawRoomPoint 33");
        if (DrawRoomScript.drawRoomScript._lastPoint != null)
        {
            DrawRoomScript.drawRoomScript._lastPoint = null;
            DORBERIX.DrawRoom.ClearLastPoint();
            DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
            DrawRoomScript.drawRoomScript.EndDrawRoom();
            return;
        }
        if (DrawRoomScript.drawRoomScript._lastPoint == null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom _lastPoint == null");
            DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
            DrawRoomScript.drawRoomScript.EndDrawRoom();
        }
    }

    /// <summary>
    /// Toggles room selection. Tapping a room other than the selected one selects it. Tapping the
    /// selected room again deselects it and refocuses the camera, unless the hit was on the little
    /// map texture.
    /// </summary>
    public void OnTapRoomFloor(string name)
    {
        // Everything is unselected first, so choosing a new room never leaves the old one
        // highlighted.
        DrawRoomScript.drawRoomScript.UnselectedRoom();
        if (ShareMethods.currentClickRoomGUID == "" || ShareMethods.currentClickRoomGUID != name)
        {
            RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(name);
            DrawRoomScript.drawRoomScript.TapSelectRoom(_room);
        }
        else if (UICamera.lastHit.collider != null && !UICamera.lastHit.collider.name.Contains("littleMapTexture"))
        {
            DrawRoomScript.drawRoomScript.UnselectedRoom();
            ShareMethods.currentClickRoomGUID = "";
            DrawRoomScript.drawRoomScript.currentChooseFloor = null;
            DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
        }
        // Tap selections in DrawLineTo2D are cleared in every case.
        DrawLineTo2D.current.clearAllTapGObj();
    }

    /// <summary>
    /// Applies a new wall length through athena2DWallEdit.setWallSize(size, anchor, wall, oldSize).
    /// The branches only decide which point or wall goes in as the second argument and which wall
    /// as the third.
    /// </summary>
    public void changeWallSize(int size, int oldSize)
    {
        // When a tapped length label with a parent exists, the label decides the wall. Without
        // one, the selected object is used.
        if (DrawRoomScript.drawRoomScript.ontapGObj != null && clickRelationAthenaWalls != null && clickRelationAthenaWalls.transform.parent != null)
        {
            string wallGUID = clickRelationAthenaWalls.transform.parent.parent.name;
            if (DrawRoomScript.drawRoomScript.wallMarkingLineType == DrawRoomScript.WallMarkingLine.InteriorWall)
            {
                // For interior marking lines, the label's parent name holds the wall GUID before
                // the first underscore; for example, a parent named abc_1 gives abc.
                wallGUID = clickRelationAthenaWalls.transform.parent.name.Split('_')[0];
            }
            // A selected point, including one being dragged, is passed as the anchor together with
            // the label's wall.
            if (DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("Point") || DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("DragingPoint"))
            {
                athena2DWallEdit.setWallSize(size, AthenaPoint.getAthenaPointByGUID(DrawRoomScript.drawRoomScript.ontapGObj.name), AthenaWall.GetAthenaWallByGUID(wallGUID), oldSize);
                return;
            }
            if (DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("Wall"))
            {
                // On phones the anchor comes from the lock states. It is the first relation wall
                // that is unlocked, or the first Normal wall whose start or end point is unlocked,
                // with the start point checked first.
                if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                {
                    AthenaWall unlockWall = null;
                    AthenaPoint unlockPoint = null;
                    foreach (AthenaWall _w in relationAthenaWalls)
                    {
                        if (_w.changeWallLock == ChangeWallLockType.Unlock)
                        {
                            unlockWall = _w;
                            break;
                        }
                        if (_w.changeWallLock == ChangeWallLockType.Normal)
                        {
                            if (_w.StartingPointData != null && _w.StartingPointData.changePointLock == ChangeWallLockType.Unlock)
                            {
                                unlockPoint = _w.StartingPointData;
                                unlockWall = _w;
                                break;
                            }
                            if (_w.EndingPointData != null && _w.EndingPointData.changePointLock == ChangeWallLockType.Unlock)
                            {
                                unlockPoint = _w.EndingPointData;
                                unlockWall = _w;
                                break;
                            }
                        }
                    }
                    if (unlockPoint != null)
                    {
                        // With a single relation wall, the unlocked point is passed directly. With
                        // several walls, the wall itself is passed as both anchor and target.
                        if (relationAthenaWalls.Count == 1)
                        {
                            athena2DWallEdit.setWallSize(size, unlockPoint, unlockWall, oldSize);
                            return;
                        }
                        athena2DWallEdit.setWallSize(size, unlockWall, unlockWall, oldSize);
                        return;
                    }
                    // With no unlocked point, the unlocked wall is the anchor (null if none was
                    // found) and the selected wall is the target.
                    athena2DWallEdit.setWallSize(size, unlockWall, AthenaWall.GetAthenaWallByGUID(DrawRoomScript.drawRoomScript.ontapGObj.name), oldSize);
                    return;
                }
                // On desktop, the selected wall is the anchor and the label's wall is the target.
                athena2DWallEdit.setWallSize(size, AthenaWall.GetAthenaWallByGUID(DrawRoomScript.drawRoomScript.ontapGObj.name), AthenaWall.GetAthenaWallByGUID(wallGUID), oldSize);
            }
        }
        else if (DrawRoomScript.drawRoomScript.ontapGObj != null)
        {
            // Without a label, the selected object's name is looked up as a wall GUID.
            AthenaWall _curW = AthenaWall.GetAthenaWallByGUID(DrawRoomScript.drawRoomScript.ontapGObj.name);
            if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                // On phones while drawing, the last drawn point is the anchor.
                if (DrawRoomScript.drawRoomScript.isDrawRoom && DORBERIX.DrawRoom.lastPoint != null)
                {
                    athena2DWallEdit.setWallSize(size, DORBERIX.DrawRoom.lastPoint, _curW, oldSize);
                    return;
                }
            }
            // Otherwise the wall is passed as its own anchor.
            athena2DWallEdit.setWallSize(size, _curW, _curW, oldSize);
        }
    }

    /// <summary>
    /// Passes a typed length straight to WallSizeController.
    /// </summary>
    public void ExternalSettingWallSize(string value)
    {
        WallSizeController.Instance.ExternalWallSize(value);
    }

    /// <summary>
    /// Returns false in every case.
    /// </summary>
    public bool isProhibitGesture()
    {
        if (ShareMethods.currentProgramData != null)
        {
            var providerVersion = ShareMethods.currentProgramData.ProviderVersion;
        }
        return false;
    }

    /// <summary>
    /// 设置沿墙绘制围墙选择按钮
    /// </summary>
    /// <param name="wallGObj"></param>
    /// <param name="isDrawRoomSelectWall"></param>
    public void setWallChooseStatus(GameObject wallGObj, bool isDrawRoomSelectWall, bool userLastHit = true)
    {
        // A given wall object takes priority. Otherwise, when userLastHit is true, the last UI hit
        // is used, with Sprite_ or BOX children mapped to their parent wall. If neither applies,
        // the previous currentChooseWall and ontapGObj stay and are recolored below.
        if (wallGObj != null)
        {
            DrawRoomScript.drawRoomScript.currentChooseWall = wallGObj.gameObject;
            DrawRoomScript.drawRoomScript.ontapGObj = wallGObj;
        }
        else if (UICamera.lastHit.collider != null & userLastHit)
        {
            if (UICamera.lastHit.collider.name.Contains("Sprite_") || UICamera.lastHit.collider.name.Contains("BOX"))
            {
                if (UICamera.lastHit.collider.gameObject.transform.parent != null)
                {
                    DrawRoomScript.drawRoomScript.currentChooseWall = UICamera.lastHit.collider.gameObject.transform.parent.gameObject;
                    DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject.transform.parent.gameObject;
                }
            }
            else
            {
                DrawRoomScript.drawRoomScript.currentChooseWall = UICamera.lastHit.collider.gameObject;
                DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
            }
        }
        // With ProviderVersion 1, ChooseWallSetState marks the wall and its Renderer is tinted.
        // Other versions tint both the UITexture and the Renderer. isDrawRoomSelectWall skips the
        // tinting in both cases.
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            DrawRoomScript.drawRoomScript.ChooseWallSetState(DrawRoomScript.drawRoomScript.currentChooseWall);
            if (DrawRoomScript.drawRoomScript.ontapGObj != null && DrawRoomScript.drawRoomScript.ontapGObj.transform.GetComponent<Renderer>() != null && !isDrawRoomSelectWall)
            {
                DrawRoomScript.drawRoomScript.ontapGObj.transform.GetComponent<Renderer>().material.color = ShareMethods.shareMethods.WallGreen;
            }
        }
        else {
            if (DrawRoomScript.drawRoomScript.ontapGObj != null && DrawRoomScript.drawRoomScript.ontapGObj.transform.GetComponent<UITexture>() != null && !isDrawRoomSelectWall)
            {
                DrawRoomScript.drawRoomScript.ontapGObj.transform.GetComponent<UITexture>().color = ShareMethods.shareMethods.WallGreen;
            }
            if (DrawRoomScript.drawRoomScript.ontapGObj != null && DrawRoomScript.drawRoomScript.ontapGObj.transform.GetComponent<Renderer>() != null && !isDrawRoomSelectWall)
            {
                DrawRoomScript.drawRoomScript.ontapGObj.transform.GetComponent<Renderer>().material.color = ShareMethods.shareMethods.WallGreen;
            }
        }
        
    }

    /// <summary>
    /// Selects the wall under the last hit, then asks the host to delete it.
    /// </summary>
    public void longPressDeleteWall()
    {
        setWallChooseStatus(null, false);
        CSencesController.Instance.fnLongpressDeleteWall3DtoIOS();
    }

    /// <summary>
    /// Selects the room through OnTapRoomFloor's toggle logic, then asks the host to delete it.
    /// </summary>
    public void longPressDeleteRoom(string name)
    {
        OnTapRoomFloor(name);
        CSencesController.Instance.fnLongpressDeleteRoom3DtoIOS();
    }

    /// <summary>
    /// Handles a tap on a wall length label. It remembers the label, may add up a length across a
    /// straight joint, and opens the label for editing through WallSizeController.
    /// </summary>
    public void onTapChangeWallLabel(GameObject clickGObj, bool openInputNumberPanel = true)
    {
        // While drawing on phones, a label whose grandparent names a known wall instead selects
        // that wall for creating walls, and the method returns. Setting displayedWallSelectAlert
        // to 1 stops later refreshes from creating alerts.
        if (DrawRoomScript.drawRoomScript.isDrawRoom && clickGObj != null)
        {
            if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                if (clickGObj.transform.parent != null && clickGObj.transform.parent.parent != null)
                {
                    AthenaWall athenaWall = AthenaWall.GetAthenaWallByGUID(clickGObj.transform.parent.parent.gameObject.name);
                    if (athenaWall != null)
                    {
                        if (wallSelectAlertGObjs != null)
                        {
                            ShareMethods.currentProgramData.displayedWallSelectAlert = 1;
                            clearWallSelectAlertGObjs();
                        }
                        DrawHouseImage.current.setWallSizeSelectCreateWall(athenaWall.GUID);
                        return;
                    }
                }  
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint aaa");
        // The previously tapped label goes back to color status 1 before the new one is stored.
        if (clickRelationAthenaWalls != null)
        {
            UISprite _uiSprite = clickRelationAthenaWalls.GetComponent<UISprite>();
            if (_uiSprite != null)
            {
                UILabel _uiLabel = _uiSprite.GetComponentInChildren<UILabel>();
                WallSizeController.Instance.SetUITextureColor(_uiLabel, 1);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint aaa aaa");
        clickRelationAthenaWalls = clickGObj;
        if (clickRelationAthenaWalls != null)
        {
            // Only a label with a UILabel component goes any further.
            if (clickRelationAthenaWalls.GetComponent<UILabel>() != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 00 11");
                int combinedWallSize = 0;
                // With a point selected, combinedWallSize adds this wall's length to that of
                // another wall at the same point that lies on one line with it.
                if (DrawRoomScript.drawRoomScript.ontapGObj != null && DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("Point"))
                {
                    if (clickRelationAthenaWalls.transform.parent != null && clickRelationAthenaWalls.transform.parent.parent != null)
                    {
                        GameObject _wallGObj = clickRelationAthenaWalls.transform.parent.parent.gameObject;
                        AthenaWall _wall = AthenaWall.GetAthenaWallByGUID(clickRelationAthenaWalls.transform.parent.parent.gameObject.name);
                        if (DrawRoomScript.drawRoomScript.ontapGObj != null && _wall != null && _wall.StartingPointData != null && _wall.EndingPointData != null)
                        {
                            // Lengths are read from the labels under Sprite_B. Text that is not a
                            // plain integer counts as 0.
                            GameObject _spriteB = ShareMethods.GetSubGameObjectBySubName(_wallGObj, "Sprite_B");
                            int _wallSize = 0;
                            if (_spriteB != null && _spriteB.GetComponentInChildren<UILabel>() != null)
                            {
                                int.TryParse(_spriteB.GetComponentInChildren<UILabel>().text, out _wallSize);
                            }
                            // At the wall's start point, a neighbor counts as straight when
                            // ThreePointInLine holds for this wall's far end and the neighbor's
                            // two ends. Example: this wall 300 from P to Q and a neighbor 200 from
                            // P to R on the same line give 500. The first match wins.
                            if (DrawRoomScript.drawRoomScript.ontapGObj.name == _wall.StartingPoint)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 00 22");
                                List<AthenaWall> _ws = _wall.StartingPointData.getRelationWalls();
                                if (_ws.Count >= 2)
                                {
                                    foreach (AthenaWall _tempW in _ws)
                                    {
                                        if (_tempW != null && _tempW.GUID != _wall.GUID)
                                        {
                                            AthenaPoint _sp = _tempW.StartingPointData;
                                            AthenaPoint _ep = _tempW.EndingPointData;
                                            if (_sp != null && _ep != null)
                                            {
                                                if (DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(_wall.EndingPointData.toVector2(), _sp.toVector2(), _ep.toVector2()))
                                                {
                                                    GameObject _tempWallGObj_B = ShareMethods.GetSubGameObjectBySubName(ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(_tempW.GUID)), "Sprite_B");
                                                    int _tempWallSize = 0;
                                                    if (_tempWallGObj_B != null && _tempWallGObj_B.GetComponentInChildren<UILabel>() != null)
                                                    {
                                                        int.TryParse(_tempWallGObj_B.GetComponentInChildren<UILabel>().text, out _tempWallSize);
                                                    }
                                                    combinedWallSize = _wallSize + _tempWallSize;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (DrawRoomScript.drawRoomScript.ontapGObj.name == _wall.EndingPoint)
                            {
                                // Runs the same search at the end point, testing against the
                                // wall's start point instead.
                                ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 00 33");
                                List<AthenaWall> _ws = _wall.EndingPointData.getRelationWalls();
                                if (_ws.Count >= 2)
                                {
                                    foreach (AthenaWall _tempW in _ws)
                                    {
                                        if (_tempW != null && _tempW.GUID != _wall.GUID)
                                        {
                                            AthenaPoint _sp = _tempW.StartingPointData;
                                            AthenaPoint _ep = _tempW.EndingPointData;
                                            if (_sp != null && _ep != null)
                                            {
                                                if (DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(_wall.StartingPointData.toVector2(), _sp.toVector2(), _ep.toVector2()))
                                                {
                                                    GameObject _tempWallGObj_B = ShareMethods.GetSubGameObjectBySubName(ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(_tempW.GUID)), "Sprite_B");
                                                    int _tempWallSize = 0;
                                                    if (_tempWallGObj_B != null && _tempWallGObj_B.GetComponentInChildren<UILabel>() != null)
                                                    {
                                                        int.TryParse(_tempWallGObj_B.GetComponentInChildren<UILabel>().text, out _tempWallSize);
                                                    }
                                                    combinedWallSize = _wallSize + _tempWallSize;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                {
                    // On phones while drawing, the relation walls become those of the last drawn
                    // point. With exactly one, that wall is set Normal and its end at the last
                    // point is unlocked, so changeWallSize later anchors on that point.
                    if (DrawRoomScript.drawRoomScript.isDrawRoom && DORBERIX.DrawRoom.lastPoint != null)
                    {
                        relationAthenaWalls = DORBERIX.DrawRoom.lastPoint.getRelationWalls();
                        if (relationAthenaWalls.Count == 1)
                        {
                            relationAthenaWalls[0].changeWallLock = ChangeWallLockType.Normal;
                            if (relationAthenaWalls[0].StartingPointData != null && relationAthenaWalls[0].EndingPointData != null)
                            {
                                // Compares GUIDs to find which end of the wall is the last point.
                                if (relationAthenaWalls[0].StartingPoint == DORBERIX.DrawRoom.lastPoint.GUID)
                                {
                                    relationAthenaWalls[0].StartingPointData.changePointLock = ChangeWallLockType.Unlock;
                                }
                                else
                                {
                                    relationAthenaWalls[0].EndingPointData.changePointLock = ChangeWallLockType.Unlock;
                                }
                            }
                        }
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 00 44");
                // combinedWallSize stays 0 unless the straight-joint search found a match.
                UILabel wallLable = clickRelationAthenaWalls.GetComponent<UILabel>();
                WallSizeController.Instance.InitLabelCompent(wallLable, false, combinedWallSize, openInputNumberPanel);
                // Tapping a label also removes the alert animations and marks them as shown, so
                // refreshes don't create them again.
                if (wallSelectAlertGObjs != null)
                {
                    ShareMethods.currentProgramData.displayedWallSelectAlert = 1;
                    clearWallSelectAlertGObjs();
                }
            }
        }
    }

    /// <summary>Raises the tap wall event.
    /// </summary>
    public void OnTapWallOrPoint()
    {
        // The tip is hidden on every tap.
        ChangeWallTip.SetActive(false);
        ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 00");
        // Routes the tap by the last hit's tag: length label, wall, point or lock icon. Anything
        // else clears the relation walls.
        if ((UICamera.lastHit.collider != null) && (UICamera.lastHit.collider.gameObject != null) && UICamera.lastHit.collider.CompareTag("ChangeWallLabel"))
        {
            onTapChangeWallLabel(UICamera.lastHit.collider.gameObject);
            return;
        }
        else if ((UICamera.lastHit.collider != null) && (UICamera.lastHit.collider.gameObject != null) && UICamera.lastHit.collider.CompareTag("Wall"))
        {
            // On phones, tapping a wall clears the relation state, selects the wall and asks the
            // host for the wall edit menu at the tap position.
            if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint bbb");
                clearRealtionAthenaWalls();
                setWallChooseStatus(null, false);
                ShowMenuControllerDto _dto = new ShowMenuControllerDto
                {
                    MenuType = ActionTopViewType.WallEditType,
                    MenuMsg = "",
                    MenuLocation = new ShowMenuControllerPointDto()
                };
                // The hit's screen point is sent as fractions of the screen, with y measured from
                // the top. Example: on 1080×1920, a hit at (540, 480) gives X 0.5 and Y 0.75.
                Vector3 _screenPosition = GlobalObject.camera2D.WorldToScreenPoint(UICamera.lastHit.point);
                _dto.MenuLocation.X = _screenPosition.x / Screen.width;
                _dto.MenuLocation.Y = (Screen.height - _screenPosition.y) / Screen.height;
                string Json =  Newtonsoft.Json.JsonConvert.SerializeObject(_dto);
                CSencesController.Instance.fnShowMenuController(Json);
            }
            else
            {
                // Desktop runs OnTapWall directly, with no change-size wall.
                clearRealtionAthenaWalls();
                setWallChooseStatus(null, false);
                OnTapWall(null, null, null);
            }
        }
        else if ((UICamera.lastHit.collider != null) && (UICamera.lastHit.collider.gameObject != null) && (UICamera.lastHit.collider.CompareTag("Point")))
        {
            // The relation state is cleared before the point is selected.
            clearRealtionAthenaWalls();
            OnTapPoint(UICamera.lastHit.collider.gameObject, null);
        }
        else if ((UICamera.lastHit.collider != null) && (UICamera.lastHit.collider.gameObject != null) && (UICamera.lastHit.collider.CompareTag("2DWallLock")))
        {
            //通过点击墙壁尺寸,获取墙壁以及墙壁点的数据
            if (relationAthenaWalls != null)
            {
                // A lock icon was tapped: either a wall icon (a Sprite_ or BOX child) or a point
                // icon (a PointLock child). Lock states within relationAthenaWalls are rotated
                // accordingly.
                string tempWallGUID = null;
                if (UICamera.lastHit.collider.name.Contains("Sprite_") || UICamera.lastHit.collider.name.Contains("BOX"))
                {
                    if (UICamera.lastHit.collider.gameObject.transform.parent != null)
                    {
                        tempWallGUID = UICamera.lastHit.collider.gameObject.transform.parent.gameObject.name;
                        for (int i = 0; i < relationAthenaWalls.Count; i++)
                        {
                            AthenaWall _w = relationAthenaWalls[i];
                            if (_w.GUID == tempWallGUID)
                            {
                                // Tapping an unlocked wall locks it and unlocks the next wall in
                                // the list, wrapping from last to first. Example: with [W0 Unlock,
                                // W1 Lock, W2 Lock], tapping W0 gives W0 Lock and W1 Unlock.
                                if (_w.changeWallLock == ChangeWallLockType.Unlock)
                                {
                                    _w.changeWallLock = ChangeWallLockType.Lock;
                                    AthenaWall tempW;

                                    if (i == relationAthenaWalls.Count - 1)
                                    {
                                        tempW = relationAthenaWalls[0];
                                    }
                                    else
                                    {
                                        tempW = relationAthenaWalls[i + 1];
                                    }

                                    // A next wall that is already Lock or Unlock becomes unlocked.
                                    // A Normal next wall is unlocked if both its points join other
                                    // walls; otherwise its free start point, or else its free end
                                    // point, is unlocked and the wall stays Normal.
                                    if (tempW.changeWallLock != ChangeWallLockType.Normal)
                                    {
                                        tempW.changeWallLock = ChangeWallLockType.Unlock;
                                    }
                                    else
                                    {
                                        if (tempW.StartingPointData != null && tempW.StartingPointData.getRelationWalls().Count > 1 && tempW.EndingPointData != null && tempW.EndingPointData.getRelationWalls().Count > 1)
                                        {
                                            tempW.changeWallLock = ChangeWallLockType.Unlock;
                                        }
                                        else if (tempW.StartingPointData != null && tempW.StartingPointData.getRelationWalls().Count == 1)
                                        {
                                            tempW.changeWallLock = ChangeWallLockType.Normal;
                                            tempW.StartingPointData.changePointLock = ChangeWallLockType.Unlock;
                                        }
                                        else if (tempW.EndingPointData != null && tempW.EndingPointData.getRelationWalls().Count == 1)
                                        {
                                            tempW.changeWallLock = ChangeWallLockType.Normal;
                                            tempW.EndingPointData.changePointLock = ChangeWallLockType.Unlock;
                                        }
                                    }
                                }
                                else
                                {
                                    // Tapping a locked or Normal wall unlocks it and locks every
                                    // other relation wall. A Normal wall with a free end gets that
                                    // point locked instead.
                                    _w.changeWallLock = ChangeWallLockType.Unlock;
                                    foreach (AthenaWall oldW in relationAthenaWalls)
                                    {
                                        if (oldW.GUID != tempWallGUID)
                                        {
                                            if (oldW.changeWallLock != ChangeWallLockType.Normal)
                                            {
                                                oldW.changeWallLock = ChangeWallLockType.Lock;
                                            }
                                            else
                                            {
                                                if (oldW.StartingPointData != null && oldW.StartingPointData.getRelationWalls().Count > 1 && oldW.EndingPointData != null && oldW.EndingPointData.getRelationWalls().Count > 1)
                                                {
                                                    oldW.changeWallLock = ChangeWallLockType.Lock;
                                                }
                                                else if (oldW.StartingPointData != null && oldW.StartingPointData.getRelationWalls().Count == 1)
                                                {
                                                    oldW.changeWallLock = ChangeWallLockType.Normal;
                                                    oldW.StartingPointData.changePointLock = ChangeWallLockType.Lock;
                                                }
                                                else if (oldW.EndingPointData != null && oldW.EndingPointData.getRelationWalls().Count == 1)
                                                {
                                                    oldW.changeWallLock = ChangeWallLockType.Normal;
                                                    oldW.EndingPointData.changePointLock = ChangeWallLockType.Lock;
                                                }
                                            }
                                        }
                                    }
                                }
                                // Only the first wall with the tapped GUID is handled.
                                break;
                            }
                        }
                    }
                }
                else if (UICamera.lastHit.collider.name.Contains("PointLock") && UICamera.lastHit.collider.gameObject.transform.parent != null)
                {
                    //点被加锁了，就是不能拉动
                    string tempPointGUID = UICamera.lastHit.collider.gameObject.transform.parent.name;
                    // With a single relation wall, the tapped point and the other end swap so that
                    // exactly one of them is unlocked. Example: start Lock and end Unlock; tapping
                    // start gives start Unlock and end Lock.
                    if (relationAthenaWalls.Count == 1)
                    {
                        AthenaWall _w = relationAthenaWalls[0];
                        if (_w.StartingPointData != null && _w.StartingPointData.GUID == tempPointGUID && _w.EndingPointData != null)
                        {
                            if (_w.StartingPointData.changePointLock == ChangeWallLockType.Lock)
                            {
                                _w.StartingPointData.changePointLock = ChangeWallLockType.Unlock;
                                _w.EndingPointData.changePointLock = ChangeWallLockType.Lock;
                            }
                            else
                            {
                                _w.StartingPointData.changePointLock = ChangeWallLockType.Lock;
                                _w.EndingPointData.changePointLock = ChangeWallLockType.Unlock;
                            }
                        }
                        else if (_w.EndingPointData != null && _w.EndingPointData.GUID == tempPointGUID && _w.StartingPointData != null)
                        {
                            if (_w.EndingPointData.changePointLock == ChangeWallLockType.Lock)
                            {
                                _w.StartingPointData.changePointLock = ChangeWallLockType.Lock;
                                _w.EndingPointData.changePointLock = ChangeWallLockType.Unlock;
                            }
                            else
                            {
                                _w.StartingPointData.changePointLock = ChangeWallLockType.Unlock;
                                _w.EndingPointData.changePointLock = ChangeWallLockType.Lock;
                            }
                        }
                    }
                    else
                    {
                        // With several walls, the first wall that has the tapped point as an end
                        // is set Normal, its other end is set Normal, and the tapped point toggles
                        // between Lock and Unlock.
                        for (int i = 0; i < relationAthenaWalls.Count; i++)
                        {
                            AthenaWall _w = relationAthenaWalls[i];
                            if (_w.StartingPointData != null && _w.EndingPointData != null)
                            {
                                if (_w.StartingPoint == tempPointGUID || _w.EndingPoint == tempPointGUID)
                                {
                                    _w.changeWallLock = ChangeWallLockType.Normal;
                                    bool isLockTheOtherWall = false;
                                    if (_w.StartingPoint == tempPointGUID)
                                    {
                                        if (_w.StartingPointData.changePointLock == ChangeWallLockType.Unlock)
                                        {
                                            _w.StartingPointData.changePointLock = ChangeWallLockType.Lock;
                                            _w.EndingPointData.changePointLock = ChangeWallLockType.Normal;
                                        }
                                        else
                                        {
                                            _w.StartingPointData.changePointLock = ChangeWallLockType.Unlock;
                                            _w.EndingPointData.changePointLock = ChangeWallLockType.Normal;
                                            isLockTheOtherWall = true;
                                        }
                                    }
                                    else if (_w.EndingPoint == tempPointGUID)
                                    {
                                        if (_w.EndingPointData.changePointLock == ChangeWallLockType.Unlock)
                                        {
                                            _w.StartingPointData.changePointLock = ChangeWallLockType.Normal;
                                            _w.EndingPointData.changePointLock = ChangeWallLockType.Lock;
                                        }
                                        else
                                        {
                                            _w.StartingPointData.changePointLock = ChangeWallLockType.Normal;
                                            _w.EndingPointData.changePointLock = ChangeWallLockType.Unlock;
                                            isLockTheOtherWall = true;
                                        }
                                    }
                                    // A point that just became unlocked locks every other relation
                                    // wall. A point that just became locked unlocks the next wall
                                    // in list order, wrapping to the first.
                                    if (isLockTheOtherWall)
                                    {
                                        foreach (AthenaWall tempW in relationAthenaWalls)
                                        {
                                            if (tempW.GUID != _w.GUID)
                                            {
                                                tempW.changeWallLock = ChangeWallLockType.Lock;
                                            }
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        AthenaWall tempW;

                                        if (i == relationAthenaWalls.Count - 1)
                                        {
                                            tempW = relationAthenaWalls[0];
                                        }
                                        else
                                        {
                                            tempW = relationAthenaWalls[i + 1];
                                        }
                                        tempW.changeWallLock = ChangeWallLockType.Unlock;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // Visuals and collider tags are updated to match the new states.
                changeWallLockStatus();
            }
        }
        else
        {
            // A tap on anything else drops the editing state.
            clearRealtionAthenaWalls();
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint end");
    }


    /// <summary>
    /// Selects a point: places the selection marker on it, enlarges its collider and starts
    /// refreshRelationAthenaWallsByPoint. On phones it may also show a split-point menu.
    /// </summary>
    public void OnTapPoint(GameObject tapGObj, AthenaWall athenaWall)
    {
        if (tapGObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 33");
        DrawRoomScript.drawRoomScript.ontapGObj = tapGObj;
        ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider.tag == Point");
        DrawRoomScript.drawRoomScript.currentChoosePoint = tapGObj;
        if (GlobalObject.pointChooseState != null && GlobalObject.pointChooseState.transform != null && DrawRoomScript.drawRoomScript.currentChoosePoint != null && DrawRoomScript.drawRoomScript.currentChoosePoint.transform != null)
        {
            GlobalObject.pointChooseState.transform.localPosition = DrawRoomScript.drawRoomScript.currentChoosePoint.transform.localPosition;
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider.tag == Point aa");
        // A point that is being dragged gets a zero-size marker. Other points get the selected
        // size at depth 110.
        if (tapGObj.CompareTag("DragingPoint"))
        {
            ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider.tag == Point bb");
            if (GlobalObject.pointChooseState != null && GlobalObject.pointChooseState.transform.GetComponent<UIWidget>() != null)
            {
                GlobalObject.pointChooseState.transform.GetComponent<UIWidget>().width = 0;
                GlobalObject.pointChooseState.transform.GetComponent<UIWidget>().height = 0;
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider.tag == Point cc");
            if (GlobalObject.pointChooseState != null && GlobalObject.pointChooseState.transform.GetComponent<UIWidget>() != null)
            {
                GlobalObject.pointChooseState.transform.GetComponent<UIWidget>().width = PlatformDefaultValue.pointSelectedSize;
                GlobalObject.pointChooseState.transform.GetComponent<UIWidget>().height = PlatformDefaultValue.pointSelectedSize;
                GlobalObject.pointChooseState.transform.GetComponent<UIWidget>().depth = 110;
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider.tag == Point 11");
        BoxCollider _bc = DrawRoomScript.drawRoomScript.currentChoosePoint.GetComponent<BoxCollider>();
        // If the point has no BoxCollider, everything below is skipped, including the relation
        // refresh.
        if (_bc != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 33 aa");
            // The collider grows to pointSelectedBoxSize in x and y, so the selected point is
            // easier to hit.
            _bc.size = new Vector3(PlatformDefaultValue.pointSelectedBoxSize, PlatformDefaultValue.pointSelectedBoxSize, -15f);
            DrawRoomScript.drawRoomScript.isFineTuningWallAndPoint = false;
            if (DrawRoomScript.drawRoomScript.ontapGObj != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 33 bb");
                // The refresh is a coroutine that finishes after this frame, so
                // relationAthenaWalls has not been updated yet when this method returns.
                StartCoroutine(refreshRelationAthenaWallsByPoint(tapGObj.name, athenaWall));
                if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                {
                    // The point is looked up by the last hit's collider name, not by tapGObj's.
                    // The menu appears only when canDeleteCenterPoint is true.
                    AthenaPoint _p = AthenaPoint.getAthenaPointByGUID(UICamera.lastHit.collider.gameObject.name);
                    if (_p != null)
                    {
                        string _json = DrawHouseV2SenseController.Instance.AthenaJsonStr;
                        if (_p.canDeleteCenterPoint())
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 33 cc");
                            ShowMenuControllerDto _dto = new ShowMenuControllerDto
                            {
                                MenuType = ActionTopViewType.ClickSplitPointType,
                                MenuMsg = "",
                                MenuLocation = new ShowMenuControllerPointDto()
                            };
                            // Menu position is computed as in the wall case: fractions of the
                            // screen, with y measured from the top.
                            Vector3 _screenPosition = GlobalObject.camera2D.WorldToScreenPoint(UICamera.lastHit.point);
                            _dto.MenuLocation.X = _screenPosition.x / Screen.width;
                            _dto.MenuLocation.Y = (Screen.height - _screenPosition.y) / Screen.height;
                            string Json = Newtonsoft.Json.JsonConvert.SerializeObject(_dto);
                            CSencesController.Instance.fnShowMenuController(Json);
                            ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 33 dd");
                        }
                    }
                }
            }

        }

    }

    /// <summary>
    /// 计算与点有关联的墙
    /// </summary>
    /// <returns>The realtion athena walls enumerator.</returns>
    /// <param name="pointGUID">Point GUI.</param>
    /// <param name="athenaWall">Athena wall center.</param>
    public IEnumerator refreshRelationAthenaWallsByPoint(string pointGUID, AthenaWall athenaWall)
    {
        // Alerts are cleared. If the ZFTools status is 1, the tip is shown when the language is
        // not English and the status is set to 0, so the tip shows only once.
        clearWallSelectAlertGObjs();
        if (ZFTools.getShowWallSelectAlertStringStatus() == 1)
        {
            if (CSencesController.curLanguageStr.ToLower() != "en")
            {
                ChangeWallTip.SetActive(true);
            }
            ZFTools.setShowWallSelectAlertStringStatus(0);
        }
        // Waits until the end of the frame before reading wall data and restyling the labels.
        yield return new WaitForEndOfFrame();
        if (relationAthenaWalls != null)
        {
            relationAthenaWalls.Clear();
        }
        // A missing or unknown point GUID leaves relationAthenaWalls cleared or null, and nothing
        // is restyled.
        if (!string.IsNullOrEmpty(pointGUID) && AthenaPoint.getAthenaPointByGUID(pointGUID) != null)
        {
            AthenaPoint _p = AthenaPoint.getAthenaPointByGUID(pointGUID);
            relationAthenaWalls = _p.getRelationWalls();
        }
        if (relationAthenaWalls != null && relationAthenaWalls.Count > 0)
        {
            string changeSizeWallGUID = null;
            // The optional athenaWall is highlighted only if it is one of the point's walls.
            if (athenaWall != null)
            {
                foreach (AthenaWall _w in relationAthenaWalls)
                {
                    if (_w != null && _w.GUID == athenaWall.GUID)
                    {
                        changeSizeWallGUID = _w.GUID;
                        break;
                    }
                }
            }
            foreach (AthenaWall _w in relationAthenaWalls)
            {
                if (_w != null)
                {
                    GameObject _wallGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(_w.GUID));
                    if (_wallGObj != null)
                    {
                        // Interior marking lines are restyled by WallWithinController. For the
                        // others, the label under Sprite_B is restyled here.
                        if (DrawRoomScript.drawRoomScript.wallMarkingLineType == DrawRoomScript.WallMarkingLine.InteriorWall)
                        {
                            WallWithinController.current.changeLenghtLabelStatus(_w.GUID, true, changeSizeWallGUID);
                        }
                        else
                        {
                            GameObject _spriteBGObj = ShareMethods.GetSubGameObjectBySubName(_wallGObj, "Sprite_B");
                            if (_spriteBGObj != null)
                            {
                                Vector3 _localPosition = _spriteBGObj.transform.localPosition;
                                BoxCollider _bc = _spriteBGObj.GetComponent<BoxCollider>();
                                Vector3 _originalSize = _bc.size;
                                // The label collider's y takes wallLabelHeight. On Windows, when
                                // ShareMethods' company check on the next line is true, a separate
                                // height is used.
                                _bc.size = new Vector3(_originalSize.x, PlatformDefaultValue.wallLabelHeight, _originalSize.y);
                                if (ShareMethods.shareMethods.curCompanyIsSolriTia() && ShareMethods.curDeviceType == MyDeviceType.Windows)
                                {
                                    _bc.size = new Vector3(_originalSize.x, PlatformDefaultValue.SolriTiaPCWallLabelBoxHeight, _originalSize.y);
                                }
                                UISprite _spriteB = _spriteBGObj.GetComponent<UISprite>();
                                if (_spriteB != null)
                                {
                                    UILabel _uiLabel = _spriteB.GetComponentInChildren<UILabel>();
                                    _uiLabel.fontSize = PlatformDefaultValue.wallLabelSelectedFontSize;
                                    // Tagging the label ChangeWallLabel routes later taps to
                                    // onTapChangeWallLabel. With z at -30, depths 19 and 18 and
                                    // its collider enabled, the label sits above the wall and can
                                    // be hit.
                                    _uiLabel.transform.tag = "ChangeWallLabel";
                                    _uiLabel.transform.localPosition = new Vector3(0f, 0f, -30f);
                                    _uiLabel.depth = 19;
                                    _uiLabel.GetComponentInChildren<UITexture>().depth = 18;
                                    _uiLabel.GetComponent<BoxCollider>().enabled = true;
                                    String _wallSize = _uiLabel.text;
                                    // The text is cut at the first 'm', so "350mm" becomes "350"
                                    // and the label holds only the number that
                                    // onTapChangeWallLabel and OnTapWall parse.
                                    _wallSize = _wallSize.Split('m')[0];
                                    _uiLabel.text = _wallSize;
                                    WallSizeController.Instance.SetUITextureColor(_uiLabel, 1);
                                    GameObject _uiTextureBG = ShareMethods.GetSubGameObjectBySubName(_uiLabel.gameObject, "bg");
                                    if (_uiTextureBG != null)
                                    {
                                        _uiTextureBG.transform.localScale = new Vector3(1, 1, 1);
                                        // The background width grows with the number of digits: 3
                                        // digits give 3 × wallLabelwidth.
                                        _uiTextureBG.GetComponent<UIWidget>().width = _wallSize.Length * PlatformDefaultValue.wallLabelwidth;
                                        _uiTextureBG.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelHeight;
                                    }
                                    // The label of the wall whose size is changing turns
                                    // BrandGreen, and its texture turns white.
                                    if (changeSizeWallGUID != null && _w.GUID == changeSizeWallGUID)
                                    {
                                        UITexture _greenLine = _uiLabel.gameObject.transform.GetComponentInChildren<UITexture>();
                                        if (_greenLine != null)
                                        {
                                            _uiLabel.color = ShareMethods.shareMethods.BrandGreen;
                                            _greenLine.color = new Color(1, 1, 1, 1);
                                        }
                                    }
                                    // Alerts are created only while displayedWallSelectAlert is 0.
                                    if (ShareMethods.currentProgramData.displayedWallSelectAlert == 0)
                                    {
                                        createWallSelectAlertGObjs(_uiTextureBG);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works like refreshRelationAthenaWallsByPoint, except that the walls come from
    /// getCanBeModifiyWalls for the selected wall and the highlighted wall is picked from the given
    /// GUIDs.
    /// </summary>
    public IEnumerator refreshRelationAthenaWalls(string changeSizeWallGUID, string changeSizeWallSPGUID, string changeSizeWallEPGUID)
    {
        clearWallSelectAlertGObjs();
        if (ZFTools.getShowWallSelectAlertStringStatus() == 1)
	    {
            if (CSencesController.curLanguageStr.ToLower() != "en")
            {
                ChangeWallTip.SetActive(true);
            }
            ZFTools.setShowWallSelectAlertStringStatus(0);
	    }
        yield return new WaitForEndOfFrame();
        if ((relationAthenaWalls != null))
        {
            relationAthenaWalls.Clear();
        }
        
        AthenaWall _curW = null;
        if (DrawRoomScript.drawRoomScript.ontapGObj != null)
        {
            _curW = AthenaWall.GetAthenaWallByGUID(DrawRoomScript.drawRoomScript.ontapGObj.name);
            // With no selection, relationAthenaWalls stays as it was cleared above.
            relationAthenaWalls = athena2DWallEdit.getCanBeModifiyWalls(_curW);
        }
        if (relationAthenaWalls != null && relationAthenaWalls.Count > 0)
        {
            string _changeSizeWallGUID = null;
            // All three GUIDs must be given. The wall whose GUID is changeSizeWallGUID is picked;
            // failing that, the first wall whose start or end is one of the two given points.
            if (changeSizeWallGUID != null && changeSizeWallSPGUID != null && changeSizeWallEPGUID != null)
            {
                foreach (AthenaWall _w in relationAthenaWalls)
                {
                    if (_w.GUID == changeSizeWallGUID)
                    {
                        _changeSizeWallGUID = _w.GUID;
                        break;
                    }
                }
                if (_changeSizeWallGUID == null)
                {
                    foreach (AthenaWall _w in relationAthenaWalls)
                    {
                        // For each wall the start point is tested before the end point, so the
                        // first wall in list order that shares either point wins.
                        if (_w.StartingPoint == changeSizeWallSPGUID || _w.StartingPoint == changeSizeWallEPGUID)
                        {
                            _changeSizeWallGUID = _w.GUID;
                            break;
                        }
                        else
                        {
                            if (_w.EndingPoint == changeSizeWallSPGUID || _w.EndingPoint == changeSizeWallEPGUID)
                            {
                                _changeSizeWallGUID = _w.GUID;
                                break;
                            }
                        }
                    }
                }
            }

            // Each wall's label is restyled the same way as in refreshRelationAthenaWallsByPoint.
            foreach (AthenaWall _w in relationAthenaWalls)
            {
                GameObject _wallGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(_w.GUID));
                if (_wallGObj != null)
                {
                    if (DrawRoomScript.drawRoomScript.wallMarkingLineType == DrawRoomScript.WallMarkingLine.InteriorWall)
                    {
                        WallWithinController.current.changeLenghtLabelStatus(_w.GUID, true, _changeSizeWallGUID);
                    }
                    else
                    {
                        GameObject _spriteBGObj = ShareMethods.GetSubGameObjectBySubName(_wallGObj, "Sprite_B");
                        if (_spriteBGObj != null)
                        {
                            Vector3 _localPosition = _spriteBGObj.transform.localPosition;
                            BoxCollider _bc = _spriteBGObj.GetComponent<BoxCollider>();
                            Vector3 _originalSize = _bc.size;
                            _bc.size = new Vector3(_originalSize.x, PlatformDefaultValue.wallLabelHeight, _originalSize.y);
                            if (ShareMethods.shareMethods.curCompanyIsSolriTia() && ShareMethods.curDeviceType == MyDeviceType.Windows)
                            {
                                _bc.size = new Vector3(_originalSize.x, PlatformDefaultValue.SolriTiaPCWallLabelBoxHeight, _originalSize.y);
                            }
                            UISprite _spriteB = _spriteBGObj.GetComponent<UISprite>();
                            if (_spriteB != null)
                            {
                                UILabel _uiLabel = _spriteB.GetComponentInChildren<UILabel>();
                                _uiLabel.fontSize = PlatformDefaultValue.wallLabelSelectedFontSize;
                                _uiLabel.transform.tag = "ChangeWallLabel";
                                _uiLabel.transform.localPosition = new Vector3(0f, 0f, -30f);
                                _uiLabel.depth = 19;
                                _uiLabel.GetComponentInChildren<UITexture>().depth = 18;
                                _uiLabel.GetComponent<BoxCollider>().enabled = true;
                                String _wallSize = _uiLabel.text;
                                _wallSize = _wallSize.Split('m')[0];
                                _uiLabel.text = _wallSize;
                                WallSizeController.Instance.SetUITextureColor(_uiLabel, 1);
                                GameObject _uiTextureBG = ShareMethods.GetSubGameObjectBySubName(_uiLabel.gameObject, "bg");
                                if (_uiTextureBG != null)
                                {
                                    _uiTextureBG.transform.localScale = new Vector3(1, 1, 1);
                                    _uiTextureBG.GetComponent<UIWidget>().width = _wallSize.Length * PlatformDefaultValue.wallLabelwidth;
                                    _uiTextureBG.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelHeight;
                                }
                                if (_changeSizeWallGUID != null && _w.GUID == _changeSizeWallGUID)
                                {
                                    UITexture _greenLine = _uiLabel.gameObject.transform.GetComponentInChildren<UITexture>();
                                    if (_greenLine != null)
                                    {
                                        _uiLabel.color = ShareMethods.shareMethods.BrandGreen;
                                        _greenLine.color = new Color(1, 1, 1, 1);
                                    }
                                }
                                if (ShareMethods.currentProgramData.displayedWallSelectAlert == 0)
                                {
                                    createWallSelectAlertGObjs(_uiTextureBG);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes a snapshot of the lock states in relationAthenaWalls, as clones of each wall and its
    /// end points, for the bool refresh overload to restore after the list is rebuilt. Calling it
    /// again replaces the snapshot.
    /// </summary>
    public void saveRelationAthenaWalls()
    {
        oldRelationAthenaWalls = new List<AthenaWall>();
        oldRelationAthenaPoints = new List<AthenaPoint>();
        if (relationAthenaWalls != null)
        {
            foreach (AthenaWall _w in relationAthenaWalls)
            {
                oldRelationAthenaWalls.Add(_w.Clone());
                if (_w.StartingPointData != null && !oldRelationAthenaPoints.Contains(_w.StartingPointData))
                {
                    oldRelationAthenaPoints.Add(_w.StartingPointData.Clone());
                }
                if (_w.EndingPointData != null && !oldRelationAthenaPoints.Contains(_w.EndingPointData))
                {
                    oldRelationAthenaPoints.Add(_w.EndingPointData.Clone());
                }
            }
        }
    }

    /// <summary>
    /// Opens a number panel for the thickness of currentChooseWall. It returns early when there is
    /// no chosen wall or no matching wall data.
    /// </summary>
    public void showMobileWallThicknessInput(GameObject wallGObj)
    {
        if (DrawRoomScript.drawRoomScript.currentChooseWall == null)
        {
            return;
        }
        RoomWallDto _w = ShareMethods.GetWallDataByGUID(DrawRoomScript.drawRoomScript.currentChooseWall.name);
        if (_w == null)
        {
            return;
        }
        // The value shown is thickness × 2 × 10, so 12 shows as "240". mobileWallSetThickness
        // divides by the same factors.
        string _thickness = (_w.thickness * 2 * 10).ToString();
        // Confirming calls mobileWallSetThickness with the old thickness; cancelling does nothing.
        // The values 1000 and 10 are passed to the panel as given.
        InputNumberPanel.Instance.Open((string n) =>
        {
            mobileWallSetThickness(n, _w.thickness);
        }, _thickness, (string n) =>
        {
        }, 1000, 10);
    }

    public void mobileWallSetThickness(string wallThickness, double beginThickness)
    {
        if (DrawRoomScript.drawRoomScript.currentChooseWall == null)
        {
            return;
        }
        // The input is divided by 2 and then by 10, so "240" gives 12. Text that doesn't parse
        // gives 5.
        float _thickness = 5f;
        if (float.TryParse(wallThickness, out _thickness))
        {
            _thickness = _thickness / 2f / 10f;
        }
        else
        {
            _thickness = 5f;
        }
        // The old thickness is passed along, so SetWallThickness receives both the new and the
        // previous value.
        DrawRoomScript.drawRoomScript.SetWallThickness(DrawRoomScript.drawRoomScript.currentChooseWall.name, _thickness, true, beginThickness);
    }

    /// <summary>
    /// Refresh for the chosen wall, used on phones through OnTapWall. It restyles the wall's own
    /// label, opens it through onTapChangeWallLabel, rebuilds relationAthenaWalls and restores
    /// saved lock states. Without a chosen wall it only yields once.
    /// </summary>
    public IEnumerator refreshRelationAthenaWalls(bool openInputNumberPanel = true)
    {
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
        {
            clearWallSelectAlertGObjs();
            // Unlike the other refreshes, this one shows the tip whatever the language.
            if (ZFTools.getShowWallSelectAlertStringStatus() == 1)
            {
                ChangeWallTip.SetActive(true);
                ZFTools.setShowWallSelectAlertStringStatus(0);
            }
            yield return new WaitForEndOfFrame();
            if (relationAthenaWalls != null)
            {
                relationAthenaWalls.Clear();
            }
            UnityEngine.Debug.Log("222 refreshRelationAthenaWalls ");
            // Checked again because the selection may change while waiting for the end of the
            // frame.
            if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
            {
                AthenaWall _curW = AthenaWall.GetAthenaWallByGUID(DrawRoomScript.drawRoomScript.currentChooseWall.name);
                GameObject _spriteBGObj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.currentChooseWall, "Sprite_B");
                if (_spriteBGObj != null)
                {
                    BoxCollider _bc = _spriteBGObj.GetComponent<BoxCollider>();
                    Vector3 _originalSize = _bc.size;
                    _bc.size = new Vector3(_originalSize.x, PlatformDefaultValue.wallLabelHeight, _originalSize.y);
                    if (ShareMethods.shareMethods.curCompanyIsSolriTia() && ShareMethods.curDeviceType == MyDeviceType.Windows)
                    {
                        _bc.size = new Vector3(_originalSize.x, PlatformDefaultValue.SolriTiaPCWallLabelBoxHeight, _originalSize.y);
                    }
                    UISprite _spriteB = _spriteBGObj.GetComponent<UISprite>();
                    if (_spriteB != null)
                    {
                        UILabel _uiLabel = _spriteB.GetComponentInChildren<UILabel>();
                        _uiLabel.fontSize = PlatformDefaultValue.wallLabelSelectedFontSize;
                        _uiLabel.transform.tag = "ChangeWallLabel";
                        _uiLabel.transform.localPosition = new Vector3(0f, 0f, -30f);
                        _uiLabel.depth = 19;
                        _uiLabel.GetComponentInChildren<UITexture>().depth = 18;
                        _uiLabel.GetComponent<BoxCollider>().enabled = true;
                        String _wallSize = _uiLabel.text;
                        _wallSize = _wallSize.Split('m')[0];
                        _uiLabel.text = _wallSize;
                        WallSizeController.Instance.SetUITextureColor(_uiLabel, 1);
                        GameObject _uiTextureBG = ShareMethods.GetSubGameObjectBySubName(_uiLabel.gameObject, "bg");
                        if (_uiTextureBG != null)
                        {
                            _uiTextureBG.transform.localScale = new Vector3(1, 1, 1);
                            _uiTextureBG.GetComponent<UIWidget>().width = _wallSize.Length * PlatformDefaultValue.wallLabelwidth;
                            _uiTextureBG.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelHeight;
                        }
                        if (ShareMethods.currentProgramData.displayedWallSelectAlert == 0)
                        {
                            createWallSelectAlertGObjs(_uiTextureBG);
                        }
                        // The label is tapped in code, and openInputNumberPanel decides whether
                        // the number panel opens. This runs before relationAthenaWalls is rebuilt
                        // below, so anything onTapChangeWallLabel stores there gets replaced.
                        onTapChangeWallLabel(_uiLabel.gameObject, openInputNumberPanel);
                    }
                }
                // The walls are copied into a new list, so later Clear calls on
                // relationAthenaWalls empty only this copy.
                relationAthenaWalls = new List<AthenaWall>(athena2DWallEdit.getCanBeModifiyWalls(_curW));
                // Saved lock states come back only when the snapshot has the same number of walls
                // and every saved GUID is among the new walls. Each matching point's
                // changePointLock is copied back as well.
                if (oldRelationAthenaWalls != null && oldRelationAthenaWalls.Count == relationAthenaWalls.Count)
                {
                    int sameWallCount = 0;
                    foreach (AthenaWall _oldW in oldRelationAthenaWalls)
                    {
                        foreach (AthenaWall _w in relationAthenaWalls)
                        {
                            if (_w.GUID == _oldW.GUID)
                            {
                                sameWallCount++;
                                break;
                            }
                        }
                    }
                    if (sameWallCount == oldRelationAthenaWalls.Count)
                    {
                        foreach (AthenaWall _w in relationAthenaWalls)
                        {
                            foreach (AthenaWall _oldW in oldRelationAthenaWalls)
                            {
                                if (_w.GUID == _oldW.GUID)
                                {
                                    _w.changeWallLock = _oldW.changeWallLock;
                                    foreach (AthenaPoint _oldP in oldRelationAthenaPoints)
                                    {
                                        if (_oldP != null && _oldP.GUID == _w.StartingPointData.GUID)
                                        {
                                            _w.StartingPointData.changePointLock = _oldP.changePointLock;
                                        }
                                        else if (_oldP != null && _oldP.GUID == _w.EndingPointData.GUID)
                                        {
                                            _w.EndingPointData.changePointLock = _oldP.changePointLock;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    // Whenever the counts match, the snapshot is dropped, whether or not the GUIDs
                    // matched. When the counts differ, it is kept for a later call.
                    oldRelationAthenaWalls.Clear();
                    oldRelationAthenaWalls = null;
                    oldRelationAthenaPoints.Clear();
                    oldRelationAthenaPoints = null;
                }
                // Applies the lock visuals for the new list on phones.
                changeWallLockStatus();
            }
        }
        // Yields one more time before ending.
        yield return 0;
    }

    // 点击空白处清空关联墙以及点的所有状态
    public void clearRealtionAthenaWalls()
    {
        // Undoes the selection styling. Alerts are removed, the tapped label is forgotten, labels
        // get back their normal tag, font, depth 9, color and z, lock states become Normal, and
        // the marking lines reload.
        clearWallSelectAlertGObjs();
        clickRelationAthenaWalls = null;
        // The chosen wall's label is reset separately, but not while rooms are being drawn.
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null && !DrawRoomScript.drawRoomScript.isDrawRoom)
        {
            GameObject _wallGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(DrawRoomScript.drawRoomScript.currentChooseWall.name));
            if (_wallGObj != null)
            {
                GameObject _spriteBGObj = ShareMethods.GetSubGameObjectBySubName(_wallGObj, "Sprite_B");
                if (_spriteBGObj != null)
                {
                    _spriteBGObj.transform.tag = "Wall";
                    Vector3 _localPosition = _spriteBGObj.transform.localPosition;
                    // Setting z to -7 and the tag to Wall puts the sprite back into normal wall
                    // picking, so taps reach the wall branch again.
                    _spriteBGObj.transform.localPosition = new Vector3(_localPosition.x, _localPosition.y, -7f);
                    BoxCollider _bc = _spriteBGObj.GetComponent<BoxCollider>();
                    Vector3 _originalSize = _bc.size;
                    _bc.size = new Vector3(_originalSize.x, PlatformDefaultValue.wallLabelHeight, _originalSize.y);
                    if (ShareMethods.shareMethods.curCompanyIsSolriTia() && ShareMethods.curDeviceType == MyDeviceType.Windows)
                    {
                        _bc.size = new Vector3(_originalSize.x, PlatformDefaultValue.SolriTiaPCWallLabelBoxHeight, _originalSize.y);
                    }
                    UISprite _spriteB = _spriteBGObj.GetComponent<UISprite>();
                    if (_spriteB != null)
                    {
                        UILabel _uiLabel = _spriteB.GetComponentInChildren<UILabel>();
                        _uiLabel.fontSize = PlatformDefaultValue.wallLabelFontSize;
                        _uiLabel.transform.tag = "Wall";
                        _uiLabel.depth = 9;
                        _uiLabel.GetComponentInChildren<UITexture>().depth = 9;
                        _uiLabel.transform.localPosition = new Vector3(0f, 0f, 0f);
                        _uiLabel.color = PlatformDefaultValue.wallLabelFontColor;
                        // The label's collider is disabled so it no longer catches taps.
                        _uiLabel.GetComponent<BoxCollider>().enabled = false;
                        WallSizeController.Instance.UnSelect = false;
                        WallSizeController.Instance.SetUITextureColor(_uiLabel, 0);
                    }
                }
            }
        }
        if (relationAthenaWalls != null && relationAthenaWalls.Count > 0)
        {
            foreach (AthenaWall _w in relationAthenaWalls)
            {
                // The lock states of the wall and both its points are reset before any visuals
                // change, so changeWallLockStatus below draws every wall as Normal.
                _w.changeWallLock = ChangeWallLockType.Normal;
                if (_w.StartingPointData != null)
                {
                    _w.StartingPointData.changePointLock = ChangeWallLockType.Normal;
                }
                if (_w.EndingPointData != null)
                {
                    _w.EndingPointData.changePointLock = ChangeWallLockType.Normal;
                }
                GameObject _wallGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(_w.GUID));
                if (_wallGObj != null)
                {
                    if (DrawRoomScript.drawRoomScript.wallMarkingLineType == DrawRoomScript.WallMarkingLine.InteriorWall)
                    {
                        WallWithinController.current.changeLenghtLabelStatus(_w.GUID, false, null);
                    }
                    else
                    {
                        GameObject _boxGObj = ShareMethods.GetSubGameObjectBySubName(_wallGObj, "BOX");
                        if (_boxGObj != null && _boxGObj.GetComponent<BoxCollider>() != null)
                        {
                            // A BOX child that had been tagged 2DWallLock goes back to Wall.
                            _boxGObj.tag = "Wall";
                        }
                        GameObject _spriteBGObj = ShareMethods.GetSubGameObjectBySubName(_wallGObj, "Sprite_B");
                        if (_spriteBGObj != null)
                        {
                            _spriteBGObj.transform.tag = "Wall";
                            Vector3 _localPosition = _spriteBGObj.transform.localPosition;
                            _spriteBGObj.transform.localPosition = new Vector3(_localPosition.x, _localPosition.y, -7f);
                            BoxCollider _bc = _spriteBGObj.GetComponent<BoxCollider>();
                            Vector3 _originalSize = _bc.size;
                            _bc.size = new Vector3(_originalSize.x, PlatformDefaultValue.wallLabelHeight, _originalSize.y);
                            if (ShareMethods.shareMethods.curCompanyIsSolriTia() && ShareMethods.curDeviceType == MyDeviceType.Windows)
                            {
                                _bc.size = new Vector3(_originalSize.x, PlatformDefaultValue.SolriTiaPCWallLabelBoxHeight, _originalSize.y);
                            }
                            UISprite _spriteB = _spriteBGObj.GetComponent<UISprite>();
                            if (_spriteB != null)
                            {
                                UILabel _uiLabel = _spriteB.GetComponentInChildren<UILabel>();
                                _uiLabel.fontSize = PlatformDefaultValue.wallLabelFontSize;
                                _uiLabel.transform.tag = "Wall";
                                _uiLabel.depth = 9;
                                _uiLabel.GetComponentInChildren<UITexture>().depth = 9;
                                _uiLabel.transform.localPosition = new Vector3(0f, 0f, 0f);
                                _uiLabel.color = PlatformDefaultValue.wallLabelFontColor;
                                _uiLabel.GetComponent<BoxCollider>().enabled = false;
                                WallSizeController.Instance.UnSelect = false;
                                WallSizeController.Instance.SetUITextureColor(_uiLabel, 0);
                            }
                        }
                    }
                }
            }
            // Visuals are updated while the list still holds the walls, and only after that is the
            // list emptied.
            changeWallLockStatus();
            relationAthenaWalls.Clear();
        }
        // The marking lines reload even when there was nothing to clear.
        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
    }

    /// <summary>
    /// On phones, turns each relation wall's and point's lock state into visuals and tags. Other
    /// devices see no change.
    /// </summary>
    private void changeWallLockStatus()
    {
        if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            AthenaWall _curW = null;
            if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
            {
                _curW = AthenaWall.GetAthenaWallByGUID(DrawRoomScript.drawRoomScript.currentChooseWall.name);
            }
            // A point shared by two walls is processed once for each wall, with the same result
            // each time.
            foreach (AthenaWall _w in relationAthenaWalls)
            {
                if (_w.StartingPointData != null)
                {
                    setPointLockStatus(_w.StartingPointData);
                }
                if (_w.EndingPointData != null)
                {
                    setPointLockStatus(_w.EndingPointData);
                }
                GameObject _wallGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(_w.GUID));
                if (_wallGObj != null)
                {
                    GameObject _lockLineGObj = ShareMethods.GetSubGameObjectBySubName(_wallGObj, "LockLine");
                    GameObject _lockGObj = ShareMethods.GetSubGameObjectBySubName(_wallGObj, "Lock");
                    GameObject _spriteBGObj = ShareMethods.GetSubGameObjectBySubName(_wallGObj, "Sprite_B");
                    string wallTagName = "2DWallLock";
                    // Lock and Unlock give the BOX child the tag 2DWallLock, so taps go to the
                    // lock branch of OnTapWallOrPoint; Normal gives it Wall.
                    switch (_w.changeWallLock)
                    {
                        case ChangeWallLockType.Lock:
                            setWallLockStatus(_wallGObj, _lockGObj, _lockLineGObj, _spriteBGObj, _w, _curW, out wallTagName);
                            break;
                        case ChangeWallLockType.Unlock:
                            setWallUnlockStatus(_wallGObj, _lockGObj, _lockLineGObj, _spriteBGObj, _w, _curW, out wallTagName);
                            break;
                        default:
                            setWallDefaultStatus(_wallGObj, _lockGObj, _lockLineGObj, _spriteBGObj, _w, _curW, out wallTagName);
                            break;
                    }
                    GameObject _spriteBOXGObj = ShareMethods.GetSubGameObjectBySubName(_wallGObj, "BOX");
                    if (_spriteBOXGObj != null)
                    {
                        if (_spriteBOXGObj.GetComponent<BoxCollider>() != null)
                        {
                            _spriteBOXGObj.tag = wallTagName;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows a point's lock icon according to its changePointLock.
    /// </summary>
    private void setPointLockStatus(AthenaPoint _p)
    {
        GameObject _pointGObj = ShareMethods.GetPointGObj(_p);
        if (_pointGObj != null)
        {
            GameObject pointChooseObj = ShareMethods.GetSubGameObjectBySubName(_pointGObj, "PointLock");
            if (pointChooseObj != null)
            {
                BoxCollider _pbc = pointChooseObj.GetComponent<BoxCollider>();
                // The icon's collider is set to 100 by 100 and tagged 2DWallLock, so taps on it
                // reach the lock branch.
                _pbc.size = new Vector2(100f, 100f);
                pointChooseObj.tag = "2DWallLock";
                switch (_p.changePointLock)
                {
                    // Lock and Unlock disable the point's own collider, so taps hit the icon
                    // rather than the point. Normal restores the point's collider and hides the
                    // icon.
                    case ChangeWallLockType.Lock:
                        _pointGObj.GetComponent<BoxCollider>().enabled = false;
                        pointChooseObj.GetComponent<BoxCollider>().enabled = true;
                        pointChooseObj.SetActive(true);
                        pointChooseObj.GetComponent<UISprite>().spriteName = "lock";
                        pointChooseObj.GetComponent<UISprite>().depth = 101;
                        break;
                    case ChangeWallLockType.Unlock:
                        _pointGObj.GetComponent<BoxCollider>().enabled = false;
                        pointChooseObj.GetComponent<BoxCollider>().enabled = true;
                        pointChooseObj.SetActive(true);
                        pointChooseObj.GetComponent<UISprite>().spriteName = "unlock";
                        pointChooseObj.GetComponent<UISprite>().depth = 101;
                        break;
                    default:
                        _pointGObj.GetComponent<BoxCollider>().enabled = true;
                        pointChooseObj.GetComponent<BoxCollider>().enabled = false;
                        pointChooseObj.SetActive(false);
                        pointChooseObj.GetComponent<UISprite>().spriteName = "lock";
                        break;
                }
            }
        }
    }

    // 墙壁锁状态
    private void setWallUnlockStatus(GameObject wallGObj, GameObject lockGObj, GameObject lockLineGObj, GameObject spriteBGObj, AthenaWall _w, AthenaWall _curW, out string tagName)
    {
        // Unlocked state: the wall mesh is hidden, and a line sprite and an unlock icon mark the
        // wall's center.
        tagName = "2DWallLock";
        wallGObj.transform.GetComponent<MeshRenderer>().enabled = false;
        if (lockGObj != null)
        {
            lockGObj.SetActive(true);
            lockGObj.GetComponent<UISprite>().spriteName = "unlock";
            // The icon sits at the wall's centerPoint with z 8.
            lockGObj.transform.localPosition = new Vector3(_w.centerPoint.x, _w.centerPoint.y, 8f);
            lockGObj.GetComponent<BoxCollider>().size = new Vector2(100f, 100f);
        }
        if (lockLineGObj != null)
        {
            lockLineGObj.SetActive(true);
            lockLineGObj.GetComponent<UISprite>().spriteName = "虚线";
            // The line takes the label sprite's width and rotation and a height of 4.
            lockLineGObj.GetComponentInChildren<UIWidget>().width = spriteBGObj.GetComponentInChildren<UIWidget>().width;
            lockLineGObj.GetComponentInChildren<UIWidget>().height = 4;
            lockLineGObj.transform.localRotation = spriteBGObj.transform.localRotation;
            lockLineGObj.transform.localPosition = _w.centerPoint;
        }
    }

    private void setWallLockStatus(GameObject wallGObj, GameObject lockGObj, GameObject lockLineGObj, GameObject spriteBGObj, AthenaWall _w, AthenaWall _curW, out string tagName)
    {
        // Locked state: the mesh is shown in orange (RGB 250, 100, 0 over 255) with the lock icon
        // at the center. The line is hidden but still sized and rotated.
        tagName = "2DWallLock";
        wallGObj.transform.GetComponent<MeshRenderer>().enabled = true;
        wallGObj.transform.GetComponent<Renderer>().material.color = new Color(250f / 255f, 100f / 255f, 0f);
        if (lockGObj != null)
        {
            lockGObj.SetActive(true);
            lockGObj.GetComponent<UISprite>().spriteName = "lock";
            lockGObj.transform.localPosition = _w.centerPoint;
            lockGObj.GetComponent<BoxCollider>().size = new Vector2(100f, 100f);
        }
        if (lockLineGObj != null)
        {
            lockLineGObj.SetActive(false);
            lockLineGObj.GetComponent<UISprite>().spriteName = "newClosehouse";
            lockLineGObj.GetComponentInChildren<UIWidget>().width = spriteBGObj.GetComponentInChildren<UIWidget>().width;
            lockLineGObj.transform.localRotation = spriteBGObj.transform.localRotation;
            lockLineGObj.transform.localPosition = _w.centerPoint;
        }
    }

    private void setWallDefaultStatus(GameObject wallGObj, GameObject lockGObj, GameObject lockLineGObj, GameObject spriteBGObj, AthenaWall _w, AthenaWall _curW, out string tagName)
    {
        // Normal state: the mesh gets the default wall color and both lock objects are hidden.
        tagName = "Wall";
        wallGObj.transform.GetComponent<MeshRenderer>().enabled = true;
        wallGObj.transform.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
        if (lockLineGObj != null)
        {
            lockLineGObj.SetActive(false);
        }
        if (lockGObj != null)
        {
            lockGObj.SetActive(false);
        }
    }

    /// <summary>
    /// Adds an alert animation under the given object; the callers pass a label background.
    /// </summary>
    public void createWallSelectAlertGObjs(GameObject pointGObj)
    {
        // The animation is created under GlobalObject.lines, then moved under the given object at
        // that object's world position.
        GameObject _gObj = NGUITools.AddChild(GlobalObject.lines, DrawRoomScript.drawRoomScript.wallSelectAlertAnimationPrefab);
        _gObj.transform.parent = pointGObj.transform;
        _gObj.transform.position = pointGObj.transform.position;
        _gObj.transform.localScale = new Vector3(1, 1, 1);
        // The scale makes up for the plan's zoom: 1 / scale when the zoom is below 1, otherwise
        // 1.5, and never more than 2. Examples: 0.8 gives 1.25, 0.4 gives 2, and 1.2 gives 1.5.
        float _scale = DrawRoomScript.drawRoomScript.houseAnParent.localScale.x < 1 ? 1f / DrawRoomScript.drawRoomScript.houseAnParent.localScale.x : 1.5f;
        _scale = _scale > 2 ? 2 : _scale;
        // Negating y flips the animation vertically.
        _gObj.transform.localScale = new Vector3(_scale, -_scale, _scale);
        // The animation is a square four label widths across, with alpha taken from
        // wallSelectAlertAlphaNum over 255.
        _gObj.GetComponent<UIWidget>().width = PlatformDefaultValue.wallLabelwidth * 4;
        _gObj.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelwidth * 4;
        _gObj.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, (PlatformDefaultValue.wallSelectAlertAlphaNum/255f));
        wallSelectAlertGObjs.Add(_gObj);
    }

    /// <summary>
    /// Destroys every alert and empties the list.
    /// </summary>
    private void clearWallSelectAlertGObjs()
    {
        if (wallSelectAlertGObjs != null && wallSelectAlertGObjs.Count > 0)
        {
            foreach (GameObject _gObj in wallSelectAlertGObjs)
            {
                Destroy(_gObj);
            }
            wallSelectAlertGObjs.Clear();
        }
    }

    /// <summary>
    /// Selects a wall. It starts the label refresh coroutine, then builds a ClickWall message with
    /// thickness, length and direction, which is sent to the host only on desktop.
    /// </summary>
    public void OnTapWall(string changeSizeWallGUID, string changeSizeWallSPGUID, string changeSizeWallEPGUID, bool showUI = true)
    {
        DrawLineTo2D.current.clearCurDrawLine2DProduct();
        if (DrawRoomScript.drawRoomScript.ontapGObj != null)
        {
            // Phones use the bool refresh and don't open the number panel; desktop passes the
            // change-size GUIDs.
            if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                StartCoroutine(refreshRelationAthenaWalls(false));
            }
            else {
                StartCoroutine(refreshRelationAthenaWalls(changeSizeWallGUID, changeSizeWallSPGUID, changeSizeWallEPGUID));
            }
        }
        ChangeType _dto = new ChangeType();
        ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 22");
        RoomWallDto _w = null;
        if (DrawRoomScript.drawRoomScript.ontapGObj != null)
        {
            _w = ShareMethods.GetWallDataByGUID(DrawRoomScript.drawRoomScript.ontapGObj.name);
        }

        if (_w != null)
        {
            _dto.methodType = "ClickWall";
            // The thickness sent is thickness × 10, so 12 gives 120.
            _dto.paramsAry.Thickness = (_w.thickness * 10);
            //当前墙起点和终点
            RoomPointDto _beginPointDto = null;
            RoomPointDto _endPointDto = null;
            ShareMethods.GetWallBeginAndEndPoint(_w, out _beginPointDto, out _endPointDto);
            if (_beginPointDto != null && _endPointDto != null)
            {
                Vector2 _beginV2 = new Vector2((float)_beginPointDto.x, (float)_beginPointDto.y);
                Vector2 _endV2 = new Vector2((float)_endPointDto.x, (float)_endPointDto.y);
                float _length = Vector2.Distance(_beginV2, _endV2);
                // The length starts as getWallDisplayLengt and is replaced by the label text when
                // that parses as an integer. "350" gives 350, while "350mm" keeps the display
                // length.
                _dto.paramsAry.length = ShareMethods.getWallDisplayLengt(DrawRoomScript.drawRoomScript.ontapGObj.name);

                GameObject _wallGObj = ShareMethods.GetWallGObj(_w);
                if (_wallGObj != null)
                {
                    GameObject _spriteBGObj = ShareMethods.GetSubGameObjectBySubName(_wallGObj, "Sprite_B");
                    if (_spriteBGObj != null)
                    {
                        UISprite _spriteB = _spriteBGObj.GetComponent<UISprite>();
                        if (_spriteB != null)
                        {
                            UILabel _uiLabel = _spriteB.GetComponentInChildren<UILabel>();
                            if (_uiLabel != null)
                            {
                                int _lengthInt = 0;
                                if (int.TryParse(_uiLabel.text, out _lengthInt))
                                {
                                    _dto.paramsAry.length = _lengthInt;
                                }
                            }
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 22 aa");
            // With ProviderVersion 2, the height of the selected wall's texture is set to 8.
            if (ShareMethods.currentProgramData.ProviderVersion == 2 && DrawRoomScript.drawRoomScript.ontapGObj.GetComponent<UITexture>() != null && DrawRoomScript.drawRoomScript.ontapGObj.GetComponent<UITexture>().GetComponent<UIWidget>()!= null)
            {
                DrawRoomScript.drawRoomScript.ontapGObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = 8;
            }

            int rotateAngle = 0;
            // The absolute wall angle sets changeType. Under 45, between 135 and 225, or above 315
            // gives "0"; anything else gives "1". Examples: 30 and 180 give "0"; 90, 270 and
            // exactly 45 give "1".
            rotateAngle = Mathf.Abs((int)ShareMethods.GetWallAngle(null, DrawRoomScript.drawRoomScript.ontapGObj.name));
            if ((rotateAngle < 45) || (rotateAngle < 225 && rotateAngle > 135) || (rotateAngle > 315))
            {
                _dto.paramsAry.changeType = "0";
            }
            else
            {
                _dto.paramsAry.changeType = "1";
            }
            // Sent only on desktop, outside measuring, and when showUI is true; selectClickWall
            // passes false.
            if(!ShareMethods.shareMethods.isMeasuringDistance && ShareMethods.curDeviceType != MyDeviceType.iPhone && ShareMethods.curDeviceType != MyDeviceType.Android)
            {
                if (showUI)
                {
                    DrawRoomScript.drawRoomScript._SendJsonToIOS(_dto);
                }
            }
        }
    }

    /// <summary>
    /// Routes a product tap by the last hit's tag: a wall while measuring, furniture, doors,
    /// windows, holes, default openings, loading boxes or empty space.
    /// </summary>
    public void OnTapDoorWinOrFurniture(Vector2 gestureV2)
    {
        //测距
        if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("Wall") && ShareMethods.shareMethods.isMeasuringDistance)
        {
            // While measuring, a wall tap starts a one-tap measurement and nothing else.
            DrawLineTo2D.current.OnDragMoveBegin(1, gestureV2, My2DFingerGestureType.My2DOneTap);
            return;
        }
        if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("Furniture"))
        {
            //先获取点击家具，再去获取点击家具上方的物体
            if (AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(UICamera.lastHit.collider.gameObject.name) == null)
            {
                // Reached only when the hit is not a floor mark. The topmost product under the tap
                // is selected, which may differ from the furniture that was hit.
                GameObject _tempGObj = null;

                _tempGObj = ShareMethods.OverlapProductSuperstratum(gestureV2);
                onTapSelectFurGObj(_tempGObj, gestureV2);
            }
            // An open number panel that is not editing a wall is closed.
            if (InputNumberPanel.Instance != null && InputNumberPanel.Instance.gameObject.activeSelf && !InputNumberPanel.Instance.IsChangeWall)
            {
                InputNumberPanel.Instance.Close(false);
            }
        }
        else if (UICamera.lastHit.collider != null && (UICamera.lastHit.collider.CompareTag("Door") || UICamera.lastHit.collider.CompareTag("Window") || UICamera.lastHit.collider.CompareTag("Hole")))
        {
            // With ProviderType 1 and basicsProviderType 2, taps on doors, windows and holes are
            // ignored.
            if (ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 2)
            {
                //室内出入口
            }
            else
            {
                // ontapGObj is set first so DrawLineTo2D starts on the hit object, then replaced
                // by DrawLineTo2D's current product.
                DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider tag  Door");
                DrawLineTo2D.current.OnDragMoveBegin(1, gestureV2, My2DFingerGestureType.My2DOneTap);
                DrawLineTo2D.current.refreshDoorWallSize();
                DrawRoomScript.drawRoomScript.ontapGObj = DrawLineTo2D.current.currentDrawLine2DProductObj;
                DrawRoomScript.drawRoomScript.currentChooseProduct = DrawRoomScript.drawRoomScript.ontapGObj;
            }
        }
        else if (UICamera.lastHit.collider != null && (UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag") || UICamera.lastHit.collider.CompareTag("2DDefaultWinTag") || UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag")) && ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 1)
        {
            // Default opening tags are handled only when both provider types are 1; here the hit
            // object itself stays the selection.
            DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
            DrawRoomScript.drawRoomScript.currentChooseProduct = DrawRoomScript.drawRoomScript.ontapGObj;
            ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider tag  Door");
            DrawLineTo2D.current.OnDragMoveBegin(1, gestureV2, My2DFingerGestureType.My2DOneTap);
            DrawLineTo2D.current.refreshDoorWallSize();
        }
        else
        {
            // For children of an object named MargineLine, having exactly one child named Cube
            // marks a loading box, which is recorded and reported to the host. Otherwise the
            // object is measured like furniture.
            if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.transform.parent.name.Equals("MargineLine"))
            {
                if (UICamera.lastHit.collider.transform.childCount == 1 && UICamera.lastHit.collider.transform.GetChild(0).name == "Cube")
                {
                    DrawLineTo2D.current.LoadingBox2D = UICamera.lastHit.collider.gameObject;
                    DownloadAndCreateAssect.downloadAndCreateAssect.currentChooseBox = UICamera.lastHit.collider.name;
                    CSencesController.Instance.fnDeleteLoadingBoxMessage();
                }
                else
                {
                    ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider tag Furniture");
                    DrawLineTo2D.current.OnDragMoveBegin(1, gestureV2, My2DFingerGestureType.My2DOneTap);
                    DrawLineTo2D.current.refreshWallSize(gestureV2);
                }
                
            }
            else
            {
                // A tap on empty space clears all tap selections.
                ShareMethods.shareMethods.AddLogStrMessage("OnTap clearAllTapGObj");

                DrawLineTo2D.current.clearAllTapGObj();
            }
        }
    }

    /// <param name="gObj">G object.</param>
    /// <param name="position">Position.</param>
    public void onTapSelectFurGObj(GameObject gObj, Vector2 position)
    {
        // gObj is the selection only while DrawLineTo2D starts. Afterwards, the selection and the
        // chosen product are whatever DrawLineTo2D took as its current product.
        DrawRoomScript.drawRoomScript.ontapGObj = gObj;
        ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider tag Furniture");
        DrawLineTo2D.current.OnDragMoveBegin(1, position, My2DFingerGestureType.My2DOneTap);
        DrawLineTo2D.current.refreshWallSize(position);
        DrawRoomScript.drawRoomScript.ontapGObj = DrawLineTo2D.current.currentDrawLine2DProductObj;
        DrawRoomScript.drawRoomScript.currentChooseProduct = DrawRoomScript.drawRoomScript.ontapGObj;
    }

    /// <summary>
    /// 选择最近的墙壁
    /// </summary>
    /// <param name="clickWallGUID">Click wall GUI.</param>
    /// <param name="clickWallSPGUID">Click wall S pgui.</param>
    /// <param name="clickWallEPGUID">Click wall E pgui.</param>
    public void selectClickWall(String clickWallGUID, String clickWallSPGUID, String clickWallEPGUID, string changeSizeWallGUID, string changeSizeWallSPGUID, string changeSizeWallEPGUID)
    {
        // Waits until the end of the frame so the wall objects exist before one is selected.
        StartCoroutine(selectClickWallWaitForEndOfFrame(clickWallGUID, clickWallSPGUID, clickWallEPGUID, changeSizeWallGUID, changeSizeWallSPGUID, changeSizeWallEPGUID));
    }

    /// <summary>
    /// 拆分节点
    /// </summary>
    public void selectClickWall(AthenaPoint point, AthenaWall athenaWall)
    {
        // Splitting is handled by DrawRoomScript's selectSplitePoint coroutine.
        StartCoroutine(DrawRoomScript.drawRoomScript.selectSplitePoint(point, athenaWall));
    }

    private IEnumerator selectClickWallWaitForEndOfFrame(String clickWallGUID, String clickWallSPGUID, String clickWallEPGUID, string changeSizeWallGUID, string changeSizeWallSPGUID, string changeSizeWallEPGUID)
    {
        yield return new WaitForEndOfFrame();
        // A wall found by its GUID is selected and refreshed without host UI. Otherwise the wall
        // is looked for through the given points.
        RoomWallDto _w = ShareMethods.GetWallDataByGUID(clickWallGUID);
        if (_w != null)
        {
            GameObject _tempWallO = ShareMethods.GetWallGObj(_w);
            setWallChooseStatus(_tempWallO, false);
            OnTapWall(changeSizeWallGUID, changeSizeWallSPGUID, changeSizeWallEPGUID, false);
        }
        else
        {
            RoomPointDto _sp = ShareMethods.GetPointDataByGUID(clickWallSPGUID);
            RoomPointDto _ep = ShareMethods.GetPointDataByGUID(clickWallEPGUID);
            // With a live start point (DeleteStatus 0) and an end point, the first wall at the
            // start point whose far end passes CheckPointInSegment(start, end, far end) is chosen.
            // If no wall passes, nothing is selected.
            if (_sp != null && _sp.DeleteStatus == 0)
            {
                List<RoomWallDto> _ws = ShareMethods.GetPointAllRelationWalls(_sp);
                if (_ep != null)
                {
                    foreach (RoomWallDto _tempW in _ws)
                    {
                        if (_tempW.BeginPointGUID == _sp.gUID)
                        {
                            RoomPointDto _otherEp = ShareMethods.GetPointDataByGUID(_tempW.EndPointGUID);
                            if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(_sp.MyV2(), _ep.MyV2(), _otherEp.MyV2()))
                            {
                                GameObject _tempWallO = ShareMethods.GetWallGObj(_tempW);
                                setWallChooseStatus(_tempWallO, false);
                                OnTapWall(changeSizeWallGUID, changeSizeWallSPGUID, changeSizeWallEPGUID, false);
                                break;
                            }
                        }
                        else if (_tempW.EndPointGUID == _sp.gUID)
                        {
                            RoomPointDto _otherSp = ShareMethods.GetPointDataByGUID(_tempW.BeginPointGUID);
                            if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(_sp.MyV2(), _ep.MyV2(), _otherSp.MyV2()))
                            {
                                GameObject _tempWallO = ShareMethods.GetWallGObj(_tempW);
                                setWallChooseStatus(_tempWallO, false);
                                OnTapWall(changeSizeWallGUID, changeSizeWallSPGUID, changeSizeWallEPGUID, false);
                                break;
                            }
                        }
                    }
                }
                else if (_ws.Count > 0)
                {
                    // Without an end point, the start point's first wall is used.
                    GameObject _tempWallO = ShareMethods.GetWallGObj(_ws[0]);
                    setWallChooseStatus(_tempWallO, false);
                    OnTapWall(changeSizeWallGUID, changeSizeWallSPGUID, changeSizeWallEPGUID, false);
                }
            }
            else if (_ep != null && _ep.DeleteStatus == 0)
            {
                // Reached only when the start point is missing or not live; the end point's first
                // wall is used instead.
                List<RoomWallDto> _ws = ShareMethods.GetPointAllRelationWalls(_ep);
                if (_ws.Count > 0)
                {
                    GameObject _tempWallO = ShareMethods.GetWallGObj(_ws[0]);
                    setWallChooseStatus(_tempWallO, false);
                    OnTapWall(changeSizeWallGUID, changeSizeWallSPGUID, changeSizeWallEPGUID, false);
                }
            }
        }
    }
}
