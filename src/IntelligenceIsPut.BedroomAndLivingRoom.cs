/*
 * Assigns wall roles for the room the user tapped and handles whether the AI room loads, continues
 * or is cancelled. rectangularBedroom and aLivingRoom read the room's walls, their live
 * (DeleteStatus 0) doors and windows and their end points. They write the results into shared
 * fields of this partial class, such as menqiang, chuangqiang, linmenqiang, chuangtouqiang,
 * yiguiqiang, dianshiqiang, shafaqiang and isQuQidian. Walls are related by comparing corner
 * points with Unity's approximate Vector2 equality. TestingWhetherPut stores AIRoomID and may
 * start loadProduct at once, and AiRoomIsContinue later loads that stored ID; CancelMatch rolls
 * the layout back to the oldHouseJson snapshot and RestoreRoomClearFrontProduct rebuilds the
 * room's 2D products.
 */
using UnityEngine;
using System.Collections.Generic;
using Ionic.Zip;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

public partial class IntelligenceIsPut : MonoBehaviour
{
    /// <summary>
    /// Fills the bedroom wall roles in a fixed order, each step reading fields written by the steps
    /// before it. The order is: menqiang and isQuQidian; chuangqiang, from a window or else from
    /// the walls GetIntersection relates to menqiang; linmenqiang and linmenqiang2 beside the door;
    /// chuangtouqiang among the leftover walls; and last yiguiqiang. The yiguiqiang rule depends on
    /// whether the room has exactly four walls or more. Rooms with fewer than four walls get no
    /// linmenqiang, linmenqiang2 or yiguiqiang from this call.
    /// </summary>
    public void rectangularBedroom()
    {
        clearWallName();
        Vector2 doorBeginVec = Vector2.zero;
        Vector2 doorEndVec = Vector2.zero;
        double distancefromst = 0;
        double doorLength = 0;
        // The room is looked up again from ShareMethods.currentClickRoomGUID. If it is not found,
        // none of the role fields are assigned below, because the later blocks also check
        // onTapRoomDto for null.
        onTapRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (onTapRoomDto != null)
        {
            //找到门墙
            foreach (string wkey in  onTapRoomDto.WallGUIDList)
            {
                // Scans every wall for its first live door. The break statements below leave only
                // the inner door loop, so when several walls carry live doors, the last such wall
                // in WallGUIDList overwrites menqiang and the values derived from it.
                RoomWallDto wdata = ShareMethods.GetWallDataByGUID(wkey);
                if (wdata.WallDoorList != null && wdata.WallDoorList.Count > 0)
                {
                    foreach (RoomWallDoorDto dt in wdata.WallDoorList)
                    {
                        if (dt.DeleteStatus == 0)
                        {//找到第一扇门
                            menqiang = dt.wallGUID;
                            RoomWallDto wall = ShareMethods.GetWallDataByGUID(menqiang);
                            RoomPointDto startPoint = null;
                            RoomPointDto endPoint = null;
                            ShareMethods.GetWallBeginAndEndPoint(wall, out startPoint, out endPoint);
                            distancefromst = dt.distanceFromStart;
                            if (startPoint == null || endPoint == null)
                            {
                                break;
                            }
                            // doorBeginVec and doorEndVec are the end points of the whole door
                            // wall, not of the door opening. The branch for rooms with more than
                            // four walls later matches neighbour walls against them.
                            doorBeginVec = new Vector2((float)startPoint.x, (float)startPoint.y);
                            doorEndVec = new Vector2((float)endPoint.x, (float)endPoint.y);
                            // doorLength is the wall length left after the door's
                            // distanceFromStart offset; for example, a 400 wall with the door at
                            // 250 leaves 150.
                            doorLength = Vector2.Distance(doorBeginVec, doorEndVec) - distancefromst;
                            // isQuQidian is true when the offset exceeds that remainder, meaning
                            // the door sits past the wall's midpoint. Offset 250 against 150 makes
                            // it true; offset 100 on a 400 wall, against 300, makes it false.
                            if (distancefromst > doorLength)
                            {
                                isQuQidian = true;
                                break;
                            }
                            else
                            {
                                isQuQidian = false;
                                break;
                            }
                        }
                    }
                }

            }
            //找到窗墙
            bool isON = false;
            // Same scan for the first live window on each wall, again breaking only the inner
            // loop. The last wall holding a live window becomes chuangqiang, and isON records that
            // one was found.
            foreach (string wkey in onTapRoomDto.WallGUIDList)
            {
                RoomWallDto wdata = ShareMethods.GetWallDataByGUID(wkey);
                if (wdata.WallWindowList != null && wdata.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto w in wdata.WallWindowList)
                    {
                        if (w.DeleteStatus == 0)
                        {
                            chuangqiang = w.wallGUID;
                            // originalSize is a '_'-separated string. Its first field divided by
                            // 10 becomes chuanghuL, and float.Parse throws if that field is not a
                            // number.
                            string[] chuanghu_BSL = w.originalSize.Split('_');
                            chuanghuL = float.Parse(chuanghu_BSL[0]) / 10.0f;
                            isON = true;
                            break;
                        }
                    }
                }
            }
            // Without a window, chuangqiang is chosen among the walls GetIntersection reports as
            // facing menqiang, when menqiang has end points.
            if (!isON)
            {
                //在没找到窗墙的情况下,如果门是窗时情况下
                RoomWallDto wall1 = ShareMethods.GetWallDataByGUID(menqiang);
                RoomPointDto startPoint1 = null;
                RoomPointDto endPoint1 = null;
                ShareMethods.GetWallBeginAndEndPoint(wall1, out startPoint1, out endPoint1);
                // This step needs the door wall and both its end points. Otherwise chuangqiang
                // keeps whatever value it already holds.
                if (menqiang != null && startPoint1 != null && endPoint1 != null)
                {
                    Vector2 beginVec1 = new Vector2((float)startPoint1.x, (float)startPoint1.y);
                    Vector2 endVec1 = new Vector2((float)endPoint1.x, (float)endPoint1.y);
                    // imList collects every other wall with end points for which GetIntersection
                    // against the door wall's segment returns 0.
                    List<string> imList = new List<string>();
                    foreach (string imo in onTapRoomDto.WallGUIDList)
                    {
                        if (imo != menqiang)
                        {//遍历非门墙墙wall
                            RoomWallDto mdata = ShareMethods.GetWallDataByGUID(imo);
                            RoomPointDto startPoint = null;
                            RoomPointDto endPoint = null;
                            ShareMethods.GetWallBeginAndEndPoint(mdata, out startPoint, out endPoint);
                            if (startPoint != null && endPoint != null)
                            {
                                Vector2 beginVec = new Vector2((float)startPoint.x, (float)startPoint.y);
                                Vector2 endVec = new Vector2((float)endPoint.x, (float)endPoint.y);
                                Vector2 vecResult = Vector2.zero;
                                if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersection(beginVec1, endVec1, beginVec, endVec, out vecResult) == 0)
                                {//获得门墙的对面墙
                                    imList.Add(imo);
                                }
                            }
                        }
                    }
                    if (imList != null && imList.Count > 0)
                    {
                        Dictionary<string, float> lenDic = new Dictionary<string, float>();
                        foreach (string str in imList)
                        {
                            // linmenqiang and linmenqiang2 are only assigned in the next loop, so
                            // here they hold their values from before this step. Deleted walls and
                            // walls without both end points are left out.
                            if (str != menqiang && str != chuangqiang && str != linmenqiang && str != linmenqiang2)
                            {//在对应门墙的对面墙中获得墙长最长的墙做为窗墙 
                                RoomWallDto wdata = ShareMethods.GetWallDataByGUID(str);
                                if (wdata != null)
                                {
                                    if (wdata.DeleteStatus != 1)
                                    {
                                        RoomPointDto startPoint = null;
                                        RoomPointDto endPoint = null;
                                        ShareMethods.GetWallBeginAndEndPoint(wdata, out startPoint, out endPoint);
                                        if (startPoint != null && endPoint != null)
                                        {
                                            Vector2 beginVec = new Vector2((float)startPoint.x, (float)startPoint.y);
                                            Vector2 endVec = new Vector2((float)endPoint.x, (float)endPoint.y);
                                            float length = Vector2.Distance(beginVec, endVec);
                                            lenDic.Add(str, length);
                                        }
                                    }
                                }
                            }
                        }
                        if (lenDic.Keys.Count > 0)
                        {
                            // Sorting by length descending and taking the first key picks the
                            // longest candidate; for example, lengths 300, 420 and 280 give the
                            // 420 wall.
                            RoomWallDto maos = ShareMethods.GetWallDataByGUID(lenDic.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value).FirstOrDefault().Key);
                            chuangqiang = maos.gUID;
                        }
                    }
                }
            }
            //找到门旁墙,分情况讨论1.户型为四边形的情况，2.户型为多边形的情况
            foreach (string wkey in onTapRoomDto.WallGUIDList)
            {
                // Neighbours of the door wall are sought only once both menqiang and chuangqiang
                // exist. Every wall other than menqiang that has end points is tested, chuangqiang
                // included.
                if (menqiang != null && chuangqiang != null)
                {
                    if (wkey != menqiang)
                    {
                        RoomWallDto wall = ShareMethods.GetWallDataByGUID(wkey);
                        RoomPointDto startPoint = null;
                        RoomPointDto endPoint = null;
                        ShareMethods.GetWallBeginAndEndPoint(wall, out startPoint, out endPoint);
                        if (startPoint == null || endPoint == null)
                        {
                            continue;
                        }
                        Vector2 beginVec1 = new Vector2((float)startPoint.x, (float)startPoint.y);
                        Vector2 endVec1 = new Vector2((float)endPoint.x, (float)endPoint.y);
                        // A four-wall room keeps a single neighbour. It is the wall touching the
                        // door wall's begin point when isQuQidian is false, or its end point when
                        // true, so the corner nearer the door is used. If several walls match, the
                        // last one in the list wins.
                        if (onTapRoomDto.WallGUIDList.Count == 4)
                        {
                            RoomWallDto wall1 = ShareMethods.GetWallDataByGUID(menqiang);
                            RoomPointDto startPoint1 = null;
                            RoomPointDto endPoint1 = null;
                            ShareMethods.GetWallBeginAndEndPoint(wall1, out startPoint1, out endPoint1);
                            if (startPoint1 != null && endPoint1 != null)
                            {
                                Vector2 beginVec = new Vector2((float)startPoint1.x, (float)startPoint1.y);
                                Vector2 endVec = new Vector2((float)endPoint1.x, (float)endPoint1.y);
                                if (isQuQidian == false)
                                {
                                    if (beginVec == beginVec1 || beginVec == endVec1)
                                    {
                                        linmenqiang = wall.gUID;
                                    }
                                }
                                else
                                {
                                    if (endVec == beginVec1 || endVec == endVec1)
                                    {
                                        linmenqiang = wall.gUID;
                                    }
                                }
                            }
                        }
                        // With more than four walls both corners are used: the wall touching
                        // doorEndVec becomes linmenqiang2 and the wall touching doorBeginVec
                        // becomes linmenqiang, so both can be set in one pass.
                        if (onTapRoomDto.WallGUIDList.Count > 4)
                        {
                            if (beginVec1 == doorEndVec || endVec1 == doorEndVec)
                            {
                                linmenqiang2 = wkey;
                            }
                            if (endVec1 == doorBeginVec || beginVec1 == doorBeginVec)
                            {
                                linmenqiang = wkey;
                            }
                        }
                    }
                }
            }
            //找到窗旁墙
            Dictionary<string, float> lenDic3 = new Dictionary<string, float>();
            // Candidates for chuangtouqiang are the non-deleted walls with end points that hold
            // none of menqiang, chuangqiang, linmenqiang or linmenqiang2; each maps to its length.
            foreach (string wkey in onTapRoomDto.WallGUIDList)
            {
                if (wkey != menqiang && wkey != chuangqiang && wkey != linmenqiang && wkey != linmenqiang2)
                {
                    RoomWallDto wdata = ShareMethods.GetWallDataByGUID(wkey);
                    if (wdata != null)
                    {
                        if (wdata.DeleteStatus != 1)
                        {
                            RoomPointDto startPoint = null;
                            RoomPointDto endPoint = null;
                            ShareMethods.GetWallBeginAndEndPoint(wdata, out startPoint, out endPoint);
                            if (startPoint != null && endPoint != null)
                            {
                                Vector2 beginVec = new Vector2((float)startPoint.x, (float)startPoint.y);
                                Vector2 endVec = new Vector2((float)endPoint.x, (float)endPoint.y);
                                float length = Vector2.Distance(beginVec, endVec);
                                lenDic3.Add(wkey, length);
                            }
                        }
                    }
                }
            }
            // With no candidate left, chuangtouqiang is not changed here.
            if (lenDic3.Keys.Count > 0)
            {
                RoomWallDto mdata = null;
                float aotNum = 0f;
                float aotNum2 = 0f;
                // newlenDic orders the candidates longest first; wkey is the longest and aotNum
                // its length.
                Dictionary<string, float> newlenDic = lenDic3.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
                string wkey = newlenDic.FirstOrDefault().Key;
                mdata = ShareMethods.GetWallDataByGUID(wkey);
                aotNum = (float)lenDic3[wkey];
                // The longest wall itself is assigned in the else branch below. Any other wall of
                // exactly the same length can take its place when it passes the corner test for
                // the room's wall count; for example, lengths 350, 350 and 200 let the corner test
                // choose between the two 350 walls.
                foreach (string str in newlenDic.Keys)
                {
                    if (str != wkey)
                    {
                        aotNum2 = (float)newlenDic[str];
                        RoomWallDto wdata = ShareMethods.GetWallDataByGUID(str);
                        RoomPointDto startPoint = null;
                        RoomPointDto endPoint = null;
                        ShareMethods.GetWallBeginAndEndPoint(wdata, out startPoint, out endPoint);
                        if (startPoint != null && endPoint != null)
                        {
                            Vector2 beginVec = new Vector2((float)startPoint.x, (float)startPoint.y);
                            Vector2 endVec = new Vector2((float)endPoint.x, (float)endPoint.y);
                            // Ties use exact float equality, so lengths that differ only by
                            // rounding do not count as a tie, and the longest wall is kept.
                            if (aotNum == aotNum2)
                            {
                                RoomWallDto wallchc = ShareMethods.GetWallDataByGUID(chuangqiang);
                                RoomPointDto startPoint1 = null;
                                RoomPointDto endPoint1 = null;
                                ShareMethods.GetWallBeginAndEndPoint(wallchc, out startPoint1, out endPoint1);
                                if (startPoint1 != null && endPoint1 != null)
                                {
                                    Vector2 beginVec1 = new Vector2((float)startPoint1.x, (float)startPoint1.y);
                                    Vector2 endVec1 = new Vector2((float)endPoint1.x, (float)endPoint1.y);
                                    // In a room with more than four walls, the tied wall is taken
                                    // when it joins chuangqiang at a corner: its end on
                                    // chuangqiang's begin, or its begin on chuangqiang's end.
                                    if (onTapRoomDto.WallGUIDList.Count > 4)
                                    {
                                        if (beginVec1 == endVec)
                                        {
                                            chuangtouqiang = wdata.gUID;//选择离门远的测墙
                                        }
                                        if (endVec1 == beginVec)
                                        {
                                            chuangtouqiang = wdata.gUID;//选择离门远的测墙
                                        }
                                    }
                                    // In a four-wall room, the tied wall is taken when it touches
                                    // menqiang's end point while isQuQidian is false, or its begin
                                    // point while true. That is the corner opposite the one used
                                    // for linmenqiang.
                                    if (onTapRoomDto.WallGUIDList.Count == 4)
                                    {
                                        RoomWallDto wall1 = ShareMethods.GetWallDataByGUID(menqiang);
                                        RoomPointDto startPoint2 = null;
                                        RoomPointDto endPoint2 = null;
                                        ShareMethods.GetWallBeginAndEndPoint(wall1, out startPoint2, out endPoint2);
                                        if (startPoint2 != null && endPoint2 != null)
                                        {
                                            Vector2 beginVec2 = new Vector2((float)startPoint2.x, (float)startPoint2.y);
                                            Vector2 endVec2 = new Vector2((float)endPoint2.x, (float)endPoint2.y);
                                            if (isQuQidian == false)
                                            {
                                                if (endVec2 == endVec || endVec2 == beginVec)
                                                {
                                                    chuangtouqiang = wdata.gUID;//选择离门近的测墙
                                                }
                                            }
                                            else
                                            {
                                                if (beginVec2 == endVec || beginVec2 == beginVec)
                                                {
                                                    chuangtouqiang = wdata.gUID;//选择离门近的测墙
                                                }
                                            }

                                        }
                                    }
                                }

                            }
                        }
                    }
                    else
                    {
                        // Reached when the loop arrives at the longest wall itself.
                        chuangtouqiang = wkey;
                    }
                }
            }
        }
        // This block sits outside the onTapRoomDto null check, so it checks onTapRoomDto itself
        // and needs chuangtouqiang to be set.
        if (onTapRoomDto != null && onTapRoomDto.WallGUIDList.Count > 4)
        {
            // Rooms with more than four walls are marked non-rectangular. yiguiqiang is sought
            // among the walls left over after the five roles, by which one continues
            // chuangtouqiang at a corner.
            isRectangle = false;

            foreach (string str in onTapRoomDto.WallGUIDList)
            {
                if (str != menqiang && str != chuangqiang && str != linmenqiang && str != linmenqiang2 && str != chuangtouqiang)
                {                    RoomWallDto wdata1 = ShareMethods.GetWallDataByGUID(str);
                    RoomPointDto startPoint = null;
                    RoomPointDto endPoint = null;
                    ShareMethods.GetWallBeginAndEndPoint(wdata1, out startPoint, out endPoint);
                    if (startPoint != null && endPoint != null)
                    {
                        Vector2 beginVec = new Vector2((float)startPoint.x, (float)startPoint.y);
                        Vector2 endVec = new Vector2((float)endPoint.x, (float)endPoint.y);
                        RoomWallDto wall = ShareMethods.GetWallDataByGUID(chuangtouqiang);
                        RoomPointDto startPoint1 = null;
                        RoomPointDto endPoint1 = null;
                        ShareMethods.GetWallBeginAndEndPoint(wall, out startPoint1, out endPoint1);
                        if (startPoint1 != null && endPoint1 != null)
                        {
                            Vector2 beginVec1 = new Vector2((float)startPoint1.x, (float)startPoint1.y);
                            Vector2 endVec1 = new Vector2((float)endPoint1.x, (float)endPoint1.y);
                            // isQuQidian is reused here to record which end of chuangtouqiang the
                            // match is on. It is true when this wall starts where chuangtouqiang
                            // ends, and false when it ends where chuangtouqiang begins; a later
                            // matching wall overwrites both values.
                            if (beginVec == endVec1)
                            {
                                yiguiqiang = str;
                                isQuQidian = true;
                            }
                            if (endVec == beginVec1)
                            {
                                yiguiqiang = str;
                                isQuQidian = false;
                            }
                            // Only while yiguiqiang is still null does it fall back to linmenqiang
                            // and then linmenqiang2, tested with the same corner rule against
                            // chuangtouqiang. This check repeats for each leftover wall.
                            if (yiguiqiang == null)
                            {
                                RoomWallDto wall2 = ShareMethods.GetWallDataByGUID(linmenqiang);
                                RoomPointDto startPoint2 = null;
                                RoomPointDto endPoint2 = null;
                                ShareMethods.GetWallBeginAndEndPoint(wall2, out startPoint2, out endPoint2);
                                if (startPoint2 != null && endPoint2 != null)
                                {
                                    Vector2 beginVec2 = new Vector2((float)startPoint2.x, (float)startPoint2.y);
                                    Vector2 endVec2 = new Vector2((float)endPoint2.x, (float)endPoint2.y);
                                    if (beginVec2 == endVec1)
                                    {
                                        yiguiqiang = linmenqiang;
                                    }
                                    if (endVec2 == beginVec1)
                                    {
                                        yiguiqiang = linmenqiang;
                                    }
                                    if (yiguiqiang == null)
                                    {
                                        RoomWallDto wall3 = ShareMethods.GetWallDataByGUID(linmenqiang2);
                                        RoomPointDto startPoint3 = null;
                                        RoomPointDto endPoint3 = null;
                                        ShareMethods.GetWallBeginAndEndPoint(wall3, out startPoint3, out endPoint3);
                                        if (startPoint3 != null && endPoint3 != null)
                                        {
                                            Vector2 beginVec3 = new Vector2((float)startPoint3.x, (float)startPoint3.y);
                                            Vector2 endVec3 = new Vector2((float)endPoint3.x, (float)endPoint3.y);
                                            if (beginVec3 == endVec1)
                                            {
                                                yiguiqiang = linmenqiang2;
                                            }
                                            if (endVec3 == beginVec1)
                                            {
                                                yiguiqiang = linmenqiang2;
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
        // Four-wall rooms start as rectangular, and the outcome depends on whether chuangqiang and
        // menqiang meet at a corner. If either wall lacks end points, isRectangle stays true and
        // yiguiqiang is not changed.
        if (onTapRoomDto != null && onTapRoomDto.WallGUIDList.Count == 4)
        {//户型为矩形时  将床摆在⻔墙窗墙的垂直方向
            isRectangle = true;
            RoomWallDto wallchc = ShareMethods.GetWallDataByGUID(chuangqiang);
            RoomPointDto startPoint1 = null;
            RoomPointDto endPoint1 = null;
            ShareMethods.GetWallBeginAndEndPoint(wallchc, out startPoint1, out endPoint1);
            if (startPoint1 != null && endPoint1 != null)
            {
                Vector2 beginVec1 = new Vector2((float)startPoint1.x, (float)startPoint1.y);
                Vector2 endVec1 = new Vector2((float)endPoint1.x, (float)endPoint1.y);
                RoomWallDto wallMen = ShareMethods.GetWallDataByGUID(menqiang);
                RoomPointDto startPoint2 = null;
                RoomPointDto endPoint2 = null;
                ShareMethods.GetWallBeginAndEndPoint(wallMen, out startPoint2, out endPoint2);
                if (startPoint2 != null && endPoint2 != null)
                {
                    Vector2 beginVec2 = new Vector2((float)startPoint2.x, (float)startPoint2.y);
                    Vector2 endVec2 = new Vector2((float)endPoint2.x, (float)endPoint2.y);
                    // When the door and window walls share a corner, the room is marked
                    // non-rectangular and yiguiqiang takes linmenqiang.
                    if (beginVec1 == endVec2 || beginVec2 == endVec1)
                    {
                        isRectangle = false;
                        yiguiqiang = linmenqiang;
                        // The four-wall neighbour search did not exclude chuangqiang, so
                        // linmenqiang can be the window wall. In that case, the last wall in the
                        // list that is none of menqiang, chuangqiang and chuangtouqiang is used
                        // instead.
                        if (yiguiqiang == chuangqiang)
                        {
                            foreach (string wkey in onTapRoomDto.WallGUIDList)
                            {
                                if (wkey != menqiang && wkey != chuangqiang && wkey != chuangtouqiang)
                                {
                                    yiguiqiang = wkey;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The door and window walls share no corner, so yiguiqiang is the door
                        // wall itself.
                        yiguiqiang = menqiang;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Fills the living-room roles. menqiang and isQuQidian come from the first live door;
    /// chuangqiang comes with its corner neighbours linchuangqiang and linchuangqiang2 and their
    /// lengths. It then splits the neighbours into dianshiqiang, shafaqiang and shafaqiang2, first
    /// by a door on either neighbour and otherwise by length, with the door position breaking an
    /// exact tie.
    /// </summary>
    public void aLivingRoom()
    {
        clearWallName();
        // Unlike rectangularBedroom, this does not look the room up again, so onTapRoomDto must
        // already be set. With null, no role is assigned.
        RoomDto wallData = onTapRoomDto;
        if (wallData != null)
        {
            foreach (string wkey in wallData.WallGUIDList)
            {//找到门和窗的墙
                RoomWallDto wdata = ShareMethods.GetWallDataByGUID(wkey);
                if (wdata != null)
                {
                    // Walls with DeleteStatus 1 are skipped for both doors and windows.
                    if (wdata.DeleteStatus != 1)
                    {
                        if (wdata.WallDoorList != null && wdata.WallDoorList.Count > 0)
                        {//得到门墙
                            foreach (RoomWallDoorDto dt in wdata.WallDoorList)
                            {
                                if (dt.DeleteStatus == 0)
                                {
                                    // Once menqiang is non-null, any further live door leaves its
                                    // loop at once. Only the first live door found in wall order
                                    // sets menqiang and isQuQidian.
                                    if (menqiang != null)
                                    {
                                        break;
                                    }
                                    menqiang = dt.wallGUID;
                                    RoomWallDto wall = ShareMethods.GetWallDataByGUID(menqiang);
                                    RoomPointDto startPoint = null;
                                    RoomPointDto endPoint = null;
                                    ShareMethods.GetWallBeginAndEndPoint(wall, out startPoint, out endPoint);
                                    double distancefromst = dt.distanceFromStart;
                                    if (startPoint != null && endPoint != null)
                                    {
                                        Vector2 beginVec = new Vector2((float)startPoint.x, (float)startPoint.y);
                                        Vector2 endVec = new Vector2((float)endPoint.x, (float)endPoint.y);
                                        // Same midpoint rule as the bedroom: the remaining length
                                        // after distanceFromStart, with isQuQidian true when the
                                        // offset is larger, for example offset 250 on a 400 wall.
                                        float doorLength = Vector2.Distance(beginVec, endVec) - (float)distancefromst;
                                        if (distancefromst > doorLength)
                                        {
                                            isQuQidian = true;
                                            break;
                                        }
                                        else
                                        {
                                            isQuQidian = false;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // Every live window is processed with no break. The last live window on
                        // the last such wall determines chuangqiang, chuanghuL, chuangWallLength
                        // and the neighbours.
                        if (wdata.WallWindowList != null && wdata.WallWindowList.Count > 0)
                        {
                            foreach (RoomWallWindowDto w in wdata.WallWindowList)
                            {
                                if (w != null && w.DeleteStatus == 0)
                                {
                                    chuangqiang = w.wallGUID;
                                    string[] chuanghu_BSL = w.originalSize.Split('_');
                                    chuanghuL = float.Parse(chuanghu_BSL[0]) / 10.0f;
                                    RoomWallDto wall = ShareMethods.GetWallDataByGUID(chuangqiang);
                                    RoomPointDto startPoint = null;
                                    RoomPointDto endPoint = null;
                                    ShareMethods.GetWallBeginAndEndPoint(wall, out startPoint, out endPoint);
                                    if (startPoint != null && endPoint != null)
                                    {
                                        Vector2 beginVec = new Vector2((float)startPoint.x, (float)startPoint.y);
                                        Vector2 endVec = new Vector2((float)endPoint.x, (float)endPoint.y);
                                        chuangWallLength = Vector2.Distance(beginVec, endVec);
                                        foreach (string wkey1 in wallData.WallGUIDList)
                                        {
                                            if (wkey1 != chuangqiang)
                                            {//遍历窗墙，找到窗墙旁边的两堵墙
                                                RoomWallDto wdata1 = ShareMethods.GetWallDataByGUID(wkey1);
                                                RoomPointDto startPoint1 = null;
                                                RoomPointDto endPoint1 = null;
                                                ShareMethods.GetWallBeginAndEndPoint(wdata1, out startPoint1, out endPoint1);
                                                if (startPoint1 != null && endPoint1 != null)
                                                {
                                                    Vector2 beginVec1 = new Vector2((float)startPoint1.x, (float)startPoint1.y);
                                                    Vector2 endVec1 = new Vector2((float)endPoint1.x, (float)endPoint1.y);
                                                    // A neighbour is any other wall touching the window
                                                    // wall's begin point (linchuangqiang) or its end
                                                    // point (linchuangqiang2). The lengths stored with
                                                    // them are full wall lengths, later reduced if a
                                                    // door sits on them.
                                                    if (beginVec1 == beginVec || endVec1 == beginVec)
                                                    {
                                                        linchuangqiangLength = Vector2.Distance(beginVec1, endVec1);

                                                        linchuangqiang = wdata1.gUID;
                                                    }
                                                    else if (endVec1 == endVec || beginVec1 == endVec)
                                                    {
                                                        linchuangqiang2Length = Vector2.Distance(beginVec1, endVec1);
                                                        linchuangqiang2 = wdata1.gUID;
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
            }
            //----------------------------------------------------------------------------------以上已经完成寻找有门窗的墙和和窗墙的旁边的墙
            //2. 判断窗旁的两面墙哪个有门，有门的墙判定为电视机墙，另一面墙判定为沙发墙。
            RoomWallDto wdata11 = ShareMethods.GetWallDataByGUID(linchuangqiang);
            // A live door on linchuangqiang makes it dianshiqiang and linchuangqiang2 shafaqiang.
            // Every live door on it repeats these steps.
            if (wdata11 != null && wdata11.WallDoorList != null && wdata11.WallDoorList.Count > 0)
            {
                foreach (RoomWallDoorDto dt in wdata11.WallDoorList)
                {
                    if (dt != null && dt.DeleteStatus == 0)
                    {
                        RoomWallDto wll4 = ShareMethods.GetWallDataByGUID(chuangqiang);
                        RoomPointDto startPoint = null;
                        RoomPointDto endPoint = null;
                        ShareMethods.GetWallBeginAndEndPoint(wll4, out startPoint, out endPoint);
                        if (startPoint != null && endPoint != null)
                        {
                            Vector2 beginVec = new Vector2((float)startPoint.x, (float)startPoint.y);
                            Vector2 endVec = new Vector2((float)endPoint.x, (float)endPoint.y);
                            RoomWallDto wdataaaa = ShareMethods.GetWallDataByGUID(linchuangqiang);
                            RoomPointDto startPoint1 = null;
                            RoomPointDto endPoint1 = null;
                            ShareMethods.GetWallBeginAndEndPoint(wdataaaa, out startPoint1, out endPoint1);
                            if (startPoint1 != null && endPoint1 != null)
                            {
                                Vector2 beginVecLC1 = new Vector2((float)startPoint1.x, (float)startPoint1.y);
                                Vector2 endVecLC1 = new Vector2((float)endPoint1.x, (float)endPoint1.y);
                                // When linchuangqiang begins at chuangqiang's end, its length
                                // becomes distanceFromStart minus the second '_' field of the
                                // door's originalSize; for example, 250 - 90 = 160.
                                if (beginVecLC1 == endVec)
                                {
                                    string[] men1 = dt.originalSize.Split('_');
                                    linchuangqiangLength = (float)dt.distanceFromStart - float.Parse(men1[1]) ;
                                }
                                else if (endVecLC1 == beginVec)
                                {
                                    string[] men1 = dt.originalSize.Split('_');
                                    // When it ends at chuangqiang's begin, distanceFromStart and
                                    // that field are subtracted from the stored length, for
                                    // example 300 - 80 - 90 = 130. Each further live door
                                    // subtracts from the already reduced value.
                                    linchuangqiangLength = linchuangqiangLength - (float)dt.distanceFromStart;
                                    linchuangqiangLength = linchuangqiangLength - float.Parse(men1[1]);
                                }
                                // These roles are assigned even when neither corner case matched
                                // and the length stayed unchanged.
                                shafaqiang = linchuangqiang2;
                                dianshiqiang = linchuangqiang;
                            }
                        }
                    }
                }
            }
            // Mirror of the block above for linchuangqiang2, which sets shafaqiang2 instead. If
            // both neighbours carry doors, this block runs second and its dianshiqiang is kept.
            RoomWallDto wdata111 = ShareMethods.GetWallDataByGUID(linchuangqiang2);
            if (wdata111 != null && wdata111.WallDoorList != null && wdata111.WallDoorList.Count > 0)
            {
                foreach (RoomWallDoorDto dt in wdata111.WallDoorList)
                {
                    if (dt != null && dt.DeleteStatus == 0)
                    {
                        RoomWallDto wll4 = ShareMethods.GetWallDataByGUID(chuangqiang);
                        RoomPointDto startPoint = null;
                        RoomPointDto endPoint = null;
                        ShareMethods.GetWallBeginAndEndPoint(wll4, out startPoint, out endPoint);
                        if (startPoint != null && endPoint != null)
                        {
                            Vector2 beginVec = new Vector2((float)startPoint.x, (float)startPoint.y);
                            Vector2 endVec = new Vector2((float)endPoint.x, (float)endPoint.y);
                            RoomWallDto wdataaaa = ShareMethods.GetWallDataByGUID(linchuangqiang2);
                            RoomPointDto startPoint1 = null;
                            RoomPointDto endPoint1 = null;
                            ShareMethods.GetWallBeginAndEndPoint(wdataaaa, out startPoint1, out endPoint1);
                            if (startPoint1 != null && endPoint1 != null)
                            {
                                Vector2 beginVecLC2 = new Vector2((float)startPoint1.x, (float)startPoint1.y);
                                Vector2 endVecLC2 = new Vector2((float)endPoint1.x, (float)endPoint1.y);
                                if (beginVecLC2 == endVec)
                                {
                                    string[] men1 = dt.originalSize.Split('_');
                                    linchuangqiang2Length = (float)dt.distanceFromStart - float.Parse(men1[1]);
                                }
                                else if (endVecLC2 == beginVec)
                                {
                                    string[] men1 = dt.originalSize.Split('_');
                                    linchuangqiang2Length = linchuangqiang2Length - (float)dt.distanceFromStart;
                                    linchuangqiang2Length = linchuangqiang2Length - float.Parse(men1[1]);
                                }
                                shafaqiang2 = linchuangqiang;
                                dianshiqiang = linchuangqiang2;
                            }
                        }
                    }
                }
            }

            //----------------------以上是在窗墙旁边的墙都没有门时
            if ((shafaqiang2 == null || shafaqiang == null) && dianshiqiang == null)
            {
                //窗墙旁两个墙中较长的墙做沙发墙，另一个墙做电视机墙
                if (linchuangqiang2Length > linchuangqiangLength)
                {
                    // The length comparison runs only while dianshiqiang is still null and one of
                    // shafaqiang or shafaqiang2 is null. The longer neighbour gets shafaqiang; for
                    // example, 420 for linchuangqiang2 against 360 for linchuangqiang makes
                    // linchuangqiang2 shafaqiang.
                    shafaqiang = linchuangqiang2;
                    dianshiqiang = linchuangqiang;
                }
                else if (linchuangqiang2Length < linchuangqiangLength)
                {
                    shafaqiang = linchuangqiang;
                    dianshiqiang = linchuangqiang2;
                }
                else if (linchuangqiang2Length == linchuangqiangLength)
                {
                    // On an exact tie, the first live door on menqiang decides and isQuQidian is
                    // recomputed. A door past the midpoint gives shafaqiang to linchuangqiang2;
                    // otherwise it goes to linchuangqiang.
                    double distancefromst = 0;
                    RoomWallDto wall111 = ShareMethods.GetWallDataByGUID(menqiang); ;
                    foreach (RoomWallDoorDto dt in wall111.WallDoorList)
                    {
                        if (dt.DeleteStatus == 0)
                        {
                            menqiang = dt.wallGUID;
                            RoomPointDto startPoint = null;
                            RoomPointDto endPoint = null;
                            ShareMethods.GetWallBeginAndEndPoint(wall111, out startPoint, out endPoint);
                            distancefromst = dt.distanceFromStart;
                            if (startPoint == null || endPoint == null)
                            {
                                break;
                            }
                            Vector2 beginVec = new Vector2((float)startPoint.x, (float)startPoint.y);
                            Vector2 endVec = new Vector2((float)endPoint.x, (float)endPoint.y);
                            float doorLength = Vector2.Distance(beginVec, endVec) - (float)distancefromst;
                            if (distancefromst > doorLength)
                            {
                                isQuQidian = true;
                                shafaqiang = linchuangqiang2;
                                dianshiqiang = linchuangqiang;
                                break;
                            }
                            else
                            {
                                isQuQidian = false;
                                shafaqiang = linchuangqiang;
                                dianshiqiang = linchuangqiang2;
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns the first product in pros whose categoryName equals cagegoryName exactly and whose
    /// ModelList is not empty, or null when none qualifies.
    /// </summary>
    Products getProductsByCategoryNameFromProList(string cagegoryName, List<Products> pros)
    {
        Products returnPro = null;
        foreach (Products pro in pros)
        {
            if (pro.categoryName == cagegoryName)
            {
                if (pro.ModelList.Count > 0)
                {
                    returnPro = pro;
                    break;
                }
            }
        }
        return returnPro;
    }

    /// <summary>
    /// "1" sets the loading state to "1" and loads the room saved in AIRoomID by TestingWhetherPut.
    /// Any other value sets loading to "0" and loads nothing.
    /// </summary>
    public void AiRoomIsContinue(string num)
    {
        if (num == "1")
        {
             CUserInterface.fnSetLoading("1");
            loadProduct(AIRoomID);
        }
        else
        {
            CUserInterface.fnSetLoading("0");
        }
    }
    /// <summary>
    /// Stops pending work, restores the layout saved in oldHouseJson, re-reads the tapped room and
    /// rebuilds its products.
    /// </summary>
    public void CancelMatch()
    {
        CSencesController.Instance.fnreturnAiRoomComplete();
        FastLoadShowRoom.current.ClearChooseRoomAllProduct(onTapRoomDto);
        DownloadManage.downloadManage.clearSceneDeleteWaitingLoad();
        // StopAllCoroutines affects only coroutines started on this MonoBehaviour. It runs before
        // RestoreRoomClearFrontProduct starts SetAll2DFloorTexture, so that new coroutine is not
        // cancelled.
        StopAllCoroutines();
        ShareMethods.shareMethods.cancelURL();
        ShareMethods.currentProgramData = null;
        // currentProgramData is replaced by new objects deserialized from oldHouseJson, so earlier
        // references into the old data are no longer part of it.
        ShareMethods.currentProgramData = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(oldHouseJson);
        // For that reason, onTapRoomDto is looked up again by GUID after the swap and before it is
        // used.
        onTapRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        RestoreRoomClearFrontProduct(onTapRoomDto);
    }

    /// <summary>
    /// Rebuilds the 2D products of onTapRoomDto from currentProgramData. For each non-deleted
    /// product of that room with a known Products entry, it downloads the button image, may create
    /// a 2D loading box and registers the product in its room. It then removes the
    /// RoomOcclusionCulling object.
    /// </summary>
    public void RestoreRoomClearFrontProduct(RoomDto room)
    {
        StartCoroutine(DrawRoomScript.drawRoomScript.SetAll2DFloorTexture());
        if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
        {
            foreach (RoomProductDto pdata in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // A product belongs to the room when its non-empty RoomDtoGuid is contained in the
                // room's gUID as a substring and it is not deleted.
                if (!string.IsNullOrEmpty(pdata.RoomDtoGuid) && onTapRoomDto.gUID.Contains(pdata.RoomDtoGuid) && pdata.DeleteStatus != 1)
                {
                    if (pdata.wallGUID != null && pdata.wallGUID.Length > 5)
                    {
                        // wallGUID values longer than 5 characters that contain "Floor" or "Ceil"
                        // are cleared to an empty string in the restored data.
                        if (pdata.wallGUID.Contains("Floor") || pdata.wallGUID.Contains("Ceil"))
                        {
                            pdata.wallGUID = "";
                        }
                    }
                    GameObject prodObj = ShareMethods.GetProductGObj(pdata.gUID);
                    Products product = CSencesController.Instance.fnGetProducts(pdata.productID);
                    if (product != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(product.ButtonImageUrl, product);
                        // Categories for which isOnlyCreateIn3D returns true get no 2D loading
                        // box, but they are still registered in the room below.
                        if (!ShareMethods.shareMethods.isOnlyCreateIn3D(pdata.categoryID))
                        {
                            DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(pdata, product);
                        }
                        if (pdata.RoomDtoGuid != null && pdata.RoomDtoGuid != "")
                        {
                            RoomDto roomData = ShareMethods.GetRoomDtoDataByGUID(pdata.RoomDtoGuid);
                            if (roomData != null)
                            {
                                CHouse2D.cHouse2D.SetProductInRoomByGUID(pdata.gUID, roomData.gUID);
                            }
                        }

                    }
                }
            }
        }
        // Destroy in Unity takes effect at the end of the frame, so the RoomOcclusionCulling child
        // of houseAnchor still exists for the rest of this frame.
        GameObject occlusionCulling = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "RoomOcclusionCulling");
        if (occlusionCulling != null)
        {
            Destroy(occlusionCulling);
        }
    }
    /// <summary>
    /// 估和判断是否有匹配数据
    /// </summary>
    /// <param name="AIRoomGUID"></param>
    public void TestingWhetherPut(string AIRoomGUID)
    {
        // Clears AIRoomID, requests the AI room data, refreshes onTapRoomDto and asks
        // returniOSAiRoomHaveDataIsContinue whether to go on. AIRoomID is null while that check
        // runs and is stored right after it. It is kept even when loading does not start, so
        // AiRoomIsContinue("1") can load this room later.
        AIRoomID = null;
        CSencesController.Instance.fnGetAIRoomData(AIRoomGUID);
        onTapRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        bool isURL = returniOSAiRoomHaveDataIsContinue(AIRoomGUID);
        AIRoomID = AIRoomGUID;
        if (isURL)
        {
            loadProduct(AIRoomGUID);
        }
    }
}
