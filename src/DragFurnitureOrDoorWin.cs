/*
 * Moves furniture, furniture groups and wall openings in the 2D plan while the user drags them,
 * then commits the new position to the data and to the 3D scene. OnBeingDrag records the picked
 * object, its type and GUID, and the offset between the pointer hit and the object. Each
 * OnUpDateDrag call re-projects the pointer, subtracts that offset, snaps the result through
 * SetAlign and tints the wall under the pointer. OnEndDrag writes undo records, syncs 3D
 * transforms and room membership, snaps openings to walls and moves any bedding tied to a bed. The
 * three calls share instance fields, so they must come in that order; a null currentObj means no
 * drag is active.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 家具或者门窗拖拽
/// </summary>
public class DragFurnitureOrDoorWin : MonoBehaviour
{
    /// <summary>
    /// Singleton-style reference set in Awake; SetAlign and SetvecNewPs are called through it even
    /// from inside this class.
    /// </summary>
    static public DragFurnitureOrDoorWin current;

    /// <summary>
    /// Wall object currently tinted green under the pointer; it is restored to the facsimile or
    /// default wall colour when another wall is hit or the drag ends.
    /// </summary>
    GameObject gaWallTemp;
    /// <summary>
    /// Copied from FurnitureInfo3D at drag start. 0 is plain furniture, which goes through
    /// MoveProductEnd and the relative-position records; 1, 2 and 3 are re-parented under the house
    /// anchor and passed to CheckDoorOrWinAdsorptionWall as 0, 1 and 2.
    /// </summary>
    public int myType;

    /// <summary>
    /// Set by every update call and consumed at drag end. Undo entries are inserted only when at
    /// least one update happened, so a press and release without movement records nothing.
    /// </summary>
    bool addUndoAndRedo = false;
    public string myProGUID;

    /// <summary>
    /// True when the dragged product's data carries a BeddingGUID; the bedding's data and its 2D
    /// and 3D objects are then cached below so the bedding follows the bed and is committed with
    /// it.
    /// </summary>
    bool isBeddingInBed = false;
    RoomProductDto cBeddingInBedDto;
    GameObject cBeddingInBedObj3D;
    GameObject cBeddingInBedObj2D;
    /// <summary>
    /// Filled at drag start from GroupController. A non-null top-level group switches the whole
    /// drag to group mode, where groupParentNode, not the picked product, is the object that moves.
    /// </summary>
    HouseGroupProduct currentClickGroup;
    HouseGroupProduct currentClickHouseLeve1Group;
    GameObject groupParentNode;
    bool isOnRoom;
    CHouse2D cHouse2D;
    /// <summary>
    /// Object actually moved: the picked product, or the 2D group node when the product belongs to
    /// a top-level group. Setting it to null ends the drag.
    /// </summary>
    GameObject currentObj;
    /// <summary>
    /// Always the product that was picked, even in group mode; the distance-line helper is pointed
    /// at it on every update.
    /// </summary>
    GameObject currentsingleObj;

    RoomDto cSetLightRoom;
    /// <summary>
    /// Pointer-to-object offset in house-anchor space, taken at drag start and subtracted on every
    /// update so the object keeps its grab point. Example: hit at (120, 80) with the object at
    /// (100, 50) gives (20, 30); a later hit at (150, 90) places the object at (130, 60).
    /// </summary>
    Vector3 oldVs;
    private void Awake()
    {
        // Last instance to wake becomes the shared one.
        current = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        // The anchor is found by name, so an object called HouseAnchor with a CHouse2D component
        // must exist when Start runs; MoveProductEnd and the wall-snapping calls go through this
        // reference.
        cHouse2D= GameObject.Find("HouseAnchor").GetComponent<CHouse2D>();   
    }

    /// <summary>
    /// Entry point for a drag. Objects without FurnitureInfo3D are ignored. In fast-load mode only
    /// type 0 products are accepted, and only when their room GUID and the clicked room GUID
    /// contain one another as substrings, in either direction.
    /// </summary>
    public void OnBeingDrag(GameObject _currentObj)
    {
        if (_currentObj == null || _currentObj.GetComponent<FurnitureInfo3D>() == null)
        {
            return;
        }
        FurnitureInfo3D cproperty = _currentObj.GetComponent<FurnitureInfo3D>();
        if (FastLoadShowRoom.current.isFastLoad)
        {
            if (cproperty.myType != 0)
            {
                return;
            }
            RoomProductDto cDto = cproperty.GetMyProductDto();
            if (!ShareMethods.currentClickRoomGUID.Contains( cDto.RoomDtoGuid)&& !cDto.RoomDtoGuid.Contains(ShareMethods.currentClickRoomGUID))
            {
                return;
            }
        }

        // These fields must be set before BeingDragFurniture, which reads myType and myProGUID to
        // choose re-parenting, bedding and relative-position records.
        currentObj = _currentObj;
        currentsingleObj = _currentObj;
        myProGUID = cproperty.myProGUID;
        myType = cproperty.myType;
        BeingDragFurniture();
    }
    /// <summary>
    /// Passing true only marks the drag as moved for undo purposes, without re-projecting the
    /// pointer or moving the object.
    /// </summary>
    public void OnUpDateDrag(bool onlySetAddUndoAndRedo= false)
    {
      
        if (currentObj == null)
        {
            return;
        }
         UpDateDragFurniture(onlySetAddUndoAndRedo);
    }
    public void OnEndDrag()
    {
        if (currentObj == null)
        {
            return;
        }
        EndDragFurniture();
    }

    #region 拖拽家具
    /// <summary>
    /// Prepares a drag: re-parents openings, resolves group mode, hides size labels, captures the
    /// grab offset and caches bedding data. All of this state is read by the update and end
    /// methods.
    /// </summary>
    void BeingDragFurniture()
    {
        // The UI is closed only outside cloud-light and fast-load modes.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad)//20240124 IOS端拖动物体时候自动隐藏UI并且关闭iPad键盘
        {
            if (!CHouse3D.cHouse3D.isSetCloudLight && !FastLoadShowRoom.current.isFastLoad)
                CSencesController.Instance.fnTwoClickCloseIOSUI("2");//20240124 IOS自动关闭软键盘
        }
        ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing begin");
        if (currentObj == null)
        {
            return;
        }
        // Openings are moved under the house anchor so their localPosition is in the same space as
        // the anchor-space hit points used below.
        if (myType == 1 || myType == 2 || myType == 3)
        {
            currentObj.transform.parent = GlobalObject.houseAnchor.transform;
        }
        currentClickGroup = null;
        currentClickHouseLeve1Group = null;
        groupParentNode = null;
        // When the product sits in a top-level group, the group's 2D node replaces currentObj and
        // the group's labels are hidden; otherwise only the product's label is hidden.
        // EndDragFurniture shows them again.
        GroupController.Instance.GetProductInGroupAndLevel1Group(currentObj.name, out currentClickGroup, out currentClickHouseLeve1Group);
        if (currentClickHouseLeve1Group != null)
        {
            groupParentNode = GroupController.Instance.getGroupNodeObjIn2D(currentClickHouseLeve1Group.GUID);
            currentObj = groupParentNode;
            FurnitureSize2D.Instance.GroupSetLabels(currentClickHouseLeve1Group, false);
            
        }
        else
        {
            FurnitureSize2D.Instance.SetFurnitureLabel(currentObj.transform, false);
        }

        ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing begin 111");
        RaycastHit hitOye;
        // The hit point is converted into house-anchor local space. If the ray hits nothing, oldVs
        // keeps whatever value it held from the previous drag.
        if (Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition,UICamera.mainCamera), out hitOye))
        {
            oldVs = GlobalObject.houseAnchor.transform.InverseTransformPoint(hitOye.point);
        }
        // In cloud-light mode the object position is not subtracted, so updates set the object's
        // local position to the pointer displacement since the start instead of keeping the grab
        // point.
        if (!CHouse3D.cHouse3D.isSetCloudLight&&currentObj!=null)
        {
            oldVs -= currentObj.transform.localPosition;
        }
        // Raised for the duration of the drag and cleared at the end of EndDragFurniture.
        ShareMethods.isMoveProduct = true;
        ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing begin 222");

        // Bedding state from an earlier drag is cleared before it is looked up again for this
        // product.
        isBeddingInBed = false;
        cBeddingInBedDto = null;
        cBeddingInBedObj3D = null;
        cBeddingInBedObj2D = null;
        RoomProductDto cEditProductDto = ShareMethods.GetProductDataByGUID(myProGUID);
        if (cEditProductDto != null && !string.IsNullOrEmpty(cEditProductDto.BeddingGUID))
        {
            isBeddingInBed = true;
            cBeddingInBedDto = ShareMethods.GetProductDataByGUID(cEditProductDto.BeddingGUID);
            cBeddingInBedObj3D = ShareMethods.GetProduct3DGObj(cEditProductDto.BeddingGUID);
            cBeddingInBedObj2D = ShareMethods.GetProductGObj(cEditProductDto.BeddingGUID);
        }
        // Opens the relative-position records for furniture with flag true; EndDragFurniture
        // closes them with the same calls and flag false.
        if (myType == 0 && currentObj != null)
        {

            CHouse2D_API.RecordOnProductsRelativePos(ShareMethods.GetProduct3DGObj(currentObj.name), true);
            CHouse2D_API.recordOnProductsRelativePosInDrag2D(ShareMethods.GetProductDataByGUID(myProGUID), true);
        }
        DrawLineTo2D.current.isGroupAndShowDeleteBtn = true;
        ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing begin begin");
    }

    /// <summary>
    /// Commits a drag, taking either the group branch or the single-object branch. With more than
    /// one active touch it returns without committing or clearing any drag state.
    /// </summary>
    void EndDragFurniture()//2
    {
        if (FingerGestures.Touches.Count > 1)
        {
            return;
        }
        // Group mode requires both the top-level group and its 2D node to have been found at drag
        // start.
        if (currentClickHouseLeve1Group != null && groupParentNode != null)//组合家具
        {
            ShareMethods.shareMethods.AddLogStrMessage("drag2d productGroup fnPressDoing end");

            // Undo is only recorded when the group was actually moved by an update call.
            if (addUndoAndRedo)
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveGroup, null, null, null, null, null, null, null, null,null,null,null,null,null,null,null,null,null,null,null,currentClickHouseLeve1Group);
            }
            addUndoAndRedo = false;
            {
                // Positions are stored as "x_y" text of the 2D local position; for example (120.5,
                // -40) becomes "120.5_-40". The 3D sync below parses this same string back.
                currentClickHouseLeve1Group.coordinate = groupParentNode.transform.localPosition.x.ToString() + "_" + groupParentNode.transform.localPosition.y.ToString();

                Vector2 pos = new Vector2(groupParentNode.transform.localPosition.x, groupParentNode.transform.localPosition.y);
                // Room reassignment is skipped in fast-load mode, leaving the group and its
                // members in their previous rooms.
                if (!FastLoadShowRoom.current.isFastLoad)
                {
                    // The room is chosen from the group node's position and applied to the group
                    // and to every non-deleted member, each of which is also registered in that
                    // room, gets its measuring lines refreshed and has its size label shown again.
                    string curRoomDtoGUID = ShareMethods.GetLoactionInRoomInside(pos);
                    currentClickHouseLeve1Group.RoomDtoGUID = curRoomDtoGUID;


                    List<string> childGuidList = GroupController.Instance.GetGroupAllSubProduct(currentClickHouseLeve1Group);
                    if (childGuidList != null && childGuidList.Count > 0)
                    {
                        for (int i = 0; i < childGuidList.Count; i++)
                        {

                            if (ShareMethods.GetProductDataByGUID(childGuidList[i]) != null)
                            {
                                RoomProductDto cDtoData = ShareMethods.GetProductDataByGUID(childGuidList[i]);
                                if (cDtoData != null && cDtoData.DeleteStatus != 1)
                                {
                                    cDtoData.RoomDtoGuid = currentClickHouseLeve1Group.RoomDtoGUID;
                                    CHouse2D.cHouse2D.SetProductInRoomByGUID(cDtoData.gUID, cDtoData.RoomDtoGuid);
                                    if (ShareMethods.shareMethods.isMeasuringDistance)
                                    {
                                        GameObject gProObjTemp = ShareMethods.GetProductGObj(childGuidList[i]);
                                        ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(gProObjTemp);
                                    }

                                    GameObject gSigleProObj = ShareMethods.GetProductGObj(childGuidList[i]);
                                    if (gSigleProObj != null)
                                        FurnitureSize2D.Instance.SetFurnitureLabel(gSigleProObj.transform, true);
                                }
                            }
                        }
                    }

                }


                // 2D x maps to 3D x and 2D y to 3D z, each divided by exceptNum, with 3D height 0.
                // If exceptNum were 100, "300_150" would give (3, 0, 1.5). A coordinate with fewer
                // than two parts leaves the 3D node unmoved.
                if (GroupController.Instance.getGroupNodeObjIn3D(currentClickHouseLeve1Group.GUID) != null)
                {//13D中的家具模型must与2D同步
                    string[] posArr = currentClickHouseLeve1Group.coordinate.Split('_');
                    GameObject obj3D = GroupController.Instance.getGroupNodeObjIn3D(currentClickHouseLeve1Group.GUID);
                    if (posArr.Length > 1)
                    {
                        obj3D.transform.localPosition = new Vector3(float.Parse(posArr[0]) / ShareMethods.exceptNum, 0, float.Parse(posArr[1]) / ShareMethods.exceptNum);
                    }

                }

                ShareMethods.shareMethods.setHouseAroundMainPro(currentClickHouseLeve1Group);
                // The group node, not a member, is given to the distance-line controller in group
                // mode.
                if (ShareMethods.shareMethods.isMeasuringDistance)
                {
                    GameObject gSigleProObj = GroupController.Instance.getGroupNodeObjIn2D(currentClickHouseLeve1Group.GUID);
                    ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(gSigleProObj);
                }
            }
        }
        else//31单个模型
        {
            // Single-object branch: plain products and openings outside a top-level group.
            FurnitureSize2D.Instance.SetFurnitureLabel(currentObj.transform, true);
            ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing end");
            // The highlighted wall is returned to its normal colour, chosen by whether facsimile
            // drawing is active; gaWallTemp itself is kept.
            if (gaWallTemp != null)
            {
                if (DrawRoomScript.drawRoomScript.facsimileState)
                {
                    ShareMethods.Change2DWallGObjColor(gaWallTemp, DrawRoomScript.drawRoomScript.facsimileWallColor);
                }
                else
                {
                    ShareMethods.Change2DWallGObjColor(gaWallTemp, DrawRoomScript.drawRoomScript.defaultWallColor);
                }
            }

            RoomProductDto proData = null;
            if (addUndoAndRedo)
            {
                if (myType == 0)
                {
                    // The undo record for furniture also carries every product stacked on it,
                    // collected recursively into a freshly created list, and the bed's bedding
                    // data when present.
                    proData = ShareMethods.GetProductDataByGUID(myProGUID);

                    onCurrentProducts = new List<RoomProductDto>();
                    getOnCurrentProducts(proData);

                    CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveFurniture, null, null, null, proData, null,null,null,null,null,null,null,null,null,null,onCurrentProducts, null, null, null, cBeddingInBedDto);
                }
                else
                {
                    // The GUID is looked up as a door, a window and a hole; the wall of the first
                    // match found, in that order, is refreshed, and all three lookups are passed
                    // to the undo entry.
                    RoomWallDoorDto cDataDoor = ShareMethods.searchDoorFromData(myProGUID, false);
                    RoomWallWindowDto cDataWindow = ShareMethods.searchWindowFromData(myProGUID, false);
                    RoomWallHoleDto cDataHole = ShareMethods.searchHoleFromData(myProGUID, false);
                    RoomWallDto cWallDtoData = null;
                    if (cDataDoor != null)
                    {
                        cWallDtoData = ShareMethods.GetWallDataByGUID(cDataDoor.wallGUID);
                    }
                    else if (cDataWindow != null)
                    {
                        cWallDtoData = ShareMethods.GetWallDataByGUID(cDataWindow.wallGUID);
                    }
                    else if (cDataHole != null)
                    {
                        cWallDtoData = ShareMethods.GetWallDataByGUID(cDataHole.wallGUID);
                    }
                    if (cWallDtoData != null)//解决：结束时门，窗坐标，被墙壁立绘数据吸附后，吸附墙壁未修改，便无法实时修改立绘，退出后才更改了立绘
                    {
                        ShareMethods.shareMethods.CreateDoorWinEndChangeGuiZaoNi(cWallDtoData);
                    }
                    CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveDoorOrWin, null, null, null, null, cDataDoor, cDataWindow, cDataHole);

                }
            }
            // Cleared after the undo decision so the next drag starts with no pending movement.
            addUndoAndRedo = false;
            FurnitureInfo3D cproperty = currentObj.GetComponent<FurnitureInfo3D>();
            // The data is fetched by the GUID on the moved object itself, which in this branch is
            // the picked product or opening.
            RoomProductDto solrirelProData = ShareMethods.GetProductDataByGUID(cproperty.myProGUID);
            // Items that pass CheckRoomProductIsSolriRel bypass MoveProductEnd. Their coordinate, 3D
            // position and room are written directly here.
            if (ShareMethods.shareMethods.CheckRoomProductIsSolriRel(solrirelProData))
            {
                ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing is Solrirel begin");
                // Same "x_y" format as groups; the 3D object below is placed from these values
                // divided by exceptNum, with 3D height 0.
                solrirelProData.coordinate = currentObj.transform.localPosition.x.ToString() + "_" + currentObj.transform.localPosition.y.ToString();
                GameObject gPhoto3DMove = ShareMethods.GetProduct3DGObj(cproperty.myProGUID);
                if (gPhoto3DMove != null)
                {
                    float widthTemp = float.Parse(solrirelProData.realSize.Split('_')[0]);
                    float heightTemp = float.Parse(solrirelProData.realSize.Split('_')[1]);
                    gPhoto3DMove.transform.localPosition = new Vector3(currentObj.transform.localPosition.x / ShareMethods.exceptNum, 0, currentObj.transform.localPosition.y / ShareMethods.exceptNum);
                }
                string curRoomDtoGUID = ShareMethods.GetLoactionInRoomInside(new Vector2(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y));
                // The room is only overwritten when a room is found at the new position.
                if (curRoomDtoGUID != null)
                {
                    solrirelProData.RoomDtoGuid = curRoomDtoGUID;
                }

                ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing is Solrirel end");
            }
            else if (myType == 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing MoveProductEnd");
                // Any other furniture is committed by CHouse2D.MoveProductEnd.
                cHouse2D.MoveProductEnd(currentObj);
            }
            else if (myType == 1)
            {
                ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing CheckDoorOrWinAdsorptionWall 00");
                // Openings are handed to the wall-snapping routine with a kind code one lower than
                // myType.
                cHouse2D.CheckDoorOrWinAdsorptionWall(currentObj, 0);
            }
            else if (myType == 2)
            {
                ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing CheckDoorOrWinAdsorptionWall 11");
                cHouse2D.CheckDoorOrWinAdsorptionWall(currentObj, 1);
            }
            else if (myType == 3)
            {
                ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing CheckDoorOrWinAdsorptionWall 22");
                cHouse2D.CheckDoorOrWinAdsorptionWall(currentObj, 2);
            }

            // Post-processing for furniture, run whichever of the branches above committed it.
            if (myType == 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing myType==0");
                {
                    RoomProductDto cDragDtoData = ShareMethods.GetProductDataByGUID(myProGUID);
                    if (cDragDtoData != null)
                    {
                        // Closes the relative-position records opened in BeingDragFurniture, first
                        // for the 2D data, then for the 3D object.
                        CHouse2D_API.recordOnProductsRelativePosInDrag2D(cDragDtoData, false);
                        if (ShareMethods.shareMethods.isMeasuringDistance)
                        {
                            GameObject gProObjTemp = ShareMethods.GetProductGObj(myProGUID);
                            ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(gProObjTemp);
                        }
                        GameObject gProObj3DTemp = ShareMethods.GetProduct3DGObj(myProGUID);
                        if (gProObj3DTemp != null)
                        {
                            CHouse2D_API.RecordOnProductsRelativePos(gProObj3DTemp, false);
                        }

                        //更新被支撑家具的依靠家具数据中的支撑家具数据
                        if (currentObj.GetComponent<FurnitureInfo3D>() != null && currentObj.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultShiPinID)
                        {
                            // realSize is "width_height_..." text; with fewer than two parts both
                            // stay 0. For example "200_90_45" gives width 200 and height 90.
                            string[] realSize = cDragDtoData.realSize.Split('_');
                            float swidth = 0;
                            float sheight = 0;
                            if (realSize.Length > 1)
                            {
                                swidth = float.Parse(realSize[0]);
                                sheight = float.Parse(realSize[1]);
                            }
                            RoomProductDto curMoveDto = null;
                            List<RoomProductDto> overUpProducts = new List<RoomProductDto>();
                            // When the moved decoration no longer overlaps a product, it is
                            // removed from the list of the product it was resting on, unless that
                            // product is among those isOverLapProduct returned.
                            if (!CHouse2D.cHouse2D.isOverLapProduct(currentObj, swidth, sheight, out curMoveDto, out overUpProducts))
                            {
                                RoomProductDto onProductDto = ShareMethods.GetProductDataByGUID(cDragDtoData.UpProductGUID);
                                if (onProductDto != null && !overUpProducts.Contains(onProductDto))
                                {
                                    onProductDto.delProToOnProductGUIDList(cDragDtoData);
                                }
                            }
                        }



                    }
                    ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing myType==0 end");
                }


            }
            // Bedding is committed after the bed: MoveProductEnd runs on the bedding's 2D object,
            // then its coordinate, 3D x and z (its 3D height kept) and room are written, and the
            // cached bedding state is cleared.
            if (isBeddingInBed && cBeddingInBedObj2D != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing isBeddingInBed&&cBeddingInBedObj2D!=null");
                cHouse2D.MoveProductEnd(cBeddingInBedObj2D);

                cBeddingInBedDto.coordinate = cBeddingInBedObj2D.transform.localPosition.x.ToString() + "_" + cBeddingInBedObj2D.transform.localPosition.y.ToString();
                if (cBeddingInBedObj3D != null)
                {
                    cBeddingInBedObj3D.transform.localPosition = new Vector3(cBeddingInBedObj2D.transform.localPosition.x / ShareMethods.exceptNum, cBeddingInBedObj3D.transform.localPosition.y, cBeddingInBedObj2D.transform.localPosition.y / ShareMethods.exceptNum);
                }
                string curRoomDtoGUID = ShareMethods.GetLoactionInRoomInside(new Vector2(cBeddingInBedObj2D.transform.localPosition.x, cBeddingInBedObj2D.transform.localPosition.y));
                if (curRoomDtoGUID != null)
                {
                    cBeddingInBedDto.RoomDtoGuid = curRoomDtoGUID;
                }

                isBeddingInBed = false;
                cBeddingInBedObj2D = null;
                cBeddingInBedDto = null;
                cBeddingInBedObj3D = null;
                ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing isBeddingInBed&&cBeddingInBedObj2D!=null end");
            }
            else if (currentObj.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultShiPinID)
            {
                ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing shipin add _2DModifyPro");
                ShareMethods.shareMethods._2DModifyPro.Add(myProGUID);
            }

        }
        // Reached by both branches. Clearing currentObj makes further update and end calls no-ops
        // until the next OnBeingDrag.
        ShareMethods.isMoveProduct = false;
        ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing end end");
        DrawLineTo2D.current.isGroupAndShowDeleteBtn = true;
        currentObj = null;
    }

    /// <summary>
    /// Called for every pointer move while dragging. It highlights the wall under the pointer,
    /// computes the new position from the grab offset, snaps it and moves the object and any
    /// bedding with it.
    /// </summary>
    void UpDateDragFurniture(bool onlySetAddUndoAndRedo=false)
    {
        // Set before the early-out test, so the only-set mode still counts as movement for undo.
        addUndoAndRedo = true;
        if (!onlySetAddUndoAndRedo)
        {
            // The group/delete button flag stays false while moving and is set back to true at
            // drag end.
            DrawLineTo2D.current.isGroupAndShowDeleteBtn = false;
            // Only hits within 10 units are checked. The first Wall-tagged hit in the returned
            // array is used, and Unity does not define that array's order. For colliders named
            // with BOX, Sprite_A or Sprite_B the tinted object is the collider's parent; otherwise
            // it is the collider's own object.
            RaycastHit[] hits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera), 10);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.CompareTag("Wall"))
                {
                    if (hits[i].collider.name.Contains("BOX") || hits[i].collider.name.Contains("Sprite_A") || hits[i].collider.name.Contains("Sprite_B"))
                    {
                        if (gaWallTemp != null)
                        {
                            if (DrawRoomScript.drawRoomScript.facsimileState)
                            {
                                ShareMethods.Change2DWallGObjColor(gaWallTemp, DrawRoomScript.drawRoomScript.facsimileWallColor);
                            }
                            else
                            {
                                ShareMethods.Change2DWallGObjColor(gaWallTemp, DrawRoomScript.drawRoomScript.defaultWallColor);
                            }

                        }
                        gaWallTemp = hits[i].collider.transform.parent.gameObject;
                        ShareMethods.Change2DWallGObjColor(gaWallTemp, ShareMethods.shareMethods.WallGreen);
                    }
                    else
                    {
                        if (gaWallTemp != null)
                        {
                            if (DrawRoomScript.drawRoomScript.facsimileState)
                            {
                                ShareMethods.Change2DWallGObjColor(gaWallTemp, DrawRoomScript.drawRoomScript.facsimileWallColor);
                            }
                            else
                            {
                                ShareMethods.Change2DWallGObjColor(gaWallTemp, DrawRoomScript.drawRoomScript.defaultWallColor);
                            }

                        }
                        gaWallTemp = hits[i].collider.gameObject;
                        ShareMethods.Change2DWallGObjColor(gaWallTemp, ShareMethods.shareMethods.WallGreen);
                    }
                    break;
                }
            }
            // If the ray hits nothing, the new position starts at zero before the grab offset is
            // subtracted.
            Vector3 vecNewPs = new Vector3();

            RaycastHit hitOye;

            if (Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera), out hitOye))
            {
                vecNewPs = GlobalObject.houseAnchor.transform.InverseTransformPoint(hitOye.point);
            }
            vecNewPs -= oldVs;
            // Snapping is given the group node so a group is measured by its stored size instead
            // of a collider.
            vecNewPs = current.SetAlign(vecNewPs, groupParentNode);
            // Only x and y change; the object's z, its draw depth in the 2D view, is kept.
            currentObj.transform.localPosition = new Vector3(vecNewPs.x, vecNewPs.y, currentObj.transform.localPosition.z);

            if (isBeddingInBed && cBeddingInBedObj2D != null)
            {
                // Bedding copies the bed's world position each update; its data is written only at
                // drag end.
                cBeddingInBedObj2D.transform.position = currentObj.transform.position;
            }
            // The helper is given the picked product even when a whole group is moving.
            DrawLineTo2D.current.fnSetCurrenXNT(currentsingleObj);

        }
    }

    /// <summary>
    /// Snaps a proposed anchor-space position against neighbouring products in the room under the
    /// pointer and draws guide lines. Neighbours overlapping vertically become left or right
    /// candidates; those overlapping horizontally become up or down candidates. The first candidate
    /// point within 10 units of the dragged object's edge or centre snaps the position. With no
    /// room or no object, the position is returned unchanged.
    /// </summary>
    public Vector3 SetAlign(Vector3 vecNewPs, GameObject groupParentNode = null)
    {
        RaycastHit[] hits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera));
        if (hits.Length < 0)
        {
            return vecNewPs;
        }
        RoomDto cRoom = null;
        for (int i = 0; i < hits.Length; i++)
        {
            // A Floor-tagged hit's name is read as a room GUID; when several floors are hit, the
            // last one in the array decides.
            if (hits[i].transform.CompareTag("Floor"))
            {//定位房间
                cRoom = ShareMethods.GetRoomDtoDataByGUID(hits[i].transform.name);
            }
        }
        if (cRoom != null)
        {
            if (currentObj != null || groupParentNode != null)
            {
                Vector3 cProductSize = new Vector3();
                HouseGroupProduct rProHouseLeve1Group = null;
                RoomProductDto rProduct = null;
                // A group's 2D size is the first two parts of its realSize, which must have at
                // least three parts; otherwise the size stays zero.
                if (groupParentNode != null)
                {//设置组合家具的2d大小
                    rProHouseLeve1Group = GroupController.Instance.GetHouseGroupProductByGUID(groupParentNode.name);
                    if (rProHouseLeve1Group != null)
                    {
                        string[] realSizeArr = rProHouseLeve1Group.realSize.Split('_');
                        if (realSizeArr.Length >= 3)
                        {
                            float.TryParse(realSizeArr[0], out cProductSize.x);
                            float.TryParse(realSizeArr[1], out cProductSize.y);
                        }
                    }
                }
                else if (currentObj != null && currentObj.GetComponent<BoxCollider>() != null)
                {
                    rProduct = ShareMethods.GetProductDataByGUID(currentObj.name);

                    // Bounds are world-axis-aligned, so both corners are converted to anchor space
                    // and the absolute differences give the footprint.
                    Bounds coll = currentObj.GetComponent<BoxCollider>().bounds;
                    Vector3 minV3 = coll.min;
                    Vector3 maxV3 = coll.max;
                    Vector3 minV3U = GlobalObject.houseAnchor.transform.InverseTransformPoint(minV3);
                    Vector3 maxV3U = GlobalObject.houseAnchor.transform.InverseTransformPoint(maxV3);
                    cProductSize.x = Mathf.Abs(minV3U.x - maxV3U.x);
                    cProductSize.y = Mathf.Abs(minV3U.y - maxV3U.y);
                }
                Vector3 oldV3 = new Vector3(cProductSize.x, cProductSize.y, 1);
                // Example: centre (100, 50) and size (80, 40) give x 60 to 140 and y 30 to 70.
                float xmin = vecNewPs.x - oldV3.x / 2f;
                float xmax = vecNewPs.x + oldV3.x / 2f;
                float xcenter = vecNewPs.x;
                float ycenter = vecNewPs.y;
                float ymin = vecNewPs.y - oldV3.y / 2f;
                float ymax = vecNewPs.y + oldV3.y / 2f;

                List<RayproV3s> leftProList = new List<RayproV3s>();
                List<RayproV3s> rightProList = new List<RayproV3s>();
                List<RayproV3s> upProList = new List<RayproV3s>();
                List<RayproV3s> downProList = new List<RayproV3s>();

                // GUIDs of all non-deleted groups, used to recognise group nodes among the
                // anchor's children.
                List<string> allGroupKey = new List<string>();
                foreach (HouseGroupProduct item in ShareMethods.currentProgramData.groupProductList)
                {
                    if (item == null || item.DeleteStatus == 1)
                        continue;
                    if (!allGroupKey.Contains(item.GUID))
                    {
                        allGroupKey.Add(item.GUID);
                    }
                }
                // Maps names to 2D objects: Furniture-tagged children of the anchor, plus active
                // Furniture-tagged descendants of group nodes. Dictionary.Add throws on a repeated
                // name, so these names must be unique.
                Dictionary<string, GameObject> key2GameObj = new Dictionary<string, GameObject>();
                for (int i = 0; i < GlobalObject.houseAnchor.transform.childCount; i++)
                {
                    GameObject gPro = GlobalObject.houseAnchor.transform.GetChild(i).gameObject;
                    if (gPro.CompareTag("Furniture"))
                    {
                        key2GameObj.Add(gPro.name, gPro);
                    }
                    else if (allGroupKey.Contains(gPro.name))
                    {
                        Transform[] childArr = gPro.GetComponentsInChildren<Transform>();
                        foreach (var groupClild in childArr)
                        {
                            if (groupClild.gameObject != null && groupClild.gameObject.activeSelf && groupClild.gameObject.CompareTag("Furniture"))
                            {
                                key2GameObj.Add(groupClild.gameObject.name, groupClild.gameObject);
                            }
                        }

                    }
                }

                // Each group is measured once as a whole; later members of an already handled
                // group are skipped.
                List<string> searchGroupKey = new List<string>();
                foreach (RoomProductDto maskInfo in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    if (maskInfo == null || maskInfo.DeleteStatus == 1)//20240727家具编辑-智能吸附-临时家具：指剔除设计中删除和不可见的家具
                        continue;
                    // Only non-deleted products listed in the pointer's room are considered.
                    if (cRoom.RoomProductDtoGUIDList.Contains(maskInfo.gUID))//同一家具，不判断
                    {
                        // Skips the dragged product itself; in group mode rProduct is null and the
                        // group test below does the skipping.
                        if (rProduct != null && rProduct == maskInfo)
                        {
                            continue;
                        }
                        if (key2GameObj.ContainsKey(maskInfo.gUID))
                        {
                            GameObject gPro = key2GameObj[maskInfo.gUID];
                            if (gPro == null || gPro.GetComponent<BoxCollider>() == null)
                                continue;

                            float cProductWidth = 0;
                            float cProductHeight = 0;
                            Vector3 comparisonPosition = new Vector3();
                            HouseGroupProduct cLoopProHouseLeve1Group = null;
                            HouseGroupProduct cLoopProHouse = null;
                            GroupController.Instance.GetProductInGroupAndLevel1Group(gPro.name, out cLoopProHouse, out cLoopProHouseLeve1Group);

                            if (cLoopProHouseLeve1Group != null)
                            {
                                // && binds tighter than ||, so a member is skipped when it belongs
                                // to the dragged group or to a group already measured.
                                if (rProHouseLeve1Group != null && cLoopProHouseLeve1Group.GUID == rProHouseLeve1Group.GUID || searchGroupKey.Contains(cLoopProHouseLeve1Group.GUID))
                                {//当前是组合家具，组合家具内部互不吸附，已经计算过的组合家具也不吸附
                                    continue;
                                }
                                searchGroupKey.Add(cLoopProHouseLeve1Group.GUID);
                                string[] realSizeArr = cLoopProHouseLeve1Group.realSize.Split('_');
                                if (realSizeArr.Length >= 3)
                                {
                                    float.TryParse(realSizeArr[0], out cProductWidth);
                                    float.TryParse(realSizeArr[1], out cProductHeight);
                                }
                                // The group's 2D node provides the centre for the group's stored
                                // size.
                                GameObject gSigleProObj = GroupController.Instance.getGroupNodeObjIn2D(cLoopProHouseLeve1Group.GUID);//只存储了一个物体，用来存储组合家具的父节点
                                if (gSigleProObj != null)
                                {
                                    comparisonPosition = gSigleProObj.transform.localPosition;
                                }
                            }
                            else
                            {
                                // A single product is measured from its collider bounds, centred
                                // on its transform position, all in anchor space.
                                Bounds coll = gPro.GetComponent<BoxCollider>().bounds;
                                Vector3 minV3 = coll.min;
                                minV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(minV3);
                                Vector3 maxV3 = coll.max;
                                maxV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(maxV3);
                                cProductWidth = Mathf.Abs(minV3.x - maxV3.x);
                                cProductHeight = Mathf.Abs(minV3.y - maxV3.y);
                                comparisonPosition = GlobalObject.houseAnchor.transform.InverseTransformPoint(gPro.transform.position);
                            }

                            Vector3 proSize = new Vector3(cProductWidth, cProductHeight, 1);
                            float comparisonXmin = comparisonPosition.x - proSize.x / 2f;
                            float comparisonXmax = comparisonPosition.x + proSize.x / 2f;
                            float comparisonXcenter = comparisonPosition.x;
                            float comparisonYcenter = comparisonPosition.y;
                            float comparisonYmin = comparisonPosition.y - proSize.y / 2f;
                            float comparisonYmax = comparisonPosition.y + proSize.y / 2f;

                            // Strict overlap of the vertical ranges puts the neighbour on the left
                            // or right. A neighbour overlapping on both axes produces no entry at
                            // all.
                            if (comparisonYmax > ymin && comparisonYmin < ymax)
                            {
                                // A left entry records the neighbour's right edge as x and its
                                // bottom, centre and top y values as the snap points.
                                if (comparisonXmax < xmin)
                                {//左侧

                                    RayproV3s rayproV3s = new RayproV3s();
                                    rayproV3s.x = comparisonXmax;
                                    RayproV3sPoint minPoint = new RayproV3sPoint();
                                    minPoint.value = comparisonYmin;
                                    rayproV3s.min = minPoint;
                                    RayproV3sPoint centerPoint = new RayproV3sPoint();
                                    centerPoint.value = comparisonYcenter;
                                    rayproV3s.center = centerPoint;
                                    RayproV3sPoint maxPoint = new RayproV3sPoint();
                                    maxPoint.value = comparisonYmax;
                                    rayproV3s.max = maxPoint;

                                    // Occlusion: comparing with each existing entry, the farther
                                    // one (smaller x on the left) loses any snap point lying
                                    // strictly inside the nearer one's y range. Example: an
                                    // existing entry at x 20 with points 0, 50, 100 and a new one
                                    // at x 40 spanning 30 to 80 excludes the existing centre 50.
                                    if (leftProList.Count == 0)
                                    {
                                        leftProList.Add(rayproV3s);
                                    }
                                    else
                                    {
                                        foreach (var item in leftProList)
                                        {
                                            if (item.x < rayproV3s.x)
                                            {
                                                if (item.min.include && item.min.value > rayproV3s.min.value && item.min.value < rayproV3s.max.value)
                                                {
                                                    item.min.include = false;
                                                }
                                                if (item.center.include && item.center.value > rayproV3s.min.value && item.center.value < rayproV3s.max.value)
                                                {
                                                    item.center.include = false;
                                                }
                                                if (item.max.include && item.max.value > rayproV3s.min.value && item.max.value < rayproV3s.max.value)
                                                {
                                                    item.max.include = false;
                                                }
                                            }
                                            else
                                            {
                                                if (rayproV3s.min.include && rayproV3s.min.value > item.min.value && rayproV3s.min.value < item.max.value)
                                                {
                                                    rayproV3s.min.include = false;
                                                }
                                                if (rayproV3s.center.include && rayproV3s.center.value > item.min.value && rayproV3s.center.value < item.max.value)
                                                {
                                                    rayproV3s.center.include = false;
                                                }
                                                if (rayproV3s.max.include && rayproV3s.max.value > item.min.value && rayproV3s.max.value < item.max.value)
                                                {
                                                    rayproV3s.max.include = false;
                                                }
                                            }
                                        }
                                        leftProList.Add(rayproV3s);
                                    }

                                }
                                else if (comparisonXmin > xmax)
                                {//右侧
                                    RayproV3s rayproV3s = new RayproV3s();
                                    rayproV3s.x = comparisonXmin;
                                    RayproV3sPoint minPoint = new RayproV3sPoint();
                                    minPoint.value = comparisonYmin;
                                    rayproV3s.min = minPoint;
                                    RayproV3sPoint centerPoint = new RayproV3sPoint();
                                    centerPoint.value = comparisonYcenter;
                                    rayproV3s.center = centerPoint;
                                    RayproV3sPoint maxPoint = new RayproV3sPoint();
                                    maxPoint.value = comparisonYmax;
                                    rayproV3s.max = maxPoint;

                                    if (rightProList.Count == 0)
                                    {
                                        rightProList.Add(rayproV3s);
                                    }
                                    else
                                    {
                                        foreach (var item in rightProList)
                                        {
                                            if (item.x > rayproV3s.x)
                                            {
                                                if (item.min.include && item.min.value > rayproV3s.min.value && item.min.value < rayproV3s.max.value)
                                                {
                                                    item.min.include = false;
                                                }
                                                if (item.center.include && item.center.value > rayproV3s.min.value && item.center.value < rayproV3s.max.value)
                                                {
                                                    item.center.include = false;
                                                }
                                                if (item.max.include && item.max.value > rayproV3s.min.value && item.max.value < rayproV3s.max.value)
                                                {
                                                    item.max.include = false;
                                                }
                                            }
                                            else
                                            {
                                                if (rayproV3s.min.include && rayproV3s.min.value > item.min.value && rayproV3s.min.value < item.max.value)
                                                {
                                                    rayproV3s.min.include = false;
                                                }
                                                if (rayproV3s.center.include && rayproV3s.center.value > item.min.value && rayproV3s.center.value < item.max.value)
                                                {
                                                    rayproV3s.center.include = false;
                                                }
                                                if (rayproV3s.max.include && rayproV3s.max.value > item.min.value && rayproV3s.max.value < item.max.value)
                                                {
                                                    rayproV3s.max.include = false;
                                                }
                                            }
                                        }
                                        rightProList.Add(rayproV3s);
                                    }

                                }
                            }
                            else if (comparisonXmax > xmin && comparisonXmin < xmax)
                            {
                                // A lower entry records the neighbour's top edge as y; a smaller y
                                // is farther away for occlusion.
                                if (comparisonYmax < ymin)
                                {//下方
                                    RayproV3s rayproV3s = new RayproV3s();
                                    rayproV3s.y = comparisonYmax;
                                    RayproV3sPoint minPoint = new RayproV3sPoint();
                                    minPoint.value = comparisonXmin;
                                    rayproV3s.min = minPoint;
                                    RayproV3sPoint centerPoint = new RayproV3sPoint();
                                    centerPoint.value = comparisonXcenter;
                                    rayproV3s.center = centerPoint;
                                    RayproV3sPoint maxPoint = new RayproV3sPoint();
                                    maxPoint.value = comparisonXmax;
                                    rayproV3s.max = maxPoint;

                                    if (downProList.Count == 0)
                                    {
                                        downProList.Add(rayproV3s);
                                    }
                                    else
                                    {
                                        foreach (var item in downProList)
                                        {
                                            if (item.y < rayproV3s.y)
                                            {
                                                if (item.min.include && item.min.value > rayproV3s.min.value && item.min.value < rayproV3s.max.value)
                                                {
                                                    item.min.include = false;
                                                }
                                                if (item.center.include && item.center.value > rayproV3s.min.value && item.center.value < rayproV3s.max.value)
                                                {
                                                    item.center.include = false;
                                                }
                                                if (item.max.include && item.max.value > rayproV3s.min.value && item.max.value < rayproV3s.max.value)
                                                {
                                                    item.max.include = false;
                                                }
                                            }
                                            else
                                            {
                                                if (rayproV3s.min.include && rayproV3s.min.value > item.min.value && rayproV3s.min.value < item.max.value)
                                                {
                                                    rayproV3s.min.include = false;
                                                }
                                                if (rayproV3s.center.include && rayproV3s.center.value > item.min.value && rayproV3s.center.value < item.max.value)
                                                {
                                                    rayproV3s.center.include = false;
                                                }
                                                if (rayproV3s.max.include && rayproV3s.max.value > item.min.value && rayproV3s.max.value < item.max.value)
                                                {
                                                    rayproV3s.max.include = false;
                                                }
                                            }
                                        }
                                        downProList.Add(rayproV3s);
                                    }
                                }
                                else if (comparisonYmin > ymax)
                                {//上方
                                    RayproV3s rayproV3s = new RayproV3s();
                                    rayproV3s.y = comparisonYmin;
                                    RayproV3sPoint minPoint = new RayproV3sPoint();
                                    minPoint.value = comparisonXmin;
                                    rayproV3s.min = minPoint;
                                    RayproV3sPoint centerPoint = new RayproV3sPoint();
                                    centerPoint.value = comparisonXcenter;
                                    rayproV3s.center = centerPoint;
                                    RayproV3sPoint maxPoint = new RayproV3sPoint();
                                    maxPoint.value = comparisonXmax;
                                    rayproV3s.max = maxPoint;

                                    if (upProList.Count == 0)
                                    {
                                        upProList.Add(rayproV3s);
                                    }
                                    else
                                    {
                                        foreach (var item in upProList)
                                        {
                                            if (item.y > rayproV3s.y)
                                            {
                                                if (item.min.include && item.min.value > rayproV3s.min.value && item.min.value < rayproV3s.max.value)
                                                {
                                                    item.min.include = false;
                                                }
                                                if (item.center.include && item.center.value > rayproV3s.min.value && item.center.value < rayproV3s.max.value)
                                                {
                                                    item.center.include = false;
                                                }
                                                if (item.max.include && item.max.value > rayproV3s.min.value && item.max.value < rayproV3s.max.value)
                                                {
                                                    item.max.include = false;
                                                }
                                            }
                                            else
                                            {
                                                if (rayproV3s.min.include && rayproV3s.min.value > item.min.value && rayproV3s.min.value < item.max.value)
                                                {
                                                    rayproV3s.min.include = false;
                                                }
                                                if (rayproV3s.center.include && rayproV3s.center.value > item.min.value && rayproV3s.center.value < item.max.value)
                                                {
                                                    rayproV3s.center.include = false;
                                                }
                                                if (rayproV3s.max.include && rayproV3s.max.value > item.min.value && rayproV3s.max.value < item.max.value)
                                                {
                                                    rayproV3s.max.include = false;
                                                }
                                            }
                                        }
                                        upProList.Add(rayproV3s);
                                    }
                                }
                            }
                        }
                    }


                }

                // Left entries are tried before right ones and upper before lower, each in
                // discovery order.
                leftProList.AddRange(rightProList);
                upProList.AddRange(downProList);
                bool dragHorSet = false;


                bool dragVerSet = false;
                // For each entry the bottom, centre and top points are tried in turn against the
                // dragged object's top, centre and bottom; the first match fixes y, places
                // DragHorLine at that y midway between the neighbour edge and the object centre,
                // sizes it to that distance, and stops.
                foreach (var item in leftProList)
                {
                    // Example: object y 30 to 70 (height 40) and a neighbour bottom at 75; the top
                    // 70 is within 10, so y becomes 75 - 20 = 55 and the top edge lines up at 75.
                    if (item.min.include && current.SetvecNewPs(ymin, ycenter, ymax, cProductSize.y, cProductSize.x, item.min.value, true, ref vecNewPs))
                    {
                        Vector2 targetPos = new Vector2(item.x, 0);
                        Vector2 objPos = new Vector2(vecNewPs.x, 0);
                        Vector2 cpos = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(targetPos, objPos);
                        DrawRoomScript.drawRoomScript.DragHorLine.transform.localPosition = new Vector3(cpos.x, item.min.value, -15);
                        float distance = Vector2.Distance(targetPos, objPos);
                        UISprite sprite = DrawRoomScript.drawRoomScript.DragHorLine.transform.GetComponent<UISprite>();
                        if (sprite != null)
                        {
                            sprite.width = (int)distance;
                        }
                        dragHorSet = true;
                        break;
                    }
                    else if (item.center.include && current.SetvecNewPs(ymin, ycenter, ymax, cProductSize.y, cProductSize.x, item.center.value, true, ref vecNewPs))
                    {
                        Vector2 targetPos = new Vector2(item.x, 0);
                        Vector2 objPos = new Vector2(vecNewPs.x, 0);
                        Vector2 cpos = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(targetPos, objPos);
                        DrawRoomScript.drawRoomScript.DragHorLine.transform.localPosition = new Vector3(cpos.x, item.center.value, -15);
                        float distance = Vector2.Distance(targetPos, objPos);
                        UISprite sprite = DrawRoomScript.drawRoomScript.DragHorLine.transform.GetComponent<UISprite>();
                        if (sprite != null)
                        {
                            sprite.width = (int)distance;
                        }
                        dragHorSet = true;
                        break;
                    }
                    else if (item.max.include && current.SetvecNewPs(ymin, ycenter, ymax, cProductSize.y, cProductSize.x, item.max.value, true, ref vecNewPs))
                    {
                        Vector2 targetPos = new Vector2(item.x, 0);
                        Vector2 objPos = new Vector2(vecNewPs.x, 0);
                        Vector2 cpos = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(targetPos, objPos);
                        DrawRoomScript.drawRoomScript.DragHorLine.transform.localPosition = new Vector3(cpos.x, item.max.value, -15);
                        float distance = Vector2.Distance(targetPos, objPos);
                        UISprite sprite = DrawRoomScript.drawRoomScript.DragHorLine.transform.GetComponent<UISprite>();
                        if (sprite != null)
                        {
                            sprite.width = (int)distance;
                        }
                        dragHorSet = true;
                        break;
                    }

                }
                if (!dragHorSet)
                {
                    // With no match the guide line is parked far off-screen instead of being
                    // hidden.
                    DrawRoomScript.drawRoomScript.DragHorLine.transform.localPosition = new Vector3(10000, 10000, 10000);
                }

                // Same search on x for vertical guide lines. xmin, xcenter and xmax still come
                // from the position before horizontal snapping, which only changed y.
                foreach (var item in upProList)
                {
                    if (item.min.include && current.SetvecNewPs(xmin, xcenter, xmax, cProductSize.y, cProductSize.x, item.min.value, false, ref vecNewPs))
                    {
                        Vector2 targetPos = new Vector2(0, item.y);
                        Vector2 objPos = new Vector2(0, vecNewPs.y);
                        Vector2 cpos = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(targetPos, objPos);
                        DrawRoomScript.drawRoomScript.DragVerLine.transform.localPosition = new Vector3(item.min.value, cpos.y, -15);
                        float distance = Vector2.Distance(targetPos, objPos);
                        UISprite sprite = DrawRoomScript.drawRoomScript.DragVerLine.transform.GetComponent<UISprite>();
                        if (sprite != null)
                        {
                            sprite.height = (int)distance;
                        }
                        dragVerSet = true;
                        break;
                    }
                    else if (item.center.include && current.SetvecNewPs(xmin, xcenter, xmax, cProductSize.y, cProductSize.x, item.center.value, false, ref vecNewPs))
                    {
                        Vector2 targetPos = new Vector2(0, item.y);
                        Vector2 objPos = new Vector2(0, vecNewPs.y);
                        Vector2 cpos = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(targetPos, objPos);
                        DrawRoomScript.drawRoomScript.DragVerLine.transform.localPosition = new Vector3(item.center.value, cpos.y, -15);
                        float distance = Vector2.Distance(targetPos, objPos);
                        UISprite sprite = DrawRoomScript.drawRoomScript.DragVerLine.transform.GetComponent<UISprite>();
                        if (sprite != null)
                        {
                            sprite.height = (int)distance;
                        }
                        dragVerSet = true;
                        break;
                    }
                    else if (item.max.include && current.SetvecNewPs(xmin, xcenter, xmax, cProductSize.y, cProductSize.x, item.max.value, false, ref vecNewPs))
                    {
                        Vector2 targetPos = new Vector2(0, item.y);
                        Vector2 objPos = new Vector2(0, vecNewPs.y);
                        Vector2 cpos = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(targetPos, objPos);
                        DrawRoomScript.drawRoomScript.DragVerLine.transform.localPosition = new Vector3(item.max.value, cpos.y, -15);
                        float distance = Vector2.Distance(targetPos, objPos);
                        UISprite sprite = DrawRoomScript.drawRoomScript.DragVerLine.transform.GetComponent<UISprite>();
                        if (sprite != null)
                        {
                            sprite.height = (int)distance;
                        }
                        dragVerSet = true;
                        break;
                    }
                }
                if (!dragVerSet)
                {
                    DrawRoomScript.drawRoomScript.DragVerLine.transform.localPosition = new Vector3(10000, 10000, 10000);
                }
            }
        }
        return vecNewPs;
    }

    /// <summary>
    /// True when a lies strictly within 10 units of b; with b = 100, a = 95 passes and a = 90
    /// fails.
    /// </summary>
    private bool GetBetween(float a, float b)
    {
        return a > b - 10 && a < b + 10;
    }

    /// <summary>
    /// One neighbour's facing edge: x is set for left and right entries, y for up and down entries,
    /// and min, center and max are the snap points along the other axis.
    /// </summary>
    private class RayproV3s
    {
        public float x { set; get; }
        public float y { set; get; }
        public RayproV3sPoint min { set; get; }
        public RayproV3sPoint center { set; get; }
        public RayproV3sPoint max { set; get; }
    }
    /// <summary>
    /// A snap point starts included and is excluded once a nearer neighbour covers it.
    /// </summary>
    private class RayproV3sPoint
    {
        public float value { set; get; }
        public bool include = true;
    }
    /// <summary>
    /// Checks the dragged object's max, then centre, then min against temp; the first within range
    /// moves the position so that edge or centre equals temp. Horizontal mode moves y by half of
    /// cHeight, otherwise x by half of cWidth. Returns false with vecNewPs untouched when none
    /// match.
    /// </summary>
    private bool SetvecNewPs(float min, float center, float max, float cHeight, float cWidth, float temp, bool isHorizon, ref Vector3 vecNewPs)
    {
        if (isHorizon)
        {
            if (GetBetween(max, temp))
            {
                vecNewPs = new Vector3(vecNewPs.x, temp - cHeight / 2f, vecNewPs.z);
                return true;
            }
            if (GetBetween(center, temp))
            {
                vecNewPs = new Vector3(vecNewPs.x, temp, vecNewPs.z);
                return true;
            }
            if (GetBetween(min, temp))
            {
                vecNewPs = new Vector3(vecNewPs.x, temp + cHeight / 2f, vecNewPs.z);
                return true;
            }
        }
        else
        {
            if (GetBetween(max, temp))
            {
                vecNewPs = new Vector3(temp - cWidth / 2f, vecNewPs.y, vecNewPs.z);
                return true;
            }
            if (GetBetween(center, temp))
            {
                vecNewPs = new Vector3(temp, vecNewPs.y, vecNewPs.z);                
                return true;
            }
            if (GetBetween(min, temp))
            {
                vecNewPs = new Vector3(temp + cWidth / 2f, vecNewPs.y, vecNewPs.z);
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Products stacked on the dragged furniture, filled for its undo entry at drag end.
    /// </summary>
    private List<RoomProductDto> onCurrentProducts = new List<RoomProductDto>();

   
    /// <summary>
    /// Depth-first walk of OnProductGUIDList, collecting products with DeleteStatus 0 that are not
    /// yet in the list; the Contains test stops repeats and cycles. A nested product is added even
    /// without a 2D object, but its own children are only walked when it has one.
    /// </summary>
    public void getOnCurrentProducts(RoomProductDto cDragDtoData)
    {
        if (cDragDtoData != null && ShareMethods.GetProductGObj(cDragDtoData.gUID) != null)
        {
            if (cDragDtoData != null && cDragDtoData.OnProductGUIDList != null)
            {
                for (int i = 0; i < cDragDtoData.OnProductGUIDList.Count; i++)
                {
                    RoomProductDto cOneFuRoomPro = ShareMethods.GetProductDataByGUID(cDragDtoData.OnProductGUIDList[i]);

                    if (cOneFuRoomPro != null && cOneFuRoomPro.DeleteStatus == 0 && !onCurrentProducts.Contains(cOneFuRoomPro))
                    {
                        onCurrentProducts.Add(cOneFuRoomPro);
                        getOnCurrentProducts(cOneFuRoomPro);
                    }
                }
            }
        }
    }
    #endregion


    #region 2D上拖拽的箭头的显示与关闭
    /// <summary>
    /// Shows or hides the 2D arrow widget; when opening, proGObj must be given. A group gets an
    /// unrotated box fitted to the group's extents; a single object gets its own collider size,
    /// enlarged by a quarter except on Windows devices. The widget is then rescaled by
    /// setArrow2DSize.
    /// </summary>
    public void openOrCloseArrow2D(bool isOpen, GameObject proGObj = null, HouseGroupProduct rProHouseLeve1Group = null)
    {
        var itemXls = ShareMethods.curDeviceType;
        DrawRoomScript.drawRoomScript.Arrow2D.SetActive(isOpen);
        if (isOpen)
        {
            DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition = proGObj.transform.localPosition;
            DrawRoomScript.drawRoomScript.Arrow2D.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, proGObj.transform.localEulerAngles.z));

            if (DrawRoomScript.drawRoomScript.Arrow2D_Box != null)
            {
                if (rProHouseLeve1Group != null)
                {
                    BoxCollider boxColl = DrawRoomScript.drawRoomScript.Arrow2D_Box.GetComponent<BoxCollider>();
                    if (boxColl != null)
                    {
                        Vector3 maxTemp = new Vector3();
                        Vector3 minTemp = new Vector3();
                        ShareMethods.get2DGroupMinAndMaxV3(rProHouseLeve1Group, proGObj, out minTemp, out maxTemp);
                        minTemp = GlobalObject.houseAnchor.transform.InverseTransformPoint(minTemp);
                        maxTemp = GlobalObject.houseAnchor.transform.InverseTransformPoint(maxTemp);
                        // Example: extents (0, 0) to (200, 100) give a box of size (200, 100)
                        // centred at (100, 50).
                        Vector3 targetSize = maxTemp - minTemp;
                        boxColl.size = targetSize;
                        DrawRoomScript.drawRoomScript.Arrow2D.transform.localRotation = Quaternion.Euler(Vector3.zero);
                        DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition = minTemp + (maxTemp - minTemp) / 2f;
                    }

                }
                else
                {
                    BoxCollider Arrow2D_Box = DrawRoomScript.drawRoomScript.Arrow2D_Box.GetComponent<BoxCollider>();
                    BoxCollider proDataBoxColl = proGObj.GetComponent<BoxCollider>();
                    if (Arrow2D_Box != null && proDataBoxColl != null)
                    {

                        // Example: a collider of (80, 40, 1) gives a widget box of (100, 50, 1);
                        // depth is not scaled.
                        Vector3 targetSize = new Vector3(proDataBoxColl.size.x * 1.25f, proDataBoxColl.size.y * 1.25f, proDataBoxColl.size.z);
                        if (ShareMethods.curDeviceType == MyDeviceType.Windows)
                        {
                            targetSize = new Vector3(proDataBoxColl.size.x, proDataBoxColl.size.y, proDataBoxColl.size.z);
                        }
                        Arrow2D_Box.size = targetSize;

                    }
                }
            }

            setArrow2DSize();
        }
    }
    /// <summary>
    /// Keeps the arrow widget usable at any zoom. It cancels the plan's x scale on the widget,
    /// enlarges the box so each side spans at least 60 screen pixels, and moves the up and right
    /// handles to the box edges.
    /// </summary>
    public void setArrow2DSize()//setArrow2DWidgetVisual
    {
        // Example: with the plan parent scaled by 2, the widget is scaled by 0.5.
        float scaleX = 1 / DrawRoomScript.drawRoomScript.houseAnParent.localScale.x;
        DrawRoomScript.drawRoomScript.Arrow2D.transform.localScale = new Vector3(scaleX, scaleX, scaleX);

        BoxCollider arrowBoxColl = DrawRoomScript.drawRoomScript.Arrow2D_Box.GetComponent<BoxCollider>();
        if (arrowBoxColl != null)
        {
            float currentBoxWidth = arrowBoxColl.size.x;
            float currentBoxHeight = arrowBoxColl.size.y;

            // Corners of the box are computed at 2π minus the widget's z rotation in radians and
            // projected to screen space; the distance from p1 to p2 governs x and from p3 to p2
            // governs y.
            List<Vector2> fourPoints = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(currentBoxWidth, currentBoxHeight, new Vector2(DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.x, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.y), 2 * Mathf.PI - DrawRoomScript.drawRoomScript.Arrow2D.transform.eulerAngles.z / 360 * 2 * Mathf.PI);
            Vector2 p1 = fourPoints[0];
            Vector2 p2 = fourPoints[1];
            Vector2 p3 = fourPoints[2];
            p1 = GlobalObject.camera2D.WorldToScreenPoint(GlobalObject.houseAnchor.transform.TransformPoint(p1));
            p2 = GlobalObject.camera2D.WorldToScreenPoint(GlobalObject.houseAnchor.transform.TransformPoint(p2));
            p3 = GlobalObject.camera2D.WorldToScreenPoint(GlobalObject.houseAnchor.transform.TransformPoint(p3));
            Vector3 cSize = arrowBoxColl.size;
            // Example: a side 30 pixels long with size.x 50 becomes 60 / 30 * 50 = 100.
            if (Vector2.Distance(p1, p2) < 60)
            {
                cSize.x = 60 / Vector2.Distance(p1, p2) * cSize.x;
            }
            if (Vector2.Distance(p3, p2) < 60)
            {
                cSize.y = 60 / Vector2.Distance(p3, p2) * cSize.y;
            }
            arrowBoxColl.size = cSize;
            // 1 / scaleX is the plan parent's scale, so with scale 2 and a box height of 100 the
            // up handle sits at y 100.
            DrawRoomScript.drawRoomScript.Arrow2D_UpArrow.transform.localPosition = new Vector3(0, cSize.y / 2f * (1 / scaleX), 0);//setArrow2DWidgetScale
            DrawRoomScript.drawRoomScript.Arrow2D_RightArrow.transform.localPosition = new Vector3(cSize.x / 2f * (1 / scaleX), 0, 0);
            // On Windows devices the widget's box collider is disabled after sizing.
            if (ShareMethods.curDeviceType == MyDeviceType.Windows)
            {
                arrowBoxColl.enabled = false;
            }

        }
    }

    #endregion
}
