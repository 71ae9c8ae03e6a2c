using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;



/// <summary>
/// 墙体数据
/// </summary>
public class RoomWallDto
{
    /// <summary>
    /// 数据库自增加字段
    /// </summary>
    public string id { get; set; }

    /// <summary>
    /// 主guid
    /// </summary>
    public string gUID { get; set; }

        /// <summary>
        /// 墙的厚度 
        /// </summary>
        public double thickness { get; set; }

        /// <summary>
        /// 相对应 墙A上的RoomGuid
        /// </summary>
        public string WallmeshARoomGuid { get; set; }

        /// <summary>
        /// 相对应 墙B上的RoomGuid
        /// </summary>
        public string WallmeshBRoomGuid { get; set; }

        /// <summary>
        /// 墙A 贴图ID
        /// </summary>
        public string WallmeshATextureID { get; set; }

    /// <summary>
    /// 墙A 颜色的郭很是
    /// </summary>
    public string WallmeshAcolor { get; set; }

        /// <summary>
        /// 墙B 贴图ID
        /// </summary>
        public string WallmeshBTextureID { get; set; }

    /// <summary>
    /// 墙B 颜色的郭很是
    /// </summary>
    public string WallmeshBcolor { get; set; }
    /// <summary>
        /// 墙A 面积
        /// </summary>
        public double WallmeshAArea { get; set; }

        /// <summary>
        /// 墙B 面积
        /// </summary>
        public double WallmeshBArea { get; set; }

    /// <summary>
    /// 墙A背面 贴脚线面积
    /// </summary>
    public double WallMeshATiJiaoXianArea { get; set; }
    /// <summary>
    /// 墙B背面 贴脚线面积
    /// </summary>
    public double WallMeshBTiJiaoXianArea { get; set; }


    /// <summary>
    /// 墙A背面 顶线面积
    /// </summary>
    public double WallMeshADingXianArea { get; set; }
    /// <summary>
    /// 墙B背面 顶线面积
    /// </summary>
    public double WallMeshBDingXianArea { get; set; }

    /// <summary>
    /// 墙A 贴脚线贴图ID
    /// </summary>
    public string WallMeshATiJiaoXianID { get; set; }
    /// <summary>
    /// 墙A 贴脚线高度
    /// </summary>
    public int WallMeshATiJiaoXianHeight { get; set; }
    /// <summary>
    /// 墙A 顶线贴图ID
    /// </summary>
    public string WallMeshADingXianID { get; set; }
    /// <summary>
    /// 墙A 顶线高度
    /// </summary>
    public int WallMeshADingXianHeight { get; set; }
    /// <summary>
    /// 墙B 贴脚线贴图ID
    /// </summary>
    public string WallMeshBTiJiaoXianID { get; set; }
    /// <summary>
    /// 墙B 贴脚线高度
    /// </summary>
    public int WallMeshBTiJiaoXianHeight { get; set; }
    /// <summary>
    /// 墙B 顶线贴图ID
    /// </summary>
    public string WallMeshBDingXianID { get; set; }
    /// <summary>
    /// 墙B 顶线高度
    /// </summary>
    public int WallMeshBDingXianHeight { get; set; }



    /// <summary>
    /// 墙A是否启用已设置的材质
    /// </summary>
    public int isTextureA { get; set; }

        /// <summary>
        /// 墙B是否启用已设置的材质
        /// </summary>
        public int isTextureB { get; set; }

    /// <summary>
    /// 是否是弧线生成的墙
    /// </summary>
    public int isCurve { get; set; }
    /// <summary>
    /// 表示该墙是起始点还是结束点。若为一则是开始点为零则是结束点
    /// </summary>
    public string CurvePos { get; set; }

    /// <summary>
    /// Per-side mesh creation flags for mesh A and mesh B. Both start at 1 on a new wall.
    /// </summary>
    public int CreateStatus_MeshA = 1;

    public int CreateStatus_MeshB = 1;

    /// <summary>
    /// 门(窗户、窗、门、相对于墙的开始点，相对方向在右)
    /// </summary>
    public List<RoomWallDoorDto> WallDoorList = new List<RoomWallDoorDto>();
        /// <summary>
        /// 窗户
        /// </summary>
        public List<RoomWallWindowDto> WallWindowList = new List<RoomWallWindowDto>();
        /// <summary>
        /// 孔洞
        /// </summary>
        public List<RoomWallHoleDto> WallHoleList = new List<RoomWallHoleDto>();
        /// <summary>
        /// 用户添加的自定义图片
        /// </summary>
        public List<RoomWallUserCustomImage> WallCustomImageList = new List<RoomWallUserCustomImage>();

        /// <summary>
        /// mesha 墙的贴图数据
        /// </summary>
        public MyTextureDto WallMeshATex = new MyTextureDto();
        /// <summary>
        /// meshb 墙的贴图数据
        /// </summary>
        public MyTextureDto WallMeshBTex = new MyTextureDto();

    /// <summary>
    /// 腰线
    /// </summary>
    public List<YaoXianDto> YaoXianList = new List<YaoXianDto>();

    /// <summary>
    /// 墙起始点GUID
    /// </summary>
    public string BeginPointGUID { get; set; }

    /// <summary>
    /// 墙结束点GUID
    /// </summary>
    public string EndPointGUID { get; set; }

    /// <summary>
    /// 墙删除状态：=1 删除
    /// </summary>
    public int DeleteStatus { get; set; }

    /// <summary>
    /// 父级RoomDto中的GUID
    /// </summary>
    public string RoomDtoGuid { get; set; }

    /// <summary>
    /// Builds a wall from two point GUIDs. It gets a fresh GUID, is not marked as deleted, and
    /// takes its thickness from ShareMethods.lineWidth. The point GUIDs are stored without checking
    /// that the points exist.
    /// </summary>
    public static RoomWallDto CreateWallByStartAndEndPointGUID(string startGUID, string endGUID)
    {
          
        RoomWallDto curWall = new RoomWallDto() { gUID = Guid.NewGuid().ToString(), BeginPointGUID = startGUID, EndPointGUID = endGUID, DeleteStatus = 0, thickness = ShareMethods.lineWidth };
        return curWall;
    }

    /// <summary>
    /// 有几个房间包含本墙
    /// </summary>
    /// <returns></returns>
    public int CheckWallInRoom()
    {
        int WallRoomNum = 0;
        // Rooms that are null or marked as deleted (DeleteStatus 1) are not counted. If this wall
        // has a null or empty gUID, the result is always 0.
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            if (room != null && room.DeleteStatus != 1 && !string.IsNullOrEmpty(gUID) && room.WallGUIDList.Contains(gUID))
            {
                WallRoomNum++;
            }
        }
        return WallRoomNum;
    }

    public bool IsNullOrDeleted()
    {
        if (this == null || DeleteStatus == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Empty strings and zeros are set instead of nulls, so string checks and comparisons on a new
    /// wall do not meet null IDs or colours.
    /// </summary>
    public RoomWallDto()
     {
        id = "";
        gUID = "";
        thickness = 0;
        WallmeshATextureID = "";
        WallmeshAcolor = "";
        WallmeshBTextureID = "";
        WallmeshBcolor = "";
        WallMeshATiJiaoXianID = "";
        WallMeshADingXianID = "";
        WallMeshBTiJiaoXianID = "";
        WallMeshBDingXianID = "";
        WallMeshATiJiaoXianHeight = 0;
        WallMeshADingXianHeight = 0;
        WallMeshBTiJiaoXianHeight = 0;
        WallMeshBDingXianHeight = 0;
        isTextureA = 0;
        isTextureB = 0;
    }
    /// <summary>
    /// 克隆方法
    /// </summary>
    /// <returns></returns>
    public RoomWallDto Clone()
    {
        // The copy gets its own lists, and each door, window and hole in them is replaced by its
        // own copy, while null entries are left as they are. This instance keeps its lists.
        RoomWallDto copy = (RoomWallDto)(this.MemberwiseClone());
        copy.WallDoorList = new List<RoomWallDoorDto>(WallDoorList);
        copy.WallWindowList = new List<RoomWallWindowDto>(WallWindowList);
        copy.WallHoleList = new List<RoomWallHoleDto>(WallHoleList);
        copy.WallCustomImageList = new List<RoomWallUserCustomImage>(WallCustomImageList);
        copy.YaoXianList = new List<YaoXianDto>(YaoXianList);
        for (int i = 0; i < WallDoorList.Count; i++)
        {
            if (WallDoorList[i] != null)
            {
                copy.WallDoorList[i] = WallDoorList[i].Clone();
            }
        }
        for (int i = 0; i < WallWindowList.Count; i++)
        {
            if (WallWindowList[i] != null)
            {
                copy.WallWindowList[i] = WallWindowList[i].Clone();
            }
        }
        for (int i = 0; i < WallHoleList.Count; i++)
        {
            if (WallHoleList[i] != null)
            {
                copy.WallHoleList[i] = WallHoleList[i].Clone();
            }
        }
        for (int i = 0; i < WallCustomImageList.Count; i++)
        {
            copy.WallCustomImageList[i] = WallCustomImageList[i].Clone();
        }
        for (int i = 0; i < YaoXianList.Count; i++)
        {
            copy.YaoXianList[i] = YaoXianList[i].Clone();
        }

        // The two side textures are set on the copy only.
        copy.WallMeshATex = WallMeshATex.Clone();
        copy.WallMeshBTex = WallMeshBTex.Clone();

        return copy;
    }
    /// <summary>
    /// 获取墙的长度
    /// </summary>
    public int WallLength()
    {
        int returnLength = 0;
        if (this != null)
        {
            RoomPointDto begin = null;
            RoomPointDto end = null;
            // The endpoints are looked up from the point GUIDs on every call. Nothing is cached on
            // the wall.
            ShareMethods.GetWallBeginAndEndPoint(this, out begin, out end);
            if (begin != null && end != null)
            {
                // The distance is truncated toward zero by the int cast. A distance of 2999.9
                // becomes 2999. If either endpoint cannot be found, the method returns 0.
                returnLength = (int)DrawRoomScript.drawRoomScript.shareMathD.GetLineDistanceByDoubleNum(begin.x, begin.y, end.x, end.y);
            }
        }
        return returnLength;
    }

    /// <summary>
    /// 获取墙的中心点，采用三维坐标的X轴和Z轴作为计算涡轮【锚点】和【摄像机方向】的坐标值 ，三维坐标须满足本项目的坐标系值
    /// </summary>
    public Vector2 WallCenterPoint()
    {
        Vector2 returnV2 = Vector2.zero;
        if (this != null)
        {
            RoomPointDto begin = null;
            RoomPointDto end = null;
            ShareMethods.GetWallBeginAndEndPoint(this, out begin, out end);
            if (begin != null && end != null)
            {
                // The point's y goes into the Vector2's y. The summary says this value represents
                // the 3D X and Z axes.
                Vector2 beginV2 = new Vector2((float)begin.x, (float)begin.y);
                Vector2 endV2 = new Vector2((float)end.x, (float)end.y);
                // If an endpoint cannot be found, the method returns Vector2.zero, which looks the
                // same as a real centre at the origin.
                returnV2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(beginV2, endV2);
            }
        }
        return returnV2;
    }
    /// <summary>
    /// 获取墙的开始点坐标值
    /// </summary>
    public Vector2 MyBPV2()
    {
        // The point is resolved by GUID on each call. If it is missing, the method returns
        // Vector2.zero rather than null, so callers cannot tell it apart from a point at the
        // origin.
        RoomPointDto beginPoint = ShareMethods.GetPointDataByGUID(BeginPointGUID);
        if (beginPoint != null)
        {
            return new Vector2((float)beginPoint.x, (float)beginPoint.y);
        }
        return Vector2.zero;
    }
    /// <summary>
    /// 获取墙的结束点坐标值
    /// </summary>
    public Vector2 MyEPV2()
    {
        // Same rule as MyBPV2: a missing end point gives Vector2.zero.
        RoomPointDto endPoint = ShareMethods.GetPointDataByGUID(EndPointGUID);
        if (endPoint != null)
        {
            return new Vector2((float)endPoint.x, (float)endPoint.y);
        }
        return Vector2.zero;
    }
    /// <summary>
    /// 判断是否需要些墙的关系数据  只处理 拥有洞口的墙
    /// </summary>
    /// <returns></returns>
    public bool createRelationRoom()
    {
        bool isNeedCreate = false;
        if (this == null || DeleteStatus == 1)
        {
            return isNeedCreate;
        }
        // Checks holes first, then windows, then doors. Each loop stops at the first live entry,
        // and the later loops are skipped once one matches.
        foreach (RoomWallHoleDto door in WallHoleList)
        {
            if (door != null && door.DeleteStatus != 1)
            {
                isNeedCreate = true;
                break;
            }
        }
        if (!isNeedCreate)
        {
            foreach (RoomWallWindowDto win in WallWindowList)
            {
                if (win != null && win.DeleteStatus != 1)
                {
                    isNeedCreate = true;
                    break;
                }
            }
        }
        if (!isNeedCreate)
        {
            foreach (RoomWallDoorDto door in WallDoorList)
            {
                // A live door counts only when RenderCanPassLight is true, whereas holes and
                // windows count whenever they are not deleted.
                if (door != null && door.DeleteStatus != 1 && door.RenderCanPassLight == true)
                {
                    isNeedCreate = true;
                    break;
                }
            }
        }
        return isNeedCreate;
    }


}
