/*
 * Builds 2D plan symbols and 3D models for doors, windows and holes, and attaches each one to the
 * wall it sits on. createDoorWin2DGObjByScaningData draws a default 2D symbol straight from
 * scanned wall data. createDoorWinIn2D runs after a 2D download: it matches each pending
 * waitingLoadDic entry to the product, reads the matching DTO from the window, door or hole
 * dictionary, and calls createDoorWin2DGObj to build the symbol at the loading box's position.
 * createDoorWinGobjIn3DCallBack either reports a failed download or starts the
 * CreateDoorWinGobjIn3D coroutine, which clones the cached model, places it on its wall, loads its
 * texture and cuts the wall hole. The shared state is waitingLoadDic (keys with "_3D" are 3D
 * requests), the loading-box dictionaries and the DTO dictionaries, so the DTO and its box must be
 * registered before the download callback fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LantaviaUnityShare;
using System.Linq;
using System;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Compression;
using System.Xml.Serialization;
using Newtonsoft.Json;
public partial class DownloadAndCreateAssect : MonoBehaviour {

    #region 建筑肌理
    /// <summary>
    /// 创建门窗Obj
    /// </summary>
    /// <param name="_wall"></param>
    /// <param name="_door"></param>
    /// <param name="scanningWall"></param>
    /// <param name="p3"></param>
    /// <param name="p4"></param>
    public void createDoorWin2DGObjByScaningData(RoomWallDto _wall, RoomWallDoorDto _door, RoomWallWindowDto _win, ScanningWallDtoV2 scanningWall, Vector2 p3 = default, Vector2 p4 = default)
    {
        // Without a wall there is nothing to attach to, so nothing is drawn.
        if (_wall == null)
        {
            return;
        }
        // At least one opening is required; if both a door and a window are passed, the door
        // branch below wins and the window is ignored.
        if (_door == null && _win == null)
        {
            return;
        }

        var WallGUID = _wall.gUID;
        var cGUID = "";
        var cFlipStatus = "";
        // Stays true unless the window branch runs, and picks the tag and myType later on.
        bool isDoor = true;
        // Filled by splitting realSize on '_'; index 0 and index 1 become the two symbol
        // dimensions, e.g. "900_240" gives ["900","240"].
        string[] realSize = null;
        // Stays 0 for a window whose name is neither of the two names checked below, and that 0 is
        // passed on to the symbol builder.
        int cCategoryID = 0;
        float cDistanceFromStart = 0.0f;

        // Doors keep the default door sort; the window branch switches it to the window sort.
        ProduceSortList proSort = ProduceSortList.defaultMenID;

        if (_door != null)
        {
            cGUID = _door.gUID;
            cFlipStatus = _door.FlipStatus;
            var cMarginFloor = _door.marginFloor;
            realSize = _door.realSize.Split('_');

            // 7305 is also one of the door categories that createDoorWin2DGObj lifts in
            // ProviderVersion 2.
            cCategoryID = 7305; //默认的门
            cDistanceFromStart = (float)_door.distanceFromStart;

            if (int.Parse(realSize[0]) > 1000)
            {
            }
        }
        else if (_win != null)
        {
            cGUID = _win.gUID;
            isDoor = false;
            cFlipStatus = _win.FlipStatus;
            var cMarginFloor = _win.marginFloor;
            realSize = _win.realSize.Split('_');

            proSort = ProduceSortList.defaultChuangID;
            cDistanceFromStart = (float)_win.distanceFromStart;

            // The name match is exact, so any other window name leaves cCategoryID at 0.
            if (_win.name == "窗")
            {
                cCategoryID = 7325; //默认的窗
            }
            else if (_win.name == "飘窗")
            {
                // Only category 7342 goes through the side test that decides rotation further
                // down.
                cCategoryID = 7342; //默认的飘窗
            }
        }

        RoomPointDto wallBegin = null;
        RoomPointDto wallEnd = null;
        // Resolves the wall's two endpoint DTOs; if either is missing, the whole block below is
        // skipped and no symbol is created.
        ShareMethods.GetWallBeginAndEndPoint(_wall, out wallBegin, out wallEnd);

        if (wallBegin != null && wallEnd != null)
        {
            Vector2 B = new Vector2((float)wallBegin.x, (float)wallBegin.y);
            Vector2 E = new Vector2((float)wallEnd.x, (float)wallEnd.y);
            // Wall direction from B to E, used as the Z rotation in degrees, since
            // Quaternion.Euler takes degrees.
            float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(B, E);

            int wallCount = 0;
            foreach (RoomDto dto in ShareMethods.currentProgramData.RoomList)
            {
                if (dto.WallGUIDList.Contains(_wall.gUID))
                {
                    wallCount++;
                }
            }
            GameObject Door2DGobj = null;

            Set2DPlanDoorWindowHoleTopImage_New(ref Door2DGobj, cCategoryID, (int)Convert.ToDouble(realSize[0]), (int)Convert.ToDouble(realSize[1]), _wall.thickness);

            // Marks the symbol as a product for the rest of the scene code; furniture stays null
            // because there is no 3D model here, and myType is 1 for a door and 2 for a window.
            var Door2DGobjFurnitureScript = Door2DGobj.AddComponent<FurnitureInfo3D>();
            Door2DGobjFurnitureScript.myProGUID = cGUID;
            Door2DGobjFurnitureScript.myProSort = proSort;
            Door2DGobjFurnitureScript.furniture = null;
            Door2DGobjFurnitureScript.dtoParms = null;

            if (isDoor)
            {
                Door2DGobjFurnitureScript.myType = 1;
                // These tags differ from the "Door"/"Window"/"Hole" tags used by
                // createDoorWin2DGObj, which keeps scanned default symbols apart from downloaded
                // ones.
                Door2DGobj.tag = "2DDefaultDoorTag";
            }
            else
            {
                Door2DGobj.tag = "2DDefaultWinTag";
                Door2DGobjFurnitureScript.myType = 2;
            }

            // The object is named by the opening's GUID.
            Door2DGobj.name = cGUID;
            Door2DGobj.transform.localScale = new Vector3(1, 1, 1);

            GameObject wallGobj = ShareMethods.GetWallGObj(_wall);

            // Walks from B toward E by the opening's distance but never past E, e.g. B=(0,0),
            // E=(300,0): distance 120 gives (120,0) and distance 500 stops at (300,0).
            Vector2 MovePoint = Vector2.MoveTowards(B, E, cDistanceFromStart);

            // Set before the object is parented to the wall, so it is expressed in the object's
            // current parent space.
            Door2DGobj.transform.localPosition = new Vector3(MovePoint.x, MovePoint.y, ShareMethods.default2DZNum);

            // For a scanned bay window, the symbol is first turned to the wall angle. If its
            // "point" child then falls inside the quad B, E, p4, p3, it is turned a further 180°.
            // When p3 and p4 are omitted they default to (0,0).
            if (cCategoryID == 7342 && scanningWall != null)
            {

                Door2DGobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
                GameObject pointGobj = ShareMethods.GetSubGameObjectBySubName(Door2DGobj, "point");
                // Converts the marker into houseAnchor space so it can be compared with the wall
                // and scan coordinates.
                var localPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(pointGobj.transform.position);


                List<Vector2> doorPolygon = new List<Vector2>();
                doorPolygon.Add(B);
                doorPolygon.Add(E);
                doorPolygon.Add(p4);
                doorPolygon.Add(p3);
                if (ShareMethods.isInPolygonOuterByVecs(doorPolygon, localPoint))
                {
                    Door2DGobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
                }
            }
            else
            {
                // Every other opening faces the reverse wall direction.
                Door2DGobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
            }


            if (wallGobj != null)
            {
                // Assigning transform.parent keeps the world pose, so the local position changes
                // to wall-relative values here.
                Door2DGobj.transform.parent = wallGobj.transform;
            }

            // After parenting, local Z is forced to -10 so the symbol draws in front of the wall.
            Door2DGobj.transform.localPosition = new Vector3(Door2DGobj.transform.localPosition.x, Door2DGobj.transform.localPosition.y, -10);

            // Marking lines are rebuilt now that the wall holds a new opening.
            DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();

            int cFlipX = 1;
            int cFlipY = 1;
            // Turns the stored flip status into ±1 factors. The scale set here replaces the
            // (1,1,1) assigned earlier, which mirrors the symbol without resizing it.
            ChangeDoorWin.changeDoorWin.GetFlipStatus(cFlipStatus, out cFlipX, out cFlipY);
            Door2DGobj.transform.localScale = new Vector3(cFlipX, cFlipY, 1);
            // Refreshes the model mesh list after the scene change.
            CHouse3D.cHouse3D.ShowModelMeshList();
        }
    }
    #endregion

    /// <summary>
    /// 2D中下载门窗完成
    /// </summary>
    /// <param name="tex"></param>
    /// <param name="obj"></param>
    /// <param name="url"></param>
    public void createDoorWinIn2D(Texture2D tex, GameObject obj, Products proDto, string downloadURL)
    {
        // Called when a 2D door or window asset finishes downloading.
        ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D begin", false);

        // Iterates a copy because entries are removed from waitingLoadDic inside the loop, and
        // changing a Dictionary during foreach throws InvalidOperationException.
        var tmpWaitingLoadDic = waitingLoadDic.ToDictionary(entry => entry.Key,
                                               entry => entry.Value);
        foreach (var key in tmpWaitingLoadDic.Keys)
        {
            // Every 2D request (key without "_3D") waiting on this product ID is handled in one
            // pass, so several placements of the same product all resolve from one download.
            if (tmpWaitingLoadDic[key] == proDto.ID && !key.Contains("_3D"))
            {
                // The entry is removed even when no loading box is found, so a later call will not
                // handle it again.
                waitingLoadDic.Remove(key);
                ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D proDto.id = " + proDto.ID, false);
                if (_2DLoadingBoxDic.ContainsKey(key))
                {
                    GameObject _2DBox = this._2DLoadingBoxDic[key];

                    // If the stored box is null, nothing else happens and the DTO and box
                    // dictionary entries for this key stay in place.
                    if (_2DBox != null)
                    {
                        // The box's local and world positions are copied before the box is
                        // destroyed below; they become the opening's placement.
                        Vector3 tmpLocalVector = new Vector3(_2DBox.transform.localPosition.x, _2DBox.transform.localPosition.y, _2DBox.transform.localPosition.z);
                        Vector3 tmpWorldtVector = new Vector3(_2DBox.transform.position.x, _2DBox.transform.position.y, _2DBox.transform.position.z);
                        RoomWallDoorDto doorDto = null;
                        RoomWallWindowDto winDto = null;
                        RoomWallHoleDto holeDto = null;

                        string WallGUID = null;
                        string cGUID = null;
                        string cFlipStatus = null;
                        // Type code passed to createDoorWin2DGObj: 0 door, 1 window, 2 hole.
                        int isDoor = 0;
                        string[] realSize = null;

                        // The dictionaries are checked in the order window, door, hole, so a key
                        // found in more than one uses the first match.
                        if (_winDtoDic.ContainsKey(key))
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D _winDtoDic", false);
                            isDoor = 1;
                            winDto = _winDtoDic[key];
                            // A wall GUID counts only when longer than 5 characters; otherwise the
                            // back wall GUID is tried, and if neither qualifies WallGUID stays
                            // null.
                            if (winDto.wallGUID != null && winDto.wallGUID.Length > 5)
                            {
                                WallGUID = winDto.wallGUID;
                            }
                            else if (winDto.backWallGUID != null && winDto.backWallGUID.Length > 5)
                            {
                                WallGUID = winDto.backWallGUID;
                            }

                            cGUID = winDto.gUID;
                            cFlipStatus = winDto.FlipStatus;
                            realSize = winDto.realSize.Split('_');
                        }
                        else if (_doorDtoDic.ContainsKey(key))
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D _doorDtoDic", false);
                            isDoor = 0;
                            doorDto = _doorDtoDic[key];
                            if (doorDto.wallGUID != null && doorDto.wallGUID.Length > 5)
                            {
                                WallGUID = doorDto.wallGUID;
                            }
                            else if (doorDto.backWallGUID != null && doorDto.backWallGUID.Length > 5)
                            {
                                WallGUID = doorDto.backWallGUID;
                            }

                            cGUID = doorDto.gUID;
                            cFlipStatus = doorDto.FlipStatus;
                            realSize = doorDto.realSize.Split('_');
                        }
                        else if (_holeDtoDic.ContainsKey(key))
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D _holeDtoDic", false);
                            isDoor = 2;
                            holeDto = _holeDtoDic[key];
                            if (holeDto.wallGUID != null && holeDto.wallGUID.Length > 5)
                            {
                                WallGUID = holeDto.wallGUID;
                            }
                            else if (holeDto.backWallGUID != null && holeDto.backWallGUID.Length > 5)
                            {
                                WallGUID = holeDto.backWallGUID;
                            }

                            cGUID = holeDto.gUID;
                            cFlipStatus = holeDto.FlipStatus;
                            realSize = holeDto.realSize.Split('_');
                        }

                        // The symbol is built only when a DTO was found; the box is still
                        // destroyed and the progress counter still advances either way.
                        if ((winDto != null) || (doorDto != null) || (holeDto != null))
                        {
                                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(WallGUID);

                                // allPointDic is null here, so createDoorWin2DGObj looks up the
                                // wall endpoints itself.
                                createDoorWin2DGObj(wallDto, proDto, cGUID, isDoor, cFlipStatus, realSize, tmpLocalVector, tmpWorldtVector, null);
                        }

                        Destroy(_2DBox);
                        // A shared progress counter that is increased and then reported to the
                        // scene controller.
                        ShareMethods.my2DProductTheCurrentLoad++;
                        CSencesController.Instance.fnreutrnDownLoadNum2D(ShareMethods.my2DProductTheCurrentLoad);
                        if (_2DLoadingBoxDic.ContainsKey(key))
                        {
                            _2DLoadingBoxDic.Remove(key);
                        }

                        if (this.loadingBoxs.ContainsKey(key))
                        {
                            this.loadingBoxs.Remove(key);
                        }

                        // The DTO is removed from whichever dictionary it was read from.
                        if (doorDto != null)
                        {
                            _doorDtoDic.Remove(key);
                        }
                        else if (winDto != null)
                        {
                            _winDtoDic.Remove(key);
                        }
                        else if (holeDto != null)
                        {
                            _holeDtoDic.Remove(key);
                        }
                    }
                }



            }

        }
        tmpWaitingLoadDic = null;

        ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D end", false);
    }

    /// <summary>
    /// Builds a 2D symbol for a downloaded product. isDoor is 0 for a door, 1 for a window and
    /// anything else for a hole. For ProviderVersion 1 localPosition is applied; otherwise the
    /// world position is used. allPointDic is an optional lookup of endpoints by point GUID.
    /// </summary>
    public void createDoorWin2DGObj(RoomWallDto wallDto, Products proDto, string cGUID, int isDoor, string cFlipStatus, string[] realSize, Vector3 localPosition, Vector3 position, Dictionary<string, RoomPointDto> allPointDic)
    {
        GameObject WallGameObj = ShareMethods.GetWallGObj(wallDto);


        RoomPointDto wallBegin = null;
        RoomPointDto wallEnd = null;
        // Endpoints are taken from allPointDic only when both GUIDs are present in it; otherwise
        // they are resolved through ShareMethods.
        if (allPointDic != null && allPointDic.ContainsKey(wallDto.BeginPointGUID) && allPointDic.ContainsKey(wallDto.EndPointGUID))
        {
            wallBegin = allPointDic[wallDto.BeginPointGUID];
            wallEnd = allPointDic[wallDto.EndPointGUID];
        }
        else
        {
            ShareMethods.GetWallBeginAndEndPoint(wallDto, out wallBegin, out wallEnd);
        }



        // If any of these is missing no symbol is created, and only the
        // CreateDoorWinEndChangeGuiZaoNi call at the end runs.
        if (wallDto != null && WallGameObj != null && wallBegin != null && wallEnd != null)
        {
            Vector2 B = new Vector2((float)wallBegin.x, (float)wallBegin.y);
            Vector2 E = new Vector2((float)wallEnd.x, (float)wallEnd.y);


            float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(B, E);

            int wallCount = 0;
            foreach (RoomDto dto in ShareMethods.currentProgramData.RoomList)
            {
                if (dto.WallGUIDList.Contains(wallDto.gUID))
                {
                    wallCount++;
                }
            }

            GameObject Door2DGobj = null;

            // Unlike the scanning path, the category comes from the downloaded product.
            Set2DPlanDoorWindowHoleTopImage_New(ref Door2DGobj, proDto.CategoryID, (int)Convert.ToDouble(realSize[0]), (int)Convert.ToDouble(realSize[1]), wallDto.thickness);
            var Door2DGobjFurnitureScript = Door2DGobj.AddComponent<FurnitureInfo3D>();
            Door2DGobjFurnitureScript.myProGUID = cGUID;
            Door2DGobjFurnitureScript.myProSort = proDto.proSort;
            Door2DGobjFurnitureScript.furniture = null;
            // The product DTO is kept on the symbol, whereas the scanning path leaves it null.
            Door2DGobjFurnitureScript.dtoParms = proDto;

            // Sets the tag and myType: Door/1, Window/2, and Hole/3 for any other code.
            if (isDoor == 0)
            {
                Door2DGobjFurnitureScript.myType = 1;
                Door2DGobj.tag = "Door";
            }
            else if (isDoor == 1)
            {
                Door2DGobj.tag = "Window";
                Door2DGobjFurnitureScript.myType = 2;
            }
            else
            {
                Door2DGobj.tag = "Hole";
                Door2DGobjFurnitureScript.myType = 3;
            }
            Door2DGobj.name = cGUID;
            Door2DGobj.transform.localScale = new Vector3(1, 1, 1);



            //假设计划图数据的Version是1，
            if (ShareMethods.currentProgramData.ProviderVersion == 1)
            {
                // Version 1 applies the local position and an angle+180 rotation before parenting,
                // then forces Z to -10.
                Door2DGobj.transform.localPosition = localPosition;
                Door2DGobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));

                Door2DGobj.transform.parent = WallGameObj.transform;
                Door2DGobj.transform.localPosition = new Vector3(Door2DGobj.transform.localPosition.x, Door2DGobj.transform.localPosition.y, -10);
            }
            else
            {
                //假设计划图数据的Version是2，
                Door2DGobj.transform.position = position;
                // Parenting keeps the world position copied from the loading box. The zero local
                // rotation that follows makes the symbol take the wall object's own rotation.
                Door2DGobj.transform.parent = WallGameObj.transform;
                Door2DGobj.transform.localPosition = new Vector3(Door2DGobj.transform.localPosition.x, Door2DGobj.transform.localPosition.y, -10);
                Door2DGobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }


            // Version 2 lifts the symbol along local Y by half of realSize[1]/10, using integer
            // division at both steps, e.g. "245" gives scale 24 and a lift of 12.
            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {

                int scale = (int)Convert.ToDouble(realSize[1]) / 10;

                // The hole lift is a separate check from the category chain below, so a
                // Hole-tagged symbol whose category also matches is lifted twice.
                if (Door2DGobj.CompareTag("Hole"))
                {
                    Door2DGobj.transform.localPosition = new Vector3(Door2DGobj.transform.localPosition.x, Door2DGobj.transform.localPosition.y + scale / 2, -10);
                }


                // Categories 6020 and 7325 get the same half-scale lift as 7320 and 7342, but only
                // when the "ChuangHu" child exists.
                if (proDto.CategoryID == 6020 || proDto.CategoryID == 7325)
                {
                    // A top without a "ChuangHu" child skips the lift.
                    if (Door2DGobj.transform.Find("ChuangHu") != null)
                    {
                        Door2DGobj.transform.localPosition = new Vector3(Door2DGobj.transform.localPosition.x, Door2DGobj.transform.localPosition.y + scale / 2, -10);
                    }
                }
                else if (proDto.CategoryID == 7320) //推拉窗，较长Y轴上移1/2
                {
                    Door2DGobj.transform.localPosition = new Vector3(Door2DGobj.transform.localPosition.x, Door2DGobj.transform.localPosition.y + scale / 2, -10);
                }
                else if (proDto.CategoryID == 7342)
                {
                    Door2DGobj.transform.localPosition = new Vector3(Door2DGobj.transform.localPosition.x, Door2DGobj.transform.localPosition.y + scale / 2, -10);
                }
                else if (proDto.CategoryID == 7305)
                {
                    // Door categories 7305 and 7310 are lifted 10 less, e.g. realSize[1] "240"
                    // gives 24/2 - 10 = 2.
                    Door2DGobj.transform.localPosition = new Vector3(Door2DGobj.transform.localPosition.x, Door2DGobj.transform.localPosition.y + scale / 2 - 10, -10);
                }
                else if (proDto.CategoryID == 7310)
                {
                    Door2DGobj.transform.localPosition = new Vector3(Door2DGobj.transform.localPosition.x, Door2DGobj.transform.localPosition.y + scale / 2 - 10, -10);
                }
            }

            // Same finishing steps as the scanning path: refresh marking lines, apply flip scale,
            // refresh the mesh list.
            DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();

            int cFlipX = 1;
            int cFlipY = 1;
            ChangeDoorWin.changeDoorWin.GetFlipStatus(cFlipStatus, out cFlipX, out cFlipY);
            Door2DGobj.transform.localScale = new Vector3(cFlipX, cFlipY, 1);
            CHouse3D.cHouse3D.ShowModelMeshList();
        }

        // Runs whether or not a symbol was created.
        ShareMethods.shareMethods.CreateDoorWinEndChangeGuiZaoNi(wallDto);
    }

    #region 下载Obj完成之后 创建门窗Obj 在3D 环境中
    /// <summary>
    /// 3D中 下载门窗完成
    /// </summary>
    /// <param name="tex"></param>
    /// <param name="obj"></param>
    public void createDoorWinGobjIn3DCallBack(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID)
    {
        // Entry point after a 3D door or window download.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createDoorWinGobjIn3DCallBack", false);
        // On error, the waiting GUID is cut at its first '_' (e.g. "abc_3D" becomes "abc", and
        // null becomes "") and handed to downloadAssetEnd; no model is built.
        if (isError)
        {
            string __waitingGUID = "";
            if (waitingGUID != null)
            {
                __waitingGUID = waitingGUID.Split('_')[0];
            }
            downloadAssetEnd(proDto, roomProDto, isError, __waitingGUID);
            return;
        }

        // On success the full waiting GUID, suffix included, is passed on, because waitingLoadDic
        // is keyed by it.
        StartCoroutine(CreateDoorWinGobjIn3D(proDto, roomProDto, false, waitingGUID));
        return;

    }

    /// <summary>
    /// Coroutine that creates or repositions the 3D model for one waiting entry, then rebuilds wall
    /// meshes a frame later.
    /// </summary>
    public IEnumerator CreateDoorWinGobjIn3D(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D start", false);


        // Holds the wall touched by this call so its mesh can be rebuilt at the end.
        Dictionary<string, RoomWallDto> _reloadWalls = new Dictionary<string, RoomWallDto>();

        var tmpWaitingGUID = waitingGUID;
        // Bare opening GUID used for DTO lookups, box lookups and the "_3D" child name;
        // tmpWaitingGUID keeps the full waiting key.
        var key = tmpWaitingGUID.Split('_')[0];

        // Proceeds only if the waiting entry still exists and points at this product; otherwise
        // the coroutine goes straight to the final wall rebuild with nothing collected.
        if (waitingLoadDic.ContainsKey(tmpWaitingGUID))
        {
            if (waitingLoadDic[tmpWaitingGUID] == proDto.ID)
            {
                // Removed first so that a repeated callback for the same entry does nothing.
                waitingLoadDic.Remove(tmpWaitingGUID);

                RoomWallDoorDto cDoor = null;
                RoomWallWindowDto cWin = null;
                RoomWallDto cWall = null;

                string cFlipStatus = "";
                // Starts with three null strings and is replaced only when a door or window DTO is
                // found.
                string[] realSize = new string[3];
                string[] originalSize = new string[3];

                // Looks for a door with this GUID first and falls back to a window. Each lookup
                // also fills cWall.
                ShareMethods.GetDoorInWall(key, out cWall, out cDoor);
                bool isDoor = false;
                if (cDoor == null)
                {
                    isDoor = false;
                    ShareMethods.GetWindowInWall(key, out cWall, out cWin);
                    if (cWin != null)
                    {
                        var cMarginFloor = cWin.marginFloor;
                        cFlipStatus = cWin.FlipStatus;
                        realSize = cWin.realSize.Split('_');
                        originalSize = cWin.originalSize.Split('_');
                    }
                }
                else
                {
                    isDoor = true;
                    var cMarginFloor = cDoor.marginFloor;
                    cFlipStatus = cDoor.FlipStatus;
                    realSize = cDoor.realSize.Split('_');
                    originalSize = cDoor.originalSize.Split('_');
                }

                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 1", false);


                GameObject _wallPar = null;
                RoomWallDto wDto = null;
                // Finds the 3D wall parent whose name contains the opening's wall GUID, or else
                // its back wall GUID; the first match wins and cWall is replaced by that wall's
                // DTO. If nothing matches, _wallPar stays null and cWall keeps the value from the
                // lookup above.
                foreach (GameObject wallGobj in CHouse3D.all3DWallParent)
                {
                    if (wallGobj != null)
                    {
                        if (isDoor)
                        {
                            if (cDoor.wallGUID != null && cDoor.wallGUID.Length > 0 && wallGobj.name.Contains(cDoor.wallGUID))
                            {
                                _wallPar = wallGobj;
                                cWall = ShareMethods.GetWallDataByGUID(cDoor.wallGUID);
                                wDto = cWall;
                                break;
                            }
                            else if (cDoor.backWallGUID != null && cDoor.backWallGUID.Length > 0 && wallGobj.name.Contains(cDoor.backWallGUID))
                            {
                                _wallPar = wallGobj;
                                cWall = ShareMethods.GetWallDataByGUID(cDoor.backWallGUID);
                                wDto = ShareMethods.GetWallDataByGUID(cDoor.backWallGUID);
                                break;
                            }
                        }
                        else if (cWin != null)
                        {
                            if (cWin.wallGUID != null && cWin.wallGUID.Length > 0 && wallGobj.name.Contains(cWin.wallGUID))
                            {
                                _wallPar = wallGobj;
                                cWall = ShareMethods.GetWallDataByGUID(cWin.wallGUID);
                                wDto = cWall;
                                break;
                            }
                            else if (cWin.backWallGUID != null && cWin.backWallGUID.Length > 0 && wallGobj.name.Contains(cWin.backWallGUID))
                            {
                                _wallPar = wallGobj;
                                cWall = ShareMethods.GetWallDataByGUID(cWin.backWallGUID);
                                wDto = ShareMethods.GetWallDataByGUID(cWin.backWallGUID);
                                break;
                            }
                        }
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 2", false);
                // Without a wall nothing is created and no box is cleared, even though the waiting
                // entry is already gone.
                if (cWall != null)
                {
                    if (!_reloadWalls.ContainsKey(cWall.gUID))
                    {
                        _reloadWalls.Add(cWall.gUID, cWall);
                    }

                    //加载好之后清除LoadingBox
                    GameObject _3DBox = null;
                    // The box is looked up under the bare key first and then under the full
                    // waiting GUID.
                    if (this._3DLoadingBoxDic.ContainsKey(key))
                    {
                        _3DBox = this._3DLoadingBoxDic[key];
                        _3DBox.AfterDownloaded();
                    }
                    else if (this._3DLoadingBoxDic.ContainsKey(tmpWaitingGUID))
                    {
                        _3DBox = this._3DLoadingBoxDic[tmpWaitingGUID];
                        _3DBox.AfterDownloaded();
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D key = " + key + "  key_3D =" + tmpWaitingGUID, false);

                    GameObject _3DGObj = null;
                    // A new model is created only when the wall parent is known, no "<key>_3D"
                    // child exists yet and a loading box was found. Otherwise an existing child is
                    // repositioned in the else branch.
                    if (_wallPar != null && ShareMethods.GetSubGameObjectBySubName(_wallPar, key + "_3D") == null && _3DBox != null)
                    {
                        // The first model's U3DFileUrl is the key into the loaded-object cache; if
                        // it is not cached, nothing is instantiated here.
                        var objUrl = proDto.ModelList[0].U3DFileUrl;
                        if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(objUrl))
                        {
                            RoomPointDto wallBegin = null;
                            RoomPointDto wallEnd = null;
                            ShareMethods.GetWallBeginAndEndPoint(wDto, out wallBegin, out wallEnd);


                            int wallCount = 0;
                            foreach (RoomDto dto in ShareMethods.currentProgramData.RoomList)
                            {
                                if (dto.WallGUIDList.Contains(cWall.gUID))
                                {
                                    wallCount++;
                                }
                            }

                            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 4 AA", false);

                            if (ShareMethods.shareMethods.loaderObjectDic != null && ShareMethods.shareMethods.loaderObjectDic.ContainsKey(objUrl))
                            {
                                if (ShareMethods.shareMethods.loaderObjectDic[objUrl] != null)
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 4 0001", false);
                                    // Clones the cached object, so the cache entry stays available
                                    // for other placements of the same product.
                                    _3DGObj = MonoBehaviour.Instantiate(ShareMethods.shareMethods.loaderObjectDic[objUrl]) as GameObject;
                                    ShareMethods.setModeTag(_3DGObj);
                                }
                            }

                            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 4 111", false);

                            // Collider setup depends on whether the product is the mini version.
                            ShareMethods.ModificationObjCollider(_3DGObj, proDto.isMiniVersion);
                            if (_3DGObj != null)
                            {
                                if (isDoor && cDoor != null)
                                {
                                    // Places the model against the wall endpoints; the type code
                                    // is 1 for a door and 2 for a window.
                                    Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(_3DGObj, cDoor, 1, wallBegin, wallEnd, proDto);
                                }
                                else if (!isDoor && cWin != null)
                                {
                                    Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(_3DGObj, cWin, 2, wallBegin, wallEnd, proDto);
                                }


                                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 4 2222", false);
                                // The object is renamed and parented to the wall only when a
                                // FurnitureInfo3D exists somewhere in its hierarchy.
                                FurnitureInfo3D _3DGobjFurnitureScript = _3DGObj.GetComponentInChildren<FurnitureInfo3D>();
                                if (_3DGobjFurnitureScript != null)
                                {
                                    if (isDoor)
                                    {
                                        _3DGobjFurnitureScript.myType = 1;
                                    }
                                    else
                                    {
                                        _3DGobjFurnitureScript.myType = 2;
                                    }
                                    ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 4 333", false);
                                    _3DGobjFurnitureScript.myProGUID = key;
                                    _3DGobjFurnitureScript.myProSort = proDto.proSort;
                                    _3DGobjFurnitureScript.furniture = _3DGObj;
                                    _3DGobjFurnitureScript.dtoParms = proDto;
                                    _3DGobjFurnitureScript.parentWall = ShareMethods.GetWallGObj(cWall);
                                    // This name is what the duplicate check above and the
                                    // reposition branch below search for.
                                    _3DGObj.name = key + "_3D";
                                    if (_wallPar != null)
                                    {
                                        _3DGObj.transform.parent = _wallPar.transform;
                                    }
                                }
                                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 4 4444", false);
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 5 aa", false);
                            // In version 2, every model except balconies is pushed along its own
                            // forward axis by half of realSize[1] divided by exceptNum and Scale.
                            // For example, 240 with exceptNum × Scale = 100 gives 1.2. Doors
                            // always move backward.
                            if (ShareMethods.currentProgramData.ProviderVersion == 2)
                            {
                                if (_3DGObj != null)
                                {
                                    if (proDto.proSort != ProduceSortList.defultYangTai)
                                    {
                                        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 5", false);

                                        if (isDoor && cDoor != null)
                                        {
                                            if (cWall.gUID == cDoor.wallGUID)
                                            {
                                                //表示从端点A到端点B墙体
                                                float move_P_x = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
                                                _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * -move_P_x);
                                            }
                                            else if (cWall.gUID == cDoor.backWallGUID)
                                            {
                                                //表示从端点B到端点A墙体
                                                float move_P_x = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
                                                _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * -move_P_x);
                                            }
                                        }
                                        else if (!isDoor && cWin != null)
                                        {
                                            if (cWall.gUID == cWin.wallGUID)
                                            {
                                                //表示从端点A到端点B墙体
                                                float move_P_x = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
                                                _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * -move_P_x);
                                            }
                                            else if (cWin.wallGUID != null && cWin.wallGUID.Length > 5)
                                            {
                                                //表示从端点B到端点A墙体
                                                float move_P_x = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
                                                _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * move_P_x);
                                            }
                                            else
                                            {
                                                //表示从端点B到端点A墙体
                                                float move_P_x = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
                                                _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * -move_P_x);
                                            }
                                        }

                                    }
                                }
                            }


                            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 5 111", false);
                            // Mini versions get their texture set directly; otherwise the
                            // coroutine waits for the texture download before continuing.
                            if (proDto.isMiniVersion)
                            {
                                CHouse3D_DragObject.current.SetMiniVersion3DProTexture(_3DGObj, proDto);
                            }
                            else
                            {
                                yield return StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(_3DGObj, proDto));
                            }

                            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 5 222", false);

                            // Download-complete status is reported only in 3D mode.
                            if (ShareMethods.is3D && proDto != null)
                            {
                                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                            }

                            //添加门窗洞网格
                            if (_3DGObj != null)
                            {
                                // Cuts the opening's hole into the wall mesh.
                                MakeWallHoleMesh(_3DGObj);
                            }
                        }
                    }
                    else if (_wallPar != null)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 6", false);
                        _3DGObj = ShareMethods.GetSubGameObjectBySubName(_wallPar, key + "_3D");

                        if (_3DGObj != null)
                        {
                            RoomPointDto wallBegin = null;
                            RoomPointDto wallEnd = null;
                            ShareMethods.GetWallBeginAndEndPoint(cWall, out wallBegin, out wallEnd);


                            if (isDoor && cDoor != null)
                            {
                                Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(_3DGObj, cDoor, 1, wallBegin, wallEnd, proDto);
                            }
                            else if (!isDoor && cWin != null)
                            {
                                Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(_3DGObj, cWin, 2, wallBegin, wallEnd, proDto);
                            }

                        }

                        if (_3DGObj != null)
                        {
                            MakeWallHoleMesh(_3DGObj);
                        }
                    }


                    ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 7", false);
                    // Refreshes marking lines, applies mirroring from the flip status and
                    // refreshes the mesh list, whichever branch ran above.
                    DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
                    ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow(cFlipStatus, key, true, true);
                    CHouse3D.cHouse3D.ShowModelMeshList();

                    //添加3D素材的下载进度
                    if (_3DBox != null)
                    {
                        ShareMethods.my3DProductTheCurrentLoad++;
                        CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D Destroy key = " + key, false);
                    // Both box collections are cleaned up with the bare key, although the box
                    // above may have been found under the full waiting GUID.
                    this._3DLoadingBoxDic.Destroy(key);
                    this.loadingBoxs.Destroy(key);
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 8", false);
        //循环此次加载好模型的墙体
        yield return 0;
        // Whole-wall mesh rebuilds happen only outside ProviderVersion 2; in version 2 the
        // per-model MakeWallHoleMesh is the only hole cutting done here.
        if (ShareMethods.currentProgramData.ProviderVersion != 2)
        {
            foreach (var wallKey in _reloadWalls.Keys)
            {
                RoomWallDto tmpWDto = _reloadWalls[wallKey];
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(tmpWDto);
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D end", false);
    }
    #endregion

}
