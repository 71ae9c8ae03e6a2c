/*
 * Fills a CloudRenderResult with TiJiaoXian and DingXian line outlines, sun settings and custom
 * light entries, either for one room or, when the room is null, for the whole home. Two methods
 * build the line data. The newer one reads texture IDs and heights from the program's wall list
 * and turns the room's floor outlines from DrawHouseImage into flat point lists. The older one
 * walks cloudRender.Walls in winding order and builds a single closed loop. The sun and light
 * methods write only in HomeMode, copy values from sunDto or LightDto entries, parse "x_z" strings
 * and divide plan positions by ShareMethods.exceptNum. The light method reads and fills the
 * addedLightGUID member, which is not cleared here, so what it skips depends on the rooms handled
 * before.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CHouse3D : MonoBehaviour
{

    #region 跟踪线和吊顶线的处理
    /// <summary>
    /// 跟踪线和吊顶线处理 推荐使用这个
    /// </summary>
    /// <param name="cloudRender"></param>
    /// <param name="_room"></param>
    private void SetCloudRenderResultTiJiaoXianAndDingXian(CloudRenderResult cloudRender, RoomDto _room)
    {
        // Returns before cloudRender is touched, so a null room leaves every line field as the
        // caller set it, including any list filled by earlier rooms.
        if (_room == null)
        {
            return;
        }

        // These flags record whether any matching wall carried a usable ID for each line kind.
        // They end the wall scan early once both are set, and they decide which parts of each
        // outline entry are filled below.
        bool isTiJiaoXian = false;
        bool isDingXian = false;

        // A wall belongs to this room on side A or side B; side A is checked first, so a wall with
        // this room on both sides uses its A values. If several walls carry a line, the last one
        // read sets the texture and height.
        foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
        {
            if (wallDto.WallmeshARoomGuid == _room.gUID)
            {
                // An ID that is null, empty or the literal "0" counts as no line. The flag,
                // texture and height then stay as earlier walls left them.
                if (!string.IsNullOrEmpty(wallDto.WallMeshATiJiaoXianID) && wallDto.WallMeshATiJiaoXianID != "0")
                {
                    isTiJiaoXian = true;
                    // The stored product ID is not put into cloudRender. It is only used to look
                    // up a texture ID through CSencesController, and that texture ID is what gets
                    // sent.
                    cloudRender.TiJiaoXianTextureID =
                        CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshATiJiaoXianID);
                    // The height is copied as stored, with no division by exceptNum, unlike the
                    // outline points built further down.
                    cloudRender.TiJiaoXianHeight = wallDto.WallMeshATiJiaoXianHeight;
                }

                if (!string.IsNullOrEmpty(wallDto.WallMeshADingXianID) && wallDto.WallMeshADingXianID != "0")
                {
                    isDingXian = true;
                    cloudRender.DingXianTextureID =
                        CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshADingXianID);
                    cloudRender.DingXianHeight = wallDto.WallMeshADingXianHeight;
                }
            }
            else if (wallDto.WallmeshBRoomGuid == _room.gUID)
            {
                // Side B mirrors side A field for field. It is only reached when side A does not
                // belong to this room.
                if (!string.IsNullOrEmpty(wallDto.WallMeshBTiJiaoXianID) && wallDto.WallMeshBTiJiaoXianID != "0")
                {
                    isTiJiaoXian = true;
                    cloudRender.TiJiaoXianTextureID =
                        CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshBTiJiaoXianID);
                    cloudRender.TiJiaoXianHeight = wallDto.WallMeshBTiJiaoXianHeight;
                }

                if (!string.IsNullOrEmpty(wallDto.WallMeshBDingXianID) && wallDto.WallMeshBDingXianID != "0")
                {
                    isDingXian = true;
                    cloudRender.DingXianTextureID =
                        CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshBDingXianID);
                    cloudRender.DingXianHeight = wallDto.WallMeshBDingXianHeight;
                }
            }

            // Stop scanning once both line kinds are found. Walls after that point cannot change
            // the texture or height.
            if (isTiJiaoXian && isDingXian)
            {
                break;
            }
        }

        // With neither line kind found, the method ends here. No entries are added and the texture
        // and height fields on cloudRender keep their previous values.
        if (isTiJiaoXian || isDingXian)
        {
            // Outline points come in drawing units. Each one is divided by exceptNum, and Y is
            // pinned to 0 so the renderer gets a flat floor outline (e.g. (350, 120) becomes
            // (350/exceptNum, 0, 120/exceptNum)).
            List<FloorPandingsline> ps = DrawHouseImage.current.getRoomFloorPandingsline(_room, true);
            
            // An empty outline adds nothing, and the list is not even created, so callers may see
            // it null.
            if (ps.Count > 0)
            {
                // The list is created lazily and only ever appended to, never replaced. Calling
                // this for several rooms with the same cloudRender therefore collects all their
                // outlines in one list.
                if (cloudRender.tiJiaoXianAndDingXianList == null)
                {
                    cloudRender.tiJiaoXianAndDingXianList = new List<CloudRenderTiJiaoXianAndDingXianDto>();
                }

                // Each outline returned for the room becomes one entry, so a room with two
                // outlines adds two entries, each holding its own points and the shared texture
                // and height.
                foreach (FloorPandingsline floorPandingsline in ps)
                {
                    CloudRenderTiJiaoXianAndDingXianDto cloudRenderTiJiaoXianAndDingXianDto =
                        new CloudRenderTiJiaoXianAndDingXianDto();
                    // A fresh list for each outline keeps one outline's points out of the next
                    // entry's list.
                    List<CloudRenderPointDto> dingXianPoints = new List<CloudRenderPointDto>();
                    foreach (Vector2 linePoint in floorPandingsline.points)
                    {
                        CloudRenderPointDto cloudRenderPointDto = new CloudRenderPointDto();
                        cloudRenderPointDto.X = linePoint.x / ShareMethods.exceptNum;
                        cloudRenderPointDto.Y = 0;
                        cloudRenderPointDto.Z = linePoint.y / ShareMethods.exceptNum;
                        dingXianPoints.Add(cloudRenderPointDto);
                    }

                    // The inner/outer flag of each outline is passed through, so the renderer
                    // knows which side of the loop to extrude on.
                    cloudRenderTiJiaoXianAndDingXianDto.tiJiaoXianDingXianInner = floorPandingsline.tiJiaoXianDingXianInner;
                    // The DingXian fields are filled only when a wall of the room carried a
                    // DingXian ID. Otherwise they keep whatever defaults the new DTO has.
                    if (isDingXian)
                    {
                        cloudRenderTiJiaoXianAndDingXianDto.DingXianPoints = dingXianPoints;
                        // The texture ID and height come from the values the wall scan left on
                        // cloudRender, so every outline of the room carries the same DingXian
                        // settings.
                        cloudRenderTiJiaoXianAndDingXianDto.DingXianTextureID = cloudRender.DingXianTextureID;
                        cloudRenderTiJiaoXianAndDingXianDto.DingXianHeight = cloudRender.DingXianHeight;
                    }

                    if (isTiJiaoXian)
                    {
                        // Skirting and crown use the very same point list instance, so changing
                        // one list changes the other.
                        cloudRenderTiJiaoXianAndDingXianDto.TiJiaoXianPoints = dingXianPoints;
                        // The same applies to TiJiaoXian: one texture ID and one height, taken
                        // from the last matching wall the scan read, are repeated on every outline
                        // entry of the room.
                        cloudRenderTiJiaoXianAndDingXianDto.TiJiaoXianTextureID = cloudRender.TiJiaoXianTextureID;
                        cloudRenderTiJiaoXianAndDingXianDto.TiJiaoXianHeight = cloudRender.TiJiaoXianHeight;
                    }

                    // Always true here because of the outer check. Every outline gets one entry
                    // holding whichever line kinds were found.
                    if (isDingXian||isTiJiaoXian)
                    {
                        cloudRender.tiJiaoXianAndDingXianList.Add(cloudRenderTiJiaoXianAndDingXianDto);
                    }
                    
                }
            }
        }
    }
    
    /// <summary>
    /// 跟踪线和吊顶线的处理 这是老数据的处理 不推荐处理
    /// </summary>
    /// <param name="cloudRender"></param>
    /// <param name="_room"></param>
    private void SetCloudRenderResultTiJiaoXianAndDingXianOld(CloudRenderResult cloudRender, RoomDto _room)
    {
        // Guards every later read of _room.WallGUIDList and _room.gUID in this method.
        if (_room == null)
        {
            return;
        }
        
        bool isTiJiaoXian = false;
        bool isDingXian = false;
        // The diagnosis messages "start", "2", "3" and "end" bracket the phases of this method, so
        // the last one logged shows how far a run got.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXian start");
        // Older-data path. It walks the room's own wall GUID list instead of the whole wall list
        // and builds a single closed point loop from cloudRender.Walls.
        foreach (string wallGUID in _room.WallGUIDList)
        {
            // Wall GUIDs that have no wall data are skipped and leave both flags unchanged.
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
            if (wallDto != null)
            {
                // inside is reset for each wall. A wall whose side rooms both differ from this
                // room stays at 0 and gives no values.
                int inside = 0;

                //0代表外墙 1 代表内墙
                if (_room != null)
                {
                    RoomDto roomDtoa = null;
                    RoomDto roomDtob = null;
                    // The rooms on each side come from Get2DWallMeshInRoom here, rather than from
                    // the stored A and B room GUIDs that the newer method compares.
                    ShareMethods.Get2DWallMeshInRoom(wallDto, out roomDtoa, out roomDtob);

                    // inside 1 means this room is on side A (also when it is on both sides), and 2
                    // means side B only. With 0, no values are read for that wall.
                    if (roomDtoa != null && roomDtoa.gUID == _room.gUID && roomDtob != null &&
                        roomDtob.gUID == _room.gUID)
                    {
                        inside = 1;
                    }
                    else if (roomDtoa != null && roomDtoa.gUID == _room.gUID)
                    {
                        inside = 1;
                    }
                    else if (roomDtob != null && roomDtob.gUID == _room.gUID)
                    {
                        inside = 2;
                    }


                    if (inside == 1)
                    {
                        // Same ID test as the newer method: null, empty and "0" mean no line.
                        if (!string.IsNullOrEmpty(wallDto.WallMeshATiJiaoXianID) &&
                            wallDto.WallMeshATiJiaoXianID != "0")
                        {
                            isTiJiaoXian = true;
                            cloudRender.TiJiaoXianTextureID =
                                CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshATiJiaoXianID);
                            cloudRender.TiJiaoXianHeight = wallDto.WallMeshATiJiaoXianHeight;
                        }

                        if (!string.IsNullOrEmpty(wallDto.WallMeshADingXianID) && wallDto.WallMeshADingXianID != "0")
                        {
                            isDingXian = true;
                            cloudRender.DingXianTextureID =
                                CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshADingXianID);
                            cloudRender.DingXianHeight = wallDto.WallMeshADingXianHeight;
                        }
                    }
                    else if (inside == 2)
                    {
                        // Reached only when this room is on side B alone, so the B fields are read
                        // and the A fields of that wall are ignored.
                        if (!string.IsNullOrEmpty(wallDto.WallMeshBTiJiaoXianID) &&
                            wallDto.WallMeshBTiJiaoXianID != "0")
                        {
                            isTiJiaoXian = true;
                            cloudRender.TiJiaoXianTextureID =
                                CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshBTiJiaoXianID);
                            cloudRender.TiJiaoXianHeight = wallDto.WallMeshBTiJiaoXianHeight;
                        }

                        if (!string.IsNullOrEmpty(wallDto.WallMeshBDingXianID) && wallDto.WallMeshBDingXianID != "0")
                        {
                            isDingXian = true;
                            cloudRender.DingXianTextureID =
                                CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshBDingXianID);
                            cloudRender.DingXianHeight = wallDto.WallMeshBDingXianHeight;
                        }
                    }
                }

                // As in the newer method, the last matching wall before both kinds are found wins.
                if (isTiJiaoXian && isDingXian)
                {
                    break;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXian 2");
        // Only straight walls' begin points feed the winding test. Arc walls are left out of the
        // orientation check.
        List<Vector2> Points = new List<Vector2>();
        // cloudRender.Walls also holds walls of other rooms, which the gap search below relies on.
        // Entries are therefore filtered by this room's GUID list.
        foreach (CloudRenderWallDto wallDto in cloudRender.Walls)
        {
            if (!wallDto.isArcWall && _room.WallGUIDList.Contains(wallDto.wallGUID))
            {
                // A wall's BeginY is the plan's second axis. It goes into the Vector2 y here and
                // into Z of the output points below.
                Vector2 point = new Vector2((float) wallDto.BeginX, (float) wallDto.BeginY);
                Points.Add(point);
            }
        }

        // The winding decides the walk direction. Clockwise walks Walls forward, counter-clockwise
        // walks it backward, so the points always run along the room's inner side.
        bool isClockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(Points);
        // Both branches fill this one list, and it later serves both line kinds.
        List<CloudRenderPointDto> DingXianPoints = new List<CloudRenderPointDto>();
        
        //吊顶 灰线(顺时针是内墙)
        if (isClockwise)
        {
            // Walls is walked in stored order. Entries of other rooms are passed over, except
            // where the gap search below reaches them.
            for (int i = 0; i < cloudRender.Walls.Count; i++)
            {
                CloudRenderWallDto wallDto = cloudRender.Walls[i];

                if (_room.WallGUIDList.Contains(wallDto.wallGUID))
                {
                    if (wallDto.isArcWall)
                    {
                        // Every arc point except the last is taken. The last one coincides with
                        // the start of the following segment, which adds it itself.
                        for (int j = 0; j < wallDto.arcPointList.Count - 1; j++)
                        {
                            // Arc points are copied without any division by exceptNum, and so are
                            // the begin and end coordinates below. This path keeps
                            // cloudRender.Walls units, unlike the newer method, which divides the
                            // plan points.
                            CloudRenderPointDto tagetPoint = wallDto.arcPointList[j];
                            CloudRenderPointDto dingxianpoint = new CloudRenderPointDto();
                            dingxianpoint.X = tagetPoint.X;
                            dingxianpoint.Y = 0;
                            dingxianpoint.Z = tagetPoint.Z;
                            DingXianPoints.Add(dingxianpoint);
                        }
                    }
                    else
                    {
                        //add begin point
                        CloudRenderPointDto beginPoint = new CloudRenderPointDto();
                        // A straight wall contributes only its begin point here. Its end point is
                        // added only when the next entry belongs to the same wall; otherwise the
                        // next wall's begin point supplies that corner.
                        beginPoint.X = (wallDto.BeginX);
                        beginPoint.Y = 0;
                        beginPoint.Z = (wallDto.BeginY);
                        // Walls shorter than 0.05 add no point, which keeps near-duplicate corners
                        // out of the outline.
                        if(wallDto.WallLength >= 0.05f)
                        {
                            DingXianPoints.Add(beginPoint);
                        }
                    }

                    CloudRenderWallDto nextWallDto = null;
                    // Wraps around so the wall after the last one is Walls[0].
                    if (wallDto == cloudRender.Walls[cloudRender.Walls.Count - 1])
                    {
                        nextWallDto = cloudRender.Walls[0];
                    }
                    else
                    {
                        nextWallDto = cloudRender.Walls[i + 1];
                    }


                    // The next entry has the same GUID when one wall is stored as consecutive
                    // segments. The segment's end is then added directly.
                    if (nextWallDto != null && nextWallDto.wallGUID == wallDto.wallGUID)
                    {
                        //add end point
                        CloudRenderPointDto endPoint = new CloudRenderPointDto();
                        endPoint.X = wallDto.EndX;
                        endPoint.Y = 0;
                        endPoint.Z = wallDto.EndY;
                        if (wallDto.WallLength >= 0.05f)
                        {
                            DingXianPoints.Add(endPoint);
                        }
                    }
                    else
                    {
                        //判断是否有连接 和 外墙有间隔 
                        for (int j = 0; j < cloudRender.Walls.Count; j++)
                        {
                            // This search looks for a wall of another room that starts exactly
                            // where the current wall ends, so the outline can follow it across a
                            // gap. Coordinates are compared with == and no tolerance, so ends that
                            // differ by rounding are not joined.
                            CloudRenderWallDto tempWallDto = cloudRender.Walls[j];
                            // Entries with an empty wallGUID are skipped, and so are walls of this
                            // room, which the main loop adds itself.
                            if (!string.IsNullOrEmpty(tempWallDto.wallGUID) &&
                                !_room.WallGUIDList.Contains(tempWallDto.wallGUID))
                            {
                                if (wallDto.EndX == tempWallDto.BeginX && wallDto.EndY == tempWallDto.BeginY)
                                {
                                    CloudRenderPointDto beginPointTemp = new CloudRenderPointDto();
                                    beginPointTemp.X = tempWallDto.BeginX;
                                    beginPointTemp.Y = 0;
                                    beginPointTemp.Z = tempWallDto.BeginY;
                                    CloudRenderPointDto endPointTemp = new CloudRenderPointDto();
                                    endPointTemp.X = tempWallDto.EndX;
                                    endPointTemp.Y = 0;
                                    endPointTemp.Z = tempWallDto.EndY;
                                    // The 0.05 length test uses the foreign wall's own length.
                                    // Both of its ends are added, or neither.
                                    if (tempWallDto.WallLength >= 0.05f)
                                    {
                                        DingXianPoints.Add(beginPointTemp);
                                        DingXianPoints.Add(endPointTemp);
                                    }

                                    CloudRenderWallDto LastTempWall = null;
                                    CloudRenderWallDto nextTempWall = null;
                                    // Neighbours of that foreign wall, wrapping at both ends of
                                    // Walls.
                                    if (tempWallDto == cloudRender.Walls[0])
                                    {
                                        LastTempWall = cloudRender.Walls[cloudRender.Walls.Count - 1];
                                    }
                                    else
                                    {
                                        LastTempWall = cloudRender.Walls[j - 1];
                                    }

                                    if (tempWallDto == cloudRender.Walls[cloudRender.Walls.Count - 1])
                                    {
                                        nextTempWall = cloudRender.Walls[0];
                                    }
                                    else
                                    {
                                        nextTempWall = cloudRender.Walls[j + 1];
                                    }

                                    // If the foreign wall continues as another segment with the
                                    // same GUID, that segment's begin point is added too.
                                    if (tempWallDto.wallGUID == LastTempWall.wallGUID)
                                    {
                                        //add end point
                                        CloudRenderPointDto endPoint = new CloudRenderPointDto();

                                        // The previous segment is checked before the next one, and
                                        // only its begin point is added. The length test here
                                        // still uses tempWallDto, not LastTempWall.
                                        endPoint.X = LastTempWall.BeginX;
                                        endPoint.Y = 0;
                                        endPoint.Z = LastTempWall.BeginY;
                                        if (tempWallDto.WallLength >= 0.05f)
                                        {
                                            DingXianPoints.Add(endPoint);
                                        }

                                        // Each break ends the foreign-wall search, so a room wall
                                        // adds at most one foreign wall and at most three points
                                        // from it.
                                        break;
                                    }
                                    else if (tempWallDto.wallGUID == nextTempWall.wallGUID)
                                    {
                                        //add end point
                                        CloudRenderPointDto endPoint = new CloudRenderPointDto();
                                        // Example: if Walls[j + 1] shares tempWallDto's GUID and
                                        // Walls[j - 1] does not, Walls[j + 1]'s begin point is
                                        // added after tempWallDto's begin and end points.
                                        endPoint.X = nextTempWall.BeginX;
                                        endPoint.Y = 0;
                                        endPoint.Z = nextTempWall.BeginY;
                                        if (tempWallDto.WallLength >= 0.05f)
                                        {
                                            DingXianPoints.Add(endPoint);
                                        }

                                        break;
                                    }

                                    // Only the first matching foreign wall is used.
                                    break;
                                }
                            }
                        }
                    }

                    // Closing the loop repeats the first point at the end. This needs at least one
                    // point already added, or indexing [0] throws.
                    if (wallDto == cloudRender.Walls[cloudRender.Walls.Count - 1])
                    {
                        // The closing point is a new object with copied X and Z, so later changes
                        // to the first point do not move it.
                        CloudRenderPointDto tagetPoint = DingXianPoints[0];
                        CloudRenderPointDto prog = new CloudRenderPointDto();
                        prog.X = tagetPoint.X;
                        prog.Y = 0;
                        prog.Z = tagetPoint.Z;
                        DingXianPoints.Add(prog);
                    }
                }
            }
        }
        //吊顶 灰线(逆时针是内墙)
        else
        {
            // Mirror of the clockwise walk, running from the last wall down to the first.
            for (int i = cloudRender.Walls.Count - 1; i >= 0; i--)
            {
                // Apart from the direction, the body matches the clockwise branch: the same room
                // filter, the same 0.05 length test and the same foreign-wall search.
                CloudRenderWallDto wallDto = cloudRender.Walls[i];

                if (_room.WallGUIDList.Contains(wallDto.wallGUID))
                {
                    if (wallDto.isArcWall)
                    {
                        // Example: an arc with four points adds indices 3, 2 and 1. Index 0 is
                        // left out, just as the clockwise branch leaves out the last index.
                        int r = wallDto.arcPointList.Count - 1;
                        // Arc points are taken from the last down to index 1, which reverses the
                        // arc to match the walk direction.
                        while (r >= 1)
                        {
                            CloudRenderPointDto tagetPoint = wallDto.arcPointList[r];
                            CloudRenderPointDto dingxianpoint = new CloudRenderPointDto();
                            dingxianpoint.X = tagetPoint.X;
                            dingxianpoint.Y = 0;
                            dingxianpoint.Z = tagetPoint.Z;
                            DingXianPoints.Add(dingxianpoint);
                            r--;
                        }
                    }
                    else
                    {
                        //add begin point
                        CloudRenderPointDto beginPoint = new CloudRenderPointDto();
                        // A straight wall still contributes its begin point first, even though the
                        // walk runs backward through Walls.
                        beginPoint.X = (wallDto.BeginX);
                        beginPoint.Y = 0;
                        beginPoint.Z = (wallDto.BeginY);
                        if (wallDto.WallLength >= 0.05f)
                        {
                            DingXianPoints.Add(beginPoint);
                        }
                    }

                    CloudRenderWallDto nextWallDto = null;
                    // Wraps backward so the wall before Walls[0] is the last one.
                    if (wallDto == cloudRender.Walls[0])
                    {
                        nextWallDto = cloudRender.Walls[cloudRender.Walls.Count - 1];
                    }
                    else
                    {
                        nextWallDto = cloudRender.Walls[i - 1];
                    }


                    // Here the neighbour is the previous entry, Walls[i - 1], because that is the
                    // next one visited.
                    if (nextWallDto != null && nextWallDto.wallGUID == wallDto.wallGUID)
                    {
                        //add end point
                        CloudRenderPointDto endPoint = new CloudRenderPointDto();
                        endPoint.X = wallDto.EndX;
                        endPoint.Y = 0;
                        endPoint.Z = wallDto.EndY;
                        if (wallDto.WallLength >= 0.05f)
                        {
                            DingXianPoints.Add(endPoint);
                        }
                    }
                    else
                    {
                        //判断是否有连接 和 外墙有间隔 
                        for (int j = cloudRender.Walls.Count - 1; j >= 0; j--)
                        {
                            // The search runs from the last entry down. If two foreign walls start
                            // at the same point, this branch uses the later one in Walls, while
                            // the clockwise branch uses the earlier one.
                            CloudRenderWallDto tempWallDto = cloudRender.Walls[j];
                            if (!string.IsNullOrEmpty(tempWallDto.wallGUID) &&
                                !_room.WallGUIDList.Contains(tempWallDto.wallGUID))
                            {
                                if (wallDto.EndX == tempWallDto.BeginX && wallDto.EndY == tempWallDto.BeginY)
                                {
                                    CloudRenderPointDto beginPointTemp = new CloudRenderPointDto();
                                    beginPointTemp.X = tempWallDto.BeginX;
                                    beginPointTemp.Y = 0;
                                    beginPointTemp.Z = tempWallDto.BeginY;
                                    CloudRenderPointDto endPointTemp = new CloudRenderPointDto();
                                    endPointTemp.X = tempWallDto.EndX;
                                    endPointTemp.Y = 0;
                                    endPointTemp.Z = tempWallDto.EndY;
                                    if (tempWallDto.WallLength >= 0.05f)
                                    {
                                        DingXianPoints.Add(beginPointTemp);
                                        DingXianPoints.Add(endPointTemp);
                                    }

                                    // The neighbour lookup around the foreign wall uses the same
                                    // index rules as the clockwise branch, checking the previous
                                    // entry before the next one.
                                    CloudRenderWallDto nextTempWallDto = null;
                                    CloudRenderWallDto LastTempWall = null;
                                    if (tempWallDto == cloudRender.Walls[0])
                                    {
                                        LastTempWall = cloudRender.Walls[cloudRender.Walls.Count - 1];
                                    }
                                    else
                                    {
                                        LastTempWall = cloudRender.Walls[j - 1];
                                    }

                                    if (tempWallDto == cloudRender.Walls[cloudRender.Walls.Count - 1])
                                    {
                                        nextTempWallDto = cloudRender.Walls[0];
                                    }
                                    else
                                    {
                                        nextTempWallDto = cloudRender.Walls[j + 1];
                                    }

                                    if (tempWallDto.wallGUID == LastTempWall.wallGUID)
                                    {
                                        //add end point
                                        CloudRenderPointDto endPoint = new CloudRenderPointDto();
                                        endPoint.X = LastTempWall.BeginX;
                                        endPoint.Y = 0;
                                        endPoint.Z = LastTempWall.BeginY;
                                        if (tempWallDto.WallLength >= 0.05f)
                                        {
                                            DingXianPoints.Add(endPoint);
                                        }

                                        break;
                                    }
                                    else if (tempWallDto.wallGUID == nextTempWallDto.wallGUID)
                                    {
                                        //add end point
                                        CloudRenderPointDto endPoint = new CloudRenderPointDto();
                                        endPoint.X = nextTempWallDto.BeginX;
                                        endPoint.Y = 0;
                                        endPoint.Z = nextTempWallDto.BeginY;
                                        if (tempWallDto.WallLength >= 0.05f)
                                        {
                                            DingXianPoints.Add(endPoint);
                                        }

                                        break;
                                    }

                                    break;
                                }
                            }
                        }
                    }

                    // In this direction the loop is closed when Walls[0] is reached, again by
                    // repeating the first point.
                    if (wallDto == cloudRender.Walls[0])
                    {
                        CloudRenderPointDto tagetPoint = DingXianPoints[0];
                        CloudRenderPointDto prog = new CloudRenderPointDto();
                        prog.X = tagetPoint.X;
                        prog.Y = 0;
                        prog.Z = tagetPoint.Z;
                        DingXianPoints.Add(prog);
                    }
                }
            }
        }

        // Any nonzero homeModeWallStatus drops the crown line from this path. Skirting is kept.
        if (homeModeWallStatus != 0)
        {
            isDingXian = false;
        }

        // Clearing isDingXian above leaves DingXianTextureID and DingXianHeight as the wall scan
        // set them. Only the point list is withheld.
        if (isDingXian)
        {
            // When present, the crown and skirting outlines share one list instance.
            cloudRender.DingXianPoints = DingXianPoints;
        }

        //跟踪线
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXian 3");
        if (isTiJiaoXian)
        {
            // TiJiaoXianPoints is set whatever homeModeWallStatus holds. Its texture and height
            // were already written during the wall scan.
            cloudRender.TiJiaoXianPoints = DingXianPoints;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXian end");
    }
    #endregion

    #region  新太阳处理
    /// <summary>
    /// Writes into cloudRender.Sun, which must already exist. Only Sun.Position is created here.
    /// </summary>
    private void SetCloudRenderResultSun(CloudRenderResult cloudRender, RoomDto _room)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultSun start");
        // A null room means a whole-home render using program-level sun data; otherwise the room's
        // own sun data is used. Outside HomeMode, nothing is written.
        if (_room == null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            // A missing or switched-off sun leaves cloudRender.Sun untouched and rpsFileName
            // unset.
            if (ShareMethods.currentProgramData.sunDto == null || !ShareMethods.currentProgramData.sunDto.isOpen)
            {
                return;
            }
            // rpsFileName is written on cloudRender itself, not on Sun.
            cloudRender.rpsFileName = ShareMethods.currentProgramData.sunDto.rpsFileName;
            cloudRender.Sun.IsHome = ShareMethods.currentProgramData.sunDto.IsHome;
            cloudRender.Sun.IsOpen = true;
            // Only status 1 counts as morning; any other value is sent as afternoon.
            if (ShareMethods.currentProgramData.sunDto.status == 1)
            {
                cloudRender.Sun.IsAM = true;
            }
            else
            {
                cloudRender.Sun.IsAM = false;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultSun 2");
            double x = 0;
            double z = 0;

            // coordinate is "x_z" in drawing units. With fewer than two parts the sun sits at x =
            // z = 0, and a non-numeric part makes double.Parse throw.
            if (ShareMethods.currentProgramData.sunDto.coordinate != null &&
                ShareMethods.currentProgramData.sunDto.coordinate.Split(
                    new char[] {'_'}).Length >= 2)
            {
                // Example: coordinate "500_300" with exceptNum = 100 gives x = 5 and z = 3. The
                // string is split again for each part.
                x = (double.Parse(ShareMethods.currentProgramData.sunDto.coordinate.Split(new char[] {'_'})[0])) /
                    (ShareMethods.exceptNum);
                z = (double.Parse(ShareMethods.currentProgramData.sunDto.coordinate.Split(new char[] {'_'})[1])) /
                    (ShareMethods.exceptNum);
            }

            cloudRender.Sun.Position = new CloudRenderPointDto();
            cloudRender.Sun.Position.X = x;
            // The height is the floor margin scaled by both exceptNum and furnitureScale, while x
            // and z use exceptNum only.
            cloudRender.Sun.Position.Y = ((ShareMethods.currentProgramData.sunDto.marginFloor) /
                                          (ShareMethods.exceptNum) / ShareMethods.furnitureScale);
            // Example for the height above: marginFloor 250 with exceptNum 100 and furnitureScale
            // 2 gives 250 / 100 / 2 = 1.25.
            cloudRender.Sun.Position.Z = z;

            cloudRender.Sun.waiJing = ShareMethods.currentProgramData.sunDto.waiJing;
            // isHDR, HDRID and HDRBrightness come from the program data, not from sunDto.
            cloudRender.Sun.isHDR = ShareMethods.currentProgramData.isHDR;
            cloudRender.Sun.HDRID = ShareMethods.currentProgramData.HDRID;
            
            // Each light package expects a different HDR scale. QiWu2 and Balance take a tenth (15
            // becomes 1.5), Real adds 2 (5 becomes 7), and others pass the value unchanged.
            if (curSelectRenderLightPackage == RenderLightPackage.QiWu2 ||
                curSelectRenderLightPackage == RenderLightPackage.Balance)
            {
                cloudRender.Sun.HDRBrightness = ShareMethods.currentProgramData.HDRBrightness / 10d;
            }
            else if(curSelectRenderLightPackage == RenderLightPackage.Real)
            {
                cloudRender.Sun.HDRBrightness = ShareMethods.currentProgramData.HDRBrightness + 2d;
            }
            else
            {
                cloudRender.Sun.HDRBrightness = ShareMethods.currentProgramData.HDRBrightness;
            }
            // The remaining sun fields are copied unchanged from sunDto.
            cloudRender.Sun.SunBrightness = ShareMethods.currentProgramData.sunDto.SunBrightness;
            cloudRender.Sun.isTargetDirectionalSun = ShareMethods.currentProgramData.sunDto.isTargetDirectionalSun;
            cloudRender.Sun.r = ShareMethods.currentProgramData.sunDto.r;
            cloudRender.Sun.g = ShareMethods.currentProgramData.sunDto.g;
            cloudRender.Sun.b = ShareMethods.currentProgramData.sunDto.b;
            cloudRender.Sun.kNum = ShareMethods.currentProgramData.sunDto.kNum;
            cloudRender.Sun.SunType = ShareMethods.currentProgramData.sunDto.SunType;
            
        }
        else if (_room != null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            // Only the room's own sunDto is read here. A closed or missing room sun writes
            // nothing, even when the program-level sun is open.
            if (_room.sunDto == null || !_room.sunDto.isOpen)
            {
                return;
            }
            cloudRender.rpsFileName = _room.sunDto.rpsFileName;
            cloudRender.Sun.IsHome = _room.sunDto.IsHome;
            cloudRender.Sun.IsOpen = true;
            if (_room.sunDto.status == 1)
            {
                cloudRender.Sun.IsAM = true;
            }
            else
            {
                cloudRender.Sun.IsAM = false;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultSun 2");
            double x = 0;
            double z = 0;

            // Same "x_z" parsing rule as the whole-home branch.
            if (_room.sunDto.coordinate != null && _room.sunDto.coordinate.Split(new char[] {'_'}).Length >= 2)
            {
                x = (double.Parse(_room.sunDto.coordinate.Split(new char[] {'_'})[0])) / (ShareMethods.exceptNum);
                z = (double.Parse(_room.sunDto.coordinate.Split(new char[] {'_'})[1])) / (ShareMethods.exceptNum);
            }

            cloudRender.Sun.Position = new CloudRenderPointDto();
            cloudRender.Sun.Position.X = x;
            cloudRender.Sun.Position.Y = ((_room.sunDto.marginFloor) /
                                          (ShareMethods.exceptNum) / ShareMethods.furnitureScale);
            cloudRender.Sun.Position.Z = z;

            cloudRender.Sun.waiJing = _room.sunDto.waiJing;
            // In this branch, isHDR, HDRID and HDRBrightness come from the room itself, matching
            // the program-level fields used in the whole-home branch.
            cloudRender.Sun.isHDR = _room.isHDR;
            cloudRender.Sun.HDRID = _room.HDRID;

            // Same per-package HDR scaling as above, applied to the room's value.
            if (curSelectRenderLightPackage == RenderLightPackage.QiWu2 ||
                curSelectRenderLightPackage == RenderLightPackage.Balance)
            {   
                cloudRender.Sun.HDRBrightness = _room.HDRBrightness / 10d;
            }
            else if(curSelectRenderLightPackage == RenderLightPackage.Real)
            {
                cloudRender.Sun.HDRBrightness = _room.HDRBrightness + 2d;
            }
            else
            {
                cloudRender.Sun.HDRBrightness = _room.HDRBrightness;
            }
            cloudRender.Sun.SunBrightness = _room.sunDto.SunBrightness;
            cloudRender.Sun.isTargetDirectionalSun = _room.sunDto.isTargetDirectionalSun;
            // Writes isTargetDirectionalSun to the Unity console. The whole-home branch has no
            // such log.
            Debug.Log("isTargetDirectionalSun" + cloudRender.Sun.isTargetDirectionalSun);
            cloudRender.Sun.r = _room.sunDto.r;
            cloudRender.Sun.g = _room.sunDto.g;
            cloudRender.Sun.b = _room.sunDto.b;
            cloudRender.Sun.kNum = _room.sunDto.kNum;
            cloudRender.Sun.SunType = _room.sunDto.SunType;
        }

        // This is also reached when neither branch applies, so "end" is logged even if no sun data
        // was written. The early returns skip it.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultSun end");
    }
    #endregion

    #region 新灯光 SetCloudRenderResultLight
    /// <summary>
    /// Appends to cloudRender.CustomizedLights, which must already exist, and never clears it, so
    /// repeated calls add up.
    /// </summary>
    private void SetCloudRenderResultLight(CloudRenderResult cloudRender, RoomDto _room)
    {
        ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultLight start");
        // A null room exports the program-level light list, a set room exports its own list, and
        // outside HomeMode nothing is exported. Lights that are null or switched off are never
        // sent.
        if (_room == null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            // A missing or empty program light list returns before the "end" log message.
            if (ShareMethods.currentProgramData.addLightList == null ||
                ShareMethods.currentProgramData.addLightList.Count <= 0)
            {
                return;
            }

            ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultLight 1111");
            foreach (LightDto lightDto in ShareMethods.currentProgramData.addLightList)
            {
                // The whole-home branch neither reads nor writes addedLightGUID. Its only skip
                // rule is a null or switched-off light.
                if (lightDto == null || lightDto.isOff)
                {
                    continue;
                }

                // These flags and options are copied one to one. Only type, size, position,
                // rotation and target are converted.
                CloudRenderLightDto cloudRenderLightDto = new CloudRenderLightDto();
                cloudRenderLightDto.openAffectReflections = lightDto.openAffectReflections;
                cloudRenderLightDto.SetLightDistribution = lightDto.SetLightDistribution;
                cloudRenderLightDto.closeAffectSpecualr = lightDto.closeAffectSpecualr;
                cloudRenderLightDto.isWindowsLight = lightDto.isWindowsLight;
                cloudRenderLightDto.isSkyLight = lightDto.isSkyLight;
                cloudRenderLightDto.excludeList = lightDto.excludeList;
                cloudRenderLightDto.intensityType = lightDto.intensityType;
                cloudRenderLightDto.userTemperature = lightDto.userTemperature;
                cloudRenderLightDto.temperature = lightDto.temperature;
                // lightType must be numeric or int.Parse throws. The string form is still compared
                // below.
                cloudRenderLightDto.LightType = int.Parse(lightDto.lightType);
                // size is "length_width". When missing or short, a 10 by 10 default is used.
                if (lightDto.size != null && lightDto.size.Split(new char[] {'_'}).Length >= 2)
                {
                    // Example: size "60_120" gives Length 60 and Width 120. Unlike coordinates,
                    // size values are not divided by exceptNum.
                    cloudRenderLightDto.Length = double.Parse(lightDto.size.Split(new char[] {'_'})[0]);
                    cloudRenderLightDto.Width = double.Parse(lightDto.size.Split(new char[] {'_'})[1]);
                }
                else
                {
                    cloudRenderLightDto.Length = 10;
                    cloudRenderLightDto.Width = 10;
                }

                double x = 0;
                // Height uses both exceptNum and furnitureScale; x and z use exceptNum only (as
                // for the sun).
                double y = (lightDto.marginFloor) / (ShareMethods.exceptNum) / ShareMethods.furnitureScale;
                double z = 0;
                if (lightDto.coordinate != null && lightDto.coordinate.Split(new char[] {'_'}).Length >= 2)
                {
                    // Example: coordinate "400_200" with exceptNum = 100 places the light at x =
                    // 4, z = 2, with y taken from marginFloor as computed above.
                    x = (double.Parse(lightDto.coordinate.Split(new char[] {'_'})[0])) / (ShareMethods.exceptNum);
                    z = (double.Parse(lightDto.coordinate.Split(new char[] {'_'})[1])) / (ShareMethods.exceptNum);
                }

                cloudRenderLightDto.Pointion = new CloudRenderPointDto();
                cloudRenderLightDto.Pointion.X = x;
                cloudRenderLightDto.Pointion.Y = y;
                cloudRenderLightDto.Pointion.Z = z;
                cloudRenderLightDto.Brightness = lightDto.brightness;
                cloudRenderLightDto.lightDistribution = lightDto.lightDistribution;
                cloudRenderLightDto.Color = lightDto.color;
                cloudRenderLightDto.RotateAngle = new CloudRenderRotateAngle();
                // Round-tripping through a quaternion normalises the angles into 0 to 360, so an
                // input of -90 is sent as 270.
                Quaternion rotation =
                    Quaternion.Euler(new Vector3((float) lightDto.angleX, (float) lightDto.angle,
                        (float) lightDto.angleZ));

                cloudRenderLightDto.RotateAngle = new CloudRenderRotateAngle();
                // eulerAngles may return an equivalent but different triple. For example, an X of
                // 120 with Y and Z at 0 comes back as X 60 with Y and Z at 180.
                cloudRenderLightDto.RotateAngle.X = rotation.eulerAngles.x;
                // Types 201 and 202 get their yaw turned by 180 degrees before sending.
                if (lightDto.lightType == "201" ||
                    lightDto.lightType == "202")
                {
                    // Example: a yaw of 90 is sent as 270. The sum is not wrapped, so a yaw of 270
                    // is sent as 450.
                    cloudRenderLightDto.RotateAngle.Y = rotation.eulerAngles.y + 180;
                }
                else
                {
                    cloudRenderLightDto.RotateAngle.Y = rotation.eulerAngles.y;
                }


                cloudRenderLightDto.RotateAngle.Z = rotation.eulerAngles.z;


                // Types 201, 202 and 203 carry no target point.
                if (lightDto.lightType != "201" && lightDto.lightType != "202" && lightDto.lightType != "203")
                {
                    // A stored target "x_z" is used first, flattened to Y = 0. Otherwise the
                    // target is read from the light's scene object.
                    if (!string.IsNullOrEmpty(lightDto.targetPointion))
                    {
                        // targetPointion is read in "x_z" form. X and Z are divided by exceptNum
                        // like the light position, and the target always sits at Y = 0.
                        cloudRenderLightDto.targetPointion.X = float.Parse(lightDto.targetPointion.Split(new char[] {'_'})[0]) /
                                                               (ShareMethods.exceptNum);
                        cloudRenderLightDto.targetPointion.Y = 0;
                        cloudRenderLightDto.targetPointion.Z = float.Parse(lightDto.targetPointion.Split(new char[] {'_'})[1]) /
                                                               (ShareMethods.exceptNum);
                    }
                    else
                    {
                        // The scene object is looked up by the light's GUID field, while the
                        // duplicate check in the room branch uses productGUID.
                        GameObject temp = ShareMethods.getLightGObjByname(lightDto.GUID);
                        cloudRenderLightDto.targetPointion = new CloudRenderPointDto();

                        if (temp != null && temp.transform.childCount > 0 &&
                            temp.transform.GetChild(0) != null)
                        {
                            // The target is the object named VectorPoint under the light object's
                            // first child.
                            GameObject targetGameObject = ShareMethods.GetSubGameObjectBySubName(
                                temp.transform.GetChild(0).gameObject, "VectorPoint");
                            // Detaching the VectorPoint makes its localPosition equal its world
                            // position. It is re-parented right after, so the scene hierarchy is
                            // unchanged.
                            targetGameObject.transform.parent = null;

                            // These scene positions are used as they are, with no exceptNum or
                            // furnitureScale division.
                            cloudRenderLightDto.targetPointion.X = targetGameObject.transform.localPosition.x;
                            cloudRenderLightDto.targetPointion.Y = targetGameObject.transform.localPosition.y;
                            cloudRenderLightDto.targetPointion.Z = targetGameObject.transform.localPosition.z;

                            targetGameObject.transform.parent = temp.transform.GetChild(0);
                        }
                        else
                        {
                            // With no scene object or child, the target falls back to the light's
                            // own position.
                            cloudRenderLightDto.targetPointion.X = x;
                            cloudRenderLightDto.targetPointion.Y = y;
                            cloudRenderLightDto.targetPointion.Z = z;
                        }
                    }
                }

                // Every light not skipped above is added, including types 201 to 203, which carry
                // no target.
                cloudRender.CustomizedLights.Add(cloudRenderLightDto);
            }
        }
        else if (_room != null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultLight 222");
            // A room with no lights returns here, so the window bookkeeping below does not run for
            // it.
            if (_room.addLightList == null || _room.addLightList.Count <= 0)
            {
                return;
            }

            ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultLight 333");

            foreach (LightDto lightDto in _room.addLightList)
            {
                // A light whose productGUID is already in addedLightGUID is skipped. This stops a
                // light reached from more than one room being sent twice.
                if (lightDto == null || lightDto.isOff || addedLightGUID.Contains(lightDto.productGUID))
                {
                    continue;
                }
                // This repeats the HomeMode test of the enclosing branch, so it always holds here.
                if (AppMode.HomeMode == DrawRoomScript.drawRoomScript.AppCurrentMode)
                {
                    // A light whose productGUID matches a window on one of this room's walls is
                    // recorded. This room still sends it, but later rooms sharing that window skip
                    // it.
                    foreach (string wallGUID in _room.WallGUIDList)
                    {
                        // Each wall of the room is searched. Wall GUIDs without wall data, and
                        // walls without windows, are passed over.
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                        if (wallDto != null && wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
                        {
                            foreach (RoomWallWindowDto wallWindowDto in wallDto.WallWindowList)
                            {
                                // Matching compares the light's productGUID with the window's
                                // gUID. The break stops at the first match on a wall, but the
                                // remaining walls are still searched.
                                if (wallWindowDto.gUID == lightDto.productGUID)
                                {
                                    // The Contains test stops duplicate entries when the same
                                    // window is found from two walls of the room.
                                    if (!addedLightGUID.Contains(lightDto.productGUID))
                                    {
                                        addedLightGUID.Add(lightDto.productGUID);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }


                // From here on, the entry is built exactly as in the whole-home branch.
                CloudRenderLightDto cloudRenderLightDto = new CloudRenderLightDto();
                cloudRenderLightDto.openAffectReflections = lightDto.openAffectReflections;
                cloudRenderLightDto.closeAffectSpecualr = lightDto.closeAffectSpecualr;
                cloudRenderLightDto.SetLightDistribution = lightDto.SetLightDistribution;
                cloudRenderLightDto.isWindowsLight = lightDto.isWindowsLight;
                cloudRenderLightDto.isSkyLight = lightDto.isSkyLight;
                cloudRenderLightDto.excludeList = lightDto.excludeList;
                cloudRenderLightDto.intensityType = lightDto.intensityType;
                cloudRenderLightDto.userTemperature = lightDto.userTemperature;
                cloudRenderLightDto.temperature = lightDto.temperature;
                cloudRenderLightDto.LightType = int.Parse(lightDto.lightType);
                // As in the whole-home branch, a missing or short size uses a 10 by 10 default.
                if (lightDto.size != null && lightDto.size.Split(new char[] {'_'}).Length >= 2)
                {
                    cloudRenderLightDto.Length = double.Parse(lightDto.size.Split(new char[] {'_'})[0]);
                    cloudRenderLightDto.Width = double.Parse(lightDto.size.Split(new char[] {'_'})[1]);
                }
                else
                {
                    cloudRenderLightDto.Length = 10;
                    cloudRenderLightDto.Width = 10;
                }

                double x = 0;
                // Example: marginFloor 240 with exceptNum 100 and furnitureScale 2 gives a height
                // of 1.2.
                double y = (((lightDto.marginFloor) /
                             (ShareMethods.exceptNum)) / ShareMethods.furnitureScale);
                double z = 0;
                if (lightDto.coordinate != null && lightDto.coordinate.Split(new char[] {'_'}).Length >= 2)
                {
                    x = (double.Parse(lightDto.coordinate.Split(new char[] {'_'})[0])) / (ShareMethods.exceptNum);
                    z = (double.Parse(lightDto.coordinate.Split(new char[] {'_'})[1])) / (ShareMethods.exceptNum);
                }

                cloudRenderLightDto.Pointion = new CloudRenderPointDto();
                cloudRenderLightDto.Pointion.X = x;
                cloudRenderLightDto.Pointion.Y = y;
                cloudRenderLightDto.Pointion.Z = z;
                cloudRenderLightDto.Brightness = lightDto.brightness;
                cloudRenderLightDto.lightDistribution = lightDto.lightDistribution;
                cloudRenderLightDto.Color = lightDto.color;
                Quaternion rotation =
                    Quaternion.Euler(new Vector3((float) lightDto.angleX, (float) lightDto.angle,
                        (float) lightDto.angleZ));
                cloudRenderLightDto.RotateAngle = new CloudRenderRotateAngle();
                cloudRenderLightDto.RotateAngle.X = rotation.eulerAngles.x;
                if (lightDto.lightType == "201" ||
                    lightDto.lightType == "202")
                {
                    cloudRenderLightDto.RotateAngle.Y = rotation.eulerAngles.y + 180;
                }
                else
                {
                    cloudRenderLightDto.RotateAngle.Y = rotation.eulerAngles.y;
                }
                
                cloudRenderLightDto.RotateAngle.Z = rotation.eulerAngles.z;
               

                // Types 201 and 202 got the yaw flip above. Like 203, they also get no target
                // point.
                if (lightDto.lightType != "201" && lightDto.lightType != "202" && lightDto.lightType != "203")
                {
                    if (!string.IsNullOrEmpty(lightDto.targetPointion))
                    {
                        cloudRenderLightDto.targetPointion.X = float.Parse(lightDto.targetPointion.Split(new char[] {'_'})[0]) /
                                                               (ShareMethods.exceptNum);
                        cloudRenderLightDto.targetPointion.Y = 0;
                        cloudRenderLightDto.targetPointion.Z = float.Parse(lightDto.targetPointion.Split(new char[] {'_'})[1]) /
                                                               (ShareMethods.exceptNum);
                    }
                    else
                    {
                        GameObject temp = ShareMethods.getLightGObjByname(lightDto.GUID);


                        cloudRenderLightDto.targetPointion = new CloudRenderPointDto();

                        // As in the whole-home branch, childCount is checked first.
                        if (temp != null && temp.transform.childCount > 0 &&
                            temp.transform.GetChild(0) != null)
                        {
                            GameObject targetGameObject =
                                ShareMethods.GetSubGameObjectBySubName(temp.transform.GetChild(0).gameObject,
                                    "VectorPoint");
                            targetGameObject.transform.parent = null;

                            cloudRenderLightDto.targetPointion.X = targetGameObject.transform.localPosition.x;
                            cloudRenderLightDto.targetPointion.Y = targetGameObject.transform.localPosition.y;
                            cloudRenderLightDto.targetPointion.Z = targetGameObject.transform.localPosition.z;

                            targetGameObject.transform.parent = temp.transform.GetChild(0);
                        }
                        else
                        {
                            cloudRenderLightDto.targetPointion.X = x;
                            cloudRenderLightDto.targetPointion.Y = y;
                            cloudRenderLightDto.targetPointion.Z = z;
                        }
                    }
                }

                // The light is added even when its productGUID was just recorded. The record only
                // affects rooms handled later.
                cloudRender.CustomizedLights.Add(cloudRenderLightDto);
            }
        }

        // Logged when a branch runs to the end or neither branch applies. The empty-list returns
        // skip it.
        ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultLight end");
    }
    
    #endregion
}
