/*
 * Sorts the walls of the currently clicked room into named roles, such as the door wall, window
 * wall, door neighbours, restaurant wall and cabinet wall, and tells the native layer through
 * string flags whether placement can go ahead. Each room method here reloads onTapRoomDto from
 * ShareMethods.currentClickRoomGUID and then works on wall endpoints, using corner matches between
 * walls to decide which walls touch. setRestaurantWallName runs its passes in a fixed order: door,
 * window, neighbours, longest wall, then cabinet wall. Each pass reads the fields set by the
 * earlier ones, so the order cannot change. returniOSAiRoomHaveDataIsContinue and
 * returnIsApplyNoopsuchePut check the room for live doors and windows and pass "0"/"1"-style
 * strings to CSencesController.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


using System.Linq;

public partial class IntelligenceIsPut : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that ran it, so other code reaches this component through
    /// IntelligenceIsPut.current; with several instances, the one whose Awake ran last is kept.
    /// </summary>
    public static IntelligenceIsPut current;

    /// <summary>
    /// Set by the neighbour pass in setRestaurantWallName. In a four-wall room it is the wall
    /// sharing the door wall's start point (isQuQidian false) or end point (isQuQidian true). In
    /// larger rooms it is the wall touching the door wall's start.
    /// </summary>
    private string linmenqiang;     // 临门墙
    /// <summary>
    /// Set only for rooms with more than four walls, as the wall touching the end point of the door
    /// wall found in the door pass.
    /// </summary>
    private string linmenqiang2;
    private string linchuangqiang;      // 临窗墙
    private string linchuangqiang2;
    /// <summary>
    /// Set only in rooms with more than four walls, to a wall whose length ties the longest
    /// remaining wall and which meets the window wall end-to-start or start-to-end.
    /// </summary>
    private string chuangtouqiang;   // 床头墙
    /// <summary>
    /// setRestaurantWallName usually gives it the longest wall left after the door, window and
    /// door-neighbour walls are excluded. setGuestRestaurantName may set it to the window wall, to
    /// another free wall or to the door wall.
    /// </summary>
    private string cantingbeijingqiang;    // 橱柜墙1
    /// <summary>
    /// Chosen last. In rooms with more than four walls it is the wall continuing from
    /// cantingbeijingqiang. In four-wall rooms it is linmenqiang or the door wall. In
    /// setGuestRestaurantName it is a sofa wall or the TV wall.
    /// </summary>
    private string jiuguiqiang;  // 橱柜墙2
    /// <summary>
    /// The last wall in list order holding a window with DeleteStatus 0. When no live window
    /// exists, it is the longest wall that GetIntersection reports 0 for against the door wall.
    /// </summary>
    private string chuangqiang;   // 床墙（窗体墙）
    /// <summary>
    /// The wall of the last live door found while scanning WallGUIDList, because the outer wall
    /// loop keeps going after a match.
    /// </summary>
    private string menqiang;      // 门所的墙
    private string yiguiqiang;     // 衣柜所在的墙
    /// <summary>
    /// Read by setGuestRestaurantName both to exclude it from the restaurant-wall search and as the
    /// first choice for jiuguiqiang; shafaqiang2 is used when this is null.
    /// </summary>
    private string shafaqiang;     // 沙发墙（不一定是窗口墙）
    private string shafaqiang2;     // 沙发墙2

    /// <summary>
    /// When this equals menqiang, setGuestRestaurantName searches the other walls for a restaurant
    /// wall; otherwise the door wall and this wall are used directly.
    /// </summary>
    private string dianshiqiang;     // 电视墙（不一定是门所在的墙）

    /// <summary>
    /// true=门和橱窗形成矩形
    /// </summary>
    private bool isRectangle = false;
    /// <summary>
    /// true=从门开始绘制
    /// </summary>
    private bool isQuQidian;
    /// <summary>
    /// true=橱柜需要一定的缝隙
    /// </summary>
    private bool isKaoChuang = false;
    /// <summary>
    /// 临窗墙的长度
    /// </summary>
    private float linchuangqiangLength;
    private float linchuangqiang2Length;

    /// <summary>
    /// Overwritten from ShareMethods.currentClickRoomGUID at the start of each room method here, so
    /// it holds the room that was clicked when the method last ran.
    /// </summary>
    [HideInInspector]
    public RoomDto onTapRoomDto;

    /// <summary>
    /// 橱窗墙的长度（窗的长度）
    /// </summary>
    private float chuangWallLength;

    /// <summary>
    /// 衣柜宽
    /// </summary>
    private float yiguiW;

    /// <summary>
    /// 衣柜长
    /// </summary>
    private float yiguiL;

    /// <summary>
    /// 床的长度
    /// </summary>
    [HideInInspector]
    public float chuangL;
    /// <summary>
    /// 床的宽度
    /// </summary>
    private float chuangW;

    /// <summary>
    /// 床头柜的宽度
    /// </summary>
    private float chuangtouguiL;

    /// <summary>
    /// 床头柜的宽度
    /// </summary>
    private float chuangtouguiW;

    /// <summary>
    /// 顾床头柜的高度
    /// </summary>
    private float chuangtouguiH;

    /// <summary>
    /// 床的长度减去300mm以下的余量（左右各减150，200*1900没数据）
    /// </summary>
    private float chuanglianW;

    /// <summary>
    /// 顾床头异形墙铲掉床的长度和床垫一样宽
    /// </summary>
    private float chuangtouzaoxingqiangW;


    /// <summary>
    /// 顾床头异形墙铲掉床的长度和床垫一样宽
    /// </summary>
    private float dianshizaoxingqiangW;


    /// <summary>
    /// 顾沙发异形墙铲掉床的长度和沙发一样宽
    /// </summary>
    private float shafazaoxingqiangW;

    /// <summary>
    /// 顾餐厅异形墙铲掉餐桌的长度和餐桌一样宽
    /// </summary>
    private float cantingzaoxingqiangW;


    /// <summary>
    /// 沙发的宽度
    /// </summary>
    private float shafaW;

    /// <summary>
    /// 沙发的长度
    /// </summary>
    [HideInInspector]
    public float shafaL;

    /// <summary>
    /// 窗户高度
    /// </summary>
    [HideInInspector]
    public float chuanghuL;

    /// <summary>
    /// 边桌的长度
    /// </summary>
    public float bianzhuoL;

    /// <summary>
    /// 边桌的宽度
    /// </summary>
    private float bianzhuoW;

    /// <summary>
    /// 电视柜的宽度
    /// </summary>
    private float dianshiguiW;

    /// <summary>
    /// 电视柜的长度
    /// </summary>
    private float dianshiguiL;


    /// <summary>
    /// 茶几的宽度
    /// </summary>
    private float chajiW;

    /// <summary>
    /// 是否是床头柜
    /// </summary>
    private bool ischuangtouqiang;

    public string AIRoomID;
    /// <summary>
    /// ios用于判断画布中户型是否发生变化
    /// </summary>
    [HideInInspector]
    public string oldHouseJson;

    private float canzhuoW;
    private float canzhuoL;
    private float canbianguiW;
    private float canbianguiL;
    private bool createChuangTouGui;
    private bool createChuangTouGui2;
    private bool NocreateChuangTouGui;
    private bool NocreateYigui;
    private bool NocreateChuang;
    private bool isTersect;
    private float chuangfsetOfLineStartingPoint;
    private bool noCreateShaFa;
    private int creataShaFaTapy;
    private float ShaFaoffsetOfLineStartingPoint;
    private float shafaqiangWallLegth;
    private bool createBianZhuo;
    private float dianshiguifsetOfLineStartingPoint;
    private float canzhuofsetOfLineStartingPoint;
    [HideInInspector]
    public int createCanYiNum;


    private void Awake()
    {
        current = this;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// 点击AI推荐OS判断有没有含有数据，给3D判断是否继续，Android就继续走流程
    /// </summary>
    /// <param name="AIRoomGUID"></param>
    private bool returniOSAiRoomHaveDataIsContinue(string AIRoomGUID)
    {
        // Looked up by the GUID passed in, while the room itself comes from the currently clicked
        // GUID; only its RoomType is used, in the final decision below.
        MyDBAIRoomData dBAIRoomData = CSencesController.Instance.fnGetAIRoomData(AIRoomGUID);

        onTapRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        bool ret = false;
        bool existDoor = false;
        bool existWindow = false;
        bool existLargeBayWindow = false;
        // Filled through the out parameter; it may come back null or empty, in which case the
        // product scan is skipped and only the drawing-engine scan can set flags.
        System.Collections.Generic.List<ProductDtos> productAndWucaiList = null;
        CHouse3D.cHouse3D.alreadydetectionwall = "";
        CHouse3D.cHouse3D.GetProductAndWuCaiList (onTapRoomDto,out productAndWucaiList);
        if (productAndWucaiList != null && productAndWucaiList.Count > 0)
        {
            // Each product is classified by the proSort of its product record. Door sorts set
            // existDoor and the three window-like sorts set existWindow. Every other sort sets
            // existLargeBayWindow, so any extra product at all counts as one.
            foreach (ProductDtos piece in productAndWucaiList)
            {
                switch (CSencesController.Instance.fnGetProducts(piece.productID.ToString(), null, null).proSort)
                {
                    case ProduceSortList.defaultMenID:
                        //  判断入户门
                        existDoor = true;
                        break;
                    case ProduceSortList.defaultChuangID:
                    case ProduceSortList.defaultLuoDiChuangID:
                    case ProduceSortList.defultYangTai:
                        existWindow = true;
                        break;
                    default:
                        existLargeBayWindow = true;
                        break;
                }
            }
        }

        // With ProviderVersion 2, the drawing-engine room with the same GUID is scanned as well.
        // Its attachments can only add flags, never clear those already set from the product list.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            foreach (var cRoomList in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
            {
                if (cRoomList.GUID == onTapRoomDto.gUID)
                {
                    foreach (var waLls in cRoomList.GetWalls())
                    {
                        var gaiaLis = waLls.GetDoubleFaceAttachments();
                        if (gaiaLis != null && gaiaLis.Count > 0)
                        {
                            foreach (var lis in gaiaLis)
                            {
                                // Window, BayWindow, FrenchWindow and LBayWindow all count as a
                                // window. Pass attachments are ignored, and any type not listed
                                // sets existLargeBayWindow.
                                switch (lis.Type)
                                {
                                    case GaiaDrawingEnginee.Attachment.AttachmentType.Door:
                                        existDoor = true;
                                        break;
                                    case GaiaDrawingEnginee.Attachment.AttachmentType.Window:
                                        existWindow = true;
                                        break;
                                    case GaiaDrawingEnginee.Attachment.AttachmentType.BayWindow:
                                        existWindow = true;
                                        break;
                                    case GaiaDrawingEnginee.Attachment.AttachmentType.FrenchWindow:
                                        existWindow = true;
                                        break;
                                    case GaiaDrawingEnginee.Attachment.AttachmentType.LBayWindow:
                                        existWindow = true;
                                        break;
                                    case GaiaDrawingEnginee.Attachment.AttachmentType.Pass:
                                        break;
                                    default:
                                        existLargeBayWindow = true;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        // Without both a door and a window, the native side gets "0" through
        // fnIsApplyNoopsuchePut, fnSetLoading receives "0", and the method returns false.
        if (!existDoor || !existWindow)
        {
            CSencesController.Instance.fnIsApplyNoopsuchePut("0");

            CUserInterface.fnSetLoading("0");
        }
        else if (existDoor & existWindow)
        {
            // Four outcomes come from existLargeBayWindow and from whether the AI room's RoomType
            // string equals romeTypeCode. Both true sends "1", both false sends "2", and an extra
            // attachment with a different type sends "3". Only no extra attachment with a matching
            // type returns true without a message. Example: a room whose attachments are a door, a
            // window and a Pass, with a matching type, returns true.
            if (existLargeBayWindow && dBAIRoomData.RoomType.ToString() == onTapRoomDto.romeTypeCode)
            {
                //OS判断好以后告诉iOS或者Android是否能继续走3D方案
                CSencesController.Instance.AiRoomHaveDataIsContinue3DTOIOS("1");
            }
            else if (!existLargeBayWindow && dBAIRoomData.RoomType.ToString() != onTapRoomDto.romeTypeCode)
            {
                CSencesController.Instance.AiRoomHaveDataIsContinue3DTOIOS("2");
            }
            else if (existLargeBayWindow && dBAIRoomData.RoomType.ToString() != onTapRoomDto.romeTypeCode)
            {
                CSencesController.Instance.AiRoomHaveDataIsContinue3DTOIOS("3");
            }
            else
            {
                ret = true;
            }
            // Outside iOS the result is forced to true once a door and a window exist, even after
            // a "1", "2" or "3" message has been sent.
            if (!ShareMethods.CheckPlatformIsiOS())
            {
                ret = true;
            }
        }
        else
        {
            CSencesController.Instance.fnIsApplyNoopsuchePut("0");
        }
        return ret;
    }

    /// <summary>
    /// 设置申请有没有门洞的参数
    /// </summary>
    /// <param name="roomTypeCode">房间类型</param>
    public void returnIsApplyNoopsuchePut(string roomTypeCode)
    {
        // Starts at "0" and becomes "1" as soon as any wall of the clicked room holds a door with
        // DeleteStatus 0. The check after the inner loop then stops the wall loop too. An empty
        // WallGUIDList leaves it at "0".
        IsApplyNoopsuchePut = "0";
        //申请全部门洞
        onTapRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        foreach (string wallGUID in onTapRoomDto.WallGUIDList)
        {
            RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
            if (roomWallDto.WallDoorList != null && roomWallDto.WallDoorList.Count > 0)
            {
                foreach (RoomWallDoorDto door in roomWallDto.WallDoorList)
                {
                    if (door.DeleteStatus == 0)
                    {
                        IsApplyNoopsuchePut = "1";
                        break;
                    }
                }
            }
            if (IsApplyNoopsuchePut == "1")
                break;
        }
        // For room type codes "101" and "110" a live door is not enough: the flag is reset and
        // becomes "1" again only if some wall also holds a window with DeleteStatus 0. Example: a
        // "101" room with a live door and only deleted windows reports "0", while any other code
        // would report "1" from the door alone.
        if (roomTypeCode == "101" && IsApplyNoopsuchePut == "1")
        {
            IsApplyNoopsuchePut = "0";
            foreach (string wallGUID in onTapRoomDto.WallGUIDList)
            {
                RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                if (roomWallDto.WallWindowList != null && roomWallDto.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto door in roomWallDto.WallWindowList)
                    {
                        if (door.DeleteStatus == 0)
                        {
                            IsApplyNoopsuchePut = "1";
                            break;
                        }
                    }
                }
                if (IsApplyNoopsuchePut == "1")
                    break;
            }
        }
        // Same window test as the block above. The two codes exclude each other, so at most one of
        // these blocks runs.
        if (roomTypeCode == "110" && IsApplyNoopsuchePut == "1")
        {
            IsApplyNoopsuchePut = "0";
            foreach (string wallGUID in onTapRoomDto.WallGUIDList)
            {
                RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                if (roomWallDto.WallWindowList != null && roomWallDto.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto door in roomWallDto.WallWindowList)
                    {
                        if (door.DeleteStatus == 0)
                        {
                            IsApplyNoopsuchePut = "1";
                            break;
                        }
                    }
                }
                if (IsApplyNoopsuchePut == "1")
                    break;
            }
        }
        // The single result for the clicked room is sent once, after all checks, whether it is "0"
        // or "1".
        CSencesController.Instance.fnIsApplyNoopsuchePut(IsApplyNoopsuchePut);
    }

    /// <summary>
    /// 设置客厅餐厅墙的名字
    /// </summary>
    public void setGuestRestaurantName()
    {
        // Runs aLivingRoom before reading menqiang, chuangqiang, dianshiqiang and the sofa walls,
        // so the comparisons below use whatever values those fields hold after that call.
        aLivingRoom();
        onTapRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        if (onTapRoomDto != null)
        {
            // When the TV wall is also the door wall, the loop looks for a restaurant wall among
            // walls that are none of the door, window, TV or sofa walls.
            if (menqiang == dianshiqiang)
            {
                foreach (string wallGUID in onTapRoomDto.WallGUIDList)
                {
                    // 判断临近墙的情况，暂时支持6个面
                    if (wallGUID != menqiang && wallGUID != chuangqiang && wallGUID != dianshiqiang && wallGUID != shafaqiang && wallGUID != shafaqiang2)
                    {
                        // The door-window corner test does not depend on wallGUID, so it gives the
                        // same result on every qualifying pass.
                        RoomWallDto _menqiang = ShareMethods.GetWallDataByGUID(menqiang);
                        RoomPointDto _startPoint, _endPoint;
                        ShareMethods.GetWallBeginAndEndPoint(_menqiang, out _startPoint, out _endPoint);

                        if (_startPoint != null && _endPoint != null)
                        {
                            Vector2 _menqiangStart = new Vector2((float)_startPoint.x, (float)_startPoint.y);
                            Vector2 _menqiangEnd = new Vector2((float)_endPoint.x, (float)_endPoint.y);
                            RoomWallDto _chuangqiang = ShareMethods.GetWallDataByGUID(chuangqiang);

                            RoomPointDto _chuangqiangStart, _chuangqiangEnd;
                            ShareMethods.GetWallBeginAndEndPoint(_chuangqiang, out _chuangqiangStart, out _chuangqiangEnd);
                            if (_chuangqiangStart != null && _chuangqiangEnd != null)
                            {
                                Vector2 _chuangqiangStartVector2 = new Vector2((float)_chuangqiangStart.x, (float)_chuangqiangStart.y);
                                Vector2 _chuangqiangEndVector2 = new Vector2((float)_chuangqiangEnd.x, (float)_chuangqiangEnd.y);
                                // Which corner counts follows the drawing direction chosen in
                                // setRestaurantWallName. With isQuQidian false, the door wall's
                                // start must meet the window wall's end; with it true, the door
                                // wall's end must meet the window wall's start. A match also sets
                                // isKaoChuang.
                                if (isQuQidian == false)
                                {
                                    if (_menqiangStart == _chuangqiangEndVector2)
                                    {
                                        isKaoChuang = true;
                                        cantingbeijingqiang = chuangqiang;
                                    }
                                }
                                else
                                {
                                    if (_menqiangEnd == _chuangqiangStartVector2)
                                    {
                                        isKaoChuang = true;
                                        cantingbeijingqiang = chuangqiang;
                                    }
                                }
                            }
                        }
                        // Only fills cantingbeijingqiang when it is still null here. The window
                        // wall found above, or else the first qualifying wall in list order, keeps
                        // the name.
                        if (cantingbeijingqiang == null)
                        {
                            cantingbeijingqiang = wallGUID;
                        }
                        // Reassigned on every qualifying wall with the same value: shafaqiang when
                        // it is set, otherwise shafaqiang2, which may itself be null.
                        if (shafaqiang != null)
                        {
                            jiuguiqiang = shafaqiang;
                        }
                        else
                        {
                            jiuguiqiang = shafaqiang2;
                        }
                    }
                }
            }
            else
            {
                // The TV wall is elsewhere, so the door wall serves as the restaurant wall and the
                // TV wall as jiuguiqiang.
                cantingbeijingqiang = menqiang;
                jiuguiqiang = dianshiqiang;
            }
        }

    }

    /// <summary>
    /// 设置餐厅墙的名字
    /// </summary>
    public void setRestaurantWallName()
    {
        clearWallName();
        // start and end receive the door wall's endpoints in the door pass and stay Vector2.zero
        // if no live door with both endpoints is found. The neighbour pass for rooms with more
        // than four walls compares against them.
        Vector2 start = Vector2.zero;
        Vector2 end = Vector2.zero;
        double distanceFromStartNew = 0.0;
        double distanceFromEndNew = 0.0;

        onTapRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        if (onTapRoomDto != null)
        {
            // 找到初始化的墙
            foreach (string wallGUID in onTapRoomDto.WallGUIDList)
            {
                RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                if (roomWallDto.WallDoorList != null && roomWallDto.WallDoorList.Count > 0)
                {
                    foreach (RoomWallDoorDto door in roomWallDto.WallDoorList)
                    {
                        if (door.DeleteStatus == 0)
                        {
                            menqiang = door.wallGUID;

                            // ----如果门洞大于300mm或是在6个面的时候两边距离不一样距离较长的一端作起点
                            // 切割后的数据需要用新的算法
                            RoomWallDto _menqiang = ShareMethods.GetWallDataByGUID(menqiang);
                            RoomPointDto _menqiangStartDto, _menqiangEndDto;
                            ShareMethods.GetWallBeginAndEndPoint(_menqiang, out _menqiangStartDto, out _menqiangEndDto);
                            // distanceFromStart is the door's offset along its wall, and the rest
                            // of the wall length is its distance to the end. Example: a wall 4000
                            // long with distanceFromStart 2500 leaves 1500 to the end, so
                            // isQuQidian becomes true; an offset of 1000 leaves 3000 and gives
                            // false. Equal distances also give false.
                            distanceFromStartNew = (double)door.distanceFromStart;
                            if (_menqiangStartDto != null && _menqiangEndDto != null)
                            {
                                start = new Vector2((float)_menqiangStartDto.x, (float)_menqiangStartDto.y);
                                end = new Vector2((float)_menqiangEndDto.x, (float)_menqiangEndDto.y);

                                // 门洞所在墙的距离
                                double menqiangLength = Vector2.Distance(start, end);

                                // 另一端到门洞的距离
                                distanceFromEndNew = menqiangLength - distanceFromStartNew;

                                //如果门洞大于300mm或是在6个面的时候两边距离不一样距离较长的一端作起点
                                if (distanceFromStartNew > distanceFromEndNew)
                                {
                                    isQuQidian = true;
                                }
                                else
                                {
                                    isQuQidian = false;
                                }
                            }
                            break;
                        }
                    }
                }
            }


            // Becomes true once any live window is found; it decides whether the window wall has
            // to be derived from geometry instead.
            bool isHaveDooer = false;
            // 找到窗洞
            foreach (string wallGUID in onTapRoomDto.WallGUIDList)
            {
                RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                if (roomWallDto.WallWindowList != null && roomWallDto.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto door in roomWallDto.WallWindowList)
                    {
                        if (door.DeleteStatus == 0)
                        {
                            chuangqiang = door.wallGUID;

                            // 求出窗体的宽度，窗体这边改变计算窗体宽度的坐标方式做判断
                            var s = door.originalSize.Split('_');
                            // chuanghuL is the first '_'-separated part of originalSize divided by
                            // 10; for example "1800_1500" gives 180. float.Parse throws if that
                            // part is not a number.
                            chuanghuL = float.Parse(s[0]) / 10;
                            isHaveDooer = true;
                            break;
                        }
                    }
                }
            }


            // ----  窗体旁边的墙
            if (!isHaveDooer)
            {
                if (menqiang != null)
                {
                    RoomWallDto _menqiang = ShareMethods.GetWallDataByGUID(menqiang);
                    RoomPointDto _menqiangStartDto, _menqiangEndDto;
                    ShareMethods.GetWallBeginAndEndPoint(_menqiang, out _menqiangStartDto, out _menqiangEndDto);
                    Vector2 _menqiangStart = new Vector2((float)_menqiangStartDto.x, (float)_menqiangStartDto.y);
                    Vector2 _menqiangEnd = new Vector2((float)_menqiangEndDto.x, (float)_menqiangEndDto.y);

                    List<string> allItersect = new List<string>();
                    foreach (string wallGUID in onTapRoomDto.WallGUIDList)
                    {
                        // 排除门所在的墙
                        if (wallGUID != menqiang)
                        {
                            RoomWallDto guikuan = ShareMethods.GetWallDataByGUID(wallGUID);
                            RoomPointDto _guikuanStartDto, _guikuanEndDto;
                            ShareMethods.GetWallBeginAndEndPoint(guikuan, out _guikuanStartDto, out _guikuanEndDto);

                            if (_guikuanStartDto != null && _guikuanEndDto != null)
                            {
                                Vector2 _guikuanStart = new Vector2((float)_guikuanStartDto.x, (float)_guikuanStartDto.y);
                                Vector2 _guikuanEnd = new Vector2((float)_guikuanEndDto.x, (float)_guikuanEndDto.y);

                                Vector2 intersection = Vector2.zero;

                                // ----由门所在的墙进行延伸，如果窗体从门开始相交。返回1。窗体距离门较近
                                if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersection(_menqiangStart, _menqiangEnd, _guikuanStart, _guikuanEnd, out intersection) == 0)
                                {
                                    allItersect.Add(wallGUID);
                                }
                            }
                        }
                    }

                    // 相交的墙超过一堵
                    if (allItersect != null && allItersect.Count > 0)
                    {
                        // Of the collected walls, those not already named, not deleted and with
                        // both endpoints are measured. The longest becomes chuangqiang; for
                        // example, candidates 3600 and 2800 long give the 3600 wall.
                        Dictionary<string, float> _add = new Dictionary<string, float>();
                        foreach (string wallGUID in allItersect)
                        {
                            if (wallGUID != menqiang && wallGUID != chuangqiang && wallGUID != linmenqiang && wallGUID != linmenqiang2)
                            {
                                RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);

                                if (wall != null && wall.DeleteStatus != 1)
                                {
                                    RoomPointDto _guikuanStartDto, _guikuanEndDto;
                                    ShareMethods.GetWallBeginAndEndPoint(wall, out _guikuanStartDto, out _guikuanEndDto);
                                    if (_guikuanStartDto != null && _guikuanEndDto != null)
                                    {
                                        Vector2 _guikuanStart = new Vector2((float)_guikuanStartDto.x, (float)_guikuanStartDto.y);
                                        Vector2 _guikuanEnd = new Vector2((float)_guikuanEndDto.x, (float)_guikuanEndDto.y);
                                        float guikuanLength = Vector2.Distance(_guikuanStart, _guikuanEnd);
                                        _add.Add(wallGUID, guikuanLength);
                                    }
                                }
                            }
                        }

                        if (_add.Keys.Count > 0)
                        {
                            // The walls are sorted by length in descending order, and the first
                            // entry of the result is taken as the longest.
                            var aa = (from p in _add orderby p.Value descending select p).ToDictionary(p => p.Key, o => o.Value).FirstOrDefault();
                            RoomWallDto A = ShareMethods.GetWallDataByGUID(aa.Key);
                            chuangqiang = A.gUID;
                        }
                    }
                }
            }


            // 找到窗体旁边建立逻辑分析的墙
            foreach (string wallGUID in onTapRoomDto.WallGUIDList)
            {
                if (menqiang != null && chuangqiang != null && wallGUID != menqiang)
                {
                    RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
                    RoomPointDto _wallStartDto, _wallEndDto;
                    ShareMethods.GetWallBeginAndEndPoint(wall, out _wallStartDto, out _wallEndDto);
                    Vector2 _wallStart = new Vector2((float)_wallStartDto.x, (float)_wallStartDto.y);
                    Vector2 _wallEnd = new Vector2((float)_wallEndDto.x, (float)_wallEndDto.y);

                    //---  如果墙上有临界点就是窗体墙的临近墙
                    if (onTapRoomDto.WallGUIDList.Count == 4)
                    {
                        RoomWallDto menqiangWall = ShareMethods.GetWallDataByGUID(menqiang);
                        RoomPointDto _menqiangStartDto, _menqiangEndDto;
                        ShareMethods.GetWallBeginAndEndPoint(menqiangWall, out _menqiangStartDto, out _menqiangEndDto);

                        if (_menqiangStartDto != null && _menqiangEndDto != null)
                        {
                            Vector2 _menqiangStart = new Vector2((float)_menqiangStartDto.x, (float)_menqiangStartDto.y);
                            Vector2 _menqiangEnd = new Vector2((float)_menqiangEndDto.x, (float)_menqiangEndDto.y);

                            //如果入口墙是从窗体开始绘制那么可以确定沙发墙是6bit
                            if (isQuQidian == false)
                            {
                                if (_menqiangStart == _wallStart || _menqiangStart == _wallEnd)
                                {
                                    linmenqiang = wall.gUID;
                                }
                            }
                            else
                            {
                                if (_menqiangEnd == _wallStart || _menqiangEnd == _wallEnd)
                                {
                                    linmenqiang = wall.gUID;
                                }
                            }
                        }
                    }

                    // Rooms with more than four walls use start and end saved in the door pass.
                    // The wall at end becomes linmenqiang2 and the wall at start becomes
                    // linmenqiang. Corners match through Unity's Vector2 ==, which accepts only
                    // tiny differences, so walls must share endpoints almost exactly.
                    if (onTapRoomDto.WallGUIDList.Count > 4)
                    {
                        if (_wallStart == end || _wallEnd == end)
                        {
                            linmenqiang2 = wallGUID;
                        }

                        if (_wallStart == start || _wallEnd == start)
                        {
                            linmenqiang = wallGUID;
                        }
                    }
                }
            }

            // 获取离入口墙最近的墙，代表沙发在这堵墙上。出去窗体墙
            Dictionary<string, float> add = new Dictionary<string, float>();
            foreach (string wallGUID in onTapRoomDto.WallGUIDList)
            {
                // 降低计算量
                if (wallGUID != menqiang && wallGUID != chuangqiang && wallGUID != linmenqiang && wallGUID != linmenqiang2)
                {
                    RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
                    if (wall != null && wall.DeleteStatus != 1)
                    {
                        RoomPointDto _wallStartDto, _wallEndDto;
                        ShareMethods.GetWallBeginAndEndPoint(wall, out _wallStartDto, out _wallEndDto);

                        if (_wallStartDto != null && _wallEndDto != null)
                        {
                            Vector2 startPosition = new Vector2((float)_wallStartDto.x, (float)_wallStartDto.y);
                            Vector2 endStaPosition = new Vector2((float)_wallEndDto.x, (float)_wallEndDto.y);
                            float disa = Vector2.Distance(startPosition, endStaPosition);
                            add.Add(wallGUID, disa);
                        }
                    }
                }
            }


            // 找到一个与入口墙相邻的距离较大的墙的算作床靠的墙
            if (add.Keys.Count > 0)
            {
                float x;
                float itmes;
                var wallguids = (from p in add orderby p.Value descending select p).ToDictionary(p => p.Key, o => o.Value);
                string key = wallguids.FirstOrDefault().Key;
                ShareMethods.GetWallDataByGUID(key);
                x = wallguids[key];
                foreach (string item in wallguids.Keys)
                {
                    if (item != key)
                    {
                        itmes = wallguids[item];
                        RoomWallDto wall = ShareMethods.GetWallDataByGUID(item);
                        RoomPointDto _wallStartDto, _wallEndDto;
                        ShareMethods.GetWallBeginAndEndPoint(wall, out _wallStartDto, out _wallEndDto);

                        if (_wallStartDto != null && _wallEndDto != null)
                        {
                            Vector2 _wallStart = new Vector2((float)_wallStartDto.x, (float)_wallStartDto.y);
                            Vector2 _wallEend = new Vector2((float)_wallEndDto.x, (float)_wallEndDto.y);
                            if (x == itmes)
                            {
                                // 床靠名字判断，如果 将窗体旁边的墙 和距离较大吻合度较大的两面墙都相邻的话那么这面墙是床头靠
                                RoomWallDto windowWall = ShareMethods.GetWallDataByGUID(chuangqiang);
                                RoomPointDto _endStartDto, _endEndDto;
                                ShareMethods.GetWallBeginAndEndPoint(windowWall, out _endStartDto, out _endEndDto);
                                if (_endStartDto != null && _endEndDto != null)
                                {
                                    // 获取窗体墙的两个点
                                    Vector2 _endStart = new Vector2((float)_endStartDto.x, (float)_endStartDto.y);
                                    Vector2 _endEnd = new Vector2((float)_endEndDto.x, (float)_endEndDto.y);

                                    // 取两边的端点比较
                                    if (onTapRoomDto.WallGUIDList.Count > 4)
                                    {
                                        if (_endStart == _wallEend)
                                        {
                                            chuangtouqiang = wall.gUID;
                                        }
                                        if (_endEnd == _wallStart)
                                        {
                                            chuangtouqiang = wall.gUID;
                                        }
                                    }
                                    // In four-wall rooms, a tied wall sharing the door wall's end
                                    // (isQuQidian false) or start (isQuQidian true) replaces
                                    // cantingbeijingqiang. This is the corner opposite the one
                                    // linmenqiang was matched on.
                                    if (onTapRoomDto.WallGUIDList.Count == 4)
                                    {
                                        RoomWallDto menqiangWall = ShareMethods.GetWallDataByGUID(menqiang);
                                        RoomPointDto _menqiangStartDto, _menqiangEndDto;
                                        ShareMethods.GetWallBeginAndEndPoint(menqiangWall, out _menqiangStartDto, out _menqiangEndDto);

                                        if (_menqiangStartDto != null && _menqiangEndDto != null)
                                        {
                                            Vector2 _menqiangStart = new Vector2((float)_menqiangStartDto.x, (float)_menqiangStartDto.y);
                                            Vector2 _menqiangEnd = new Vector2((float)_menqiangEndDto.x, (float)_menqiangEndDto.y);

                                            if (isQuQidian == false)
                                            {
                                                if (_menqiangEnd == _wallEend || _menqiangEnd == _wallStart)
                                                {
                                                    cantingbeijingqiang = wall.gUID;
                                                }
                                            }
                                            else
                                            {
                                                if (_menqiangStart == _wallEend || _menqiangStart == _wallStart)
                                                {
                                                    cantingbeijingqiang = wall.gUID;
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
                        cantingbeijingqiang = key;

                    }
                }
            }

            // 找到和床靠同侧的边做床头烟柜墙
            if (onTapRoomDto.WallGUIDList.Count > 4)
            {
                isRectangle = false;
                // 当房间中有五面墙
                foreach (string _wallGUID in onTapRoomDto.WallGUIDList)
                {
                    if (_wallGUID != menqiang && _wallGUID != chuangqiang && _wallGUID != linmenqiang && _wallGUID != linmenqiang2 && _wallGUID != cantingbeijingqiang)
                    {
                        RoomWallDto wall = ShareMethods.GetWallDataByGUID(_wallGUID);
                        RoomPointDto _wallStartDto, _wallEndDto;
                        ShareMethods.GetWallBeginAndEndPoint(wall, out _wallStartDto, out _wallEndDto);

                        if (_wallStartDto != null && _wallEndDto != null)
                        {
                            Vector2 _wallStart = new Vector2((float)_wallStartDto.x, (float)_wallStartDto.y);
                            Vector2 _wallEnd = new Vector2((float)_wallEndDto.x, (float)_wallEndDto.y);

                            // Requires cantingbeijingqiang to be set by the longest-wall step; its
                            // endpoints are looked up again for every candidate wall.
                            RoomWallDto houseLeft = ShareMethods.GetWallDataByGUID(cantingbeijingqiang);
                            RoomPointDto _houseLeftStartDto, _houseLeftEndDto;
                            ShareMethods.GetWallBeginAndEndPoint(houseLeft, out _houseLeftStartDto, out _houseLeftEndDto);
                            if (_houseLeftStartDto != null && _houseLeftEndDto != null)
                            {
                                Vector2 _houseLeftStart = new Vector2((float)_houseLeftStartDto.x, (float)_houseLeftStartDto.y);
                                Vector2 _houseLeftEnd = new Vector2((float)_houseLeftEndDto.x, (float)_houseLeftEndDto.y);

                                if (_wallStart == _houseLeftEnd)
                                {
                                    jiuguiqiang = _wallGUID;
                                    isQuQidian = true;
                                }
                                if (_wallEnd == _houseLeftStart)
                                {
                                    jiuguiqiang = _wallGUID;
                                    isQuQidian = false;
                                }
                            }
                        }
                    }
                }
            }

            // Four-wall rooms start with isRectangle true and keep it only while the window wall
            // and door wall do not share a corner.
            if (onTapRoomDto.WallGUIDList.Count == 4)
            {
                isRectangle = true;

                //  获取窗体最近吻合墙
                RoomWallDto chuangqiangWall = ShareMethods.GetWallDataByGUID(chuangqiang);
                RoomPointDto _chuangqiangStartDto, _chuangqiangEndDto;
                ShareMethods.GetWallBeginAndEndPoint(chuangqiangWall, out _chuangqiangStartDto, out _chuangqiangEndDto);

                if (_chuangqiangStartDto != null && _chuangqiangEndDto != null)
                {
                    Vector2 _chuangqiangStart = new Vector2((float)_chuangqiangStartDto.x, (float)_chuangqiangStartDto.y);
                    Vector2 _chuangqiangEnd = new Vector2((float)_chuangqiangEndDto.x, (float)_chuangqiangEndDto.y);

                    RoomWallDto menqiangWall = ShareMethods.GetWallDataByGUID(menqiang);
                    RoomPointDto _menqiangStartDto, _menqiangEndDto;
                    ShareMethods.GetWallBeginAndEndPoint(menqiangWall, out _menqiangStartDto, out _menqiangEndDto);

                    if (_menqiangStartDto != null && _menqiangEndDto != null)
                    {
                        Vector2 _menqiangStart = new Vector2((float)_menqiangStartDto.x, (float)_menqiangStartDto.y);
                        Vector2 _menqiangEnd = new Vector2((float)_menqiangEndDto.x, (float)_menqiangEndDto.y);

                        // A shared corner means the window start lies at the door end or the door
                        // start at the window end. In that case jiuguiqiang becomes linmenqiang,
                        // and falls back to the door wall when linmenqiang is the window wall
                        // itself.
                        if (_chuangqiangStart == _menqiangEnd || _menqiangStart == _chuangqiangEnd)
                        {
                            isRectangle = false;
                            // 如果将当前墙转换为门所在的窗体的后面的墙那么要用邻边
                            jiuguiqiang = linmenqiang;
                            if (jiuguiqiang == chuangqiang)
                            {
                                jiuguiqiang = menqiang;
                                return;
                            }
                        }
                        else
                        {
                            // Door and window walls do not touch, so the door wall becomes
                            // jiuguiqiang.
                            jiuguiqiang = menqiang;
                        }
                    }
                }
            }
        }
    }
}
