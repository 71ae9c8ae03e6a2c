/*
 * Replaces the contents of one room in the current house layout with a room set supplied as JSON,
 * and can roll that replacement back. LoadQuickCopy first snapshots the whole layout as JSON and
 * clears the target room through ClearChooseRoomAllProduct. It then gives the incoming groups,
 * products and boDaXian points fresh GUIDs, merges them into ShareMethods.currentProgramData and
 * starts the 2D or 3D loaders. QuickCopyShowroomChangeComplete later snaps wall-bound items to
 * walls, moves boDaXian points, builds the remaining 3D objects and reports loaded and unloaded
 * IDs as JSON. CancelSuDa reloads the snapshot and rebuilds the room through
 * RestoreRoomClearFrontProduct. The fields rayRoom, endPos, roomGroupDto, groupMaxDto and
 * isFastLoad carry state between these calls, so setRoomAndPos and LoadQuickCopy must run before
 * the completion or cancel paths.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using Newtonsoft.Json;

/// <summary>
/// Lives on a scene object; Awake publishes the instance in the static current field so other
/// scripts can reach it without holding a reference.
/// </summary>
public class FastLoadShowRoom : MonoBehaviour {

    /// <summary>
    /// GUID of the room being replaced. setRoomAndPos sets it, LoadQuickCopy overwrites it with the
    /// first room's GUID when the lookup fails, and every later method looks the room up again by
    /// this value instead of keeping a RoomDto reference.
    /// </summary>
    private string rayRoom;
    /// <summary>
    /// Drop position for the set. LoadQuickCopy writes it into groupMaxDto.coordinate as "x_y".
    /// </summary>
    private Vector2 endPos;
    public static FastLoadShowRoom current;

    /// <summary>
    /// GUIDs, after renaming, of the incoming groups whose Level is not 1.
    /// QuickCopyShowroomChangeComplete joins them into the LoadedGroup field of its report.
    /// </summary>
    private List<string> LoadedGroups = new List<string>();
    /// <summary>
    /// The deserialized room set. It is kept from LoadQuickCopy until
    /// QuickCopyShowroomChangeComplete, which reads its product placement and boDaXian point
    /// records.
    /// </summary>
    private RoomGroupDto roomGroupDto;

    /// <summary>
    /// The incoming group with the smallest Level. It receives the drop coordinate, its 2D node is
    /// the frame for placing products, and its Products list decides which object is selected after
    /// loading.
    /// </summary>
    private HouseGroupProduct groupMaxDto;
    /// <summary>
    /// Set by LoadQuickCopy and cleared by QuickCopyShowroomChangeComplete, so the completion work
    /// runs once per load. It stays false when LoadQuickCopy returns early.
    /// </summary>
    public bool isFastLoad;
    /// <summary>
    /// Room GUID that the first incoming product carried in the JSON, reported back as OldRoomGUID.
    /// </summary>
    private string OldRoomGUID;
    /// <summary>
    /// JSON snapshot of the whole layout, taken before the room is cleared. CancelSuDa deserializes
    /// it to undo the load.
    /// </summary>
    private string oldHouseJson;
    private RoomDto CancelSuDaqian;
    /// <summary>
    /// Read by LoadQuickCopyOtherObject3D to decide whether its 3D pass should set isBeginLoadSuDa.
    /// It is true only around the restore call in RestoreRoomClearFrontProduct.
    /// </summary>
    private bool isRestoring;

    void Awake()
    {
        // If several instances wake, the last one to run Awake is the one stored in current.
        current = this;
    }
    // Use this for initialization
    void Start () {
        
    }
    
    /// <summary>
    /// Only stores its arguments. It must be called before LoadQuickCopy, which reads both fields.
    /// </summary>
    public void setRoomAndPos(string _rayRoom , Vector2 _endPos)
    {
        rayRoom = _rayRoom;
        endPos = _endPos;
    }

    /// <summary>
    /// Takes a serialized RoomGroupDto and puts its contents into the room named by rayRoom. The
    /// order matters: snapshot, clear the old contents, rename GUIDs, merge the data into the
    /// layout, rewrite the walls and boDaXian, then build the objects. Placing wall-bound items and
    /// building the other 3D objects is left to QuickCopyShowroomChangeComplete.
    /// </summary>
    public void LoadQuickCopy(string jsonvalue)
    {
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy start", false);
        // With no rooms there is nothing to load into. The method returns before any state
        // changes, so isFastLoad stays false and a later completion call does nothing.
        if (ShareMethods.currentProgramData.RoomList.Count == 0)
        {
            return;
        }
        // The wall category list is fetched lazily, the first time a load needs it.
        if (DrawRoomScript.drawRoomScript.wallCategorys.Count == 0)
        {
            CSencesController.Instance.fnWallCategorys(out DrawRoomScript.drawRoomScript.wallCategorys);
        }
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy start 11", false);
        // Cleared so that groups from an earlier load are not reported again.
        LoadedGroups.Clear();
        isFastLoad = true;
        // When rayRoom names no room, the first room in the layout is used and rayRoom is updated
        // to it. The later coroutines and the completion step look the room up by rayRoom and so
        // see the same room.
        RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
        if (currentRoom == null)
        {
            currentRoom = ShareMethods.currentProgramData.RoomList[0];
            rayRoom = currentRoom.gUID;
        }

        ShareMethods.currentClickRoomGUID = currentRoom.gUID;


        oldHouseJson = null;
        // The snapshot is taken before ClearChooseRoomAllProduct runs. That way a cancel brings
        // back the products, textures and trims that are about to be marked deleted.
        oldHouseJson = JsonConvert.SerializeObject(ShareMethods.currentProgramData);
        // The old contents are cleared before the new set is merged. The clear walks the room's
        // product list and the groups assigned to the room, and at this point neither holds any
        // incoming item yet.
        ClearChooseRoomAllProduct(currentRoom);
        roomGroupDto = JsonConvert.DeserializeObject<RoomGroupDto>(jsonvalue);
        // Read before the loop below overwrites every incoming RoomDtoGuid with the target room.
        // With an empty product list, OldRoomGUID keeps whatever an earlier load left in it.
        if (roomGroupDto.groupProList.Count > 0)
        {
            OldRoomGUID = roomGroupDto.groupProList[0].RoomDtoGuid;
        }

        // Every incoming GUID is replaced before the data joins the layout. This keeps the new
        // items from clashing with GUIDs already in the house, for example when the same set is
        // loaded twice.
        ChangeCurDataGroupAroundGUID(roomGroupDto);
        //把除成套以外的ID的筛选出来
        foreach (HouseGroupProduct item in roomGroupDto.groupList)
        {
            // Level 1 groups are left out of LoadedGroups. Only the other group GUIDs, which are
            // the renamed ones, are reported as LoadedGroup when the load
            // completes.
            if (item.Level != 1)
            {
                LoadedGroups.Add(item.GUID);
            }
        }
        // Finds the group with the lowest Level, starting from 1000. Example: Levels 2, 1, 1, 3
        // give the first Level-1 group, because the strict comparison keeps the earlier of two
        // equal levels. Every group is also moved into the target room.
        int groupLevel = 1000;
        foreach (HouseGroupProduct item in roomGroupDto.groupList)
        {
            item.RoomDtoGUID = currentRoom.gUID;
            if (groupLevel > item.Level)
            {
                groupMaxDto = item;
                groupLevel = item.Level;
            }
        }
        // Incoming products are moved into the target room. The Contains test keeps each GUID in
        // the room's list once.
        foreach (RoomProductDto item in roomGroupDto.groupProList)
        {
            item.RoomDtoGuid = currentRoom.gUID;
            if (!currentRoom.RoomProductDtoGUIDList.Contains(item.gUID))
            {
                currentRoom.RoomProductDtoGUIDList.Add(item.gUID);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy one", false);
        #region
        // Example: endPos (120.5, -30) gives coordinate "120.5_-30".
        groupMaxDto.coordinate = endPos.x.ToString() + "_" + endPos.y.ToString();
        // The new groups and products are appended. The cleared entries stay in the lists with
        // their delete state.
        ShareMethods.currentProgramData.groupProductList.AddRange(roomGroupDto.groupList);
        ShareMethods.currentProgramData.RoomProductDtoList.AddRange(roomGroupDto.groupProList);
        // A ceiling or floor texture is applied only when the set carries one with a non-empty
        // ProductID. Otherwise the room keeps the empty MyTextureDto that
        // ClearChooseRoomAllProduct gave it.
        if (roomGroupDto.CeilingTex != null && roomGroupDto.CeilingTex.ProductID != "" && roomGroupDto.CeilingTex.ProductID.Length > 0)
        {
            currentRoom.CeilingTex = roomGroupDto.CeilingTex;
            currentRoom.ceilingTextureID = roomGroupDto.CeilingTex.ProductID;
        }
        if (roomGroupDto.FloorTex != null && roomGroupDto.FloorTex.ProductID != "" && roomGroupDto.FloorTex.ProductID.Length > 0)
        {
            currentRoom.FloorTex = roomGroupDto.FloorTex;
            currentRoom.floorTextureID = roomGroupDto.FloorTex.ProductID;
        }
        #endregion

        #region 把花边图片的使用状态设置为未使用
        // Custom images on this room's floor and ceiling are found by the room GUID plus a fixed
        // suffix. Example: room "r1" matches WallGUID "r1_3DFloor" or "r1_3DCeil". They are only
        // marked deleted here; no objects are destroyed in this loop.
        foreach (HouseUsedCustomImage huci in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (huci.State != ShareMethods.ProductDelState)
            {
                if (huci.WallGUID == currentRoom.gUID + "_3DFloor")
                {
                    huci.State = ShareMethods.ProductDelState;//设置花边的使用状态
                }
                else if (huci.WallGUID == currentRoom.gUID + "_3DCeil")
                {
                    huci.State = ShareMethods.ProductDelState;//设置花边的使用状态
                }
            }
        }
        #endregion

        #region 获取当前墙壁和腰线信息
        RoomGroupWallDto wallDto = null;
        RoomGroupYaoXianDto yaoXianDto = null;
        RoomGroupTiJiaoXianDto tiJiaoXianDto = null;
        RoomGroupDingXianDto dingXianDto = null;
        #region
        // For each of the four wall-part lists, the first entry whose default flag is 0 is taken.
        // If a list is empty or holds only defaults, its variable stays null and that part of the
        // walls keeps the cleared state.
        foreach (RoomGroupWallDto item in roomGroupDto.RoomGroupWallDtoList)
        {
            if (item.DefaultWall == 0)//非默认的
            {
                wallDto = item;
                break;
            }
        }
        foreach (RoomGroupYaoXianDto item in roomGroupDto.RoomGroupYaoXianDtoList)
        {
            if (item.DefaultYaoXian == 0)//非默认的
            {
                yaoXianDto = item;
                break;
            }
        }

        foreach (RoomGroupTiJiaoXianDto item in roomGroupDto.RoomGroupTiJiaoXianDtoList)
        {
            if (item.DefaultTiJiaoXian == 0)//非默认的
            {
                tiJiaoXianDto = item;
                break;
            }
        }

        foreach (RoomGroupDingXianDto item in roomGroupDto.RoomGroupDingXianDtoList)
        {
            if (item.DefaultDingXian == 0)//非默认的
            {
                dingXianDto = item;
                break;
            }
        }
        #endregion
        #endregion

        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy two", false);
        #region 设置墙的信息
        // Each wall of the room has two faces. Face a is written when the room lies on the wall's
        // left side and face b when it lies on the right, so a wall with the room on both sides
        // gets both.
        foreach (string wallGUID in currentRoom.WallGUIDList)
        {
            RoomWallDto wDto = ShareMethods.GetWallDataByGUID(wallGUID);
            RoomDto leftDto = null;
            RoomDto rightDto = null;
            ShareMethods.Get2DWallMeshInRoom(wDto, out leftDto, out rightDto);
            
            #region 设置左墙
            // The length test skips room references whose GUID is empty or very short before the
            // GUID comparison.
            if (leftDto != null && leftDto.gUID.Length > 5 && leftDto.gUID == currentRoom.gUID)
            {
                if (wallDto != null)
                {
                    wDto.WallMeshATex = wallDto.wallTex;
                    wDto.WallmeshATextureID = wallDto.wallTex.ProductID;
                }
                foreach (HouseUsedCustomImage huci in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (huci.State != ShareMethods.ProductDelState)
                    {
                        // Active custom images on this wall whose lower-cased mesh name contains
                        // "a" are marked deleted and their object under furniturePanel is
                        // destroyed. Unity's Destroy removes the object at the end of the frame.
                        if (huci.WallGUID == wallGUID && huci.WallMeshName.ToLower().Contains("a"))
                        {
                            huci.State = ShareMethods.ProductDelState;//设置花边的使用状态
                            GameObject customImage = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, huci.gUID);
                            if (customImage != null)
                            {
                                Destroy(customImage);
                            }
                            
                        }
                    }
                }
                if (yaoXianDto != null)
                {
                    // The chosen yaoXian is cloned for each wall face it is applied to, and the
                    // clone gets a fresh GUID. Several walls therefore hold separate entries and
                    // never share one object.
                    YaoXianDto yaoXianItem = yaoXianDto.yaoXianDto.Clone();
                    
                    string yaoXianGUID = System.Guid.NewGuid().ToString();
                    yaoXianItem.GUID = yaoXianGUID;
                    string yaoXianTextureGUID = System.Guid.NewGuid().ToString();
                    yaoXianItem.WallTex.GUID = yaoXianTextureGUID;
                    string wallTextureGUID = System.Guid.NewGuid().ToString();
                    yaoXianItem.YaoXianTex.GUID = yaoXianTextureGUID;
                    yaoXianItem.WallGUID = wDto.gUID;
                    yaoXianItem.WallMeshName = "a";
                    wDto.YaoXianList.Add(yaoXianItem);
                }
                
                // The tiJiaoXian and dingXian are stored only as an ID and a height on the face.
                // The 3D objects are built later from this data by
                // CreateTiJiaoXianAndDingXianByData.
                if (tiJiaoXianDto != null)
                {
                    wDto.WallMeshATiJiaoXianID = tiJiaoXianDto.WallMeshTiJiaoXianID;
                    wDto.WallMeshATiJiaoXianHeight = tiJiaoXianDto.WallMeshTiJiaoXianHeight;
                }
                if (dingXianDto != null)
                {
                    wDto.WallMeshADingXianID = dingXianDto.WallMeshDingXianID;
                    wDto.WallMeshADingXianHeight = dingXianDto.WallMeshDingXianHeight;
                }
            }
            #endregion
            #region 设置右墙
            // Mirrors the face-a block for face b, with the right-hand room test, mesh name "b"
            // and the B fields.
            if (rightDto != null && rightDto.gUID.Length > 5 && rightDto.gUID == currentRoom.gUID)
            {
                if (wallDto != null)
                {
                    wDto.WallMeshBTex = wallDto.wallTex;
                    wDto.WallmeshBTextureID = wallDto.wallTex.ProductID;
                }
                foreach (HouseUsedCustomImage huci in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (huci.State != ShareMethods.ProductDelState)
                    {
                        if (huci.WallGUID == wallGUID && huci.WallMeshName.ToLower().Contains("b"))
                        {
                            huci.State = ShareMethods.ProductDelState;//设置花边的使用状态
                            GameObject customImage = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, huci.gUID);
                            if (customImage != null)
                            {
                                Destroy(customImage);
                            }
                            
                        }
                    }
                }
                if (yaoXianDto != null)
                {
                    YaoXianDto yaoXianItem = yaoXianDto.yaoXianDto.Clone();
                    
                    string yaoXianGUID = System.Guid.NewGuid().ToString();
                    yaoXianItem.GUID = yaoXianGUID;
                    string yaoXianTextureGUID = System.Guid.NewGuid().ToString();
                    yaoXianItem.WallTex.GUID = yaoXianTextureGUID;
                    string wallTextureGUID = System.Guid.NewGuid().ToString();
                    yaoXianItem.YaoXianTex.GUID = yaoXianTextureGUID;
                    yaoXianItem.WallGUID = wDto.gUID;
                    yaoXianItem.WallMeshName = "b";
                    wDto.YaoXianList.Add(yaoXianItem);
                }
                
                if (tiJiaoXianDto != null)
                {
                    wDto.WallMeshBTiJiaoXianID = tiJiaoXianDto.WallMeshTiJiaoXianID;
                    wDto.WallMeshBTiJiaoXianHeight = tiJiaoXianDto.WallMeshTiJiaoXianHeight;
                }
                if (dingXianDto != null)
                {
                    wDto.WallMeshBDingXianID = dingXianDto.WallMeshDingXianID;
                    wDto.WallMeshBDingXianHeight = dingXianDto.WallMeshDingXianHeight;
                }
            }
            #endregion
        }
        #endregion
        #region 设置波打线
        // Each boDaXian in the set is moved to the target room and appended.
        // QuickCopyShowroomChangeComplete later moves its points into house space.
        foreach (RoomGroupBoDaXianDto item in roomGroupDto.RoomGroupBoDaXianDtoList)
        {
            item.boDaXian.RoomGUID = currentRoom.gUID;
            currentRoom.BoDaXianList.Add(item.boDaXian);
        }
        #endregion

        

        // Called with true after the merge, matching the call with false at the start of
        // ClearChooseRoomAllProduct, so the room's product count covers the new contents.
        ShareMethods.shareMethods.createOrRemoveProductNumByRoom(currentRoom, true);//增加n件套中产品个数
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy three", false);
        #region 创建模型
        // In 3D the coroutine's first statement is yield return 0, so its work starts on the next
        // frame while the 2D pass runs now. In 2D the other rooms' floors are first cloned as dark
        // overlays.
        if (ShareMethods.is3D)
        {
            StartCoroutine(Load3DQuickCopyShowRoom(false,true));
            Load2DQuickCopyShowRoom(true);
        }
        else
        {
            CreateOcclusionCullingRoom(currentRoom);
            Load2DQuickCopyShowRoom(true);
        }
        #endregion
        // Persists the layout with the merged set before any object has finished loading.
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy end", false);
    }
    /// <summary>
    /// 清空选择的房间
    /// </summary>
    /// <param name="room"></param>
    public void ClearChooseRoomAllProduct(RoomDto room)
    {
        // A null room does nothing, not even the count update.
        if(room == null)
        {
            return;
        }
        // The room's product count is lowered first, while the room's lists still hold the items
        // being removed.
        ShareMethods.shareMethods.createOrRemoveProductNumByRoom(room,false);
        ShareMethods.shareMethods.AddLogStrMessage("ClearChooseRoomAllProduct start", false);
        // Both textures are replaced by empty MyTextureDto objects and their IDs set to null.
        // ChangeFloorMaterial and the size query below then work from a room with no texture.
        room.CeilingTex = new MyTextureDto();
        room.FloorTex = new MyTextureDto();
        room.ceilingTextureID = null;
        room.floorTextureID = null;
        GameObject room2DFloorGObj = ShareMethods.GetFloorGObj(room.gUID);
        room2DFloorGObj.GetComponent<Renderer>().material.mainTexture = null;
        ChangeFloorMaterial.changeFloorMaterial(room2DFloorGObj, room);
        //根据贴图重绘2D贴图的大小
        float width;
        float height;
        // The floor size is computed once and reused for the 2D floor mesh and the 3D ceiling
        // mesh.
        ChangeFloorMaterial.getFloorWidthAndHeight(room, out width, out height);
        ShareMethods.Refresh2DFloorMesh(room2DFloorGObj, width, height);
        GameObject roomCeil;
        GameObject roomFloor;
        ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(room.gUID, out roomFloor, out roomCeil);
        // Either 3D object can be missing, for example when the 3D scene has not been built, so
        // each one is checked on its own.
        if (roomCeil != null)
        {
            roomCeil.GetComponent<Renderer>().material.mainTexture = null;
            ChangeFloorMaterial.changeFloorMaterial(roomCeil, room);
            ShareMethods.Refresh3DFloorMesh(roomCeil, width, height, true);
        }
        if (roomFloor != null)
        {
            // The 3D floor goes back to plain white with no texture. It is not given the
            // room-based material call that the ceiling gets.
            ChangeFloorMaterial.changeFloorMaterial(roomFloor, false);
            roomFloor.GetComponent<Renderer>().material.color = Color.white;
            roomFloor.GetComponent<Renderer>().material.mainTexture = null;
        }
        #region 波打线的
        // For each boDaXian, its 3D and 2D objects are destroyed and the entry is marked deleted.
        // It stays in BoDaXianList, so later loops have to skip it by DeleteStatus.
        foreach (BoDaXianDto item in room.BoDaXianList)
        {
            List<GameObject> boDaXian3DGObjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(item);
            for (int i = 0; i < boDaXian3DGObjs.Count; i++)
            {
                if (boDaXian3DGObjs[i] == null)
                {
                    continue;
                }
                if (boDaXian3DGObjs[i].GetComponent<Renderer>() != null)
                {
                    boDaXian3DGObjs[i].GetComponent<Renderer>().material.mainTexture = null;
                }
                Destroy(boDaXian3DGObjs[i]);
            }
            List<GameObject> boDaXian2DGObjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(item);
            for (int i = 0; i < boDaXian2DGObjs.Count; i++)
            {
                if (boDaXian2DGObjs[i] == null)
                {
                    continue;
                }
                if (boDaXian2DGObjs[i].GetComponent<Renderer>() != null)
                {
                    boDaXian2DGObjs[i].GetComponent<Renderer>().material.mainTexture = null;
                }
                Destroy(boDaXian2DGObjs[i]);
            }
            item.DeleteStatus = ShareMethods.ProductDelState;
        }
        #endregion

        #region 清空2D和三维内房间的产品信息
        // Removes the 2D and 3D objects of every product in the room and marks its data deleted.
        // DestroyImmediate is used so the objects are gone within this frame. This matters on
        // cancel: the restored products keep the same GUIDs, and the 2D rebuild skips any GUID
        // that GetProductGObj still finds.
        foreach (string item in room.RoomProductDtoGUIDList)
        {
            RoomProductDto proDto = ShareMethods.GetProductDataByGUID(item);
            GameObject product2DGObj = ShareMethods.GetProductGObj(item);
            GameObject product3DGObj = ShareMethods.GetProduct3DGObj(item);

            if (product2DGObj != null)
            {
                if (product2DGObj.GetComponent<UITexture>() != null)
                {
                    product2DGObj.GetComponent<UITexture>().mainTexture = null;
                }
                DestroyImmediate(product2DGObj);
            }
            if (product3DGObj != null)
            {
                // Textures are cleared on the model parts under the first child, skipping any part
                // whose lower-cased name contains "xnt".
                if (product3DGObj.transform.childCount > 0)
                {
                    for (int i = 0; i < product3DGObj.transform.GetChild(0).childCount; i++)
                    {
                        GameObject proModelObj = product3DGObj.transform.GetChild(0).GetChild(i).gameObject;
                        if (!proModelObj.name.ToLower().Contains("xnt"))
                        {
                            if (proModelObj.GetComponent<Renderer>() != null)
                            {
                                proModelObj.GetComponent<Renderer>().material.mainTexture = null;
                            }
                        }
                        
                    }
                }
                DestroyImmediate(product3DGObj);

            }
            if (proDto != null)
            {
                proDto.DeleteStatus = ShareMethods.ProductDelState;
            }
            //移除标签
            FurnitureSize2D.Instance.DestroyLabel(item);
        }
        #endregion
        ShareMethods.shareMethods.AddLogStrMessage("ClearChooseRoomAllProduct one", false);
        #region 清空2D和三维内套装产品
        // Every group assigned to the room is marked deleted, together with its subgroups and
        // every product they contain, and their group nodes are destroyed. Products linked through
        // a group can be reached here even if the room's product list does not hold them.
        foreach (HouseGroupProduct item in ShareMethods.currentProgramData.groupProductList)
        {
            if (item == null)
            {
                continue;
            }
            if (item.RoomDtoGUID != room.gUID)
            {
                continue;
            }
            item.DeleteStatus = ShareMethods.ProductDelState;
            foreach (HouseGroupProduct subGroup in GroupController.Instance.GetGroupSubGroups(item))
            {
                if (subGroup != null)
                {
                    subGroup.DeleteStatus = ShareMethods.ProductDelState;
                }
            }
            List<string> subProducts = GroupController.Instance.GetGroupAllSubProduct(item);
            for (int j = 0; j < subProducts.Count; j++)
            {
                RoomProductDto proDto = ShareMethods.GetProductDataByGUID(subProducts[j]);
                if (proDto != null)
                {
                    GameObject product2DGObj = ShareMethods.GetProductGObj(subProducts[j]);
                    GameObject product3DGObj = ShareMethods.GetProduct3DGObj(subProducts[j]);
                    if (product2DGObj != null)
                    {
                        Destroy(product2DGObj);
                    }
                    if (product3DGObj != null)
                    {
                        Destroy(product3DGObj);
                    }
                    if (proDto != null)
                    {
                        proDto.DeleteStatus = ShareMethods.ProductDelState;
                        // For a product of category 3175, the partner named by BeddingGUID has its
                        // own BeddingGUID cleared, so the surviving product no longer points at
                        // the deleted one. GUIDs of length 5 or less are ignored.
                        if (proDto.categoryID == 3175 && proDto.BeddingGUID != null && proDto.BeddingGUID.Length > 5)
                        {
                            RoomProductDto otherPro = ShareMethods.GetProductDataByGUID(proDto.BeddingGUID);
                            if (otherPro != null)
                            {
                                otherPro.BeddingGUID = null;
                            }
                        }
                    }
                }
            }
            GameObject groupNodeIn2D = GroupController.Instance.getGroupNodeObjIn2D(item.GUID);
            if (groupNodeIn2D != null)
            {
                Destroy(groupNodeIn2D);
            }
            // When a 3D group node exists, DrawWallSizeInfo's current XNT is reset.
            if (GroupController.Instance.getGroupNodeObjIn3D(item.GUID) != null)
            {
                GameObject groupNodeIn3D = GroupController.Instance.getGroupNodeObjIn3D(item.GUID);
                DrawWallSizeInfo.current.setCurrentXNTNull();
                if (groupNodeIn2D != null)
                {
                    Destroy(groupNodeIn3D);
                }
            }
        }
        #endregion
        ShareMethods.shareMethods.AddLogStrMessage("ClearChooseRoomAllProduct two", false);
        #region 递归清空墙内模型的数据
        // Resets each wall face that belongs to this room: texture, trim IDs and heights, yaoXian,
        // and the 3D face mesh. A face facing another room is left untouched.
        foreach (string item in room.WallGUIDList)
        {
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(item);
            if (wall != null)
            {
                RoomDto leftDto = null;
                RoomDto rightDto = null;
                ShareMethods.Get2DWallMeshInRoom(wall, out leftDto, out rightDto);
                // The room stored on the wall provides the height used to refresh the wall mesh.
                // It can differ from the room being cleared.
                RoomDto belongToSecRoom = ShareMethods.GetRoomDtoDataByGUID(wall.RoomDtoGuid);
                GameObject wall3DGOBJ = ShareMethods.getWallObjectByGUID(item);
                GameObject a3DMesh = ShareMethods.GetSubGameObjectBySubName(wall3DGOBJ, "WallMesh_A");
                GameObject b3DMesh = ShareMethods.GetSubGameObjectBySubName(wall3DGOBJ, "WallMesh_B");

                if (leftDto != null && leftDto.gUID.Length > 5 && leftDto.gUID == room.gUID)
                {
                    #region 左墙
                    wall.WallMeshATex = new MyTextureDto();
                    wall.WallmeshATextureID = "";
                    wall.WallMeshATiJiaoXianID = "";
                    wall.WallMeshATiJiaoXianHeight = 0;
                    wall.WallMeshADingXianID = "";
                    wall.WallMeshADingXianHeight = 0;
                    // Only active yaoXian whose mesh name contains "a" are passed to
                    // deleteYaoXian. The others, including face-b ones, are handled by the
                    // right-wall block.
                    foreach (YaoXianDto yaoXian in wall.YaoXianList)
                    {
                        if (yaoXian.DeleteStatus != ShareMethods.ProductDelState)
                        {
                            if (yaoXian.WallMeshName.Contains("a"))
                            {
                                DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoXian);
                            }
                        }
                    }
                    if (a3DMesh != null)
                    {
                        // The face gets the default texture from Resources, and its mesh is
                        // refreshed for that texture and the room height.
                        a3DMesh.GetComponent<Renderer>().material.mainTexture = null;
                        a3DMesh.GetComponent<Renderer>().material.mainTexture = Resources.Load("UnityCore/maopiqiang") as Texture;
                        ShareMethods.Refresh3DWallMesh(a3DMesh, a3DMesh.GetComponent<Renderer>().material.mainTexture, ShareMethods.returnRoomHeight(belongToSecRoom));
                        GameObject tiJiaoXian3DObj;
                        GameObject dingXian3DObj;
                        GameObject yaoXian3DA;
                        GameObject yaoXian3DB;
                        GameObject yaoXian3DC;
                        GameObject yaoXian3DD;
                        // Of the six objects returned, only the tiJiaoXian and dingXian are used.
                        // DeleteTiJiaoXianAndDingXian acts on curTiJiaoXianAndDingXian, so that
                        // field must be set right before each call.
                        ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "a", out tiJiaoXian3DObj, out dingXian3DObj, out yaoXian3DA, out yaoXian3DB, out yaoXian3DC, out yaoXian3DD);
                        if (tiJiaoXian3DObj != null)
                        {
                            // 删除踢脚线
                            CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = tiJiaoXian3DObj;
                            CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(false);
                        }
                        if (dingXian3DObj != null)
                        {
                            // 删除顶线
                            CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = dingXian3DObj;
                            CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(false);
                        }
                    }
                    #endregion
                }

                // Mirrors the face-a reset for face b, with mesh name "b" and the WallMesh_B
                // object.
                if (rightDto != null && rightDto.gUID.Length > 5 && rightDto.gUID == room.gUID)
                {
                    #region 右墙
                    wall.WallMeshBTex = new MyTextureDto();
                    wall.WallmeshBTextureID = "";
                    wall.WallMeshBTiJiaoXianID = "";
                    wall.WallMeshBTiJiaoXianHeight = 0;
                    wall.WallMeshBDingXianID = "";
                    wall.WallMeshBDingXianHeight = 0;
                    foreach (YaoXianDto yaoXian in wall.YaoXianList)
                    {
                        if (yaoXian.DeleteStatus != ShareMethods.ProductDelState)
                        {
                            if (yaoXian.WallMeshName.Contains("b"))
                            {
                                DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoXian);
                            }
                        }
                    }
                    if (b3DMesh != null)
                    {
                        b3DMesh.GetComponent<Renderer>().material.mainTexture = null;
                        b3DMesh.GetComponent<Renderer>().material.mainTexture = Resources.Load("UnityCore/maopiqiang") as Texture;
                        ShareMethods.Refresh3DWallMesh(b3DMesh, b3DMesh.GetComponent<Renderer>().material.mainTexture, ShareMethods.returnRoomHeight(belongToSecRoom));
                        GameObject tiJiaoXian3DObj;
                        GameObject dingXian3DObj;
                        GameObject yaoXian3DA;
                        GameObject yaoXian3DB;
                        GameObject yaoXian3DC;
                        GameObject yaoXian3DD;
                        ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "b", out tiJiaoXian3DObj, out dingXian3DObj, out yaoXian3DA, out yaoXian3DB, out yaoXian3DC, out yaoXian3DD);
                        if (tiJiaoXian3DObj != null)
                        {
                            // 删除踢脚线
                            CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = tiJiaoXian3DObj;
                            CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(false);
                        }
                        if (dingXian3DObj != null)
                        {
                            // 删除顶线
                            CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = dingXian3DObj;
                            CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(false);
                        }
                    }
                    #endregion

                }
            }
        }
        #endregion
        // Runs after all products have been marked deleted, so both 2D and 3D clean-ups see the
        // final state.
        ShareMethods.shareMethods.clearAll2DDontUsedPro();
        ShareMethods.shareMethods.clearAll3DDontUsedPro();
        ShareMethods.shareMethods.AddLogStrMessage("ClearChooseRoomAllProduct end", false);
        
    }

    /// <summary>
    /// Used in the 2D path: each other active room's floor is cloned as a translucent dark overlay
    /// under a shared parent, so the target room stands out. QuickCopyShowroomChangeComplete and
    /// RestoreRoomClearFrontProduct find that parent by name and destroy it.
    /// </summary>
    public void CreateOcclusionCullingRoom(RoomDto room)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateOcclusionCullingRoom start", false);
        #region 创建 其它房间用于遮挡
        // An existing overlay parent is reused, so repeated calls add clones under the same
        // object, and one Destroy removes them all.
        GameObject allCullingObjs = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "RoomOcclusionCulling");//创建场景内所有用于遮挡的父物体
        if(allCullingObjs == null)
        {
            allCullingObjs = new GameObject();
            allCullingObjs.transform.parent = GlobalObject.houseAnchor.transform;
            allCullingObjs.transform.localScale = new Vector3(1f, 1f, 1f);
            allCullingObjs.transform.localPosition = new Vector3(0, 0f, 0f);
            allCullingObjs.name = "RoomOcclusionCulling";
        }

        #region 把其余房间的地板克隆过来，用于遮挡
        foreach (RoomDto item in ShareMethods.currentProgramData.RoomList)
        {
            if (item.DeleteStatus == ShareMethods.ProductDelState)
            {
                continue;
            }
            // The target room and deleted rooms get no overlay.
            if (item.gUID == room.gUID)
            {
                continue;
            }
            GameObject roomFloorGObj = ShareMethods.GetFloorGObj(item.gUID);
            if (roomFloorGObj != null)
            {
                // Unity's Instantiate gives the copy the source name plus "(Clone)", so a floor
                // named "F" ends up as "F(Clone)-Culling".
                GameObject roomFloorGObj_copy = Instantiate(roomFloorGObj);
                if (roomFloorGObj_copy != null)
                {
                    roomFloorGObj_copy.name = roomFloorGObj_copy.name + "-Culling";
                    roomFloorGObj_copy.transform.parent = allCullingObjs.transform;
                    // The copy's children are switched off, so only the floor mesh itself shows.
                    for (int i = 0; i < roomFloorGObj_copy.transform.childCount; i++)
                    {
                        roomFloorGObj_copy.transform.GetChild(i).gameObject.SetActive(false);
                    }
                    roomFloorGObj_copy.transform.localScale = new Vector3(1f, 1f, 1f);
                    // The tag is reset so the copy no longer carries the source floor's tag.
                    roomFloorGObj_copy.tag = "Untagged";
                    roomFloorGObj_copy.GetComponent<Renderer>().material.mainTexture = null;
                    // The copy sits at local z -45 under the overlay parent, untextured, with a
                    // Transparent/Diffuse shader and black at 0.5 alpha.
                    roomFloorGObj_copy.transform.localPosition = new Vector3(0.0f, 0.0f, -45);
                    roomFloorGObj_copy.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                    roomFloorGObj_copy.GetComponent<Renderer>().material.color = new Color(0, 0, 0, 0.5f);
                }
            }
        }
        #endregion
        #endregion
        ShareMethods.shareMethods.AddLogStrMessage("CreateOcclusionCullingRoom end", false);
    }


    /// <summary>
    /// Creates 2D loading boxes for the target room's products that have no 2D object yet, and
    /// attaches them to their room. isSuccess decides whether, in 2D mode, isBeginLoadSuDa is set
    /// at the end. LoadQuickCopy passes true; LoadQuickCopyOtherObject3D passes false.
    /// </summary>
    public void Load2DQuickCopyShowRoom(bool isSuccess)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Load2DQuickCopyShowRoom start", false);
        GroupController.Instance.setGroupLevel2D();//设置产品的层级
        if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
        {
            #region 创建普通家具和加载窗户数据
            foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (proDto == null)
                {
                    continue;
                }
                if (proDto.RoomDtoGuid != null)
                {
                    // This is a substring test on rayRoom, not an equality test. An equal GUID
                    // passes, and so does an empty RoomDtoGuid, because any string contains "".
                    if (!rayRoom.Contains(proDto.RoomDtoGuid))
                    {
                        continue;
                    }
                }

                if (proDto.DeleteStatus == ShareMethods.ProductDelState)
                {
                    continue;
                }
                if(proDto.wallGUID != null && proDto.wallGUID.Length > 5)
                {
                    // Products tied to a floor or ceiling surface lose that wall GUID before their
                    // 2D box is created.
                    if (proDto.wallGUID.Contains("Floor") || proDto.wallGUID.Contains("Ceil")){
                        proDto.wallGUID = "";
                    }
                }
                
                // Products that already have a 2D object are skipped, so calling this again does
                // not create duplicates.
                if (ShareMethods.GetProductGObj(proDto.gUID) != null)
                {
                    continue;
                }
                Products proInfo = CSencesController.Instance.fnGetProducts(proDto.productID);
                // When the catalogue has no entry, no box is created, but the product is still
                // attached to its room below.
                if (proInfo != null)
                {
                    DownloadManage.downloadManage.downloadButtonImageUrl(proInfo.ButtonImageUrl, proInfo);
                    // Categories that exist only in 3D get no 2D box.
                    if (!ShareMethods.shareMethods.isOnlyCreateIn3D(proDto.categoryID))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(proDto, proInfo, false);
                    }
                }
                if (proDto.RoomDtoGuid != null && proDto.RoomDtoGuid != "")
                {
                    RoomDto room = ShareMethods.GetRoomDtoDataByGUID(proDto.RoomDtoGuid);
                    if (room != null)
                    {
                        CHouse2D.cHouse2D.SetProductInRoomByGUID(proDto.gUID, room.gUID);
                    }
                }
            }
            #endregion
        }
        ShareMethods.shareMethods.AddLogStrMessage("Load2DQuickCopyShowRoom one", false);
        //全部创建完成后
        if (isSuccess && ! ShareMethods.is3D)//创建成功了
        {
            ShareMethods.shareMethods.isBeginLoadSuDa = true; 
        }
        ShareMethods.shareMethods.AddLogStrMessage("Load2DQuickCopyShowRoom end", false);
    }

    /// <summary>
    /// Picks the object to select in 2D. When groupMaxDto lists products, the first listed product
    /// with a 2D object is used. If none has one, the method returns without selecting anything and
    /// does not fall back to the room's other groups.
    /// </summary>
    public void CurrentChoose2DProduct()
    {
        if(groupMaxDto.Products != null && groupMaxDto.Products.Length > 0)
        {
            string[] productEachValues = groupMaxDto.Products.Split(',');
            foreach (string item in productEachValues)
            {
                GameObject pro2dGUID = ShareMethods.GetProductGObj(item);
                if (pro2dGUID != null)
                {
                    DrawRoomScript.drawRoomScript.ontapGObj = pro2dGUID;
                    DrawRoomScript.drawRoomScript.currentChooseProduct = pro2dGUID;
                    return;
                }
            }
            return;
        }
        // Fallback: the first live group of the room with a non-empty Products string whose first
        // product has a 2D object. A group whose first product has no object leaves both fields
        // null and the search goes on.
        RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
        foreach (HouseGroupProduct item in ShareMethods.currentProgramData.groupProductList)
        {
            if (item == null)
            {
                continue;
            }
            if (item.DeleteStatus == ShareMethods.ProductDelState)
            {
                continue;
            }
            if (item.RoomDtoGUID != curRoom.gUID)
            {
                continue;
            }
            if (item.Products == null || item.Products.Length <= 0)
            {
                continue;
            }
            string[] productEachValues = item.Products.Split(',');
            if (productEachValues.Length > 0)
            {
                DrawRoomScript.drawRoomScript.ontapGObj = ShareMethods.GetProductGObj(productEachValues[0]);
                DrawRoomScript.drawRoomScript.currentChooseProduct = ShareMethods.GetProductGObj(productEachValues[0]);
                if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 3D counterpart of CurrentChoose2DProduct, with the same order and early returns, setting
    /// only CHouse3D's current product.
    /// </summary>
    public void CurrentChoose3DProduct()
    {
        if (groupMaxDto.Products != null && groupMaxDto.Products.Length > 0)
        {
            string[] productEachValues = groupMaxDto.Products.Split(',');
            foreach (string item in productEachValues)
            {
                GameObject pro3dGUID = ShareMethods.GetProduct3DGObj(item);
                if (pro3dGUID != null)
                {
                    CHouse3D.cHouse3D.currentChooseProduct = pro3dGUID;
                    return;
                }
            }
            return;
        }
        RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
        foreach (HouseGroupProduct item in ShareMethods.currentProgramData.groupProductList)
        {
            if (item == null)
            {
                continue;
            }
            if (item.DeleteStatus == ShareMethods.ProductDelState)
            {
                continue;
            }
            if (item.RoomDtoGUID != curRoom.gUID)
            {
                continue;
            }
            if (item.Products == null || item.Products.Length <= 0)
            {
                continue;
            }
            string[] productEachValues = item.Products.Split(',');
            if (productEachValues.Length > 0)
            {
                CHouse3D.cHouse3D.currentChooseProduct = ShareMethods.GetProduct3DGObj(productEachValues[0]);
                if (CHouse3D.cHouse3D.currentChooseProduct != null)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Builds or repositions the 3D objects of the target room's products. isCreateOther false
    /// skips the categories that exist only in 3D; the later call from LoadQuickCopyOtherObject3D
    /// passes true, after QuickCopyShowroomChangeComplete has placed them. beginLoadSuDa decides
    /// whether isBeginLoadSuDa is set at the end.
    /// </summary>
    public IEnumerator Load3DQuickCopyShowRoom(bool isCreateOther, bool beginLoadSuDa)
    {
        // Waits one frame before doing any work, so the caller's synchronous steps finish first.
        yield return 0;
        ShareMethods.shareMethods.AddLogStrMessage("Load3DQuickCopyShowRoom start", false);
        // The room is looked up again by rayRoom because the coroutine may run after the layout
        // object was replaced.
        RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
        #region 更新当前房间信息
        // Every product GUID listed in a group of this room is added to the room's list once, and
        // its data is moved to the room. Group membership then counts for the room even for
        // products that came in without a room entry.
        foreach (HouseGroupProduct itemProduct in ShareMethods.currentProgramData.groupProductList)
        {
            if (itemProduct == null)
            {
                continue;
            }
            if (!itemProduct.RoomDtoGUID.Contains(currentRoom.gUID))
            {
                continue;
            }
            if (itemProduct.Products == null || itemProduct.Products.Split(',').Length == 0)
            {
                continue;
            }
            string[] proGuids = itemProduct.Products.Split(',');
            foreach (string item in proGuids)
            {
                if (!currentRoom.RoomProductDtoGUIDList.Contains(item))
                {
                    currentRoom.RoomProductDtoGUIDList.Add(item);
                }
                RoomProductDto proPro = ShareMethods.GetProductDataByGUID(item);
                if (proPro != null)
                {
                    proPro.RoomDtoGuid = currentRoom.gUID;
                }
            }
        }
        #endregion
        ShareMethods.shareMethods.AddLogStrMessage("Load3DQuickCopyShowRoom one", false);
        GroupController.Instance.setGroupLevel3D();//设置产品的层级
        ShareMethods.shareMethods.AddLogStrMessage("Load3DQuickCopyShowRoom two", false);
        #region 创建家具
        foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (proDto == null)
            {
                continue;
            }
            if (proDto.DeleteStatus == ShareMethods.ProductDelState)
            {
                continue;
            }
            // With isCreateOther false, categories that exist only in 3D are skipped. Their
            // position is not final until the completion step snaps them to a wall.
            bool isDownLoadProduct = false;
            if (!isCreateOther)
            {
                isDownLoadProduct = ShareMethods.shareMethods.isOnlyCreateIn3D(proDto.categoryID);//居中镜子类型不作点击
            }

            if (isDownLoadProduct)
            {
                continue;//是镜子居中类型
            }
            if (proDto.RoomDtoGuid == null || !proDto.RoomDtoGuid.Contains(currentRoom.gUID))
            {
                continue;
            }
            #region 加载本地3D物体
            // A product that already has a 3D object is moved under its parent group's 3D node,
            // which is created if it is missing. Its local position comes from coordinate and
            // marginFloor. Example: coordinate "250_-100", marginFloor 80 and exceptNum N give
            // (250/N, 80/N, -100/N).
            if (ShareMethods.GetProduct3DGObj(proDto.gUID) != null)//如果3d场景中有这件产品
            {
                GameObject product3DGObj = ShareMethods.GetProduct3DGObj(proDto.gUID);
                HouseGroupProduct parentGroup = null;
                HouseGroupProduct firstLevel;
                GroupController.Instance.GetProductInGroupAndLevel1Group(proDto.gUID, out parentGroup, out firstLevel);
                if (parentGroup != null)
                {
                    if (GroupController.Instance.getGroupNodeObjIn3D(parentGroup.GUID) == null)
                    {
                        GroupController.Instance.addGroupParentNodeIn3D(parentGroup);
                    }
                    GameObject groupObj = GroupController.Instance.getGroupNodeObjIn3D(parentGroup.GUID);
                    product3DGObj.transform.parent = groupObj.transform;
                    string[] coordinateStr = proDto.coordinate.Split('_');
                    product3DGObj.transform.localPosition = new Vector3(float.Parse(coordinateStr[0]) / ShareMethods.exceptNum, (float)proDto.marginFloor / ShareMethods.exceptNum, float.Parse(coordinateStr[1]) / ShareMethods.exceptNum);
                }
            }
            #endregion
            else
            {
                Products proInfo = CSencesController.Instance.fnGetProducts(proDto.productID);
                #region 替换新的模型和模型贴图
                // Before the 3D box is created, the catalogue entry is made to match the stored
                // model and makeup. If ModelID differs from the first model, that model is
                // replaced by the one for ModelID with a single makeup from MakeupID. Otherwise
                // the makeup list is replaced only when its first ID differs and MakeupID parses
                // to a non-zero number.
                if (proInfo.ModelList.Count > 0)
                {
                    if (proInfo.ModelList[0].ID != proDto.ModelID)
                    {
                        ProductModels tempModelDto = CSencesController.Instance.fnGetProductModels(proDto.ModelID);
                        tempModelDto.ModelMakeUPList = new List<ProductModelTextures>();
                        tempModelDto.ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(proDto.MakeupID));
                        proInfo.ModelList[0] = tempModelDto;
                    }
                    else
                    {
                        if (proInfo.ModelList[0].ModelMakeUPList.Count > 0 && proInfo.ModelList[0].ModelMakeUPList[0].ID != proDto.MakeupID)
                        {
                            if (int.Parse(proDto.MakeupID) != 0)
                            {
                                proInfo.ModelList[0].ModelMakeUPList.Clear();
                                proInfo.ModelList[0].ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(proDto.MakeupID));
                            }
                        }
                    }
                }
                #endregion
                // Products of the shiPin sort are recorded by GUID, one entry each, so
                // LoadQuickCopyOtherObject3D can refresh their height once loading ends.
                if(proInfo.proSort == ProduceSortList.defaultShiPinID)//是饰品
                {
                    if (!ShareMethods.shareMethods.willDownloadedShiPin.ContainsKey(proDto.gUID))
                    {
                        ShareMethods.shareMethods.willDownloadedShiPin.Add(proDto.gUID, proInfo);
                    }
                }
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(proDto, proInfo);
            }
        }
        #endregion

        ShareMethods.shareMethods.AddLogStrMessage("Load3DQuickCopyShowRoom three", false);
        //如果不是套装
        if (groupMaxDto.Products != null && groupMaxDto.Products.Length > 0)
        {
            string[] productEachValues = groupMaxDto.Products.Split(',');
            foreach (string item in productEachValues)
            {
                GameObject pro3dGUID = ShareMethods.GetProduct3DGObj(item);
                if (pro3dGUID != null)
                {
                    CHouse3D.cHouse3D.currentChooseProduct = pro3dGUID;
                    break;
                }

            }
        }
        else
        {
            RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
            foreach (HouseGroupProduct item in ShareMethods.currentProgramData.groupProductList)
            {
                if (item == null)
                {
                    continue;
                }
                if (item.DeleteStatus == ShareMethods.ProductDelState)
                {
                    continue;
                }
                if (item.RoomDtoGUID != curRoom.gUID)
                {
                    continue;
                }
                if(item.Products == null || item.Products.Length <= 0)
                {
                    continue;
                }
                string[] productEachValues = item.Products.Split(',');
                if (productEachValues.Length > 0)
                {
                    GameObject pro3dGUID = ShareMethods.GetProduct3DGObj(productEachValues[0]);
                    if (pro3dGUID != null)
                    {
                        CHouse3D.cHouse3D.currentChooseProduct = pro3dGUID;
                        break;
                    }
                }
            }
        }

        if (beginLoadSuDa)
        {
            ShareMethods.shareMethods.isBeginLoadSuDa = true;
        }
        ShareMethods.shareMethods.AddLogStrMessage("Load3DQuickCopyShowRoom end", false);
    }


    /// <summary>
    /// 快速替换展厅
    /// </summary>
    public void QuickCopyShowroomChangeComplete()
    {

        // Runs once per load: the guard returns when no load is pending, and the flag is cleared
        // right away so a second call returns too.
        if (!isFastLoad)
        {
            return;
        }
        CUserInterface.fnSetLoading("1");
        ShareMethods.shareMethods.AddLogStrMessage("QuickCopyShowroomChangeComplete start", false);
        isFastLoad = false;

        RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
        // The 2D node of groupMaxDto is the frame for the offsets stored in
        // RoomGroupProductDtoList and the boDaXian point records. Without it, nothing is placed.
        GameObject groupObjIn2D = GroupController.Instance.getGroupNodeObjIn2D(groupMaxDto.GUID);
        List<string> successPro = new List<string>();
        List<string> noSuccessPro = new List<string>();

        #region 设置相关坐标
        // Categories that are not 3D-only count as loaded as they are. 3D-only products are placed
        // from their group offset and then snapped to a wall, or dropped.
        foreach (RoomProductDto item in roomGroupDto.groupProList)
        {
            if (ShareMethods.shareMethods.isOnlyCreateIn3D(item.categoryID))
            {
                RoomGroupProductDto proPro = null;
                // The placement record is matched by GUID. This still works after the rename
                // because ChangeCurDataGroupAroundGUID rewrote the product GUIDs and these records
                // together.
                foreach (RoomGroupProductDto dto in roomGroupDto.RoomGroupProductDtoList)
                {
                    if (dto.GUID == item.gUID)
                    {
                        proPro = dto;
                        break;
                    }
                }
                // With no placement record or no group node, the product goes into neither the
                // loaded list nor the not-loaded list.
                if (proPro != null)
                {
                    if (groupObjIn2D != null)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("QuickCopyShowroomChangeComplete 11111", false);
                        // The group-local offset is mapped to world space through the group node,
                        // then into houseAnchor space. The group's z rotation is added to the
                        // angle; for example, 30 degrees in a group turned 90 degrees gives 120.
                        Vector3 point = groupObjIn2D.transform.TransformPoint(new Vector3((float)proPro.x, (float)proPro.y, 0));
                        point = GlobalObject.houseAnchor.transform.InverseTransformPoint(point);
                        item.coordinate = point.x.ToString() + "_" + point.y.ToString();
                        item.angle = item.angle + groupObjIn2D.transform.localEulerAngles.z;

                        //获取线段
                        string[] strSizeNum = item.realSize.Split('_');
                        float productWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strSizeNum[0]);
                        float productHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strSizeNum[1]);
                        List<Vector2> productFourPoints;
                        productFourPoints = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((productWidth / ShareMethods.furnitureScale), (productHeight / ShareMethods.furnitureScale), new Vector2(point.x, point.y), Mathf.PI / 180 * item.angle);
                        Vector2 lineBeginPoint = new Vector2((productFourPoints[0].x + productFourPoints[1].x) / 2, (productFourPoints[0].y + productFourPoints[1].y) / 2);
                        Vector2 lineEndPoint = new Vector2((productFourPoints[2].x + productFourPoints[3].x) / 2, (productFourPoints[2].y + productFourPoints[3].y) / 2);
                        Vector2 extendLineEndPointPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(lineBeginPoint, lineEndPoint, 10000);

                        bool isSuccessList = false;
                        Products curIetmProduct = CSencesController.Instance.fnGetProducts(item.productID);
                        // Products of these sorts count as loaded where they are, without looking
                        // for a wall.
                        if (curIetmProduct.proSort == ProduceSortList.defaultTianHuaBanID || curIetmProduct.proSort == ProduceSortList.defaultXiDingDengID || curIetmProduct.proSort == ProduceSortList.defaultDiaoDengID || curIetmProduct.proSort == ProduceSortList.defaultDiaoDing || curIetmProduct.proSort == ProduceSortList.defaultZhengQiang || curIetmProduct.proSort == ProduceSortList.defaultLiang)
                        {
                            successPro.Add(item.productID);
                        }
                        else
                        {
                            if (currentRoom != null)
                            {
                                // For each wall, the face that lies inside the room is chosen:
                                // corners 2 and 3 when the room is on the left, 0 and 1 when it is
                                // on the right. The right side wins if both match. The first face
                                // crossed by the ray from lineEndPoint decides the placement.
                                foreach (string item1 in currentRoom.WallGUIDList)
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("QuickCopyShowroomChangeComplete 22222", false);
                                    RoomWallDto curDto = ShareMethods.GetWallDataByGUID(item1);
                                    if (curDto != null)
                                    {
                                        RoomPointDto beginPoint = null;
                                        RoomPointDto endPoint = null;
                                        ShareMethods.GetWallBeginAndEndPoint(curDto, out beginPoint, out endPoint);
                                        if (beginPoint != null && endPoint != null)
                                        {
                                            Vector2 wallBeginPoint = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                                            Vector2 wallEndPoint = new Vector2((float)endPoint.x, (float)endPoint.y);

                                            RoomDto leftDto = null;
                                            RoomDto rightDto = null;
                                            ShareMethods.Get2DWallMeshInRoom(curDto, out leftDto, out rightDto);
                                            Vector2[] wallCorner2D = DrawRoomScript.drawRoomScript.shareMathD.getp(wallBeginPoint, wallEndPoint, curDto.thickness);
                                            Vector2 p2 = default(Vector2);
                                            Vector2 p3 = default(Vector2);
                                            if (leftDto != null && leftDto.gUID == currentRoom.gUID)
                                            {
                                                p2 = wallCorner2D[2];
                                                p3 = wallCorner2D[3];
                                            }
                                            if (rightDto != null && rightDto.gUID == currentRoom.gUID)
                                            {
                                                p2 = wallCorner2D[0];
                                                p3 = wallCorner2D[1];
                                            }
                                            
                                            if (DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(lineEndPoint, extendLineEndPointPoint, p2, p3))
                                            {
                                                // On a hit, the product moves to the crossing point
                                                // on the wall face and takes the face's angle and
                                                // wall GUID, then the wall loop stops.
                                                Vector2 interSectionPoint = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(lineEndPoint, extendLineEndPointPoint, p2, p3);
                                                #region 赋值坐标、和角度属性
                                                item.wallGUID = curDto.gUID;
                                                item.coordinate = interSectionPoint.x.ToString() + "_" + interSectionPoint.y.ToString();
                                                
                                                item.angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(p2, p3);
                                                isSuccessList = true;
                                                #endregion
                                                successPro.Add(item.productID);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // When no face is crossed, or the room is missing, the product is
                            // marked deleted and reported as not loaded.
                            if (!isSuccessList)
                            {
                                item.DeleteStatus = ShareMethods.ProductDelState;
                                noSuccessPro.Add(item.productID);
                            }
                        }
                    }
                }
            }
            else
            {
                successPro.Add(item.productID);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("QuickCopyShowroomChangeComplete one", false);
        // Each boDaXian point is moved by its record with the same GUID. The record's group-local
        // offset is mapped through the group node into BoDaXianParent_2D space. Without a group
        // node the point keeps its old values, and the inner loop still stops at the first match.
        foreach (RoomGroupBoDaXianDto item in roomGroupDto.RoomGroupBoDaXianDtoList)
        {
            foreach (BoDaXianPointDto boDaXianItem in item.boDaXian.BoDaXianPoints)
            {
                foreach (RoomGroupBoDaXianPointDto pointItem in item.RoomGroupBoDaXianPointDtoList)
                {
                    if (boDaXianItem.GUID == pointItem.GUID)
                    {
                        if (groupObjIn2D != null)
                        {
                            Vector3 point = groupObjIn2D.transform.TransformPoint(new Vector3((float)pointItem.x, (float)pointItem.y, 0));
                            point = GlobalObject.BoDaXianParent_2D.transform.InverseTransformPoint(point);
                            boDaXianItem.X = point.x;
                            boDaXianItem.Y = point.y;
                        }
                        break;
                    }
                }
            }
        }
        #endregion
        #region 
        // In 3D the rest of the room is built by a coroutine. In 2D the overlays from
        // CreateOcclusionCullingRoom are removed and the view switches through Goto3DClickDown.
        if (ShareMethods.is3D)
        {
            StartCoroutine(LoadQuickCopyOtherObject3D());
            //快速替换展厅 - 二维（三维）创建数据（主线） 结束
            CSencesController.Instance.fnTwoClickCloseIOSUI("3");
        }
        else
        {
            GameObject curRoomCulling = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "RoomOcclusionCulling");
            if (curRoomCulling != null)
            {
                Destroy(curRoomCulling);
            }
            CSencesController.Instance.fnTwoClickCloseIOSUI("2");
            DrawRoomScript.drawRoomScript.Goto3DClickDown();
        }
        #endregion

        // Each list is joined with commas, with no comma after the last item. Example:
        // ["p1","p2","p3"] gives "p1,p2,p3", and ["p1"] gives "p1". An empty list leaves its field
        // unset.
        QuickCopyShowRoomDto quickCopyShowRoomDto = new QuickCopyShowRoomDto();

        for (int i = 0; i < successPro.Count; i++)
        {
            if (successPro.Count - 1 == i)
            {
                quickCopyShowRoomDto.LoadedProduct += successPro[i];
            }
            else
            {
                quickCopyShowRoomDto.LoadedProduct = quickCopyShowRoomDto.LoadedProduct + successPro[i] + ",";
            }

        }
        for (int i = 0; i < noSuccessPro.Count; i++)
        {
            if (noSuccessPro.Count - 1 == i)
            {
                quickCopyShowRoomDto.NoLoadedProduct += noSuccessPro[i];
            }
            else
            {
                quickCopyShowRoomDto.NoLoadedProduct = quickCopyShowRoomDto.NoLoadedProduct + noSuccessPro[i] + ",";
            }

        }
        for (int i = 0; i < LoadedGroups.Count; i++)
        {
            if (LoadedGroups.Count - 1 == i)
            {
                quickCopyShowRoomDto.LoadedGroup += LoadedGroups[i];
            }
            else
            {
                quickCopyShowRoomDto.LoadedGroup = quickCopyShowRoomDto.LoadedGroup + LoadedGroups[i] + ",";
            }
        }
        // The report pairs the target room with the room GUID the set carried, and is sent as
        // JSON. The layout is then saved with the final coordinates and delete states.
        quickCopyShowRoomDto.RoomGUID = currentRoom.gUID;
        quickCopyShowRoomDto.OldRoomGUID = OldRoomGUID;
        string jsonValue = JsonConvert.SerializeObject(quickCopyShowRoomDto);
        CSencesController.Instance.fnQuickCopyShowroomLoadAllComplete(jsonValue);
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        DrawLineTo2D.current.isGroupAndShowDeleteBtn = true;
        ShareMethods.shareMethods.AddLogStrMessage("QuickCopyShowroomChangeComplete end", false);
    }

    /// <summary>
    /// Queues 2D work for the target room: loading boxes for live doors, windows and holes, button
    /// images for the wall trims, yaoXian, floor texture and boDaXian, and the boDaXian objects
    /// themselves. Deleted walls and items are skipped.
    /// </summary>
    private void LoadQuickCopyOtherObject2D()
    {
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopyOtherObject2D start", false);
        RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
        //创建窗户门洞腰线踢脚线
        #region 
        foreach (string item in currentRoom.WallGUIDList)
        {
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(item);
            if (wall.DeleteStatus == ShareMethods.ProductDelState)
            {
                continue;
            }
            if (wall.WallDoorList != null && wall.WallDoorList.Count > 0)
            {
                for (int i = 0; i < wall.WallDoorList.Count; i++)
                {
                    if (wall.WallDoorList[i].DeleteStatus == ShareMethods.ProductDelState)
                    {
                        continue;
                    }
                    Products doorPro = CSencesController.Instance.fnGetProducts(wall.WallDoorList[i].doorProductID);
                    DownloadManage.downloadManage.downloadButtonImageUrl(doorPro.ButtonImageUrl, doorPro);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(wall.WallDoorList[i], null, null, doorPro);
                }
            }
            if (wall.WallWindowList != null && wall.WallWindowList.Count > 0)
            {
                for (int i = 0; i < wall.WallWindowList.Count; i++)
                {
                    if (wall.WallWindowList[i].DeleteStatus == ShareMethods.ProductDelState)
                    {
                        continue;
                    }
                    Products windowPro = CSencesController.Instance.fnGetProducts(wall.WallWindowList[i].doorProductID);
                    DownloadManage.downloadManage.downloadButtonImageUrl(windowPro.ButtonImageUrl, windowPro);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, wall.WallWindowList[i], null, windowPro);
                }
            }
            if (wall.WallHoleList != null && wall.WallHoleList.Count > 0)
            {
                for (int i = 0; i < wall.WallHoleList.Count; i++)
                {
                    if (wall.WallHoleList[i].DeleteStatus == ShareMethods.ProductDelState)
                    {
                        continue;
                    }
                    Products holePro = CSencesController.Instance.fnGetProducts(wall.WallHoleList[i].doorProductID);
                    DownloadManage.downloadManage.downloadButtonImageUrl(holePro.ButtonImageUrl, holePro);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, wall.WallHoleList[i], holePro);
                }
            }
            // For the dingXian and tiJiaoXian IDs on both faces, only the button image is fetched;
            // no object is created here.
            if (wall.WallMeshADingXianID != null && wall.WallMeshADingXianID.Length > 0)
            {
                Products pro = CSencesController.Instance.fnGetProducts(wall.WallMeshADingXianID);
                if (pro != null)
                {
                    DownloadManage.downloadManage.downloadButtonImageUrl(pro.ButtonImageUrl, pro);
                }

            }
            if (wall.WallMeshBDingXianID != null && wall.WallMeshBDingXianID.Length > 0)
            {
                Products pro = CSencesController.Instance.fnGetProducts(wall.WallMeshBDingXianID);
                if (pro != null)
                {
                    DownloadManage.downloadManage.downloadButtonImageUrl(pro.ButtonImageUrl, pro);
                }

            }
            if (wall.WallMeshATiJiaoXianID != null && wall.WallMeshATiJiaoXianID.Length > 0)
            {
                Products pro = CSencesController.Instance.fnGetProducts(wall.WallMeshATiJiaoXianID);
                if (pro != null)
                {
                    DownloadManage.downloadManage.downloadButtonImageUrl(pro.ButtonImageUrl, pro);
                }

            }
            if (wall.WallMeshBTiJiaoXianID != null && wall.WallMeshBTiJiaoXianID.Length > 0)
            {
                Products pro = CSencesController.Instance.fnGetProducts(wall.WallMeshBTiJiaoXianID);
                if (pro != null)
                {
                    DownloadManage.downloadManage.downloadButtonImageUrl(pro.ButtonImageUrl, pro);
                }

            }
            if (wall.YaoXianList != null && wall.YaoXianList.Count > 0)
            {
                for (int i = 0; i < wall.YaoXianList.Count; i++)
                {
                    if (wall.YaoXianList[i].DeleteStatus == ShareMethods.ProductDelState)
                    {
                        continue;
                    }
                    Products yaoXianPro = CSencesController.Instance.fnGetProducts(wall.YaoXianList[i].YaoXianTex.ProductID);
                    DownloadManage.downloadManage.downloadButtonImageUrl(yaoXianPro.ButtonImageUrl, yaoXianPro);
                    Products yaoXianWallPro = CSencesController.Instance.fnGetProducts(wall.YaoXianList[i].WallTex.ProductID);
                    if (yaoXianWallPro != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(yaoXianWallPro.ButtonImageUrl, yaoXianWallPro);
                    }
                }
            }
        }
        #endregion
        //创建地面顶面
        #region 
        Products floorTexPro = CSencesController.Instance.fnGetProducts(currentRoom.floorTextureID);
        // The floor box is created only when the floor product has a download URL.
        if (floorTexPro.FloorTexturedownloadURL != null && floorTexPro.FloorTexturedownloadURL.Length > 0)
        {
            DownloadManage.downloadManage.downloadButtonImageUrl(floorTexPro.ButtonImageUrl, floorTexPro);
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBoxIn2D(currentRoom);
        }
        #endregion
        //创建波打线
        #region 
        if (currentRoom.BoDaXianList != null && currentRoom.BoDaXianList.Count > 0)
        {
            foreach (BoDaXianDto item in currentRoom.BoDaXianList)
            {
                if (item.DeleteStatus == ShareMethods.ProductDelState)
                {
                    continue;
                }
                //波打线贴图
                Products boDaXianPro = CSencesController.Instance.fnGetProducts(item.BoDaXianTex.ProductID);
                if (boDaXianPro != null)
                {
                    DownloadManage.downloadManage.downloadButtonImageUrl(boDaXianPro.ButtonImageUrl, boDaXianPro);
                }
                //地面贴图 图集
                Products floorPro = CSencesController.Instance.fnGetProducts(item.FloorTex.ProductID);
                if (floorPro != null)
                {
                    DownloadManage.downloadManage.downloadButtonImageUrl(floorPro.ButtonImageUrl, floorPro);
                }
                #region 创建波打线数据
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(item);
                #endregion
            }
        }
        #endregion
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopyOtherObject2D end", false);
    }


    /// <summary>
    /// Builds the 3D parts of the room that the first pass left out. It runs the 3D product pass
    /// with isCreateOther true, then waits for wall and then ceiling and floor textures. After that
    /// it starts doors and windows, waits for custom images one at a time, and rebuilds trims,
    /// yaoXian, boDaXian and shiPin heights.
    /// </summary>
    private IEnumerator LoadQuickCopyOtherObject3D()
    {
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopyOtherObject3D start", false);
        RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
        //赋值当前房间的产品数据
        StartCoroutine(Load3DQuickCopyShowRoom(true, !isRestoring));
        // false keeps the 2D pass from setting isBeginLoadSuDa; here that depends only on the 3D
        // pass above.
        Load2DQuickCopyShowRoom(false);
        #region 设置当前房间内墙的贴图
        List<RoomWallDto> wallDtoCurrentRoom = new List<RoomWallDto>();
        // Only walls with DeleteStatus 0 have their textures set.
        foreach (string item in currentRoom.WallGUIDList)
        {
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(item);
            if (wallDto != null && wallDto.DeleteStatus == 0)
            {
                wallDtoCurrentRoom.Add(wallDto);
            }
        }
        // The textures are applied one after another: each yield return waits until that coroutine
        // has finished.
        yield return StartCoroutine(DrawRoomScript.drawRoomScript.SetAllWallTexture(wallDtoCurrentRoom));
        #endregion
        //设置该房间地板和顶面的贴图
        yield return StartCoroutine(DrawRoomScript.drawRoomScript.SetAllCeilAndFloorTexture());
        
        #region 创建窗户门洞腰线踢脚线
        List<RoomWallDto> cAllWalls = ShareMethods.shareMethods.getCurrentRoomAllWallData(currentRoom);
        if (cAllWalls != null)
        {
            // Door, window and hole objects are started as separate coroutines without waiting for
            // them. Custom images on a wall are awaited one at a time before that wall's trims and
            // yaoXian are rebuilt.
            for (int i = 0; i < cAllWalls.Count; i++)
            {
                if (cAllWalls[i].WallDoorList != null && cAllWalls[i].WallDoorList.Count > 0)
                {
                    #region 加载门
                    for (int j = 0; j < cAllWalls[i].WallDoorList.Count; j++)
                    {
                        RoomWallDoorDto door = cAllWalls[i].WallDoorList[j];
                        #region 获取门的数据
                        if (door.DeleteStatus != ShareMethods.ProductDelState)
                        {
                            // 异步调用该代码 
                            Products doorPro = CSencesController.Instance.fnGetProducts(door.doorProductID);
                            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(door, null, doorPro));
                        }
                        #endregion
                    }
                    #endregion
                }
                if (cAllWalls[i].WallWindowList != null && cAllWalls[i].WallWindowList.Count > 0)
                {
                    #region 加载窗户
                    for (int j = 0; j < cAllWalls[i].WallWindowList.Count; j++)
                    {
                        RoomWallWindowDto window = cAllWalls[i].WallWindowList[j];
                        #region 获取窗户的数据
                        if (window.DeleteStatus != ShareMethods.ProductDelState)
                        {
                            // 异步调用该代码 
                            Products windowPro = CSencesController.Instance.fnGetProducts(window.doorProductID);
                            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, window, windowPro));
                        }
                        #endregion
                    }
                    #endregion
                }
                ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopyOtherObject3D one_" + i, false);
                if (cAllWalls[i].WallHoleList != null && cAllWalls[i].WallHoleList.Count > 0)
                {
                    #region 加载门洞
                    for (int j = 0; j < cAllWalls[i].WallHoleList.Count; j++)
                    {
                        RoomWallHoleDto hole = cAllWalls[i].WallHoleList[j];
                        #region 获取门洞的数据
                        if (hole.DeleteStatus != ShareMethods.ProductDelState)
                        {
                            // 异步调用该代码 
                            Products windowPro = CSencesController.Instance.fnGetProducts(hole.doorProductID);
                            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(hole, windowPro, null));
                        }
                        #endregion
                    }
                    #endregion
                }
                foreach (HouseUsedCustomImage item in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (item.State != ShareMethods.ProductDelState)
                    {
                        if (item.WallGUID == cAllWalls[i].gUID && item.gUID != null && item.gUID.Length > 5)
                        {
                            yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(item, true));
                        }
                    }
                }
                #region 设置踢脚线和顶线
                // The trims are rebuilt from the ID and height fields that LoadQuickCopy wrote on
                // each face.
                GameObject wall3DGObj = ShareMethods.GetWall3DGObj(cAllWalls[i]);
                CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(cAllWalls[i], wall3DGObj);
                #endregion
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(cAllWalls[i]);//设置贴腰线
            }
        }
        #endregion
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopyOtherObject3D two", false);
        #region 设置花边等模型
        ShareMethods.shareMethods.AddLogStrMessage("Go3D HouseUsedCustomImage", false);
        // A second pass covers custom images whose WallGUID contains the room GUID, such as the
        // room's floor and ceiling images.
        foreach (HouseUsedCustomImage item in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (item.State != ShareMethods.ProductDelState)
            {
                if (item.WallGUID.Contains(currentRoom.gUID))
                {
                    yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(item, true));
                }

            }
        }
        #endregion

        #region 设置波打线
        DrawRoomScript.drawRoomScript.createCurrentRoomBoDaXian(currentRoom);
        #endregion
        #region 刷新产品高度
        // Every shiPin registered during the 3D product pass has its height or bedding refreshed.
        if (ShareMethods.shareMethods.willDownloadedShiPin != null && ShareMethods.shareMethods.willDownloadedShiPin.Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度", false);
            foreach (string item in ShareMethods.shareMethods.willDownloadedShiPin.Keys)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.setShiPinHeightOrBedding(ShareMethods.shareMethods.willDownloadedShiPin[item], item);
            }
            ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度 end", false);
        }
        #endregion
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopyOtherObject3D end", false);
    }


    /// <summary>
    /// Passes the JSON straight to groupDownloadCreateQuickObj.
    /// </summary>
    public void CreateUseSingleGroup(string jsonvalue)
    {
        DownloadAndCreateAssect.downloadAndCreateAssect.groupDownloadCreateQuickObj(jsonvalue);
    }

    /// <summary>
    /// 意义的作用 是因为产品加载出来的时候，GUID全是新的，所以需要对加载出来的GUID进行还原，
    /// 1无非就是怕以前家里的GUID和样板房的产品在后台成套信息上产生冲突
    /// 2对于底层数据来说是重做，因为成套里的数据 都在产品数据里面了
    /// 1套装GUID ，2产品GUID，3波打线点GUID，4贴图点GUID
    /// 以前的guid 需要不同样，新产生的guid不能和旧的重复
    /// </summary>
    /// <param name="roomGroupDto"></param>
    private void ChangeCurDataGroupAroundGUID(RoomGroupDto roomGroupDto)
    {

        #region 成套产品的guid
        // Each group gets a new GUID. Example: group "G1" renamed to "N1" changes product
        // GroupGUID "G1" to "N1", child ParentGUID "G1" to "N1", and any key containing "G1", such
        // as "G0_G1", to "G0_N1". The group's own GUID changes last, so the loops still match the
        // old value.
        foreach (HouseGroupProduct curItem in roomGroupDto.groupList)
        {
            System.Guid guid = new System.Guid();
            guid = System.Guid.NewGuid();
            string CurDataGUID = guid.ToString();

            #region

            foreach (RoomProductDto proItem in roomGroupDto.groupProList)
            {
                if (proItem.GroupGUID == curItem.GUID)
                {
                    proItem.GroupGUID = CurDataGUID;
                }
            }
            #endregion
            #region

            foreach (HouseGroupProduct proItem in roomGroupDto.groupList)
            {
                if (proItem.ParentGUID == curItem.GUID)
                {
                    proItem.ParentGUID = CurDataGUID;
                }
                if (proItem.key.Contains(curItem.GUID))
                {
                    proItem.key = proItem.key.Replace(curItem.GUID, CurDataGUID);
                }
            }
            #endregion

            curItem.GUID = CurDataGUID;
        }
        #endregion
        #region 产品guid
        // Each product gets a new GUID, and every reference to it is rewritten: UpProductGUID when
        // equal, the on-product list, BeddingGUID when it contains the old GUID, the placement
        // record, and group Products strings. Example: Products "p1,p2" with p1 renamed to q1
        // becomes "q1,p2".
        foreach (RoomProductDto proItem in roomGroupDto.groupProList)
        {
            System.Guid guid = new System.Guid();
            guid = System.Guid.NewGuid();
            string CurDataGUID = guid.ToString();
            #region

            foreach (RoomProductDto item in roomGroupDto.groupProList)
            {
                if (item.UpProductGUID != null && item.UpProductGUID == proItem.gUID)
                {
                    item.UpProductGUID = CurDataGUID;
                }
                item.replaceOnProductGUIDList(proItem.gUID, CurDataGUID);

                if (item.BeddingGUID != null && item.BeddingGUID.Contains(proItem.gUID))
                {
                    item.BeddingGUID = CurDataGUID;
                }
            }
            #endregion
            #region
            foreach (RoomGroupProductDto item in roomGroupDto.RoomGroupProductDtoList)
            {
                if (item.GUID == proItem.gUID)
                {
                    item.GUID = CurDataGUID;
                }
            }
            #endregion
            #region
            foreach (HouseGroupProduct curItem in roomGroupDto.groupList)
            {
                if (curItem.Products != null && curItem.Products.Length > 0 && curItem.Products.Contains(proItem.gUID))
                {
                    curItem.Products = curItem.Products.Replace(proItem.gUID, CurDataGUID);
                }
            }
            #endregion

            // Set after the inner loops, which compare against the old GUID.
            proItem.gUID = CurDataGUID;
        }
        #endregion
        #region 波打线

        // Each boDaXian and its floor texture get new GUIDs. Each point is renamed together with
        // its matching record in RoomGroupBoDaXianPointDtoList and every wall begin or end that
        // names it, so QuickCopyShowroomChangeComplete can still pair points with records.
        foreach (RoomGroupBoDaXianDto curItem in roomGroupDto.RoomGroupBoDaXianDtoList)
        {
            System.Guid guid = new System.Guid();
            guid = System.Guid.NewGuid();
            string CurDataGUID = guid.ToString();
            curItem.boDaXian.GUID = CurDataGUID;

            guid = new System.Guid();
            guid = System.Guid.NewGuid();
            string CurFloorTexGUID = guid.ToString();
            curItem.boDaXian.FloorTex.GUID = CurFloorTexGUID;
            foreach (BoDaXianPointDto proItem in curItem.boDaXian.BoDaXianPoints)
            {
                guid = new System.Guid();
                guid = System.Guid.NewGuid();
                string CurGUID = guid.ToString();

                #region
                foreach (RoomGroupBoDaXianPointDto item in curItem.RoomGroupBoDaXianPointDtoList)
                {
                    if (proItem.GUID == item.GUID)
                    {
                        item.GUID = CurGUID;
                        break;
                    }
                }
                #endregion

                #region
                foreach (BoDaXianWallDto item in curItem.boDaXian.BoDaXianWalls)
                {
                    if (item.BeginPointGUID == proItem.GUID)
                    {
                        item.BeginPointGUID = CurGUID;
                    }
                    if (item.EndPointGUID == proItem.GUID)
                    {
                        item.EndPointGUID = CurGUID;
                    }
                }
                #endregion
                // The point is renamed last, after every reference to its old GUID has been
                // rewritten.
                proItem.GUID = CurGUID;

            }

        }
        #endregion

    }


    /// <summary>
    /// Undoes a quick load. It stops pending loads, clears what was loaded into the room, brings
    /// back the snapshot and rebuilds the room from it. When rayRoom names no room, only the
    /// completion callback runs and the snapshot is not applied.
    /// </summary>
    public void CancelSuDa()
    {
        // Cleared before anything else, so no step below runs with the flag still set.
        ShareMethods.shareMethods.isBeginLoadSuDa = false;
        RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
        if (currentRoom != null)
        {
            DownloadManage.downloadManage.clearSceneDeleteWaitingLoad();
            // Unity's StopAllCoroutines stops every coroutine started on this component, including
            // the 3D load passes, so they cannot keep building into the room being cleared.
            StopAllCoroutines();
            //删除当前房间内的产品
            ClearChooseRoomAllProduct(currentRoom);
            ShareMethods.shareMethods.cancelURL();
            ShareMethods.currentProgramData = null;
            // The whole layout is replaced by the snapshot from LoadQuickCopy. The room is fetched
            // again because the old reference belongs to the discarded data.
            ShareMethods.currentProgramData = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(oldHouseJson);
            currentRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
            RestoreRoomClearFrontProduct(currentRoom);
        }
        CSencesController.Instance.fnQuickCopyCancleComplete();
    }

    /// <summary>
    /// Rebuilds the room after a cancel. In 3D it runs both 3D passes, with isBeginLoadSuDa left
    /// alone. In every mode it reapplies the 2D floor textures and recreates 2D boxes for the
    /// room's live products. It then reports back and removes any occlusion overlays.
    /// </summary>
    public void RestoreRoomClearFrontProduct(RoomDto room)
    {
        if (ShareMethods.is3D)
        {
            StartCoroutine(Load3DQuickCopyShowRoom(false,false));
            // isRestoring is true only while the next call runs. LoadQuickCopyOtherObject3D reads
            // it synchronously before its first yield, so resetting it on the following line does
            // not affect that call.
            isRestoring = true;
            StartCoroutine(LoadQuickCopyOtherObject3D());
            isRestoring = false;
        }
        StartCoroutine(DrawRoomScript.drawRoomScript.SetAll2DFloorTexture());
        if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
        {

            #region 创建普通家具和加载窗户数据
            foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // As in the 2D load, products with a null RoomDtoGuid are not filtered out
                // here.
                if (proDto.RoomDtoGuid != null && !rayRoom.Contains(proDto.RoomDtoGuid))
                {
                    continue;
                }
                if (proDto.DeleteStatus == ShareMethods.ProductDelState)
                {
                    continue;
                }
                if (proDto.wallGUID != null && proDto.wallGUID.Length > 5)
                {
                    if (proDto.wallGUID.Contains("Floor") || proDto.wallGUID.Contains("Ceil"))
                    {
                        proDto.wallGUID = "";
                    }
                }

                // Products whose 2D object survived the clear are not created again.
                if (ShareMethods.GetProductGObj(proDto.gUID) != null)
                {
                    continue;
                }
                Products proInfo = CSencesController.Instance.fnGetProducts(proDto.productID);
                DownloadManage.downloadManage.downloadButtonImageUrl(proInfo.ButtonImageUrl, proInfo);
                if (!ShareMethods.shareMethods.isOnlyCreateIn3D(proDto.categoryID))
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(proDto, proInfo, false);
                }
                if (proDto.RoomDtoGuid != null && proDto.RoomDtoGuid != "")
                {
                    RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(proDto.RoomDtoGuid);
                    if (curRoom != null)
                    {
                        CHouse2D.cHouse2D.SetProductInRoomByGUID(proDto.gUID, curRoom.gUID);
                    }
                }

            }
            // The cancel report is sent only when the layout has products; its argument marks 3D
            // or 2D mode.
            if (ShareMethods.is3D)
            {
                CSencesController.Instance.fnreturnCancleSingleRoom("3");
            }
            else
            {
                CSencesController.Instance.fnreturnCancleSingleRoom("2");
            }
        }
        // Removes the overlays that CreateOcclusionCullingRoom made in 2D mode, if any exist.
        GameObject curRoomCulling = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "RoomOcclusionCulling");
        if (curRoomCulling != null)
        {
            Destroy(curRoomCulling);
        }
            #endregion
    }
}
