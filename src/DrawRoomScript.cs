/*
 * Turns scanned floor-plan data into the shared house model, saves a snapshot of it, and also
 * handles save-as-new and preset room shapes. readScanningDataByDto resets
 * ShareMethods.currentProgramData and calls CreateHouselayoutSolutionByScanningJson to fill its
 * point and wall lists. It then saves a square screenshot and the model's JSON, calls
 * clearScanningData to tear the scene and model down again, and reports success over TCP.
 * saveAsNewHouse serializes a re-GUIDed copy of the current model and hands it to the iOS side.
 * MobileCreateDefaultRoomByRoomType feeds hard-coded polygons to MobileCreateRoomByPoints.
 */
using System.IO;
using LantaviaUnityShare;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using DORBERIX;
using ZXing;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Runs as a coroutine, so each yield lets Unity render a frame between stages, and
    /// readScanningStatusStr shows which stage it reached. Only the model-building call is guarded.
    /// A failure there skips the image and JSON output, but cleanup and the TCP reply still run.
    /// </summary>
    public IEnumerator readScanningDataByDto(ScanningDtoV2 scaningDto, string unityImagePath, string jsonPath)
    {
        // The status string is updated at each stage, so its last value shows where a stalled run
        // stopped.
        drawRoomScript.readScanningStatusStr = "begin Read Scanning";

        // Scale is reset to 10 before the build because CreateHouselayoutSolutionByScanningJson
        // divides rulerperPixel by it, so on this path the point scale factor is always
        // rulerperPixel / 10.
        ShareMethods.currentProgramData.Scale = 10;
        ShareMethods.currentProgramData.amount = 0;
        ShareMethods.currentProgramData.HouseLayoutSolutionArea = 0;
        ShareMethods.currentProgramData.lightvalue = 0;
        ShareMethods.currentProgramData.houseHeight = 2.8f;
        ShareMethods.currentProgramData.ProviderType = 1;
        ShareMethods.currentProgramData.basicsProviderType = 1;
        ShareMethods.currentProgramData.ProviderVersion = 1;

        // One frame passes so the reset values are in place before the house is built.
        yield return new WaitForEndOfFrame();

        drawRoomScript.readScanningStatusStr = "create house";

        // The result travels in a flag because C# forbids yield return inside a try block that has
        // a catch clause. The try can only wrap the synchronous build call.
        bool isError = false;
        string errorMessage = "";
        try
        {
            CreateHouselayoutSolutionByScanningJson(scaningDto);
        }
        catch (Exception ex)
        {
            isError = true;
            errorMessage = "unity create HouseLayoutSolution error";
        }

        // Waiting a frame lets the newly built 2D objects render before the screen is captured.
        yield return new WaitForEndOfFrame();

        if (!isError)
        {
            drawRoomScript.readScanningStatusStr = "cut image unityImagePath = " + unityImagePath;
            // The capture is a square whose side is the screen height, in RGB24 with no mipmaps.
            Texture2D cutImage = new Texture2D(Screen.height, Screen.height, TextureFormat.RGB24, false);
            // Centres the square horizontally using integer division. On a 1920x1080 screen, x =
            // (1920 - 1080) / 2 = 420, so pixels 420 to 1499 are captured.
            Rect rect = new Rect((Screen.width - Screen.height) / 2, 0, Screen.height, Screen.height);

            // ReadPixels copies from the frame buffer, so it must run after rendering has
            // finished, which WaitForEndOfFrame guarantees.
            yield return new WaitForEndOfFrame();

            // Apply uploads the copied pixels so EncodeToJPG sees the captured image.
            cutImage.ReadPixels(rect, 0, 0, false);
            cutImage.Apply();
            // Yielding a plain object makes Unity resume on the next frame.
            yield return cutImage;

            drawRoomScript.readScanningStatusStr = "cut image cutImage end";

            // The JPEG bytes overwrite any existing file at unityImagePath, because
            // FileMode.Create truncates it.
            byte[] buf = cutImage.EncodeToJPG();
            FileStream fs = new FileStream(unityImagePath, FileMode.Create);
            fs.Write(buf, 0, buf.Length);
            fs.Close();
            fs.Dispose();

            yield return new WaitForEndOfFrame();

            drawRoomScript.readScanningStatusStr = "cut image write file end";
            
            drawRoomScript.readScanningStatusStr = "create house Json";
            // The whole current model is serialized after the build and before clearScanningData
            // empties it. Reordering these steps would write an empty model.
            string jsonString = JsonConvert.SerializeObject(ShareMethods.currentProgramData);
            ShareMethods.CreateU3dLogFile(jsonPath, jsonString, 0);

            yield return new WaitForEndOfFrame();
        }

        // Waits for the full cleanup coroutine, which resets currentProgramData and destroys the
        // generated scene objects, so the next scan starts from an empty model.
        yield return StartCoroutine(clearScanningData());

        yield return new WaitForSeconds(0.1f);

        // Drops the reference to the exported data so it is not reused for the next scan.
        curExportUnityDataDto = null;

        drawRoomScript.readScanningStatusStr = "end Read Scanning";

        // In local test mode no TCP reply is sent. Otherwise a failed build reports false with the
        // fixed message, and every other outcome reports true.
        if (!isTestLocalHouseJson)
        {
            if (isError)
            {
                tcpScriptV2._tcpSendMessage(false, errorMessage);
            }
            else
            {
                tcpScriptV2._tcpSendMessage(true, "");
            }
        }

        yield return new WaitForEndOfFrame();

        // Assets freed by the cleanup are unloaded before the garbage collection that follows.
        Resources.UnloadUnusedAssets();

        yield return new WaitForEndOfFrame();

        System.GC.Collect();

        // In test mode the next local house JSON is started only after this run has fully cleaned
        // up.
        if (isTestLocalHouseJson)
        {
            testLocalHouseJson();
        }
    }

    /**
     * 根据脚本数据，创建户型数据
     * 
     **/
    public void CreateHouselayoutSolutionByScanningJson(ScanningDtoV2 scaningDto)
    {
        // With a null DTO nothing is built, but the house centre point and parent scale below are
        // still set.
        if (scaningDto != null)
        {
            //先获取坐标点的相对中心坐标
            foreach (ScanningPointDtoV2 point in scaningDto.PointList)
            {
                // Flips y for every point in place before the centre is computed. From here on the
                // DTO's own points hold the converted coordinates.
                point.y = -point.y;
            }
            // The centre is later subtracted from every point, so the plan ends up centred on the
            // origin.
            Vector2 centerVector2 = GetScaningPointCenter(scaningDto.PointList);
            // The factor converts scan pixels to model units as rulerperPixel / Scale. A
            // rulerperPixel of 0 leaves coordinates unscaled, with factor 1.
            float x_z_PointScaling = (float)ShareMethods.currentProgramData.Scale;
            if (scaningDto.rulerperPixel == 0)
            {
                x_z_PointScaling = 1;
            }
            else
            {
                // Example: rulerperPixel 20 and Scale 10 give a factor of 2.
                x_z_PointScaling = scaningDto.rulerperPixel / x_z_PointScaling;
            }

            //创建坐标点
            foreach (ScanningPointDtoV2 perPoint in scaningDto.PointList)
            {
                // Scanned x maps to world x and scanned y to world z on the ground plane. With
                // centre (100, -40) and factor 2, point (110, -50) becomes (20, -20).
                Vector3 sv = new Vector3((float)(perPoint.x - centerVector2.x) * x_z_PointScaling, 0, (float)(perPoint.y - centerVector2.y) * x_z_PointScaling);
                perPoint.x = sv.x;
                perPoint.y = sv.z;

                // The converted x and y are written back into the scan point first, because
                // CreatePointByScaningPoint builds the room point from it.
                RoomPointDto roomPointDto = RoomPointDto.CreatePointByScaningPoint(perPoint);
                ShareMethods.currentProgramData.PointList.Add(roomPointDto);
            }

            //创建墙体数据
            foreach (ScanningWallDtoV2 perWall in scaningDto.WallList)
            {
                // Walls refer to points only by GUID, so the points list must already hold every
                // endpoint.
                if (perWall != null)
                {
                    RoomWallDto roomWallDto = RoomWallDto.CreateWallByStartAndEndPointGUID(perWall.BeginPointGUID, perWall.EndPointGUID);
                    ShareMethods.currentProgramData.WallList.Add(roomWallDto);
                }
            }

            //创建门窗2d
            foreach (ScanningWallDtoV2 perDoorWindowWall in scaningDto.DoorWindowList)
            {
                if (perDoorWindowWall != null)
                {
                    // A "飘窗" entry adds a straight wall from its begin to its end point. A "拐角飘窗"
                    // entry adds two walls meeting at CornerPointGUID. Other types add no wall
                    // here.
                    if (perDoorWindowWall.Type == "飘窗")
                    {
                        RoomWallDto roomWallDto = RoomWallDto.CreateWallByStartAndEndPointGUID(perDoorWindowWall.BeginPointGUID, perDoorWindowWall.EndPointGUID);
                        ShareMethods.currentProgramData.WallList.Add(roomWallDto);
                    }
                    else if (perDoorWindowWall.Type == "拐角飘窗")
                    {
                        RoomWallDto roomWallDto = RoomWallDto.CreateWallByStartAndEndPointGUID(perDoorWindowWall.BeginPointGUID, perDoorWindowWall.CornerPointGUID);
                        ShareMethods.currentProgramData.WallList.Add(roomWallDto);

                        RoomWallDto roomWallDto1 = RoomWallDto.CreateWallByStartAndEndPointGUID(perDoorWindowWall.CornerPointGUID, perDoorWindowWall.EndPointGUID);
                        ShareMethods.currentProgramData.WallList.Add(roomWallDto1);
                    }
                }
            }

            // The room is built from the point and wall lists filled above. WallToWall,
            // PointToPoint(5.0F) and ClearOnePoint then run on the result in this order.
            DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();

            DrawRect.WallToWall();
            DrawRoom.PointToPoint(5.0F);

            DrawRect.ClearOnePoint();

            //初步删除飘窗的辅助墙
            foreach (ScanningWallDtoV2 perDoorWindowWall in scaningDto.DoorWindowList)
            {
                // For window entries, the helper points P3/P4 ("飘窗") or P4/P5/P6 ("拐角飘窗") are
                // removed together with every wall attached to them. Each point's walls are
                // removed first, then the point itself.
                if (perDoorWindowWall != null)
                {
                    if (perDoorWindowWall.Type == "飘窗")
                    {
                        // A helper point that no longer exists is skipped, so a missing or
                        // already-deleted GUID causes no error.
                        AthenaPoint athenaPoint = AthenaPoint.getAthenaPointByGUID(perDoorWindowWall.P3);
                        if (athenaPoint != null)
                        {
                            var _relationWalls = athenaPoint.getRelationWalls(false);
                            // Iterating from the last index keeps the remaining indices valid if
                            // deleting a wall shrinks this list.
                            for (int j = _relationWalls.Count - 1; j >= 0; j--)
                            {
                                var _wall = _relationWalls[j];
                                AthenaWall.deleteAthenaWallByGUID(_wall.GUID);
                            }
                            AthenaPoint.deleteAthenaPointByGUID(perDoorWindowWall.P3);
                        }

                        AthenaPoint athenaPoint1 = AthenaPoint.getAthenaPointByGUID(perDoorWindowWall.P4);
                        if (athenaPoint1 != null)
                        {
                            var _relationWalls = athenaPoint1.getRelationWalls(false);
                            for (int j = _relationWalls.Count - 1; j >= 0; j--)
                            {
                                var _wall = _relationWalls[j];
                                AthenaWall.deleteAthenaWallByGUID(_wall.GUID);
                            }
                            AthenaPoint.deleteAthenaPointByGUID(perDoorWindowWall.P4);
                        }
                    }
                    else if (perDoorWindowWall.Type == "拐角飘窗")
                    {
                        // For "拐角飘窗", P3 is kept and P4, P5 and P6 are deleted, unlike the "飘窗"
                        // case, which deletes P3 and P4.
                        AthenaPoint athenaPoint1 = AthenaPoint.getAthenaPointByGUID(perDoorWindowWall.P4);
                        if (athenaPoint1 != null)
                        {
                            var _relationWalls = athenaPoint1.getRelationWalls(false);
                            for (int j = _relationWalls.Count - 1; j >= 0; j--)
                            {
                                var _wall = _relationWalls[j];
                                AthenaWall.deleteAthenaWallByGUID(_wall.GUID);
                            }
                            AthenaPoint.deleteAthenaPointByGUID(perDoorWindowWall.P4);
                        }

                        AthenaPoint athenaPoint2 = AthenaPoint.getAthenaPointByGUID(perDoorWindowWall.P5);
                        if (athenaPoint2 != null)
                        {
                            var _relationWalls = athenaPoint2.getRelationWalls(false);
                            for (int j = _relationWalls.Count - 1; j >= 0; j--)
                            {
                                var _wall = _relationWalls[j];
                                AthenaWall.deleteAthenaWallByGUID(_wall.GUID);
                            }
                            AthenaPoint.deleteAthenaPointByGUID(perDoorWindowWall.P5);
                        }

                        AthenaPoint athenaPoint3 = AthenaPoint.getAthenaPointByGUID(perDoorWindowWall.P6);
                        if (athenaPoint3 != null)
                        {
                            var _relationWalls = athenaPoint3.getRelationWalls(false);
                            for (int j = _relationWalls.Count - 1; j >= 0; j--)
                            {
                                var _wall = _relationWalls[j];
                                AthenaWall.deleteAthenaWallByGUID(_wall.GUID);
                            }
                            AthenaPoint.deleteAthenaPointByGUID(perDoorWindowWall.P6);
                        }
                    }
                }
            }

            // Rebuilds the room DTOs from the trimmed geometry, so the wall list searched below no
            // longer holds the deleted helper walls.
            DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(false);

            // Reloads all wall visuals from the current wall list before doors and windows are
            // attached to those walls.
            DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);

            //添加门窗数据
            foreach (ScanningWallDtoV2 perDoorWindowWall in scaningDto.DoorWindowList)
            {
                if (perDoorWindowWall != null)
                {
                    // center will hold the first wall whose segment contains both of the opening's
                    // endpoints. If none is found, the opening is dropped.
                    RoomWallDto center = null;
                    RoomPointDto beginPoint = ShareMethods.GetPointDataByGUID(perDoorWindowWall.BeginPointGUID);
                    RoomPointDto endPoint = ShareMethods.GetPointDataByGUID(perDoorWindowWall.EndPointGUID);
                    // Openings whose begin or end GUID is not in the model are skipped.
                    if (beginPoint != null && endPoint != null)
                    {
                        float dis = 0;
                        int wallLength = 0;
                        foreach (RoomWallDto perRoomWallDto in ShareMethods.currentProgramData.WallList)
                        {
                            RoomPointDto begin = ShareMethods.GetPointDataByGUID(perRoomWallDto.BeginPointGUID);
                            RoomPointDto end = ShareMethods.GetPointDataByGUID(perRoomWallDto.EndPointGUID);

                            if (begin != null && end != null)
                            {
                                // Both endpoints must lie on the same wall segment, so an opening
                                // spanning a corner matches no wall.
                                if (shareMathD.CheckPointInSegment(begin.MyV2(), end.MyV2(), beginPoint.MyV2()) && shareMathD.CheckPointInSegment(begin.MyV2(), end.MyV2(), endPoint.MyV2()))
                                {
                                    center = perRoomWallDto;
                                    // dis is measured from the wall's begin point to the opening's
                                    // midpoint. For a wall from (0,0) and an opening from (1,0) to
                                    // (3,0), dis = 2.
                                    dis = Vector2.Distance(shareMathD.GetCenterPoint(beginPoint.MyV2(), endPoint.MyV2()), begin.MyV2());
                                    // The opening width is scaled by 10 and floored. A width of
                                    // 12.34 gives 123, which becomes the first part of ID_Size.
                                    wallLength = Mathf.FloorToInt(Vector2.Distance(beginPoint.MyV2(), endPoint.MyV2()) * 10);
                                    break;
                                }
                            }
                        }

                        // The three opening lists are created on demand, so a wall fresh from the
                        // model can take its first door or window.
                        if (center != null)
                        {
                            if (center.WallDoorList == null)
                            {
                                center.WallDoorList = new List<RoomWallDoorDto>();
                            }
                            if (center.WallWindowList == null)
                            {
                                center.WallWindowList = new List<RoomWallWindowDto>();
                            }
                            if (center.WallHoleList == null)
                            {
                                center.WallHoleList = new List<RoomWallHoleDto>();
                            }

                            if (perDoorWindowWall.Type == "窗")
                            {
                                // Plain windows use ID_Size "<width>_200_1500" and height 90.
                                string ID_Size = wallLength + "_200_1500";
                                double height = 90;
                                perDoorWindowWall.Type = "窗";
                                RoomWallWindowDto crDoor = RoomWallWindowDto.CreateWinByScaningData(center.gUID, perDoorWindowWall.Type, dis, ID_Size, height);
                                center.WallWindowList.Add(crDoor);

                                DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(center, null, crDoor, perDoorWindowWall, Vector2.zero, Vector2.zero);
                            }
                            else if (perDoorWindowWall.Type == "飘窗")
                            {
                                // "飘窗" windows use ID_Size "<width>_600_1500" and height 45. The
                                // positions of their helper points P3 and P4 are also passed on.
                                string ID_Size = wallLength + "_600_1500";
                                double height = 45;
                                perDoorWindowWall.Type = "飘窗";
                                RoomWallWindowDto crDoor = RoomWallWindowDto.CreateWinByScaningData(center.gUID, perDoorWindowWall.Type, dis, ID_Size, height);
                                center.WallWindowList.Add(crDoor);

                                Vector2 beginBianCePoint = Vector2.zero;
                                Vector2 endBianCePoint = Vector2.zero;

                                // Takes the first scan point matching each GUID. These coordinates
                                // were converted in place above, so they are in model units like
                                // the walls.
                                bool isBegin = false;
                                bool isEnd = false;
                                foreach (ScanningPointDtoV2 perScaningPoint in scaningDto.PointList)
                                {
                                    if (perScaningPoint.gUID == perDoorWindowWall.P3 && !isBegin)
                                    {
                                        beginBianCePoint = new Vector2((float)perScaningPoint.x, (float)perScaningPoint.y);
                                        isBegin = true;
                                    }
                                    if (perScaningPoint.gUID == perDoorWindowWall.P4 && !isEnd)
                                    {
                                        endBianCePoint = new Vector2((float)perScaningPoint.x, (float)perScaningPoint.y);
                                        isEnd = true;
                                    }
                                    if (isBegin && isEnd)
                                    {
                                        break;
                                    }
                                }

                                // If P3 or P4 is not found, Vector2.zero is passed for it.
                                DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(center, null, crDoor, perDoorWindowWall, beginBianCePoint, endBianCePoint);
                            }
                            else if (perDoorWindowWall.Type == "拐角飘窗")
                            {
                            }
                            else if (perDoorWindowWall.Type == "门" || perDoorWindowWall.Type == "入户门")
                            {
                                // "门" and "入户门" both become doors with ID_Size "<width>_200_2200".
                                // No height is passed here.
                                string ID_Size = wallLength + "_200_2200";
                                RoomWallDoorDto crDoor = RoomWallDoorDto.CreateDoorByScaningData(center.gUID, perDoorWindowWall.Type, dis, ID_Size);
                                center.WallDoorList.Add(crDoor);

                                DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(center, crDoor, null, perDoorWindowWall, Vector2.zero, Vector2.zero);
                            }
                        }
                    }
                }
            }
        }

        //设置户型中心点
        ShareMethods.Goto3DSetHouseCenterPoint(null);

        // Both the centre-point call and this scale step run even when scaningDto is null.
        setCurHouseAnParentScale();
    }

    /// <summary>
    /// Removes everything a scan created and puts currentProgramData back to its default values.
    /// Each stage yields a frame so the teardown spreads over several frames.
    /// </summary>
    private IEnumerator clearScanningData()
    {
        //清理生成的点、线、面、模型
        for (int i = 0; i < GlobalObject.houseAnchor.transform.childCount; i++)
        {
            GameObject houseAnchor = GlobalObject.houseAnchor.transform.GetChild(i).gameObject;
            // Only children whose names are longer than 20 characters are destroyed, and shorter
            // names survive. Object.Destroy takes effect only after the current frame, so the
            // index loop still visits every child.
            if (houseAnchor.name.Length > 20)
            {
                GameObject.Destroy(houseAnchor);
                houseAnchor = null;
            }
        }

        yield return 0;

        // The same name-length rule clears the lines container.
        for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
        {
            GameObject lines = GlobalObject.lines.transform.GetChild(i).gameObject;
            if (lines.name.Length > 20)
            {
                GameObject.Destroy(lines);
                lines = null;
            }
        }

        yield return 0;

        // Under points, "DefGObj_horizontalLine" is kept even though its name exceeds 20
        // characters.
        for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
        {
            GameObject points = GlobalObject.points.transform.GetChild(i).gameObject;
            if (points.name.Length > 20)
            {
                if (points.name != "DefGObj_horizontalLine")
                {
                    GameObject.Destroy(points);
                    points = null;
                }
            }
        }

        yield return 0;

        // The same name-length rule clears the floors and the furniture panel.
        for (int i = 0; i < GlobalObject.flools.transform.childCount; i++)
        {
            GameObject flools = GlobalObject.flools.transform.GetChild(i).gameObject;
            if (flools.name.Length > 20)
            {
                GameObject.Destroy(flools);
                flools = null;
            }
        }

        yield return 0;

        for (int i = 0; i < GlobalObject.furniturePanel.transform.childCount; i++)
        {
            GameObject furniturePanel = GlobalObject.furniturePanel.transform.GetChild(i).gameObject;
            if (furniturePanel.name.Length > 20)
            {
                GameObject.Destroy(furniturePanel);
                furniturePanel = null;
            }
        }

        yield return 0;

        // Every non-null 2D box object in the list is destroyed.
        for (int i = 0; i < CHouse2D.cHouse2D.gaLoadBox2DList.Count; i++)
        {
            GameObject perGaLoadBox2D = CHouse2D.cHouse2D.gaLoadBox2DList[i];
            if (perGaLoadBox2D != null)
            {
                GameObject.Destroy(perGaLoadBox2D);
                perGaLoadBox2D = null;
            }
        }

        // The loader and texture caches are cleared in separate frames.
        ShareMethods.shareMethods.loaderObjectDic.Clear();

        yield return 0;

        ShareMethods.shareMethods.textureAssetDic.Clear();

        yield return 0;

        // Materials are destroyed with DestroyImmediate and allowDestroyingAssets set to true, and
        // the dictionary is cleared after the loop, not inside it.
        foreach (var key in ShareMethods.loadedMaterial.Keys)
        {
            Material perMaterial = ShareMethods.loadedMaterial[key];
            if (perMaterial != null)
            {
                GameObject.DestroyImmediate(perMaterial, true);
                perMaterial = null;
            }
        }
        ShareMethods.loadedMaterial.Clear();

        //1.清空空间、场景滤镜、环境亮度、场景滤镜强度、户型大小、朝向、门口到窗户水平距离、户型层高、光线开关、灯光列表
        ShareMethods.currentProgramData.Scale = 10;
        // These are the same defaults readScanningDataByDto sets before a build, so the two
        // methods agree on the starting state.
        ShareMethods.currentProgramData.amount = 0;
        ShareMethods.currentProgramData.HouseLayoutSolutionArea = 0;
        ShareMethods.currentProgramData.lightvalue = 0;
        ShareMethods.currentProgramData.houseHeight = 2.8f;
        ShareMethods.currentProgramData.ProviderType = 1;
        ShareMethods.currentProgramData.basicsProviderType = 1;
        ShareMethods.currentProgramData.ProviderVersion = 1;
        // Empties the model's points, walls and rooms. The Athena layout's points and walls are
        // cleared next so both models stay empty together.
        ShareMethods.currentProgramData.PointList.Clear();
        ShareMethods.currentProgramData.WallList.Clear();
        ShareMethods.currentProgramData.RoomList.Clear();

        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Clear();
        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Clear();

        // Unloading unused assets after the destroys and cache clears lets the meshes and textures
        // just released be freed, and garbage collection follows a frame later.
        Resources.UnloadUnusedAssets();

        yield return new WaitForEndOfFrame();

        System.GC.Collect();

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Builds and exports a copy of the current house as a new house. Main images are either
    /// captured or taken from the first solution texture, and the result goes to CUserInterface as
    /// a JSON string.
    /// </summary>
    public IEnumerator saveAsNewHouse()
    {
        // With no solution textures, CutImage(true) runs to completion before the data is
        // serialized.
        if (ShareMethods.currentProgramData.solutionTextures == null || ShareMethods.currentProgramData.solutionTextures.Count == 0)
        {
            yield return StartCoroutine(CHouse3D.cHouse3D.CutImage(true));
        }
        else
        {
            // Otherwise the file names are the last URL segment. ".../x/main.jpg" gives
            // "main.jpg", and the same is done for SmallImageUrl.
            if (ShareMethods.currentProgramData.solutionTextures[0].downLoadUrl != null && ShareMethods.currentProgramData.solutionTextures[0].downLoadUrl.Length > 0)
            {
                string[] urls = ShareMethods.currentProgramData.solutionTextures[0].downLoadUrl.Split('/');
                ShareMethods.currentProgramData.MainImageFullName = urls[urls.Length - 1];

                string[] smallUrls = ShareMethods.currentProgramData.solutionTextures[0].SmallImageUrl.Split('/');
                ShareMethods.currentProgramData.MainSmallImageFullName = smallUrls[smallUrls.Length - 1];
            }
        }

        // The drawing engine state, product IDs, colour changes and shared room data are written
        // into currentProgramData before it is copied.
        ShareMethods.currentProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();

        drawRoomScript.setSaveRoomProductIDs(ShareMethods.currentProgramData);
        ShareMethods.currentProgramData.texturechangecolors = ShareMethods.shareMethods.GetCurTextureChangeColorsData();

        ShareMethods.shareMethods.GetShareAIRoomData(ShareMethods.currentProgramData);

        // The serialize-then-deserialize round trip gives a separate HouseLayoutSolutionDto, so
        // the GUID changes below do not touch currentProgramData.
        HouseLayoutSolutionDto houseLayoutSolutionDto = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(JsonConvert.SerializeObject(ShareMethods.currentProgramData));

        List<ProductDtos> listproduct = new List<ProductDtos>();
        // Products are gathered room by room, and any room whose DeleteStatus is 1 is left out.
        foreach (RoomDto perRoomDto in ShareMethods.currentProgramData.RoomList)
        {
            if (perRoomDto.DeleteStatus != 1)
            {
                List<ProductDtos> roomList = null;
                CHouse3D.cHouse3D.GetProductAndWuCaiList(perRoomDto, out roomList);
                listproduct.AddRange(roomList);
            }
        }
        houseLayoutSolutionDto.ProductsList = listproduct;

        // Assigns new GUIDs to the copy, so it saves as a new house and not over the current one.
        DrawRoomScript.drawRoomScript.ChangeCurDataGUID(houseLayoutSolutionDto, true);

        // currentProgramData keeps its GUID, so it records which house the copy came from.
        houseLayoutSolutionDto.originalGUID = ShareMethods.currentProgramData.gUID;
        string searilizeString = JsonConvert.SerializeObject(houseLayoutSolutionDto);

        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            string savePath = ShareMethods.ReturnChoosePath("JSONDATA.txt", "");
            savePath = savePath.Replace("file://", "");
            ShareMethods.CreateU3dLogFile(savePath, searilizeString, 0);
        }

        // The serialized string always goes to the iOS side, on every platform.
        CUserInterface.fnReturnSaveAsNewHousetoIOS(searilizeString);
    }

    /// <summary>
    /// 创建一个户型默认房间
    /// </summary>
    /// <param name="roomType">户型，矩形、L 形、L镜像、凸型、凹型、凸镜像、十字</param>
    public void MobileCreateDefaultRoomByRoomType(CreateRoomType roomType)
    {
        // Every call is logged with its room type, including the default type that returns early.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MobileCreateDefaultRoomByRoomType" + roomType.ToString());
        // Centring the house anchor and setting isRecordHave2D happen before the type check, so
        // even RoomTypeDefault resets them.
        GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        // The default type builds no room and only signals loading "0".
        if (roomType == CreateRoomType.RoomTypeDefault)
        {
            CUserInterface.fnSetLoading("0");
            return;
        }

        // Each case supplies the polygon's vertices in order, with every coordinate shifted by off
        // = 1. zxpoint and zxbg are set per shape and passed on unchanged.
        List<Vector2> points = new List<Vector2>();
        int zxpoint = 0;
        int zxbg = 0;
        MobileCreateDoorWinLocate doorLocate = MobileCreateDoorWinLocate.center;
        MobileCreateDoorWinLocate windowLocate = MobileCreateDoorWinLocate.center;

        // With off = 1, the rectangle's first corner (250, -250) becomes (251, -249).
        int off = 1;
        switch (roomType)
        {
            case CreateRoomType.RoomTypeRect:
                points.Add(new Vector2(250 + off, -250 + off));
                points.Add(new Vector2(-250 + off, -250 + off));
                points.Add(new Vector2(-250 + off, 250 + off));
                points.Add(new Vector2(250 + off, 250 + off));
                zxpoint = 3;
                doorLocate = MobileCreateDoorWinLocate.left;
                zxbg = 1;
                break;
            case CreateRoomType.RoomTypeL:
                // The L shape is the 500 by 500 square with the x > 0, y > 0 quarter removed,
                // using six vertices with the inner corner at (1, 1).
                points.Add(new Vector2(250 + off, -250 + off));
                points.Add(new Vector2(-250 + off, -250 + off));
                points.Add(new Vector2(-250 + off, 250 + off));
                points.Add(new Vector2(0 + off, 250 + off));
                points.Add(new Vector2(0 + off, 0 + off));
                points.Add(new Vector2(250 + off, 0 + off));
                zxpoint = 6;
                zxbg = 3;
                break;
            case CreateRoomType.RoomTypeConvex:
                // The convex shape is a 600-wide base from y = -300 to 100 with a 200-wide tab
                // from x = -100 to 100 reaching y = 300.
                points.Add(new Vector2(300+off, -300 + off));
                points.Add(new Vector2(-300 + off, -300 + off));
                points.Add(new Vector2(-300 + off, 100 + off));
                points.Add(new Vector2(-100 + off, 100 + off));
                points.Add(new Vector2(-100 + off, 300 + off));
                points.Add(new Vector2(100 + off, 300 + off));
                points.Add(new Vector2(100 + off, 100 + off));
                points.Add(new Vector2(300 + off, 100 + off));
                zxpoint = 8;
                zxbg = 2;
                break;
            case CreateRoomType.RoomTypeLMirror:
                points.Add(new Vector2(250 + off, -250 + off));
                points.Add(new Vector2(-250 + off, -250 + off));
                points.Add(new Vector2(-250 + off, 0 + off));
                points.Add(new Vector2(0 + off, 0 + off));
                points.Add(new Vector2(0 + off, 250 + off));
                points.Add(new Vector2(250 + off, 250 + off));
                // The mirrored L removes the x < 0, y > 0 quarter, and its zxpoint is 2, not 6.
                zxpoint = 2;
                zxbg = 5;
                break;
            case CreateRoomType.RoomTypeConvexMirror:
                // The mirrored convex shape has its tab pointing down to y = -300 and its door
                // placed right.
                points.Add(new Vector2(300+off,-100 + off));
                points.Add(new Vector2(100 + off, -100 + off));
                points.Add(new Vector2(100 + off, -300 + off));
                points.Add(new Vector2(-100 + off, -300 + off));
                points.Add(new Vector2(-100 + off, -100 + off));
                points.Add(new Vector2(-300 + off, -100 + off));
                points.Add(new Vector2(-300 + off, 300 + off));
                points.Add(new Vector2(300 + off, 300 + off));
                zxpoint = 8;
                doorLocate = MobileCreateDoorWinLocate.right;
                zxbg = 6;
                break;
            // RoomTypeConcave and RoomTypeCross add no points, so the call below gets an empty
            // list with zxpoint and zxbg both 0.
            case CreateRoomType.RoomTypeConcave:

                break;
            case CreateRoomType.RoomTypeCross:

                break;
        }
        // windowLocate is center for every type. doorLocate is left for the rectangle, right for
        // the mirrored convex shape, and center for the others.
        MobileCreateRoomByPoints(points, zxpoint, doorLocate, zxbg, windowLocate);
    }
}
