/*
 * Loads a saved house layout solution into the running editor, or starts a new one, and makes it
 * the shared current data in ShareMethods.currentProgramData. The coroutine first does common
 * setup: it fills the category lists, applies diagnosis settings and records a timing checkpoint.
 * If the payload carries solution JSON, it parses and normalizes it, drops null or deleted
 * entries, and builds the 2D and 3D house, floors, doors and windows and product placeholders from
 * it. Otherwise it creates a fresh solution, which may be built from a downloaded scan or a
 * default room. Both branches end with the same steps: they snapshot the texture list, refresh the
 * UI state, apply iPad texture quality, optionally write the temporary JSON, and refresh the room
 * type dictionary.
 */
using UnityEngine;
using System;
using System.Collections;  
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;

public partial class DrawRoomScript : MonoBehaviour{
    //显示户型结构json文件（需要将内容替换整个软件的，不单纯赋值到主界面）
    public IEnumerator CurrentProgramDataJsonToObject(PlayU3DData playU3DData, bool isDeleteLog, bool writeTempJson = true)
    {
        // Cleared before anything is read so a guide flag from a previously opened solution cannot
        // carry over; the load branch sets it again from the parsed data.
        ShareMethods.curIsYeZhuGuide = 0;

        // The render light package is switched only off Windows and only when the company check
        // returns true; otherwise the current selection is left as it is.
        if (ShareMethods.curDeviceType != MyDeviceType.Windows) {//非Windows设备上检测公司,查询界面显示主题
            if (ShareMethods.shareMethods.curCompanyIsSolriTia()) {
                CHouse3D.cHouse3D.curSelectRenderLightPackage = RenderLightPackage.SolriTia2;
            }
        }

        // Timing checkpoints are logged in the order StartTime, CheckOne, CheckTwo, CheckThree and
        // EndTime, so together they measure how long each stage of opening a solution takes.
        mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.StartTime);
        ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  start");

        CUserInterface.fnGetMemoryToIOS();
        ShareMethods.shareMethods.AddLogStrMessage("ReadJson");

        if (CSencesController.Instance != null)
        {
            // Each category list below is filled once: only while it exists but is still empty,
            // and only when the matching key is present; a key's value is split on commas, so
            // "a,b" becomes two entries.
            Dictionary<string, string> allCategorys = CSencesController.Instance.fnGetAllCategorys();

            

            if (this.wallCategorys != null && this.wallCategorys.Count == 0 && allCategorys.ContainsKey("墙壁")) {
                string[] wallCategoryArray = allCategorys["墙壁"].Split(',');
                this.wallCategorys = new List<string>(wallCategoryArray);
            }

            if (floorShiPinCategorys != null && floorShiPinCategorys.Count == 0 && allCategorys.ContainsKey("饰品")) {
                string[] floorShiPinCategoryArray = allCategorys["饰品"].Split(',');
                this.floorShiPinCategorys = new List<string>(floorShiPinCategoryArray);
            }

            if (aroundTableCategorys != null && aroundTableCategorys.Count == 0 && allCategorys.ContainsKey("环绕桌")) {
                string[] aroundTableCategoryArray = allCategorys["环绕桌"].Split(',');
                this.aroundTableCategorys = new List<string>(aroundTableCategoryArray);
            }

            if (modelingWallCategorys != null && modelingWallCategorys.Count == 0 && allCategorys.ContainsKey("造型墙")) {
                string[] modelingWallCategoryArray = allCategorys["造型墙"].Split(',');
                this.modelingWallCategorys = new List<string>(modelingWallCategoryArray);
            }
        }

        if (isDeleteLog) {
            ShareMethods.shareMethods.DeleteLogFile();//写日志有内存消耗，删除注意把调用方法的地方写好参数
        }
        // Set for every load, whether an existing solution is opened or a new one is created.
        DrawLineTo2D.current.isGroupAndShowDeleteBtn = true;
        CUserInterface.fnGetTextureQuality();

        // Diagnosis settings and the company range come from the payload only when one is given;
        // with a null payload the previous values stay.
        if (playU3DData != null) {
            ShareMethods.shareMethods.SetDiagnosis(playU3DData.isOpenDiagnosis, playU3DData.diagnosisFolderName);
            UserCompanyRange = playU3DData.UserCompanyRange;
        }

        mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.CheckOne);

        // A non-empty solution JSON means an existing solution is opened; a null payload or empty
        // JSON goes to the new-solution branch below.
        if (playU3DData != null && !string.IsNullOrEmpty(playU3DData.houseLayoutSolutionData))//加载户型
        {
            DownloadManage.downloadManage.addDownloadTimerStr("begin readjson timer = " + ShareMethods.GetCurTime());
            // On Windows both undo histories are marked as having content, and a loading panel is
            // opened before the slow parse starts.
            if (ShareMethods.curDeviceType == MyDeviceType.Windows) {
                CHouse2D_UndoAndRedo.isRecordHave2D = true;
                CHous3D_UndoAndRedo.isRecordHave3D = true;
                ZFTools.OpenLoadingPanel("正在加载", true);
            }

            // The coroutine lets the current frame finish and then pauses two seconds, so anything
            // opened above can be drawn before parsing blocks the main thread.
            yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(2f);

            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  1");
            drawRoomScript.setCur2DDisplayScale(0.75f);

            AccurateDrawCreateGObj.current.isCreateEnterDoor = false;

            // These are plain text replacements over the whole JSON string, so "-Infinity" becomes
            // "-0" and parses as zero. Any other text that contains these words is changed as
            // well.
            playU3DData.houseLayoutSolutionData = playU3DData.houseLayoutSolutionData.Replace("Infinity", "0");
            playU3DData.houseLayoutSolutionData = playU3DData.houseLayoutSolutionData.Replace("NaN", "0");
            DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = true;
            this.isLoadHouseFromData = true;
            ShareMethods.shareMethods.AddLogStrMessage("ReadJson begin");
            // Every later step reads and edits this shared object, so the steps that follow change
            // the data that is saved later, not a copy of it.
            ShareMethods.currentProgramData = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(playU3DData.houseLayoutSolutionData);
            // The guide flag is moved out of the data into the static field and reset in the data,
            // so a later save of this solution stores 0.
            ShareMethods.curIsYeZhuGuide = ShareMethods.currentProgramData.IsYeZhuGuide;
            ShareMethods.currentProgramData.IsYeZhuGuide = 0;

            // Provider version 0 or 1 is normalized to version 1 with both provider types set to
            // 1. Any other version keeps its stored types.
            if (ShareMethods.currentProgramData.ProviderVersion == 0 || ShareMethods.currentProgramData.ProviderVersion == 1)
            {
                ShareMethods.currentProgramData.ProviderVersion = 1;
                ShareMethods.currentProgramData.basicsProviderType = 1;
                ShareMethods.currentProgramData.ProviderType = 1;
            }
            // Provider type 2 selects the accurate drawing mode; version 1 data has type 1 after
            // the block above, so it never enters this branch.
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                this.isAccurateDrawRoom = true;
            }

            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  2");

            // A crash GUID longer than five characters counts as crash recovery data, so the 2D
            // undo state is marked as changed.
            if (ShareMethods.currentProgramData.CrashGUID != null && ShareMethods.currentProgramData.CrashGUID.Length > 5){//如果有崩溃恢复数据，则是2D有操作
                CHouse2D_UndoAndRedo.isRecordHave2D = true;//2D恢复设置为true
            }

            // An empty original GUID falls back to the solution's own GUID, so every solution has
            // a non-empty origin reference.
            if (ShareMethods.currentProgramData.originalGUID == null || ShareMethods.currentProgramData.originalGUID == "" || ShareMethods.currentProgramData.originalGUID.Length <= 0)
            {
                ShareMethods.currentProgramData.originalGUID = ShareMethods.currentProgramData.gUID;
            }

            // A house height at or below 0.001 is replaced with 2.8. Rooms with no positive height
            // then take the house height scaled by 1000 and rounded up, so 2.8 gives 2800 and 2.75
            // gives 2750.
            if (ShareMethods.currentProgramData.houseHeight <= 0.001f)
            {
                ShareMethods.currentProgramData.houseHeight = 2.8f;
            }
            foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
            {
                if (roomDto.RoomHeight <= 0)
                {
                    roomDto.RoomHeight = Mathf.CeilToInt((float)ShareMethods.currentProgramData.houseHeight * 1000);
                }
            }
            // In guide mode both undo histories are marked as changed and the image refresh is
            // skipped; the same flag later sends the view straight to 3D.
            if (ShareMethods.curIsYeZhuGuide == 1) {
                CHouse2D_UndoAndRedo.isRecordHave2D = true;
                CHous3D_UndoAndRedo.isRecordHave3D = true;
            } else {
                refreshImageData();
            }
            
            // Save status 1 makes ChangeCurDataGUID run with true and then resets the status.
            // Otherwise the GUID is changed with false only when the scene controller reports that
            // this GUID needs it.
            if (ShareMethods.currentProgramData.SaveStatus == 1)
            {
                this.ChangeCurDataGUID(ShareMethods.currentProgramData, true);
                ShareMethods.currentProgramData.SaveStatus = 0;
            }
            else if (CSencesController.Instance.fnCheckHouseNeedFixGUID(ShareMethods.currentProgramData.gUID))
            {
                this.ChangeCurDataGUID(ShareMethods.currentProgramData,false);
            }
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  3");

            foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
            {
				// Only rooms that are live and not yet marked are recomputed. A room is marked
				// open when it has at least one added light; a room already marked true keeps its
				// flag.
				if (roomDto != null && roomDto.DeleteStatus != 1 && !roomDto.isOpenedSetLight) {
					if (roomDto.addLightList != null && roomDto.addLightList.Count > 0) {
						roomDto.isOpenedSetLight = true;
					} else {
						roomDto.isOpenedSetLight = false;
					}
				}
            }
            // The list of default-light product GUIDs is emptied on every load, so it is rebuilt
            // during this session.
            ShareMethods.currentProgramData.addedDefLightProGUID.Clear();
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  4");
            // The drawing engine is started only when the solution carries its own engine data
            // string.
            if (ShareMethods.currentProgramData.GaiaHouseSolutionDataString != null)
            {
                AccurateDrawCreateGObj.current.weakupDrawingEnginee(ShareMethods.currentProgramData.GaiaHouseSolutionDataString);
            }
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  5");
            // Yielding 0 waits one frame before the product list is cleaned.
            yield return 0;
            // The solution id always comes from the payload and replaces whatever id the JSON
            // held.
            ShareMethods.currentProgramData.id = playU3DData.houseLayoutSolutionID;
            if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0) {
                // The list is walked from the end so that RemoveAt does not shift items that have
                // not been visited yet. Null entries are dropped, and so are products whose model,
                // makeup, real size and original size are all empty.
                for (int i = ShareMethods.currentProgramData.RoomProductDtoList.Count - 1; i >= 0; i--) {
                    RoomProductDto roomProductDto = ShareMethods.currentProgramData.RoomProductDtoList[i];
                    if (roomProductDto == null) {
                        ShareMethods.currentProgramData.RoomProductDtoList.RemoveAt(i);
                    } else {
                        if ((roomProductDto.ModelID == null || roomProductDto.ModelID == "") && (roomProductDto.MakeupID == null || roomProductDto.MakeupID == "") && (roomProductDto.realSize == null || roomProductDto.realSize == "") && (roomProductDto.originalSize == null || roomProductDto.originalSize == "")) {
                            ShareMethods.currentProgramData.RoomProductDtoList.Remove(roomProductDto);
                        }
                        roomProductDto.setOldOnProductsGUIDToList();
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  6");
            // When the solution has textures the render list button is shown. Texture GUIDs
            // without a small image are wrapped in single quotes and comma-joined, for example
            // 'g1','g2', and sent in one query; the returned URLs are copied back by GUID.
            if (ShareMethods.currentProgramData.solutionTextures != null && ShareMethods.currentProgramData.solutionTextures.Count > 0)
            {
                CSencesController.Instance.fnSetRenderListButtonStatusToiOS("display");

                List<string> idList = new List<string>();
                foreach (D3ProductScreenshotRelationshipDto item in ShareMethods.currentProgramData.solutionTextures)
                {
                    if (item != null)
                    {
                        if (string.IsNullOrEmpty(item.SmallImageUrl))
                        {
                            string id = @"'" + item.gUID + @"'";
                            idList.Add(id);
                        }
                    }
                }
                if (idList.Count > 0)
                {
                    string ids = String.Join(",", idList.ToArray());
                    Dictionary<string, string> imageDic = CSencesController.Instance.fnGetNoSmallImgHouseImageByGUIDs(ids);
                    foreach (D3ProductScreenshotRelationshipDto item in ShareMethods.currentProgramData.solutionTextures)
                    {
                        if (item != null)
                        {
                            if (string.IsNullOrEmpty(item.SmallImageUrl))
                            {
                                if (imageDic.ContainsKey(item.gUID))
                                {
                                    item.SmallImageUrl = imageDic[item.gUID];
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // No textures, or a null list, hides the render list button.
                CSencesController.Instance.fnSetRenderListButtonStatusToiOS("hide");
            }

            mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.CheckTwo);
            //判断是否需要查询渲染状态
            List<D3ProductScreenshotRelationshipDto> renderList = new List<D3ProductScreenshotRelationshipDto>();
            // Textures with a non-negative cloud render id and progress below 100 are collected as
            // unfinished renders.
            foreach (D3ProductScreenshotRelationshipDto item in ShareMethods.currentProgramData.solutionTextures)
            {
                if (item != null && item.CloudRenderID >= 0 && item.CloudRenderProgress < 100)
                {
                    renderList.Add(item);
                }
            }
            if (renderList.Count > 0)
            {
                foreach (D3ProductScreenshotRelationshipDto item in renderList)
                {
                    // Type 6 entries with neither a small image nor a download URL are queued as
                    // CAD exports. An id that does not parse, or parses to 0, leaves the parsed
                    // value at 0 and is skipped.
                    if (item.Type == 6 && string.IsNullOrEmpty(item.SmallImageUrl) && string.IsNullOrEmpty(item.downLoadAllUrl))
                    {
                        int idtest = 0;
                        int.TryParse(item.id, out idtest);
                        if (idtest != 0)
                        {
                            CreateCADdata.createCADdata.CadExportingIDs.Add(idtest);
                        }
                    }
                    // Unfinished renders with a non-zero id are registered with both the render
                    // panel and the photo panel, and each render id is mapped to its GUID only
                    // once. Status polling is then started; tempGUID is overwritten on each pass,
                    // so the last matching texture is the one left set.
                    if (item.CloudRenderID != 0 && item.CloudRenderProgress < 100 && UIBaseManger.GetWindow<RenderImagePanel>() != null)
                    {
                        UIBaseManger.GetWindow<RenderImagePanel>().renderTaskIDs.Add(item.CloudRenderID);
                        ClickPhotoPanel.Instance.renderTaskIDs.Add(item.CloudRenderID);
                        if (UIBaseManger.GetWindow<RenderImagePanel>().renderIDAndGUIDDic != null)
                        {
                            if (!UIBaseManger.GetWindow<RenderImagePanel>().renderIDAndGUIDDic.ContainsKey(item.CloudRenderID))
                            {
                                UIBaseManger.GetWindow<RenderImagePanel>().renderIDAndGUIDDic.Add(item.CloudRenderID, item.gUID);
                            }
                        }
                        UIBaseManger.GetWindow<RenderImagePanel>().tempGUID = item.gUID;
                        UIBaseManger.GetWindow<RenderImagePanel>().starGetRenderingStatus(item.CloudRenderID, item.CloudRenderProgress);
                    }
                }
            }

            if (!string.IsNullOrEmpty(ShareMethods.currentProgramData.dxfDataJsonString))
            {
                // The stored CAD drawing is rebuilt under the CAD parent at a tenth of its size.
                // Only children whose lowercase names end in "text", "window" or "wall" stay
                // visible, so a child named "Layer1_Wall" stays shown and "Layer1_Dim" is hidden.
                DXFConvert.DXFStructure dxfData = JsonConvert.DeserializeObject<DXFConvert.DXFStructure>(ShareMethods.currentProgramData.dxfDataJsonString);
                CADParentGObj.Set(dxfData);
                CADParentGObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                UIBaseManger.GetWindow<RightBottomPanel>().SetButton();
                for (int i = 0; i < drawRoomScript.CADParentGObj.gameObject.transform.childCount; i++)
                {
                    GameObject childGobj = drawRoomScript.CADParentGObj.gameObject.transform.GetChild(i).gameObject;
                    if (!childGobj.name.ToLower().EndsWith("text") && !childGobj.name.ToLower().EndsWith("window") && !childGobj.name.ToLower().EndsWith("wall"))
                    {
                        childGobj.SetActive(false);
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  7");
            // Every live wall gets both mesh create statuses set to 1. Null or deleted doors,
            // windows and holes are then removed, with each list walked backwards so RemoveAt
            // stays index-safe.
            foreach (RoomWallDto _roomWallDto in ShareMethods.currentProgramData.WallList)
            {
                if (!_roomWallDto.IsNullOrDeleted())
                {
                    _roomWallDto.CreateStatus_MeshA = 1;//从apptools创建墙
                    _roomWallDto.CreateStatus_MeshB = 1;//从apptools创建墙


                        if (_roomWallDto.WallDoorList != null && _roomWallDto.WallDoorList.Count > 0) {
                            for (int j = _roomWallDto.WallDoorList.Count - 1; j >= 0; j--) {
                                RoomWallDoorDto _roomWallDoorDto = _roomWallDto.WallDoorList[j];
                                if (_roomWallDoorDto == null || _roomWallDoorDto.DeleteStatus == 1)
                                {
                                    _roomWallDto.WallDoorList.RemoveAt(j);
                                }
                            }
                        }

                        if (_roomWallDto.WallWindowList != null && _roomWallDto.WallWindowList.Count > 0) {
                            for (int j = _roomWallDto.WallWindowList.Count - 1; j >= 0; j--) {
                                RoomWallWindowDto _roomWallWindowDto = _roomWallDto.WallWindowList[j];
                                if (_roomWallWindowDto == null || _roomWallWindowDto.DeleteStatus == 1)
                                {
                                    _roomWallDto.WallWindowList.RemoveAt(j);
                                }
                            }
                        }

                        if (_roomWallDto.WallHoleList != null && _roomWallDto.WallHoleList.Count > 0) {
                            for (int j = _roomWallDto.WallHoleList.Count - 1; j >= 0; j--) {
                                RoomWallHoleDto _roomWallHoleDto = _roomWallDto.WallHoleList[j];
                                if (_roomWallHoleDto == null || _roomWallHoleDto.DeleteStatus == 1)
                                {
                                    _roomWallDto.WallHoleList.RemoveAt(j);
                                }
                            }
                        }
                    }
            }
           
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  8");

            //尝试检测地面波打线GUID是否丢失，不能另写方法，不然data数据没有实际修改或者操作，不会产生撤销重做
				foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
				{
						// Besides null and deleted entries, a floor border line whose RoomGUID
						// differs from its owning room's GUID is removed too.
						if (roomDto != null && roomDto.DeleteStatus != 1) {
								if ((roomDto.BoDaXianList != null) && (roomDto.BoDaXianList.Count > 0)) {
                                for (int j = roomDto.BoDaXianList.Count - 1; j >= 0; j--) {
                                    BoDaXianDto _roomBoDaXianDto = roomDto.BoDaXianList[j];
                                    if ((_roomBoDaXianDto == null) || (_roomBoDaXianDto.DeleteStatus == 1) || (_roomBoDaXianDto.RoomGUID != roomDto.gUID))
                                    {
                                        roomDto.BoDaXianList.RemoveAt(j);
                                    }
                                }
                            }
						}
				}
            // Waits for the product id collection coroutine to finish before the layout data is
            // written.
            yield return addHouseLayoutProductIDToList();
            ShareMethods.shareMethods.writeCurHouseLayoutData();
            // The version 2 plan image URL is preferred. The older URL is used only when the newer
            // one is null or empty, and with neither present the plan image step is skipped.
            if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrlV2 != null && ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrlV2.Length > 0)
            {
				facsimileState = true;
                yield return facsimileImageFilePath2(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrlV2);
            }
            else if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl != null && ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl.Length > 0)
            {
				facsimileState = true;
                yield return this.facsimileImageFilePath2(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl);
            }

            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  9");

            // A wall whose begin or end point cannot be resolved is marked deleted here and
            // skipped. For the other live walls, each custom image whose State is not 1 is copied
            // into the house-level list, and the wall's own list is then cleared, so these images
            // are kept only at the house level from this point on.
            for (int j = 0; j < ShareMethods.currentProgramData.WallList.Count; j++) {
                RoomWallDto _roomWallDto = ShareMethods.currentProgramData.WallList[j];
                if (_roomWallDto != null && _roomWallDto.DeleteStatus != 1) {
                    RoomPointDto wallBeginPoint = null;
                    RoomPointDto wallEndPoint = null;
                    ShareMethods.GetWallBeginAndEndPoint(_roomWallDto, out wallBeginPoint, out wallEndPoint);
                    if (wallBeginPoint == null || wallEndPoint == null)
                    {
                        _roomWallDto.DeleteStatus = 1;
                        continue;
                    }
                    foreach (RoomWallUserCustomImage _roomWallUserCustomImage in _roomWallDto.WallCustomImageList)
                    {
                        if (_roomWallUserCustomImage != null && _roomWallUserCustomImage.State != 1) {
                            HouseUsedCustomImage _houseUsedCustomImage = new HouseUsedCustomImage();
                            _houseUsedCustomImage.BelongCategory = "wall";
                            if (_roomWallUserCustomImage.ShowType == CustomImageType.JuZhong) {
                                RoomPointDto _startRoomPointDto = null;
                                RoomPointDto _endRoomPointDto = null;
                                ShareMethods.GetWallBeginAndEndPoint(_roomWallDto, out _startRoomPointDto, out _endRoomPointDto);

                                RoomDto _startRoomDto = ShareMethods.GetRoomDtoDataByGUID(_startRoomPointDto.RoomDtoGuid);
                                // Centered images store the wall midpoint as "x_y_z". X and z are
                                // the averages of the endpoint coordinates divided by
                                // ShareMethods.exceptNum, and y is half the start room's height.
                                // For endpoints at x 0 and x 4000, x is 2000 divided by exceptNum.
                                double wallX = (_startRoomPointDto.x + _endRoomPointDto.x) / 2d / ShareMethods.exceptNum;
                                double wallY = ShareMethods.returnRoomHeight(_startRoomDto) / 2f;
                                double wallZ = (_startRoomPointDto.y + _endRoomPointDto.y) / 2d / ShareMethods.exceptNum;

                                _houseUsedCustomImage.coordinate = wallX.ToString() + "_" + wallY.ToString() + "_" + wallZ.ToString();//赋值墙壁中心坐标坐标
                            }

                            _houseUsedCustomImage.id = _roomWallUserCustomImage.id;
                            _houseUsedCustomImage.gUID = _roomWallUserCustomImage.gUID;
                            _houseUsedCustomImage.ImageGUID = _roomWallUserCustomImage.ImageGUID;
                            _houseUsedCustomImage.WallGUID = _roomWallUserCustomImage.WallGUID;
                            _houseUsedCustomImage.WallMeshName = _roomWallUserCustomImage.WallMeshName;
                            _houseUsedCustomImage.Width = _roomWallUserCustomImage.Width;
                            _houseUsedCustomImage.Height = _roomWallUserCustomImage.Height;
                            _houseUsedCustomImage.ShowType = _roomWallUserCustomImage.ShowType;
                            _houseUsedCustomImage.State = _roomWallUserCustomImage.State;
                            ShareMethods.currentProgramData.HouseUsedCustomImage.Add(_houseUsedCustomImage);
                        }
                    }

                    _roomWallDto.WallCustomImageList.Clear();
                }
            }
            if (ShareMethods.currentProgramData.HouseUsedCustomImage.Count > 0)
            {
                // When any custom images were collected, the customer's uploaded images are
                // requested, page 1 with 100 entries. Only a successful call whose result text is
                // "Success" is stored, and any error while storing is ignored.
                PCController.pcController.getCustomerUploadImages(ZFTools.GetCustomerID(), 1, 100, (bool _success, GetCustomerUploadData _data) =>
                      {
                          if (_success && _data.ActionResult.Result == "Success")
                          {
                              try
                              {
                                  CSencesController.Instance.insertCustomerUploadImage(_data.UserImages);
                              }
                              catch (Exception)
                              {

                              }
                          }
                      });

            }
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  10");
            // The house center point is set and the 3D camera is aimed at the solution points,
            // with 2800 passed as the distance value.
            ShareMethods.Goto3DSetHouseCenterPoint();//默认3D为显示
            cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  11");
            // Version 1 data builds rooms through the V2 scene controller and then creates all 2D
            // points and walls. Any other version renders rooms through the accurate drawing path.
            if (ShareMethods.currentProgramData.ProviderVersion == 1)//画图皮肤为白摸 房间创建
            {
                DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
                //房间墙体
                Create2DRoomGObjScript.create2DAllPointAndWall(true);
            }
            else//两种画图皮肤 房间创建
            {
                AccurateDrawCreateGObj.current.RenderAllRoom();
            }
            ShareMethods.shareMethods.AddLogStrMessage("ReadJson floor");
            // Waits until all 2D floor textures are applied. The solution flag then stays true
            // while doors, windows and products are created, and is cleared near the end of the
            // coroutine.
            yield return SetAll2DFloorTexture();
            CHouse3D_DragObject.isSolution = true;
            ShareMethods.shareMethods.AddLogStrMessage("ReadJson doorwin");
            //门窗
            Create2DRoomGObjScript.create2DAllDoorWinHole();
            ShareMethods.shareMethods.AddLogStrMessage("ReadJson setGroupLevel2D");
            GroupController.Instance.setGroupLevel2D();//组合 层级调低处理
            ShareMethods.shareMethods.AddLogStrMessage("ReadJson pro");
            // Distinct product ids of live products are gathered for one batch lookup. Separately,
            // the download total is rebuilt from products that are not 3D-only, so the progress
            // shown to the user counts only products drawn in 2D.
            if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
            {
                List<string> allProductIDList = new List<string>();
                foreach (RoomProductDto _roomProductDto in ShareMethods.currentProgramData.RoomProductDtoList) {
                    if (!_roomProductDto.IsNullOrDeleted() && !string.IsNullOrEmpty(_roomProductDto.productID) && !allProductIDList.Contains(_roomProductDto.productID)) {
                        allProductIDList.Add(_roomProductDto.productID);
                    }
                }

                DownloadManage.downloadManage.TotalProduct.Clear();
                List<string> productsList = new List<string>();
                foreach (RoomProductDto _roomProductDto in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    if (!_roomProductDto.IsNullOrDeleted()) {
                        //如果是移动端并且是空白模式不加载不需要加载的模型
                        if (ShareMethods.isOpenSolutionLibrary && ShareMethods.curDeviceType != MyDeviceType.Windows && !ShareMethods.shareMethods.curCompanyIsSolriTia()) {
                            // On mobile devices with the solution library open, each product's
                            // list of GUIDs for items placed on it is cleared, unless the company
                            // check returns true.
                            _roomProductDto.clearOnProductGUIDList();
                        }
                        //下载数据第一步骤：得到总需要下载的数据量，用于显示用户进度
                        if (!ShareMethods.shareMethods.isOnlyCreateIn3D(_roomProductDto.categoryID))
                        {
                            if (!string.IsNullOrEmpty(_roomProductDto.productID) && !productsList.Contains(_roomProductDto.productID))
                            {
                                productsList.Add(_roomProductDto.gUID);
                            }
                        }
                    }
                }
                DownloadManage.downloadManage.TotalProduct = productsList;
                Dictionary<string, Products> productDic= CSencesController.Instance.fnGetProductsByIDs(allProductIDList);
                foreach (RoomProductDto _roomProductDto in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    if (!_roomProductDto.IsNullOrDeleted())
                    {
                        // A wall GUID longer than five characters that names a floor or a ceiling
                        // is cleared, so such products are not attached to a wall.
                        if (_roomProductDto.wallGUID != null && _roomProductDto.wallGUID.Length > 5)
                        {
                            if (_roomProductDto.wallGUID.Contains("Floor") || _roomProductDto.wallGUID.Contains("Ceil"))
                            {
                                _roomProductDto.wallGUID = "";
                            }
                        }


                        // Products found in the batch lookup get their mini-version flag and
                        // button image download. Those that are not 3D-only also get a 2D loading
                        // box and raise the 2D product count. A product with a room GUID that
                        // resolves to a room is assigned to that room in 2D.
                        Products _productDto = productDic.GetProductDto(_roomProductDto.productID);
                        if (_productDto != null)
                        {
                            _roomProductDto.isMiniVersion = _productDto.isMiniVersion;
                            DownloadManage.downloadManage.downloadButtonImageUrl(_productDto.ButtonImageUrl, _productDto);
                            if (!ShareMethods.shareMethods.isOnlyCreateIn3D(_roomProductDto.categoryID))
                            {
                                ShareMethods.my2DProductAmount++;
                                DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(_roomProductDto, _productDto);
                            }
                            //加载模型状态的数量
                            if (_roomProductDto.RoomDtoGuid != null && _roomProductDto.RoomDtoGuid != "")
                            {
                                RoomDto setRoomDto = ShareMethods.GetRoomDtoDataByGUID(_roomProductDto.RoomDtoGuid);
                                if (setRoomDto != null)
                                {
                                    CHouse2D.cHouse2D.SetProductInRoomByGUID(_roomProductDto.gUID, setRoomDto.gUID);
                                }
                            }
                        }
                    }
                }
                // The load flag is set whether or not the solution has products.
                this.beginLoad = true;
            }
            else
            {
                this.beginLoad = true;
            }

            mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.CheckThree);

            ShareMethods.shareMethods.AddLogStrMessage("ReadJson end");
            // The 2D room points are hidden and the flag for showing the 2D view or going to 3D is
            // set once building is done.
            ShareMethods.showOrHidden2DRoomPoint(false);

            load2DOrGo3DScene = true;

            List<GaiaDrawingEnginee.GaiaRoom> gaiaRooms= AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms();
            // A version 2, type 2 solution whose drawing engine has no rooms gets an entrance
            // door, and isFirstPreservation is set to 1.
            if (ShareMethods.currentProgramData.ProviderVersion == 2 && ShareMethods.currentProgramData.ProviderType == 2 && gaiaRooms.Count == 0)
            {
                AccurateDrawRoom.current.createEntranceDoor();
                drawRoomScript.isFirstPreservation = 1;
            }

            if (playU3DData != null)
            {
                // The client GUID and the name from the payload replace the stored values only
                // when they are non-empty.
                if (!string.IsNullOrEmpty(playU3DData.ClientGUID))
                {
                    ShareMethods.currentProgramData.ClientGUID = playU3DData.ClientGUID;
                }
                if (!string.IsNullOrEmpty(playU3DData.HouseLayoutSolutionName))
                {
                    ShareMethods.currentProgramData.name = playU3DData.HouseLayoutSolutionName;
                }
            }

            if (ShareMethods.curDeviceType == MyDeviceType.MacOS)
            {
                // On macOS the house parent is moved 0.01 on x and y from its current position.
                // The new-solution branch below does the same.
                houseParent.transform.localPosition = new Vector3(houseParent.transform.localPosition.x + 0.01f, houseParent.transform.localPosition.y + 0.01f, houseParent.transform.localPosition.z);
            }

            try {
                string solutionGUID = ShareMethods.currentProgramData.gUID;
                // The area lookup is best effort: if it throws, the exception is ignored and the
                // area keeps its previous value.
                ShareMethods.currentProgramData.houseSolutionArea= CSencesController.Instance.fnGetHouseSolution(solutionGUID);
            } catch (Exception) {
            }

            mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.EndTime);
        }
        else//新创建
        {
            // A new solution gets a fresh GUID unless shared data with a non-empty GUID already
            // exists, in which case both its id and GUID are reused. A non-zero payload id then
            // overrides the id, so an existing id 5 with payload id 12 gives 12.
            string gUID = Guid.NewGuid().ToString();
            int id = 0;
            if (ShareMethods.currentProgramData != null && !string.IsNullOrEmpty(ShareMethods.currentProgramData.gUID))
            {
                id = ShareMethods.currentProgramData.id;
                gUID = ShareMethods.currentProgramData.gUID;
            }

            if (playU3DData != null && playU3DData.houseLayoutSolutionID != 0 )
            {
                id = playU3DData.houseLayoutSolutionID;
            }
            ShareMethods.currentProgramData = HouseLayoutSolutionDto.createHouseLayoutSolution(id, gUID);
            if (playU3DData != null) {
                // All three provider fields are set from the payload's provider version. Type 2
                // then adds an entrance door, just as the load branch does for an empty version 2
                // drawing.
                ShareMethods.currentProgramData.ProviderType = playU3DData.ProviderVersion;
                ShareMethods.currentProgramData.basicsProviderType = playU3DData.ProviderVersion;
                ShareMethods.currentProgramData.ProviderVersion = playU3DData.ProviderVersion;

            }
            ShareMethods.currentProgramData.HouseOwnerRequestID = this.HouseOwnerRequestID;
            ShareMethods.shareMethods.AddLogStrMessage("ReadJson new room end");
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                AccurateDrawRoom.current.createEntranceDoor();
            }
            mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.CheckTwo);
            yield return 0;

            if (playU3DData != null)
              {
                 if (!string.IsNullOrEmpty(playU3DData.ClientGUID))//新建户型，这要加入产品的方法，不然加载产品的时候不知道这个数据
                {
                      ShareMethods.currentProgramData.ClientGUID = playU3DData.ClientGUID; 
                }
                 if (!string.IsNullOrEmpty(playU3DData.HouseLayoutSolutionName))
                 {
                    ShareMethods.currentProgramData.name = playU3DData.HouseLayoutSolutionName;
                 }
            //接下来要创建住宅布局户型的逻辑，还要创建扫描户型的逻辑
                 if (!string.IsNullOrEmpty(playU3DData.DesignInfoDataJson))
                   {
                    // The design info decides how the new solution starts. A scan JSON URL
                    // downloads the scan and builds the house from it. Otherwise a draw type of 0
                    // or more creates a default room of that type, and on desktop the wall drawing
                    // tool is selected.
                    DesignHouseLayoutInfoData designHouseLayoutInfoData = JsonConvert.DeserializeObject<DesignHouseLayoutInfoData>(playU3DData.DesignInfoDataJson);
                    if (!string.IsNullOrEmpty(designHouseLayoutInfoData.ScanningJsonUrl))
                    {
                        CUserInterface.fnSetLoading("1");
                        HouseSolutionArea houseSolutionArea = new HouseSolutionArea();
                        houseSolutionArea.SolutionGUID = ShareMethods.currentProgramData.gUID;
                        if (!string.IsNullOrEmpty(designHouseLayoutInfoData.Location))
                        {
                            char[] sp = { '-' };
                            // Location is expected as parts joined by '-'. For example, "A" gives
                            // City "", "A-B" gives County "" and "A-B-C" gives County "C".
                            string[] locationArray = designHouseLayoutInfoData.Location.Split(sp);
                            // The area uses the new solution's GUID, and the location parts fill
                            // province, city and county.
                            houseSolutionArea.Province = locationArray[0];
                            houseSolutionArea.City = (locationArray.Length > 1) ? locationArray[1] : "";
                            houseSolutionArea.County = (locationArray.Length > 2) ? locationArray[2] : "";
                            houseSolutionArea.CommunityName = designHouseLayoutInfoData.CommunityName;
                        }
                        ShareMethods.currentProgramData.houseSolutionArea = houseSolutionArea;
                        ShareMethods.currentProgramData.ScanningJsonUrl = designHouseLayoutInfoData.ScanningJsonUrl;
                        ShareMethods.currentProgramData.ScanningID = designHouseLayoutInfoData.ScanningID;
                        ShareMethods.currentProgramData.mobileSelectDrawType = designHouseLayoutInfoData.mobileSelectDrawType;
                        // Waits for the scan download. On success the house is built from the scan
                        // text. On failure the error is shown as a toast and the loading state set
                        // earlier is turned off.
                        WWW www = new WWW(designHouseLayoutInfoData.ScanningJsonUrl);
                        yield return www;
                        if (www.isDone && string.IsNullOrEmpty(www.error))
                        {
                            createHouselayoutSolutionByScanningSolutionJson(www.text);
                        }
                        else
                        {
                            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(www.error, 0);
                            CUserInterface.fnSetLoading("0");
                    }
                    }
                    else if (designHouseLayoutInfoData.mobileSelectDrawType >= 0)
                    {
                        //传入默认房间类型参数，自动创建一个房间
                        drawRoomScript.MobileCreateDefaultRoomByRoomType((CreateRoomType)designHouseLayoutInfoData.mobileSelectDrawType);
                    }
                    else
                    {
                        if (ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
                        {
                            //默认选择墙画功能
                            CUserInterface.userInterface.fnCommonFromIOS("DrawRoom");
                            UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
                        }
                    }

                }
            }
            if (ShareMethods.curDeviceType == MyDeviceType.MacOS) {
				houseParent.transform.localPosition = new Vector3(houseParent.transform.localPosition.x + 0.01f, houseParent.transform.localPosition.y + 0.01f, houseParent.transform.localPosition.z);
            }
            mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.CheckThree);
            // Only new solutions turn off the loading state and start the auto-save timer here.
            CUserInterface.fnSetLoading("0");
            AutoSave.beginAutoSaveTime = true;

            mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.EndTime);
            mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.CallerEndTime);
        }

        // The texture list is copied into a new list, so later adds or removals on the solution's
        // list do not change this snapshot; the texture objects themselves are shared.
        origenSenolutionTextures = new List<D3ProductScreenshotRelationshipDto>(ShareMethods.currentProgramData.solutionTextures);
        CHouse3D_DragObject.isSolution = false;

        // These calls run for both branches and report the current GUID and 2D load count to the
        // scene controller.
        ShareMethods.CheckZuHeBtnShowOrHidden();
        CSencesController.Instance.fnCurrentHouseLayoutGUID(ShareMethods.currentProgramData.gUID);
        CSencesController.Instance.fnreutrnDownLoadNum2D(ShareMethods.my2DProductTheCurrentLoad);
        ShareMethods.shareMethods.AddLogStrMessage("ReadJson end");
        ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();

        setDrawWallHelpMessage();//画墙iOS提示

        // iPads apply the matching texture limit when the quality setting reads High or Low; any
        // other value leaves the limit unchanged.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad)
        {
            if (ShareMethods.shareMethods.curTextureQuality == TextureQuality.High.ToString())
            {
                QualitySettings.masterTextureLimit = PlatformDefaultValue.highTextureQuality;
            }
            else if (ShareMethods.shareMethods.curTextureQuality == TextureQuality.Low.ToString())
            {
                QualitySettings.masterTextureLimit = PlatformDefaultValue.lowTextureQuality;
            }
        }

        // The temporary JSON copy of the layout is written only when the caller asks for it, and
        // the coroutine waits for that write.
        if (writeTempJson) {
            yield return ShareMethods.shareMethods.writeCurHouseLayoutDataJsonStr();
        }
        if (playU3DData != null)
        {
            // A restore payload marks the 2D undo state as changed after both branches, whatever
            // the JSON's crash GUID held.
            if (playU3DData.IsRestore)
            {
                CHouse2D_UndoAndRedo.isRecordHave2D = true;//有崩溃恢复表示有2D操作内容
            }
        }
        // In guide mode the view switches to 3D, using the flag read from the data at parse time.
        if (ShareMethods.curIsYeZhuGuide == 1)
        {
            //打开方案就转到3D界面
            Go3D(false);
        }

        //检查最新的字典表，并刷新
        if (RoomStyleAndType.Instance != null && RoomStyleAndType.Instance.RoomTypeList != null && RoomStyleAndType.Instance.RoomTypeList.Count > 0)
        {
            // The room type dictionary is reloaded when the first entry's range type differs from
            // the current range type, or when the instance exists but its list is null or empty.
            if (PCController.CurrentRangeType != RoomStyleAndType.Instance.RoomTypeList[0].SolutionRangeType)
            {
                RoomStyleAndType.Instance.GetRoomType();
            }
        }
        else if (RoomStyleAndType.Instance != null)
        {
            if (RoomStyleAndType.Instance.RoomTypeList == null || RoomStyleAndType.Instance.RoomTypeList.Count == 0)
            {
                RoomStyleAndType.Instance.GetRoomType();
            }
        }
    }
}
