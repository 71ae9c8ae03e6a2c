using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;

public partial class IntelligenceIsPut : MonoBehaviour
{
    /// <summary>
    /// AIRoom覆盖所有模块
    /// </summary>
    public void loadProduct(string AIRoomGUID)
    {
        // The whole current program data is serialized into oldHouseJson before anything in the
        // room is cleared or replaced, so the field holds the state as it was when this call
        // began. The snapshot is taken even when the method returns early below.
        oldHouseJson = JsonConvert.SerializeObject(ShareMethods.currentProgramData);

        ShareMethods.shareMethods.AddLogStrMessage("loadProduct AIRoomGUID : " + AIRoomGUID,false);

        CUserInterface.fnSetLoading("1");

        // The layout is looked up by the GUID passed in, but the room it is applied to comes from
        // the last clicked room, ShareMethods.currentClickRoomGUID, not from that GUID.
        MyDBAIRoomData cMyDBAIRoomData = CSencesController.Instance.fnGetAIRoomData(AIRoomGUID);


        onTapRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);


        // If either lookup fails, the call ends with no room fields, labels or products changed.
        if (onTapRoomDto == null || cMyDBAIRoomData == null)
        {
            return;
        }

        // On every platform except iOS, IsApplyNoopsuchePut is set to "1". On iOS it keeps
        // whatever value it already had.
        if (!ShareMethods.CheckPlatformIsiOS())
        {
            IsApplyNoopsuchePut = "1";
        }

        ShareMethods.shareMethods.AddLogStrMessage("loadProduct 11",false);

        // The layout's room type, style and display name overwrite the clicked room's own. The
        // type code tested further down is therefore the layout's code, stored in its ToString
        // form: a type of 101 becomes "101".
        onTapRoomDto.romeTypeCode = cMyDBAIRoomData.RoomType.ToString();

        onTapRoomDto.roomStyleID = cMyDBAIRoomData.StyleID;

        string roomName = null;

        // Returnroomproperties fills roomName from the room type through its out parameter. The
        // name is then written both to the room data and to the on-screen label.
        ShareMethods.shareMethods.Returnroomproperties(cMyDBAIRoomData.RoomType, out roomName);

        onTapRoomDto.name = roomName;

        ShareMethods.shareMethods.AddLogStrMessage("loadProduct 11 aa",false);



        // The floor-plan label is updated only when a room object is selected and it has a child
        // named "NameLabel" carrying a UILabel. Any missing link just skips the update.
        if (DrawRoomScript.drawRoomScript.currentChooseRoom != null)
        {
            
            if (DrawRoomScript.drawRoomScript.currentChooseRoom.transform.Find("NameLabel") != null)
            {
                GameObject NameLabel = DrawRoomScript.drawRoomScript.currentChooseRoom.transform.Find("NameLabel").gameObject;
                if (NameLabel.GetComponent<UILabel>() != null)
                {
                    NameLabel.GetComponent<UILabel>().text = roomName;
                }
            }

        }

        ShareMethods.shareMethods.AddLogStrMessage("loadProduct 11 bb",false);
        
        // Area rulers are redrawn only while they are being shown, so the visible rulers pick up
        // the changed room data.
        if (DrawRoomScript.drawRoomScript.IsAreaShow)
        {
            DrawRoomScript.drawRoomScript.ShowAreaRulers();//刷新
        }
        if (DrawRoomScript.drawRoomScript.IsAreaShow)
        {
            DrawRoomScript.drawRoomScript.ShowAreaRulers();//刷新
        }


        // Links the room to the applied layout through the layout's GUID.
        onTapRoomDto.AIRoomID = cMyDBAIRoomData.GUID;

        ShareMethods.shareMethods.AddLogStrMessage("loadProduct 22",false);

        // The stored IDs are one comma-separated string: "a,b,c" gives three IDs. An empty string
        // gives a list holding one empty ID, and repeated IDs stay repeated.
        List<string> productIDs = new List<string>(cMyDBAIRoomData.ProductIDs.Split(char.Parse(",")));
        // Both lists are emptied first. The placement steps below record placed products in
        // createProductIDs, and the leftover IDs are then collected into NocreateProductIDs, so
        // entries left from an earlier run would distort that split.
        NocreateProductIDs.Clear();
        createProductIDs.Clear();
        // Products already in the chosen room are cleared before the layout's products are fetched
        // and placed, so the room ends up holding only this layout's products.
        FastLoadShowRoom.current.ClearChooseRoomAllProduct(onTapRoomDto);
        List<Products> _products = CSencesController.Instance.fnGetProductsByProductIDs(productIDs);

        // The layout's type code picks the placement routine: "100" bedroom, "101" living room,
        // "102" dining room. "110" runs the living-room and dining-room routines one after the
        // other on the same product list. Any other code places nothing, so every ID ends up in
        // NocreateProductIDs. Each branch first calls its own room-specific method before placing.
        if (onTapRoomDto.romeTypeCode == "100")
        {
            ShareMethods.shareMethods.AddLogStrMessage("loadProduct onTapRoomDto.romeTypeCode == 100",false);
            rectangularBedroom();
            intelligencelsPutBedroom(productIDs, _products, onTapRoomDto);//卧室
        }
        else if (onTapRoomDto.romeTypeCode == "101")
        {
            ShareMethods.shareMethods.AddLogStrMessage("loadProduct onTapRoomDto.romeTypeCode == 101",false);
            aLivingRoom();
            intelligencelsPutDrawingRoom(productIDs, _products, onTapRoomDto);//客厅
        }
        else if (onTapRoomDto.romeTypeCode == "102")
        {
            
            ShareMethods.shareMethods.AddLogStrMessage("loadProduct onTapRoomDto.romeTypeCode == 102",false);

            setRestaurantWallName();

            intelligencelsPutRestaurant(productIDs, _products, onTapRoomDto);//餐厅
        }
        else if (onTapRoomDto.romeTypeCode == "110")
        {
            
            ShareMethods.shareMethods.AddLogStrMessage("loadProduct onTapRoomDto.romeTypeCode == 110",false);

            setGuestRestaurantName();

            // In the combined type, the living-room routine runs first. Its curtain step is
            // limited to code "101", so here curtains come only from the dining-room call that
            // follows.
            intelligencelsPutDrawingRoom(productIDs, _products, onTapRoomDto);
            intelligencelsPutRestaurant(productIDs, _products, onTapRoomDto);
        }




        // Every layout ID that was not recorded in createProductIDs goes to NocreateProductIDs. A
        // duplicated unplaced ID is added once per occurrence.
        foreach (string productIDss in productIDs)
        {
            if (!createProductIDs.Contains(productIDss))
            {
                NocreateProductIDs.Add(productIDss);
            }
        }


        List<ProductDtos> NcProducts = null;

        CHouse3D.cHouse3D.GetProductAndWuCaiList(onTapRoomDto,out NcProducts);

        ShareMethods.shareMethods.AddLogStrMessage("loadProduct end",false);
    }


    /// <summary>
    /// 餐厅放产品
    /// </summary>
    private void intelligencelsPutRestaurant(List<string> productIDs, List<Products> _test, RoomDto cRoom)
    {
        //读取各类产品尺寸
        foreach (Products pros in _test)
        {

            // Sizes are read into fields before any create call below, each as the model value
            // divided by 10: a Length of 1600 gives 160. Dining table and sideboard read only
            // their first model. A later product in the same category overwrites an earlier one.
            if (pros.categoryName == "餐桌" && pros.ModelList.Count > 0)
            {
                ProductModels cProductDto_Model = pros.ModelList[0];
                canzhuoW = (float)cProductDto_Model.Weight / 10;
                canzhuoL = (float)cProductDto_Model.Length / 10;
            }

            if (pros.categoryName == "餐边柜/餐车" && pros.ModelList.Count > 0)
            {
                ProductModels cProductDto_Model = pros.ModelList[0];
                canbianguiW = (float)cProductDto_Model.Weight / 10;
                canbianguiL = (float)cProductDto_Model.Length / 10;
            }

            // For the "电视背景墙" category every model is visited, and only the last one's Weight/10
            // remains in cantingzaoxingqiangW.
            if (pros.categoryName == "电视背景墙" && pros.ModelList.Count > 0)
            {
                foreach (ProductModels cProductDto_Model in pros.ModelList)
                {
                    cantingzaoxingqiangW = (float)cProductDto_Model.Weight / 10;
                }
            }
        }


        // Each category is looked up by its exact category string, and a category with no product
        // is skipped by the null check. Chairs are placed before the table and the sideboard.
        Products _canyi = getProductsByCategoryNameFromProList("餐椅", _test);

		if (_canyi != null)
        {   
            createCanYiByProducts(_canyi, cRoom);
        }


        Products _canzhuo = getProductsByCategoryNameFromProList("餐桌", _test);

		if (_canzhuo != null)
        {   

            createCanZhuoByProducts(_canzhuo, cRoom);
        }

        Products _canbiangui = getProductsByCategoryNameFromProList("餐边柜/餐车", _test);

		if (_canbiangui != null)
        {   
            createcanbianguiByProducts(_canbiangui, cRoom);
        }

		// The dining background wall product is placed on the wall whose GUID is held in
		// cantingbeijingqiang.
		Products _cantingqiang = getProductsByCategoryNameFromProList("餐厅背景墙", _test);

		if (_cantingqiang != null)
        {
            createZaoXingQiangByProducts(_cantingqiang, cRoom, cantingbeijingqiang);
        }


        // Floor boards and floor tiles go through the same create method. When a layout has both,
        // both are applied, boards first.
        Products _floor = getProductsByCategoryNameFromProList("地板", _test);

        if (_floor != null)
		{
			createDiZahuanByProducts(_floor, cRoom);
		}

		Products _floortile = getProductsByCategoryNameFromProList("地砖", _test);

        if (_floortile != null)
		{
			createDiZahuanByProducts(_floortile, cRoom);
        }


        Products _wallpaper = getProductsByCategoryNameFromProList("墙纸", _test);

        // The wallpaper ID is added to createProductIDs right here, so loadProduct counts it as
        // placed. Add does not check for an existing entry.
        if (_wallpaper != null)
        {
			createWallByProducts(_wallpaper, cRoom);
            createProductIDs.Add(_wallpaper.ID);
        }

		Products _skirting = getProductsByCategoryNameFromProList("踢脚线", _test);

        if (_skirting != null)
        {
            createTiJiaoXianProducts(_skirting, cRoom);
        }

		// Wall tiles go through the same create method as wallpaper and run after it.
		Products _tile = getProductsByCategoryNameFromProList("墙砖", _test);

        if (_tile != null)
        {
			createWallByProducts(_tile, cRoom);
        }

		Products _curtain = getProductsByCategoryNameFromProList("窗帘", _test);

        if (_curtain != null)
        {
            createChuangLianByProducts(_curtain, cRoom);    
        }


		Products _chandelier = getProductsByCategoryNameFromProList("吊灯", _test);

        if (_chandelier != null)
		{
			createDiaoDengByProducts(_chandelier, cRoom);
        }

    }

    /// <summary>
    /// 卧室放产品
    /// </summary>
    private void intelligencelsPutBedroom(List<string> productIDs, List<Products> _test, RoomDto cRoom)
    {
        //读取各类产品尺寸
        foreach (Products pros in _test)
        {

            // In this size pass every model of a matching product is visited, and the last one's
            // values remain, each divided by 10. A later product of the same category overwrites
            // an earlier one.
            if (pros.categoryName == "衣柜" && pros.ModelList.Count > 0)
            {

                foreach (ProductModels cProductDto_Model in pros.ModelList)
                {
                    yiguiW = (float)cProductDto_Model.Weight / 10;
                    yiguiL = (float)cProductDto_Model.Length / 10;
                }
            }

            if (pros.categoryName == "床" && pros.ModelList.Count > 0)
            {
                foreach (ProductModels cProductDto_Model in pros.ModelList)
                {
                    chuangL = (float)cProductDto_Model.Length / 10;
                }
            }

            if (pros.categoryName == "床头柜" && pros.ModelList.Count > 0)
            {
                foreach (ProductModels cProductDto_Model in pros.ModelList)
                {
                    chuangtouguiL = (float)cProductDto_Model.Length / 10;
                    chuangtouguiW = (float)cProductDto_Model.Weight / 10;
                }
            }

            // A second pass over the "床头柜" models stores chuangtouguiH in the same way, from the
            // last model's Height/10.
            if (pros.categoryName == "床头柜" && pros.ModelList.Count > 0)
            {
                foreach (ProductModels cProductDto_Model in pros.ModelList)
                {
                    chuangtouguiH = (float)cProductDto_Model.Height / 10;
                }
            }

            if (pros.categoryName == "窗帘" && pros.ModelList.Count > 0)
            {
                foreach (ProductModels cProductDto_Model in pros.ModelList)
                {
                    chuanglianW = (float)cProductDto_Model.Weight / 10;
                }
            }
			// Any model in the headboard wall category sets ischuangtouqiang to true; nothing in
			// this pass sets it back to false.
			if (pros.categoryName == "卧室床头墙" && pros.ModelList.Count > 0)
			{
				foreach (ProductModels cProductDto_Model in pros.ModelList)
				{
					ischuangtouqiang = true;
					chuangtouzaoxingqiangW = (float)cProductDto_Model.Weight / 10;
				}
			}
        }


        // The wardrobe is handled first because createYiGuiByProducts sets the flags
        // NocreateYigui, NocreateChuang, createChuangTouGui, createChuangTouGui2 and
        // NocreateChuangTouGui. createChuangByProducts then reads them to position the bed.
        Products _yigui = getProductsByCategoryNameFromProList("衣柜",_test);

		if (_yigui != null)
		{
			createYiGuiByProducts(_yigui, cRoom);
        }
        Products _chuang = getProductsByCategoryNameFromProList("床", _test);

        if (_chuang != null)
        {
			createChuangByProducts(_chuang, cRoom);
        }

        // Bedside tables are placed after the bed, once createChuangByProducts has set
        // _createChuang and createBianZhuo.
        Products _chuangtougui = getProductsByCategoryNameFromProList("床头柜", _test);

        if (_chuangtougui != null)
        {
            createChuangTouGuiByProducts(_chuangtougui, cRoom);
        }

		Products _floor = getProductsByCategoryNameFromProList("地板", _test);

		if (_floor != null)
		{
			createDiZahuanByProducts(_floor, cRoom);
		}

		Products _floortile = getProductsByCategoryNameFromProList("地砖", _test);

		if (_floortile != null)
		{
			createDiZahuanByProducts(_floortile, cRoom);
		}

		Products _mat = getProductsByCategoryNameFromProList("地毯/地垫", _test);

		if (_mat != null)
		{
			createDiTanByProducts(_mat, cRoom);
		}

		Products _light = getProductsByCategoryNameFromProList("台灯", _test);

		if (_light != null)
		{
			createTaiDengByProducts(_light, cRoom);
		}

		Products _bedding = getProductsByCategoryNameFromProList("床品/床垫", _test);

		if (_bedding != null)
		{
			createChangPinByProducts(_bedding, cRoom);
		}

		Products _tile = getProductsByCategoryNameFromProList("墙砖", _test);

		if (_tile != null)
		{
			createWallByProducts(_tile, cRoom);
		}

		Products _wallpaper = getProductsByCategoryNameFromProList("墙纸", _test);

		if (_wallpaper != null)
		{
			createWallByProducts(_wallpaper, cRoom);
		}

		Products _wall = getProductsByCategoryNameFromProList("踢脚线", _test);

		if (_wall != null)
		{
			createTiJiaoXianProducts(_wall, cRoom);
		}

		Products _chandelier = getProductsByCategoryNameFromProList("吊灯", _test);

		if (_chandelier != null)
		{
			createDiaoDengByProducts(_chandelier, cRoom);
		}

		Products _curtain = getProductsByCategoryNameFromProList("窗帘", _test);

		if (_curtain != null)
		{
			createChuangLianByProducts(_curtain, cRoom);
		}

		// The headboard wall product goes on the wall in chuangtouqiang, the same wall the bed was
		// measured along.
		Products _qiang = getProductsByCategoryNameFromProList("卧室床头墙", _test);

		if (_qiang != null)
		{
			createZaoXingQiangByProducts(_qiang, cRoom, chuangtouqiang);
		}
    }

    /// <summary>
    /// 客厅放产品
    /// </summary>
    private void intelligencelsPutDrawingRoom(List<string> productIDs, List<Products> _test, RoomDto cRoom)
    {
        
        //读取各类产品尺寸
        foreach (Products pros in _test)
        {

            // Sizes for "电视柜" come from the last model of the product, each divided by 10.
            if (pros.categoryName == "电视柜" && pros.ModelList.Count > 0)
            {

                foreach (ProductModels cProductDto_Model in pros.ModelList)
                {
                    dianshiguiW = (float)cProductDto_Model.Weight / 10;
                    dianshiguiL = (float)cProductDto_Model.Length / 10;
                }
            }

            // The TV background wall width is taken from the first model of the first matching
            // product, and only while dianshizaoxingqiangW is 0. A nonzero value already in the
            // field is kept.
            if (pros.categoryName == "电视背景墙" && pros.ModelList.Count > 0)
			{
				ProductModels cProductDto_Model = pros.ModelList[0];

				if (dianshizaoxingqiangW == 0)
				{
					dianshizaoxingqiangW = (float)cProductDto_Model.Weight/10;
				}
			}

			if (pros.categoryName == "沙发墙" && pros.ModelList.Count > 0)
			{
				foreach (ProductModels cProductDto_Model in pros.ModelList)
				{
					shafazaoxingqiangW = (float)cProductDto_Model.Weight / 10;
				}
			}
        }


        //地柜
        Products _dig = getProductsByCategoryNameFromProList("地柜", _test);

        // Floor cabinets ("地柜") and TV cabinets both go through createDianShiGuiByProducts, floor
        // cabinets first.
        if (_dig != null)
        {
			createDianShiGuiByProducts(_dig, cRoom);
        }

		Products _tv = getProductsByCategoryNameFromProList("电视柜", _test);

		if (_tv != null)
		{
			createDianShiGuiByProducts(_tv, cRoom);
        }

		Products _mat = getProductsByCategoryNameFromProList("地毯/地垫", _test);

		if (_mat != null)
		{
			createDiTanByProducts(_mat, cRoom);
		}

		Products _floor = getProductsByCategoryNameFromProList("地板", _test);

		if (_floor != null)
		{
			createDiZahuanByProducts(_floor, cRoom);
		}

		Products _floortile = getProductsByCategoryNameFromProList("地砖", _test);

		if (_floortile != null)
		{
			createDiZahuanByProducts(_floortile, cRoom);
		}

		Products _wallpaper = getProductsByCategoryNameFromProList("墙纸", _test);

		if (_wallpaper != null)
		{
			createWallByProducts(_wallpaper, cRoom);
		}

		Products _wall = getProductsByCategoryNameFromProList("踢脚线", _test);

		if (_wall != null)
		{
			createTiJiaoXianProducts(_wall, cRoom);
        }
        Products _tile = getProductsByCategoryNameFromProList("墙砖", _test);

        if (_tile != null)
        {
			createWallByProducts(_tile, cRoom);
        }

		// The TV background wall product is placed on the wall whose GUID is in dianshiqiang.
		Products _dynqiang = getProductsByCategoryNameFromProList("电视背景墙", _test);

		if (_dynqiang != null)
		{
			createZaoXingQiangByProducts(_dynqiang, cRoom, dianshiqiang);
		}

		Products _shafagbq = getProductsByCategoryNameFromProList("沙发墙", _test);

		if (_shafagbq != null)
		{
            string shafa = null;
            if (shafaqiang != null)//沙发墙有值就创建沙发墙产品
            {
                shafa = shafaqiang;
            }
            else//如果沙发墙没值就创建另外一面沙发墙
            {
                shafa = shafaqiang2;
            }
			// When both shafaqiang and shafaqiang2 are null, null is passed as the wall GUID.
			createZaoXingQiangByProducts(_shafagbq, cRoom, shafa);
		}

        Products _chandelier = getProductsByCategoryNameFromProList("吊灯", _test);

        if (_chandelier != null)
        {
			// The chandelier uses the living-room variant createDiaoDengByProductskeTing, not the
			// createDiaoDengByProducts used by the bedroom and dining routines.
			createDiaoDengByProductskeTing(_chandelier, cRoom);
        }

        //判断是否有窗帘 若有窗帘创建
		if (onTapRoomDto.romeTypeCode == "101")
        {
            // The check reads onTapRoomDto, which loadProduct also passes in as cRoom. For code
            // "110" this step is skipped, so the curtain is placed only by the dining-room
            // routine.
            Products _curtain = getProductsByCategoryNameFromProList("窗帘", _test);

			if (_curtain != null)
			{
				createChuangLianByProducts(_curtain, cRoom);
			}
        }
    }

    /// <summary>
    /// Uses the wardrobe wall and headboard wall lengths to set the bed-layout flags, and when
    /// there is room beside the bed places the wardrobe on its wall. Every model of the product
    /// repeats the whole calculation with the same walls. Later models overwrite the position
    /// fields, and the product can be created once per model.
    /// </summary>
    private void createYiGuiByProducts(Products pros, RoomDto cRoom)
    {
        
        if (pros.ModelList.Count > 0)
        {
            foreach (ProductModels cProductDto_Model in pros.ModelList)
            {
                
                string YiGuiQiangQGUID = null;
                
                // Non-rectangular rooms use yiguiqiang as the wardrobe wall; rectangular rooms use
                // menqiang.
                if (!isRectangle)
                {
					YiGuiQiangQGUID = yiguiqiang;
                }
                else
                {
					YiGuiQiangQGUID = menqiang;
                }

                //找出衣柜墙面；
                if (YiGuiQiangQGUID == null)
                {
                    // With no wardrobe wall the wardrobe is skipped, and the return leaves the
                    // whole method, not just this model. In createChuangByProducts both the
                    // createChuangTouGui2 and the NocreateYigui branches then run, and the later
                    // NocreateYigui one decides the bed offset.
                    NocreateYigui = true;
                    createChuangTouGui2 = true;
                    return;
                }
                RoomWallDto cr = ShareMethods.GetWallDataByGUID(YiGuiQiangQGUID);
                RoomPointDto rpd1 = null;
                RoomPointDto rpd2 = null;
                // When either end point comes back null, nothing is done for this model.
                ShareMethods.GetWallBeginAndEndPoint(cr, out rpd1, out rpd2);
                if (rpd1 != null && rpd2 != null)
                {
                    Vector2 pStart = new Vector2((float)rpd1.x, (float)rpd1.y);
                    Vector2 pEnd = new Vector2((float)rpd2.x, (float)rpd2.y);

                    float wallLength = Vector2.Distance(pStart, pEnd);

                    // Offset along the wardrobe wall from whichever end is chosen below. It stays
                    // 0 unless the wardrobe wall and headboard wall meet end to start; with 0, the
                    // point is that wall end itself.
                    float setOfLineStartingPoint = 0f;


                    //获取床头墙相关参数
                    RoomWallDto ct = ShareMethods.GetWallDataByGUID(chuangtouqiang);
                    RoomPointDto rpd3 = null;
                    RoomPointDto rpd4 = null;
                    ShareMethods.GetWallBeginAndEndPoint(ct, out rpd3, out rpd4);
                    if (rpd3 != null && rpd4 != null)
                    {
                        Vector2 Start = new Vector2((float)rpd3.x, (float)rpd3.y);
                        Vector2 End = new Vector2((float)rpd4.x, (float)rpd4.y);

                        float Length = Vector2.Distance(Start, End);

                        
                        // The wardrobe wall is checked against both the wardrobe length and the
                        // bed length. A wall that is too short sets NocreateYigui or
                        // NocreateChuang, which the bed code reads.
                        if (wallLength < yiguiL)
                        {
                            NocreateYigui = true;
                        }


                        if (wallLength < chuangL)
                        {
                            NocreateChuang = true;
                        }

                        // Ranges on the headboard wall length, with S = yiguiW + chuangL: above
                        // S+120 sets createChuangTouGui2; between S+60 and S+120 sets
                        // createChuangTouGui; between S and S+60 sets NocreateChuangTouGui and
                        // clears NocreateYigui; between chuangL and S sets NocreateChuangTouGui
                        // and returns. For yiguiW 60 and chuangL 200, S is 260, so walls of 400,
                        // 350, 300 and 240 give each case in turn. Comparisons are strict, so 260,
                        // 320, 380 or at most chuangL set nothing.
                        if (Length > yiguiW + chuangL + 120)
                        {
                            createChuangTouGui2 = true;
                        }
                        else if (Length > yiguiW + chuangL + 60 && Length < yiguiW + chuangL + 120)
                        {
                            createChuangTouGui = true;
                        }
                        else if (Length > yiguiW + chuangL && Length < yiguiW + chuangL + 60)
                        {
                            NocreateChuangTouGui = true;
                            NocreateYigui = false;
                        }
                        else if (Length > chuangL && Length < yiguiW + chuangL)
                        {
                            NocreateChuangTouGui = true;
                            return;
                        }

                        // The wardrobe is placed only when one of the two bedside-table flags is
                        // true. This method only ever sets them to true, so a value left true by
                        // an earlier call also counts.
                        if (createChuangTouGui || createChuangTouGui2)
                        {
                            // Unity's Vector2 == compares with a small tolerance. When the walls
                            // meet end to start, the offset becomes the wall length minus half the
                            // model length: a 400 wall and a model Length of 2000 give 400 -
                            // 2000/10/2 = 300.
                            if (pStart == End)
                            {
                                setOfLineStartingPoint = wallLength - ((float)cProductDto_Model.Length / 10 / 2);
                            }
                            if (pEnd == Start)
                            {
                                setOfLineStartingPoint = wallLength - ((float)cProductDto_Model.Length / 10 / 2);
                            }

                            RoomWallDto cx = ShareMethods.GetWallDataByGUID(chuangqiang);
                            RoomPointDto rpd5 = null;
                            RoomPointDto rpd6 = null;
                            ShareMethods.GetWallBeginAndEndPoint(cx, out rpd5, out rpd6);

                            if (rpd5 != null && rpd6 != null)
                            {
                                Vector2 rpd5v2 = new Vector2((float)rpd5.x, (float)rpd5.y);
                                Vector2 rpd6v2 = new Vector2((float)rpd6.x, (float)rpd6.y);

                                // isTersect is set when the wall in chuangqiang starts at the
                                // headboard wall's end or ends at its start. It is a field and is
                                // not cleared here first, so an earlier true value carries over.
                                if (rpd5v2 == End || Start == rpd6v2)
                                {
                                    isTersect = true;
                                }
                            }

                            // Rooms with more than four walls check yiguiqiang again: ending at
                            // the headboard wall's start sets isTersect, and starting at its end
                            // clears it. When both hold, the clear wins because it runs second.
                            if (cRoom.WallGUIDList.Count > 4)
                            {
                                //衣柜墙
                                RoomWallDto cxf = ShareMethods.GetWallDataByGUID(yiguiqiang);
                                RoomPointDto rpd7 = null;
                                RoomPointDto rpd8 = null;
                                ShareMethods.GetWallBeginAndEndPoint(cxf, out rpd7, out rpd8);

                                if (rpd7 != null && rpd8 != null)
                                {
                                    Vector2 rpd7v2 = new Vector2((float)rpd7.x, (float)rpd7.y);
                                    Vector2 rpd8v2 = new Vector2((float)rpd8.x, (float)rpd8.y);
                                    if (rpd8v2 == Start)
                                    {
                                        isTersect = true;
                                    }

                                    if (rpd7v2 == End)
                                    {
                                        isTersect = false;
                                    }
                                }

                                // MoveTowards(a, b, d) steps d from a toward b and stops at b if d
                                // is longer than the wall. So isTersect false measures from pEnd,
                                // and true measures from pStart.
                                if (!isTersect)
                                {
                                    Vector2 newCenterPosition = Vector2.MoveTowards(pEnd, pStart, setOfLineStartingPoint); ;

                                    newCenterV2 = newCenterPosition;
                                }
                                else
                                {
                                    Vector2 newCenterPosition = Vector2.MoveTowards(pStart, pEnd, setOfLineStartingPoint);

                                    newCenterV2 = newCenterPosition;
                                }
                            }
                            else
                            {
                                // In rooms with at most four walls, rectangular rooms pick the end
                                // by isQuQidian. Otherwise, isTersect false measures from pEnd.
                                // When isTersect is true, the end follows isQuQidian only if
                                // menqiang and yiguiqiang are the same wall; otherwise it is
                                // pStart.
                                if (isRectangle)
                                {
                                    if (!isQuQidian)
                                    {
                                        Vector2 newCenterPosition = Vector2.MoveTowards(pStart, pEnd, setOfLineStartingPoint);

                                        newCenterV2 = newCenterPosition;
                                    }
                                    else
                                    {
                                        Vector2 newCenterPosition = Vector2.MoveTowards(pEnd, pStart, setOfLineStartingPoint);

                                        newCenterV2 = newCenterPosition;
                                    }
                                }
                                else
                                {

                                    if (!isTersect)
                                    {
                                        Vector2 newCenterPosition = Vector2.MoveTowards(pEnd, pStart, setOfLineStartingPoint); ;

                                        newCenterV2 = newCenterPosition;
                                    }
                                    else if (menqiang == yiguiqiang)
                                    {
                                        if (!isQuQidian)
                                        {
                                            Vector2 newCenterPosition = Vector2.MoveTowards(pStart, pEnd, setOfLineStartingPoint);

                                            newCenterV2 = newCenterPosition;
                                        }
                                        else
                                        {
                                            Vector2 newCenterPosition = Vector2.MoveTowards(pEnd, pStart, setOfLineStartingPoint); ;

                                            newCenterV2 = newCenterPosition;
                                        }
                                    }
                                    else
                                    {
                                        Vector2 newCenterPosition = Vector2.MoveTowards(pStart, pEnd, setOfLineStartingPoint);

                                        newCenterV2 = newCenterPosition;
                                    }
                                }
                            }


                            // The point is in houseParent local space. The temporary object
                            // converts it to a world position, which is stored in _createChuang
                            // and used for 2D placement.
                            Vector3 newCenterPos = new Vector3(newCenterV2.x, newCenterV2.y, 0);


                            GameObject BGObj = new GameObject();

                            BGObj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                            BGObj.transform.localPosition = newCenterPos;

                            Vector3 roomCenter = new Vector3(BGObj.transform.position.x, BGObj.transform.position.y, BGObj.transform.position.z);

                            _createChuang = roomCenter;

                            if (ShareMethods.is3D)
                            {
                                GameObject _rootgameObj = GameObject.Find(cRoom.gUID + "_3DFloor");
                                //1、获取到房间中心点相对于房间（一楼/二楼/负一楼）的位置
                                Vector3 boaderTestPosition = Vector3.zero;
                                // In 3D, RetumPos gets the centre, the wardrobe width scaled back
                                // up by 10 and the yiguiqiang GUID. Its x and y are divided by
                                // ShareMethods.exceptNum and become the product's x and z, with
                                // height 0.
                                RetumPos(newCenterPos, yiguiW * 10, yiguiqiang, out boaderTestPosition);

                                Vector3 productPosition = new Vector3(boaderTestPosition.x / ShareMethods.exceptNum, 0, boaderTestPosition.y / ShareMethods.exceptNum);

                                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, _rootgameObj, productPosition);
                            }
                            else
                            {
                                GameObject _rootgameObj = GameObject.Find(cRoom.gUID + "_myFloor");
                                // In 2D the product goes under the room's "_myFloor" object at the
                                // world position computed above.
                                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, _rootgameObj, roomCenter);

                            }

                            // The ID is recorded once even when several models reach this point,
                            // so loadProduct counts the product as placed.
                            if (!createProductIDs.Contains(pros.ID))
                            {
                                createProductIDs.Add(pros.ID);
                            }


                            // The helper object only served the coordinate conversion; Unity
                            // destroys it at the end of the frame.
                            Destroy(BGObj);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 创建床
    /// </summary>
    /// <param name="pros"></param>
    /// <param name="cRoom"></param>
    private void createChuangByProducts(Products pros, RoomDto cRoom)
    {
        // Each model overwrites chuangL and chuangW and repeats the placement, so with several
        // models the last one's size is what remains in the fields.
        if (pros.ModelList.Count > 0)
        {
            foreach (ProductModels cProductDto_Model in pros.ModelList)
            {
                chuangL = (float)cProductDto_Model.Length / 10;
                chuangW = (float)cProductDto_Model.Weight / 10;

                RoomWallDto cr = ShareMethods.GetWallDataByGUID(chuangtouqiang);
                RoomPointDto rpd1 = null;
                RoomPointDto rpd2 = null;
                ShareMethods.GetWallBeginAndEndPoint(cr, out rpd1, out rpd2);
                if (rpd1 != null && rpd2 != null)
                {
                    // The field holds the distance along the headboard wall to the bed's centre
                    // line. It is reset for every model.
                    chuangfsetOfLineStartingPoint = 0f;//到床中线离床起始点距离

                    Vector2 pStart = new Vector2((float)rpd1.x, (float)rpd1.y);
                    Vector2 pEnd = new Vector2((float)rpd2.x, (float)rpd2.y);

                    float wallLength = Vector2.Distance(pStart, pEnd);//床头墙长度

                    // If none of the four flag branches below applies, this stays (0,0), the
                    // houseParent local origin.
                    Vector2 setOfLineStartingPoint = new Vector2(0,0);

                    // The four flag checks are independent ifs, so when several flags are true the
                    // last matching one sets the offset. createChuangTouGui2 and
                    // createChuangTouGui each shorten wallLength by yiguiW first. With
                    // createChuangTouGui2 and NocreateYigui both set, a 400 wall and yiguiW 60,
                    // wallLength becomes 340 and the final offset is 170.
                    if (createChuangTouGui2)
                    {
                        // With two bedside tables, the wardrobe width is taken off the wall and
                        // the bed is centred on what remains: 400 - 60 = 340, so the offset is
                        // 170.
                        wallLength -= yiguiW;
                        chuangfsetOfLineStartingPoint = wallLength / 2;

                        // Rectangular rooms pick the end by isQuQidian: false measures from pEnd,
                        // true from pStart.
                        if (isRectangle)
                        {
                            if (!isQuQidian)
                            {
                                setOfLineStartingPoint = Vector2.MoveTowards(pEnd, pStart, chuangfsetOfLineStartingPoint);
                            }
                            else
                            {
                                setOfLineStartingPoint = Vector2.MoveTowards(pStart, pEnd, chuangfsetOfLineStartingPoint);
                            }
                        }
                        else
                        {
                            // Other rooms take the direction from the wall in chuangqiang: if it
                            // starts where the headboard wall ends, the bed is measured from
                            // pStart, otherwise from pEnd. The wardrobe width is added back, e.g.
                            // 170 + 60 = 230. Null ends leave the point unchanged.
                            RoomWallDto cs = ShareMethods.GetWallDataByGUID(chuangqiang);
                            RoomPointDto rpds1 = null;
                            RoomPointDto rpds2 = null;
                            ShareMethods.GetWallBeginAndEndPoint(cs, out rpds1, out rpds2);

                            if (rpds1 != null && rpds2 != null)
                            {
                                Vector2 pStarts = new Vector2((float)rpds1.x, (float)rpds1.y);
                                Vector2 pEnds = new Vector2((float)rpds2.x, (float)rpds2.y);

                                if (pStarts == pEnd)
                                {
                                    setOfLineStartingPoint = Vector2.MoveTowards(pStart, pEnd, chuangfsetOfLineStartingPoint + yiguiW);
                                }
                                else if (pEnds == pStart)
                                {
                                    setOfLineStartingPoint = Vector2.MoveTowards(pEnd, pStart, chuangfsetOfLineStartingPoint + yiguiW);
                                }
                                else
                                {
                                    setOfLineStartingPoint = Vector2.MoveTowards(pEnd, pStart, chuangfsetOfLineStartingPoint + yiguiW);
                                }
                            }
                        }
                    }

                    if (createChuangTouGui)
                    {
                        wallLength -= yiguiW;
                        // With one bedside table, the bed centre sits half a bed length from the
                        // chosen end: chuangL 200 gives 100. The shortened wallLength matters only
                        // to the branches below.
                        chuangfsetOfLineStartingPoint = chuangL / 2;

                        if (!isQuQidian)
                        {
                            setOfLineStartingPoint = Vector2.MoveTowards(pEnd, pStart, chuangfsetOfLineStartingPoint);
                        }
                        else
                        {
                            setOfLineStartingPoint = Vector2.MoveTowards(pStart, pEnd, chuangfsetOfLineStartingPoint);
                        }
                    }

                    if (NocreateChuangTouGui)
                    {
                        // Without bedside tables, or without a wardrobe, the bed is centred on the
                        // wall at half of wallLength. That length is already reduced by yiguiW if
                        // an earlier branch ran.
                        chuangfsetOfLineStartingPoint = wallLength / 2;

                        if (!isQuQidian)
                        {
                            setOfLineStartingPoint = Vector2.MoveTowards(pEnd, pStart, chuangfsetOfLineStartingPoint);
                        }
                        else
                        {
                            setOfLineStartingPoint = Vector2.MoveTowards(pStart, pEnd, chuangfsetOfLineStartingPoint);
                        }
                    }

                    if (NocreateYigui)
                    {
                        chuangfsetOfLineStartingPoint = wallLength / 2;

                        if (!isQuQidian)
                        {
                            setOfLineStartingPoint = Vector2.MoveTowards(pEnd, pStart, chuangfsetOfLineStartingPoint);
                        }
                        else
                        {
                            setOfLineStartingPoint = Vector2.MoveTowards(pStart, pEnd, chuangfsetOfLineStartingPoint);
                        }
                    }


                    //创建床
                    if (!NocreateChuang)
                    {

                        // The bed is placed only when the wardrobe wall was at least as long as
                        // the bed. _createChuangPoint keeps the unshifted local point for the
                        // polygon-test fallback below.
                        Vector3 newCenterPos = new Vector3(setOfLineStartingPoint.x, setOfLineStartingPoint.y, 0);
                        _createChuangPoint = newCenterPos;

                        GameObject BGObj = new GameObject();

                        BGObj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                        BGObj.transform.localPosition = newCenterPos;

                        Vector3 roomCenter = new Vector3(BGObj.transform.position.x, BGObj.transform.position.y, BGObj.transform.position.z);


                        _createChuang = roomCenter;




                        // createBianZhuo is set whenever a bed is placed, before the 3D/2D split.
                        createBianZhuo = true;


                        if (ShareMethods.is3D)
                        {
                            GameObject _rootgameObj = GameObject.Find(cRoom.gUID + "_3DFloor");
                            //1、获取到房间中心点相对于房间（一楼/二楼/负一楼）的位置

                            Vector3 boaderTestPosition = Vector3.zero;



                            // In 3D the point is shifted off the headboard wall. A helper is
                            // placed at the point under houseParent, then reparented to the wall's
                            // "Sprite_B" child. In Unity reparenting keeps the world position, so
                            // its local y is now in the sprite's frame.
                            GameObject BGObj2 = new GameObject();



                            GameObject _cWall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(chuangtouqiang));


                            GameObject _cWallCenter = _cWall.transform.Find("Sprite_B").gameObject;




                            BGObj2.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

                            BGObj2.transform.localPosition = newCenterPos;

                            BGObj2.transform.parent = _cWallCenter.transform;

                            // Moves the point by chuangtouzaoxingqiangW + 5 along the sprite's
                            // local y: a headboard-wall width of 20 gives 25. The result is
                            // converted back into houseParent local space.
                            BGObj2.transform.localPosition = new Vector2(BGObj2.transform.localPosition.x, BGObj2.transform.localPosition.y - chuangtouzaoxingqiangW - 5f);

                            Vector3 roomCenter2 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(BGObj2.transform.position);

                            newCenterPos = roomCenter2;



                            // BGObj was needed only for the world position already stored in
                            // roomCenter.
                            Destroy(BGObj);
                            // When this polygon test on the room's walls passes, the point is
                            // moved the same distance the opposite way from the unshifted point.
                            if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, newCenterPos))
                            {
                                // The fallback repeats the shift from the unshifted point with the
                                // sign reversed, +25 in the example above.
                                GameObject BGObj1 = new GameObject();
                                GameObject _cWallCenters = _cWall.transform.Find("Sprite_B").gameObject;

                                BGObj1.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

                                BGObj1.transform.localPosition = _createChuangPoint;

                                BGObj1.transform.parent = _cWallCenters.transform;

                                BGObj1.transform.localPosition = new Vector2(BGObj1.transform.localPosition.x, BGObj1.transform.localPosition.y + chuangtouzaoxingqiangW + 5f);

                                newCenterPos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(BGObj1.transform.position);



                                Destroy(BGObj1);

                            }



                            // RetumPos gets the shifted centre, the bed width scaled back up by 10
                            // and the chuangtouqiang GUID. The product position divides its x and
                            // y by exceptNum into x and z.
                            RetumPos(newCenterPos, chuangW * 10, chuangtouqiang, out boaderTestPosition);
                            //2、将房间的偏移
                            Vector3 productPosition = new Vector3(boaderTestPosition.x / ShareMethods.exceptNum, 0, boaderTestPosition.y / ShareMethods.exceptNum);

                            // In 3D, _createChuang ends as the shifted houseParent local point. In
                            // 2D it stays the world position set above.
                            _createChuang = newCenterPos;
                            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, _rootgameObj, productPosition);

                        }
                        else
                        {
                            // 2D placement uses the unshifted world position under the room's
                            // "_myFloor" object.
                            GameObject _rootgameObj = GameObject.Find(cRoom.gUID + "_myFloor");
                            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, _rootgameObj, roomCenter);
                        }

                        // The ID is recorded once per product, however many models reach this
                        // point.
                        if (!createProductIDs.Contains(pros.ID))
                        {
                            createProductIDs.Add(pros.ID);
                        }

                        Destroy(BGObj);
                    }
                }
            }
        }
    }
}
