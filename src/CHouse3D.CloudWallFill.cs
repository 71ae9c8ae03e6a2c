/*
 * Fills a CloudRenderResult with the wall part of a cloud-render scene. This covers wall segments
 * with plan coordinates, length, height, thickness, texture transforms, custom images and door,
 * window and hole lists, plus TiJiaoXian and DingXian strips, wall border polylines and YaoXian
 * bands. AddCloudRenderResultWall is the main path: it picks the wall's mesh faces and gets
 * WallMeshInfo, a texture product ID and the face side from
 * GetWallMeshInfoAndTiJiaoXianDingXianData. It then calls SetCloudrenderResultYaoXianData, which
 * uses GetYaoXianPoint and GetTexDtoData, and appends the wall last. Stored lengths become scene
 * values by dividing by ShareMethods.exceptNum, and YaoXian values are also divided by
 * ShareMethods.furnitureScale. Results depend on shared state read on every call: the app mode,
 * the static homeModeWallStatus, ProviderVersion and HouseUsedCustomImage; cloudRender.Walls must
 * exist before either Add method runs.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 云渲染所要生成的json的核心脚本
/// </summary>
public partial class CHouse3D : MonoBehaviour {
    /// <summary>
    /// 添加与墙关联在一起的墙体集合数据
    /// </summary>
    private void addCloudrenderResultFillWallTiJiaoXianDingXian(CloudRenderResult cloudRender,RoomWallDto _roomWall) {
        // Side A is checked first and side B second, so when both faces carry a valid positive
        // product ID, B's ID and height overwrite A's. At most one TiJiaoXian entry and one
        // DingXian entry are produced per call.
        bool hasTiJiaoXian = false;
        int productID = 0;
        double tiJiaoXianHeight = 0;

        bool hasDingXian = false;
        int dingXianProductID = 0;
        double dingXianHeight = 0;

        //设置体脚线与踢脚线数据
        if (!string.IsNullOrEmpty(_roomWall.WallMeshATiJiaoXianID) && int.TryParse(_roomWall.WallMeshATiJiaoXianID, out productID) && productID > 0) {
            hasTiJiaoXian = true;
            // The stored height is divided by exceptNum, the same divisor used for the vertex
            // coordinates below, so height and points share one unit.
            tiJiaoXianHeight = _roomWall.WallMeshATiJiaoXianHeight / ShareMethods.exceptNum;
        }
        // B is parsed into its own variable because a failed int.TryParse writes 0 to its out
        // argument; parsing straight into productID would wipe an ID already taken from side A.
        int productIDB = 0;
        if (!string.IsNullOrEmpty(_roomWall.WallMeshBTiJiaoXianID) && int.TryParse(_roomWall.WallMeshBTiJiaoXianID, out productIDB) && productIDB > 0) {
            hasTiJiaoXian = true;
            productID = productIDB;
            tiJiaoXianHeight = _roomWall.WallMeshBTiJiaoXianHeight / ShareMethods.exceptNum;
        }
        // In HomeMode, any positive homeModeWallStatus suppresses the DingXian entirely, whatever
        // IDs the wall stores.
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode && homeModeWallStatus > 0) {
            hasDingXian = false;
        } else {
            if (!string.IsNullOrEmpty(_roomWall.WallMeshADingXianID) && int.TryParse(_roomWall.WallMeshADingXianID, out dingXianProductID) && dingXianProductID > 0) {
                hasDingXian = true;
                dingXianHeight = _roomWall.WallMeshADingXianHeight / ShareMethods.exceptNum;
            }
            // Same separate-variable pattern as for the TiJiaoXian, so a bad B string keeps side
            // A's DingXian ID.
            int dingXianProductIDB = 0;
            if (!string.IsNullOrEmpty(_roomWall.WallMeshBDingXianID) && int.TryParse(_roomWall.WallMeshBDingXianID, out dingXianProductIDB) && dingXianProductIDB > 0) {
                hasDingXian = true;
                dingXianProductID = dingXianProductIDB;
                dingXianHeight = _roomWall.WallMeshBDingXianHeight / ShareMethods.exceptNum;
            }
        }
        // The list is created on first use, so repeated calls for different walls append into one
        // shared list on the result.
        if (cloudRender.zhuZiTiJiaoXianAndDingXians == null) {
            cloudRender.zhuZiTiJiaoXianAndDingXians = new List<CloudRenderTiJiaoXianAndDingXianDto>();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct 1", false);
        if (hasTiJiaoXian) {
            // The DingXian branch below makes the identical lookup under GlobalObject.lines by the
            // wall's gUID, so both entries read vertices from the same object. They differ only in
            // texture, height and the Y given to each point.
            GameObject wallTiJiaoXian = ShareMethods.GetSubGameObjectBySubName(GlobalObject.lines, _roomWall.gUID);
            if (wallTiJiaoXian != null && wallTiJiaoXian.GetComponent<MeshFilter>() != null) {
                MeshFilter meshFilter = wallTiJiaoXian.GetComponent<MeshFilter>();
                // Only the TiJiaoXian fields of this DTO are filled; a wall with both strips
                // yields two separate DTOs, one per kind.
                CloudRenderTiJiaoXianAndDingXianDto da = new CloudRenderTiJiaoXianAndDingXianDto();
                da.TiJiaoXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(productID.ToString());
                da.TiJiaoXianHeight = tiJiaoXianHeight;
                da.TiJiaoXianPoints = new List<CloudRenderPointDto>();
                // Mesh x maps to output X and mesh y to output Z, both divided by exceptNum, while
                // Y is pinned to 0. For example, a vertex x of 3 × exceptNum becomes X = 3.
                Vector3[] vs = meshFilter.mesh.vertices;
                foreach (Vector3 v in vs) {
                    CloudRenderPointDto p = new CloudRenderPointDto();
                    p.X = v.x / ShareMethods.exceptNum;
                    p.Y = 0;
                    p.Z = v.y / ShareMethods.exceptNum;
                    da.TiJiaoXianPoints.Add(p);
                }
                cloudRender.zhuZiTiJiaoXianAndDingXians.Add(da);
            }
        }

        if (hasDingXian) {
            GameObject wallDingXian = ShareMethods.GetSubGameObjectBySubName(GlobalObject.lines, _roomWall.gUID);
            if (wallDingXian != null && wallDingXian.GetComponent<MeshFilter>() != null) {
                MeshFilter meshFilter = wallDingXian.GetComponent<MeshFilter>();
                CloudRenderTiJiaoXianAndDingXianDto da = new CloudRenderTiJiaoXianAndDingXianDto();
                da.DingXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(dingXianProductID.ToString());
                da.DingXianHeight = dingXianHeight;
                da.DingXianPoints = new List<CloudRenderPointDto>();
                Vector3[] vs = meshFilter.mesh.vertices;
                foreach (Vector3 v in vs) {
                    CloudRenderPointDto p = new CloudRenderPointDto();
                    p.X = v.x / ShareMethods.exceptNum;
                    // Y sits half the DingXian height below the room height returned for a null
                    // room. For a room height of 2.8 and a DingXian height of 0.1, Y = 2.8 − 0.05
                    // = 2.75.
                    p.Y = ShareMethods.returnRoomHeight(null) - dingXianHeight / 2f;
                    p.Z = v.y / ShareMethods.exceptNum;
                    da.DingXianPoints.Add(p);
                }
                cloudRender.zhuZiTiJiaoXianAndDingXians.Add(da);
            }
        }
    }

    /// <summary>
    /// 设置墙裙样式的墙体腰线数据
    /// </summary>
    private void addCloudrenderResultFillWallBorder(CloudRenderResult cloudRender, RoomWallDto _roomWall) {
        // A null result exits before anything is created. A null wall exits only after wallBorders
        // has been created, so the list exists after any call with a non-null result.
        if (cloudRender == null) {
            return;
        }
        if (cloudRender.wallBorders == null) {
            cloudRender.wallBorders = new List<CloudRenderWallBorderDto>();
        }
        if (_roomWall == null) {
            return;
        }
        //添加腰线
        ShareMethods.shareMethods.AddLogStrMessage("addCloudrenderResultFillWallBorder 111 ", false);
        // The wall's scene object is resolved from its gUID; without it no border data can be
        // read, so nothing is added.
        GameObject wallParent = ShareMethods.getWallObjectByGUID(_roomWall.gUID);
        if (wallParent == null) {
            return;
        }
        //首先要检验工况                
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode && CHouse3D.homeModeWallStatus == 2) {
            //家装mode下的墙体样式+拆墙式，会发生镜像，且手动控制了ab墙是否存在--这种情况下不需要上传腰线
            ShareMethods.shareMethods.AddLogStrMessage("addCloudrenderResultFillWallBorder 222 ", false);
            // Both face children are looked up by fixed names; if either is missing, the skip test
            // below cannot pass and the borders are exported.
            GameObject hasMeshAObj = ShareMethods.GetSubGameObjectBySubName(wallParent, "wallmesh_a");
            GameObject hasMeshBObj = ShareMethods.GetSubGameObjectBySubName(wallParent, "wallmesh_b");
            // Borders are skipped only when both faces exist, both are hidden and the wall is at
            // full height or taller. A lowered wall (Y scale below 1) still exports its borders
            // even with both faces hidden.
            if (hasMeshAObj != null && hasMeshAObj.activeSelf == false && hasMeshBObj != null && hasMeshBObj.activeSelf == false && wallParent.transform.localScale.y>=1) {
                return;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("addCloudrenderResultFillWallBorder 333 ", false);
        // Border polylines come from ConsolidationMeshScript.borderV3; each inner list becomes one
        // CloudRenderWallBorderDto tagged with the wall GUID.
        GameObject consolidationMesh = ShareMethods.GetSubGameObjectBySubName(wallParent, "ConsolidationMesh");
        if (consolidationMesh != null) {
            ConsolidationMeshScript con = consolidationMesh.GetComponent<ConsolidationMeshScript>();
            if (con != null && con.borderV3 != null && con.borderV3.Count > 0) {
                ShareMethods.shareMethods.AddLogStrMessage("addCloudrenderResultFillWallBorder 444 ", false);
                foreach (List<Vector3> ls in con.borderV3) {
                    CloudRenderWallBorderDto wallBorderDto = new CloudRenderWallBorderDto();
                    wallBorderDto.wallGUID = _roomWall.gUID;
                    wallBorderDto.isCreated = 0;
                    wallBorderDto.points = new List<CloudRenderPointDto>();
                    foreach (Vector3 v in ls) {
                        CloudRenderPointDto p = new CloudRenderPointDto();
                        // X and Z are copied as borderV3 stores them. Only Y is multiplied by the
                        // wall's Y scale so the border follows a lowered wall; for example, y =
                        // 2.0 at scale 0.5 gives 1.0.
                        p.X = v.x;
                        p.Y = v.y * wallParent.transform.localScale.y;
                        p.Z = v.z;
                        wallBorderDto.points.Add(p);
                    }
                    cloudRender.wallBorders.Add(wallBorderDto);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("addCloudrenderResultFillWallBorder end ", false);
    }

    /// <summary>
    /// 云渲染所需的新增一般墙体方法
    /// </summary>
    private void AddCloudRenderResultFillWall(CloudRenderResult cloudRender, WallMeshInfo wmiA, WallMeshInfo wmiB, int addType) {
        // Builds a plain wall from two WallMeshInfo outlines with no GUID, thickness, texture or
        // openings. It only needs their points arrays to hold at least three entries.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultFillWall start", false);
        CloudRenderWallDto wallData = new CloudRenderWallDto();
        //ab同时添加时，找A和B时反的
        if (addType == 1) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultFillWall 1", false);
            // With addType 1, the segment runs from B's point 0 to A's point 1; any other value
            // runs from A's point 0 to B's point 1. Plan coordinates use x and z, so BeginY and
            // EndY hold z values.
            wallData.BeginX = wmiB.points[0].x;
            wallData.BeginY = wmiB.points[0].z;
            wallData.EndX = wmiA.points[1].x;
            wallData.EndY = wmiA.points[1].z;
            wallData.WallLength = Vector3.Distance(wmiB.points[0], wmiA.points[1]);
            // The height is always the distance between A's points 1 and 2 in both branches.
            wallData.WallHigh = Vector3.Distance(wmiA.points[1], wmiA.points[2]);
        } else {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultFillWall 2", false);
            wallData.BeginX = wmiA.points[0].x;
            wallData.BeginY = wmiA.points[0].z;
            wallData.EndX = wmiB.points[1].x;
            wallData.EndY = wmiB.points[1].z;
            wallData.WallLength = Vector3.Distance(wmiA.points[0], wmiB.points[1]);
            wallData.WallHigh = Vector3.Distance(wmiA.points[1], wmiA.points[2]);
        }
        // Every opening list is created empty, so consumers see empty lists rather than null for
        // these fill walls.
        wallData.WallTextureID = longZeroNum;
        wallData.Doors = new List<CloudRenderProductDto>();
        wallData.Windows = new List<CloudRenderProductDto>();
        wallData.Holes = new List<CloudRenderProductDto>();
        wallData.YaoXians = new List<CloudRenderYaoXianDto>();
        cloudRender.Walls.Add(wallData);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultFillWall end", false);
    }

    /// <summary>
    /// 云渲染所需的新增一般墙体方法
    /// </summary>
    private void AddCloudRenderResultWall(CloudRenderResult cloudRender, RoomDto _room, RoomWallDto _roomWall, GameObject _roomWallGobj, int addWallMeshType) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultWall start", false);
        // The faces are found as fixed-name children of the wall object; which one must exist
        // depends on ProviderVersion below.
        GameObject wallMeshA = ShareMethods.GetSubGameObjectBySubName(_roomWallGobj, "wallmesh_a");
        GameObject wallMeshB = ShareMethods.GetSubGameObjectBySubName(_roomWallGobj, "wallmesh_b");
        //墙mesh在长宽高固定的情况下才能只导出单个
        if (ShareMethods.currentProgramData.ProviderVersion==1) {
            // ProviderVersion 1 requires both faces. Any other version accepts A alone, in which
            // case wallMeshB is null for the room lookup and helper calls below.
            if (wallMeshA == null || wallMeshB == null) {
                return;
            }
        } else {
            if (wallMeshA == null) {
                return;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultWall 1", false);
        // Each face is mapped to the room it lies in; either result may be null and is checked
        // before use.
        RoomDto roomA = ShareMethods.GetWallMeshInRoom(_roomWall, wallMeshA);
        RoomDto roomB = ShareMethods.GetWallMeshInRoom(_roomWall, wallMeshB);
        CloudRenderWallDto wallData = new CloudRenderWallDto();
        // A HomeMode wall whose two faces lie in different rooms gets thickness/100. Every other
        // wall gets thickness×2/100 − 0.001, so a stored 12 gives 0.12 or 0.239.
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode && roomA!=null && roomB!=null && roomA.gUID != roomB.gUID) {
            wallData.wallThickness = _roomWall.thickness / 100d;
        } else {
            wallData.wallThickness = _roomWall.thickness * 2d / 100d - 0.001f;
        }
        wallData.wallGUID = _roomWall.gUID;
        //用于计算yaoxian的数据
        WallMeshInfo wmi = null;
        //用于获取tex数据
        long useTexWallProductDto = 0;
        // isMeshA starts true but is always overwritten by the helper's out parameter; it decides
        // which face's texture and YaoXian items are used.
        bool isMeshA = true;
        // addWallMeshType 1 passes only room A, 2 passes only room B, and any other value passes
        // both.
        if (addWallMeshType == 1) {
            GetWallMeshInfoAndTiJiaoXianDingXianData(roomA, null, _room, _roomWall, wallData, wallMeshA, wallMeshB, out wmi, out useTexWallProductDto, out isMeshA);
        } else if (addWallMeshType == 2) {
            GetWallMeshInfoAndTiJiaoXianDingXianData(null, roomB, _room, _roomWall, wallData, wallMeshA, wallMeshB, out wmi, out useTexWallProductDto, out isMeshA);
        } else {
            GetWallMeshInfoAndTiJiaoXianDingXianData(roomA, roomB, _room, _roomWall, wallData, wallMeshA, wallMeshB, out wmi, out useTexWallProductDto, out isMeshA);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultWall 2", false);

        //作画引擎对弧形墙的特殊处理
        GaiaDrawingEnginee.GaiaWall targetWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_roomWall.gUID);
        // Despite its name, this flag gates the YaoXian export for whichever face is being
        // written; only the HomeMode branches below clear it.
        bool isWallMeshAAvilable = true;
        // Arc walls take their shape from the drawing engine's arc points and never read wmi, so a
        // null wmi does not drop them. Begin, End and WallLength stay unset for them.
        if (targetWall != null && targetWall.isArcWall == true) {
            wallData.isArcWall = true;
            wallData.arcPointList = new List<CloudRenderPointDto>();
            // Point Y takes the source z and point Z takes the source y, the reverse of the plan
            // mapping used elsewhere; all values are divided by exceptNum.
            foreach (Vector3 v in targetWall.unityArcPoints) {
                CloudRenderPointDto point = new CloudRenderPointDto();
                point.X = v.x / ShareMethods.exceptNum;
                point.Y = v.z / ShareMethods.exceptNum;
                point.Z = v.y / ShareMethods.exceptNum;
                wallData.arcPointList.Add(point);
            }
            // The arc wall's height is the room height, scaled by the wall object's Y scale in
            // HomeMode.
            wallData.WallHigh = ShareMethods.returnRoomHeight(_room);
            //处于家装墙体模式时
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode) {
                wallData.WallHigh *= _roomWallGobj.transform.localScale.y;
            }
        } else {
            // A straight wall without mesh info is not exported at all, including its openings.
            if (wmi == null) {
                return;
            }
            // The segment runs from outline point 3 to point 2 in the x–z plane, and its length is
            // the distance between those two points.
            wallData.BeginX = wmi.points[3].x;
            wallData.BeginY = wmi.points[3].z;
            wallData.EndX = wmi.points[2].x;
            wallData.EndY = wmi.points[2].z;
            wallData.WallLength = Vector3.Distance(wmi.points[3], wmi.points[2]);
            //处于家装墙体模式时
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode) {
                // In HomeMode the outline height is scaled by the wall object's Y scale; for
                // example, 2.8 × 0.4 gives 1.12.
                wallData.WallHigh = Vector3.Distance(wmi.points[1], wmi.points[2]) * _roomWallGobj.transform.localScale.y;
                // With status 2, a hidden face of the requested side is still exported so its
                // openings remain, but with a 0.001 height and no YaoXian bands.
                if (CHouse3D.homeModeWallStatus == 2) {
                    if (addWallMeshType == 1 && wallMeshA != null && wallMeshA.activeSelf == false) {
                        isWallMeshAAvilable = false;
                        wallData.WallHigh = 0.001f;
                    }
                    if (addWallMeshType == 2 && wallMeshB != null && wallMeshB.activeSelf == false) {
                        isWallMeshAAvilable = false;
                        wallData.WallHigh = 0.001f;
                    }
                } else {
                    //在墙体样式状态下且墙体高度小于1时不导出该墙的数据
                    if (CHouse3D.homeModeWallStatus == 1 && _roomWallGobj.transform.localScale.y < 1) {
                        // With status 1 and a lowered wall, the YaoXian bands are skipped while
                        // the scaled height is kept.
                        isWallMeshAAvilable = false;
                    }
                }
            } else {
                wallData.WallHigh = Vector3.Distance(wmi.points[1], wmi.points[2]);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultWall 3", false);
        //设置yaoxian相关的数据
        if (isWallMeshAAvilable) {
            // Runs before the texture and opening steps and may lower WallHigh to the lowest
            // band's floor margin, so the wall panel ends where the bands start.
            SetCloudrenderResultYaoXianData(cloudRender, wallData, _roomWall, isMeshA);
        }
        //设置纹理，用于自定义图片
        wallData.WallTextureID = longZeroNum;
        if (useTexWallProductDto>0) {
            wallData.WallTextureID = CSencesController.Instance.fnGetTextureIDByProductID(useTexWallProductDto.ToString());
            MyTextureDto dtod = null;
            // The UV transform comes from the Tex record of the face chosen by isMeshA. If that
            // face has no Tex record, the size, rotation and offsets keep their defaults.
            if (_roomWall.WallMeshATex != null && isMeshA) {
                dtod = _roomWall.WallMeshATex;
            } else if (_roomWall.WallMeshBTex != null && !isMeshA) {
                dtod = _roomWall.WallMeshBTex;
            }
            if (dtod != null) {
                double width = 0;
                double height = 0;
                double rotate = 0;
                double offsetX = 0;
                double offsetY = 0;
                GetTexDtoData(dtod, out width, out height, out rotate, out offsetX, out offsetY);
                wallData.Width = width;
                wallData.Height = height;
                wallData.TextureUVRotate = rotate;
                wallData.TextureUVXOffset = offsetX;
                wallData.TextureUVYOffset = offsetY;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultWall 4", false);
        //设置wall下的特殊纹理集合
        wallData.WallCustomType = 0;
        // Custom images not in State 1 that target this wall are applied in list order. JuZhong
        // images are added to the result separately, while any other type replaces the wall
        // texture, so with several matches the last one wins.
        foreach (var item in ShareMethods.currentProgramData.HouseUsedCustomImage) {
            if (item.State != 1 && item.WallGUID == _roomWall.gUID) {
                if (item.ShowType == CustomImageType.JuZhong) {
                    AddCustomImageToCloud(cloudRender, item);
                } else {
                    UserCustomImage u = CSencesController.Instance.fnGetUserCustomImageLocal(item.ImageGUID);
                    // u.ID must be null or a numeric string here, because long.Parse throws on
                    // anything else; an ID of 0 leaves the wall unchanged.
                    if (u.ID != null && long.Parse(u.ID) != 0) {
                        wallData.WallTextureID = longZeroNum;
                        wallData.WallCustomizedImageID = long.Parse(u.ID);
                        wallData.Width = item.Width;
                        wallData.Height = item.Height;
                        // PingPu sets custom type 1, and ZhengPu or any other type leaves the 0
                        // set before the loop.
                        switch (item.ShowType) {
                            case CustomImageType.PingPu:
                                wallData.WallCustomType = 1;
                                break;
                            case CustomImageType.ZhengPu:
                                wallData.WallCustomType = 0;
                                break;
                        }

                        MyTextureDto dtod = null;
                        if (_roomWall.WallMeshATex != null && isMeshA) {
                            dtod = _roomWall.WallMeshATex;
                        } else if (_roomWall.WallMeshBTex != null && !isMeshA) {
                            dtod = _roomWall.WallMeshBTex;
                        }
                        // A face Tex record overrides the image Width and Height just set from the
                        // custom image item.
                        if (dtod != null) {
                            double width = 0;
                            double height = 0;
                            double rotate = 0;
                            double offsetX = 0;
                            double offsetY = 0;
                            GetTexDtoData(dtod, out width, out height, out rotate, out offsetX, out offsetY);
                            wallData.Width = width;
                            wallData.Height = height;
                            wallData.TextureUVRotate = rotate;
                            wallData.TextureUVXOffset = offsetX;
                            wallData.TextureUVYOffset = offsetY;
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultWall 5", false);
        // The doors, windows and holes are collected into fresh lists, and the wall is appended
        // only after every field is set.
        wallData.Doors = new List<CloudRenderProductDto>();
        GetWallDoorList(_roomWall, wallData.Doors, _room);
        wallData.Windows = new List<CloudRenderProductDto>();
        GetWallWindowList(_roomWall, wallData.Windows, _room);
        wallData.Holes = new List<CloudRenderProductDto>();
        GetWallHoleList(_roomWall, wallData.Holes, _room);
        cloudRender.Walls.Add(wallData);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultWall 6", false);
    }

    /// <summary>
    /// Reads a Tex record's size, rotation and offsets. Each value stays 0 when its source is
    /// missing or malformed, and _texDto itself must be non-null.
    /// </summary>
    private void GetTexDtoData(MyTextureDto _texDto, out double width, out double height, out double rotate, out double offsetX, out double offsetY) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetTexDtoData start", false);
        width = 0;
        height = 0;
        rotate = 0;
        offsetX = 0;
        offsetY = 0;
        // TexSize must split on '_' into exactly two parts and must not contain "Infinity". For
        // example, "60_30" gives width 60 and height 30, while "60" or "1_2_3" leaves both at 0.
        // Parsing uses the current culture.
        if (_texDto.TexSize != null && _texDto.TexSize.Split('_').Length == 2 && !_texDto.TexSize.Contains("Infinity")) {
            width = double.Parse(_texDto.TexSize.Split('_')[0]);
            height = double.Parse(_texDto.TexSize.Split('_')[1]);
        }
        //正负代表方向不同，需要计算
        if (_texDto.TexAngle != 0) {
            // TexAngle is copied with its sign intact, so negative angles rotate the other way.
            rotate = _texDto.TexAngle;
        }
        // TexOffset follows the same two-part rule as TexSize; for example, "0.5_-0.25" gives X
        // 0.5 and Y −0.25.
        if (_texDto.TexOffset != null && _texDto.TexOffset.Split('_').Length == 2 && !_texDto.TexOffset.Contains("Infinity")) {
            offsetX = double.Parse(_texDto.TexOffset.Split('_')[0]);
            offsetY = double.Parse(_texDto.TexOffset.Split('_')[1]);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetTexDtoData end", false);
    }

    /// <summary>
    /// 设置腰线数据
    /// </summary>
    private void SetCloudrenderResultYaoXianData(CloudRenderResult cloudRender, CloudRenderWallDto _cloudW, RoomWallDto _roomWall, bool isMeshA) {
        // Adds one YaoXian DTO per live band on the chosen face and caps the wall height. It
        // requires YaoXianList and each kept item's WallMeshName, YaoXianTex and WallTex to be
        // non-null.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudrenderResultYaoXianData start", false);
        foreach (var item in _roomWall.YaoXianList) {
            // Items marked with DeleteStatus 1 are ignored entirely.
            if (item != null && item.DeleteStatus != 1) {
                // Face filtering is a case-insensitive letter test: for side A, any name
                // containing "b" is dropped, and for side B, any name containing "a" is dropped.
                if (isMeshA && item.WallMeshName.ToLower().Contains("b")) {
                    continue;
                }
                if (!isMeshA && item.WallMeshName.ToLower().Contains("a")) {
                    continue;
                }
                //踢脚线的高度展示
                if ((float)_cloudW.WallHigh > (item.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale)) {
                    // The wall height becomes the smallest band floor margin in scene units; this
                    // cap applies even when the band's mesh is missing below. A margin of 0.9 ×
                    // exceptNum × furnitureScale caps the height at 0.9.
                    _cloudW.WallHigh = item.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                }
                // The band object is found under GlobalObject.yaoXianParent by the item GUID. Its
                // MeshFilter is assumed present.
                GameObject goYaoXian = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, item.GUID);
                if (goYaoXian == null) {
                    continue;
                }
                MeshFilter mf = goYaoXian.GetComponent<MeshFilter>();
                CloudRenderYaoXianDto yaoXianData = new CloudRenderYaoXianDto();
                // The points run along the band's middle: half its width, in the same stored units
                // as MarginFloor, above its bottom edge.
                yaoXianData.points = GetYaoXianPoint(_roomWall, mf.mesh.vertices,isMeshA, (float)(item.MarginFloor + item.Width / 2f));
                // The band texture comes from the YaoXianTex product. The GetYaoXianPoint result
                // above holds plan X/Y and a height in Z.
                yaoXianData.SelfTextureID = CSencesController.Instance.fnGetTextureIDByProductID(item.YaoXianTex.ProductID);
                // The width is converted like the floor margin. The length is the wall length plus
                // half the width, so a 4 wall with a 0.1 band gives 4.05.
                yaoXianData.YaoXianWidth = item.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                yaoXianData.YaoXianLength = _cloudW.WallLength + yaoXianData.YaoXianWidth / 2f;
                //腰线墙体位置和大小的数据设置
                yaoXianData.InnerPoints = new List<CloudRenderPointDto>();
                // The inner wall mesh is looked up under the same parent by WallTex.GUID. If it or
                // its MeshFilter is missing, the whole band is dropped, although the height cap
                // above has already been applied.
                GameObject goWallMesh = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, item.WallTex.GUID);
                if (goWallMesh == null) {
                    continue;
                }
                MeshFilter mfWallMesh = goWallMesh.GetComponent<MeshFilter>();
                if (mfWallMesh == null) {
                    continue;
                }
                // Inner points use mesh vertices 3 and 2 with x and z as plan X/Y, and y lowered
                // by half the band width as Z.
                CloudRenderPointDto innerP1 = new CloudRenderPointDto();
                innerP1.X = mfWallMesh.mesh.vertices[3].x;
                innerP1.Y = mfWallMesh.mesh.vertices[3].z;
                innerP1.Z = mfWallMesh.mesh.vertices[3].y - yaoXianData.YaoXianWidth / 2f;
                yaoXianData.InnerPoints.Add(innerP1);
                CloudRenderPointDto innerP2 = new CloudRenderPointDto();
                innerP2.X = mfWallMesh.mesh.vertices[2].x;
                innerP2.Y = mfWallMesh.mesh.vertices[2].z;
                innerP2.Z = mfWallMesh.mesh.vertices[2].y - yaoXianData.YaoXianWidth / 2f;
                yaoXianData.InnerPoints.Add(innerP2);
                //设置腰线内部后面墙体的样式
                if (item.WallTex.ProductID!=null && item.WallTex.ProductID != "" && item.WallTex.ProductID.ToLower() != "null" && item.WallTex.ProductID.Length > 0 && int.Parse(item.WallTex.ProductID) != 0) {
                    // int.Parse requires a numeric ProductID, with the literal text "null"
                    // excluded first. The texture width goes to InnerWallTextureLength and the
                    // height to InnerWallTextureWidth.
                    yaoXianData.InnerTextureID = CSencesController.Instance.fnGetTextureIDByProductID(item.WallTex.ProductID);
                    double width = 0;
                    double height = 0;
                    double rotate = 0;
                    double offsetX = 0;
                    double offsetY = 0;
                    GetTexDtoData(item.WallTex, out width, out height, out rotate, out offsetX, out offsetY);
                    yaoXianData.InnerWallTextureLength = width;
                    yaoXianData.InnerWallTextureWidth = height;
                    yaoXianData.InnerWallTextureUVRotate = rotate;
                    yaoXianData.InnerWallTextureUVX = offsetX;
                    yaoXianData.InnerWallTextureUVY = offsetY;
                }
                //设置wall下的特殊腰线集合纹理集合
                foreach (var houseUsedItem in ShareMethods.currentProgramData.HouseUsedCustomImage) {
                    // A custom image matches when it is live, belongs to "yaoxianfenqu" and its
                    // WallGUID contains the inner wall GUID, compared as a case-insensitive
                    // substring.
                    if (houseUsedItem.State != 1 && houseUsedItem.BelongCategory == "yaoxianfenqu" && houseUsedItem.WallGUID.ToLower().Contains(item.WallTex.GUID.ToLower())) {
                        if (houseUsedItem.ShowType == CustomImageType.JuZhong) {
                            AddCustomImageToCloud(cloudRender, houseUsedItem);
                        } else {
                            UserCustomImage u = CSencesController.Instance.fnGetUserCustomImageLocal(houseUsedItem.ImageGUID);
                            if (u.ID != null && long.Parse(u.ID) != 0) {
                                // A non-JuZhong image sets the custom image ID and overrides the
                                // inner texture size from the image item. PingPu maps to type 1,
                                // and everything else to 0.
                                yaoXianData.WallCustomType = 0;
                                yaoXianData.WallCustomizedImageID = long.Parse(u.ID);
                                yaoXianData.InnerWallTextureLength = houseUsedItem.Width;
                                yaoXianData.InnerWallTextureWidth = houseUsedItem.Height;
                                switch (houseUsedItem.ShowType) {
                                    case CustomImageType.PingPu:
                                        yaoXianData.WallCustomType = 1;
                                        break;
                                    case CustomImageType.ZhengPu:
                                        yaoXianData.WallCustomType = 0;
                                        break;
                                }
                            }

                        }
                    }
                }
                //对wallMesh相关数据的设置
                var tempRoomDto = ShareMethods.GetRoomDtoDataByGUID(_roomWall.RoomDtoGuid);
                //计算腰线相对应的墙体数据
                yaoXianData.InnerLength = _cloudW.WallLength;
                // InnerWidth is the distance between inner mesh vertices 2 and 1, and InnerLength
                // copies the wall length.
                yaoXianData.InnerWidth = Vector3.Distance(mfWallMesh.mesh.vertices[2], mfWallMesh.mesh.vertices[1]);
                // AddCloudRenderResultWall does not create YaoXians, so the list is created here
                // on the first band.
                if (_cloudW.YaoXians == null) {
                    _cloudW.YaoXians = new List<CloudRenderYaoXianDto>();
                }
                _cloudW.YaoXians.Add(yaoXianData);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudrenderResultYaoXianData end", false);
    }

    /// <summary>
    /// 获取腰线相关的顶点集合
    /// </summary>
    private List<CloudRenderPointDto> GetYaoXianPoint(RoomWallDto wallDto, Vector3[] v3s, bool isMeshA, float marginFloor) {
        // Only vertices 3 and 2 are read, as plan x–z points, so the array must hold at least four
        // vertices.
        Vector2 v2A = new Vector2(v3s[3].x, v3s[3].z);
        Vector2 v2B = new Vector2(v3s[2].x, v3s[2].z);
        //要避免腰线和墙面重合，所以往里面退一点
        v2A = Vector2.MoveTowards(v2A, v2B, -0.01f);
        v2B = Vector2.MoveTowards(v2B, v2A, -0.01f);
        List<CloudRenderPointDto> points = new List<CloudRenderPointDto>();
        CloudRenderPointDto p1 = new CloudRenderPointDto();
        p1.X = v2A.x;
        p1.Y = v2A.y;
        // Both points share one height: the passed margin divided by exceptNum and furnitureScale.
        // The caller passes MarginFloor plus half the band width.
        p1.Z = marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        points.Add(p1);
        CloudRenderPointDto p2 = new CloudRenderPointDto();
        p2.X = v2B.x;
        p2.Y = v2B.y;
        p2.Z = marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        points.Add(p2);
        return points;
    }

    /// <summary>
    /// 检查某面墙是否属于某个房间
    /// </summary>
    private bool CheckWallInRoom(RoomWallDto _roomWall, RoomDto _room) {
        // Returns true only when the wall has an endpoint in the room and a downward ray through
        // the other endpoint hits this room's floor.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckWallInRoom start", false);
        bool isBelongToCurrRoom = false;
        // If neither endpoint GUID is in the room's list, the result is false and no raycast is
        // made.
        if (_room.PointGUIDList.Contains(_roomWall.BeginPointGUID) || _room.PointGUIDList.Contains(_roomWall.EndPointGUID)) {
            RaycastHit[] hitRooms = null;
            //获取不在当前房间中的点
            if (_room.PointGUIDList.Contains(_roomWall.BeginPointGUID)) {
                // When the begin point is in the room, the end point is tested, even if the end
                // point is in the room too.
                RoomPointDto pdtoE = ShareMethods.GetPointDataByGUID(_roomWall.EndPointGUID);
                float xE = (float)pdtoE.x / exceptNum;
                float yE = (float)pdtoE.y / exceptNum;
                // The ray starts at height 1 over the point's scene position (stored x and y
                // divided by exceptNum, y used as z) and runs 10000 down. Only objects with
                // colliders can be hit.
                hitRooms = Physics.RaycastAll(new Vector3(xE, 1, yE), Vector3.down, 10000);
            } else if (_room.PointGUIDList.Contains(_roomWall.EndPointGUID)) {
                RoomPointDto pdtoB = ShareMethods.GetPointDataByGUID(_roomWall.BeginPointGUID);
                float xB = (float)pdtoB.x / exceptNum;
                float yB = (float)pdtoB.y / exceptNum;
                hitRooms = Physics.RaycastAll(new Vector3(xB, 1, yB), Vector3.down, 10000);
            }
            //遍历检查碰撞到的物体中是否含有当前房间
            if (hitRooms.Length != 0) {
                foreach (var hit in hitRooms) {
                    // A hit counts when its name contains both "_3DFloor" and the room gUID; the
                    // first match ends the search.
                    if (hit.transform.name.Contains("_3DFloor") && hit.transform.name.Contains(_room.gUID)) {
                        isBelongToCurrRoom = true;
                        break;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckWallInRoom end", false);
        return isBelongToCurrRoom;
    }

    /// <summary>
    /// Appends a four-point plan outline (X and Y from x and z, Z left unset) spanning between the
    /// two face outlines, for the side chosen by isMeshA.
    /// </summary>
    private void SetGeQiangMeshPoints(List<CloudRenderPointDto> points, WallMeshInfo wmiA, WallMeshInfo wmiB, bool isMeshA) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetGeQiangMeshPoints start", false);
        if (isMeshA) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetGeQiangMeshPoints 1", false);
            CloudRenderPointDto p1 = new CloudRenderPointDto();
            // For side A, the outline is A's points 3 and 2 followed by B's points 2 and 3. Each B
            // point is pulled 0.001 toward its A counterpart so the shape does not lie exactly on
            // face B.
            p1.X = wmiA.points[3].x;
            p1.Y = wmiA.points[3].z;
            points.Add(p1);
            CloudRenderPointDto p2 = new CloudRenderPointDto();
            p2.X = wmiA.points[2].x;
            p2.Y = wmiA.points[2].z;
            points.Add(p2);
            CloudRenderPointDto p3 = new CloudRenderPointDto();
            Vector3 tp3 = Vector3.MoveTowards(wmiB.points[2],wmiA.points[2],0.001f);
            p3.X = tp3.x;
            p3.Y = tp3.z;
            points.Add(p3);
            CloudRenderPointDto p4 = new CloudRenderPointDto();
            tp3 = Vector3.MoveTowards(wmiB.points[3], wmiA.points[3], 0.001f);
            p4.X = tp3.x;
            p4.Y = tp3.z;
            points.Add(p4);
        } else {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetGeQiangMeshPoints 2", false);
            CloudRenderPointDto p1 = new CloudRenderPointDto();
            // For side B, the outline starts at B's point 3 and then uses B's point 2 pulled 0.001
            // toward B's point 3. It ends with A's points 2 and 3, each pulled 0.001 toward the
            // matching B point.
            p1.X = wmiB.points[3].x;
            p1.Y = wmiB.points[3].z;
            points.Add(p1);
            CloudRenderPointDto p2 = new CloudRenderPointDto();
            Vector3 tp3 = Vector3.MoveTowards(wmiB.points[2], wmiB.points[3], 0.001f);
            p2.X = tp3.x;
            p2.Y = tp3.z;
            points.Add(p2);
            tp3 = Vector3.MoveTowards(wmiA.points[2], wmiB.points[2], 0.001f);
            CloudRenderPointDto p3 = new CloudRenderPointDto();
            p3.X = tp3.x;
            p3.Y = tp3.z;
            points.Add(p3);
            tp3 = Vector3.MoveTowards(wmiA.points[3], wmiB.points[3], 0.001f);
            CloudRenderPointDto p4 = new CloudRenderPointDto();
            p4.X = tp3.x;
            p4.Y = tp3.z;
            points.Add(p4);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetGeQiangMeshPoints end", false);
    }

}
