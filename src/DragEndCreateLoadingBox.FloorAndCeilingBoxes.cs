/*
 * Handles dropping a floor, ceiling, Liang/ZhuZi or BoDaXian product onto a scene object. Each
 * Create method first checks the hit object, tells CSencesController whether the drag is added,
 * and records an undo step. It then either applies the product directly when CheckProDataIsCreate
 * says its data is ready, or writes texture settings onto the room or BoDaXian data, spawns a
 * placeholder loading box and starts CallGetProductModelsApi with the box name as key. That key is
 * shared with DownloadAndCreateAssect's loadingBoxs, _3DLoadingBoxDic and waitingLoadDic. The
 * GetModelsEnd methods later split the key on '_' to find the target again, then reuse a cached
 * texture or start a download, reporting failure through downloadAssetEnd.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Diagnostics;
using LantaviaStudio.TempGlobal;
using Debug = UnityEngine.Debug;
using UnityEngine.Networking;
/// <summary>
/// 加载box控制
/// </summary>
public partial class DragEndCreateLoadingBox : MonoBehaviour
{

    #region 地板地砖
    /// <summary>
    /// Entry point for floor drops. It routes to either the partition path (tag boDaXianFenQu) or
    /// the room-floor path. Only the undo entry and the ready/not-ready choice are decided here.
    /// </summary>
    private static void CreateDiBanDiZhuanLoadingBox(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        // && binds tighter than ||, so the drop is rejected when the object is null, or when its
        // name lacks "Floor" and its tag is not boDaXianFenQu. For example, "abc_Floor" passes,
        // and so does any object with that tag.
        if (curHitObj == null || curHitObj.name.Contains("Floor") == false && curHitObj.CompareTag("boDaXianFenQu") == false)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        CSencesController.Instance.fnDragProDontAdd(false);
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData begin", false);
        // The room key is the text before the first '_' plus "_Floor", so "abc_Floor" and
        // "abc_Floor_x" both give "abc_Floor". The result is only used for the room-floor undo
        // entry below.
        RoomDto curNeedModifcyRommData = ShareMethods.GetRoomDtoDataByGUID(curHitObj.name.Split('_')[0] + "_Floor");
        // This reads the global ShareMethods.is3D flag, not the is3D parameter, so undo recording
        // follows the scene mode even when a caller passes a different value.
        if (ShareMethods.is3D)
        {
            if (curHitObj.CompareTag("boDaXianFenQu"))
            {
                BoDaXianDto oldRoomData = ShareMethods.GetBoDaXianDtoByGUID(curHitObj.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
                // The partition undo entry stores the BoDaXianDto found through the GUID on the
                // hit object's FurnitureInfo3D, in the slot the room-floor entry leaves null.
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddBoDaXianFloorTexture, null, oldRoomData, null, proDto);
            }
            else
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddFloorTexture, curNeedModifcyRommData, null, null, proDto);
            }
        }
        // When the product data is already ready, ModificationFloorData applies it straight away.
        // Otherwise a loading box is spawned and the product lookup is started before anything is
        // applied.
        if (CheckProDataIsCreate(proDto))
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.ModificationFloorData(proDto, curHitObj);
        }
        else
        {
            if (curHitObj.CompareTag("boDaXianFenQu"))
            {
                CreateDiBanDiZhuanLoadingBox_BoDaXianFenQu(proDto, is3D, curHitObj, curHitPoint, proID);
            }
            else
            {
                CreateDiBanDiZhuanLoadingBox_Floor(proDto, is3D, curHitObj, curHitPoint, proID);
            }
        }
    }

    /// <summary>
    /// Partition path. It does nothing unless the hit object carries FurnitureInfo3D and its GUID
    /// resolves to a BoDaXianDto. The loading box becomes a child of the hit object, and the
    /// completion handler relies on that parent link.
    /// </summary>
    private static void CreateDiBanDiZhuanLoadingBox_BoDaXianFenQu(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        if (curHitObj.GetComponent<FurnitureInfo3D>() != null)
        {
            BoDaXianDto curBoDaXian = ShareMethods.GetBoDaXianDtoByGUID(curHitObj.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
            if (curBoDaXian != null)
            {
                // Custom images bound to this partition (WallGUID equal to the partition GUID)
                // that are not already State 1 and not shown as JuZhong get State 1.
                foreach (HouseUsedCustomImage customImageTemp in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (customImageTemp != null && customImageTemp.State != 1 && customImageTemp.ShowType != CustomImageType.JuZhong && customImageTemp.WallGUID == curBoDaXian.GUID)
                    {
                        customImageTemp.State = 1;
                    }
                }

                // FloorTex is created before the size choice below because that choice reads
                // TexSize and ProductID from it.
                if (curBoDaXian.FloorTex == null)
                    curBoDaXian.FloorTex = new MyTextureDto();

                // waitingLoadDic is keyed by partition GUID, or by its "_3D" box name for a load
                // started by ModificationFloorData, so a second drop while a fetch is still
                // pending is ignored.
                if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(curBoDaXian.GUID) && !DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(curBoDaXian.GUID + "_3D"))
                {
                    // TexSize falls into three cases. With no size or no previous product, the
                    // size comes from the dropped sort: defaultDiZhuanID gives "600_600", anything
                    // else "2048_2048". A stored "699_699" with a defaultDiZhuanID drop also gives
                    // "600_600". Otherwise the last branch decides.
                    if (string.IsNullOrEmpty(curBoDaXian.FloorTex.TexSize) || string.IsNullOrEmpty(curBoDaXian.FloorTex.ProductID))
                    {
                        if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                            curBoDaXian.FloorTex.TexSize = "600_600";
                        else
                            curBoDaXian.FloorTex.TexSize = "2048_2048";
                    }
                    else if (curBoDaXian.FloorTex.TexSize == "699_699" && proDto.proSort == ProduceSortList.defaultDiZhuanID)//如果是之前的699，699 并且不是替换商品，则变为地砖默认的600，600
                    {
                        curBoDaXian.FloorTex.TexSize = "600_600";
                    }
                    else
                    {
                        // Example: the old ProductID resolves to a product with the same proSort
                        // as the dropped one, so a size such as "800_800" is kept. If the old
                        // product is unknown to fnGetProducts or has another sort, the size falls
                        // back to the sort default.
                        bool isChangeTexSize = true;//是否改变材质的货号
                        if (!string.IsNullOrEmpty(curBoDaXian.FloorTex.ProductID))
                        {
                            Products curBoDaXianProDto = CSencesController.Instance.fnGetProducts(curBoDaXian.FloorTex.ProductID);
                            if (curBoDaXianProDto != null && curBoDaXianProDto.proSort == proDto.proSort)//如果之前的大小和现在的是同一种材质，则不需要改变了，否则如果是之前是地砖大小，然后换成地板，大小就不对
                            {
                                isChangeTexSize = false;
                            }
                        }
                        if (isChangeTexSize)
                        {
                            if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                                curBoDaXian.FloorTex.TexSize = "600_600";
                            else
                                curBoDaXian.FloorTex.TexSize = "2048_2048";
                        }
                    }
                    // ProductID is overwritten only after the size decision, because that decision
                    // needs the previous ProductID.
                    curBoDaXian.FloorTex.ProductID = proDto.ID;

                    //protoDto数据位置生成加载box
                    GameObject LoadingBoxTemp = null;
                    // The box goes to the centre of the partition's points, divided by
                    // ShareMethods.exceptNum like the other 3D positions in this file, at y 0.01
                    // so it sits just above the floor.
                    Vector2 pointCenter = ShareMethods.GetPointsCenter(DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointsVec(curBoDaXian.BoDaXianPoints, true));
                    Vector3 pos = new Vector3(pointCenter.x / ShareMethods.exceptNum, 0.01f, pointCenter.y / ShareMethods.exceptNum);
                    LoadingBoxTemp = Instantiate(CHouse2D.cHouse2D.gaLoadingBox, pos, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
                    // The partition GUID is both the box name and the lookup key.
                    // GetModelsEndCreateDiBanDiZhuan finds the BoDaXianDto from its first '_'
                    // segment and the box under the full key in _3DLoadingBoxDic.
                    LoadingBoxTemp.name = curBoDaXian.GUID;
                    // The completion handler takes this parent as the object to put the floor
                    // texture on, so the box must stay under the hit partition object.
                    LoadingBoxTemp.transform.parent = curHitObj.transform;
                    // The box is flattened to 0.01 in z, and its collider uses the same thin size.
                    LoadingBoxTemp.transform.localScale = new Vector3(1, 1, 0.01f);
                    LoadingBoxTemp.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.01f);

                    // Each registration is guarded because Dictionary.Add throws on a key that is
                    // already present. The "bodaxianfenqu" value records which kind of box this
                    // is.
                    if (!DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.ContainsKey(curBoDaXian.GUID))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.Add(curBoDaXian.GUID, "bodaxianfenqu");
                    }
                    if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(LoadingBoxTemp.name))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add(LoadingBoxTemp.name, LoadingBoxTemp);
                    }
                    if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(curBoDaXian.GUID))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Add(curBoDaXian.GUID, proDto.ID);
                    }

                    // The lookup is issued last, with the box name as the key that all three
                    // dictionaries now hold.
                    CallGetProductModelsApi(LoadingBoxTemp.name, proDto.ID, WallPaperDragEndType.执行默认方法);
                }
            }
        }
    }

    /// <summary>
    /// Room-floor path. It resolves the room from the hit object's name, updates its floor texture
    /// data, and spawns a 2D box and, in 3D mode, a flat 3D box at the room centre.
    /// </summary>
    private static void CreateDiBanDiZhuanLoadingBox_Floor(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        string roomGUID = curHitObj.name.Split('_')[0] + "_Floor";
        RoomDto curRoomData = ShareMethods.GetRoomDtoDataByGUID(roomGUID);
        if (curRoomData == null)
        {
            return;
        }
        else
        {
            // This is skipped when isNewAndProgram is set. Otherwise custom images match either
            // the current FloorTex GUID or, case-insensitively, the room gUID plus "_3dfloor".
            if (!DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram)
            {
                foreach (HouseUsedCustomImage customImageTemp in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (customImageTemp != null && customImageTemp.State != 1 && customImageTemp.ShowType != CustomImageType.JuZhong && ((curRoomData.FloorTex != null && customImageTemp.WallGUID == curRoomData.FloorTex.GUID) || customImageTemp.WallGUID.ToLower() == curRoomData.gUID.ToLower() + "_3dfloor"))
                    {
                        customImageTemp.State = 1;
                    }
                }
            }
            //防止重复生成板子的loadingBox
            if (!string.IsNullOrEmpty(curRoomData.floorTextureID) && curRoomData.floorTextureID == proDto.ID)
            {
                return;
            }
            // While a fetch for this room is pending, the drop changes nothing, including
            // floorTextureID.
            if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(roomGUID))
            {
                // floorTextureID is set at drop time. A repeat drop of the same product after this
                // point therefore returns at the duplicate check above.
                curRoomData.floorTextureID = proDto.ID;
                curRoomData.floorTextureDownloadURL = proDto.FloorTexturedownloadURL;
                if (curRoomData.FloorTex == null)
                {
                    curRoomData.FloorTex = new MyTextureDto();
                    // A new GUID is minted only with a new FloorTex, so custom images keyed by an
                    // existing texture GUID keep matching.
                    curRoomData.FloorTex.GUID = System.Guid.NewGuid().ToString();
                }
                // ParentGUID is refreshed on every drop, even on a FloorTex that already existed.
                curRoomData.FloorTex.ParentGUID = curRoomData.gUID;
                if (string.IsNullOrEmpty(curRoomData.FloorTex.TexSize) || string.IsNullOrEmpty(curRoomData.FloorTex.ProductID))
                {
                    if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                        curRoomData.FloorTex.TexSize = "600_600";
                    else
                        curRoomData.FloorTex.TexSize = "2048_2048";
                }
                else if (curRoomData.FloorTex.TexSize == "699_699" && proDto.proSort == ProduceSortList.defaultDiZhuanID)//如果是之前的699，699 并且不是替换商品，则变为地砖默认的600，600
                {
                    curRoomData.FloorTex.TexSize = "600_600";
                }
                else
                {
                    bool isChangeTexSize = true;//是否改变材质的货号
                    if (!string.IsNullOrEmpty(curRoomData.FloorTex.ProductID))
                    {
                        Products curBoDaXianProDto = CSencesController.Instance.fnGetProducts(curRoomData.FloorTex.ProductID);
                        if (curBoDaXianProDto != null && curBoDaXianProDto.proSort == proDto.proSort)//如果之前的大小和现在的是同一种材质，则不需要改变了，否则如果是之前是地砖大小，然后换成地板，大小就不对
                        {
                            isChangeTexSize = false;
                        }
                    }
                    if (isChangeTexSize)
                    {
                        if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                            curRoomData.FloorTex.TexSize = "600_600";
                        else
                            curRoomData.FloorTex.TexSize = "2048_2048";
                    }
                }
                
                curRoomData.FloorTex.ProductID = proDto.ID;

                //protoDto数据位置生成加载box
                GameObject LoadingBoxTemp = null;
                // GetRoomCenter also reports the area through the out parameter. Only the centre
                // is used here.
                float area = 0;
                Vector2 roomCenterPos = ShareMethods.GetRoomCenter(curRoomData, out area);
                // The 2D box is added under houseParent, and its first child is moved to the 2D
                // layer.
                GameObject indoor = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
                Model3DLayer.set2DGObjLayer(indoor.transform.GetChild(0).gameObject);
                indoor.transform.localPosition = roomCenterPos;
                // roomCenterPos is a Vector2, so the assignment above leaves z at 0. This line
                // keeps x and y and sets z to default2DZNum.
                indoor.transform.localPosition = new Vector3(indoor.transform.localPosition.x, indoor.transform.localPosition.y, ShareMethods.default2DZNum);
                indoor.transform.eulerAngles = new Vector3(-90, -90, -90);
                int sizeX = 100;
                int sizeY = 100;
                indoor.transform.localScale = new Vector3(sizeX, 1, sizeY);
                // "<gUID>_Floor" is the key passed to the lookup. The completion handler splits it
                // and needs segment [1] to be "Floor", looking the room up by segment [0]. For
                // example, "abc_Floor" becomes "abc" and "Floor".
                indoor.name = curRoomData.gUID + "_Floor";
                indoor.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
                if (!DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.ContainsKey(indoor.name))
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Add(indoor.name,indoor);
                }
                // The 3D box exists only when the is3D parameter is true. It is named with a "_3D"
                // suffix but stored in _3DLoadingBoxDic under the plain "_Floor" name, the same
                // key the 2D box uses in _2DLoadingBoxDic.
                if (is3D)
                {
                    Vector3 pos = new Vector3(roomCenterPos.x / ShareMethods.exceptNum, 0.01f, roomCenterPos.y / ShareMethods.exceptNum);
                    LoadingBoxTemp = Instantiate(CHouse2D.cHouse2D.gaLoadingBox, pos, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
                    LoadingBoxTemp.name = indoor.name + "_3D";
                    LoadingBoxTemp.transform.localScale = new Vector3(1, 1, 0.01f);
                    if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(indoor.name))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add(indoor.name, LoadingBoxTemp);
                    }
                    LoadingBoxTemp.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.01f);
                }

                // The "floor" value marks the kind of box, and waitingLoadDic records which
                // product is pending for the room.
                if (!DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.ContainsKey(curRoomData.gUID + "_Floor"))
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.Add(curRoomData.gUID + "_Floor", "floor");
                }
                if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(curRoomData.gUID + "_Floor"))
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Add(curRoomData.gUID + "_Floor", proDto.ID);
                }

                // The 2D box name, not the 3D one, is handed on as the lookup key.
                CallGetProductModelsApi(indoor.name, proDto.ID, WallPaperDragEndType.执行默认方法);
            }
        }
    }

    /// <summary>
    /// Completion handler for both floor paths. A second segment of "Floor" selects the room
    /// branch, and anything else is treated as a partition GUID. If no target is found, isReturn
    /// stays true and downloadAssetEnd is called with error true, as when isError is set.
    /// </summary>
    private static void GetModelsEndCreateDiBanDiZhuan(string guid, Products proDto,bool isError)
    {
        string[] keyStr = guid.Split('_');
        if (!isError)
        {
            bool isReturn = true;
            if (keyStr.Length >= 2 && keyStr[1] == "Floor")
            {
                RoomDto curTempRoomData = ShareMethods.GetRoomDtoDataByGUID(keyStr[0]);
                if (curTempRoomData != null)
                {
                    isReturn = false;
                    curTempRoomData.floorTextureDownloadURL = proDto.FloorTexturedownloadURL;
                    // If textureAssetDic already holds the texture URL, downloadAssetEnd is called
                    // at once with no error. Otherwise downLoadProductDtoAsset fetches it and
                    // calls downloadAssetEnd itself. Both use the room's "_Floor" key.
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, false, curTempRoomData.gUID + "_Floor");
                    }
                    else
                    {
                        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd, null, curTempRoomData.gUID + "_Floor");
                    }        
                }
            }
            else
            {
                BoDaXianDto curBoDaXianDto = ShareMethods.GetBoDaXianDtoByGUID(keyStr[0]);
                // The partition branch also needs the box registered under the full key, because
                // the target object is read from that box's parent.
                if (curBoDaXianDto != null && DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(guid))
                {
                    isReturn = false;
                    // FloorTex is not null-checked here. The partition drop path creates it before
                    // registering the box, and the angle is reset to 0 for the new product.
                    curBoDaXianDto.FloorTex.ProductTexURL = proDto.FloorTexturedownloadURL;
                    curBoDaXianDto.FloorTex.ParentGUID = curBoDaXianDto.GUID;
                    curBoDaXianDto.FloorTex.TexAngle = 0;
                    GameObject boDaXianFenQuLoadBox = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[guid];
                    // A cached texture is applied through createFloorInBoDaXianFenQu immediately.
                    // Otherwise downloadTestureAsset2 fetches it and calls the same method with
                    // the same parent object.
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(curBoDaXianDto.FloorTex.ProductTexURL))
                    {                       
                        DownloadAndCreateAssect.downloadAndCreateAssect.createFloorInBoDaXianFenQu(ShareMethods.shareMethods.textureAssetDic[curBoDaXianDto.FloorTex.ProductTexURL], boDaXianFenQuLoadBox.transform.parent.gameObject,proDto);
                    }
                    else
                    {
                        DownloadManage.downloadManage.downloadTestureAsset2(curBoDaXianDto.FloorTex.ProductTexURL, 0, null, 0, null, 0, DownloadAndCreateAssect.downloadAndCreateAssect.createFloorInBoDaXianFenQu, boDaXianFenQuLoadBox.transform.parent.gameObject, proDto);
                    }
                }
            }
            // Reached when neither a room nor a registered partition box matched the key, so the
            // load is closed as failed.
            if (isReturn)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
                return;
            }
        }
        else
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
        }
    }
    #endregion

    #region 顶棚或者线条和柱子

    /// <summary>
    /// Entry point for ceiling and Liang/ZhuZi drops. Ready data goes straight to
    /// ModificationDingQi. Otherwise a hit object whose lower-cased name contains "furniture" takes
    /// the Liang/ZhuZi path and everything else the ceiling path.
    /// </summary>
    private static void CreateDingQiOrKouBanLoadingBox(Products proDto, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        if (CheckProDataIsCreate(proDto))
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.ModificationDingQi(proDto, curHitObj, curHitPoint);
        }
        else
        {
            if (curHitObj != null && curHitObj.name.ToLower().Contains("furniture"))
            {
                CreateDingQiOrKouBanLoadingBox_LiangOrZhuZi(proDto, curHitObj, curHitPoint, proID);
            }
            else
            {
                CreateDingQiOrKouBanLoadingBox_Ceiling(proDto, curHitObj, curHitPoint, proID);
            }
        }
    }


    /// <summary>
    /// Searches the hit object's parent for the first child whose name contains "_xnt". Its
    /// FurnitureInfo3D decides the drop: only myProSort defaultZhuZi or defaultLiang is accepted,
    /// and any other sort, or no such child, rejects it.
    /// </summary>
    private static void CreateDingQiOrKouBanLoadingBox_LiangOrZhuZi(Products proDto, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        GameObject xingNengBan = null;

        GameObject parentObj = curHitObj.transform.parent.gameObject;
        for (int i = 0; i < parentObj.transform.childCount;i++)
        {
            if (parentObj.transform.GetChild(i).gameObject.name.ToLower().Contains("_xnt"))
            {
                xingNengBan = parentObj.transform.GetChild(i).gameObject;
                break;
            }
        }

        FurnitureInfo3D hitObjInfo = xingNengBan != null ? xingNengBan.GetComponent<FurnitureInfo3D>() : null;
        if (hitObjInfo != null)
        {
            if (hitObjInfo.myProSort == ProduceSortList.defaultZhuZi || hitObjInfo.myProSort == ProduceSortList.defaultLiang)
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
            else
            {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
        }
        else
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("ModificationDingQi liang", false);
        // The undo entry is recorded before the duplicate check, so re-dropping the same texture
        // still adds one.
        RoomProductDto curRoomProDto = ShareMethods.GetProductDataByGUID(hitObjInfo.myProGUID);
        if (curRoomProDto == null)
            return;
        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDingQiOrKouBan, null, null, curRoomProDto);
        // Skips only when both the texture product ID and its download URL already match the
        // dropped product.
        if (curRoomProDto.liangZhuTexProID == proDto.ID && curRoomProDto.liangZhuTexProImgDownloadURL == proDto.FloorTexturedownloadURL)
        {
            return;
        }
        else
        {
            // Key example: "p1_LiangZhuTexture" splits to "p1" and "LiangZhuTexture". Because
            // segment [1] is not "Celling", GetModelsEndDingQiOrKouBan takes its product branch
            // and looks up product "p1".
            string loadingName = hitObjInfo.myProGUID + "_LiangZhuTexture";
            if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(loadingName))
            {
                GameObject LoadingBoxTemp = null;
                // The local position of the "_xnt" child's grandparent is passed to Instantiate as
                // the world position. The box gets no parent here.
                LoadingBoxTemp = Instantiate(CHouse2D.cHouse2D.gaLoadingBox, xingNengBan.transform.parent.parent.localPosition, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
                LoadingBoxTemp.name = loadingName;
                LoadingBoxTemp.transform.localScale = new Vector3(1, 1, 1);

                // With no parent, localPosition equals the world position, so a beam's box is
                // moved 0.5 lower than a column's.
                if (hitObjInfo.myProSort == ProduceSortList.defaultLiang)
                {
                    LoadingBoxTemp.transform.localPosition = new Vector3(xingNengBan.transform.parent.parent.localPosition.x, xingNengBan.transform.parent.parent.localPosition.y - 0.5f, xingNengBan.transform.parent.parent.localPosition.z);
                }

                LoadingBoxTemp.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);

                if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(LoadingBoxTemp.name))
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add(LoadingBoxTemp.name, LoadingBoxTemp);
                }
                if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(loadingName))
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Add(loadingName, proDto.ID);
                }
                // Unlike the other paths, this one adds no loadingBoxs entry, only the 3D box and
                // the waiting entry.
                CallGetProductModelsApi(LoadingBoxTemp.name, proDto.ID, WallPaperDragEndType.执行默认方法);
            }
        }
    }

    /// <summary>
    /// The ceiling is accepted only when the name contains "3DCeil" or the tag is "Celling", and
    /// the name splits into exactly two '_' parts, such as "abc_3DCeil". The room is then looked up
    /// by the first part.
    /// </summary>
    private static void CreateDingQiOrKouBanLoadingBox_Ceiling(Products proDto, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        if (curHitObj == null || (curHitObj.name.Contains("3DCeil") == false && curHitObj.CompareTag("Celling") == false) || curHitObj.name.Split('_').Length != 2)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        CSencesController.Instance.fnDragProDontAdd(false);
        ShareMethods.shareMethods.AddLogStrMessage("ModificationDingQi ceilling", false);
        RoomDto curNeedModifcyRommData = ShareMethods.GetRoomDtoDataByGUID(curHitObj.name.Split('_')[0]);
        if (curNeedModifcyRommData == null)
            return;

        // The undo entry is recorded before the custom-image update and before the same-product
        // check below.
        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDingQiOrKouBan, curNeedModifcyRommData);

        if (!DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram)
        {
            foreach (HouseUsedCustomImage customImageTemp in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (customImageTemp != null && customImageTemp.State != 1 && customImageTemp.ShowType != CustomImageType.JuZhong && ((curNeedModifcyRommData.CeilingTex != null && customImageTemp.WallGUID == curNeedModifcyRommData.CeilingTex.GUID) || customImageTemp.WallGUID.ToLower() == curNeedModifcyRommData.gUID.ToLower() + "_3dceil"))
                {
                    customImageTemp.State = 1;
                }
            }
        }
        // CeilingTex.ProductID is written only by the completion handler. A second drop of the
        // same product while the first is still pending passes this check and is then stopped by
        // the waitingLoadDic check.
        if (curNeedModifcyRommData.CeilingTex != null && curNeedModifcyRommData.CeilingTex.ProductID == proDto.ID)
            return;

        // "<gUID>_Celling_3D" splits to gUID, "Celling" and "3D". Segment [1] is what sends
        // GetModelsEndDingQiOrKouBan into its room branch.
        string loadingName = curNeedModifcyRommData.gUID + "_Celling_3D";

        if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(loadingName))
        {
            // A fresh ceiling texture starts with colour "1_1_1", size "1_1", offset "0_0" and
            // angle 0, tied to this room.
            if (curNeedModifcyRommData.CeilingTex == null)
            {
                curNeedModifcyRommData.CeilingTex = new MyTextureDto();
                curNeedModifcyRommData.CeilingTex.GUID = System.Guid.NewGuid().ToString();
                curNeedModifcyRommData.CeilingTex.TexColor = "1_1_1";
                curNeedModifcyRommData.CeilingTex.ParentGUID = curNeedModifcyRommData.gUID;
                curNeedModifcyRommData.CeilingTex.TexSize = "1_1";
                curNeedModifcyRommData.CeilingTex.TexOffset = "0_0";
                curNeedModifcyRommData.CeilingTex.TexAngle = 0;
            }
            // KouBan products force TexSize "300_300" on every drop, also over an existing
            // texture. Other sorts keep whatever size is stored.
            if (proDto.proSort == ProduceSortList.defaultKouBan)
            {
                curNeedModifcyRommData.CeilingTex.TexSize = "300_300";
            }
            GameObject LoadingBoxTemp = null;
            float area = 0;
            Vector2 roomCenterPos = ShareMethods.GetRoomCenter(curNeedModifcyRommData, out area);
            // The room height minus 0.01 puts the flat box just below the ceiling. x and z come
            // from the room centre divided by exceptNum.
            float height = ShareMethods.returnRoomHeight(curNeedModifcyRommData) - 0.01f;
            Vector3 pos = new Vector3(roomCenterPos.x / ShareMethods.exceptNum, height, roomCenterPos.y / ShareMethods.exceptNum);
            LoadingBoxTemp = Instantiate(CHouse2D.cHouse2D.gaLoadingBox, pos, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
            LoadingBoxTemp.name = loadingName;
            LoadingBoxTemp.transform.localScale = new Vector3(1, 1, 0.01f);
            LoadingBoxTemp.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.01f);
            if (!DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.ContainsKey(loadingName))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.Add(loadingName, "ceiling");
            }
            if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(LoadingBoxTemp.name))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add(LoadingBoxTemp.name, LoadingBoxTemp);
            }
            if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(loadingName))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Add(loadingName, proDto.ID);
            }
            CallGetProductModelsApi(LoadingBoxTemp.name, proDto.ID, WallPaperDragEndType.执行默认方法);
        }
    }

    /// <summary>
    /// Completion handler for ceiling and Liang/ZhuZi loads. The room branch writes the product ID
    /// and URL into CeilingTex and the room fields. CeilingTex is not null-checked because the
    /// ceiling path creates it before registering the key.
    /// </summary>
    private static void GetModelsEndDingQiOrKouBan(string guid, Products proDto,bool isError)
    {
        string[] keyStr = guid.Split('_');
        if (!isError)
        {
            bool isReturn = true;
            if (keyStr.Length >= 2 && keyStr[1] == "Celling")
            {
                RoomDto curTempRoomData = ShareMethods.GetRoomDtoDataByGUID(keyStr[0]);
                if (curTempRoomData != null)
                {
                    isReturn = false;
                    curTempRoomData.CeilingTex.ProductID = proDto.ID;
                    curTempRoomData.CeilingTex.ProductTexURL = proDto.FloorTexturedownloadURL;
                    curTempRoomData.ceilingTextureID = proDto.ID;
                    curTempRoomData.ceilingTextureDownloadURL = proDto.FloorTexturedownloadURL;

                    // The null check comes first because Dictionary.ContainsKey throws on a null
                    // key. A null URL goes to downLoadProductDtoAsset instead.
                    if (proDto.FloorTexturedownloadURL != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, false, guid);
                    }
                    else
                    {
                        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd, null, guid);
                    }
                }
            }
            else
            {
                // Any key whose second segment is not "Celling" is treated as a product GUID, as
                // the "_LiangZhuTexture" keys are.
                RoomProductDto curTempRoomProDto = ShareMethods.GetProductDataByGUID(keyStr[0]);
                if(curTempRoomProDto != null)
                {
                    isReturn = false;
                    curTempRoomProDto.liangZhuTexProID = proDto.ID;
                    curTempRoomProDto.liangZhuTexProImgDownloadURL = proDto.FloorTexturedownloadURL;
                    if (proDto.FloorTexturedownloadURL != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, false, guid);
                    }
                    else
                    {
                        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd, null, guid);
                    }
                }
            }
            // Neither a room nor a product matched the key's first segment, so downloadAssetEnd is
            // told the load failed.
            if (isReturn)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
                return;
            }
        }
        else
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
        }
    }
    #endregion

    #region 波打线

    /// <summary>
    /// CreateBoDaXianData receives the readiness flag itself. Only when the data is not ready is a
    /// lookup started, under the fixed key "BoDaXian" rather than a per-object name.
    /// </summary>
    private static void CreateBoDaXianLoadingBox(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        bool isCreateLoading = CheckProDataIsCreate(proDto);
        DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianData(proDto, is3D, curHitObj, curHitPoint, isCreateLoading);
        if (!isCreateLoading)
        {
            CallGetProductModelsApi("BoDaXian", proDto.ID, WallPaperDragEndType.执行默认方法);
        }
    }

    /// <summary>
    /// One lookup serves every BoDaXian waiting for this product. Non-deleted entries whose texture
    /// has this ProductID and an empty ProductTexURL are filled in, so entries that already have a
    /// URL are left alone. On error nothing is done here.
    /// </summary>
    private static void GetModelsEndCreateBoDaXian(string guid, Products proDto, bool isError)
    {
        if (!isError)
        {
            foreach (RoomDto curRoomDtoItem in ShareMethods.currentProgramData.RoomList)
            {
                if (curRoomDtoItem != null && curRoomDtoItem.DeleteStatus != (int)DeleteStatusType.is删除 && curRoomDtoItem.BoDaXianList != null && curRoomDtoItem.BoDaXianList.Count > 0)
                {
                    foreach (BoDaXianDto curBoDaXianDtoItem in curRoomDtoItem.BoDaXianList)
                    {
                        if (curBoDaXianDtoItem != null && curBoDaXianDtoItem.DeleteStatus != (int)DeleteStatusType.is删除 && curBoDaXianDtoItem.BoDaXianTex != null && string.IsNullOrEmpty(curBoDaXianDtoItem.BoDaXianTex.ProductTexURL) && curBoDaXianDtoItem.BoDaXianTex.ProductID == proDto.ID)
                        {
                            // Filling ProductTexURL also removes the entry from this filter, so a
                            // later call for the same product does not handle it again.
                            curBoDaXianDtoItem.BoDaXianTex.ProductTexURL = proDto.FloorTexturedownloadURL;
                            curBoDaXianDtoItem.BoDaXianTex.ProductID = proDto.ID;
                            curBoDaXianDtoItem.BoDaXianTex.AroundCornerURL = proDto.AroundCornerURL;
                            curBoDaXianDtoItem.BoDaXianTex.AroundCornerResourceSize = proDto.AroundCornerResourceSize;
                            if (curBoDaXianDtoItem.BoDaXianWalls != null && curBoDaXianDtoItem.BoDaXianWalls.Count > 0)
                            {
                                foreach (BoDaXianWallDto curBoDaXianWallDtoItem in curBoDaXianDtoItem.BoDaXianWalls)
                                {
                                    if (curBoDaXianWallDtoItem != null && curBoDaXianWallDtoItem.DeleteStatus != (int)DeleteStatusType.is删除)
                                    {
                                        // Each non-deleted wall is looked up by GUID under both
                                        // the 2D and the 3D BoDaXian parents. Each object found is
                                        // registered with addDownloadWallTextureGobj before its
                                        // download starts, and DownLoadWallTextureCallBacks
                                        // handles the texture.
                                        GameObject thisWall2DParent = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, curBoDaXianWallDtoItem.GUID);
                                        GameObject thisWall3DParent = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, curBoDaXianWallDtoItem.GUID);
                                        if (thisWall2DParent != null)
                                        {
                                            DownloadAndCreateAssect.downloadAndCreateAssect.addDownloadWallTextureGobj(curBoDaXianDtoItem.BoDaXianTex.ProductTexURL, thisWall2DParent);
                                            DownloadManage.downloadManage.downloadTestureAsset2(curBoDaXianDtoItem.BoDaXianTex.ProductTexURL, 0, null, 0, null, 0, DownloadAndCreateAssect.downloadAndCreateAssect.DownLoadWallTextureCallBacks, thisWall2DParent,proDto);
                                        }
                                        if (thisWall3DParent != null)
                                        {
                                            DownloadAndCreateAssect.downloadAndCreateAssect.addDownloadWallTextureGobj(curBoDaXianDtoItem.BoDaXianTex.ProductTexURL, thisWall3DParent);
                                            DownloadManage.downloadManage.downloadTestureAsset2(curBoDaXianDtoItem.BoDaXianTex.ProductTexURL, 0, null, 0, null, 0, DownloadAndCreateAssect.downloadAndCreateAssect.DownLoadWallTextureCallBacks, thisWall3DParent,proDto);
                                        }
                                    }
                                }
                            }
                            // Corner textures are fetched only when the product has an
                            // AroundCornerURL and the BoDaXian has points. Unlike the wall
                            // downloads, which pass 0, these pass AroundCornerResourceSize as the
                            // size argument.
                            if (!string.IsNullOrEmpty(proDto.AroundCornerURL) && curBoDaXianDtoItem.BoDaXianPoints != null && curBoDaXianDtoItem.BoDaXianPoints.Count > 0)
                            {
                                foreach (BoDaXianPointDto curBoDaXianPointDtoItem in curBoDaXianDtoItem.BoDaXianPoints)
                                {
                                    if (curBoDaXianPointDtoItem != null)
                                    {
                                        // Corner points are found the same way as walls, by GUID
                                        // under both parents, and each found object is registered
                                        // before its download.
                                        GameObject thisPoint2DParent = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, curBoDaXianPointDtoItem.GUID);
                                        GameObject thisPoint3DParent = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, curBoDaXianPointDtoItem.GUID);
                                        if (thisPoint2DParent != null)
                                        {
                                            DownloadAndCreateAssect.downloadAndCreateAssect.addDownloadWallTextureGobj(curBoDaXianDtoItem.BoDaXianTex.AroundCornerURL, thisPoint2DParent);
                                            DownloadManage.downloadManage.downloadTestureAsset2(curBoDaXianDtoItem.BoDaXianTex.AroundCornerURL, proDto.AroundCornerResourceSize, null, 0, null, 0, DownloadAndCreateAssect.downloadAndCreateAssect.DownLoadWallTextureCallBacks, thisPoint2DParent,proDto);
                                        }
                                        if (thisPoint3DParent != null)
                                        {
                                            DownloadAndCreateAssect.downloadAndCreateAssect.addDownloadWallTextureGobj(curBoDaXianDtoItem.BoDaXianTex.AroundCornerURL, thisPoint3DParent);
                                            DownloadManage.downloadManage.downloadTestureAsset2(curBoDaXianDtoItem.BoDaXianTex.AroundCornerURL, proDto.AroundCornerResourceSize, null, 0, null, 0, DownloadAndCreateAssect.downloadAndCreateAssect.DownLoadWallTextureCallBacks, thisPoint3DParent,proDto);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion
}
