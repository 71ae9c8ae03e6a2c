/*
 * Lays out a bedroom from a house layout solution. The constructor stores the caller's room,
 * product and ID lists, finds the matching room record and gathers the live corner points of the
 * room being added. Builder then runs a fixed sequence: it picks a wall-type map by provider
 * version and takes one product per furniture category from the house. CreateMainPro places those
 * products along the ZuiChangQiang wall, choosing which pieces fit from that wall's length and its
 * two neighbours. The floor, ceiling, wall and curtain steps run last. GetMainPro's picks and the
 * wall map are the only data passed between steps; everything else lives in inherited instance
 * fields.
 */
using System.Collections.Generic;
using GaiaDrawingEnginee;
using UnityEngine;

/// <summary>
/// Holds one bedroom's inputs in inherited fields set by the constructor; Builder reads them, so it
/// must be called after construction.
/// </summary>
public class AIRoomBedroom : AIRoomBuilderBase
{
    /// <summary>
    /// The product lists are the caller's own List objects held by reference, while
    /// mCreateDefProductGUID starts as a fresh empty list for each instance.
    /// </summary>
    public AIRoomBedroom(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        mAIHouseDto = AIHouseDto;
        mAddRoomDto = addRoomDto;
        mAllProducts = allProducts;
        mCreateProductIDs = createProductIDs;
        mCreateDefProductGUID = new List<string>();
        mAIRoomGUID = AIRoomGUID;
        // Takes the first room whose gUID equals AIRoomGUID and skips null entries; if none
        // matches, mAIRoomDto is not assigned here.
        foreach (RoomDto roomDto in mAIHouseDto.RoomList)
        {
            if (roomDto != null && roomDto.gUID == AIRoomGUID)
            {
                mAIRoomDto = roomDto;
                break;
            }
        }
        curRoomPoints = new List<Vector2>();
        // Corner points come from mAddRoomDto, not from the matched room. A GUID that resolves to
        // null, or to a point with DeleteStatus 1, is dropped, so curRoomPoints keeps the list
        // order but can be shorter than PointGUIDList.
        foreach (string item in mAddRoomDto.PointGUIDList)
        {
            RoomPointDto point = ShareMethods.GetPointDataByGUID(item);
            if (point != null && point.DeleteStatus != 1)
            {
                Vector2 vector = new Vector2((float)point.x, (float)point.y);
                curRoomPoints.Add(vector);
            }
        }
    }

    public override void Builder()
    {
        ShareMethods.shareMethods.AddLogStrMessage("Builder bedroom");
        
        Dictionary<DefaultWallType, string> wallTypeDic = null;
        // Only ProviderVersion 1 uses the version-1 wall classification; any other value,
        // including 0, uses the version-2 one.
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            wallTypeDic = GetDefWallTypeByHouseProviderVersion1(mAddRoomDto);
        }
        else
        {
            wallTypeDic = GetDefWallTypeByHouseProviderVersion2(mAddRoomDto);
        }
        ShareMethods.shareMethods.AddLogStrMessage("Builder bedroom wallTypeDic end");
        
        
        // Later steps depend on this order: CreateMainPro needs both the product picks and the
        // wall map built above.
        Dictionary<string, RoomProductDto> mainPro = GetMainPro();
        ShareMethods.shareMethods.AddLogStrMessage("Builder bedroom mainPro end");
        
        
        CreateMainPro(mainPro, wallTypeDic);
        ShareMethods.shareMethods.AddLogStrMessage("Builder bedroom CreateMainPro end");
        
        // The remaining steps take no arguments and work only from instance fields.
        createFloorAndCeilTex();
        ShareMethods.shareMethods.AddLogStrMessage("Builder bedroom createFloorAndCeilTex end");
 
        createDiaoDingAndDiaoDeng();
        ShareMethods.shareMethods.AddLogStrMessage("Builder bedroom createDiaoDingAndDiaoDeng end");
        
        createWallPro();
        ShareMethods.shareMethods.AddLogStrMessage("Builder bedroom createWallPro end");
        
        createChuangLianPro();
        ShareMethods.shareMethods.AddLogStrMessage("Builder bedroom createChuangLianPro end");
    }

    /// <summary>
    /// Scans every product in the house and keeps only live ones (DeleteStatus not 1) in this room,
    /// mapping each category to a fixed key. The first product met for a key wins, so later
    /// duplicates are ignored, and categories 7125 and 7115 share one key. A key with no match is
    /// absent, and CreateMainPro checks each key with ContainsKey.
    /// </summary>
    private Dictionary<string, RoomProductDto> GetMainPro()
    {
        Dictionary<string, RoomProductDto> proKeyInfo = new Dictionary<string, RoomProductDto>();

        foreach (RoomProductDto roomProduct in mAIHouseDto.RoomProductDtoList)
        {
            if (roomProduct != null && roomProduct.DeleteStatus != 1 && roomProduct.RoomDtoGuid == mAIRoomGUID)
            {
                if (roomProduct.categoryID == 1025 && !proKeyInfo.ContainsKey("衣柜"))
                {
                    proKeyInfo.Add("衣柜", roomProduct);
                }
                if (roomProduct.categoryID == 1010 && !proKeyInfo.ContainsKey("床"))
                {
                    proKeyInfo.Add("床", roomProduct);
                }
                if (roomProduct.categoryID == 1020 && !proKeyInfo.ContainsKey("床头柜"))
                {
                    proKeyInfo.Add("床头柜", roomProduct);
                }
                if (roomProduct.categoryID == 7125 ||
                    roomProduct.categoryID == 7115)
                {
                    if (!proKeyInfo.ContainsKey("卧室床头墙"))
                    {
                        proKeyInfo.Add("卧室床头墙", roomProduct);
                    }
                }
                if (roomProduct.categoryID == 7110 && !proKeyInfo.ContainsKey("电视背景墙"))
                {
                    proKeyInfo.Add("电视背景墙", roomProduct);
                }
                if (roomProduct.categoryID == 3175 && !proKeyInfo.ContainsKey("床品"))
                {
                    proKeyInfo.Add("床品", roomProduct);
                }
            }
        }
        // The result can be empty; CreateMainPro then places no products but still reads the wall
        // map and the walls.
        return proKeyInfo;
    }
    //生成主要产品
    private void CreateMainPro(Dictionary<string, RoomProductDto> mainPro, Dictionary<DefaultWallType, string> wallType)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro begin");
        
        // Both keys must be in the map, or the indexer throws KeyNotFoundException. The
        // ZuiChangQiang wall is the headboard wall; the ChuangQiang GUID is used only to keep the
        // wardrobe off that wall.
        string topID = wallType[DefaultWallType.ZuiChangQiang];
        string bottomID = wallType[DefaultWallType.ChuangQiang];

        RoomWallDto biggestWall = ShareMethods.GetWallDataByGUID(topID);
        RoomPointDto wallStartPoint = null;
        RoomPointDto wallEndPoint = null;

        // left and right are the headboard wall's ends in point coordinates, and every piece below
        // is placed relative to this direction; which end is left follows GetWallBeginAndEndPoint.
        ShareMethods.GetWallBeginAndEndPoint(biggestWall, out wallStartPoint, out wallEndPoint);

        float wallThickness = (float)biggestWall.thickness;

        Vector2 left = new Vector2((float)wallStartPoint.x, (float)wallStartPoint.y);
        Vector2 right = new Vector2((float)wallEndPoint.x, (float)wallEndPoint.y);

        GaiaWall aiWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(topID);

        // Scaled by ten to match the units of the product sizes; for example, ends 400 apart give
        // a wallLength of 4000.
        float wallLength = Vector2.Distance(left, right) * 10.0f;
        
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro get mainpro size");
        
        RoomProductDto bedPro = null;
        RoomProductDto yiGuiPro = null;
        RoomProductDto chuangTouGuiPro = null;
        RoomProductDto zaoXingQiangPro = null;
        RoomProductDto chuangPinPro = null;

        // A size stays 0 when its product is absent or its number does not parse, so the space
        // checks then treat that piece as taking no room.
        int bedLength = 0;
        int bedWidth = 0;
        int chuangTouGuiWIDTH = 0;
        int chuangTouGuiHEIGHT = 0;
        int yiGuiWIDTH = 0;
        int yiGuiHEIGHT = 0;
        int zaoXingQiangWidth = 0;

        if (mainPro.ContainsKey("床"))
        {
            bedPro = mainPro["床"];
            // realSize is read as two underscore-separated integers, and a string without an
            // underscore makes index [1] throw. For the bed, the first number is its length along
            // the wall and the second its depth into the room.
            int.TryParse(bedPro.realSize.Split('_')[0], out bedLength);
            int.TryParse(bedPro.realSize.Split('_')[1], out bedWidth);
        }
        if (mainPro.ContainsKey("衣柜"))
        {
            yiGuiPro = mainPro["衣柜"];
            // The wardrobe's first number (yiGuiWIDTH) is checked against the length of the
            // adjacent wall. The second (yiGuiHEIGHT) is the space it takes along the headboard
            // wall.
            int.TryParse(yiGuiPro.realSize.Split('_')[0], out yiGuiWIDTH);
            int.TryParse(yiGuiPro.realSize.Split('_')[1], out yiGuiHEIGHT);
        }
        if (mainPro.ContainsKey("床头柜"))
        {
            chuangTouGuiPro = mainPro["床头柜"];
            int.TryParse(chuangTouGuiPro.realSize.Split('_')[0], out chuangTouGuiWIDTH);
            int.TryParse(chuangTouGuiPro.realSize.Split('_')[1], out chuangTouGuiHEIGHT);
        }
        if (mainPro.ContainsKey("卧室床头墙"))
        {
            zaoXingQiangPro = mainPro["卧室床头墙"];
            // Only the second number of the feature-wall size is read; it is used as the depth
            // added behind the bed.
            int.TryParse(zaoXingQiangPro.realSize.Split('_')[1], out zaoXingQiangWidth);
        }
        if (mainPro.ContainsKey("床品"))
        {
            chuangPinPro = mainPro["床品"];
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro get last and next wall");
        RoomWallDto lastWall = null;
        GaiaWall lastGaiaWall = null;
        RoomWallDto nextWall = null;
        // Neighbours come from the drawn GaiaWall when one exists for topID, otherwise from the
        // room's wall data. The looked-up records may be null, which the checks below allow for.
        if (aiWall != null)
        {
            lastGaiaWall = aiWall.GetLastWall();
            GaiaWall nextGaiaWall = aiWall.GetNextWall();
            lastWall = ShareMethods.GetWallDataByGUID(lastGaiaWall.GUID);
            nextWall = ShareMethods.GetWallDataByGUID(nextGaiaWall.GUID);
        }
        else
        {
            lastWall = ShareMethods.shareMethods.GetLastWall(mAddRoomDto, biggestWall);
            nextWall = ShareMethods.shareMethods.GetNextWall(mAddRoomDto, biggestWall);
        }
        if (lastWall != null)
        {
            // Pulling each end in by the neighbouring wall's thickness keeps pieces clear of that
            // wall; for example, a thickness of 24 moves left 24 units toward right, and
            // MoveTowards never moves past the target point.
            left = Vector2.MoveTowards(left, right, (float)lastWall.thickness);
        }
        if (nextWall != null)
        {
            right = Vector2.MoveTowards(right, left, (float)nextWall.thickness);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro check create yigui");
        
        //判断生成衣柜的条件
        bool isCreateYiGui = false;
        bool isCreateBackYiGui = false;

        // A missing lastWall or nextWall is skipped. The wardrobe goes on
        // an adjacent wall that is long enough for its width and is not the bed wall; the previous
        // wall is tried before the next one.
        if (lastWall != null && lastWall.WallLength() * 10 >= yiGuiWIDTH &&
            lastWall.gUID != bottomID)
        {
            isCreateYiGui = true;
        }
        else if (nextWall != null && nextWall.WallLength() * 10 >= yiGuiWIDTH &&
            nextWall.gUID != bottomID)
        {
            isCreateBackYiGui = true;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro check create chuang chuangtougui");
        
        //判断生成床头柜的条件
        bool isCreateChuangTouGui = false;
        bool isCreateChuangTouGui2 = false;
        bool isCreateChuangTouGui3 = false;

        // The most complete layout is tried first. For example, wallLength 4000, bed 1800, cabinet
        // 500 and wardrobe depth 600 give 1800 + 1000 + 600 + 60 = 3460, so the bed and both
        // cabinets fit. Every case except the last adds a fixed margin of 60.
        if (wallLength >= bedLength + chuangTouGuiWIDTH * 2 + yiGuiHEIGHT + 60)
        {
            isCreateChuangTouGui = true;
            isCreateChuangTouGui2 = true;
            isCreateChuangTouGui3 = true;
        }
        else if (wallLength >= bedLength + chuangTouGuiWIDTH + yiGuiHEIGHT + 60)
        {
            isCreateChuangTouGui = true;
            isCreateChuangTouGui2 = true;
        }
        else if (wallLength >= bedLength + yiGuiHEIGHT + 60 &&
            (isCreateYiGui || isCreateBackYiGui))
        {
            // The bed alone, with no cabinets, is chosen here only when a wardrobe has found a
            // wall; otherwise the checks fall through to the cabinet cases below.
            isCreateChuangTouGui = true;
        }
        else if (wallLength >= bedLength + chuangTouGuiWIDTH + 60)
        {
            isCreateChuangTouGui = true;
            isCreateChuangTouGui2 = true;
            // The wall has room for the bed and one cabinet, but not for a wardrobe as well, so
            // the wardrobe flags are cleared.
            isCreateYiGui = false;
            isCreateBackYiGui = false;
        }
        else if (wallLength >= bedLength)
        {
            // In the last case only the bed fits, and the wardrobe is dropped. If wallLength is
            // below bedLength, every flag stays false, and only the feature wall can still be
            // placed.
            isCreateChuangTouGui = true;
            isCreateYiGui = false;
            isCreateBackYiGui = false;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro get room all point");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro create bed");

        Vector2 bedMidPoint = Vector2.zero;
        float wallAngle = ShareMethods.GetWallAngle(biggestWall);

        // isclockwise is stored on the instance; below it turns the facing of each piece by 180
        // degrees.
        isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(
            ShareMethods.CompositionRoomOrderPointList(biggestWall, mAddRoomDto));

        if (isCreateChuangTouGui && bedPro != null)
        {
            // The bed starts at the middle of the trimmed span. When there is a wardrobe, the bed
            // shifts away from the wardrobe's end by half the wardrobe depth. Integer division
            // truncates: yiGuiHEIGHT 605 gives 605 / 10 / 2 = 30.
            Vector2 bedMiddle = Vector2.MoveTowards(left, right, Vector2.Distance(left, right) / 2f);

            if (isCreateBackYiGui)
            {
                bedMiddle = Vector2.MoveTowards(bedMiddle, left, yiGuiHEIGHT / 10 / 2);
            }
            else if (isCreateYiGui)
            {
                bedMiddle = Vector2.MoveTowards(bedMiddle, right, yiGuiHEIGHT / 10 / 2);
            }
            // bedMidPoint keeps this point on the wall line, so the cabinets and the feature wall
            // are positioned from it rather than from the moved bed point.
            bedMidPoint = new Vector2(bedMiddle.x, bedMiddle.y);

            // The distance passed on is half the bed depth plus the full feature-wall depth; for
            // example, bedWidth 2000 and zaoXingQiangWidth 100 give 100 + 10 = 110.
            float rayLength = bedWidth / 10 / 2;
            if (zaoXingQiangWidth > 0)
            {
                rayLength += zaoXingQiangWidth / 10;
            }
            bedMiddle = GetStartPointExtendPointInRoom(bedMiddle, left, rayLength, wallThickness);

            float bedAngle = wallAngle;
            if (isclockwise)
            {
                bedAngle = wallAngle + 180;
            }

            RoomProductDto bedProDto = createMainProDto(bedMiddle, bedPro, bedAngle);
            // Bedding is created against the bed record returned here, so there is no bedding when
            // the bed is not placed.
            if (chuangPinPro != null)
            {
                createChuangPin(bedProDto, chuangPinPro);
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro create bed createProductsOnTheMainProduct");
            createProductsOnTheMainProduct(bedPro, bedProDto);//创建卧床产品
            ShareMethods.shareMethods.AddLogStrMessage("Builder bedroom createProductsOnTheMainProduct end");
            
            createMainProAroundShiPin(bedPro, bedProDto, 150, zaoXingQiangPro);//创建周围产品
            ShareMethods.shareMethods.AddLogStrMessage("Builder bedroom createAllShiPin end");
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro create chuang tou gui 1");
        
        if (isCreateChuangTouGui2 && chuangTouGuiPro != null)
        {
            Vector2 bedSideMidPoint = Vector2.zero;
            // The first cabinet goes to the side away from the wardrobe: toward right when the
            // wardrobe is at the left end, otherwise toward left. Its offset is half the bed
            // length plus half the cabinet width; for example, 1800 and 500 give 90 + 25 = 115.
            if (isCreateBackYiGui)
            {
                bedSideMidPoint = Vector2.MoveTowards(bedMidPoint, left, bedLength / 10 / 2 + chuangTouGuiWIDTH / 10 / 2);
            }
            else if (isCreateYiGui)
            {
                bedSideMidPoint = Vector2.MoveTowards(bedMidPoint, right, bedLength / 10 / 2 + chuangTouGuiWIDTH / 10 / 2);
            }
            else
            {
                bedSideMidPoint = Vector2.MoveTowards(bedMidPoint, left, bedLength / 10 / 2 + chuangTouGuiWIDTH / 10 / 2);
            }
            float rayLength = chuangTouGuiHEIGHT / 10 / 2;
            bedSideMidPoint = GetStartPointExtendPointInRoom(bedSideMidPoint, left, rayLength, wallThickness);

            float chuangtougui1Angle = wallAngle;
            if (isclockwise)
            {
                chuangtougui1Angle = wallAngle + 180;
            }

            RoomProductDto chuangtougui1ProDto = createMainProDto(bedSideMidPoint, chuangTouGuiPro, chuangtougui1Angle);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro create chuang tou gui 1 createProductsOnTheMainProduct");
            
            createProductsOnTheMainProduct(chuangTouGuiPro, chuangtougui1ProDto);
            createMainProAroundShiPin(chuangTouGuiPro, chuangtougui1ProDto, 150, zaoXingQiangPro);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro create chuang tou gui 2");
        if (isCreateChuangTouGui3 && chuangTouGuiPro != null)
        {
            Vector2 bedModeBack = Vector2.zero;
            // The second cabinet mirrors the first and takes the opposite side of the bed in each
            // case.
            if (isCreateBackYiGui)
            {
                bedModeBack = Vector2.MoveTowards(bedMidPoint, right, bedLength / 10 / 2 + chuangTouGuiWIDTH / 10 / 2);
            }
            else if (isCreateYiGui)
            {
                bedModeBack = Vector2.MoveTowards(bedMidPoint, left, bedLength / 10 / 2 + chuangTouGuiWIDTH / 10 / 2);
            }
            else
            {
                bedModeBack = Vector2.MoveTowards(bedMidPoint, right, bedLength / 10 / 2 + chuangTouGuiWIDTH / 10 / 2);
            }
            float rayLength = chuangTouGuiHEIGHT / 10 / 2;
            bedModeBack = GetStartPointExtendPointInRoom(bedModeBack, left, rayLength, wallThickness);

            float chuangtougui2Angle = wallAngle;
            if (isclockwise)
            {
                chuangtougui2Angle = wallAngle + 180;
            }

            RoomProductDto chuangtougui2ProDto = createMainProDto(bedModeBack, chuangTouGuiPro, chuangtougui2Angle);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro create chuang tou gui 2 createProductsOnTheMainProduct");
            
            createProductsOnTheMainProduct(chuangTouGuiPro, chuangtougui2ProDto);
            createMainProAroundShiPin(chuangTouGuiPro, chuangtougui2ProDto, 150, zaoXingQiangPro);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro create last wall yigui");
        // This wardrobe stands at the left end. It is set in from left along the headboard wall by
        // half its depth, then moved out by half its width. It faces by lastWall's angle, turned
        // when the room is clockwise.
        if (isCreateYiGui && yiGuiPro != null)
        {
            float yiguiWallAngle = ShareMethods.GetWallAngle(lastWall);
            if (isclockwise)
            {
                yiguiWallAngle = yiguiWallAngle + 180;
            }

            Vector2 bedHeadRight = Vector2.MoveTowards(left, right, yiGuiHEIGHT / 10 / 2);

            bedHeadRight = GetStartPointExtendPointInRoom(bedHeadRight, right, yiGuiWIDTH / 10 / 2, wallThickness);

            createMainProDto(bedHeadRight, yiGuiPro, yiguiWallAngle);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro create next wall yigui");
        
        if (isCreateBackYiGui && yiGuiPro != null)
        {
            // The back-wardrobe angle comes from nextWall because it stands against that wall.
            float yiguiWallAngle = ShareMethods.GetWallAngle(nextWall);
            if (isclockwise)
            {
                yiguiWallAngle = yiguiWallAngle + 180;
            }

            // Mirrors the lastWall wardrobe, starting from the right end of the trimmed span.
            Vector2 bedHeadLeft = Vector2.MoveTowards(right, left, yiGuiHEIGHT / 10 / 2);

            bedHeadLeft = GetStartPointExtendPointInRoom(bedHeadLeft, left, yiGuiWIDTH / 10 / 2, wallThickness);

            createMainProDto(bedHeadLeft, yiGuiPro, yiguiWallAngle);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro create zao xing qiang");
        if (zaoXingQiangPro != null)
        {
            // The feature wall's default facing is the reverse of the bed's, so the clockwise case
            // uses the plain wall angle.
            float zaoxingQiangAngle = wallAngle + 180;
            if (isclockwise)
            {
                zaoxingQiangAngle = wallAngle;
            }

            Vector2 zaoxingQiangOrign;

            // If no bed was placed, the feature wall is anchored from the middle of the headboard
            // wall.
            zaoxingQiangOrign = (isCreateChuangTouGui && bedPro != null) ? bedMidPoint : Vector2.MoveTowards(left, right, Vector2.Distance(left, right) / 2f);
            // The feature wall moves out by only half its depth, while the bed's distance included
            // that depth in full.
            zaoxingQiangOrign = GetStartPointExtendPointInRoom(zaoxingQiangOrign, left, zaoXingQiangWidth / 10 / 2, wallThickness);

            CreateZaoXingQiangOrChuangLianDto(zaoxingQiangOrign, zaoXingQiangPro, biggestWall, zaoxingQiangAngle);
        }
    }
}
