/*
 * Turns the live house layout in ShareMethods.currentProgramData into the JSON that a save sends
 * out. It is a coroutine and has to be run through StartCoroutine, because it yields while
 * screenshots and product lists are produced. On a house with walls it first prunes and inspects
 * the render textures and takes a new capture when needed. It then deep-copies the layout, refills
 * the copy with clones of live entries, measures areas from scene objects, strips deleted entries,
 * gathers products, and hands the serialized copy to the enter-decoration, manual-save or PC
 * autosave receiver. A house without walls skips all of that and sends only a small status object,
 * and both paths wrap their work in diagnosis begin and end logs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DilitechUnityShare;
using System;
using Newtonsoft.Json;

/// <summary>
///  负责画房子相关、保存相关
/// </summary>
public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Coroutine that saves the current house layout. When the house has walls, it makes sure a
    /// preview render exists and builds a cleaned copy of the layout. It serializes that copy and
    /// passes the JSON to the enter-decoration, manual-save or PC autosave path. Houses without
    /// walls go to the empty-house path instead. isMobileAutoSave is read only on the empty-house
    /// path.
    /// </summary>
    public IEnumerator SaveProgramDataToJson(bool isEnterDeco, bool isPCAutoSave = false, bool isMobileAutoSave = false)
    {
        // The caller-start checkpoint is written before any branch. Its matching CallerEndTime
        // checkpoint at the bottom of the method is reached on every path except the clone
        // failure, which leaves through yield break first.
        mySendLogController.createU3DSaveProgramDataToJsonLog(sendLogCheckNum.CallerStartTime, null);
        // callingJson is the state of currentProgramData at entry, serialized once. It is reused
        // unchanged as the calling payload of every AddDiagnosisEndLog call below, so edits made
        // to the layout during this save never show up in it.
        String callingJson = JsonConvert.SerializeObject(ShareMethods.currentProgramData);
        String callingParams = "";
        // targetFunc and targetOS are fixed labels that go with every diagnosis log written by
        // this method, so its begin and end entries can be matched.
        String targetFunc = "SaveProgramDataToJson";
        String targetOS = "U3DEngine";
        // isSuccess starts true. It is turned false only in the clone-failure catch and in the
        // check just before the final end log on the walled path.
        bool isSuccess = true;
        string errorMessage = "";
        string errorType = "";
        // This begin log is paired with exactly one AddDiagnosisEndLog on each way out: the
        // clone-failure catch, the end of the walled path and the end of the empty-house path.
        ShareMethods.shareMethods.AddDiagnosisBeginLog(callingJson, callingParams, targetFunc, targetOS);



        // Only isEnterDeco and isPCAutoSave are written into this message. isMobileAutoSave is not
        // logged anywhere in the method.
        ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin isEnterDeco = " + isEnterDeco + " isPCAutoSave = " + isPCAutoSave, true);

        // Everything from the render handling to the hand-off of the JSON depends on this check.
        // When it is false, the else branch near the end runs instead, and none of the captures,
        // measurements or cleaning steps happen.
        if (ShareMethods.CurrentHouseIsHaveWall())
        {

           ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson HaveWall", true);
            // The walled path logs its StartTime checkpoint with the "HaveWall" tag. The
            // empty-house path logs the same checkpoint with its own message, so the two cases can
            // be told apart in the checkpoint log.
            mySendLogController.createU3DSaveProgramDataToJsonLog(sendLogCheckNum.StartTime, "HaveWall");
            
            // The loading view is switched on here only on iPad, but the clone-failure catch
            // switches it off on every device type.
            if (ShareMethods.curDeviceType == MyDeviceType.iPad)
                CUserInterface.fnSetLoading("1");

            #region 判断并处理渲染图
            for (int i = ShareMethods.currentProgramData.solutionTextures.Count - 1; i >= 0; i--)
            {
                var item_ = ShareMethods.currentProgramData.solutionTextures[i];
                if(item_ != null
                    && !string.IsNullOrEmpty(item_.downLoadUrl)
                    && item_.downLoadUrl.ToLower().StartsWith("file:///var/"))
                {
                    // This edits currentProgramData itself, not a copy. The dropped textures
                    // therefore stay gone after this method returns, whether the save later
                    // succeeds or fails.
                    ShareMethods.currentProgramData.solutionTextures.Remove(item_);
                }
            }

            // These two flags and deleteRender decide which capture, if any, runs in the region
            // below. All three start in the state that means no capture.
            var isReRender = false;  //是否重新渲染  是则截图
            var isPCAutoSaveSignleRender = false;   //是否PC端客户端自动保存 但是 渲染图为单图的情况
            D3ProductScreenshotRelationshipDto deleteRender = null;
            // With no render left after the filtering above, a new screenshot is always taken.
            if (ShareMethods.currentProgramData.solutionTextures == null || ShareMethods.currentProgramData.solutionTextures.Count == 0) 
            {
                // This case also covers a list whose only entries were local "/var/" files,
                // removed by the loop above.
                isReRender = true;
            }
            else
            {
                // The first texture whose gUID contains "_Auto" is remembered and handed to the
                // cut-image call in the single-render branch below.
                foreach(var item in ShareMethods.currentProgramData.solutionTextures)
                {
                    // deleteRender is set to the first match only. Later entries whose gUID also
                    // contains "_Auto" are not remembered.
                    if(item != null && item.gUID.Contains("_Auto"))
                    {
                        deleteRender = item;
                        break;
                    }
                }

                // With exactly one texture, a re-render is forced when that entry is null or has
                // no URL. It is also forced when Type is above 0 and CloudRenderProgress is below
                // 100.
                if (ShareMethods.currentProgramData.solutionTextures.Count == 1)
                {
                    // For example, a single texture with Type 1 and CloudRenderProgress 40 forces
                    // a re-render, while the same texture with Type 0, or with progress 100, does
                    // not. With two or more textures none of these tests runs, so isReRender stays
                    // false.
                    if (ShareMethods.currentProgramData.solutionTextures[0] != null && !string.IsNullOrEmpty(ShareMethods.currentProgramData.solutionTextures[0].downLoadUrl))
                    {
                        if (ShareMethods.currentProgramData.solutionTextures[0].Type > 0 && ShareMethods.currentProgramData.solutionTextures[0].CloudRenderProgress < 100)
                            isReRender = true;
                    }
                    else
                        isReRender = true;
                }          

                // This second pass sets isPCAutoSaveSignleRender and also clears stale room links.
                // It runs for any number of textures, the single-texture case included.
                foreach (var item in ShareMethods.currentProgramData.solutionTextures)
                {
                    if (item != null)
                    {
                        if (item.gUID.Contains("_Auto"))
                            isPCAutoSaveSignleRender = true;

                        // This reset runs for every item, so the flag ends up true only when
                        // SetRenderInSingleRoomState is on and some item's gUID contains "_Auto".
                        if (!SetRenderInSingleRoomState)
                            isPCAutoSaveSignleRender = false;

                        // 判断当前的渲染图是否不属于当前房间 如果不属于当前房间 需要清除所属房间
                        if (!string.IsNullOrEmpty(item.RoomGUID) && ShareMethods.GetRoomDtoDataByGUID(item.RoomGUID) == null)
                            item.RoomGUID = "";

                    }
                }
            }
            #endregion



            #region 根据渲染状态进行截图操作
            // The two branches are exclusive, so at most one capture runs per save. The PC
            // autosave variant is used whenever isPCAutoSave is set.
            if (isReRender)
            {
                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin cutimage b", false);
                // In this branch null is passed where the single-render branch passes
                // deleteRender. isPCAutoSave alone picks between the PC autosave capture and the
                // normal one.
                if (isPCAutoSave)
                    yield return StartCoroutine(CHouse3D.cHouse3D.CutImage_PCAutoSave(null));
                else
                    yield return StartCoroutine(CHouse3D.cHouse3D.CutImage(true, null));
            }
            else if(isPCAutoSaveSignleRender)
            {
                // deleteRender is never null here. The flag for this branch needs a non-null item
                // whose gUID contains "_Auto", and deleteRender already holds the first such item
                // from the earlier loop.
                if (isPCAutoSave)
                    yield return StartCoroutine(CHouse3D.cHouse3D.CutImage_PCAutoSave(deleteRender));
                else
                    yield return StartCoroutine(CHouse3D.cHouse3D.CutImage(true, deleteRender));
            }
            #endregion



            // A gUID is assigned after the capture and before the snapshot below, so the saved
            // copy always carries a non-empty gUID.
            if (String.IsNullOrEmpty(ShareMethods.currentProgramData.gUID))
                ShareMethods.currentProgramData.gUID = System.Guid.NewGuid().ToString();

            // The CheckOne checkpoint marks the end of render handling. It is logged whether or
            // not a capture ran.
            mySendLogController.createU3DSaveProgramDataToJsonLog(sendLogCheckNum.CheckOne, "图片处理完成");
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 图片处理完成",true);
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 1 创建returnProgramData对象, 便于承载当前数据改动", false);
            // The serialize/deserialize round trip gives returnProgramData its own object graph.
            // Removals and area writes made on the copy later in this method do not touch
            // currentProgramData.
            String curHouseLayoutStr = JsonConvert.SerializeObject(ShareMethods.currentProgramData);
            // Deserializing into HouseLayoutSolutionDto builds fresh instances for every nested
            // list and object. The copy starts from the layout as it stands after the capture and
            // the gUID assignment above.
            HouseLayoutSolutionDto returnProgramData = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(curHouseLayoutStr);
            // The texture colors are taken from live state rather than from the snapshot.
            returnProgramData.texturechangecolors = ShareMethods.shareMethods.GetCurTextureChangeColorsData();
            // These lists are emptied and then refilled below with clones of entries whose
            // DeleteStatus is 0 only.
            returnProgramData.roomProSubTexs = new List<RoomProductSubTexture>();
            returnProgramData.RoomList = new List<RoomDto>();
            returnProgramData.WallList = new List<RoomWallDto>();
            returnProgramData.PointList = new List<RoomPointDto>();
            returnProgramData.RoomProductDtoList = new List<RoomProductDto>();
            // DisplayType is copied again from the live data after the round trip, so the copy
            // carries the live value.
            returnProgramData.DisplayType = ShareMethods.currentProgramData.DisplayType;
            // Any exception in the cloning or area code is logged and the save is abandoned, so
            // partially filled lists are never stored. The user is told, and the loading view,
            // the save button and the autosave flag that wait for the save are released.
            try
            {
                // 生成了子板子的obj 添加到returnProgramData         
                foreach (RoomProductSubTexture temOBj in ShareMethods.currentProgramData.roomProSubTexs)
                {
                    // 最终房间板子 不包含裁剪模型 不包含虚拟模型
                    if (temOBj != null && temOBj.DeleteStatus == 0 && !temOBj.subName.ToLower().Contains("_xnt"))
                    {
                        // Sub-textures whose subName contains "_xnt" (case-insensitive) are left
                        // out of the saved data.
                        returnProgramData.roomProSubTexs.Add(temOBj.Clone());
                    }

                }

                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 2 克隆房间到对象",false);
                foreach (RoomDto temOBj in ShareMethods.currentProgramData.RoomList)
                {
                    // Rooms are kept only when DeleteStatus is exactly 0. Any other value, not
                    // just 1, leaves a room out of the copy.
                    if (temOBj != null && temOBj.DeleteStatus == 0)
                    {
                        returnProgramData.RoomList.Add(temOBj.Clone());
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 3 克隆墙,及墙上门窗垭口", false);
                foreach (RoomWallDto temOBj in ShareMethods.currentProgramData.WallList)
                {
                    if (temOBj != null && temOBj.DeleteStatus == 0)
                    {
                        // Clone is called before the openings are filtered. Any opening list on
                        // cloneWall is whatever Clone produced until one of the blocks below
                        // replaces it.
                        RoomWallDto cloneWall = temOBj.Clone();
                        // A door, window or hole list is rebuilt only when the source list has
                        // entries. Otherwise the clone keeps the list that Clone produced.
                        if (temOBj.WallDoorList.Count > 0)
                        {
                            cloneWall.WallDoorList = new List<RoomWallDoorDto>();
                            foreach (RoomWallDoorDto temobjDoor in temOBj.WallDoorList)
                            {
                                // Openings are kept unless DeleteStatus is exactly 1, while rooms,
                                // walls, points and products need DeleteStatus 0.
                                if (temobjDoor != null && temobjDoor.DeleteStatus != 1)
                                {
                                    cloneWall.WallDoorList.Add(temobjDoor.Clone());
                                }
                            }
                        }
                        if (temOBj.WallWindowList.Count > 0)
                        {
                            cloneWall.WallWindowList = new List<RoomWallWindowDto>();
                            foreach (RoomWallWindowDto temobjWindow in temOBj.WallWindowList)
                            {
                                if (temobjWindow != null && temobjWindow.DeleteStatus != 1)
                                {
                                    cloneWall.WallWindowList.Add(temobjWindow.Clone());
                                }
                            }
                        }
                        // Holes follow the same rule as doors and windows. An empty source list
                        // leaves cloneWall's list as Clone made it, while a non-empty one is
                        // replaced by clones that skip DeleteStatus 1.
                        if (temOBj.WallHoleList.Count > 0)
                        {
                            cloneWall.WallHoleList = new List<RoomWallHoleDto>();
                            foreach (RoomWallHoleDto temOBj1 in temOBj.WallHoleList)
                            {
                                if (temOBj1 != null && temOBj1.DeleteStatus != 1)
                                {
                                    cloneWall.WallHoleList.Add(temOBj1.Clone());
                                }
                            }
                        }
                       

                        // The wall is added only after its opening lists have been rebuilt, so the
                        // copy holds the filtered openings.
                        returnProgramData.WallList.Add(cloneWall);
                    }

                }
                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 4 克隆点信息", false);
                foreach (RoomPointDto temOBj in ShareMethods.currentProgramData.PointList)
                {
                    if (temOBj != null && temOBj.DeleteStatus == 0)
                    {
                        returnProgramData.PointList.Add(temOBj.Clone());
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 5 克隆产品信息", false);
                // Products, like rooms, walls and points, need DeleteStatus 0 to be copied.
                foreach (RoomProductDto temOBj in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    if (temOBj != null && temOBj.DeleteStatus == 0)
                    {
                        returnProgramData.RoomProductDtoList.Add(temOBj.Clone());
                    }

                }

                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 7 循环地板天花板的面积", false);
                // HouseAllArea starts at 0. A copy with no rooms, or with no room that has a floor
                // object in the scene, saves an area of 0.
                Double HouseAllArea = 0;
                // dic_roomDto maps a room gUID to its cloned room, so the wall pass below can find
                // each wall's room with one lookup instead of a scan.
                Dictionary<string, RoomDto> dic_roomDto = new Dictionary<string, RoomDto>();
                // Areas are written onto the cloned rooms, not the live ones.
                foreach (RoomDto temOBj in returnProgramData.RoomList)
                {
                    // Every room in the copy was cloned only when its DeleteStatus was 0, so this
                    // test passes for all non-null rooms here.
                    if (temOBj != null && temOBj.DeleteStatus != 1)
                    {

                        // On a duplicate gUID the first room is kept for the wall lookup below.
                        if (!dic_roomDto.ContainsKey(temOBj.gUID))
                            dic_roomDto.Add(temOBj.gUID, temOBj);

                        // The floor object is looked up by the cloned room's gUID, which is the
                        // same as the live room's gUID.
                        GameObject roomObj = ShareMethods.GetFloorGObj(temOBj.gUID);

                        // The floor area is read from the text of the room's AreaLabel child,
                        // taking whatever comes before the first '㎡'. A label reading "12.5㎡"
                        // gives 12.5, stored as both ceiling and floor area. A missing AreaLabel
                        // child or UILabel throws and sends the whole save into the clone-failure
                        // catch.
                        if (roomObj != null)
                        {
                            //计算地面和天花板的板的尺寸
                            String FloorAreaStr = roomObj.transform.Find("AreaLabel").GetComponent<UILabel>().text.Split('㎡')[0];
                            temOBj.ceilingMaterialArea = shareMathD.StringToFloat(FloorAreaStr);
                            temOBj.floorMaterialArea = shareMathD.StringToFloat(FloorAreaStr);

                            // HouseAllArea sums floor areas only for rooms that have a floor
                            // object in the scene. Rooms without one add 0.
                            HouseAllArea += temOBj.floorMaterialArea;
                        }
                    }
                }
                // This is written onto the copy only. The HouseAllArea of currentProgramData is
                // not changed here.
                returnProgramData.HouseAllArea = HouseAllArea;

                // 计算墙面的板的 正面反面的 踢脚线和顶线的大小
                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 8 循环所有墙壁，踢脚线，顶线的面积", false);
                foreach (RoomWallDto temOBj in returnProgramData.WallList)
                {
                    // Walls in the copy were cloned only when DeleteStatus was 0, so this check
                    // passes for every wall present.
                    if (temOBj != null && temOBj.DeleteStatus != 1)
                    {

                        RoomDto RoomDto = null;

                        // RoomDto stays null when the wall has no room gUID or the room was not
                        // collected above. The null is passed on to returnRoomHeight.
                        if (!String.IsNullOrEmpty(temOBj.RoomDtoGuid) && dic_roomDto.ContainsKey(temOBj.RoomDtoGuid))
                        {
                            RoomDto = dic_roomDto[temOBj.RoomDtoGuid];
                        }

                        // Measurements come from the live scene objects, so the saved areas
                        // reflect what is drawn at save time rather than values already held in
                        // the DTO.
                        GameObject wallObj = ShareMethods.getWallObjectByGUID(temOBj.gUID);
                        // Walls without a scene object keep whatever area values were cloned from
                        // the live data.
                        if (wallObj == null) continue;
                        {
                            GameObject wallmeshA = null;
                            if (wallObj.transform.Find("WallMesh_A") != null)
                            {

                                wallmeshA = wallObj.transform.Find("WallMesh_A").gameObject;

                            }
                            // When the "WallMesh_A" child is absent or has no Renderer,
                            // WallmeshAArea keeps the value it was cloned with.
                            if (wallmeshA != null && wallmeshA.GetComponent<Renderer>() != null)
                            {
                                // Renderer.bounds is a world-space, axis-aligned box. The diagonal
                                // taken from it therefore includes the mesh's thickness, and for a
                                // wall at an angle it spans the box rather than the wall's own
                                // edge.
                                Vector3 vmin = wallmeshA.GetComponent<Renderer>().bounds.min;
                                Vector3 vmax = wallmeshA.GetComponent<Renderer>().bounds.max;
                                // The length is the diagonal of the renderer bounds in the XZ
                                // plane. For example, min (0, 0) and max (3, 0.2) give about
                                // 3.007, which is then multiplied by the room height.
                                float routelength = Vector2.Distance(new Vector2(vmin.x, vmin.z), new Vector2(vmax.x, vmax.z));
                                // returnRoomHeight gets the room found for this wall, or null when
                                // none was found. The stored area is the bounds diagonal times
                                // that height.
                                temOBj.WallmeshAArea = routelength * ShareMethods.returnRoomHeight(RoomDto);
                            }

                            GameObject TiJiaoXian_A_front = null;
                            GameObject TiJiaoXian_A_back = null;
                            GameObject DingXian_A_front = null;
                            GameObject DingXian_A_back = null;
                            GameObject TiJiaoXian_A_left = null;
                            GameObject DingXian_A_left = null;

                            // The side string "a" selects the A-side trim pieces. Each of the six
                            // out values is tested for null below, so a side without trim leaves
                            // the cloned trim areas unchanged.
                            ShareMethods.GetWallTiJiaoXianAndDingXian(temOBj.gUID, "a", out TiJiaoXian_A_front, out TiJiaoXian_A_back, out DingXian_A_front, out DingXian_A_back, out TiJiaoXian_A_left, out DingXian_A_left);

                            if (TiJiaoXian_A_front != null && TiJiaoXian_A_front.GetComponent<Renderer>() != null)
                            {
                                Vector3 vmin1 = TiJiaoXian_A_front.GetComponent<Renderer>().bounds.min;
                                Vector3 vmax1 = TiJiaoXian_A_front.GetComponent<Renderer>().bounds.max;
                                float routelength1 = Vector2.Distance(new Vector2(vmin1.x, vmin1.z), new Vector2(vmax1.x, vmax1.z));
                                // Skirting is measured as a strip 0.1 high, so a length of 4 gives
                                // 0.4. Of front, back and left, the last one found with a renderer
                                // sets the value.
                                temOBj.WallMeshATiJiaoXianArea = routelength1 * 0.1f;
                            }
                            if (TiJiaoXian_A_back != null && TiJiaoXian_A_back.GetComponent<Renderer>() != null)
                            {
                                Vector3 vmin1 = TiJiaoXian_A_back.GetComponent<Renderer>().bounds.min;
                                Vector3 vmax1 = TiJiaoXian_A_back.GetComponent<Renderer>().bounds.max;
                                float routelength1 = Vector2.Distance(new Vector2(vmin1.x, vmin1.z), new Vector2(vmax1.x, vmax1.z));
                                temOBj.WallMeshATiJiaoXianArea = routelength1 * 0.1f;
                            }
                            if (TiJiaoXian_A_left != null && TiJiaoXian_A_left.GetComponent<Renderer>() != null)
                            {
                                Vector3 vmin1 = TiJiaoXian_A_left.GetComponent<Renderer>().bounds.min;
                                Vector3 vmax1 = TiJiaoXian_A_left.GetComponent<Renderer>().bounds.max;
                                float routelength1 = Vector2.Distance(new Vector2(vmin1.x, vmin1.z), new Vector2(vmax1.x, vmax1.z));
                                temOBj.WallMeshATiJiaoXianArea = routelength1 * 0.1f;
                            }
                            // Top-line pieces are tested in the order front, back, left. When all
                            // three exist, the left piece's length decides WallMeshADingXianArea.
                            if (DingXian_A_front != null && DingXian_A_front.GetComponent<Renderer>() != null)
                            {
                                Vector3 vmin2 = DingXian_A_front.GetComponent<Renderer>().bounds.min;
                                Vector3 vmax2 = DingXian_A_front.GetComponent<Renderer>().bounds.max;
                                float routelength2 = Vector2.Distance(new Vector2(vmin2.x, vmin2.z), new Vector2(vmax2.x, vmax2.z));
                                // Top lines use the same 0.1-high strip. As with skirting, the
                                // last non-null piece decides the value.
                                temOBj.WallMeshADingXianArea = routelength2 * 0.1f;
                            }
                            if (DingXian_A_back != null && DingXian_A_back.GetComponent<Renderer>() != null)
                            {
                                Vector3 vmin2 = DingXian_A_back.GetComponent<Renderer>().bounds.min;
                                Vector3 vmax2 = DingXian_A_back.GetComponent<Renderer>().bounds.max;
                                float routelength2 = Vector2.Distance(new Vector2(vmin2.x, vmin2.z), new Vector2(vmax2.x, vmax2.z));
                                temOBj.WallMeshADingXianArea = routelength2 * 0.1f;
                            }
                            if (DingXian_A_left != null && DingXian_A_left.GetComponent<Renderer>() != null)
                            {
                                Vector3 vmin2 = DingXian_A_left.GetComponent<Renderer>().bounds.min;
                                Vector3 vmax2 = DingXian_A_left.GetComponent<Renderer>().bounds.max;
                                float routelength2 = Vector2.Distance(new Vector2(vmin2.x, vmin2.z), new Vector2(vmax2.x, vmax2.z));
                                temOBj.WallMeshADingXianArea = routelength2 * 0.1f;
                            }

                            // Side B is read from the "WallMesh_B" child. A missing child or
                            // renderer leaves WallmeshBArea as cloned.
                            GameObject wallmeshB = null;
                            if (wallObj.transform.Find("WallMesh_B") != null)
                            {

                                wallmeshB = wallObj.transform.Find("WallMesh_B").gameObject;

                            }
                            if (wallmeshB != null && wallmeshB.GetComponent<Renderer>() != null)
                            {
                                Vector3 vmin = wallmeshB.GetComponent<Renderer>().bounds.min;
                                Vector3 vmax = wallmeshB.GetComponent<Renderer>().bounds.max;
                                float routelength = Vector2.Distance(new Vector2(vmin.x, vmin.z), new Vector2(vmax.x, vmax.z));
                                // Side B is measured the same way as side A, with its own wall
                                // mesh and trim pieces.
                                temOBj.WallmeshBArea = routelength * ShareMethods.returnRoomHeight(RoomDto);
                            }

                            GameObject TiJiaoXian_B_front = null;
                            GameObject TiJiaoXian_B_back = null;
                            GameObject DingXian_B_front = null;
                            GameObject DingXian_B_back = null;
                            GameObject TiJiaoXian_B_left = null;
                            GameObject DingXian_B_left = null;

                            // The side string "b" selects the B-side trim. The same front, back,
                            // left order decides which piece's length is kept.
                            ShareMethods.GetWallTiJiaoXianAndDingXian(temOBj.gUID, "b", out TiJiaoXian_B_front, out TiJiaoXian_B_back, out DingXian_B_front, out DingXian_B_back, out TiJiaoXian_B_left, out DingXian_B_left);

                            if (TiJiaoXian_B_front != null && TiJiaoXian_B_front.GetComponent<Renderer>() != null)
                            {
                                Vector3 vmin1 = TiJiaoXian_B_front.GetComponent<Renderer>().bounds.min;
                                Vector3 vmax1 = TiJiaoXian_B_front.GetComponent<Renderer>().bounds.max;
                                float routelength1 = Vector2.Distance(new Vector2(vmin1.x, vmin1.z), new Vector2(vmax1.x, vmax1.z));
                                temOBj.WallMeshBTiJiaoXianArea = routelength1 * 0.1f;
                            }
                            if (TiJiaoXian_B_back != null && TiJiaoXian_B_back.GetComponent<Renderer>() != null)
                            {
                                Vector3 vmin1 = TiJiaoXian_B_back.GetComponent<Renderer>().bounds.min;
                                Vector3 vmax1 = TiJiaoXian_B_back.GetComponent<Renderer>().bounds.max;
                                float routelength1 = Vector2.Distance(new Vector2(vmin1.x, vmin1.z), new Vector2(vmax1.x, vmax1.z));
                                temOBj.WallMeshBTiJiaoXianArea = routelength1 * 0.1f;
                            }
                            if (TiJiaoXian_B_left != null && TiJiaoXian_B_left.GetComponent<Renderer>() != null)
                            {
                                Vector3 vmin1 = TiJiaoXian_B_left.GetComponent<Renderer>().bounds.min;
                                Vector3 vmax1 = TiJiaoXian_B_left.GetComponent<Renderer>().bounds.max;
                                float routelength1 = Vector2.Distance(new Vector2(vmin1.x, vmin1.z), new Vector2(vmax1.x, vmax1.z));
                                temOBj.WallMeshBTiJiaoXianArea = routelength1 * 0.1f;
                            }

                            // For example, a side-B top line whose bounds run from (0, 0) to (2.5,
                            // 0) in XZ stores 0.25.
                            if (DingXian_B_front != null && DingXian_B_front.GetComponent<Renderer>() != null)
                            {
                                Vector3 vmin2 = DingXian_B_front.GetComponent<Renderer>().bounds.min;
                                Vector3 vmax2 = DingXian_B_front.GetComponent<Renderer>().bounds.max;
                                float routelength2 = Vector2.Distance(new Vector2(vmin2.x, vmin2.z), new Vector2(vmax2.x, vmax2.z));
                                temOBj.WallMeshBDingXianArea = routelength2 * 0.1f;
                            }
                            if (DingXian_B_back != null && DingXian_B_back.GetComponent<Renderer>() != null)
                            {
                                Vector3 vmin2 = DingXian_B_back.GetComponent<Renderer>().bounds.min;
                                Vector3 vmax2 = DingXian_B_back.GetComponent<Renderer>().bounds.max;
                                float routelength2 = Vector2.Distance(new Vector2(vmin2.x, vmin2.z), new Vector2(vmax2.x, vmax2.z));
                                temOBj.WallMeshBDingXianArea = routelength2 * 0.1f;
                            }
                            if (DingXian_B_left != null && DingXian_B_left.GetComponent<Renderer>() != null)
                            {
                                Vector3 vmin2 = DingXian_B_left.GetComponent<Renderer>().bounds.min;
                                Vector3 vmax2 = DingXian_B_left.GetComponent<Renderer>().bounds.max;
                                float routelength2 = Vector2.Distance(new Vector2(vmin2.x, vmin2.z), new Vector2(vmax2.x, vmax2.z));
                                temOBj.WallMeshBDingXianArea = routelength2 * 0.1f;
                            }
                        }
                    }
                }
                // This checkpoint is reached only when every clone and area step finished without
                // an exception.
                mySendLogController.createU3DSaveProgramDataToJsonLog(sendLogCheckNum.CheckTwo, "clone 数据完成");
                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson clone 数据完成", true);

            }
            catch (Exception ex)
            {
                // The exception message is logged under the same CheckTwo checkpoint that a
                // success uses, so the log shows which stage failed.
                mySendLogController.createU3DSaveProgramDataToJsonLog(sendLogCheckNum.CheckTwo, "clone 数据error : " + ex.Message);
                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson clone 数据error : " + ex.Message, true);
                isSuccess = false;
                errorMessage = ex.Message;
                errorType = ex.GetType().Name;
                // The diagnosis end log is written here with empty return payloads, because this
                // path leaves before any JSON exists.
                ShareMethods.shareMethods.AddDiagnosisEndLog(callingJson, callingParams, targetFunc, targetOS, "", "", isSuccess, errorMessage, errorType);
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("保存失败 : " + ex.Message);
                // The save button is turned back on only when a TopOpratePanel window is returned.
                // GetWindow is called again to reach it.
                if (UIBaseManger.GetWindow<TopOpratePanel>() != null)
                {
                    UIBaseManger.GetWindow<TopOpratePanel>().setSaveBtnStatus(true);
                }
                CUserInterface.fnSetLoading("0");
                // AutoSave.autoSaving is set false on this failure path. The walled success path
                // does not assign it directly in this method.
                AutoSave.autoSaving = false;
                // yield break ends the coroutine here. The CallerEndTime checkpoint and the
                // closing message at the bottom are not logged for this failure.
                yield break;
            }
          
            // The cleaning steps below work on the copy, except the custom-image removal, which
            // edits currentProgramData.
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 6  物才包括拨打线,腰线, 柱子饰品等和产品列表", false);
            try
            {
                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 9 过滤掉删除的墙面及门窗垭口", false);
                // Walls with DeleteStatus 1 are gathered without their openings being examined.
                // Openings are filtered only on walls that stay.
                List<RoomWallDto> deleteWalls = new List<RoomWallDto>();
           
                // Deleted items are collected first and removed afterwards, because removing from
                // a list while foreach enumerates it throws.
                foreach (RoomWallDto temOBj in returnProgramData.WallList)
                {
                    if (temOBj.DeleteStatus == 1)
                    {
                        deleteWalls.Add(temOBj);
                    }
                    else
                    {
                        List<RoomWallWindowDto> deleteWidnows = new List<RoomWallWindowDto>();
                        List<RoomWallDoorDto> deleteDoors = new List<RoomWallDoorDto>();
                        List<RoomWallHoleDto> deleteHoles = new List<RoomWallHoleDto>();
                        // Windows, doors and holes each go through the same two steps.
                        // DeleteStatus 1 entries are collected into a local list during the scan
                        // and removed after it.
                        foreach (RoomWallWindowDto temOBj_1 in temOBj.WallWindowList)
                        {
                            if (temOBj_1.DeleteStatus == 1)
                            {
                                deleteWidnows.Add(temOBj_1);
                            }
                        }

                        foreach (RoomWallWindowDto temOBj_1 in deleteWidnows)
                        {
                            temOBj.WallWindowList.Remove(temOBj_1);
                        }

                        foreach (RoomWallDoorDto temOBj_1 in temOBj.WallDoorList)
                        {
                            if (temOBj_1.DeleteStatus == 1)
                            {
                                deleteDoors.Add(temOBj_1);
                            }
                        }

                        foreach (RoomWallDoorDto temOBj_1 in deleteDoors)
                        {
                            temOBj.WallDoorList.Remove(temOBj_1);
                        }

                        foreach (RoomWallHoleDto temOBj_1 in temOBj.WallHoleList)
                        {
                            if (temOBj_1.DeleteStatus == 1)
                            {
                                deleteHoles.Add(temOBj_1);
                            }
                        }

                        foreach (RoomWallHoleDto temOBj_1 in deleteHoles)
                        {
                            temOBj.WallHoleList.Remove(temOBj_1);
                        }
                    }                    
                }


                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 10 收集自定义图片", false);
                // State 1 marks a custom image for removal. Images with any other State stay in
                // the live list.
                List<HouseUsedCustomImage> houseUsedCustomImageRemove = new List<HouseUsedCustomImage>();
                // Custom images with State 1 are removed from currentProgramData itself, not from
                // the copy. This change persists after the save.
                foreach (HouseUsedCustomImage temOBj in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if(temOBj.State == 1)
                    {
                        houseUsedCustomImageRemove.Add(temOBj);
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 11 删除自定义图片", false);
                foreach (HouseUsedCustomImage temOBj in houseUsedCustomImageRemove)
                {
                    // Images are removed from the live list by object. The copy's
                    // HouseUsedCustomImage list was taken at the snapshot and is not edited by
                    // these steps.
                    ShareMethods.currentProgramData.HouseUsedCustomImage.Remove(temOBj);
                }
                           

                // Wall removal happens after the opening pass, because that pass still enumerates
                // WallList.
                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 12 删除墙", false);
                foreach (RoomWallDto temOBj in deleteWalls)
                {
                    returnProgramData.WallList.Remove(temOBj);
                }

                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 13 收集点信息", false);
                List<RoomPointDto> deletePoints = new List<RoomPointDto>();
                // Points, products and rooms follow the same collect-then-remove pattern on the
                // copy, each keyed on DeleteStatus 1.
                foreach (RoomPointDto temOBj in returnProgramData.PointList)
                {
                    if (temOBj.DeleteStatus == 1)
                    {
                        deletePoints.Add(temOBj);
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 14 删除点", false);
                foreach (RoomPointDto temOBj in deletePoints)
                {
                    returnProgramData.PointList.Remove(temOBj);
                }

                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 15 收集家具信息", false);
                List<RoomProductDto> deleteRoomProducts = new List<RoomProductDto>();
                foreach (RoomProductDto temOBj in returnProgramData.RoomProductDtoList)
                {
                    if (temOBj.DeleteStatus == 1)
                    {
                        deleteRoomProducts.Add(temOBj);
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 16 删除家具信息", false);
                foreach (RoomProductDto temOBj in deleteRoomProducts)
                {
                    returnProgramData.RoomProductDtoList.Remove(temOBj);
                }
               
                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 17 收集房间信息", false);
                List<RoomDto> deleteRooms = new List<RoomDto>();
                // Rooms are removed after the area pass that filled dic_roomDto has finished with
                // them.
                foreach (RoomDto temOBj in returnProgramData.RoomList)
                {
                    if (temOBj.DeleteStatus == 1)
                    {
                        deleteRooms.Add(temOBj);
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 18 删除房间信息", false);
                foreach (RoomDto temOBj in deleteRooms)
                {
                    returnProgramData.RoomList.Remove(temOBj);
                }

                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 19 收集二维里的cube", false);
               
                List<string> sencetreecubes_plusGUID = new List<string>();

                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 21 从房间产品清单里面删除这些cube", false);
                // 1.从房间产品清单的列表中删除这些cube
                foreach (string cubestr in sencetreecubes_plusGUID)
                {
                    bool foundInRoom = false;
                    foreach (RoomDto temOBj in returnProgramData.RoomList)
                    {
                        if (temOBj.RoomProductDtoGUIDList.Contains(cubestr))
                        {
                            foundInRoom = true;
                            if (temOBj.RoomProductDtoGUIDList.Contains(cubestr))
                            {
                                temOBj.RoomProductDtoGUIDList.Remove(cubestr);
                            }

                            break;
                        }
                    }

                    if (!foundInRoom)
                    {
                        foreach (HouseGroupProduct groupModel in returnProgramData.groupProductList)
                        {
                            if (groupModel != null && cubestr.Contains(groupModel.GUID))
                            {
                                // GroupController.Instance supplies the group's sub-product GUIDs.
                                // The removal loop below only touches GUIDs that the room actually
                                // lists.
                                List<string> allProductGuids = GroupController.Instance.GetGroupAllSubProduct(groupModel);

                                foreach (RoomDto temOBj in returnProgramData.RoomList)
                                {
                                    if (temOBj.gUID == groupModel.RoomDtoGUID)
                                    {
                                        foreach (string tempProductGuid in allProductGuids)
                                        {
                                            if (temOBj.RoomProductDtoGUIDList.Contains(tempProductGuid))
                                            {
                                                temOBj.RoomProductDtoGUIDList.Remove(tempProductGuid);
                                            }
                                        }
                                        // Only the first room whose gUID matches the group's
                                        // RoomDtoGUID is changed.
                                        break;
                                    }
                                }
                                
                            }
                        }


                    }

                }

                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 22 设置房间中使用的产品ID (该方法原始作用是保存时设置速搭数据)", false);

                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson deleteGroups", false);
                // 删除房间组合产品
                List<HouseGroupProduct> deleteGroups = new List<HouseGroupProduct>();
                // Groups with DeleteStatus 1 are removed. Null entries are skipped and stay in the
                // list.
                foreach (HouseGroupProduct groupModel in returnProgramData.groupProductList)
                {
                    if (groupModel != null)
                    {
                        // 1删除组合
                        if (groupModel.DeleteStatus == 1)
                        {
                            deleteGroups.Add(groupModel);
                            continue;
                        }
                    }
                }

                foreach (HouseGroupProduct groupModel in deleteGroups)
                {
                    returnProgramData.groupProductList.Remove(groupModel);
                }

                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson deleteArounds", false);
                // 删除环绕产品
                List<HouseProAround> deleteAround = new List<HouseProAround>();
                // There is no null test here. A null entry in proAroundList throws and jumps to
                // the cleaning catch, so every cleaning step after this one is skipped.
                foreach (HouseProAround temobj in returnProgramData.proAroundList)
                {
                    if (temobj.DeleteStatus == 1)
                    {
                        deleteAround.Add(temobj);
                    }
                }
                foreach (HouseProAround temOBj in deleteAround)
                {
                    returnProgramData.proAroundList.Remove(temOBj);
                }

                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson deletebodaxian", false);

                // 删除波打线
                foreach (RoomDto temOBj in returnProgramData.RoomList)
                {
                    // removeBodaxian is created fresh for each room, so a removal never reaches
                    // into another room's list.
                    List<BoDaXianDto> removeBodaxian = new List<BoDaXianDto>();
                    // A null or empty BoDaXianList is skipped, and the removal step below then
                    // finds nothing to remove for that room.
                    if (temOBj.BoDaXianList != null && temOBj.BoDaXianList.Count > 0)
                    {

                        foreach (BoDaXianDto temobj in temOBj.BoDaXianList)
                        {
                            if (temobj.DeleteStatus == 1)
                            {
                                removeBodaxian.Add(temobj);
                            }
                            else
                            {

                                // Every kept border point is re-pointed to its parent's GUID, so
                                // the points match their line in the saved data.
                                foreach (BoDaXianPointDto temobjPoint in temobj.BoDaXianPoints)
                                {
                                    // For example, a kept line with GUID "L1" gets every point's
                                    // ParentGUID set to "L1", overwriting any earlier value.
                                    temobjPoint.ParentGUID = temobj.GUID;
                                }
                            }

                        }

                    }
                    if (removeBodaxian.Count > 0)
                    {
                        foreach (BoDaXianDto temobj in removeBodaxian)
                        {
                            temOBj.BoDaXianList.Remove(temobj);
                        }
                    }

                }

                // Like CheckTwo, the CheckThree checkpoint logs both success and failure, told
                // apart by the message.
                mySendLogController.createU3DSaveProgramDataToJsonLog(sendLogCheckNum.CheckThree, "清洗数据完成");
                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson  清洗数据完成", true);

            }
            catch (Exception ex)
            {
                // Unlike the clone failure, a cleaning failure is only logged. The save goes on
                // with the copy as far as cleaning got, and errorMessage and isSuccess are not
                // changed here.
                mySendLogController.createU3DSaveProgramDataToJsonLog(sendLogCheckNum.CheckThree, "清洗数据error : " + ex.Message);
                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson  清洗数据error : " + ex.Message, true);
            }
            // pros starts empty and is filled by GetProductAndWuCaiList_save. The yield below
            // waits for that coroutine before the list is assigned to the copy.
            List<ProductDtos> pros = new List<ProductDtos>();
            // This is cleared before products and materials are gathered into pros for the copy.
            CHouse3D.cHouse3D.alreadydetectionwall = "";            
            // GetProductAndWuCaiList_save reads the copy after all cleaning, so deleted rooms and
            // products are already gone when products are gathered.
            yield return StartCoroutine(CHouse3D.cHouse3D.GetProductAndWuCaiList_save(returnProgramData, pros));
            returnProgramData.ProductsList = pros;

            // The drawing engine state is stored as a string inside the same JSON.
            returnProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();
            // The JSON is built from the copy only. currentProgramData is never serialized as the
            // payload.
            String jsonvalue = JsonConvert.SerializeObject(returnProgramData);
            // The text tokens "NaN.0" and "-Infinity.0" are replaced with 0 in the final JSON.
            jsonvalue = jsonvalue.Replace("NaN.0", "0");
            // Replace works on the whole text, so these tokens are changed wherever they occur,
            // inside string values too.
            jsonvalue = jsonvalue.Replace("-Infinity.0", "0");

            // The PC autosave path takes priority. isEnterDeco decides between the two manual save
            // paths only when isPCAutoSave is false.
            if(!isPCAutoSave)
            {
                // Both manual receivers get the same JSON. Only the receiving method differs.
                if (isEnterDeco)
                {
                    CSencesController.Instance.fnEnterDecoSaveProgramData(jsonvalue);
                }
                else
                {
                    CSencesController.Instance.fnUserChickEventSaveProgramData(jsonvalue);
                }
            }
            else
            {
                AutoSave.autoSave(jsonvalue);
            }


            // The whole JSON is written into both the checkpoint log and the message log, so a
            // large layout produces large log entries.
            mySendLogController.createU3DSaveProgramDataToJsonLog(sendLogCheckNum.EndTime,"返回保存数据完成 ：" + jsonvalue);
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson  返回保存数据完成 ：" + jsonvalue,true);

            // The live layout string is rewritten after the JSON has been handed off.
            returnProgramData = null;
            // writeCurHouseLayoutDataJsonStr takes no argument; jsonvalue is not passed to it.
            ShareMethods.shareMethods.writeCurHouseLayoutDataJsonStr();
            // This waits one frame before the end logs.
            yield return 0;
           
           ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson end",false);

            if (!String.IsNullOrEmpty(errorMessage))
            {
                isSuccess = false;
            }
            string targetOSReturn = "";
            // The walled path reports jsonvalue as its return payload and an empty string as the
            // OS return.
            ShareMethods.shareMethods.AddDiagnosisEndLog(callingJson, callingParams, targetFunc, targetOS, jsonvalue,targetOSReturn,isSuccess, errorMessage, errorType);
        }
        else
        {
            // The empty-house path logs every checkpoint from StartTime to EndTime in order, with
            // null payloads after the first. Its log therefore has the same sequence of
            // checkpoints as a walled save.
            mySendLogController.createU3DSaveProgramDataToJsonLog(sendLogCheckNum.StartTime, "NOT NORMALL 房间没有墙的保存");
            mySendLogController.createU3DSaveProgramDataToJsonLog(sendLogCheckNum.CheckOne, null);
            mySendLogController.createU3DSaveProgramDataToJsonLog(sendLogCheckNum.CheckTwo, null);
            mySendLogController.createU3DSaveProgramDataToJsonLog(sendLogCheckNum.CheckThree, null);
            mySendLogController.createU3DSaveProgramDataToJsonLog(sendLogCheckNum.EndTime,null);

            // One frame passes before the status object is built and sent.
            yield return 0;

            // A house without walls skips the render, cloning and cleaning steps. Only the display
            // type and the show-success-message flag are sent.
            SaveDataBaseDto sendAfterSave = new SaveDataBaseDto(ShareMethods.currentProgramData.DisplayType, ShareMethods.currentProgramData.IsShowSaveSucMsg);
            if(isMobileAutoSave)
            {
                // AutoClickSave is 1 only for mobile autosave. Otherwise the default from the
                // constructor is kept.
                sendAfterSave.AutoClickSave = 1;
            }

            // The status object goes out through fnUserHouseNull as the JSON from toJsonStr, not
            // through either of the save receivers used on the walled path.
            CSencesController.Instance.fnUserHouseNull(sendAfterSave.toJsonStr());


            // errorMessage is set while isSuccess stays true, so the end log records a success
            // that carries this text.
            errorMessage = "NOT NORMALL 房间没有墙的保存";

            ShareMethods.shareMethods.AddDiagnosisEndLog(callingJson, callingParams, targetFunc, targetOS, "", "",
            isSuccess, errorMessage, errorType);

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson  房间没有墙的保存", true);
        }


        // This closing log runs on both the walled and the empty-house paths.
        mySendLogController.createU3DSaveProgramDataToJsonLog(sendLogCheckNum.CallerEndTime,null);   
       // This closing message is logged after the CallerEndTime checkpoint on both the walled and
       // the empty-house paths.
       ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson  end", false);
    }
   
}
