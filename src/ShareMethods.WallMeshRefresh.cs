/*
 * Rewrites mesh UVs so a tiled texture repeats at a real-world size, records the resulting offset,
 * size and angle on room, wall or product data objects, and picks walls, points and products out
 * of currentProgramData by GUID. The Refresh3D* methods share one path: get a tile size in
 * millimetres (from product data, texture pixels or the caller), measure the mesh extent scaled by
 * exceptNum and furnitureScale, shift and normalise vertex positions to 0..1, multiply by extent
 * over tile size, and rebuild the mesh through DrawMesh. SetNewFloorUVMeshChange dispatches a
 * command string to shift, resize or rotate a floor texture. The query methods return new lists,
 * never null, and most of them skip entries by DeleteStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using DilitechUnityShare;
using Ionic.Zip;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 功能：封装一系列公共算法
/// </summary>

public partial class ShareMethods : MonoBehaviour
{
    #region UV转换使用(OK)
    /// <summary>
    /// UV转换使用
    /// </summary>
    /// <param name="currentObj"></param>
    /// <param name="cValue"></param>
    public static void SetNewFloorUVMeshChange(GameObject currentObj, string cValue)
    {
        // cValue is an underscore-separated command: the first field selects the operation ("0"
        // shifts UVs, "1" sets the tile size, "2" rotates) and the next fields hold its numbers.
        // For example, "0_0.5_0" shifts UVs by half a tile along u. Any other first field does
        // nothing beyond the log line. The numbers are parsed before any mesh or data is changed,
        // so a missing or non-numeric field throws while everything is still unchanged.
        shareMethods.AddLogStrMessage("SetNewFloorUVMeshChange cValue = " + cValue);
        if (currentObj == null)
        {
            return;
        }
        if (currentObj.GetComponent<MeshFilter>() == null)
        {
            return;
        }

        // MeshFilter.mesh hands back this object's own mesh instance, so the UV edits below affect
        // only this object.
        Mesh mesh = currentObj.GetComponent<MeshFilter>().mesh;
        string[] erS = cValue.Split('_');
        if (erS[0] == "0")
        {
            shareMethods.AddLogStrMessage("SetNewFloorUVMeshChange 11");
            float offset_x = float.Parse(erS[1]);
            float offset_y = float.Parse(erS[2]);

            // Offsets are added to the current UVs, so repeated commands accumulate: two
            // "0_0.25_0" commands move the texture by 0.5 along u in total.
            Vector2[] uvs = new Vector2[mesh.uv.Length];
            for (int i = 0; i < mesh.uv.Length; i++)
            {
                uvs[i] = new Vector2(mesh.uv[i].x + offset_x, mesh.uv[i].y + offset_y);
            }
            // DrawMesh receives the existing vertices and triangles with the shifted UVs, and its
            // result replaces the filter's mesh.
            currentObj.GetComponent<MeshFilter>().mesh = DrawMesh(mesh.vertices, uvs, mesh.triangles);
            shareMethods.AddLogStrMessage("SetNewFloorUVMeshChange 11 aa");

            // The stored TexOffset is a running total of all shifts. With a stored "0.5_0" and a
            // new x offset of 0.25, the saved value becomes "0.75_0".
            float oldFloorTexOffset_x = 0;
            float oldFloorTexOffset_y = 0;
            // Objects tagged Floor are looked up as rooms, using the GameObject name as the room
            // GUID. Every other object is expected to carry a FurnitureInfo3D, whose boDaXianDto
            // receives the value instead.
            if (currentObj.CompareTag("Floor"))
            {
                RoomDto roomDto = GetRoomDtoDataByGUID(currentObj.name);
                if (roomDto != null)
                {
                    shareMethods.AddLogStrMessage("SetNewFloorUVMeshChange 11 bb");
                    // A missing FloorTex is created before writing, so the offset is recorded even
                    // for a room with no texture data yet.
                    if (roomDto.FloorTex == null)
                    {
                        roomDto.FloorTex = new MyTextureDto();
                    }
                    // A null or empty TexOffset counts as 0_0. A present one must hold two
                    // underscore-separated floats, or float.Parse throws.
                    if (roomDto.FloorTex.TexOffset != null && roomDto.FloorTex.TexOffset.Length > 0)
                    {
                        string[] v = roomDto.FloorTex.TexOffset.Split('_');
                        oldFloorTexOffset_x = float.Parse(v[0]);
                        oldFloorTexOffset_y = float.Parse(v[1]);
                    }
                    roomDto.FloorTex.TexOffset = (offset_x + oldFloorTexOffset_x).ToString() + "_" + (offset_y + oldFloorTexOffset_y).ToString();
                }
            }
            else
            {
                BoDaXianDto boDaXianDto = currentObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
                // A null boDaXianDto only skips the bookkeeping; the mesh has already been shifted
                // either way.
                if (boDaXianDto != null)
                {
                    shareMethods.AddLogStrMessage("SetNewFloorUVMeshChange 11 cc");
                    if (boDaXianDto.FloorTex == null)
                    {
                        boDaXianDto.FloorTex = new MyTextureDto();
                    }
                    if (boDaXianDto.FloorTex.TexOffset != null && boDaXianDto.FloorTex.TexOffset.Length > 0)
                    {
                        string[] v = boDaXianDto.FloorTex.TexOffset.Split('_');
                        oldFloorTexOffset_x = float.Parse(v[0]);
                        oldFloorTexOffset_y = float.Parse(v[1]);
                    }
                    boDaXianDto.FloorTex.TexOffset = (offset_x + oldFloorTexOffset_x).ToString() + "_" + (offset_y + oldFloorTexOffset_y).ToString();
                }
            }
        }
        else if (erS[0] == "1")
        {
            shareMethods.AddLogStrMessage("SetNewFloorUVMeshChange 22");
            // The scale values are tile sizes. They are truncated to int when stored in TexSize,
            // so "1_600.7_300" is saved as "600_300", while the unrounded floats go to the mesh
            // refreshes.
            float scale_x = float.Parse(erS[1]);
            float scale_y = float.Parse(erS[2]);
            if (currentObj.CompareTag("Floor"))
            {
                RoomDto roomDto = GetRoomDtoDataByGUID(currentObj.name);
                if (roomDto != null)
                {
                    shareMethods.AddLogStrMessage("SetNewFloorUVMeshChange 22 aa");
                    if (roomDto.FloorTex == null)
                    {
                        roomDto.FloorTex = new MyTextureDto();
                    }
                    roomDto.FloorTex.TexSize = ((int)scale_x).ToString() + "_" + ((int)scale_y).ToString();

                    // The conditions short-circuit left to right, so fnGetProducts is reached only
                    // for a non-empty floorTextureID other than "0". The 2D floor mesh is
                    // refreshed only when that product sorts as ProduceSortList.defaultDiZhuanID
                    // and its ID, parsed as an int, is greater than newDizhuanID. floorTextureID
                    // must parse as an int here, or int.Parse throws.
                    if (roomDto.floorTextureID != null && roomDto.floorTextureID.Length > 0 && roomDto.floorTextureID != "0" && roomDto.floorTextureID != null && CSencesController.Instance.fnGetProducts(roomDto.floorTextureID).proSort == ProduceSortList.defaultDiZhuanID && int.Parse(roomDto.floorTextureID) > newDizhuanID && roomDto.FloorTex.TexSize != null && roomDto.FloorTex.TexSize.Length > 0 && GetFloorGObj(roomDto.gUID) != null)
                    {
                        Refresh2DFloorMesh(GetFloorGObj(roomDto.gUID), scale_x, scale_y);
                    }
                }
            }
            else
            {
                BoDaXianDto boDaXianDto = currentObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
                if (boDaXianDto != null)
                {
                    shareMethods.AddLogStrMessage("SetNewFloorUVMeshChange 22 bb");
                    if (boDaXianDto.FloorTex == null)
                    {
                        boDaXianDto.FloorTex = new MyTextureDto();
                    }
                    boDaXianDto.FloorTex.TexSize = ((int)scale_x).ToString() + "_" + ((int)scale_y).ToString();
                }
            }
            // The 3D refresh runs for every "1" command, whether or not a data object was found.
            // It passes the isNewAndProgram flag from DownloadAndCreateAssect.
            Refresh3DFloorMesh(currentObj, scale_x, scale_y, DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram);
        }
        else if (erS[0] == "2")
        {
            shareMethods.AddLogStrMessage("SetNewFloorUVMeshChange 333");
            // The angle arrives in degrees and is converted to radians for the shader, so "2_90"
            // gives about 1.5708. TexAngle keeps the degree value.
            float angle = float.Parse(erS[1]) / 180.0f * Mathf.PI;
            // Renderer.material gives this object its own material instance, so switching the
            // shader to Custom/RotateUVs and setting _RotationSpeed leaves other objects that
            // share the material unchanged.
            currentObj.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs");
            currentObj.GetComponent<Renderer>().material.SetFloat("_RotationSpeed", angle);
            if (currentObj.CompareTag("Floor"))
            {
                RoomDto roomDto = GetRoomDtoDataByGUID(currentObj.name);
                if (roomDto != null)
                {
                    shareMethods.AddLogStrMessage("SetNewFloorUVMeshChange 333 aa");
                    if (roomDto.FloorTex == null)
                    {
                        roomDto.FloorTex = new MyTextureDto();
                    }
                    roomDto.FloorTex.TexAngle = float.Parse(erS[1]);
                    // For floor-tagged objects, the room's floor object from GetFloorGObj is
                    // rotated too. It takes the RotateUVs_Alpha shader while facsimileState is on
                    // and the facsimile texture object is active, and the plain shader otherwise.
                    // gg must be non-null at this point.
                    GameObject gg = GetFloorGObj(roomDto.gUID);
                    if (DrawRoomScript.drawRoomScript.facsimileState == true && GlobalObject.facsimileTexture.activeSelf == true)
                    {
                        gg.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs_Alpha");
                    }
                    else
                    {
                        gg.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs");
                    }
                    gg.GetComponent<Renderer>().material.SetFloat("_RotationSpeed", angle);
                }
            }
            else
            {
                // Non-floor objects only record the angle in boDaXianDto; their shader was already
                // set above.
                BoDaXianDto boDaXianDto = currentObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
                if (boDaXianDto != null)
                {
                    shareMethods.AddLogStrMessage("SetNewFloorUVMeshChange 333 bb");
                    if (boDaXianDto.FloorTex == null)
                    {
                        boDaXianDto.FloorTex = new MyTextureDto();
                    }
                    boDaXianDto.FloorTex.TexAngle = float.Parse(erS[1]);
                }
            }
        }
    }
    #endregion

    #region 获取当前方案需要刷新的所有墙壁(OK)
    /// <summary>
    /// 获取当前方案需要刷新的所有墙壁
    /// </summary>
    public void getAllPeripheralWall(out List<RoomWallDto> Refreshwalls, out List<RoomWallDto> NoRefreshwalls)
    {
        // A wall goes to NoRefreshwalls only when both of its sides name rooms that exist with
        // DeleteStatus 0; otherwise it goes to Refreshwalls. For example, a wall with side A in a
        // live room and side B empty ends up in Refreshwalls. Null walls and walls with
        // DeleteStatus 1 land in neither list.
        Refreshwalls = new List<RoomWallDto>();
        NoRefreshwalls = new List<RoomWallDto>();
        // currentProgramData.WallList is walked in order, and both output lists keep that order.
        foreach (var item in currentProgramData.WallList)
        {
            if (item != null && item.DeleteStatus != 1)
            {
                bool bool1 = false;
                bool bool2 = false;
                if (!string.IsNullOrEmpty(item.WallmeshARoomGuid))
                {
                    RoomDto roomDto = GetRoomDtoDataByGUID(item.WallmeshARoomGuid);
                    if (roomDto != null && roomDto.DeleteStatus == 0)
                    {
                        bool1 = true;
                    }
                }
                if (!string.IsNullOrEmpty(item.WallmeshBRoomGuid))
                {
                    RoomDto roomDto = GetRoomDtoDataByGUID(item.WallmeshBRoomGuid);
                    if (roomDto != null && roomDto.DeleteStatus == 0)
                    {
                        bool2 = true;
                    }
                }
                // Either side lacking a live room is enough to put the wall in Refreshwalls.
                if (!bool1 || !bool2)
                {
                    Refreshwalls.Add(item);
                }
                else
                {
                    NoRefreshwalls.Add(item);
                }
            }
        }
    }
    #endregion

    #region 获取当前区域的所有墙壁数据(OK)
    /// <summary>
    /// 获取当前区域的所有墙壁数据
    /// </summary>
    /// <param name="cRoom"></param>
    /// <param name="wDic"></param>
    /// <returns></returns>
    public List<RoomWallDto> getCurrentRoomAllWallData(RoomDto cRoom, Dictionary<string, RoomWallDto> wDic = null)
    {
        shareMethods.AddDiagnosisLogStrMessage("getCurrentRoomAllWallData");
        // There are two lookups. With wDic, the room's WallGUIDList order is kept and each GUID is
        // resolved from the dictionary, skipping unknown GUIDs and not checking DeleteStatus.
        // Without it, currentProgramData.WallList is scanned in list order and only undeleted
        // walls whose gUID is in the room's list are kept. A GUID repeated in WallGUIDList yields
        // duplicate entries only in the dictionary path.
        List<RoomWallDto> quY = new List<RoomWallDto>();
        // A null room gives an empty list rather than null, so callers can iterate the result
        // directly.
        if (cRoom == null)
        {
            return quY;
        }
        if (cRoom.WallGUIDList != null && cRoom.WallGUIDList.Count > 0)
        {
            if (wDic != null)
            {
                foreach (string cid in cRoom.WallGUIDList)
                {
                    if (!string.IsNullOrEmpty(cid) && wDic != null && wDic.ContainsKey(cid))
                    {
                        quY.Add(wDic[cid]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < currentProgramData.WallList.Count; index++)
                {
                    // Membership is tested against the room's WallGUIDList, so a wall listed by
                    // two rooms appears in each room's result.
                    if (currentProgramData.WallList[index] != null && currentProgramData.WallList[index].DeleteStatus != 1 && cRoom.WallGUIDList != null && cRoom.WallGUIDList.Count > 0 && currentProgramData.WallList != null && currentProgramData.WallList.Count > 0 && currentProgramData.WallList[index] != null && currentProgramData.WallList[index].gUID != null && cRoom.WallGUIDList.Contains(currentProgramData.WallList[index].gUID))
                    {
                        quY.Add(currentProgramData.WallList[index]);
                    }
                }
            }
        }
        return quY;
    }
    #endregion

    #region 获得需要被剔除的边线数据(OK)
    /// <summary>
    /// 获取需要被剔除的边线数据
    /// </summary>
    /// <param name="cRoom"></param>
    /// <param name="RemoveWalls"></param>
    /// <returns></returns>
    public List<RoomWallDto> getCurrentRoomAllMarginWallData(RoomDto cRoom, out List<string> RemoveWalls)
    {
        shareMethods.AddDiagnosisLogStrMessage("getCurrentRoomAllWallData");
        // The result starts as the room's walls from getCurrentRoomAllWallData and loses every
        // wall whose GUID ends up in RemoveWalls. Walls with one or both sides empty are never
        // marked here, whichever room the filled side names. RemoveWalls is a new list even when
        // cRoom is null.
        List<RoomWallDto> quY = new List<RoomWallDto>();
        RemoveWalls = new List<string>(); 
        if (cRoom == null)
        {
            return quY;
        }
        quY = getCurrentRoomAllWallData(cRoom, null);
        foreach (var item in quY)
        {
            string guid_A = item.WallmeshARoomGuid;
            string guid_B = item.WallmeshBRoomGuid;
            if (!string.IsNullOrEmpty(guid_A) && guid_A == cRoom.gUID && string.IsNullOrEmpty(guid_B))
            {
            }
            else if (!string.IsNullOrEmpty(guid_B) && guid_B == cRoom.gUID && string.IsNullOrEmpty(guid_A))
            {
            }
            else if (!string.IsNullOrEmpty(guid_A) && !string.IsNullOrEmpty(guid_B))
            {
                // Only walls with both sides set can be marked here. For room R, a wall with sides
                // X and Y is removed, a wall with sides R and R is removed, and a wall with sides
                // R and X is kept.
                if ((guid_A != cRoom.gUID && guid_B != cRoom.gUID) || (guid_A == cRoom.gUID && guid_B == cRoom.gUID))
                {
                    RemoveWalls.Add(item.gUID);
                }
            }
        }
        // Every wall GUID of the rooms returned by DrawHouseImage.current.GetRelatioInRoom(cRoom)
        // is also marked, without duplicates, so RemoveWalls reports both kinds of removal to the
        // caller.
        foreach (var item in DrawHouseImage.current.GetRelatioInRoom(cRoom))
        {
            foreach (string st in item.WallGUIDList)
            {
                if (!RemoveWalls.Contains(st))
                {
                    RemoveWalls.Add(st);
                }
            }
        }

        if (RemoveWalls.Count > 0)
        {
            // The list is walked backwards so that a removal does not shift the indices still to
            // be visited.
            for (int i = quY.Count - 1; i >= 0; i--)
            {
                if (RemoveWalls.Contains(quY[i].gUID))
                {
                    quY.Remove(quY[i]);
                }
            }
        }
        return quY;
    }
    #endregion

    #region 获取当前区域的所有顶点的数据(OK)
    /// <summary>
    /// 获取当前区域的所有顶点的数据
    /// </summary>
    /// <param name="cRoom"></param>
    /// <returns></returns>
    public List<RoomPointDto> getCurrentRoomAllPointData(RoomDto cRoom)
    {
        shareMethods.AddDiagnosisLogStrMessage("getCurrentRoomAllPointData");
        // This uses the same scan as the wall lookup without a dictionary. Points come from
        // currentProgramData.PointList in list order, skipping DeleteStatus 1 and keeping those
        // whose gUID appears in the room's PointGUIDList. A null or empty PointGUIDList yields an
        // empty list.
        List<RoomPointDto> quDianY = new List<RoomPointDto>();
        if (cRoom == null)
        {
            return quDianY;
        }
        for (int index = 0; index < currentProgramData.PointList.Count; index++)
        {
            if (currentProgramData.PointList[index] != null && currentProgramData.PointList[index].DeleteStatus != 1 && cRoom.PointGUIDList != null && cRoom.PointGUIDList.Count > 0 && currentProgramData.PointList != null && currentProgramData.PointList.Count > 0 && currentProgramData.PointList[index] != null && currentProgramData.PointList[index].gUID != null && cRoom.PointGUIDList.Contains(currentProgramData.PointList[index].gUID))
            {
                quDianY.Add(currentProgramData.PointList[index]);
            }
        }
        return quDianY;
    }
    #endregion

    #region 确定当前选择的家具是否只能在3D状态下线创建(OK)
    /// <summary>
    /// 确定当前选择的家具是否只能在3D状态下线创建
    /// </summary>
    /// <param name="categoryID"></param>
    /// <returns></returns>
    public bool isOnlyCreateIn3D(int categoryID)
    {
        // The fixed category IDs below answer true. Any other ID answers true only if its decimal
        // string is in DrawRoomScript.drawRoomScript.wallCategorys, so adding a category to that
        // collection has the same effect as adding a case here.
        shareMethods.AddDiagnosisLogStrMessage("isOnlyCreateIn3D categoryID = " + categoryID.ToString());
        // 特殊处理
        switch (categoryID)
        {
            // The cases are grouped only for reading; every listed case returns true, so their
            // order and grouping do not change the result.
            case 7333:
            case 7344:
                return true;
            case 7010:
            case 7339:
                return true;
            case 7100:
            case 7110:
            case 7115:
            case 7120:
            case 7125:
            case 7130:
                return true;
            case 7131:
                return true;
            case 7050:  // 窗帘盒
                return true;
            case 3305:  // 窗帘盒普通款
                return true;
            case 10110: // 窗帘导轨
                return true;
            case 3315:  // 通用普通款导轨-定做
                return true;
            case 7045:  // 罗马杆
                return true;
            case 7352:  // 踢脚线(水晶808普通款)
                return true;
            case 7030:  // 门套
                return true;
            case 7396:  // 装饰挂件
                return true;
            case 10130: // 门头线
                return true;
            case 22390: // 淋浴房
                return true;
            case 22290: // 玻璃入口隔断
                return true;
            case 22260: // 瓷砖铺地缝
                return true;
            case 22300: // 公路坎岗
                return true;
            case 7395:  // 石膏线
                return true;
            case 10010: // 窗套
                return true;
            case 22130: // 铺地线条
                return true;
            default:
                // 判断,如果是墙类型家具,则不能在2D状态下创建
                if (DrawRoomScript.drawRoomScript.wallCategorys.Contains(categoryID.ToString()))
                {
                    return true;
                }
                break;
        }
        return false;
    }
    #endregion

    #region 获取当前墙体尺寸使用的贴图的大小，以毫米为单位(OK)
    /// <summary>
    /// 获取当前墙体尺寸使用的贴图的大小，以毫米为单位
    /// </summary>
    /// <param name="_tex"></param>
    /// <returns></returns>
    public void getTextureWidthAndHeightToMillimeter(Texture2D _tex, int imgW, int imgH, int wallHeight, out int widthMM, out int heightMM)
    {
        shareMethods.AddDiagnosisLogStrMessage("getTextureWidthAndHeightToMillimeter");
        // Both outputs default to 700 by 700 mm, which callers get when imgW or imgH is zero and
        // _tex is null. Non-zero explicit image dimensions win over the texture's own size. The
        // scale is 256 pixels per 700 mm, so a 512 by 256 image gives 1400 by 700 mm. A 256 by
        // 1024 image is the one special case: its width stays 700 and its height becomes
        // wallHeight, so it stretches once over the full wall.
        widthMM = 700;
        heightMM = 700;
        if (imgW != 0 && imgH != 0)
        {
            int wS = imgW;
            int hS = imgH;
            if (wS == 256 && hS == 1024)
            {
                widthMM = 700;
                heightMM = wallHeight;
            }
            else
            {
                // The cast truncates: a 300-pixel side gives 300 / 256 * 0.7 * 1000 = 820.3,
                // stored as 820.
                widthMM = (int)((float)wS / 256f * 0.7f * 1000f);
                heightMM = (int)((float)hS / 256f * 0.7f * 1000f);
            }
        }
        else
        {
            // With a zero in imgW or imgH, the texture's pixel size goes through the same two
            // rules. The special-case height is still the wallHeight argument, not the texture
            // height.
            if (_tex != null)
            {
                int wS = _tex.width;
                int hS = _tex.height;
                if (wS == 256 && hS == 1024)
                {
                    widthMM = 700;
                    heightMM = wallHeight;
                }
                else
                {
                    widthMM = (int)((float)wS / 256f * 0.7f * 1000f);
                    heightMM = (int)((float)hS / 256f * 0.7f * 1000f);
                }
            }
        }
    }
    /// <summary>
    /// 获取当前地板使用的贴图的大小，以毫米为单位
    /// </summary>
    /// <param name="_tex"></param>
    /// <returns></returns>
    public void getFloorTextureWidthAndHeightToMillimeter(Texture2D _tex, float width, float height, out int widthMM, out int heightMM)
    {
        shareMethods.AddDiagnosisLogStrMessage("getFloorTextureWidthAndHeightToMillimeter");
        // This uses the same 256 pixels per 700 mm scale as the wall version, but with no 256 by
        // 1024 special case. The texture's pixel size is used when _tex is present; otherwise
        // width and height are treated as pixel counts, so 384 gives 1050 mm. Both branches
        // overwrite the 700 defaults.
        widthMM = 700;
        heightMM = 700;
        if (_tex != null)
        {
            int wS = _tex.width;
            int hS = _tex.height;
            widthMM = (int)((float)wS / 256f * 0.7f * 1000f);
            heightMM = (int)((float)hS / 256f * 0.7f * 1000f);
        }
        else
        {
            widthMM = (int)((float)width / 256f * 0.7f * 1000f);
            heightMM = (int)((float)height / 256f * 0.7f * 1000f);
        }
    }
    #endregion

    #region 通过线条获取当前线条上所有的产品数据(OK)
    /// <summary>
    /// 通过线条获取当前线条上所有的产品数据
    /// </summary>
    /// <param name="cWall"></param>
    /// <returns></returns>
    public static List<RoomProductDto> getRoomProductsByCurrentWall(RoomWallDto cWall)
    {
        // Products are matched by wallGUID against cWall.gUID, and only those with DeleteStatus 0
        // are returned, in RoomProductDtoList order. cWall must be non-null whenever an undeleted
        // product has a wallGUID, since its gUID is read then.
        shareMethods.AddDiagnosisLogStrMessage("getRoomProductsByCurrentWall");
        List<RoomProductDto> ltA = new List<RoomProductDto>();
        if (currentProgramData.RoomProductDtoList != null && currentProgramData.RoomProductDtoList.Count > 0)
        {
            for (int i = 0; i < currentProgramData.RoomProductDtoList.Count; i++)
            {
                if (currentProgramData.RoomProductDtoList[i].DeleteStatus == 0)
                {
                    if (currentProgramData.RoomProductDtoList[i].wallGUID != null && currentProgramData.RoomProductDtoList[i].wallGUID == cWall.gUID)
                    {
                        ltA.Add(currentProgramData.RoomProductDtoList[i]);
                    }
                }
            }
        }
        return ltA;
    }
    #endregion
    #region 刷新3D墙体下的Mesh(OK)
    /// <summary>
    /// 刷新3D墙体下的Mesh
    /// </summary>
    /// <param name="meshGObj"></param>
    /// <param name="texture"></param>
    /// <param name="houseHeight"></param>
    /// <param name="isOld"></param>
    public static void Refresh3DWallMesh(GameObject meshGObj, Texture texture, float houseHeight, bool isOld = false, Products proLocal = null)
    {
        // The tile size starts from the clicked room (ShareMethods.currentClickRoomGUID), not from
        // the wall being refreshed. That room's height, scaled by exceptNum and furnitureScale, is
        // the wallHeight used for a 256 by 1024 texture. With proLocal, the pixel size comes from
        // CSencesController.fnGetTextureWidthHeight, truncated to int, and falls back to the
        // texture's own size when either value is zero.
        shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMesh");
        RoomDto cRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        int texSizeCol, texSizeRow;
        if (proLocal == null)
        {
            shareMethods.getTextureWidthAndHeightToMillimeter(texture as Texture2D, 0, 0, (int)(returnRoomHeight(cRoom) * exceptNum * furnitureScale), out texSizeCol, out texSizeRow);
        }
        else
        {
            double wS = 0;
            double hS = 0;
            CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out wS, out hS);
            shareMethods.getTextureWidthAndHeightToMillimeter(texture as Texture2D, (int)wS, (int)hS, (int)(returnRoomHeight(cRoom) * exceptNum * furnitureScale), out texSizeCol, out texSizeRow);
        }

        // wallD starts as a fresh RoomWallDto and is replaced only for the two tags below. For any
        // other tag, only the UVs are rewritten and no data is touched.
        RoomWallDto wallD = new RoomWallDto();
        if (meshGObj.CompareTag("yaoxianfenqu"))
        {
            shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMesh 11");
            // For yaoxianfenqu objects, the stored WallTex.TexSize overrides the computed size. A
            // saved "800_400" tiles every 800 along the wall and every 400 up it. TexSize must
            // hold two integers.
            YaoXianDto yaoxianfenqu = meshGObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
            string[] texSize = yaoxianfenqu.WallTex.TexSize.Split('_');
            texSizeCol = int.Parse(texSize[0]);
            texSizeRow = int.Parse(texSize[1]);
            wallD = GetWallDataByGUID(yaoxianfenqu.WallGUID);
        }
        else if (meshGObj.CompareTag("Wall"))
        {
            shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMesh 22");
            // Wall meshes are children of an object named by the wall GUID. A mesh name containing
            // "A" selects side A; otherwise a name containing "B" selects side B. Because "A" is
            // tested first, a name containing both letters is treated as side A.
            wallD = GetWallDataByGUID(meshGObj.transform.parent.name);
            if (meshGObj.name.Contains("A"))
            {
                if (wallD.WallMeshATex.ProductID != null && wallD.WallMeshATex.ProductID != "")
                {
                    if (proLocal == null)
                    {
                        proLocal = CSencesController.Instance.fnGetProducts(wallD.WallMeshATex.ProductID);
                    }
                    // A side whose product sorts as defaultQiangZhuanID is forced to 600 by 300,
                    // replacing the derived size. proLocal is fetched from the side's current
                    // ProductID only when the caller passed none, so a caller-supplied proLocal
                    // takes priority. It must resolve to a non-null product here.
                    if(proLocal.proSort == ProduceSortList.defaultQiangZhuanID)
                    {
                        texSizeCol = 600;
                        texSizeRow = 300;
                    }
                }

                // With isOld, the stored TexSize is left alone and the computed size is used only
                // for this UV pass.
                if (!isOld)
                {
                    wallD.WallMeshATex.TexSize = texSizeCol.ToString() + "_" + texSizeRow.ToString();
                }

                // After sizing, the side's texture record is linked to the wall, given a new GUID
                // if it has none, and its ProductID is reset from WallmeshATextureID when that is
                // set. The ProductID used for sizing above is the value from before this reset.
                wallD.WallMeshATex.ParentGUID = wallD.gUID;
                // 如果没有GUID,重新创建
                if (wallD.WallMeshATex.GUID == null || wallD.WallMeshATex.GUID == "")
                {
                    wallD.WallMeshATex.GUID = Guid.NewGuid().ToString();
                }
                // 重置ProductID
                if (wallD.WallmeshATextureID != null && wallD.WallmeshATextureID != "")
                {
                    wallD.WallMeshATex.ProductID = wallD.WallmeshATextureID;
                }
            }
            else if (meshGObj.name.Contains("B"))
            {
                // Side B repeats the side A steps with the B fields.
                if (wallD.WallMeshBTex.ProductID != null && wallD.WallMeshBTex.ProductID != "")
                {
                    if (proLocal == null)
                    {
                        proLocal = CSencesController.Instance.fnGetProducts(wallD.WallMeshBTex.ProductID);
                    }
                    if (proLocal.proSort == ProduceSortList.defaultQiangZhuanID)
                    {
                        texSizeCol = 600;
                        texSizeRow = 300;
                    }
                }

                if (!isOld)
                {
                    wallD.WallMeshBTex.TexSize = texSizeCol.ToString() + "_" + texSizeRow.ToString();
                }

                wallD.WallMeshBTex.ParentGUID = wallD.gUID;
                // 如果没有GUID,重新创建
                if (wallD.WallMeshBTex.GUID == null || wallD.WallMeshBTex.GUID == "")
                {
                    wallD.WallMeshBTex.GUID = Guid.NewGuid().ToString();
                }
                // 重置ProductID
                if (wallD.WallmeshBTextureID != null && wallD.WallmeshBTextureID != "")
                {
                    wallD.WallMeshBTex.ProductID = wallD.WallmeshBTextureID;
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMesh 33");
        // Vertices 0 and 1 define the wall's base line, so the mesh needs at least two vertices.
        // Both are flattened to y = 0, and their distance, scaled by exceptNum and furnitureScale,
        // is the wall length Distance. Distance2 is houseHeight scaled the same way. row and col
        // are tile repeat counts: a Distance of 3500 against a 700 tile width gives 5 repeats
        // along u.
        MeshFilter mF = meshGObj.GetComponent<MeshFilter>();
        Vector3[] verticesObj = mF.mesh.vertices;
        Vector2[] uvsObj = new Vector2[mF.mesh.vertices.Length];

        Vector3 Pos1 = mF.mesh.vertices[0];
        Vector3 Pos2 = mF.mesh.vertices[1];
        Pos1 = new Vector3(Pos1.x, 0, Pos1.z);
        Pos2 = new Vector3(Pos2.x, 0, Pos2.z);
        float Distance = Vector3.Distance(Pos1, Pos2) * exceptNum * furnitureScale;
        float Distance2 = houseHeight * exceptNum * furnitureScale;

        float row = Distance / texSizeCol;
        float col = Distance2 / texSizeRow;

        // Each vertex's u is its horizontal distance from Pos1 and its v is its height. Because
        // the distance is unsigned, vertices at equal distance on either side of Pos1 map to the
        // same u.
        for (int i = 0; i < verticesObj.Length; i++)
        {
            uvsObj[i] = new Vector2(Vector3.Distance(Pos1, new Vector3(verticesObj[i].x, 0, verticesObj[i].z)), verticesObj[i].y);
        }
        // The UVs are shifted so the smallest u and v become 0, divided by their largest values so
        // they span 0..1, then multiplied by row and col. The full u range therefore maps to
        // exactly row repeats, taken from the base line between vertices 0 and 1, and the full v
        // range to col repeats, taken from houseHeight.
        float minValue_x = uvsObj[0].x;
        float minValue_y = uvsObj[0].y;
        for (int i = 0; i < uvsObj.Length; i++)
        {
            if (uvsObj[i].x < minValue_x)
            {
                minValue_x = uvsObj[i].x;
            }
            if (uvsObj[i].y < minValue_y)
            {
                minValue_y = uvsObj[i].y;
            }
        }

        for (int i = 0; i < uvsObj.Length; i++)
        {
            uvsObj[i] = new Vector2(uvsObj[i].x - minValue_x, uvsObj[i].y - minValue_y);
        }

        float maxValue_x = uvsObj[0].x;
        float maxValue_y = uvsObj[0].y;
        for (int i = 0; i < uvsObj.Length; i++)
        {
            if (uvsObj[i].x > maxValue_x)
            {
                maxValue_x = uvsObj[i].x;
            }
            if (uvsObj[i].y > maxValue_y)
            {
                maxValue_y = uvsObj[i].y;
            }
        }
        for (int i = 0; i < uvsObj.Length; i++)
        {
            uvsObj[i] = new Vector2(uvsObj[i].x / (maxValue_x) * row, uvsObj[i].y / (maxValue_y) * col);
        }
        // DrawMesh rebuilds the mesh from the same vertices and triangles with the new UVs, and
        // the result replaces the filter's mesh.
        mF.mesh = DrawMesh(mF.mesh.vertices, uvsObj, mF.mesh.triangles);
        shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMesh end");
    }
    #endregion

    #region 根据GameObject物体计算出它的大小,然后刷新它的Mesh(OK)
    /// <summary>
    /// 根据GameObject物体计算出它的大小,然后刷新它的Mesh
    /// </summary>
    /// <param name="meshGObj"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public static void Refresh3DWallMeshBaseLWSGX(GameObject meshGObj, float width, float height)
    {
        // Handles products whose meshes sit two levels below an object named by the product GUID.
        // The tile width and height are supplied by the caller instead of derived from a texture.
        shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMeshBaseLWSGX");
        ///刷新立墙石膏线需要的变量,这边要求贴图在地面尺寸上要等比例缩放//原尺寸realSize，现尺寸originalSize
        float scaleValue_X = 1;
        float scaleValue_Z = 1;

        // When the product's realSize differs from its originalSize, the first and third fields of
        // each give the x and z stretch factors. A realSize "2000_100_500" against an originalSize
        // "1000_100_500" doubles the x extent, so the texture repeats twice as often along x
        // instead of stretching. When rpd is null, both factors stay 1.
        RoomProductDto rpd = ShareMethods.GetProductDataByGUID(meshGObj.transform.parent.parent.name);//根物体下
        if (rpd != null)
        {
            //刷新tex参数
            string[] st = rpd.realSize.Split('_');
            string[] ost = rpd.originalSize.Split('_');

            if (rpd.realSize != rpd.originalSize)//如果尺寸发生了变化
            {
                scaleValue_X = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(st[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(ost[0]);
                scaleValue_Z = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(st[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(ost[2]);
            }
        }

        MeshFilter mf = meshGObj.GetComponent<MeshFilter>();

        float maxXDistance = 0;
        float maxZDistance = 0;

        // Every vertex pair is compared, so maxXDistance and maxZDistance end as the mesh's full x
        // and z extents in local units, that is, max minus min along each axis.
        foreach (var v in mf.mesh.vertices)
        {
            shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMeshBaseLWSGX v =" + v.ToString());
            foreach (var j in mf.mesh.vertices)
            {
                if (Mathf.Abs(v.x - j.x) > maxXDistance)
                {
                    maxXDistance = Mathf.Abs(v.x - j.x);
                }
                if (Mathf.Abs(v.z - j.z) > maxZDistance)
                {
                    maxZDistance = Mathf.Abs(v.z - j.z);
                }
            }
        }

        //先要保证真实感
        maxXDistance = maxXDistance * exceptNum * furnitureScale * scaleValue_X;
        maxZDistance = maxZDistance * exceptNum * furnitureScale * scaleValue_Z;

        //把Mesh中的顶点位置比例与现实对应起来
        Vector3[] verticesObj = mf.mesh.vertices;
        Vector2[] uvsObj = new Vector2[mf.mesh.vertices.Length];

        // row and col are repeat counts: a real x extent of 1200 with a width of 600 gives 2
        // repeats across the mesh.
        float row = maxXDistance / width;//列
        float col = maxZDistance / height;//行

        // The UVs are a top-down projection: x becomes u, z becomes v, and y is ignored. They are
        // then shifted to zero, divided by the maximum and multiplied by the repeat counts, as in
        // Refresh3DWallMesh.
        for (int i = 0; i < verticesObj.Length; i++)
        {
            uvsObj[i] = new Vector2(verticesObj[i].x, verticesObj[i].z);
        }
        float minValue_x = uvsObj[0].x;
        float minValue_y = uvsObj[0].y;

        float maxValue_x = uvsObj[0].x;
        float maxValue_y = uvsObj[0].y;
        for (int i = 0; i < uvsObj.Length; i++)
        {
            if (uvsObj[i].x < minValue_x)
            {
                minValue_x = uvsObj[i].x;
            }
            if (uvsObj[i].y < minValue_y)
            {
                minValue_y = uvsObj[i].y;
            }
        }
        for (int i = 0; i < uvsObj.Length; i++)
        {
            uvsObj[i] = new Vector2(uvsObj[i].x - minValue_x, uvsObj[i].y - minValue_y);
        }

        maxValue_x = uvsObj[0].x;
        maxValue_y = uvsObj[0].y;
        for (int i = 0; i < uvsObj.Length; i++)
        {
            if (uvsObj[i].x > maxValue_x)
            {
                maxValue_x = uvsObj[i].x;
            }
            if (uvsObj[i].y > maxValue_y)
            {
                maxValue_y = uvsObj[i].y;
            }
        }
            for (int i = 0; i < uvsObj.Length; i++)
            {
                uvsObj[i] = new Vector2(uvsObj[i].x / (maxValue_x) * row, uvsObj[i].y / (maxValue_y) * col);
            }
        // The rebuilt mesh replaces the filter's mesh; no product data is written here.
        mf.mesh = DrawMesh(mf.mesh.vertices, uvsObj, mf.mesh.triangles);

    }
    #endregion

    #region 根据GameObject物体计算出它的大小,然后刷新它的Mesh(SGX)
    /// <summary>
    /// 根据GameObject物体计算出它的大小,然后刷新它的Mesh(SGX)
    /// </summary>
    /// <param name="meshGObj"></param>
    /// <param name="texture"></param>
    /// <param name="proLocal"></param>
    /// <param name="tempProDto"></param>
    public static void Refresh3DWallMeshSGX(GameObject meshGObj, Texture texture, Products proLocal,Products tempProDto)
    {
        // Sizes the tile as Refresh3DWallMesh does, records a TexSize on the product's
        // ProductFloor, and lays out UVs by the same top-down projection as
        // Refresh3DWallMeshBaseLWSGX, but without the realSize stretch factors.
        shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMeshSGX");
        RoomDto cRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        int texSizeCol, texSizeRow;
        if (proLocal == null)
        {
            shareMethods.getTextureWidthAndHeightToMillimeter(texture as Texture2D, 0, 0, (int)(returnRoomHeight(cRoom) * exceptNum * furnitureScale), out texSizeCol, out texSizeRow);
        }
        else
        {
            double wS = 0;
            double hS = 0;
            CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out wS, out hS);
            shareMethods.getTextureWidthAndHeightToMillimeter(texture as Texture2D, (int)wS, (int)hS, (int)(returnRoomHeight(cRoom) * exceptNum * furnitureScale), out texSizeCol, out texSizeRow);
        }

        // The product is the object two levels above the mesh; prod and its ProductFloor must be
        // non-null. An empty TexSize is seeded from the computed size first, so the rules below
        // only overwrite it in particular cases.
        RoomProductDto prod = GetProductDataByGUID(meshGObj.transform.parent.parent.name);
        //不同墙都创建一个初始值TexSize
        if (prod.ProductFloor.TexSize == null || prod.ProductFloor.TexSize.Length < 1)
        {
            prod.ProductFloor.TexSize = texSizeCol.ToString() + "_" + texSizeRow.ToString();
        }

        //目前脚本设置之前强装材质默认TexSize600_300的赋值只能针对刚进来的模型，之后改变值无法满足强装材质，此处判断以处理后隔断逻辑
        if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhuanID && !DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram &&tempProDto==null)
        {
            // The rules that follow apply only when proLocal is set and isNewAndProgram is false.
            // A defaultQiangZhuanID product gets "600_300" when tempProDto is absent or sorts as
            // defaultQiangZhiID. A defaultQiangZhiID product gets the computed size when
            // tempProDto is absent or sorts as either of those two. Any other combination keeps
            // the stored TexSize. The UV pass below always uses the computed texSizeCol and
            // texSizeRow, not this stored value.
            prod.ProductFloor.TexSize = "600_300";
        }
        if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhuanID && !DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram && tempProDto != null&&tempProDto.proSort== ProduceSortList.defaultQiangZhiID)
        {
            prod.ProductFloor.TexSize = "600_300";
        }

        if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhiID && !DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram && tempProDto == null)
        {
            prod.ProductFloor.TexSize = texSizeCol.ToString() + "_" + texSizeRow.ToString();
        }
        if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhiID && !DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram && tempProDto != null && tempProDto.proSort == ProduceSortList.defaultQiangZhuanID)
        {
            prod.ProductFloor.TexSize = texSizeCol.ToString() + "_" + texSizeRow.ToString();
        }
        if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhiID && !DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram && tempProDto != null && tempProDto.proSort == ProduceSortList.defaultQiangZhiID)
        {
            prod.ProductFloor.TexSize = texSizeCol.ToString() + "_" + texSizeRow.ToString();
        }

        MeshFilter mF = meshGObj.GetComponent<MeshFilter>();

        float maxXDistance = 0;
        float maxZDistance = 0;

        // The extents come from all vertex pairs, as in Refresh3DWallMeshBaseLWSGX, and are scaled
        // only by exceptNum and furnitureScale.
        foreach (var v in mF.mesh.vertices)
        {
            shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMeshSGX v = " + v.ToString());
            foreach (var j in mF.mesh.vertices)
            {
                if (Mathf.Abs(v.x - j.x) > maxXDistance)
                {
                    maxXDistance = Mathf.Abs(v.x - j.x);
                }
                if (Mathf.Abs(v.z - j.z) > maxZDistance)
                {
                    maxZDistance = Mathf.Abs(v.z - j.z);
                }
            }
        }

        //先要保证真实感
        maxXDistance = maxXDistance * exceptNum * furnitureScale;
        maxZDistance = maxZDistance * exceptNum * furnitureScale;

        //把Mesh中的顶点位置比例与现实对应起来
        Vector3[] verticesObj = mF.mesh.vertices;
        Vector2[] uvsObj = new Vector2[mF.mesh.vertices.Length];

        // The divisors are the computed tile size: a real x extent of 1400 with a 700 tile gives 2
        // repeats along u.
        float row = maxXDistance / texSizeCol;//列
        float col = maxZDistance / texSizeRow;//行

        //设置uv
        for (int i = 0; i < verticesObj.Length; i++)
        {
            uvsObj[i] = new Vector2(verticesObj[i].x, verticesObj[i].z);
        }
        float minValue_x = uvsObj[0].x;
        float minValue_y = uvsObj[0].y;

        float maxValue_x = uvsObj[0].x;
        float maxValue_y = uvsObj[0].y;
        //算出最小的x,y
        for (int i = 0; i < uvsObj.Length; i++)
        {
            if (uvsObj[i].x < minValue_x)
            {
                minValue_x = uvsObj[i].x;
            }
            if (uvsObj[i].y < minValue_y)
            {
                minValue_y = uvsObj[i].y;
            }
        }
        //第一次纠偏
        for (int i = 0; i < uvsObj.Length; i++)
        {
            // Shifting first makes the minimum 0, so the later division by the maximum maps the
            // whole range to 0..1 before scaling by row and col.
            uvsObj[i] = new Vector2(uvsObj[i].x - minValue_x, uvsObj[i].y - minValue_y);
        }

        maxValue_x = uvsObj[0].x;
        maxValue_y = uvsObj[0].y;
        //算出最大的x,y
        for (int i = 0; i < uvsObj.Length; i++)
        {
            if (uvsObj[i].x > maxValue_x)
            {
                maxValue_x = uvsObj[i].x;
            }
            if (uvsObj[i].y > maxValue_y)
            {
                maxValue_y = uvsObj[i].y;
            }
        }

        for (int i = 0; i < uvsObj.Length; i++)
        {
            uvsObj[i] = new Vector2(uvsObj[i].x / (maxValue_x) * row, uvsObj[i].y / (maxValue_y) * col);
        }
        // The rebuilt mesh keeps the original vertices and triangles and takes only the new UVs.
        mF.mesh = DrawMesh(mF.mesh.vertices, uvsObj, mF.mesh.triangles);
    }
    #endregion
}
