/*
 * Lays out a target room from the products of a room in an AI layout solution, placing them along
 * the target room's ZuiChangQiang wall. The constructor records both rooms and the target room's
 * live corner points. Builder classifies the walls, picks the first product of each of 餐桌, 餐椅, 餐边柜
 * and 餐厅背景墙, places them, then runs the inherited floor, ceiling, wall and curtain steps. The
 * table sits near the wall's midpoint, shifted away from the neighbouring wall that takes the 餐边柜
 * product; the 餐厅背景墙 product goes behind the table, and chairs go around it.
 */
using System.Collections.Generic;
using UnityEngine;
using GaiaDrawingEnginee;
using System;

public class AIRoomRestaurant : AIRoomBuilderBase
{

    /// <summary>
    /// The setup matches the other builders. The solution room is the first RoomList match by gUID,
    /// and curRoomPoints keeps only the resolved, non-deleted points of the target room.
    /// </summary>
    public AIRoomRestaurant(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts,
        List<string> createProductIDs)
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
                if (roomProductDto.categoryID == (int)SelectCategoryEnum.餐桌 ) //餐桌
                {
                    if (!settingProRoomProductDto.ContainsKey("餐桌"))
                    {
                        settingProRoomProductDto.Add("餐桌", roomProductDto);
                    }
                }
                if (roomProductDto.categoryID == (int)SelectCategoryEnum.餐椅)  //餐椅
                {
                    if (!settingProRoomProductDto.ContainsKey("餐椅"))
                    {
                        settingProRoomProductDto.Add("餐椅", roomProductDto);
                    }
                }

                if (roomProductDto.categoryID == (int)SelectCategoryEnum.餐边柜)
                {
                    if (!settingProRoomProductDto.ContainsKey("餐边柜"))
                    {
                        settingProRoomProductDto.Add("餐边柜", roomProductDto);
                    }
                }

                if (roomProductDto.categoryID == (int)SelectCategoryEnum.餐厅背景墙)
                {
                    if (!settingProRoomProductDto.ContainsKey("餐厅背景墙"))
                    {
                        settingProRoomProductDto.Add("餐厅背景墙", roomProductDto);
                    }
                }

            }
        }

        return settingProRoomProductDto;
    }
    //创建主产品
    private void CreateMainPro(Dictionary<string, RoomProductDto> mainPro, Dictionary<DefaultWallType, String> wallType)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro begin", false);

        string zuiChangQiang_qiangGUID = wallType[DefaultWallType.ZuiChangQiang];

        RoomWallDto zuichangqiang = ShareMethods.GetWallDataByGUID(zuiChangQiang_qiangGUID);
        RoomPointDto startTrueWallPoint = null;
        RoomPointDto endTrueWallPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(
            zuichangqiang, out startTrueWallPoint, out endTrueWallPoint);
        float wallThickness = (float)zuichangqiang.thickness;

        Vector2 wallBeginPoint = new Vector2((float)startTrueWallPoint.x, (float)startTrueWallPoint.y);
        Vector2 wallEndPoint = new Vector2((float)endTrueWallPoint.x, (float)endTrueWallPoint.y);


        GaiaWall gaiaZuichangqiang = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(zuiChangQiang_qiangGUID);
        //最长墙长度
        float zuichangqiangLength = Vector2.Distance(wallBeginPoint, wallEndPoint) * 10;


        RoomProductDto mainTableRoomProductDto = null;
        RoomProductDto sideTableRoomProductDto = null;
        RoomProductDto chairTableRoomProductDto = null;
        RoomProductDto backgroundwallTableRoomProductDto = null;
        int tableDX = 0, tableDZ = 0;
        int sideTableDX = 0, sideTableDZ = 0;
        int chairDX = 0, chairDZ = 0;
        int backgroundLength = 0;
        if (mainPro.ContainsKey("餐桌"))
        {
            mainTableRoomProductDto = mainPro["餐桌"];
            int.TryParse(mainTableRoomProductDto.realSize.Split('_')[0], out tableDX);
            int.TryParse(mainTableRoomProductDto.realSize.Split('_')[1], out tableDZ);

        }
        if (mainPro.ContainsKey("餐椅"))
        {
            chairTableRoomProductDto = mainPro["餐椅"];
            int.TryParse(chairTableRoomProductDto.realSize.Split('_')[0], out chairDX);
            int.TryParse(chairTableRoomProductDto.realSize.Split('_')[1], out chairDZ);
        }

        if (mainPro.ContainsKey("餐边柜"))
        {
            sideTableRoomProductDto = mainPro["餐边柜"];
            int.TryParse(sideTableRoomProductDto.realSize.Split('_')[0], out sideTableDX);
            int.TryParse(sideTableRoomProductDto.realSize.Split('_')[1], out sideTableDZ);
        }

        if (mainPro.ContainsKey("餐厅背景墙"))
        {
            backgroundwallTableRoomProductDto = mainPro["餐厅背景墙"];
            // Only index 1 of the 餐厅背景墙 size is read. It is added to the table offset and halved
            // for the background's own offset.
            int.TryParse(backgroundwallTableRoomProductDto.realSize.Split('_')[1], out backgroundLength);
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 111", false);

        //相邻墙
        RoomWallDto lastWall = null, nextWall = null;
        // Neighbours come from the drawing engine's wall when GetGaiaWallByWallGUID finds one,
        // otherwise from lookups on mAddRoomDto.
        if (gaiaZuichangqiang != null)
        {
            GaiaWall gaiaLastwall = gaiaZuichangqiang.GetLastWall();
            GaiaWall gaiaNextwall = gaiaZuichangqiang.GetNextWall();
            lastWall = ShareMethods.GetWallDataByGUID(gaiaLastwall.GUID);
            nextWall = ShareMethods.GetWallDataByGUID(gaiaNextwall.GUID);
        }
        else
        {
            lastWall = ShareMethods.shareMethods.GetLastWall(mAddRoomDto, zuichangqiang);
            nextWall = ShareMethods.shareMethods.GetNextWall(mAddRoomDto, zuichangqiang);
        }
        
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 222", false);
        //获取是否是相邻墙(左或者右满足放边柜)
        bool isleft_wall = false;
        bool isright_wall = false;
        // The last wall is checked first, and the next wall only when the last wall is too short,
        // so at most one side is chosen. With no 餐边柜 product, sideTableDX stays 0, so isleft_wall
        // is true whenever the last wall's scaled length is non-negative, and the table still
        // shifts.
        if (lastWall.WallLength() * 10 >= sideTableDX)
        {
            isleft_wall = true;
        }
        else if (nextWall.WallLength() * 10 >= sideTableDX)
        {
            isright_wall = true;
        }
        //是否满足放置餐
        bool isexistMainPro = false;
        // The wall must hold the table's DX, the cabinet's DZ, two chair depths and 60 more.
        // Example: 1400_800 table, 1200_400 cabinet and 450_500 chair need 1400 + 400 + 1000 + 60
        // = 2860, so a length of 3000 qualifies.
        if (zuichangqiangLength >= (tableDX + sideTableDZ + chairDZ * 2+60))
        {
            isexistMainPro = true;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 333", false);
        //创建餐旁边靠墙产品
        Vector2 mainPro_pos = Vector2.zero;
        isclockwise= DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(zuichangqiang,mAddRoomDto));
        // The angle for the table and background is the wall angle, turned 180 when the point
        // order built around the wall is clockwise.
        float mainBg2RotateAngle = ShareMethods.GetWallAngle(zuichangqiang);
        if (isclockwise)
        {
            mainBg2RotateAngle += 180;
        }
        if (isexistMainPro && mainTableRoomProductDto != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 444", false);
            // Placement starts at the exact midpoint and moves half the table's DZ (integer
            // division, 800 gives 40) away from the cabinet end. It moves toward the begin point
            // when the cabinet goes on the next wall and toward the end point when it goes on the
            // last wall.
            Vector2 mainProTemp_pos = Vector2.MoveTowards(wallBeginPoint, wallEndPoint, Vector2.Distance(wallBeginPoint, wallEndPoint)/2);
            if (isright_wall)
            {
                mainProTemp_pos = Vector2.MoveTowards(mainProTemp_pos, wallBeginPoint, (float)(tableDZ/10/2));
            }
            else if (isleft_wall)
            {
                mainProTemp_pos = Vector2.MoveTowards(mainProTemp_pos, wallEndPoint, (float)(tableDZ / 10 / 2));
            }
            // mainPro_pos keeps the point on the wall line before the offset, for the background
            // placement.
            mainPro_pos = new Vector2(mainProTemp_pos.x, mainProTemp_pos.y);

            // The table offset is half its DX plus the full background depth, in integer tenths;
            // tableDX 1400 and backgroundLength 100 give 70 + 10 = 80.
            float sideProZ = tableDX / 10 / 2;
            if (backgroundLength > 0)
            {
                sideProZ += backgroundLength / 10;
            }
            mainProTemp_pos = GetStartPointExtendPointInRoom(mainProTemp_pos, wallBeginPoint, sideProZ, wallThickness);

            RoomProductDto mainProDto = createMainProDto(mainProTemp_pos, mainTableRoomProductDto, mainBg2RotateAngle + 90);

            if (backgroundwallTableRoomProductDto != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 888", false);
                Vector2 point = Vector2.zero;
                // The background is offset by half its depth from the wall-line point and uses the
                // unturned mainBg2RotateAngle, while the table uses that angle plus 90.
                point = GetStartPointExtendPointInRoom(mainPro_pos, wallBeginPoint, backgroundLength / 10 / 2, wallThickness);

                CreateZaoXingQiangOrChuangLianDto(point, backgroundwallTableRoomProductDto, zuichangqiang, mainBg2RotateAngle);
            }

            createProductsOnTheMainProduct(mainTableRoomProductDto, mainProDto);
            createMainProAroundShiPin(mainTableRoomProductDto, mainProDto, 150);
            if (chairTableRoomProductDto != null && zuichangqiang != null)
            {
                TableAroundChairsType table_chairType = TableAroundChairsType.CreateLeftRight;
                // Absolute remainders within 10 of 0 or 180 select CreateUpDown; for example 95
                // stays CreateLeftRight.
                float mainProRotateAngle = (float)Math.Abs(mainProDto.angle % 180);
                if (mainProRotateAngle <= 10 || mainProRotateAngle >= 170)
                {
                    table_chairType = TableAroundChairsType.CreateUpDown;
                }
                createTableAroundChairs(mainProDto, chairTableRoomProductDto, table_chairType,100,100);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 555", false);
        }
        // Cabinet placement does not depend on isexistMainPro, so a cabinet can be placed when the
        // table does not fit. On the last-wall side it starts half its DZ along the wall from
        // wallBeginPoint, is offset by half its DX, and is turned to the last wall's angle, plus
        // 180 when clockwise.
        if (isleft_wall && sideTableRoomProductDto != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 666", false);
            float cupboardRotateAngle = ShareMethods.GetWallAngle(lastWall);
            if (isclockwise)
            {
                cupboardRotateAngle += 180;
            }
            Vector2 cupboardMidPoint = Vector2.MoveTowards(wallBeginPoint, wallEndPoint, (float)(sideTableDZ / 10 / 2));
            Vector2 cupboardTemp_pos = GetStartPointExtendPointInRoom(cupboardMidPoint, wallEndPoint, sideTableDX / 10 / 2, wallThickness);
            RoomProductDto cupboardProDto = createMainProDto(cupboardTemp_pos, sideTableRoomProductDto, cupboardRotateAngle);
            createMainProAroundShiPin(sideTableRoomProductDto, cupboardProDto, 150);
        }
        // This mirrors the last-wall case from wallEndPoint using the next wall's angle. Since
        // both flags are never true together, at most one cabinet is placed.
        if (isright_wall && sideTableRoomProductDto != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 777", false);
            float cupboardRotateAngle = ShareMethods.GetWallAngle(nextWall);
            if (isclockwise)
            {
                cupboardRotateAngle += 180;
            }
            Vector2 cupboardMidPoint = Vector2.MoveTowards(wallEndPoint, wallBeginPoint, (float)(sideTableDZ / 10 / 2));
            Vector2 cupboardTemp_pos = GetStartPointExtendPointInRoom(cupboardMidPoint, wallBeginPoint, sideTableDX / 10 / 2, wallThickness);
            RoomProductDto cupboardProDto = createMainProDto(cupboardTemp_pos, sideTableRoomProductDto, cupboardRotateAngle);
            createMainProAroundShiPin(sideTableRoomProductDto, cupboardProDto, 150);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro end", false);
    }


}
