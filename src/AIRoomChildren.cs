/*
 * Lays out furniture for one added room by matching the AI layout's room products to the room's
 * walls. Builder first classifies the walls by provider version, then GetMainPro sorts the AI
 * room's products into MainProType slots, and CreateMainPro places them. CreateMainPro picks the
 * longest wall and the neighbouring wall farther from the door, puts the ErTongChuang product in
 * their corner, and puts the ErTongShuZhuo and ErTongShuYi products beside it when there is room.
 * Inside that step, createYiGuiData looks for a wall near the door wall that is clear of windows
 * and existing products. CreateMainPro sets the shared isclockwise field, which every later angle
 * calculation reads, so it must run before them. Sizes come from "length_width" realSize strings
 * and are divided by 10 before use as plan offsets, while wall lengths are multiplied by 10 when
 * compared with them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Derives from AIRoomBuilderBase, which supplies the fields this class assigns (mAIHouseDto,
/// mAddRoomDto, isclockwise and others) and the helpers it calls, such as createMainProDto,
/// GetStartPointExtendPointInRoom and CheckNewProductIsOverlap.
/// </summary>
public class AIRoomChildren : AIRoomBuilderBase {

    /// <summary>
    /// Stores the layout data and the product lists for later steps, then resolves two things from
    /// them: the room in the AI layout whose gUID equals AIRoomGUID, and the plan outline of the
    /// added room.
    /// </summary>
    public AIRoomChildren( HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto,
                             List<Products> allProducts, List<string> createProductIDs ) {
        //  三代目的房间Builder方法
        mAIHouseDto = AIHouseDto;
        mAddRoomDto = addRoomDto;
        mAllProducts = allProducts;
        mCreateProductIDs = createProductIDs;
        mCreateDefProductGUID = new List<string>();
        mAIRoomGUID = AIRoomGUID;
        // Takes the first non-null room whose gUID matches; if none matches, the loop never
        // assigns mAIRoomDto.
        foreach ( var room in mAIHouseDto.RoomList ) {
            if ( room != null && room.gUID == AIRoomGUID ) {
                mAIRoomDto = room;
                break;
            }
        }
        curRoomPoints = new List<Vector2>();
        // Rebuilds the outline from the room's point GUIDs in list order. Points that cannot be
        // found or are marked deleted (DeleteStatus 1) are skipped, so curRoomPoints can have
        // fewer entries than PointGUIDList.
        foreach ( var pointGuid in mAddRoomDto.PointGUIDList ) {
            RoomPointDto roomP = ShareMethods.GetPointDataByGUID( pointGuid );
            if ( roomP == null || roomP.DeleteStatus == 1 ) {
                continue;
            }
            Vector2 tempP = new Vector2( ( float ) roomP.x, ( float ) roomP.y );
            curRoomPoints.Add( tempP );
        }
    }

    /// <summary>
    /// Slots that GetMainPro fills with at most one product each; CreateMainPro and
    /// createChuangAndShuZhuoAndShuYi read the slots back by key.
    /// </summary>
    private enum MainProType {
        ErTongChuang,
        ErTongShuZhuo,
        ErTongShuYi,
        ErTongYiGui,
        ErTongChuangTouGui,
        ErTongChuangTouQiang,
        ErTongChuangPin,
    }

    /// <summary>
    /// 创建房间
    /// </summary>
    public override void Builder() {
        // Runs the whole build in a fixed order: wall classification, product collection,
        // placement of the main products, then floor and ceiling textures, ceiling items, wall
        // items and createChuangLianPro. Each step is followed by a log line, so the last message
        // logged shows how far a failed build got.
        ShareMethods.shareMethods.AddLogStrMessage( "Builder Childrenn", false );
        //  获取七面墙
        Dictionary<DefaultWallType, string> wallTypeDic = null;
        // A ProviderVersion of 1 selects the first wall classifier; every other value, not only 2,
        // falls through to the second.
        if ( ShareMethods.currentProgramData.ProviderVersion == 1 ) {
            //  旧及测量师布局
            wallTypeDic = GetDefWallTypeByHouseProviderVersion1( mAddRoomDto );
        }
        else {
            // Either classifier must return entries for ZuiChangQiang, MenQiang,
            // LinMenQiang_LiMenYuan and LinMenQiang_LiMenJin, because the placement code reads
            // those keys with the indexer, which throws when a key is missing.
            wallTypeDic = GetDefWallTypeByHouseProviderVersion2( mAddRoomDto );
        }

        // Product collection must come before placement, and placement must come before the later
        // steps that depend on the isclockwise value it sets.
        ShareMethods.shareMethods.AddLogStrMessage( "Builder Childrenn wallTypeDic end", false );
        //  获取房间内的家具
        Dictionary<MainProType, RoomProductDto> mainPro = GetMainPro();
        ShareMethods.shareMethods.AddLogStrMessage( "Builder Childrenn mainPro end", false );
        //  创建家具
        CreateMainPro( mainPro, wallTypeDic );
        ShareMethods.shareMethods.AddLogStrMessage( "Builder Childrenn CreateMainPro end", false );
        //  创建地砖天板
        createFloorAndCeilTex();
        ShareMethods.shareMethods.AddLogStrMessage( "Builder Childrenn createFloorAndCeilTex end", false );
        //  创建吊顶
        createDiaoDingAndDiaoDeng();
        ShareMethods.shareMethods.AddLogStrMessage( "Builder Childrenn createDiaoDingAndDiaoDeng end", false );
        //	创建墙体饰品
        createWallPro();
        ShareMethods.shareMethods.AddLogStrMessage( "Builder Childrenn createWallPro end", false );
        // Runs last, after the wall items have been created.
        createChuangLianPro();
        ShareMethods.shareMethods.AddLogStrMessage( "Builder Childrenn createChuangLianPro end", false );
    }

    /// <summary>
    /// 获取房间内的家具
    /// </summary>
    /// <returns></returns>
    private Dictionary<MainProType, RoomProductDto> GetMainPro() {
        // Scans every room product in the AI layout and assigns products to slots by categoryID. A
        // product is considered only if it is not null, not deleted, and belongs to the AI room
        // given to the constructor. Because of the ContainsKey checks, the first matching product
        // in list order wins each slot. An empty list, or a room with no matching categories,
        // gives an empty dictionary.
        Dictionary<MainProType, RoomProductDto> returnResult = new Dictionary<MainProType, RoomProductDto>();
        // Products are read from the AI layout (mAIHouseDto), not from the added room; the key
        // match against mAIRoomGUID ties them to the chosen room.
        foreach ( var roomPro in mAIHouseDto.RoomProductDtoList ) {
            if ( roomPro == null || roomPro.DeleteStatus == 1 ) {
                continue;
            }
            // A plain string comparison, so a null RoomDtoGuid never matches a non-null room GUID.
            if ( roomPro.RoomDtoGuid != mAIRoomGUID ) {
                continue;
            }
            //  获取房间内的家具
            //  判断是否为儿童床
            if ( roomPro.categoryID == 1160 || roomPro.categoryID == 1010 ) {
                // Any later product with a matching category is ignored once this slot is filled.
                if ( !returnResult.ContainsKey( MainProType.ErTongChuang ) ) {
                    returnResult.Add( MainProType.ErTongChuang, roomPro );
                }
            }
            //  判断是否为儿童书桌
            if ( roomPro.categoryID == 1175 || roomPro.categoryID == 1145 ) {
                if ( !returnResult.ContainsKey( MainProType.ErTongShuZhuo ) ) {
                    returnResult.Add( MainProType.ErTongShuZhuo, roomPro );
                }
            }
            //  判断是否为儿童书椅
            if ( roomPro.categoryID == 1180 || roomPro.categoryID == 1115 || roomPro.categoryID == 1145 || roomPro.categoryID == 1095 ) {
                // ContainsValue stops a product that already filled another slot from also
                // becoming ErTongShuYi. For example, a 1145 product taken as ErTongShuZhuo is not
                // reused here, and a later 1145 product can still fill this slot.
                if ( !returnResult.ContainsKey( MainProType.ErTongShuYi ) && !returnResult.ContainsValue( roomPro ) ) {
                    returnResult.Add( MainProType.ErTongShuYi, roomPro );
                }
            }
            //  判断是否为儿童衣柜
            if ( roomPro.categoryID == 1170 || roomPro.categoryID == 1025 ) {
                if ( !returnResult.ContainsKey( MainProType.ErTongYiGui ) ) {
                    returnResult.Add( MainProType.ErTongYiGui, roomPro );
                }
            }
            //  判断是否为儿童窗台柜(只可以添加一个柜子)
            if ( roomPro.categoryID == 1165 ) {
                if ( !returnResult.ContainsKey( MainProType.ErTongChuangTouGui ) ) {
                    returnResult.Add( MainProType.ErTongChuangTouGui, roomPro );
                }
            }
            //  判断是否为儿童床品
            if ( roomPro.categoryID == 3175 ) {
                if ( !returnResult.ContainsKey( MainProType.ErTongChuangPin ) ) {
                    returnResult.Add( MainProType.ErTongChuangPin, roomPro );
                }
            }
            //  判断是否为儿童床头墙
            if ( roomPro.categoryID == 7130 || roomPro.categoryID == 7125 || roomPro.categoryID == 7115 ) {
                if ( !returnResult.ContainsKey( MainProType.ErTongChuangTouQiang ) ) {
                    returnResult.Add( MainProType.ErTongChuangTouQiang, roomPro );
                }
            }
        }
        return returnResult;
    }

    /// <summary>
    /// 创建家具
    /// </summary>
    /// <param name="mainPro"></param>
    private void CreateMainPro( Dictionary<MainProType, RoomProductDto> mainPro, Dictionary<DefaultWallType, string> wallType ) {
        // Chooses which two walls hold the ErTongChuang product and in which role, then hands them
        // to createChuangAndShuZhuoAndShuYi. If the door wall has no usable door, or neither
        // orientation fits, nothing is placed, and that includes the wardrobe, which is only
        // created from inside that call.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room CreateMainPro begin", false );
        // The ZuiChangQiang wall is always one of the two candidate walls.
        string wallGuid = wallType[ DefaultWallType.ZuiChangQiang ];
        //  获取平面图内需要布置的墙
        RoomWallDto theDefZuiChangQiangWall = ShareMethods.GetWallDataByGUID( wallGuid );
        // Sets the inherited isclockwise field from the room's point order around this wall. Every
        // later angle (bed, desk, chair, wardrobe) adds 180 degrees when it is true.
        isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise( ShareMethods.CompositionRoomOrderPointList( theDefZuiChangQiangWall, mAddRoomDto ) );
        RoomPointDto theQiangBeginPoint;
        RoomPointDto theQiangEndPoint;
        // The wall's endpoints are converted to Vector2 so that door positions along the door wall
        // can be compared with both ends of this wall.
        ShareMethods.GetWallBeginAndEndPoint( theDefZuiChangQiangWall, out theQiangBeginPoint, out theQiangEndPoint );
        Vector2 theQiangBeginPointV2 = new Vector2( ( float ) theQiangBeginPoint.x, ( float ) theQiangBeginPoint.y );
        Vector2 theQiangEndPointV2 = new Vector2( ( float ) theQiangEndPoint.x, ( float ) theQiangEndPoint.y );
        GaiaDrawingEnginee.GaiaWall theQiangGaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID( wallGuid );
        // Multiplied by 10 so the wall length is in the same units as the realSize values. For
        // example, a wall 400 units long becomes 4000 and can be compared directly with a bed
        // length of 2000.
        float THeQiangDistance = Vector2.Distance( theQiangBeginPointV2, theQiangEndPointV2 ) * 10f;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room CreateMainPro get mainpro size", false );
        //  获取家具数据
        RoomProductDto defErTongChuang = null;
        int length_ErTongChuang = 0; //  儿童床长度
        int width_ErTongChuang = 0;  //  儿童床宽度
        if ( mainPro.ContainsKey( MainProType.ErTongChuang ) ) {
            defErTongChuang = mainPro[ MainProType.ErTongChuang ];
            // realSize must contain a '_' or the [1] index throws. A part that is not a number
            // leaves the size at 0, and a size of 0 passes every fit check below.
            int.TryParse( defErTongChuang.realSize.Split( '_' )[ 0 ], out length_ErTongChuang );
            int.TryParse( defErTongChuang.realSize.Split( '_' )[ 1 ], out width_ErTongChuang );
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room CreateMainPro get last and next wall", false );
        // Finds the two walls that adjoin the longest wall.
        RoomWallDto lastQiang_ErTongChuang = null;
        GaiaDrawingEnginee.GaiaWall lastQiang = null;
        RoomWallDto nextQiang_ErTongChuang = null;
        //  判断房屋是旧及测量师布局还是AI交互式布局
        if ( theQiangGaiaWall != null ) {
            // Uses the drawing-engine wall's neighbours when the wall exists there; otherwise
            // falls back to the ShareMethods lookups on the room data.
            lastQiang = theQiangGaiaWall.GetLastWall();
            GaiaDrawingEnginee.GaiaWall nextQiang = theQiangGaiaWall.GetNextWall();
            lastQiang_ErTongChuang = ShareMethods.GetWallDataByGUID( lastQiang.GUID );
            nextQiang_ErTongChuang = ShareMethods.GetWallDataByGUID( nextQiang.GUID );
        }
        else {
            // This path is taken when GetGaiaWallByWallGUID returns null for the wall.
            lastQiang_ErTongChuang = ShareMethods.shareMethods.GetLastWall( mAddRoomDto, theDefZuiChangQiangWall );
            nextQiang_ErTongChuang = ShareMethods.shareMethods.GetNextWall( mAddRoomDto, theDefZuiChangQiangWall );
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room CreateMainPro check LastWallFarTheDoor or NextWallFarTheDoor", false );

        //	判断上一面墙或下一面墙离门比较远
        bool LastWallFarTheDoor = false;
        // At most one of the two flags becomes true, because the loop stops at the first door that
        // is not null and not deleted.
        bool NextWallFarTheDoor = false;
        // Reads the MenQiang entry, which must be present in the dictionary.
        RoomWallDto theDefMenQiang = ShareMethods.GetWallDataByGUID( wallType[ DefaultWallType.MenQiang ] );
        RoomPointDto theMenQiangBPoint;
        RoomPointDto theMenQiangEPoint;
        ShareMethods.GetWallBeginAndEndPoint( theDefMenQiang, out theMenQiangBPoint, out theMenQiangEPoint );
        Vector2 theMenQiangBPointV2 = new Vector2( ( float ) theMenQiangBPoint.x, ( float ) theMenQiangBPoint.y );
        Vector2 theMenQiangEPointV2 = new Vector2( ( float ) theMenQiangEPoint.x, ( float ) theMenQiangEPoint.y );
        // Only the first usable door is compared; later doors on the wall are not considered.
        foreach ( var qiangDoor in theDefMenQiang.WallDoorList ) {
            if ( qiangDoor == null || qiangDoor.DeleteStatus == 1 ) {
                continue;
            }
            // When the door's back side belongs to this wall, its offset is read from
            // backWallDistanceFromStart instead, so the offset is measured from this wall's own
            // begin point.
            float theDoorDistanceFromStart = ( float ) qiangDoor.distanceFromStart;
            if ( !string.IsNullOrEmpty( qiangDoor.backWallGUID ) && qiangDoor.backWallGUID == theDefMenQiang.gUID ) {
                theDoorDistanceFromStart = ( float ) qiangDoor.backWallDistanceFromStart;
            }
            // Turns the offset into a point by moving that distance from the door wall's begin
            // point toward its end point.
            Vector2 theDoorPointV2 = Vector2.MoveTowards( theMenQiangBPointV2, theMenQiangEPointV2, theDoorDistanceFromStart );
            // A door strictly nearer the longest wall's end point sets LastWallFarTheDoor. Equal
            // distances, or a door nearer the begin point, set NextWallFarTheDoor.
            if ( Vector2.Distance( theQiangBeginPointV2, theDoorPointV2 ) > Vector2.Distance( theQiangEndPointV2, theDoorPointV2 ) ) {
                LastWallFarTheDoor = true;
                break;
            }
            else {
                NextWallFarTheDoor = true;
                break;
            }
        }


        // Tries two orientations on the longest wall and the wall chosen above. Example: a bed of
        // 2000_1200, a longest wall of 4000 and a neighbouring wall of 3000 give 3000 > 1200 and
        // 4000 > 2000, so the first call places the head on the longest wall. If neither test
        // passes, nothing is placed.
        if ( LastWallFarTheDoor ) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room CreateMainPro LastWallFarTheDoor", false );
            //  上一面墙离门比较远
            float lastQiangLength = lastQiang_ErTongChuang.WallLength() * 10;
            //  优先选择放置床头朝向上一面墙的放置方式
            if ( lastQiangLength > width_ErTongChuang && THeQiangDistance > length_ErTongChuang ) {
                // First choice: the longest wall becomes the head wall (first argument) and the
                // neighbouring wall becomes the body wall.
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room CreateMainPro LastWallFarTheDoor 1", false );
                createChuangAndShuZhuoAndShuYi( theDefZuiChangQiangWall, lastQiang_ErTongChuang, mainPro, wallType );
            }
            else if ( THeQiangDistance > width_ErTongChuang && lastQiangLength > length_ErTongChuang ) {
                // Second choice: the roles swap, so the neighbouring wall must be longer than the
                // bed's length and the longest wall longer than its width.
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room CreateMainPro LastWallFarTheDoor 2", false );
                createChuangAndShuZhuoAndShuYi( lastQiang_ErTongChuang, theDefZuiChangQiangWall, mainPro, wallType );
            }
        }
        else if ( NextWallFarTheDoor ) {
            // Same two tests as the branch above, using the next wall instead of the last wall.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room CreateMainPro NextWallFarTheDoor", false );
            //  下一面墙离门比较远
            float nextQiangLength = nextQiang_ErTongChuang.WallLength() * 10;
            //  优先选择放置床头朝向下一面墙的放置方式
            if ( nextQiangLength > width_ErTongChuang && THeQiangDistance > length_ErTongChuang ) {
                // First choice for this side: the longest wall is the head wall and the next wall
                // is the body wall.
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room CreateMainPro NextWallFarTheDoor 1", false );
                createChuangAndShuZhuoAndShuYi( theDefZuiChangQiangWall, nextQiang_ErTongChuang, mainPro, wallType );
            }
            else if ( THeQiangDistance > width_ErTongChuang && nextQiangLength > length_ErTongChuang ) {
                // Second choice for this side: the next wall is the head wall and the longest wall
                // is the body wall.
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room CreateMainPro NextWallFarTheDoor 2", false );
                createChuangAndShuZhuoAndShuYi( nextQiang_ErTongChuang, theDefZuiChangQiangWall, mainPro, wallType );
            }

        }

    }

    /// <summary>
    /// 创建床和书桌
    /// </summary>
    /// <param name="chuangTouQiang">床头墙体数据</param>
    /// <param name="chuangShenQiang">床身墙体数据</param>
    private void createChuangAndShuZhuoAndShuYi( RoomWallDto chuangTouQiang, RoomWallDto chuangShenQiang,
                                                Dictionary<MainProType, RoomProductDto> mainPro, Dictionary<DefaultWallType, string> wallType ) {
        // Places the ErTongChuang product in the corner between the head wall and the body wall.
        // It then places the optional head-wall feature, the ErTongShuZhuo and ErTongShuYi
        // products, and finally the ErTongYiGui product. All of this is skipped when the bed slot
        // is empty.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room createChuangAndShuZhuoAndShuYi begin", false );
        // If either wall is missing, the method returns before any product is created.
        if ( chuangTouQiang == null || chuangShenQiang == null ) {
            return;
        }
        //  先判断墙体是否能放置床体
        Vector2 theWallChuangTouQiangBPointV2 = chuangTouQiang.MyBPV2();
        Vector2 theWallChuangTouQiangEPointV2 = chuangTouQiang.MyEPV2();
        Vector2 theWallChuangShenQiangBPointV2 = chuangShenQiang.MyBPV2();
        Vector2 theWallChuangShenQiangEPointV2 = chuangShenQiang.MyEPV2();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room createChuangAndShuZhuoAndShuYi get V2 end", false );
        // Wall lengths are scaled by 10 here as well, so they can be compared with the raw
        // realSize numbers.
        float wallChuangTouQiangLength = chuangTouQiang.WallLength() * 10;
        float wallChuangShenQiangLength = chuangShenQiang.WallLength() * 10;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room createChuangAndShuZhuoAndShuYi get length end", false );

        //  获取床尺寸
        RoomProductDto defErTongChuang = null;
        // Each size stays 0 when its slot is empty. The desk-fit tests then reduce to the bed
        // alone, and the later offsets drop those terms.
        int theChuangLength = 0;
        int theChuangWidth = 0;
        //  获取书桌尺寸
        RoomProductDto defErTongShuZhuo = null;
        int theShuZhuoLength = 0;
        int theShuZhuoWidth = 0;
        //  获取书椅尺寸
        RoomProductDto defErTongShuYi = null;
        int theShuYiLength = 0;
        int theShuYiWidth = 0;

        //          床头墙尺寸
        RoomProductDto defErTongChuangTouQiang = null;
        int theChuangTouQiangLength = 0;
        int theChuangTouQiangWidth = 0;
        //          衣柜
        RoomProductDto defErTongYiGui = null;

        //          床品
        RoomProductDto defChuangPin = null;

        //      获取家具属性
        if ( mainPro.ContainsKey( MainProType.ErTongChuang ) ) {
            defErTongChuang = mainPro[ MainProType.ErTongChuang ];
            // Same realSize parsing as in CreateMainPro: a '_' is required and numbers that fail
            // to parse become 0.
            int.TryParse( defErTongChuang.realSize.Split( '_' )[ 0 ], out theChuangLength );
            int.TryParse( defErTongChuang.realSize.Split( '_' )[ 1 ], out theChuangWidth );
        }
        if ( mainPro.ContainsKey( MainProType.ErTongShuZhuo ) ) {
            defErTongShuZhuo = mainPro[ MainProType.ErTongShuZhuo ];
            int.TryParse( defErTongShuZhuo.realSize.Split( '_' )[ 0 ], out theShuZhuoLength );
            int.TryParse( defErTongShuZhuo.realSize.Split( '_' )[ 1 ], out theShuZhuoWidth );
        }
        if ( mainPro.ContainsKey( MainProType.ErTongShuYi ) ) {
            defErTongShuYi = mainPro[ MainProType.ErTongShuYi ];
            int.TryParse( defErTongShuYi.realSize.Split( '_' )[ 0 ], out theShuYiLength );
            int.TryParse( defErTongShuYi.realSize.Split( '_' )[ 1 ], out theShuYiWidth );

        }
        if ( mainPro.ContainsKey( MainProType.ErTongChuangTouQiang ) ) {
            defErTongChuangTouQiang = mainPro[ MainProType.ErTongChuangTouQiang ];
            int.TryParse( defErTongChuangTouQiang.realSize.Split( '_' )[ 0 ], out theChuangTouQiangLength );
            int.TryParse( defErTongChuangTouQiang.realSize.Split( '_' )[ 1 ], out theChuangTouQiangWidth );
        }
        // Only the product is needed for ErTongYiGui and ErTongChuangPin; their sizes are read
        // later, where they are used.
        if ( mainPro.ContainsKey( MainProType.ErTongYiGui ) ) {
            defErTongYiGui = mainPro[ MainProType.ErTongYiGui ];
        }
        if ( mainPro.ContainsKey( MainProType.ErTongChuangPin ) ) {
            defChuangPin = mainPro[ MainProType.ErTongChuangPin ];
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room createChuangAndShuZhuoAndShuYi get def end", false );

        // Everything below, including the wardrobe, depends on a bed product being present.
        if ( defErTongChuang != null ) {
            // Starts as true; it becomes false only when the desk has to go on the body wall.
            bool shuZhuoIsOnChuangTouQiang = true; //  判断书桌放置是否在床头墙上
            Vector2 chuangAddPoint = Vector2.zero;  //  床增加尺寸后点位
            Vector2 shuZhuoAddPoint = Vector2.zero; //  书桌增加尺寸后点位
            bool isCreateShuZhuo = false;            //  是否创建书桌

            // Finds which end of the head wall is the corner shared with the body wall, so that
            // distances can be measured from that corner.
            if ( chuangTouQiang.BeginPointGUID == chuangShenQiang.BeginPointGUID || chuangTouQiang.BeginPointGUID == chuangShenQiang.EndPointGUID ) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room createChuangAndShuZhuoAndShuYi create BeginPointGUID", false );
                // The bed's centre along the head wall is half its length plus the body wall's
                // thickness from the corner. For example, length 2000 and thickness 12 give
                // 2000/10/2 + 12 = 112. Integer division truncates, so 2005 also gives 100 before
                // the thickness is added.
                chuangAddPoint = Vector2.MoveTowards( theWallChuangTouQiangBPointV2, theWallChuangTouQiangEPointV2,
                                                theChuangLength / 10 / 2 + ( float ) chuangShenQiang.thickness );
                // If the head wall fits bed plus desk (example: 4000 >= 2000 + 1200), the desk
                // goes next to the bed, at 200 + 60 + thickness from the corner.
                if ( wallChuangTouQiangLength >= theChuangLength + theShuZhuoLength ) {
                    //  床头墙能放置床和书桌
                    shuZhuoAddPoint = Vector2.MoveTowards( theWallChuangTouQiangBPointV2, theWallChuangTouQiangEPointV2,
                                                            theChuangLength / 10 + theShuZhuoLength / 10 / 2 + ( float ) chuangShenQiang.thickness );
                    isCreateShuZhuo = true;
                }
                else if ( wallChuangShenQiangLength >= theChuangWidth + theShuZhuoLength ) {
                    //  床身墙体能放置床和书桌
                    shuZhuoIsOnChuangTouQiang = false;
                    isCreateShuZhuo = true;
                    // Measures along the body wall from whichever of its endpoints is the shared
                    // corner, past the bed's width and half the desk's length, plus the head
                    // wall's thickness.
                    if ( chuangTouQiang.BeginPointGUID == chuangShenQiang.BeginPointGUID ) {
                        shuZhuoAddPoint = Vector2.MoveTowards( theWallChuangShenQiangBPointV2, theWallChuangShenQiangEPointV2,
                                                                theChuangWidth / 10 + theShuZhuoLength / 10 / 2 + ( float ) chuangTouQiang.thickness );
                    }
                    else if ( chuangTouQiang.BeginPointGUID == chuangShenQiang.EndPointGUID ) {
                        // The shared corner is the body wall's end point here, so the move runs
                        // from the end point toward the begin point.
                        shuZhuoAddPoint = Vector2.MoveTowards( theWallChuangShenQiangEPointV2, theWallChuangShenQiangBPointV2,
                                                                theChuangWidth / 10 + theShuZhuoLength / 10 / 2 + ( float ) chuangTouQiang.thickness );
                    }
                }
            }
            else if ( chuangTouQiang.EndPointGUID == chuangShenQiang.BeginPointGUID || chuangTouQiang.EndPointGUID == chuangShenQiang.EndPointGUID ) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room createChuangAndShuZhuoAndShuYi create EndPointGUID", false );
                // Distances are measured from the head wall's end point back toward its begin
                // point.
                chuangAddPoint = Vector2.MoveTowards( theWallChuangTouQiangEPointV2, theWallChuangTouQiangBPointV2,
                                                theChuangLength / 10 / 2 + ( float ) chuangShenQiang.thickness );
                // Same fit test as above; when it fails, the desk falls back to the body wall.
                if ( wallChuangTouQiangLength >= theChuangLength + theShuZhuoLength ) {
                    //  床头墙能放置床和书桌
                    shuZhuoAddPoint = Vector2.MoveTowards( theWallChuangTouQiangEPointV2, theWallChuangTouQiangBPointV2,
                                                            theChuangLength / 10 + theShuZhuoLength / 10 / 2 + ( float ) chuangShenQiang.thickness );
                    isCreateShuZhuo = true;
                }
                else if ( wallChuangShenQiangLength >= theChuangWidth + theShuZhuoLength ) {
                    //  床身墙体能放置床和书桌
                    shuZhuoIsOnChuangTouQiang = false;
                    isCreateShuZhuo = true;
                    if ( chuangTouQiang.EndPointGUID == chuangShenQiang.BeginPointGUID ) {
                        shuZhuoAddPoint = Vector2.MoveTowards( theWallChuangShenQiangBPointV2, theWallChuangShenQiangEPointV2,
                                                                theChuangWidth / 10 + theShuZhuoLength / 10 / 2 + ( float ) chuangTouQiang.thickness );
                    }
                    else if ( chuangTouQiang.EndPointGUID == chuangShenQiang.EndPointGUID ) {
                        shuZhuoAddPoint = Vector2.MoveTowards( theWallChuangShenQiangEPointV2, theWallChuangShenQiangBPointV2,
                                                                theChuangWidth / 10 + theShuZhuoLength / 10 / 2 + ( float ) chuangTouQiang.thickness );
                    }
                }
            }
            // Copied before any offset is applied, so the chair shares the desk's position along
            // the wall and differs only in how far it sits from the wall.
            Vector2 shuYiAddPoint = new Vector2( shuZhuoAddPoint.x, shuZhuoAddPoint.y );  // 书椅中心点（只有书桌能布置时才创建）

            //  创建床、书桌、书椅
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room createChuangAndShuZhuoAndShuYi chuangAddPoint = " + chuangAddPoint.ToString() + " shuZhuoAddPoint = " + shuZhuoAddPoint.ToString(), false );
            // The bed's centre sits half its width away from the wall. Example: width 1200 gives
            // 1200/10/2 = 60.
            float chuangMoveNum = theChuangWidth / 10 / 2;
            float shuZhuoMoveNum = theShuZhuoWidth / 10 / 2;
            // A head-wall feature pushes the bed and the desk out by half its width. Example: a
            // feature width of 100 adds 5, making the bed offset 65.
            if ( defErTongChuangTouQiang != null ) {
                chuangMoveNum += theChuangTouQiangWidth / 10 / 2;
                shuZhuoMoveNum += theChuangTouQiangWidth / 10 / 2;
            }
            // Both angles come from the wall data. The desk and chair use whichever angle matches
            // the wall they stand on.
            float chuangTouQiangAngel = ShareMethods.GetWallAngle( chuangTouQiang, null );
            float chuangShenQiangAngel = ShareMethods.GetWallAngle( chuangShenQiang, null );
            // The same 180-degree flip is applied to the wardrobe angle in createYiGuiData.
            if ( isclockwise ) {
                //  判断墙体是顺时针还是逆时针
                chuangTouQiangAngel += 180;
                chuangShenQiangAngel += 180;
            }
            //  判断是否创建床头墙
            if ( defErTongChuangTouQiang != null ) {
                // Feature wall length is divided by 10 here, like the other offsets.
                Vector2 startP = Vector2.MoveTowards( theWallChuangTouQiangBPointV2, theWallChuangTouQiangEPointV2, ( float ) ( theChuangTouQiangLength / 10 ) );
                // Moved off the wall by half the feature's width, using the head wall's thickness.
                startP = GetStartPointExtendPointInRoom( startP, theWallChuangTouQiangBPointV2, theChuangTouQiangWidth / 10 / 2, ( float ) chuangTouQiang.thickness );
                // The feature is created before the bed and uses the same head-wall angle.
                CreateZaoXingQiangOrChuangLianDto( startP, defErTongChuangTouQiang, chuangTouQiang, chuangTouQiangAngel );
            }

            // The bed is created whether or not the desk fits; defChuangPin may be null.
            createChuangData( defErTongChuang, chuangTouQiangAngel, chuangAddPoint, theWallChuangTouQiangBPointV2, ( float ) chuangTouQiang.thickness, chuangMoveNum, defChuangPin );
            // The desk needs both a product and a wall that passed one of the fit tests above. The
            // chair is only placed when the desk is.
            if ( defErTongShuZhuo != null && isCreateShuZhuo ) {
                createShuZhuoData( defErTongShuZhuo, shuZhuoIsOnChuangTouQiang, shuZhuoAddPoint, chuangTouQiang, chuangShenQiang, shuZhuoMoveNum, chuangTouQiangAngel, chuangShenQiangAngel );
                if ( defErTongShuYi != null ) {
                    // The chair goes past the desk's front by a full chair width. Example: desk
                    // width 600 and chair width 500 give 30 + 30 + 50 = 110 with no feature wall.
                    float shuYiMoveNum = shuZhuoMoveNum + theShuZhuoWidth / 10 / 2 + theShuYiWidth / 10;
                    createShuyiData( defErTongShuYi, shuZhuoIsOnChuangTouQiang, shuYiAddPoint, chuangTouQiang, chuangShenQiang, shuYiMoveNum, chuangTouQiangAngel, chuangShenQiangAngel );
                }
            }
            //  创建衣柜
            if ( defErTongYiGui != null ) {
                // The wardrobe is attempted only after the bed and desk exist, so that the overlap
                // check in checkWallIsCanCreateYiGui can see them.
                createYiGuiData( defErTongYiGui, wallType );
            }
        }
    }

    /// <summary>
    /// 创建主家具
    /// </summary>
    /// <param name="defErTongChuang"></param>
    /// <param name="chuangTouQiangAngel"></param>
    /// <param name="chuangAddPoint"></param>
    /// <param name="chuangTouQiangBPV2"></param>
    /// <param name="Thickness"></param>
    /// <param name="chuangMoveNum"></param>
    /// <param name="defChuangPinPro"></param>
    private void createChuangData( RoomProductDto defErTongChuang, float chuangTouQiangAngel, Vector2 chuangAddPoint, Vector2 chuangTouQiangBPV2, float Thickness,
                                    float chuangMoveNum, RoomProductDto defChuangPinPro ) {
        // Turns the corner-based point into the bed's final centre, creates the bed, then adds
        // bedding, the products on top of it and the items around it. Those last calls need the
        // RoomProductDto returned by createMainProDto.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children chuang angel = " + chuangTouQiangAngel.ToString() + " addP = " + chuangAddPoint.ToString() +
                                                            " bpv2 = " + chuangTouQiangBPV2.ToString() + " moveNum = " + chuangMoveNum.ToString(), false );
        // Offsets the point from the head wall by chuangMoveNum, using the head wall's begin point
        // and its thickness.
        chuangAddPoint = GetStartPointExtendPointInRoom( chuangAddPoint, chuangTouQiangBPV2, chuangMoveNum, Thickness );
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children chuang chuangAddPoint = " + chuangAddPoint.ToString(), false );
        // The returned record is what the bedding and accessory calls attach to, so it must be
        // created first.
        RoomProductDto theChuangInfo = createMainProDto( chuangAddPoint, defErTongChuang, chuangTouQiangAngel );
        //  布置床品
        if ( defChuangPinPro != null ) {
            // Bedding is optional and is skipped when no ErTongChuangPin product was found.
            createChuangPin( theChuangInfo, defChuangPinPro );
        }
        //	创建源自主家具的上方的家具
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room CreateMainPro create bed createProductsOnTheMainProduct", false );
        // After the products on top comes the around-items step, which receives 150 as its last
        // argument.
        createProductsOnTheMainProduct( defErTongChuang, theChuangInfo );
        ShareMethods.shareMethods.AddLogStrMessage( "children bed createProductsOnTheMainProduct end", false );
        //  创建主家具的四周的饰品
        createMainProAroundShiPin( defErTongChuang, theChuangInfo, 150 );
        // Logged only after the around-items step has finished.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room createChuangAndShuZhuoAndShuYi create chuang end", false );
    }

    /// <summary>
    /// 创建书桌
    /// </summary>
    /// <param name="defErTongShuZhuo"></param>
    /// <param name="shuZhuoIsOnChuangTouQiang"></param>
    /// <param name="shuZhuoAddPoint"></param>
    /// <param name="chuangTouQiang"></param>
    /// <param name="chuangShenQiang"></param>
    /// <param name="shuZhuoMoveNum"></param>
    /// <param name="chuangTouQiangAngel"></param>
    /// <param name="chuangShenQiangAngel"></param>
    private void createShuZhuoData( RoomProductDto defErTongShuZhuo, bool shuZhuoIsOnChuangTouQiang, Vector2 shuZhuoAddPoint, RoomWallDto chuangTouQiang,
                                    RoomWallDto chuangShenQiang, float shuZhuoMoveNum, float chuangTouQiangAngel, float chuangShenQiangAngel ) {
        // Places the desk on whichever wall the caller chose, offset from that wall and rotated to
        // that wall's angle. It then adds the desk's top and surrounding items, as
        // createChuangData does for the bed.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room createShuZhuoData begin shuZhuoIsOnChuangTouQiang = " + shuZhuoIsOnChuangTouQiang.ToString(), false );
        // The offset uses the begin point and thickness of the wall the desk stands on, not always
        // the head wall.
        if ( shuZhuoIsOnChuangTouQiang ) {
            shuZhuoAddPoint = GetStartPointExtendPointInRoom( shuZhuoAddPoint, chuangTouQiang.MyBPV2(), shuZhuoMoveNum, ( float ) chuangTouQiang.thickness );
        }
        else {
            shuZhuoAddPoint = GetStartPointExtendPointInRoom( shuZhuoAddPoint, chuangShenQiang.MyBPV2(), shuZhuoMoveNum, ( float ) chuangShenQiang.thickness );
        }
        RoomProductDto theShuZhuoInfo = null;
        // The angle must come from the same wall as the offset, or the desk would face along the
        // wrong wall.
        if ( shuZhuoIsOnChuangTouQiang ) {
            theShuZhuoInfo = createMainProDto( shuZhuoAddPoint, defErTongShuZhuo, chuangTouQiangAngel );
        }
        else {
            theShuZhuoInfo = createMainProDto( shuZhuoAddPoint, defErTongShuZhuo, chuangShenQiangAngel );
        }
        //	创建源自主家具的上方的家具
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room CreateMainPro create shuZhuo createProductsOnTheMainProduct", false );
        // Same follow-up as the bed: first the products on top, then the around items with 150.
        createProductsOnTheMainProduct( defErTongShuZhuo, theShuZhuoInfo );
        ShareMethods.shareMethods.AddLogStrMessage( "children shuZhuo createProductsOnTheMainProduct end", false );
        //  创建主家具的四周的饰品
        createMainProAroundShiPin( defErTongShuZhuo, theShuZhuoInfo, 150 );
    }

    /// <summary>
    /// 创建书椅
    /// </summary>
    /// <param name="defErTongShuYi"></param>
    /// <param name="shuZhuoIsOnChuangTouQiang"></param>
    /// <param name="shuYiAddPoint"></param>
    /// <param name="chuangTouQiang"></param>
    /// <param name="chuangShenQiang"></param>
    /// <param name="shuYiMoveNum"></param>
    /// <param name="chuangTouQiangAngel"></param>
    /// <param name="chuangShenQiangAngel"></param>
    private void createShuyiData( RoomProductDto defErTongShuYi, bool shuZhuoIsOnChuangTouQiang, Vector2 shuYiAddPoint, RoomWallDto chuangTouQiang,
                                    RoomWallDto chuangShenQiang, float shuYiMoveNum, float chuangTouQiangAngel, float chuangShenQiangAngel ) {
        // Places the chair like the desk, but with its own larger offset from the wall, and turned
        // 180 degrees relative to the desk's angle. No top or around items are added for the
        // chair.
        ShareMethods.shareMethods.AddLogStrMessage( "children shuZhuo createShuyiData begin", false );
        // The wall is picked with the same flag the desk used, so the chair stands in front of the
        // desk.
        if ( shuZhuoIsOnChuangTouQiang ) {
            shuYiAddPoint = GetStartPointExtendPointInRoom( shuYiAddPoint, chuangTouQiang.MyBPV2(), shuYiMoveNum, ( float ) chuangTouQiang.thickness );
        }
        else {
            shuYiAddPoint = GetStartPointExtendPointInRoom( shuYiAddPoint, chuangShenQiang.MyBPV2(), shuYiMoveNum, ( float ) chuangShenQiang.thickness );
        }
        // The returned record is not used, so the chair gets no follow-up items.
        if ( shuZhuoIsOnChuangTouQiang ) {
            ShareMethods.shareMethods.AddLogStrMessage( "children shuZhuo createShuyiData shuZhuoIsOnChuangTouQiang", false );
            createMainProDto( shuYiAddPoint, defErTongShuYi, chuangTouQiangAngel + 180 );
        }
        else {
            ShareMethods.shareMethods.AddLogStrMessage( "children shuZhuo createShuyiData shuZhuoIsOnChuangTouQiang !!", false );
            createMainProDto( shuYiAddPoint, defErTongShuYi, chuangShenQiangAngel + 180 );
        }
    }


    /// <summary>
    /// 创建衣柜
    /// </summary>
    /// <param name="defYiGui">衣柜mainpro</param>
    /// <param name="wallType">墙体分类</param>
    private void createYiGuiData( RoomProductDto defYiGui, Dictionary<DefaultWallType, string> wallType ) {
        // Looks for a wall for the ErTongYiGui product, trying candidates in order: a wall chosen
        // by provider version, then LinMenQiang_LiMenYuan, then LinMenQiang_LiMenJin. Each later
        // candidate runs only if the previous ones failed. If none passes
        // checkWallIsCanCreateYiGui, no wardrobe is created.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "createYiGuiData  begin", false );
        Vector2 YiGuiAddPoint = Vector2.zero;
        float YiGuiAngel = 0f;
        RoomWallDto defMenQiang = ShareMethods.GetWallDataByGUID( wallType[ DefaultWallType.MenQiang ] );
        Vector2 menQiangBPV2 = defMenQiang.MyBPV2();
        Vector2 menQiangEPV2 = defMenQiang.MyEPV2();
        int YiGuiLength = 0;
        int YiGuiWidth = 0;
        // A realSize without '_' throws here; an unparsable length or width becomes 0.
        int.TryParse( defYiGui.realSize.Split( '_' )[ 0 ], out YiGuiLength );
        int.TryParse( defYiGui.realSize.Split( '_' )[ 1 ], out YiGuiWidth );
        bool isCreateYiGui = false;
        // Provider version 1 reasons about the door's position on the door wall; version 2 uses
        // the drawing engine's neighbouring walls. Any other version goes straight to the fallback
        // walls.
        if ( ShareMethods.currentProgramData.ProviderVersion == 1 ) {
            //  旧及测量师布局
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "createYiGuiData  ProviderVersion 1", false );
            //  寻找离门洞较远且能放置衣柜的墙
            foreach ( var door in defMenQiang.WallDoorList ) {
                if ( door == null || door.DeleteStatus == 1 ) {
                    continue;
                }
                // As in CreateMainPro, only the first usable door is considered, because both
                // branches below break.
                float theDoorDistanceFromStart = ( float ) door.distanceFromStart;
                int theDoorLength = 0;
                // The door's size is divided by 10 only when positive; an unparsable size stays 0
                // and shrinks the door to a point.
                int.TryParse( door.realSize.Split( '_' )[ 0 ], out theDoorLength );
                if ( theDoorLength > 0 ) {
                    theDoorLength /= 10;
                }
                // Uses the back-side offset when the door's back wall is this wall, matching the
                // door handling in CreateMainPro.
                if ( !string.IsNullOrEmpty( door.backWallGUID ) && door.backWallGUID == defMenQiang.gUID ) {
                    theDoorDistanceFromStart = ( float ) door.backWallDistanceFromStart;
                }
                // Compares the room left after the door's centre with the room before it. Example:
                // wall 400, door centre at 100, so 300 > 100 and the end-point side is farther.
                // With a door length of 90, 300 - 45 = 255 > 200 for a 2000 wardrobe, so a
                // placement measured from the end point is tried.
                if ( Vector2.Distance( menQiangBPV2, menQiangEPV2 ) - theDoorDistanceFromStart > theDoorDistanceFromStart ) {
                    //  距离门洞end点位距离较远
                    if ( Vector2.Distance( menQiangBPV2, menQiangEPV2 ) - theDoorDistanceFromStart - theDoorLength / 2 > YiGuiLength / 10 ) {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "createYiGuiData  ProviderVersion 1 far  EP", false );
                        // false means the wardrobe is measured from the wall's end point, on the
                        // side away from the door.
                        isCreateYiGui = checkWallIsCanCreateYiGui( defMenQiang, YiGuiLength, YiGuiWidth, false, out YiGuiAngel, out YiGuiAddPoint );
                    }
                    // Stops after this door whether or not the space test passed.
                    break;
                }
                else {
                    //  距离门洞bpoint点位距离较远
                    if ( theDoorDistanceFromStart - theDoorLength / 2 > YiGuiLength / 10 ) {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "createYiGuiData  ProviderVersion 1 far  BP", false );
                        // true means the wardrobe is measured from the begin point, which is the
                        // side away from the door in this case.
                        isCreateYiGui = checkWallIsCanCreateYiGui( defMenQiang, YiGuiLength, YiGuiWidth, true, out YiGuiAngel, out YiGuiAddPoint );
                    }
                    break;
                }
            }
        }
        else if ( ShareMethods.currentProgramData.ProviderVersion == 2 ) {
            //  AI交互式布局
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "createYiGuiData  ProviderVersion 2", false );
            // Requires the door wall to exist in the drawing engine and to have both neighbours;
            // no null check is made before GetLastWall.
            GaiaDrawingEnginee.GaiaWall theQiangGaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID( defMenQiang.gUID );
            GaiaDrawingEnginee.GaiaWall lastWall = theQiangGaiaWall.GetLastWall();
            GaiaDrawingEnginee.GaiaWall nextWall = theQiangGaiaWall.GetNextWall();
            RoomWallDto lastQiang = ShareMethods.GetWallDataByGUID( lastWall.GUID );
            RoomWallDto nextQiang = ShareMethods.GetWallDataByGUID( nextWall.GUID );
            //  优先摆放在长度较长的墙面上
            if ( lastWall.GetWallRealDistance() > nextWall.GetWallRealDistance() ) {
                // The longer neighbour is tried first. The last wall is measured from its begin
                // point and the next wall from its end point. Equal lengths pick the next wall.
                isCreateYiGui = checkWallIsCanCreateYiGui( lastQiang, YiGuiLength, YiGuiWidth, true, out YiGuiAngel, out YiGuiAddPoint );
            }
            else {
                // Only one of the two neighbours is tried here; the other is not reached through
                // this path.
                isCreateYiGui = checkWallIsCanCreateYiGui( nextQiang, YiGuiLength, YiGuiWidth, false, out YiGuiAngel, out YiGuiAddPoint );
            }
        }
        // First fallback. The start end is chosen so that the wardrobe sits at the corner away
        // from the door wall.
        if ( isCreateYiGui == false ) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "createYiGuiData  _linMenQiangLiMenYuan", false );
            RoomWallDto lmlm_ft = ShareMethods.GetWallDataByGUID( wallType[ DefaultWallType.LinMenQiang_LiMenYuan ] );
            // If this wall's end point touches the door wall, the wardrobe is measured from its
            // begin point; otherwise from its end point.
            if ( lmlm_ft.EndPointGUID == defMenQiang.BeginPointGUID || lmlm_ft.EndPointGUID == defMenQiang.EndPointGUID ) {
                isCreateYiGui = checkWallIsCanCreateYiGui( lmlm_ft, YiGuiLength, YiGuiWidth, true, out YiGuiAngel, out YiGuiAddPoint );
            }
            else {
                isCreateYiGui = checkWallIsCanCreateYiGui( lmlm_ft, YiGuiLength, YiGuiWidth, false, out YiGuiAngel, out YiGuiAddPoint );
            }
        }
        // Second fallback, using the same corner rule as the first.
        if ( isCreateYiGui == false ) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "createYiGuiData  _linMenQiangLiMenJin", false );
            RoomWallDto lmlmjin_ft = ShareMethods.GetWallDataByGUID( wallType[ DefaultWallType.LinMenQiang_LiMenJin ] );
            // Shares the door wall at its end point, so the wardrobe starts from the begin point.
            if ( lmlmjin_ft.EndPointGUID == defMenQiang.BeginPointGUID || lmlmjin_ft.EndPointGUID == defMenQiang.EndPointGUID ) {
                isCreateYiGui = checkWallIsCanCreateYiGui( lmlmjin_ft, YiGuiLength, YiGuiWidth, true, out YiGuiAngel, out YiGuiAddPoint );
            }
            else {
                isCreateYiGui = checkWallIsCanCreateYiGui( lmlmjin_ft, YiGuiLength, YiGuiWidth, false, out YiGuiAngel, out YiGuiAddPoint );
            }
        }
        //  墙上创建衣柜
        if ( isCreateYiGui ) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "createYiGuiData  isCreateYiGui = " + isCreateYiGui.ToString(), false );
            // The angle comes from the wall that passed the check, with the same clockwise flip as
            // the bed and the desk.
            float _angel = YiGuiAngel;
            if ( isclockwise ) {
                _angel += 180;
            }
            // Uses the point and angle returned by the successful check, then adds the top and
            // around items as for the other main products.
            RoomProductDto yiGuiInfo = createMainProDto( YiGuiAddPoint, defYiGui, _angel );
            //	创建源自主家具的上方的家具
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children room CreateMainPro create yigui createProductsOnTheMainProduct", false );
            createProductsOnTheMainProduct( defYiGui, yiGuiInfo );
            ShareMethods.shareMethods.AddLogStrMessage( "children yigui createProductsOnTheMainProduct end", false );
            //  创建主家具的四周的饰品
            createMainProAroundShiPin( defYiGui, yiGuiInfo, 150 );
        }
    }

    /// <summary>
    /// 判断墙体能否布置衣柜
    /// </summary>
    /// <param name="wall">墙体数据</param>
    /// <param name="defYiGuiLength">衣柜长度</param>
    /// <param name="defYiGuiWidth">衣柜宽度</param>
    /// <param name="isBPMoveToEP">衣柜靠近b点为起始点布置墙体，true b点</param>
    /// <param name="angel">输出：衣柜旋转角度</param>
    /// <param name="addPoint">输出：中点点位值</param>
    /// <returns></returns>
    private bool checkWallIsCanCreateYiGui( RoomWallDto wall, int defYiGuiLength, int defYiGuiWidth, bool isBPMoveToEP,
                                            out float angel, out Vector2 addPoint ) {
        // Computes a wardrobe position at one end of the wall and reports whether it can be used.
        // The position must not share any stretch of wall with a window, and the footprint, offset
        // from the wall, must not overlap an existing product. The out values are filled even when
        // it returns false, but callers ignore them in that case.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children checkWallIsCanCreateYiGui ", false );
        // Out parameters must be assigned on every path, including the null-wall return below.
        angel = 0f;
        addPoint = Vector2.zero;
        // A missing wall, for example a GUID the lookup could not resolve, counts as "cannot
        // place".
        if ( wall == null ) {
            return false;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children checkWallIsCanCreateYiGui wall = " + wall.gUID + " isBPMoveToEP = " + isBPMoveToEP.ToString(), false );
        Vector2 wallBPV2 = wall.MyBPV2();
        Vector2 wallEPV2 = wall.MyEPV2();
        bool calculateSuccess = false;
        // The angle is the raw wall angle; the caller adds the clockwise flip.
        angel = ShareMethods.GetWallAngle( wall, null );
        // The centre is half the wardrobe's length from the chosen end. Example: a length of 2000
        // puts it 100 units along the wall.
        if ( isBPMoveToEP ) {
            addPoint = Vector2.MoveTowards( wallBPV2, wallEPV2, defYiGuiLength / 10 / 2 );
        }
        else {
            addPoint = Vector2.MoveTowards( wallEPV2, wallBPV2, defYiGuiLength / 10 / 2 );
        }
        // The window test uses the along-wall point, before it is moved off the wall.
        if ( !checkYiGuiKeepOutTheWindow( wall, addPoint, defYiGuiLength ) ) {
            // Moved off the wall by half the wardrobe's width, always using the wall's begin point
            // as the reference.
            addPoint = GetStartPointExtendPointInRoom( addPoint, wallBPV2, defYiGuiWidth / 10 / 2, ( float ) wall.thickness );
            // The overlap test receives the raw realSize length and width, together with the
            // offset centre and the wall angle.
            if ( !CheckNewProductIsOverlap( addPoint, angel, defYiGuiLength, defYiGuiWidth ) ) {
                calculateSuccess = true;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children checkWallIsCanCreateYiGui canCreate = " + calculateSuccess.ToString(), false );
        // true only when both tests passed.
        return calculateSuccess;
    }
    /// <summary>
    /// 计算衣柜是否被窗户隔离开
    /// </summary>
    /// <param name="wall"></param>
    /// <param name="addPoint"></param>
    /// <param name="yiGuiLength"></param>
    /// <returns></returns>
    private bool checkYiGuiKeepOutTheWindow( RoomWallDto wall, Vector2 addPoint, float yiGuiLength ) {
        // Treats the wardrobe and each window as spans along the wall, centred on their distances
        // from the begin point. Returns true if any non-deleted window's span touches or overlaps
        // the wardrobe's span. A null or empty window list gives false.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children checkWallIsCanCreateYiGui addPoint = " + addPoint.ToString(), false );
        bool KeepOutTheWindow = false;
        // Every window is checked; the loop does not stop at the first hit, but the flag is never
        // reset once set.
        if ( wall.WallWindowList != null && wall.WallWindowList.Count > 0 ) {
            foreach ( var window in wall.WallWindowList ) {
                if ( window == null || window.DeleteStatus == 1 ) {
                    continue;
                }
                float theWindowDistanceFromStart = ( float ) window.distanceFromStart;
                // As with doors, a window whose back side belongs to this wall uses its back-side
                // offset.
                if ( !string.IsNullOrEmpty( window.backWallGUID ) && window.backWallGUID == wall.gUID ) {
                    theWindowDistanceFromStart = ( float ) window.backWallDistanceFromStart;
                }
                // Measured from the begin point, which matches how window offsets are measured,
                // whichever end the wardrobe was placed from.
                float theAddPointDistanceFromWallB = Vector2.Distance( addPoint, wall.MyBPV2() );
                int theWindowLength = 0;
                // An unparsable window size gives 0, which treats the window as a single point.
                int.TryParse( window.realSize.Split( '_' )[ 0 ], out theWindowLength );

                // The first branch means the wardrobe ends before the window, the second that it
                // starts after it. Only the else marks a conflict. Example: wardrobe centre 100,
                // length 2000 gives span 0..200; a window at 250 with length 1000 gives 200..300.
                // Since 200 < 200 is false, touching counts as a conflict.
                if ( theAddPointDistanceFromWallB + yiGuiLength / 10f / 2f < theWindowDistanceFromStart - theWindowLength / 10 / 2 ) {

                }
                else if ( theAddPointDistanceFromWallB - yiGuiLength / 10f / 2f > theWindowDistanceFromStart + theWindowLength / 10 / 2 ) {

                }
                else {
                    //  当前墙体和衣柜隔开
                    KeepOutTheWindow = true;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "children checkWallIsCanCreateYiGui keepOutTheWindow = " + KeepOutTheWindow.ToString(), false );
        // checkWallIsCanCreateYiGui rejects the wall when this returns true.
        return KeepOutTheWindow;
    }
}
