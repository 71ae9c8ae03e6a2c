/*
 * Keeps a bounded undo/redo history for edits made in the 3D house view, storing each edit as a
 * calvovik3DUndoAndRedoData record whose state is held as JSON strings. Each InsertOperation
 * overload accepts only certain ThreeDUndoOrRedoType values and serializes the DTOs it is given.
 * It then drops any records past the cursor curUndoAndRedoNum and appends through insertList,
 * which caps the list at 20 entries. UndoOrRedoOperation picks the record before the cursor for
 * undo or at the cursor for redo, and UndoOrRedo routes it by type to a handler that edits the
 * live DTOs in ShareMethods.currentProgramData and rebuilds the 2D and 3D objects. Many handlers
 * first write the live state back into the record and then apply the stored state, so one record
 * serves both directions by swapping. After every insert or step, setUndoRedoStatus reports
 * canUndo and canRedo to CSencesController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GaiaDrawingEnginee.Attachment;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A MonoBehaviour that publishes itself as Instance in Start; the history and cursor live in
/// instance fields, so other code reaches them through that static.
/// </summary>
public class CHous3D_UndoAndRedo : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start and nowhere else in this class, so it stays null until this component's
    /// Start has run.
    /// </summary>
    public static CHous3D_UndoAndRedo Instance;
    // FurnitureInfo3D.myType of each kind of placed item.
    public const int Num_Furniture = 0;
    public const int Num_Door = 1;
    public const int Num_Window = 2;
    public const int Num_Hole = 3;
    /// <summary>
    /// Cursor into threeDUndoRedoList: the number of records currently applied. Records below it
    /// can be undone and records from it onward can be redone. For example, with 5 records and a
    /// cursor of 3, undo applies index 2 and redo applies index 3.
    /// </summary>
    private int curUndoAndRedoNum;
    /// <summary>
    /// Backing field shared by all instances through the static isRecordHave3D property.
    /// </summary>
    private static bool chouse3D_isRecordHave3D = false;
    /// <summary>
    /// Upper bound on the list length. insertList drops index 0 when an append goes past it, so at
    /// most 20 records, and therefore 20 undo steps, are kept.
    /// </summary>
    private int maxUndoAndRedoNum = 20;
    private int nIndex;
    /// <summary>
    /// Oldest record first. The cursor is only kept in step with this list by the methods of this
    /// class, so outside code that changes it also has to keep curUndoAndRedoNum valid.
    /// </summary>
    public List<calvovik3DUndoAndRedoData> threeDUndoRedoList = new List<calvovik3DUndoAndRedoData>();
    /// <summary>
    /// Taken from the "Initial" GameObject in Start; undoOrRedoAddDoorWinHole uses it to remove a
    /// door, window or hole by GUID.
    /// </summary>
    private ChangeDoorWin cChangeDoorWin;

    /// <summary>
    /// Setting it to true calls CSencesController.Instance.fnSolutionIsChangedToHost on every set,
    /// even when it was already true. Setting it to false only stores the value.
    /// </summary>
    public static bool isRecordHave3D
    {
        get => CHous3D_UndoAndRedo.chouse3D_isRecordHave3D;
        set
        {
            CHous3D_UndoAndRedo.chouse3D_isRecordHave3D = value;
            if (!CHous3D_UndoAndRedo.chouse3D_isRecordHave3D)
                return;
            CSencesController.Instance.fnSolutionIsChangedToHost();
        }
    }

    /// <summary>
    /// Needs a GameObject named "Initial" that carries a ChangeDoorWin component to be present in
    /// the scene when this component starts.
    /// </summary>
    private void Start()
    {
        CHous3D_UndoAndRedo.Instance = this;
        this.cChangeDoorWin = GameObject.Find("Initial").GetComponent<ChangeDoorWin>();
    }

    /// <summary>
    /// Empties the history and rewinds the cursor to 0. It does not call setUndoRedoStatus, so the
    /// canUndo/canRedo flags last reported stay on display until the next insert or step.
    /// </summary>
    public void fnDestroyListAll()
    {
        this.threeDUndoRedoList.Clear();
        this.curUndoAndRedoNum = 0;
    }

    /// <summary>
    /// Records wall texture, TiJiaoXian, DingXian and YaoXian edits on walls and on OnPillar_
    /// items; any other enSort returns without a record. wallDto and proDto become JSON snapshots,
    /// wallDtoList is stored as the given list object, and yaoXianDtoList is copied into a new
    /// list. The wall handlers read wallDtoJsonStr first and fall back to wallDtoJsonList, the
    /// OnPillar_ handlers read proDtoJsonStr, and the YaoXian change handlers read yaoXianDtoList.
    /// </summary>
    public void InsertOperation(
      ThreeDUndoOrRedoType enSort,
      RoomWallDto wallDto,
      RoomProductDto proDto = null,
      List<string> wallDtoList = null,
      string editJsonStr = null,
      List<string> yaoXianDtoList = null)
    {
        // Raised before the type check, so the solution is reported as changed even when enSort is
        // rejected below.
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        string _wallDtoJson = null;
        string _proDtoJson = null;
        // Only these 16 types are accepted here; each other overload keeps its own list. A null
        // wallDto or proDto leaves its JSON null, and the handlers treat null or empty JSON as
        // absent.
        if (enSort == ThreeDUndoOrRedoType.AddWallTexture || enSort == ThreeDUndoOrRedoType.AddTiJiaoXian || enSort == ThreeDUndoOrRedoType.AddDingXian || enSort == ThreeDUndoOrRedoType.AddYaoXian || enSort == ThreeDUndoOrRedoType.AddYaoXianTexture || enSort == ThreeDUndoOrRedoType.AddShiGaoXianTexture || enSort == ThreeDUndoOrRedoType.ChangeWallTexture || enSort == ThreeDUndoOrRedoType.ChangeTiJiaoXian || enSort == ThreeDUndoOrRedoType.ChangeDingXian || enSort == ThreeDUndoOrRedoType.ChangeYaoXian || enSort == ThreeDUndoOrRedoType.ChangeYaoXianWallTexture || enSort == ThreeDUndoOrRedoType.OnPillar_AddWallTexture || enSort == ThreeDUndoOrRedoType.OnPillar_AddTiJiaoXian || enSort == ThreeDUndoOrRedoType.OnPillar_AddDingXian || enSort == ThreeDUndoOrRedoType.OnPillar_AddYaoXian || enSort == ThreeDUndoOrRedoType.Replace_ChangeYaoXianWallTexture)
        {
            if (wallDto != null)
                _wallDtoJson = JsonConvert.SerializeObject(wallDto);
            if (proDto != null)
                _proDtoJson = JsonConvert.SerializeObject(proDto);
        }
        else
            return;
        // A new edit throws away the redo tail. With 5 records and the cursor at 3, indices 3 and
        // 4 are removed; the append then makes 4 records with the cursor at 4, and the two undone
        // edits can no longer be redone.
        if (this.threeDUndoRedoList.Count > this.curUndoAndRedoNum)
            this.threeDUndoRedoList.RemoveRange(this.curUndoAndRedoNum, this.threeDUndoRedoList.Count - this.curUndoAndRedoNum);
        calvovik3DUndoAndRedoData undoRedoData = new calvovik3DUndoAndRedoData();
        undoRedoData.type = enSort;
        undoRedoData.wallDtoJsonStr = _wallDtoJson;
        undoRedoData.proDtoJsonStr = _proDtoJson;
        undoRedoData.editJsonStr = editJsonStr;
        // Copied so that later changes the caller makes to its own list do not reach the record;
        // the YaoXian handlers replace this list on every application.
        if (yaoXianDtoList != null)
            undoRedoData.yaoXianDtoList = new List<string>(yaoXianDtoList);
        // Stays null when no list is given; the handlers check it for null and emptiness before
        // use.
        undoRedoData.wallDtoJsonList = null;
        if (wallDtoList != null)
            undoRedoData.wallDtoJsonList = wallDtoList;
        // insertList appends and moves the cursor to the end, and setUndoRedoStatus then reports
        // that undo is possible and redo is not.
        this.insertList(undoRedoData);
        this.setUndoRedoStatus();
    }

    /// <summary>
    /// Records door, window and hole edits: adds, property changes, drag moves and product
    /// replacements. Each DTO is serialized when given, and the handlers take the first non-null of
    /// door, window and hole in that order. editJsonStr carries the edit to re-apply for
    /// ChangeDoorWinHole and the target position, as a Vector3 string, for DragMoveDoorWinHole.
    /// </summary>
    public void InsertOperation(
      ThreeDUndoOrRedoType enSort,
      RoomWallDto wallDto,
      RoomWallDoorDto doorDto,
      RoomWallWindowDto winDto = null,
      RoomWallHoleDto holeDto = null,
      string editJsonStr = null)
    {
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        string _wallDtoJson = null;
        string _doorDtoJson = null;
        string _winDtoJson = null;
        string _holeDtoJson = null;
        switch (enSort)
        {
            case ThreeDUndoOrRedoType.AddDoorWinHole:
            case ThreeDUndoOrRedoType.ChangeDoorWinHole:
            case ThreeDUndoOrRedoType.DragMoveDoorWinHole:
            case ThreeDUndoOrRedoType.Replace_Door:
            case ThreeDUndoOrRedoType.Replace_Win:
            case ThreeDUndoOrRedoType.Replace_Hole:
                if (wallDto != null)
                    _wallDtoJson = JsonConvert.SerializeObject(wallDto);
                if (doorDto != null)
                    _doorDtoJson = JsonConvert.SerializeObject(doorDto);
                if (winDto != null)
                    _winDtoJson = JsonConvert.SerializeObject(winDto);
                if (holeDto != null)
                {
                    _holeDtoJson = JsonConvert.SerializeObject(holeDto);
                    break;
                }
                break;
            default:
                return;
        }
        if (this.threeDUndoRedoList.Count > this.curUndoAndRedoNum)
            this.threeDUndoRedoList.RemoveRange(this.curUndoAndRedoNum, this.threeDUndoRedoList.Count - this.curUndoAndRedoNum);
        calvovik3DUndoAndRedoData undoRedoData = new calvovik3DUndoAndRedoData();
        undoRedoData.type = enSort;
        undoRedoData.wallDtoJsonStr = _wallDtoJson;
        undoRedoData.doorDtoJsonStr = _doorDtoJson;
        undoRedoData.winDtoJsonStr = _winDtoJson;
        undoRedoData.holeDtoJsonStr = _holeDtoJson;
        undoRedoData.editJsonStr = editJsonStr;
        this.insertList(undoRedoData);
        this.setUndoRedoStatus();
    }

    /// <summary>
    /// Records furniture adds, changes, drags and replacements, GuiZaoNi batches and DingQiOrKouBan
    /// edits. guiZaoNiPros are serialized one by one into proDtoJsonList, which
    /// undoOrRedoAddGuiZaoNi toggles item by item. roomDtoJson decides whether
    /// UndoOrRedoAddDingQiOrKouBan takes its ceiling branch or its product branch.
    /// </summary>
    public void InsertOperation(
      ThreeDUndoOrRedoType enSort,
      RoomDto roomDto,
      RoomWallDto wallDto,
      RoomProductDto proDto,
      string editJsonStr = null,
      List<RoomProductDto> guiZaoNiPros = null)
    {
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        string _roomDtoJson = null;
        string _wallDtoJson = null;
        string _proDtoJson = null;
        // Created up front, so proDtoJsonList in these records is an empty list rather than null
        // when no GuiZaoNi products are given.
        List<string> productJSonList = new List<string>();
        // Six types are accepted; everything else returns before any record is made.
        if (enSort == ThreeDUndoOrRedoType.AddFurniture || enSort == ThreeDUndoOrRedoType.AddGuiZaoNi || enSort == ThreeDUndoOrRedoType.AddDingQiOrKouBan || enSort == ThreeDUndoOrRedoType.ChangeFurniture || enSort == ThreeDUndoOrRedoType.DragMoveFurniture || enSort == ThreeDUndoOrRedoType.Replace_Product)
        {
            if (roomDto != null)
                _roomDtoJson = JsonConvert.SerializeObject(roomDto);
            if (wallDto != null)
                _wallDtoJson = JsonConvert.SerializeObject(wallDto);
            if (proDto != null)
                _proDtoJson = JsonConvert.SerializeObject(proDto);
            // A null entry is serialized as the JSON text null, which undoOrRedoAddGuiZaoNi turns
            // back into null and skips.
            if (guiZaoNiPros != null)
            {
                foreach (RoomProductDto guiZaoNiPro in guiZaoNiPros)
                {
                    productJSonList.Add(JsonConvert.SerializeObject(guiZaoNiPro));
                }
            }
        }
        else
            return;
        if (this.threeDUndoRedoList.Count > this.curUndoAndRedoNum)
            this.threeDUndoRedoList.RemoveRange(this.curUndoAndRedoNum, this.threeDUndoRedoList.Count - this.curUndoAndRedoNum);
        calvovik3DUndoAndRedoData undoRedoData = new calvovik3DUndoAndRedoData();
        undoRedoData.type = enSort;
        undoRedoData.roomDtoJson = _roomDtoJson;
        undoRedoData.wallDtoJsonStr = _wallDtoJson;
        undoRedoData.proDtoJsonStr = _proDtoJson;
        undoRedoData.editJsonStr = editJsonStr;
        undoRedoData.proDtoJsonList = productJSonList;
        this.insertList(undoRedoData);
        this.setUndoRedoStatus();
    }

    /// <summary>
    /// Only AddSuDa is accepted. Its handler works from editJsonStr, which must hold a
    /// whole-program JSON for the step to do anything; roomDtoJson is stored alongside it.
    /// </summary>
    public void InsertOperation(ThreeDUndoOrRedoType enSort, RoomDto roomDto, string editJsonStr = null)
    {
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        string roomJson = null;
        if (enSort == ThreeDUndoOrRedoType.AddSuDa)
        {
            if (roomDto != null)
                roomJson = JsonConvert.SerializeObject(roomDto);
        }
        else
            return;
        if (this.threeDUndoRedoList.Count > this.curUndoAndRedoNum)
            this.threeDUndoRedoList.RemoveRange(this.curUndoAndRedoNum, this.threeDUndoRedoList.Count - this.curUndoAndRedoNum);
        calvovik3DUndoAndRedoData undoRedoData = new calvovik3DUndoAndRedoData();
        undoRedoData.type = enSort;
        undoRedoData.roomDtoJson = roomJson;
        undoRedoData.editJsonStr = editJsonStr;
        this.insertList(undoRedoData);
        this.setUndoRedoStatus();
    }

    /// <summary>
    /// Records group and chair-array edits. editJsonStr means something different per type:
    /// UndoOrRedoAddGroup reads it as the group and undoOrRedoChangeChairArry reads it as the
    /// target ChairArrayMessage. aroundData fills houseProAroundJsonStr, which only
    /// undoOrRedoChangeAroundChair reads.
    /// </summary>
    public void InsertOperation(
      ThreeDUndoOrRedoType enSort,
      RoomDto roomDto,
      List<HouseGroupProduct> groupDtos,
      string editJsonStr,
      List<RoomProductDto> roomProductDtos = null,
      HouseProAround aroundData = null)
    {
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        string _roomDtoJson = null;
        List<string> groupJSonList = new List<string>();
        List<string> productJSonList = new List<string>();
        switch (enSort)
        {
            case ThreeDUndoOrRedoType.AddGroup:
            case ThreeDUndoOrRedoType.AddAroundChair:
            case ThreeDUndoOrRedoType.ChangeAroundChair:
            case ThreeDUndoOrRedoType.ChangeGroup:
            case ThreeDUndoOrRedoType.CreateChairArray:
            case ThreeDUndoOrRedoType.ChangeChairArry:
            case ThreeDUndoOrRedoType.SplitGroup:
                // Null groups and null products are skipped, so both JSON lists hold only real
                // entries and may end up empty but never null.
                if (roomDto != null)
                    _roomDtoJson = JsonConvert.SerializeObject(roomDto);
                if (groupDtos != null && groupDtos.Count > 0)
                {
                    foreach (HouseGroupProduct groupDto in groupDtos)
                    {
                        if (groupDto != null)
                        {
                            groupJSonList.Add(JsonConvert.SerializeObject(groupDto));
                        }
                    }
                }
                if (roomProductDtos != null && roomProductDtos.Count > 0)
                {
                    foreach (RoomProductDto roomProductDto in roomProductDtos)
                    {
                        if (roomProductDto != null)
                        {
                            productJSonList.Add(JsonConvert.SerializeObject(roomProductDto));
                        }
                    }
                    break;
                }
                break;
            default:
                return;
        }
        if (this.threeDUndoRedoList.Count > this.curUndoAndRedoNum)
            this.threeDUndoRedoList.RemoveRange(this.curUndoAndRedoNum, this.threeDUndoRedoList.Count - this.curUndoAndRedoNum);
        calvovik3DUndoAndRedoData undoRedoData = new calvovik3DUndoAndRedoData();
        undoRedoData.type = enSort;
        undoRedoData.roomDtoJson = _roomDtoJson;
        undoRedoData.groupDtosJson = groupJSonList;
        undoRedoData.editJsonStr = editJsonStr;
        undoRedoData.proDtoJsonList = productJSonList;
        if (aroundData != null)
            undoRedoData.houseProAroundJsonStr = JsonConvert.SerializeObject(aroundData);
        this.insertList(undoRedoData);
        this.setUndoRedoStatus();
    }

    /// <summary>
    /// Records the replacement of a YaoXian texture. Unlike the other overloads it leaves
    /// isRecordHave3D unchanged, and it stores an empty customImageDtoListJson; the handler reads
    /// only yaoXianDtoJson.
    /// </summary>
    public void InsertOperation(ThreeDUndoOrRedoType enSort, YaoXianDto yaoXianDto)
    {
        string _yaoXianDtoJson = null;
        if (enSort == ThreeDUndoOrRedoType.Replace_YaoXianTexture)
        {
            if (yaoXianDto != null)
                _yaoXianDtoJson = JsonConvert.SerializeObject(yaoXianDto);
        }
        else
            return;
        if (this.threeDUndoRedoList.Count > this.curUndoAndRedoNum)
            this.threeDUndoRedoList.RemoveRange(this.curUndoAndRedoNum, this.threeDUndoRedoList.Count - this.curUndoAndRedoNum);
        List<string> _yanxianProDtoList = new List<string>();
        calvovik3DUndoAndRedoData undoRedoData = new calvovik3DUndoAndRedoData();
        undoRedoData.type = enSort;
        undoRedoData.yaoXianDtoJson = _yaoXianDtoJson;
        undoRedoData.customImageDtoListJson = _yanxianProDtoList;
        this.insertList(undoRedoData);
        this.setUndoRedoStatus();
    }

    /// <summary>
    /// Records adding or changing a custom image. Besides the image and the optional room, wall,
    /// BoDaXian and YaoXian snapshots, it saves every other image in the program as JSON in
    /// customImageDtoListJson, which undoOrRedoChangeCustomerImage later uses to put their State
    /// values back.
    /// </summary>
    public void InsertOperation(
      ThreeDUndoOrRedoType enSort,
      HouseUsedCustomImage customImage,
      RoomDto roomDto = null,
      RoomWallDto wallDto = null,
      BoDaXianDto boDaXianDto = null,
      YaoXianDto yaoXianDto = null,
      string editJsonStr = null)
    {
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        string _roomDtoJson = null;
        string _wallDtoJson = null;
        string _customImageDtoJson = null;
        string _boDaXianDtoJson = null;
        string _yaoXianDtoJson = null;
        if (enSort == ThreeDUndoOrRedoType.AddCustomerImage || enSort == ThreeDUndoOrRedoType.ChangeCustomerImage)
        {
            if (roomDto != null)
                _roomDtoJson = JsonConvert.SerializeObject(roomDto);
            if (wallDto != null)
                _wallDtoJson = JsonConvert.SerializeObject(wallDto);
            if (customImage != null)
                _customImageDtoJson = JsonConvert.SerializeObject(customImage);
            if (boDaXianDto != null)
                _boDaXianDtoJson = JsonConvert.SerializeObject(boDaXianDto);
            if (yaoXianDto != null)
                _yaoXianDtoJson = JsonConvert.SerializeObject(yaoXianDto);
        }
        else
            return;
        if (this.threeDUndoRedoList.Count > this.curUndoAndRedoNum)
            this.threeDUndoRedoList.RemoveRange(this.curUndoAndRedoNum, this.threeDUndoRedoList.Count - this.curUndoAndRedoNum);
        List<string> customImageDtoList = new List<string>();
        // Skips null entries and the image being edited, matched by gUID; when customImage is
        // null, every non-null image is kept. ShareMethods.currentProgramData.HouseUsedCustomImage
        // has to be non-null here.
        foreach (HouseUsedCustomImage houseUsedCustomImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (houseUsedCustomImage != null && (customImage == null || customImage.gUID != houseUsedCustomImage.gUID))
            {
                customImageDtoList.Add(JsonConvert.SerializeObject(houseUsedCustomImage));
            }
        }
        calvovik3DUndoAndRedoData undoRedoData = new calvovik3DUndoAndRedoData();
        undoRedoData.type = enSort;
        undoRedoData.roomDtoJson = _roomDtoJson;
        undoRedoData.wallDtoJsonStr = _wallDtoJson;
        undoRedoData.customImageDtoJson = _customImageDtoJson;
        undoRedoData.boDaXianDtoJson = _boDaXianDtoJson;
        undoRedoData.yaoXianDtoJson = _yaoXianDtoJson;
        undoRedoData.customImageDtoListJson = customImageDtoList;
        this.insertList(undoRedoData);
        this.setUndoRedoStatus();
    }

    /// <summary>
    /// Records floor texture, BoDaXian and DiaoDing edits. For AddDiaoDingArea the ceiling
    /// partition JSON is read as a list of CeilingPartitionDto, and for ChangeDiaoDingArea as a
    /// single CeilingPartitionDto. The product is serialized into proDtoJsonStr.
    /// </summary>
    public void InsertOperation(
      ThreeDUndoOrRedoType enSort,
      RoomDto roomDto,
      BoDaXianDto boDaXianDto,
      string ceilPartitionDto,
      Products product,
      string editJsonStr = null)
    {
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        string _roomDtoJson = null;
        string _boDaXianDtoJson = null;
        string _ceilPartitionDtoJson = null;
        string _product = null;
        if (enSort == ThreeDUndoOrRedoType.AddFloorTexture || enSort == ThreeDUndoOrRedoType.AddBoDaXian || enSort == ThreeDUndoOrRedoType.AddBoDaXianFloorTexture || enSort == ThreeDUndoOrRedoType.AddDiaoDingArea || enSort == ThreeDUndoOrRedoType.ChangeDiaoDingArea || enSort == ThreeDUndoOrRedoType.ChangeFloorTexture || enSort == ThreeDUndoOrRedoType.ChangeBoDaXian || enSort == ThreeDUndoOrRedoType.Replace_ChangeBoDaXianTexture)
        {
            if (roomDto != null)
                _roomDtoJson = JsonConvert.SerializeObject(roomDto);
            if (boDaXianDto != null)
                _boDaXianDtoJson = JsonConvert.SerializeObject(boDaXianDto);
            // Already JSON, so it is stored unchanged, null included.
            _ceilPartitionDtoJson = ceilPartitionDto;
            if (product != null)
                _product = JsonConvert.SerializeObject(product);
        }
        else
            return;
        if (this.threeDUndoRedoList.Count > this.curUndoAndRedoNum)
            this.threeDUndoRedoList.RemoveRange(this.curUndoAndRedoNum, this.threeDUndoRedoList.Count - this.curUndoAndRedoNum);
        calvovik3DUndoAndRedoData undoRedoData = new calvovik3DUndoAndRedoData();
        undoRedoData.type = enSort;
        undoRedoData.roomDtoJson = _roomDtoJson;
        undoRedoData.boDaXianDtoJson = _boDaXianDtoJson;
        undoRedoData.ceilPartitionDtoJson = _ceilPartitionDtoJson;
        undoRedoData.editJsonStr = editJsonStr;
        undoRedoData.proDtoJsonStr = _product;
        this.insertList(undoRedoData);
        this.setUndoRedoStatus();
    }

    /// <summary>
    /// Records material changes on mini models and products. roomproDtoJsonList is stored as the
    /// same list object when it has entries, or as a fresh empty list otherwise. For
    /// SetMatRefreshPro it holds the before-snapshots of every affected item, while the single DTO
    /// names the source whose material a redo spreads to all of them.
    /// </summary>
    public void InsertOperation(
      ThreeDUndoOrRedoType enSort,
      RoomProductDto roomProDto,
      List<string> roomproDtoJsonList,
      RoomWallDoorDto roomWallDoorDto,
      RoomWallWindowDto roomWallWindowDto,
      RoomWallHoleDto roomWallHoleDto)
    {
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        string _roomProDtoJson = null;
        string _roomWallDoorDtoJson = null;
        string _roomWallWindowDtoJson = null;
        string _roomWallHoleDtoJson = null;
        List<string> _roomproDtoJsonList = new List<string>();
        switch (enSort)
        {
            case ThreeDUndoOrRedoType.ChangeMiniModelTexture:
            case ThreeDUndoOrRedoType.ChangeGuiZaoNiModelTexture:
            case ThreeDUndoOrRedoType.SetMatRefreshPro:
                if (roomProDto != null)
                    _roomProDtoJson = JsonConvert.SerializeObject(roomProDto);
                if (roomWallDoorDto != null)
                    _roomWallDoorDtoJson = JsonConvert.SerializeObject(roomWallDoorDto);
                if (roomWallWindowDto != null)
                    _roomWallWindowDtoJson = JsonConvert.SerializeObject(roomWallWindowDto);
                if (roomWallHoleDto != null)
                    _roomWallHoleDtoJson = JsonConvert.SerializeObject(roomWallHoleDto);
                if (roomproDtoJsonList != null && roomproDtoJsonList.Count > 0)
                {
                    _roomproDtoJsonList = roomproDtoJsonList;
                    break;
                }
                break;
            default:
                return;
        }
        if (this.threeDUndoRedoList.Count > this.curUndoAndRedoNum)
            this.threeDUndoRedoList.RemoveRange(this.curUndoAndRedoNum, this.threeDUndoRedoList.Count - this.curUndoAndRedoNum);
        calvovik3DUndoAndRedoData undoRedoData = new calvovik3DUndoAndRedoData();
        undoRedoData.type = enSort;
        undoRedoData.proDtoJsonStr = _roomProDtoJson;
        undoRedoData.doorDtoJsonStr = _roomWallDoorDtoJson;
        undoRedoData.winDtoJsonStr = _roomWallWindowDtoJson;
        undoRedoData.holeDtoJsonStr = _roomWallHoleDtoJson;
        undoRedoData.proDtoJsonList = _roomproDtoJsonList;
        this.insertList(undoRedoData);
        this.setUndoRedoStatus();
    }

    /// <summary>
    /// Accepts ReplaceDefDoorWinHole and ReplaceDefLiangZhu and serializes whichever DTOs are
    /// given. UndoOrRedo has no case for either type, so applying such a record changes nothing in
    /// the scene, while the cursor still moves.
    /// </summary>
    public void InsertOperation(
      ThreeDUndoOrRedoType enSort,
      RoomWallDoorDto doorDto,
      RoomWallWindowDto winDto,
      RoomWallHoleDto holeDto,
      RoomProductDto roomProDto)
    {
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        string _roomWallDoorDtoJson = null;
        string _roomWallWindowDtoJson = null;
        string _roomWallHoleDtoJson = null;
        string _roomProDtoJson = null;
        if (enSort == ThreeDUndoOrRedoType.ReplaceDefDoorWinHole || enSort == ThreeDUndoOrRedoType.ReplaceDefLiangZhu)
        {
            if (doorDto != null)
                _roomWallDoorDtoJson = JsonConvert.SerializeObject(doorDto);
            if (winDto != null)
                _roomWallWindowDtoJson = JsonConvert.SerializeObject(winDto);
            if (holeDto != null)
                _roomWallHoleDtoJson = JsonConvert.SerializeObject(holeDto);
            if (roomProDto != null)
                _roomProDtoJson = JsonConvert.SerializeObject(roomProDto);
        }
        else
            return;
        if (this.threeDUndoRedoList.Count > this.curUndoAndRedoNum)
            this.threeDUndoRedoList.RemoveRange(this.curUndoAndRedoNum, this.threeDUndoRedoList.Count - this.curUndoAndRedoNum);
        calvovik3DUndoAndRedoData undoRedoData = new calvovik3DUndoAndRedoData();
        undoRedoData.type = enSort;
        undoRedoData.doorDtoJsonStr = _roomWallDoorDtoJson;
        undoRedoData.winDtoJsonStr = _roomWallWindowDtoJson;
        undoRedoData.holeDtoJsonStr = _roomWallHoleDtoJson;
        undoRedoData.proDtoJsonStr = _roomProDtoJson;
        this.insertList(undoRedoData);
        this.setUndoRedoStatus();
    }

    /// <summary>
    /// Appends a record and makes it the newest applied one. Truncation runs again so that no redo
    /// entries remain behind the new record. Past 20 entries the oldest is dropped: with 20 records
    /// and the cursor at 20, a new one makes 21, index 0 is removed, and the cursor is set back to
    /// 20.
    /// </summary>
    private void insertList(calvovik3DUndoAndRedoData undoRedoData)
    {
        if (this.threeDUndoRedoList.Count > this.curUndoAndRedoNum)
            this.threeDUndoRedoList.RemoveRange(this.curUndoAndRedoNum, this.threeDUndoRedoList.Count - this.curUndoAndRedoNum);
        this.threeDUndoRedoList.Add(undoRedoData);
        if (this.threeDUndoRedoList.Count > this.maxUndoAndRedoNum)
            this.threeDUndoRedoList.RemoveAt(0);
        this.curUndoAndRedoNum = this.threeDUndoRedoList.Count;
    }

    /// <summary>
    /// Takes the 2D UndoOrRedoType and adds nothing to threeDUndoRedoList. It writes the current
    /// house layout through ShareMethods.shareMethods.writeCurHouseLayoutData and then marks the
    /// solution as changed.
    /// </summary>
    public void InsertOperation(
      UndoOrRedoType enSort,
      RoomWallDto wallDto,
      RoomDto roomDto,
      RoomProductDto productDto,
      RoomWallDoorDto doorDto,
      RoomWallWindowDto winDto,
      RoomWallHoleDto holeDto,
      List<RoomProductDto> delProducts = null,
      RoomProductDto beddingDto = null)
    {
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        CHous3D_UndoAndRedo.isRecordHave3D = true;
    }

    /// <summary>
    /// Undo applies the record just before the cursor and then steps back; redo applies the record
    /// at the cursor and then steps forward. A request with nothing to undo or redo does nothing,
    /// but the status is still sent. The cursor moves as soon as the handler returns, so coroutine
    /// handlers can finish after it has moved.
    /// </summary>
    public void UndoOrRedoOperation(UndoOrRedoStatus status)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            if (this.curUndoAndRedoNum > 0)
            {
                // With 3 records and the cursor at 3, undo applies index 2 and leaves the cursor
                // at 2; a redo then applies index 2 again and brings the cursor back to 3.
                this.UndoOrRedo(this.threeDUndoRedoList[this.curUndoAndRedoNum - 1], status);
                --this.curUndoAndRedoNum;
            }
        }
        else if (status == UndoOrRedoStatus.RedoStatus && this.curUndoAndRedoNum < this.threeDUndoRedoList.Count)
        {
            this.UndoOrRedo(this.threeDUndoRedoList[this.curUndoAndRedoNum], status);
            ++this.curUndoAndRedoNum;
        }
        this.setUndoRedoStatus();
    }

    /// <summary>
    /// canUndo is true while the cursor is above 0, and canRedo while it is below the list length;
    /// for example, 4 records with the cursor at 1 gives both true. The flags are sent to
    /// CSencesController as the JSON of an UndoRedoDisplayStatusData.
    /// </summary>
    public void setUndoRedoStatus()
    {
        UndoRedoDisplayStatusData undoRedoStatus = new UndoRedoDisplayStatusData();
        if (this.curUndoAndRedoNum > 0)
            undoRedoStatus.canUndo = true;
        else
            undoRedoStatus.canUndo = false;
        if (this.curUndoAndRedoNum < this.threeDUndoRedoList.Count)
            undoRedoStatus.canRedo = true;
        else
            undoRedoStatus.canRedo = false;
        CSencesController.Instance.fn3DUndoOrRedoDisplayStatus(JsonConvert.SerializeObject(undoRedoStatus));
    }

    /// <summary>
    /// Routes a record to its handler by type, and several Add and Change pairs share one handler.
    /// The two floor texture cases run as coroutines. Types with no case here, among them
    /// ChangeGuiZaoNiModelTexture, ReplaceDefDoorWinHole and ReplaceDefLiangZhu, do nothing.
    /// </summary>
    private void UndoOrRedo(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        switch (_data.type)
        {
            case ThreeDUndoOrRedoType.AddDoorWinHole:
                this.undoOrRedoAddDoorWinHole(_data, status);
                break;
            case ThreeDUndoOrRedoType.ChangeDoorWinHole:
                this.UndoOrRedoChangeDoorWinHole(_data, status);
                break;
            case ThreeDUndoOrRedoType.DragMoveDoorWinHole:
                this.UndoOrRedoDragMoveDoorWinHole(_data, status);
                break;
            case ThreeDUndoOrRedoType.AddFurniture:
                this.UndoOrRedoAddFurniture(_data, status);
                break;
            case ThreeDUndoOrRedoType.ChangeFurniture:
                this.UndoOrRedoChangeFurniture(_data, status);
                break;
            case ThreeDUndoOrRedoType.DragMoveFurniture:
                this.undoOrRedoDragMoveFurniture(_data, status);
                break;
            case ThreeDUndoOrRedoType.AddSuDa:
                this.UndoOrRedoAddSuDa(_data, status);
                break;
            case ThreeDUndoOrRedoType.AddGroup:
                this.UndoOrRedoAddGroup(_data, status);
                break;
            case ThreeDUndoOrRedoType.SplitGroup:
                this.UndoOrRedoSplitGroup(_data, status);
                break;
            // StartCoroutine returns at the first yield, so the floor may still be loading when
            // UndoOrRedoOperation moves the cursor.
            case ThreeDUndoOrRedoType.AddFloorTexture:
                this.StartCoroutine(this.UndoOrRedoAddFloorTexture(_data, status));
                break;
            case ThreeDUndoOrRedoType.AddBoDaXian:
                this.UndoOrRedoAddBoDaXian(_data, status);
                break;
            case ThreeDUndoOrRedoType.AddDiaoDingArea:
                this.UndoOrRedoAddDiaoDingArea(_data, status);
                break;
            case ThreeDUndoOrRedoType.AddBoDaXianFloorTexture:
                this.UndoOrRedoAddBoDaXianFloorTexture(_data, status);
                break;
            case ThreeDUndoOrRedoType.AddDingQiOrKouBan:
                this.UndoOrRedoAddDingQiOrKouBan(_data, status);
                break;
            case ThreeDUndoOrRedoType.ChangeMiniModelTexture:
                this.UndoRedoChangeMiniModelTexture(_data, status);
                break;
            case ThreeDUndoOrRedoType.SetMatRefreshPro:
                this.UndoRedoMatRefreshPro(_data, status);
                break;
            case ThreeDUndoOrRedoType.ChangeFloorTexture:
                this.StartCoroutine(this.UndoRedoChangeFloorTexture(_data, status));
                break;
            case ThreeDUndoOrRedoType.ChangeBoDaXian:
                this.UndoRedoChangeBoDaXian(_data, status);
                break;
            case ThreeDUndoOrRedoType.Replace_ChangeBoDaXianTexture:
                this.UndoRedoReplaceChangeBoDaXianTexture(_data, status);
                break;
            case ThreeDUndoOrRedoType.ChangeDiaoDingArea:
                this.UndoRedoChangeDiaoDingArea(_data, status);
                break;
            case ThreeDUndoOrRedoType.AddWallTexture:
            case ThreeDUndoOrRedoType.ChangeWallTexture:
                this.undoOrRedoAddWallTexture(_data, status);
                break;
            case ThreeDUndoOrRedoType.AddTiJiaoXian:
            case ThreeDUndoOrRedoType.AddDingXian:
                this.undoOrRedoAddTiJiaoXianAndDingXian(_data, status);
                break;
            case ThreeDUndoOrRedoType.AddYaoXian:
            case ThreeDUndoOrRedoType.AddYaoXianTexture:
                this.undoOrRedoAddYaoXian(_data, status);
                break;
            case ThreeDUndoOrRedoType.AddShiGaoXianTexture:
                this.undoOrRedoAddShiGaoXianTexture(_data, status);
                break;
            case ThreeDUndoOrRedoType.OnPillar_AddWallTexture:
                this.undoOrRedoOnPillar_AddWallTexture(_data, status);
                break;
            case ThreeDUndoOrRedoType.OnPillar_AddTiJiaoXian:
            case ThreeDUndoOrRedoType.OnPillar_AddDingXian:
                this.undoOrRedoOnPillar_AddTiJiaoXianOrDingXian(_data, status);
                break;
            case ThreeDUndoOrRedoType.OnPillar_AddYaoXian:
                this.undoOrRedoOnPillar_AddYaoXian(_data, status);
                break;
            case ThreeDUndoOrRedoType.AddAroundChair:
                this.undoOrRedoAddAroundChair(_data, status);
                break;
            case ThreeDUndoOrRedoType.ChangeGroup:
                this.undoOrRedoChangeGroup(_data, status);
                break;
            case ThreeDUndoOrRedoType.ChangeAroundChair:
                this.undoOrRedoChangeAroundChair(_data, status);
                break;
            case ThreeDUndoOrRedoType.ChangeTiJiaoXian:
            case ThreeDUndoOrRedoType.ChangeDingXian:
                this.undoOrRedoChangeTiJiaoXianOrDingXian(_data, status);
                break;
            case ThreeDUndoOrRedoType.ChangeYaoXian:
            case ThreeDUndoOrRedoType.ChangeYaoXianWallTexture:
                this.undoOrRedoChangeYaoXian(_data, status);
                break;
            case ThreeDUndoOrRedoType.AddCustomerImage:
                this.undoOrRedoAddCustomerImage(_data, status);
                break;
            case ThreeDUndoOrRedoType.ChangeCustomerImage:
                this.undoOrRedoChangeCustomerImage(_data, status);
                break;
            case ThreeDUndoOrRedoType.AddGuiZaoNi:
                this.undoOrRedoAddGuiZaoNi(_data, status);
                break;
            case ThreeDUndoOrRedoType.Replace_Product:
                this.UndoOrRedoReplaceProduct(_data, status);
                break;
            case ThreeDUndoOrRedoType.Replace_Door:
                this.UndoOrRedoReplaceDoor(_data, status);
                break;
            case ThreeDUndoOrRedoType.Replace_Win:
                this.UndoOrRedoReplaceWin(_data, status);
                break;
            case ThreeDUndoOrRedoType.Replace_Hole:
                this.UndoOrRedoReplaceHole(_data, status);
                break;
            case ThreeDUndoOrRedoType.CreateChairArray:
                this.undoOrRedoCreateChairArray(_data, status);
                break;
            case ThreeDUndoOrRedoType.ChangeChairArry:
                this.undoOrRedoChangeChairArry(_data, status);
                break;
            case ThreeDUndoOrRedoType.Replace_ChangeYaoXianWallTexture:
                this.UndoOrRedoReplaceChangeYaoXianWallTexture(_data, status);
                break;
            case ThreeDUndoOrRedoType.Replace_YaoXianTexture:
                this.UndoOrRedoReplaceChangeYaoXianTexture(_data, status);
                break;
        }
    }

    /// <summary>
    /// Swaps a replaced YaoXian texture. The live YaoXian, found by GUID, is written into the
    /// record before the checks, so the record already holds the current state (the text null when
    /// no YaoXian was found). The stored snapshot's YaoXianTex.ProductID picks the product that
    /// replaceYaoXianData applies, and nothing is replaced when the YaoXian is gone or the product
    /// has no models.
    /// </summary>
    private void UndoOrRedoReplaceChangeYaoXianTexture(
      calvovik3DUndoAndRedoData _data,
      UndoOrRedoStatus status)
    {
        if (_data == null || string.IsNullOrEmpty(_data.yaoXianDtoJson))
            return;
        YaoXianDto _yaoXian = JsonConvert.DeserializeObject<YaoXianDto>(_data.yaoXianDtoJson);
        YaoXianDto liveYaoXian = ShareMethods.shareMethods.getYaoXianDtoByGUID(_yaoXian.GUID);
        _data.yaoXianDtoJson = JsonConvert.SerializeObject(liveYaoXian);
        Products products = CSencesController.Instance.fnGetProducts(_yaoXian.YaoXianTex.ProductID);
        if (liveYaoXian == null || products.ModelList == null || products.ModelList.Count <= 0)
            return;
        DragEndCreateLoadingBox.replaceYaoXianData(products, _yaoXian.GUID);
    }

    /// <summary>
    /// For each stored YaoXian, the live one is looked up and its current JSON is collected for the
    /// record. When the stored WallTex product has models, replaceWallPaperData applies it.
    /// Otherwise the stored ProductID and URL are copied onto the live WallTex, and the main object
    /// and its two panding companions get the default wall material. The record's list is then
    /// replaced with the collected JSON, so the next application swaps back.
    /// </summary>
    private void UndoOrRedoReplaceChangeYaoXianWallTexture(
      calvovik3DUndoAndRedoData _data,
      UndoOrRedoStatus status)
    {
        if (_data == null || _data.yaoXianDtoList == null || _data.yaoXianDtoList.Count <= 0)
            return;
        List<string> yaoXianJsonList = new List<string>();
        foreach (string yaoXianDto in _data.yaoXianDtoList)
        {
            YaoXianDto _yaoXian = JsonConvert.DeserializeObject<YaoXianDto>(yaoXianDto);
            YaoXianDto liveYaoXian = ShareMethods.shareMethods.getYaoXianDtoByGUID(_yaoXian.GUID);
            yaoXianJsonList.Add(JsonConvert.SerializeObject(liveYaoXian));
            if (liveYaoXian != null)
            {
                // The product comes from the stored WallTex, which is the state being restored,
                // not from the live one.
                Products products = CSencesController.Instance.fnGetProducts(_yaoXian.WallTex.ProductID);
                if (products.ModelList != null && products.ModelList.Count > 0)
                {
                    DragEndCreateLoadingBox.replaceWallPaperData(products, _yaoXian.GUID);
                }
                else
                {
                    // Without models, only the ID and URL are restored, and the objects fall back
                    // to the default wall material instead of a loaded texture.
                    liveYaoXian.WallTex.ProductID = _yaoXian.WallTex.ProductID;
                    liveYaoXian.WallTex.ProductTexURL = _yaoXian.WallTex.ProductTexURL;
                    GameObject product3DgObj = ShareMethods.GetProduct3DGObj(liveYaoXian.WallTex.GUID);
                    if (product3DgObj != null && product3DgObj.GetComponent<Renderer>() != null && product3DgObj.GetComponent<Renderer>().materials != null)
                        CHouse3D.cHouse3D.setWallDefMat(product3DgObj);
                    // The companions are named after the WallTex GUID with the suffixes panding1
                    // and panding2 and are searched under GlobalObject.yaoXianParent; each is
                    // reset only if it has a Renderer with materials.
                    GameObject pandingGObj1 = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, liveYaoXian.WallTex.GUID + "panding1");
                    if (pandingGObj1 != null && pandingGObj1.GetComponent<Renderer>() != null && pandingGObj1.GetComponent<Renderer>().materials != null)
                        CHouse3D.cHouse3D.setWallDefMat(pandingGObj1);
                    GameObject pandingGObj2 = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, liveYaoXian.WallTex.GUID + "panding2");
                    if (pandingGObj2 != null && pandingGObj2.GetComponent<Renderer>() != null && pandingGObj2.GetComponent<Renderer>().materials != null)
                        CHouse3D.cHouse3D.setWallDefMat(pandingGObj2);
                }
            }
        }
        _data.yaoXianDtoList.Clear();
        _data.yaoXianDtoList = new List<string>(yaoXianJsonList);
    }

    /// <summary>
    /// Unlike the YaoXian variant, the record is rewritten only after both checks pass, so a failed
    /// lookup leaves it unchanged. The last argument to replaceDoorWinHoleData is 3 here, 2 for
    /// windows and 1 for doors, matching Num_Hole, Num_Window and Num_Door.
    /// </summary>
    private void UndoOrRedoReplaceHole(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (_data == null || string.IsNullOrEmpty(_data.holeDtoJsonStr))
            return;
        RoomWallHoleDto _hole = JsonConvert.DeserializeObject<RoomWallHoleDto>(_data.holeDtoJsonStr);
        RoomWallHoleDto liveHole = ShareMethods.GetHoleDataByGUID(_hole.gUID);
        Products products = CSencesController.Instance.fnGetProducts(_hole.doorProductID);
        if (liveHole == null || products.ModelList == null || products.ModelList.Count <= 0)
            return;
        _data.holeDtoJsonStr = JsonConvert.SerializeObject(liveHole);
        DragEndCreateLoadingBox.replaceDoorWinHoleData(products, liveHole.gUID, false, 3);
    }

    /// <summary>
    /// Same sequence as the hole handler, using the window lookup and 2 as the last argument.
    /// </summary>
    private void UndoOrRedoReplaceWin(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (_data == null || string.IsNullOrEmpty(_data.winDtoJsonStr))
            return;
        RoomWallWindowDto _win = JsonConvert.DeserializeObject<RoomWallWindowDto>(_data.winDtoJsonStr);
        RoomWallWindowDto liveWindow = ShareMethods.GetWindowDataByGUID(_win.gUID);
        Products products = CSencesController.Instance.fnGetProducts(_win.doorProductID);
        if (liveWindow == null || products.ModelList == null || products.ModelList.Count <= 0)
            return;
        _data.winDtoJsonStr = JsonConvert.SerializeObject(liveWindow);
        DragEndCreateLoadingBox.replaceDoorWinHoleData(products, liveWindow.gUID, false, 2);
    }

    /// <summary>
    /// Same sequence as the hole handler, using the door lookup and 1 as the last argument.
    /// </summary>
    private void UndoOrRedoReplaceDoor(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (_data == null || string.IsNullOrEmpty(_data.doorDtoJsonStr))
            return;
        RoomWallDoorDto _door = JsonConvert.DeserializeObject<RoomWallDoorDto>(_data.doorDtoJsonStr);
        RoomWallDoorDto liveDoor = ShareMethods.GetDoorDataByGUID(_door.gUID);
        Products products = CSencesController.Instance.fnGetProducts(_door.doorProductID);
        if (liveDoor == null || products.ModelList == null || products.ModelList.Count <= 0)
            return;
        _data.doorDtoJsonStr = JsonConvert.SerializeObject(liveDoor);
        DragEndCreateLoadingBox.replaceDoorWinHoleData(products, liveDoor.gUID, false, 1);
    }

    /// <summary>
    /// The stored productID chooses the product. The live product's JSON replaces the record only
    /// once the product is known to have models, and replaceProductData is addressed by the stored
    /// gUID.
    /// </summary>
    private void UndoOrRedoReplaceProduct(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (_data == null || string.IsNullOrEmpty(_data.proDtoJsonStr))
            return;
        RoomProductDto _pro = JsonConvert.DeserializeObject<RoomProductDto>(_data.proDtoJsonStr);
        RoomProductDto liveProduct = ShareMethods.GetProductDataByGUID(_pro.gUID);
        Products products = CSencesController.Instance.fnGetProducts(_pro.productID);
        if (liveProduct == null || products.ModelList == null || products.ModelList.Count <= 0)
            return;
        _data.proDtoJsonStr = JsonConvert.SerializeObject(liveProduct);
        DragEndCreateLoadingBox.replaceProductData(products, _pro.gUID, false);
    }

    /// <summary>
    /// Handles an added door, window or hole, checked in that order, in both directions. It writes
    /// the live DTO back into the record and copies the stored identity and product fields onto the
    /// live DTO. It removes the current objects when needed; then, if the live DTO ends with
    /// DeleteStatus 0, it shows the 2D object and rebuilds the 3D one, either as the default
    /// double-face attachment or as the product model. The live DTO for the stored GUID has to
    /// exist.
    /// </summary>
    private void undoOrRedoAddDoorWinHole(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        bool _bigwall_del = false;
        bool deleteDefaultGObj = false;
        bool recover = false;
        string _doorGuid = "";
        RoomWallDoorDto _wallDoorDto = null;
        RoomWallWindowDto _wallWinDto = null;
        RoomWallHoleDto _wallHoleDto = null;
        if (_data.doorDtoJsonStr != null)
        {
            // storedDoorDto is the state in the record; _wallDoorDto is the object in the program
            // data that gets changed.
            RoomWallDoorDto storedDoorDto = JsonConvert.DeserializeObject<RoomWallDoorDto>(_data.doorDtoJsonStr);
            _wallDoorDto = ShareMethods.GetDoorDataByGUID(storedDoorDto.gUID);
            // deleteDefaultGObj: the live item is a default attachment and the snapshot is not,
            // so the default 3D object is deleted. recover: the reverse case, so the product model
            // is removed and the item stays visible.
            if (_wallDoorDto.isGaiaDefault && !storedDoorDto.isGaiaDefault)
                deleteDefaultGObj = true;
            else if (!_wallDoorDto.isGaiaDefault && storedDoorDto.isGaiaDefault)
            {
                _bigwall_del = true;
                recover = true;
            }
            // Written back before the copy, so the record now holds the state being replaced and
            // the next application restores it.
            _data.doorDtoJsonStr = JsonConvert.SerializeObject(_wallDoorDto);
            // Only these identity, product and display fields are restored; placement fields keep
            // their live values.
            _wallDoorDto.isGaiaDefault = storedDoorDto.isGaiaDefault;
            _wallDoorDto.DeleteStatus = storedDoorDto.DeleteStatus;
            _wallDoorDto.originalSize = storedDoorDto.originalSize;
            _wallDoorDto.name = storedDoorDto.name;
            _wallDoorDto.doorProductID = storedDoorDto.doorProductID;
            _wallDoorDto.isMiniVersion = storedDoorDto.isMiniVersion;
            _wallDoorDto.RenderCanPassLight = storedDoorDto.RenderCanPassLight;
            _wallDoorDto.FlipStatus = storedDoorDto.FlipStatus;
            _doorGuid = _wallDoorDto.gUID;
            // Undo without recover marks the item deleted, and the next test at once resets that
            // to 0 and sets _bigwall_del, so the item is removed through delete_DoorAndWindow
            // below. For example, undoing a plain add with equal default flags gives _bigwall_del
            // true and recover false, and the rebuild steps then depend on the DeleteStatus the
            // live DTO has after that removal. A redo keeps the stored DeleteStatus, and only a
            // stored 1 leads to the same removal.
            if (!recover && status == UndoOrRedoStatus.UndoStatus)
                _wallDoorDto.DeleteStatus = 1;
            if (_wallDoorDto.DeleteStatus == 1)
            {
                _wallDoorDto.DeleteStatus = 0;
                _bigwall_del = true;
            }
        }
        else if (_data.winDtoJsonStr != null)
        {
            RoomWallWindowDto storedWindowDto = JsonConvert.DeserializeObject<RoomWallWindowDto>(_data.winDtoJsonStr);
            _wallWinDto = ShareMethods.GetWindowDataByGUID(storedWindowDto.gUID);
            _data.winDtoJsonStr = JsonConvert.SerializeObject(_wallWinDto);
            if (_wallWinDto.isGaiaDefault && !storedWindowDto.isGaiaDefault)
                deleteDefaultGObj = true;
            else if (!_wallWinDto.isGaiaDefault && storedWindowDto.isGaiaDefault)
            {
                _bigwall_del = true;
                recover = true;
            }
            _wallWinDto.isGaiaDefault = storedWindowDto.isGaiaDefault;
            _wallWinDto.DeleteStatus = storedWindowDto.DeleteStatus;
            _wallWinDto.originalSize = storedWindowDto.originalSize;
            _wallWinDto.name = storedWindowDto.name;
            _wallWinDto.doorProductID = storedWindowDto.doorProductID;
            _wallWinDto.isMiniVersion = storedWindowDto.isMiniVersion;
            _wallWinDto.RenderCanPassLight = storedWindowDto.RenderCanPassLight;
            _wallWinDto.FlipStatus = storedWindowDto.FlipStatus;
            _doorGuid = _wallWinDto.gUID;
            if (!recover && status == UndoOrRedoStatus.UndoStatus)
                _wallWinDto.DeleteStatus = 1;
            if (_wallWinDto.DeleteStatus == 1)
            {
                _wallWinDto.DeleteStatus = 0;
                _bigwall_del = true;
            }
        }
        else if (_data.holeDtoJsonStr != null)
        {
            RoomWallHoleDto storedHoleDto = JsonConvert.DeserializeObject<RoomWallHoleDto>(_data.holeDtoJsonStr);
            _wallHoleDto = ShareMethods.GetHoleDataByGUID(storedHoleDto.gUID);
            _data.holeDtoJsonStr = JsonConvert.SerializeObject(_wallHoleDto);
            if (_wallHoleDto.isGaiaDefault && !storedHoleDto.isGaiaDefault)
                deleteDefaultGObj = true;
            else if (!_wallHoleDto.isGaiaDefault && storedHoleDto.isGaiaDefault)
            {
                _bigwall_del = true;
                recover = true;
            }
            _wallHoleDto.isGaiaDefault = storedHoleDto.isGaiaDefault;
            _wallHoleDto.DeleteStatus = storedHoleDto.DeleteStatus;
            _wallHoleDto.originalSize = storedHoleDto.originalSize;
            _wallHoleDto.name = storedHoleDto.name;
            _wallHoleDto.doorProductID = storedHoleDto.doorProductID;
            _wallHoleDto.isMiniVersion = storedHoleDto.isMiniVersion;
            _wallHoleDto.RenderCanPassLight = storedHoleDto.RenderCanPassLight;
            _wallHoleDto.FlipStatus = storedHoleDto.FlipStatus;
            _doorGuid = _wallHoleDto.gUID;
            if (!recover && status == UndoOrRedoStatus.UndoStatus)
                _wallHoleDto.DeleteStatus = 1;
            if (_wallHoleDto.DeleteStatus == 1)
            {
                _wallHoleDto.DeleteStatus = 0;
                _bigwall_del = true;
            }
        }
        // deleteGobj is given the GUID with the suffix _3D, the same name the rebuild steps below
        // look for.
        if (deleteDefaultGObj)
            AccurateDrawCreateGObj.current.deleteGobj(_doorGuid + "_3D");
        // Removes the item through ChangeDoorWin and also drops any entry queued in waitingLoadDic
        // under this GUID.
        if (_bigwall_del)
        {
            this.cChangeDoorWin.delete_DoorAndWindow(_doorGuid);
            if (DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(_doorGuid))
                DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Remove(_doorGuid);
        }
        // Runs after the removal, so in the recover case the DeleteStatus is 0 again and the
        // rebuild below goes ahead.
        if (recover)
        {
            if (_wallDoorDto != null)
                _wallDoorDto.DeleteStatus = 0;
            if (_wallWinDto != null)
                _wallWinDto.DeleteStatus = 0;
            if (_wallHoleDto != null)
                _wallHoleDto.DeleteStatus = 0;
        }
        // At most one of the three DTOs is non-null. The 2D object, named GUID plus _3D, is
        // reactivated when found. Default items get their double-face attachment rebuilt only when
        // no GameObject of that name exists yet; product items are fetched again with their wall
        // and rebuilt by a CreateDoorWinBoxIn3D coroutine when the product is known.
        if (_wallDoorDto != null && _wallDoorDto.DeleteStatus == 0)
        {
            GameObject product2DgObj = ShareMethods.GetWinAndDoor2DGObj(_wallDoorDto.gUID + "_3D");
            if (product2DgObj != null)
                product2DgObj.SetActive(true);
            if (_wallDoorDto.isGaiaDefault)
            {
                DoubleFaceAttachment liveAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_wallDoorDto.gUID);
                // The GameObject.Find test keeps a second copy of the attachment from being built
                // when one is already in the scene.
                if (liveAttachment != null && GameObject.Find(liveAttachment.GUID + "_3D") == null)
                    AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(liveAttachment);
            }
            else
            {
                RoomWallDto dto;
                // GetDoorInWall reassigns _wallDoorDto through its out parameter before the
                // product lookup.
                ShareMethods.GetDoorInWall(_wallDoorDto.gUID, out dto, out _wallDoorDto);
                Products products = CSencesController.Instance.fnGetProducts(_wallDoorDto.doorProductID);
                if (products != null)
                    this.StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(_wallDoorDto, null, products));
            }
        }
        else if (_wallWinDto != null && _wallWinDto.DeleteStatus == 0)
        {
            GameObject product2DgObj = ShareMethods.GetWinAndDoor2DGObj(_wallWinDto.gUID + "_3D");
            if (product2DgObj != null)
                product2DgObj.SetActive(true);
            if (_wallWinDto.isGaiaDefault)
            {
                DoubleFaceAttachment liveAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_wallWinDto.gUID);
                if (liveAttachment != null && GameObject.Find(liveAttachment.GUID + "_3D") == null)
                    AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(liveAttachment);
            }
            else
            {
                RoomWallDto dto;
                ShareMethods.GetWindowInWall(_wallWinDto.gUID, out dto, out _wallWinDto);
                Products products = CSencesController.Instance.fnGetProducts(_wallWinDto.doorProductID);
                if (products != null)
                    this.StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, _wallWinDto, products));
            }
        }
        else
        {
            // Reached for holes, and also when a door or window ended with a non-zero
            // DeleteStatus; in that case _wallHoleDto is null and the method returns.
            if (_wallHoleDto == null || _wallHoleDto.DeleteStatus != 0)
                return;
            GameObject product2DgObj = ShareMethods.GetWinAndDoor2DGObj(_wallHoleDto.gUID + "_3D");
            if (product2DgObj != null)
                product2DgObj.SetActive(true);
            if (_wallHoleDto.isGaiaDefault)
            {
                DoubleFaceAttachment liveAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_wallHoleDto.gUID);
                if (liveAttachment != null && GameObject.Find(liveAttachment.GUID + "_3D") == null)
                    AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(liveAttachment);
            }
            else
            {
                RoomWallDto dto;
                ShareMethods.GetHoleInWall(_wallHoleDto.gUID, out dto, out _wallHoleDto);
                Products products = CSencesController.Instance.fnGetProducts(_wallHoleDto.doorProductID);
                if (products == null)
                    return;
                this.StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(_wallHoleDto, products));
            }
        }
    }

    /// <summary>
    /// Undo removes the added product and redo restores it; the record itself is not rewritten.
    /// lastBeddingDtoJsonStr is deserialized when present and passed on to both helpers.
    /// </summary>
    private void UndoOrRedoAddFurniture(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        RoomProductDto _roomPro = null;
        RoomProductDto _lastBeddingDto = null;
        if (_data.proDtoJsonStr != null)
            _roomPro = JsonConvert.DeserializeObject<RoomProductDto>(_data.proDtoJsonStr);
        if (_data.lastBeddingDtoJsonStr != null)
            _lastBeddingDto = JsonConvert.DeserializeObject<RoomProductDto>(_data.lastBeddingDtoJsonStr);
        if (status == UndoOrRedoStatus.UndoStatus)
            this.UndoAddFurniture(_roomPro, _lastBeddingDto);
        else
        {
            if (status != UndoOrRedoStatus.RedoStatus)
                return;
            this.RedoAddFurniture(_roomPro, _lastBeddingDto);
        }
    }

    /// <summary>
    /// Finds the live product by gUID and deletes its 3D object through ChangeProduct, then
    /// discards its 2D and 3D loading boxes and its waiting download entry. The cabinet collider
    /// check runs whenever a DTO is given, even if no live product matched.
    /// </summary>
    private void UndoAddFurniture(RoomProductDto _proDto, RoomProductDto lastBeding)
    {
        if (_proDto != null)
        {
            // Matching is by gUID, and only the first match is handled because of the break.
            foreach (RoomProductDto roomProductDto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (_proDto.gUID == roomProductDto.gUID)
                {
                    GameObject product3DgObj = ShareMethods.GetProduct3DGObj(roomProductDto.gUID);
                    if (product3DgObj != null)
                        ChangeProduct.Instance.DeleteFurniture(product3DgObj, false);
                    DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Destroy(_proDto.gUID);
                    DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy(_proDto.gUID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Destroy(_proDto.gUID);
                    break;
                }
            }
            CheckCabinetCollider.checkAllCabinetCollider();
        }
    }

    /// <summary>
    /// Marks the live product as not deleted and shows its existing 2D object, or builds a 2D
    /// loading box when there is none; it then builds the 3D loading box. Without a known product
    /// the 3D step is skipped.
    /// </summary>
    private void RedoAddFurniture(RoomProductDto _proDto, RoomProductDto lastBeding)
    {
        if (_proDto == null)
            return;
        foreach (RoomProductDto roomProductDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_proDto.gUID == roomProductDto.gUID)
            {
                roomProductDto.DeleteStatus = 0;
                GameObject productGobj = ShareMethods.GetProductGObj(roomProductDto.gUID);
                Products products = CSencesController.Instance.fnGetProducts(_proDto.productID);
                if (productGobj != null)
                    productGobj.SetActive(true);
                else if (products != null)
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(_proDto, products);
                if (products == null)
                    break;
                // Category 22180 also raises DrawRoomScript's CurRoomhasDiTai count each time such
                // a product is restored.
                if (_proDto.categoryID == 22180)
                    ++DrawRoomScript.drawRoomScript.CurRoomhasDiTai;
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(_proDto, products);
                break;
            }
        }
    }

    /// <summary>
    /// Works from whole-program JSON: the stored JSON is handed to
    /// AIRoomManager.current.oldHouseJson, and the record then takes the program data as it is now,
    /// before fnCancelAiRoom is called.
    /// </summary>
    private void UndoOrRedoAddSuDa(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (_data.editJsonStr == null)
            return;
        // The order matters: the stored JSON is handed over first and the current program is
        // serialized next, so the record keeps the state that exists before fnCancelAiRoom runs,
        // ready for the next application.
        AIRoomManager.current.oldHouseJson = _data.editJsonStr;
        _data.editJsonStr = JsonConvert.SerializeObject(ShareMethods.currentProgramData);
        CUserInterface.userInterface.fnCancelAiRoom();
    }

    /// <summary>
    /// The group is read from editJsonStr rather than from groupDtosJson, so AddGroup records
    /// depend on the caller putting the group JSON there. Undo deletes the group and any other
    /// status restores it; the record is not rewritten.
    /// </summary>
    private void UndoOrRedoAddGroup(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        HouseGroupProduct groupProduct = JsonConvert.DeserializeObject<HouseGroupProduct>(_data.editJsonStr);
        if (groupProduct == null)
            return;
        if (status == UndoOrRedoStatus.UndoStatus)
            this.UndoAddGroup(groupProduct);
        else
            this.RedoAddGroup(groupProduct);
    }

    /// <summary>
    /// Deletes the group by passing the 3D object of its first sub-product to DeleteFurniture, then
    /// clears loading boxes and waiting downloads for every sub-product. If that first 3D object is
    /// missing, it returns before any cleanup. ToList iterates over a copy of the GUID list.
    /// </summary>
    private void UndoAddGroup(HouseGroupProduct group)
    {
        List<string> subAllProduct = GroupController.Instance.GetGroupAllSubProduct(group);
        if (subAllProduct.Count <= 0)
            return;
        GameObject product3DgObj = ShareMethods.GetProduct3DGObj(subAllProduct[0]);
        if (!(product3DgObj != null))
            return;
        ChangeProduct.Instance.DeleteFurniture(product3DgObj, false);
        foreach (string productGuid in subAllProduct.ToList<string>())
        {
            DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Destroy(productGuid);
            DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy(productGuid);
            DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Destroy(productGuid);
        }
    }

    /// <summary>
    /// Restores the group's data before rebuilding: the matching group and every group whose key
    /// contains its GUID get DeleteStatus 0, and so does each sub-product. The 2D node is then
    /// reactivated and the 3D group rebuilt.
    /// </summary>
    private void RedoAddGroup(HouseGroupProduct group)
    {
        List<string> subAllProduct = GroupController.Instance.GetGroupAllSubProduct(group);
        if (subAllProduct.Count <= 0)
            return;
        foreach (HouseGroupProduct groupProduct in ShareMethods.currentProgramData.groupProductList)
        {
            if (groupProduct != null && group.GUID == groupProduct.GUID)
            {
                groupProduct.DeleteStatus = 0;
                foreach (HouseGroupProduct subGroup in ShareMethods.currentProgramData.groupProductList)
                {
                    // Any group whose key contains the GUID as a substring is restored together
                    // with the group.
                    if (subGroup != null && subGroup.key.Contains(group.GUID))
                        subGroup.DeleteStatus = 0;
                }
                break;
            }
        }
        // Sub-products are matched through GetProductDataByGUID, and missing ones are skipped.
        for (int index = 0; index < subAllProduct.Count; ++index)
        {
            RoomProductDto liveProduct = ShareMethods.GetProductDataByGUID(subAllProduct[index]);
            if (liveProduct != null)
                liveProduct.DeleteStatus = 0;
        }
        GameObject groupNodeObjIn2D = GroupController.Instance.getGroupNodeObjIn2D(group.GUID);
        if (groupNodeObjIn2D != null)
            groupNodeObjIn2D.SetActive(true);
        // create3DGroupByData runs as a coroutine, so the 3D group can finish after this method
        // returns.
        this.StartCoroutine(GroupController.Instance.create3DGroupByData(group));
    }

    /// <summary>
    /// Only the first entry of groupDtosJson is used. Undo re-forms the group from its parts and
    /// redo splits it again; the record is not rewritten, so both directions work from the same
    /// GUID.
    /// </summary>
    private void UndoOrRedoSplitGroup(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        HouseGroupProduct group = null;
        if (_data.groupDtosJson != null && _data.groupDtosJson.Count > 0)
        {
            foreach (string groupDto in _data.groupDtosJson)
            {
                group = JsonConvert.DeserializeObject<HouseGroupProduct>(groupDto);
                break;
            }
        }
        if (group == null)
            return;
        if (status == UndoOrRedoStatus.UndoStatus)
            this.UndoSplitGroup(group);
        else
            this.RedoSplitGroup(group);
    }

    /// <summary>
    /// Re-forms a split group: its 2D node is reactivated, its DeleteStatus reset, and each
    /// sub-product's 2D and 3D objects are reparented under the group nodes. Each product's
    /// coordinate is recomputed from its new local position as "x_y_0"; for example, local (120.5,
    /// -40) gives "120.5_-40_0", so the stored coordinate becomes relative to the group.
    /// </summary>
    private void UndoSplitGroup(HouseGroupProduct group)
    {
        HouseGroupProduct liveGroup = GroupController.Instance.GetHouseGroupProductByGUID(group.GUID);
        GameObject groupNodeObjIn2D = GroupController.Instance.getGroupNodeObjIn2D(group.GUID);
        // Needs both the live group and its 2D node; if either is gone, nothing is re-formed.
        if (!(groupNodeObjIn2D != null) || liveGroup == null)
            return;
        groupNodeObjIn2D.SetActive(true);
        GameObject groupNodeObjIn3D = GroupController.Instance.getGroupNodeObjIn3D(group.GUID);
        liveGroup.DeleteStatus = 0;
        List<string> subAllProduct = GroupController.Instance.GetGroupAllSubProduct(liveGroup);
        if (subAllProduct != null && subAllProduct.Count > 0)
        {
            for (int index = 0; index < subAllProduct.Count; ++index)
            {
                RoomProductDto liveProduct = ShareMethods.GetProductDataByGUID(subAllProduct[index]);
                if (liveProduct != null)
                {
                    GameObject productGobj = ShareMethods.GetProductGObj(subAllProduct[index]);
                    GameObject product3DgObj = ShareMethods.GetProduct3DGObj(subAllProduct[index]);
                    if (productGobj != null && liveProduct != null)
                    {
                        productGobj.transform.parent = groupNodeObjIn2D.transform;
                        liveProduct.coordinate = productGobj.transform.localPosition.x.ToString() + "_" + productGobj.transform.localPosition.y.ToString() + "_0";
                    }
                    if (product3DgObj != null && groupNodeObjIn3D != null)
                        product3DgObj.transform.parent = groupNodeObjIn3D.transform;
                }
            }
        }
        // Sub-groups move one level deeper: ParentGUID becomes the group, "_" plus the group GUID
        // is put in front of the key, and Level goes up by one. With GUID "g" and key "_s", the
        // key becomes "_g_s".
        List<HouseGroupProduct> subGroups = GroupController.Instance.GetGroupSubGroups(liveGroup);
        if (subGroups == null || subGroups.Count <= 0)
            return;
        for (int index = 0; index < subGroups.Count; ++index)
        {
            GameObject subGroupNode2D = GroupController.Instance.getGroupNodeObjIn2D(subGroups[index].GUID);
            GameObject subGroupNode3D = GroupController.Instance.getGroupNodeObjIn3D(subGroups[index].GUID);
            HouseGroupProduct subGroupDto = GroupController.Instance.GetHouseGroupProductByGUID(subGroups[index].GUID, false);
            if (subGroupDto != null)
            {
                subGroupDto.ParentGUID = group.GUID;
                subGroupDto.key = "_" + group.GUID + subGroupDto.key;
                ++subGroupDto.Level;
                if (subGroupNode2D != null)
                {
                    subGroupNode2D.transform.parent = groupNodeObjIn2D.transform;
                    subGroupDto.coordinate = subGroupNode2D.transform.localPosition.x.ToString() + "_" + subGroupNode2D.transform.localPosition.y.ToString() + "_0";
                }
            }
            if (subGroupNode3D != null && groupNodeObjIn3D != null)
                subGroupNode3D.transform.parent = groupNodeObjIn3D.transform;
        }
    }

    /// <summary>
    /// Splits the group again: deleteGroup drops the group, then every 2D child moves to
    /// GlobalObject.houseAnchor and every matching 3D object to GlobalObject.furniturePanel.
    /// Coordinates are recomputed from the children's local positions under the new parent, so they
    /// become relative to the house.
    /// </summary>
    private void RedoSplitGroup(HouseGroupProduct group)
    {
        HouseGroupProduct liveGroup = GroupController.Instance.GetHouseGroupProductByGUID(group.GUID);
        GameObject groupNodeObjIn2D = GroupController.Instance.getGroupNodeObjIn2D(group.GUID);
        if (!(groupNodeObjIn2D != null) || liveGroup == null)
            return;
        GroupController.Instance.deleteGroup(liveGroup);
        // Walks the children from last to first, because reparenting removes each child from this
        // node and would shift the indices of a forward loop.
        for (int index = groupNodeObjIn2D.transform.childCount - 1; index >= 0; --index)
        {
            GameObject childNode = groupNodeObjIn2D.transform.GetChild(index).gameObject;
            childNode.transform.parent = GlobalObject.houseAnchor.transform;
            // A child named after a product is handled as a product; otherwise a group with that
            // GUID is looked for, and children that match neither are only reparented.
            RoomProductDto liveProduct = ShareMethods.GetProductDataByGUID(childNode.name);
            if (liveProduct != null)
            {
                // Recomputed after the reparenting, so the coordinate is relative to houseAnchor.
                liveProduct.coordinate = childNode.transform.localPosition.x.ToString() + "_" + childNode.transform.localPosition.y.ToString() + "_0";
                if (ShareMethods.GetProduct3DGObj(liveProduct.gUID) != null)
                {
                    GameObject product3DgObj = ShareMethods.GetProduct3DGObj(liveProduct.gUID);
                    if (product3DgObj != null)
                        product3DgObj.transform.parent = GlobalObject.furniturePanel.transform;
                }
            }
            else if (GroupController.Instance.GetHouseGroupProductByGUID(childNode.name, false) != null)
            {
                HouseGroupProduct childGroup = GroupController.Instance.GetHouseGroupProductByGUID(childNode.name, false);
                if (childGroup != null)
                {
                    childGroup.coordinate = childNode.transform.localPosition.x.ToString() + "_" + childNode.transform.localPosition.y.ToString() + "_0";
                    if (GroupController.Instance.getGroupNodeObjIn3D(childGroup.GUID) != null)
                    {
                        GameObject groupNodeObjIn3D = GroupController.Instance.getGroupNodeObjIn3D(childGroup.GUID);
                        if (groupNodeObjIn3D != null)
                            groupNodeObjIn3D.transform.parent = GlobalObject.furniturePanel.transform;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Swaps the floor texture of the room named by the snapshot. The first non-deleted room with
    /// that GUID is written into the record, then its floor fields take the stored values. A room
    /// with a download URL is re-textured by waiting on CreateFloorLoadingBox and then reapplying
    /// offset, size and angle; a room without one gets the plain floor material. The room has to
    /// still exist.
    /// </summary>
    private IEnumerator UndoOrRedoAddFloorTexture(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (_data.roomDtoJson != null)
        {
            // dto is the snapshot from the record; the loop finds the live room.
            RoomDto dto = JsonConvert.DeserializeObject<RoomDto>(_data.roomDtoJson);
            RoomDto _room = null;
            foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
            {
                if (room != null && room.DeleteStatus != 1 && room.gUID == dto.gUID)
                {
                    // The live room goes into the record before its floor fields are overwritten.
                    _data.roomDtoJson = JsonConvert.SerializeObject(room);
                    room.floorCategoryID = dto.floorCategoryID;
                    room.floorMaterialArea = dto.floorMaterialArea;
                    room.floorTextureColor = dto.floorTextureColor;
                    room.floorTextureDownloadURL = dto.floorTextureDownloadURL;
                    room.floorTextureID = dto.floorTextureID;
                    room.FloorTex = dto.FloorTex;
                    _room = room;
                    break;
                }
            }
            GameObject floorObj = null;
            // floorObj receives the room's 3D floor through the out parameter; it is the object
            // the UV calls below change.
            ShareMethods.GetRoom3DFloorByRoomGUID(_room.gUID, out floorObj);
            GameObject ceilOrFloorG2DObje = ShareMethods.GetFloorGObj(_room.gUID);
            if (_room.floorTextureDownloadURL != null)
            {
                Products _products = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                // yield return on the loader's enumerator makes this coroutine wait until the
                // floor load finishes before the UV settings are applied.
                yield return DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBox(_room, _products);
                // SetNewFloorUVMeshChange takes a kind prefix and a value: "0_" for offset, "1_"
                // for size and "2_" for angle, so a TexOffset of "10_20" is sent as "0_10_20".
                // Offset and size are skipped when empty, and the angle is sent whenever a product
                // ID is set.
                if (_room.FloorTex != null && _room.FloorTex.ProductID != null && _room.FloorTex.ProductID.Length > 0)
                {
                    if (!string.IsNullOrEmpty(_room.FloorTex.TexOffset))
                        ShareMethods.SetNewFloorUVMeshChange(floorObj, "0_" + _room.FloorTex.TexOffset);
                    if (!string.IsNullOrEmpty(_room.FloorTex.TexSize))
                        ShareMethods.SetNewFloorUVMeshChange(floorObj, "1_" + _room.FloorTex.TexSize);
                    ShareMethods.SetNewFloorUVMeshChange(floorObj, "2_" + _room.FloorTex.TexAngle.ToString());
                }
            }
            else
            {
                // Without a URL, the default floor material is set on both the 3D and the 2D
                // floor, each followed by a mesh refresh with 600 by 600.
                ChangeFloorMaterial.changeFloorMaterial(floorObj, _room);
                ShareMethods.Refresh3DFloorMesh(floorObj, 600f, 600f, true);
                ChangeFloorMaterial.changeFloorMaterial(ceilOrFloorG2DObje, _room);
                ShareMethods.Refresh2DFloorMesh(ceilOrFloorG2DObje, 600f, 600f);
            }
        }
    }

    /// <summary>
    /// Undo deletes the BoDaXian object through modifyDeleteBoDaXian. Redo clears DeleteStatus on
    /// every matching BoDaXian in the non-deleted rooms and recreates the object from the stored
    /// DTO. The record is the same for both directions.
    /// </summary>
    private void UndoOrRedoAddBoDaXian(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            if (_data.boDaXianDtoJson == null)
                return;
            // The object is found by GUID under GlobalObject.boDaXianParent and passed to
            // modifyDeleteBoDaXian with a null first argument and true as the third.
            BoDaXianDto _bodaxianDto = JsonConvert.DeserializeObject<BoDaXianDto>(_data.boDaXianDtoJson);
            GameObject boDaXianGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, _bodaxianDto.GUID);
            ChangeProduct.Instance.modifyDeleteBoDaXian(null, boDaXianGObj, true);
        }
        else
        {
            if (_data.boDaXianDtoJson == null)
                return;
            BoDaXianDto _bodaxian = JsonConvert.DeserializeObject<BoDaXianDto>(_data.boDaXianDtoJson);
            foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
            {
                if (room != null && room.DeleteStatus != 1 && room.BoDaXianList != null && room.BoDaXianList.Count > 0)
                {
                    foreach (BoDaXianDto boDaXian in room.BoDaXianList)
                    {
                        // Every match in every room is cleared, not only the first one found.
                        if (boDaXian != null && boDaXian.GUID == _bodaxian.GUID)
                            boDaXian.DeleteStatus = 0;
                    }
                }
            }
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(_bodaxian, true, false, true);
        }
    }

    /// <summary>
    /// ceilPartitionDtoJson holds a room's whole CeilingPartitionList. The room is the one clicked
    /// at the time of the undo or redo, ShareMethods.currentClickRoomGUID, not one named in the
    /// record. The live list is written into the record and replaced by the stored one, then the 3D
    /// objects are brought in line.
    /// </summary>
    private void UndoOrRedoAddDiaoDingArea(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (_data == null)
            return;
        List<CeilingPartitionDto> _ceilPartitionList = null;
        // Empty or missing JSON leaves the list null, and the method returns without touching the
        // room.
        if (!string.IsNullOrEmpty(_data.ceilPartitionDtoJson))
            _ceilPartitionList = JsonConvert.DeserializeObject<List<CeilingPartitionDto>>(_data.ceilPartitionDtoJson);
        RoomDto liveRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (liveRoom == null || _ceilPartitionList == null)
            return;
        // The live list goes into the record before the stored list becomes the room's list, which
        // is what lets the next application swap back.
        _data.ceilPartitionDtoJson = JsonConvert.SerializeObject(liveRoom.CeilingPartitionList);
        liveRoom.CeilingPartitionList = _ceilPartitionList;
        // Every child of GlobalObject.CeilingPartitionParent whose name is not a GUID in the
        // restored list is destroyed. Unity defers Object.Destroy until after the current Update
        // loop, so these objects still exist while the meshes below are refreshed.
        for (int index = GlobalObject.CeilingPartitionParent.transform.childCount - 1; index >= 0; --index)
        {
            Transform child = GlobalObject.CeilingPartitionParent.transform.GetChild(index);
            if (child != null && child.gameObject != null && !liveRoom.CeilingPartitionList.Exists(t => t.GUID == child.name))
                UnityEngine.Object.Destroy(child.gameObject);
        }
        // Each restored partition is redrawn from its data.
        foreach (CeilingPartitionDto ceilingPartition in liveRoom.CeilingPartitionList)
            DrawCeilingPartition.current.RefreshCeilingPartitionMesh(ceilingPartition);
        // The open-draw state is set only when the restored list has at least one partition.
        if (liveRoom.CeilingPartitionList.Count <= 0)
            return;
        DrawCeilingPartition.current.setCeilingOpenDrawState(false, false, true);
    }

    /// <summary>
    /// A record with room JSON swaps the clicked room's ceiling texture; one without swaps a
    /// product's liangZhu texture. In either case the live state goes into the record before the
    /// stored values are applied.
    /// </summary>
    private void UndoOrRedoAddDingQiOrKouBan(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (!string.IsNullOrEmpty(_data.roomDtoJson))
        {
            RoomDto liveRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (liveRoom == null)
                return;
            RoomDto roomDto = JsonConvert.DeserializeObject<RoomDto>(_data.roomDtoJson);
            _data.roomDtoJson = JsonConvert.SerializeObject(liveRoom);
            // Passes the snapshot's CeilingTex and then the live one to ZFTools.CopyProps; the
            // texture ID and URL are set directly.
            ZFTools.CopyProps<MyTextureDto>(roomDto.CeilingTex, liveRoom.CeilingTex);
            liveRoom.ceilingTextureID = roomDto.ceilingTextureID;
            liveRoom.ceilingTextureDownloadURL = roomDto.ceilingTextureDownloadURL;
            // A ceiling with a texture URL is rebuilt by the CreateCellingLoadingBox coroutine;
            // otherwise the 3D ceiling is reset to a plain white material without a texture.
            if (liveRoom.CeilingTex != null && !string.IsNullOrEmpty(liveRoom.ceilingTextureDownloadURL))
            {
                Products products = CSencesController.Instance.fnGetProducts(liveRoom.CeilingTex.ProductID);
                if (products == null)
                    return;
                this.StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateCellingLoadingBox(liveRoom, products));
            }
            else
            {
                GameObject partitionCeilG3dObj = null;
                GameObject partitionFloorG3dObj = null;
                ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(liveRoom.gUID, out partitionCeilG3dObj, out partitionFloorG3dObj);
                if (!(partitionCeilG3dObj != null))
                    return;
                ChangeFloorMaterial.changeFloorMaterial(partitionCeilG3dObj, false);
                partitionCeilG3dObj.GetComponent<Renderer>().material.color = Color.white;
                partitionCeilG3dObj.GetComponent<Renderer>().material.mainTexture = null;
            }
        }
        else
        {
            if (string.IsNullOrEmpty(_data.proDtoJsonStr))
                return;
            RoomProductDto _roomPro = JsonConvert.DeserializeObject<RoomProductDto>(_data.proDtoJsonStr);
            // The product needs a 3D object for anything to change; without one the data is not
            // swapped either.
            if (!(ShareMethods.GetProduct3DGObj(_roomPro.gUID) != null))
                return;
            RoomProductDto liveProduct = ShareMethods.GetProductDataByGUID(_roomPro.gUID);
            if (liveProduct == null)
                return;
            _data.proDtoJsonStr = JsonConvert.SerializeObject(liveProduct);
            liveProduct.liangZhuTexProID = _roomPro.liangZhuTexProID;
            liveProduct.liangZhuTexProImgDownloadURL = _roomPro.liangZhuTexProImgDownloadURL;
            GameObject product3DgObj = ShareMethods.GetProduct3DGObj(liveProduct.gUID);
            if (!(product3DgObj != null))
                return;
            // The model is child 0 of the 3D product, and its first child whose lower-cased name
            // contains "_xnt" is what createLiangZhuLoadingBox receives. Without such a child the
            // data stays swapped but nothing is redrawn. Without a texture, every other child
            // loses its main texture.
            GameObject modelGObj = product3DgObj.transform.GetChild(0).gameObject;
            GameObject xntGObj = null;
            for (int index = 0; index < modelGObj.transform.childCount; ++index)
            {
                if (modelGObj.transform.GetChild(index).gameObject.name.ToLower().Contains("_xnt"))
                {
                    xntGObj = modelGObj.transform.GetChild(index).gameObject;
                    break;
                }
            }
            if (xntGObj == null)
                return;
            if (!string.IsNullOrEmpty(liveProduct.liangZhuTexProID) && !string.IsNullOrEmpty(liveProduct.liangZhuTexProImgDownloadURL))
            {
                Products products = CSencesController.Instance.fnGetProducts(liveProduct.liangZhuTexProID);
                if (products == null)
                    return;
                this.StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.createLiangZhuLoadingBox(liveProduct, xntGObj, products));
            }
            else
            {
                for (int index = 0; index < modelGObj.transform.childCount; ++index)
                {
                    GameObject childGObj = modelGObj.transform.GetChild(index).gameObject;
                    if (!childGObj.name.ToLower().Contains("_xnt"))
                        childGObj.GetComponent<Renderer>().material.mainTexture = null;
                }
            }
        }
    }

    /// <summary>
    /// Swaps a BoDaXian's floor texture: the live DTO goes into the record and takes the stored
    /// FloorTex. With a product ID the floor is rebuilt by CreateFloorLoadingBoxInBoDaXianFenQu;
    /// without one, the 3D and 2D objects are reset to the default material and refreshed at 600 by
    /// 600.
    /// </summary>
    private void UndoOrRedoAddBoDaXianFloorTexture(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (string.IsNullOrEmpty(_data.boDaXianDtoJson))
            return;
        BoDaXianDto _dto = JsonConvert.DeserializeObject<BoDaXianDto>(_data.boDaXianDtoJson);
        BoDaXianDto liveBoDaXian = ShareMethods.GetBoDaXianDtoByGUID(_dto.GUID);
        if (liveBoDaXian == null)
            return;
        _data.boDaXianDtoJson = JsonConvert.SerializeObject(liveBoDaXian);
        // The deserialized FloorTex object is assigned as it is, not copied field by field.
        liveBoDaXian.FloorTex = _dto.FloorTex;
        GameObject boDaXian2DGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, liveBoDaXian.GUID);
        GameObject boDaXian3DGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, liveBoDaXian.GUID);
        if (liveBoDaXian.FloorTex != null && !string.IsNullOrEmpty(liveBoDaXian.FloorTex.ProductID))
        {
            Products products = CSencesController.Instance.fnGetProducts(liveBoDaXian.FloorTex.ProductID);
            if (products == null)
                return;
            this.StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBoxInBoDaXianFenQu(products, liveBoDaXian, boDaXian3DGObj, false));
        }
        else
        {
            ChangeFloorMaterial.changeFloorMaterial(boDaXian3DGObj, false);
            ShareMethods.Refresh3DFloorMesh(boDaXian3DGObj, 600f, 600f, true);
            ChangeFloorMaterial.changeFloorMaterial(boDaXian2DGObj, true);
            ShareMethods.Refresh2DFloorMesh(boDaXian2DGObj, 600f, 600f);
        }
    }

    /// <summary>
    /// The record is not rewritten: its DTO JSON is the state before the change and editJsonStr is
    /// the change itself. Both directions first restore the before-state through backDoorWinHole;
    /// redo then re-applies editJsonStr through Modification3DHouseWinDoor for the GUID returned
    /// there.
    /// </summary>
    private void UndoOrRedoChangeDoorWinHole(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        string guid;
        this.backDoorWinHole(_data.doorDtoJsonStr, _data.winDtoJsonStr, _data.holeDtoJsonStr, out guid);
        if (string.IsNullOrEmpty(_data.editJsonStr) || status != UndoOrRedoStatus.RedoStatus)
            return;
        CHouse3D.cHouse3D.Modification3DHouseWinDoor(_data.editJsonStr, guid);
    }

    /// <summary>
    /// Restores a door, window or hole, the first non-empty one in that order, from its stored
    /// JSON. The live DTO is fetched with its wall, and the stored and live DTOs are passed to
    /// ZFTools.CopyProps in that order. The 3D model is rebuilt when its product is known, and the
    /// wall's opening mesh is regenerated. guid is null when all three strings are empty.
    /// </summary>
    private void backDoorWinHole(string door, string window, string hole, out string guid)
    {
        RoomWallDto _wall = null;
        if (!string.IsNullOrEmpty(door))
        {
            RoomWallDoorDto storedDoorDto = JsonConvert.DeserializeObject<RoomWallDoorDto>(door);
            RoomWallDoorDto liveDoor = ShareMethods.GetDoorDataByGUID(storedDoorDto.gUID);
            // guid is taken from the stored DTO before the live lookup, so the caller still gets
            // it when the live DTO is missing.
            guid = storedDoorDto.gUID;
            if (liveDoor != null)
            {
                // The out parameters give the wall that holds the door and reassign liveDoor
                // before the copy.
                ShareMethods.GetDoorInWall(liveDoor.gUID, out _wall, out liveDoor);
                ZFTools.CopyProps<RoomWallDoorDto>(storedDoorDto, liveDoor);
                Products products = CSencesController.Instance.fnGetProducts(liveDoor.doorProductID);
                if (products != null)
                    this.StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(liveDoor, null, products));
                // CreateWinAndDoorWallMesh runs for that wall after every restore, whether or not
                // the product was found.
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wall);
            }
        }
        else if (!string.IsNullOrEmpty(window))
        {
            RoomWallWindowDto roomWallWindowDto = JsonConvert.DeserializeObject<RoomWallWindowDto>(window);
            RoomWallWindowDto liveWindow = ShareMethods.GetWindowDataByGUID(roomWallWindowDto.gUID);
            guid = roomWallWindowDto.gUID;
            if (liveWindow != null)
            {
                ShareMethods.GetWindowInWall(liveWindow.gUID, out _wall, out liveWindow);
                ZFTools.CopyProps<RoomWallWindowDto>(roomWallWindowDto, liveWindow);
                Products products = CSencesController.Instance.fnGetProducts(liveWindow.doorProductID);
                if (products != null)
                    this.StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, liveWindow, products));
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wall);
            }
        }
        else if (!string.IsNullOrEmpty(hole))
        {
            RoomWallHoleDto roomWallHoleDto = JsonConvert.DeserializeObject<RoomWallHoleDto>(hole);
            RoomWallHoleDto liveHole = ShareMethods.GetHoleDataByGUID(roomWallHoleDto.gUID);
            guid = roomWallHoleDto.gUID;
            if (liveHole != null)
            {
                ShareMethods.GetHoleInWall(liveHole.gUID, out _wall, out liveHole);
                ZFTools.CopyProps<RoomWallHoleDto>(roomWallHoleDto, liveHole);
                Products products = CSencesController.Instance.fnGetProducts(liveHole.doorProductID);
                if (products != null)
                    this.StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(liveHole, products));
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wall);
            }
        }
        else
            guid = null;
    }

    /// <summary>
    /// editJsonStr holds the target 3D position as a Vector3 string. The current localPosition,
    /// written with six decimals such as "(1.250000, 0.000000, 3.400000)", replaces it, so the next
    /// application moves back. The 3D object is then placed at the target, distanceFromStart is
    /// recomputed, and the 2D symbol is moved to the matching plan point.
    /// </summary>
    private void UndoOrRedoDragMoveDoorWinHole(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (string.IsNullOrEmpty(_data.editJsonStr))
            return;
        // The target is parsed once, before the item type is known; each branch overwrites
        // editJsonStr only after its objects are found.
        Vector3 dest = ShareMethods.shareMethods.v3StringToV3(_data.editJsonStr);
        RoomWallDto _wall = null;
        if (!string.IsNullOrEmpty(_data.doorDtoJsonStr))
        {
            RoomWallDoorDto storedDoorDto = JsonConvert.DeserializeObject<RoomWallDoorDto>(_data.doorDtoJsonStr);
            RoomWallDoorDto liveDoor = ShareMethods.GetDoorDataByGUID(storedDoorDto.gUID);
            // Missing data, or a missing 2D or 3D object, ends the step before the record changes.
            if (liveDoor == null)
                return;
            ShareMethods.GetDoorInWall(liveDoor.gUID, out _wall, out liveDoor);
            GameObject product3DgObj = ShareMethods.GetWinAndDoor3DGObj(liveDoor.gUID);
            GameObject product2DgObj = ShareMethods.GetWinAndDoor2DGObj(liveDoor.gUID);
            if (!(product3DgObj != null) || !(product2DgObj != null))
                return;
            _data.editJsonStr = product3DgObj.transform.localPosition.ToString("F6");
            product3DgObj.transform.position = dest;
            // Plan coordinates are the 3D x and z multiplied by ShareMethods.exceptNum. Were
            // exceptNum 100, a position (1.5, y, 2) would give (150, 200), and with the wall
            // starting at (150, 0) distanceFromStart would become 200.
            Vector2 planPoint = new Vector2(product3DgObj.transform.position.x * ShareMethods.exceptNum, product3DgObj.transform.position.z * ShareMethods.exceptNum);
            RoomPointDto _wallPoint = null;
            RoomPointDto _wallPoint2 = null;
            ShareMethods.GetWallBeginAndEndPoint(_wall, out _wallPoint, out _wallPoint2);
            // Measured from the wall's begin point, the first point GetWallBeginAndEndPoint
            // returns.
            liveDoor.distanceFromStart = (double)Vector2.Distance(new Vector2((float)_wallPoint.x, (float)_wallPoint.y), planPoint);
            // The 2D object is parented to accurateDraw2DParent for a moment so that localPosition
            // is set in plan space. Unity keeps the world position when the parent changes, so the
            // move survives putting the old parent back.
            Transform oldParent = product2DgObj.transform.parent.transform;
            product2DgObj.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
            product2DgObj.transform.localPosition = new Vector3(planPoint.x, planPoint.y, product2DgObj.transform.localPosition.z);
            product2DgObj.transform.parent = oldParent;
        }
        else if (!string.IsNullOrEmpty(_data.winDtoJsonStr))
        {
            RoomWallWindowDto storedWindowDto = JsonConvert.DeserializeObject<RoomWallWindowDto>(_data.winDtoJsonStr);
            RoomWallWindowDto liveWindow = ShareMethods.GetWindowDataByGUID(storedWindowDto.gUID);
            if (liveWindow == null)
                return;
            ShareMethods.GetWindowInWall(liveWindow.gUID, out _wall, out liveWindow);
            ZFTools.CopyProps<RoomWallWindowDto>(storedWindowDto, liveWindow);
            GameObject product3DgObj = ShareMethods.GetWinAndDoor3DGObj(liveWindow.gUID);
            GameObject product2DgObj = ShareMethods.GetWinAndDoor2DGObj(liveWindow.gUID);
            if (!(product3DgObj != null) || !(product2DgObj != null))
                return;
            _data.editJsonStr = product3DgObj.transform.localPosition.ToString("F6");
            product3DgObj.transform.position = dest;
            Vector2 planPoint = new Vector2(product3DgObj.transform.position.x * ShareMethods.exceptNum, product3DgObj.transform.position.z * ShareMethods.exceptNum);
            RoomPointDto _wallPoint = null;
            RoomPointDto _wallPoint2 = null;
            ShareMethods.GetWallBeginAndEndPoint(_wall, out _wallPoint, out _wallPoint2);
            liveWindow.distanceFromStart = (double)Vector2.Distance(new Vector2((float)_wallPoint.x, (float)_wallPoint.y), planPoint);
            Transform oldParent = product2DgObj.transform.parent.transform;
            product2DgObj.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
            product2DgObj.transform.localPosition = new Vector3(planPoint.x, planPoint.y, product2DgObj.transform.localPosition.z);
            product2DgObj.transform.parent = oldParent;
        }
        else
        {
            if (string.IsNullOrEmpty(_data.holeDtoJsonStr))
                return;
            RoomWallHoleDto storedHoleDto = JsonConvert.DeserializeObject<RoomWallHoleDto>(_data.holeDtoJsonStr);
            RoomWallHoleDto liveHole = ShareMethods.GetHoleDataByGUID(storedHoleDto.gUID);
            if (liveHole == null)
                return;
            ShareMethods.GetHoleInWall(liveHole.gUID, out _wall, out liveHole);
            ZFTools.CopyProps<RoomWallHoleDto>(storedHoleDto, liveHole);
            GameObject product3DgObj = ShareMethods.GetWinAndDoor3DGObj(liveHole.gUID);
            GameObject product2DgObj = ShareMethods.GetWinAndDoor2DGObj(liveHole.gUID);
            if (!(product3DgObj != null) || !(product2DgObj != null))
                return;
            _data.editJsonStr = product3DgObj.transform.localPosition.ToString("F6");
            // Holes keep their height from marginFloor, and their plan point is the scaled 3D
            // position, as in the door and window branches.
            product3DgObj.transform.position = new Vector3(dest.x, (float)liveHole.marginFloor / ShareMethods.exceptNum, dest.z);
            Vector2 planPoint = new Vector2(product3DgObj.transform.position.x * ShareMethods.exceptNum, product3DgObj.transform.position.z * ShareMethods.exceptNum);
            RoomPointDto _wallPoint = null;
            RoomPointDto _wallPoint2 = null;
            ShareMethods.GetWallBeginAndEndPoint(_wall, out _wallPoint, out _wallPoint2);
            liveHole.distanceFromStart = (double)Vector2.Distance(new Vector2((float)_wallPoint.x, (float)_wallPoint.y), planPoint);
            Transform oldParent = product2DgObj.transform.parent.transform;
            product2DgObj.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
            product2DgObj.transform.localPosition = new Vector3(planPoint.x, planPoint.y, product2DgObj.transform.localPosition.z);
            product2DgObj.transform.parent = oldParent;
        }
    }

    /// <summary>
    /// Swaps a product's whole DTO: the live JSON goes into the record, and the snapshot and then
    /// the live DTO are passed to ZFTools.CopyProps. A product that is now not deleted is shown and
    /// rebuilt; a deleted one loses its size label, 3D object, loading boxes and waiting download,
    /// and the cabinet colliders are checked again.
    /// </summary>
    private void UndoOrRedoChangeFurniture(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (string.IsNullOrEmpty(_data.proDtoJsonStr))
            return;
        RoomProductDto _roomPro = JsonConvert.DeserializeObject<RoomProductDto>(_data.proDtoJsonStr);
        RoomProductDto liveProduct = ShareMethods.GetProductDataByGUID(_roomPro.gUID);
        if (liveProduct == null)
            return;
        _data.proDtoJsonStr = JsonConvert.SerializeObject(liveProduct);
        ZFTools.CopyProps<RoomProductDto>(_roomPro, liveProduct);
        if (liveProduct.DeleteStatus == 0)
        {
            GameObject productGobj = ShareMethods.GetProductGObj(liveProduct.gUID);
            if (productGobj != null)
                productGobj.SetActive(true);
            Products products = CSencesController.Instance.fnGetProducts(liveProduct.productID);
            if (products == null)
                return;
            // Default GuiZaoNi products are rescaled in place from realSize instead of reloaded,
            // unless no 3D object exists yet. realSize is "length_width_height", so "600_300_2000"
            // gives length 600, width 300 and height 2000. A value with other than three parts
            // leaves the object as it is, and a part that does not parse becomes 0.
            if (products.proSort == ProduceSortList.defaultGuiZaoNiChanPin)
            {
                GameObject product3DgObj = ShareMethods.GetProduct3DGObj(liveProduct.gUID);
                if (!(product3DgObj != null))
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(liveProduct, products);
                    return;
                }
                if (string.IsNullOrEmpty(liveProduct.realSize))
                    return;
                string[] strArray = liveProduct.realSize.Split('_');
                if (strArray.Length != 3)
                    return;
                float parsedLength = 0.0f;
                float parsedHeight = 0.0f;
                float parsedWidth = 0.0f;
                float.TryParse(strArray[0], out parsedLength);
                float.TryParse(strArray[1], out parsedWidth);
                float.TryParse(strArray[2], out parsedHeight);
                // Params carries the three parsed sizes to ModificationGuiZaoNiScale.
                Params parameters = new Params();
                parameters.length = parsedLength;
                parameters.width = parsedWidth;
                parameters.height = parsedHeight;
                ChangeProduct.Instance.ModificationGuiZaoNiScale(parameters, product3DgObj);
            }
            else
            {
                // Other products get a new 3D loading box, and RefreshModel then sets size,
                // rotation and position on the 2D object and on whatever 3D object exists at this
                // point.
                if (liveProduct.categoryID == 22180)
                    ++DrawRoomScript.drawRoomScript.CurRoomhasDiTai;
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(liveProduct, products);
                GameObject product3DgObj = ShareMethods.GetProduct3DGObj(liveProduct.gUID);
                this.RefreshModel(productGobj, product3DgObj, liveProduct);
            }
        }
        else
        {
            // Deletion path: it needs the 3D object, and when that is missing nothing is cleaned
            // up.
            GameObject product3DgObj = ShareMethods.GetProduct3DGObj(liveProduct.gUID);
            if (!(product3DgObj != null))
                return;
            FurnitureSize2D.Instance.DestroyLabel(liveProduct.gUID);
            ChangeProduct.Instance.DeleteFurniture(product3DgObj, false);
            DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Destroy(liveProduct.gUID);
            DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy(liveProduct.gUID);
            DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Destroy(liveProduct.gUID);
            CheckCabinetCollider.checkAllCabinetCollider();
        }
    }

    /// <summary>
    /// Applies the DTO's size, angle and coordinate to a product's objects. Scale on each axis is
    /// realSize over originalSize: real "1200_600_750" against original "1000_600_500" gives length
    /// 1.2, width 1 and height 1.5, set as (1.2, 1.5, 1) because Unity's y axis is height. The 3D
    /// position divides coordinate and marginFloor by ShareMethods.exceptNum.
    /// </summary>
    private void RefreshModel(GameObject _2dobj, GameObject _3Dobj, RoomProductDto CurProduct)
    {
        string[] realSizes = CurProduct.realSize.Split('_');
        string[] coordinates = CurProduct.coordinate.Split('_');
        if (string.IsNullOrEmpty(CurProduct.realSize) || realSizes.Length < 3)
            return;
        if (string.IsNullOrEmpty(CurProduct.coordinate) || coordinates.Length < 2)
            return;
        float realLength = 0.0f;
        float realHeight = 0.0f;
        float realWidth = 0.0f;
        float.TryParse(realSizes[0], out realLength);
        float.TryParse(realSizes[1], out realWidth);
        float.TryParse(realSizes[2], out realHeight);
        // originalSize is read with shareMathD.StringToFloat and needs at least three parts; a
        // zero part makes that axis's scale infinite.
        string[] originalSizes = CurProduct.originalSize.Split('_');
        float lengthScale = (float)((double)realLength / (double)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSizes[0]));
        float widthScale = (float)((double)realWidth / (double)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSizes[1]));
        float heightScale = (float)((double)realHeight / (double)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSizes[2]));
        float coordinateX = 0.0f;
        float coordinateY = 0.0f;
        // coordinate is "x_y"; a part that does not parse becomes 0.
        float.TryParse(coordinates[0], out coordinateX);
        float.TryParse(coordinates[1], out coordinateY);
        if (_3Dobj != null)
        {
            // Read as (not on the wall and not hung from the ceiling) or category 7396, 10110 or
            // 3305: those scale the model child and leave the root alone, and all others scale the
            // root itself. Only products not on the wall are rotated by angle.
            if (!CurProduct.checkOnTheWall() && !CurProduct.checkHangCeilling() || CurProduct.categoryID == 7396 || CurProduct.categoryID == 10110 || CurProduct.categoryID == 3305)
                _3Dobj.transform.GetChild(0).localScale = new Vector3(lengthScale, heightScale, widthScale);
            else
                _3Dobj.transform.localScale = new Vector3(lengthScale, heightScale, widthScale);
            if (!CurProduct.checkOnTheWall())
                ChangeProduct.Instance.fnRotateProduct(_3Dobj, CurProduct.angle);
            _3Dobj.transform.localPosition = new Vector3(coordinateX / ShareMethods.exceptNum, (float)CurProduct.marginFloor / ShareMethods.exceptNum, coordinateY / ShareMethods.exceptNum);
            // The collider check covers only this product.
            CheckCabinetCollider.checkCurDragCabinetCollider(CurProduct);
        }
        if (!(_2dobj != null))
            return;
        // The 2D widget is realSize divided by ShareMethods.furnitureScale, truncated to int. Were
        // that scale 2, a 1200 by 600 product would get a 600 by 300 widget and a BoxCollider of
        // the same size. Rotation is angle about z, and the plan coordinate is used without
        // scaling.
        int widgetWidth = (int)((double)realLength / (double)ShareMethods.furnitureScale);
        int widgetHeight = (int)((double)realWidth / (double)ShareMethods.furnitureScale);
        if (_2dobj.GetComponent<UITexture>() != null && _2dobj.GetComponent<UITexture>().GetComponent<UIWidget>() != null)
        {
            _2dobj.GetComponent<UITexture>().GetComponent<UIWidget>().width = widgetWidth;
            _2dobj.GetComponent<UITexture>().GetComponent<UIWidget>().height = widgetHeight;
        }
        if (_2dobj.GetComponent<BoxCollider>() != null)
            _2dobj.GetComponent<BoxCollider>().size = new Vector3((float)widgetWidth, (float)widgetHeight, 1f);
        DrawRoomScript.drawRoomScript.SetSingleFurnitureSize("", _2dobj, DrawRoomScript.drawRoomScript.IsLengthShow);
        _2dobj.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, (float)CurProduct.angle));
        _2dobj.transform.localPosition = new Vector3(coordinateX, coordinateY, _2dobj.transform.localPosition.z);
    }

    /// <summary>
    /// Swaps the miniModelChangeMat list of the first item found in the record, checked as product,
    /// door, window and then hole. The live JSON enters the record before the 3D object check, so
    /// when the object is missing the live list keeps its value while the record already holds it.
    /// setMiniModelMatByData repaints the model from the restored list.
    /// </summary>
    private void UndoRedoChangeMiniModelTexture(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (!string.IsNullOrEmpty(_data.proDtoJsonStr))
        {
            RoomProductDto _roomPro = JsonConvert.DeserializeObject<RoomProductDto>(_data.proDtoJsonStr);
            RoomProductDto liveProduct = ShareMethods.GetProductDataByGUID(_roomPro.gUID);
            if (liveProduct == null)
                return;
            _data.proDtoJsonStr = JsonConvert.SerializeObject(liveProduct);
            GameObject product3DgObj = ShareMethods.GetProduct3DGObj(liveProduct.gUID);
            if (!(product3DgObj != null))
                return;
            // A new list is built from the stored one, so the live DTO does not share the
            // deserialized list.
            liveProduct.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(_roomPro.miniModelChangeMat);
            ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(product3DgObj, liveProduct.miniModelChangeMat, liveProduct.productID, false);
        }
        else if (!string.IsNullOrEmpty(_data.doorDtoJsonStr))
        {
            RoomWallDoorDto _roomPro = JsonConvert.DeserializeObject<RoomWallDoorDto>(_data.doorDtoJsonStr);
            RoomWallDoorDto liveDoor = ShareMethods.GetDoorDataByGUID(_roomPro.gUID);
            if (liveDoor == null)
                return;
            _data.doorDtoJsonStr = JsonConvert.SerializeObject(liveDoor);
            GameObject product3DgObj = ShareMethods.GetWinAndDoor3DGObj(liveDoor.gUID);
            if (!(product3DgObj != null))
                return;
            liveDoor.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(_roomPro.miniModelChangeMat);
            ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(product3DgObj, liveDoor.miniModelChangeMat, liveDoor.doorProductID, false);
        }
        else if (!string.IsNullOrEmpty(_data.winDtoJsonStr))
        {
            RoomWallWindowDto _roomPro = JsonConvert.DeserializeObject<RoomWallWindowDto>(_data.winDtoJsonStr);
            RoomWallWindowDto liveWindow = ShareMethods.GetWindowDataByGUID(_roomPro.gUID);
            if (liveWindow == null)
                return;
            _data.winDtoJsonStr = JsonConvert.SerializeObject(liveWindow);
            GameObject product3DgObj = ShareMethods.GetWinAndDoor3DGObj(liveWindow.gUID);
            if (!(product3DgObj != null))
                return;
            liveWindow.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(_roomPro.miniModelChangeMat);
            ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(product3DgObj, liveWindow.miniModelChangeMat, liveWindow.doorProductID, false);
        }
        else
        {
            if (string.IsNullOrEmpty(_data.holeDtoJsonStr))
                return;
            RoomWallHoleDto _roomPro = JsonConvert.DeserializeObject<RoomWallHoleDto>(_data.holeDtoJsonStr);
            RoomWallHoleDto liveHole = ShareMethods.GetHoleDataByGUID(_roomPro.gUID);
            if (liveHole == null)
                return;
            _data.holeDtoJsonStr = JsonConvert.SerializeObject(liveHole);
            GameObject product3DgObj = ShareMethods.GetWinAndDoor3DGObj(liveHole.gUID);
            if (!(product3DgObj != null))
                return;
            liveHole.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(_roomPro.miniModelChangeMat);
            ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(product3DgObj, liveHole.miniModelChangeMat, liveHole.doorProductID, false);
        }
    }

    /// <summary>
    /// Not a swap: proDtoJsonList keeps the before-state of every affected item, and the single DTO
    /// field keeps the source item. Undo gives each item back its own stored miniModelChangeMat,
    /// and redo gives every listed item the source's list. Which kind of item is handled depends on
    /// which single field is filled, tested as door, hole, window, product on undo and as product,
    /// door, hole, window on redo.
    /// </summary>
    private void UndoRedoMatRefreshPro(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            // An undo with no stored items does nothing.
            if (_data.proDtoJsonList.Count <= 0)
                return;
            if (!string.IsNullOrEmpty(_data.doorDtoJsonStr))
            {
                foreach (string _doorDtoJson in _data.proDtoJsonList)
                {
                    RoomWallDoorDto storedDoorDto = JsonConvert.DeserializeObject<RoomWallDoorDto>(_doorDtoJson);
                    RoomWallDoorDto liveDoor = ShareMethods.GetDoorDataByGUID(storedDoorDto.gUID);
                    if (liveDoor != null)
                    {
                        GameObject product3DgObj = ShareMethods.GetWinAndDoor3DGObj(liveDoor.gUID);
                        if (product3DgObj != null)
                        {
                            liveDoor.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(storedDoorDto.miniModelChangeMat);
                            ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(product3DgObj, liveDoor.miniModelChangeMat, liveDoor.doorProductID, false);
                        }
                    }
                }
            }
            else if (!string.IsNullOrEmpty(_data.holeDtoJsonStr))
            {
                foreach (string _holeDtoJson in _data.proDtoJsonList)
                {
                    RoomWallHoleDto storedHoleDto = JsonConvert.DeserializeObject<RoomWallHoleDto>(_holeDtoJson);
                    RoomWallHoleDto liveHole = ShareMethods.GetHoleDataByGUID(storedHoleDto.gUID);
                    if (liveHole != null)
                    {
                        GameObject product3DgObj = ShareMethods.GetWinAndDoor3DGObj(liveHole.gUID);
                        if (product3DgObj != null)
                        {
                            liveHole.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(storedHoleDto.miniModelChangeMat);
                            ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(product3DgObj, liveHole.miniModelChangeMat, liveHole.doorProductID, false);
                        }
                    }
                }
            }
            else if (!string.IsNullOrEmpty(_data.winDtoJsonStr))
            {
                foreach (string _windowDtoJson in _data.proDtoJsonList)
                {
                    RoomWallWindowDto storedWindowDto = JsonConvert.DeserializeObject<RoomWallWindowDto>(_windowDtoJson);
                    RoomWallWindowDto liveWindow = ShareMethods.GetWindowDataByGUID(storedWindowDto.gUID);
                    if (liveWindow != null)
                    {
                        GameObject product3DgObj = ShareMethods.GetWinAndDoor3DGObj(liveWindow.gUID);
                        if (product3DgObj != null)
                        {
                            liveWindow.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(storedWindowDto.miniModelChangeMat);
                            ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(product3DgObj, liveWindow.miniModelChangeMat, liveWindow.doorProductID, false);
                        }
                    }
                }
            }
            else
            {
                foreach (string _proDtoJson in _data.proDtoJsonList)
                {
                    RoomProductDto storedProductDto = JsonConvert.DeserializeObject<RoomProductDto>(_proDtoJson);
                    RoomProductDto liveProduct = ShareMethods.GetProductDataByGUID(storedProductDto.gUID);
                    if (liveProduct != null)
                    {
                        GameObject product3DgObj = ShareMethods.GetProduct3DGObj(liveProduct.gUID);
                        if (product3DgObj != null)
                        {
                            liveProduct.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(storedProductDto.miniModelChangeMat);
                            ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(product3DgObj, liveProduct.miniModelChangeMat, liveProduct.productID, false);
                        }
                    }
                }
            }
        }
        else
        {
            if (status != UndoOrRedoStatus.RedoStatus)
                return;
            if (!string.IsNullOrEmpty(_data.proDtoJsonStr))
            {
                RoomProductDto _topro = JsonConvert.DeserializeObject<RoomProductDto>(_data.proDtoJsonStr);
                if (_topro == null)
                    return;
                // _topro is the source item whose material list is copied onto each listed
                // product.
                foreach (string _proDtoJson in _data.proDtoJsonList)
                {
                    RoomProductDto storedProductDto = JsonConvert.DeserializeObject<RoomProductDto>(_proDtoJson);
                    RoomProductDto liveProduct = ShareMethods.GetProductDataByGUID(storedProductDto.gUID);
                    if (liveProduct != null)
                    {
                        GameObject product3DgObj = ShareMethods.GetProduct3DGObj(liveProduct.gUID);
                        if (product3DgObj != null)
                        {
                            liveProduct.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(_topro.miniModelChangeMat);
                            ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(product3DgObj, liveProduct.miniModelChangeMat, liveProduct.productID, false);
                        }
                    }
                }
            }
            else if (!string.IsNullOrEmpty(_data.doorDtoJsonStr))
            {
                RoomWallDoorDto _topro = JsonConvert.DeserializeObject<RoomWallDoorDto>(_data.doorDtoJsonStr);
                if (_topro == null)
                    return;
                foreach (string _proDtoJson in _data.proDtoJsonList)
                {
                    RoomWallDoorDto storedDoorDto = JsonConvert.DeserializeObject<RoomWallDoorDto>(_proDtoJson);
                    RoomWallDoorDto liveDoor = ShareMethods.GetDoorDataByGUID(storedDoorDto.gUID);
                    if (liveDoor != null)
                    {
                        GameObject product3DgObj = ShareMethods.GetWinAndDoor3DGObj(liveDoor.gUID);
                        if (product3DgObj != null)
                        {
                            liveDoor.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(_topro.miniModelChangeMat);
                            ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(product3DgObj, liveDoor.miniModelChangeMat, liveDoor.doorProductID, false);
                        }
                    }
                }
            }
            else if (!string.IsNullOrEmpty(_data.holeDtoJsonStr))
            {
                RoomWallHoleDto _topro = JsonConvert.DeserializeObject<RoomWallHoleDto>(_data.holeDtoJsonStr);
                if (_topro == null)
                    return;
                foreach (string _proDtoJson in _data.proDtoJsonList)
                {
                    RoomWallHoleDto storedHoleDto = JsonConvert.DeserializeObject<RoomWallHoleDto>(_proDtoJson);
                    RoomWallHoleDto liveHole = ShareMethods.GetHoleDataByGUID(storedHoleDto.gUID);
                    if (liveHole != null)
                    {
                        GameObject product3DgObj = ShareMethods.GetWinAndDoor3DGObj(liveHole.gUID);
                        if (product3DgObj != null)
                        {
                            liveHole.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(_topro.miniModelChangeMat);
                            ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(product3DgObj, liveHole.miniModelChangeMat, liveHole.doorProductID, false);
                        }
                    }
                }
            }
            else
            {
                if (string.IsNullOrEmpty(_data.winDtoJsonStr))
                    return;
                RoomWallDoorDto _topro = JsonConvert.DeserializeObject<RoomWallDoorDto>(_data.winDtoJsonStr);
                if (_topro == null)
                    return;
                foreach (string _proDtoJson in _data.proDtoJsonList)
                {
                    // Each listed window is matched by the gUID read from its JSON.
                    RoomWallWindowDto liveWindow = ShareMethods.GetWindowDataByGUID(JsonConvert.DeserializeObject<RoomProductDto>(_proDtoJson).gUID);
                    if (liveWindow != null)
                    {
                        GameObject product3DgObj = ShareMethods.GetWinAndDoor3DGObj(liveWindow.gUID);
                        if (product3DgObj != null)
                        {
                            liveWindow.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(_topro.miniModelChangeMat);
                            ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(product3DgObj, liveWindow.miniModelChangeMat, liveWindow.doorProductID, false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Not a swap: the record holds the floor state before the change and editJsonStr the UV
    /// change. For a room, undo passes the stored FloorTex and the live one to CopyProps and
    /// reloads the floor from the snapshot room, waiting on CreateFloorLoadingBox; redo sends
    /// editJsonStr to SetNewFloorUVMeshChange again. The live room has to exist.
    /// </summary>
    private IEnumerator UndoRedoChangeFloorTexture(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (!string.IsNullOrEmpty(_data.roomDtoJson))
        {
            RoomDto _room = JsonConvert.DeserializeObject<RoomDto>(_data.roomDtoJson);
            RoomDto liveRoom = ShareMethods.GetRoomDtoDataByGUID(_room.gUID);
            GameObject _floor = null;
            ShareMethods.GetRoom3DFloorByRoomGUID(liveRoom.gUID, out _floor);
            if (status == UndoOrRedoStatus.UndoStatus)
            {
                // The reload uses the snapshot room and its floorTextureID, not the live room.
                ZFTools.CopyProps<MyTextureDto>(_room.FloorTex, liveRoom.FloorTex);
                Products _products = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                yield return DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBox(_room, _products);
            }
            else if (status == UndoOrRedoStatus.RedoStatus && !string.IsNullOrEmpty(_data.editJsonStr))
                ShareMethods.SetNewFloorUVMeshChange(_floor, _data.editJsonStr);
        }
        else if (!string.IsNullOrEmpty(_data.boDaXianDtoJson))
        {
            // For a BoDaXian, any status other than undo applies editJsonStr again.
            // SetNewFloorUVMeshChange is used when the string is non-empty and FloorTex.ProductID
            // parses to a number above ShareMethods.newDizhuanID; SetFloorUVMeshChange is used
            // otherwise, including when editJsonStr is empty.
            BoDaXianDto _dto = JsonConvert.DeserializeObject<BoDaXianDto>(_data.boDaXianDtoJson);
            GameObject _tempObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, _dto.GUID);
            // The BoDaXian is read from the FurnitureInfo3D on its 3D object, found by GUID under
            // boDaXianParent; that object has to exist.
            FurnitureInfo3D _fur3DInfo = _tempObj.GetComponent<FurnitureInfo3D>();
            if (status == UndoOrRedoStatus.UndoStatus)
            {
                if (_fur3DInfo != null && _fur3DInfo.boDaXianDto != null)
                {
                    ZFTools.CopyProps<MyTextureDto>(_dto.FloorTex, _fur3DInfo.boDaXianDto.FloorTex);
                    GameObject bodaxian2DgObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, _dto.GUID);
                    GameObject bodaxian3DgObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, _dto.GUID);
                    if (_dto.FloorTex != null && !string.IsNullOrEmpty(_dto.FloorTex.ProductID))
                    {
                        Products products = CSencesController.Instance.fnGetProducts(_dto.FloorTex.ProductID);
                        if (products != null)
                            this.StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBoxInBoDaXianFenQu(products, _fur3DInfo.boDaXianDto, bodaxian3DgObj, false));
                    }
                    else
                    {
                        ChangeFloorMaterial.changeFloorMaterial(bodaxian3DgObj, false);
                        // Untextured BoDaXian floors are refreshed here at 2048 by 2048, where the
                        // add handler uses 600.
                        ShareMethods.Refresh3DFloorMesh(bodaxian3DgObj, 2048f, 2048f, true);
                        ChangeFloorMaterial.changeFloorMaterial(bodaxian2DgObj, true);
                        ShareMethods.Refresh2DFloorMesh(bodaxian2DgObj, 2048f, 2048f);
                    }
                }
            }
            else if (!string.IsNullOrEmpty(_data.editJsonStr) && int.Parse(_dto.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                ShareMethods.SetNewFloorUVMeshChange(_tempObj, _data.editJsonStr);
            else
                ShareMethods.SetFloorUVMeshChange(_tempObj, _data.editJsonStr);
        }
    }

    /// <summary>
    /// Same check order as the door replace handlers: the record gets the live JSON only when the
    /// BoDaXian exists and the product from the stored BoDaXianTex has models. replaceBoDaXianData
    /// is addressed by the GUID of the first BoDaXianWalls entry, so nothing is replaced when that
    /// list is empty.
    /// </summary>
    private void UndoRedoReplaceChangeBoDaXianTexture(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (_data == null || string.IsNullOrEmpty(_data.boDaXianDtoJson))
            return;
        BoDaXianDto _boDaXian = JsonConvert.DeserializeObject<BoDaXianDto>(_data.boDaXianDtoJson);
        BoDaXianDto liveBoDaXian = ShareMethods.GetBoDaXianDtoByGUID(_boDaXian.GUID);
        Products products = CSencesController.Instance.fnGetProducts(_boDaXian.BoDaXianTex.ProductID);
        if (liveBoDaXian == null || products.ModelList == null || products.ModelList.Count <= 0)
            return;
        _data.boDaXianDtoJson = JsonConvert.SerializeObject(liveBoDaXian);
        if (liveBoDaXian.BoDaXianWalls == null || liveBoDaXian.BoDaXianWalls.Count <= 0)
            return;
        DragEndCreateLoadingBox.replaceBoDaXianData(products, liveBoDaXian.BoDaXianWalls[0].GUID);
    }

    /// <summary>
    /// Swaps the DTO held on the BoDaXian's FurnitureInfo3D: the old one goes into the record and
    /// the stored one is assigned in its place. A stored DeleteStatus of 1 removes the object, any
    /// other value refreshes it, and when no object exists it is created from the stored DTO.
    /// </summary>
    private void UndoRedoChangeBoDaXian(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (string.IsNullOrEmpty(_data.boDaXianDtoJson))
            return;
        BoDaXianDto storedBoDaXianDto = JsonConvert.DeserializeObject<BoDaXianDto>(_data.boDaXianDtoJson);
        GameObject boDaXianGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, storedBoDaXianDto.GUID);
        if (boDaXianGObj != null)
        {
            FurnitureInfo3D furnitureInfo = boDaXianGObj.GetComponent<FurnitureInfo3D>();
            // The component's current DTO is serialized before the stored one replaces it.
            _data.boDaXianDtoJson = JsonConvert.SerializeObject(furnitureInfo.boDaXianDto);
            furnitureInfo.boDaXianDto = storedBoDaXianDto;
            // furnitureInfo is used on the lines above before this null check runs.
            if (!(furnitureInfo != null) || furnitureInfo.boDaXianDto == null)
                return;
            // The deletion state decides between removing the object and refreshing it.
            if (furnitureInfo.boDaXianDto.DeleteStatus == 1)
                ChangeProduct.Instance.modifyDeleteBoDaXian(null, boDaXianGObj, true);
            else
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian(furnitureInfo.boDaXianDto);
        }
        else
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(storedBoDaXianDto, true, false, true);
    }

    /// <summary>
    /// Not a swap: ceilPartitionDtoJson holds one partition and editJsonStr, when set, a target
    /// point for a fine-tune. With the partition's object present, undo rebuilds it from the
    /// snapshot, and redo fine-tunes it to the target or deletes it when there is no target. With
    /// the object absent, the snapshot is added to the clicked room's list and rebuilt. Afterwards
    /// every point marker of that room's partitions is destroyed.
    /// </summary>
    private void UndoRedoChangeDiaoDingArea(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (string.IsNullOrEmpty(_data.ceilPartitionDtoJson))
            return;
        CeilingPartitionDto tempCeilPartition = JsonConvert.DeserializeObject<CeilingPartitionDto>(_data.ceilPartitionDtoJson);
        GameObject partitionGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, tempCeilPartition.GUID);
        RoomDto liveRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (partitionGObj != null)
        {
            if (status == UndoOrRedoStatus.UndoStatus)
            {
                DrawCeilingPartition.current.RefreshCeilingPartitionMesh(tempCeilPartition);
                DrawCeilingPartition.current.setCeilingGObjClockwise(partitionGObj, false);
            }
            else if (status == UndoOrRedoStatus.RedoStatus)
            {
                if (!string.IsNullOrEmpty(_data.editJsonStr))
                {
                    // The target is a Vector3 string read by v3StringToV3.
                    Vector3 dest = ShareMethods.shareMethods.v3StringToV3(_data.editJsonStr);
                    DrawCeilingPartition.current.FineTuningCeilingFloor(partitionGObj, dest);
                    DrawCeilingPartition.current.setCeilingGObjClockwise(partitionGObj, false);
                }
                else
                    DrawCeilingPartition.current.DeleteCeilingPartition(partitionGObj, true);
            }
        }
        else
        {
            // The room is the one currently clicked, ShareMethods.currentClickRoomGUID. Without it
            // the mesh is still rebuilt, but the partition is added to no room.
            if (liveRoom != null)
                liveRoom.CeilingPartitionList.Add(tempCeilPartition);
            DrawCeilingPartition.current.RefreshCeilingPartitionMesh(tempCeilPartition);
            GameObject partitionObject = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, tempCeilPartition.GUID);
            if (partitionObject != null)
                DrawCeilingPartition.current.setCeilingGObjClockwise(partitionObject, false);
        }
        if (liveRoom == null)
            return;
        // Point markers are found by each point's GUID under CeilingPartitionParent, for every
        // partition of the room.
        foreach (CeilingPartitionDto ceilingPartition in liveRoom.CeilingPartitionList)
        {
            foreach (CeilingPartitionPointDto ceilingPartitionPoint in ceilingPartition.CeilingPartitionPointList)
            {
                if (ceilingPartitionPoint != null)
                {
                    GameObject partitionPointObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, ceilingPartitionPoint.GUID);
                    if (partitionPointObj != null)
                    {
                        UnityEngine.Object.Destroy(partitionPointObj);
                        partitionPointObj = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Swaps a product's placement. After the live JSON goes into the record, the coordinate, the
    /// product it stands on, the products on it, OnProductsGUID and marginFloor take the stored
    /// values. The 3D object is then moved together with its stacked items, and the drag arrow and
    /// wall sizes are updated. The AddLogStrMessage calls are numbered progress markers.
    /// </summary>
    private void undoOrRedoDragMoveFurniture(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (string.IsNullOrEmpty(_data.proDtoJsonStr))
            return;
        ShareMethods.shareMethods.AddLogStrMessage("undoOrRedoDragMoveFurniture 111");
        RoomProductDto _dto = JsonConvert.DeserializeObject<RoomProductDto>(_data.proDtoJsonStr);
        RoomProductDto liveProduct = ShareMethods.GetProductDataByGUID(_dto.gUID);
        _data.proDtoJsonStr = JsonConvert.SerializeObject(liveProduct);
        liveProduct.coordinate = _dto.coordinate;
        ShareMethods.shareMethods.AddLogStrMessage("undoOrRedoDragMoveFurniture 222");
        // Stacking links are changed when either the live product or the snapshot sits on
        // another product.
        if (!string.IsNullOrEmpty(liveProduct.UpProductGUID) || !string.IsNullOrEmpty(_dto.UpProductGUID))
        {
            // The old support, if any, drops this product from its list, and the stored support,
            // if it exists, adds it; moving back from a table to the floor removes the product
            // from the table's list and adds it to none.
            RoomProductDto upProductDto = string.IsNullOrEmpty(liveProduct.UpProductGUID) ? null : ShareMethods.GetProductDataByGUID(liveProduct.UpProductGUID);
            if (upProductDto != null)
                upProductDto.delProToOnProductGUIDList(liveProduct);
            liveProduct.UpProductGUID = _dto.UpProductGUID;
            if (!string.IsNullOrEmpty(liveProduct.UpProductGUID) && ShareMethods.GetProductDataByGUID(liveProduct.UpProductGUID) != null)
                ShareMethods.GetProductDataByGUID(liveProduct.UpProductGUID).addProToOnProductGUIDList(liveProduct);
        }
        ShareMethods.shareMethods.AddLogStrMessage("undoOrRedoDragMoveFurniture 333");
        // Becomes a copy of the stored list, or an empty list when the snapshot has none, so it is
        // never left null.
        if (_dto.OnProductGUIDList != null)
            liveProduct.OnProductGUIDList = new List<string>(_dto.OnProductGUIDList);
        else
            liveProduct.OnProductGUIDList = new List<string>();
        liveProduct.OnProductsGUID = _dto.OnProductsGUID;
        liveProduct.marginFloor = _dto.marginFloor;
        _dto = null;
        GameObject product3DgObj = ShareMethods.GetProduct3DGObj(liveProduct.gUID);
        if (product3DgObj != null)
        {
            // lastPosition keeps the position before the move. RecordOnProductsRelativePos is
            // called with true before the move and with false after it, and MoveProductEnd
            // follows.
            CHouse3D_Drag.lastPosition = product3DgObj.transform.position;
            CHouse2D_API.RecordOnProductsRelativePos(product3DgObj, true, false);
            ShareMethods.shareMethods.AddLogStrMessage("undoOrRedoDragMoveFurniture 444");
            // coordinate is "x_y" in plan units. x and y divided by exceptNum become the 3D x and
            // z, and marginFloor gives the height. float.Parse throws on a malformed part.
            string[] coordinate = liveProduct.coordinate.Split('_');
            product3DgObj.transform.localPosition = new Vector3(float.Parse(coordinate[0]) / ShareMethods.exceptNum, (float)liveProduct.marginFloor / ShareMethods.exceptNum, float.Parse(coordinate[1]) / ShareMethods.exceptNum);
            CHouse2D_API.RecordOnProductsRelativePos(product3DgObj, false, false);
            CHouse2D_API.MoveProductEnd(product3DgObj);
        }
        ShareMethods.shareMethods.AddLogStrMessage("undoOrRedoDragMoveFurniture 555");
        // The drag arrow is moved only when one exists, and wall sizes are refreshed only for
        // custom cabinets.
        if (ShareMethods.shareMethods.my3DDragArrow != null)
            ShareMethods.shareMethods.my3DDragArrow.setArrowPosition();
        if (liveProduct.checkCustomCabinet())
            DrawWallSizeInfo.current.refreshWallSize();
        ShareMethods.shareMethods.AddLogStrMessage("undoOrRedoDragMoveFurniture 666");
    }

    /// <summary>
    /// Swaps both sides' texture settings of one wall from wallDtoJsonStr, or of several walls from
    /// wallDtoJsonList when the single string is empty. For each live wall the current JSON goes to
    /// the record, then the A and B flags, texture IDs, colours, creation states and MyTextureDto
    /// values take the stored ones. All touched walls are re-textured by one SetAllWallTexture
    /// coroutine.
    /// </summary>
    private void undoOrRedoAddWallTexture(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        List<RoomWallDto> wallList = new List<RoomWallDto>();
        if (!string.IsNullOrEmpty(_data.wallDtoJsonStr))
        {
            RoomWallDto dto = JsonConvert.DeserializeObject<RoomWallDto>(_data.wallDtoJsonStr);
            if (dto != null)
            {
                RoomWallDto liveWall = ShareMethods.GetWallDataByGUID(dto.gUID);
                if (liveWall != null)
                {
                    _data.wallDtoJsonStr = JsonConvert.SerializeObject(liveWall);
                    liveWall.isTextureA = dto.isTextureA;
                    liveWall.WallmeshATextureID = dto.WallmeshATextureID;
                    liveWall.WallmeshAcolor = dto.WallmeshAcolor;
                    liveWall.CreateStatus_MeshA = dto.CreateStatus_MeshA;
                    // The texture object is replaced by a new empty MyTextureDto and filled from
                    // the snapshot when it has one, so a snapshot without a texture leaves an
                    // empty object rather than null.
                    liveWall.WallMeshATex = new MyTextureDto();
                    if (dto.WallMeshATex != null)
                        this.changeMyTextureDto(liveWall.WallMeshATex, dto.WallMeshATex);
                    liveWall.isTextureB = dto.isTextureB;
                    liveWall.WallmeshBTextureID = dto.WallmeshBTextureID;
                    liveWall.WallmeshBcolor = dto.WallmeshBcolor;
                    liveWall.CreateStatus_MeshB = dto.CreateStatus_MeshB;
                    liveWall.WallMeshBTex = new MyTextureDto();
                    if (dto.WallMeshBTex != null)
                        this.changeMyTextureDto(liveWall.WallMeshBTex, dto.WallMeshBTex);
                    wallList.Add(liveWall);
                }
            }
        }
        else if (_data.wallDtoJsonList != null && _data.wallDtoJsonList.Count > 0)
        {
            // wallJsonList collects the before-state JSON of each wall found.
            List<string> wallJsonList = new List<string>();
            foreach (string wallJson in _data.wallDtoJsonList)
            {
                if (!string.IsNullOrEmpty(wallJson))
                {
                    RoomWallDto storedWallDto = JsonConvert.DeserializeObject<RoomWallDto>(wallJson);
                    if (storedWallDto != null)
                    {
                        RoomWallDto liveWall = ShareMethods.GetWallDataByGUID(storedWallDto.gUID);
                        if (liveWall != null)
                        {
                            wallJsonList.Add(JsonConvert.SerializeObject(liveWall));
                            liveWall.isTextureA = storedWallDto.isTextureA;
                            liveWall.WallmeshATextureID = storedWallDto.WallmeshATextureID;
                            liveWall.WallmeshAcolor = storedWallDto.WallmeshAcolor;
                            liveWall.CreateStatus_MeshA = storedWallDto.CreateStatus_MeshA;
                            liveWall.WallMeshATex = new MyTextureDto();
                            if (storedWallDto.WallMeshATex != null)
                                this.changeMyTextureDto(liveWall.WallMeshATex, storedWallDto.WallMeshATex);
                            liveWall.isTextureB = storedWallDto.isTextureB;
                            liveWall.WallmeshBTextureID = storedWallDto.WallmeshBTextureID;
                            liveWall.WallmeshBcolor = storedWallDto.WallmeshBcolor;
                            liveWall.CreateStatus_MeshB = storedWallDto.CreateStatus_MeshB;
                            liveWall.WallMeshBTex = new MyTextureDto();
                            if (storedWallDto.WallMeshBTex != null)
                                this.changeMyTextureDto(liveWall.WallMeshBTex, storedWallDto.WallMeshBTex);
                            wallList.Add(liveWall);
                        }
                    }
                }
            }
            // The record's list is replaced by the JSON collected before the changes, so the next
            // application restores them; walls that were not found drop out of it.
            _data.wallDtoJsonList.Clear();
            _data.wallDtoJsonList = wallJsonList;
        }
        if (wallList.Count <= 0)
            return;
        // The re-texturing runs as a coroutine, so the walls can change after this method returns.
        this.StartCoroutine(DrawRoomScript.drawRoomScript.SetAllWallTexture(wallList));
    }

    /// <summary>
    /// The same single-or-list swap as the wall texture handler, but only the TiJiaoXian fields for
    /// AddTiJiaoXian records, or only the DingXian fields for AddDingXian records, on both sides.
    /// Each changed wall that has a 3D object is rebuilt through CreateTiJiaoXianAndDingXianByData.
    /// </summary>
    private void undoOrRedoAddTiJiaoXianAndDingXian(
      calvovik3DUndoAndRedoData _data,
      UndoOrRedoStatus status)
    {
        List<RoomWallDto> wallList = new List<RoomWallDto>();
        if (!string.IsNullOrEmpty(_data.wallDtoJsonStr))
        {
            RoomWallDto dto = JsonConvert.DeserializeObject<RoomWallDto>(_data.wallDtoJsonStr);
            if (dto != null)
            {
                RoomWallDto liveWall = ShareMethods.GetWallDataByGUID(dto.gUID);
                if (liveWall != null)
                {
                    _data.wallDtoJsonStr = JsonConvert.SerializeObject(liveWall);
                    if (_data.type == ThreeDUndoOrRedoType.AddTiJiaoXian)
                    {
                        liveWall.WallMeshATiJiaoXianID = dto.WallMeshATiJiaoXianID;
                        liveWall.WallMeshATiJiaoXianHeight = dto.WallMeshATiJiaoXianHeight;
                        liveWall.WallMeshATiJiaoXianArea = dto.WallMeshATiJiaoXianArea;
                        liveWall.WallMeshBTiJiaoXianID = dto.WallMeshBTiJiaoXianID;
                        liveWall.WallMeshBTiJiaoXianHeight = dto.WallMeshBTiJiaoXianHeight;
                        liveWall.WallMeshBTiJiaoXianArea = dto.WallMeshBTiJiaoXianArea;
                    }
                    else if (_data.type == ThreeDUndoOrRedoType.AddDingXian)
                    {
                        liveWall.WallMeshADingXianID = dto.WallMeshADingXianID;
                        liveWall.WallMeshADingXianHeight = dto.WallMeshADingXianHeight;
                        liveWall.WallMeshADingXianArea = dto.WallMeshADingXianArea;
                        liveWall.WallMeshBDingXianID = dto.WallMeshBDingXianID;
                        liveWall.WallMeshBDingXianHeight = dto.WallMeshBDingXianHeight;
                        liveWall.WallMeshBDingXianArea = dto.WallMeshBDingXianArea;
                    }
                    wallList.Add(liveWall);
                }
            }
        }
        else if (_data.wallDtoJsonList != null && _data.wallDtoJsonList.Count > 0)
        {
            List<string> wallJsonList = new List<string>();
            foreach (string wallJson in _data.wallDtoJsonList)
            {
                if (!string.IsNullOrEmpty(wallJson))
                {
                    RoomWallDto storedWallDto = JsonConvert.DeserializeObject<RoomWallDto>(wallJson);
                    if (storedWallDto != null)
                    {
                        RoomWallDto liveWall = ShareMethods.GetWallDataByGUID(storedWallDto.gUID);
                        if (liveWall != null)
                        {
                            wallJsonList.Add(JsonConvert.SerializeObject(liveWall));
                            if (_data.type == ThreeDUndoOrRedoType.AddTiJiaoXian)
                            {
                                liveWall.WallMeshATiJiaoXianID = storedWallDto.WallMeshATiJiaoXianID;
                                liveWall.WallMeshATiJiaoXianHeight = storedWallDto.WallMeshATiJiaoXianHeight;
                                liveWall.WallMeshATiJiaoXianArea = storedWallDto.WallMeshATiJiaoXianArea;
                                liveWall.WallMeshBTiJiaoXianID = storedWallDto.WallMeshBTiJiaoXianID;
                                liveWall.WallMeshBTiJiaoXianHeight = storedWallDto.WallMeshBTiJiaoXianHeight;
                                liveWall.WallMeshBTiJiaoXianArea = storedWallDto.WallMeshBTiJiaoXianArea;
                            }
                            else if (_data.type == ThreeDUndoOrRedoType.AddDingXian)
                            {
                                liveWall.WallMeshADingXianID = storedWallDto.WallMeshADingXianID;
                                liveWall.WallMeshADingXianHeight = storedWallDto.WallMeshADingXianHeight;
                                liveWall.WallMeshADingXianArea = storedWallDto.WallMeshADingXianArea;
                                liveWall.WallMeshBDingXianID = storedWallDto.WallMeshBDingXianID;
                                liveWall.WallMeshBDingXianHeight = storedWallDto.WallMeshBDingXianHeight;
                                liveWall.WallMeshBDingXianArea = storedWallDto.WallMeshBDingXianArea;
                            }
                            wallList.Add(liveWall);
                        }
                    }
                }
            }
            _data.wallDtoJsonList.Clear();
            _data.wallDtoJsonList = wallJsonList;
        }
        if (wallList.Count <= 0)
            return;
        foreach (RoomWallDto wall in wallList)
        {
            GameObject wallObject = ShareMethods.GetWall3DGObj(wall);
            if (wallObject != null)
                CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(wall, wallObject);
        }
    }

    /// <summary>
    /// Swaps a wall's whole YaoXian list: every live YaoXian object is deleted through
    /// deleteYaoXian and the list is cleared, then the stored entries are added through their Clone
    /// method, and RefulshYaoXian rebuilds each wall. The single-wall and wall-list cases work like
    /// the wall texture handler.
    /// </summary>
    private void undoOrRedoAddYaoXian(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        List<RoomWallDto> wallList = new List<RoomWallDto>();
        if (!string.IsNullOrEmpty(_data.wallDtoJsonStr))
        {
            RoomWallDto dto = JsonConvert.DeserializeObject<RoomWallDto>(_data.wallDtoJsonStr);
            if (dto != null)
            {
                RoomWallDto liveWall = ShareMethods.GetWallDataByGUID(dto.gUID);
                if (liveWall != null)
                {
                    _data.wallDtoJsonStr = JsonConvert.SerializeObject(liveWall);
                    // The existing objects are deleted before the list is replaced, so no object
                    // is left behind for an entry the stored list does not have.
                    if (liveWall.YaoXianList != null)
                    {
                        foreach (YaoXianDto yaoXian in liveWall.YaoXianList)
                        {
                            if (yaoXian != null)
                                DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoXian, true);
                        }
                        liveWall.YaoXianList.Clear();
                    }
                    if (dto.YaoXianList != null && dto.YaoXianList.Count > 0)
                    {
                        foreach (YaoXianDto yaoXian in dto.YaoXianList)
                        {
                            if (yaoXian != null)
                                liveWall.YaoXianList.Add(yaoXian.Clone());
                        }
                    }
                    wallList.Add(liveWall);
                }
            }
        }
        else if (_data.wallDtoJsonList != null && _data.wallDtoJsonList.Count > 0)
        {
            List<string> wallJsonList = new List<string>();
            foreach (string wallJson in _data.wallDtoJsonList)
            {
                if (!string.IsNullOrEmpty(wallJson))
                {
                    RoomWallDto storedWallDto = JsonConvert.DeserializeObject<RoomWallDto>(wallJson);
                    if (storedWallDto != null)
                    {
                        RoomWallDto liveWall = ShareMethods.GetWallDataByGUID(storedWallDto.gUID);
                        if (liveWall != null)
                        {
                            wallJsonList.Add(JsonConvert.SerializeObject(liveWall));
                            if (liveWall.YaoXianList != null)
                            {
                                foreach (YaoXianDto yaoXian in liveWall.YaoXianList)
                                {
                                    if (yaoXian != null)
                                        DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoXian, true);
                                }
                                liveWall.YaoXianList.Clear();
                            }
                            if (storedWallDto.YaoXianList != null && storedWallDto.YaoXianList.Count > 0)
                            {
                                foreach (YaoXianDto yaoXian in storedWallDto.YaoXianList)
                                {
                                    if (yaoXian != null)
                                        liveWall.YaoXianList.Add(yaoXian.Clone());
                                }
                            }
                            wallList.Add(liveWall);
                        }
                    }
                }
            }
            _data.wallDtoJsonList.Clear();
            _data.wallDtoJsonList = wallJsonList;
        }
        if (wallList.Count <= 0)
            return;
        foreach (RoomWallDto wall in wallList)
            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(wall, true);
    }

    /// <summary>
    /// Swaps the product's coordinate and its five ProductFloor texture fields, then setShiGaoXian
    /// redraws it. The live product and its ProductFloor have to exist.
    /// </summary>
    private void undoOrRedoAddShiGaoXianTexture(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (string.IsNullOrEmpty(_data.proDtoJsonStr))
            return;
        RoomProductDto _roomPro = JsonConvert.DeserializeObject<RoomProductDto>(_data.proDtoJsonStr);
        RoomProductDto liveProduct = ShareMethods.GetProductDataByGUID(_roomPro.gUID);
        _data.proDtoJsonStr = JsonConvert.SerializeObject(liveProduct);
        liveProduct.coordinate = _roomPro.coordinate;
        liveProduct.ProductFloor.ProductID = _roomPro.ProductFloor.ProductID;
        liveProduct.ProductFloor.ProductTexURL = _roomPro.ProductFloor.ProductTexURL;
        liveProduct.ProductFloor.TexAngle = _roomPro.ProductFloor.TexAngle;
        liveProduct.ProductFloor.TexOffset = _roomPro.ProductFloor.TexOffset;
        liveProduct.ProductFloor.TexSize = _roomPro.ProductFloor.TexSize;
        GameObject product3DgObj = ShareMethods.GetProduct3DGObj(liveProduct.gUID);
        DownloadAndCreateAssect.downloadAndCreateAssect.setShiGaoXian(product3DgObj, liveProduct);
    }

    /// <summary>
    /// Swaps the product's four liangZhu texture fields, then resets every model child not named
    /// with "_xnt" to an untextured light grey of 240/255, about 0.94 per channel. When the
    /// restored liangZhuTexProID is set, createLiangZhuMeshTexture applies the texture, with the
    /// product looked up by the product's own productID.
    /// </summary>
    private void undoOrRedoOnPillar_AddWallTexture(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (string.IsNullOrEmpty(_data.proDtoJsonStr))
            return;
        RoomProductDto _roomPro = JsonConvert.DeserializeObject<RoomProductDto>(_data.proDtoJsonStr);
        RoomProductDto liveProduct = ShareMethods.GetProductDataByGUID(_roomPro.gUID);
        _data.proDtoJsonStr = JsonConvert.SerializeObject(liveProduct);
        liveProduct.liangZhuTexProID = _roomPro.liangZhuTexProID;
        liveProduct.liangZhuTexProImgDownloadURL = _roomPro.liangZhuTexProImgDownloadURL;
        liveProduct.liangZhuTexProTexWidth = _roomPro.liangZhuTexProTexWidth;
        liveProduct.liangZhuTexProTexHeight = _roomPro.liangZhuTexProTexHeight;
        GameObject product3DgObj = ShareMethods.GetProduct3DGObj(liveProduct.gUID);
        // The redraw needs the 3D object and its model child 0; without them the data stays
        // swapped and nothing is redrawn.
        if (!(product3DgObj != null) || product3DgObj.transform.childCount <= 0 || !(product3DgObj.transform.GetChild(0) != null))
            return;
        GameObject modelGObj = product3DgObj.transform.GetChild(0).gameObject;
        for (int index = 0; index < modelGObj.transform.childCount; ++index)
        {
            GameObject _tempObj = modelGObj.transform.GetChild(index).gameObject;
            if (!_tempObj.name.ToLower().Contains("_xnt"))
            {
                _tempObj.GetComponent<Renderer>().material.mainTexture = null;
                _tempObj.GetComponent<Renderer>().material.color = new Color(240f / 255f, 240f / 255f, 240f / 255f);
            }
        }
        if (string.IsNullOrEmpty(liveProduct.liangZhuTexProID) || !(product3DgObj != null))
            return;
        Products products = CSencesController.Instance.fnGetProducts(liveProduct.productID);
        DownloadAndCreateAssect.downloadAndCreateAssect.createLiangZhuMeshTexture(products, product3DgObj, liveProduct);
    }

    /// <summary>
    /// Swaps the product's four zhuZi fields, then rebuilds one part on model child 0: a child
    /// named GUID plus "_TiJiaoXian" for OnPillar_AddTiJiaoXian and ChangeTiJiaoXian, or GUID plus
    /// "_DingXian" for the DingXian pair. undoOrRedoChangeTiJiaoXianOrDingXian also calls this,
    /// which is why the Change types are tested; any other type only updates the data.
    /// </summary>
    private void undoOrRedoOnPillar_AddTiJiaoXianOrDingXian(
      calvovik3DUndoAndRedoData _data,
      UndoOrRedoStatus status)
    {
        if (string.IsNullOrEmpty(_data.proDtoJsonStr))
            return;
        RoomProductDto _roomPro = JsonConvert.DeserializeObject<RoomProductDto>(_data.proDtoJsonStr);
        RoomProductDto liveProduct = ShareMethods.GetProductDataByGUID(_roomPro.gUID);
        _data.proDtoJsonStr = JsonConvert.SerializeObject(liveProduct);
        liveProduct.zhuZiTiJiaoXianID = _roomPro.zhuZiTiJiaoXianID;
        liveProduct.zhuZiTiJiaoXianHeight = _roomPro.zhuZiTiJiaoXianHeight;
        liveProduct.zhuZiDingXianID = _roomPro.zhuZiDingXianID;
        liveProduct.zhuZiDingXianHeight = _roomPro.zhuZiDingXianHeight;
        GameObject product3DgObj = ShareMethods.GetProduct3DGObj(liveProduct.gUID);
        if (!(product3DgObj != null) || product3DgObj.transform.childCount <= 0 || !(product3DgObj.transform.GetChild(0) != null))
            return;
        if (_data.type == ThreeDUndoOrRedoType.OnPillar_AddTiJiaoXian || _data.type == ThreeDUndoOrRedoType.ChangeTiJiaoXian)
        {
            Products tempPro = CSencesController.Instance.fnGetProducts(liveProduct.zhuZiTiJiaoXianID);
            CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianGObjToZhuZi(liveProduct, liveProduct.gUID + "_TiJiaoXian", product3DgObj.transform.GetChild(0).gameObject, tempPro, liveProduct.zhuZiTiJiaoXianHeight, true);
        }
        else
        {
            if (_data.type != ThreeDUndoOrRedoType.OnPillar_AddDingXian && _data.type != ThreeDUndoOrRedoType.ChangeDingXian)
                return;
            Products tempPro = CSencesController.Instance.fnGetProducts(liveProduct.zhuZiDingXianID);
            CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianGObjToZhuZi(liveProduct, liveProduct.gUID + "_DingXian", product3DgObj.transform.GetChild(0).gameObject, tempPro, liveProduct.zhuZiDingXianHeight, true);
        }
    }

    /// <summary>
    /// Swaps the product's zhuZiYaoXianList: live entries are deleted and the list cleared, stored
    /// ones are added as clones, and CreateYaoXianGObjToZhuZi rebuilds them.
    /// undoOrRedoChangeYaoXian routes records with product JSON here as well.
    /// </summary>
    private void undoOrRedoOnPillar_AddYaoXian(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (string.IsNullOrEmpty(_data.proDtoJsonStr))
            return;
        RoomProductDto _roomPro = JsonConvert.DeserializeObject<RoomProductDto>(_data.proDtoJsonStr);
        RoomProductDto liveProduct = ShareMethods.GetProductDataByGUID(_roomPro.gUID);
        _data.proDtoJsonStr = JsonConvert.SerializeObject(liveProduct);
        if (liveProduct.zhuZiYaoXianList != null)
        {
            foreach (YaoXianDto zhuZiYaoXian in liveProduct.zhuZiYaoXianList)
            {
                if (zhuZiYaoXian != null)
                    DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(zhuZiYaoXian, true);
            }
            liveProduct.zhuZiYaoXianList.Clear();
        }
        if (_roomPro.zhuZiYaoXianList != null && _roomPro.zhuZiYaoXianList.Count > 0)
        {
            foreach (YaoXianDto zhuZiYaoXian in _roomPro.zhuZiYaoXianList)
            {
                if (zhuZiYaoXian != null)
                {
                    Debug.Log(("_yaoXian guid = " + zhuZiYaoXian.GUID + " _yaoXian = " + zhuZiYaoXian.MarginFloor.ToString()));
                    liveProduct.zhuZiYaoXianList.Add(zhuZiYaoXian.Clone());
                }
            }
        }
        DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(liveProduct);
    }

    /// <summary>
    /// Groups in the record are removed on undo and restored otherwise through the group helpers; a
    /// record without groups sends each stored product through the furniture helpers instead. The
    /// record is not rewritten.
    /// </summary>
    private void undoOrRedoAddAroundChair(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (_data.groupDtosJson != null && _data.groupDtosJson.Count > 0)
        {
            foreach (string groupDto in _data.groupDtosJson)
            {
                HouseGroupProduct group = JsonConvert.DeserializeObject<HouseGroupProduct>(groupDto);
                if (status == UndoOrRedoStatus.UndoStatus)
                    this.UndoAddGroup(group);
                else
                    this.RedoAddGroup(group);
            }
        }
        else
        {
            if (_data.proDtoJsonList == null || _data.proDtoJsonList.Count <= 0)
                return;
            foreach (string proDtoJson in _data.proDtoJsonList)
            {
                RoomProductDto _roomPro = JsonConvert.DeserializeObject<RoomProductDto>(proDtoJson);
                if (status == UndoOrRedoStatus.UndoStatus)
                    this.UndoAddFurniture(_roomPro, null);
                else if (status == UndoOrRedoStatus.RedoStatus)
                    this.RedoAddFurniture(_roomPro, null);
            }
        }
    }

    /// <summary>
    /// Swaps the placement and deletion state of each stored group: the live group's JSON is
    /// collected, then DeleteStatus, FlipStatus, angel, coordinate and marginFloor take the stored
    /// values. A group coming back from deletion is rebuilt, a deleted one is removed through
    /// delGroup, and any other is moved, mirrored and rotated in 2D and 3D. If a stored group is
    /// not found, the method stops and the record keeps its old JSON.
    /// </summary>
    private void undoOrRedoChangeGroup(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        List<string> groupJsonList = new List<string>();
        if (_data.groupDtosJson != null && _data.groupDtosJson.Count > 0)
        {
            foreach (string groupDto in _data.groupDtosJson)
            {
                // tempDto is the stored group and curGroup its live match in groupProductList.
                HouseGroupProduct tempDto = JsonConvert.DeserializeObject<HouseGroupProduct>(groupDto);
                HouseGroupProduct curGroup = null;
                foreach (HouseGroupProduct groupProduct in ShareMethods.currentProgramData.groupProductList)
                {
                    if (groupProduct != null && groupProduct.GUID == tempDto.GUID)
                    {
                        curGroup = groupProduct;
                        break;
                    }
                }
                if (curGroup == null)
                    return;
                groupJsonList.Add(JsonConvert.SerializeObject(curGroup));
                bool isChange = false;
                if (curGroup.DeleteStatus != tempDto.DeleteStatus)
                    isChange = true;
                curGroup.DeleteStatus = tempDto.DeleteStatus;
                curGroup.FlipStatus = tempDto.FlipStatus;
                curGroup.angel = tempDto.angel;
                curGroup.coordinate = tempDto.coordinate;
                curGroup.marginFloor = tempDto.marginFloor;
                // isChange limits the rebuild to a DeleteStatus flip from 1 to 0; a live group
                // whose status did not change is only repositioned.
                if (curGroup.DeleteStatus == 0 & isChange)
                {
                    this.RedoAddGroup(curGroup);
                }
                else
                {
                    if (curGroup.DeleteStatus == 1)
                    {
                        // delGroup gets the live group as both of its first two arguments.
                        GroupController.Instance.delGroup(curGroup, curGroup, true);
                    }
                    else
                    {
                        GameObject groupNodeObjIn2D = GroupController.Instance.getGroupNodeObjIn2D(curGroup.GUID);
                        GameObject groupNodeObjIn3D = GroupController.Instance.getGroupNodeObjIn3D(curGroup.GUID);
                        float coordinateX = 0.0f;
                        float coordinateY = 0.0f;
                        string[] strArray = curGroup.coordinate.Split('_');
                        // The coordinate is parsed only when the string has at least two parts;
                        // otherwise the node goes to 0, 0.
                        if (!string.IsNullOrEmpty(curGroup.coordinate) && strArray.Length >= 2)
                        {
                            float.TryParse(strArray[0], out coordinateX);
                            float.TryParse(strArray[1], out coordinateY);
                        }
                        if (groupNodeObjIn2D != null)
                        {
                            groupNodeObjIn2D.transform.localPosition = new Vector3(coordinateX, coordinateY, groupNodeObjIn2D.transform.localPosition.z);
                            ChangeProduct.Instance.MirrorOverturn(curGroup.FlipStatus, groupNodeObjIn2D, false, true);
                            // The 2D node turns by angel about z and the 3D node by minus angel
                            // about y, so angel 30 gives 30 degrees in plan and -30 degrees in 3D.
                            groupNodeObjIn2D.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, (float)curGroup.angel));
                            FurnitureSize2D.Instance.GroupSetLabels(curGroup);
                        }
                        if (groupNodeObjIn3D != null)
                        {
                            // The 3D position is the plan coordinate and marginFloor divided by
                            // exceptNum, and the drag arrow is set again after the move.
                            groupNodeObjIn3D.transform.localPosition = new Vector3(coordinateX / ShareMethods.exceptNum, (float)curGroup.marginFloor / ShareMethods.exceptNum, coordinateY / ShareMethods.exceptNum);
                            if (ShareMethods.shareMethods.my3DDragArrow != null)
                                ShareMethods.shareMethods.my3DDragArrow.setMyLocalPos();
                            ChangeProduct.Instance.MirrorOverturn(curGroup.FlipStatus, groupNodeObjIn3D, true, true);
                            groupNodeObjIn3D.transform.localEulerAngles = new Vector3(0.0f, -(float)curGroup.angel, 0.0f);
                        }
                    }
                }
            }
            // The collected JSON replaces the record's list, so the next application restores the
            // placements that were live just now.
            _data.groupDtosJson.Clear();
            _data.groupDtosJson = new List<string>(groupJsonList);
        }
    }

    private void undoOrRedoCreateChairArray(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
            this.UndoCreateChairArray(_data);
        else
        {
            if (status != UndoOrRedoStatus.RedoStatus)
                return;
            this.RedoCreateChairArray(_data);
        }
    }

    /// <summary>
    /// Undoes a chair array by calling splitGroup on the first stored group that carries a
    /// ChairArraymsg. If the array node is a group, the 2D object of its first sub-product is
    /// passed; otherwise the node GUID names a product whose 2D object is passed. Every path ends
    /// the loop after that first group.
    /// </summary>
    private void UndoCreateChairArray(calvovik3DUndoAndRedoData _data)
    {
        if (_data.groupDtosJson == null || _data.groupDtosJson.Count <= 0)
            return;
        foreach (string groupDto in _data.groupDtosJson)
        {
            HouseGroupProduct group = JsonConvert.DeserializeObject<HouseGroupProduct>(groupDto);
            if (group != null && group.ChairArraymsg != null)
            {
                // IsGroup tells whether ChairArrayNodeGUID names a group or a product.
                if (group.ChairArraymsg.IsGroup)
                {
                    HouseGroupProduct liveGroup = GroupController.Instance.GetHouseGroupProductByGUID(group.ChairArraymsg.ChairArrayNodeGUID, false);
                    List<string> subAllProduct = GroupController.Instance.GetGroupAllSubProduct(liveGroup);
                    if (subAllProduct == null || subAllProduct.Count <= 0)
                        break;
                    GameObject productGobj = ShareMethods.GetProductGObj(subAllProduct[0]);
                    if (!(productGobj != null))
                        break;
                    GroupController.Instance.splitGroup(false, group.ChairArraymsg, productGobj);
                    break;
                }
                GameObject chairArrayNodeGObj = ShareMethods.GetProductGObj(group.ChairArraymsg.ChairArrayNodeGUID);
                if (!(chairArrayNodeGObj != null))
                    break;
                GroupController.Instance.splitGroup(false, group.ChairArraymsg, chairArrayNodeGObj);
                break;
            }
        }
    }

    /// <summary>
    /// Rebuilds the array from the stored ChairArraymsg through ChairArrayController.GetChairArray.
    /// Its callback replaces groupDtosJson with the new groups, so the next undo splits the groups
    /// that exist then. Nothing is built if the node group or product object is gone.
    /// </summary>
    private void RedoCreateChairArray(calvovik3DUndoAndRedoData _data)
    {
        if (_data == null || _data.groupDtosJson == null || _data.groupDtosJson.Count <= 0)
            return;
        foreach (string groupDto in _data.groupDtosJson)
        {
            HouseGroupProduct group = JsonConvert.DeserializeObject<HouseGroupProduct>(groupDto);
            if (group != null && group.ChairArraymsg != null)
            {
                if (group.ChairArraymsg.IsGroup)
                {
                    HouseGroupProduct liveGroup = GroupController.Instance.GetHouseGroupProductByGUID(group.ChairArraymsg.ChairArrayNodeGUID, false);
                    if (liveGroup == null)
                        break;
                    GameObject groupNodeObjIn2D = GroupController.Instance.getGroupNodeObjIn2D(liveGroup.GUID);
                    if (!(groupNodeObjIn2D != null))
                        break;
                    // In the group case the callback only stores the new groups; it does not
                    // rewrite other records.
                    ChairArrayController.Instance.GetChairArray(null, group.ChairArraymsg, null, newgroups =>
                    {
                        if (newgroups == null || newgroups.Count <= 0)
                            return;
                        _data.groupDtosJson.Clear();
                        foreach (HouseGroupProduct newGroup in newgroups)
                        {
                            if (newGroup != null)
                            {
                                _data.groupDtosJson.Add(JsonConvert.SerializeObject(newGroup));
                            }
                        }
                    });
                    // Breaking right after the call also ends the foreach before its enumerator
                    // could notice the list that the callback may have cleared.
                    break;
                }
                GameObject productGobj = ShareMethods.GetProductGObj(group.ChairArraymsg.ChairArrayNodeGUID);
                if (!(productGobj != null))
                    break;
                ChairArrayController.Instance.GetChairArray(null, group.ChairArraymsg, null, newgroups =>
                {
                    if (newgroups == null || newgroups.Count <= 0)
                        return;
                    _data.groupDtosJson.Clear();
                    foreach (HouseGroupProduct newGroup in newgroups)
                    {
                        if (newGroup != null)
                        {
                            // Later ChangeGroup records that still name the old group's GUID are
                            // rewritten with the new group's GUID and Products. The scan starts at
                            // curUndoAndRedoNum; if the callback runs before UndoOrRedoOperation
                            // advances the cursor, that is this record's own index, which is
                            // passed over because it is not a ChangeGroup record.
                            for (int dataIndex = this.curUndoAndRedoNum; dataIndex < this.threeDUndoRedoList.Count; ++dataIndex)
                            {
                                calvovik3DUndoAndRedoData undoAndRedoData = this.threeDUndoRedoList[dataIndex];
                                if (undoAndRedoData.type == ThreeDUndoOrRedoType.ChangeGroup && undoAndRedoData.groupDtosJson != null && undoAndRedoData.groupDtosJson.Count > 0)
                                {
                                    for (int jsonIndex = 0; jsonIndex < undoAndRedoData.groupDtosJson.Count; ++jsonIndex)
                                    {
                                        HouseGroupProduct houseGroupProduct = JsonConvert.DeserializeObject<HouseGroupProduct>(undoAndRedoData.groupDtosJson[jsonIndex]);
                                        if (houseGroupProduct.GUID == group.GUID)
                                        {
                                            houseGroupProduct.GUID = newGroup.GUID;
                                            houseGroupProduct.Products = newGroup.Products;
                                            string groupJson = JsonConvert.SerializeObject(houseGroupProduct);
                                            undoAndRedoData.groupDtosJson[jsonIndex] = groupJson;
                                        }
                                    }
                                }
                            }
                            _data.groupDtosJson.Add(JsonConvert.SerializeObject(newGroup));
                        }
                    }
                });
                break;
            }
        }
    }

    /// <summary>
    /// editJsonStr holds the ChairArrayMessage to apply, and groupDtosJson the array's groups. Each
    /// group is rebuilt with the new message, and the callback stores the resulting groups together
    /// with the group's previous message.
    /// </summary>
    private void undoOrRedoChangeChairArry(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (string.IsNullOrEmpty(_data.editJsonStr) || _data.groupDtosJson == null || _data.groupDtosJson.Count <= 0)
            return;
        ChairArrayMessage newMsg = JsonConvert.DeserializeObject<ChairArrayMessage>(_data.editJsonStr);
        ChairArrayMessage oldarrayMsg = null;
        foreach (string groupDto in _data.groupDtosJson)
        {
            HouseGroupProduct houseGroupProduct = JsonConvert.DeserializeObject<HouseGroupProduct>(groupDto);
            if (houseGroupProduct != null)
            {
                oldarrayMsg = houseGroupProduct.ChairArraymsg;
                // Each group's rebuild has its own callback, and whichever callback runs last
                // decides what the record finally holds.
                ChairArrayController.Instance.GetChairArray(null, newMsg, houseGroupProduct, newgroups =>
                {
                    if (newgroups == null || newgroups.Count <= 0 || oldarrayMsg == null)
                        return;
                    _data.groupDtosJson.Clear();
                    foreach (HouseGroupProduct group in newgroups)
                    {
                        if (group != null)
                        {
                            _data.groupDtosJson.Add(JsonConvert.SerializeObject(group));
                        }
                    }
                    // Storing the old message makes the next application rebuild the array back to
                    // its former layout.
                    _data.editJsonStr = JsonConvert.SerializeObject(oldarrayMsg);
                });
            }
        }
    }

    /// <summary>
    /// Swaps an around-chair set's DeleteStatus and AroundRadian after writing the live JSON into
    /// the record, then applies the radian through ChangeSurroundDeskChairRadian, addressed by the
    /// first GUID in the comma-separated SubProGUIDs. The set has to still be in proAroundList.
    /// </summary>
    private void undoOrRedoChangeAroundChair(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (string.IsNullOrEmpty(_data.houseProAroundJsonStr))
            return;
        HouseProAround _houseProAround = JsonConvert.DeserializeObject<HouseProAround>(_data.houseProAroundJsonStr);
        HouseProAround houseProAround = null;
        if (ShareMethods.currentProgramData.proAroundList != null && ShareMethods.currentProgramData.proAroundList.Count > 0)
        {
            foreach (HouseProAround proAround in ShareMethods.currentProgramData.proAroundList)
            {
                if (proAround.GUID == _houseProAround.GUID)
                {
                    houseProAround = proAround;
                    break;
                }
            }
        }
        _data.houseProAroundJsonStr = JsonConvert.SerializeObject(houseProAround);
        houseProAround.DeleteStatus = _houseProAround.DeleteStatus;
        houseProAround.AroundRadian = _houseProAround.AroundRadian;
        string[] strArray = houseProAround.SubProGUIDs.Split(',');
        if (strArray.Length == 0)
            return;
        ChangeProduct.Instance.ChangeSurroundDeskChairRadian(strArray[0], (float)houseProAround.AroundRadian, false);
    }

    /// <summary>
    /// With wall JSON, the stored wall's TiJiaoXian or DingXian values are spread to every
    /// non-deleted wall of the clicked room that has a 3D object; without it, a record with product
    /// JSON is handed to the OnPillar_ handler. As walls are visited, the record's wall JSON is
    /// replaced by the live wall with the same GUID.
    /// </summary>
    private void undoOrRedoChangeTiJiaoXianOrDingXian(
      calvovik3DUndoAndRedoData _data,
      UndoOrRedoStatus status)
    {
        if (!string.IsNullOrEmpty(_data.wallDtoJsonStr))
        {
            RoomWallDto _tempWall = JsonConvert.DeserializeObject<RoomWallDto>(_data.wallDtoJsonStr);
            // The room is the one currently clicked, not one stored in the record.
            RoomDto liveRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            List<RoomWallDto> wallList = new List<RoomWallDto>();
            foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
            {
                if (wall != null && wall.DeleteStatus != 1)
                {
                    GameObject wallGObj = ShareMethods.getWallObjectByGUID(wall.gUID);
                    if (!(wallGObj == null))
                    {
                        if (wall.gUID == _tempWall.gUID)
                            _data.wallDtoJsonStr = JsonConvert.SerializeObject(wall);
                        // A wall belongs to the room when the room lists its GUID or either side's
                        // room GUID equals the room's. So if the stored wall's side A height is
                        // 100, every such wall's side A height becomes 100 under ProviderVersion
                        // 2.
                        if (liveRoom.WallGUIDList.Contains(wall.gUID) || !string.IsNullOrEmpty(wall.WallmeshARoomGuid) && wall.WallmeshARoomGuid == liveRoom.gUID || !string.IsNullOrEmpty(wall.WallmeshBRoomGuid) && wall.WallmeshBRoomGuid == liveRoom.gUID)
                        {
                            // ProviderVersion 2 sets only the side A fields. Otherwise each side
                            // is set only when it faces this room and its WallMesh_A or WallMesh_B
                            // child exists, taking the stored wall's value for the same side.
                            if (ShareMethods.currentProgramData.ProviderVersion == 2)
                            {
                                if (_data.type == ThreeDUndoOrRedoType.ChangeTiJiaoXian)
                                {
                                    wall.WallMeshATiJiaoXianID = _tempWall.WallMeshATiJiaoXianID;
                                    wall.WallMeshATiJiaoXianHeight = _tempWall.WallMeshATiJiaoXianHeight;
                                    wall.WallMeshATiJiaoXianArea = _tempWall.WallMeshATiJiaoXianArea;
                                }
                                else if (_data.type == ThreeDUndoOrRedoType.ChangeDingXian)
                                {
                                    wall.WallMeshADingXianID = _tempWall.WallMeshADingXianID;
                                    wall.WallMeshADingXianHeight = _tempWall.WallMeshADingXianHeight;
                                    wall.WallMeshADingXianArea = _tempWall.WallMeshADingXianArea;
                                }
                            }
                            else
                            {
                                GameObject wallMeshA = ShareMethods.GetSubGameObjectBySubName(wallGObj, "WallMesh_A");
                                GameObject wallMeshB = ShareMethods.GetSubGameObjectBySubName(wallGObj, "WallMesh_B");
                                if (!string.IsNullOrEmpty(wall.WallmeshARoomGuid) && wall.WallmeshARoomGuid == liveRoom.gUID && wallMeshA != null)
                                {
                                    if (_data.type == ThreeDUndoOrRedoType.ChangeTiJiaoXian)
                                    {
                                        wall.WallMeshATiJiaoXianID = _tempWall.WallMeshATiJiaoXianID;
                                        wall.WallMeshATiJiaoXianHeight = _tempWall.WallMeshATiJiaoXianHeight;
                                        wall.WallMeshATiJiaoXianArea = _tempWall.WallMeshATiJiaoXianArea;
                                    }
                                    else if (_data.type == ThreeDUndoOrRedoType.ChangeDingXian)
                                    {
                                        wall.WallMeshADingXianID = _tempWall.WallMeshADingXianID;
                                        wall.WallMeshADingXianHeight = _tempWall.WallMeshADingXianHeight;
                                        wall.WallMeshADingXianArea = _tempWall.WallMeshADingXianArea;
                                    }
                                }
                                if (!string.IsNullOrEmpty(wall.WallmeshBRoomGuid) && wall.WallmeshBRoomGuid == liveRoom.gUID && wallMeshB != null)
                                {
                                    if (_data.type == ThreeDUndoOrRedoType.ChangeTiJiaoXian)
                                    {
                                        wall.WallMeshBTiJiaoXianID = _tempWall.WallMeshBTiJiaoXianID;
                                        wall.WallMeshBTiJiaoXianHeight = _tempWall.WallMeshBTiJiaoXianHeight;
                                        wall.WallMeshBTiJiaoXianArea = _tempWall.WallMeshBTiJiaoXianArea;
                                    }
                                    else if (_data.type == ThreeDUndoOrRedoType.ChangeDingXian)
                                    {
                                        wall.WallMeshBDingXianID = _tempWall.WallMeshBDingXianID;
                                        wall.WallMeshBDingXianHeight = _tempWall.WallMeshBDingXianHeight;
                                        wall.WallMeshBDingXianArea = _tempWall.WallMeshBDingXianArea;
                                    }
                                }
                            }
                            wallList.Add(wall);
                        }
                    }
                }
            }
            if (wallList.Count > 0)
            {
                foreach (RoomWallDto wall in wallList)
                {
                    GameObject wallObject = ShareMethods.GetWall3DGObj(wall);
                    if (wallObject != null)
                        CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(wall, wallObject);
                }
            }
        }
        else
        {
            if (string.IsNullOrEmpty(_data.proDtoJsonStr))
                return;
            this.undoOrRedoOnPillar_AddTiJiaoXianOrDingXian(_data, status);
        }
    }

    /// <summary>
    /// Product JSON routes to the OnPillar_ handler. Otherwise each stored YaoXian gives its
    /// DeleteStatus, MarginFloor, Width and both textures back to the live one, whose previous JSON
    /// makes up the record's new list. Then, on each wall, deleted YaoXian objects are removed and
    /// the wall is rebuilt if any live YaoXian remains.
    /// </summary>
    private void undoOrRedoChangeYaoXian(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (!string.IsNullOrEmpty(_data.proDtoJsonStr))
        {
            this.undoOrRedoOnPillar_AddYaoXian(_data, status);
        }
        else
        {
            if (_data.yaoXianDtoList == null || _data.yaoXianDtoList.Count <= 0)
                return;
            List<string> yaoXianJsonList = new List<string>();
            List<RoomWallDto> wallList = new List<RoomWallDto>();
            foreach (string yaoXianDto in _data.yaoXianDtoList)
            {
                YaoXianDto storedYaoXianDto = JsonConvert.DeserializeObject<YaoXianDto>(yaoXianDto);
                YaoXianDto liveYaoXian = ShareMethods.shareMethods.getYaoXianDtoByGUID(storedYaoXianDto.GUID);
                yaoXianJsonList.Add(JsonConvert.SerializeObject(liveYaoXian));
                liveYaoXian.DeleteStatus = storedYaoXianDto.DeleteStatus;
                liveYaoXian.MarginFloor = storedYaoXianDto.MarginFloor;
                liveYaoXian.Width = storedYaoXianDto.Width;
                // Textures are copied field by field into the existing live MyTextureDto objects,
                // so those objects have to exist.
                if (storedYaoXianDto.YaoXianTex != null)
                    this.changeMyTextureDto(liveYaoXian.YaoXianTex, storedYaoXianDto.YaoXianTex);
                if (storedYaoXianDto.WallTex != null)
                    this.changeMyTextureDto(liveYaoXian.WallTex, storedYaoXianDto.WallTex);
                RoomWallDto liveWall = ShareMethods.GetWallDataByGUID(liveYaoXian.WallGUID);
                // Each wall is collected once, even when several YaoXian share it.
                if (!wallList.Contains(liveWall))
                    wallList.Add(liveWall);
            }
            _data.yaoXianDtoList.Clear();
            _data.yaoXianDtoList = new List<string>(yaoXianJsonList);
            foreach (RoomWallDto wall in wallList)
            {
                bool bRefrash = false;
                foreach (YaoXianDto yaoXian in wall.YaoXianList)
                {
                    if (yaoXian != null)
                    {
                        if (yaoXian.DeleteStatus == 1)
                            DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoXian, false);
                        else
                            bRefrash = true;
                    }
                }
                if (bRefrash)
                    DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(wall, true);
            }
        }
    }

    /// <summary>
    /// Uses State as the visibility switch: undo sets 1 and removes a JuZhong image's GameObject
    /// found by its gUID, and redo sets 0 and starts CreateCustomImageTo3D. For other show types,
    /// undo only changes State. The record is not rewritten.
    /// </summary>
    private void undoOrRedoAddCustomerImage(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (string.IsNullOrEmpty(_data.customImageDtoJson))
            return;
        // _tempImageList holds a single image, matched to the live one by gUID.
        HouseUsedCustomImage _tempImageList = JsonConvert.DeserializeObject<HouseUsedCustomImage>(_data.customImageDtoJson);
        HouseUsedCustomImage houseUsedCustomImage = null;
        foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (customImage != null && _tempImageList.gUID == customImage.gUID)
            {
                houseUsedCustomImage = customImage;
                break;
            }
        }
        if (_tempImageList == null || houseUsedCustomImage == null)
            return;
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            houseUsedCustomImage.State = 1;
            if (houseUsedCustomImage.ShowType != CustomImageType.JuZhong || !(GameObject.Find(houseUsedCustomImage.gUID) != null))
                return;
            GameObject imageGObj = GameObject.Find(houseUsedCustomImage.gUID);
            if (!(imageGObj != null))
                return;
            UnityEngine.Object.DestroyImmediate(imageGObj);
        }
        else
        {
            houseUsedCustomImage.State = 0;
            this.StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(houseUsedCustomImage));
        }
    }

    /// <summary>
    /// Swaps an image's settings and the State of every other image, then redraws. The other
    /// images' current JSON is collected before their State values are set from the record, and it
    /// then becomes the record's list. The edited image's live JSON likewise replaces
    /// customImageDtoJson before the stored fields are copied in.
    /// </summary>
    private void undoOrRedoChangeCustomerImage(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (string.IsNullOrEmpty(_data.customImageDtoJson))
            return;
        HouseUsedCustomImage _tempImageList = JsonConvert.DeserializeObject<HouseUsedCustomImage>(_data.customImageDtoJson);
        HouseUsedCustomImage houseUsedCustomImage = null;
        foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (customImage != null && _tempImageList.gUID == customImage.gUID)
            {
                houseUsedCustomImage = customImage;
                break;
            }
        }
        if (_tempImageList == null || houseUsedCustomImage == null)
            return;
        List<string> customImageJsonList = new List<string>();
        foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (customImage != null && (houseUsedCustomImage == null || !(houseUsedCustomImage.gUID == customImage.gUID)))
            {
                customImageJsonList.Add(JsonConvert.SerializeObject(customImage));
            }
        }
        // The stored states of the other images are put back one by one, matched by gUID.
        if (_data.customImageDtoListJson != null)
        {
            foreach (string json in _data.customImageDtoListJson)
            {
                HouseUsedCustomImage storedImage = JsonConvert.DeserializeObject<HouseUsedCustomImage>(json);
                foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (customImage != null && storedImage != null && storedImage.gUID == customImage.gUID)
                    {
                        customImage.State = storedImage.State;
                        break;
                    }
                }
            }
            _data.customImageDtoListJson.Clear();
        }
        _data.customImageDtoListJson = customImageJsonList;
        // isAll requests a redraw of the surface the image lies on. It is set when the show type
        // changes to or from JuZhong, when the stored type is None or ZhengPu, or further down
        // when a hidden image is not JuZhong.
        bool isAll = false;
        if (houseUsedCustomImage.ShowType != _tempImageList.ShowType && (houseUsedCustomImage.ShowType == CustomImageType.JuZhong || _tempImageList.ShowType == CustomImageType.JuZhong))
            isAll = true;
        if (_tempImageList.ShowType == CustomImageType.None || _tempImageList.ShowType == CustomImageType.ZhengPu)
            isAll = true;
        // The live image's JSON replaces customImageDtoJson before the stored fields, gUID
        // included, overwrite it.
        _data.customImageDtoJson = JsonConvert.SerializeObject(houseUsedCustomImage);
        houseUsedCustomImage.gUID = _tempImageList.gUID;
        houseUsedCustomImage.HouseLayoutGUID = _tempImageList.HouseLayoutGUID;
        houseUsedCustomImage.State = _tempImageList.State;
        houseUsedCustomImage.ShowType = _tempImageList.ShowType;
        houseUsedCustomImage.ImageGUID = _tempImageList.ImageGUID;
        houseUsedCustomImage.WallGUID = _tempImageList.WallGUID;
        houseUsedCustomImage.WallMeshName = _tempImageList.WallMeshName;
        houseUsedCustomImage.BelongCategory = _tempImageList.BelongCategory;
        houseUsedCustomImage.Width = _tempImageList.Width;
        houseUsedCustomImage.Height = _tempImageList.Height;
        houseUsedCustomImage.coordinate = _tempImageList.coordinate;
        houseUsedCustomImage.UVRotate = _tempImageList.UVRotate;
        // MyTex is replaced by a new object and filled from the snapshot when it has one.
        houseUsedCustomImage.MyTex = new MyTextureDto();
        if (_tempImageList.MyTex != null)
            this.changeMyTextureDto(houseUsedCustomImage.MyTex, _tempImageList.MyTex);
        // State 1 hides the image: a JuZhong image loses its GameObject. A visible JuZhong image
        // is created again, and a visible image of another type has any object named by its gUID
        // destroyed.
        if (houseUsedCustomImage.State == 1)
        {
            if (houseUsedCustomImage.ShowType == CustomImageType.JuZhong)
            {
                GameObject imageGObj = GameObject.Find(houseUsedCustomImage.gUID);
                if (imageGObj != null)
                    UnityEngine.Object.DestroyImmediate(imageGObj);
            }
            else
                isAll = true;
        }
        else if (houseUsedCustomImage.ShowType == CustomImageType.JuZhong)
            this.StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(houseUsedCustomImage));
        else
        {
            GameObject imageGObj = GameObject.Find(houseUsedCustomImage.gUID);
            if (imageGObj != null)
                UnityEngine.Object.DestroyImmediate(imageGObj);
        }
        if (!isAll)
            return;
        // BelongCategory is matched in lower case against "wall", "floor" or "celling",
        // "bodaxianfenqu" and "yaoxianfenqu"; any other value redraws nothing.
        switch (houseUsedCustomImage.BelongCategory.ToLower())
        {
            case "wall":
                this.undoOrRedoChangeCustomerImage_Wall(_data, status, houseUsedCustomImage);
                break;
            case "floor":
            case "celling":
                this.undoOrRedoChangeCustomerImage_FloorOrCeil(_data, status, houseUsedCustomImage);
                break;
            case "bodaxianfenqu":
                this.undoOrRedoChangeCustomerImage_BoDaXianFenQu(_data, status, houseUsedCustomImage);
                break;
            case "yaoxianfenqu":
                this.undoOrRedoChangeCustomerImage_YaoXianFenQu(_data, status, houseUsedCustomImage);
                break;
        }
    }

    /// <summary>
    /// Swaps the texture of one side of the stored wall, the side chosen by the image's
    /// WallMeshName: "A" is tested first, then "B". When neither letter is present, both sides stay
    /// as they are, though the record is still rewritten. The wall is re-textured by
    /// SetAllWallTexture.
    /// </summary>
    private void undoOrRedoChangeCustomerImage_Wall(
      calvovik3DUndoAndRedoData _data,
      UndoOrRedoStatus status,
      HouseUsedCustomImage _userCustomImage)
    {
        if (string.IsNullOrEmpty(_data.wallDtoJsonStr) || _userCustomImage == null)
            return;
        RoomWallDto _tempWall = JsonConvert.DeserializeObject<RoomWallDto>(_data.wallDtoJsonStr);
        RoomWallDto liveWall = ShareMethods.GetWallDataByGUID(_tempWall.gUID);
        if (_tempWall == null || liveWall == null)
            return;
        _data.wallDtoJsonStr = JsonConvert.SerializeObject(liveWall);
        if (_userCustomImage.WallMeshName.Contains("A"))
        {
            liveWall.WallMeshATex = new MyTextureDto();
            if (_tempWall.WallMeshATex != null)
                this.changeMyTextureDto(liveWall.WallMeshATex, _tempWall.WallMeshATex);
        }
        else if (_userCustomImage.WallMeshName.Contains("B"))
        {
            liveWall.WallMeshBTex = new MyTextureDto();
            if (_tempWall.WallMeshBTex != null)
                this.changeMyTextureDto(liveWall.WallMeshBTex, _tempWall.WallMeshBTex);
        }
        List<RoomWallDto> wallList = new List<RoomWallDto>();
        wallList.Add(liveWall);
        if (wallList.Count <= 0)
            return;
        this.StartCoroutine(DrawRoomScript.drawRoomScript.SetAllWallTexture(wallList));
    }

    /// <summary>
    /// Swaps both the floor and the ceiling texture fields of the stored room, whichever category
    /// led here, and redraws both through SetChoose3DCeilingFloorTexture.
    /// </summary>
    private void undoOrRedoChangeCustomerImage_FloorOrCeil(
      calvovik3DUndoAndRedoData _data,
      UndoOrRedoStatus status,
      HouseUsedCustomImage _userCustomImage)
    {
        if (string.IsNullOrEmpty(_data.roomDtoJson) || _userCustomImage == null)
            return;
        RoomDto roomDto = JsonConvert.DeserializeObject<RoomDto>(_data.roomDtoJson);
        RoomDto liveRoom = ShareMethods.GetRoomDtoDataByGUID(roomDto.gUID);
        if (roomDto == null || liveRoom == null)
            return;
        _data.roomDtoJson = JsonConvert.SerializeObject(liveRoom);
        liveRoom.floorTextureID = roomDto.floorTextureID;
        liveRoom.floorTextureDownloadURL = roomDto.floorTextureDownloadURL;
        liveRoom.floorCategoryID = roomDto.floorCategoryID;
        liveRoom.FloorTex = new MyTextureDto();
        if (roomDto.FloorTex != null)
            this.changeMyTextureDto(liveRoom.FloorTex, roomDto.FloorTex);
        liveRoom.ceilingTextureID = roomDto.ceilingTextureID;
        liveRoom.ceilingTextureDownloadURL = roomDto.ceilingTextureDownloadURL;
        liveRoom.CeilingTex = new MyTextureDto();
        if (roomDto.CeilingTex != null)
            this.changeMyTextureDto(liveRoom.CeilingTex, roomDto.CeilingTex);
        this.StartCoroutine(DrawRoomScript.drawRoomScript.SetChoose3DCeilingFloorTexture(liveRoom));
    }

    /// <summary>
    /// Swaps the BoDaXian's FloorTex. The new MyTextureDto gets an empty ProductID first, so a
    /// snapshot without a FloorTex leaves an empty string there rather than null. The 3D and 2D
    /// objects are rebuilt when the BoDaXian's room is found.
    /// </summary>
    private void undoOrRedoChangeCustomerImage_BoDaXianFenQu(
      calvovik3DUndoAndRedoData _data,
      UndoOrRedoStatus status,
      HouseUsedCustomImage _userCustomImage)
    {
        if (string.IsNullOrEmpty(_data.boDaXianDtoJson) || _userCustomImage == null)
            return;
        BoDaXianDto storedBoDaXianDto = JsonConvert.DeserializeObject<BoDaXianDto>(_data.boDaXianDtoJson);
        BoDaXianDto liveBoDaXian = ShareMethods.GetBoDaXianDtoByGUID(storedBoDaXianDto.GUID);
        if (storedBoDaXianDto == null || liveBoDaXian == null)
            return;
        _data.boDaXianDtoJson = JsonConvert.SerializeObject(liveBoDaXian);
        liveBoDaXian.FloorTex = new MyTextureDto();
        liveBoDaXian.FloorTex.ProductID = "";
        if (storedBoDaXianDto.FloorTex != null)
            this.changeMyTextureDto(liveBoDaXian.FloorTex, storedBoDaXianDto.FloorTex);
        RoomDto liveRoom = ShareMethods.GetRoomDtoDataByGUID(liveBoDaXian.RoomGUID);
        if (liveRoom == null)
            return;
        // Both coroutines start together, and neither waits for the other.
        this.StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.createBoDaXianFenQuObj(liveBoDaXian, liveRoom));
        this.StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.createBoDaXianFenQuObj2D(liveBoDaXian, liveRoom));
    }

    /// <summary>
    /// Finds the live YaoXian inside the wall named by the snapshot's WallGUID and swaps its
    /// WallTex. It then removes the deleted YaoXian objects on that wall and rebuilds the wall if
    /// any remain. The wall has to exist.
    /// </summary>
    private void undoOrRedoChangeCustomerImage_YaoXianFenQu(
      calvovik3DUndoAndRedoData _data,
      UndoOrRedoStatus status,
      HouseUsedCustomImage _userCustomImage)
    {
        if (string.IsNullOrEmpty(_data.yaoXianDtoJson) || _userCustomImage == null)
            return;
        YaoXianDto yaoXianDto = JsonConvert.DeserializeObject<YaoXianDto>(_data.yaoXianDtoJson);
        RoomWallDto liveWall = ShareMethods.GetWallDataByGUID(yaoXianDto.WallGUID);
        YaoXianDto _yaoXian = null;
        if (liveWall.YaoXianList != null && liveWall.YaoXianList.Count > 0)
        {
            foreach (YaoXianDto yaoXian in liveWall.YaoXianList)
            {
                if (yaoXian != null && yaoXian.GUID == yaoXianDto.GUID)
                {
                    _yaoXian = yaoXian;
                    break;
                }
            }
        }
        if (yaoXianDto == null || _yaoXian == null)
            return;
        _data.yaoXianDtoJson = JsonConvert.SerializeObject(_yaoXian);
        _yaoXian.WallTex = new MyTextureDto();
        if (yaoXianDto.WallTex != null)
            this.changeMyTextureDto(_yaoXian.WallTex, yaoXianDto.WallTex);
        if (liveWall.YaoXianList == null || liveWall.YaoXianList.Count <= 0)
            return;
        bool bRefrash = false;
        foreach (YaoXianDto yaoXian in liveWall.YaoXianList)
        {
            if (yaoXian != null)
            {
                if (yaoXian.DeleteStatus == 1)
                    DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoXian, false);
                else
                    bRefrash = true;
            }
        }
        if (!bRefrash)
            return;
        DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(liveWall, true);
    }

    /// <summary>
    /// Toggles each stored GuiZaoNi product in either direction: a live one is deleted and marked
    /// 1, and a deleted one is marked 0, added to allWallGuiZaoNiChanPin and queued. The queued
    /// ones are built in one CreateGuiZaoNiProLoadingBox call, using the product of the first
    /// non-empty productID. The record's list becomes the JSON from before the toggle.
    /// </summary>
    private void undoOrRedoAddGuiZaoNi(calvovik3DUndoAndRedoData _data, UndoOrRedoStatus status)
    {
        if (_data.proDtoJsonList == null || _data.proDtoJsonList.Count <= 0)
            return;
        List<string> productJsonList = new List<string>();
        List<RoomProductDto> guiZaoNiProList = new List<RoomProductDto>();
        string proId = null;
        foreach (string proDtoJson in _data.proDtoJsonList)
        {
            RoomProductDto _roomPro = JsonConvert.DeserializeObject<RoomProductDto>(proDtoJson);
            if (_roomPro != null)
            {
                RoomProductDto liveProduct = ShareMethods.GetProductDataByGUID(_roomPro.gUID);
                // Each live product's JSON is taken before its DeleteStatus flips.
                productJsonList.Add(JsonConvert.SerializeObject(liveProduct));
                if (liveProduct.DeleteStatus == 0)
                {
                    GameObject product3DgObj = ShareMethods.GetProduct3DGObj(liveProduct.gUID);
                    if (product3DgObj != null)
                        ChangeProduct.Instance.DeleteFurniture(product3DgObj, false);
                    // DeleteStatus is set here after DeleteFurniture, whatever that call did with
                    // it.
                    liveProduct.DeleteStatus = 1;
                }
                else
                {
                    liveProduct.DeleteStatus = 0;
                    DownloadAndCreateAssect.downloadAndCreateAssect.allWallGuiZaoNiChanPin.Add(liveProduct);
                    guiZaoNiProList.Add(liveProduct);
                    if (string.IsNullOrEmpty(proId) && !string.IsNullOrEmpty(liveProduct.productID))
                        proId = liveProduct.productID;
                }
            }
        }
        // Only restored products are built, and they are built together; deleted ones need no
        // build.
        if (guiZaoNiProList.Count > 0 && !string.IsNullOrEmpty(proId))
        {
            Products products = CSencesController.Instance.fnGetProducts(proId);
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateGuiZaoNiProLoadingBox(guiZaoNiProList, products, true);
        }
        _data.proDtoJsonList.Clear();
        _data.proDtoJsonList = productJsonList;
    }

    /// <summary>
    /// Copies ten fields from oldTex into curTex, so curTex keeps its identity and anything that
    /// refers to it sees the new values. Both arguments have to be non-null; callers check oldTex,
    /// and most pass a freshly created curTex.
    /// </summary>
    private void changeMyTextureDto(MyTextureDto curTex, MyTextureDto oldTex)
    {
        curTex.GUID = oldTex.GUID;
        curTex.TexColor = oldTex.TexColor;
        curTex.ParentGUID = oldTex.ParentGUID;
        curTex.ProductID = oldTex.ProductID;
        curTex.ProductTexURL = oldTex.ProductTexURL;
        curTex.AroundCornerURL = oldTex.AroundCornerURL;
        curTex.AroundCornerResourceSize = oldTex.AroundCornerResourceSize;
        curTex.TexSize = oldTex.TexSize;
        curTex.TexOffset = oldTex.TexOffset;
        curTex.TexAngle = oldTex.TexAngle;
    }
}
