/// <summary>
/// Shared enumerations for app kind, editing modes, devices, loading, rendering, product ids and
/// undo or redo actions. Most take positional values from 0, so default(T) is the first member and
/// inserting a member renumbers every one after it. Several declare aliases that share a value with
/// an earlier member, which makes both names compare equal and keeps them from being used together
/// as switch labels. ProduceSortList instead fixes an explicit id on each member, and the two undo
/// type lists number their actions independently, so a name found in both does not carry the same
/// value.
/// </summary>
public enum AppIDType
{
    CALVOVIK,
    YZ2C,
    YZAapp,
}

public enum AppMode
{
    NormalMode,
    HomeMode,
    Edit,
    // The plan's own mode, NormalMode, as the lights' code names it.
    Mode_2DOperation = NormalMode,
    /// <summary>
    /// The explicit 4 leaves 3 without a name; casting 3 to AppMode still works and ToString then
    /// gives "3".
    /// </summary>
    AccurateMode = 4,
}

/// <summary>
/// A separate type from DoorWinHoleEnum although door, win and hole are 0, 1 and 2 in both, so
/// moving a value between them needs an explicit cast.
/// </summary>
public enum CAD_DoorWinHoleType
{
    door,
    win,
    hole,
    enterdoor,
    outwin,
    TuiLaMen,
    ShuangKaiMen,
}

public enum ChangeWallLockType
{
    Normal,
    Lock,
    Unlock,
}

public enum CloudRenderProType
{
    Furniture,
    Liang,
    ZhuZi,
}

/// <summary>
/// RoomTypeNULL (8) and RoomTypeDefault (9) sit last, so default(CreateRoomType) is RoomTypeDraw,
/// not either of them.
/// </summary>
public enum CreateRoomType
{
    RoomTypeDraw,
    RoomTypeRect,
    RoomTypeL,
    RoomTypeConvex,
    RoomTypeLMirror,
    RoomTypeConvexMirror,
    RoomTypeConcave,
    RoomTypeCross,
    RoomTypeNULL,
    RoomTypeDefault,
}

/// <summary>
/// None is 3, so an unset field of this type reads as PingPu, not None.
/// </summary>
public enum CustomImageType
{
    PingPu,
    ZhengPu,
    JuZhong,
    None,
}

public enum DoorWinHoleEnum
{
    door,
    win,
    hole,
    /// <summary>
    /// addDoor equals door (0) and addWindow equals win (1): they compare equal, cannot both be
    /// case labels in one switch, and ToString on such a value may give either name.
    /// </summary>
    addDoor = door,
    addWindow = win,
}

public enum LoadStatus
{
    None,
    Waiting,
    BeginLoading,
    Loading,
    Finished,
}

public enum LoadingCancelType
{
    none,
    ShowCancle,
    AIRoomCancle,
    BackTo2D,
    krPano,
}

public enum My2DFingerGestureType
{
    My2DOneTap,
    My2DDoubleTap,
    My2DDrag,
    My2DLongPress,
    My2DFingerDown,
}

/// <summary>
/// An unset field is iPhone (0), not Unknown, Default or None; iPhone (0) and IPhone (8) are
/// distinct values whose names differ only in case.
/// </summary>
public enum MyDeviceType
{
    iPhone,
    Android,
    iPad,
    Windows,
    MacOS,
    // Kinds other builds tell apart; this build never sets them.
    PC,
    IOS,
    iOS,
    IPhone,
    MacOrigin,
    Local,
    WebGL,
    G7Device,
    Unknown,
    Unknow,
    Default,
    None,
}

public enum OpenType
{
    Normal,
    Fasmile,
    DrawWall,
    /// <summary>
    /// Each alias repeats an earlier value, so OpenType.None == OpenType.Normal, Zhao == Fasmile
    /// and Draw == DrawWall all hold.
    /// </summary>
    None = Normal,
    Zhao = Fasmile,
    Draw = DrawWall,
}

public enum PopAlertType
{
    LockDrayWay,
}

/// <summary>
/// Every member has an explicit id, so reordering leaves values unchanged and nonProduce (0) is the
/// default; an int that matches no member still casts without error, so Enum.IsDefined is needed to
/// tell a listed id apart.
/// </summary>
public enum ProduceSortList
{
    nonProduce = 0,
    defaultTianHuaBanID = 2375,
    defaultQiangZhiID = 2340,
    defaultQiangZhuanID = 7393,
    defaultDiBanID = 2330,
    defaultDiZhuanID = 2380,
    defaultXiDingDengID = 10110,
    defaultDiaoDengID = 3305,
    defaultTaiDengID = 3306,
    defaultLuoDiDengID = 3307,
    defaultDiDengID = 3308,
    defaultWallDengID = 3315,
    defaultChuangLianID = 7050,
    defaultShiPinID = 3000,
    defaultMenID = 2335,
    defaultChuangID = 6020,
    default3DWallParentID = 7000,
    defaultGuaHuaID = 7010,
    defaultDiTanID = 3180,
    defaultSolriRel = 7390,
    defaultLuoDiChuangID = 7320,
    defaultBedID = 1010,
    defaultBeddingID = 3200,
    defaultWallHole = 7375,
    defaultDiaoDing = 7333,
    defaultZhengQiang = 7225,
    defaultZaoXinQiang = 7110,
    defaultJiaYing = 7336,
    defaultTiJiaoXian = 7339,
    defaultDingXian = 7344,
    defultYangTai = 7342,
    defaultCommon = 9999,
    defaultChaJi = 1070,
    defaultBoDaXian = 10000,
    defaultYaoXian = 11000,
    defaultHuanRaoZhuo = 9014,
    defaultHuanRaoYi = 9026,
    defaultLiang = 7396,
    defaultDingQi = 10010,
    defaultShiGaoXian = 10130,
    defaultZhuZi = 22160,
    defaultKouBan = 22390,
    defaultGuiZaoNiChanPin = 22260,
    defaultGuiZaoNiSuCai = 22270,
    defaultGuiZaoNiCaiZhi = 22800,
    defaultDiTai = 22180,
}

public enum ProductPriceOptionDetailDtoBindType
{
    ProductPriceOptionDetailDtoNONE,
    ProductPriceOptionDetailDtoTexture,
    ProductPriceOptionDetailDtoSpecification,
    ProductPriceOptionDetailDtoDirection,
    ProductNoChange,
}

/// <summary>
/// Empty is 0 and so the default; the rest follow by position up to RAY_PATH_TRACING at 16.
/// </summary>
public enum RenderLightPackage
{
    Empty,
    QiWu,
    DefOffice,
    Plywood,
    Paint,
    Balance,
    QiWu2,
    Normal,
    Real,
    CVRenderNormal,
    CVRenderNormalGamma22,
    SolriTia,
    SolriTia2,
    Mould_mode,
    RAY_TRACING,
    DIRECT_RAY_TRACING,
    RAY_PATH_TRACING,
}

public enum SendCodeType
{
    CALVOVIK_SendPhoneCode,
    YZ2C_PlayerRegister,
    YZ2C_GouJin_PlayerRegister,
    YZ2C_CALVOVIKPhone_PlayerRegister,
    YZAPP_PlayerRegister,
    YZAPP_DesignerLogin,
    QiWu_DeviceLogin,
    YZ2C_HouseLayoutSolutionRequest,
}

public enum SetAlignType
{
    up,
    down,
    left,
    right,
    horizon,
    verticle,
}

public enum SourcesLoadStatus
{
    DidNotDownload,
    IsDownloading,
    DownloadComplete,
    DownloadFailed,
}

/// <summary>
/// Numbered 0 to 53 by position, and the same names in UndoOrRedoType differ in value:
/// Replace_Product is 44 here and 87 there, while 44 there is AddMeshAYaoXian, so convert between
/// the two by name, not by casting the number.
/// </summary>
public enum ThreeDUndoOrRedoType
{
    Default,
    AddDoorWinHole,
    AddFurniture,
    AddGuiZaoNi,
    AddSuDa,
    AddGroup,
    AddCustomerImage,
    AddFloorTexture,
    AddBoDaXian,
    AddBoDaXianFloorTexture,
    AddWallTexture,
    AddTiJiaoXian,
    AddYaoXian,
    AddDingXian,
    AddShiGaoXianTexture,
    AddYaoXianTexture,
    AddDiaoDingArea,
    AddAroundChair,
    AddDingQiOrKouBan,
    ChangeDiaoDingArea,
    ChangeDoorWinHole,
    DragMoveDoorWinHole,
    ChangeFurniture,
    ChangeAroundChair,
    ChangeGroup,
    ChangeFloorTexture,
    ChangeCustomerImage,
    ChangeBoDaXianFloorTexture,
    ChangeBoDaXian,
    ChangeWallTexture,
    ChangeTiJiaoXian,
    ChangeDingXian,
    ChangeYaoXian,
    ChangeYaoXianWallTexture,
    ChangeMiniModelTexture,
    SetMatRefreshPro,
    ChangeGuiZaoNiModelTexture,
    DragMoveFurniture,
    ReplaceDefDoorWinHole,
    ReplaceDefLiangZhu,
    OnPillar_AddWallTexture,
    OnPillar_AddTiJiaoXian,
    OnPillar_AddDingXian,
    OnPillar_AddYaoXian,
    Replace_Product,
    Replace_Door,
    Replace_Win,
    Replace_Hole,
    CreateChairArray,
    ChangeChairArry,
    Replace_ChangeBoDaXianTexture,
    Replace_ChangeYaoXianWallTexture,
    Replace_YaoXianTexture,
    SplitGroup,
}

public enum UndoOrRedoStatus
{
    UndoStatus,
    RedoStatus,
}

/// <summary>
/// Runs from Default 0 to SetAlign 93; since values follow position, inserting a member shifts
/// every later one and changes what any stored number means.
/// </summary>
public enum UndoOrRedoType
{
    Default,
    DrawRoomPoint,
    DrawRectRoom,
    DeleteRoom,
    AddFloor,
    AddTianHuaBan,
    AddWallTexture,
    AddFurniture,
    AddDoorOrWin,
    ReplaceDoorWin,
    DeleteDoorOrWin,
    MoveDoorOrWin,
    ChangeDoorOrWin,
    MirrorDoorOrWin,
    MoveFurniture,
    RotationFurniture,
    MirrorFurniture,
    DeleteFurniture,
    CopyFurniture,
    ChangeZaoXingQiang,
    ChangeSuCai,
    ChangeDiaoDing,
    ChangeThickness,
    SplitWall,
    DeleteWall,
    MoveWall,
    MovePoint,
    DeletePoint,
    AddMeshATiJiaoXian,
    AddMeshBTiJiaoXian,
    AddMeshADingXian,
    AddMeshBDingXian,
    ChangeMeshATiJiaoXianTexture,
    ChangeMeshBTiJiaoXianTexture,
    ChangeMeshADingXianTexture,
    ChangeMeshBDingXianTexture,
    ChangeMeshATiJiaoXianHeight,
    ChangeMeshBTiJiaoXianHeight,
    ChangeMeshADingXianHeight,
    ChangeMeshBDingXianHeight,
    DeleteMeshATiJiaoXian,
    DeleteMeshBTiJiaoXian,
    DeleteMeshADingXian,
    DeleteMeshBDingXian,
    AddMeshAYaoXian,
    AddMeshBYaoXian,
    ChangeMeshAYaoXianTexture,
    ChangeMeshBYaoXianTexture,
    ChangeMeshAYaoXianHeight,
    ChangeMeshBYaoXianHeight,
    DeleteMeshAYaoXianTexture,
    DeleteMeshBYaoXianTexture,
    AddYaoXianAllRoom,
    ChangeYaoXianHeightAllRoom,
    DeleteYaoXianAllRoom,
    AddBoDaXian,
    DeleteBoDaXian,
    ChangeBoDaXianFenQuTexture,
    ChangeBoDaXianWallPosition,
    ChangeBoDaXianGroupPosition,
    AddCustomeImage,
    AddGroup,
    MoveGroup,
    RotationGroup,
    MirrorGroup,
    DeleteGroup,
    CopyGroup,
    SplitGroup,
    DragAddFavGroup,
    CreateAround,
    ModifyAround,
    ModifyAroundAngle,
    FreeDrawChangeWallLength,
    FreeDrawAddPoint,
    FreeDrawBiHe,
    FreeDrawAddFirstPoint,
    FreeDrawAddSecondPoint,
    EntranceDoorMove,
    EntranceDoorChange,
    BiHeRoom,
    DrawRoomV3_addPoint,
    DrawRoomV3_changeWallSize,
    DrawRoomV3_deleteWall,
    DrawRoomV3_splitWall,
    DrawRoomV3_addStartPointSplitWall,
    DrawRoomV3_closeRoom,
    DrawRoomV3_deletePoint,
    Replace_Product,
    Replace_Door,
    Replace_Win,
    Replace_Hole,
    CreateChairArray,
    ChangeChairArry,
    SetAlign,
}

/// <summary>
/// None, _default and 执行默认方法 all equal 0; from LiangOrZhuZi = 1 the rest count on, so HoleOnWall is
/// 6. Being internal, the type is visible only inside its own assembly.
/// </summary>
internal enum WallPaperDragEndType
{
    None = 0,
    _default = None,
    执行默认方法 = None,
    LiangOrZhuZi = 1,
    YaoXianOnZhuZi,
    YaoXianOnWall,
    ShiGaoXian,
    Wall,
    HoleOnWall,
}

/// <summary>
/// Positional 0 to 7; SetParameters comes after CallerEndTime, so it is 7 rather than lying between
/// the time markers.
/// </summary>
public enum sendLogCheckNum
{
    CallerStartTime,
    StartTime,
    CheckOne,
    CheckTwo,
    CheckThree,
    EndTime,
    CallerEndTime,
    SetParameters,
}
