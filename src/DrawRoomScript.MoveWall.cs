/*
 * Moves walls on the 2D plan and cleans up afterwards. A move is applied either by shifting both
 * endpoints by a delta (MoveWall_New, which refuses the shift when an endpoint would land within
 * 20 units of a neighbour's far endpoint) or by setting the endpoints directly (MoveWall_Athena).
 * In both cases the point DTOs are changed, their markers are placed at z -15, and
 * DrawHouseImage.current.ReloadAllWall redraws the affected walls before door and window positions
 * are refreshed. MoveWallEnd then merges nearby points, reloads the wall and re-fits custom
 * images. DeleteOverlapWall replaces collinear overlapping walls with new ones, keeping their face
 * finishes in oldWallTex. All state lives in ShareMethods.currentProgramData, where DeleteStatus
 * == 1 marks an item as deleted while it stays in its list; OnPinch handles pinch zoom of the
 * plan.
 */
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using DilitechUnityShare;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// 保存替换的贴图数据
    /// </summary>
    /// <param name="wall"></param>
    private void SetOldTextDic(RoomWallDto wall)
    {
        // Stores the finish data of each face of a wall, keyed by the GUID of the RoomDto resolved
        // for that face. The data kept is the texture ID, color, TiJiaoXian and DingXian IDs and
        // heights. DeleteOverlapWall calls it just before soft-deleting a wall, so the removed
        // wall's finishes stay available in oldWallTex.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetOldTextDic start ", false);
        GameObject wall3DGO = ShareMethods.getWallObjectByGUID(wall.gUID);
        // The face meshes are found as the children named "WallMesh_A" and "WallMesh_B" of the
        // wall object looked up by GUID.
        GameObject wall3DGOMeshA = ShareMethods.GetSubGameObjectBySubName(wall3DGO, "WallMesh_A");
        GameObject wall3DGOMeshB = ShareMethods.GetSubGameObjectBySubName(wall3DGO, "WallMesh_B");
        RoomDto wallMeshRoomA = ShareMethods.GetWallMeshInRoom(wall, wall3DGOMeshA);
        RoomDto wallMeshRoomB = ShareMethods.GetWallMeshInRoom(wall, wall3DGOMeshB);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetOldTextDic 1 ", false);
        // A face is skipped when it has no room, when the room GUID has five characters or fewer,
        // or when that room was already recorded. The first record for a room therefore wins, and
        // oldWallTexkeyStr must always receive the same keys as oldWallTex.
        if (wallMeshRoomA != null && wallMeshRoomA.gUID.Length > 5 && !oldWallTexkeyStr.Contains(wallMeshRoomA.gUID))
        {
            // Both faces use the same key names, so a reader of oldWallTex gets the values without
            // knowing which face they came from.
            Dictionary<string, string> mDictionary = new Dictionary<string, string>();
            mDictionary.Add("WallmeshTextureID", wall.WallmeshATextureID);
            mDictionary.Add("Wallmeshcolor", wall.WallmeshAcolor);
            mDictionary.Add("WallMeshTiJiaoXianID", wall.WallMeshATiJiaoXianID);
            mDictionary.Add("WallMeshTiJiaoXianHeight", (wall.WallMeshATiJiaoXianHeight).ToString() ?? "");
            mDictionary.Add("WallMeshDingXianID", wall.WallMeshADingXianID);
            mDictionary.Add("WallMeshDingXianHeight", (wall.WallMeshADingXianHeight).ToString() ?? "");
            oldWallTex.Add(wallMeshRoomA.gUID, mDictionary);
            oldWallTexkeyStr.Add(wallMeshRoomA.gUID);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetOldTextDic 2 ", false);
        // This mirrors face A with the B-side fields. If both faces resolve to the same room, only
        // the A values are stored, because A was added first and the Contains check then skips B.
        if (wallMeshRoomB != null && wallMeshRoomB.gUID.Length > 5 && !oldWallTexkeyStr.Contains(wallMeshRoomB.gUID))
        {
            Dictionary<string, string> mDictionary = new Dictionary<string, string>();
            mDictionary.Add("WallmeshTextureID", wall.WallmeshBTextureID);
            mDictionary.Add("Wallmeshcolor", wall.WallmeshBcolor);
            mDictionary.Add("WallMeshTiJiaoXianID", wall.WallMeshBTiJiaoXianID);
            mDictionary.Add("WallMeshTiJiaoXianHeight", (wall.WallMeshBTiJiaoXianHeight).ToString() ?? "");
            mDictionary.Add("WallMeshDingXianID", wall.WallMeshBDingXianID);
            mDictionary.Add("WallMeshDingXianHeight", (wall.WallMeshBDingXianHeight).ToString() ?? "");
            oldWallTex.Add(wallMeshRoomB.gUID, mDictionary);
            oldWallTexkeyStr.Add(wallMeshRoomB.gUID);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetOldTextDic end ", false);
    }

    /// <summary>
    /// 移动墙面Athena算法
    /// </summary>
    /// <param name="curMoverWallGObj"></param>
    public void MoveWall_Athena(GameObject curMoverWallGObj, Vector2 startV2, Vector2 endV2, bool isDragUpDateWallCall = false)
    {
        // Places the wall's endpoints exactly at startV2 and endV2. Unlike MoveWall_New, it runs
        // no conflict check and no snapping, and only this wall is passed to ReloadAllWall.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_Athena start ", false);
        // This runs before the null check, so the follow-mouse helpers are cleared even when there
        // is no wall to move.
        RemoveFollowMouseGObjAndLine();
        if (curMoverWallGObj == null)
        {
            return;
        }
        // The wall GameObject's name is used as the wall GUID. When no DTO is found, the method
        // ends without changing anything.
        RoomWallDto curWall = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
        List<RoomWallDto> moveList = new List<RoomWallDto>();
        if (curWall != null)
        {
            RoomPointDto curBeginPoint;
            RoomPointDto curEndPoint;
            ShareMethods.GetWallBeginAndEndPoint(curWall, out curBeginPoint, out curEndPoint);
            if (curBeginPoint != null && curEndPoint != null)
            {
                // moveList holds only curWall here, so the redraw and the door and window loop
                // below cover this one wall.
                moveList.Add(curWall);
                curBeginPoint.x = startV2.x;
                curBeginPoint.y = startV2.y;
                curEndPoint.x = endV2.x;
                curEndPoint.y = endV2.y;
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 6 ", false);
                GameObject curBeginPointGObj = ShareMethods.GetPointGObj(curBeginPoint);
                if (curBeginPointGObj != null)//寻找点去移动
                {
                    // Every point marker update in this file writes localPosition with the same
                    // fixed z of -15 and the DTO's x and y.
                    curBeginPointGObj.transform.localPosition = new Vector3((float)curBeginPoint.x, (float)curBeginPoint.y, -15f);
                }

                GameObject curEndPointGObj = ShareMethods.GetPointGObj(curEndPoint);
                if (curEndPointGObj != null)//寻找点去移动
                {
                    curEndPointGObj.transform.localPosition = new Vector3((float)curEndPoint.x, (float)curEndPoint.y, -15f);
                }
                // Doors and windows are refreshed once before the reload and again for each wall
                // in moveList after it.
                ShareMethods.RefreshDoorAndWinLocationTo2D(curWall);
                ChooseWallSetState(curMoverWallGObj);
                // isDragUpDateWallCall is passed through to the reload unchanged. The first two
                // flags are false here, while MoveWallEnd and DeleteOverlapWall pass true, true.
                DrawHouseImage.current.ReloadAllWall(false, false, moveList, isDragUpDateWallCall);
                //移动墙体联动处理门窗自定义的位置
                foreach (var householdsPackageWall in moveList)
                {
                    ShareMethods.RefreshDoorAndWinLocationTo2D(householdsPackageWall);
                }
            }
        }
    }
    /// <summary>
    /// 单面墙移动
    /// </summary>
    /// <param name="curMoverWallGObj">当前被拖动的墙的GObj</param>
    /// <param name="moveDistance">总共拖动的距离</param>
    public void MoveWall_New(GameObject curMoverWallGObj, Vector3 moveDistance)
    {
        // Translates the wall by moveDistance.x and moveDistance.y; z is ignored. The shift is
        // refused if either shifted endpoint comes within minSnapDis of the far end of any other
        // drawn wall attached at that endpoint. Example: the begin point is at (0,0) and a
        // neighbour runs from it to (100,0); a delta of (85,0) puts the begin point at (85,0), 15
        // units away, so the move is refused.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New start ", false);
        RemoveFollowMouseGObjAndLine();
        if (curMoverWallGObj == null)
        {
            return;
        }
        RoomWallDto curWall = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
        List<RoomWallDto> moveList = new List<RoomWallDto>();
        if (curWall != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 1 ", false);
            RoomPointDto curBeginPoint;
            RoomPointDto curEndPoint;
            ShareMethods.GetWallBeginAndEndPoint(curWall, out curBeginPoint, out curEndPoint);
            if (curBeginPoint != null && curEndPoint != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 2 ", false);
                //begin 检查冲突点
                bool isCanMove = true;
                // The tests below use <=, so a distance of exactly 20 also blocks the move.
                float minSnapDis = 20f;
                // Only a candidate position is computed here. The DTO is changed after all checks
                // pass, so a refused move leaves the data untouched.
                float curBeginPointX = (float)curBeginPoint.x + moveDistance.x;
                float curBeginPointY = (float)curBeginPoint.y + moveDistance.y;
                List<RoomWallDto> beginPointWalls = null;
                List<RoomWallDto> endPointWalls = null;
                // Neighbours are split into walls starting at this point and walls ending here.
                // The moved wall itself may be among them and is skipped by GUID in each loop.
                ShareMethods.GetWallsByPoint(curBeginPoint, out beginPointWalls, out endPointWalls);
                // Every wall attached at the begin point joins moveList, because moving a shared
                // point reshapes those walls too and they must be redrawn. curWall may be added
                // more than once.
                moveList.AddRange(beginPointWalls);
                moveList.AddRange(endPointWalls);
                foreach (var wall0 in beginPointWalls)//以起点做判断，是否引起冲突
                {
                    if (wall0.gUID == curMoverWallGObj.name) continue;
                    // Walls that have no GameObject are left out of the conflict test.
                    if (ShareMethods.GetWallGObj(wall0) != null)
                    {
                        // For walls in beginPointWalls the far end is EndPointGUID. For walls in
                        // endPointWalls, further down, it is BeginPointGUID.
                        RoomPointDto point0 = ShareMethods.GetPointDataByGUID(wall0.EndPointGUID);
                        // The first neighbour in range clears isCanMove and breaks out. Every
                        // later check is guarded by isCanMove, so none of them run.
                        if (Mathf.Abs(Vector2.Distance(new Vector2(curBeginPointX, curBeginPointY), new Vector2((float)point0.x, (float)point0.y))) <= minSnapDis)
                        {
                            isCanMove = false;
                            break;
                        }
                    }
                }
                if (isCanMove)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 3 ", false);
                    // This runs only if no wall starting at the begin point conflicted.
                    foreach (var wall0 in endPointWalls)//以起点做判断，是否引起冲突
                    {
                        if (wall0.gUID == curMoverWallGObj.name) continue;
                        if (ShareMethods.GetWallGObj(wall0) != null)
                        {
                            RoomPointDto point0 = ShareMethods.GetPointDataByGUID(wall0.BeginPointGUID);
                            if (Mathf.Abs(Vector2.Distance(new Vector2(curBeginPointX, curBeginPointY), new Vector2((float)point0.x, (float)point0.y))) <= minSnapDis)
                            {
                                isCanMove = false;
                                break;
                            }
                        }
                    }
                }
                if (isCanMove)//以终点做判断，是否引起冲突
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 4 ", false);
                    // The end-point walls are gathered only when the begin point passed. So after
                    // a refusal at the begin point, moveList lacks the end-point neighbours.
                    float curEndPointX = (float)curEndPoint.x + moveDistance.x;
                    float curEndPointY = (float)curEndPoint.y + moveDistance.y;
                    beginPointWalls = null;
                    endPointWalls = null;
                    ShareMethods.GetWallsByPoint(curEndPoint, out beginPointWalls, out endPointWalls);
                    moveList.AddRange(beginPointWalls);
                    moveList.AddRange(endPointWalls);
                    foreach (var wall0 in beginPointWalls)
                    {
                        if (wall0.gUID == curMoverWallGObj.name) continue;
                        if (ShareMethods.GetWallGObj(wall0) != null)
                        {
                            RoomPointDto point0 = ShareMethods.GetPointDataByGUID(wall0.EndPointGUID);
                            if (Mathf.Abs(Vector2.Distance(new Vector2(curEndPointX, curEndPointY), new Vector2((float)point0.x, (float)point0.y))) <= minSnapDis)
                            {
                                isCanMove = false;
                                break;
                            }
                        }
                    }
                    if (isCanMove)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 5 ", false);
                        // This last check covers walls that end at the moved wall's end point;
                        // their far end is BeginPointGUID.
                        foreach (var wall0 in endPointWalls)
                        {
                            if (wall0.gUID == curMoverWallGObj.name) continue;
                            if (ShareMethods.GetWallGObj(wall0) != null)
                            {
                                RoomPointDto point0 = ShareMethods.GetPointDataByGUID(wall0.BeginPointGUID);
                                if (Mathf.Abs(Vector2.Distance(new Vector2(curEndPointX, curEndPointY), new Vector2((float)point0.x, (float)point0.y))) <= minSnapDis)
                                {
                                    isCanMove = false;
                                    break;
                                }
                            }
                        }
                    }
                }
                //end 用于获取冲突点
                if (isCanMove)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 6 ", false);

                    // The marker object is fetched before the DTO coordinates are shifted.
                    GameObject curBeginPointGObj = ShareMethods.GetPointGObj(curBeginPoint);
                    // Both endpoints get the same delta, so the wall keeps its length and
                    // direction and is only translated.
                    curBeginPoint.x += moveDistance.x;
                    curBeginPoint.y += moveDistance.y;

                    if (curBeginPointGObj != null)
                    {
                        curBeginPointGObj.transform.localPosition = new Vector3((float)curBeginPoint.x, (float)curBeginPoint.y, -15f);
                    }

                    GameObject curEndPointGObj = ShareMethods.GetPointGObj(curEndPoint);
                    curEndPoint.x += moveDistance.x;
                    curEndPoint.y += moveDistance.y;
                    if (curEndPointGObj != null)
                    {
                        curEndPointGObj.transform.localPosition = new Vector3((float)curEndPoint.x, (float)curEndPoint.y, -15f);
                    }
                }
                //重写墙的吸附效果
                CheckWallOverlap(curMoverWallGObj);
                // CheckWallOverlap has already run whether or not the move was allowed, so the
                // wall can still snap to an aligned wall even when the delta was refused.
                ShareMethods.RefreshDoorAndWinLocationTo2D(curWall);
                ChooseWallSetState(curMoverWallGObj);

                // The reload gets every collected neighbour, possibly with repeats, and
                // isDragUpDateWallCall fixed to false.
                DrawHouseImage.current.ReloadAllWall(false, false, moveList, false);

                //移动墙体联动处理门窗自定义的位置
                foreach (var householdsPackageWall in moveList)
                {
                    // After the reload, doors and windows on every affected wall are recomputed,
                    // not only on the moved one.
                    ShareMethods.RefreshDoorAndWinLocationTo2D(householdsPackageWall);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New end ", false);
    }

    /// <summary>
    /// 移动墙面判断重复
    /// </summary>
    /// <param name="curMoverWallGObj"></param>
    public void DeleteOverlapWall(GameObject curMoverWallGObj)
    {
        // Finds live walls lying on the same axis line as the moved wall whose spans overlap it.
        // Each match and the moved wall are soft-deleted, new walls are built from the four
        // endpoints, and the products hung on the removed walls are hidden. curMoverWallGObj is
        // dereferenced without a null check.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteOverlapWall start ", false);
        RoomWallDto curWall = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
        //1.墙上摆放的模型先暂存下来
        List<RoomProductDto> householdsPackageList = new List<RoomProductDto>();
        // Products on the moved wall are collected first. They are hidden later only if at least
        // one overlap is found.
        foreach (RoomProductDto householdsPackage in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (householdsPackage.DeleteStatus != 1 && householdsPackage.wallGUID != null && householdsPackage.wallGUID == curMoverWallGObj.name)
            {
                householdsPackageList.Add(householdsPackage);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteOverlapWall 1 ", false);
        // 处理重叠的墙段
        List<RoomWallDto> wallListResult = new List<RoomWallDto>();
        RoomPointDto curBeginPoint;
        RoomPointDto curEndPoint;
        ShareMethods.GetWallBeginAndEndPoint(curWall, out curBeginPoint, out curEndPoint);
        if (curBeginPoint != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteOverlapWall 2 ", false);
            bool isSuccess = false;
            foreach (RoomWallDto otherWall in ShareMethods.currentProgramData.WallList)
            {
                // Deleted walls and the moved wall itself are skipped.
                if (otherWall.DeleteStatus == 1 || otherWall.gUID == curWall.gUID) continue;
                RoomPointDto otherBeginPoint;
                RoomPointDto otherEndPoint;
                ShareMethods.GetWallBeginAndEndPoint(otherWall, out otherBeginPoint, out otherEndPoint);
                if (otherBeginPoint != null)
                {
                    // 0：不重叠；1：水平重叠；2：垂直重叠
                    int overlapType = 0;
                    // Type 1 needs both begin x values and both end x values to match within
                    // overlapDifference, plus some endpoint of one wall strictly inside the y span
                    // of the other. Example: cur runs (0,0)-(0,300) and other runs
                    // (0,200)-(0,500); cur's end y of 300 lies between 200 and 500. Because every
                    // test is strict, walls that only touch, such as 0-200 and 200-500, do not
                    // count, and neither do spans that coincide exactly.
                    if (Mathf.Abs((float)(curBeginPoint.x - otherBeginPoint.x)) < PlatformDefaultValue.overlapDifference &&
                        Mathf.Abs((float)(curEndPoint.x - otherEndPoint.x)) < PlatformDefaultValue.overlapDifference &&
                        ((curBeginPoint.y > otherBeginPoint.y && curBeginPoint.y < otherEndPoint.y) ||
                        (curBeginPoint.y < otherBeginPoint.y && curBeginPoint.y > otherEndPoint.y) ||
                        (curEndPoint.y > otherBeginPoint.y && curEndPoint.y < otherEndPoint.y) ||
                        (curEndPoint.y < otherBeginPoint.y && curEndPoint.y > otherEndPoint.y) ||
                        (otherBeginPoint.y > curBeginPoint.y && otherBeginPoint.y < curEndPoint.y) ||
                        (otherBeginPoint.y < curBeginPoint.y && otherBeginPoint.y > curEndPoint.y) ||
                        (otherEndPoint.y > curBeginPoint.y && otherEndPoint.y < curEndPoint.y) ||
                        (otherEndPoint.y < curBeginPoint.y && otherEndPoint.y > curEndPoint.y))
                    )
                    {
                        overlapType = 1;
                    }
                    // This mirrors type 1 with y fixed and x spans overlapping. It is tested
                    // second, so it replaces type 1 when both hold.
                    if (Mathf.Abs((float)(curBeginPoint.y - otherBeginPoint.y)) < PlatformDefaultValue.overlapDifference &&
                        Mathf.Abs((float)(curEndPoint.y - otherEndPoint.y)) < PlatformDefaultValue.overlapDifference &&
                        ((curBeginPoint.x > otherBeginPoint.x && curBeginPoint.x < otherEndPoint.x) ||
                        (curBeginPoint.x < otherBeginPoint.x && curBeginPoint.x > otherEndPoint.x) ||
                        (curEndPoint.x > otherBeginPoint.x && curEndPoint.x < otherEndPoint.x) ||
                        (curEndPoint.x < otherBeginPoint.x && curEndPoint.x > otherEndPoint.x) ||
                        (otherBeginPoint.x > curBeginPoint.x && otherBeginPoint.x < curEndPoint.x) ||
                        (otherBeginPoint.x < curBeginPoint.x && otherBeginPoint.x > curEndPoint.x) ||
                        (otherEndPoint.x > curBeginPoint.x && otherEndPoint.x < curEndPoint.x) ||
                        (otherEndPoint.x < curBeginPoint.x && otherEndPoint.x > curEndPoint.x))
                    )
                    {
                        overlapType = 2;
                    }
                    if (overlapType != 0)
                    {
                        // Products on the other wall are collected as well, since that wall is
                        // removed too.
                        foreach (RoomProductDto householdsPackage in ShareMethods.currentProgramData.RoomProductDtoList)
                        {
                            if (householdsPackage.DeleteStatus != 1 && householdsPackage.wallGUID != null && householdsPackage.wallGUID == otherWall.gUID)
                            {
                                householdsPackageList.Add(householdsPackage);
                            }
                        }
                        // The loop keeps going after a match, so one moved wall can merge with
                        // several walls, each adding its own replacement segments.
                        isSuccess = true;
                        // The other wall's face finishes are saved before its DeleteStatus
                        // changes.
                        SetOldTextDic(otherWall);
                        GameObject otherWallGameObject = ShareMethods.GetWallGObj(otherWall);
                        if (otherWallGameObject != null)
                        {
                            // Deletion is soft: the object is deactivated and DeleteStatus becomes
                            // 1, while the DTO stays in WallList. curWall is marked again on every
                            // match.
                            otherWallGameObject.SetActive(false);
                        }
                        otherWall.DeleteStatus = 1;
                        GameObject curWallGameObject = ShareMethods.GetWallGObj(curWall);
                        if (curWallGameObject != null)
                        {
                            curWallGameObject.SetActive(false);
                        }
                        curWall.DeleteStatus = 1;
                        // The four endpoint DTOs and the overlap type go to
                        // OverlapPointSortCreateWall. The walls it returns make up the replacement
                        // set.
                        List<RoomPointDto> pointList = new List<RoomPointDto>();
                        pointList.Add(curBeginPoint);
                        pointList.Add(curEndPoint);
                        pointList.Add(otherBeginPoint);
                        pointList.Add(otherEndPoint);
                        wallListResult.AddRange(DrawHouseImage.current.OverlapPointSortCreateWall(pointList, overlapType));
                    }
                }
            }
            if (isSuccess)
            {
                //主要用于剔除重复的墙
                List<RoomWallDto> wallListResultResult = new List<RoomWallDto>();
                // Removes repeated walls by endpoint GUIDs in either direction. A wall A→B is
                // dropped when an earlier kept wall is A→B or B→A.
                foreach (var wallNew in wallListResult)
                {
                    int countOverlap = 0;
                    foreach (var wallOld in wallListResultResult)
                    {
                        if ((wallNew.BeginPointGUID == wallOld.BeginPointGUID && wallNew.EndPointGUID == wallOld.EndPointGUID) ||
                            (wallNew.BeginPointGUID == wallOld.EndPointGUID && wallNew.EndPointGUID == wallOld.BeginPointGUID)
                            )
                        {
                            countOverlap++;
                        }
                    }
                    if (countOverlap == 0)
                    {
                        wallListResultResult.Add(wallNew);
                    }
                }
                //保存该墙体
                ShareMethods.currentProgramData.WallList.AddRange(wallListResultResult);

                List<RoomWallDto> moveList = new List<RoomWallDto>();
                // The reload list holds the now-deleted moved wall plus the new walls, with both
                // flags set to true.
                moveList.Add(curWall);
                moveList.AddRange(wallListResultResult);
                DrawHouseImage.current.ReloadAllWall(true, true, moveList);
                //2.处理墙上摆放的模型
                foreach (var householdsPackage in householdsPackageList)
                {
                    // Products from the removed walls are soft-deleted and hidden; they are not
                    // moved onto the new walls.
                    GameObject packageGObj = ShareMethods.GetProduct3DGObj(householdsPackage.gUID);
                    householdsPackage.DeleteStatus = 1;
                    if (packageGObj != null) packageGObj.SetActive(false);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteOverlapWall end ", false);
    }

    /// <summary>
    /// 检查墙是否重叠
    /// </summary>
    /// <param name="curMoverWallGObj"></param>
    private void CheckWallOverlap(GameObject curMoverWallGObj)
    {
        // Snaps the moved wall onto another wall's line. This happens when both walls share x (or
        // y) at their begin and end points within overlapDifference and the follow-mouse object is
        // within four times that tolerance of the other wall on the matching axis. Walls in any
        // live room containing the moved wall are excluded.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckWallOverlap start ", false);
        bool isSuccess = false;
        // The follow-mouse position is converted into the local space of GlobalObject.points so it
        // can be compared with point coordinates.
        Vector3 mMousePosition = GlobalObject.points.transform.InverseTransformPoint(followMouseGObj.transform.position);
        RoomWallDto curWall = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
        RoomPointDto curBeginPoint;
        RoomPointDto curEndPoint;
        ShareMethods.GetWallBeginAndEndPoint(curWall, out curBeginPoint, out curEndPoint);
        if (curBeginPoint != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckWallOverlap 1 ", false);
            // wallGUIDS is kept unique by the Contains check and never holds the moved wall's own
            // GUID.
            List<string> wallGUIDS = new List<string>();
            foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList) //墙是共享的，吸附的墙应该忽略这次处理
            {
                if (roomDto != null && roomDto.DeleteStatus != 1 && roomDto.WallGUIDList != null && roomDto.WallGUIDList.Contains(curMoverWallGObj.name))
                {
                    foreach (string wallGUID in roomDto.WallGUIDList)
                    {
                        if (!wallGUIDS.Contains(wallGUID) && wallGUID != curMoverWallGObj.name) wallGUIDS.Add(wallGUID);
                    }
                }
            }
            foreach (RoomWallDto otherWall in ShareMethods.currentProgramData.WallList)
            {
                if (otherWall != null && otherWall.DeleteStatus != 1 && otherWall.gUID != curWall.gUID && !wallGUIDS.Contains(otherWall.gUID))
                {
                    RoomPointDto otherBeginPoint;
                    RoomPointDto otherEndPoint;
                    ShareMethods.GetWallBeginAndEndPoint(otherWall, out otherBeginPoint, out otherEndPoint);
                    if (otherBeginPoint != null && otherEndPoint != null)
                    {
                        bool isParallel0 = false;
                        // verticalPoint0 is computed from the other wall's endpoints and the mouse
                        // position. isParallel0 is not read afterwards.
                        Vector2 verticalPoint0 = shareMathD.GetVerticalIntersectionPoint(new Vector2((float)otherBeginPoint.x, (float)otherBeginPoint.y), new Vector2((float)otherEndPoint.x, (float)otherEndPoint.y), mMousePosition, out isParallel0);
                        //垂直吸附墙，修改吸附墙的点的数据
                        if (Mathf.Abs((float)(curBeginPoint.x - otherBeginPoint.x)) < PlatformDefaultValue.overlapDifference
                            && Mathf.Abs((float)(curEndPoint.x - otherEndPoint.x)) < PlatformDefaultValue.overlapDifference
                            && Mathf.Abs(verticalPoint0.y - mMousePosition.y) < PlatformDefaultValue.overlapDifference * 4
                        )
                        {
                            isSuccess = true;
                            curBeginPoint.x = (float)otherBeginPoint.x;
                            curEndPoint.x = (float)otherBeginPoint.x;
                        }
                        // This is the horizontal counterpart, setting both y values to the other
                        // wall's begin y. Both snaps can apply to the same pair.
                        if (Mathf.Abs((float)(curBeginPoint.y - otherBeginPoint.y)) < PlatformDefaultValue.overlapDifference
                            && Mathf.Abs((float)(curEndPoint.y - otherEndPoint.y)) < PlatformDefaultValue.overlapDifference
                            && Mathf.Abs(verticalPoint0.x - mMousePosition.x) < PlatformDefaultValue.overlapDifference * 4
                        )
                        {
                            isSuccess = true;
                            curBeginPoint.y = (float)otherBeginPoint.y;
                            curEndPoint.y = (float)otherBeginPoint.y;
                        }
                    }
                }
            }
            // Only the point markers are moved here; the caller's ReloadAllWall redraws the walls.
            if (isSuccess)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckWallOverlap 2 ", false);
                if (curBeginPoint != null)
                {
                    GameObject curBeginPointGObj = ShareMethods.GetPointGObj(curBeginPoint);
                    if (curBeginPointGObj != null)
                    {
                        curBeginPointGObj.transform.localPosition = new Vector3((float)curBeginPoint.x, (float)curBeginPoint.y, -15f);
                    }
                }
                if (curEndPoint != null)
                {
                    GameObject curEndPointGObj = ShareMethods.GetPointGObj(curEndPoint);
                    if (curEndPointGObj != null)
                    {
                        curEndPointGObj.transform.localPosition = new Vector3((float)curEndPoint.x, (float)curEndPoint.y, -15f);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckWallOverlap end ", false);
    }


    /// <summary>
    /// 移动结束
    /// </summary>
    /// <param name="curMoverWallGObj">当前移动墙</param>
    public void MoveWallEnd(GameObject curMoverWallGObj)
    {
        // Finishes a move. It resets the move fields, merges points lying near the moved wall's
        // endpoints, reloads that wall with both flags set to true, retargets the 3D camera on all
        // points and re-fits custom images.
        ShareMethods.shareMethods.AddLogStrMessage("DragRoom.MoveWallEnd begin!!", false);
        // These fields return to their start values before the null check, so they are cleared
        // even when no wall is given.
        moveWallCreatBeginPoint = true;
        moveWallCreatEndPoint = true;
        _curMoveWallLastBeginPoint = null;
        _curMoveWallLastEndPoint = null;
        if (curMoverWallGObj != null)
        {
            // 检查修改的这条墙是否与其他墙连接或者重叠
            MoveWallEndCheckOverlapPoint(curMoverWallGObj);

            // Point merging has finished at this point, so the reload below uses the merged point
            // GUIDs.
            ShareMethods.shareMethods.AddLogStrMessage("DragRoom.MoveWallEnd begin 222222!!", false);

            List<RoomWallDto> moveList = new List<RoomWallDto>();
            RoomWallDto curWall = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);

            // Only the moved wall is reloaded, even though merging may have repointed other walls
            // to its endpoints.
            moveList.Add(curWall);
            DrawHouseImage.current.ReloadAllWall(true, true, moveList);
            ShareMethods.shareMethods.AddLogStrMessage("DragRoom.MoveWallEnd begin 3333333!!", false);
        }
        // The camera update and the image refit run even when curMoverWallGObj is null.
        cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);

        // The refit walks every wall, not only the moved one.
        ChangeWallCustomImageScale();
        ShareMethods.shareMethods.AddLogStrMessage("DragRoom.MoveWallEnd end!!", false);
    }

    /// <summary>
    /// 墙移动改变魅力瓷砖，有用的画中画贴在墙上会影响墙移动导致画中画变大
    /// </summary>
    public void ChangeWallCustomImageScale()
    {
        // For each live wall and each custom image on it with State other than 1, finds the image
        // object and applies the show type and size through cHouse3D.ModificationCustomImageData.
        // When customImageDic holds an entry for the image, the image's coordinate is first
        // recomputed from the wall face mesh.
        ShareMethods.shareMethods.AddLogStrMessage("ChangeWallCustomImageScale begin", false);
        //启用并寻找瓷砖图片贴图
        foreach (RoomWallDto wall0 in ShareMethods.currentProgramData.WallList)
        {
            if (wall0.DeleteStatus != 1)
            {
                foreach (var custimages in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (custimages.State != 1 && wall0.gUID == custimages.WallGUID)
                    {
                        GameObject  custom = null;
                        for (int j2 = 0; j2 < GlobalObject.furniturePanel.transform.childCount; j2++)
                        {
                            // The match uses Contains on the child name, so the first child whose
                            // name includes the GUID is taken.
                            if (GlobalObject.furniturePanel.transform.GetChild(j2).name.Contains(custimages.gUID))
                            {
                                custom = GlobalObject.furniturePanel.transform.GetChild(j2).gameObject; break;
                            }
                        }
                        // Images that have no object under furniturePanel are skipped and left
                        // unchanged.
                        if (custom == null) continue;

                        Params customImageParams = new Params();

                        if(customImageDic.ContainsKey(custimages.gUID))
                        {
                            GameObject WallMeshAObj = CHouse3D_DragObject.current.returnWallChildObj(custimages.WallGUID,custimages.WallMeshName);
                            if(WallMeshAObj!=null && WallMeshAObj.GetComponent<MeshFilter>() !=null)
                            {
                                // The mesh bounds' x and z at the min and max corners form a 2D
                                // segment; the height axis of the bounds is not used. Mesh bounds
                                // are in the mesh's local space.
                                Vector2 WallMeshMinV = new Vector2(WallMeshAObj.GetComponent<MeshFilter>().mesh.bounds.min.x,WallMeshAObj.GetComponent<MeshFilter>().mesh.bounds.min.z);
                                Vector2 WallMeshMaxV = new Vector2(WallMeshAObj.GetComponent<MeshFilter>().mesh.bounds.max.x,WallMeshAObj.GetComponent<MeshFilter>().mesh.bounds.max.z);
                                Vector2 segBeginP = shareMathD.GetPointByMarginSegmentBeginPointTo2D(WallMeshMinV,WallMeshMaxV,customImageDic[custimages.gUID]);
                                // coordinate is an underscore-separated string of three parts. The
                                // middle part is kept and the first and third are replaced: with
                                // "10_150_20" and segBeginP (40, 60), the result is "40_150_60".
                                float yValue = float.Parse(custimages.coordinate.Split('_')[1]);
                                custimages.coordinate = segBeginP.x + "_"+yValue + "_"+segBeginP.y;
                            }
                        }
                        // Exactly one of the three flags is set to 1. isPingPu is the fallback for
                        // any ShowType other than JuZhong and ZhengPu.
                        if (custimages.ShowType == CustomImageType.JuZhong)
                        {
                            customImageParams.isJuZhong = 1;
                        }
                        else if(custimages.ShowType == CustomImageType.ZhengPu)
                            customImageParams.isZhengPu = 1;
                        else
                            customImageParams.isPingPu = 1;
                            
                        customImageParams.width = custimages.Width;
                        customImageParams.height = custimages.Height;
                        cHouse3D.ModificationCustomImageData(customImageParams, custom, false);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ChangeWallCustomImageScale end", false);
    }

    /// <summary>
    /// 移动墙体后检查与其他墙体重叠
    /// </summary>
    /// <param name="curMoverWallGObj"></param>
    private void MoveWallEndCheckOverlapPoint(GameObject curMoverWallGObj)
    {
        // Merges nearby points into the moved wall's endpoints. A live point closer than
        // shareMathD.twoPointDis / 2 to the begin point, or else to the end point, is replaced
        // when at least two walls use it. Those walls are repointed to the moved wall's endpoint,
        // and the point is soft-deleted and its marker destroyed.
        if (curMoverWallGObj == null) return;
        //移动后删除重叠墙的点，追加相应的墙
        ShareMethods.shareMethods.AddLogStrMessage("MoveWallEndCheckOverlapPoint begin!!", false);
        RoomWallDto curWall = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);

        RoomPointDto curBeginPoint = null;
        RoomPointDto curEndPoint = null;
        if (curWall != null)
        {
            ShareMethods.GetWallBeginAndEndPoint(curWall, out curBeginPoint, out curEndPoint);
            if (curBeginPoint != null && curEndPoint != null)
            {
                Vector2 curBeginPointV2 = new Vector2((float)curBeginPoint.x, (float)curBeginPoint.y);
                Vector2 curEndPointV2 = new Vector2((float)curEndPoint.x, (float)curEndPoint.y);
                foreach (RoomPointDto otherPoint in ShareMethods.currentProgramData.PointList)
                {
                    if (otherPoint != null && otherPoint.DeleteStatus != 1 && otherPoint.gUID != curBeginPoint.gUID && otherPoint.gUID != curEndPoint.gUID)
                    {
                        Vector2 otherBeginPointV2 = new Vector2((float)otherPoint.x, (float)otherPoint.y);
                        // The distance test is strict. A point near the begin point is never
                        // tested against the end point, because the end check sits in the else
                        // branch.
                        if (Vector2.Distance(curBeginPointV2, otherBeginPointV2) < (shareMathD.twoPointDis / 2))
                        {
                            List<RoomWallDto> beginWallList = new List<RoomWallDto>();
                            List<RoomWallDto> endWallList = new List<RoomWallDto>();
                            ShareMethods.GetWallsByPoint(otherPoint, out beginWallList, out endWallList);
                            // A nearby point used by only one wall, or by none, is left in place.
                            if (beginWallList.Count + endWallList.Count > 1)
                            {
                                // The update runs through the whole WallList and matches by GUID,
                                // so the entries in currentProgramData are the ones changed.
                                foreach (RoomWallDto wall0 in ShareMethods.currentProgramData.WallList)
                                {
                                    if (wall0 != null && wall0.DeleteStatus != 1)
                                    {
                                        foreach (RoomWallDto otherWall0 in beginWallList)
                                        {
                                            if (wall0.gUID == otherWall0.gUID)
                                            {
                                                wall0.BeginPointGUID = curBeginPoint.gUID;
                                            }
                                        }
                                        foreach (RoomWallDto otherWall0 in endWallList)
                                        {
                                            if (wall0.gUID == otherWall0.gUID)
                                            {
                                                wall0.EndPointGUID = curBeginPoint.gUID;
                                            }
                                        }
                                    }
                                }
                                // Only a field of an existing element is changed, never the list
                                // itself, so the outer foreach over PointList can go on.
                                foreach (RoomPointDto point0 in ShareMethods.currentProgramData.PointList)
                                {
                                    if (point0 != null && point0.DeleteStatus != 1 && point0.gUID == otherPoint.gUID)
                                    {
                                        point0.DeleteStatus = 1;
                                        GameObject curBeginPointGObj = ShareMethods.GetPointGObj(otherPoint);
                                        if (curBeginPointGObj != null)
                                        {
                                            // Unity's Destroy takes effect later in the frame, not
                                            // at once.
                                            Destroy(curBeginPointGObj);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // This mirrors the begin-point branch, attaching the walls to the
                            // moved wall's end point instead.
                            if (Vector2.Distance(curEndPointV2, otherBeginPointV2) < (shareMathD.twoPointDis / 2))
                            {
                                List<RoomWallDto> beginWallList = new List<RoomWallDto>();
                                List<RoomWallDto> endWallList = new List<RoomWallDto>();
                                ShareMethods.GetWallsByPoint(otherPoint, out beginWallList, out endWallList);
                                if (beginWallList.Count + endWallList.Count > 1)
                                {
                                    foreach (RoomWallDto wall0 in ShareMethods.currentProgramData.WallList)
                                    {
                                        if (wall0 != null && wall0.DeleteStatus != 1)
                                        {
                                            foreach (RoomWallDto otherWall0 in beginWallList)
                                            {
                                                if (wall0.gUID == otherWall0.gUID)
                                                {
                                                    wall0.BeginPointGUID = curEndPoint.gUID;
                                                }
                                            }
                                            foreach (RoomWallDto otherWall0 in endWallList)
                                            {
                                                if (wall0.gUID == otherWall0.gUID)
                                                {
                                                    wall0.EndPointGUID = curEndPoint.gUID;
                                                }
                                            }
                                        }
                                    }
                                    foreach (RoomPointDto point0 in ShareMethods.currentProgramData.PointList)
                                    {
                                        if (point0 != null && point0.DeleteStatus != 1 && point0.gUID == otherPoint.gUID)
                                        {
                                            point0.DeleteStatus = 1;
                                            GameObject curEndPointGObj = ShareMethods.GetPointGObj(otherPoint);
                                            if (curEndPointGObj != null)
                                            {
                                                Destroy(curEndPointGObj);
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("MoveWallEndCheckOverlapPoint end!!", false);
    }

    void OnPinch(PinchGesture gesture)
    {
        // The pinch is ignored while the single-model view is shown or the pointer is over UI.
        // These two returns come before the first log line, so they leave no diagnostic entry.
        if (myMobelSingleModelUIScript != null && myMobelSingleModelUIScript.displayMyView == true)
        {
            return;
        }
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnPinch start " , false);
        if (ShareMethods.shareMethods.isPauseUnity) return;//如果暂停unity的操作，则不执行
        if (ShareMethods.is3D) return;//3D下不可编辑
        // On start, a ray is cast from the pinch position through camera2D, and houseAnParent
        // moves to the point hit on any collider tagged "DrawBG". The order of hits from
        // RaycastAll is not guaranteed, so with several such hits any of them may be the last
        // applied.
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnPinch 1 " , false);
            //先把缩放的中心点摆正到正中央
            RaycastHit[] pinchHits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay((Vector3)gesture.Position, GlobalObject.camera2D), Mathf.Infinity);
            foreach (RaycastHit h in pinchHits)
            {
                if (h.transform.CompareTag("DrawBG"))
                {
                    houseAnParent.position = h.point;
                }
            }
            // houseAnParent copies houseAnchor's scale before houseAnchor is reparented under it.
            // Setting Transform.parent keeps the world position, so the plan does not jump.
            houseAnParent.localScale = GlobalObject.houseAnchor.transform.localScale;
            GlobalObject.houseAnchor.transform.parent = houseAnParent;
            isPinch = true;//处在pinch状态
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnPinch 2 " , false);
            // Each update step is handed to MyOnPinchMove.
            MyOnPinchMove(gesture);
        }
        else if (gesture.Phase == ContinuousGesturePhase.Ended)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnPinch 3 " , false);
            // On end, houseParent is placed under camera2D and the selected wall's box is resized
            // for currentChooseWall.
            houseParent.transform.parent = GlobalObject.camera2D.transform;
            isPinch = false;

            SetWallBoxSize(currentChooseWall);
        }
    // The end log is also written for phases other than Started, Updated and Ended.
    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnPinch end " , false);
    }
}
