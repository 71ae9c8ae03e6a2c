/*
 * Keeps an in-memory floor plan of points and walls for the drawing board and converts it to and
 * from the point and wall DTO lists in ShareMethods.currentProgramData. Start must run first. It
 * sets the static Instance and creates the empty lists, and every lookup in AthenaPoint and
 * AthenaWall reads Instance's Points or Walls. Walls refer to points only by GUID strings and find
 * the point objects by scanning Points on each access. CreateAthenaRoomByRoomDto rebuilds the
 * model from the live DTOs. CreateRoomDtoByAthenaRoom writes the model back by marking every DTO
 * deleted, reviving the ones whose GUID still exists, and then moving products from vanished walls
 * onto equivalent walls. SplitWall, SplitWallByPoint and deleteCenterPoint edit the lists in place
 * and report which wall GUIDs changed.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using DORBERIX;

/// <summary>
/// 绘图的画板控制器
/// </summary>
public class DrawHouseV2SenseController : MonoBehaviour
{
    /// <summary>
    /// 一个 用于绘制动作的 注册表 当前的一个绘制动作 可以认为是相应的 增加 删除 修改 绘制过程的点位 显示 等等绘制者应该做 或是不做的 动作
    /// </summary>
    public FromPointToDo fromPointToDo;

    /// <summary>
    /// Set in Start; the static helpers and the endpoint lookups of the Athena types all
    /// dereference it, so using them before Start has run throws a NullReferenceException.
    /// </summary>
    public static DrawHouseV2SenseController Instance { get; set; }

    /// <summary>
    /// The model itself. SetAthenaHouseLayoutSolutionByJson replaces it as a whole; the clear and
    /// rebuild methods empty its lists in place.
    /// </summary>
    public AthenaHouseLayoutSolution athenaHouseLayoutSolution { get; private set; }
    // Start is called before the first frame update
    void Start()
    {
        // Assigned before the lists are built; a second controller running Start would take over
        // Instance, and every static lookup would then read that controller's model.
        Instance = this;
        fromPointToDo = new FromPointToDo();
        athenaHouseLayoutSolution = new AthenaHouseLayoutSolution();
        // The lists must exist before TranslateToAthenaPoint and TranslateToAthenaWall run,
        // because those methods Add to them without checking for null.
        athenaHouseLayoutSolution.Points = new List<AthenaPoint>();
        athenaHouseLayoutSolution.Walls = new List<AthenaWall>();
    }
    /// <summary>
    /// get所有的json格式数据
    /// </summary>
    public string AthenaJsonStr
    {
        get
        {
            // Only members without [JsonIgnore] are written: point GUID, IsDeleted, X, Y and Z,
            // and wall GUID, IsDeleted, Distance, StartingPoint and EndingPoint. The wall lists,
            // counters, locks, InfoStr and the resolved endpoint objects are left out.
            return JsonConvert.SerializeObject(athenaHouseLayoutSolution);
        }
    }
    /// <summary>
    /// 解译自定义json格式数据
    /// </summary>
    /// <param name="json"></param>
    public void SetAthenaHouseLayoutSolutionByJson(string json)
    {
        // Deserialized points come from the parameterless constructor, so startPointWall and
        // endPointWall stay null until setStartPointWall or setEndPointWall create them. Points or
        // Walls stay null if the JSON omits them.
        athenaHouseLayoutSolution = JsonConvert.DeserializeObject<AthenaHouseLayoutSolution>(json);

    }

    /// <summary>
    /// 将数据库那边的数据格式 转换为athena自己的数据格式
    /// </summary>
    /// <param name="PointDto"></param>
    public void TranslateToAthenaPoint(RoomPointDto PointDto)
    {
        // The DTO's y becomes Z and Y is forced to 0, so the plan lies in the XZ plane with the
        // DTO's GUID kept as identity.
        AthenaPoint athenaPoint = new AthenaPoint(PointDto);
        Instance.athenaHouseLayoutSolution.Points.Add(athenaPoint);
    }

    /// <summary>
    /// 将数据库那边的数据格式 转换为athena自己的数据格式
    /// </summary>
    /// <param name="WallDto"></param>
    public void TranslateToAthenaWall(RoomWallDto WallDto)
    {
        // The wall constructor resolves its endpoints from the current Points, so the points have
        // to be translated before the walls.
        AthenaWall athenaWall = new AthenaWall(WallDto);
        Instance.athenaHouseLayoutSolution.Walls.Add(athenaWall);

    }

    /// <summary>
    /// 自定义数据格式转换为调用所需格式的函数
    /// 将athena自己的数据格式 转换为数据库那边所需要的数据格式 返回point
    /// </summary>
    public RoomPointDto APointDtoFromAthenaPoint(AthenaPoint athenaPoint)
    {
        // Reverses the point mapping: Z goes back into DTO y and the height Y is dropped.
        // DeleteStatus is left at the DTO's default here, whereas TranslateToPointDto sets it to 0
        // explicitly.
        RoomPointDto pointDto = new RoomPointDto
        {
            gUID = athenaPoint.GUID,
            x = athenaPoint.X,
            y = athenaPoint.Z
        };

        return pointDto;

    }

    /// <summary>
    /// 自定义数据格式转换为调用所需格式的函数
    /// 将athena自己的数据格式 转换为数据库那边所需要的数据格式
    /// </summary>
    /// <param name="roomPointDtos"></param>
    public void TranslateToPointDto(out List<RoomPointDto> roomPointDtos)
    {
        // Always a new list with new DTO objects. Every entry is marked live (DeleteStatus 0)
        // because only points present in the model are exported.
        roomPointDtos = new List<RoomPointDto>();
        foreach (AthenaPoint athenaPoint in Instance.athenaHouseLayoutSolution.Points)
        {
            RoomPointDto pointDto = new RoomPointDto();
            pointDto.gUID = athenaPoint.GUID;
            pointDto.x = athenaPoint.X;
            pointDto.y = athenaPoint.Z;
            pointDto.DeleteStatus = 0;
            roomPointDtos.Add(pointDto);
        }
    }

    /// <summary>
    /// 自定义数据格式转换为调用所需格式的函数
    /// 将athena自己的数据格式 转换为数据库那边所需要的数据格式
    /// </summary>
    /// <param name="roomWall"></param>
    /// <param name="roomWallDtos"></param>
    public void TranslateToWallDto(List<AthenaWall> roomWall, out List<RoomWallDto> roomWallDtos)
    {
        // Exports only the walls passed in; the other overload exports every wall in the model.
        roomWallDtos = new List<RoomWallDto>();
        foreach (AthenaWall athenaWall in roomWall)
        {
            RoomWallDto wallDto = new RoomWallDto();
            wallDto.gUID = athenaWall.GUID;
            wallDto.BeginPointGUID = athenaWall.StartingPoint;
            wallDto.EndPointGUID = athenaWall.EndingPoint;
            wallDto.DeleteStatus = 0;
            // AthenaWall carries no thickness, so every exported wall gets the shared
            // ShareMethods.lineWidth.
            wallDto.thickness = ShareMethods.lineWidth;
            roomWallDtos.Add(wallDto);
        }
    }

    /// <summary>
    /// 自定义数据格式转换为调用所需格式的函数
    /// 将athena自己的数据格式 转换为数据库那边所需要的数据格式
    /// </summary>
    public void TranslateToWallDto(out List<RoomWallDto> roomWallDtos)
    {
        // Same mapping as the list overload, applied to the whole model's Walls.
        roomWallDtos = new List<RoomWallDto>();
        foreach (AthenaWall athenaWall in Instance.athenaHouseLayoutSolution.Walls)
        {
            RoomWallDto wallDto = new RoomWallDto();
            wallDto.gUID = athenaWall.GUID;
            wallDto.BeginPointGUID = athenaWall.StartingPoint;
            wallDto.EndPointGUID = athenaWall.EndingPoint;
            wallDto.DeleteStatus = 0;
            wallDto.thickness = ShareMethods.lineWidth;
            roomWallDtos.Add(wallDto);
        }
    }

    /// <summary>
    /// 客户端删除点和墙
    /// </summary>
    public void DeleteObj()
    {
        //删除墙
        for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
        {
            // DeleteStatus 1 marks a soft-deleted DTO. The entry stays in WallList and only its
            // scene object is destroyed.
            if (ShareMethods.currentProgramData.WallList[i].DeleteStatus == 1)
            {
                Destroy(ShareMethods.GetWallGObj(ShareMethods.currentProgramData.WallList[i]));
            }
        }

        for (int i = 0; i < ShareMethods.currentProgramData.PointList.Count; i++)
        {
            if (ShareMethods.currentProgramData.PointList[i].DeleteStatus == 1)
            {
                // Points are handled the same way as walls: soft-deleted entries keep their DTO
                // and lose only their GameObject.
                Destroy(ShareMethods.GetPointGObj(ShareMethods.currentProgramData.PointList[i]));
            }
        }
    }

    /// <summary>
    /// 点 + 墙 athenaHouseLayoutSolution ---> ShareMethods.currentProgramData
    /// 采用新旧替换的方式 保证墙初始长度和点的位置是统一的
    /// </summary>
    /// <param name="isCreatePoint"></param>
    public void CreateRoomDtoByAthenaRoom(bool isCreatePoint = true)
    {
        // With basicsProviderType 2 the sync is skipped and currentProgramData is left exactly as
        // it was.
        if (ShareMethods.currentProgramData.basicsProviderType == 2)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateRoomDtoByAthenaRoom");
        List<RoomPointDto> roomPointDtos = new List<RoomPointDto>();
        List<RoomWallDto> roomWallDtos = new List<RoomWallDto>();
        // These are fresh snapshot DTOs. They connect to the stored entries only through the gUID
        // matching below.
        Instance.TranslateToPointDto(out roomPointDtos);
        Instance.TranslateToWallDto(out roomWallDtos);
        bool isExist = false;
        bool isExistWall = false;

        //暂时将所有点和墙先设置为已删除  然后根据原来的删除 就重新加载到list
        for (int j = 0; j < ShareMethods.currentProgramData.PointList.Count; j++)
        {
            // Every stored point is marked deleted first. Each one whose GUID reappears in the
            // model is revived further down, so any point still at 1 afterwards is one the model
            // no longer contains.
            if (ShareMethods.currentProgramData.PointList[j] != null)
            {
                ShareMethods.currentProgramData.PointList[j].DeleteStatus = 1;
            }
        }

        foreach (RoomPointDto roomPointDto in roomPointDtos)
        {
            isExist = false;
            for (int j = 0; j < ShareMethods.currentProgramData.PointList.Count; j++)
            {
                // Matching is a linear scan by gUID, for example 50 model points against 60 stored
                // ones takes up to 3000 comparisons. The model point's gUID must be non-null
                // because Equals is called on it.
                if (roomPointDto.gUID.Equals(ShareMethods.currentProgramData.PointList[j].gUID))
                {
                    isExist = true;

                    // The stored DTO object is updated in place rather than replaced, so any other
                    // fields it carries are kept.
                    ShareMethods.currentProgramData.PointList[j].x = roomPointDto.x;
                    ShareMethods.currentProgramData.PointList[j].y = roomPointDto.y;
                    ShareMethods.currentProgramData.PointList[j].DeleteStatus = 0;
                    // With isCreatePoint false only the data is synced and no point GameObject is
                    // created or refreshed.
                    if (isCreatePoint == false)
                    {
                        break;
                    }
                    // Creates the point's scene object at its updated position, taken from the
                    // stored DTO after x and y were copied in.
                    DrawHouseImage.current.CreatePointGObj(ShareMethods.currentProgramData.PointList[j], ShareMethods.currentProgramData.PointList[j].MyV2(), true);
                    break;
                }
            }
            if (isExist == false)
            {
                // A point that is new to the model: the exported DTO itself is appended to
                // PointList.
                ShareMethods.currentProgramData.PointList.Add(roomPointDto);
                if (isCreatePoint == true)
                {
                    DrawHouseImage.current.CreatePointGObj(roomPointDto, roomPointDto.MyV2(), true);
                }
            }
        }

        // GUIDs of walls that were live before this sync. checkOldWallStatus later finds which of
        // them disappeared.
        List<string> oldDontDelWalls = new List<string>();
        //暂时将所有墙先设置为已删除  然后根据原来的删除 就重新加载到list
        for (int j = 0; j < ShareMethods.currentProgramData.WallList.Count; j++)
        {
            if (ShareMethods.currentProgramData.WallList[j] != null)
            {
                // The Contains check keeps one entry per GUID when WallList holds the same GUID
                // more than once.
                if (ShareMethods.currentProgramData.WallList[j].DeleteStatus == 0 && !oldDontDelWalls.Contains(ShareMethods.currentProgramData.WallList[j].gUID))
                {
                    oldDontDelWalls.Add(ShareMethods.currentProgramData.WallList[j].gUID);
                }
                ShareMethods.currentProgramData.WallList[j].DeleteStatus = 1;   //新旧墙替换之前将旧墙全部标记为删除
            }
        }

        foreach (RoomWallDto roomWallDto in roomWallDtos)
        {
            isExistWall = false;
            for (int j = 0; j < ShareMethods.currentProgramData.WallList.Count; j++)
            {
                if (ShareMethods.currentProgramData.WallList[j] != null)
                {
                    // A wall still in the model keeps its stored DTO. Its endpoints are refreshed
                    // and its deleted mark is cleared.
                    if (roomWallDto.gUID.Equals(ShareMethods.currentProgramData.WallList[j].gUID))
                    {
                        isExistWall = true;
                        ShareMethods.currentProgramData.WallList[j].BeginPointGUID = roomWallDto.BeginPointGUID;
                        ShareMethods.currentProgramData.WallList[j].EndPointGUID = roomWallDto.EndPointGUID;
                        ShareMethods.currentProgramData.WallList[j].DeleteStatus = 0;   //曾经存在 本次可能会删除 但本质不该删除
                        break;
                    }

                }
            }
            if (isExistWall == false)
            {
                // New walls are only appended to WallList; unlike points, no scene object is
                // created for them here.
                ShareMethods.currentProgramData.WallList.Add(roomWallDto);
            }
        }

        /* 解决前景遗留问题 */

        checkOldWallStatus(oldDontDelWalls);

        // Only the local list of GUIDs is emptied; the walls themselves are untouched.
        oldDontDelWalls.Clear();
    }

    /// <summary>
    /// 此方法 解决前景墙遗留问题
    /// </summary>
    /// <param name="oldDontDelWalls"></param>
    private void checkOldWallStatus(List<string> oldDontDelWalls)
    {
        // Walks every wall that was live before the sync, looking for those the sync has just
        // marked deleted.
        foreach (string oldGUID in oldDontDelWalls)
        {
            // The lookup has to include deleted entries because the old wall is still in WallList,
            // only marked with status 1.
            var oldWallDto = ShareMethods.GetWallDataByGUIDContainDelete(oldGUID);
            // Status 1 after the sync means the model no longer has this GUID, for example because
            // the wall was replaced by deleteCenterPoint.
            if (oldWallDto != null && oldWallDto.DeleteStatus == 1)    //把老的墙不存在了
            {
                #region 寻找和此墙等价的墙

                RoomWallDto findRelativeWallDto = null;
                // Scans from the end, so the most recently appended live wall wins. Walls added by
                // this sync sit at the end of the list.
                for (int j = ShareMethods.currentProgramData.WallList.Count - 1; j >= 0; j--)
                {
                    if (ShareMethods.currentProgramData.WallList[j] != null && ShareMethods.currentProgramData.WallList[j].DeleteStatus != 1)
                    {
                        RoomWallDto _wallDto = ShareMethods.currentProgramData.WallList[j];
                        // An equivalent wall joins the same two point GUIDs in either direction:
                        // an old wall A→B matches a live B→A.
                        if (_wallDto.BeginPointGUID == oldWallDto.BeginPointGUID || _wallDto.BeginPointGUID == oldWallDto.EndPointGUID)
                        {
                            if (_wallDto.EndPointGUID == oldWallDto.BeginPointGUID || _wallDto.EndPointGUID == oldWallDto.EndPointGUID)
                            {
                                findRelativeWallDto = _wallDto;
                                break;
                            }
                        }
                    }
                }
                #endregion

                #region 如果找到了则更换产品caogao中的OldWallGuid

                // If no wall joins the same two points, as after a split into two walls, products
                // keep pointing at the old GUID.
                if (findRelativeWallDto != null)
                {
                    foreach (RoomProductDto roomProductDto in ShareMethods.currentProgramData.RoomProductDtoList)
                    {
                        if (roomProductDto != null && roomProductDto.DeleteStatus != 1)
                        {
                            // Only products whose categoryID appears in wallCategorys or
                            // modelingWallCategorys are moved; all other products are skipped.
                            if (!DrawRoomScript.drawRoomScript.wallCategorys.Contains(roomProductDto.categoryID.ToString()))
                            {
                                if (!DrawRoomScript.drawRoomScript.modelingWallCategorys.Contains(roomProductDto.categoryID.ToString()))
                                {
                                    continue;
                                }
                            }

                            // Moves the product from the vanished wall onto the equivalent live
                            // wall found above.
                            if (!string.IsNullOrEmpty(roomProductDto.wallGUID) && roomProductDto.wallGUID == oldGUID)
                            {
                                //将老数据替换为当前新数据那个
                                roomProductDto.wallGUID = findRelativeWallDto.gUID;
                            }
                        }
                    }
                }

                #endregion
            }
        }

    }

    /// <summary>
    /// 客户端的数据解析到点 墙信息
    /// </summary>
    public void CreateAthenaRoomByRoomDto()
    {
        // The lists are cleared rather than replaced, so the same list objects stay in use.
        if (Instance.athenaHouseLayoutSolution.Points != null)
        {
            Instance.athenaHouseLayoutSolution.Points.Clear();
        }

        if (Instance.athenaHouseLayoutSolution.Walls != null)
        {
            Instance.athenaHouseLayoutSolution.Walls.Clear();
        }

        // Points are added first because AthenaWall(RoomWallDto) looks up its endpoints in Points.
        foreach (RoomPointDto roomPointDto in ShareMethods.currentProgramData.PointList)
        {
            // Null and soft-deleted DTOs (DeleteStatus 1) are not brought into the model.
            if (roomPointDto != null && roomPointDto.DeleteStatus != 1)
            {
                TranslateToAthenaPoint(roomPointDto);
            }
        }
        foreach (RoomWallDto roomWallDto in ShareMethods.currentProgramData.WallList)
        {
            if (roomWallDto != null && roomWallDto.DeleteStatus != 1)
            {
                TranslateToAthenaWall(roomWallDto);
            }
        }
    }



    /// <summary>
    /// 清除所有本地内存数据
    /// </summary>
    public void clearAllData()
    {
        // Empties only the in-memory model; currentProgramData and the scene objects are not
        // touched.
        Instance.athenaHouseLayoutSolution.Walls.Clear();
        Instance.athenaHouseLayoutSolution.Points.Clear();
    }
}
/// <summary>
/// Shared base for points and walls. It holds the GUID identity, a deletion flag, and a UI string
/// that is kept out of JSON.
/// </summary>
public abstract class AthenaBasicData<T> where T : new()
{
    /// <summary>
    /// The key that walls use to refer to points, and that the DTO sync matches on.
    /// </summary>
    public string GUID { get; set; }

    /// <summary>
    /// 数据状态
    /// </summary>
    public bool IsDeleted { get; set; }
    /// <summary>
    /// 用来存储和绘图UI界面交点相关的信息
    /// </summary>
    [JsonIgnore]
    public string InfoStr { get; set; }
}

/// <summary>
/// A plain container that AthenaJsonStr serializes. Its lists are public fields and can be null
/// after deserialization.
/// </summary>
public class AthenaHouseLayoutSolution
{
    /// <summary>
    /// 点表
    /// 可谓是 定位信息 用来在 绘图UI 中创建相关信息
    /// </summary>
    public List<AthenaPoint> Points;
    /// <summary>
    /// 墙体表
    /// 可谓是 定位信息 用来在 绘图UI 中创建相关信息
    /// </summary>
    public List<AthenaWall> Walls;

}

/// <summary>
/// 自定义的点对象 关于x y z 信息
/// </summary>
public class AthenaPoint : AthenaBasicData<AthenaPoint>
{
    /// <summary>
    /// X and Z are the plan coordinates. Y is height and is set to 0 by the 2D and DTO
    /// constructors.
    /// </summary>
    public float X { get; set; }
    public float Y { get; set; }
    public float Z { get; set; }

    /// <summary>
    /// 此点作为开始点或结束点所关联的墙的数量
    /// </summary>
    [JsonIgnore]
    public int wallCount;
    /// <summary>
    /// 作为开始点存在的相关的墙
    /// </summary>
    [JsonIgnore]
    public List<AthenaWall> startPointWall { get; private set; }

    /// <summary>
    /// 作为结束点存在的相关的墙
    /// 这里是一个墙的集合 用以索引存放结束点相同的墙
    /// </summary>
    [JsonIgnore]
    public List<AthenaWall> endPointWall { get; private set; }
    /// <summary>
    ///点锁
    /// </summary>
    [JsonIgnore]
    public ChangeWallLockType changePointLock { get; set; }

    /// <summary>
    /// Leaves GUID and both wall lists null. It is used by JSON deserialization and by CreatePoint,
    /// which fills them in.
    /// </summary>
    public AthenaPoint()
    {

    }
    public AthenaPoint Clone()
    {
        // Shallow copy: the clone keeps the same GUID and shares the startPointWall and
        // endPointWall lists with the original.
        return (AthenaPoint)MemberwiseClone();
    }
    /// <summary>
    /// Takes 2D plan coordinates. The y argument is stored in Z and the height Y is reset to 0.
    /// </summary>
    public void SetPointByXY(float x, float y)
    {
        this.X = x;
        this.Y = 0;
        this.Z = y;
    }

    /// <summary>
    /// Unlike the Vector2 constructor and CreatePoint, this constructor assigns no GUID and no wall
    /// lists, so the caller must set GUID.
    /// </summary>
    public AthenaPoint(Vector3 v)
    {
        this.X = v.x;
        this.Y = v.y;
        this.Z = v.z;
    }
    /// <summary>
    /// Each call creates a new GUID, so two points built from the same Vector2 are still distinct.
    /// </summary>
    public AthenaPoint(Vector2 v)
    {
        this.X = v.x;
        Y = 0;
        Z = v.y;
        GUID = System.Guid.NewGuid().ToString();
    }
    /// <summary>
    /// Copies the DTO's GUID so a round trip through TranslateToPointDto keeps the same identity.
    /// </summary>
    public AthenaPoint(RoomPointDto PointDto)
    {
        this.X = (float)PointDto.x;
        this.Y = 0;
        this.Z = (float)PointDto.y;
        this.GUID = PointDto.gUID;
        this.wallCount = 0;
        this.startPointWall = new List<AthenaWall>();
        this.endPointWall = new List<AthenaWall>();
    }

    /// <summary>
    /// 生成athenaPoint点对象
    /// </summary>
    /// <param name="pointV3"></param>
    /// <returns></returns>
    internal static AthenaPoint CreatePoint(Vector3 pointV3)
    {
        // Factory used by SplitWall: a fresh GUID, empty wall lists and a zero count.
        return new AthenaPoint()
        {
            X = pointV3.x,
            Y = pointV3.y,
            Z = pointV3.z,
            GUID = System.Guid.NewGuid().ToString(),
            startPointWall = new List<AthenaWall>(),
            endPointWall = new List<AthenaWall>(),
            wallCount = 0
        };
    }
    /// <summary>
    /// 转为三维点对象
    /// </summary>
    /// <returns></returns>
    public Vector3 toVector3()
    {
        return new Vector3(this.X, this.Y, this.Z);
    }
    /// <summary>
    /// 转为二维点对象
    /// </summary>
    /// <returns></returns>
    public Vector2 toVector2()
    {
        // Builds a Vector3 that converts implicitly to Vector2, keeping (X, Z). For example X 3, Z
        // 7 gives (3, 7).
        return new Vector3(this.X, this.Z);
    }
    /// <summary>
    /// 将此点的 开始点的wall对象 找出来
    /// </summary>
    /// <param name="list_wall"></param>
    public void setStartPointWall(List<AthenaWall> list_wall)
    {
        // Deserialized points arrive with a null list, so it is created on first use.
        if (startPointWall == null)
        {
            startPointWall = new List<AthenaWall>();
        }

        // The list is cleared but wallCount is not reset, so matches add to the previous total.
        // Call clearPointWall before recomputing. For example, one starting wall and one ending
        // wall give a count of 2 after both setters run once.
        startPointWall.Clear();

        if (this != null && !string.IsNullOrEmpty(GUID))
        {
            if (list_wall != null && list_wall.Count > 0)
            {
                for (int i = 0; i < list_wall.Count; i++)
                {
                    // A wall counts when its StartingPoint string equals this GUID; the wall's
                    // resolved point data is not consulted.
                    if (list_wall[i] != null && list_wall[i].StartingPoint != null && list_wall[i].StartingPoint.Equals(GUID))
                    {
                        startPointWall.Add(list_wall[i]);
                        this.wallCount = this.wallCount + 1;
                    }
                }
            }
        }

    }

    /// <summary>
    /// 排序开始点墙
    /// </summary>
    /// <param name="wall"></param>
    public void sortStartPointWallBywall(AthenaWall wall)
    {

    }

    /// <summary>
    /// 设置尾部点 墙对象
    /// </summary>
    /// <param name="list_wall"></param>
    public void setEndPointWall(List<AthenaWall> list_wall)
    {
        // Unlike the start variant, list_wall and each wall's EndingPoint must be non-null,
        // because Count and Equals are called on them directly.
        if (endPointWall == null)
        {
            endPointWall = new List<AthenaWall>();
        }

        endPointWall.Clear();

        //在点对象记录作为结束点的时候和他相关的那个墙对象
        for (int i = 0; i < list_wall.Count; i++)
        {
            if (list_wall[i] != null && list_wall[i].EndingPoint.Equals(GUID))
            {
                endPointWall.Add(list_wall[i]);
                wallCount = wallCount + 1;
            }
        }
    }

    /// <summary>
    /// 排序结束点墙
    /// </summary>
    /// <param name="wall"></param>
    public void sortEndPointWallBywall(AthenaWall wall)
    {

    }

    /// <summary>
    /// 额外的 通过保证guid不重复来做的一个方法 来获取点对象
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public static AthenaPoint getAthenaPointByGUID(string guid)
    {
        // A linear scan of the model's Points that returns the first GUID match, or null if none
        // matches.
        AthenaPoint rt_point = null;
        foreach (AthenaPoint p in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
        {
            if (p != null && p.GUID == guid)
            {
                rt_point = p;
                break;
            }
        }
        return rt_point;
    }

    /// <summary>
    /// 获取这个点关联的点
    /// </summary>
    /// <returns></returns>
    public List<AthenaPoint> getRelationPoints()
    {
        // For each wall touching this point, adds the wall's other endpoint once. For point A with
        // walls A-B and C-A this gives [B, C]. An endpoint missing from Points is skipped, and the
        // else-if adds at most one point per wall.
        List<AthenaPoint> rt_list_point = new List<AthenaPoint>();
        foreach (AthenaWall wall in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
        {
            if (wall != null && (wall.StartingPoint == GUID || wall.EndingPoint == GUID))
            {
                if (wall.StartingPointData != null && wall.StartingPoint != GUID && !rt_list_point.Contains(wall.StartingPointData))
                {
                    rt_list_point.Add(wall.StartingPointData);
                }
                else if (wall.EndingPointData != null && wall.EndingPoint != GUID && !rt_list_point.Contains(wall.EndingPointData))
                {
                    rt_list_point.Add(wall.EndingPointData);
                }
            }
        }
        return rt_list_point;
    }

    /// <summary>
    /// 获取这个点关联的墙体
    /// </summary>
    /// <returns></returns>
    public List<AthenaWall> getRelationWalls(bool checkIsDeleted = false)
    {
        // With checkIsDeleted true, walls flagged IsDeleted are skipped; by default every touching
        // wall is returned.
        List<AthenaWall> rt_list_wall = new List<AthenaWall>();
        foreach (AthenaWall wall in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
        {
            if (wall != null && (wall.StartingPoint == GUID || wall.EndingPoint == GUID))
            {
                if (checkIsDeleted)
                {
                    if (!wall.IsDeleted)
                    {
                        rt_list_wall.Add(wall);
                    }
                }
                else
                {
                    rt_list_wall.Add(wall);
                }
            }
        }
        return rt_list_wall;
    }


    /// <summary>
    /// Returns the first wall attached to this point, in Walls order, whose GUID differs from
    /// _curWall. It returns null when no other wall is attached, and _curWall must be non-null.
    /// </summary>
    public AthenaWall getOtherRelationWall(AthenaWall _curWall)
    {
        AthenaWall resultWall = null;
        List<AthenaWall> relationWalls = this.getRelationWalls();
        for (int i = 0; i < relationWalls.Count; i++)
        {
            if (relationWalls[i].GUID != _curWall.GUID)
            {
                resultWall = relationWalls[i];
                break;
            }
        }
        return resultWall;
    }

    /// <summary>
    /// 删除点体对象
    /// </summary>
    /// <param name="guid"></param>
    public static void deleteAthenaPointByGUID(string guid)
    {
        // Removes only the point. Walls that reference its GUID stay in Walls and then resolve
        // that endpoint as null.
        AthenaPoint delPoint = getAthenaPointByGUID(guid);
        if (delPoint != null)
        {
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(delPoint);
        }
    }
    /// <summary>
    /// 清除墙对象关联的点的 属性
    /// </summary>
    public void clearPointWall()
    {
        // Resets everything that setStartPointWall and setEndPointWall accumulate, including the
        // counter.
        if (startPointWall != null)
        {
            startPointWall.Clear();
        }

        if (endPointWall != null)
        {
            endPointWall.Clear();
        }
        wallCount = 0;
    }

    /// <summary>
    /// 是否允许中点移除
    /// </summary>
    /// <returns></returns>
    public bool canDeleteCenterPoint()
    {
        // True only when exactly two walls meet here and the point lies on the segment between
        // their far ends within one unit. The test is |d(P1,P2) − d(P1,this) − d(P2,this)| < 1.
        // With P1 (0,0), P2 (10,0) and this (4,0.1): 10 − 4.0012 − 6.0008 ≈ 0.002, so the result
        // is true. At (5,3) the gap is about 1.66, so the result is false.
        bool rt = false;
        var walls = getRelationWalls();
        if (walls.Count == 2)
        {
            var wall1 = walls[0];
            var wall2 = walls[1];
            AthenaPoint comParePoint1 = null;
            AthenaPoint comParePoint2 = null;
            if (wall1.StartingPoint == GUID)
            {
                comParePoint1 = wall1.EndingPointData;
            }
            else
            {
                comParePoint1 = wall1.StartingPointData;
            }

            if (wall2.StartingPoint == GUID)
            {
                comParePoint2 = wall2.EndingPointData;
            }
            else
            {
                comParePoint2 = wall2.StartingPointData;
            }

            if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(comParePoint1.toVector2(), comParePoint2.toVector2(), toVector2()))
            {
                if (Mathf.Abs(Vector2.Distance(comParePoint1.toVector2(), comParePoint2.toVector2())- Vector2.Distance(comParePoint1.toVector2(), toVector2())- Vector2.Distance(comParePoint2.toVector2(), toVector2())) < 1)
                {
                    rt = true;
                }
            }
        }
        return rt;
    }

    /// <summary>
    /// 删除中点
    /// </summary>
    public bool deleteCenterPoint(out List<string> changeWallGUID)
    {
        // Runs the same test as canDeleteCenterPoint. On success it replaces the two walls and
        // this point with a single wall between the far ends. changeWallGUID then holds the two
        // removed wall GUIDs followed by the new one. Otherwise the method returns false and
        // leaves the model unchanged.
        bool rt = false;
        changeWallGUID = new List<string>();

        if (this != null)
        {
            var walls = getRelationWalls();
            if (walls.Count == 2)
            {
                var wall1 = walls[0];
                var wall2 = walls[1];
                AthenaPoint comParePoint1 = null;
                AthenaPoint comParePoint2 = null;
                if (wall1.StartingPoint == GUID)
                {
                    comParePoint1 = wall1.EndingPointData;
                }
                else
                {
                    comParePoint1 = wall1.StartingPointData;
                }

                if (wall2.StartingPoint == GUID)
                {
                    comParePoint2 = wall2.EndingPointData;
                }
                else
                {
                    comParePoint2 = wall2.StartingPointData;
                }

                if (comParePoint1 != null && comParePoint2 != null)
                {
                    if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(comParePoint1.toVector2(), comParePoint2.toVector2(), toVector2()))
                    {
                        if (Mathf.Abs(Vector2.Distance(comParePoint1.toVector2(), comParePoint2.toVector2()) - Vector2.Distance(comParePoint1.toVector2(), toVector2()) - Vector2.Distance(comParePoint2.toVector2(), toVector2())) < 1)
                        {
                            changeWallGUID.Add(wall1.GUID);
                            changeWallGUID.Add(wall2.GUID);
                            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall1);
                            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall2);
                            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(this);
                            // The new wall runs from the first wall's far end to the second wall's
                            // far end. Both points are already in Points, so it resolves them
                            // immediately.
                            AthenaWall newWall = AthenaWall.CreateWall(comParePoint1, comParePoint2, null, null);
                            if (newWall != null)
                            {
                                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(newWall);
                                changeWallGUID.Add(newWall.GUID);
                            }

                            rt = true;
                        }
                    }
                }
            }
        }
        return rt;
    }
}


/// <summary>
/// A straight wall between two point GUIDs. The endpoint objects are found on demand in Instance's
/// Points.
/// </summary>
public class AthenaWall : AthenaBasicData<AthenaWall>
{
    /// <summary>
    /// Written by GetWallDis. It is a public field without [JsonIgnore], so it is included in the
    /// JSON.
    /// </summary>
    public double Distance;

    //墙基础属性
    public string StartingPoint { get; set; }//墙 ==> 这个墙的开始点 关联或是表 点表的主键索引
    public string EndingPoint { get; set; }  //墙 ==> 这个墙的结束点 关联或是表 点表的主键索引

    /// <summary>
    /// 中线偏移量
    /// </summary>
    [JsonIgnore]
    public double SplitWallThickness { get;set; }
    //墙 数据关键层
    [JsonIgnore]
    public float otherWallAngle { get;set; }
    [JsonIgnore]
    public ChangeWallLockType changeWallLock { get; set; }
    [JsonIgnore]
    public Vector2 centerPoint { get; set; }



    /// <summary>
    /// Shallow copy with the same GUID and the same endpoint GUIDs.
    /// </summary>
    public AthenaWall Clone()
    {
        return (AthenaWall)MemberwiseClone();
    }
    [JsonIgnore]
    public AthenaPoint StartingPointData
    {
        get
        {
            // Scans Points on every access and returns null when no point has the StartingPoint
            // GUID.
            AthenaPoint rt_data = null;
            foreach (AthenaPoint point in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
            {
                if (point != null && point.GUID == StartingPoint)
                {
                    rt_data = point;
                    break;
                }
            }
            return rt_data;
        }
        // The setter body is empty, so values assigned in CreateWall, setStartAndEndPoint and the
        // RoomWallDto constructor are not kept. A wall only sees endpoints that are in the model's
        // Points.
        private set
        {
 
        }
    }
    [JsonIgnore]
    public AthenaPoint EndingPointData
    {
        get
        {
            // Resolves EndingPoint the same way, with a full scan of Points that returns null if
            // no point matches.
            AthenaPoint rt_data = null;
            foreach (AthenaPoint point in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
            {
                if (point != null && point.GUID == EndingPoint)
                {
                    rt_data = point;
                    break;
                }
            }
            return rt_data;
        }
        private set
        {

        }
    }



    /// <summary>
    /// 生成墙体对象
    /// </summary>
    /// <param name="sp"></param>
    /// <param name="ep"></param>
    /// <param name="meshAInRoom"></param>
    /// <param name="meshBInRoom"></param>
    /// <returns></returns>
    internal static AthenaWall CreateWall(AthenaPoint sp, AthenaPoint ep, string meshAInRoom = null, string meshBInRoom = null)
    {
        // Only the two GUIDs and a fresh wall GUID are stored. The wall resolves sp and ep only
        // while they are in Points.
        return new AthenaWall()
        {
            StartingPoint = sp.GUID,
            EndingPoint = ep.GUID,
            StartingPointData = sp,
            EndingPointData = ep,
            GUID = System.Guid.NewGuid().ToString(),
        };
    }

    public AthenaWall()
    {

    }
    /// <summary>
    /// 通过所有点get选择在此墙体中的开始对象
    /// </summary>
    /// <param name="allPointDic"></param>
    /// <returns></returns>
    public AthenaPoint GetMyStartPointByAllPointDic(Dictionary<string,AthenaPoint> allPointDic)
    {
        // Dictionary lookup as an alternative to scanning Points. It returns null for an empty
        // GUID or one that is not in the dictionary.
        AthenaPoint rt_point = null;
        if (!string.IsNullOrEmpty(this.StartingPoint) && allPointDic.ContainsKey(this.StartingPoint))
        {
            rt_point = allPointDic[this.StartingPoint];
        }
        return rt_point;
    }

    /// <summary>
    /// 通过所有点get选择在此墙体中的结束对象
    /// </summary>
    /// <param name="allPointDic"></param>
    /// <returns></returns>
    public AthenaPoint GetMyEndPointByAllPointDic(Dictionary<string, AthenaPoint> allPointDic)
    {
        AthenaPoint rt_point = null;
        if (!string.IsNullOrEmpty(this.EndingPoint) && allPointDic.ContainsKey(this.EndingPoint))
        {
            rt_point = allPointDic[this.EndingPoint];
        }
        return rt_point;
    }
    /// <summary>
    /// 设置墙体的 开始点 结束点 athenaPoint对象 给 开始端口 athenaPoint对象和结束端口点的athenaPoint对象
    /// </summary>
    /// <param name="sP"></param>
    /// <param name="eP"></param>
    public void setStartAndEndPoint(AthenaPoint sP,AthenaPoint eP)
    {
        // Only the GUIDs persist. The point objects are found again through Points when accessed.
        StartingPoint = sP.GUID;
        StartingPointData = sP;
        EndingPoint = eP.GUID;
        EndingPointData = eP;
    }

    /// <summary>
    /// 设置墙体的 开始点 结束点
    /// </summary>
    /// <param name="sGUID"></param>
    /// <param name="eGUID"></param>
    public void setStartAndEndPoint(string sGUID, string eGUID)
    {
        StartingPoint = sGUID;
        EndingPoint = eGUID;
    }

    public AthenaWall(RoomWallDto WallDto)
    {
        // The DTO's GUID is kept, so the wall still matches its DTO when CreateRoomDtoByAthenaRoom
        // syncs back.
        this.GUID = WallDto.gUID;
        StartingPoint = WallDto.BeginPointGUID;
        EndingPoint = WallDto.EndPointGUID;
        // Every point in Points must have a non-null GUID, because Equals is called on it.
        foreach (AthenaPoint point in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
        {
            if (point.GUID.Equals(this.StartingPoint))
            {
                StartingPointData = point;
            }
            else if (point.GUID.Equals(this.EndingPoint))
            {
                EndingPointData = point;
            }
        }

    }
    /// <summary>
    /// 获取墙的 距离
    /// </summary>
    /// <returns></returns>
    public double GetWallDis()
    {
        // Reset first so a wall with a missing endpoint reports 0. The distance includes Y:
        // (0,0,0) to (3,0,4) gives 5.
        Distance = 0;
        if (StartingPointData != null && EndingPointData != null)
        {
            Distance = Vector3.Distance(StartingPointData.toVector3(), EndingPointData.toVector3());
        }
        return Distance;
    }

    /// <summary>
    /// 获取墙的二维角度值
    /// </summary>
    /// <returns></returns>
    public float GetWall2DAngle()
    {
        //通过一个定义的计算方法 计算墙线的角度
        return DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(StartingPointData.toVector2(), EndingPointData.toVector2());
    }


    /// <summary>
    /// 获取墙体的方向向量
    /// </summary>
    /// <returns></returns>
    public Vector2 ToVector2()
    {
        // Points from the end toward the start (start minus end). For example start (0,0) and end
        // (3,4) give (-3,-4). Each endpoint access rescans Points.
        return new Vector2(StartingPointData.toVector2().x - EndingPointData.toVector2().x, StartingPointData.toVector2().y - EndingPointData.toVector2().y);
    }

    /// <summary>
    /// 获取墙线 作为一个对象的数据
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public static AthenaWall GetAthenaWallByGUID(string guid)
    {
        // A linear scan of the model's Walls that returns the first GUID match, or null.
        AthenaWall rt_data = null;
        foreach (AthenaWall wall in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
        {
            if (wall != null && wall.GUID == guid)
            {
                rt_data = wall;
                break;
            }
        }
        return rt_data;
    }
    /// <summary>
    /// 删除墙线 作为一个对象的数据
    /// </summary>
    /// <param name="guid"></param>
    public static void deleteAthenaWallByGUID(string guid)
    {
        // Removes only the wall; both of its points stay in Points.
        AthenaWall rt_data = GetAthenaWallByGUID(guid);
        if (rt_data != null)
        {
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(rt_data);
        }
    }

    /// <summary>
    /// 用点对象的位置去判断 此点是否在墙线 上 当前的墙体对象中
    /// </summary>
    /// <param name="v2"></param>
    /// <returns></returns>
    public bool pointInWall(Vector2 v2)
    {
        // Returns false when either endpoint cannot be resolved from Points. Otherwise the segment
        // test decides.
        bool rt = false;
        if (StartingPointData != null && EndingPointData != null && DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(StartingPointData.toVector2(), EndingPointData.toVector2(), v2))
        {
            rt = true;
        }
        return rt;
    }

    /// <summary>
    /// 用点对象的位置去判断 此点是否在墙线 上 非当前墙体中
    /// </summary>
    /// <param name="v2"></param>
    /// <returns></returns>
    public bool pointInWall(Vector2 v2, AthenaPoint SP , AthenaPoint EP)
    {
        // Tests against the given SP and EP; this wall's own endpoints are not used.
        bool rt = false;
        if (SP != null && EP != null && DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(SP.toVector2(), EP.toVector2(), v2))
        {
            rt = true;
        }
        return rt;
    }

    /// <summary>
    /// Order-independent: the first wall joining the two GUIDs in either direction is returned, or
    /// null if none does.
    /// </summary>
    public static AthenaWall GetWallByPoints(string p1GUID, string p2GUID)
    {
        AthenaWall rt_wall = null;

        foreach (AthenaWall w1 in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
        {
            if (w1 != null)
            {
                if (w1.StartingPoint == p1GUID && w1.EndingPoint == p2GUID)
                {
                    rt_wall = w1;
                    break;
                }
                else if (w1.StartingPoint == p2GUID && w1.EndingPoint == p1GUID)
                {
                    rt_wall = w1;
                    break;
                }
            }
        }
        return rt_wall;
    }

    #region 墙的生成操作方法

    /// <summary>
    /// 平分墙并插入一个点
    /// 分墙方法
    /// </summary>
    /// <returns></returns>
    public bool SplitWall(out List<string> changeWallGUID, out AthenaPoint pointData)
    {
        bool rt = false;
        changeWallGUID = new List<string>();
        pointData = null;
        // Only walls longer than 5 units are split. For example (0,0) to (10,0) gets a new point
        // at X 5, Z 0.
        float wallLength = Vector2.Distance(StartingPointData.toVector2(), EndingPointData.toVector2());
        if (StartingPointData != null && EndingPointData != null && wallLength > 5)
        {
            rt = true;
            // Moving half the length from the start toward the end gives the midpoint.
            Vector2 halfV2 = Vector2.MoveTowards(StartingPointData.toVector2(), EndingPointData.toVector2(), wallLength / 2);
            AthenaPoint halfPoint = AthenaPoint.CreatePoint(new Vector3(halfV2.x, 0, halfV2.y));
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(halfPoint);
            pointData = halfPoint;
            AthenaWall wall1 = CreateWall(StartingPointData, halfPoint, null, null);
            AthenaWall wall2 = CreateWall(halfPoint, EndingPointData, null, null);
            changeWallGUID.Add(wall1.GUID);
            changeWallGUID.Add(wall2.GUID);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(wall1);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(wall2);

            // changeWallGUID ends up as the two new walls followed by this wall, which is removed
            // from Walls next.
            changeWallGUID.Add(GUID);

            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(this);
        }
        return rt;
    }

    /// <summary>
    /// 通过点分割墙体 插入点 作为墙体中间的分割物来进行 使用某个特定的东西对墙体进行分割 特定的对象是 某个具体的点 调用方法是这个墙体对象，然后传入一个点对象表示接口
    /// </summary>
    /// <param name="athenaPoint"></param>
    /// <returns></returns>
    public List<AthenaWall> SplitWallByPoint(AthenaPoint athenaPoint)
    {
        // Does not check that athenaPoint lies on the wall, and does not add it to Points. The new
        // walls resolve that endpoint only once the caller adds it. The result is the first half,
        // the second half, then this removed wall.
        List<AthenaWall> rt = new List<AthenaWall>();
        AthenaWall wall1 = CreateWall(StartingPointData, athenaPoint, null, null);
        AthenaWall wall2 = CreateWall(athenaPoint, EndingPointData, null, null);
        rt.Add(wall1);
        rt.Add(wall2);
        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(wall1);
        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(wall2);
        rt.Add(this);
        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(this);
        return rt;
    }

    #endregion
}
