/*
 * Works out furniture placement for one living room: it finds the room's products by category and
 * size, picks the sofa, TV and dining walls from the room's walls, and creates a placed copy of
 * each chosen product. The constructor loads the room record and its outline points. Builder then
 * runs a fixed sequence: classify the walls, collect the main products with GetMainPro, place them
 * with CreateMainPro, then call the floor, ceiling, wall and curtain steps. Inside CreateMainPro
 * the wall pickers run in order, because each needs the one before: the sofa wall feeds the TV
 * wall search, and both feed the dining wall choice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Room builder for the living room; most placement helpers it calls (createMainProDto,
/// GetStartPointExtendPointInRoom and the like) come from AIRoomBuilderBase.
/// </summary>
public class AIRoomLivingroom : AIRoomBuilderBase
{
    /// <summary>
    /// Stores the inputs, then searches the solution's RoomList for the entry whose gUID equals
    /// AIRoomGUID; the first match wins, and if none matches this constructor does not assign
    /// mAIRoomDto.
    /// </summary>
    public AIRoomLivingroom(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        mAIHouseDto = AIHouseDto;
        mAddRoomDto = addRoomDto;
        mAllProducts = allProducts;
        mCreateProductIDs = createProductIDs;
        // Starts an empty list in each instance.
        mCreateDefProductGUID = new List<string>();
        mAIRoomGUID = AIRoomGUID;
        foreach (var roomDto in mAIHouseDto.RoomList)
        {
            if (roomDto != null && roomDto.gUID == AIRoomGUID)
            {
                mAIRoomDto = roomDto;
                break;
            }
        }
        // Builds the outline from the added room's point GUIDs in list order, skipping points that
        // cannot be found or whose DeleteStatus is 1, so the list can be shorter than
        // PointGUIDList.
        curRoomPoints = new List<Vector2>();
        foreach (string pID in mAddRoomDto.PointGUIDList)
        {

            RoomPointDto mPDto = ShareMethods.GetPointDataByGUID(pID);
            if (mPDto != null && mPDto.DeleteStatus != 1)
            {
                Vector2 v3 = new Vector2((float)mPDto.x, (float)mPDto.y);
                curRoomPoints.Add(v3);
            }
        }
    }

    /// <summary>
    /// The steps run in this order; CreateMainPro needs the wall type map from the first step, and
    /// each later step runs after the main products are placed.
    /// </summary>
    public override void Builder()
    {
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom ", false);
        Dictionary<DefaultWallType, string> defWallTypeDic = null;

        // ProviderVersion 1 takes the first wall classifier; any other value, including 0, takes
        // the second.
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            defWallTypeDic = GetDefWallTypeByHouseProviderVersion1(mAddRoomDto);
        }
        else
        {
            defWallTypeDic = GetDefWallTypeByHouseProviderVersion2(mAddRoomDto);
        }
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom wallTypeDic end", false);
        Dictionary<string, RoomProductDto> mainPro = GetMainPro();
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom mainPro end", false);
        CreateMainPro(mainPro, defWallTypeDic);
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro end", false);
        createFloorAndCeilTex();
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom createFloorAndCeilTex end", false);
        createDiaoDingAndDiaoDeng();
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom createDiaoDingAndDiaoDeng end", false);
        createWallPro();
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom createWallPro end", false);
        createChuangLianPro();
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom createChuangLianPro end", false);
    }


    /// <summary>
    /// Gathers this room's undeleted products into slots keyed by label; the first product in
    /// RoomProductDtoList order to qualify for a slot keeps it, and later ones for the same slot
    /// are ignored.
    /// </summary>
    private Dictionary<string, RoomProductDto> GetMainPro()
    {
        Dictionary<string, RoomProductDto> MainPro = new Dictionary<string, RoomProductDto>();

        foreach (var Pro in mAIHouseDto.RoomProductDtoList)
        {
            if (Pro != null && Pro.DeleteStatus != 1 && Pro.RoomDtoGuid == mAIRoomGUID)
            {

                // Categories 1075 and 10040 share the "电视柜" slot, so whichever of them comes first
                // in the list fills it.
                if (Pro.categoryID == 1075 && !MainPro.ContainsKey("电视柜"))
                {
                    MainPro.Add("电视柜", Pro);
                }
                if (Pro.categoryID == 10040 && !MainPro.ContainsKey("电视柜"))//悬空式电视柜
                {
                    MainPro.Add("电视柜", Pro);
                }
                // Category 7110 is tested for both "电视背景墙" and "餐厅背景墙", so the first 7110 product
                // fills both slots with the same object.
                if (Pro.categoryID == 7110 && !MainPro.ContainsKey("电视背景墙"))
                {
                    MainPro.Add("电视背景墙", Pro);
                }
                if (Pro.categoryID == 7115 && !MainPro.ContainsKey("沙发墙"))//沙发背景墙
                {
                    MainPro.Add("沙发墙", Pro);
                }
                if (Pro.categoryID == 7110 && !MainPro.ContainsKey("餐厅背景墙"))
                {
                    MainPro.Add("餐厅背景墙", Pro);
                }
                if (Pro.categoryID == 1115 && !MainPro.ContainsKey("餐椅"))
                {
                    MainPro.Add("餐椅", Pro);
                }
                if (Pro.categoryID == 1095 && !MainPro.ContainsKey("餐椅"))//简约餐椅
                {
                    MainPro.Add("餐椅", Pro);
                }
                if (Pro.categoryID == 1110 && !MainPro.ContainsKey("餐桌"))
                {
                    MainPro.Add("餐桌", Pro);
                }
                if (Pro.categoryID == 1120 && !MainPro.ContainsKey("餐边柜"))
                {
                    MainPro.Add("餐边柜", Pro);
                }
                // Category 1065 is sorted by its size into one of four slots; a size that matches
                // no range gives 0 and the product is not kept.
                if (Pro.categoryID == 1065)
                {
                    int shafaproducttype = getshafaListProductModelsType(Pro);
                    if (shafaproducttype == 1)
                    {
                        if (!MainPro.ContainsKey("单人沙发"))
                        {
                            MainPro.Add("单人沙发", Pro);
                        }
                    }
                    else if (shafaproducttype == 2)
                    {
                        if (!MainPro.ContainsKey("双人沙发"))
                        {
                            MainPro.Add("双人沙发", Pro);
                        }
                    }
                    else if (shafaproducttype == 3)
                    {
                        if (!MainPro.ContainsKey("三人沙发"))
                        {
                            MainPro.Add("三人沙发", Pro);
                        }
                    }
                    else if (shafaproducttype == 4)
                    {
                        if (!MainPro.ContainsKey("L型沙发"))
                        {
                            MainPro.Add("L型沙发", Pro);
                        }
                    }
                }
                // Category 1070 is sorted by size into "边桌" or "茶几"; any other size leaves it out.
                if (Pro.categoryID == 1070)//茶几边桌
                {
                    int chajibianjiType = getchajibianjiListProductModelsType(Pro);
                    if (chajibianjiType == 5 && !MainPro.ContainsKey("边桌"))
                    {
                        MainPro.Add("边桌", Pro);
                    }
                    if (chajibianjiType == 6 && !MainPro.ContainsKey("茶几"))
                    {
                        MainPro.Add("茶几", Pro);
                    }
                }
                // Category 1020 fills "边桌" only if a 1070 product of side-table size has not
                // already taken it earlier in the list.
                if (Pro.categoryID == 1020 && !MainPro.ContainsKey("边桌"))
                {
                    MainPro.Add("边桌", Pro);
                }
            }
        }
        return MainPro;
    }
    /// <summary>
    /// Reads realSize as "width_height" and returns the first size band that holds both values, or
    /// 0. Example: "2000_900" fails band 1 and band 2 on width and returns 3. "1300_1000" has a
    /// band 2 width but too great a height, and fails band 3 on width, so it returns 0. float.Parse
    /// throws on text that is not a number, and indexing [1] throws when there is no underscore.
    /// </summary>
    int getshafaListProductModelsType(RoomProductDto _roomPro)
    {
        int ModelsType = 0;//1.单人沙发2.双人沙发3.三人沙发4.l型沙发
        float width = float.Parse(_roomPro.realSize.Split('_')[0]);
        float height = float.Parse(_roomPro.realSize.Split('_')[1]);
        // The bands share their edges; a width of exactly 1200 with a height of 400 to 800 lands
        // in band 1, because the bands are tested in order.
        if (width >= 600 && width <= 1200 && height >= 400 && height <= 800)
        {
            ModelsType = 1;
        }
        else if (width >= 1200 && width <= 1500 && height >= 500 && height <= 950)
        {
            ModelsType = 2;
        }
        else if (width >= 1500 && width <= 3000 && height >= 600 && height <= 1100)
        {
            ModelsType = 3;
        }
        else if (width >= 3000 && width <= 4000 && height >= 1200 && height <= 2500)
        {
            ModelsType = 4;
        }
        return ModelsType;
    }
    /// <summary>
    /// Same "width_height" parsing as the sofa check. "600_500" gives 5, "1200_600" gives 6, and
    /// "900_600" falls between the width bands and gives 0.
    /// </summary>
    int getchajibianjiListProductModelsType(RoomProductDto _roomPro)
    {
        int ModelsType = 0;
        float width = float.Parse(_roomPro.realSize.Split('_')[0]);
        float height = float.Parse(_roomPro.realSize.Split('_')[1]);
        if (width >= 400 && width <= 750 && height >= 400 && height <= 1100)
        {
            ModelsType = 5;//边桌
        }
        else if (width >= 1100 && width <= 1500 && height >= 500 && height <= 800)
        {
            ModelsType = 6;//茶几
        }
        return ModelsType;
    }

    /// <summary>
    /// Places the sofa group, the TV cabinet and the dining group along the chosen walls. Sizes
    /// from realSize are ten times the plan coordinate unit, so they are divided by 10 before they
    /// are used with points, and wall lengths are multiplied by 10 before they are compared with
    /// sizes.
    /// </summary>
    void CreateMainPro(Dictionary<string, RoomProductDto> mainPro, Dictionary<DefaultWallType, string> wallType)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro begin", false);
        // The Dictionary indexer throws KeyNotFoundException if the wall classifier left out any
        // of these five wall types.
        string zuichang = wallType[DefaultWallType.ZuiChangQiang];
        string linchuangJinqiang = wallType[DefaultWallType.LinChuangQiang_LiChuangJin];
        string linchaungYuanqiang = wallType[DefaultWallType.LinChuangQiang_LiChuangYuan];
        string MenQiangGUID = wallType[DefaultWallType.MenQiang];
        string chuang = wallType[DefaultWallType.ChuangQiang];
        string DianshiQiang = null;//电视墙
        // The returned wall is not kept.
        AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(zuichang);

        RoomWallDto MenQiang = ShareMethods.GetWallDataByGUID(MenQiangGUID);
        RoomWallDto chuangDto = ShareMethods.GetWallDataByGUID(chuang);
        RoomWallDto zuichangDto = ShareMethods.GetWallDataByGUID(zuichang);
        RoomWallDto linchaningjin = ShareMethods.GetWallDataByGUID(linchuangJinqiang);
        RoomWallDto linchaningyuan = ShareMethods.GetWallDataByGUID(linchaungYuanqiang);
        RoomWallDto shafaqiangDto = null;
        RoomWallDto dianshiqiangDto = null;
        RoomWallDto chanzhuoqiangDto = null;
        Vector2 shafadianV2 = Vector2.zero;
        RoomProductDto ShafaPro = null;
        RoomProductDto TVTable = null;
        RoomProductDto ChajiPro = null;
        RoomProductDto Chajibianji = null;
        RoomProductDto TvBackGround = null;
        RoomProductDto shafaqiangBackground = null;
        RoomProductDto CanzhuoPro = null;
        RoomProductDto ChairsPro = null;
        RoomProductDto Zhuoguan = null;
        RoomProductDto CanBackgroundPro = null;
        Vector2 shafabp = Vector2.zero;
        Vector2 shafaep = Vector2.zero;
        Vector2 shafazhongxin = Vector2.zero;

        // Each size defaults to 0 and stays 0 when its product is absent or its realSize part will
        // not parse as an int, so later sums simply leave that item out.
        int shafawidth = 0;
        int shafaheight = 0;
        int bianzhuowidth = 0;
        int bianzhouheight = 0;
        int shafaqiangbgwidth = 0;


        int cajiWidth = 0;
        int cajiHeight = 0;

        int diangshiguiwidth = 0;
        int dianshiqiangWidth = 0;


        int canzhuowidth = 0;
        int canzhuoheight = 0;
        int chairwidth = 0;
        int chairheight = 0;
        int zhuoguanwidth = 0;
        int zhuoguanheight = 0;
        int CanBackgroundWidth = 0;
        // The four sofa slots are checked in this order and each overwrites the last, so if
        // several are filled the L-shaped one wins, then three-seat, then two-seat.
        if (mainPro.ContainsKey("单人沙发"))
        {
            ShafaPro = mainPro["单人沙发"];
            int.TryParse(ShafaPro.realSize.Split('_')[0], out shafawidth);
            int.TryParse(ShafaPro.realSize.Split('_')[1], out shafaheight);
        }
        if (mainPro.ContainsKey("双人沙发"))
        {
            ShafaPro = mainPro["双人沙发"];
            int.TryParse(ShafaPro.realSize.Split('_')[0], out shafawidth);
            int.TryParse(ShafaPro.realSize.Split('_')[1], out shafaheight);
        }
        if (mainPro.ContainsKey("三人沙发"))
        {
            ShafaPro = mainPro["三人沙发"];
            int.TryParse(ShafaPro.realSize.Split('_')[0], out shafawidth);
            int.TryParse(ShafaPro.realSize.Split('_')[1], out shafaheight);
        }
        if (mainPro.ContainsKey("L型沙发"))
        {
            ShafaPro = mainPro["L型沙发"];
            int.TryParse(ShafaPro.realSize.Split('_')[0], out shafawidth);
            int.TryParse(ShafaPro.realSize.Split('_')[1], out shafaheight);
        }
        if (mainPro.ContainsKey("边桌"))
        {
            Chajibianji = mainPro["边桌"];
            int.TryParse(Chajibianji.realSize.Split('_')[0], out bianzhuowidth);
            int.TryParse(Chajibianji.realSize.Split('_')[1], out bianzhouheight);
        }
        if (mainPro.ContainsKey("电视背景墙"))
        {
            TvBackGround = mainPro["电视背景墙"];
            // For the two background walls and the TV cabinet only the second realSize part is
            // read; it serves as the depth from the wall.
            int.TryParse(TvBackGround.realSize.Split('_')[1], out dianshiqiangWidth);
        }
        if (mainPro.ContainsKey("沙发墙"))
        {
            shafaqiangBackground = mainPro["沙发墙"];
            int.TryParse(shafaqiangBackground.realSize.Split('_')[1], out shafaqiangbgwidth);
        }
        if (mainPro.ContainsKey("茶几"))
        {
            ChajiPro = mainPro["茶几"];
            int.TryParse(ChajiPro.realSize.Split('_')[0], out cajiWidth);
            int.TryParse(ChajiPro.realSize.Split('_')[1], out cajiHeight);
        }
        if (mainPro.ContainsKey("餐桌"))
        {
            CanzhuoPro = mainPro["餐桌"];
            int.TryParse(CanzhuoPro.realSize.Split('_')[0], out canzhuowidth);
            int.TryParse(CanzhuoPro.realSize.Split('_')[1], out canzhuoheight);
        }
        if (mainPro.ContainsKey("餐椅"))
        {
            ChairsPro = mainPro["餐椅"];
            int.TryParse(ChairsPro.realSize.Split('_')[0], out chairwidth);
            int.TryParse(ChairsPro.realSize.Split('_')[1], out chairheight);
        }
        if (mainPro.ContainsKey("餐边柜"))
        {
            Zhuoguan = mainPro["餐边柜"];
            int.TryParse(Zhuoguan.realSize.Split('_')[0], out zhuoguanwidth);
            int.TryParse(Zhuoguan.realSize.Split('_')[1], out zhuoguanheight);
        }
        if (mainPro.ContainsKey("餐厅背景墙"))
        {
            CanBackgroundPro = mainPro["餐厅背景墙"];
            int.TryParse(CanBackgroundPro.realSize.Split('_')[1], out CanBackgroundWidth);
        }
        if (mainPro.ContainsKey("电视柜"))
        {
            TVTable = mainPro["电视柜"];
            int.TryParse(TVTable.realSize.Split('_')[1], out diangshiguiwidth);
        }
        bool isshafa = false;
        bool isbianzhou = false;
        bool isbianzhou2 = false;
        bool iscaji = false;
        bool isCanzhuo = false;
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro 1", false);
        // Nothing is placed unless the near-window, far-window and door walls all resolve to wall
        // records.
        if (linchaningjin != null && linchaningyuan != null && MenQiang != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro 2", false);

            // Picks the sofa wall and the usable segment on it; a null wall means no segment was
            // found, and the method gives up before placing anything.
            GetShaFaQiangGuid(linchaningjin, linchaningyuan, MenQiang, out shafaqiangDto, out shafabp, out shafaep, out shafazhongxin);
            if (shafaqiangDto == null)
            {
                return;
            }
            // Example: a 400-unit segment gives 4000; with a 2200 sofa and 500 side tables the
            // limit is 2200 + 1000 = 3200, so the sofa and both side tables are placed. At 3000
            // only the sofa and one side table fit, and at 2000 no flag is set, so the sofa is not
            // placed.
            float shafaChange = Vector2.Distance(shafabp, shafaep) * 10;
            if (shafaChange > shafawidth + bianzhuowidth * 2)
            {
                isshafa = true;
                isbianzhou = true;
                isbianzhou2 = true;
            }
            else if (shafaChange > shafawidth && shafaChange <= shafawidth + bianzhuowidth * 2)
            {
                isshafa = true;
                isbianzhou = true;
            }
            else if (shafaChange > shafawidth && shafaChange < shafawidth + 10)
            {
                isshafa = true;
            }
            Vector2 shafaCenter = Vector2.zero;
            // The sofa starts at the midpoint of the segment.
            Vector2 shafaCenter1 = Vector2.MoveTowards(shafabp, shafaep, Vector2.Distance(shafabp, shafaep) / 2);
            // With both side tables placed, if the sofa wall meets the window wall at a shared
            // corner, the sofa center is moved along the wall away from that corner. The move
            // leaves half the sofa, one side table and 5 units between center and corner. Example:
            // sofa 2200 and table 500 give 110 + 50 + 5 = 165, so on a 400-unit wall the center
            // lands 235 from the far end.
            if (isbianzhou && isbianzhou2)
            {
                if (shafaqiangDto.EndPointGUID == chuangDto.BeginPointGUID)
                {
                    shafaCenter1 = Vector2.MoveTowards(shafabp, shafaep, Vector2.Distance(shafabp, shafaep) - ((shafawidth / 10 / 2 + bianzhuowidth / 10 + 5)));
                }
                if (shafaqiangDto.BeginPointGUID == chuangDto.EndPointGUID)
                {
                    shafaCenter1 = Vector2.MoveTowards(shafaep, shafabp, Vector2.Distance(shafabp, shafaep) - ((shafawidth / 10 / 2 + bianzhuowidth / 10 + 5)));
                }
            }
            // Keeps the center on the wall line before the offset below; the side tables, coffee
            // table, sofa background and fallback TV points are all measured from this copy.
            shafaCenter = new Vector2(shafaCenter1.x, shafaCenter1.y);
            // The offset from the wall is half the sofa depth, plus the full background depth when
            // a sofa background exists. Integer division truncates: a depth of 950 gives 95 / 2 =
            // 47.
            float ya = (shafaheight / 10 / 2);
            if (shafaqiangbgwidth > 0)
            {
                ya += (shafaqiangbgwidth / 10);
            }
            // shafaqiangDto is not null here, because a missing sofa wall returns early above.
            shafaCenter1 = GetStartPointExtendPointInRoom(shafaCenter1, shafabp, ya, (float)shafaqiangDto.thickness);
            if (shafaqiangDto != null && chuang != null && chuang != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro 3", false);
                // Looks for a wall facing the sofa; it sets dianshiqiangDto and the foot point
                // shafadianV2, or leaves them null and zero.
                GetDianShiQiangGuid(shafaqiangDto.gUID, chuangDto.gUID, shafabp, shafaep, shafaCenter1, out DianshiQiang, out dianshiqiangDto, out shafadianV2);
            }
            // The dining wall is chosen only once a TV wall exists; the table is placed only when
            // both that wall and a table product exist.
            if (shafaqiangDto != null && dianshiqiangDto != null && chuangDto != null && MenQiang != null)
            {
                GetCanZhuoQiangGuid(shafabp, shafaep, shafaqiangDto, dianshiqiangDto, chuangDto, MenQiang, out chanzhuoqiangDto);
                if (chanzhuoqiangDto != null && CanzhuoPro != null)
                {
                    isCanzhuo = true;
                }
            }

            // The coffee table goes in only if the gap between the sofa segment midpoint and the
            // TV wall point (times 10) exceeds sofa depth + coffee table depth + TV cabinet depth
            // + 60. Example: 900 + 500 + 450 + 60 = 1910 needs more than 191 plan units.
            if (Vector2.Distance(shafazhongxin, shafadianV2) * 10 > shafaheight + cajiHeight + diangshiguiwidth + 60)
            {
                iscaji = true;
            }
            // Stores the winding of the room outline in the shared isclockwise field; when set,
            // the sofa angle and dining table angle are turned by 180 degrees.
            isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(zuichangDto, mAddRoomDto));

            float shafaangle = ShareMethods.GetWallAngle(shafaqiangDto);
            if (isclockwise)
            { shafaangle += 180; }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro createShafa", false);
            if (isshafa && ShafaPro != null)
            {
                RoomProductDto shafaproduct = createMainProDto(shafaCenter1, ShafaPro, shafaangle);
                createProductsOnTheMainProduct(ShafaPro, shafaproduct);
                if (shafaqiangBackground != null)
                {
                    // The sofa background is set half its own depth out from the wall line at
                    // shafaCenter, using the wall's own angle without the clockwise turn.
                    Vector2 BackgroundPoint = GetStartPointExtendPointInRoom(shafaCenter, shafaep, shafaqiangbgwidth / 10 / 2, (float)shafaqiangDto.thickness);
                    float tianGOD = ShareMethods.GetWallAngle(shafaqiangDto);
                    CreateZaoXingQiangOrChuangLianDto(BackgroundPoint, shafaqiangBackground, shafaqiangDto, tianGOD);
                }
                createMainProAroundShiPin(ShafaPro, shafaproduct, 150, null);
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create bianzhuo", false);
            if (isbianzhou && Chajibianji != null)
            {
                // The first side table sits beside the sofa toward the segment start, half the
                // sofa width plus half the table width from the center. It is then moved out from
                // the wall by the same depth as the sofa, so the two line up.
                Vector2 bianzhuop = Vector2.MoveTowards(shafaCenter, shafabp, (shafawidth / 10 / 2 + bianzhuowidth / 10 / 2));
                float bianzhuo = (shafaheight / 10 / 2);
                if (shafaqiangbgwidth > 0)
                {
                    bianzhuo += shafaqiangbgwidth / 10;
                }
                bianzhuop = GetStartPointExtendPointInRoom(bianzhuop, shafaep, bianzhuo, (float)shafaqiangDto.thickness);
                RoomProductDto bianzoProduct = createMainProDto(bianzhuop, Chajibianji, shafaangle);
                createProductsOnTheMainProduct(Chajibianji, bianzoProduct);
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create bianzhuo2", false);
            if (isbianzhou2 && Chajibianji != null)
            {
                // The second side table mirrors the first toward the segment end.
                Vector2 bianzhuop = Vector2.MoveTowards(shafaCenter, shafaep, (shafawidth / 10 / 2 + bianzhuowidth / 10 / 2));
                float bianzhuo = (shafaheight / 10 / 2);
                if (shafaqiangbgwidth > 0)
                {
                    bianzhuo += shafaqiangbgwidth / 10;
                }
                bianzhuop = GetStartPointExtendPointInRoom(bianzhuop, shafaep, bianzhuo, (float)shafaqiangDto.thickness);
                RoomProductDto bianzoProduct = createMainProDto(bianzhuop, Chajibianji, shafaangle);
                createProductsOnTheMainProduct(Chajibianji, bianzoProduct);
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create caji", false);
            if (iscaji && ChajiPro != null)
            {
                Vector2 cajip = Vector2.zero;
                // The coffee table's offset from the wall is the full sofa depth, a 30-unit gap
                // and half the table depth, plus any background depth. Example: 900 and 500 give
                // 90 + 30 + 25 = 145.
                float caji = (shafaheight / 10 + 30 + cajiHeight / 10 / 2);
                if (shafaqiangbgwidth > 0)
                {
                    caji += shafaqiangbgwidth / 10;
                }
                cajip = GetStartPointExtendPointInRoom(shafaCenter, shafaep, caji, (float)shafaqiangDto.thickness);
                RoomProductDto cajipro = createMainProDto(cajip, ChajiPro, shafaangle);
                createProductsOnTheMainProduct(ChajiPro, cajipro);
                createMainProAroundShiPin(ChajiPro, cajipro, 150, null);
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create dianshigui", false);
            Vector2 dianshigui = Vector2.zero;
            // The TV cabinet is placed only when a sofa is being placed and a TV wall was found.
            if ((TVTable != null & isshafa) && ShafaPro != null && dianshiqiangDto != null)
            {
                // Float division here keeps the half-unit, unlike the integer divisions used for
                // the sofa group.
                float dingshiguiwith = diangshiguiwidth / 10f / 2f;
                if (dianshiqiangWidth > 0)
                {
                    dingshiguiwith += (dianshiqiangWidth / 10f / 2f);
                }
                Vector2 dianshiwangP = Vector2.zero;

                RoomPointDto wc = ShareMethods.GetPointDataByGUID(dianshiqiangDto.BeginPointGUID);
                RoomPointDto mg = ShareMethods.GetPointDataByGUID(dianshiqiangDto.EndPointGUID);
                if (wc != null && mg != null)
                {
                    bool shi = false;
                    // Projects the sofa center onto the TV wall. When the foot lands on the wall
                    // (shi is true), the cabinet and the TV background are set out from that foot.
                    // Otherwise, and when the wall's points are missing, they are set out from the
                    // sofa's wall-line center.
                    Vector2 dianshiwangV2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(wc.MyV2(), mg.MyV2(), shafaCenter1, out shi);

                    if (shi == true)
                    {
                        dianshigui = GetStartPointExtendPointInRoom(dianshiwangV2, wc.MyV2(), dingshiguiwith, (float)dianshiqiangDto.thickness);
                        dianshiwangP = GetStartPointExtendPointInRoom(dianshiwangV2, wc.MyV2(), dianshiqiangWidth / 10 / 2, (float)dianshiqiangDto.thickness);
                    }
                    else
                    {
                        dianshigui = GetStartPointExtendPointInRoom(shafaCenter, shafabp, dingshiguiwith, (float)dianshiqiangDto.thickness);
                        dianshiwangP = GetStartPointExtendPointInRoom(shafaCenter, shafaep, dianshiqiangWidth / 10 / 2, (float)dianshiqiangDto.thickness);
                    }
                }
                else
                {
                    dianshigui = GetStartPointExtendPointInRoom(shafaCenter, shafabp, dingshiguiwith, (float)dianshiqiangDto.thickness);
                    dianshiwangP = GetStartPointExtendPointInRoom(shafaCenter, shafaep, dianshiqiangWidth / 10 / 2, (float)dianshiqiangDto.thickness);
                }
                // The cabinet's angle is the sofa's angle plus 180, so it faces the sofa; the TV
                // background uses the same angle.
                RoomProductDto dianshiguiPro = createMainProDto(dianshigui, TVTable, shafaangle + 180);
                if (TvBackGround != null)
                {
                    CreateZaoXingQiangOrChuangLianDto(dianshiwangP, TvBackGround, dianshiqiangDto, shafaangle + 180);
                }

                createProductsOnTheMainProduct(TVTable, dianshiguiPro);
                createMainProAroundShiPin(TVTable, dianshiguiPro, 150, null);
            }

            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create canzhuo", false);
            Vector2 canzhuop = Vector2.zero;
            // isCanzhuo already requires the dining wall and the table, so this is the only extra
            // gate.
            if ((chanzhuoqiangDto != null && CanzhuoPro != null) && isCanzhuo && chanzhuoqiangDto != null)
            {
                Vector2 can = Vector2.zero;
                float canDis = (canzhuowidth / 10 / 2);
                if (CanBackgroundWidth > 0)
                {
                    canDis += (CanBackgroundWidth / 10);
                }
                // When the dining wall is the TV wall, the table starts at the end farther from
                // the TV cabinet and is moved inward by sideboard depth + half table depth + 80.
                // Example: 400 and 900 give 40 + 45 + 80 = 165.
                if (dianshiqiangDto.gUID == chanzhuoqiangDto.gUID)
                {
                    if (Vector2.Distance(dianshigui, dianshiqiangDto.MyBPV2()) > Vector2.Distance(dianshigui, dianshiqiangDto.MyEPV2()))
                    {
                        can = Vector2.MoveTowards(chanzhuoqiangDto.MyBPV2(), chanzhuoqiangDto.MyEPV2(), zhuoguanheight / 10 + canzhuoheight / 10 / 2 + 80);
                    }
                    else
                    {
                        can = Vector2.MoveTowards(chanzhuoqiangDto.MyEPV2(), chanzhuoqiangDto.MyBPV2(), zhuoguanheight / 10 + canzhuoheight / 10 / 2 + 80);
                    }
                }
                else
                {
                    // On any other wall the table is set 80 units past the midpoint, measured from
                    // the end point toward the begin point.
                    can = Vector2.MoveTowards(chanzhuoqiangDto.MyEPV2(), chanzhuoqiangDto.MyBPV2(), Vector2.Distance(chanzhuoqiangDto.MyEPV2(), chanzhuoqiangDto.MyBPV2()) / 2f + 80);
                }
                // canzhuop keeps the point on the wall line for the dining background, before the
                // offset into the room.
                canzhuop = new Vector2(can.x, can.y);
                can = new Vector2(can.x, can.y);
                can = GetStartPointExtendPointInRoom(can, chanzhuoqiangDto.MyEPV2(), canDis, (float)chanzhuoqiangDto.thickness);
                float wallAngle = ShareMethods.GetWallAngle(chanzhuoqiangDto);
                if (isclockwise)
                {
                    wallAngle += 180;
                }
                // The table is turned 90 degrees from the wall direction, plus 180 when the
                // outline is clockwise.
                RoomProductDto canzhuopRoomPro = createMainProDto(can, CanzhuoPro, wallAngle + 90);
                if (CanBackgroundPro != null)
                {
                    Vector2 canzhuobp = GetStartPointExtendPointInRoom(canzhuop, chanzhuoqiangDto.MyEPV2(), CanBackgroundWidth / 10 / 2, (float)chanzhuoqiangDto.thickness);

                    float temAE = ShareMethods.GetWallAngle(chanzhuoqiangDto);
                    CreateZaoXingQiangOrChuangLianDto(canzhuobp, CanBackgroundPro, chanzhuoqiangDto, temAE);
                }

                createProductsOnTheMainProduct(CanzhuoPro, canzhuopRoomPro);
                createMainProAroundShiPin(CanzhuoPro, canzhuopRoomPro, 150, null);
                if (ChairsPro != null && chanzhuoqiangDto != null)
                {
                    TableAroundChairsType chairType = TableAroundChairsType.CreateLeftRight;
                    // The chair layout depends on the table angle folded into 0 to 180. Within 10
                    // degrees of 0 or 180 it gives CreateUpDown, otherwise CreateLeftRight.
                    // Example: 185 folds to 5 and gives UpDown; 95 gives LeftRight.
                    float zhouc = Mathf.Abs((float)canzhuopRoomPro.angle);
                    zhouc %= 180f;
                    if (zhouc <= 10 || zhouc >= 170)
                    {
                        chairType = TableAroundChairsType.CreateUpDown;
                    }
                    createTableAroundChairs(canzhuopRoomPro, ChairsPro, chairType, 100, 100);
                }

            }

            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create biangui", false);
            Vector2 canbiangui = Vector2.zero;
            // The sideboard needs only the dining wall, not the dining table, so it can be placed
            // without a table.
            if (Zhuoguan != null && chanzhuoqiangDto != null)
            {
                float canBianGui = zhuoguanwidth / 10 / 2;
                if (CanBackgroundWidth > 0)
                {
                    canBianGui += CanBackgroundWidth / 10;
                }
                // Like the table on a shared wall, the sideboard is measured from the end farther
                // from the TV cabinet, set in by half its depth and then out from the wall by half
                // its width plus any background depth.
                if (Vector2.Distance(dianshigui, dianshiqiangDto.MyBPV2()) > Vector2.Distance(dianshigui, dianshiqiangDto.MyEPV2()))
                {
                    canbiangui = Vector2.MoveTowards(chanzhuoqiangDto.MyBPV2(), chanzhuoqiangDto.MyEPV2(), zhuoguanheight / 10 / 2);


                }
                else
                {
                    canbiangui = Vector2.MoveTowards(chanzhuoqiangDto.MyEPV2(), chanzhuoqiangDto.MyBPV2(), zhuoguanheight / 10 / 2);

                }
                canbiangui = new Vector2(canbiangui.x, canbiangui.y);
                canbiangui = GetStartPointExtendPointInRoom(canbiangui, chanzhuoqiangDto.MyEPV2(), canBianGui, (float)chanzhuoqiangDto.thickness);
                // The sideboard angle is taken from the sofa wall plus 90, not from the dining
                // wall.
                RoomProductDto biangui = createMainProDto(canbiangui, Zhuoguan, shafaangle + 90);
                createProductsOnTheMainProduct(Zhuoguan, biangui);
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create canzhuoqiang", false);

            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create shafaqiang", false);
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create dianshiqiang", false);
        }
    }


    /// <summary>
    /// Picks the sofa wall and the segment on it to use. The out points stay zero and the wall
    /// stays null when basicsProviderType is neither 1 nor 2. They also stay zero when the needed
    /// wall points or door cannot be found, so CreateMainPro checks the wall for null.
    /// </summary>
    private void GetShaFaQiangGuid(RoomWallDto linchuangqiangjinDto, RoomWallDto linchuangqiangyuanDto, RoomWallDto menQiang, out RoomWallDto shafaqiangDto, out Vector2 shafaQiangBp, out Vector2 shafaQiangEp, out Vector2 shafazhonxin)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid start", false);
        string shafaqiangGuid = null;
        shafaqiangDto = null;
        shafaQiangBp = Vector2.zero;
        shafaQiangEp = Vector2.zero;
        shafazhonxin = Vector2.zero;
        if (ShareMethods.currentProgramData.basicsProviderType == 1)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 1 start", false);
            // Type 1: a door wall that is also one of the window-side walls becomes the sofa wall;
            // otherwise the longer of the two window-side walls is used, and a tie goes to the
            // near one.
            if (menQiang.gUID == linchuangqiangjinDto.gUID || menQiang.gUID == linchuangqiangyuanDto.gUID)
            {
                shafaqiangGuid = menQiang.gUID;
            }
            else if (linchuangqiangjinDto.WallLength() < linchuangqiangyuanDto.WallLength())
            {
                shafaqiangGuid = linchuangqiangyuanDto.gUID;
            }
            else
            {
                shafaqiangGuid = linchuangqiangjinDto.gUID;
            }
            shafaqiangDto = ShareMethods.GetWallDataByGUID(shafaqiangGuid);
            if (shafaqiangGuid == menQiang.gUID)
            {
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 1 a", false);
                double famendistance = 0;
                double secondmendis = 0;
                Vector2 mendp = Vector2.zero;
                Vector2 mendpe = Vector2.zero;
                if (menQiang.WallDoorList != null && menQiang.WallDoorList.Count > 0)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 1 b", false);
                    foreach (var men in menQiang.WallDoorList)
                    {
                        if (men != null && men.DeleteStatus == 0)
                        {
                            RoomPointDto mestartr = null;
                            RoomPointDto meEndr = null;
                            famendistance = men.distanceFromStart;
                            // originalSize's first part is the door width in the larger unit, so
                            // it is divided by 10; float.Parse throws if that part is not a
                            // number.
                            float widthor = float.Parse(men.originalSize.Split('_')[0])/10f;
                            ShareMethods.GetWallBeginAndEndPoint(menQiang, out mestartr, out meEndr);
                            if (mestartr == null || meEndr == null)
                            {
                                // If the wall's end points cannot be found, the search stops with
                                // the segment left at zero.
                                break;
                            }
                            mendp = new Vector2((float)mestartr.x, (float)mestartr.y);
                            mendpe = new Vector2((float)meEndr.x, (float)meEndr.y);
                            secondmendis = Vector2.Distance(mendp, mendpe) - famendistance;
                            if (famendistance > secondmendis)
                            {
                                shafaQiangBp = mendp;
                                shafaQiangEp = Vector2.MoveTowards(mendp, mendpe, (float)famendistance - (widthor / 2));
                            }
                            else
                            {
                                shafaQiangBp = Vector2.MoveTowards(mendp, mendpe, (float)famendistance + (widthor / 2));
                                shafaQiangEp = mendpe;
                            }
                            float mendisc = Vector2.Distance(shafaQiangBp, shafaQiangEp);
                            shafazhonxin = Vector2.MoveTowards(shafaQiangBp, shafaQiangEp, mendisc / 2);
                            break;
                        }
                    }
                }
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 1 c", false);
                Vector2 cbp = Vector2.zero;
                Vector2 cep = Vector2.zero;
                RoomPointDto cstartPoint = null;
                RoomPointDto cendpoint = null;
                // A sofa wall without a door uses its full length, and the midpoint is the center.
                ShareMethods.GetWallBeginAndEndPoint(shafaqiangDto, out cstartPoint, out cendpoint);
                if (cstartPoint != null && cendpoint != null)
                {
                    cbp = new Vector2((float)cstartPoint.x, (float)cstartPoint.y);
                    cep = new Vector2((float)cendpoint.x, (float)cendpoint.y);
                    shafaQiangBp = cbp;
                    shafaQiangEp = cep;
                    float cdis = Vector2.Distance(shafaQiangBp, shafaQiangEp);
                    shafazhonxin = Vector2.MoveTowards(shafaQiangBp, shafaQiangEp, cdis / 2);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 1 end", false);
        }
        else if (ShareMethods.currentProgramData.basicsProviderType == 2)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 2 start", false);

            // Type 2 looks at the walls before and after the door wall in the drawing engine's
            // wall chain, and picks the sofa wall from them by length.
            GaiaDrawingEnginee.GaiaWall gw = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(menQiang.gUID);
            RoomWallDto lastwall = ShareMethods.GetWallDataByGUID(gw.GetLastWall().GUID);
            RoomWallDto nextwall = ShareMethods.GetWallDataByGUID(gw.GetNextWall().GUID);
            if (nextwall.gUID == linchuangqiangjinDto.gUID || nextwall.gUID == linchuangqiangjinDto.gUID)
            {
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 2 a", false);
                if (nextwall.WallLength() < lastwall.WallLength())
                {
                    shafaqiangGuid = lastwall.gUID;
                }
                else
                {
                    shafaqiangGuid = nextwall.gUID;
                }
            }
            else if (lastwall.gUID == linchuangqiangyuanDto.gUID || lastwall.gUID == linchuangqiangyuanDto.gUID)
            {
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 2 b", false);
                if (nextwall.WallLength() < lastwall.WallLength())
                {
                    shafaqiangGuid = nextwall.gUID;
                }
                else
                {
                    shafaqiangGuid = lastwall.gUID;
                }
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 2 c", false);
                // Neither neighbour matched, so the longer window-side wall is used; a tie goes to
                // the far one here, unlike type 1.
                if (linchuangqiangjinDto.WallLength() > linchuangqiangyuanDto.WallLength())
                {
                    shafaqiangGuid = linchuangqiangjinDto.gUID;
                }
                else
                {
                    shafaqiangGuid = linchuangqiangyuanDto.gUID;
                }

            }
            shafaqiangDto = ShareMethods.GetWallDataByGUID(shafaqiangGuid);
            Vector2 cbp = Vector2.zero;
            Vector2 cep = Vector2.zero;
            RoomPointDto cstartPoint = null;
            RoomPointDto cendpoint = null;
            // Type 2 always uses the full length of the chosen wall.
            ShareMethods.GetWallBeginAndEndPoint(shafaqiangDto, out cstartPoint, out cendpoint);
            if (cstartPoint != null && cendpoint != null)
            {
                cbp = new Vector2((float)cstartPoint.x, (float)cstartPoint.y);
                cep = new Vector2((float)cendpoint.x, (float)cendpoint.y);
                shafaQiangBp = cbp;
                shafaQiangEp = cep;
                float cdis = Vector2.Distance(shafaQiangBp, shafaQiangEp);
                shafazhonxin = Vector2.MoveTowards(shafaQiangBp, shafaQiangEp, cdis / 2);
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 2 end", false);
        }
    }
    /// <summary>
    /// Looks for the TV wall among the room's walls other than the sofa and window walls, keeping
    /// the first, in WallGUIDList order, that lies in the same orientation band as the sofa wall
    /// and onto which the sofa point projects. If none qualifies the outputs stay null and zero.
    /// </summary>
    private void GetDianShiQiangGuid(string shafaqiangGuid, string chuangqiangGUID, Vector2 shafaQiangBp, Vector2 shafaQiangEp, Vector2 shafazhongxin, out string dianshiqiangGuid, out RoomWallDto dianshiqiangDto, out Vector2 dianShiQiangZhongxinV2)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetDianShiQiangGuid start", false);
        bool judgementint = false;
        bool isshicunghuxiang = false;//true为上下相对，false为左右相对
        dianshiqiangGuid = null;
        dianshiqiangDto = null;
        dianShiQiangZhongxinV2 = Vector2.zero;
        RoomWallDto shafaqiangDtob = ShareMethods.GetWallDataByGUID(shafaqiangGuid);
        // The absolute angle is truncated to an int and split into two bands: within 45 degrees of
        // 0, 180 or 360 is one band, the rest the other. Example: -170 becomes 170 and falls in
        // the first band; 90 falls in the second.
        int shafaqiangangle = (int)Mathf.Abs(ShareMethods.GetWallAngle(shafaqiangDtob));
        if (shafaqiangangle < 45 || (shafaqiangangle < 225 && shafaqiangangle > 135 || shafaqiangangle > 315))
        {
            isshicunghuxiang = true;
        }
        foreach (string element in mAddRoomDto.WallGUIDList)
        {
            if (element != shafaqiangGuid && element != chuangqiangGUID)
            {
                RoomWallDto dianshiqiangDtob = ShareMethods.GetWallDataByGUID(element);
                // Deleted walls and walls whose end points cannot be found are skipped.
                if (dianshiqiangDtob != null && dianshiqiangDtob.DeleteStatus != 1)
                {
                    RoomPointDto dianshistratr = ShareMethods.GetPointDataByGUID(dianshiqiangDtob.BeginPointGUID);
                    RoomPointDto dianshiendr = ShareMethods.GetPointDataByGUID(dianshiqiangDtob.EndPointGUID);
                    if (dianshistratr != null && dianshiendr != null)
                    {
                        Vector2 dianshistratpv2 = new Vector2((float)dianshistratr.x, (float)dianshistratr.y);
                        Vector2 dianshiendpv2 = new Vector2((float)dianshiendr.x, (float)dianshiendr.y);
                        bool dianshicunghu = false;
                        int nextwallangle = (int)Mathf.Abs(ShareMethods.GetWallAngle(ShareMethods.GetWallDataByGUID(element)));
                        if (nextwallangle < 45 || (nextwallangle < 225 && nextwallangle > 135 || nextwallangle > 315))
                        {
                            dianshicunghu = true;
                        }
                        if (isshicunghuxiang == true && dianshicunghu == true)
                        {
                            // judgementint tells whether the foot of the perpendicular from the
                            // sofa point lands on this wall; if it does not, the wall is passed
                            // over.
                            Vector2 dianshiV3 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(dianshistratpv2, dianshiendpv2, shafazhongxin, out judgementint);
                            if (judgementint == false)
                            {
                                continue;
                            }
                            else
                            {
                                dianshiqiangDto = ShareMethods.GetWallDataByGUID(element);
                                dianshiqiangGuid = element;
                                dianShiQiangZhongxinV2 = dianshiV3;
                                // The foot point is worked out again from the wall record's own
                                // end points and replaces the first result.
                                Vector2 dianshiV3E = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(dianshiqiangDto.MyBPV2(), dianshiqiangDto.MyEPV2(), shafazhongxin, out judgementint);
                                dianShiQiangZhongxinV2 = dianshiV3E;
                                break;
                            }
                        }
                        else if (isshicunghuxiang == false && dianshicunghu == false)
                        {
                            Vector2 dianshiV3 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(dianshistratpv2, dianshiendpv2, shafazhongxin, out judgementint);
                            if (judgementint == true)
                            {
                                dianshiqiangDto = ShareMethods.GetWallDataByGUID(element);
                                dianshiqiangGuid = shafaqiangDtob.gUID;
                                dianShiQiangZhongxinV2 = dianshiV3;
                                Vector2 dianshiV3E = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(dianshiqiangDto.MyBPV2(), dianshiqiangDto.MyEPV2(), shafazhongxin, out judgementint);
                                dianShiQiangZhongxinV2 = dianshiV3E;
                                break;
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetDianShiQiangGuid end", false);
    }

    /// <summary>
    /// Picks the dining wall. dianshigaudu is the sofa segment length, and 500 is in plan units.
    /// When both that segment and the TV wall are longer than 500, the TV wall is used, unless the
    /// sofa segment is longer and lies on the door wall, in which case the sofa wall is used.
    /// </summary>
    private void GetCanZhuoQiangGuid(Vector2 shafaBP, Vector2 shafaEP, RoomWallDto shafaqiangDto, RoomWallDto dianshiqiangDto, RoomWallDto chuangqiangDto, RoomWallDto menqiangDto, out RoomWallDto chanzhuoqiangDto)
    {
        chanzhuoqiangDto = null;
        float dianshigaudu = Vector2.Distance(shafaBP, shafaEP);
        if (dianshigaudu > 500 && dianshiqiangDto.WallLength() > 500)
        {
            if (dianshigaudu > dianshiqiangDto.WallLength())
            {
                if (shafaqiangDto.gUID != menqiangDto.gUID)
                {
                    chanzhuoqiangDto = dianshiqiangDto;
                }
                else
                {
                    chanzhuoqiangDto = shafaqiangDto;
                }

            }
            else
            {
                chanzhuoqiangDto = dianshiqiangDto;
            }
        }
        else
        {
            // Otherwise it searches the walls other than the sofa, window and TV walls for one
            // that meets the sofa wall end-to-begin or begin-to-end and is longer than 300. A
            // later match replaces an earlier one, and the wall stays null if none qualifies.
            foreach (string element in mAddRoomDto.WallGUIDList)
            {
                if (element != shafaqiangDto.gUID && element != chuangqiangDto.gUID && element != dianshiqiangDto.gUID)
                {
                    RoomWallDto chanzhuoqiangDtob = ShareMethods.GetWallDataByGUID(element);
                    if ((shafaqiangDto.EndPointGUID == chanzhuoqiangDtob.BeginPointGUID) || (shafaqiangDto.BeginPointGUID == chanzhuoqiangDtob.EndPointGUID))
                    {
                        if (chanzhuoqiangDtob.WallLength() > 300)
                        {
                            chanzhuoqiangDto = chanzhuoqiangDtob;
                        }
                    }
                }
            }
        }
    }
}
