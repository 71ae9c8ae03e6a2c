/*
 * Keeps a bounded, linear history of 2D floor-plan edits and replays each entry backwards or
 * forwards against the live data in ShareMethods.currentProgramData and the matching 2D and 3D
 * GameObjects. Callers record an edit through one of the Insert methods. Each Insert drops any
 * redo tail, appends a My2DUndoAndRedoData snapshot, trims the oldest entry past maxUndoAndRedoNum
 * and moves the cursor to the end. UndoOrRedoOperation steps the cursor and hands the entry to
 * Undo or Redo, which switch on its type to a handler for that kind of edit. Many handlers swap
 * the stored values with the live ones, so one entry serves both directions; wall-geometry kinds
 * do this with a whole Athena layout JSON snapshot. After each step setUndoRedoStatus tells the
 * host whether undo and redo are available.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using DORBERIX;
using GaiaDrawingEnginee.Attachment;
using System.Linq;
using GaiaDrawingEnginee;

/// <summary>
/// MonoBehaviour singleton. Awake stores the instance in the static cHouse2D_UndoAndRedo field,
/// which is how other code reaches the history.
/// </summary>
public class CHouse2D_UndoAndRedo : MonoBehaviour
{
    public static CHouse2D_UndoAndRedo cHouse2D_UndoAndRedo;
    /// <summary>
    /// Recorded edits, oldest first. Entries at indices below curUndoAndRedoNum are the applied
    /// ones. Entries from the cursor upward form the redo tail, and the next Insert call discards
    /// that tail.
    /// </summary>
    public List<My2DUndoAndRedoData> _my2DUndoAndRedoList = new List<My2DUndoAndRedoData>();
    /// <summary>
    /// Cap on the history length. When an insert makes the list longer than this, index 0 goes
    /// through DeleteProGObj and is removed. With the default of 20, the 21st insert drops the
    /// first entry and leaves the cursor at 20.
    /// </summary>
    public int maxUndoAndRedoNum = 20;
    /// <summary>
    /// Cursor: the number of entries currently applied, from 0 up to the list count. Undo replays
    /// index cursor-1 and then decrements; redo replays index cursor and then increments. Example:
    /// with count 5 and cursor 3, undo replays index 2 and leaves cursor 2, while redo replays
    /// index 3 and leaves cursor 4.
    /// </summary>
    public int curUndoAndRedoNum = 0;
    /// <summary>
    /// Door and window helper found on the "Initial" object in Awake. The add, delete and mirror
    /// handlers for openings call through it.
    /// </summary>
    ChangeDoorWin cChangeDoorWin;

    /// <summary>
    /// 是否记录了有用的数据
    /// </summary>
    private static bool m_isRecordHave2D;
    /// <summary>
    /// Static flag that every Insert method sets to true. Each assignment of true also calls
    /// fnSolutionIsChangedToHost on CSencesController, even when the flag was already true.
    /// Assigning false only stores the value.
    /// </summary>
    public static bool isRecordHave2D {
        get {
            return m_isRecordHave2D;
        }
        set {
            m_isRecordHave2D = value;
            if (m_isRecordHave2D)
            {
                CSencesController.Instance.fnSolutionIsChangedToHost();
            }
        }
    }

    /// <summary>
    /// Re-entrancy lock for UndoOrRedoOperation: while it is true, further undo and redo requests
    /// are ignored. It is set before the free-draw steps start their coroutines. Within this class,
    /// only UndoOrRedoFreeDrawAddFirstPoint sets it back to false.
    /// </summary>
    [HideInInspector]
    public bool isBeginUndoOrRedo = false;

    /// <summary>
    /// Registers the singleton and resolves cChangeDoorWin. GameObject.Find only returns active
    /// objects, so an active object named "Initial" with a ChangeDoorWin component must exist when
    /// Awake runs; otherwise the lookup fails at this point.
    /// </summary>
    void Awake()
    {
        cHouse2D_UndoAndRedo = this;
        cChangeDoorWin = GameObject.Find("Initial").GetComponent<ChangeDoorWin>();
    }

    /// <summary>
    /// Shows or hides the first wall under CHouse3D.all3DWallParent whose name contains the GUID.
    /// The test is a substring match, and the loop stops at the first hit, so at most one wall
    /// changes.
    /// </summary>
    void Set3DWallActive(string guid, bool isActve)
    {
        foreach (GameObject _wall in CHouse3D.all3DWallParent)
        {
            if (_wall != null && _wall.name.Contains(guid))
            {
                _wall.SetActive(isActve);
                break;
            }
        }
    }

    /// <summary>
    /// Empties the whole history. Each entry first goes through DeleteProGObj, so products still
    /// flagged deleted in any entry leave the 3D furniture list and have their objects hidden.
    /// </summary>
    public void ClearUndoAndRedo() {
        foreach (My2DUndoAndRedoData _data in _my2DUndoAndRedoList) {
            DeleteProGObj(_data);
        }
        _my2DUndoAndRedoList.Clear();
        // The list is empty here, so the cursor becomes 0 and neither undo nor redo has anything
        // to replay.
        curUndoAndRedoNum = _my2DUndoAndRedoList.Count;
    }

    #region v3绘图相关的撤销与恢复
    /// <summary>
    /// The V3 room-drawing kinds all use the layout-snapshot path with isDrawRoomV3 set to true.
    /// This one then clears the wall selection highlight, because the walls have just been rebuilt
    /// from the snapshot.
    /// </summary>
    void UndoOrRedoDrawRoomV3addStartPointSplitWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data, true);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data, true);
        }
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
    }
    /// <summary>
    /// Adding a point restores the snapshot like the other V3 kinds but leaves both selection
    /// highlights as they are.
    /// </summary>
    void UndoOrRedoDrawRoomV3addPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data, true);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data, true);
        }
    }
    /// <summary>
    /// A wall-size change restores the snapshot and then clears the wall selection highlight.
    /// </summary>
    void UndoOrRedoDrawRoomV3changeWallSize(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data, true);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data, true);
        }
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
    }
    /// <summary>
    /// Closing a room restores the snapshot only; no selection highlight is cleared.
    /// </summary>
    void UndoOrRedoDrawRoomV3closeRoom(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data, true);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data, true);
        }
    }
    /// <summary>
    /// Deleting a point restores the snapshot and clears the point selection, not the wall
    /// selection.
    /// </summary>
    void UndoOrRedoDrawRoomV3deletePoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data, true);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data, true);
        }
        DrawRoomScript.drawRoomScript.clearPointSelectedStatusGObj();
    }
    /// <summary>
    /// Deleting a wall restores the snapshot and clears the wall selection highlight.
    /// </summary>
    void UndoOrRedoDrawRoomV3deleteWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data, true);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data, true);
        }
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
    }
    /// <summary>
    /// Splitting a wall restores the snapshot and clears the wall selection highlight.
    /// </summary>
    void UndoOrRedoDrawRoomV3splitWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data, true);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data, true);
        }
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
    }

    /// <summary>
    /// Replacement is its own inverse, so the status argument is never read. The entry names the
    /// product to switch to, and just before switching the live DTO is cloned into the entry.
    /// Example: stored productID A and live B → the live item is rebuilt from A and the entry now
    /// holds B, so the next call switches back to B.
    /// </summary>
    void UndoOrRedoReplaceProduct(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        if (_data != null && _data.productDto != null)
        {
            // Live DTO for the stored GUID. When no live DTO is found, nothing happens and the
            // entry is left unchanged.
            RoomProductDto _proDto = ShareMethods.GetProductDataByGUID(_data.productDto.gUID);//如果不删除，这个必然为空
            // Products record for the stored product ID, used to rebuild the model. The
            // replacement only runs when this record has at least one model.
            Products attProduct = CSencesController.Instance.fnGetProducts(_data.productDto.productID, null, null); //窗户数据是一个重新下载过的新的数据（因为这个Products 到时候要用来重新创建一个模型）
            if (_proDto != null && attProduct.ModelList != null && attProduct.ModelList.Count > 0)
            {
                // The live state is cloned into the entry before replacing, so the entry keeps the
                // product being replaced away.
                _data.productDto = _proDto.Clone();
                DragEndCreateLoadingBox.replaceProductData(attProduct, _data.productDto.gUID);
            }
        }
    }

    /// <summary>
    /// Door version of the replace swap. replaceDoorWinHoleData receives type code 1 for doors; the
    /// window and hole versions below pass 2 and 3.
    /// </summary>
    void UndoOrRedoReplaceDoor(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        if (_data != null && _data.doorDto != null)
        {
            RoomWallDoorDto _doorDto = ShareMethods.GetDoorDataByGUID(_data.doorDto.gUID);// 如果不删除，这个必然为空
            Products attProduct = CSencesController.Instance.fnGetProducts(_data.doorDto.doorProductID, null, null);//窗户数据是一个重新下载过的新的数据（因为这个Products 到时候要用来重新创建一个模型）
            if (_doorDto != null && attProduct.ModelList != null && attProduct.ModelList.Count > 0)
            {
                _data.doorDto = _doorDto.Clone();
                DragEndCreateLoadingBox.replaceDoorWinHoleData(attProduct, _data.doorDto.gUID, false, 1);//门
            }
        }
    }

    /// <summary>
    /// Window version of the replace swap, keyed by the window's doorProductID field.
    /// </summary>
    void UndoOrRedoReplaceWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (_data != null && _data.winDto != null)
        {
            RoomWallWindowDto _winDto = ShareMethods.GetWindowDataByGUID(_data.winDto.gUID);//如果不删除，这个必然为空
            Products attProduct = CSencesController.Instance.fnGetProducts(_data.winDto.doorProductID, null, null);//窗户数据是一个重新下载过的新的数据（因为这个Products 到时候要用来重新创建一个模型）
            if (_winDto != null && attProduct.ModelList != null && attProduct.ModelList.Count > 0)
            {
                _data.winDto = _winDto.Clone();
                DragEndCreateLoadingBox.replaceDoorWinHoleData(attProduct, _data.winDto.gUID, false, 2);//窗户
            }
        }
    }

    /// <summary>
    /// Hole version of the replace swap, keyed by the hole's doorProductID field.
    /// </summary>
    void UndoOrRedoReplaceHole(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        if (_data != null && _data.holeDto != null)
        {
            RoomWallHoleDto _holeDto = ShareMethods.GetHoleDataByGUID(_data.holeDto.gUID);//如果不删除，这个必然为空
            Products attProduct = CSencesController.Instance.fnGetProducts(_data.holeDto.doorProductID, null, null);//门窗洞数据是一个重新下载过的新的数据（因为这个Products 到时候要用来重新创建一个模型）
            if (_holeDto != null && attProduct.ModelList != null && attProduct.ModelList.Count > 0)
            {
                _data.holeDto = _holeDto.Clone();
                DragEndCreateLoadingBox.replaceDoorWinHoleData(attProduct, _data.holeDto.gUID, false, 3);//门窗洞
            }
        }
    }


    /// <summary>
    /// Creating a chair array: undo splits the created array group apart, and redo regenerates the
    /// array through ChairArrayController.
    /// </summary>
    void UndoOrRedoCreateChairArray(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoCreateChairArray(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoCreateChairArray(_data);
        }
    }

    /// <summary>
    /// Only the first stored group that has a ChairArraymsg is handled, because every path inside
    /// that branch ends in break. The split is anchored on a GameObject: the first sub-product of
    /// the node group when IsGroup is set, otherwise the product object whose GUID is
    /// ChairArrayNodeGUID.
    /// </summary>
    void UndoCreateChairArray(My2DUndoAndRedoData _data)
    {
        if (_data.groupDtosJson != null && _data.groupDtosJson.Count > 0)
        {
            foreach (string _singleGroupJson in _data.groupDtosJson)
            {
                // Each stored JSON string is deserialized into a fresh object, so the live groups
                // are never touched through the entry.
                HouseGroupProduct _singleGroup = JsonConvert.DeserializeObject<HouseGroupProduct>(_singleGroupJson);

                if (_singleGroup != null && _singleGroup.ChairArraymsg != null)
                {
                    HouseGroupProduct _pGroup;
                    List<string> _allSubPros;
                    // With IsGroup set, ChairArrayNodeGUID is looked up as a group record;
                    // otherwise it is looked up as a product object.
                    if (_singleGroup.ChairArraymsg.IsGroup)
                    {
                        _pGroup = GroupController.Instance.GetHouseGroupProductByGUID(_singleGroup.ChairArraymsg.ChairArrayNodeGUID);
                        _allSubPros = GroupController.Instance.GetGroupAllSubProduct(_pGroup);
                        if (_allSubPros != null && _allSubPros.Count > 0)
                        {
                            // The first sub-product's object serves as the anchor handed to
                            // splitGroup.
                            GameObject firstSubPro = ShareMethods.GetProductGObj(_allSubPros[0]);
                            if (firstSubPro != null)
                            {
                                GroupController.Instance.splitGroup(false, _singleGroup.ChairArraymsg, firstSubPro);
                                break;
                            } 
                        }
                    }
                    else
                    {
                        GameObject pGameObject = ShareMethods.GetProductGObj(_singleGroup.ChairArraymsg.ChairArrayNodeGUID);
                        if (pGameObject != null)
                        {
                            GroupController.Instance.splitGroup(false, _singleGroup.ChairArraymsg, pGameObject);
                            break;
                        }
                    }
                    // This break also covers the case where no anchor object was found, so later
                    // stored groups are never tried.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Regenerates the array from the stored ChairArraymsg. The callback replaces groupDtosJson
    /// with the newly created groups, so a later undo splits those instead of the old ones. It also
    /// rewrites history entries that still refer to the old group GUID.
    /// </summary>
    void RedoCreateChairArray(My2DUndoAndRedoData _data)
    {
        ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 11", false);
        // A null entry or an empty group list skips everything except the first log line.
        if (_data != null && _data.groupDtosJson != null && _data.groupDtosJson.Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 22", false);
            foreach (string _singleGroupJson in _data.groupDtosJson)
            {
                HouseGroupProduct _singleGroup = JsonConvert.DeserializeObject<HouseGroupProduct>(_singleGroupJson);

                if (_singleGroup != null && _singleGroup.ChairArraymsg != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 33", false);
                    if (_singleGroup.ChairArraymsg.IsGroup)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 44", false);
                        HouseGroupProduct _pGroup = GroupController.Instance.GetHouseGroupProductByGUID(_singleGroup.ChairArraymsg.ChairArrayNodeGUID);
                        if (_pGroup != null)
                        {
                            //通过GUID查找组合节点 
                            GameObject _groupNode = GroupController.Instance.getGroupNodeObjIn2D(_pGroup.GUID);
                            if (_groupNode != null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 55", false);
                                // The node group exists, so ChairArrayController rebuilds the
                                // array. The lambda receives the new groups and does nothing when
                                // that list is null or empty.
                                ChairArrayController.Instance.GetChairArray(null, _singleGroup.ChairArraymsg, null, (List<HouseGroupProduct> newgroups) =>
                                {
                                    if (newgroups != null && newgroups.Count > 0)
                                    {
                                        // The stored groups are replaced wholesale by the newly
                                        // generated ones.
                                        _data.groupDtosJson.Clear();
                                        ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 66", false);
                                        //删除老的组合，设置新的组合
                                        foreach (HouseGroupProduct _newGroup in newgroups)
                                        {
                                            if (_newGroup != null)
                                            {
                                                //修改ID
                                                //修改undo和redo栈里的数据
                                                for (int k = curUndoAndRedoNum; k < _my2DUndoAndRedoList.Count; k++)
                                                {
                                                    My2DUndoAndRedoData _loopTimeData = _my2DUndoAndRedoList[k];
                                                    // Only group move, mirror and rotate entries carry a
                                                    // houseGroupPro that must follow the regenerated
                                                    // group. The scan starts at the cursor, which covers
                                                    // this entry and every entry after it. With new
                                                    // groups G1 and G2 replacing O, an entry holding O
                                                    // is rewritten to G1 on the first pass and no longer
                                                    // matches O on the second.
                                                    if (_loopTimeData.type == UndoOrRedoType.MoveGroup || _loopTimeData.type == UndoOrRedoType.MirrorGroup || _loopTimeData.type == UndoOrRedoType.RotationGroup)//移动、翻转、旋转
                                                    {
                                                        if (_loopTimeData.houseGroupPro != null && _loopTimeData.houseGroupPro.GUID == _singleGroup.GUID)
                                                        {
                                                            // Both the GUID and the product list are replaced,
                                                            // so a later replay of that entry finds the new
                                                            // group and its members.
                                                            _loopTimeData.houseGroupPro.GUID = _newGroup.GUID;
                                                            _loopTimeData.houseGroupPro.Products = _newGroup.Products;
                                                        }
                                                    }
                                                }
                                                // Stored as JSON, so later edits to the live group
                                                // cannot change what a later undo splits.
                                                string _dataStr = JsonConvert.SerializeObject(_newGroup);
                                                _data.groupDtosJson.Add(_dataStr);
                                            }
                                        }
                                    }
                                });
                                break;
                            }
                        }
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 77", false);
                        // Product-node case: the array hangs off a single product object, found by
                        // ChairArrayNodeGUID.
                        GameObject pGameObject = ShareMethods.GetProductGObj(_singleGroup.ChairArraymsg.ChairArrayNodeGUID);
                        if (pGameObject != null)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 88", false);
                            // Same rebuild and history rewrite as the group-node branch above.
                            ChairArrayController.Instance.GetChairArray(null, _singleGroup.ChairArraymsg, null, (List<HouseGroupProduct> newgroups) =>
                            {
                                if (newgroups != null && newgroups.Count > 0)
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 99", false);
                                    _data.groupDtosJson.Clear();
                                    //删除老的组合，设置新的组合
                                    foreach (HouseGroupProduct _newGroup in newgroups)
                                    {
                                        if (_newGroup != null)
                                        {
                                            //修改ID
                                            //修改undo和redo栈里的数据
                                            for (int k = curUndoAndRedoNum; k < _my2DUndoAndRedoList.Count; k++)
                                            {
                                                My2DUndoAndRedoData _loopTimeData = _my2DUndoAndRedoList[k];
                                                if (_loopTimeData.type == UndoOrRedoType.MoveGroup || _loopTimeData.type == UndoOrRedoType.MirrorGroup || _loopTimeData.type == UndoOrRedoType.RotationGroup)//移动、翻转、旋转
                                                {
                                                    if (_loopTimeData.houseGroupPro != null && _loopTimeData.houseGroupPro.GUID == _singleGroup.GUID)
                                                    {
                                                        _loopTimeData.houseGroupPro.GUID = _newGroup.GUID;
                                                        _loopTimeData.houseGroupPro.Products = _newGroup.Products;
                                                    }
                                                }
                                            }
                                            string _dataStr = JsonConvert.SerializeObject(_newGroup);
                                            _data.groupDtosJson.Add(_dataStr);
                                        }
                                    }
                                }
                            });
                            break;
                        }
                    }
                    // Only the first stored group with an array message is regenerated; the loop
                    // ends here whatever happened.
                    break;
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray end", false);
        }
    }

    /// <summary>
    /// A change is its own inverse: the status is ignored, and ChangeChairArry swaps the old and
    /// new array settings.
    /// </summary>
    void UndoOrRedoChangeChairArry(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        ChangeChairArry(_data);
    }

    /// <summary>
    /// Rebuilds the array of the first stored group using the stored ChairArrayMessage. When the
    /// callback delivers new groups, the entry is rewritten to hold those groups and the message
    /// the old group carried. Example: the live group built with M2 and the entry holding M1 → the
    /// array is rebuilt with M1, and the entry now holds the new groups and M2.
    /// </summary>
    void ChangeChairArry(My2DUndoAndRedoData _data) {
        if (_data.chairArrayMsg != null && _data.groupDtosJson != null && _data.groupDtosJson.Count > 0)
        {
            ChairArrayMessage oldarrayMsg = null;
            foreach (string _singleGroupJson in _data.groupDtosJson)
            {
                HouseGroupProduct _singleGroup = JsonConvert.DeserializeObject<HouseGroupProduct>(_singleGroupJson);
                if (_singleGroup != null)
                {
                    // Captured before the rebuild for the closure to read later. When it is null,
                    // the callback rewrites nothing.
                    oldarrayMsg = _singleGroup.ChairArraymsg;
                    ChairArrayController.Instance.GetChairArray(null, _data.chairArrayMsg, _singleGroup, (List<HouseGroupProduct> newgroups) =>
                    {
                        if (newgroups != null && newgroups.Count > 0 && oldarrayMsg != null)
                        {
                            // The old JSON list is cleared and refilled with the groups just
                            // created.
                            _data.groupDtosJson.Clear();
                            //删除老的组合，设置新的组合
                            foreach (HouseGroupProduct _newGroup in newgroups)
                            {
                                if (_newGroup != null)
                                {
                                    string _dataStr = JsonConvert.SerializeObject(_newGroup);
                                    _data.groupDtosJson.Add(_dataStr);
                                }
                            }
                            // The entry takes the message of the replaced group, so replaying it
                            // restores that configuration.
                            _data.chairArrayMsg = oldarrayMsg;
                        }
                    });
                    // Only the first group that deserializes is used.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 对齐撤销恢复
    /// </summary>
    /// <param name="status"></param>
    /// <param name="_data"></param>
    void UndoOrRedoSetAlign(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        if (_data != null)
        {
            if (_data.houseGroupProList != null && _data.houseGroupProList.Count > 0)
            {
                // Groups use the same coordinate swap as UndoOrRedoMoveGroup. The stored
                // coordinate is split first, then the entry is overwritten with the live one, and
                // the live one is rewritten from the node's new position.
                for (int i = 0; i < _data.houseGroupProList.Count; i++)
                {
                    // The coordinate text is "x_y" or "x_y_0"; only parts 0 and 1 are read.
                    string[] _strs = _data.houseGroupProList[i].coordinate.Split('_');
                    GameObject _nodeObjIn2d = GroupController.Instance.getGroupNodeObjIn2D(_data.houseGroupProList[i].GUID);
                    if (_nodeObjIn2d != null)
                    {
                        // The node's z is ShareMethods.default2DZNum, not a value taken from the
                        // coordinate.
                        _nodeObjIn2d.transform.localPosition = new Vector3(float.Parse(_strs[0]), float.Parse(_strs[1]), ShareMethods.default2DZNum);
                        //刷新尺寸标(家具、组合)
                        if (ShareMethods.shareMethods.isMeasuringDistance)
                        {
                            // Measurement lines follow the node only while distance measuring is
                            // on.
                            ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(_nodeObjIn2d);
                        }
                        HouseGroupProduct _temGroupData = GroupController.Instance.GetHouseGroupProductByGUID(_data.houseGroupProList[i].GUID);
                        if (_temGroupData != null)
                        {
                            // The live coordinate goes into the entry, so the next replay moves
                            // the node back.
                            _data.houseGroupProList[i].coordinate = _temGroupData.coordinate;
                            // The live coordinate is rewritten as "x_y_0" from the node's actual
                            // position. Example: stored "120_340_0" → the node moves to (120, 340)
                            // and the live coordinate becomes "120_340_0".
                            _temGroupData.coordinate = _nodeObjIn2d.transform.localPosition.x.ToString() + "_" + _nodeObjIn2d.transform.localPosition.y.ToString() + "_0";
                            _temGroupData.marginFloor = _data.houseGroupProList[i].marginFloor;
                            if (GroupController.Instance.getGroupNodeObjIn3D(_data.houseGroupProList[i].GUID) != null)
                            {
                                // 3D placement: plan x and y, each divided by exceptNum, become 3D
                                // x and z; the stored marginFloor divided by exceptNum gives the
                                // height.
                                GroupController.Instance.getGroupNodeObjIn3D(_data.houseGroupProList[i].GUID).transform.localPosition = new Vector3(float.Parse(_strs[0]) / ShareMethods.exceptNum, (float)_data.houseGroupProList[i].marginFloor / ShareMethods.exceptNum, float.Parse(_strs[1]) / ShareMethods.exceptNum);
                            }
                            // Wall size labels and the group's furniture labels are refreshed
                            // after each group moves.
                            DrawLineTo2D.current.refreshWallSize(Vector2.zero, true);
                            FurnitureSize2D.Instance.GroupSetLabels(_temGroupData);
                        }
                    }
                }
            }

            // Products get the same swap one by one. A missing product object, FurnitureInfo3D
            // component or live DTO returns from the whole method, so products later in the list
            // stay where they are.
            if (_data.onCurrentProducts != null && _data.onCurrentProducts.Count > 0)
            {
                for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                {
                    GameObject _proObj = ShareMethods.GetProductGObj(_data.onCurrentProducts[i].gUID);

                    if (_proObj == null)
                    {
                        return;
                    }
                    // Parsed before the entry is overwritten, so these values are the position to
                    // move to.
                    string[] _strs = _data.onCurrentProducts[i].coordinate.Split('_');
                    // The live coordinate of the non-deleted DTO with the same GUID is copied into
                    // the entry.
                    foreach (RoomProductDto _itemProDto in ShareMethods.currentProgramData.RoomProductDtoList)
                    {
                        if (_itemProDto.DeleteStatus != 1 && _itemProDto.gUID == _data.onCurrentProducts[i].gUID)
                        {
                            _data.onCurrentProducts[i].coordinate = _itemProDto.coordinate;
                            break;
                        }
                    }
                    // The 2D object keeps its current z.
                    _proObj.transform.localPosition = new Vector3(float.Parse(_strs[0]), float.Parse(_strs[1]), _proObj.transform.localPosition.z);
                    if (ShareMethods.shareMethods.isMeasuringDistance)
                    {
                        // MoveProductEnd runs twice while distance measuring is on and once
                        // otherwise.
                        CHouse2D.cHouse2D.MoveProductEnd(_proObj, false);//刷新标尺信息
                    }
                    CHouse2D.cHouse2D.MoveProductEnd(_proObj, false);

                    //刷新尺寸标(家具、组合)
                    if (ShareMethods.shareMethods.isMeasuringDistance)
                    {
                        ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(_proObj);
                    }

                    FurnitureInfo3D _furniture3DInfo = _proObj.GetComponent<FurnitureInfo3D>();
                    if (_furniture3DInfo == null)
                    {
                        return;
                    }
                    RoomProductDto _proDtoItem = ShareMethods.GetProductDataByGUID(_furniture3DInfo.myProGUID);
                    if (_proDtoItem == null)
                    {
                        return;
                    }
                    // The live product coordinate is written as "x_y", without the "_0" that group
                    // coordinates carry.
                    _proDtoItem.coordinate = _proObj.transform.localPosition.x.ToString() + "_" + _proObj.transform.localPosition.y.ToString();
                    GameObject _proObj3D = ShareMethods.GetProduct3DGObj(_furniture3DInfo.myProGUID);
                    if (_proObj3D != null)
                    {
                        // The 3D object follows the 2D position scaled down by exceptNum, at the
                        // stored marginFloor height.
                        _proObj3D.transform.localPosition = new Vector3((float)(_proObj.transform.localPosition.x / ShareMethods.exceptNum), (float)_data.onCurrentProducts[i].marginFloor / ShareMethods.exceptNum, (float)(_proObj.transform.localPosition.y / ShareMethods.exceptNum));
                        // Room ownership follows the new position; a null lookup keeps the old
                        // RoomDtoGuid.
                        string _changeRoomGUID = ShareMethods.GetLoactionInRoomInside(new Vector2(_proObj.transform.localPosition.x, _proObj.transform.localPosition.y));
                        if (_changeRoomGUID != null)
                        {
                            _proDtoItem.RoomDtoGuid = _changeRoomGUID;
                        }
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Called for entries that leave the history: the redo tail cut by an insert, the oldest entry
    /// trimmed past the cap, and every entry in ClearUndoAndRedo. For delete-room, delete-furniture
    /// and add-furniture entries, each product they mention that is still flagged DeleteStatus 1 is
    /// removed from CHouse3D.FurnitureInfoList and has its 2D and 3D objects deactivated. Other
    /// entry types only trigger the button refresh at the end.
    /// </summary>
    void DeleteProGObj(My2DUndoAndRedoData _data) {

        if (_data.type == UndoOrRedoType.DeleteRoom)
        {
            if (_data.delProducts != null && _data.delProducts.Count > 0) {
                // GUIDs of the products removed with the room, collected for a Contains test
                // against every live product DTO.
                List<string> _delProIDList = new List<string>();
                foreach (RoomProductDto _dto in _data.delProducts)
                {
                    _delProIDList.Add(_dto.gUID);
                }

                foreach (RoomProductDto _itemProDto in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    // Only products still flagged deleted are affected; products revived by an
                    // undo keep their objects and bookkeeping.
                    if(_delProIDList.Contains(_itemProDto.gUID) && _itemProDto.DeleteStatus==1)
                    {
                        foreach (FurnitureInfo3D _fur3dInfo in CHouse3D.FurnitureInfoList)
                        {
                            if (_fur3dInfo != null)
                            {
                                if (_fur3dInfo.myProGUID == _itemProDto.gUID)
                                {
                                    // Removing from the list inside foreach works only because
                                    // break leaves the loop at once; taking another step would
                                    // make the enumerator throw.
                                    CHouse3D.FurnitureInfoList.Remove(_fur3dInfo);
                                    break;
                                }
                            }
                        }

                        // The 3D and 2D objects are deactivated, not destroyed.
                        GameObject _product3d = ShareMethods.GetProduct3DGObj(_itemProDto.gUID);
                        if (_product3d != null)
                        {
                            _product3d.SetActive(false);
                        }

                        GameObject _product = ShareMethods.GetProductGObj(_itemProDto.gUID);
                        if (_product != null)
                        {
                            _product.SetActive(false);
                        }
                    }
                }
            }
        }
        else if (_data.type == UndoOrRedoType.DeleteFurniture) {
            foreach (RoomProductDto _itemProDto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // Acts only while the product is flagged deleted, which is its state after the
                // deletion was last redone.
                if (_data.productDto.gUID == _itemProDto.gUID && _itemProDto.DeleteStatus==1)
                {
                    foreach (FurnitureInfo3D _fur3dInfo in CHouse3D.FurnitureInfoList)
                    {
                        if (_fur3dInfo != null)
                        {
                            if (_fur3dInfo.myProGUID == _itemProDto.gUID)
                            {
                                CHouse3D.FurnitureInfoList.Remove(_fur3dInfo);
                                break;
                            }
                        }
                    }

                    GameObject _product3d = ShareMethods.GetProduct3DGObj(_data.productDto.gUID);
                    if (_product3d != null)
                    {
                        _product3d.SetActive(false);
                    }
                    GameObject _product = ShareMethods.GetProductGObj(_data.productDto.gUID);
                    if (_product != null)
                    {
                        _product.SetActive(false);
                    }
                }
            }
        }
        else if (_data.type == UndoOrRedoType.AddFurniture)
        {
            foreach (RoomProductDto _itemProDto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // For an add-furniture entry this matches only after the add has been undone,
                // because UndoAddFurniture flags the product deleted.
                if (_data.productDto.gUID == _itemProDto.gUID && _itemProDto.DeleteStatus == 1)
                {
                  
                    foreach (FurnitureInfo3D _fur3dInfo in CHouse3D.FurnitureInfoList)
                    {
                        if (_fur3dInfo != null)
                        {
                            if (_fur3dInfo.myProGUID == _itemProDto.gUID)
                            {
                                CHouse3D.FurnitureInfoList.Remove(_fur3dInfo);
                                break;
                            }
                        }
                    }
                    GameObject _product3d = ShareMethods.GetProduct3DGObj(_data.productDto.gUID);
                    if (_product3d != null)
                    {
                        _product3d.SetActive(false);
                    }

                    GameObject _product = ShareMethods.GetProductGObj(_data.productDto.gUID);
                    if (_product != null)
                    {
                        _product.SetActive(false);
                    }
                }
            }
        }
        // Runs for every discarded entry, whatever its type.
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    /// <summary>
    /// Records a free-draw step: two point positions and a cloned wall. It follows the same insert
    /// sequence as the other Insert methods: write the layout, mark the history as recorded, cut
    /// the redo tail, append, trim to maxUndoAndRedoNum, move the cursor to the end, and publish
    /// the button state.
    /// </summary>
    public void InsertFreeDrawUndoAndRedo(UndoOrRedoType type, Vector3 firstPoint, Vector3 secondPoint, RoomWallDto wallDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("InsertFreeDrawUndoAndRedo type = " + type.ToString(), false);
        // The current layout is written out before the history changes.
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        isRecordHave2D = true;
        // Redo-tail removal walks from the end down to the cursor, so RemoveAt never shifts an
        // index that is still to be visited. Example: count 5 and cursor 3 → indices 4 and then 3
        // go through DeleteProGObj and are removed, leaving 3 entries.
        if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count&&_my2DUndoAndRedoList.Count>=1)
        {
            for (int i = _my2DUndoAndRedoList.Count - 1; i >= curUndoAndRedoNum; i--)
            {
                DeleteProGObj(_my2DUndoAndRedoList[i]);
                _my2DUndoAndRedoList.RemoveAt(i);
            }
        }

        // A fresh entry; the fields that are not assigned here keep their defaults.
        My2DUndoAndRedoData _data = new My2DUndoAndRedoData();
        _data.type = type;
        _data.firstPoint = new Vector3(firstPoint.x, firstPoint.y, firstPoint.z);
        _data.secondPoint = new Vector3(secondPoint.x, secondPoint.y, secondPoint.z);
        if (wallDto != null)
        {
            // The wall is cloned, so later edits to the live wall do not reach the entry.
            _data.wallDto = wallDto.Clone();
        }

        _my2DUndoAndRedoList.Add(_data);
        // At most one entry can exceed the cap per insert, so one removal from the front is
        // enough. Example with cap 20: count 21 → index 0 is discarded → 20.
        if (_my2DUndoAndRedoList.Count > maxUndoAndRedoNum)
        {
            DeleteProGObj(_my2DUndoAndRedoList[0]);
            _my2DUndoAndRedoList.RemoveAt(0);
        }

        // The cursor moves to the end: everything recorded is applied and nothing is left to redo.
        curUndoAndRedoNum = _my2DUndoAndRedoList.Count;
        setUndoRedoStatus();
        ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo type = " + type.ToString() + "   end", false);
    }


    /// <summary>
    /// 用于新画墙体的撤销存储
    /// </summary>
    /// <param name="type"></param>
    /// <param name="changePoints"></param>
    /// <param name="changeWalls"></param>
    public void drawHouseV2InsertUndoAndRedo(UndoOrRedoType type,List<RoomPointDto> changePoints,List<RoomWallDto> changeWalls, string athenaJson,string lastPointGUID = null)
    {
        // athenaJson is the layout that UndoDrawHouseV2 will load, and the layout that is live at
        // that moment is written back into the entry. So the caller passes the snapshot to return
        // to. lastPointGUID lets undo resume drawing from that point.
        ShareMethods.shareMethods.AddLogStrMessage("drawHouseV2InsertUndoAndRedo type = " + type.ToString()+ " curUndoAndRedoNum= "+ curUndoAndRedoNum.ToString() + " _my2DUndoAndRedoList.Count = "+ _my2DUndoAndRedoList.Count.ToString(), false);
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        isRecordHave2D = true;
        // The same redo-tail cut as in the other Insert methods, walking down from the end to the
        // cursor.
        if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count)
        {
            for (int i = _my2DUndoAndRedoList.Count-1; i >= curUndoAndRedoNum; i--)
            {
                DeleteProGObj(_my2DUndoAndRedoList[i]);
                _my2DUndoAndRedoList.RemoveAt(i);
            }
        }

        My2DUndoAndRedoData _data = new My2DUndoAndRedoData();
        _data.type = type;
        
        // Points and walls are cloned, so later edits to the live DTOs do not change the entry. A
        // null or empty input leaves the matching entry list null.
        if (changePoints != null && changePoints.Count > 0)
        {
            if (_data.addPoints == null)
            {
                _data.addPoints = new List<RoomPointDto> { };
            }
            foreach (var item in changePoints)
            {
                var temitem = item.Clone();
                _data.addPoints.Add(temitem);
            }
        }
        if (changeWalls != null && changeWalls.Count > 0)
        {
            if (_data.addWalls == null)
            {
                _data.addWalls = new List<RoomWallDto> { };
            }
            foreach (var item in changeWalls)
            {
                var wallCopy = item.Clone();
                _data.addWalls.Add(wallCopy);
            }
        }

        _data.drawRoomLastPointGUID = lastPointGUID;
        _data.athenaJsonStr = athenaJson;

        // Appended first and trimmed after, so a full history gives up its oldest entry to make
        // room.
        _my2DUndoAndRedoList.Add(_data);
        ShareMethods.shareMethods.AddLogStrMessage("_my2DUndoAndRedoList.Count = "+ _my2DUndoAndRedoList.Count.ToString() + " maxUndoAndRedoNum = "+ maxUndoAndRedoNum.ToString(), false);
        if (_my2DUndoAndRedoList.Count > maxUndoAndRedoNum)
        {
            DeleteProGObj(_my2DUndoAndRedoList[0]);
            _my2DUndoAndRedoList.RemoveAt(0);
        }

        //刷新几率的撤销标记数值
        curUndoAndRedoNum = _my2DUndoAndRedoList.Count;
        setUndoRedoStatus();
        ShareMethods.shareMethods.AddLogStrMessage("drawHouseV2InsertUndoAndRedo type = " + type.ToString() + " end", false);
    }

    /// <summary>
    /// 插入数据
    /// </summary>
    /// <param name="type"></param>
    public void InsertUndoAndRedo(UndoOrRedoType type, RoomPointDto lastPointDto, RoomWallDto wallDto, RoomDto roomDto, RoomProductDto productDto, RoomWallDoorDto doorDto, RoomWallWindowDto winDto, RoomWallHoleDto holeDto = null, List<RoomPointDto> addPoints = null, List<RoomPointDto> delPoints = null, List<RoomWallDto> addWalls = null, List<RoomWallDto> delWalls = null, List<RoomProductDto> delProducts = null, RoomPointDto currentPointDto = null, RoomWallDto currentWallDto = null, List<RoomProductDto> onCurrentProducts = null, List<RoomDto> currentRooms = null,List<GameObject> delPointGObjs = null,List<GameObject> delWallGObjs = null,RoomProductDto beddingProDto = null, HouseGroupProduct cGroupPro = null, HouseProAround cAroundPro = null,List<HouseGroupProduct> cGroupList = null, string athenaJson = null)
    {
        // General insert. Each single DTO argument that is not null is cloned into the matching
        // entry field, and each non-empty list is copied item by item with Clone. The exceptions
        // are currentPointDto and currentWallDto, which are stored as given, and the GameObject
        // lists, whose objects are shared.
        ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo type = " + type.ToString(), false);
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        isRecordHave2D = true;
        // The redo tail beyond the cursor is discarded before the new entry is appended.
        if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count)
        {
            for (int i = _my2DUndoAndRedoList.Count - 1; i >= curUndoAndRedoNum; i--)
            {
                DeleteProGObj(_my2DUndoAndRedoList[i]);
                _my2DUndoAndRedoList.RemoveAt(i);
            }
        }

        My2DUndoAndRedoData _data = new My2DUndoAndRedoData();
        _data.type = type;
        // athenaJson is kept as given; the layout-snapshot handlers load it and write the replaced
        // layout back.
        _data.athenaJsonStr = athenaJson;
        if (lastPointDto != null)
        {
            _data.pointDto = lastPointDto.Clone();
        }
        // Stored by reference, not cloned: later changes to this DTO show through the entry.
        if (currentPointDto != null)
        {
            _data.currentPointDto = currentPointDto;
        }
        if (currentWallDto != null)
        {
            _data.currentWallDto = currentWallDto;
        }

        if (wallDto != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo wallDto = " + wallDto.gUID, false);
            // The wall snapshot is a clone; UndoOrRedoWallThickness swaps its thickness with the
            // live wall.
            _data.wallDto = wallDto.Clone();
        }
        if (roomDto != null)
        {
            _data.roomDto = roomDto.Clone();
        }
        if (productDto != null)
        {
            _data.productDto = productDto.Clone();
        }
        if (doorDto != null)
        {
            _data.doorDto = doorDto.Clone();
        }
        if (winDto != null)
        {
            _data.winDto = winDto.Clone();
        }
        if (holeDto != null)
        {
            _data.holeDto = holeDto.Clone();
        }
        if (beddingProDto != null)
        {
            _data.beddingDto = beddingProDto.Clone();
        }
        if (addPoints != null && addPoints.Count > 0)
        {
            if (_data.addPoints == null)
            {
                _data.addPoints = new List<RoomPointDto>();
            }
            foreach (RoomPointDto item in addPoints)
            {
                RoomPointDto pointDto = item.Clone();
                _data.addPoints.Add(pointDto);
            }
        }
        if (delPoints != null && delPoints.Count > 0)
        {
            if (_data.delPoints == null)
            {
                _data.delPoints = new List<RoomPointDto>();
            }
            foreach (RoomPointDto item in delPoints)
            {
                RoomPointDto pointDto = item.Clone();
                _data.delPoints.Add(pointDto);
            }
        }
        // The GameObject references are copied into a new list, but the objects themselves are
        // shared with the caller.
        if (delPointGObjs != null && delPointGObjs.Count > 0)
        {
            if (_data.delPointGObjs == null)
            {
                _data.delPointGObjs = new List<GameObject>();
            }
            _data.delPointGObjs.AddRange(delPointGObjs);
        }
        if (delWallGObjs != null && delWallGObjs.Count > 0)
        {
            if (_data.delWallGObjs == null)
            {
                _data.delWallGObjs = new List<GameObject>();
            }
            _data.delWallGObjs.AddRange(delWallGObjs);
        }
        if (addWalls != null && addWalls.Count > 0)
        {
            if (_data.addWalls == null)
            {
                _data.addWalls = new List<RoomWallDto>();
            }
            foreach (RoomWallDto item in addWalls)
            {
                RoomWallDto wallItem = item.Clone();
                _data.addWalls.Add(wallItem);
            }
        }
        if (delWalls != null && delWalls.Count > 0)
        {
            if (_data.delWalls == null)
            {
                _data.delWalls = new List<RoomWallDto>();
            }
            foreach (RoomWallDto item in delWalls)
            {
                RoomWallDto wallItem = item.Clone();
                _data.delWalls.Add(wallItem);
            }
        }
        if (delProducts != null && delProducts.Count > 0)
        {
            if (_data.delProducts == null)
            {
                _data.delProducts = new List<RoomProductDto>();
            }
            foreach (RoomProductDto item in delProducts)
            {
                RoomProductDto proItem = item.Clone();
                _data.delProducts.Add(proItem);
            }
        }
        if (onCurrentProducts != null && onCurrentProducts.Count > 0)
        {
            if (_data.onCurrentProducts == null)
            {
                _data.onCurrentProducts = new List<RoomProductDto>();
            }
            foreach (RoomProductDto item in onCurrentProducts)
            {
                RoomProductDto proItem = item.Clone();
                _data.onCurrentProducts.Add(proItem);
            }
        }
        if (currentRooms != null && currentRooms.Count > 0)
        {
            if (_data.currentRooms == null)
            {
                _data.currentRooms = new List<RoomDto>();
            }
            foreach (RoomDto item in currentRooms)
            {
                RoomDto roomItem = item.Clone();
                _data.currentRooms.Add(roomItem);
            }
        }
        // Group, surround and group-list snapshots are clones, which SetAlign, MoveGroup and the
        // other group handlers swap against the live groups.
        if (cGroupPro != null)
        {
            _data.houseGroupPro = cGroupPro.Clone();
        }
        if (cAroundPro != null)
        {
            _data.houseProAround = cAroundPro.Clone();
        }
        if (cGroupList != null && cGroupList.Count > 0)
        {
            if (_data.houseGroupProList == null)
            {
                _data.houseGroupProList = new List<HouseGroupProduct>();
            }
            foreach (var item in cGroupList)
            {
                var newGroup = item.Clone();
                _data.houseGroupProList.Add(newGroup);
            }
        }
        // Append, trim the oldest entry past the cap, then move the cursor to the end.
        _my2DUndoAndRedoList.Add(_data);
        if (_my2DUndoAndRedoList.Count > maxUndoAndRedoNum)
        {
            DeleteProGObj(_my2DUndoAndRedoList[0]);
            _my2DUndoAndRedoList.RemoveAt(0);
        }

        curUndoAndRedoNum = _my2DUndoAndRedoList.Count;
        setUndoRedoStatus();
        ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo type = " + type.ToString() + "   end", false);
    }


    /// <summary>
    /// Insert for group, chair-array and surround operations. Groups and products are stored as
    /// JSON strings, so each replay deserializes fresh copies. Null items are skipped, and null or
    /// empty inputs give empty lists rather than null. proGUIDList is copied, while oldArrayProduct
    /// and chairArrayMsg are kept as the given references.
    /// </summary>
    public void InsertUndoAndRedo(UndoOrRedoType type, List<HouseGroupProduct> groupDtos, List<RoomProductDto> roomProductDtos, List<string> proGUIDList = null, RoomProductDto oldArrayProduct = null, ChairArrayMessage chairArrayMsg = null)
    {
        ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo type = " + type.ToString(), false);
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        isRecordHave2D = true;
        // The redo tail beyond the cursor is discarded here too.
        if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count)
        {
            for (int i = _my2DUndoAndRedoList.Count - 1; i >= curUndoAndRedoNum; i--)
            {
                DeleteProGObj(_my2DUndoAndRedoList[i]);
                _my2DUndoAndRedoList.RemoveAt(i);
            }
        }
        My2DUndoAndRedoData _data = new My2DUndoAndRedoData();
        _data.type = type;
        List<string> tempGroupList = new List<string>();
        List<string> tempRoomProductList = new List<string>();
        if (groupDtos != null && groupDtos.Count > 0)
        {
            foreach (var item in groupDtos)
            {
                if (item != null)
                {
                    string _dataStr = JsonConvert.SerializeObject(item);
                    tempGroupList.Add(_dataStr);
                }
            }
        }
        if (roomProductDtos != null && roomProductDtos.Count > 0)
        {
            foreach (var item in roomProductDtos)
            {
                if (item != null)
                {
                    string _dataStr = JsonConvert.SerializeObject(item);
                    tempRoomProductList.Add(_dataStr);
                }
            }
        }

        // Both lists are always assigned, possibly empty, so the handlers can test Count directly.
        _data.groupDtosJson = tempGroupList;
        _data.proDtoJsonList = tempRoomProductList;
        if (proGUIDList != null)
        {
            // A copy, so the caller can go on changing its own list.
            _data.proGUIDList = new List<string>(proGUIDList);
        }
        if (oldArrayProduct != null)
        {
            // Stored without cloning; the replace handlers later replace this field with clones of
            // the live DTO.
            _data.productDto = oldArrayProduct;
        }
        if (chairArrayMsg != null)
        {
            _data.chairArrayMsg = chairArrayMsg;
        }
        _my2DUndoAndRedoList.Add(_data);
        if (_my2DUndoAndRedoList.Count > maxUndoAndRedoNum)
        {
            DeleteProGObj(_my2DUndoAndRedoList[0]);
            _my2DUndoAndRedoList.RemoveAt(0);
        }

        curUndoAndRedoNum = _my2DUndoAndRedoList.Count;
        setUndoRedoStatus();
        ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo type = " + type.ToString() + "   end", false);
    }

    /// <summary>
    /// 1、设置可以选择有没有撤销可以恢复
    /// 2、需要告诉客户端撤销或恢复是否可用
    /// </summary>
    public void setUndoRedoStatus()
    {
        // Availability follows from the cursor alone: undo when at least one entry is applied,
        // redo when entries remain beyond the cursor. Example: count 5 and cursor 5 → canUndo true
        // and canRedo false; cursor 0 with a non-empty list → the reverse.
        UndoRedoDisplayStatusData _statusData = new UndoRedoDisplayStatusData();
        if (curUndoAndRedoNum > 0)
        {
            _statusData.canUndo = true;
        }
        else
        {
            _statusData.canUndo = false;
        }

        if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count)
        {
            _statusData.canRedo = true;
        }
        else
        {
            _statusData.canRedo = false;
        }

        // Sent to the host as JSON through CSencesController.
        string strData = JsonConvert.SerializeObject(_statusData);
        CSencesController.Instance.fnUndoOrRedoDisplayStatus(strData);
    }

    /// <summary>
    /// Entry point for both directions. In free-draw mode (ProviderVersion 2 and ProviderType 2)
    /// the history list is not used at all: AccurateDrawCreateGObj's coroutines do the work after
    /// the lock is taken. Otherwise one entry is replayed and the cursor moves. Requests made while
    /// isBeginUndoOrRedo is true are dropped silently.
    /// </summary>
    public void UndoOrRedoOperation(UndoOrRedoStatus status)
    {
        ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoOperation begin", false);
        //画墙的撤销恢复有时候未进行处理事件完成就行发起请求，导致撤销恢复卡死
        if (ShareMethods.currentProgramData.ProviderVersion == 2
            && ShareMethods.currentProgramData.ProviderType == 2)//自由画墙的撤销恢复
        {
            // The lock is taken before the coroutine starts, so a second request is ignored until
            // the lock is released.
            if (isBeginUndoOrRedo == false)
            {
                if (status == UndoOrRedoStatus.UndoStatus)
                {
                    isBeginUndoOrRedo = true;
                    // In this mode neither the cursor nor the button state changes here.
                    StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(false));
                }
                else if (status == UndoOrRedoStatus.RedoStatus)
                {
                    isBeginUndoOrRedo = true;
                    StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(false));
                }
            }
        }
        else {
            if (isBeginUndoOrRedo==false)
            {
                if (status == UndoOrRedoStatus.UndoStatus)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoOperation UndoStatus curUndoAndRedoNum= " + curUndoAndRedoNum.ToString(), false);
                    if (curUndoAndRedoNum > 0)
                    {
                        // Undo replays the last applied entry, at index cursor-1; the cursor moves
                        // only after Undo returns.
                        My2DUndoAndRedoData _data = _my2DUndoAndRedoList[curUndoAndRedoNum - 1];
                        Undo(_data);
                        curUndoAndRedoNum--;
                        // Wall marking lines are rebuilt after every replay, whatever the entry
                        // type.
                        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
                        if (curUndoAndRedoNum < 0)
                        {
                            curUndoAndRedoNum = 0;
                        }
                    }
                }
                else if (status == UndoOrRedoStatus.RedoStatus)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoOperation RedoStatus curUndoAndRedoNum= " + curUndoAndRedoNum.ToString(), false);
                    if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count)
                    {
                        // Redo replays the first entry beyond the cursor and then advances it.
                        My2DUndoAndRedoData _data = _my2DUndoAndRedoList[curUndoAndRedoNum];
                        Redo(_data);
                        curUndoAndRedoNum++;
                        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoOperation end curUndoAndRedoNum= " + curUndoAndRedoNum.ToString(), false);
                // The button state is published after each request in this mode, even when nothing
                // was replayed.
                setUndoRedoStatus();
            }
        }
    }

    /// <summary>
    /// Calls the handler for the entry type in the undo direction. AddFloor, ChangeThickness,
    /// MirrorDoorOrWin and ChangeDoorOrWin call the same status-free handler as Redo, because those
    /// handlers swap stored and live values. Types without a case do nothing.
    /// </summary>
    void Undo(My2DUndoAndRedoData _data)
    {
        switch (_data.type)
        {
            case UndoOrRedoType.BiHeRoom:
                {
                    UndoOrRedoBiHeRoom(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.DrawRoomPoint:
                {
                    UndoOrRedoDrawRoomPoint(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.DrawRectRoom:
                {
                    UndoOrRedoDrawRectRoom(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.DeleteRoom:
                {
                    UndoOrRedoDeleteRoom(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.AddFloor:
                {
                    // Only the stored room DTO is passed; its floor texture ID is swapped with the
                    // live one.
                    UndoOrRedoAddFloor(_data.roomDto);
                }
                break;

            case UndoOrRedoType.AddFurniture:
                {
                    UndoOrRedoAddFurniture(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.AddDoorOrWin:
                {
                    UndoOrRedoAddDoorOrWin(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.ReplaceDoorWin:
                {
                    UndoOrRedoReplaceDoorOrWin(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.MoveDoorOrWin:
                {
                    UndoOrRedoMoveDoorOrWin(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.MoveFurniture:
                {
                    // A move restores the main product, then each item carried on it, then the
                    // bedding, each from its own stored coordinate.
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.productDto, _data.type, _data);
                    if (_data.onCurrentProducts != null && _data.onCurrentProducts.Count > 0)
                    {
                        for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                        {
                            UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.onCurrentProducts[i], _data.type, _data);
                        }
                    }
                    if (_data.beddingDto != null)
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.beddingDto, _data.type, _data);
                    }
                }
                break;
            case UndoOrRedoType.RotationFurniture:
                {
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.productDto, _data.type, _data);
                    if (_data.beddingDto != null)
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.beddingDto, _data.type, _data);
                    }
                    if (_data.onCurrentProducts != null && _data.onCurrentProducts.Count > 0)
                    {
                        for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                        {
                            UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.onCurrentProducts[i], _data.type, _data);
                        }
                    }
                }
                break;
            case UndoOrRedoType.MirrorFurniture:
                {
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.productDto, _data.type, _data);
                }
                break;
            case UndoOrRedoType.DeleteFurniture:
                {
                    UndoOrRedoDeleteFurniture(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.ChangeThickness:
                {
                    // Self-inverse thickness swap; Redo calls it the same way.
                    UndoOrRedoWallThickness(_data);
                }
                break;
            case UndoOrRedoType.SplitWall:
                {
                    UndoOrRedoSplitWall(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.DeleteWall:
                {
                    UndoOrRedoDeleteWall(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.MoveWall:
                {
                    UndoOrRedoMoveWall(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.MovePoint:
                {
                    UndoOrRedoMovePoint(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.MirrorDoorOrWin:
                {
                    // Self-inverse flip swap for doors and windows.
                    UndoOrRedoSMirrorDoorWin(_data);
                }
                break;
            case UndoOrRedoType.DeleteDoorOrWin:
                {
                    UndoOrRedoDeleteDoorWin(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.ChangeDoorOrWin:
                {
                    // Self-inverse swap of size and height above the floor for an opening.
                    UndoOrRedoChangeSizeWinAndDoorHole(_data);
                }
                break;
            case UndoOrRedoType.DeletePoint:
                {
                    UndoOrRedoDeletePoint(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.AddGroup:
                {
                    UndoOrRedoAddGroup(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.DragAddFavGroup:
                {
                    UndoOrRedoDragAddFavGroup(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.MoveGroup:
                {
                    UndoOrRedoMoveGroup(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.MirrorGroup:
                {
                    UndoOrRedoMirrorGroup(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.DeleteGroup:
                {
                    UndoOrRedoDeleteGroup(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.CopyGroup:
                {
                    UndoOrRedoCopyGroup(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.RotationGroup:
                {
                    UndoOrRedoRotateGroup(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.SplitGroup:
                {
                    UndoOrRedoSplitGroup(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.CreateAround:
                {
                    UndoOrRedoCreateAround(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.ModifyAroundAngle:
                {
                    UndoOrRedoModifyAroundAngle(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            case UndoOrRedoType.ChangeSuCai:
                {
                    UndoOrRedoChangeProductSize(UndoOrRedoStatus.UndoStatus, _data);
                }
                break;
            // The free-draw kinds take the lock before their handler runs, and it stays held until
            // it is cleared; in this class only the first-point handler clears it.
            case UndoOrRedoType.FreeDrawAddFirstPoint:
                {
                    isBeginUndoOrRedo = true;
                    UndoOrRedoFreeDrawAddFirstPoint(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }
            case UndoOrRedoType.FreeDrawAddSecondPoint:
                {
                    isBeginUndoOrRedo = true;
                    UndoOrRedoFreeDrawAddSecondPoint(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }
            case UndoOrRedoType.FreeDrawAddPoint:
                {
                    isBeginUndoOrRedo = true;
                    UndoOrRedoFreeDrawAddPoint(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }
            case UndoOrRedoType.FreeDrawBiHe:
                {
                    isBeginUndoOrRedo = true;
                    UndoOrRedoFreeDrawBiHe(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }
            case UndoOrRedoType.FreeDrawChangeWallLength:
                {
                    isBeginUndoOrRedo = true;
                    UndoOrRedoFreeDrawChangeWallLength(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }

            // V3 drawing kinds, each restoring the stored layout snapshot.
            case UndoOrRedoType.DrawRoomV3_addStartPointSplitWall:
                {
                    UndoOrRedoDrawRoomV3addStartPointSplitWall(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }
            case UndoOrRedoType.DrawRoomV3_addPoint:
                {
                    UndoOrRedoDrawRoomV3addPoint(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }
            case UndoOrRedoType.DrawRoomV3_changeWallSize:
                {
                    UndoOrRedoDrawRoomV3changeWallSize(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }
            case UndoOrRedoType.DrawRoomV3_closeRoom:
                {
                    UndoOrRedoDrawRoomV3closeRoom(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }
            case UndoOrRedoType.DrawRoomV3_deletePoint:
                {
                    UndoOrRedoDrawRoomV3deletePoint(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }
            case UndoOrRedoType.DrawRoomV3_deleteWall:
                {
                    UndoOrRedoDrawRoomV3deleteWall(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }
            case UndoOrRedoType.DrawRoomV3_splitWall:
                {
                    UndoOrRedoDrawRoomV3splitWall(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }

            // The replace kinds are their own inverse and ignore the status.
            case UndoOrRedoType.Replace_Product:
                {
                    UndoOrRedoReplaceProduct(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }

            case UndoOrRedoType.Replace_Door:
                {
                    UndoOrRedoReplaceDoor(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }

            case UndoOrRedoType.Replace_Win:
                {
                    UndoOrRedoReplaceWin(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }

            case UndoOrRedoType.Replace_Hole:
                {
                    UndoOrRedoReplaceHole(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }

            // Undoing a chair-array creation splits the array; undoing a chair-array change swaps
            // its settings.
            case UndoOrRedoType.CreateChairArray:
                {
                    UndoOrRedoCreateChairArray(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }
            case UndoOrRedoType.ChangeChairArry:
                {
                    UndoOrRedoChangeChairArry(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }
            case UndoOrRedoType.SetAlign:
                {
                    UndoOrRedoSetAlign(UndoOrRedoStatus.UndoStatus, _data);
                    break;
                }
        }
    }

    /// <summary>
    /// Mirrors Undo with RedoStatus. Types without a case reach the default and do nothing.
    /// </summary>
    void Redo(My2DUndoAndRedoData _data)
    {
        switch (_data.type)
        {
            case UndoOrRedoType.BiHeRoom:
                {
                    UndoOrRedoBiHeRoom(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.DrawRoomPoint:
                {
                    UndoOrRedoDrawRoomPoint(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.DrawRectRoom:
                {
                    UndoOrRedoDrawRectRoom(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.DeleteRoom:
                {
                    UndoOrRedoDeleteRoom(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.AddFloor:
                {
                    UndoOrRedoAddFloor(_data.roomDto);
                }
                break;
            case UndoOrRedoType.AddFurniture:
                {
                    UndoOrRedoAddFurniture(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.AddDoorOrWin:
                {
                    UndoOrRedoAddDoorOrWin(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.ReplaceDoorWin:
                {
                    UndoOrRedoReplaceDoorOrWin(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.MoveDoorOrWin:
                {
                    UndoOrRedoMoveDoorOrWin(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.MoveFurniture:
                {
                    // When items are carried on the product, the main product is passed with
                    // UndoStatus and the carried items with RedoStatus. For a move, the status
                    // only changes how lastBeddingDto is handled in UndoOrRedoChangeFurniture.
                    // Without carried items, the main product uses RedoStatus.
                    if (_data.onCurrentProducts != null && _data.onCurrentProducts.Count > 0)
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.productDto, _data.type, _data);
                        for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                        {
                            UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.onCurrentProducts[i], _data.type, _data);
                        }
                    }
                    else
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.productDto, _data.type, _data);
                    }
                    if (_data.beddingDto != null)
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.beddingDto, _data.type, _data);
                    }
                }
                break;
            // Redo rotation replays the bedding after the main product, like undo.
            case UndoOrRedoType.RotationFurniture:
                {
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.productDto, _data.type, _data);
                    if (_data.beddingDto != null)
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.beddingDto, _data.type, _data);
                    }
                    if (_data.onCurrentProducts != null && _data.onCurrentProducts.Count > 0)
                    {
                        for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                        {
                            UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.onCurrentProducts[i], _data.type, _data);
                        }
                    }
                }
                break;
            case UndoOrRedoType.MirrorFurniture:
                {
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.productDto, _data.type, _data);
                }
                break;
            case UndoOrRedoType.DeleteFurniture:
                {
                    UndoOrRedoDeleteFurniture(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.ChangeThickness:
                {
                    UndoOrRedoWallThickness(_data);
                }
                break;
            case UndoOrRedoType.SplitWall:
                {
                    UndoOrRedoSplitWall(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.DeleteWall:
                {
                    UndoOrRedoDeleteWall(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.MoveWall:
                {
                    UndoOrRedoMoveWall(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.MovePoint:
                {
                    UndoOrRedoMovePoint(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.MirrorDoorOrWin:
                {
                    UndoOrRedoSMirrorDoorWin(_data);
                }
                break;
            case UndoOrRedoType.DeleteDoorOrWin:
                {
                    UndoOrRedoDeleteDoorWin(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.ChangeDoorOrWin:
                {
                    UndoOrRedoChangeSizeWinAndDoorHole(_data);
                }
                break;
            case UndoOrRedoType.DeletePoint:
                {
                    UndoOrRedoDeletePoint(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.AddGroup:
                {
                    UndoOrRedoAddGroup(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.DragAddFavGroup:
                {
                    UndoOrRedoDragAddFavGroup(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.MoveGroup:
                {
                    UndoOrRedoMoveGroup(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.MirrorGroup:
                {
                    UndoOrRedoMirrorGroup(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.DeleteGroup:
                {
                    UndoOrRedoDeleteGroup(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.CopyGroup:
                {
                    UndoOrRedoCopyGroup(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.RotationGroup:
                {
                    UndoOrRedoRotateGroup(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.SplitGroup:
                {
                    UndoOrRedoSplitGroup(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.CreateAround:
                {
                    UndoOrRedoCreateAround(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.ModifyAroundAngle:
                {
                    UndoOrRedoModifyAroundAngle(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.ChangeSuCai:
                {
                    UndoOrRedoChangeProductSize(UndoOrRedoStatus.RedoStatus, _data);
                }
                break;
            case UndoOrRedoType.FreeDrawAddFirstPoint:
                {
                    isBeginUndoOrRedo = true;
                    UndoOrRedoFreeDrawAddFirstPoint(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }
            case UndoOrRedoType.FreeDrawAddSecondPoint:
                {
                    isBeginUndoOrRedo = true;
                    UndoOrRedoFreeDrawAddSecondPoint(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }
            case UndoOrRedoType.FreeDrawAddPoint:
                {
                    isBeginUndoOrRedo = true;
                    UndoOrRedoFreeDrawAddPoint(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }
            case UndoOrRedoType.FreeDrawBiHe:
                {
                    isBeginUndoOrRedo = true;
                    UndoOrRedoFreeDrawBiHe(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }
            case UndoOrRedoType.FreeDrawChangeWallLength:
                {
                    isBeginUndoOrRedo = true;
                    UndoOrRedoFreeDrawChangeWallLength(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }
            case UndoOrRedoType.DrawRoomV3_addStartPointSplitWall:
                {
                    UndoOrRedoDrawRoomV3addStartPointSplitWall(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }
            case UndoOrRedoType.DrawRoomV3_addPoint:
                {
                    UndoOrRedoDrawRoomV3addPoint(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }
            case UndoOrRedoType.DrawRoomV3_changeWallSize:
                {
                    UndoOrRedoDrawRoomV3changeWallSize(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }
            case UndoOrRedoType.DrawRoomV3_closeRoom:
                {
                    UndoOrRedoDrawRoomV3closeRoom(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }
            case UndoOrRedoType.DrawRoomV3_deletePoint:
                {
                    UndoOrRedoDrawRoomV3deletePoint(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }
            case UndoOrRedoType.DrawRoomV3_deleteWall:
                {
                    UndoOrRedoDrawRoomV3deleteWall(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }
            case UndoOrRedoType.DrawRoomV3_splitWall:
                {
                    UndoOrRedoDrawRoomV3splitWall(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }


            case UndoOrRedoType.Replace_Product:
                {
                    UndoOrRedoReplaceProduct(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }

            case UndoOrRedoType.Replace_Door:
                {
                    UndoOrRedoReplaceDoor(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }

            case UndoOrRedoType.Replace_Win:
                {
                    UndoOrRedoReplaceWin(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }

            case UndoOrRedoType.Replace_Hole:
                {
                    UndoOrRedoReplaceHole(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }

            case UndoOrRedoType.CreateChairArray:
                {
                    UndoOrRedoCreateChairArray(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }

            case UndoOrRedoType.ChangeChairArry:
                {
                    UndoOrRedoChangeChairArry(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }
            case UndoOrRedoType.SetAlign:
                {
                    UndoOrRedoSetAlign(UndoOrRedoStatus.RedoStatus, _data);
                    break;
                }
            default:
                break;
        }
    }



    /// <summary>
    /// 闭合房间撤销恢复
    /// </summary>
    /// <param name="status"></param>
    void UndoOrRedoBiHeRoom(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Closing a room restores the layout snapshot with isDrawRoomV3 left false.
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data);
        }
    }


    /// <summary>
    /// Undo removes the first free-draw point: drawing mode stays on, haveFirstPoint becomes false
    /// and its object is destroyed. Redo recreates the point at the stored firstPoint. Both
    /// directions release the lock that the dispatcher took.
    /// </summary>
    void UndoOrRedoFreeDrawAddFirstPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            DrawRoomScript.drawRoomScript.isDrawRoom = true;

            FreeDrawRoom.current.haveFirstPoint = false;
            // Destroy is deferred by Unity to the end of the frame; haveFirstPoint already reports
            // the point as gone.
            GameObject.Destroy(FreeDrawRoom.current.firstPointGObj);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            DrawRoomScript.drawRoomScript.isDrawRoom = true;
            // The position comes from the entry, stored as a copy when the step was recorded.
            FreeDrawRoom.current.createFiretOrSecondPoint(_data.firstPoint, true);
        }
        isBeginUndoOrRedo = false;
    }
    /// <summary>
    /// Undo clears the second point, starts the accurate-draw undo coroutine and recreates the
    /// first point from the entry. Redo sets the flag and starts the redo coroutine. The lock is
    /// not released in this method.
    /// </summary>
    void UndoOrRedoFreeDrawAddSecondPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            FreeDrawRoom.current.haveSecondPoint = false;
            // The coroutine is started and runs on its own; the next line executes without waiting
            // for it to finish.
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(true));
            FreeDrawRoom.current.createFiretOrSecondPoint(_data.firstPoint, true);

        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            DrawRoomScript.drawRoomScript.isDrawRoom = true;
            FreeDrawRoom.current.haveSecondPoint = true;
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(true));
        }
    }
    /// <summary>
    /// Intermediate points are handled entirely by the accurate-draw coroutines; the entry's data
    /// is not read.
    /// </summary>
    void UndoOrRedoFreeDrawAddPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(true));
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(true));
        }
    }
    /// <summary>
    /// The bool argument differs by direction: the closing undo passes true and the closing redo
    /// passes false.
    /// </summary>
    void UndoOrRedoFreeDrawBiHe(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(true));
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(false));
        }
    }

    /// <summary>
    /// A wall-length change passes false in both directions.
    /// </summary>
    void UndoOrRedoFreeDrawChangeWallLength(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(false));
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(false));
        }
    }


    /// <summary>
    /// 绘制点操作
    /// </summary>
    void UndoOrRedoDrawRoomPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data);
        }
    }
    /// <summary>
    /// 绘制矩形房间
    /// </summary>
    void UndoOrRedoDrawRectRoom(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data);
        }
    }


    /// <summary>
    /// Restores the Athena layout snapshot stored in the entry and puts the replaced layout in its
    /// place, so RedoDrawHouseV2 with the same entry goes back. Before loading, any point drawing,
    /// rectangle drawing and wall selection are ended. After the reload, openings without a 2D
    /// object on their wall are created from products fetched in one batch, and drawing resumes
    /// from the recorded last point if it was active.
    /// </summary>
    void UndoDrawHouseV2(My2DUndoAndRedoData _data, bool isDrawRoomV3 = false)
    {
        ShareMethods.shareMethods.AddLogStrMessage("UndoDrawHouseV2 begin", false);

        // Records whether point-by-point drawing was active, because EndDrawRoom turns it off and
        // it is resumed at the end.
        bool isStillhaveFirstOrSecondpoint = false;

        DrawRoomScript.drawRoomScript.UnselectedRoom();
        if (DrawRoomScript.drawRoomScript.isDrawRoom)
        {
            isStillhaveFirstOrSecondpoint = true;
            DrawRoomScript.drawRoomScript.EndDrawRoom();
        }
        if (DrawRoomScript.drawRoomScript.isDrawRectRoom)
        {
            DrawRoomScript.drawRoomScript.EndRectDrawRoom();
        }
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
        {//取消墙的   存储的gameobject的数据
            // The selected wall's related status objects are cleared before the walls they belong
            // to are rebuilt.
            WallCenterLineDrawScript.current.clearSelectWallRelationWallStatus(DrawRoomScript.drawRoomScript.currentChooseWall);
            DrawRoomScript.drawRoomScript.clearCurChooseWall();
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoDrawHouseV2 2222", false);
        // The current layout, saved before loading so it can be written into the entry afterwards.
        string nowAthenJson = DrawHouseV2SenseController.Instance.AthenaJsonStr;

        // Load the snapshot, rebuild room DTOs from it, remove the old objects, hide room points
        // and redraw every wall.
        DrawHouseV2SenseController.Instance.SetAthenaHouseLayoutSolutionByJson(_data.athenaJsonStr);
        DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
        DrawHouseV2SenseController.Instance.DeleteObj();
        ShareMethods.showOrHidden2DRoomPoint(false);
        DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList, false);

        // Collects the distinct product IDs of live, non-default openings that have a product ID,
        // so fnGetProductsByIDs fetches them all in one call. Default (isGaiaDefault) openings and
        // deleted ones are left out.
        List<string> _requestProIDList = new List<string>();
        for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
        {
            RoomWallDto _wall = ShareMethods.currentProgramData.WallList[i];
            if (_wall.IsNullOrDeleted() == false)
            {
                if (_wall.WallDoorList != null && _wall.WallDoorList.Count > 0)
                {
                    for (int j = 0; j < _wall.WallDoorList.Count; j++)
                    {
                        if (_wall.WallDoorList[j] != null && _wall.WallDoorList[j].DeleteStatus != 1 && _wall.WallDoorList[j].isGaiaDefault == false
                            && !string.IsNullOrEmpty(_wall.WallDoorList[j].doorProductID) && !_requestProIDList.Contains(_wall.WallDoorList[j].doorProductID))
                        {
                            _requestProIDList.Add(_wall.WallDoorList[j].doorProductID);
                        }
                    }
                }
                if (_wall.WallWindowList != null && _wall.WallWindowList.Count > 0)
                {
                    for (int j = 0; j < _wall.WallWindowList.Count; j++)
                    {
                        if (_wall.WallWindowList[j] != null && _wall.WallWindowList[j].DeleteStatus != 1 && _wall.WallWindowList[j].isGaiaDefault == false
                            && !string.IsNullOrEmpty(_wall.WallWindowList[j].doorProductID) && !_requestProIDList.Contains(_wall.WallWindowList[j].doorProductID))
                        {
                            _requestProIDList.Add(_wall.WallWindowList[j].doorProductID);
                        }
                    }
                }
                if (_wall.WallHoleList != null && _wall.WallHoleList.Count > 0)
                {
                    for (int j = 0; j < _wall.WallHoleList.Count; j++)
                    {
                        if (_wall.WallHoleList[j] != null && _wall.WallHoleList[j].DeleteStatus != 1 && _wall.WallHoleList[j].isGaiaDefault == false
                            && !string.IsNullOrEmpty(_wall.WallHoleList[j].doorProductID) && !_requestProIDList.Contains(_wall.WallHoleList[j].doorProductID))
                        {
                            _requestProIDList.Add(_wall.WallHoleList[j].doorProductID);
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoDrawHouseV2 3333", false);
        // One lookup table for every opening below; an ID it lacks makes GetProductDto return null
        // for that opening.
        var productsByIDsCache = CSencesController.Instance.fnGetProductsByIDs(_requestProIDList);
        // GUIDs already handled; an opening GUID met again on a later wall is skipped.
        List<string> _havaBeenCreateDoorWin = new List<string>();
        for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
        {
            RoomWallDto _wall = ShareMethods.currentProgramData.WallList[i];
            if (_wall.IsNullOrDeleted() == false)
            {
                GameObject _wall2DObj = ShareMethods.GetWallGObj(_wall);
                if (_wall.WallDoorList != null && _wall.WallDoorList.Count > 0)
                {
                    for (int j = 0; j < _wall.WallDoorList.Count; j++)
                    {
                        if (_wall.WallDoorList[j] != null && _wall.WallDoorList[j].DeleteStatus != 1 && !_havaBeenCreateDoorWin.Contains(_wall.WallDoorList[j].gUID))
                        {
                            _havaBeenCreateDoorWin.Add(_wall.WallDoorList[j].gUID);
                            // When no child named by the GUID exists under the wall object, a
                            // loading box is created from the cached product and its button image
                            // download starts. When one exists, only its position is refreshed. A
                            // product missing from the cache leaves the opening without an object.
                            if (ShareMethods.GetSubGameObjectBySubName(_wall2DObj, _wall.WallDoorList[j].gUID) == null)
                            {
                                Products _pDoor = productsByIDsCache.GetProductDto(_wall.WallDoorList[j].doorProductID);
                                if (_pDoor != null)
                                {
                                    DownloadManage.downloadManage.downloadButtonImageUrl(_pDoor.ButtonImageUrl, _pDoor);
                                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(_wall.WallDoorList[j], null, null, _pDoor);
                                }
                            }
                            else
                            {
                                ShareMethods.RefreshDoorAndWinLocationTo2D(_wall, _wall.WallDoorList[j], null, null);
                            }
                        }
                    }
                }
                if (_wall.WallWindowList != null && _wall.WallWindowList.Count > 0)
                {
                    for (int j = 0; j < _wall.WallWindowList.Count; j++)
                    {
                        if (_wall.WallWindowList[j] != null && _wall.WallWindowList[j].DeleteStatus != 1 && !_havaBeenCreateDoorWin.Contains(_wall.WallWindowList[j].gUID))
                        {
                            _havaBeenCreateDoorWin.Add(_wall.WallWindowList[j].gUID);
                            if (ShareMethods.GetSubGameObjectBySubName(_wall2DObj, _wall.WallWindowList[j].gUID) == null)
                            {
                                Products _pWin = productsByIDsCache.GetProductDto(_wall.WallWindowList[j].doorProductID);
                                if (_pWin != null)
                                {
                                    DownloadManage.downloadManage.downloadButtonImageUrl(_pWin.ButtonImageUrl, _pWin);
                                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, _wall.WallWindowList[j], null, _pWin);
                                }
                            }
                            else
                            {
                                ShareMethods.RefreshDoorAndWinLocationTo2D(_wall, null, _wall.WallWindowList[j], null);
                            }
                        }
                    }
                }
                if (_wall.WallHoleList != null && _wall.WallHoleList.Count > 0)
                {
                    for (int j = 0; j < _wall.WallHoleList.Count; j++)
                    {
                        if (_wall.WallHoleList[j] != null && _wall.WallHoleList[j].DeleteStatus != 1 && !_havaBeenCreateDoorWin.Contains(_wall.WallHoleList[j].gUID))
                        {
                            _havaBeenCreateDoorWin.Add(_wall.WallHoleList[j].gUID);
                            if (ShareMethods.GetSubGameObjectBySubName(_wall2DObj, _wall.WallHoleList[j].gUID) == null)
                            {
                                Products _pHole = productsByIDsCache.GetProductDto(_wall.WallHoleList[j].doorProductID);
                                if (_pHole != null)
                                {
                                    DownloadManage.downloadManage.downloadButtonImageUrl(_pHole.ButtonImageUrl, _pHole);
                                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, _wall.WallHoleList[j], _pHole);
                                }
                            }
                            else
                            {
                                ShareMethods.RefreshDoorAndWinLocationTo2D(_wall, null, null, _wall.WallHoleList[j]);
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoDrawHouseV2 44444", false);
        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
        // The replaced layout goes into the entry, which is what lets the same entry be replayed
        // the other way.
        _data.athenaJsonStr = nowAthenJson;
        DrawRoomScript.drawRoomScript.clearPointSelectedStatusGObj();
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
        // Drawing was interrupted, so it restarts with the recorded last point reselected as
        // origin and the last alert-mesh vertex dropped. If that point no longer exists, all
        // alert-mesh vertices are cleared. With no recorded GUID the vertices are kept.
        if (isStillhaveFirstOrSecondpoint)
        {
            DrawRoomScript.drawRoomScript.BeginDrawRoom();
            if (_data.drawRoomLastPointGUID != null)
            {
                AthenaPoint point = AthenaPoint.getAthenaPointByGUID(_data.drawRoomLastPointGUID);
                if(point != null)
                {
                    DrawRoom.RecordLastPoint(point);
                    if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
                    {
                        // The previous origin loses its highlight before the new one gets it, so
                        // only one point shows as selected.
                        DrawHouseImage.current.setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, false);
                    }
                    DrawRoomScript.drawRoomScript.gaOrigenPoint = ShareMethods.GetPointGObj(point);
                    if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
                    {
                        DrawHouseImage.current.setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, true);
                    }
                    if (DrawHouseImage.current.AlertMeshVertices.Count > 0)
                    {
                        DrawHouseImage.current.AlertMeshVertices.RemoveAt(DrawHouseImage.current.AlertMeshVertices.Count - 1);
                    }
                }
                else
                {
                    DrawHouseImage.current.AlertMeshVertices.Clear();
                }
            }

            // On iOS and Android, the anchor tip is reset only when no live point object carries a
            // DragingPoint tag and the top panel is in draw-wall mode.
            if (ShareMethods.curDeviceType == MyDeviceType.iOS || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                bool isShow = true;
                for (int j = ShareMethods.currentProgramData.PointList.Count - 1; j >= 0; j--)
                {
                    var item = ShareMethods.currentProgramData.PointList[j];
                    if (item.IsNullOrDeleted() == false)
                    {
                        if (ShareMethods.GetPointGObj(item).tag.Contains("DragingPoint"))
                        {
                            isShow = false;
                        }
                    }
                }
                if (isShow && MobileUIManager.GetWindow<MobileTopBtnPanel>() != null && MobileUIManager.GetWindow<MobileTopBtnPanel>().getOpenType() == OpenType.DrawWall)
                {
                    if (MobileUIManager.GetWindow<MobileTipPanel>() != null)
                    {
                        MobileUIManager.GetWindow<MobileTipPanel>().ResetAnchorBtnAction();
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoDrawHouseV2 55555", false);
    }

    /// <summary>
    /// Counterpart of UndoDrawHouseV2 for redo: the same teardown and snapshot swap, but openings
    /// are not recreated. When drawing was active, the point to continue from is found by comparing
    /// point lists.
    /// </summary>
    void RedoDrawHouseV2(My2DUndoAndRedoData _data, bool isDrawRoomV3 = false)
    {
        ShareMethods.shareMethods.AddLogStrMessage("RedoDrawHouseV2 11111", false);
        bool isStillhaveFirstOrSecondpoint = false;
        DrawRoomScript.drawRoomScript.UnselectedRoom();
        if (DrawRoomScript.drawRoomScript.isDrawRoom)
        {
            isStillhaveFirstOrSecondpoint = true;
            DrawRoomScript.drawRoomScript.EndDrawRoom();
        }
        if (DrawRoomScript.drawRoomScript.isDrawRectRoom)
        {
            DrawRoomScript.drawRoomScript.EndRectDrawRoom();
        }
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
        {//取消墙的   存储的gameobject的数据
            WallCenterLineDrawScript.current.clearSelectWallRelationWallStatus(DrawRoomScript.drawRoomScript.currentChooseWall);
            DrawRoomScript.drawRoomScript.clearCurChooseWall();
        }

        string nowAthenJson = DrawHouseV2SenseController.Instance.AthenaJsonStr;
        // Point lists before and after loading; the later one is read right after
        // SetAthenaHouseLayoutSolutionByJson, before room DTOs are rebuilt.
        List<AthenaPoint> nowAthenaPoints = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points;
        DrawHouseV2SenseController.Instance.SetAthenaHouseLayoutSolutionByJson(_data.athenaJsonStr);
        List<AthenaPoint> laterAthenaPoints = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points;
        DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
        DrawHouseV2SenseController.Instance.DeleteObj();
        ShareMethods.showOrHidden2DRoomPoint(false);
        DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList, false);
        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
        // The replaced layout goes into the entry, so an undo of this entry returns to it.
        _data.athenaJsonStr = nowAthenJson;
        DrawRoomScript.drawRoomScript.clearPointSelectedStatusGObj();
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
        ShareMethods.shareMethods.AddLogStrMessage("RedoDrawHouseV2 22222", false);
        if (isStillhaveFirstOrSecondpoint)
        {
            DrawRoomScript.drawRoomScript.BeginDrawRoom();
            AthenaPoint newPoint = new AthenaPoint();
            // The last point of the loaded layout that is not contained in the earlier list
            // becomes the new drawing origin and gets an alert-mesh vertex.
            foreach (var item in laterAthenaPoints)
            {
                if (!nowAthenaPoints.Contains(item))
                {
                    newPoint = item;
                }
            }
            if (newPoint != null)
            {
                DrawHouseImage.current.AlertMeshVertices.Add(newPoint.toVector3());
                DrawRoom.RecordLastPoint(newPoint);
                if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
                {
                    DrawHouseImage.current.setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, false);
                }
                DrawRoomScript.drawRoomScript.gaOrigenPoint = ShareMethods.GetPointGObj(newPoint);
                if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
                {
                    DrawHouseImage.current.setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, true);
                }
            }
            if (ShareMethods.curDeviceType == MyDeviceType.iOS || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                bool isShow = true;
                for (int j = ShareMethods.currentProgramData.PointList.Count - 1; j >= 0; j--)
                {
                    var point = ShareMethods.currentProgramData.PointList[j];
                    if (point.IsNullOrDeleted() == false)
                    {
                        GameObject _itemGobj = ShareMethods.GetPointGObj(point);
                        if (_itemGobj.tag.Contains("DragingPoint"))
                        {
                            // On mobile, a DragingPoint with exactly two related points that is
                            // not in line with them is retagged "Point" and no longer blocks the
                            // tip reset. With any other number of related points, or when the
                            // three points are in line, it still blocks.
                            bool _isPointMoveOn = true;
                            List<string> aroudPoint = point.GetAllRelationPointGUIDs();

                            if (aroudPoint.Count == 2)
                            {
                                RoomPointDto point1 = ShareMethods.GetPointDataByGUID(aroudPoint[0]);
                                RoomPointDto point2 = ShareMethods.GetPointDataByGUID(aroudPoint[1]);

                                if (point1 != null && point2 != null)
                                {
                                    if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(point1.MyV2(), point2.MyV2(), point.MyV2()))
                                    {
                                        _isPointMoveOn = false;
                                        _itemGobj.tag = "Point";
                                    }
                                }
                            }
                            if (_isPointMoveOn)
                            {
                                isShow = false;
                            }
                        }
                    }
                }

                if (isShow && MobileUIManager.GetWindow<MobileTopBtnPanel>() != null && MobileUIManager.GetWindow<MobileTopBtnPanel>().getOpenType() == OpenType.DrawWall)
                {
                    if (MobileUIManager.GetWindow<MobileTipPanel>() != null)
                    {
                        MobileUIManager.GetWindow<MobileTipPanel>().ResetAnchorBtnAction();
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoDrawHouseV2 33333", false);
    }

    /// <summary>
    /// 房间删除的撤销恢复
    /// </summary>
    void UndoOrRedoDeleteRoom(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDeleteRoom(_data, _data.delPoints, _data.delWalls, _data.delProducts);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDeleteRoom(_data, _data.delPoints, _data.delWalls, _data.delProducts);
        }
    }
    /// <summary>
    /// Undo of a room deletion. The layout snapshot is restored and point objects are reactivated.
    /// Then the deleted free-standing products, groups and BoDaXian items recorded in the entry
    /// come back. A null delPoints list is read as empty.
    /// </summary>
    void UndoDeleteRoom(My2DUndoAndRedoData _data, List<RoomPointDto> delPoints, List<RoomWallDto> delWalls, List<RoomProductDto> delPros)
    {
        UndoDrawHouseV2(_data);
        // A missing delPoints list is treated as empty.
        foreach (RoomPointDto item in delPoints ?? new List<RoomPointDto>())
        {
            GameObject point = ShareMethods.GetPointGObj(item);
            if (point != null)
            {
                point.SetActive(true);
            }
        }
        if (delPros != null && delPros.Count > 0)
        {
            List<string> proIDList = new List<string>();
            foreach (var item in delPros)
            {
                proIDList.Add(item.gUID);
            }

            foreach(var item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if(item!=null && proIDList.Contains(item.gUID))
                {
                    // Only products without a wallGUID are revived here; wall-attached products
                    // are left as they are.
                    if (item.wallGUID == null || item.wallGUID.Length == 0)
                    {
                        // Un-flagging comes first; the objects are then reactivated and the size
                        // label redrawn.
                        item.DeleteStatus = 0;
                        GameObject _proObj3d = ShareMethods.GetProduct3DGObj(item.gUID);
                        if (_proObj3d != null)
                        {
                            _proObj3d.SetActive(true);
                        }
                        GameObject pro = ShareMethods.GetProductGObj(item.gUID);
                        if (pro != null)
                        {
                            pro.SetActive(true);
                            FurnitureSize2D.Instance.SetFurnitureLabel(pro.transform, true);
                        }
                    }
                }
            }
        }
        if (_data.houseGroupProList != null && _data.houseGroupProList.Count > 0){
            List<string> groupIDList = new List<string>();
            foreach (var item in _data.houseGroupProList)
            {
                groupIDList.Add(item.GUID);
            }
            // Each stored group comes back together with its sub-products and its 2D and 3D nodes,
            // and its labels are redrawn.
            foreach(var item in ShareMethods.currentProgramData.groupProductList)
            {
                if (groupIDList.Contains(item.GUID))
                {
                    item.DeleteStatus = 0;
                    List<string> _subIDList = GroupController.Instance.GetGroupSubProduct(item);
                    if (_subIDList != null && _subIDList.Count > 0)
                    {
                        for (int i = 0; i < _subIDList.Count; i++)
                        {
                            RoomProductDto _pdto = ShareMethods.GetProductDataByGUID(_subIDList[i]);
                            if (_pdto != null)
                            {
                                _pdto.DeleteStatus = 0;
                            }
                        }
                    }
                    GameObject _group2D = GroupController.Instance.getGroupNodeObjIn2D(item.GUID);
                    GameObject _group3D = GroupController.Instance.getGroupNodeObjIn3D(item.GUID);
                    if (_group2D != null)
                    {
                        _group2D.SetActive(true);
                    }
                    if (_group3D != null)
                    {
                        _group3D.SetActive(true);
                    }
                    FurnitureSize2D.Instance.GroupSetLabels(item);
                }
            }
        }

        // BoDaXianList is read without a null test, so a stored room must carry a list here.
        if (_data.roomDto != null && _data.roomDto.BoDaXianList.Count > 0)
        {
            foreach (BoDaXianDto _bodaxian in _data.roomDto.BoDaXianList)
            {
                List<GameObject> _objs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(_bodaxian);
                for (int i = 0; i < _objs.Count; i++)
                {
                    if (_objs[i] != null)
                    {
                        _objs[i].SetActive(true);
                    }
                }
                List<Vector2> boDaXianV2s = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointsVec(_bodaxian.BoDaXianPoints);
                if (boDaXianV2s != null && boDaXianV2s.Count > 0)
                {
                    // The BoDaXian's centre, scaled by exceptNum, selects its room: the first live
                    // room for which TriangleInPolygonOuterOther is false. The item is added to
                    // that room's list, and the entry's roomDto becomes a clone of the room. When
                    // no room matches, the item stays unattached.
                    Vector2 center = ShareMethods.shareMethods.getCenterByPoints(boDaXianV2s);
                    foreach (RoomDto item in ShareMethods.currentProgramData.RoomList)
                    {
                        if (item.DeleteStatus != 1 && !ShareMethods.TriangleInPolygonOuterOther(item.WallGUIDList, new Vector2(center.x * ShareMethods.exceptNum, center.y * ShareMethods.exceptNum)))
                        {
                            _bodaxian.RoomGUID = item.gUID;
                            _bodaxian.DeleteStatus = 0;
                            item.BoDaXianList.Add(_bodaxian);
                            _data.roomDto = item.Clone(); 
                            break;
                        }
                    }
                }
            }
        }

        // Refreshes the combine button once everything is restored.
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }
    /// <summary>
    /// Redo of a room deletion. The layout snapshot is reapplied, then the recorded products, the
    /// groups and their sub-products, and the room's BoDaXian items are flagged deleted and their
    /// objects hidden or deleted. Unlike the undo, products here are matched whatever their
    /// wallGUID.
    /// </summary>
    void RedoDeleteRoom(My2DUndoAndRedoData _data, List<RoomPointDto> delPoints, List<RoomWallDto> delWalls, List<RoomProductDto> delPros)
    {
        RedoDrawHouseV2(_data);
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom begin", false);
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom delPros", false);
        if (delPros != null && delPros.Count > 0)
        {
            List<string> proIDList = new List<string>();
            foreach (var item in delPros)
            {
                proIDList.Add(item.gUID);
            }

            foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (proIDList.Contains(item.gUID))
                {
                    item.DeleteStatus = 1;
                    GameObject _product = ShareMethods.GetProductGObj(item.gUID);
                    if (_product != null)
                    {
                        // The DTO stays in the list with DeleteStatus 1, and its size label is
                        // removed.
                        ChangeProduct.Instance.DeleteFurniture(_product, false, false);
                        FurnitureSize2D.Instance.DestroyLabel(item.gUID);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom houseGroupProList", false);
        if (_data.houseGroupProList != null && _data.houseGroupProList.Count > 0)
        {
            List<string> groupIDList = new List<string>();
            foreach (var item in _data.houseGroupProList)
            {
                groupIDList.Add(item.GUID);
            }
            foreach (var item in ShareMethods.currentProgramData.groupProductList)
            {
                if (groupIDList.Contains(item.GUID))
                {
                    // The group and each of its sub-products are flagged, then both nodes are
                    // hidden and the group's labels destroyed.
                    item.DeleteStatus = 1;
                    List<string> _subIDList = GroupController.Instance.GetGroupSubProduct(item);
                    if (_subIDList != null && _subIDList.Count > 0)
                    {
                        for (int i = 0; i < _subIDList.Count; i++)
                        {
                            RoomProductDto _pdto = ShareMethods.GetProductDataByGUID(_subIDList[i]);
                            if (_pdto != null)
                            {
                                _pdto.DeleteStatus =1 ;
                            }
                        }
                    }
                    GameObject _group2D = GroupController.Instance.getGroupNodeObjIn2D(item.GUID);
                    GameObject _group3D = GroupController.Instance.getGroupNodeObjIn3D(item.GUID);
                    if (_group2D != null)
                    {
                        _group2D.SetActive(false);
                    }
                    if (_group3D != null)
                    {
                        _group3D.SetActive(false);
                    }
                    FurnitureSize2D.Instance.GroupDestroyLabel(item);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom roomDto", false);
        if (_data.roomDto != null && _data.roomDto.BoDaXianList.Count > 0)
        {
            foreach (BoDaXianDto _bodaxian in _data.roomDto.BoDaXianList)
            {
                // Flagged in the entry's copy of the room; the objects are found from that copy
                // and hidden.
                _bodaxian.DeleteStatus = 1;
                List<GameObject> _objs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(_bodaxian, false);
                for (int i = 0; i < _objs.Count; i++)
                {
                    if (_objs[i] != null)
                    {
                        _objs[i].SetActive(false);
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom end", false);
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    #region 墙地顶的撤销恢复
    /// <summary>
    /// Puts the stored room's floor texture back on the live room: none resets the floor, a
    /// texture product is loaded onto the 2D floor. The room's current texture ID is copied into
    /// the stored DTO, so the next call sees it.
    /// </summary>
    void UndoOrRedoAddFloor(RoomDto room)
    {
        // Product for the stored texture, looked up before the stored ID is overwritten below. A
        // null or empty ID means no texture.
        Products pro = null;
        if (room.floorTextureID != null && room.floorTextureID.Length > 0)
        {
            pro = CSencesController.Instance.fnGetProducts(room.floorTextureID);
        }
        RoomDto _curRoom = null;
        foreach (RoomDto item in ShareMethods.currentProgramData.RoomList)
        {
            // The test reads the stored room's DeleteStatus, not the item's. A stored room flagged
            // deleted never matches, so the method returns without change.
            if (room.DeleteStatus != 1 && item.gUID == room.gUID)
            {
                room.floorTextureID = item.floorTextureID;
                _curRoom = item;
                break;
            }
        }
        GameObject floorObj = ShareMethods.GetFloorGObj(room.gUID);
        if (_curRoom == null)
        {
            return;
        }
        // Example: stored ID A and live B → the live room gets A and the entry now holds B. A null
        // stored ID resets the floor material, and the entry takes the live ID.
        if (pro == null)
        {
            _curRoom.floorTextureID = null;
            ChangeFloorMaterial.changeFloorMaterial(floorObj, _curRoom);
        }
        else
        {
            _curRoom.floorTextureID = pro.ID;
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBoxIn2D(_curRoom, pro);
        }
    }
    #endregion

    #region 家具的撤销恢复
    /// <summary>
    /// Undo flags the added product deleted and removes its objects; redo un-flags it and
    /// reactivates its objects.
    /// </summary>
    void UndoOrRedoAddFurniture(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        RoomProductDto _proDto = _data.productDto;
        RoomProductDto lastBeddingDto = _data.lastBeddingDto;//新添加的床单

        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoAddFurniture(_proDto, lastBeddingDto);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoAddFurniture(_proDto, lastBeddingDto);
        }

    }
    /// <summary>
    /// Matches by GUID against every live DTO. Pending 2D, 3D and waiting loading entries for the
    /// GUID are destroyed as well, so no loading box for it remains.
    /// </summary>
    void UndoAddFurniture(RoomProductDto _proDto, RoomProductDto lastBeding)
    {
        if (_proDto != null)
        {
            foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (_proDto.gUID == item.gUID)
                {
                    item.DeleteStatus = 1;
                    GameObject pro = ShareMethods.GetProductGObj(item.gUID);
                    if (pro != null)
                    {
                        ChangeProduct.Instance.DeleteFurniture(pro, false, false);
                        DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Destroy(_proDto.gUID);
                        DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy(_proDto.gUID);
                        DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Destroy(_proDto.gUID);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reactivates the existing 2D and 3D objects for the GUID and restores the size label; nothing
    /// is recreated.
    /// </summary>
    void RedoAddFurniture(RoomProductDto _proDto, RoomProductDto lastBeding)
    {
        if (_proDto != null)
        {
            foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (_proDto.gUID == item.gUID)
                {
                    item.DeleteStatus = 0;
                    GameObject _product3d = ShareMethods.GetProduct3DGObj(item.gUID);
                    if (_product3d != null)
                    {
                        _product3d.SetActive(true);
                    }
                    GameObject pro = ShareMethods.GetProductGObj(item.gUID);
                    if (pro != null)
                    {
                        pro.SetActive(true);
                        FurnitureSize2D.Instance.SetFurnitureLabel(pro.transform, true);
                    }
                }
            }
        }
    }
    #endregion

    #region 门窗替换的撤销恢复

    void UndoOrRedoReplaceDoorOrWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoReplaceDoorOrWin(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoReplaceDoorOrWin(_data);
        }
    }
    /// <summary>
    /// Swaps the opening's identity (name, product ID, isGaiaDefault and originalSize) between the
    /// entry and the live DTO, then rebuilds its objects. Only the first non-null of doorDto,
    /// winDto and holeDto is handled. The wall is found by wallGUID, or by backWallGUID when
    /// wallGUID is null.
    /// </summary>
    void UndoReplaceDoorOrWin(My2DUndoAndRedoData _data)
    {
        if (_data.doorDto != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("UndoReplaceDoorOrWin _data.doorDto != null", false);
            RoomWallDto _wall = null;
            if (_data.doorDto.wallGUID != null)
            {
                _wall = ShareMethods.GetWallDataByGUID(_data.doorDto.wallGUID);
            }
            else
            {
                if (_data.doorDto.backWallGUID != null)
                {
                    _wall = ShareMethods.GetWallDataByGUID(_data.doorDto.backWallGUID);
                }
            }
            if (_wall != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("UndoReplaceDoorOrWin _data.doorDto != null _wall != null", false);
                RoomWallDoorDto _doorDto = null;//当前的门

                RoomWallDoorDto _bef_doorDto = null;//替换之前的门
                foreach (RoomWallDoorDto item in _wall.WallDoorList)
                {
                    if (item.gUID == _data.doorDto.gUID)
                    {
                        // Clone of the live DTO taken before it is overwritten. It becomes the
                        // entry at the end, so the next replay switches back.
                        _bef_doorDto = item.Clone();
                        _doorDto = item;
                        break;
                    }
                }
                if (_doorDto != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("UndoReplaceDoorOrWin _data.doorDto != null _wall != null _curDoor != null", false);
                    _doorDto.name = _data.doorDto.name;
                    _doorDto.doorProductID = _data.doorDto.doorProductID;
                    _doorDto.isGaiaDefault = _data.doorDto.isGaiaDefault;
                    _doorDto.originalSize = _data.doorDto.originalSize;
                    // Objects are named after the GUID; the 3D object carries the "_3D" suffix.
                    string _doorObjName_3d = _data.doorDto.gUID + "_3D"; // 这个是门的唯一名字
                    // The 2D object of a default opening sits under accurateDraw2DParent; other
                    // openings are found through GetWinAndDoor2DGObj by their 3D name.
                    if (_bef_doorDto.isGaiaDefault)//当前替换之前的门是洞口
                    {
                        GameObject _doorObjIn2D = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, _data.doorDto.gUID);
                        if (_doorObjIn2D != null)
                        {
                            Object.Destroy(_doorObjIn2D);
                        }
                    }
                    else//替换之前的门不是洞口
                    {
                        GameObject _doorObjIn2D = ShareMethods.GetWinAndDoor2DGObj(_doorObjName_3d, false);
                        if (_doorObjIn2D != null)
                        {
                            Object.Destroy(_doorObjIn2D);
                        }
                    }
                    GameObject _doorObj3D = GameObject.Find(_doorObjName_3d);//当前替换之前的门的3D模型
                    if (_doorObj3D != null)
                    {
                        Object.Destroy(_doorObj3D);
                    }

                    // Default openings are redrawn as double-face attachments on the Gaia wall;
                    // other openings get a loading box for their product.
                    if (_doorDto.isGaiaDefault)//如果当前的门是原来墙体上的洞口
                    {
                        var _doubleDoor = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_doorDto.gUID);
                        if (_doubleDoor != null)
                        {
                            GaiaWall _gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);
                            AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(_doubleDoor, _gaiaWall);//在墙体的物体上放Attachments
                        }
                    }
                    else
                    {
                        Products attProduct = CSencesController.Instance.fnGetProducts(_data.doorDto.doorProductID);
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(_doorDto, null, null, attProduct);
                    }
                    // From here on, the entry describes the opening as it was before this call.
                    _data.doorDto = _bef_doorDto;
                }
            }
        }
        else
        if (_data.winDto != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("UndoReplaceDoorOrWin _data.winDto != null", false);
            RoomWallDto _wall = null;
            if (_data.winDto.wallGUID != null)
            {
                _wall = ShareMethods.GetWallDataByGUID(_data.winDto.wallGUID);
            }
            else
            {
                if (_data.winDto.backWallGUID != null)
                {
                    _wall = ShareMethods.GetWallDataByGUID(_data.winDto.backWallGUID);
                }
            }
            if (_wall != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("UndoReplaceDoorOrWin _data.winDto != null _wall != null", false);

                RoomWallWindowDto _winDto = null;//当前窗体
                RoomWallWindowDto _bef_winDto = null;//替换之前的窗
                foreach (RoomWallWindowDto item in _wall.WallWindowList)
                {
                    if (item.gUID == _data.winDto.gUID)
                    {
                        _bef_winDto = item.Clone();
                        _winDto = item;
                        break;
                    }
                }
                if (_winDto != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("UndoReplaceDoorOrWin _data.winDto != null _wall != null _curWin != null", false);

                    _winDto.name = _data.winDto.name;
                    _winDto.doorProductID = _data.winDto.doorProductID;
                    _winDto.isGaiaDefault = _data.winDto.isGaiaDefault;
                    _winDto.originalSize = _data.winDto.originalSize;
                    // Window version of the door branch above. The 2D object is always looked up
                    // by its 3D name, whatever kind the window was before.
                    string _winObjName_3d = _data.winDto.gUID + "_3D"; // 这个是窗的唯一名字
                    //生成之前删除
                    GameObject _winObjIn2D = ShareMethods.GetWinAndDoor2DGObj(_winObjName_3d, false);
                    if (_winObjIn2D != null)
                    {
                        Object.Destroy(_winObjIn2D);
                    }
                    GameObject _winObj3D = GameObject.Find(_winObjName_3d);//当前替换之前的窗的3D模型
                    if (_winObj3D != null)
                    {
                        Object.Destroy(_winObj3D);
                    }


                    if (_winDto.isGaiaDefault)
                    {
                        var _doubleWin = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_winDto.gUID);
                        if (_doubleWin != null)
                        {
                            GaiaWall _gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);
                            AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(_doubleWin, _gaiaWall);
                        }
                    }
                    else
                    {
                        Products attProduct = CSencesController.Instance.fnGetProducts(_data.winDto.doorProductID);
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, _winDto, null, attProduct);
                    }
                    _data.winDto = _bef_winDto;
                }
            }
        }
        else
        if (_data.holeDto != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("UndoReplaceDoorOrWin _data.holeDto != null", false);
            RoomWallDto _wall = null;
            if (_data.holeDto.wallGUID != null)
            {
                _wall = ShareMethods.GetWallDataByGUID(_data.holeDto.wallGUID);
            }
            else
            {
                if (_data.holeDto.backWallGUID != null)
                {
                    _wall = ShareMethods.GetWallDataByGUID(_data.holeDto.backWallGUID);
                }
            }
            if (_wall != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("UndoReplaceDoorOrWin _data.holeDto != null _wall != null", false);

                RoomWallHoleDto _holeDto = null;//当前门窗洞
                RoomWallHoleDto _bef_holeDto = null;//替换之前的门窗洞
                foreach (RoomWallHoleDto item in _wall.WallHoleList)
                {
                    if (item.gUID == _data.holeDto.gUID)
                    {
                        _bef_holeDto = item.Clone();
                        _holeDto = item;
                        break;
                    }
                }
                if (_holeDto != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("UndoReplaceDoorOrWin _data.holeDto != null _wall != null _curHole != null", false);
                    _holeDto.name = _data.holeDto.name;
                    _holeDto.doorProductID = _data.holeDto.doorProductID;
                    _holeDto.isGaiaDefault = _data.holeDto.isGaiaDefault;
                    _holeDto.originalSize = _data.holeDto.originalSize;
                    // The hole branch also looks up the 2D object by its 3D name only.
                    string _holeObjName_3d = _data.holeDto.gUID + "_3D"; // 这个是门窗洞的唯一名字
                    //生成之前删除
                    GameObject _holeObjIn2D = ShareMethods.GetWinAndDoor2DGObj(_holeObjName_3d, false);
                    if (_holeObjIn2D)
                    {
                        Object.Destroy(_holeObjIn2D);
                    }
                    GameObject _holeObj3D = GameObject.Find(_holeObjName_3d);//当前替换之前的门窗洞的3D模型
                    if (_holeObj3D)
                    {
                        Object.Destroy(_holeObj3D);
                    }


                    if (_holeDto.isGaiaDefault)
                    {
                        var _doubleHole = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_holeDto.gUID);
                        if (_doubleHole != null)
                        {
                            GaiaWall _gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);
                            AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(_doubleHole, _gaiaWall);
                        }
                    }
                    else
                    {
                        Products attProduct = CSencesController.Instance.fnGetProducts(_data.holeDto.doorProductID);
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, _holeDto, attProduct);
                    }
                    _data.holeDto = _bef_holeDto;
                }
            }
        }
    }
    /// <summary>
    /// The same identity swap as UndoReplaceDoorOrWin in the redo direction. Object.Destroy is
    /// called directly on the lookup results.
    /// </summary>
    void RedoReplaceDoorOrWin(My2DUndoAndRedoData _data)
    {
        if (_data.doorDto != null)
        {
            RoomWallDto _wall = null;
            if (_data.doorDto.wallGUID != null)
            {
                _wall = ShareMethods.GetWallDataByGUID(_data.doorDto.wallGUID);
            }
            else
            {
                if (_data.doorDto.backWallGUID != null)
                {
                    _wall = ShareMethods.GetWallDataByGUID(_data.doorDto.backWallGUID);
                }
            }
            if (_wall != null)
            {
                RoomWallDoorDto _doorDto = null;//当前门
                RoomWallDoorDto _bef_doorDto = null;//替换之前的门
                foreach (RoomWallDoorDto item in _wall.WallDoorList)
                {
                    if (item.gUID == _data.doorDto.gUID)
                    {
                        _bef_doorDto = item.Clone();
                        _doorDto = item;
                        break;
                    }
                }
                _doorDto.name = _data.doorDto.name;
                _doorDto.doorProductID = _data.doorDto.doorProductID;
                _doorDto.isGaiaDefault = _data.doorDto.isGaiaDefault;
                _doorDto.originalSize = _data.doorDto.originalSize;
                string _doorObjName_3d = _data.doorDto.gUID + "_3D"; // 这个是门的唯一名字
                //生成之前删除
                if (_bef_doorDto.isGaiaDefault)
                {
                    // Chooses where to find the old 2D object from the kind the opening was before
                    // this call.
                    Object.Destroy(ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, _data.doorDto.gUID));
                }
                else
                {
                    Object.Destroy(ShareMethods.GetWinAndDoor2DGObj(_doorObjName_3d, false));
                }
                Object.Destroy(GameObject.Find(_doorObjName_3d));//当前替换之前的门的3D模型

                if (_doorDto.isGaiaDefault)
                {
                    var _doubleDoor = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_doorDto.gUID);
                    if (_doubleDoor != null)
                    {
                        GaiaWall _gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);
                        AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(_doubleDoor, _gaiaWall);//在墙体的物体上放Attachments
                    }
                }
                else
                {
                    Products attProduct = CSencesController.Instance.fnGetProducts(_data.doorDto.doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(_doorDto, null, null, attProduct);
                }
                // The entry now holds the state just replaced, ready for the next undo.
                _data.doorDto = _bef_doorDto;
            }
        }
        else if (_data.winDto != null)
        {
            RoomWallDto _wall = null;
            if (_data.winDto.wallGUID != null)
            {
                _wall = ShareMethods.GetWallDataByGUID(_data.winDto.wallGUID);
            }
            else
            {
                if (_data.winDto.backWallGUID != null)
                {
                    _wall = ShareMethods.GetWallDataByGUID(_data.winDto.backWallGUID);
                }
            }
            if (_wall != null)
            {
                RoomWallWindowDto _winDto = null;//当前窗
                RoomWallWindowDto _bef_winDto = null;//替换之前的窗
                foreach (RoomWallWindowDto item in _wall.WallWindowList)
                {
                    if (item.gUID == _data.winDto.gUID)
                    {
                        _bef_winDto = item.Clone();
                        _winDto = item;
                        break;
                    }
                }

                _winDto.name = _data.winDto.name;
                _winDto.doorProductID = _data.winDto.doorProductID;
                _winDto.isGaiaDefault = _data.winDto.isGaiaDefault;
                _winDto.originalSize = _data.winDto.originalSize;
                string _winObjName_3d = _data.winDto.gUID + "_3D"; // 这个是窗的唯一名字
                //生成之前删除
                if (_bef_winDto.isGaiaDefault)
                {
                    Object.Destroy(ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, _data.winDto.gUID));
                }
                else
                {
                    Object.Destroy(ShareMethods.GetWinAndDoor2DGObj(_winObjName_3d, false));
                }
                Object.Destroy(GameObject.Find(_winObjName_3d));//当前替换之前的窗的3D模型

                if (_winDto.isGaiaDefault)
                {
                    var _doubleWin = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_winDto.gUID);
                    if (_doubleWin != null)
                    {
                        GaiaWall _gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);
                        AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(_doubleWin, _gaiaWall);//在墙体的物体上放Attachments
                    }
                }
                else
                {
                    Products attProduct = CSencesController.Instance.fnGetProducts(_data.winDto.doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, _winDto, null, attProduct);
                }
                _data.winDto = _bef_winDto;
            }
        }
        else if (_data.holeDto != null)
        {
            RoomWallDto _wall = null;
            if (_data.holeDto.wallGUID != null)
            {
                _wall = ShareMethods.GetWallDataByGUID(_data.holeDto.wallGUID);
            }
            else
            {
                if (_data.holeDto.backWallGUID != null)
                {
                    _wall = ShareMethods.GetWallDataByGUID(_data.holeDto.backWallGUID);
                }
            }
            if (_wall != null)
            {
                RoomWallHoleDto _holeDto = null;//当前门窗洞
                RoomWallHoleDto _bef_holeDto = null;//替换之前的门窗洞
                foreach (RoomWallHoleDto item in _wall.WallHoleList)
                {
                    if (item.gUID == _data.holeDto.gUID)
                    {
                        _bef_holeDto = item.Clone();
                        _holeDto = item;
                        break;
                    }
                }
                _holeDto.name = _data.holeDto.name;
                _holeDto.doorProductID = _data.holeDto.doorProductID;
                _holeDto.isGaiaDefault = _data.holeDto.isGaiaDefault;
                _holeDto.originalSize = _data.holeDto.originalSize;
                string _holeObjName_3d = _data.holeDto.gUID + "_3D"; // 这个是门窗洞的唯一名字
                //生成之前删除
                Object.Destroy(ShareMethods.GetWinAndDoor2DGObj(_holeObjName_3d, false));
                Object.Destroy(GameObject.Find(_holeObjName_3d));//当前替换之前的门窗洞的3D模型

                if (_holeDto.isGaiaDefault)
                {
                    var _doubleHole = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_holeDto.gUID);
                    if (_doubleHole != null)
                    {
                        GaiaWall _gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);
                        AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(_doubleHole, _gaiaWall);//在墙体的物体上放Attachments
                    }
                }
                else
                {
                    Products attProduct = CSencesController.Instance.fnGetProducts(_data.holeDto.doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, _holeDto, attProduct);
                }
                _data.holeDto = _bef_holeDto;
            }
        }
    }
    #endregion

    #region 门窗添加的撤销恢复
    void UndoOrRedoAddDoorOrWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoAddDoorOrWin(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoAddDoorOrWin(_data);
        }
    }
    /// <summary>
    /// Undo of adding an opening: it is deleted through ChangeDoorWin by its GUID, and any pending
    /// load is dropped. With no opening DTO in the entry, the name stays empty.
    /// </summary>
    void UndoAddDoorOrWin(My2DUndoAndRedoData _data)
    {
        string _delObjName = "";
        if (_data.doorDto != null)
        {
            _delObjName = _data.doorDto.gUID;
        }
        else if (_data.winDto != null)
        {
            _delObjName = _data.winDto.gUID;
        }
        else if (_data.holeDto != null)
        {
            _delObjName = _data.holeDto.gUID;
        }
        cChangeDoorWin.delete_DoorAndWindow(_delObjName);
        // A waiting load for the GUID is removed, so no loading entry is left for the deleted
        // opening.
        if (DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(_delObjName))
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Remove(_delObjName);
        }
    }
    /// <summary>
    /// Redo of adding an opening: the live DTO is un-flagged, its "_3D" object reactivated and the
    /// wall's opening mesh rebuilt through CreateWinAndDoorWallMesh.
    /// </summary>
    void RedoAddDoorOrWin(My2DUndoAndRedoData _data)
    {
        RoomWallDto _wall = null;
        if (_data.doorDto != null)
        {
            RoomWallDoorDto _doorDto = null;
            ShareMethods.GetDoorInWall(_data.doorDto.gUID, out _wall, out _doorDto);
            if (_doorDto != null)
            {
                _doorDto.DeleteStatus = 0;
                GameObject door3DGObj = ShareMethods.GetWinAndDoor2DGObj(_data.doorDto.gUID + "_3D", false);
                if (door3DGObj != null)
                {
                    door3DGObj.SetActive(true);
                }
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wall);
            }
        }
        else if (_data.winDto != null)
        {
            RoomWallWindowDto _winDto = null;
            ShareMethods.GetWindowInWall(_data.winDto.gUID, out _wall, out _winDto);
            if (_winDto != null)
            {
                _winDto.DeleteStatus = 0;
                GameObject win3DGObj = ShareMethods.GetWinAndDoor2DGObj(_data.winDto.gUID + "_3D", false);
                if (win3DGObj != null)
                {
                    win3DGObj.SetActive(true);
                }
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wall);
            }
        }
        else if (_data.holeDto != null)
        {
            RoomWallHoleDto _holeDto = null;
            ShareMethods.GetHoleInWall(_data.holeDto.gUID, out _wall, out _holeDto);
            if (_holeDto != null)
            {
                _holeDto.DeleteStatus = 0;
                GameObject hole2DGObj = ShareMethods.GetWinAndDoor2DGObj(_data.holeDto.gUID + "_3D", false);//洞的3d物体也是建立在BG下
                if (hole2DGObj != null)
                {
                    hole2DGObj.SetActive(true);
                }
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wall);
            }
        }
    }
    #endregion

    #region 门窗移动的撤销恢复
    /// <summary>
    /// Self-inverse move of an opening. distanceFromStart, marginFloor and wallGUID are swapped
    /// between the entry and the live DTO; the live DTO moves to the target wall's list when the
    /// wall changes; its 2D and 3D objects are re-parented, resized and placed. Example: stored
    /// wall W1 at 100 and live on W2 at 300 → the live opening moves to W1 at 100, and the entry
    /// now says W2 at 300. The status argument is not read.
    /// </summary>
    void UndoOrRedoMoveDoorOrWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        RoomWallDto _befWall = null;
        RoomWallDto _wall = null;
        GameObject win3DGObj = null;
        GameObject win2DGObj = null;
        if (_data.doorDto != null)//当前门或窗的墙体
        {
            ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMoveDoorOrWin doorDto", false);
            RoomWallDoorDto _doorDtoInData;//当前门
            // _befWall is the wall that holds the opening now; if either lookup fails, the method
            // returns.
            ShareMethods.GetDoorInWall(_data.doorDto.gUID, out _befWall, out _doorDtoInData);
            if (_doorDtoInData == null || _befWall == null)
            {
                return;
            }

            double bef_disFromStart = _data.doorDto.distanceFromStart;
            double bef_marginFloor = _data.doorDto.marginFloor;

            // The target wall comes from the entry's wallGUID, read before that field is
            // overwritten below.
            _wall = ShareMethods.GetWallDataByGUID(_data.doorDto.wallGUID);//判定移动门或窗的时候是否将其移动至了其他墙体上

            // The entry takes the live placement and the live opening's current wall.
            _data.doorDto.distanceFromStart = _doorDtoInData.distanceFromStart;
            _data.doorDto.marginFloor = _doorDtoInData.marginFloor;
            _data.doorDto.wallGUID = _befWall.gUID;

            _doorDtoInData.distanceFromStart = bef_disFromStart;
            _doorDtoInData.marginFloor = bef_marginFloor;

            Vector2 _doorSetPos = Vector2.zero;

            if (_wall != null)
            {
                // Plan position of the point distanceFromStart along the target wall.
                _doorSetPos = ShareMethods.GetDisStartPointLocation(_wall.gUID, _doorDtoInData.distanceFromStart);
                _doorDtoInData.wallGUID = _wall.gUID;
            }
            ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMoveDoorOrWin doorDto 1", false);

            RoomPointDto searchP_X = null;
            RoomPointDto searchP_Z = null;
            ShareMethods.GetWallBeginAndEndPoint(_wall, out searchP_X, out searchP_Z);

            if (searchP_X == null || searchP_Z == null)
            {
                return;
            }

            Vector2 v2_x = new Vector2((float)searchP_X.x, (float)searchP_X.y);
            Vector2 v2_z = new Vector2((float)searchP_Z.x, (float)searchP_Z.y);
            // Direction of the wall from its start point to its end point; the 2D object is
            // rotated by this angle plus 180 degrees.
            float rotationAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(v2_x, v2_z);

            //如果在不同墙将数据进行移动
            if (_befWall.gUID != _wall.gUID)
            {
                // Moved between the wall lists only when the wall actually changes; the Contains
                // tests prevent double entries.
                if (_befWall.WallDoorList.Contains(_doorDtoInData))
                {
                    _befWall.WallDoorList.Remove(_doorDtoInData);
                }
                if (!_wall.WallDoorList.Contains(_doorDtoInData))
                {
                    _wall.WallDoorList.Add(_doorDtoInData);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMoveDoorOrWin doorDto 2", false);
            GameObject wallObjIn2D = ShareMethods.GetWallGObj(_wall);
            win2DGObj = ShareMethods.GetWinAndDoor2DGObj(_doorDtoInData.gUID, false);
            if (win2DGObj != null)
            {
                if (wallObjIn2D != null)
                {
                    win2DGObj.transform.parent = wallObjIn2D.transform;

                    Products attProduct = CSencesController.Instance.fnGetProducts(_data.doorDto.doorProductID);
                    if (attProduct != null)
                    {
                        // Parts 0 and 1 of realSize, truncated to int, and the wall thickness size
                        // the top-view image.
                        string[] _realSize = _data.doorDto.realSize.Split('_');
                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage_New(ref win2DGObj, attProduct.CategoryID, (int)float.Parse(_realSize[0]), (int)float.Parse(_realSize[1]), _wall.thickness);
                    }
                }
                // The 2D z holds marginFloor.
                win2DGObj.transform.localPosition = new Vector3(_doorSetPos.x, _doorSetPos.y, (float)_doorDtoInData.marginFloor);
                win2DGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotationAngle + 180));
            }

            //门窗3D模型
            win3DGObj = ShareMethods.GetWinAndDoor3DGObj(_doorDtoInData.gUID, null);
            if (win3DGObj != null)
            {
                GameObject wallObjIn3D = ShareMethods.GetWall3DGObj(_wall);
                if (wallObjIn3D != null)
                {
                    win3DGObj.transform.parent = wallObjIn3D.transform;
                    // 3D local position: the plan coordinates and marginFloor are each divided by
                    // exceptNum.
                    win3DGObj.transform.localPosition = new Vector3(_doorSetPos.x / ShareMethods.exceptNum, (float)_doorDtoInData.marginFloor / ShareMethods.exceptNum, _doorSetPos.y / ShareMethods.exceptNum);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMoveDoorOrWin doorDto end", false);
        }
        else if (_data.winDto != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMoveDoorOrWin winDto 1", false);
            RoomWallWindowDto _winDtoInData;//当前窗
            ShareMethods.GetWindowInWall(_data.winDto.gUID, out _befWall, out _winDtoInData);
            if (_winDtoInData == null || _befWall == null)
            {
                return;
            }

            double bef_disFromStart = _data.winDto.distanceFromStart;
            double bef_marginFloor = _data.winDto.marginFloor;

            _wall = ShareMethods.GetWallDataByGUID(_data.winDto.wallGUID);

            _data.winDto.distanceFromStart = _winDtoInData.distanceFromStart;
            _data.winDto.marginFloor = _winDtoInData.marginFloor;
            _data.winDto.wallGUID = _befWall.gUID;

            _winDtoInData.distanceFromStart = bef_disFromStart;
            _winDtoInData.marginFloor = bef_marginFloor;

            Vector2 _winSetPos = Vector2.zero;

            if (_wall != null)
            {
                _winSetPos = ShareMethods.GetDisStartPointLocation(_wall.gUID, _winDtoInData.distanceFromStart);
                _winDtoInData.wallGUID = _wall.gUID;
            }
            ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMoveDoorOrWin winDto 2", false);
            RoomPointDto searchP_X = null;
            RoomPointDto searchP_Z = null;
            ShareMethods.GetWallBeginAndEndPoint(_wall, out searchP_X, out searchP_Z);
            if (searchP_X == null || searchP_Z == null)
            {
                return;
            }
            Vector2 v2_x = new Vector2((float)searchP_X.x, (float)searchP_X.y);
            Vector2 v2_z = new Vector2((float)searchP_Z.x, (float)searchP_Z.y);
            float rotationAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(v2_x, v2_z);

            //如果在不同墙将数据进行移动
            if (_befWall.gUID != _wall.gUID)
            {
                if (_befWall.WallWindowList.Contains(_winDtoInData))
                {
                    _befWall.WallWindowList.Remove(_winDtoInData);
                }
                if (!_wall.WallWindowList.Contains(_winDtoInData))
                {
                    _wall.WallWindowList.Add(_winDtoInData);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMoveDoorOrWin winDto 3", false);
            GameObject wallObjIn2D = ShareMethods.GetWallGObj(_wall);
            win2DGObj = ShareMethods.GetWinAndDoor2DGObj(_winDtoInData.gUID, false);
            if (win2DGObj != null)
            {

                if (wallObjIn2D != null)
                {
                    win2DGObj.transform.parent = wallObjIn2D.transform;
                    Products attProduct = CSencesController.Instance.fnGetProducts(_data.winDto.doorProductID);
                    if (attProduct != null)
                    {
                        string[] _realSize = _data.winDto.realSize.Split('_');
                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage_New(ref win2DGObj, attProduct.CategoryID, (int)float.Parse(_realSize[0]), (int)float.Parse(_realSize[1]), _wall.thickness);
                    }
                }
                win2DGObj.transform.localPosition = new Vector3(_winSetPos.x, _winSetPos.y, (float)_winDtoInData.marginFloor);
                win2DGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotationAngle + 180));
            }

            //门窗3D模型
            win3DGObj = ShareMethods.GetWinAndDoor3DGObj(_winDtoInData.gUID, null);
            if (win3DGObj != null)
            {
                GameObject wallObjIn3D = ShareMethods.GetWall3DGObj(_wall);
                // In the window branch, the 3D object is re-parented without a null test on the
                // wall's 3D object.
                win3DGObj.transform.parent = wallObjIn3D.transform;
                win3DGObj.transform.localPosition = new Vector3(_winSetPos.x / ShareMethods.exceptNum, (float)_winDtoInData.marginFloor / ShareMethods.exceptNum, _winSetPos.y / ShareMethods.exceptNum);
            }
            ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMoveDoorOrWin winDto end", false);
        }
        else if (_data.holeDto != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMoveDoorOrWin holeDto 1", false);
            RoomWallHoleDto _holeDtoInData;//当前门窗洞
            ShareMethods.GetHoleInWall(_data.holeDto.gUID, out _befWall, out _holeDtoInData);
            if (_holeDtoInData == null || _befWall == null)
            {
                return;
            }

            double bef_disFromStart = _data.holeDto.distanceFromStart;
            double bef_marginFloor = _data.holeDto.marginFloor;

            _wall = ShareMethods.GetWallDataByGUID(_data.holeDto.wallGUID);
            ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMoveDoorOrWin holeDto 2", false);
            _data.holeDto.distanceFromStart = _holeDtoInData.distanceFromStart;
            _data.holeDto.marginFloor = _holeDtoInData.marginFloor;
            _data.holeDto.wallGUID = _befWall.gUID;

            _holeDtoInData.distanceFromStart = bef_disFromStart;
            _holeDtoInData.marginFloor = bef_marginFloor;

            Vector2 _holeSetPos = Vector2.zero;

            if (_wall != null)
            {
                _holeDtoInData.wallGUID = _wall.gUID;
                _holeSetPos = ShareMethods.GetDisStartPointLocation(_wall.gUID, _holeDtoInData.distanceFromStart);
            }
            RoomPointDto searchP_X = null;
            RoomPointDto searchP_Z = null;
            ShareMethods.GetWallBeginAndEndPoint(_wall, out searchP_X, out searchP_Z);
            if (searchP_X == null || searchP_Z == null)
            {
                return;
            }
            ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMoveDoorOrWin holeDto 3", false);
            Vector2 v2_x = new Vector2((float)searchP_X.x, (float)searchP_X.y);
            Vector2 v2_z = new Vector2((float)searchP_Z.x, (float)searchP_Z.y);
            float rotationAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(v2_x, v2_z);

            //如果在不同墙将数据进行移动
            if (_befWall.gUID != _wall.gUID)
            {
                if (_befWall.WallHoleList.Contains(_holeDtoInData))
                {
                    _befWall.WallHoleList.Remove(_holeDtoInData);
                }
                if (!_wall.WallHoleList.Contains(_holeDtoInData))
                {
                    _wall.WallHoleList.Add(_holeDtoInData);
                }
            }



            GameObject wallObjIn2D = ShareMethods.GetWallGObj(_wall);
            win2DGObj = ShareMethods.GetWinAndDoor2DGObj(_holeDtoInData.gUID, false);
            if (win2DGObj != null)
            {

                if (wallObjIn2D != null)
                {
                    Products attProduct = CSencesController.Instance.fnGetProducts(_data.holeDto.doorProductID);
                    if (attProduct != null)
                    {
                        string[] _realSize = _data.holeDto.realSize.Split('_');
                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage_New(ref win2DGObj, attProduct.CategoryID, (int)float.Parse(_realSize[0]), (int)float.Parse(_realSize[1]), _wall.thickness);
                    }
                    // In the hole branch, the top image is updated before re-parenting; in the
                    // door and window branches, re-parenting comes first.
                    win2DGObj.transform.parent = wallObjIn2D.transform;
                }
                win2DGObj.transform.localPosition = new Vector3(_holeSetPos.x, _holeSetPos.y, (float)_holeDtoInData.marginFloor);
                win2DGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotationAngle + 180));
            }


            ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMoveDoorOrWin holeDto 4", false);
            //门窗3D模型
            win3DGObj = ShareMethods.GetWinAndDoor3DGObj(_holeDtoInData.gUID, null);
            if (win3DGObj != null)
            {
                GameObject wallObjIn3D = ShareMethods.GetWall3DGObj(_wall);
                win3DGObj.transform.parent = wallObjIn3D.transform;
                win3DGObj.transform.localPosition = new Vector3(_holeSetPos.x / ShareMethods.exceptNum, (float)_holeDtoInData.marginFloor / ShareMethods.exceptNum, _holeSetPos.y / ShareMethods.exceptNum);
            }
            ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMoveDoorOrWin holeDto end", false);
        }

        // The wall size display is turned off, then the target wall's opening mesh is rebuilt.
        DrawLineTo2D.current.showWallSize = false;

        //显示或隐藏地顶墙
        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wall);
    }



    #endregion

    #region 家具移动的撤销恢复

    /// <summary>
    /// Shared by furniture move, rotate and mirror, and by carried items and bedding. The stored
    /// coordinate is parsed first, then the entry is overwritten with the live coordinate, flip
    /// status and angle, so the entry holds what this call leaves. The object moves to the parsed
    /// position and the live DTO and 3D object follow. For rotation entries the rotation is undone
    /// or reapplied, and the stored flip status is applied last.
    /// </summary>
    void UndoOrRedoChangeFurniture(UndoOrRedoStatus status, RoomProductDto productDto, UndoOrRedoType dataType, My2DUndoAndRedoData _data)
    {
        if (productDto == null)
        {
            return;
        }
        GameObject proObj = ShareMethods.GetProductGObj(productDto.gUID);
        if (proObj == null)
        {
            return;
        }
        // Parsed before the swap, so these values are the target position.
        string[] _strs = productDto.coordinate.Split('_');

        // Stored values captured before the swap below replaces them.
        string befFlipStatus = productDto.FlipStatus;
        double befAngle = productDto.angle;

        double curAngle = 0;
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            // Undo shows the last bedding again and points the product found through
            // productDto.BeddingGUID at that bedding. Redo hides it and points that product back
            // at the main product's GUID.
            if (_data.lastBeddingDto != null)
            {
                GameObject bedGObj = ShareMethods.GetProductGObj(_data.lastBeddingDto.gUID);
                if (bedGObj != null)
                {
                    bedGObj.SetActive(true);
                }

                GameObject bed3DGObj = ShareMethods.GetProduct3DGObj(_data.lastBeddingDto.gUID);
                if (bed3DGObj != null)
                {
                    bed3DGObj.SetActive(true);
                }

                RoomProductDto bedDto = ShareMethods.GetProductDataByGUID(_data.lastBeddingDto.gUID);
                if (bedDto != null)
                {
                    bedDto.DeleteStatus = 0;
                    ShareMethods.GetProductDataByGUID(_data.productDto.BeddingGUID).BeddingGUID = bedDto.gUID;//将床单的GUID设置给自己 为了后面的恢复
                }
            }
        }
        else
        {
            if (_data.lastBeddingDto != null)
            {
                GameObject bedGObj = ShareMethods.GetProductGObj(_data.lastBeddingDto.gUID);
                if (bedGObj != null)
                {
                    bedGObj.SetActive(false);
                }

                GameObject bed3DGObj = ShareMethods.GetProduct3DGObj(_data.lastBeddingDto.gUID);
                if (bed3DGObj != null)
                {
                    bed3DGObj.SetActive(false);
                }

                RoomProductDto bedDto = ShareMethods.GetProductDataByGUID(_data.lastBeddingDto.gUID);
                if (bedDto != null)
                {
                    bedDto.DeleteStatus = 1;
                    ShareMethods.GetProductDataByGUID(_data.productDto.BeddingGUID).BeddingGUID = _data.productDto.gUID;//将床单的GUID设置给自己 为了后面的恢复
                }
            }
        }
        // Only a non-deleted DTO updates the entry; curAngle stays 0 when none matches.
        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item != null && item.DeleteStatus != 1 && item.gUID == productDto.gUID)
            {
                curAngle = item.angle;
                productDto.coordinate = item.coordinate;
                productDto.FlipStatus = item.FlipStatus;
                productDto.angle = item.angle;
                break;
            }
        }
        proObj.transform.localPosition = new Vector3(float.Parse(_strs[0]), float.Parse(_strs[1]), proObj.transform.localPosition.z);
        if (ShareMethods.shareMethods.isMeasuringDistance)
        {
            CHouse2D.cHouse2D.MoveProductEnd(proObj, false);//刷新标尺信息
        }
        // MoveProductEnd runs twice while measuring and once otherwise.
        CHouse2D.cHouse2D.MoveProductEnd(proObj, false);

        //刷新标尺信息
        if (ShareMethods.shareMethods.isMeasuringDistance)
        {
            ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(proObj);
        }


        FurnitureInfo3D furniture3DInfo = proObj.GetComponent<FurnitureInfo3D>();
        if (furniture3DInfo == null)
        {
            return;
        }
        RoomProductDto proDtoItem = ShareMethods.GetProductDataByGUID(furniture3DInfo.myProGUID);
        if (proDtoItem == null)
        {
            return;
        }
        // The live coordinate is rewritten from the object's final position as "x_y".
        proDtoItem.coordinate = proObj.transform.localPosition.x.ToString() + "_" + proObj.transform.localPosition.y.ToString();
        GameObject proObj3D = ShareMethods.GetProduct3DGObj(furniture3DInfo.myProGUID);
        if (proObj3D != null)
        {
            // The 3D object follows the 2D one scaled down by exceptNum, at the marginFloor of the
            // DTO passed in, which by now holds the live value.
            proObj3D.transform.localPosition = new Vector3((float)(proObj.transform.localPosition.x / ShareMethods.exceptNum), (float)productDto.marginFloor / ShareMethods.exceptNum, (float)(proObj.transform.localPosition.y / ShareMethods.exceptNum));
            string _changeRoomGUID = ShareMethods.GetLoactionInRoomInside(new Vector2(proObj.transform.localPosition.x, proObj.transform.localPosition.y));
            if (_changeRoomGUID != null)
            {
                proDtoItem.RoomDtoGuid = _changeRoomGUID;
            }
        }

        // Undo subtracts the live angle through UndoRotateProduct; redo rotates to the angle the
        // entry held before this call.
        if (dataType == UndoOrRedoType.RotationFurniture)
        {
            if (status == UndoOrRedoStatus.UndoStatus)
            {
                UndoRotateProduct(proObj, curAngle);
            }
            else
            {
                ChangeProduct.Instance.fnRotateProduct(proObj, befAngle,false);
            }
        }
        // The flip status captured before the swap is applied in both directions and for every
        // entry type that reaches this line.
        ChangeProduct.Instance.FurnitureMirrorImage(befFlipStatus, proObj, false);
    }

    /// <summary>
    /// Turns the 2D object by -angle around z and the 3D model's first child by +angle around y,
    /// then stores the resulting 2D z angle in the DTO. Example: world z 90 and angle 30 → local z
    /// 60 and DTO angle 60, and the 3D child goes from y 0 to y 30. Unity reports angles in 0 to
    /// 360, so a result of -30 is stored as 330.
    /// </summary>
    void UndoRotateProduct(GameObject proObj, double angle) {
        if (proObj == null)
        {
            return;
        }
        FurnitureInfo3D furniture3DInfo = proObj.GetComponent<FurnitureInfo3D>();
        if (furniture3DInfo == null)
        {
            return;
        }
        RoomProductDto proDtoItem = ShareMethods.GetProductDataByGUID(furniture3DInfo.myProGUID);
        if (proDtoItem == null)
        {
            return;
        }
        proObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (proObj.transform.rotation.eulerAngles.z - (float)angle)));
        proDtoItem.angle = proObj.transform.localEulerAngles.z;


        GameObject proObj3D = ShareMethods.GetProduct3DGObj(proDtoItem.gUID);
        if (proObj3D != null)
        {
            proObj3D.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0, proObj3D.transform.GetChild(0).rotation.eulerAngles.y + (float)angle, 0));
        }
    }
    #endregion

    #region 家具删除的撤销恢复

    void UndoOrRedoDeleteFurniture(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDeleteFurniture(_data.productDto);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDeleteFurniture(_data.productDto);
        }
    }
    /// <summary>
    /// Un-flags the product, reactivates its objects, restores its label and marks its product ID
    /// as used again.
    /// </summary>
    void UndoDeleteFurniture(RoomProductDto _proData)
    {
        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item != null && _proData != null && _proData.gUID == item.gUID)
            {
                item.DeleteStatus = 0;
                GameObject _product3d = ShareMethods.GetProduct3DGObj(item.gUID);
                if (_product3d != null)
                {
                    _product3d.SetActive(true);
                }
                GameObject pro = ShareMethods.GetProductGObj(item.gUID);
                if (pro != null)
                {
                    pro.SetActive(true);
                    FurnitureSize2D.Instance.SetFurnitureLabel(pro.transform, true);
                }
                ShareMethods.shareMethods.addProToUsed(_proData.productID);
            }
        }
    }
    /// <summary>
    /// Flags the product deleted, updates and then removes its labels, and deletes the 2D object
    /// through ChangeProduct.
    /// </summary>
    void RedoDeleteFurniture(RoomProductDto _proData)
    {
        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_proData.gUID == item.gUID)
            {
                item.DeleteStatus = 1;
                GameObject pro = ShareMethods.GetProductGObj(item.gUID);
                if (pro != null)
                {
                    // The labels are handled before DeleteFurniture, while the 2D object is still
                    // there to read.
                    FurnitureSize2D.Instance.deleteFurnitureChangeFurnitureLabel(item, pro);
                    FurnitureSize2D.Instance.DestroyLabel(item.gUID);
                    ChangeProduct.Instance.DeleteFurniture(pro, false, false);
                }
            }
        }
    }
    #endregion

    #region 墙移动的撤销恢复

    void UndoOrRedoMoveWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {

        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data);
        }
        // The wall selection highlight is cleared after the layout snapshot is restored.
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
    }

    /// <summary>
    /// 墙移动的撤销
    /// </summary>
    /// <param name="curMoverWallGObj">当前移动的墙</param>
    /// <param name="moveDistance">移动距离</param>
    /// <param name="cRooms"></param>
    public void MoveWall_Undo(GameObject curMoverWallGObj, Vector3 moveDistance, List<RoomDto> cRooms)
    {
        // Moves both end points of the wall named by the GameObject by moveDistance, unless a
        // moved point would land within 20 units of a neighbouring point. Openings are refreshed
        // and the affected walls redrawn either way. Example: end point (0,0), move (15,0),
        // neighbour at (30,0) → distance 15 ≤ 20, so nothing moves.
        ShareMethods.shareMethods.AddLogStrMessage("MoveWall_Undo begin",false);
        // The follow-mouse helpers are removed even when the wall object is null.
        DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();
        if (curMoverWallGObj == null)
        {
            return;
        }

        RoomWallDto wall = null;
        wall = ShareMethods.GetWallDataByGUID_UndoAndRedo(curMoverWallGObj.name);

        List<RoomWallDto> undoRedoAffectedWalls = new List<RoomWallDto>();

        if (wall != null)
        {
            RoomPointDto searchP_X = null;
            RoomPointDto searchP_Z = null;
            ShareMethods.GetWallBeginAndEndPoint_UndoAndRedo(wall, out searchP_X, out searchP_Z);

            bool _isCanMove = true;
            // Minimum spacing, in plan units, between a moved end point and the far end of each
            // connected wall.
            float _minDisVal = 20;
            if (searchP_X != null)
            {
                float _checkPointX = (float)searchP_X.x + moveDistance.x;
                float _checkPointY = (float)searchP_X.y + moveDistance.y;

                List<RoomWallDto> cantMove_searchP_X_Walls_NoActor = null;   //墙的共用顶点（无演员）
                List<RoomWallDto> cantMove_searchP_X_Walls_YiActor = null;   //墙的共用顶点（有演员）
                // Walls meeting at this point come back in two lists. For the NoActor list the far
                // end checked is EndPointGUID; for the YiActor list it is BeginPointGUID.
                ShareMethods.GetWallsByPoint(searchP_X, out cantMove_searchP_X_Walls_NoActor, out cantMove_searchP_X_Walls_YiActor, null);//和此点相连的墙
                undoRedoAffectedWalls.AddRange(cantMove_searchP_X_Walls_NoActor);
                undoRedoAffectedWalls.AddRange(cantMove_searchP_X_Walls_YiActor);
                foreach (var item in cantMove_searchP_X_Walls_NoActor)
                {
                    RoomPointDto _relateP = ShareMethods.GetPointDataByGUID(item.EndPointGUID);
                    if (Mathf.Abs(Vector2.Distance(new Vector2(_checkPointX, _checkPointY), new Vector2((float)_relateP.x, (float)_relateP.y))) <= _minDisVal)
                    {
                        _isCanMove = false;
                        break;
                    }
                }
                if (_isCanMove)
                {
                    foreach (var item in cantMove_searchP_X_Walls_YiActor)
                    {
                        RoomPointDto _relateP = ShareMethods.GetPointDataByGUID(item.BeginPointGUID);
                        if (Mathf.Abs(Vector2.Distance(new Vector2(_checkPointX, _checkPointY), new Vector2((float)_relateP.x, (float)_relateP.y))) <= _minDisVal)
                        {
                            _isCanMove = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                // A missing end point blocks the move.
                _isCanMove = false;
            }

            if (searchP_Z != null)
            {
                // Walls at the second end point are only collected when the first check passed, so
                // a blocked move redraws only the first point's walls.
                if (_isCanMove)
                {
                    float _checkPointX = (float)searchP_Z.x + moveDistance.x;
                    float _checkPointY = (float)searchP_Z.y + moveDistance.y;
                    List<RoomWallDto> cantMove_searchP_Z_Walls_NoActor = null;   //墙的共用顶点（无演员）
                    List<RoomWallDto> cantMove_searchP_Z_Walls_YiActor = null;   //墙的共用顶点（有演员）
                    ShareMethods.GetWallsByPoint(searchP_Z, out cantMove_searchP_Z_Walls_NoActor, out cantMove_searchP_Z_Walls_YiActor, null);//和此点相连的墙
                    undoRedoAffectedWalls.AddRange(cantMove_searchP_Z_Walls_NoActor);
                    undoRedoAffectedWalls.AddRange(cantMove_searchP_Z_Walls_YiActor);
                    foreach (var item in cantMove_searchP_Z_Walls_NoActor)
                    {
                        RoomPointDto _relateP = ShareMethods.GetPointDataByGUID(item.EndPointGUID);
                        if (Mathf.Abs(Vector2.Distance(new Vector2(_checkPointX, _checkPointY), new Vector2((float)_relateP.x, (float)_relateP.y))) <= _minDisVal)
                        {
                            _isCanMove = false;
                            break;
                        }
                    }
                    if (_isCanMove)
                    {
                        foreach (var item in cantMove_searchP_Z_Walls_YiActor)
                        {
                            RoomPointDto _relateP = ShareMethods.GetPointDataByGUID(item.BeginPointGUID);
                            if (Mathf.Abs(Vector2.Distance(new Vector2(_checkPointX, _checkPointY), new Vector2((float)_relateP.x, (float)_relateP.y))) <= _minDisVal)
                            {
                                _isCanMove = false;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                _isCanMove = false;
            }

            // Both points move together or not at all; their objects are placed at z -15.
            if (_isCanMove  && searchP_X != null && searchP_Z != null)
            {
                GameObject tmp_P_X = ShareMethods.GetPointGObj(searchP_X);
                searchP_X.x += moveDistance.x;
                searchP_X.y += moveDistance.y;
                if (tmp_P_X != null)
                {
                    tmp_P_X.transform.localPosition = new Vector3((float)searchP_X.x, (float)searchP_X.y, -15);
                }

                GameObject tmp_P_Z = ShareMethods.GetPointGObj(searchP_Z);
                searchP_Z.x += moveDistance.x;
                searchP_Z.y += moveDistance.y;
                if (tmp_P_Z != null)
                {
                    tmp_P_Z.transform.localPosition = new Vector3((float)searchP_Z.x, (float)searchP_Z.y, -15);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("MoveWall_Undo RefreshDoorAndWinLocationTo2D", false);
            ShareMethods.RefreshDoorAndWinLocationTo2D(wall);

            ShareMethods.shareMethods.AddLogStrMessage("MoveWall_Undo ReloadAllWall", false);
            // Only walls touching the end points are redrawn.
            DrawHouseImage.current.ReloadAllWall(true, true, undoRedoAffectedWalls,false);
            ShareMethods.shareMethods.AddLogStrMessage("MoveWall_Undo end", false);
        }
    }

    /// <summary>
    /// Finds the last live room that contains the wall's first end point but is absent from
    /// currentRooms, and removes both end points from that room's point list. Example: rooms R1 and
    /// R2 contain p1 and currentRooms holds only R1 → R2 loses p1 and p2. Nothing changes when
    /// either list is empty.
    /// </summary>
    void CheckWallOverlap_UndoAndRedo(GameObject curMoverWallGObj, List<RoomDto> currentRooms)
    {
        RoomWallDto melongWall = ShareMethods.GetWallDataByGUID_UndoAndRedo(curMoverWallGObj.name);
        RoomPointDto p1, p2;
        ShareMethods.GetWallBeginAndEndPoint_UndoAndRedo(melongWall, out p1, out p2);
        //  寻找一次性交叉的房间
        List<string> needCheckRoomWalls = new List<string>();//自己必须要被检测的墙
        // Collects every wall GUID of the rooms that contain this wall, without duplicates.
        foreach (RoomDto item in ShareMethods.currentProgramData.RoomList)
        {
            if (item.WallGUIDList.Contains(curMoverWallGObj.name))
            {
                foreach (string itemStr in item.WallGUIDList)
                {
                    if (!needCheckRoomWalls.Contains(itemStr))
                    {
                        needCheckRoomWalls.Add(itemStr);
                    }
                }
            }
        }
        List<string> allNeedCheckRoom = new List<string>();//需要对比的房间
        for (int i = 0; i < ShareMethods.currentProgramData.RoomList.Count; i++)
        {
            // Only live rooms (DeleteStatus 0) that list p1 are compared.
            if (p1 != null && ShareMethods.currentProgramData.RoomList[i].DeleteStatus == 0 && ShareMethods.currentProgramData.RoomList[i].PointGUIDList.Contains(p1.gUID))
            {
                allNeedCheckRoom.Add(ShareMethods.currentProgramData.RoomList[i].gUID);
            }
        }
        List<string> lastRoomNames = new List<string>();//对比房间中活下的房名字
        for (int i = 0; i < currentRooms.Count; i++)
        {
            lastRoomNames.Add(currentRooms[i].gUID);
        }
        string overlapRoom = "";
        if (lastRoomNames != null && lastRoomNames.Count > 0 && allNeedCheckRoom != null && allNeedCheckRoom.Count > 0)
        {
            foreach (var item in allNeedCheckRoom)
            {
                // When several rooms are missing from currentRooms, the last one found wins.
                if (!lastRoomNames.Contains(item))
                {
                    overlapRoom = item;
                }
            }
        }
        if (overlapRoom != "")
        {
            RoomDto overLapRoomDto = ShareMethods.GetRoomDtoDataByGUID(overlapRoom);
            if (overLapRoomDto.PointGUIDList.Contains(p1.gUID))
            {
                overLapRoomDto.PointGUIDList.Remove(p1.gUID);
            }
            if (overLapRoomDto.PointGUIDList.Contains(p2.gUID))
            {
                overLapRoomDto.PointGUIDList.Remove(p2.gUID);
            }
        }
    }

    #endregion

    #region 移动点的撤销恢复

    void UndoOrRedoMovePoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data);
        }
        DrawRoomScript.drawRoomScript.clearPointSelectedStatusGObj();
    }
    #endregion

    #region 墙厚度的撤销恢复
    /// <summary>
    /// Thickness swap: the stored value is applied to the live wall through SetWallThickness, and
    /// the entry takes the old live value. Example: stored 120 and live 240 → the wall is set to
    /// 120 and the entry now holds 240. A wall that cannot be found leaves both unchanged.
    /// </summary>
    void UndoOrRedoWallThickness(My2DUndoAndRedoData _data)
    {
        double tempThickness = _data.wallDto.thickness;

        RoomWallDto wallData = ShareMethods.GetWallDataByGUID(_data.wallDto.gUID);
        if (wallData != null)
        {
            _data.wallDto.thickness = wallData.thickness;
            DrawRoomScript.drawRoomScript.SetWallThickness(_data.wallDto.gUID, (float)tempThickness, false, 0);
        }
    }
    #endregion

    #region 墙删除的撤销恢复

    void UndoOrRedoDeleteWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data);
        }
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
    }
    /// <summary>
    /// Revives a deleted wall and what hangs off it: the wall DTO and object, both end points, the
    /// 3D wall, the room outlines through CycleAllLine, the marking lines, the products whose
    /// wallGUID contains the wall GUID, the TiJiaoXian and DingXian objects on sides "a" and "b",
    /// and the YaoXian items with their texture objects. Returns the revived DTO, or null when no
    /// wall matched.
    /// </summary>
    RoomWallDto UndoDeleteWall(RoomWallDto _wall)
    {
        ShareMethods.shareMethods.AddLogStrMessage("UndoDeleteWall begin", false);
        RoomWallDto _curWallDto = null;
        foreach (RoomWallDto item in ShareMethods.currentProgramData.WallList)
        {
            if (item.gUID == _wall.gUID)
            {
                item.DeleteStatus = 0;
                GameObject wallObj = ShareMethods.GetWallGObj(item);
                if (wallObj != null)
                {
                    wallObj.SetActive(true);
                }
                _curWallDto = item;
                break;
            }
        }
        RoomPointDto p1 = null;
        RoomPointDto p2 = null;
        ShareMethods.GetWallBeginAndEndPoint_UndoAndRedo(_curWallDto, out p1, out p2);

        // Everything beyond the wall itself is restored only when both end points are found.
        if (p1 != null && p2 != null)
        {
            GameObject p1Obj = ShareMethods.GetPointGObj(p1);
            if (p1Obj)
            {
                p1Obj.SetActive(true);
            }
            p1.DeleteStatus = 0;
            GameObject p2Obj = ShareMethods.GetPointGObj(p2);
            if (p2Obj)
            {
                p2Obj.SetActive(true);
            }
            p2.DeleteStatus = 0;

            Set3DWallActive(_curWallDto.gUID, true);
            List<RoomDto> cRecordTiJiaoXianRooms = new List<RoomDto>();
            DrawHouseImage.current.CycleAllLine(ShareMethods.currentProgramData.WallList, true, ref cRecordTiJiaoXianRooms);
            DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();

            foreach (RoomProductDto itemProD in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // A substring test: a product matches whenever its wallGUID text contains this
                // wall's GUID.
                if (itemProD != null && itemProD.wallGUID != null && itemProD.wallGUID.Contains(_curWallDto.gUID))
                {
                    itemProD.DeleteStatus = 0;
                    if (ShareMethods.GetProduct3DGObj(itemProD.gUID) != null)
                    {
                        GameObject _proItem = ShareMethods.GetProduct3DGObj(itemProD.gUID);
                        if (_proItem != null)
                        {
                            _proItem.SetActive(true);
                        }
                    }
                }
            }


            GameObject _Gameobject_TiAName, _Gameobject_TiBName, _Gameobject_DingAName, _Gameobject_DingBName, _Gameobject_TiAHalf, _Gameobject_TiBHalf;
            // The same lookup runs twice, once for each wall side, and every object found is
            // reactivated.
            ShareMethods.GetWallTiJiaoXianAndDingXian(_curWallDto.gUID, "a",
                out _Gameobject_TiAName, out _Gameobject_TiBName, out _Gameobject_DingAName, out _Gameobject_DingBName, out _Gameobject_TiAHalf, out _Gameobject_TiBHalf);
            if (_Gameobject_TiAName != null)
                _Gameobject_TiAName.SetActive(true);
            if (_Gameobject_TiBName != null)
                _Gameobject_TiBName.SetActive(true);
            if (_Gameobject_DingAName != null)
                _Gameobject_DingAName.SetActive(true);
            if (_Gameobject_DingBName != null)
                _Gameobject_DingBName.SetActive(true);
            if (_Gameobject_TiAHalf != null)
                _Gameobject_TiAHalf.SetActive(true);
            if (_Gameobject_TiBHalf != null)
                _Gameobject_TiBHalf.SetActive(true);

            ShareMethods.GetWallTiJiaoXianAndDingXian(_curWallDto.gUID, "b",
                out _Gameobject_TiAName, out _Gameobject_TiBName, out _Gameobject_DingAName, out _Gameobject_DingBName, out _Gameobject_TiAHalf, out _Gameobject_TiBHalf);
            if (_Gameobject_TiAName != null)
                _Gameobject_TiAName.SetActive(true);
            if (_Gameobject_TiBName != null)
                _Gameobject_TiBName.SetActive(true);
            if (_Gameobject_DingAName != null)
                _Gameobject_DingAName.SetActive(true);
            if (_Gameobject_DingBName != null)
                _Gameobject_DingBName.SetActive(true);
            if (_Gameobject_TiAHalf != null)
                _Gameobject_TiAHalf.SetActive(true);
            if (_Gameobject_TiBHalf != null)
                _Gameobject_TiBHalf.SetActive(true);

            if (_curWallDto.YaoXianList != null && _curWallDto.YaoXianList.Count > 0)
            {
                foreach (var item in _curWallDto.YaoXianList)
                {
                    item.DeleteStatus = 0;
                    GameObject _yaoxian3DObj = ShareMethods.GetProduct3DGObj(item.GUID);
                    GameObject _yaoxianMater3DObj = ShareMethods.GetProduct3DGObj(item.WallTex.GUID);
                    if (_yaoxian3DObj != null)
                    {
                        _yaoxian3DObj.SetActive(true);
                    }
                    if(_yaoxianMater3DObj!=null)
                    {
                        _yaoxianMater3DObj.SetActive(true);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoDeleteWall end", false);
        return _curWallDto;
    }
    #endregion

    #region 点删除的撤销恢复
    void UndoOrRedoDeletePoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data);
        }
        DrawRoomScript.drawRoomScript.clearPointSelectedStatusGObj();
    }
    #endregion

    #region 墙分割的撤销恢复
    void UndoOrRedoSplitWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data);
        }
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
    }
    #endregion

    #region 门窗镜像与门窗删除的撤销恢复
    /// <summary>
    /// 镜像
    /// </summary>
    /// <param name="_data"></param>
    void UndoOrRedoSMirrorDoorWin(My2DUndoAndRedoData _data)
    {
        // Flip swap for doors: mirror_DoorAndWindow applies the entry's flip status, and the entry
        // takes the previous live one. In the window branch, _win.FlipStatus is both the value
        // passed and the value saved. Entries with only a hole do nothing.
        RoomWallDto _wall = null;
        RoomWallDoorDto _door = null;
        RoomWallWindowDto _win = null;
        string FlipStatus = "";
        if (_data.doorDto != null)
        {
            ShareMethods.GetDoorInWall(_data.doorDto.gUID, out _wall, out _door);
            if (_door != null)
            {
                FlipStatus = _door.FlipStatus;
                cChangeDoorWin.mirror_DoorAndWindow(_data.doorDto.FlipStatus, _data.doorDto.gUID);
                _data.doorDto.FlipStatus = FlipStatus;
            }
        }
        else if (_data.winDto != null)
        {
            ShareMethods.GetWindowInWall(_data.winDto.gUID, out _wall, out _win);
            if (_win != null)
            {
                FlipStatus = _win.FlipStatus;
                cChangeDoorWin.mirror_DoorAndWindow(_win.FlipStatus, _data.winDto.gUID);
                _data.winDto.FlipStatus = FlipStatus;
            }
        }
    }

    /// <summary>
    /// 删除
    /// </summary>
    /// <param name="status"></param>
    /// <param name="_data"></param>
    void UndoOrRedoDeleteDoorWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDeleteDoorOrWin(_data.doorDto, _data.winDto, _data.holeDto);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDeleteDoorOrWin(_data.doorDto, _data.winDto, _data.holeDto);
        }
    }
    /// <summary>
    /// Un-flags the first opening DTO given, reactivates its 2D and "_3D" objects, marks its
    /// product ID as used again and rebuilds the wall's opening mesh. _wall stays null when the
    /// lookup fails.
    /// </summary>
    void UndoDeleteDoorOrWin(RoomWallDoorDto _doorDto, RoomWallWindowDto _winDto, RoomWallHoleDto _holeDto)
    {
        RoomWallDto _wall = null;
        if (_doorDto != null)
        {
            RoomWallDoorDto _preDoorDto = null;
            ShareMethods.GetDoorInWall(_doorDto.gUID, out _wall, out _preDoorDto);
            if (_preDoorDto != null)
            {
                _preDoorDto.DeleteStatus = 0;
                GameObject doorObj = ShareMethods.GetWinAndDoor2DGObj(_doorDto.gUID, false);
                if (doorObj != null)
                {
                    doorObj.SetActive(true);
                }

                GameObject door3DGObj = ShareMethods.GetWinAndDoor2DGObj(_doorDto.gUID + "_3D", false);
                if (door3DGObj != null)
                {
                    door3DGObj.SetActive(true);
                }
                ShareMethods.shareMethods.addProToUsed(_preDoorDto.doorProductID);
            }
        }
        else if (_winDto != null)
        {
            RoomWallWindowDto _preWin = null;
            ShareMethods.GetWindowInWall(_winDto.gUID, out _wall, out _preWin);
            if (_preWin != null)
            {
                _preWin.DeleteStatus = 0;
                GameObject doorObj = ShareMethods.GetWinAndDoor2DGObj(_winDto.gUID, false);
                if (doorObj != null)
                {
                    doorObj.SetActive(true);
                }

                GameObject door3DGObj = ShareMethods.GetWinAndDoor2DGObj(_winDto.gUID + "_3D", false);
                if (door3DGObj != null)
                {
                    door3DGObj.SetActive(true);
                }
                ShareMethods.shareMethods.addProToUsed(_winDto.doorProductID);
            }
        }
        else if (_holeDto != null)
        {
            RoomWallHoleDto _preHole = null;
            ShareMethods.GetHoleInWall(_holeDto.gUID, out _wall, out _preHole);
            if (_preHole != null)
            {
                _preHole.DeleteStatus = 0;
                GameObject holeObj = ShareMethods.GetWinAndDoor2DGObj(_holeDto.gUID, false);//洞的2d物体也建立在BG下
                if (holeObj != null)
                {
                    holeObj.SetActive(true);
                }

                GameObject hole3DGObj = ShareMethods.GetWinAndDoor3DGObj(_holeDto.gUID);//洞的3d物体也建立在BG下
                if (hole3DGObj != null)
                {
                    hole3DGObj.SetActive(true);
                }
                ShareMethods.shareMethods.addProToUsed(_holeDto.doorProductID);
            }
        }
        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wall);
    }
    /// <summary>
    /// Finds the opening's 3D object by its GUID plus "_3D" and deletes it through ChangeDoorWin by
    /// that object's name. Nothing happens when the object is not found.
    /// </summary>
    void RedoDeleteDoorOrWin(RoomWallDoorDto _doorDto, RoomWallWindowDto _winDto, RoomWallHoleDto _holeDto)
    {
        GameObject _winBG = null;
        if(_doorDto!=null)
        {
            _winBG = ShareMethods.GetWinAndDoor3DGObj(_doorDto.gUID + "_3D");
        }
        else if(_winDto!=null)
        {
            _winBG = ShareMethods.GetWinAndDoor3DGObj(_winDto.gUID + "_3D");
        }
        else if(_holeDto!=null)
        {
            _winBG = ShareMethods.GetWinAndDoor3DGObj(_holeDto.gUID + "_3D");
        }
        if (_winBG != null)
        {
            cChangeDoorWin.delete_DoorAndWindow(_winBG.name);
        }
    }

    /// <summary>
    /// 施工版的门窗洞尺寸修改撤销恢复
    /// </summary>
    /// <param name="_data"></param>
    void UndoOrRedoChangeSizeWinAndDoorHole(My2DUndoAndRedoData _data)
    {
        // Self-inverse size change: realSize and marginFloor are swapped between the entry and the
        // live DTO. The 3D object is then rescaled against originalSize and moved to the new
        // marginFloor height, and the 2D top image is rebuilt.
        RoomWallDto _wall = null;
        GameObject pro3DGObj = null;
        if (_data.doorDto != null)//当前门或窗的墙体
        {
            RoomWallDoorDto _doorDtoInData;//当前门
            ShareMethods.GetDoorInWall(_data.doorDto.gUID, out _wall, out _doorDtoInData);
            if (_doorDtoInData != null)
            {
                string _befSize = _data.doorDto.realSize;
                double _befMarginfloor = _data.doorDto.marginFloor;

                _data.doorDto.realSize = _doorDtoInData.realSize;
                _data.doorDto.marginFloor = _doorDtoInData.marginFloor;

                _doorDtoInData.realSize = _befSize;
                _doorDtoInData.marginFloor = _befMarginfloor;

                // Everything below, including the 2D image update, runs only when the 3D object
                // exists.
                pro3DGObj = ShareMethods.GetProduct3DGObj(_doorDtoInData.gUID + "_3D");
                if (pro3DGObj != null)
                {
                    string[] _old_originalSize = _doorDtoInData.originalSize.Split('_');
                    Vector3 _old_ogS = new Vector3(float.Parse(_old_originalSize[0]), float.Parse(_old_originalSize[1]), float.Parse(_old_originalSize[2]));
                    string[] _new_realSize = _doorDtoInData.realSize.Split('_');
                    Vector3 _new_rS = new Vector3(float.Parse(_new_realSize[0]), float.Parse(_new_realSize[1]), float.Parse(_new_realSize[2]));
                    int _new_x_1_neg = _new_rS.x >= 0 ? 1 : -1;
                    int _new_z_1_neg = _new_rS.y >= 0 ? 1 : -1;
                    if (pro3DGObj != null)
                    {
                        Vector3 tempScale = pro3DGObj.transform.localScale;
                        // Scale x = real[0] / original[0], scale y = real[2] / original[2], and z
                        // is unchanged; the signs follow the x and y parts of the real size.
                        // Example: original "800_240_2000" and real "1600_240_2100" → scale (2,
                        // 1.05, unchanged z).
                        pro3DGObj.transform.localScale = new Vector3(_new_rS[0] / _old_ogS[0] * _new_x_1_neg, _new_rS[2] / _old_ogS[2] * _new_z_1_neg, tempScale.z);
                        pro3DGObj.transform.localPosition = new Vector3(pro3DGObj.transform.localPosition.x, (float)_doorDtoInData.marginFloor / ShareMethods.exceptNum, pro3DGObj.transform.localPosition.z);
                    }

                    GameObject win2DGObj = ShareMethods.GetWinAndDoor2DGObj(_doorDtoInData.gUID, false);

                    Products attProduct = CSencesController.Instance.fnGetProducts(_data.doorDto.doorProductID);//计算顶视图的size和显示
                    if (win2DGObj != null)
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage_New(ref win2DGObj, attProduct.CategoryID, (int)float.Parse(_new_realSize[0]), (int)float.Parse(_new_realSize[1]), _wall.thickness);
                    }
                }
            }
        }
        else if (_data.winDto != null)
        {
            RoomWallWindowDto _winDtoInData;//当前窗
            ShareMethods.GetWindowInWall(_data.winDto.gUID, out _wall, out _winDtoInData);
            if (_winDtoInData != null)
            {
                string _befSize = _data.winDto.realSize;
                double _befMarginfloor = _data.winDto.marginFloor;

                _data.winDto.realSize = _winDtoInData.realSize;
                _data.winDto.marginFloor = _winDtoInData.marginFloor;

                _winDtoInData.realSize = _befSize;
                _winDtoInData.marginFloor = _befMarginfloor;


                pro3DGObj = ShareMethods.GetProduct3DGObj(_winDtoInData.gUID + "_3D");
                if (pro3DGObj != null)
                {
                    string[] _old_originalSize = _winDtoInData.originalSize.Split('_');
                    Vector3 _old_ogS = new Vector3(float.Parse(_old_originalSize[0]), float.Parse(_old_originalSize[1]), float.Parse(_old_originalSize[2]));
                    string[] _new_realSize = _winDtoInData.realSize.Split('_');
                    Vector3 _new_rS = new Vector3(float.Parse(_new_realSize[0]), float.Parse(_new_realSize[1]), float.Parse(_new_realSize[2]));
                    int _new_x_1_neg = _new_rS.x >= 0 ? 1 : -1;
                    int _new_z_1_neg = _new_rS.y >= 0 ? 1 : -1;
                    if (pro3DGObj != null)
                    {
                        Vector3 tempScale = pro3DGObj.transform.localScale;
                        pro3DGObj.transform.localScale = new Vector3(_new_rS[0] / _old_ogS[0] * _new_x_1_neg, _new_rS[2] / _old_ogS[2] * _new_z_1_neg, tempScale.z);
                        pro3DGObj.transform.localPosition = new Vector3(pro3DGObj.transform.localPosition.x, (float)_winDtoInData.marginFloor / ShareMethods.exceptNum, pro3DGObj.transform.localPosition.z);
                    }

                    GameObject win2DGObj = ShareMethods.GetWinAndDoor2DGObj(_winDtoInData.gUID, false);

                    Products attProduct = CSencesController.Instance.fnGetProducts(_data.winDto.doorProductID);//计算顶视图的size和显示
                    if (win2DGObj != null)
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage_New(ref win2DGObj, attProduct.CategoryID, (int)float.Parse(_new_realSize[0]), (int)float.Parse(_new_realSize[1]), _wall.thickness);
                    }
                }
            }
        }
        else if (_data.holeDto != null)
        {
            RoomWallHoleDto _holeDtoInData;//当前
            ShareMethods.GetHoleInWall(_data.holeDto.gUID, out _wall, out _holeDtoInData);
            if (_holeDtoInData != null)
            {
                string _befSize = _data.holeDto.realSize;
                double _befMarginfloor = _data.holeDto.marginFloor;

                _data.holeDto.realSize = _holeDtoInData.realSize;
                _data.holeDto.marginFloor = _holeDtoInData.marginFloor;

                _holeDtoInData.realSize = _befSize;
                _holeDtoInData.marginFloor = _befMarginfloor;


                pro3DGObj = ShareMethods.GetProduct3DGObj(_holeDtoInData.gUID + "_3D");
                if (pro3DGObj != null)
                {
                    string[] _old_originalSize = _holeDtoInData.originalSize.Split('_');
                    Vector3 _old_ogS = new Vector3(float.Parse(_old_originalSize[0]), float.Parse(_old_originalSize[1]), float.Parse(_old_originalSize[2]));
                    string[] _new_realSize = _holeDtoInData.realSize.Split('_');
                    Vector3 _new_rS = new Vector3(float.Parse(_new_realSize[0]), float.Parse(_new_realSize[1]), float.Parse(_new_realSize[2]));
                    int _new_x_1_neg = _new_rS.x >= 0 ? 1 : -1;
                    int _new_z_1_neg = _new_rS.y >= 0 ? 1 : -1;
                    if (pro3DGObj != null)
                    {
                        Vector3 tempScale = pro3DGObj.transform.localScale;
                        pro3DGObj.transform.localScale = new Vector3(_new_rS[0] / _old_ogS[0] * _new_x_1_neg, _new_rS[2] / _old_ogS[2] * _new_z_1_neg, tempScale.z);
                        pro3DGObj.transform.localPosition = new Vector3(pro3DGObj.transform.localPosition.x, (float)_holeDtoInData.marginFloor / ShareMethods.exceptNum, pro3DGObj.transform.localPosition.z);
                    }

                    GameObject pro2DGObj = ShareMethods.GetWinAndDoor2DGObj(_holeDtoInData.gUID, false);

                    Products attProduct = CSencesController.Instance.fnGetProducts(_data.holeDto.doorProductID);//计算顶视图的size和显示
                    if (pro2DGObj != null)
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage_New(ref pro2DGObj, attProduct.CategoryID, (int)float.Parse(_new_realSize[0]), (int)float.Parse(_new_realSize[1]), _wall.thickness);
                    }
                }
            }
        }

        // Rebuilds the opening mesh of whichever wall was found; that wall is null when none was.
        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wall);
    }
    #endregion

    #region 组合的撤销操作
    /// <summary>
    /// xnt组合
    /// </summary>
    /// <param name="status"></param>
    /// <param name="_data"></param>
    public void UndoOrRedoAddGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data) 
    {
        // Undo of creating a group: the group's first sub-product is made the current selection,
        // splitGroup(false) is called, and the group's 2D node is destroyed at once. Redo regroups
        // the stored product GUIDs into the live group record through confirmCreateGroup.
        if (_data == null)
        {
            return;
        }
        if (_data.groupDtosJson != null && _data.groupDtosJson.Count >0)
        {
            // Before either direction, any highlighted selection is reset to white and cleared,
            // and the group delete button is hidden.
            if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
            {
                DrawLineTo2D.current.setGroupObjsColor(DrawLineTo2D.current.currentDrawLine2DProductObj, Color.white);

                //清除当前选中物体
                DrawLineTo2D.current.currentDrawLine2DProductObj = null;
            }
            if(GlobalObject.groupDeleteBtn.activeSelf)
            {
                GlobalObject.groupDeleteBtn.SetActive(false);
            }
            if (status == UndoOrRedoStatus.UndoStatus)
            {
                foreach (var item in _data.groupDtosJson)
                {
                    HouseGroupProduct _group = JsonConvert.DeserializeObject<HouseGroupProduct>(item);
                    
                    List<string> _temList = GroupController.Instance.GetGroupAllSubProduct(_group);
                    // A group with no sub-products is not split, but its node is still removed.
                    if (_temList.Count > 0)
                    {
                        GameObject firstSubPro = ShareMethods.GetProductGObj(_temList[0]);
                        DrawLineTo2D.current.currentDrawLine2DProductObj = firstSubPro;

                        GroupController.Instance.splitGroup(false);
                    }
                    //清除节点
                    GameObject _temNode = GroupController.Instance.getGroupNodeObjIn2D(_group.GUID);
                    if (_temNode != null)
                    {
                        // DestroyImmediate removes the node right away, unlike the deferred
                        // Destroy, so a lookup later in the same frame finds nothing.
                        DestroyImmediate(_temNode);
                    }
                }
            }
            else
            {
                foreach (var item in _data.groupDtosJson)
                {
                    HouseGroupProduct _group = JsonConvert.DeserializeObject<HouseGroupProduct>(item);//需要刷新组合下的内容

                    HouseGroupProduct _localGroup = null;
                    foreach (var itemG in ShareMethods.currentProgramData.groupProductList)
                    {
                        if (itemG != null && itemG.GUID == _group.GUID)
                        {
                            _localGroup = itemG;

                            break;
                        }
                    }
                    // Regrouping needs the live group record and the stored GUID list.
                    // currentGroupObjs is rebuilt from those GUIDs that still have objects.
                    if (_localGroup != null && _data.proGUIDList != null && _data.proGUIDList.Count > 0)
                    {
                        if (ShareMethods.shareMethods.currentGroupObjs == null)
                        {
                            ShareMethods.shareMethods.currentGroupObjs = new List<GameObject>();
                        }
                        ShareMethods.shareMethods.currentGroupObjs.Clear();
                        foreach (string _proGuid in _data.proGUIDList)
                        {
                            GameObject _temPro = ShareMethods.GetProductGObj(_proGuid);
                            if (_temPro != null)
                            {
                                ShareMethods.shareMethods.currentGroupObjs.Add(_temPro);
                            }
                        }

                        // The live group record is passed in, so the group keeps its GUID.
                        GroupController.Instance.confirmCreateGroup(null, false, _localGroup);
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each stored group, undo deletes it through UndoAddGroup and redo revives it through
    /// RedoAddGroup.
    /// </summary>
    public void UndoOrRedoDragAddFavGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (_data.groupDtosJson != null && _data.groupDtosJson.Count > 0)
        {
            foreach (var item in _data.groupDtosJson)
            {
                HouseGroupProduct _group = JsonConvert.DeserializeObject<HouseGroupProduct>(item);//需要刷新组合下的内容
                if (status == UndoOrRedoStatus.UndoStatus)
                {
                    UndoAddGroup(_group);
                }
                else
                {
                    RedoAddGroup(_group);
                }
            }
        }
    }

    /// <summary>
    /// Coordinate swap for a group node: the stored coordinate is applied, the entry takes the live
    /// one, and the live one is rewritten from the node's position. Example: stored "120_340_0" and
    /// live "0_0_0" → the node moves to (120, 340), the entry holds "0_0_0" and the live value
    /// becomes "120_340_0". marginFloor is copied from the entry, not swapped.
    /// </summary>
    public void UndoOrRedoMoveGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (_data != null)
        {
            if (_data.houseGroupPro != null && _data.houseGroupPro.coordinate != null && _data.houseGroupPro.coordinate.Length > 0)
            {
                string[] _strs = _data.houseGroupPro.coordinate.Split('_');
                GameObject _nodeObjIn2d = GroupController.Instance.getGroupNodeObjIn2D(_data.houseGroupPro.GUID);
                if (_nodeObjIn2d != null)
                {
                    _nodeObjIn2d.transform.localPosition = new Vector3(float.Parse(_strs[0]), float.Parse(_strs[1]), ShareMethods.default2DZNum);
                    //刷新尺寸标(家具、组合)
                    if (ShareMethods.shareMethods.isMeasuringDistance)
                    {
                        ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(_nodeObjIn2d);
                    }
                    HouseGroupProduct _temGroupData = GroupController.Instance.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
                    if (_temGroupData != null)
                    {
                        _data.houseGroupPro.coordinate = _temGroupData.coordinate;
                        _temGroupData.coordinate = _nodeObjIn2d.transform.localPosition.x.ToString() + "_" + _nodeObjIn2d.transform.localPosition.y.ToString() + "_0";
                        _temGroupData.marginFloor = _data.houseGroupPro.marginFloor;
                        if (GroupController.Instance.getGroupNodeObjIn3D(_data.houseGroupPro.GUID) != null)
                        {
                            // 3D node: plan x and y divided by exceptNum become 3D x and z; the
                            // height is marginFloor divided by exceptNum.
                            GroupController.Instance.getGroupNodeObjIn3D(_data.houseGroupPro.GUID).transform.localPosition = new Vector3(float.Parse(_strs[0]) / ShareMethods.exceptNum, (float)_data.houseGroupPro.marginFloor / ShareMethods.exceptNum, float.Parse(_strs[1]) / ShareMethods.exceptNum);
                        }

                        DrawLineTo2D.current.refreshWallSize(Vector2.zero, true);
                        FurnitureSize2D.Instance.GroupSetLabels(_temGroupData);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Flip swap: MirrorOverturn applies the stored flip status to the 2D node, then the entry
    /// takes the live status and the live record takes the stored one.
    /// </summary>
    public void UndoOrRedoMirrorGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (_data.houseGroupPro != null)
        {
            GameObject _nodeObjIn2d = GroupController.Instance.getGroupNodeObjIn2D(_data.houseGroupPro.GUID);
            string _befFlipStatus = _data.houseGroupPro.FlipStatus;
            ChangeProduct.Instance.MirrorOverturn(_befFlipStatus, _nodeObjIn2d, ShareMethods.is3D, true);
            HouseGroupProduct _temGroupData = GroupController.Instance.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
            if (_temGroupData != null)
            {
                _data.houseGroupPro.FlipStatus = _temGroupData.FlipStatus;
                _temGroupData.FlipStatus = _befFlipStatus;
            }
        }
    }

    /// <summary>
    /// Toggles a group deletion: undo un-flags the group, its sub-products and sub-groups and shows
    /// their objects and labels; redo does the reverse. A missing group or 2D node ends the call.
    /// _data.houseGroupPro must be set.
    /// </summary>
    public void UndoOrRedoDeleteGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        HouseGroupProduct _tempGroup = null;
        foreach (var item in ShareMethods.currentProgramData.groupProductList)
        {
            if (item != null && item.GUID == _data.houseGroupPro.GUID)
            {
                _tempGroup = item;
                break;
            }
        }
        if(_tempGroup == null)
        {
            return;
        }
        GameObject _nodeObjIn2d = GroupController.Instance.getGroupNodeObjIn2D(_tempGroup.GUID);
        if (_nodeObjIn2d == null)
        {
            return;
        }
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            _tempGroup.DeleteStatus = 0;
            _nodeObjIn2d.SetActive(true);
            if (GroupController.Instance.getGroupNodeObjIn3D(_tempGroup.GUID) != null)
            {
                GameObject _nodeObjIn3d = GroupController.Instance.getGroupNodeObjIn3D(_tempGroup.GUID);
                if (_nodeObjIn3d != null)
                {
                    _nodeObjIn3d.SetActive(true);
                }
                DrawWallSizeInfo.current.setCurrentXNTNull();
            }
            // Revived sub-products are marked as used again, and their labels are restored.
            List<string> _tempSubIDs = GroupController.Instance.GetGroupAllSubProduct(_tempGroup);
            for (int i = 0; i < _tempSubIDs.Count; i++)
            {
                RoomProductDto _proDto = ShareMethods.GetProductDataByGUID(_tempSubIDs[i]);
                if (_proDto != null)
                {
                    GameObject _proObjIn2d = ShareMethods.GetProductGObj(_tempSubIDs[i]);
                    GameObject _proObjIn3d = ShareMethods.GetProduct3DGObj(_tempSubIDs[i]);
                    _proDto.DeleteStatus = 0;
                    if (_proObjIn2d != null)
                    {
                        _proObjIn2d.SetActive(true);
                        FurnitureSize2D.Instance.SetFurnitureLabel(_proObjIn2d.transform, true);
                    }
                    if (_proObjIn3d != null)
                    {
                        _proObjIn3d.SetActive(true);
                    }
                    ShareMethods.shareMethods.addProToUsed(_proDto.productID);
                }
            }
            List<HouseGroupProduct> _tempSubgroups = GroupController.Instance.GetGroupSubGroups(_tempGroup);
            if (_tempSubgroups != null && _tempSubgroups.Count > 0)
            {
                for (int i = 0; i < _tempSubgroups.Count; i++)
                {
                    if (_tempSubgroups[i] != null)
                    {
                        _tempSubgroups[i].DeleteStatus = 0;
                    }
                }
            }
        }
        else
        {
            _tempGroup.DeleteStatus = 1;
            _nodeObjIn2d.SetActive(false);
            if (GroupController.Instance.getGroupNodeObjIn3D(_tempGroup.GUID) != null)
            {
                GameObject _nodeObjIn3d = GroupController.Instance.getGroupNodeObjIn3D(_tempGroup.GUID);
                DrawWallSizeInfo.current.setCurrentXNTNull();//删除组合时为了防止删除掉的组合物体在后序步骤中重用其标尺引起的撞墙检测报错问题
                if (_nodeObjIn3d != null)
                {
                    _nodeObjIn3d.SetActive(false);
                }
            }
            // Redo removes the group's labels before hiding its members.
            FurnitureSize2D.Instance.GroupDestroyLabel(_tempGroup);
            List<string> _tempSubIDs = GroupController.Instance.GetGroupAllSubProduct(_tempGroup);
            for (int i = 0; i < _tempSubIDs.Count; i++)
            {
                RoomProductDto _proDto = ShareMethods.GetProductDataByGUID(_tempSubIDs[i]);
                if (_proDto != null)
                {
                    GameObject _proObjIn2d = ShareMethods.GetProductGObj(_tempSubIDs[i]);
                    GameObject _proObjIn3d = ShareMethods.GetProduct3DGObj(_tempSubIDs[i]);
                    _proDto.DeleteStatus = 1;
                    if (_proObjIn2d != null)
                    {
                        _proObjIn2d.SetActive(false);
                    }
                    if (_proObjIn3d != null)
                    {
                        _proObjIn3d.SetActive(false);
                    }
                }
            }
            List<HouseGroupProduct> _tempSubgroups = GroupController.Instance.GetGroupSubGroups(_tempGroup);
            if (_tempSubgroups != null && _tempSubgroups.Count > 0)
            {
                for (int i = 0; i < _tempSubgroups.Count; i++)
                {
                    if (_tempSubgroups[i] != null)
                    {
                        _tempSubgroups[i].DeleteStatus = 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The copied group is hidden on undo and shown on redo, together with its sub-products and
    /// labels.
    /// </summary>
    public void UndoOrRedoCopyGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        HouseGroupProduct _tempGroup = GroupController.Instance.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID, true);
        if (_tempGroup == null)
        {
            return;
        }
        GameObject _nodeObjIn2d = GroupController.Instance.getGroupNodeObjIn2D(_tempGroup.GUID);
        if (_nodeObjIn2d == null)
        {
            return;
        }
        if (status == UndoOrRedoStatus.UndoStatus)//删除
        {
            _tempGroup.DeleteStatus = 1;
            _nodeObjIn2d.SetActive(false);
            FurnitureSize2D.Instance.GroupDestroyLabel(_tempGroup);
            List<string> _tempSubIDs = GroupController.Instance.GetGroupAllSubProduct(_tempGroup);
            for (int i = 0; i < _tempSubIDs.Count; i++)
            {
                RoomProductDto _proDto = ShareMethods.GetProductDataByGUID(_tempSubIDs[i]);
                if (_proDto != null)
                {
                    GameObject _proObjIn2d = ShareMethods.GetProductGObj(_tempSubIDs[i]);
                    GameObject _proObjIn3d = ShareMethods.GetProduct3DGObj(_tempSubIDs[i]);
                    _proDto.DeleteStatus = 1;
                    if (_proObjIn2d != null)
                    {
                        _proObjIn2d.SetActive(false);
                    }
                    if (_proObjIn3d != null)
                    {
                        _proObjIn3d.SetActive(false);
                    }
                }
            }
        }
        else if (status == UndoOrRedoStatus.RedoStatus)//恢复
        {
            _tempGroup.DeleteStatus = 0;
            _nodeObjIn2d.SetActive(true);
            List<string> _tempSubIDs = GroupController.Instance.GetGroupAllSubProduct(_tempGroup);
            for (int i = 0; i < _tempSubIDs.Count; i++)
            {
                RoomProductDto _proDto = ShareMethods.GetProductDataByGUID(_tempSubIDs[i]);
                if (_proDto != null)
                {
                    GameObject _proObjIn2d = ShareMethods.GetProductGObj(_tempSubIDs[i]);
                    GameObject _proObjIn3d = ShareMethods.GetProduct3DGObj(_tempSubIDs[i]);
                    _proDto.DeleteStatus = 0;
                    if (_proObjIn2d != null)
                    {
                        _proObjIn2d.SetActive(true);
                    }
                    if (_proObjIn3d != null)
                    {
                        _proObjIn3d.SetActive(true);
                    }
                }
            }
            FurnitureSize2D.Instance.GroupSetLabels(_tempGroup);
        }
    }

    /// <summary>
    /// Angle swap: the node is set to the stored angle, the entry takes the live angle, and the
    /// live angle is read back from the node. Example: stored 90 and live 0 → the node is at 90,
    /// the entry holds 0 and the live value is 90. Reading back gives Unity's 0 to 360 form, so a
    /// stored -90 becomes 270.
    /// </summary>
    public void UndoOrRedoRotateGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (_data != null && _data.houseGroupPro != null)
        {
            HouseGroupProduct groupTem = GroupController.Instance.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
            if (groupTem != null)
            {
                GameObject _nodeObjIn2d = GroupController.Instance.getGroupNodeObjIn2D(_data.houseGroupPro.GUID);
                GameObject _nodeObjIn3d = GroupController.Instance.getGroupNodeObjIn3D(_data.houseGroupPro.GUID);
                if (_nodeObjIn2d != null)
                {
                    _nodeObjIn2d.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)_data.houseGroupPro.angel));
                    _data.houseGroupPro.angel = groupTem.angel;
                    groupTem.angel = _nodeObjIn2d.transform.localEulerAngles.z;
                }
                if (_nodeObjIn3d != null)
                {
                    // The 3D node is set to the negative of the live group angle on y.
                    _nodeObjIn3d.transform.localEulerAngles = new Vector3(0, -(float)groupTem.angel, 0);
                }
            }
        }
    }

    /// <summary>
    /// Undoing a split nests the group again: its sub-products and the stored first-level
    /// sub-groups are parented back under the group's 2D and 3D nodes, their coordinates are
    /// rewritten relative to the node, and each sub-group gets its ParentGUID, key prefix and Level
    /// back. Redo calls deleteGroup and moves the node's children to the house anchor and the
    /// furniture panel, rewriting their coordinates there.
    /// </summary>
    public void UndoOrRedoSplitGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if(_data.houseGroupPro==null)
        {
            return;
        }
        HouseGroupProduct _pGroup = GroupController.Instance.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID, true);
        if(_pGroup == null)
        {
            return;
        }
        if (status == UndoOrRedoStatus.UndoStatus)//拆分
        {
            GameObject _pNodeIn2d = GroupController.Instance.getGroupNodeObjIn2D(_data.houseGroupPro.GUID);
            if (_pNodeIn2d != null)
            {
                _pNodeIn2d.SetActive(true);
                GameObject _pNodeIn3d = GroupController.Instance.getGroupNodeObjIn3D(_data.houseGroupPro.GUID);
                _pGroup.DeleteStatus = 0;
                //恢复子物体
                List<string> _pAllSubIDs = GroupController.Instance.GetGroupAllSubProduct(_pGroup);
                if (_pAllSubIDs != null && _pAllSubIDs.Count>0)
                {
                    for (int i = 0; i < _pAllSubIDs.Count; i++)
                    {
                        RoomProductDto _proDto = ShareMethods.GetProductDataByGUID(_pAllSubIDs[i]);
                        if (_proDto != null)
                        {
                            GameObject _proObjIn2d = ShareMethods.GetProductGObj(_pAllSubIDs[i]);
                            GameObject _proObjIn3d = ShareMethods.GetProduct3DGObj(_pAllSubIDs[i]);
                            if (_proObjIn2d != null && _proDto!=null)
                            {
                                // Assigning transform.parent keeps the world position, so
                                // localPosition changes and the coordinate is read again
                                // afterwards.
                                _proObjIn2d.transform.parent = _pNodeIn2d.transform;
                                _proDto.coordinate = _proObjIn2d.transform.localPosition.x.ToString() + "_" + _proObjIn2d.transform.localPosition.y.ToString() + "_0";
                            }
                            if(_proObjIn3d!=null&&_pNodeIn3d!=null)
                            {
                                _proObjIn3d.transform.parent = _pNodeIn3d.transform;
                            }
                        }
                    }
                }
                //恢复子组合
                List<HouseGroupProduct> _subGroups = _data.houseGroupProList;
                if (_subGroups != null && _subGroups.Count>0)
                {
                    for (int i = 0; i < _subGroups.Count; i++)
                    {
                        GameObject _subNodeIn2d = GroupController.Instance.getGroupNodeObjIn2D(_subGroups[i].GUID);
                        GameObject _subNodeIn3d = GroupController.Instance.getGroupNodeObjIn3D(_subGroups[i].GUID);
                        HouseGroupProduct _subGroup = GroupController.Instance.GetHouseGroupProductByGUID(_subGroups[i].GUID);
                        if (_subGroup != null)
                        {
                            _subGroup.ParentGUID = _data.houseGroupPro.GUID;
                            // The key gains "_" plus the parent GUID at the front, and Level rises
                            // by one. Example: key "_B" under parent A becomes "_A_B", and Level 1
                            // becomes 2.
                            _subGroup.key = "_" + _data.houseGroupPro.GUID + _subGroup.key;
                            _subGroup.Level = _subGroup.Level + 1;
                            if (_subNodeIn2d != null)
                            {
                                _subNodeIn2d.transform.parent = _pNodeIn2d.transform;
                                _subGroup.coordinate = _subNodeIn2d.transform.localPosition.x.ToString() + "_" + _subNodeIn2d.transform.localPosition.y.ToString() + "_0";
                            }
                        }
                        if (_subNodeIn3d != null&&_pNodeIn3d!=null)
                        {
                            _subNodeIn3d.transform.parent = _pNodeIn3d.transform;
                        }
                    }
                }
            }
        }
        else if (status == UndoOrRedoStatus.RedoStatus)//重新组合
        {
            /*
             * 只处理XNT的表层数据
             * 主要是复用大组合和其一级节点
             * 合并方法会自动处理其他HouseGroupProduct下层具体的复用逻辑
             * 由于组合节点跨级无法找到直接父级和其子级，仅存其一级节点，这样还是不会影响src不删除
             * */
            GroupController.Instance.deleteGroup(_pGroup);
            // After deleteGroup, the node is looked up again and emptied of its children.
            GameObject _getPgroupNode = GroupController.Instance.getGroupNodeObjIn2D(_pGroup.GUID);
            if (_getPgroupNode != null)
            {
                // Iterates backwards, because each re-parent removes the child from this node and
                // shifts the higher indices down.
                for (int i = _getPgroupNode.transform.childCount - 1; i >=0 ; i--)
                {
                    GameObject _childObj = _getPgroupNode.transform.GetChild(i).gameObject;
                    _childObj.transform.parent = GlobalObject.houseAnchor.transform;
                    // A child's name is either a product GUID or a group GUID; the product lookup
                    // is tried first.
                    RoomProductDto _childProData = ShareMethods.GetProductDataByGUID(_childObj.name);
                    if (_childProData != null)
                    {
                        _childProData.coordinate = _childObj.transform.localPosition.x.ToString() + "_" + _childObj.transform.localPosition.y.ToString() + "_0";
                        if (ShareMethods.GetProduct3DGObj(_childProData.gUID) != null)
                        {
                            GameObject _childProObj3d = ShareMethods.GetProduct3DGObj(_childProData.gUID);
                            if (_childProObj3d != null)
                            {
                                _childProObj3d.transform.parent = GlobalObject.furniturePanel.transform;
                            }
                        }
                    }
                    else
                    {
                        if (GroupController.Instance.GetHouseGroupProductByGUID(_childObj.name) !=null)
                        {
                            HouseGroupProduct _childGroup = GroupController.Instance.GetHouseGroupProductByGUID(_childObj.name);
                            if (_childGroup != null)
                            {
                                _childGroup.coordinate = _childObj.transform.localPosition.x.ToString() + "_" + _childObj.transform.localPosition.y.ToString() + "_0";
                                if (GroupController.Instance.getGroupNodeObjIn3D(_childGroup.GUID) != null)
                                {
                                    GameObject _childStrObj3d = GroupController.Instance.getGroupNodeObjIn3D(_childGroup.GUID);
                                    if (_childStrObj3d != null)
                                    {
                                        _childStrObj3d.transform.parent = GlobalObject.furniturePanel.transform;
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
    /// Surround creation: stored groups go through UndoAddGroup or RedoAddGroup. When there are
    /// none, the stored products go through the furniture add handlers instead.
    /// </summary>
    public void UndoOrRedoCreateAround(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (_data.groupDtosJson != null && _data.groupDtosJson.Count > 0)
        {
            foreach (var item in _data.groupDtosJson)
            {
                HouseGroupProduct _group = JsonConvert.DeserializeObject<HouseGroupProduct>(item);
                if (status == UndoOrRedoStatus.UndoStatus)
                {
                    UndoAddGroup(_group);
                }
                else
                {
                    RedoAddGroup(_group);
                }
            }
        }
        else if (_data.proDtoJsonList != null && _data.proDtoJsonList.Count > 0)
        {
            foreach (var item in _data.proDtoJsonList)
            {
                RoomProductDto _proDto = JsonConvert.DeserializeObject<RoomProductDto>(item);
                if (status == UndoOrRedoStatus.UndoStatus)
                {
                    UndoAddFurniture(_proDto, null);
                }
                else if (status == UndoOrRedoStatus.RedoStatus)
                {
                    RedoAddFurniture(_proDto, null);
                }
            }
        }
    }

    /// <summary>
    /// Deletes the group by passing its first sub-product's object to DeleteFurniture, then
    /// destroys the pending loading entries of every sub-product. A group with no sub-products, or
    /// whose first sub-product has no object, is left as it is.
    /// </summary>
    void UndoAddGroup(HouseGroupProduct group)
    {
        List<string> _tempSubPro = GroupController.Instance.GetGroupAllSubProduct(group);
        if (_tempSubPro.Count <= 0)
        {
            return;
        }
        //这个物体是第一个子节点物体
        GameObject _tempThis = ShareMethods.GetProductGObj(_tempSubPro[0]);
        if (_tempThis != null)
        {
            ChangeProduct.Instance.DeleteFurniture(_tempThis, false, false);
            _tempSubPro.ToList().ForEach(it =>
            {
                DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Destroy(it);
                DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy(it);
                DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Destroy(it);
            });
        }
    }

    /// <summary>
    /// Un-flags the group, every group whose key contains its GUID, and its sub-products. It then
    /// shows the 2D node and starts the create2DGroupByData coroutine to rebuild the group's 2D
    /// content.
    /// </summary>
    void RedoAddGroup(HouseGroupProduct group)
    {
        List<string> _tempSubPro = GroupController.Instance.GetGroupAllSubProduct(group);
        if (_tempSubPro.Count <= 0)
        {
            return;
        }
        foreach (HouseGroupProduct item in ShareMethods.currentProgramData.groupProductList)
        {
            if (item != null && group.GUID == item.GUID)
            {
                item.DeleteStatus = 0;

                //设置组合的附属组合也改变DeleteStatus属性
                foreach (var _group in ShareMethods.currentProgramData.groupProductList)
                {
                    // Nesting writes ancestor GUIDs into key, so this substring match also catches
                    // nested groups.
                    if (_group != null && _group.key.Contains(group.GUID))
                    {
                        _group.DeleteStatus = 0;
                    }
                }

                break;
            }
        }
        for (int i = 0; i < _tempSubPro.Count; i++)
        {
            RoomProductDto pro = ShareMethods.GetProductDataByGUID(_tempSubPro[i]);
            if (pro != null)
            {
                pro.DeleteStatus = 0;
            }
        }
        GameObject _nodeObjIn2d = GroupController.Instance.getGroupNodeObjIn2D(group.GUID);
        if (_nodeObjIn2d != null)
        {
            _nodeObjIn2d.SetActive(true);
        }

        StartCoroutine(GroupController.Instance.create2DGroupByData(group));
    }


    /// <summary>
    /// Swaps coordinate and angle for every product in onCurrentProducts: the stored values go onto
    /// the 2D and 3D objects, the live values into the entry, and the live DTO is re-read from the
    /// 2D object. Products whose DTO cannot be found are skipped.
    /// </summary>
    public void UndoOrRedoModifyAroundAngle(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        //先记录原来的旋转角度
        for (int i = 0; i < _data.onCurrentProducts.Count; i++)
        {
            RoomProductDto _proData = ShareMethods.GetProductDataByGUID(_data.onCurrentProducts[i].gUID);
            if (_proData != null)
            {
                GameObject _proObj = ShareMethods.GetProductGObj(_proData.gUID);//2d环境物体
                GameObject _proObj3d = ShareMethods.GetProduct3DGObj(_proData.gUID);//3d环境物体

                string[] _strs = _data.onCurrentProducts[i].coordinate.Split('_');
                _proObj.transform.localPosition = new Vector3(float.Parse(_strs[0]), float.Parse(_strs[1]), _proObj.transform.localPosition.z);
                // The 2D object turns around z, and the 3D object around y, by the same stored
                // angle.
                _proObj.transform.localEulerAngles = new Vector3(0, 0, (float)_data.onCurrentProducts[i].angle);

                if (_proObj3d != null)
                {
                    // Plan x and y map to 3D x and z, and marginFloor to height, each divided by
                    // exceptNum.
                    _proObj3d.transform.localPosition = new Vector3(float.Parse(_strs[0]) / ShareMethods.exceptNum, (float)_proData.marginFloor / ShareMethods.exceptNum, float.Parse(_strs[1]) / ShareMethods.exceptNum);
                    _proObj3d.transform.localEulerAngles = new Vector3(0, (float)_data.onCurrentProducts[i].angle, 0);
                }

                // The entry takes the live values before they are refreshed from the object.
                _data.onCurrentProducts[i].coordinate = _proData.coordinate;
                _data.onCurrentProducts[i].angle = _proData.angle;

                _proData.coordinate = _proObj.transform.localPosition.x.ToString() + "_" + _proObj.transform.localPosition.y.ToString() + "_0";
                _proData.angle = _proObj.transform.localEulerAngles.z;

            }
        }
    }

    #endregion

    #region 其他物体的撤销恢复
    /// <summary>
    /// 修改物体宽高厚的撤销逻辑
    /// </summary>
    /// <param name="status"></param>
    public void UndoOrRedoChangeProductSize(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Size swap: the stored realSize and marginFloor are read, the entry takes the live
        // values, and the stored ones are applied through Modification2DProductScale. realSize
        // must have exactly three "_"-separated parts; otherwise length, width and height stay 1.
        // Example: stored "1200_600_750" with margin 0 → Params 1200, 600, 750 and margin 0.
        if(_data.productDto ==null)
        {
            return;
        }
        GameObject proObj = ShareMethods.GetProductGObj(_data.productDto.gUID);
        // Parsed before the entry is overwritten, so these values are the size to apply.
        string[] _productSize = _data.productDto.realSize.Split('_');
        double _productMargin = _data.productDto.marginFloor;

        //数据恢复
        RoomProductDto _proDto = ShareMethods.GetProductDataByGUID(_data.productDto.gUID);
        _data.productDto.realSize = _proDto.realSize;
        // The entry's margin is set through setProMarginFloor rather than by assigning the field.
        _data.productDto.setProMarginFloor(_proDto.marginFloor);

        Params _param = new Params();
        _param.margin = _productMargin;
        _param.length = 1;
        _param.width = 1;
        _param.height = 1;
        if(_productSize.Length==3)
        {
            _param.length = double.Parse(_productSize[0]);
            _param.width = double.Parse(_productSize[1]);
            _param.height = double.Parse(_productSize[2]);
        }
        ChangeProduct.Instance.Modification2DProductScale(_param, proObj, false);
    }
    #endregion
}
