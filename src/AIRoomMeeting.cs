/*
 * Lays out a target room (addRoomDto) from the products of a room in an AI layout solution, found
 * by AIRoomGUID. The constructor records both rooms and collects the target room's live corner
 * points. Builder classifies the target room's walls and picks one table, one chair and one 投影墙
 * product from the solution room. It places them, then runs the inherited floor, ceiling, wall and
 * curtain steps. The table is centred between the midpoint of one of the two LinMenQiang walls and
 * the facing wall, the 投影墙 product goes on that wall, and chairs are set around the table.
 */
using System.Collections.Generic;
using UnityEngine;
using GaiaDrawingEnginee;
using System;

public class AIRoomMeeting : AIRoomBuilderBase
{

    /// <summary>
    /// mAIRoomDto is the first non-null RoomList entry whose gUID equals AIRoomGUID; with no match
    /// this loop does not assign it. curRoomPoints instead comes from the target room's
    /// PointGUIDList, in list order, skipping GUIDs that resolve to null and points with
    /// DeleteStatus 1.
    /// </summary>
    public AIRoomMeeting(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto,
        List<Products> allProducts, List<string> createProductIDs)
    {
        mAIHouseDto = AIHouseDto;
        mAddRoomDto = addRoomDto;
        mAllProducts = allProducts;
        mCreateProductIDs = createProductIDs;

        mCreateDefProductGUID = new List<string>();
        mAIRoomGUID = AIRoomGUID;

        foreach (RoomDto item in mAIHouseDto.RoomList)
        {
            if (item != null && item.gUID == AIRoomGUID)
            {
                mAIRoomDto = item;
                break;
            }
        }

        curRoomPoints = new List<Vector2>();
        foreach (var pointgGUID in mAddRoomDto.PointGUIDList)
        {
            RoomPointDto pointDto = ShareMethods.GetPointDataByGUID(pointgGUID);
            if (pointDto != null)
            {
                if (pointDto.DeleteStatus != 1)
                {
                    Vector2 curPoitV2 = new Vector2((float)pointDto.x, (float)pointDto.y);
                    curRoomPoints.Add(curPoitV2);
                }
            }
        }
    }

    /// <summary>
    /// Wall classification uses the version-1 rules only when ProviderVersion is 1 and the
    /// version-2 rules for any other value. Main products are placed before the inherited texture,
    /// ceiling-and-light, wall-product and curtain steps.
    /// </summary>
    public override void Builder()
    {
        Dictionary<DefaultWallType, string> wallType = null;

        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            wallType = GetDefWallTypeByHouseProviderVersion1(mAddRoomDto);
        }
        else
        {
            wallType = GetDefWallTypeByHouseProviderVersion2(mAddRoomDto);
        }
        Dictionary<string, RoomProductDto> MainPro = GetMainPro();


        CreateMainPro(MainPro, wallType);
        createFloorAndCeilTex();
        createDiaoDingAndDiaoDeng();
        createWallPro();
        createChuangLianPro();
    }
    //获取主产品
    private Dictionary<string, RoomProductDto> GetMainPro()
    {
        Dictionary<string, RoomProductDto> settingProRoomProductDto = new Dictionary<string, RoomProductDto>();

        foreach (RoomProductDto roomProductDto in mAIHouseDto.RoomProductDtoList)
        {
            if (roomProductDto != null)
            {
                if (roomProductDto.DeleteStatus == 1)
                {
                    continue;
                }
                if (roomProductDto.RoomDtoGuid != mAIRoomGUID)
                {
                    continue;
                }
                if (roomProductDto.categoryID == (int)SelectCategoryEnum.会议桌 || roomProductDto.categoryID == (int)SelectCategoryEnum.功能会议桌) //会议桌
                {
                    if (!settingProRoomProductDto.ContainsKey("会议桌"))
                    {
                        settingProRoomProductDto.Add("会议桌", roomProductDto);

                    }
                }
                if (roomProductDto.categoryID == (int)SelectCategoryEnum.会议椅)  //会议椅
                {
                    if (!settingProRoomProductDto.ContainsKey("会议椅"))
                    {
                        settingProRoomProductDto.Add("会议椅", roomProductDto);
                    }
                }
                if (roomProductDto.categoryID == (int)SelectCategoryEnum.投影墙)  //投影墙
                {
                    if (!settingProRoomProductDto.ContainsKey("投影墙"))
                    {
                        settingProRoomProductDto.Add("投影墙", roomProductDto);
                    }
                }
            }
        }
        foreach (RoomProductDto roomProductDto in mAIHouseDto.RoomProductDtoList)
        {
            if (roomProductDto != null)
            {
                if (roomProductDto.DeleteStatus == 1)
                {
                    continue;
                }
                if (roomProductDto.RoomDtoGuid != mAIRoomGUID)
                {
                    continue;
                }
                if (roomProductDto.categoryID == (int)SelectCategoryEnum.大会议椅)
                {
                    if (!settingProRoomProductDto.ContainsKey("会议椅"))
                    {
                        settingProRoomProductDto.Add("会议椅", roomProductDto);
                    }
                }
            }
        }

        foreach (RoomProductDto roomProductDto in mAIHouseDto.RoomProductDtoList)
        {
            if (roomProductDto != null)
            {
                if (roomProductDto.DeleteStatus == 1)
                {
                    continue;
                }
                if (roomProductDto.RoomDtoGuid != mAIRoomGUID)
                {
                    continue;
                }
                if (roomProductDto.categoryID == (int)SelectCategoryEnum.小会议椅类)
                {
                    if (!settingProRoomProductDto.ContainsKey("会议椅"))
                    {
                        settingProRoomProductDto.Add("会议椅", roomProductDto);
                    }
                }
            }
        }
        foreach (RoomProductDto roomProductDto in mAIHouseDto.RoomProductDtoList)
        {
            if (roomProductDto != null)
            {
                if (roomProductDto.DeleteStatus == 1)
                {
                    continue;
                }
                if (roomProductDto.RoomDtoGuid != mAIRoomGUID)
                {
                    continue;
                }
                if (roomProductDto.categoryID == (int)SelectCategoryEnum.高背会议椅)
                {
                    if (!settingProRoomProductDto.ContainsKey("会议椅"))
                    {
                        settingProRoomProductDto.Add("会议椅", roomProductDto);
                    }
                }
            }
        }
        foreach (RoomProductDto roomProductDto in mAIHouseDto.RoomProductDtoList)
        {
            if (roomProductDto != null)
            {
                if (roomProductDto.DeleteStatus == 1)
                {
                    continue;
                }
                if (roomProductDto.RoomDtoGuid != mAIRoomGUID)
                {
                    continue;
                }
                if (roomProductDto.categoryID == (int)SelectCategoryEnum.低背会议椅类)
                {
                    if (!settingProRoomProductDto.ContainsKey("会议椅"))
                    {
                        settingProRoomProductDto.Add("会议椅", roomProductDto);
                    }
                }
            }
        }


        return settingProRoomProductDto;
    }
    //创建主产品
    private void CreateMainPro(Dictionary<string, RoomProductDto> mainPro, Dictionary<DefaultWallType, string> wallType)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro begin", false);
        string zuiChangQiang_qiangGUID = wallType[DefaultWallType.ZuiChangQiang];
        string linChuangQiang1 = wallType[DefaultWallType.LinChuangQiang_LiChuangJin];
        string linChuangQiang2 = wallType[DefaultWallType.LinChuangQiang_LiChuangYuan];
        string menQiang_qiangGUID = wallType[DefaultWallType.MenQiang];
        string chuangQiang_qiangGUID = wallType[DefaultWallType.ChuangQiang];

        string linMenqiang1 = wallType[DefaultWallType.LinMenQiang_LiMenJin];
        string linMenqiang2 = wallType[DefaultWallType.LinMenQiang_LiMenYuan];


        GaiaWall huiyiqiang = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(zuiChangQiang_qiangGUID);
        RoomWallDto menQiang = ShareMethods.GetWallDataByGUID(menQiang_qiangGUID);
        RoomWallDto chuangQiang = ShareMethods.GetWallDataByGUID(chuangQiang_qiangGUID);
        RoomWallDto huiyiqiangdto = ShareMethods.GetWallDataByGUID(zuiChangQiang_qiangGUID);
        RoomWallDto linChuangQiangdto1 = ShareMethods.GetWallDataByGUID(linChuangQiang1);
        RoomWallDto linChuangQiangdto2 = ShareMethods.GetWallDataByGUID(linChuangQiang2);
        RoomWallDto linDto1 = ShareMethods.GetWallDataByGUID(linMenqiang1);
        RoomWallDto linDto2 = ShareMethods.GetWallDataByGUID(linMenqiang2);
        RoomWallDto touyingqiang = null;
        // The projection wall is taken from the two LinMenQiang entries. If one of them is the
        // ChuangQiang wall, the other is used; otherwise the longer by WallLength wins, and on
        // equal length linDto2 wins. Example: lengths 420 and 380, neither being ChuangQiang,
        // select linDto1.
        if (linDto1.gUID == chuangQiang_qiangGUID)
        {
            touyingqiang = linDto2;
        }
        else if (linDto2.gUID == chuangQiang_qiangGUID)
        {
            touyingqiang = linDto1;
        }
        else if (linDto1.WallLength() > linDto2.WallLength())
        {
            touyingqiang = linDto1;
        }
        else
        {
            touyingqiang = linDto2;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro 11", false);
        float zuichangqiangRoateAngle = 0;
        Vector2 roomOriginalPoint = ShareMethods.GetRoomCenter(mAddRoomDto, out zuichangqiangRoateAngle);



        RoomProductDto mainTableRoomProductDto = null;
        RoomProductDto mainChairRoomProductDto = null;
        RoomProductDto touyingqiangRoomProductDto = null;
        int tableDX = 0, tableDZ = 0;
        int chairDX = 0, chairDZ = 0;
        int water_sceeenDX = 0, water_sceeenDZ = 0;
        if (mainPro.ContainsKey("会议桌"))
        {
            mainTableRoomProductDto = mainPro["会议桌"];
            // realSize splits on '_' into DX (index 0) and DZ (index 1), so "2400_1200" gives
            // tableDX 2400 and tableDZ 1200. TryParse leaves 0 for a part that is not an integer,
            // and a string without '_' makes index [1] throw IndexOutOfRangeException.
            int.TryParse(mainTableRoomProductDto.realSize.Split('_')[0], out tableDX);
            int.TryParse(mainTableRoomProductDto.realSize.Split('_')[1], out tableDZ);
        }
        if (mainPro.ContainsKey("会议椅"))
        {
            mainChairRoomProductDto = mainPro["会议椅"];
            int.TryParse(mainChairRoomProductDto.realSize.Split('_')[0], out chairDX);
            int.TryParse(mainChairRoomProductDto.realSize.Split('_')[1], out chairDZ);
        }
        if (mainPro.ContainsKey("投影墙"))
        {
            touyingqiangRoomProductDto = mainPro["投影墙"];
            int.TryParse(touyingqiangRoomProductDto.realSize.Split('_')[0], out water_sceeenDX);
            int.TryParse(touyingqiangRoomProductDto.realSize.Split('_')[1], out water_sceeenDZ);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro 222", false);
        bool is_touy = false;
        Vector2 touywaqiang_pos = Vector2.zero;
        Vector2 zhiachengqiang_pos = Vector2.zero;
        // isclockwise is an inherited field. It is set here from the point order built around
        // huiyiqiangdto and later turns the 投影墙 angle by 180.
        isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(huiyiqiangdto, mAddRoomDto));
        if (touyingqiang != null && mainTableRoomProductDto != null)
        {
            // Placement needs the wall to be longer than the table depth plus two chair depths,
            // each scaled with integer division by 10. Example: tableDZ 1200 and chairDZ 550 give
            // 120 + 55*2 = 230, so a wall of 300 qualifies. Otherwise is_touy stays false and no
            // main product is placed.
            if (touyingqiang.WallLength() > ((tableDZ / 10) + (chairDZ / 10) * 2))
            {
                // Moves from the wall's begin point toward its end point by half its WallLength;
                // MoveTowards stops at the end point if that distance is longer.
                touywaqiang_pos = Vector2.MoveTowards(touyingqiang.MyBPV2(), touyingqiang.MyEPV2(), (float)(touyingqiang.WallLength() / 2));
                Vector2 huiyiqiang_pos = Vector2.zero;
                GetHuiYiZhuoPos(touyingqiang, chuangQiang_qiangGUID, touywaqiang_pos, out huiyiqiang_pos);
                // The table point lies halfway between the wall point and the foot found on the
                // facing wall. When GetHuiYiZhuoPos finds no wall, its out value is Vector2.zero,
                // so the point lies halfway toward the origin.
                zhiachengqiang_pos = Vector2.MoveTowards(touywaqiang_pos, huiyiqiang_pos, Vector2.Distance(touywaqiang_pos, huiyiqiang_pos) / 2);
                is_touy = true;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro 33", false);
        }
        if (is_touy && mainTableRoomProductDto != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro 44", false);
            float mainProRotateAngle = ShareMethods.GetWallAngle(touyingqiang);
            // The table is turned 90 degrees from the projection wall's angle, with no clockwise
            // flip, unlike the 投影墙 angle below.
            RoomProductDto mainMeetTableRoomProductDto = createMainProDto(zhiachengqiang_pos, mainTableRoomProductDto, mainProRotateAngle + 90);
            if (touyingqiangRoomProductDto != null)
            {
                // The 投影墙 point starts at the wall midpoint and is offset by half the product
                // depth, computed in integer arithmetic (water_sceeenDZ 250 gives 25 / 2 = 12),
                // together with the wall thickness.
                Vector2 point = GetStartPointExtendPointInRoom(touywaqiang_pos, touyingqiang.MyEPV2(), (float)(water_sceeenDZ / 10 / 2), (float)touyingqiang.thickness);
                float angle = mainProRotateAngle;
                if (isclockwise)
                {
                    angle = mainProRotateAngle + 180;
                }
                CreateZaoXingQiangOrChuangLianDto(point, touyingqiangRoomProductDto, touyingqiang, angle);
            }
            createProductsOnTheMainProduct(mainTableRoomProductDto, mainMeetTableRoomProductDto);
            createMainProAroundShiPin(mainTableRoomProductDto, mainMeetTableRoomProductDto, 500);
            TableAroundChairsType chairTableTypeMeeting = TableAroundChairsType.CreateLeftRight;
            // C# % keeps the dividend's sign, so the absolute remainder lies from 0 up to 180.
            // Values within 10 of 0, or 170 and above, select CreateUpDown. Example: a stored
            // angle of 265 gives 85 and CreateLeftRight, while -175 gives 175 and CreateUpDown.
            float mainChairRotateAngle = Mathf.Abs((float)mainMeetTableRoomProductDto.angle % 180f);
            if (mainChairRotateAngle <= 10 || (mainChairRotateAngle >= 170 && mainChairRotateAngle <= 190))
            {
                chairTableTypeMeeting = TableAroundChairsType.CreateUpDown;
            }
            createTableAroundChairs(mainMeetTableRoomProductDto, mainChairRoomProductDto,chairTableTypeMeeting,100,100);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro end", false);
    }
    /// <summary>
    /// Finds the foot of the perpendicular from the projection wall's midpoint on another wall of
    /// the target room. Angles are truncated to int and made absolute. A wall belongs to the first
    /// class when its angle is below 45, strictly between 135 and 225, or above 315; exactly 45,
    /// 135, 225 and 315 fall in the other class. Walls that are the projection wall itself,
    /// unresolved, deleted or missing an endpoint are skipped, and huiyiqiangV2 stays Vector2.zero
    /// when nothing matches.
    /// </summary>
    void GetHuiYiZhuoPos(RoomWallDto touyingqiang, string chuangqiangGUID, Vector2 touyingqiangzhomngxin, out Vector2 huiyiqiangV2)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting GetHuiYiZhuoPos begin", false);
        bool isJiaohuan = false;
        bool isTouyingqiangZhongxiangHuo = false;
        huiyiqiangV2 = Vector2.zero;
        RoomWallDto huiyiqiang = null;
        int touywanagAngle = Mathf.Abs((int)ShareMethods.GetWallAngle(ShareMethods.GetWallDataByGUID(touyingqiang.gUID)));
        if (touywanagAngle < 45 || (touywanagAngle < 225 && touywanagAngle > 135) || touywanagAngle > 315)
        {
            isTouyingqiangZhongxiangHuo = true;
        }
        foreach (string wallGUID in mAddRoomDto.WallGUIDList)
        {
            if (wallGUID != touyingqiang.gUID)
            {
                RoomWallDto otherWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                if (otherWallDto != null)
                {
                    if (otherWallDto.DeleteStatus != 1)
                    {
                        RoomPointDto bpDto = ShareMethods.GetPointDataByGUID(otherWallDto.BeginPointGUID);
                        RoomPointDto epDto = ShareMethods.GetPointDataByGUID(otherWallDto.EndPointGUID);
                        if (bpDto != null && epDto != null)
                        {
                            Vector2 wallBpV2 = new Vector2((float)bpDto.x, (float)bpDto.y);
                            Vector2 wallEpV2 = new Vector2((float)epDto.x, (float)epDto.y);
                            bool isZhangaiqiang1 = false;
                            int wallAngle0 = Mathf.Abs((int)ShareMethods.GetWallAngle(ShareMethods.GetWallDataByGUID(wallGUID)));
                            if (wallAngle0 < 45 || (wallAngle0 < 225 && wallAngle0 > 135) || wallAngle0 > 315)
                            {
                                isZhangaiqiang1 = true;
                            }
                            // Only walls in the same angle class as the projection wall are
                            // tested. The first whose perpendicular foot is reported as an
                            // intersection wins and ends the loop; the single & evaluates both
                            // operands but gives the same result as &&.
                            if (isTouyingqiangZhongxiangHuo & isZhangaiqiang1)
                            {
                                DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(wallBpV2, wallEpV2, touyingqiangzhomngxin, out isJiaohuan);
                                if (isJiaohuan)
                                {
                                    huiyiqiang = ShareMethods.GetWallDataByGUID(wallGUID);
                                    // The foot is computed again from the same wall's MyBPV2 and
                                    // MyEPV2 points, and this second result is the one returned.
                                    Vector2 dd2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(huiyiqiang.MyBPV2(), huiyiqiang.MyEPV2(), touyingqiangzhomngxin, out isJiaohuan);
                                    huiyiqiangV2 = dd2;
                                    break;
                                }
                            }
                            else if (!isTouyingqiangZhongxiangHuo && !isZhangaiqiang1)
                            {
                                DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(wallBpV2, wallEpV2, touyingqiangzhomngxin, out isJiaohuan);
                                if (isJiaohuan)
                                {
                                    huiyiqiang = ShareMethods.GetWallDataByGUID(wallGUID);
                                    Vector2 dd2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(huiyiqiang.MyBPV2(), huiyiqiang.MyEPV2(), touyingqiangzhomngxin, out isJiaohuan);
                                    huiyiqiangV2 = dd2;
                                    break;
                                }
                            }

                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting GetHuiYiZhuoPos end", false);
    }



}
