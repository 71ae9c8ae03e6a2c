/*
 * Adds auxiliary light records to a room. Door and hole lights flank qualifying wall openings, and
 * ceiling lights hang under large ceiling products. createDoorHoleLight_Home reads the static wall
 * and point dictionaries allWallDic and allPointDic, so both must be filled for the room before it
 * runs. It gathers large enough doors and holes, thins out small openings that sit near bigger
 * ones, then appends two opposing lights per survivor to roomDto.addLightList. getDoorWinHoelV2
 * turns any opening into a 2D point on its wall, and it is the distance measure for every
 * proximity test. createCeilLight_Home adds one light per large ceiling product, falls back to
 * createDefCeilLinghtArea when none qualifies, and returns every ceiling product it saw through
 * its out list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
public partial class RenderLight : MonoBehaviour
{
    /// <summary>
    /// Works in three passes: collect candidate doors and holes from the room's walls, prune
    /// crowded ones, then emit lights. mainLight may be null, which disables the
    /// distance-from-main-window filter.
    /// </summary>
    static void createDoorHoleLight_Home(RoomDto roomDto, RoomWallWindowDto mainLight)
    {
        // When mainLight is null this is Vector2.zero, but it is then never read, because both
        // distance checks below sit behind a mainLight null test.
        Vector2 mainWinV2 = getDoorWinHoelV2(_door: null, mainLight, _hole: null);
        List<RoomWallDoorDto> allRoomDoor = new List<RoomWallDoorDto>();
        List<RoomWallHoleDto> allRoomHole = new List<RoomWallHoleDto>();
        // Walks walls in the room's WallGUIDList order, so the candidate lists end up ordered by
        // wall and then by position in each wall's opening list; the pruning passes treat list
        // neighbours as "next" and "back".
        for (int d1 = 0; d1 < roomDto.WallGUIDList.Count; d1++)
        {
            string swallGUID = roomDto.WallGUIDList[d1];
            RoomWallDto wallDto = null;
            // A GUID missing from allWallDic leaves wallDto null, and that wall is skipped
            // silently rather than throwing.
            if (allWallDic.ContainsKey(swallGUID))
            {
                wallDto = allWallDic[swallGUID];
            }
            if (wallDto != null)
            {
                // DeleteStatus 1 marks a deleted wall; any other value, including 0, counts as
                // live.
                if (wallDto.DeleteStatus != 1)
                {
                    RoomPointDto spbeginDto = null;
                    if (allPointDic.ContainsKey(wallDto.BeginPointGUID))
                    {
                        spbeginDto = allPointDic[wallDto.BeginPointGUID];
                    }
                    RoomPointDto spendDto = null;
                    if (allPointDic.ContainsKey(wallDto.EndPointGUID))
                    {
                        spendDto = allPointDic[wallDto.EndPointGUID];
                    }
                    // A wall with either endpoint missing from allPointDic contributes no
                    // openings, since its openings could not be placed.
                    if (spbeginDto != null && spendDto != null)
                    {
                        //墙面门
                        if (wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0)
                        {
                            for (int k = 0; k < wallDto.WallDoorList.Count; k++)
                            {
                                RoomWallDoorDto doorDto = wallDto.WallDoorList[k];
                                if (doorDto != null)
                                {
                                    if (doorDto.DeleteStatus != 1)
                                    {
                                        // Only doors flagged RenderCanPassLight are candidates;
                                        // holes below have no such flag and are always considered.
                                        if (doorDto.RenderCanPassLight == true)
                                        {
                                            // realSize is underscore-separated; part 0 is used as
                                            // width and part 2 as height, with part 1 ignored. For
                                            // "900_240_2100" that gives w=900, h=2100. float.Parse
                                            // throws if a part is not numeric or the string has
                                            // fewer than three parts.
                                            string[] sizedoorArray = doorDto.realSize.Split('_');
                                            float doorw = float.Parse(sizedoorArray[0]);
                                            float doorh = float.Parse(sizedoorArray[2]);
                                            // Both sides must be at least 300, so the light size
                                            // computed later as each side minus 200 is at least
                                            // 100.
                                            if (!(doorw < 300 || doorh < 300))
                                            {
                                                if (mainLight != null)
                                                {
                                                    Vector2 doorv2 = getDoorWinHoelV2(doorDto, _win: null, _hole: null);
                                                    float doorjuli = Vector2.Distance(doorv2, mainWinV2);
                                                    // With a main window present, a door counts only if
                                                    // its wall point lies more than 400 units from the
                                                    // window's point, e.g. a door 350 away is dropped as
                                                    // already lit by the main light.
                                                    if (doorjuli > 400)
                                                    {
                                                        allRoomDoor.Add(doorDto);
                                                    }
                                                }
                                                else
                                                {
                                                    allRoomDoor.Add(doorDto);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        //墙面洞口
                        if (wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0)
                        {
                            for (int j = 0; j < wallDto.WallHoleList.Count; j++)
                            {
                                RoomWallHoleDto holeDto = wallDto.WallHoleList[j];
                                if (holeDto != null)
                                {
                                    if (holeDto.DeleteStatus != 1)
                                    {
                                        // Same width/height parsing and 300 minimum as for doors,
                                        // and the same 400 distance rule against the main window
                                        // follows.
                                        string[] sizeholeArray = holeDto.realSize.Split('_');
                                        float holew = float.Parse(sizeholeArray[0]);
                                        float holeh = float.Parse(sizeholeArray[2]);
                                        if (!(holew < 300 || holeh < 300))
                                        {
                                            if (mainLight != null)
                                            {
                                                Vector2 holev2 = getDoorWinHoelV2(_door: null, _win: null, holeDto);
                                                float holejuli = Vector2.Distance(holev2, mainWinV2);
                                                if (holejuli > 400)
                                                {
                                                    allRoomHole.Add(holeDto);
                                                }
                                            }
                                            else
                                            {
                                                allRoomHole.Add(holeDto);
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
        //优化门辅助光源位置
        for (int j = allRoomDoor.Count - 1; j >= 0; j--)
        {
            // Iterates from the end so RemoveAt(j) never shifts the indices still to be visited;
            // after a removal, index j holds what was j+1, so the next step sees the surviving
            // neighbour as its "next".
            RoomWallDoorDto nowDoorDto = null;
            RoomWallDto nowWallDto = null;
            RoomPointDto nowHoleSpbeginDto = null;
            RoomPointDto nowHoleSpendDto = null;
            RoomWallDoorDto nextDoorDto = null;
            RoomWallDto nextWallDto = null;
            RoomPointDto nextHoleSpbeginDto = null;
            RoomPointDto nextHoleSpendDto = null;
            RoomWallDoorDto backDoorDto = null;
            RoomWallDto backWallDto = null;
            RoomPointDto backHoleSpbeginDto = null;
            RoomPointDto backHoleSpendDto = null;

            // Indexes the dictionaries directly, relying on each collected door's wallGUID being a
            // key of allWallDic and its wall's endpoints being keys of allPointDic; a missing key
            // throws KeyNotFoundException.
            nowDoorDto = allRoomDoor[j];
            nowWallDto = allWallDic[nowDoorDto.wallGUID];
            nowHoleSpbeginDto = allPointDic[nowWallDto.BeginPointGUID];
            nowHoleSpendDto = allPointDic[nowWallDto.EndPointGUID];
            // The "next" neighbour exists only when j is not the last index; otherwise nextDoorDto
            // stays null and that comparison is skipped.
            if (j + 1 < allRoomDoor.Count)
            {
                nextDoorDto = allRoomDoor[j + 1];
                nextWallDto = allWallDic[nextDoorDto.wallGUID];
                nextHoleSpbeginDto = allPointDic[nextWallDto.BeginPointGUID];
                nextHoleSpendDto = allPointDic[nextWallDto.EndPointGUID];
            }
            // The "back" neighbour exists only for j above 0, so the first door is only checked
            // against its next neighbour and the holes.
            if (j > 0)
            {
                backDoorDto = allRoomDoor[j - 1];
                backWallDto = allWallDic[backDoorDto.wallGUID];
                backHoleSpbeginDto = allPointDic[backWallDto.BeginPointGUID];
                backHoleSpendDto = allPointDic[backWallDto.EndPointGUID];
            }
            Vector2 nowDoorV2 = getDoorWinHoelV2(nowDoorDto, _win: null, _hole: null);
            // Width and height come from parts 0 and 2 again; the area w*h is what decides which
            // of two close openings survives.
            string[] nowDoorsize = nowDoorDto.realSize.Split('_');
            float nowDoorw = float.Parse(nowDoorsize[0]);
            float nowDoorh = float.Parse(nowDoorsize[2]);
            if (nextDoorDto != null)//自己和下一个门引起的
            {
                Vector2 nextDoorV2 = getDoorWinHoelV2(nextDoorDto, _win: null, _hole: null);
                float juli = Vector2.Distance(nextDoorV2, nowDoorV2);
                string[] nextDoorsize = nextDoorDto.realSize.Split('_');
                float nextDoorw = float.Parse(nextDoorsize[0]);
                float nextDoorh = float.Parse(nextDoorsize[2]);
                // Only openings whose wall points are under 200 units apart are treated as
                // competing for the same light.
                if (juli < 200)//距离门近时
                {
                    Vector2 crossp;
                    // GetCrossPoint is given both walls' endpoints; when it reports an
                    // intersection, the angle test below decides whether the pair still competes,
                    // otherwise the size comparison alone decides.
                    if (DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2(), nextHoleSpbeginDto.MyV2(), nextHoleSpendDto.MyV2(), out crossp))
                    {
                        //两个点不都在自身两边
                        if (!(DrawRoomScript.drawRoomScript.shareMathD.Angle(crossp, nowHoleSpbeginDto.MyV2(), nextHoleSpbeginDto.MyV2()) > 90 && DrawRoomScript.drawRoomScript.shareMathD.Angle(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2(), nextHoleSpendDto.MyV2()) > 90 && DrawRoomScript.drawRoomScript.shareMathD.Angle(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2(), nextHoleSpbeginDto.MyV2()) > 90))
                        {
                            // Strict comparison: the current door is dropped only when strictly
                            // smaller, so two doors of equal area both survive. The continue skips
                            // the back and hole checks for a door already removed.
                            if (nowDoorw * nowDoorh < nextDoorw * nextDoorh)
                            {
                                allRoomDoor.RemoveAt(j);
                                continue;
                            }
                        }
                    }
                    else
                    {
                        // No crossing point reported: the smaller door is removed without the
                        // angle test.
                        if (nowDoorw * nowDoorh < nextDoorw * nextDoorh)
                        {
                            allRoomDoor.RemoveAt(j);
                            continue;
                        }
                    }
                }
            }
            // Mirrors the next-neighbour check against the previous list entry, using the same 200
            // distance, angle test and strict area comparison.
            if (backDoorDto != null)//自己和上一个门引起的
            {
                Vector2 backDoorV2 = getDoorWinHoelV2(backDoorDto, _win: null, _hole: null);
                float juli = Vector2.Distance(backDoorV2, nowDoorV2);
                string[] backDoorsize = backDoorDto.realSize.Split('_');
                float backDoorw = float.Parse(backDoorsize[0]);
                float backDoorh = float.Parse(backDoorsize[2]);
                if (juli < 200)//距离门近时
                {
                    Vector2 crossp;
                    if (DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2(), backHoleSpbeginDto.MyV2(), backHoleSpendDto.MyV2(), out crossp))
                    {
                        //两个点不都在自身两边
                        if (!(DrawRoomScript.drawRoomScript.shareMathD.Angle(crossp, nowHoleSpbeginDto.MyV2(), backHoleSpbeginDto.MyV2()) > 90 && DrawRoomScript.drawRoomScript.shareMathD.Angle(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2(), backHoleSpendDto.MyV2()) > 90 && DrawRoomScript.drawRoomScript.shareMathD.Angle(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2(), backHoleSpbeginDto.MyV2()) > 90))
                        {
                            if (nowDoorw * nowDoorh < backDoorw * backDoorh)
                            {
                                allRoomDoor.RemoveAt(j);
                                continue;
                            }
                        }
                    }
                    else
                    {
                        if (nowDoorw * nowDoorh < backDoorw * backDoorh)
                        {
                            allRoomDoor.RemoveAt(j);
                            continue;
                        }
                    }
                }
            }
            // Compares the surviving door against every remaining hole, not just adjacent ones;
            // break ends the hole scan so door j is removed at most once.
            bool remove = false;
            for (int hi = allRoomHole.Count - 1; hi >= 0; hi--)//自己和所有洞口引起的
            {
                RoomWallHoleDto holeDto = allRoomHole[hi];
                RoomWallDto allholeWallDto = allWallDic[holeDto.wallGUID];
                RoomPointDto allholespbeginDto = allPointDic[allholeWallDto.BeginPointGUID];
                RoomPointDto allholespendDto = allPointDic[allholeWallDto.EndPointGUID];
                Vector2 holeV2 = getDoorWinHoelV2(null, null, holeDto);
                // Distance between the door point and the hole point, both taken from
                // getDoorWinHoelV2.
                float juli = Vector2.Distance(nowDoorV2, holeV2);
                if (juli < 200)//距离门近时
                {
                    string[] allholesize = holeDto.realSize.Split('_');
                    float allholew = float.Parse(allholesize[0]);
                    float allholeh = float.Parse(allholesize[2]);
                    Vector2 crossp;
                    if (DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2()
                        , allholespbeginDto.MyV2(), allholespendDto.MyV2(), out crossp))
                    {
                        //两个点不都在自身两边
                        if (!(DrawRoomScript.drawRoomScript.shareMathD.Angle(crossp, nowHoleSpbeginDto.MyV2(), allholespbeginDto.MyV2()) > 90 && DrawRoomScript.drawRoomScript.shareMathD.Angle(nowHoleSpendDto.MyV2(), nowHoleSpbeginDto.MyV2(), allholespbeginDto.MyV2()) > 90 && DrawRoomScript.drawRoomScript.shareMathD.Angle(nowHoleSpendDto.MyV2(), nowHoleSpbeginDto.MyV2(), allholespendDto.MyV2()) > 90))
                        {
                            // A door loses to a larger nearby hole; the hole list itself is left
                            // untouched in this pass.
                            if (nowDoorw * nowDoorh < allholew * allholeh)
                            {
                                allRoomDoor.RemoveAt(j);
                                remove = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (nowDoorw * nowDoorh < allholew * allholeh)
                        {
                            allRoomDoor.RemoveAt(j);
                            remove = true;
                            break;
                        }
                    }
                }
            }
        }

        //优化洞口辅助光源位置
        for (int i = allRoomHole.Count - 1; i >= 0; i--)
        {
            // Runs after the door pass, so holes are compared only against doors that survived it;
            // the same backward iteration and RemoveAt/continue pattern applies.
            RoomWallHoleDto nowHoleDto = null;
            RoomWallDto nowHoleWallDto = null;
            RoomPointDto nowHoleSpbeginDto = null;
            RoomPointDto nowHoleSpendDto = null;
            RoomWallHoleDto nextHoleDto = null;
            RoomWallDto nextHoleWallDto = null;
            RoomPointDto nextHoleSpbeginDto = null;
            RoomPointDto nextHoleSpendDto = null;
            RoomWallHoleDto backHoleDto = null;
            RoomWallDto backHoleWallDto = null;
            RoomPointDto backHoleSpbeginDto = null;
            RoomPointDto backHoleSpendDto = null;

            // Same direct-dictionary precondition as the door pass: each hole's wallGUID and its
            // wall's endpoints must be present.
            nowHoleDto = allRoomHole[i];
            nowHoleWallDto = allWallDic[nowHoleDto.wallGUID];
            nowHoleSpbeginDto = allPointDic[nowHoleWallDto.BeginPointGUID];
            nowHoleSpendDto = allPointDic[nowHoleWallDto.EndPointGUID];
            if (i + 1 < allRoomHole.Count)
            {
                nextHoleDto = allRoomHole[i + 1];
                nextHoleWallDto = allWallDic[nextHoleDto.wallGUID];
                nextHoleSpbeginDto = allPointDic[nextHoleWallDto.BeginPointGUID];
                nextHoleSpendDto = allPointDic[nextHoleWallDto.EndPointGUID];
            }
            if (i > 0)
            {
                backHoleDto = allRoomHole[i - 1];
                backHoleWallDto = allWallDic[backHoleDto.wallGUID];
                backHoleSpbeginDto = allPointDic[backHoleWallDto.BeginPointGUID];
                backHoleSpendDto = allPointDic[backHoleWallDto.EndPointGUID];
            }
            Vector2 nowHoleV2 = getDoorWinHoelV2(_door: null, _win: null, nowHoleDto);
            string[] nowHolesize = nowHoleDto.realSize.Split('_');
            float nowHolew = float.Parse(nowHolesize[0]);
            float nowHoleh = float.Parse(nowHolesize[2]);
            // Adjacent-hole comparison: within 200 units, the strictly smaller hole by w*h is
            // removed, with the angle test applied when the walls' lines cross.
            if (nextHoleDto != null)//自己和下一个洞口引起的
            {
                Vector2 nextHoleV2 = getDoorWinHoelV2(_door: null, _win: null, nextHoleDto);
                float juli = Vector2.Distance(nextHoleV2, nowHoleV2);
                string[] nextHolesize = nextHoleDto.realSize.Split('_');
                float nextHolew = float.Parse(nextHolesize[0]);
                float nextHoleh = float.Parse(nextHolesize[2]);
                if (juli < 200)//距离门近时
                {
                    Vector2 crossp;
                    if (DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2(), nextHoleSpbeginDto.MyV2(), nextHoleSpendDto.MyV2(), out crossp))
                    {
                        //两个点不都在自身两边
                        if (!(DrawRoomScript.drawRoomScript.shareMathD.Angle(crossp, nowHoleSpbeginDto.MyV2(), nextHoleSpbeginDto.MyV2()) > 90 && DrawRoomScript.drawRoomScript.shareMathD.Angle(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2(), nextHoleSpendDto.MyV2()) > 90 && DrawRoomScript.drawRoomScript.shareMathD.Angle(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2(), nextHoleSpbeginDto.MyV2()) > 90))
                        {
                            if (nowHolew * nowHoleh < nextHolew * nextHoleh)
                            {
                                allRoomHole.RemoveAt(i);
                                continue;
                            }
                        }
                    }
                    else
                    {
                        if (nowHolew * nowHoleh < nextHolew * nextHoleh)
                        {
                            allRoomHole.RemoveAt(i);
                            continue;
                        }
                    }
                }
            }
            // Same rule against the previous hole in the list; a removal in the next-hole check
            // has already continued past this point.
            if (backHoleDto != null)//自己和上一个洞口引起的
            {
                Vector2 backHoleV2 = getDoorWinHoelV2(_door: null, _win: null, backHoleDto);
                float juli = Vector2.Distance(backHoleV2, nowHoleV2);
                string[] backHolesize = backHoleDto.realSize.Split('_');
                float backHolew = float.Parse(backHolesize[0]);
                float backHoleh = float.Parse(backHolesize[2]);
                if (juli < 200)//距离门近时
                {
                    Vector2 crossp;
                    if (DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2(), backHoleSpbeginDto.MyV2(), backHoleSpendDto.MyV2(), out crossp))
                    {
                        //两个点不都在自身两边
                        if (!(DrawRoomScript.drawRoomScript.shareMathD.Angle(crossp, nowHoleSpbeginDto.MyV2(), backHoleSpbeginDto.MyV2()) > 90 && DrawRoomScript.drawRoomScript.shareMathD.Angle(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2(), backHoleSpendDto.MyV2()) > 90 && DrawRoomScript.drawRoomScript.shareMathD.Angle(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2(), backHoleSpbeginDto.MyV2()) > 90))
                        {
                            if (nowHolew * nowHoleh < backHolew * backHoleh)
                            {
                                allRoomHole.RemoveAt(i);
                                continue;
                            }
                        }
                    }
                    else
                    {
                        if (nowHolew * nowHoleh < backHolew * backHoleh)
                        {
                            allRoomHole.RemoveAt(i);
                            continue;
                        }
                    }
                }
            }
            bool remove = false;
            // Scans the already-thinned door list from the end; break stops after the hole is
            // removed so it is not removed twice.
            for (int j = allRoomDoor.Count - 1; j >= 0; j--)//自己和所有门引起的
            {
                RoomWallDoorDto doorDto = allRoomDoor[j];
                RoomWallDto alldoorWallDto = allWallDic[doorDto.wallGUID];
                RoomPointDto alldoorspbeginDto = allPointDic[alldoorWallDto.BeginPointGUID];
                RoomPointDto alldoorspendDto = allPointDic[alldoorWallDto.EndPointGUID];
                Vector2 doorV2 = getDoorWinHoelV2(doorDto, null, null);
                // Distance from this hole's point to the door's point on its own wall.
                float juli = Vector2.Distance(nowHoleV2, doorV2);
                if (juli < 200)//距离门近时
                {
                    string[] alldoorsize = doorDto.realSize.Split('_');
                    float alldoorw = float.Parse(alldoorsize[0]);
                    float alldoorh = float.Parse(alldoorsize[2]);
                    Vector2 crossp;
                    if (DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2()
                        , alldoorspbeginDto.MyV2(), alldoorspendDto.MyV2(), out crossp))
                    {
                        //两个点不都在自身两边
                        if (!(DrawRoomScript.drawRoomScript.shareMathD.Angle(crossp, nowHoleSpbeginDto.MyV2(), alldoorspbeginDto.MyV2()) > 90 && DrawRoomScript.drawRoomScript.shareMathD.Angle(nowHoleSpendDto.MyV2(), nowHoleSpbeginDto.MyV2(), alldoorspbeginDto.MyV2()) > 90 && DrawRoomScript.drawRoomScript.shareMathD.Angle(nowHoleSpendDto.MyV2(), nowHoleSpbeginDto.MyV2(), alldoorspendDto.MyV2()) > 90))
                        {
                            // A hole is removed when a nearby surviving door is larger than the
                            // hole. This mirrors the door pass, but because the door list has
                            // already been thinned, a pair that survived there keeps at most the
                            // bigger opening.
                            if (nowHolew * nowHoleh < alldoorw * alldoorh)
                            {
                                allRoomHole.RemoveAt(i);
                                remove = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // No crossing point: the hole goes if any door within 200 units is
                        // strictly larger in w*h.
                        if (nowHolew * nowHoleh < alldoorw * alldoorh)
                        {
                            allRoomHole.RemoveAt(i);
                            remove = true;
                            break;
                        }
                    }
                }
            }
        }


        //最总创建辅助光源
        for (int j = allRoomDoor.Count - 1; j >= 0; j--)
        {
            // Emits two lights per surviving door; order of emission follows the reverse list
            // order.
            RoomWallDoorDto nowDoorDto = allRoomDoor[j];
            RoomWallDto nowWallDto = allWallDic[nowDoorDto.wallGUID];
            RoomPointDto nowHoleSpbeginDto = allPointDic[nowWallDto.BeginPointGUID];
            RoomPointDto nowHoleSpendDto = allPointDic[nowWallDto.EndPointGUID];
            Vector2 nowDoorV2 = getDoorWinHoelV2(nowDoorDto, _win: null, _hole: null);
            string[] nowDoorsize = nowDoorDto.realSize.Split('_');
            float nowDoorw = float.Parse(nowDoorsize[0]);
            float nowDoorh = float.Parse(nowDoorsize[2]);
            // getp receives the wall's begin point, the door point and 6; only elements 0, 1 and 2
            // of its result are used, so it must return at least three points.
            Vector2[] mpsp1 = DrawRoomScript.drawRoomScript.shareMathD.getp(nowHoleSpbeginDto.MyV2(), nowDoorV2, 6);
            Vector2 xyz1 = Vector2.zero;
            Vector2 xyz2 = Vector2.zero;
            // The midpoint of the first two points is tested with the X and Y guideline rays over
            // the room's walls; the result decides which of points 1 and 2 each light gets, so
            // that each light's facing matches its side.
            if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(mpsp1[0], mpsp1[1]), allPointDic, allWallDic)
                || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(mpsp1[0], mpsp1[1]), allPointDic, allWallDic))
            {
                xyz1 = mpsp1[1];
                xyz2 = mpsp1[2];
            }
            else
            {
                xyz1 = mpsp1[2];
                xyz2 = mpsp1[1];
            }

            // createDefaultWindowLight(90) supplies the base light record, whose fields are then
            // overwritten below.
            LightDto lightDto6 = ShareMethods.createDefaultWindowLight(90);//创建门辅助光源 
            // Each door light gets a fresh random GUID, so repeated runs produce new identifiers.
            lightDto6.productGUID = System.Guid.NewGuid().ToString();
            // The angle is the negated wall direction from anglefromLine; the second light adds
            // 180 so the pair faces opposite ways across the opening.
            lightDto6.angle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2());
            // Size is width and height each reduced by 200, e.g. a 900 by 2100 door gives
            // "700_1900"; the 300 minimum keeps both values positive.
            lightDto6.size = (nowDoorw- 200).ToString() + "_" + (nowDoorh- 200).ToString();
            lightDto6.coordinate = xyz2.x.ToString() + "_" + xyz2.y.ToString();
            // Height is the door's marginFloor scaled by currentProgramData.Scale plus half the
            // door height, e.g. marginFloor 0 and height 2100 gives 1050, the door's vertical
            // centre.
            lightDto6.marginFloor = nowDoorDto.marginFloor * ShareMethods.currentProgramData.Scale + nowDoorh / 2;
            lightDto6.brightness = 2;
            // The light is added to the room's list first and its default JSON is saved
            // afterwards, so the list holds the same object that saveDefJsonStr updates.
            roomDto.addLightList.Add(lightDto6);
            lightDto6.saveDefJsonStr();
            LightDto lightDto7 = ShareMethods.createDefaultWindowLight(90);//创建门辅助光源 
            lightDto7.productGUID = System.Guid.NewGuid().ToString();
            // Same as the first light except for the 180-degree turn and the swapped coordinate
            // point.
            lightDto7.angle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2()) + 180;
            lightDto7.size = (nowDoorw- 200).ToString() + "_" + (nowDoorh- 200).ToString();
            lightDto7.coordinate = xyz1.x.ToString() + "_" + xyz1.y.ToString();
            lightDto7.marginFloor = nowDoorDto.marginFloor * ShareMethods.currentProgramData.Scale + nowDoorh / 2;
            lightDto7.brightness = 2;
            roomDto.addLightList.Add(lightDto7);
            lightDto7.saveDefJsonStr();


        }
        // Hole lights use the same placement, size and height rules as door lights; the variables
        // are named for doors but hold holes.
        for (int j = allRoomHole.Count - 1; j >= 0; j--)
        {
            RoomWallHoleDto nowDoorDto = allRoomHole[j];
            RoomWallDto nowWallDto = allWallDic[nowDoorDto.wallGUID];
            RoomPointDto nowHoleSpbeginDto = allPointDic[nowWallDto.BeginPointGUID];
            RoomPointDto nowHoleSpendDto = allPointDic[nowWallDto.EndPointGUID];
            Vector2 nowDoorV2 = getDoorWinHoelV2(_door: null, _win: null, nowDoorDto);
            string[] nowDoorsize = nowDoorDto.realSize.Split('_');
            float nowDoorw = float.Parse(nowDoorsize[0]);
            float nowDoorh = float.Parse(nowDoorsize[2]);
            Vector2[] mpsp1 = DrawRoomScript.drawRoomScript.shareMathD.getp(nowHoleSpbeginDto.MyV2(), nowDoorV2, 6);
            Vector2 xyz1 = Vector2.zero;
            Vector2 xyz2 = Vector2.zero;
            if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(mpsp1[0], mpsp1[1]), allPointDic, allWallDic)
                || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(mpsp1[0], mpsp1[1]), allPointDic, allWallDic))
            {
                xyz1 = mpsp1[1];
                xyz2 = mpsp1[2];
            }
            else
            {
                xyz1 = mpsp1[2];
                xyz2 = mpsp1[1];
            }
            LightDto lightDto6 = ShareMethods.createDefaultWindowLight(90);//创建洞口辅助光源 
            // Unlike door lights, both hole lights reuse the hole's gUID as productGUID, so the
            // pair shares one identifier tied to its hole.
            lightDto6.productGUID = nowDoorDto.gUID;
            lightDto6.angle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2());
            lightDto6.size = (nowDoorw- 200).ToString() + "_" + (nowDoorh- 200).ToString();
            lightDto6.coordinate = xyz2.x.ToString() + "_" + xyz2.y.ToString();
            lightDto6.marginFloor = nowDoorDto.marginFloor * ShareMethods.currentProgramData.Scale + nowDoorh / 2;
            lightDto6.brightness = 2;
            roomDto.addLightList.Add(lightDto6);
            lightDto6.saveDefJsonStr();
            LightDto lightDto7 = ShareMethods.createDefaultWindowLight(90);//创建洞口辅助光源 
            lightDto7.productGUID = nowDoorDto.gUID;
            lightDto7.angle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(nowHoleSpbeginDto.MyV2(), nowHoleSpendDto.MyV2()) + 180;
            lightDto7.size = (nowDoorw- 200).ToString() + "_" + (nowDoorh- 200).ToString();
            lightDto7.coordinate = xyz1.x.ToString() + "_" + xyz1.y.ToString();
            lightDto7.marginFloor = nowDoorDto.marginFloor * ShareMethods.currentProgramData.Scale + nowDoorh / 2;
            lightDto7.brightness = 2;
            roomDto.addLightList.Add(lightDto7);
            lightDto7.saveDefJsonStr();
        }
    }
    /// <summary>
    /// Returns the 2D position of an opening on its wall. Only the first non-null of door, window
    /// and hole is used.
    /// </summary>
    static Vector2 getDoorWinHoelV2(RoomWallDoorDto _door, RoomWallWindowDto _win, RoomWallHoleDto _hole)
    {
        Vector2 doorWinV2 = Vector2.zero;
        string wallGUID = null;
        float distanceFromStart = 0;
        // Checked in door, window, hole order; passing more than one opening silently ignores the
        // later ones.
        if (_door != null)
        {
            wallGUID = _door.wallGUID;
            distanceFromStart = (float)_door.distanceFromStart;
        }
        else if (_win != null)
        {
            wallGUID = _win.wallGUID;
            distanceFromStart = (float)_win.distanceFromStart;
        }
        else if (_hole != null)
        {
            wallGUID = _hole.wallGUID;
            distanceFromStart = (float)_hole.distanceFromStart;
        }
        // With every argument null, or an empty wallGUID, nothing is looked up and the result
        // stays Vector2.zero.
        if (!string.IsNullOrEmpty(wallGUID))
        {
            RoomWallDto wallDto = null;
            if (allWallDic.ContainsKey(wallGUID))
            {
                wallDto = allWallDic[wallGUID];
            }
            if (wallDto != null)
            {
                RoomPointDto spbeginDto = null;
                if (allPointDic.ContainsKey(wallDto.BeginPointGUID))
                {
                    spbeginDto = allPointDic[wallDto.BeginPointGUID];
                }
                RoomPointDto spendDto = null;
                if (allPointDic.ContainsKey(wallDto.EndPointGUID))
                {
                    spendDto = allPointDic[wallDto.EndPointGUID];
                }
                if (spbeginDto != null && spendDto != null)
                {
                    // Places the point distanceFromStart along the wall from its begin point
                    // towards its end point.
                    doorWinV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(spbeginDto.MyV2(), spendDto.MyV2(), distanceFromStart);
                }
            }
        }
        // Vector2.zero is also returned when the wall or either endpoint is missing, which callers
        // cannot tell apart from a real origin point.
        return doorWinV2;
    }

    /// <summary>
    /// Adds a ceiling light under each large ceiling product and reports all ceiling products to
    /// the caller. roomArea is used for brightness only when mainLight is null.
    /// </summary>
    static void createCeilLight_Home(RoomDto roomDto, RoomWallWindowDto mainLight,double roomArea,out List<RoomProductDto> allDiaoDing)
    {
        // The out list is created before any check, so callers always get a non-null list, empty
        // when the room has no live ceiling products.
        allDiaoDing = new List<RoomProductDto>();
        // Stays true unless at least one ceiling product passes the size test, which triggers the
        // default ceiling light at the end.
        bool createDefCeilLishg = true;
        for (int i = 0; i < roomDto.RoomProductDtoGUIDList.Count; i++)
        {
            RoomProductDto roomProductDto = ShareMethods.GetProductDataByGUID(roomDto.RoomProductDtoGUIDList[i]);
            if (roomProductDto != null)
            {
                if (roomProductDto.DeleteStatus != 1)
                {
                    // Categories 7333 and 22300 are treated as ceiling products, here and in the
                    // exclusion scan below.
                    if (roomProductDto.categoryID == 7333 || roomProductDto.categoryID == 22300)//天花
                    {
                        // Every live ceiling product is reported, even ones too small or malformed
                        // to get a light.
                        allDiaoDing.Add(roomProductDto);
                        float sizex = 0;
                        float sizey = 0;
                        float sizez = 0;
                        string[] a1 = roomProductDto.realSize.Split('_');
                        // realSize must have exactly three parts; anything else is skipped without
                        // a light and without error.
                        if (a1.Length == 3)
                        {
                            // All three parts must parse, and both x and y must exceed 1500; a
                            // 1500 by 3000 ceiling gets no light.
                            if (float.TryParse(a1[0], out sizex)
                        && float.TryParse(a1[1], out sizey)
                        && float.TryParse(a1[2], out sizez)
                            && sizex > 1500
                        && sizey > 1500)
                            {
                                createDefCeilLishg = false;
                                // Each qualifying ceiling gets its own light, so a room with
                                // several large ceilings gets several lights.
                                LightDto diaoDingLight = ShareMethods.createDefaultWindowLight(90);//代码主光源
                                diaoDingLight.angleX = 0;
                                diaoDingLight.productGUID = System.Guid.NewGuid().ToString();
                                diaoDingLight.angle = roomProductDto.angle;
                                // The light is 1000 smaller than the ceiling on each side, e.g.
                                // 3000 by 4000 gives "2000_3000".
                                diaoDingLight.size = (sizex - 1000).ToString() + "_" + (sizey - 1000).ToString();
                                diaoDingLight.coordinate = roomProductDto.coordinate;
                                // The light sits 50 below the ceiling product's underside: scaled
                                // marginFloor minus depth minus 50, e.g. marginFloor 2800, Scale
                                // 1, depth 100 gives 2650.
                                diaoDingLight.marginFloor = roomProductDto.marginFloor * ShareMethods.currentProgramData.Scale - sizez - 50;
                                // With a main window, brightness depends on the ceiling's own
                                // area; without one, on the room area passed in.
                                if (mainLight != null)
                                {
                                    // Dividing each side by 1000 gives an area figure; 3000 by
                                    // 4000 gives 12, not over 15, so brightness 2, while 4000 by
                                    // 4000 gives 16 and brightness 1.
                                    if (sizex / 1000 * (sizey / 1000) > 15)
                                    {
                                        diaoDingLight.brightness = 1;
                                    }
                                    else
                                    {
                                        diaoDingLight.brightness = 2;
                                    }
                                }
                                else
                                {
                                    // Same 15 threshold applied to roomArea; exactly 15 still gets
                                    // brightness 2.
                                    if (roomArea > 15)
                                    {
                                        diaoDingLight.brightness = 1;
                                    }
                                    else
                                    {
                                        diaoDingLight.brightness = 2;
                                    }
                                }
                                // Lists products this light should skip; ceiling products
                                // themselves never enter it.
                                diaoDingLight.excludeList = new List<string>();
                                for (int j = 0; j < roomDto.RoomProductDtoGUIDList.Count; j++)
                                {
                                    RoomProductDto nowRoomProductDto = ShareMethods.GetProductDataByGUID(roomDto.RoomProductDtoGUIDList[j]);
                                    if (nowRoomProductDto != null)
                                    {
                                        if (nowRoomProductDto.DeleteStatus != 1)
                                        {
                                            if (nowRoomProductDto.categoryID != 7333 && nowRoomProductDto.categoryID != 22300)//天花
                                            {
                                                //创建可存放光源
                                                if (nowRoomProductDto.categoryID == 3305 || nowRoomProductDto.categoryID == 10110)
                                                {
                                                    // Categories 3305 and 10110 are added whatever their
                                                    // height.
                                                    diaoDingLight.excludeList.Add(nowRoomProductDto.gUID);
                                                }
                                                else
                                                {
                                                    // Other products are split into size and coordinate
                                                    // parts; both arrays are indexed directly, so each
                                                    // needs at least three and two parts respectively.
                                                    string[] zyxa = nowRoomProductDto.realSize.Split('_');
                                                    string[] zyx1 = nowRoomProductDto.coordinate.Split('_');
                                                    float zyxx = 0;
                                                    float zyxy = 0;
                                                    float zyxz = 0;
                                                    float zyxx1 = 0;
                                                    float zyxy1 = 0;
                                                    // A product is excluded when all parts parse and its
                                                    // top, depth plus scaled marginFloor, reaches the
                                                    // light's height; e.g. a 2700-high cabinet on the
                                                    // floor reaches a light at 2650.
                                                    if (float.TryParse(zyxa[0], out zyxx)
                        && float.TryParse(zyxa[1], out zyxy)
                        && float.TryParse(zyxa[2], out zyxz)
                        && float.TryParse(zyx1[0], out zyxx1)
                        && float.TryParse(zyx1[1], out zyxy1)
                                                    && (zyxz + nowRoomProductDto.marginFloor * ShareMethods.currentProgramData.Scale) >= diaoDingLight.marginFloor)
                                                        diaoDingLight.excludeList.Add(nowRoomProductDto.gUID);
                                                }

                                            }
                                        }
                                    }
                                }
                                // Same add-then-save order as the door lights: the listed object
                                // is the one whose default JSON is saved.
                                roomDto.addLightList.Add(diaoDingLight);
                                diaoDingLight.saveDefJsonStr();


                            }
                        }

                    }
                }
            }
        }

        // Only when no ceiling product passed the size test is the area-based default ceiling
        // light created instead.
        if (createDefCeilLishg)
        {
            createDefCeilLinghtArea(roomDto);
        }
    }
}
