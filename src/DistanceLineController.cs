/*
 * Draws and maintains 2D distance rulers, either between two pieces of furniture or groups, or
 * between one of them and a wall of its room. Every ruler is a BiaoChi record in the shared list
 * ShareMethods.currentProgramData.preceptBiaoChiDto. A record holds its endpoint GUIDs (OBJ1GUID
 * with OBJ2GUID, or OBJ1GUID with WallGUID) and the names of up to two drawn line objects under
 * DrawRoomScript.drawRoomScript.biaoChi. Entry points (drag, wall tap, refresh on open, refresh
 * after a move) resolve the endpoint objects, check delete status and group nesting, and then call
 * createBiaoChi or CreateBiaoChiContainsWall. Those two compute the end points and hand them to
 * createBiaoChiObj, which reuses or creates the line objects and adds the record to the list. The
 * deleteBiaoChi overloads destroy lines and drop records, and ClickMeasurMent sends the number on
 * a tapped line out as JSON.
 */
using DilitechUnityShare.Manager;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// 绘制标尺控制类
/// </summary>
public class DistanceLineController : MonoBehaviour
{
    /// <summary>
    /// Rebuilds every stored ruler from current scene data. Pair rulers are redrawn only when both
    /// endpoints resolve to a top-level, non-deleted product or group. Endpoints that now sit
    /// inside a level-1 group, or groups that now have a parent, are collected so that their rulers
    /// can be removed.
    /// </summary>
    public void openCeJuRefresh()
    {
        // Deletions are collected here and carried out after the loop. deleteBiaoChi removes every
        // matching record, which can take out several entries, including ones below index i, while
        // the list is still being indexed.
        List<string> deleteBiaoChiAllGUID=new List<string>();

        // Walks backwards because redrawing can append records to the end of the list through
        // createBiaoChiObj, and the walk must not reach those new entries.
        for (int i = ShareMethods.currentProgramData.preceptBiaoChiDto.Count - 1; i >= 0; i--)
        {
            var biaoChiInfo = ShareMethods.currentProgramData.preceptBiaoChiDto[i];

            if (biaoChiInfo != null)
            {
                if (!string.IsNullOrEmpty(biaoChiInfo.WallGUID))
                {
                    // Wall rulers are redrawn inside RefeshContainsWall, which returns the GUIDs
                    // it wants deleted.
                    deleteBiaoChiAllGUID.AddRange(RefeshContainsWall(biaoChiInfo));
                }
                else if (biaoChiInfo.OBJ2GUID != null && biaoChiInfo.OBJ1GUID != null)
                {
                    // Both flags start false, so an endpoint that is neither a known product nor a
                    // known group blocks the redraw without queueing any deletion.
                    bool tempState1 = false;
                    bool tempState2 = false;

                    // 判断1
                    RoomProductDto roomPro1 = ShareMethods.GetProductDataByGUID(biaoChiInfo.OBJ1GUID);
                    if (roomPro1 != null)
                    {
                        HouseGroupProduct group1 = null;
                        HouseGroupProduct groupLevel11 = null;
                        GroupController.Instance.GetProductInGroupAndLevel1Group(biaoChiInfo.OBJ1GUID, out group1, out groupLevel11);

                        // A product that belongs to a level-1 group is now measured through the
                        // group's node, so the ruler that points at the bare product is queued for
                        // removal.
                        if (groupLevel11 != null)
                        {
                            deleteBiaoChiAllGUID.Add(biaoChiInfo.OBJ1GUID);
                        }
                        else
                        {
                            tempState1 = roomPro1.DeleteStatus == 0;
                        }
                    }
                    else
                    {
                        // The GUID is not a product, so it is tried as a group. A group with a
                        // ParentGUID is nested, and its rulers are queued for removal; only a
                        // top-level group can pass.
                        HouseGroupProduct houseGroupPro = GroupController.Instance.GetHouseGroupProductByGUID(biaoChiInfo.OBJ1GUID, false);
                        if (houseGroupPro != null)
                        {
                            if (!string.IsNullOrEmpty(houseGroupPro.ParentGUID))
                            {
                                deleteBiaoChiAllGUID.Add(biaoChiInfo.OBJ1GUID);
                            }
                            else
                            {
                                tempState1 = houseGroupPro.DeleteStatus == 0;
                            }
                        }
                    } 


                    // 判断2
                    RoomProductDto roomPro2 = ShareMethods.GetProductDataByGUID(biaoChiInfo.OBJ2GUID);
                    if (roomPro2 != null)
                    {
                        HouseGroupProduct group2 = null;
                        HouseGroupProduct groupLevel12 = null;

                        GroupController.Instance.GetProductInGroupAndLevel1Group(biaoChiInfo.OBJ2GUID, out group2, out groupLevel12);

                        if (groupLevel12 != null)
                        {
                            deleteBiaoChiAllGUID.Add(biaoChiInfo.OBJ2GUID);
                        }
                        else
                        {

                            tempState2 = roomPro2.DeleteStatus == 0;
                        }
                    }
                    else
                    {
                        HouseGroupProduct houseGroupPro = GroupController.Instance.GetHouseGroupProductByGUID(biaoChiInfo.OBJ2GUID, false);
                        if (houseGroupPro != null)
                        {
                            if (!string.IsNullOrEmpty(houseGroupPro.ParentGUID))
                            {
                                deleteBiaoChiAllGUID.Add(biaoChiInfo.OBJ2GUID);
                            }
                            else
                            {
                                tempState2 = houseGroupPro.DeleteStatus == 0;
                            }
                        }
                    }


                    // Redraws only when both endpoints are live, top-level objects and both
                    // GameObjects still exist. Passing the existing record makes createBiaoChiObj
                    // reuse its line objects instead of creating new ones.
                    if (tempState1 && tempState2)
                    {
                        GameObject currentObj = ShareMethods.GetProductGObj(biaoChiInfo.OBJ1GUID);
                        GameObject lastObj = ShareMethods.GetProductGObj(biaoChiInfo.OBJ2GUID);

                        if (currentObj != null && lastObj != null)
                        {
                            createBiaoChi(currentObj, lastObj, biaoChiInfo);
                        }
                    }
                }

            }
        }

        // relationWall is true so that wall rulers, whose OBJ2GUID is empty, are also matched by
        // each queued GUID.
        foreach (var item in deleteBiaoChiAllGUID)
        {
            deleteBiaoChi(item, true);
        }
    }

    /// <summary>
    /// 创建测量家具的测距离尺子
    /// </summary>
    /// <param name="currentDrawLine2DProductObj"></param>
    /// <param name="lastGobj"></param>
    /// <param name="currentDrawLine2DProductObjDto"></param>
    /// <param name="lastGobjDto"></param>
    public void dragBeginCreateDistanceLine(GameObject lastGobj, GameObject currentDrawLine2DProductObj,RoomProductDto lastGobjDto, RoomProductDto currentDrawLine2DProductObjDto)
    {
        // Starts a ruler between two objects being dragged or measured. A product that belongs to
        // a level-1 group is swapped for that group's 2D node, so the ruler attaches to the whole
        // group.
        HouseGroupProduct group = null;
        HouseGroupProduct groupLevel1 = null;

        GroupController.Instance.GetProductInGroupAndLevel1Group(lastGobjDto.gUID, out group, out groupLevel1);

        if (groupLevel1 != null)
        {
            lastGobj = GroupController.Instance.getGroupNodeObjIn2D(groupLevel1.GUID);
        }

        GroupController.Instance.GetProductInGroupAndLevel1Group(currentDrawLine2DProductObjDto.gUID, out group, out groupLevel1);

        if (groupLevel1 != null)
        {
            currentDrawLine2DProductObj = GroupController.Instance.getGroupNodeObjIn2D(groupLevel1.GUID);
        }

        // An existing record for the same pair, matched by GameObject name in either order, is
        // redrawn instead of creating a duplicate. The method returns after the first match.
        foreach (var item in ShareMethods.currentProgramData.preceptBiaoChiDto)
        {
            if (item != null)
            {
                if ((item.OBJ1GUID == lastGobj.name && item.OBJ2GUID == currentDrawLine2DProductObj.name) ||
                    (item.OBJ2GUID == lastGobj.name && item.OBJ1GUID == currentDrawLine2DProductObj.name))
                {
                    // The delete check uses the product DTOs passed in, even when the endpoints
                    // were swapped for group nodes above.
                    if (lastGobjDto.DeleteStatus == 0 && currentDrawLine2DProductObjDto.DeleteStatus == 0)
                    {
                        createBiaoChi(currentDrawLine2DProductObj, lastGobj, item);

                        return;
                    }
                }
            }
        }

        // No stored record matched, so a null record makes createBiaoChi build a new one from the
        // two object names.
        if (lastGobjDto.DeleteStatus == 0 && currentDrawLine2DProductObjDto.DeleteStatus == 0)
        {
            createBiaoChi(currentDrawLine2DProductObj, lastGobj, null);
        }
    }

    /// <summary>
    /// 生成标尺
    /// </summary>
    /// <param name="flrstGobj"></param>
    /// <param name="lastGobj"></param>
    /// <param name="curBiaoChiDto"></param>
    public void createBiaoChi(GameObject flrstGobj, GameObject lastGobj, BiaoChi curBiaoChiDto)
    {
        // Draws a pair ruler along the shortest gap between the collider corners of the two
        // objects. Returns without drawing when either object is null or when no corners are
        // available.
        ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi 11" );
        if (flrstGobj == null || lastGobj == null)
        {
            return;
        }

        BiaoChi tempBiaoChi = null;
        if (curBiaoChiDto != null)
        {
            tempBiaoChi = curBiaoChiDto;

        }
        else
        {
            // For a new record, an object tagged "Wall" is a sprite under the wall node, so the
            // parent's name is stored as its GUID.
            tempBiaoChi = new BiaoChi();
            tempBiaoChi.OBJ1GUID = flrstGobj.CompareTag("Wall") ? flrstGobj.transform.parent.name : flrstGobj.name;
            tempBiaoChi.OBJ2GUID = lastGobj.CompareTag("Wall") ? lastGobj.transform.parent.name : lastGobj.name;
        }

        ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi 22");

        #region 只获取有碰撞的四个点
        // Each list holds the corners returned by get2DGObjBoxColliderFourCorners for its object;
        // an empty or null list stops the drawing below.
        List<Vector2> currentObjPonits = new List<Vector2>();
        List<Vector2> lastObjPonits = new List<Vector2>();
        if (flrstGobj != null)
        {
            currentObjPonits = ShareMethods.get2DGObjBoxColliderFourCorners(flrstGobj);
        }

        ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi 33");

        if (lastGobj != null)
        {
            lastObjPonits = ShareMethods.get2DGObjBoxColliderFourCorners(lastGobj);

        }

        ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi 44");
        #endregion

        // Every corner of the first object is paired with every corner of the second, so four
        // corners each give 16 candidate distances.
        Dictionary<string, float> biaoChilines = new Dictionary<string, float>();
        if (currentObjPonits != null && currentObjPonits.Count > 0 && lastObjPonits != null && lastObjPonits.Count > 0)
        {
            for (int i = 0; i < currentObjPonits.Count; i++)
            {
                for (int j = 0; j < lastObjPonits.Count; j++)
                {
                    float tempNum = Vector2.Distance(currentObjPonits[i], lastObjPonits[j]);
                    // The key encodes both points as "x1_y1_x2_y2" so that they can be read back
                    // after sorting. Identical corner pairs produce the same key, and the second
                    // one only rewrites the same distance.
                    var tempStrKey = currentObjPonits[i].x + "_" + currentObjPonits[i].y + "_" + lastObjPonits[j].x + "_" + lastObjPonits[j].y;

                    if (!biaoChilines.ContainsKey(tempStrKey))
                    {
                        biaoChilines.Add(tempStrKey, tempNum);
                    }
                    else
                    {
                        biaoChilines[tempStrKey] = tempNum;
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi 55");

        if (biaoChilines.Keys.Count > 0)
        {
            // The pairs are sorted by distance from largest to smallest and the last key is taken,
            // which is the closest corner pair.
            var key = biaoChilines.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value).Keys.Last();

            // The coordinates are parsed back from the key's four underscore-separated parts, in
            // the same order in which they were joined.
            var beginXStrAndEndXStr = key.Split('_');
            float beginX = float.Parse(beginXStrAndEndXStr[0]);
            float beginY = float.Parse(beginXStrAndEndXStr[1]);
            var bp = new Vector2(beginX, beginY);

            float endX = float.Parse(beginXStrAndEndXStr[2]);
            float endY = float.Parse(beginXStrAndEndXStr[3]);
            var ep = new Vector2(endX, endY);

            // ep1 is the elbow of an L-shaped ruler, with first a vertical leg and then a
            // horizontal leg. For bp=(0,0) and ep=(30,40), ep1=(0,40), so the first segment is 40
            // long and the second is 30 long.
            var ep1 = new Vector2(bp.x, ep.y);
            createBiaoChiObj(tempBiaoChi, bp, ep1, ep);
        }

        ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi end");
    }

    /// <summary>
    /// 刷新包含墙壁的
    /// </summary>
    /// <param name="jointLine"></param>
    private List<string> RefeshContainsWall(BiaoChi jointLine)
    {

        // Returns null, not an empty list, when the record, OBJ1GUID or WallGUID is null.
        if (jointLine == null)
        { 
            return null;
        }

        if (jointLine.OBJ1GUID == null)
        {
            return null;
        }

        if (jointLine.WallGUID == null)
        {
            return null;
        }

        ShareMethods.shareMethods.AddLogStrMessage("RefeshContainsWall start");

        List<string> deleteBiaoChiAllGUID = new List<string>();

        // The furniture is found by OBJ1GUID, and the wall node is found under GlobalObject.lines
        // by WallGUID.
        GameObject firstGobj = ShareMethods.GetProductGObj(jointLine.OBJ1GUID);
        GameObject wallObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.lines, jointLine.WallGUID);
        GameObject lastGobj = null;

        // Nothing is redrawn unless the wall node has a "Sprite_B" child. That child is passed on
        // as lastGobj, and CreateBiaoChiContainsWall goes back up to its parent.
        if (wallObj != null && wallObj.transform.Find("Sprite_B") != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("RefeshContainsWall wallObj != null ");

            lastGobj = wallObj.transform.Find("Sprite_B").gameObject;

            FurnitureInfo3D furdata = null;
            if (firstGobj != null)
            {
                furdata = firstGobj.GetComponent<FurnitureInfo3D>();
            }

            // A FurnitureInfo3D component marks a single product, and its myProGUID is used to
            // find the product data.
            if (furdata != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("RefeshContainsWall furdata != null ");

                RoomProductDto roomPro1 = ShareMethods.GetProductDataByGUID(furdata.myProGUID);
                if (roomPro1 != null)
                {
                    HouseGroupProduct group = null;
                    HouseGroupProduct groupLevel1 = null;

                    GroupController.Instance.GetProductInGroupAndLevel1Group(roomPro1.gUID, out group, out groupLevel1);

                    // The product now lives in a level-1 group. Its GUID and the line name of a
                    // wall ruler on this wall are queued, and the method returns without
                    // redrawing.
                    if (groupLevel1 != null)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("RefeshContainsWall furdata != null cHouseLeve1Group != null");

                        deleteBiaoChiAllGUID.Add(roomPro1.gUID);

                        BiaoChi tempBiaoChi = null;
                        // The loop does not break, so if several wall rulers use this wall, the
                        // last one in the list is the one whose BiaoChiGUID1 is queued.
                        foreach (var item in ShareMethods.currentProgramData.preceptBiaoChiDto)
                        {
                            if (item != null && !string.IsNullOrEmpty(item.WallGUID) && item.WallGUID.Equals(wallObj.name))
                            {
                                tempBiaoChi = item;
                            }
                        }
                        if (tempBiaoChi != null)
                        {
                            deleteBiaoChiAllGUID.Add(tempBiaoChi.BiaoChiGUID1);
                        }


                        return deleteBiaoChiAllGUID;
                    }

                }
            }
            else
            {
                // There is no FurnitureInfo3D, so OBJ1GUID is treated as a group. A nested group
                // (one with a ParentGUID) is queued, but the redraw below still runs.
                ShareMethods.shareMethods.AddLogStrMessage("RefeshContainsWall furdata != null else");

                HouseGroupProduct houseGroupPro = GroupController.Instance.GetHouseGroupProductByGUID(jointLine.OBJ1GUID, false);
                if (houseGroupPro != null && !string.IsNullOrEmpty(houseGroupPro.ParentGUID))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("RefeshContainsWall furdata != null else Group != null");

                    deleteBiaoChiAllGUID.Add(jointLine.OBJ1GUID);
                }
            }

            // Reached for standalone products, for products with no data, and for groups; it
            // redraws the ruler with the existing record.
            CreateBiaoChiContainsWall(firstGobj, lastGobj, jointLine);

        }

        return deleteBiaoChiAllGUID;
    }

    /// <summary>
    /// 选择墙体
    /// </summary>
    /// <param name="firstGobj"></param>
    /// <param name="lastGobj"></param>
    /// <param name="curBiaoChiDto"></param>
    public void CreateBiaoChiContainsWall(GameObject firstGobj, GameObject lastGobj, BiaoChi curBiaoChiDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateBiaoChiContainsWall 11");

        // Draws a ruler from an object to a wall, using FurnitureDistanceFloor for the two end
        // points. With a null record, a new one is built only from a "Wall"-tagged lastGobj. For
        // any other tag, the new record keeps empty GUIDs.
        if (firstGobj == null || lastGobj == null)
        {
            return;
        }

        BiaoChi tempBiaoChi = null;
        GameObject endObj = lastGobj;

        if (curBiaoChiDto != null)
        {
            tempBiaoChi = curBiaoChiDto;
        }
        else
        {
            tempBiaoChi = new BiaoChi();

            if (lastGobj.CompareTag("Wall"))
            {
                tempBiaoChi.WallGUID = lastGobj.transform.parent.name;
                tempBiaoChi.OBJ1GUID = firstGobj.name;

                endObj = lastGobj;
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateBiaoChiContainsWall 22");

        if (endObj != null && endObj.transform.parent != null)
        {
            Vector2 bp = Vector2.zero;
            Vector2 ep = Vector2.zero;

            // The outputs are swapped on purpose: the foot on the wall (pedalPoint) becomes ep,
            // and the point on the object's outline (minPoint) becomes bp, so the line runs from
            // the object to the wall.
            FurnitureDistanceFloor(firstGobj, endObj.transform.parent.gameObject, out ep, out bp);
            // A refused measurement leaves both points at zero; it stores no record.
            if (curBiaoChiDto == null && bp == Vector2.zero && ep == Vector2.zero)
            {
                return;
            }
            // Passing ep twice makes ep1 equal ep, so segment 2 has length 0. Only segment 1 is
            // drawn, and any earlier second line is destroyed. For an existing record with both
            // points at zero, segment 1 has length 0 too, so both lines are destroyed while the
            // record stays.
            createBiaoChiObj(tempBiaoChi, bp, ep, ep);

        }

    }

    /// <summary>
    /// Computes, in the parent's local 2D space, the foot of the perpendicular from the object's
    /// centre to the wall line, and the point where that perpendicular leaves the object's outline.
    /// Both outputs stay at zero when the object or wall is missing, when the wall has no data, or
    /// when the wall is not in the object's room.
    /// </summary>
    public void FurnitureDistanceFloor(GameObject furniture, GameObject wall, out Vector2 pedalPoint, out Vector2 minPoint)
    {
        pedalPoint=Vector2.zero;
        minPoint = Vector2.zero;

        if (wall == null || furniture == null)
        {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("FurnitureDistanceFloor 111");

        // The wall data is looked up by the wall node's name. Without it there is no line to
        // project onto, so the method returns with both outputs at zero.
        RoomWallDto wallData = ShareMethods.GetWallDataByGUID(wall.name);
        RoomProductDto furdata = ShareMethods.GetProductDataByGUID(furniture.name);
        if (wallData == null) 
        { 
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("FurnitureDistanceFloor 222");

        // For a live product, the wall must belong to the product's room. Otherwise a toast asks
        // the user to pick a wall of that room, and both outputs stay zero. A deleted product
        // skips this check and is still measured.
        if (furdata != null && furdata.DeleteStatus == 0 && wallData != null)
        {
            if (!IsContianWall(furdata.RoomDtoGuid, wallData.gUID))
            {
                
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请选择家具所在房间的墙壁", 0);

                ShareMethods.shareMethods.AddLogStrMessage("FurnitureDistanceFloor 333");
                return;
            }
        }

        // An object with no product data is checked as a group, using the group's RoomDtoGUID in
        // the same way.
        if (furdata == null)
        {
            HouseGroupProduct houseGroupPro = GroupController.Instance.GetHouseGroupProductByGUID(furniture.name, false);
            if (houseGroupPro != null && houseGroupPro.DeleteStatus == 0 && wallData != null)
            {
                if (!IsContianWall(houseGroupPro.RoomDtoGUID, wallData.gUID))
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请选择家具所在房间的墙壁", 0);

                    ShareMethods.shareMethods.AddLogStrMessage("FurnitureDistanceFloor 444");
                    return;
                }
            }
        }

        // The object's local position is taken as its centre; the z value is dropped by the
        // conversion to Vector2.
        Vector2 furVector = furniture.transform.localPosition;
        Vector2 wAPV = wallData.MyBPV2();
        Vector2 wBPV = wallData.MyEPV2();

        //垂足
        bool t = true;
        // The projection returns the foot of the perpendicular from the centre onto the wall's
        // begin-to-end line. Its out flag is not read.
        pedalPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(wAPV, wBPV, furVector, out t);
        // The foot is pulled 5 units toward the centre. MoveTowards does not overshoot, so if the
        // centre is less than 5 units away, the foot lands on the centre.
        pedalPoint = Vector2.MoveTowards(pedalPoint, furVector, 5f);

        List<Vector2> tempList = new List<Vector2>();
        tempList = ShareMethods.get2DGObjBoxColliderFourCorners(furniture);

        // With fewer than four corners, the method returns with pedalPoint already set and
        // minPoint still zero.
        if (tempList == null || tempList.Count < 4)
        {
            return;
        }

        // Width and height are taken as the distances from corner 0 to corners 2 and 1.
        var widthOld = Vector3.Distance(tempList[2], tempList[0]);
        var heightOld = Vector3.Distance(tempList[1], tempList[0]);

        ShareMethods.shareMethods.AddLogStrMessage("FurnitureDistanceFloor 555");

        // Builds a rectangle of that size centred on the object, with its sides along the axes, in
        // the order bottom-left, bottom-right, top-right, top-left. The object's rotation is not
        // applied to it.
        List<Vector2> newTempList = new List<Vector2>();
        newTempList.Add(new Vector2(furVector.x - widthOld / 2, furVector.y - heightOld / 2));
        newTempList.Add(new Vector2(furVector.x + widthOld / 2, furVector.y - heightOld / 2));
        newTempList.Add(new Vector2(furVector.x + widthOld / 2, furVector.y + heightOld / 2));
        newTempList.Add(new Vector2(furVector.x - widthOld / 2, furVector.y + heightOld / 2));

        Vector2 tempMinPoint = pedalPoint;

        // Tests the four edges in turn, with edge 3 wrapping back to corner 0. The first edge
        // whose intersection call returns 1 gives the exit point.
        for (int i = 0; i < newTempList.Count; i++)
        {
            var begin = newTempList[i];
            var end = Vector2.zero;
            if (i < 3)
            {
                end = newTempList[i + 1];
            }
            else
            {
                end = newTempList[0];
            }

            Vector2 fPoint = Vector2.zero;
            // The segment from the centre to the shifted foot is tested against the current edge,
            // and fPoint receives the crossing.
            int tempNumInt = DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(furVector, pedalPoint, begin, end, out fPoint);

            if (tempNumInt == 1)
            {
                tempMinPoint = fPoint;
                break;
               
            }
        }
        // When no edge reports a crossing, minPoint equals pedalPoint and the drawn ruler has zero
        // length.
        minPoint = tempMinPoint;

        ShareMethods.shareMethods.AddLogStrMessage("FurnitureDistanceFloor 666");
    }

    /// <summary>
    /// 判断墙是否是房间的墙
    /// </summary>
    /// <param name="roomGUID"></param>
    /// <param name="wallGUID"></param>
    /// <returns></returns>
    bool IsContianWall(string roomGUID,string wallGUID)
    {
        // Returns true only when both GUIDs are non-empty, the room exists with at least one wall,
        // and its WallGUIDList contains wallGUID.
        bool bo=false;

        if (string.IsNullOrEmpty(roomGUID) || string.IsNullOrEmpty(wallGUID))
        {
            return bo;
        }

        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(roomGUID);
        if (roomDto != null && roomDto.WallGUIDList.Count>0)
        {
            // Find returns the matching entry or null, so a non-empty result means the wall is
            // listed.
            return !string.IsNullOrEmpty(roomDto.WallGUIDList.Find(n => n.Equals(wallGUID)));
        }
        return bo;
    }

    /// <summary>
    /// 刷新和当前对象相关的标尺
    /// </summary>
    /// <param name="moveObj"></param>
    public void refreshMoveObjBiaoChi(GameObject moveObj)
    {
        // Redraws rulers after an object has moved. Every wall ruler is refreshed whichever object
        // moved, but only pair rulers that name moveObj as an endpoint are redrawn here.
        if (moveObj == null)
        {
            return;
        }

        for (int i = ShareMethods.currentProgramData.preceptBiaoChiDto.Count - 1; i >= 0; i--)
        {
            var biaoChiInfo = ShareMethods.currentProgramData.preceptBiaoChiDto[i];

            if (biaoChiInfo != null)
            {
                // This test is a plain null check, unlike openCeJuRefresh, so a record with an
                // empty WallGUID also goes down the wall path. The deletion list that
                // RefeshContainsWall returns is dropped here.
                if (biaoChiInfo.WallGUID != null)
                {
                    RefeshContainsWall(biaoChiInfo);
                }

                else if (biaoChiInfo.OBJ2GUID != null && biaoChiInfo.OBJ1GUID != null)
                {
                    // Only the name of moveObj is compared. Unlike openCeJuRefresh, there is no
                    // level-1 group check, so each endpoint is judged only on its own delete
                    // status.
                    if (biaoChiInfo.OBJ1GUID == moveObj.name || biaoChiInfo.OBJ2GUID == moveObj.name)
                    {

                        if (biaoChiInfo.OBJ2GUID != null)
                        {
                            GameObject currentObj = ShareMethods.GetProductGObj(biaoChiInfo.OBJ1GUID);
                            GameObject lastObj = ShareMethods.GetProductGObj(biaoChiInfo.OBJ2GUID);

                            if (currentObj != null && lastObj != null)
                            {
                                bool tempState1 = false;
                                bool tempState2 = false;

                                // 判断1
                                RoomProductDto roomPro1 = ShareMethods.GetProductDataByGUID(currentObj.name);
                                // The delete status is read by GameObject name, first as a product
                                // and then as a group. An object that matches neither stays false
                                // and blocks the redraw.
                                if (roomPro1 != null)
                                {
                                    tempState1 = roomPro1.DeleteStatus == 0;
                                }
                                else
                                {
                                    HouseGroupProduct houseGroupPro = GroupController.Instance.GetHouseGroupProductByGUID(currentObj.name, false);
                                    if (houseGroupPro != null)
                                    {
                                        tempState1 = houseGroupPro.DeleteStatus == 0;
                                    }
                                }

                                // 判断2
                                RoomProductDto roomPro2 = ShareMethods.GetProductDataByGUID(lastObj.name);
                                if (roomPro2 != null)
                                {
                                    tempState2 = roomPro2.DeleteStatus == 0;
                                }
                                else
                                {
                                    HouseGroupProduct houseGroupPro = GroupController.Instance.GetHouseGroupProductByGUID(lastObj.name, false);
                                    if (houseGroupPro != null)
                                    {

                                        tempState2 = houseGroupPro.DeleteStatus == 0;
                                    }
                                }


                                // Both endpoints are live, so the existing record is redrawn with
                                // fresh corner points.
                                if (tempState1 && tempState2)
                                {
                                    createBiaoChi(currentObj, lastObj, biaoChiInfo);
                                }
                            }
                        }
                    }
                }


            }
        }
    }

    /// <summary>
    /// Draws up to two line segments, bp to ep1 and ep1 to ep, and registers the record. A segment
    /// of 5 units or less is not drawn, and its existing line object is destroyed.
    /// </summary>
    public void createBiaoChiObj(BiaoChi BiaoChiDto, Vector2 bp, Vector2 ep1, Vector2 ep)
    {
        #region 测距线段1
        GameObject ruiTiao1 = null;

        // The length of segment 1 is in local 2D units. It sets the widget width, the collider
        // size and the displayed number.
        var distanceAnchorToEp1 = Vector2.Distance(ep1, bp);
        if (distanceAnchorToEp1 > 5)
        {
            var angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(bp, ep1);
            if (BiaoChiDto.BiaoChiGUID1 != null)
            {
                // A line object whose name matches the record's BiaoChiGUID1 is reused, so
                // redrawing moves the existing line instead of adding another.
                ruiTiao1 = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, BiaoChiDto.BiaoChiGUID1);
            }

            if (ruiTiao1 == null)
            {
                // A new line object from the prefab gets a fresh GUID as its name, and that GUID
                // is written back into the record so that later redraws and deletions can find the
                // line.
                ruiTiao1 = NGUITools.AddChild(DrawRoomScript.drawRoomScript.biaoChi, DrawRoomScript.drawRoomScript.biaoChiPrefab);
                ruiTiao1.name = Guid.NewGuid().ToString();
                BiaoChiDto.BiaoChiGUID1 = ruiTiao1.name;
            }

            // The line starts at bp and is turned toward ep1 by the computed angle plus 180
            // degrees.
            ruiTiao1.transform.localPosition = new Vector3(bp.x, bp.y, 0);

            ruiTiao1.GetComponent<UIButtonMessage>().target = DrawRoomScript.drawRoomScript.houseParent.gameObject;
            // The width is cast to int, so a length of 40.7 gives a widget width of 40.
            ruiTiao1.GetComponent<UIWidget>().width = (int)distanceAnchorToEp1;
            ruiTiao1.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
            ruiTiao1.GetComponent<UIWidget>().depth = 12;
            BoxCollider box = ruiTiao1.GetComponent<BoxCollider>();
            // The collider spans the full length and is centred at half of it, so taps hit the
            // whole visible line.
            box.size = new Vector3(distanceAnchorToEp1, box.size.y, box.size.z);
            box.center = new Vector3(distanceAnchorToEp1 / 2, box.center.y, box.center.z);

            UILabel numLabel = ruiTiao1.GetComponentInChildren<UILabel>();
            // The label shows the length times ShareMethods.furnitureScale, rounded to a whole
            // number. For example, a length of 40 with a scale of 10 shows "400". ClickMeasurMent
            // later parses this text back.
            numLabel.text = (distanceAnchorToEp1 * ShareMethods.furnitureScale).ToString("0");
            numLabel.transform.localPosition = new Vector3(distanceAnchorToEp1 / 2, 10, 0);
            numLabel.transform.GetComponent<UIWidget>().depth = 12;
            // The label is rotated only when the line angle is within 5 degrees of zero (angle+180
            // between 175 and 185). At other angles it keeps the rotation it already has.
            if (angle + 180 < 185 && angle + 180 > 175)
            {
                numLabel.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
            }
        }

        else
        {
            // The segment is too short, so any line drawn for it before is destroyed. Its GUID
            // stays in the record.
            if (BiaoChiDto.BiaoChiGUID1 != null)
            {
                ruiTiao1 = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, BiaoChiDto.BiaoChiGUID1);
                Destroy(ruiTiao1);
            }
        }
        #endregion

        #region 测距线段2
        GameObject ruiTiao2 = null;

        // Segment 2 follows the same steps as segment 1, with the line starting at ep1 and the
        // record's BiaoChiGUID2 used for reuse.
        var distanceEp1ToEp = Vector2.Distance(ep1, ep);
        if (distanceEp1ToEp > 5)
        {
            var angle1 = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(ep1, ep);
            if (BiaoChiDto.BiaoChiGUID2 != null)
            {
                ruiTiao2 = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, BiaoChiDto.BiaoChiGUID2);
            }

            if (ruiTiao2 == null)
            {
                ruiTiao2 = NGUITools.AddChild(DrawRoomScript.drawRoomScript.biaoChi, DrawRoomScript.drawRoomScript.biaoChiPrefab);
                ruiTiao2.name = Guid.NewGuid().ToString();
                BiaoChiDto.BiaoChiGUID2 = ruiTiao2.name;
            }

            ruiTiao2.transform.localPosition = new Vector3(ep1.x, ep1.y, 0);

            ruiTiao2.GetComponent<UIButtonMessage>().target = DrawRoomScript.drawRoomScript.houseParent.gameObject;
            ruiTiao2.GetComponent<UIWidget>().width = (int)distanceEp1ToEp;
            ruiTiao2.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle1 + 180));
            ruiTiao2.GetComponent<UIWidget>().depth = 12;
            BoxCollider box = ruiTiao2.GetComponent<BoxCollider>();
            box.size = new Vector3(distanceEp1ToEp, box.size.y, box.size.z);
            box.center = new Vector3(distanceEp1ToEp / 2, box.center.y, box.center.z);

            UILabel numLabel = ruiTiao2.GetComponentInChildren<UILabel>();
            numLabel.text = (distanceEp1ToEp * ShareMethods.furnitureScale).ToString("0");
            numLabel.transform.GetComponent<UIWidget>().depth = 12;
            numLabel.transform.localPosition = new Vector3(distanceEp1ToEp / 2, 10, 0);

            if (angle1 + 180 < 185 && angle1 + 180 > 175)
            {
                numLabel.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle1 + 180));
            }
        }

        else
        {
            if (BiaoChiDto.BiaoChiGUID2 != null)
            {
                ruiTiao2 = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, BiaoChiDto.BiaoChiGUID2);
                Destroy(ruiTiao2);
            }
        }
        #endregion
        ruiTiao1 = null;
        ruiTiao2 = null;
        // The record enters the shared list here, and only once, so both new and redrawn rulers
        // end up stored.
        if (!ShareMethods.currentProgramData.preceptBiaoChiDto.Contains(BiaoChiDto))
        {
            ShareMethods.currentProgramData.preceptBiaoChiDto.Add(BiaoChiDto);
        }
    }

    /// <summary>
    /// 删除单个标尺
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="relationWall">墙体是否处理</param>
    /// <param name="wallGuid">关联墙体的家具guid</param>
    public void deleteBiaoChi(string guid,bool relationWall = false,string wallGuid=null)
    {
        // Removes every ruler whose OBJ1GUID or OBJ2GUID equals guid, and destroys both of its
        // line objects. Does nothing when the line container, the list or the GUID is missing.
        if (DrawRoomScript.drawRoomScript.biaoChi == null || string.IsNullOrEmpty(guid) ||
            ShareMethods.currentProgramData.preceptBiaoChiDto == null) 
        {
            return;
        }

        // The backward index keeps Remove from shifting entries that have not been visited yet.
        for (int i = ShareMethods.currentProgramData.preceptBiaoChiDto.Count - 1; i >= 0; i--)
        {
            var biaoChi = ShareMethods.currentProgramData.preceptBiaoChiDto[i];

            if (biaoChi != null && !string.IsNullOrEmpty(biaoChi.OBJ1GUID))
            {
                // Wall rulers have an empty OBJ2GUID. They are kept unless relationWall is true.
                if (String.IsNullOrEmpty(biaoChi.OBJ2GUID) && !relationWall)
                {
                    continue;
                }

                bool isDelete = false;

                if (biaoChi.OBJ1GUID == guid || biaoChi.OBJ2GUID == guid)
                {
                    // When wallGuid is given, only rulers on that wall are removed; with no
                    // wallGuid, every endpoint match is removed.
                    if (!string.IsNullOrEmpty(wallGuid))
                    {
                        if (biaoChi.WallGUID==wallGuid)
                        {
                            isDelete = true;
                        }
                    }
                    else
                    {
                        isDelete = true;
                    }
                }

                if (isDelete)
                {
                    // Line objects are found by the names stored in the record. A null result, for
                    // a segment that was never drawn or was already destroyed, is skipped.
                    GameObject ruiTiao1 = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, biaoChi.BiaoChiGUID1);
                    if (ruiTiao1 != null)
                    {
                        Destroy(ruiTiao1);
                    }

                    GameObject ruiTiao2 = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, biaoChi.BiaoChiGUID2);
                    if (ruiTiao2 != null)
                    {
                        Destroy(ruiTiao2);
                    }

                    ShareMethods.currentProgramData.preceptBiaoChiDto.Remove(biaoChi);
                }


            }
        }
    }

    /// <summary>
    /// 删除家具关联的标尺
    /// </summary>
    /// <param name="Dis"></param>
    /// <param name="relationWall"> true 会清除家具关联的墙体的标尺</param>
    public void deleteBiaoChi(List<DistanceLine> Dis,  bool relationWall = false)
    {
        // Removes only the rulers whose two endpoints are both among the given GUIDs. A ruler from
        // one of them to an object outside the set is kept.
        if (DrawRoomScript.drawRoomScript.biaoChi == null || Dis.Count == 0 ||
            ShareMethods.currentProgramData.preceptBiaoChiDto == null)
        {
            return;
        }

        List<string> deleteProductList = new List<string>();
        foreach (var item in Dis)
        {
            deleteProductList.Add(item.GUID);
        }

        for (int i = ShareMethods.currentProgramData.preceptBiaoChiDto.Count - 1; i >= 0; i--)
        {
            var biaoChi = ShareMethods.currentProgramData.preceptBiaoChiDto[i];

            if (biaoChi != null && !string.IsNullOrEmpty(biaoChi.OBJ1GUID))
            {
                if (String.IsNullOrEmpty(biaoChi.OBJ2GUID) && !relationWall)
                {
                    continue;
                }

                // Both OBJ1GUID and OBJ2GUID must be in the set. An empty OBJ2GUID matches only if
                // the set holds an empty GUID too.
                if (deleteProductList.Contains(biaoChi.OBJ1GUID) && deleteProductList.Contains(biaoChi.OBJ2GUID))
                {
                    GameObject ruiTiao1 = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, biaoChi.BiaoChiGUID1);
                    if (ruiTiao1 != null)
                    {
                        Destroy(ruiTiao1);
                    }

                    GameObject ruiTiao2 = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, biaoChi.BiaoChiGUID2);
                    if (ruiTiao2 != null)
                    {
                        Destroy(ruiTiao2);
                    }

                    ShareMethods.currentProgramData.preceptBiaoChiDto.Remove(biaoChi);
                }
            }
        }
    }

    /// <summary>
    /// 切换触发选择墙体进行测量
    /// </summary>
    /// <param name="tapObj"></param>
    /// <param name="measuringDistanceName"></param>
    /// <param name="lastGobj"></param>
    public void MeasureClickWall(GameObject tapObj, string measuringDistanceName, GameObject lastGobj)
    {
        // Handles a tap on a wall sprite while measuring is active. tapObj's parent name is the
        // wall GUID, and measuringDistanceName is the GUID of the object being measured; the
        // method returns when that GUID is empty.
        GameObject tempObj = tapObj;
        if (!string.IsNullOrEmpty(measuringDistanceName) && tempObj != null)
        {
            // If the tap was not on the measured object itself, the object to measure is looked up
            // again from its GUID instead of using the lastGobj passed in.
            if (measuringDistanceName != tempObj.transform.parent.name)
            {
                lastGobj = ShareMethods.GetProductGObj(measuringDistanceName);
            }
        }
        else if(string.IsNullOrEmpty(measuringDistanceName)) 
        {
            return;
        }

        // A FurnitureInfo3D component marks a single product. If that product is in a level-1
        // group, the measurement goes to the group's 2D node instead.
        FurnitureInfo3D tempFurnitureData = null;
        if (lastGobj != null)
        {
            tempFurnitureData = lastGobj.GetComponent<FurnitureInfo3D>();
        }

        
        HouseGroupProduct houseGroup = null;
        HouseGroupProduct cHouseLeve1Group = null;

        if (tempFurnitureData != null)
        {
            RoomProductDto roomPro1 = ShareMethods.GetProductDataByGUID(tempFurnitureData.myProGUID);

            if (roomPro1 != null)
            {
                GroupController.Instance.GetProductInGroupAndLevel1Group(roomPro1.gUID, out houseGroup, out cHouseLeve1Group);
            }

            if (cHouseLeve1Group != null)
            {
                lastGobj = GroupController.Instance.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);
            }
        }

        if (lastGobj == null)
        {
            return;
        }

        // Only a tapped object with a BoxCollider counts as a wall hit, and nothing happens
        // otherwise.
        if (tempObj != null && tempObj.GetComponent<BoxCollider>() != null)
        {
            measuringDistanceName = tempObj.transform.parent.name;

            if (cHouseLeve1Group != null)
            {
                // An existing ruler from the same object to the same wall is redrawn, and the
                // method returns even when the group is deleted, so no duplicate is ever made.
                foreach (var item in ShareMethods.currentProgramData.preceptBiaoChiDto)
                {
                    if (item != null && item.WallGUID == tempObj.transform.parent.name && item.OBJ1GUID == lastGobj.name)
                    {
                        if (cHouseLeve1Group.DeleteStatus == 0)
                        {
                            // Clearing measuringDistanceName on DrawLineTo2D.current ends the
                            // pending measurement once a wall ruler is drawn.
                            DrawLineTo2D.current.measuringDistanceName = null;

                            CreateBiaoChiContainsWall(lastGobj, tapObj, item);
                        }

                        return;
                    }
                }

                // No ruler for this object and wall exists yet, so a new record is created by
                // passing null.
                if (cHouseLeve1Group.DeleteStatus == 0)
                {
                    DrawLineTo2D.current.measuringDistanceName = null;
                    CreateBiaoChiContainsWall(lastGobj, tapObj, null);
                    lastGobj = null;
                }
            }
            else
            {
                // Without a group, lastGobj's name must be product data; a group node that is not
                // itself in a level-1 group finds nothing here and no ruler is drawn.
                RoomProductDto roomPro1 = ShareMethods.GetProductDataByGUID(lastGobj.name);
                if (roomPro1 != null)
                {
                    foreach (var item in ShareMethods.currentProgramData.preceptBiaoChiDto)
                    {
                        if (item != null && item.WallGUID == tempObj.transform.parent.name && item.OBJ1GUID == lastGobj.name)
                        {
                            if (roomPro1.DeleteStatus == 0)
                            {
                                DrawLineTo2D.current.measuringDistanceName = null;

                                CreateBiaoChiContainsWall(lastGobj, tapObj, item);
                            }

                            return;
                        }
                    }

                    if (roomPro1.DeleteStatus == 0)
                    {
                        DrawLineTo2D.current.measuringDistanceName = null;
                        CreateBiaoChiContainsWall(lastGobj, tapObj, null);
                        lastGobj = null;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// 安卓和ios相同的逻辑，设备差异需要考虑，在外部函数做了差异处理
    /// </summary>
    /// <param name="current"></param>
    public void ClickMeasurMent(GameObject current)
    {
        // Handles a tap on a drawn ruler line, whose name is a line GUID. It reads the displayed
        // number and sends it, with details of both endpoints, out as JSON. Runs only while
        // measuring is on and at least one ruler exists.
        if (current == null)
        {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("ClickMeasurMent" );

        DrawLineTo2D.current.currentDrawLine2DProductObj = current;
        // True when the line's z rotation is within 1 degree of 90 or 270, meaning vertical. For
        // z=90, |90-180|=90 and |90-90|=0, so it is true. For z=0, |0-180|=180 and |180-90|=90, so
        // it is false.
        bool tempState = Mathf.Abs(Mathf.Abs(Mathf.Abs(current.transform.localEulerAngles.z) - 180) - 90) <= 1;

        if (ShareMethods.shareMethods.isMeasuringDistance && ShareMethods.currentProgramData.preceptBiaoChiDto.Count > 0)
        {
            string productGUID0 = current.name;
            BiaoChi tempBiaoChi = null;
            GameObject anotherGame = null;

            ShareMethods.shareMethods.AddLogStrMessage("ClickMeasurMent 11");

            foreach (var item in ShareMethods.currentProgramData.preceptBiaoChiDto)
            {
                if (item != null)
                {
                    if (!string.IsNullOrEmpty(item.WallGUID))
                    {
                        // Wall rulers draw only segment 1, so only BiaoChiGUID1 is matched. They
                        // are sent straight away inside the loop, which does not break here.
                        if (!string.IsNullOrEmpty(item.BiaoChiGUID1) && item.BiaoChiGUID1.Equals(productGUID0))
                        {
                            tempBiaoChi = item;

                            anotherGame = ShareMethods.GetSubGameObjectBySubName(GlobalObject.lines, item.WallGUID);

                            RoomProductDto roomPro1 = ShareMethods.GetProductDataByGUID(tempBiaoChi.OBJ1GUID);

                            if (roomPro1 != null)
                            {
                                ClickMeasurMent_Pro(roomPro1, anotherGame, tempState, current);
                            }
                            else
                            {
                                ClickMeasurMent_Group(tempBiaoChi, anotherGame, tempState, current);
                            }
                            
                        }
                    }
                    else
                    {
                        // For a pair ruler, the tapped segment decides which endpoint's object is
                        // kept as the other end. The loop stops at the first pair match.
                        if (!string.IsNullOrEmpty(item.BiaoChiGUID1) && item.BiaoChiGUID1.Equals(productGUID0))
                        {
                            tempBiaoChi = item;
                            anotherGame = ShareMethods.GetProductGObj(item.OBJ2GUID);
                            break;
                        }
                        else if (!string.IsNullOrEmpty(item.BiaoChiGUID2) && item.BiaoChiGUID2.Equals(productGUID0))
                        {
                            tempBiaoChi = item;
                            anotherGame = ShareMethods.GetProductGObj(item.OBJ1GUID);
                            break;
                        }
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ClickMeasurMent 22");

            // Only pair rulers go on from here; wall rulers were already sent inside the loop.
            if (tempBiaoChi != null && tempBiaoChi.WallGUID==null)
            {
                RoomProductDto roomPro1 = ShareMethods.GetProductDataByGUID(tempBiaoChi.OBJ1GUID);
                RoomProductDto roomPro2 = null;
                if (anotherGame != null)
                {
                    roomPro2 = ShareMethods.GetProductDataByGUID(tempBiaoChi.OBJ2GUID);
                }

                DistanceLineData data = new DistanceLineData();
                ShareMethods.shareMethods.AddLogStrMessage("ClickMeasurMent 00");

                // The distance is the number on the line's label, which is already multiplied by
                // furnitureScale.
                UILabel numLabel = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, productGUID0).GetComponentInChildren<UILabel>();
                float tempNum = 0;

                if (numLabel != null)
                {
                    tempNum = float.Parse(numLabel.text);
                }
                
                // Direction is 1 for a vertical line and 2 for any other angle.
                data.Direction = tempState ? 1 : 2;
                data.Distance = tempNum;

                if (roomPro1 != null)
                {
                    data.SelectGUID = roomPro1.gUID;
                }

                // Each endpoint is either a product or a group. The four branches below cover
                // product-product, group-product, product-group and group-group, in OBJ1/OBJ2
                // order. Any other mix sends nothing.
                if (roomPro1 != null && roomPro2 != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ClickMeasurMent 22 aa");

                    Products pro1 = CSencesController.Instance.fnGetProducts(roomPro1.productID);
                    Products pro2 = CSencesController.Instance.fnGetProducts(roomPro2.productID);
                    data.LineData.Add(MeasureMentData(roomPro1.gUID, pro1));
                    data.LineData.Add(MeasureMentData(roomPro2.gUID, pro2));

                    string Json = JsonConvert.SerializeObject(data);
                    CSencesController.Instance.fnSendMeasureMentData(Json);
                }
                else 
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ClickMeasurMent 22 bb");

                    HouseGroupProduct houseGroupPro1 = GroupController.Instance.GetHouseGroupProductByGUID(tempBiaoChi.OBJ1GUID, false);
                    HouseGroupProduct houseGroupPro2 = null;
                    if (anotherGame != null)
                    {
                        houseGroupPro2 = GroupController.Instance.GetHouseGroupProductByGUID(tempBiaoChi.OBJ2GUID, false);
                    }
                    // When OBJ1 is a group, SelectGUID is changed to the group's GUID. In the
                    // product-group branch it stays set to the product.
                    if (roomPro1 == null && roomPro2 != null && houseGroupPro1 != null)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("ClickMeasurMent 22 cc");

                        Products pro2 = CSencesController.Instance.fnGetProducts(roomPro2.productID);
                        
                        data.LineData.Add(MeasureMentData(houseGroupPro1.GUID, null, houseGroupPro1));
                        data.LineData.Add(MeasureMentData(roomPro2.gUID, pro2));
                        data.SelectGUID = houseGroupPro1.GUID;
                        string Json = JsonConvert.SerializeObject(data);
                        CSencesController.Instance.fnSendMeasureMentData(Json);
                    }

                    else if (roomPro2 == null && roomPro1 != null && houseGroupPro2 != null)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("ClickMeasurMent 22 dd");

                        Products pro1 = CSencesController.Instance.fnGetProducts(roomPro1.productID);
                        data.LineData.Add(MeasureMentData(roomPro1.gUID, pro1));
                        data.LineData.Add(MeasureMentData(houseGroupPro2.GUID, null, houseGroupPro2));

                        string Json = JsonConvert.SerializeObject(data);
                        CSencesController.Instance.fnSendMeasureMentData(Json);
                    }
                    else if (houseGroupPro1 != null && houseGroupPro2 != null)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("ClickMeasurMent 22 ee");

                        data.LineData.Add(MeasureMentData(houseGroupPro1.GUID, null, houseGroupPro1));
                        data.LineData.Add(MeasureMentData(houseGroupPro2.GUID, null, houseGroupPro2));
                        data.SelectGUID = houseGroupPro1.GUID;
                        string Json = JsonConvert.SerializeObject(data);
                        CSencesController.Instance.fnSendMeasureMentData(Json);
                    }
                }

            }

            ShareMethods.shareMethods.AddLogStrMessage("ClickMeasurMent 33");

        }
    }

    /// <summary>
    /// Sends a wall measurement for a product. The house anchor with the product's GUID under
    /// GlobalObject.houseAnchor marks the object, and anotherGame is the wall node.
    /// </summary>
    private void ClickMeasurMent_Pro(RoomProductDto roomPro1, GameObject anotherGame, bool tempState, GameObject current)
    {
        // Nothing is sent when the product is deleted, or when the wall node, the anchor or the
        // tapped line is missing.
        GameObject HouseAnchor = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, roomPro1.gUID);

        if (roomPro1.DeleteStatus != DeviceStatus.Delete && anotherGame != null && HouseAnchor != null && current != null)
        {
            var tempDistanceGobj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, current.name);

            float distance = 0;

            UILabel numLabel;
            if (tempDistanceGobj != null)
            {
                numLabel = tempDistanceGobj.GetComponentInChildren<UILabel>();
                if (numLabel != null)
                {
                    // TryParse leaves distance at 0 when the label text is not a number.
                    float.TryParse(numLabel.text, out distance);
                }
            }

            // FurnitureMarginLine receives the wall node and the anchor before the distance is
            // reported.
            FurnitureMarginLine.Instance.SetRangingValue(anotherGame, HouseAnchor);

            // On Android, only the distance text is passed to ZFTools._UserSetMargineLineDistance.
            // Other platforms get the JSON payload through CSencesController.
            if (ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                ZFTools._UserSetMargineLineDistance(distance.ToString(),null);
            }
            else
            {
                // wallGUID is the wall node's name, which is the ruler's WallGUID. SelectGUID is
                // the anchor's name, which is the product's GUID.
                DistanceLineData data = new DistanceLineData();
                data.Direction = tempState ? 1 : 2;
                data.Distance = distance;
                data.wallGUID = anotherGame.name;
                data.SelectGUID = HouseAnchor.name;

                string Json = JsonConvert.SerializeObject(data);
                CSencesController.Instance.fnSendMeasureMentData(Json);
            }
        }
    }

    /// <summary>
    /// Does the same as ClickMeasurMent_Product for a ruler whose OBJ1GUID is a group. The group's
    /// anchor and delete status are used in place of a product's.
    /// </summary>
    private void ClickMeasurMent_Group(BiaoChi tempBiaoChi, GameObject anotherGame, bool tempState, GameObject current)
    {
        if (tempBiaoChi == null||current==null)
        {
            return;
        }

        HouseGroupProduct houseGroupPro1 = GroupController.Instance.GetHouseGroupProductByGUID(tempBiaoChi.OBJ1GUID, false);
        if (houseGroupPro1 != null)
        {
            // The anchor is looked up by the group's GUID, and nothing is sent when the group is
            // deleted or the anchor or wall node is missing.
            GameObject HouseAnchor = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, houseGroupPro1.GUID);

            if (houseGroupPro1.DeleteStatus != DeviceStatus.Delete && anotherGame != null && HouseAnchor != null)
            {
                var tempDistanceGobj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, current.name);

                float distance = 0;

                UILabel numLabel;
                if (tempDistanceGobj != null)
                {
                    numLabel = tempDistanceGobj.GetComponentInChildren<UILabel>();
                    if (numLabel != null)
                    {
                        float.TryParse(numLabel.text, out distance);
                    }
                }

                FurnitureMarginLine.Instance.SetRangingValue(anotherGame, HouseAnchor);

                if (ShareMethods.curDeviceType == MyDeviceType.Android)
                {
                    ZFTools._UserSetMargineLineDistance(distance.ToString(), null);
                }
            else
                {
                    DistanceLineData data = new DistanceLineData();
                    data.Direction = tempState ? 1 : 2;
                    data.Distance = distance;
                    data.wallGUID = anotherGame.name;
                    data.SelectGUID = HouseAnchor.name;

                    string Json = JsonConvert.SerializeObject(data);
                    CSencesController.Instance.fnSendMeasureMentData(Json);
                }
            }
        }
    }

    /// <summary>
    /// Builds one endpoint entry for the JSON payload. A product gives its catalogue ID and small
    /// image URL; a group gets the fixed ID "组合" and the image of its largest member product.
    /// </summary>
    private DistanceLine MeasureMentData(string guid, Products pro = null, HouseGroupProduct groupProduct = null)
    {
        DistanceLine line = new DistanceLine();
        line.GUID = guid;

        if (pro != null)
        {
            line.ID = pro.ID;
            line.SamllImageUrl = pro.SmallImageURL;
        }
        else if (groupProduct != null)
        {
            line.ID = "组合";
            line.SamllImageUrl = null;
            List<string> sGuidist = GroupController.Instance.GetGroupAllSubProduct(groupProduct);

            if (sGuidist.Count > 0)
            {
                string proId = null;
                float tempVoli = 0;
                // Each member's volume is the product of the three underscore-separated numbers in
                // realSize. For example, "100_50_80" gives 400000. The largest volume wins, and
                // the first member keeps a tie.
                foreach (string item in sGuidist)
                {
                    RoomProductDto p = ShareMethods.GetProductDataByGUID(item);
                    if (p != null)
                    {
                        // The width, height and length parts are read at indexes 0, 2 and 1; only
                        // their product matters for the volume.
                        float w = float.Parse(p.realSize.Split('_')[0]);
                        float h = float.Parse(p.realSize.Split('_')[2]);
                        float l = float.Parse(p.realSize.Split('_')[1]);
                        float tVoli = w * h * l;
                        if (tVoli > tempVoli)
                        {
                            tempVoli = tVoli;
                            proId = p.productID;
                        }
                    }
                }

                // The image stays null when no member has a positive volume, when its catalogue
                // entry is missing, or when its URL is empty.
                if (proId != null)
                {
                    Products p = CSencesController.Instance.fnGetProducts(proId);
                    if (p != null)
                    {
                        if (!string.IsNullOrEmpty(p.SmallImageURL))
                        {
                            line.SamllImageUrl = p.SmallImageURL;
                        }
                    }
                }
            }
        }

        return line;
    }
}
