/*
 * Lays out the main furniture for one room of a generated house layout. The constructor links a
 * source room, found by GUID in the house DTO, to the room being furnished and collects that
 * room's live corner points. Builder picks default wall roles for the room, GetMainPro chooses at
 * most one source product per role key, and CreateMainPro places them: chair, desk, visitor chair,
 * background wall and cabinet go along the ZuiChangQiang wall, and a table and up to two sofas go
 * along a wall that GetShaFaQiangGuid finds across from it. Product sizes parsed from realSize are
 * divided by 10 to match wall lengths, and wall lengths are multiplied by 10 to match product
 * sizes. After the main products, Builder adds floor and ceiling textures, ceiling items, skirting
 * and curtains.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GaiaDrawingEnginee;

/// <summary>
/// Many fields used here (mAIHouseDto, mAddRoomDto, isclockwise and others) are not declared in
/// this class, so they come from the base class. The constructor and CreateMainPro set them before
/// the other methods read them.
/// </summary>
public class AIRoomBoss : AIRoomBuilderBase
{
    #region public method

    /// <summary>
    /// AIHouseDto supplies the source rooms and products, and AIRoomGUID selects which source room
    /// to copy from. addRoomDto is the target room whose walls and points drive every placement.
    /// The list arguments are stored as references, not copied.
    /// </summary>
    public AIRoomBoss(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        this.mAIHouseDto = AIHouseDto;
        this.mAddRoomDto = addRoomDto;
        this.mAllProducts = allProducts;
        this.mCreateProductIDs = createProductIDs;
        // Each builder instance gets its own empty list here rather than sharing one.
        this.mCreateDefProductGUID = new List<string>();

        this.mAIRoomGUID = AIRoomGUID;

        // Takes the first non-null room whose gUID matches. If none matches, mAIRoomDto is not
        // assigned here. GetMainPro filters products by mAIRoomGUID directly, so it does not
        // depend on this lookup.
        foreach (RoomDto dto in this.mAIHouseDto.RoomList)
        {
            if (dto != null && dto.gUID == AIRoomGUID)
            {
                this.mAIRoomDto = dto;
                break;
            }
        }

        this.curRoomPoints = new List<Vector2>();
        // Points keep PointGUIDList order. Null points and points with DeleteStatus 1 are skipped,
        // so curRoomPoints can be shorter than the GUID list.
        foreach (string key in this.mAddRoomDto.PointGUIDList)
        {
            RoomPointDto pointdto = ShareMethods.GetPointDataByGUID(key);
            if (pointdto != null && pointdto.DeleteStatus != 1)
            {
                Vector2 point = new Vector2((float)pointdto.x, (float)pointdto.y);
                this.curRoomPoints.Add(point);
            }
        }
    }

    /// <summary>
    /// The order matters: the wall-role dictionary must exist before CreateMainPro, which reads
    /// seven of its keys. The later steps run even when CreateMainPro returns early without placing
    /// anything.
    /// </summary>
    public override void Builder()
    {
        Dictionary<DefaultWallType, string> wallType = null;

        // Provider version 1 uses the first rule set. Every other value, not only 2, falls through
        // to the second.
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            wallType = GetDefWallTypeByHouseProviderVersion1(this.mAddRoomDto);
        }
        else
        {
            wallType = GetDefWallTypeByHouseProviderVersion2(this.mAddRoomDto);
        }

        Dictionary<string, RoomProductDto> mainPro = this.GetMainPro();

        this.CreateMainPro(mainPro, wallType);

        this.createFloorAndCeilTex();
        this.createDiaoDingAndDiaoDeng();

        //创建踢脚线
        this.createWallPro();

        //创建窗帘
        this.createChuangLianPro();
    }

    #endregion

    #region private method

    /// <summary>
    /// Returns a map from role key to the source product to copy. It makes two passes over the
    /// house's products: primary categories first, then fallback categories for keys still empty.
    /// Keys with no match are simply absent, and CreateMainPro treats them as missing furniture.
    /// </summary>
    private Dictionary<string, RoomProductDto> GetMainPro()
    {
        Dictionary<string, RoomProductDto> mainPro = new Dictionary<string, RoomProductDto>();
        //在房间中寻找 沙发、老板椅、班台、茶几文件柜
        foreach (RoomProductDto roomProductDto in this.mAIHouseDto.RoomProductDtoList)
        {
            // Only live products (DeleteStatus not 1) that belong to the source room are
            // considered.
            if (roomProductDto != null && roomProductDto.DeleteStatus != 1 && roomProductDto.RoomDtoGuid == this.mAIRoomGUID)
            {
                // Within a pass, ContainsKey keeps the first product in list order for each key,
                // so duplicates later in the list are ignored.
                if (roomProductDto.categoryID == 1156 && !mainPro.ContainsKey("老板椅"))
                { mainPro.Add("老板椅", roomProductDto); }
                if (roomProductDto.categoryID == 9038 && !mainPro.ContainsKey("会客椅"))
                { mainPro.Add("会客椅", roomProductDto); }

                if (roomProductDto.categoryID == 9025 && !mainPro.ContainsKey("班台"))
                { mainPro.Add("班台", roomProductDto); }

                if (roomProductDto.categoryID == 9032 && !mainPro.ContainsKey("沙发"))
                { mainPro.Add("沙发", roomProductDto); }
                if (roomProductDto.categoryID == 1153 && !mainPro.ContainsKey("茶几"))
                { mainPro.Add("茶几", roomProductDto); }
                if (roomProductDto.categoryID == 9027 && !mainPro.ContainsKey("文件柜"))
                { mainPro.Add("文件柜", roomProductDto); }
                if (roomProductDto.categoryID == 7395 && !mainPro.ContainsKey("背景墙"))
                { mainPro.Add("背景墙", roomProductDto); }
            }
        }
        // This pass starts only after the first pass has finished the whole list. A
        // primary-category product therefore always beats a fallback one, even if the fallback
        // comes earlier in the list.
        foreach (RoomProductDto roomProductDto in this.mAIHouseDto.RoomProductDtoList)
        {
            if (roomProductDto != null && roomProductDto.DeleteStatus != 1 && roomProductDto.RoomDtoGuid == this.mAIRoomGUID)
            {
                // A 9038 product that already became "会客椅" in the first pass can also become "沙发"
                // here, and "老板椅" just below. One product can therefore fill several keys.
                if (roomProductDto.categoryID == 9038 && !mainPro.ContainsKey("沙发"))
                { mainPro.Add("沙发", roomProductDto); }

                // The else-if chain picks at most one branch per product. Because each product has
                // one category, the first product in list order with any of these four categories
                // wins; the chain's order does not rank the categories.
                if (roomProductDto.categoryID == 1145 && !mainPro.ContainsKey("老板椅"))
                { mainPro.Add("老板椅", roomProductDto); }
                else if (roomProductDto.categoryID == 9037 && !mainPro.ContainsKey("老板椅"))
                { mainPro.Add("老板椅", roomProductDto); }
                else if (roomProductDto.categoryID == 9038 && !mainPro.ContainsKey("老板椅"))
                { mainPro.Add("老板椅", roomProductDto); }
                else if (roomProductDto.categoryID == 1158 && !mainPro.ContainsKey("老板椅"))
                { mainPro.Add("老板椅", roomProductDto); }

                if (roomProductDto.categoryID == 1151 && !mainPro.ContainsKey("班台"))
                { mainPro.Add("班台", roomProductDto); }
                else if (roomProductDto.categoryID == 9041 && !mainPro.ContainsKey("班台"))
                { mainPro.Add("班台", roomProductDto); }
                else if (roomProductDto.categoryID == 9024 && !mainPro.ContainsKey("班台"))
                { mainPro.Add("班台", roomProductDto); }

                if (roomProductDto.categoryID == 1152 && !mainPro.ContainsKey("文件柜"))
                { mainPro.Add("文件柜", roomProductDto); }

                if (roomProductDto.categoryID == 22290 && !mainPro.ContainsKey("背景墙"))
                { mainPro.Add("背景墙", roomProductDto); }
            }
        }

        return mainPro;
    }

    /// <summary>
    /// Places the main products using the wall roles in wallType. Desk-side items are positioned
    /// from the midpoint of the ZuiChangQiang wall, offset by summed product depths, and sofa-side
    /// items from a segment of the facing wall. Each size defaults to 0, so a missing product adds
    /// nothing to any offset. The method returns early, keeping whatever was already placed, when
    /// the centre wall is shorter than the desk or the facing segment is too short for a table and
    /// one sofa.
    /// </summary>
    private void CreateMainPro(Dictionary<string, RoomProductDto> mainPro, Dictionary<DefaultWallType, string> wallType)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro begin",false);

        // The Dictionary indexer throws KeyNotFoundException if wallType lacks any of these seven
        // roles. LinMenJinDefGUID holds the MenQiang wall, and it is the GUID compared with the
        // sofa wall further down.
        string ChangQiangDefGUID = wallType[DefaultWallType.ZuiChangQiang];
        string LinChuangJinDefGUID = wallType[DefaultWallType.LinChuangQiang_LiChuangJin];
        string LinChuangYuanDefGUID = wallType[DefaultWallType.LinChuangQiang_LiChuangYuan];
        string LinMenJinDefGUID = wallType[DefaultWallType.MenQiang];
        string ChuangJinDefGUID = wallType[DefaultWallType.ChuangQiang];
        string LinMenJinDefGUID_ = wallType[DefaultWallType.LinMenQiang_LiMenJin];
        string LinMenYuanDefGUID_ = wallType[DefaultWallType.LinMenQiang_LiMenYuan];

        // The drawing-side wall may be null. In that case the neighbouring walls are taken from
        // the room data below instead.
        GaiaWall longestGaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(ChangQiangDefGUID);
        RoomWallDto menWallDto = ShareMethods.GetWallDataByGUID(LinMenJinDefGUID);
        RoomWallDto chuangWallDto = ShareMethods.GetWallDataByGUID(ChuangJinDefGUID);
        RoomWallDto longest = ShareMethods.GetWallDataByGUID(ChangQiangDefGUID);
        RoomWallDto lichuangjinWallDto = ShareMethods.GetWallDataByGUID(LinChuangJinDefGUID);
        RoomWallDto lichuangyuangWallDto = ShareMethods.GetWallDataByGUID(LinChuangYuanDefGUID);
        RoomWallDto linmenJinWallDto = ShareMethods.GetWallDataByGUID(LinMenJinDefGUID_);
        RoomWallDto linmenWallDto = ShareMethods.GetWallDataByGUID(LinMenYuanDefGUID_);

        // From here on, every desk-side placement uses centreWall.
        RoomWallDto centreWall = longest;

        //班台
        RoomProductDto banTaiRenderDto = null;
        RoomProductDto laobanyiRenderDto = null;
        RoomProductDto huiKeRenderDto = null;

        RoomProductDto shaFaRenderDto = null;
        RoomProductDto caJiRenderDto = null;

        RoomProductDto wenjianguiRenderDto = null;
        RoomProductDto shafacontainerRenderDto = null;

        //班台宽度
        int banTaiKuangDu = 0;
        //班台长度
        int banTaiChangDu = 0;
        int laoBanYiChangDu = 0;
        int laoBanYiKuanDu = 0;
        int huiKeYiKuanDu = 0;
        int huiKeYiChangDu = 0;
        int wenjianguikuandu = 0;
        int wenjianguichangdu = 0;
        int shaFaChangDu = 0;
        int shaFaKuanDu = 0;
        int caJiChangDu = 0;
        int caJiKuanDu = 0;
        int booKunDu = 0;
        int booChangDu = 0;

        if (mainPro.ContainsKey("老板椅"))
        {
            laobanyiRenderDto = mainPro["老板椅"];
            // realSize is expected as two numbers joined by '_', so it must contain an underscore
            // for index [1] to exist. A non-numeric part leaves its size at 0. For example,
            // "650_700" gives a length of 650 and a width of 700. Which part counts as length or
            // width differs per product; for the desk, the first part goes into banTaiKuangDu.
            int.TryParse(laobanyiRenderDto.realSize.Split('_')[0], out laoBanYiChangDu);
            int.TryParse(laobanyiRenderDto.realSize.Split('_')[1], out laoBanYiKuanDu);
        }
        if (mainPro.ContainsKey("班台"))
        {
            banTaiRenderDto = mainPro["班台"];
            int.TryParse(banTaiRenderDto.realSize.Split('_')[0], out banTaiKuangDu);
            int.TryParse(banTaiRenderDto.realSize.Split('_')[1], out banTaiChangDu);
        }
        if (mainPro.ContainsKey("会客椅"))
        {
            huiKeRenderDto = mainPro["会客椅"];
            int.TryParse(huiKeRenderDto.realSize.Split('_')[0], out huiKeYiKuanDu);
            int.TryParse(huiKeRenderDto.realSize.Split('_')[1], out huiKeYiChangDu);
        }
        if (mainPro.ContainsKey("沙发"))
        {
            shaFaRenderDto = mainPro["沙发"];
            int.TryParse(shaFaRenderDto.realSize.Split('_')[0], out shaFaChangDu);
            int.TryParse(shaFaRenderDto.realSize.Split('_')[1], out shaFaKuanDu);
        }
        if (mainPro.ContainsKey("茶几"))
        {
            caJiRenderDto = mainPro["茶几"];
            int.TryParse(caJiRenderDto.realSize.Split('_')[0], out caJiChangDu);
            int.TryParse(caJiRenderDto.realSize.Split('_')[1], out caJiKuanDu);
        }
        if (mainPro.ContainsKey("文件柜"))
        {
            wenjianguiRenderDto = mainPro["文件柜"];
            int.TryParse(wenjianguiRenderDto.realSize.Split('_')[0], out wenjianguikuandu);
            int.TryParse(wenjianguiRenderDto.realSize.Split('_')[1], out wenjianguichangdu);
        }
        if (mainPro.ContainsKey("背景墙"))
        {
            shafacontainerRenderDto = mainPro["背景墙"];
            int.TryParse(shafacontainerRenderDto.realSize.Split('_')[0], out booKunDu);
            int.TryParse(shafacontainerRenderDto.realSize.Split('_')[1], out booChangDu);
        }

        // These are the walls before and after the longest wall in the room's order, and they are
        // the candidates for the cabinet.
        RoomWallDto LastWallData = null;
        RoomWallDto NextWallData = null;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 11", false);

        if (longestGaiaWall != null)
        {
            GaiaWall lastwall = longestGaiaWall.GetLastWall();
            GaiaWall nextwall = longestGaiaWall.GetNextWall();
            LastWallData = ShareMethods.GetWallDataByGUID(lastwall.GUID);
            NextWallData = ShareMethods.GetWallDataByGUID(nextwall.GUID);
        }
        else
        {
            LastWallData = ShareMethods.shareMethods.GetLastWall(this.mAddRoomDto, longest);
            NextWallData = ShareMethods.shareMethods.GetNextWall(this.mAddRoomDto, longest);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 222", false);

        bool checkcanZuoshafaqiang = false;

        // Enables the cabinet only when it fits beside the desk along the centre wall. With a desk
        // of 1600 and a cabinet length of 900, the test is 160 + 90 = 250 wall units. Integer
        // division truncates first, so 1605 / 10 also gives 160.
        if (wenjianguiRenderDto != null && centreWall.WallLength() > (banTaiKuangDu / 10 + wenjianguichangdu / 10))
        {
            checkcanZuoshafaqiang = true;
        }
        //Longest wall length is too short
        if (centreWall.WallLength() < (banTaiKuangDu / 10))
        {
            // Returning here skips every remaining placement, including the sofa side. Builder
            // still goes on to textures, skirting and curtains.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 333", false);
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro check create yigui 44", false);

        bool beginlinewallyigui = false;
        bool endlinewallyigui = false;
        // The previous wall is tried first, and the else-if keeps at most one of the two flags
        // true. The wall length is multiplied by 10 into product units, and the window wall is
        // never chosen.
        if (((LastWallData.WallLength() * 10) >= wenjianguikuandu) && (LastWallData.gUID != ChuangJinDefGUID))
        {
            beginlinewallyigui = true;
        }
        else if (((NextWallData.WallLength() * 10) >= wenjianguikuandu) && (NextWallData.gUID != ChuangJinDefGUID))
        {
            endlinewallyigui = true;
        }

        // The winding is computed from the room's points ordered from the longest wall. The result
        // is stored in a field and reused for the cabinet and sofa angles below.
        isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(longest, this.mAddRoomDto));

        float longestWallangle = ShareMethods.GetWallAngle(centreWall, null);
        if (isclockwise)
        {
            // When the room winds clockwise, the wall's own angle is turned by 180 so items face
            // the other way.
            longestWallangle += 180;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 555", false);
        Vector2 broadDeskCenter = Vector2.zero;


        if (laobanyiRenderDto != null && centreWall != null)
        {
            // Moving half the distance from BP toward EP gives the wall's midpoint.
            Vector2 laobanyiCenter = Vector2.MoveTowards(centreWall.MyBPV2(), centreWall.MyEPV2(), (Vector2.Distance(centreWall.MyBPV2(), centreWall.MyEPV2()) / 2));

            // When the cabinet stands at one end of the wall, the chair slides by half the cabinet
            // length toward the other end. endlinewallyigui puts the cabinet at EP, so the chair
            // moves toward BP; a cabinet of 900 gives a shift of 900 / 2 / 10 = 45.
            if (checkcanZuoshafaqiang)
            {
                if (endlinewallyigui)
                {
                    laobanyiCenter = Vector2.MoveTowards(laobanyiCenter, centreWall.MyBPV2(), (wenjianguichangdu / 2 / 10));
                }
                else if (beginlinewallyigui)
                {
                    laobanyiCenter = Vector2.MoveTowards(laobanyiCenter, centreWall.MyEPV2(), (wenjianguichangdu / 2 / 10));
                }
            }

            // broadDeskCenter keeps the along-wall point before any offset from the wall. The
            // desk, visitor chair and background wall all start from it, so they line up on one
            // axis.
            broadDeskCenter = laobanyiCenter;
            // Integer division runs before the float assignment, so a width of 650 gives 650 / 10
            // / 2 = 32, not 32.5. The background wall's depth is added so the chair stands in
            // front of it.
            float laobanyiMove = laoBanYiKuanDu / 10 / 2;
            if (booChangDu > 0)
            {
                laobanyiMove = laobanyiMove + booChangDu / 10;
            }

            laobanyiCenter = GetStartPointExtendPointInRoom(laobanyiCenter, centreWall.MyBPV2(), laobanyiMove, (float)centreWall.thickness);
            createMainProDto(laobanyiCenter, laobanyiRenderDto, longestWallangle);
        }
        else
        {
            // Without a chair, the desk is still centred on the wall, but it gets no shift for the
            // cabinet.
            if (banTaiRenderDto != null && centreWall != null)
            {
                broadDeskCenter = Vector2.MoveTowards(centreWall.MyBPV2(), centreWall.MyEPV2(), (Vector2.Distance(centreWall.MyBPV2(), centreWall.MyEPV2()) / 2));
            }
        }

        if (banTaiRenderDto != null && centreWall != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 66", false);

            Vector2 banTaiCenter = broadDeskCenter;
            // The desk sits behind the chair: half the desk depth plus the full chair width. For
            // example, 800 and 650 give 40 + 65 = 105. With no chair, laoBanYiKuanDu is 0 and the
            // desk sits half its depth off the wall.
            float banTaiMove = banTaiChangDu / 10 / 2 + laoBanYiKuanDu / 10;
            if (booChangDu > 0)
            {
                banTaiMove = banTaiMove + booChangDu / 10;
            }

            banTaiCenter = GetStartPointExtendPointInRoom(banTaiCenter, centreWall.MyBPV2(), banTaiMove, (float)centreWall.thickness);
            // createMainProDto returns the placed copy. Both the source and the placed DTO are
            // passed on, so items can be added on and around the desk.
            RoomProductDto createdBanTai = createMainProDto(banTaiCenter, banTaiRenderDto, longestWallangle);

            // create products on this pro's position
            createProductsOnTheMainProduct(banTaiRenderDto, createdBanTai);

            if (shafacontainerRenderDto != null)
            {
                // A distance of 0 keeps the background wall on the wall line at the desk centre.
                // It is turned 180 relative to the chair and desk, and unlike them it uses EP as
                // the reference point.
                Vector2 jiShiQiangCenter = GetStartPointExtendPointInRoom(broadDeskCenter, centreWall.MyEPV2(), 0, (float)centreWall.thickness);
                CreateZaoXingQiangOrChuangLianDto(jiShiQiangCenter, shafacontainerRenderDto, centreWall, longestWallangle + 180);
            }
            createMainProAroundShiPin(banTaiRenderDto, createdBanTai, 150, shafacontainerRenderDto);
        }

        if (huiKeRenderDto != null && centreWall != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 77", false);
            Vector2 huiKeCenter = broadDeskCenter;
            // The visitor chair is placed beyond the desk: full desk depth, plus full chair width,
            // plus half its own length. For example, 80 + 65 + 30 = 175. The 180 turn makes it
            // face back toward the desk.
            float huiKeChangDu = banTaiChangDu / 10 + laoBanYiKuanDu / 10 + huiKeYiChangDu / 10 / 2;
            if (booChangDu > 0)
            {
                huiKeChangDu = huiKeChangDu + booChangDu / 10;
            }

            huiKeCenter = GetStartPointExtendPointInRoom(huiKeCenter, centreWall.MyBPV2(), huiKeChangDu, (float)centreWall.thickness);
            createMainProDto(huiKeCenter, huiKeRenderDto, longestWallangle + 180);
        }
        if (checkcanZuoshafaqiang)
        {
            // At most one of these two blocks runs, because the flags were set by an if / else-if.
            if (beginlinewallyigui && wenjianguiRenderDto != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 888", false);
                // The cabinet takes its rotation from the adjacent wall's angle, not from the
                // centre wall's angle.
                float wenjianguiWallangle = ShareMethods.GetWallAngle(LastWallData, null);
                if (isclockwise)
                {
                    wenjianguiWallangle += 180;
                }
                // The cabinet is moved from BP along the centre wall by half its length plus the
                // adjacent wall's thickness, so it clears that wall. A length of 900 and a
                // thickness of 24 give 45 + 24 = 69. It is then moved off the wall by half its
                // width plus the background depth.
                Vector2 wenjianguiCenter = Vector2.MoveTowards(centreWall.MyBPV2(), centreWall.MyEPV2(), (wenjianguichangdu / 2 / 10) + (float)(LastWallData.thickness));
                wenjianguiCenter = GetStartPointExtendPointInRoom(wenjianguiCenter, centreWall.MyEPV2(), (wenjianguikuandu / 2 / 10 + booChangDu / 10), (float)centreWall.thickness);
                createMainProDto(wenjianguiCenter, wenjianguiRenderDto, wenjianguiWallangle);
            }
            if (endlinewallyigui && wenjianguiRenderDto != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 999", false);
                float wenjianguiWallangle = ShareMethods.GetWallAngle(NextWallData, null);
                if (isclockwise)
                {
                    wenjianguiWallangle += 180;
                }
                // This mirrors the previous block from the EP end, using the next wall's thickness
                // and angle.
                Vector2 wenjianguiCenter = Vector2.MoveTowards(centreWall.MyEPV2(), centreWall.MyBPV2(), (wenjianguichangdu / 2 / 10) + (float)(NextWallData.thickness));
                wenjianguiCenter = GetStartPointExtendPointInRoom(wenjianguiCenter, centreWall.MyBPV2(), (wenjianguikuandu / 2 / 10 + booChangDu / 10), (float)centreWall.thickness);
                createMainProDto(wenjianguiCenter, wenjianguiRenderDto, wenjianguiWallangle);
            }
        }

        RoomWallDto dianshiqiangDto = null;
        // The midpoint of the centre wall is the probe point used to find the facing wall for the
        // sofa group.
        Vector2 targetCenter = Vector2.MoveTowards(centreWall.MyBPV2(), centreWall.MyEPV2(), (float)(centreWall.WallLength() / 2));
        Vector2 dianShiQiangCenter = Vector2.zero;
        GetShaFaQiangGuid(centreWall.gUID, targetCenter, out dianshiqiangDto, out dianShiQiangCenter);
        if (dianshiqiangDto != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 10", false);
            Vector2 tvWall_bp = Vector2.zero;
            Vector2 tvWall_ep = Vector2.zero;
            bool hasDoor = false;

            // On the door wall, only the part on one side of the door is used for sofas. If the
            // wall has no door entries, both segment ends stay at zero, so the length check below
            // returns unless the table and sofa sizes are 0.
            if (dianshiqiangDto.gUID == LinMenJinDefGUID)
            {
                #region To see if it has door 
                if (menWallDto.WallDoorList != null && menWallDto.WallDoorList.Count > 0)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 11", false);
                    double distanceFromStart = 0;
                    double distanceFromEnd = 0;
                    Vector2 bp = Vector2.zero;
                    Vector2 ep = Vector2.zero;
                    // Every path inside the loop breaks, so only the first live door (DeleteStatus
                    // 0) is considered.
                    foreach (RoomWallDoorDto doordto in menWallDto.WallDoorList)
                    {
                        if (doordto != null && doordto.DeleteStatus == 0)
                        {
                            RoomPointDto bpDto = null;
                            RoomPointDto epDto = null;
                            distanceFromStart = doordto.distanceFromStart;
                            // The first part of originalSize is divided by 10 into wall units.
                            // float.Parse throws if that part is not a number.
                            float doorWidth = float.Parse(doordto.originalSize.Split('_')[0]) / 10;

                            ShareMethods.GetWallBeginAndEndPoint(menWallDto, out bpDto, out epDto);
                            if (bpDto == null || epDto == null)
                            {
                                break;
                            }

                            bp = new Vector2((float)bpDto.x, (float)bpDto.y);
                            ep = new Vector2((float)epDto.x, (float)epDto.y);
                            distanceFromEnd = Vector2.Distance(bp, ep) - distanceFromStart;

                            // Example: on a wall 400 long with a door at 300 and a width of 90,
                            // distanceFromEnd is 100. The free segment is then BP up to 300 - 45 =
                            // 255, and hasDoor is true. With the door at 80, the segment runs from
                            // 125 to EP, and hasDoor stays false.
                            if (distanceFromStart > distanceFromEnd)
                            {
                                hasDoor = true;
                                tvWall_bp = bp;
                                tvWall_ep = Vector2.MoveTowards(bp, ep, (float)((float)distanceFromStart - (doorWidth / 2)));
                                break;
                            }
                            else
                            {
                                tvWall_bp = Vector2.MoveTowards(bp, ep, (float)((float)distanceFromStart + (doorWidth / 2)));
                                tvWall_ep = ep;
                                break;
                            }
                        }
                    }
                }
                #endregion
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 12", false);
                // Any wall other than the door wall uses its full length.
                tvWall_bp = dianshiqiangDto.MyBPV2();
                tvWall_ep = dianshiqiangDto.MyEPV2();
            }

            Vector2 pingfeng_startPoint = Vector2.zero;

            float targetwall_r = Vector2.Distance(tvWall_bp, tvWall_ep);
            // The segment length is multiplied by 10 into product units so it can be compared with
            // the raw sizes.
            targetwall_r = targetwall_r * 10;
            bool wallslightlyOversize = false;
            // Flags a segment that fits the table and one sofa but not two. With a table of 1200
            // and a sofa of 2000, the range is 3200 to 5200: a 400-unit wall (4000) gets one sofa,
            // and a 600-unit wall (6000) gets two.
            if (targetwall_r < (caJiChangDu + shaFaChangDu * 2) && targetwall_r > (caJiChangDu + shaFaChangDu))
            {
                wallslightlyOversize = true;
            }

            // Too short even for the table and one sofa, so the sofa side is skipped. The
            // desk-side items already placed remain.
            if (targetwall_r < (caJiChangDu + shaFaChangDu))
            {
                return;
            }
            if (dianshiqiangDto.gUID == LinMenJinDefGUID)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 13", false);
                if (hasDoor)
                {
                    // With hasDoor, the free segment ends at the door's near edge, so the table
                    // centre is measured from BP. It is one sofa plus half the table plus 50, for
                    // example 200 + 60 + 50 = 310. The slightly-oversize case drops the 50.
                    pingfeng_startPoint = Vector2.MoveTowards(tvWall_bp, tvWall_ep, (float)(shaFaChangDu / 10 + caJiChangDu / 10 / 2 + 50));

                    if (wallslightlyOversize)
                    {
                        pingfeng_startPoint = Vector2.MoveTowards(tvWall_bp, tvWall_ep, (float)(shaFaChangDu / 10 + caJiChangDu / 10 / 2));
                    }
                }
                else
                {
                    // Without hasDoor, the free segment starts past the door, so the table is
                    // measured back from EP. In the slightly-oversize case, the table is placed
                    // half its length from EP, so the single sofa goes on the BP side.
                    pingfeng_startPoint = Vector2.MoveTowards(tvWall_ep, tvWall_bp, (float)(shaFaChangDu / 10 + caJiChangDu / 10 / 2 + 50));

                    if (wallslightlyOversize)
                    {
                        pingfeng_startPoint = Vector2.MoveTowards(tvWall_ep, tvWall_bp, (float)(caJiChangDu / 10 / 2));
                    }
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 14", false);
                // On other walls the table starts at the wall's midpoint. It then shifts by half
                // the cabinet length: toward EP when the cabinet is at the centre wall's EP end,
                // and toward BP when it is at the BP end.
                pingfeng_startPoint = Vector2.MoveTowards(tvWall_ep, tvWall_bp, (float)(dianshiqiangDto.WallLength() / 2));

                if (checkcanZuoshafaqiang)
                {
                    if (endlinewallyigui)
                    {
                        pingfeng_startPoint = Vector2.MoveTowards(pingfeng_startPoint, dianshiqiangDto.MyEPV2(), (float)(wenjianguichangdu / 10 / 2));
                    }
                    else if (beginlinewallyigui)
                    {
                        pingfeng_startPoint = Vector2.MoveTowards(pingfeng_startPoint, dianshiqiangDto.MyBPV2(), (float)(wenjianguichangdu / 10 / 2));
                    }
                }

                // The slightly-oversize case overrides every choice above on this branch and puts
                // the table half its length from EP.
                if (wallslightlyOversize)
                {
                    pingfeng_startPoint = Vector2.MoveTowards(tvWall_ep, tvWall_bp, (float)(caJiChangDu / 10 / 2));
                }
            }

            // longestWallangle is reused and now holds the sofa wall's angle, with the same
            // clockwise flip.
            longestWallangle = ShareMethods.GetWallAngle(dianshiqiangDto, null);
            if (isclockwise)
            {
                longestWallangle += 180;
            }
            if (caJiRenderDto != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 15", false);
                Vector2 backgroundCenter = pingfeng_startPoint;
                // The table is moved off the wall by half its width, with BP as the reference.
                float backgroundMove = caJiKuanDu / 10 / 2;
                backgroundCenter = GetStartPointExtendPointInRoom(backgroundCenter, dianshiqiangDto.MyBPV2(), backgroundMove, (float)dianshiqiangDto.thickness);
                RoomProductDto createed = createMainProDto(backgroundCenter, caJiRenderDto, longestWallangle);
                createProductsOnTheMainProduct(caJiRenderDto, createed);
                createMainProAroundShiPin(caJiRenderDto, createed, 300, shafacontainerRenderDto);
            }
            if (shaFaRenderDto != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 16", false);
                Vector2 ShaFaCenter = Vector2.zero;
                float shaFaMove = shaFaKuanDu / 10 / 2;
                // The first sofa goes toward tvWall_bp, half the table plus half the sofa from the
                // table centre. For example, 60 + 100 = 160.
                ShaFaCenter = Vector2.MoveTowards(pingfeng_startPoint, tvWall_bp, (float)(caJiChangDu / 10 / 2 + shaFaChangDu / 10 / 2));
                ShaFaCenter = GetStartPointExtendPointInRoom(ShaFaCenter, dianshiqiangDto.MyBPV2(), shaFaMove, (float)dianshiqiangDto.thickness);
                RoomProductDto crateded = createMainProDto(ShaFaCenter, shaFaRenderDto, longestWallangle);
                createProductsOnTheMainProduct(shaFaRenderDto, crateded);
            }
            // The second sofa mirrors the first toward tvWall_ep, and is placed only when the
            // segment fits two.
            if (wallslightlyOversize == false && shaFaRenderDto != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 17", false);
                Vector2 ShaFaCenter = Vector2.zero;
                float shaFaMove = shaFaKuanDu / 10 / 2;
                ShaFaCenter = Vector2.MoveTowards(pingfeng_startPoint, tvWall_ep, (float)(caJiChangDu / 10 / 2 + shaFaChangDu / 10 / 2));
                ShaFaCenter = GetStartPointExtendPointInRoom(ShaFaCenter, dianshiqiangDto.MyBPV2(), shaFaMove, (float)dianshiqiangDto.thickness);
                RoomProductDto crateded = createMainProDto(ShaFaCenter, shaFaRenderDto, longestWallangle);
                createProductsOnTheMainProduct(shaFaRenderDto, crateded);
            }

        }
    }

    /// <summary>
    /// Looks through the room's other live walls for the first one in the same angle class as the
    /// desk wall for which GetVerticalIntersectionPoint, probed from shafazhonxin, reports signOn.
    /// That wall becomes dianshiqiangDto. If no wall qualifies, dianshiqiangDto stays null, and
    /// CreateMainPro then places no sofa group.
    /// </summary>
    private void GetShaFaQiangGuid(string bantaiqiangGUID, Vector2 shafazhonxin, out RoomWallDto dianshiqiangDto, out Vector2 dianShiQiangZhongxinV2)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetDianShiQiangGuid start", false);
        bool signOn = false;
        bool signTure = false;
        dianshiqiangDto = null;
        dianShiQiangZhongxinV2 = Vector2.zero;

        // The angle is truncated to an int and made positive. signTure is true within 45 of 0 or
        // 180: for example 30 gives true, -170 becomes 170 and gives true, and exactly 45 or 135
        // gives false.
        int bantaiwallangle = Mathf.Abs((int)ShareMethods.GetWallAngle(ShareMethods.GetWallDataByGUID(bantaiqiangGUID), null));

        if (bantaiwallangle < 45 || (bantaiwallangle < 225 && bantaiwallangle > 135) || bantaiwallangle > 315)
        {
            signTure = true;
        }

        // Walls are scanned in WallGUIDList order, the desk wall itself is skipped, and the first
        // match ends the search.
        foreach (string wallguId in this.mAddRoomDto.WallGUIDList)
        {
            if (wallguId != bantaiqiangGUID)
            {
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallguId);
                if (wallDto != null && wallDto.DeleteStatus != 1)
                {
                    RoomPointDto bpDto = ShareMethods.GetPointDataByGUID(wallDto.BeginPointGUID);
                    RoomPointDto epDto = ShareMethods.GetPointDataByGUID(wallDto.EndPointGUID);
                    if (bpDto != null && epDto != null)
                    {
                        Vector2 wall_bp = new Vector2((float)bpDto.x, (float)bpDto.y);
                        Vector2 wall_ep = new Vector2((float)epDto.x, (float)epDto.y);

                        bool signTureTwo = false;

                        int yushuWallangle = Mathf.Abs((int)ShareMethods.GetWallAngle(ShareMethods.GetWallDataByGUID(wallguId), null));
                        if (yushuWallangle < 45 || (yushuWallangle < 225 && yushuWallangle > 135) || yushuWallangle > 315)
                        {
                            signTureTwo = true;
                        }

                        // Only a wall in the same class as the desk wall is tested. A wall at 90
                        // is never tested against a desk wall at 0.
                        if (signTure && signTureTwo)
                        {
                            Vector2 intersection = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(wall_bp, wall_ep, shafazhonxin, out signOn);

                            if (signOn)
                            {
                                dianshiqiangDto = ShareMethods.GetWallDataByGUID(wallguId);
                                dianShiQiangZhongxinV2 = intersection;


                                // The projection is repeated on the fetched DTO's own end points.
                                // This overwrites both the first intersection and signOn before
                                // the loop breaks.
                                Vector2 intersectionTwo = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(dianshiqiangDto.MyBPV2(), dianshiqiangDto.MyEPV2(), shafazhonxin, out signOn);

                                dianShiQiangZhongxinV2 = intersectionTwo;
                                break;
                            }
                        }
                        else if (!signTure && !signTureTwo)
                        {
                            Vector2 intersection = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(wall_bp, wall_ep, shafazhonxin, out signOn);

                            if (signOn)
                            {
                                dianshiqiangDto = ShareMethods.GetWallDataByGUID(wallguId);
                                dianShiQiangZhongxinV2 = intersection;

                                Vector2 intersectionTwo = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(dianshiqiangDto.MyBPV2(), dianshiqiangDto.MyEPV2(), shafazhonxin, out signOn);

                                dianShiQiangZhongxinV2 = intersectionTwo;

                                break;
                            }
                        }
                    }
                }
            }
        }
        // This end log is written whether or not a wall was found.
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetDianShiQiangGuid end", false);
    }

    #endregion
}
