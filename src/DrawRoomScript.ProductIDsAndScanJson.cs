/*
 * Gathers the product IDs used by the current plan and builds a floor plan from scanned
 * point-and-wall JSON. The coroutine walks rooms, walls, placed products and sub-textures in
 * ShareMethods.currentProgramData, filling houseLayoutProIDs and, unless the caller is saving,
 * passing IDs to createProToUsed. The scan import negates y, centres and rescales every scanned
 * point, and adds points and walls to the same shared lists. It then draws them and attaches
 * scanned doors and windows to the walls that contain them. clearOpenCVData empties those shared
 * lists and the long-named scene objects, and the small GUID helpers query a ScanningDto's points
 * and walls.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ionic.Zip;
using LantaviaUnityShare;
using Newtonsoft.Json;

public partial class DrawRoomScript : MonoBehaviour {
    //// IEnumerator 得到房间内所有用到的商品的商品ID,ProductID on( isSaveProgram == false) ，放入 houseLayoutProIDs
    private IEnumerator addHouseLayoutProductIDToList(bool isSaveProgram = false)
    {
        // Runs as a coroutine, so the caller must start it with StartCoroutine or step through it
        // for anything to happen. Each yield return 0 below pauses until the next frame, so rooms,
        // walls, placed products and sub-textures are each scanned in their own frame.
        ShareMethods.shareMethods.AddLogStrMessage("addHouseLayoutProductIDToList  statr  isSaveProgram =" + isSaveProgram.ToString(), false);
        // The list is rebuilt from scratch on every run, so IDs from an earlier run do not
        // survive. It is emptied before the first yield, so code that reads it while the coroutine
        // is still running sees a partial list.
        ShareMethods.currentProgramData.houseLayoutProIDs.Clear();
        yield return 0;
        // First frame: rooms, each giving its ceiling texture, its floor texture and the textures
        // of its BoDaXianList entries.
        foreach (RoomDto item1 in ShareMethods.currentProgramData.RoomList)
        {
            // Null entries and entries whose DeleteStatus is 1 are skipped here and in every loop
            // below, except one list further down that uses a narrower test.
            if (item1 != null && item1.DeleteStatus != 1)
            {
                // An ID counts only when it is non-null, non-empty and not the string "0". The
                // Contains check keeps houseLayoutProIDs free of duplicates, so a texture used in
                // ten rooms is listed once, but each Contains is a linear search of the list.
                if (item1.CeilingTex != null && item1.CeilingTex.ProductID != null && item1.CeilingTex.ProductID != ""
                        && item1.CeilingTex.ProductID != "0")
                {
                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item1.CeilingTex.ProductID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(item1.CeilingTex.ProductID);
                    }
                    // createProToUsed sits outside the Contains check, so it runs for every
                    // occurrence of an ID, not only the first. When isSaveProgram is true it is
                    // skipped and only the ID list is filled.
                    if (isSaveProgram == false)//保存CADJson 时 不需要添加 下载队列中
                    {
                        ShareMethods.shareMethods.createProToUsed(item1.CeilingTex.ProductID);
                    }
                }
                // Same test as the ceiling. Here createProToUsed runs before the list add, the
                // reverse of the ceiling branch, which does not change what either one receives.
                if (item1.FloorTex != null && item1.FloorTex.ProductID != null && item1.FloorTex.ProductID != ""
                    && item1.FloorTex.ProductID != "0")
                {
                    if (isSaveProgram == false)//保存CADJson 时 不需要添加 下载队列中
                    {
                        ShareMethods.shareMethods.createProToUsed(item1.FloorTex.ProductID);
                    }
                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item1.FloorTex.ProductID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(item1.FloorTex.ProductID);
                    }
                }
                // Each live BoDaXian entry gives both its BoDaXianTex ID and its FloorTex ID.
                if (item1.BoDaXianList != null && item1.BoDaXianList.Count > 0)
                {//波打线
                    foreach (BoDaXianDto boDaXianDto in item1.BoDaXianList)
                    {//波打线贴皮
                        if (boDaXianDto != null && boDaXianDto.DeleteStatus != 1)
                        {
                            // BoDaXianTex is read without a null check, so every live entry is
                            // expected to carry one.
                            if (boDaXianDto.BoDaXianTex.ProductID != null && boDaXianDto.BoDaXianTex.ProductID != "" && boDaXianDto.BoDaXianTex.ProductID != "0")
                            {
                                if (isSaveProgram == false)//保存CADJson 时 不需要添加 下载队列中
                                {
                                    ShareMethods.shareMethods.createProToUsed(boDaXianDto.BoDaXianTex.ProductID);
                                }
                                if ((!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(boDaXianDto.BoDaXianTex.ProductID)))
                                {
                                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(boDaXianDto.BoDaXianTex.ProductID);
                                }
                            }//波打线贴皮
                            if (boDaXianDto.FloorTex != null && boDaXianDto.FloorTex.ProductID != null && boDaXianDto.FloorTex.ProductID != ""
                                && boDaXianDto.FloorTex.ProductID != "0")
                            {
                                if (isSaveProgram == false)//保存CADJson 时 不需要添加 下载队列中
                                {
                                    ShareMethods.shareMethods.createProToUsed(boDaXianDto.FloorTex.ProductID);
                                }
                                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(boDaXianDto.FloorTex.ProductID))
                                {
                                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(boDaXianDto.FloorTex.ProductID);
                                }
                            }
                        }
                    }
                }
            }

        }
        // Second frame: walls, with their door, window and hole lists, WallMeshATex, the four A/B
        // line IDs and YaoXianList.
        yield return 0;
        ///遍历 房间墙 与 门套

        foreach (RoomWallDto item1 in ShareMethods.currentProgramData.WallList)
        {
            if (item1 != null && item1.DeleteStatus != 1)
            {
                //RoomWawllProductDto 门套
                if (item1.WallDoorList != null && item1.WallDoorList.Count > 0)
                {
                    foreach (RoomWallDoorDto childitem2 in item1.WallDoorList)
                    {
                        if (childitem2 != null && childitem2.DeleteStatus != 1)
                        {
                            // Openings use String.IsNullOrEmpty, so here, unlike the texture
                            // checks, an ID of "0" is added to the list.
                            if (!String.IsNullOrEmpty(childitem2.doorProductID) && !ShareMethods.currentProgramData.houseLayoutProIDs.Contains(childitem2.doorProductID))
                            {
                                ShareMethods.currentProgramData.houseLayoutProIDs.Add(childitem2.doorProductID);
                            }
                            if (isSaveProgram == false)//保存CADJson 时 不需要添加 下载队列中
                            {
                                ShareMethods.shareMethods.createProToUsed(childitem2.doorProductID);
                            }
                        }
                    }
                }
                if (item1.WallWindowList != null && item1.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto childitem2 in item1.WallWindowList)
                    {
                        if (childitem2 != null && childitem2.DeleteStatus != 1)
                        {
                            if (!String.IsNullOrEmpty(childitem2.doorProductID) && !ShareMethods.currentProgramData.houseLayoutProIDs.Contains(childitem2.doorProductID))
                            {
                                ShareMethods.currentProgramData.houseLayoutProIDs.Add(childitem2.doorProductID);
                            }
                            if (isSaveProgram == false)//保存CADJson 时 不需要添加 下载队列中
                            {
                                ShareMethods.shareMethods.createProToUsed(childitem2.doorProductID);
                            }
                        }
                    }
                }
                if (item1.WallHoleList != null && item1.WallHoleList.Count > 0)
                {
                    foreach (RoomWallHoleDto childitem2 in item1.WallHoleList)
                    {
                        if (childitem2 != null && childitem2.DeleteStatus != 1)
                        {
                            if (!String.IsNullOrEmpty(childitem2.doorProductID) && !ShareMethods.currentProgramData.houseLayoutProIDs.Contains(childitem2.doorProductID))
                            {
                                ShareMethods.currentProgramData.houseLayoutProIDs.Add(childitem2.doorProductID);
                            }
                            if (isSaveProgram == false)//保存CADJson 时 不需要添加 下载队列中
                            {
                                ShareMethods.shareMethods.createProToUsed(childitem2.doorProductID);
                            }
                        }
                    }
                }
                //RoomWallProductDto  墙贴皮 相接缝
                if (item1.WallMeshATex != null && item1.WallMeshATex.ProductID != null && item1.WallMeshATex.ProductID != ""
                    && item1.WallMeshATex.ProductID != "0")
                {
                    if (isSaveProgram == false)//保存CADJson 时 不需要添加 下载队列中
                    {
                        ShareMethods.shareMethods.createProToUsed(item1.WallMeshATex.ProductID);
                    }
                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item1.WallMeshATex.ProductID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(item1.WallMeshATex.ProductID);
                    }
                }
                // The A and B side line IDs are plain strings on the wall and go through the same
                // null, empty and "0" rule as texture IDs.
                if (item1.WallMeshATiJiaoXianID != null && item1.WallMeshATiJiaoXianID != ""
                    && item1.WallMeshATiJiaoXianID != "0")
                {
                    if (isSaveProgram == false)//保存CADJson 时 不需要添加 下载队列中
                    {
                        ShareMethods.shareMethods.createProToUsed(item1.WallMeshATiJiaoXianID);
                    }
                    if ((!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item1.WallMeshATiJiaoXianID)))
                    { ShareMethods.currentProgramData.houseLayoutProIDs.Add(item1.WallMeshATiJiaoXianID); }
                }
                if (item1.WallMeshBTiJiaoXianID != null && item1.WallMeshBTiJiaoXianID != ""
                    && item1.WallMeshBTiJiaoXianID != "0")
                {
                    if (isSaveProgram == false)//保存CADJson 时 不需要添加 下载队列中
                    {
                        ShareMethods.shareMethods.createProToUsed(item1.WallMeshBTiJiaoXianID);
                    }
                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item1.WallMeshBTiJiaoXianID))
                    { ShareMethods.currentProgramData.houseLayoutProIDs.Add(item1.WallMeshBTiJiaoXianID); }
                }
                if (item1.WallMeshADingXianID != null && item1.WallMeshADingXianID != ""
                        && item1.WallMeshADingXianID != "0")
                {
                    if (isSaveProgram == false)//保存CADJson 时 不需要添加 下载队列中
                    {
                        ShareMethods.shareMethods.createProToUsed(item1.WallMeshADingXianID);
                    }
                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item1.WallMeshADingXianID))
                    { ShareMethods.currentProgramData.houseLayoutProIDs.Add(item1.WallMeshADingXianID); }
                }
                if (item1.WallMeshBDingXianID != null && item1.WallMeshBDingXianID != ""
                    && item1.WallMeshBDingXianID != "0")
                {
                    if (isSaveProgram == false)//保存CADJson 时 不需要添加 下载队列中
                    {
                        ShareMethods.shareMethods.createProToUsed(item1.WallMeshBDingXianID);
                    }
                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item1.WallMeshBDingXianID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(item1.WallMeshBDingXianID);
                    }
                }
                // Each live YaoXian entry gives its YaoXianTex ID and its WallTex ID. YaoXianTex
                // is read without a null check, so it is expected on every live entry.
                if (item1.YaoXianList != null && item1.YaoXianList.Count > 0)
                {

                    foreach (YaoXianDto childitem2 in item1.YaoXianList)
                    {
                        if (childitem2 != null && childitem2.DeleteStatus != 1)
                        {
                            if (childitem2.YaoXianTex.ProductID != null && childitem2.YaoXianTex.ProductID != "" && childitem2.YaoXianTex.ProductID != "0")
                            {
                                if (isSaveProgram == false)//保存CADJson 时 不需要添加 下载队列中
                                {
                                    ShareMethods.shareMethods.createProToUsed(childitem2.YaoXianTex.ProductID);
                                }
                                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(childitem2.YaoXianTex.ProductID))
                                {
                                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(childitem2.YaoXianTex.ProductID);
                                }
                            }
                            if (childitem2.WallTex != null && childitem2.WallTex.ProductID != null && childitem2.WallTex.ProductID != ""
                                && childitem2.WallTex.ProductID != "0")
                            {
                                if (isSaveProgram == false)//保存CADJson 时 不需要添加 下载队列中
                                {
                                    ShareMethods.shareMethods.createProToUsed(childitem2.WallTex.ProductID);
                                }
                                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(childitem2.WallTex.ProductID))
                                {
                                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(childitem2.WallTex.ProductID);
                                }
                            }
                        }
                    }
                }


            }
        }
        yield return 0;
        // Third frame: placed products. Only the product's own productID goes to createProToUsed.
        // zhuZiDingXianID, zhuZiTiJiaoXianID, liangZhuTexProID and the zhuZiYaoXianList textures
        // are only added to the list, and all of them are examined only when productID itself
        // passes the check.
        foreach (RoomProductDto item1 in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item1 != null && item1.DeleteStatus != 1)
            {
                if (item1.productID != null && item1.productID != "" && item1.productID != "0")
                {
                    if (isSaveProgram == false)//保存CADJson 时 不需要添加 下载队列中
                    {
                        ShareMethods.shareMethods.createProToUsed(item1.productID);
                    }
                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item1.productID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(item1.productID);
                    }

                    if (item1.zhuZiDingXianID != null && item1.zhuZiDingXianID != "" && item1.zhuZiDingXianID != "0")
                    {
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item1.zhuZiDingXianID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(item1.zhuZiDingXianID);
                        }
                    }
                    if (item1.zhuZiTiJiaoXianID != null && item1.zhuZiTiJiaoXianID != "" && item1.zhuZiTiJiaoXianID != "0")
                    {
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item1.zhuZiTiJiaoXianID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(item1.zhuZiTiJiaoXianID);
                        }
                    }
                    if (item1.liangZhuTexProID != null && item1.liangZhuTexProID != "" && item1.liangZhuTexProID != "0")
                    {
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item1.liangZhuTexProID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(item1.liangZhuTexProID);
                        }
                    }
                    if (item1.zhuZiYaoXianList != null && item1.zhuZiYaoXianList.Count > 0)
                    {

                        foreach (YaoXianDto childitem2 in item1.zhuZiYaoXianList)
                        {
                            // Only entries whose DeleteStatus is exactly 0 count here, a narrower
                            // test than the != 1 used in the other loops.
                            if (childitem2 != null && childitem2.DeleteStatus == 0)
                            {
                                if (childitem2.YaoXianTex.ProductID != null && childitem2.YaoXianTex.ProductID != "" && childitem2.YaoXianTex.ProductID != "0")
                                {
                                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(childitem2.YaoXianTex.ProductID))
                                    {
                                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(childitem2.YaoXianTex.ProductID);
                                    }
                                }
                                if (childitem2.WallTex != null && childitem2.WallTex.ProductID != null && childitem2.WallTex.ProductID != ""
                                    && childitem2.WallTex.ProductID != "0")
                                {
                                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(childitem2.WallTex.ProductID))
                                    {
                                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(childitem2.WallTex.ProductID);
                                    }
                                }
                            }
                        }
                    }
                }
            }


        }
        // Last frame: sub-textures. These only add to houseLayoutProIDs and never reach
        // createProToUsed, whatever isSaveProgram is.
        yield return 0;
        //遍历房间 商品贴附
        foreach (RoomProductSubTexture item1 in ShareMethods.currentProgramData.roomProSubTexs)
        {
            if (item1 != null && item1.DeleteStatus != 1)
            {
                // An item with categoryID 22270 is kept only when GuiZaoNiTuAnImageURL is
                // non-empty; items of every other category pass this test.
                if (item1.categoryID != 22270 || !String.IsNullOrEmpty(item1.GuiZaoNiTuAnImageURL))
                {
                    if (item1.productID != null && item1.productID != "" && item1.productID != "0")
                    {

                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item1.productID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(item1.productID);
                        }

                    }
                }

            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("addHouseLayoutProductIDToList  end", false);
    }
    private ScanningPointDto GetScanningPointDtoByGUID(ScanningDto scaningDto, string guid)
    {
        // Scans the whole point list by GUID and does not stop at a match. If GUIDs repeat, the
        // last matching point is returned, and null is returned when none match. PointList must
        // not be null.
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointDtoByGUID  start", false);
        ScanningPointDto pointDto = null;
        foreach (ScanningPointDto item in scaningDto.PointList)
        {
            if (item.gUID == guid)
            {
                pointDto = item;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointDtoByGUID  end", false);
        return pointDto;
    }
    private int GetScanningPointUsedWallNum(ScanningDto scaningDto, string pointGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointUsedWallNum  start", false);
        // Counts the walls that start or end at the point. A wall with both ends on this GUID
        // counts once, because the two tests are joined by an or within one wall. Example: a
        // corner shared by two walls gives 2.
        int usedWallNum = 0;
        foreach (ScanningWallDto item in scaningDto.WallList)
        {
            if (item.BeginPointGUID == pointGUID || item.EndPointGUID == pointGUID)
            {
                usedWallNum++;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointUsedWallNum  end", false);
        return usedWallNum;
    }
    private List<ScanningWallDto> GetScanningPointUsedWall(ScanningDto scaningDto, string pointGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointUsedWall  start", false);
        // Uses the same test as GetScanningPointUsedWallNum but returns the walls themselves, in
        // WallList order. Its Count equals that method's result for the same inputs.
        List<ScanningWallDto> wallList = new List<ScanningWallDto>();
        foreach (ScanningWallDto item in scaningDto.WallList)
        {
            if (item.BeginPointGUID == pointGUID || item.EndPointGUID == pointGUID)
            {
                wallList.Add(item);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointUsedWall  end", false);
        return wallList;
    }

    public void clearOpenCVData()
    {
        // Empties the shared point, wall and room lists and the DrawHouseV2SenseController data.
        // It then removes scene objects under the lines, points and flools roots, which is where
        // CreateHouselayoutSolutionByScanningJson appends and draws.
        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  start", false);
        ShareMethods.currentProgramData.WallList.Clear();
        ShareMethods.currentProgramData.PointList.Clear();
        ShareMethods.currentProgramData.RoomList.Clear();
        DrawHouseV2SenseController.Instance.clearAllData();
        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  1", false);
        // Only children whose name is longer than 20 characters are destroyed. Destroying inside
        // an index loop works because Unity's Destroy takes effect at the end of the frame, so
        // childCount and the indices stay fixed while the loop runs. Setting the local to null
        // only clears the variable, not the object.
        for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
        {
            GameObject childGameObject = GlobalObject.lines.transform.GetChild(i).gameObject;
            if (childGameObject.name.Length > 20)
            {
                GameObject.Destroy(childGameObject);
                childGameObject = null;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  2", false);
        for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
        {
            GameObject childGameObject = GlobalObject.points.transform.GetChild(i).gameObject;
            // Under points, the object named DefGObj_horizontalLine is kept even though its name
            // passes the length test.
            if (childGameObject.name.Length > 20 && childGameObject.name != "DefGObj_horizontalLine")
            {
                GameObject.Destroy(childGameObject);
                childGameObject = null;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  3", false);
        for (int i = 0; i < GlobalObject.flools.transform.childCount; i++)
        {
            GameObject childGameObject = GlobalObject.flools.transform.GetChild(i).gameObject;
            if (childGameObject.name.Length > 20)
            {
                GameObject.Destroy(childGameObject);
                childGameObject = null;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  edn", false);
    }
    public void CreateHouselayoutSolutionByScanningJson(string scanningJson)
    {
        ScanningDtoV2 scanningDto = null;
        try
        {
            // If the JSON does not parse, the error goes to the log and to a toast. The method
            // then returns at once, skipping every step below, including the closing fnSetLoading
            // call.
            scanningDto = JsonConvert.DeserializeObject<ScanningDtoV2>(scanningJson);
        }
        catch (System.Exception e)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateHouselayoutSolutionByScanningJson error = " + e.Message, false);
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("数据读取失败 : " + e.Message);
            return;
        }

        // A null result, for example from the JSON text null, skips the building but still runs
        // the closing calls at the end of the method.
        if (scanningDto != null)
        {//获取中心点
            foreach (var item in scanningDto.PointList)
            {
                // y is negated before the centre is taken, so the scan's y axis is flipped
                // relative to the plan, and the centre below is computed from the flipped values.
                item.y = -item.y;
            }
            // The centre is the middle of the bounding box, not the average of the points, so a
            // cluster of points on one side does not pull it.
            Vector2 center = GetScaningPointCenter(scanningDto.PointList);//计算当前扫描区域中心店
            float perPixel = (float)ShareMethods.currentProgramData.Scale;
            // Scan units are turned into plan units. Example: Scale 10 and rulerperPixel 5 give
            // perPixel 0.5, so a point at x 120 with center x 100 lands at 40. With rulerperPixel
            // 20, perPixel is 2, and an offset of 20 becomes 10.
            perPixel = scanningDto.rulerperPixel / perPixel;
            foreach (ScanningPointDtoV2 item in scanningDto.PointList)
            {
                // Each point is shifted so the centre sits at the origin, then divided by
                // perPixel. The result is written back into the scanned point itself before
                // CreatePointByScaningPoint reads it, so the RoomPointDto is built from plan
                // coordinates.
                Vector3 planPos = new Vector3((float)(item.x - center.x) / perPixel, 0, (float)(item.y - center.y) / perPixel);
                item.x = planPos.x;
                item.y = planPos.z;
                RoomPointDto room = RoomPointDto.CreatePointByScaningPoint(item);
                ShareMethods.currentProgramData.PointList.Add(room);
            }
            // Walls are made from GUID pairs only, so their ends resolve to the points just added.
            // New points and walls are appended to whatever the shared lists already hold, since
            // nothing in this method clears them.
            foreach (ScanningWallDtoV2 item in scanningDto.WallList)
            {
                RoomWallDto room = RoomWallDto.CreateWallByStartAndEndPointGUID(item.BeginPointGUID, item.EndPointGUID);
                ShareMethods.currentProgramData.WallList.Add(room);
            }
            //开始创建
            if (ShareMethods.currentProgramData.PointList.Count > 0 && ShareMethods.currentProgramData.WallList.Count > 0)
            {
                // Drawing happens only when at least one point and one wall exist. Each point is
                // drawn at its x and y with zero depth, and then all walls are reloaded in one
                // call.
                foreach (RoomPointDto pDto in ShareMethods.currentProgramData.PointList)
                {
                    DrawHouseImage.current.CreatePointGObj(pDto, new Vector3((float)pDto.x, (float)pDto.y, 0));
                }
                DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
            }
            // Each scanned opening is matched to the first wall in WallList whose segment contains
            // both of its end points. Openings whose GUIDs resolve to no point, or that lie on no
            // wall, are dropped without notice.
            foreach (ScanningWallDtoV2 item in scanningDto.DoorWindowList)
            {
                RoomWallDto wall = null;
                RoomPointDto spoint = ShareMethods.GetPointDataByGUID(item.BeginPointGUID);
                RoomPointDto epoint = ShareMethods.GetPointDataByGUID(item.EndPointGUID);
                if (spoint != null && epoint != null)
                {
                    double poss = 0;
                    int length = 0;
                    foreach (var itemWall in ShareMethods.currentProgramData.WallList)
                    {
                        RoomPointDto rBP = ShareMethods.GetPointDataByGUID(itemWall.BeginPointGUID);
                        RoomPointDto rEP = ShareMethods.GetPointDataByGUID(itemWall.EndPointGUID);
                        if (rBP != null && rEP != null && shareMathD.CheckPointInSegment(rBP.MyV2(), rEP.MyV2(), spoint.MyV2())
                            && shareMathD.CheckPointInSegment(rBP.MyV2(), rEP.MyV2(), epoint.MyV2()))
                        {
                            wall = itemWall;//假如在线上面就找到墙面
                            // poss is the distance from the wall's begin point to the opening's
                            // midpoint, and length is the opening width times 10, rounded down.
                            // Example: wall begin (0,0) and an opening from (1,0) to (2,0) give
                            // poss 1.5 and length 10.
                            poss = Vector2.Distance(shareMathD.GetCenterPoint(spoint.MyV2(), epoint.MyV2()), rBP.MyV2());
                            length = Mathf.FloorToInt(Vector2.Distance(spoint.MyV2(), epoint.MyV2()) * 10);
                            break;
                        }
                    }
                    // Only a matched wall gets the opening. Any missing door, window or hole list
                    // is created first, so the Add calls below cannot hit null.
                    if (wall != null)
                    {
                        //以下为设置门窗或者镂空洞的高度和偏离度 数据
                        if (wall.WallDoorList == null)
                        {
                            wall.WallDoorList = new List<RoomWallDoorDto>();
                        }
                        if (wall.WallWindowList == null)
                        {
                            wall.WallWindowList = new List<RoomWallWindowDto>();
                        }
                        if (wall.WallHoleList == null)
                        {
                            wall.WallHoleList = new List<RoomWallHoleDto>();
                        }
                        // Both window type strings become a window. The type is overwritten with
                        // the first string before the DTO and the 2D object are made, so both
                        // receive that same type.
                        if (item.Type == "窗" || item.Type == "飘窗")
                        {
                            // The size string is the width from length followed by fixed parts,
                            // for example 10_200_1500 for length 10, and normalHigh is always 90.
                            string realSizeStr = length.ToString() + "_200_1500";
                            double normalHigh = 90;
                            item.Type = "窗";
                            RoomWallWindowDto scannedWindow = RoomWallWindowDto.CreateWinByScaningData(wall.gUID, item.Type, poss, realSizeStr, normalHigh);
                            wall.WallWindowList.Add(scannedWindow);
                            DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(wall, null, scannedWindow, item);
                        }
                        else if (item.Type == "门" || item.Type == "入户门")
                        {
                            // Doors use width_200_2200 and keep their own type string, so the two
                            // door types stay distinct. An opening of any other type adds nothing,
                            // even on a matched wall.
                            string realSizeStr = length.ToString() + "_200_2200";
                            RoomWallDoorDto scannedDoor = RoomWallDoorDto.CreateDoorByScaningData(wall.gUID, item.Type, poss, realSizeStr);
                            wall.WallDoorList.Add(scannedDoor);
                            DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(wall, scannedDoor, null, item);
                        }
                    }
                }
            }
            // Runs once, after every opening has been handled, even when no wall was drawn.
            DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
        }
        // These closing calls run after every successful parse, whether or not scanningDto held
        // any data.
        ShareMethods.Goto3DSetHouseCenterPoint();
        EndDrawRoom();
        CHouse2D_UndoAndRedo.isRecordHave2D = true;//保存修改后的墙体至Undo/Redo List,20190710
        CUserInterface.fnSetLoading("0");
    }
    private Vector2 GetScaningPointCenter(List<ScanningPointDtoV2> PointList)
    {
        // isScn marks the first point, which seeds all four bounds. An empty list leaves every
        // bound at 0 and returns (0,0).
        bool isScn = true;
        float minX = 0;
        float minY = 0;
        float maxX = 0;
        float maxY = 0;
        foreach (var item in PointList)
        {
            if (isScn)
            {
                isScn = false;
                minX = (float)item.x;
                minY = (float)item.y;
                maxX = (float)item.x;
                maxY = (float)item.y;
            }
            if (minX > (float)item.x)
            {
                minX = (float)item.x;
            }
            if (minY > (float)item.y)
            {
                minY = (float)item.y;
            }
            if (maxX < (float)item.x)
            {
                maxX = (float)item.x;
            }
            if (maxY < (float)item.y)
            {
                maxY = (float)item.y;
            }
        }
        // Middle of the bounding box: points with x from 100 to 300 and y from -50 to 50 give
        // (200, 0).
        float cx = minX + (maxX - minX) / 2;
        float cy = minY + (maxY - minY) / 2;
        return new Vector2(cx, cy);
    }
}
