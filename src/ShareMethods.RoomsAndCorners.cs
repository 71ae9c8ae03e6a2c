using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;
#if SIM
using UnityEngine.Windows;
using SQLite4Unity3d;
#else
using Mono.Data.Sqlite;
#endif
#if UNITY_EDITOR
using UnityEditor;
#endif

public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// 检测放置3D商品  横向的百叶帘
    /// </summary>
    /// <param name="_3DGObj"></param>
    /// <param name="_roomProDto"></param>
    public void check3DQiangShiPoint(GameObject _3DGObj, RoomProductDto _roomProDto)
    {
        shareMethods.AddDiagnosisLogStrMessage("check3DQiangShiPoint", false);
        if (_3DGObj != null)
        {
            if (_roomProDto != null && !string.IsNullOrEmpty(_roomProDto.wallGUID))
            {
                if (!_roomProDto.wallGUID.Contains("_3DFloor") && !_roomProDto.wallGUID.Contains("_3DCeil"))
                {
                    List<string> otherChildGUIDList = new List<string>();
                    foreach (RoomProductDto _roomProDto_child in currentProgramData.RoomProductDtoList)
                    {
                        if (_roomProDto_child != null && _roomProDto_child.DeleteStatus != 1 && !_3DGObj.name.Contains(_roomProDto_child.gUID) && _roomProDto_child.wallGUID == _roomProDto.wallGUID)
                        {
                            otherChildGUIDList.Add(_roomProDto_child.gUID);
                        }
                    }
                    Vector3 beginVector3 = new Vector3(_3DGObj.transform.localPosition.x, _3DGObj.transform.localPosition.y, _3DGObj.transform.localPosition.z);
                    bool isFindHitPoint = true;
                    _3DGObj.transform.Translate(Vector3.forward * 1.1f);
                    RaycastHit[] hits = Physics.RaycastAll(_3DGObj.transform.localPosition, -_3DGObj.transform.forward, 2000);
                    bool isHitQiangSongPro = false;

                    RoomDto hitRoomDto = GetRoomDtoDataByGUID(_roomProDto.RoomDtoGuid);
                    SortHits(ref hits);
                    Vector3 hitWallV3 = Vector3.zero;
                    foreach (RaycastHit hit in hits)
                    {
                        if (hit.collider.CompareTag("Wall") || hit.collider.CompareTag("yaoxianfenqu"))
                        {
                            RoomWallDto hitWallDto = null;
                            if (hit.collider != null && hit.collider.transform.parent != null)
                            {
                                hitWallDto = GetWallDataByGUID(hit.collider.transform.parent.name);
                            }
                            if (hitWallDto != null && hitRoomDto != null)
                            {
                                if (hitRoomDto.WallGUIDList.Contains(hitWallDto.gUID))
                                {
                                    hitWallV3 = hit.point;
                                    break;
                                }
                            }
                        }
                    }
                    foreach (RaycastHit hit in hits)
                    {
                        if (hit.collider.CompareTag("Furniture"))
                        {
                            if (hit.transform.parent != null && hit.transform.parent.parent != null && hit.transform.parent.parent.parent != null && hit.transform.parent.parent.parent.CompareTag("WallParent"))
                            {
                                if (hit.transform.parent.parent.parent.name == _roomProDto.wallGUID)
                                {
                                    _3DGObj.transform.position = hit.point;
                                    isFindHitPoint = false;
                                    break;
                                }
                            }
                            else if (hit.transform.parent != null && hit.transform.parent.parent != null)
                            {
                                bool isHitScreenPre = false;
                                foreach (string childGUIDStr in otherChildGUIDList)
                                {
                                    if (hit.transform.parent.parent.name.Contains(childGUIDStr))
                                    {
                                        if (hit.transform.parent.parent.localRotation.eulerAngles.y == _3DGObj.transform.localRotation.eulerAngles.y)
                                        {
                                            isHitScreenPre = true;
                                            isFindHitPoint = false;
                                            _3DGObj.transform.position = hit.point;
                                            if (hit.transform.GetComponent<FurnitureInfo3D>() != null && hit.transform.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultGuiZaoNiChanPin)
                                            {
                                                isHitQiangSongPro = true;
                                            }
                                            MeshFilter[] _hitFiltersObj = hit.transform.parent.GetComponentsInChildren<MeshFilter>();
                                            checkQiangShiHitPoint(hitWallV3, hit.point, _hitFiltersObj, _3DGObj);
                                            break;
                                        }
                                    }
                                }
                                if (isHitScreenPre)
                                {
                                    break;
                                }
                            }
                        }
                        else if (hit.collider.CompareTag("Wall") || hit.collider.CompareTag("yaoxianfenqu"))
                        {
                            RoomWallDto hitWallDto = null;
                            if (hit.collider != null && hit.collider.transform.parent != null)
                            {
                                hitWallDto = GetWallDataByGUID(hit.collider.transform.parent.name);
                            }
                            if (hitWallDto != null && hitRoomDto != null)
                            {
                                if (hitRoomDto.WallGUIDList.Contains(hitWallDto.gUID))
                                {
                                    _roomProDto.wallGUID = hit.collider.transform.parent.name.Split('_')[0];
                                    _3DGObj.transform.position = hit.point;
                                    isFindHitPoint = false;
                                    break;
                                }
                            }
                        }
                    }
                    shareMethods.AddDiagnosisLogStrMessage("check3DQiangShiPoint 11", false);
                    if (isFindHitPoint)
                    {
                        _3DGObj.transform.localPosition = beginVector3;
                    }

                    Products _qiangSongPro = CSencesController.Instance.fnGetProducts(_roomProDto.productID);
                    float exceptNum = 0;
                    if (!isFindHitPoint)
                    {
                        if (_qiangSongPro.proSort == ProduceSortList.defaultZaoXinQiang)
                        {
                            exceptNum = (float)_qiangSongPro.ModelList[0].Weight / ShareMethods.exceptNum / 10 / 2;
                        }
                        else if (_qiangSongPro.proSort == ProduceSortList.defaultChuangLianID)
                        {
                            exceptNum = (float)_qiangSongPro.ModelList[0].Weight * _3DGObj.transform.localScale.z / ShareMethods.exceptNum / 10 / 2;
                        }
                    }

                    _3DGObj.transform.Translate(Vector3.forward * exceptNum);
                    _3DGObj.transform.Translate(Vector3.forward * 0.001f);
                    if (isHitQiangSongPro)
                    {
                        _3DGObj.transform.Translate(Vector3.forward * 0.001f);
                    }
                    _roomProDto.coordinate = (_3DGObj.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (_3DGObj.transform.localPosition.z * ShareMethods.exceptNum).ToString();
                }
            }
        }
    }

    /// <summary>
    /// check3DQiangShiPoint的 hit射线 的下一步
    /// </summary>
    /// <param name="hitWallV3"></param>
    /// <param name="gObjV3"></param>
    /// <param name="meshFilters"></param>
    /// <param name="_3DGObj"></param>
    private void checkQiangShiHitPoint(Vector3 hitWallV3, Vector3 gObjV3, MeshFilter[] meshFilters, GameObject _3DGObj)
    { // 放置对象 到墙面 的最短距离 逐个射线相交
        float lenFormHitgObjHit = Vector3.Distance(gObjV3, hitWallV3);
        bool isHitShortest = false;
        Vector3 resultV3 = hitWallV3;
        Dest.Math.Segment3 funSegment1 = new Dest.Math.Segment3(gObjV3, hitWallV3);
        Dest.Math.Segment3Triangle3Intr _3Triangle3Intr = default(Dest.Math.Segment3Triangle3Intr);

        foreach (MeshFilter _hitFilter in meshFilters)
        {
            if (_hitFilter != null && !_hitFilter.name.ToLower().Contains("_xnt"))
            {
                int[] hitFilterTrangles = _hitFilter.mesh.triangles;
                Vector3[] hitFilterVertices = _hitFilter.mesh.vertices;
                for (int i = 0; i < hitFilterTrangles.Length; i += 3)
                {
                    Vector3 A = hitFilterVertices[hitFilterTrangles[i]];
                    Vector3 B = hitFilterVertices[hitFilterTrangles[i + 1]];
                    Vector3 C = hitFilterVertices[hitFilterTrangles[i + 2]];
                    //// 坐标系的转换
                    A = _hitFilter.transform.TransformPoint(A);
                    B = _hitFilter.transform.TransformPoint(B);
                    C = _hitFilter.transform.TransformPoint(C);
                    Dest.Math.Intersection.FindSegment3Triangle3(ref funSegment1, A, B, C, ref _3Triangle3Intr);
                    if (_3Triangle3Intr.IntersectionType == Dest.Math.IntersectionTypes.Point)
                    {
                        isHitShortest = true;
                        float hitLen = Vector3.Distance(_3Triangle3Intr.Point, gObjV3);
                        if (hitLen < lenFormHitgObjHit)
                        {
                            lenFormHitgObjHit = hitLen;
                            resultV3 = _3Triangle3Intr.Point;
                        }
                    }
                }
            }
        }
        if (isHitShortest)
        {
            _3DGObj.transform.position = resultV3;
        }
    }

    /// <summary>
    /// 从一个包含房间起止点的信息中创建一个房间Dto对象 保存在Houself中
    /// </summary>
    /// <param name="gaiaRoom"></param>
    public void CreateRoomDtoByGaiaRoom(GaiaDrawingEnginee.GaiaRoom gaiaRoom)
    {
        shareMethods.AddDiagnosisLogStrMessage("CreateRoomDtoByGaiaRoom", false);
        RoomDto _roomDto = GetRoomDtoDataByGUID(gaiaRoom.GUID);
        if (_roomDto == null)
        {
            _roomDto = new RoomDto();
            if (curDeviceType != MyDeviceType.iPad && curDeviceType != MyDeviceType.MacOS && curDeviceType != MyDeviceType.Windows)
            {
                if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用")
                {
                    _roomDto.romeTypeCode = "100";
                }
                else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
                {
                    _roomDto.romeTypeCode = "700";
                }
                else
                {
                    _roomDto.romeTypeCode = "700";
                }
            }
            _roomDto.isOpenedSetLight = false;
            _roomDto.WallGUIDList = new List<string>();//墙的guid组
            _roomDto.gUID = gaiaRoom.GUID;
            _roomDto.PointGUIDList = new List<string>();//点的guid组
            _roomDto.ceilingTextureColor = "1_1_1";//默认顶部花纹
            _roomDto.PointGUIDList = new List<string>();//点的guid组
            currentProgramData.RoomList.Add(_roomDto);
        }
        _roomDto.DeleteStatus = 0;
        _roomDto.roomStyleID = gaiaRoom.RoomStyle;
        _roomDto.romeTypeCode = gaiaRoom.RoomType.ToString();
        _roomDto.RoomHeight = gaiaRoom.RoomHeight;//层高度
        _roomDto.PointGUIDList.Clear();
        _roomDto.WallGUIDList.Clear();
        foreach (GaiaDrawingEnginee.GaiaPoint gaiaPoint in gaiaRoom.GetPoints())
        {
            if (!_roomDto.PointGUIDList.Contains(gaiaPoint.GUID))
            {
                _roomDto.PointGUIDList.Add(gaiaPoint.GUID);
            }
            RoomPointDto _roomPointDto = GetPointDataByGUID(gaiaPoint.GUID);
            if (_roomPointDto == null)
            {
                _roomPointDto = new RoomPointDto();
                _roomPointDto.gUID = gaiaPoint.GUID;
                currentProgramData.PointList.Add(_roomPointDto);
            }
            _roomPointDto.x = gaiaPoint.X;//laye记录的位置是真实的没有经过放大的数 
            _roomPointDto.y = gaiaPoint.Z;
        }
        shareMethods.AddDiagnosisLogStrMessage("CreateRoomDtoByGaiaRoom 11", false);
        foreach (GaiaDrawingEnginee.GaiaWall gaiaWall in gaiaRoom.GetWalls())
        {
            _roomDto.WallGUIDList.Add(gaiaWall.GUID);
            RoomWallDto _roomWallDto = GetWallDataByGUID(gaiaWall.GUID);
            if (_roomWallDto == null)
            {
                _roomWallDto = new RoomWallDto();
                _roomWallDto.gUID = gaiaWall.GUID;
                _roomWallDto.DeleteStatus = 0;
                _roomWallDto.thickness = lineWidth;
                _roomWallDto.RoomDtoGuid = gaiaRoom.GUID;
                currentProgramData.WallList.Add(_roomWallDto);
            }
            _roomWallDto.BeginPointGUID = gaiaWall.StartingPoint.GUID;
            _roomWallDto.EndPointGUID = gaiaWall.EndingPoint.GUID;
        }
    }
    
    /// <summary>
    /// 方案中保存要删除的房间Dto对象
    /// </summary>
    /// <param name="gaiaRoom"></param>
    public void deleteRoomDtoByGaiaRoom(GaiaDrawingEnginee.GaiaRoom gaiaRoom)
    {
        shareMethods.AddDiagnosisLogStrMessage("deleteRoomDtoByGaiaRoom", false);
        //此处暂时直接remove掉，如果加载历史，之前的保存有问题
        RoomDto _roomDto = GetRoomDtoDataByGUID(gaiaRoom.GUID);
        if (_roomDto != null)
        {
            currentProgramData.RoomList.Remove(_roomDto);
            _roomDto = null;
        }
        shareMethods.AddDiagnosisLogStrMessage("deleteRoomDtoByGaiaRoom 11", false);
        foreach (GaiaDrawingEnginee.GaiaPoint roomPoint in gaiaRoom.GetPoints())
        {
            RoomPointDto _roomPointDto = GetPointDataByGUID(roomPoint.GUID);
            if (_roomPointDto != null)
            {
                currentProgramData.PointList.Remove(_roomPointDto);
                _roomPointDto = null;
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("deleteRoomDtoByGaiaRoom 22", false);
        foreach (GaiaDrawingEnginee.GaiaWall gaiaWall in gaiaRoom.GetWalls())
        {
            RoomWallDto _roomWallDto = GetWallDataByGUID(gaiaWall.GUID);
            if (_roomWallDto != null)
            {
                currentProgramData.WallList.Remove(_roomWallDto);
                _roomWallDto = null;
            }
        }
    }

    /// <summary>
    /// 获取一个3Dproduct是否可以删除  false不能删除
    /// </summary>
    /// <param name="sortList"></param>
    /// <returns></returns>
    public int getTapProCanDelete(ProduceSortList sortList)
    {
        shareMethods.AddDiagnosisLogStrMessage("getTapProCanDelete", false);
        int canDeleteInt = 1;
        // 与 家工 产品防冲突
        if (currentProgramData.basicsProviderType == 2 && currentProgramData.ProviderType == 1)
        {
            switch (sortList)
            {
                case ProduceSortList.defaultLiang:
                case ProduceSortList.defaultZhuZi:
                case ProduceSortList.defaultMenID:
                case ProduceSortList.defaultChuangID:
                case ProduceSortList.defaultWallHole:
                    canDeleteInt = 0;
                    break;
            }
        }
        return canDeleteInt;
    }

    public void getNy3DAllProducts(GaiaDrawingEnginee.GaiaRoom currentRoom)
    {
        shareMethods.AddDiagnosisLogStrMessage("getNy3DAllProducts", false);
        if (currentRoom != null)
        {
            RoomDto _roomDto = GetRoomDtoDataByGUID(currentRoom.GUID);
            foreach (RoomProductDto _roomProDto in currentProgramData.RoomProductDtoList)
            {
                //可能场景中存在一部分产品实际不存在，此处只取出能显示的
                if (_roomProDto != null && _roomProDto.DeleteStatus != 1)
                {
                    bool isDingInRoom = false;

                    if (_roomProDto.RoomDtoGuid != null && _roomProDto.RoomDtoGuid.Contains(_roomDto.gUID))
                    {
                        isDingInRoom = true;
                    }
                    if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
                    {
                        string _tempStr = _roomProDto.wallGUID.Split('_')[0];
                        if (_roomDto.WallGUIDList.Contains(_tempStr))
                        {
                            isDingInRoom = true;
                        }
                    }
                    if (isDingInRoom)
                    {
                        if (GetProduct3DGObj(_roomProDto.gUID) == null)
                        {
                            my3DProductAmount++;
                        }
                    }
                }
            }
            shareMethods.AddDiagnosisLogStrMessage("getNy3DAllProducts 222", false);
            List<RoomWallDto> _roomWallDtoList = shareMethods.getCurrentRoomAllWallData(_roomDto);
            if (_roomWallDtoList != null)
            {
                for (int i = 0; i < _roomWallDtoList.Count; i++)
                {
                    if (_roomWallDtoList[i].WallDoorList != null && _roomWallDtoList[i].WallDoorList.Count > 0)
                    {
                        for (int j = 0; j < _roomWallDtoList[i].WallDoorList.Count; j++)
                        {
                            RoomWallDoorDto _roomWallDoorDto = _roomWallDtoList[i].WallDoorList[j];
                            if (_roomWallDoorDto != null && _roomWallDoorDto.DeleteStatus != 1 && !_roomWallDoorDto.isGaiaDefault)
                            {
                                my3DProductAmount++;
                            }
                        }
                    }
                    if (_roomWallDtoList[i].WallWindowList != null && _roomWallDtoList[i].WallWindowList.Count > 0)
                    {
                        for (int j = 0; j < _roomWallDtoList[i].WallWindowList.Count; j++)
                        {
                            RoomWallWindowDto _roomWallWindowDto = _roomWallDtoList[i].WallWindowList[j];
                            if (_roomWallWindowDto != null && _roomWallWindowDto.DeleteStatus != 1 && !_roomWallWindowDto.isGaiaDefault)
                            {
                                my3DProductAmount++;
                            }
                        }
                    }
                    if (_roomWallDtoList[i].WallHoleList != null && _roomWallDtoList[i].WallHoleList.Count > 0)
                    {
                        for (int j = 0; j < _roomWallDtoList[i].WallHoleList.Count; j++)
                        {
                            RoomWallHoleDto _roomWallHoleDto = _roomWallDtoList[i].WallHoleList[j];
                            if (_roomWallHoleDto != null && _roomWallHoleDto.DeleteStatus != 1 && !_roomWallHoleDto.isGaiaDefault)
                            {
                                my3DProductAmount++;
                            }
                        }
                    }
                    //此处读取墙面自定义图片数据
                    foreach (HouseUsedCustomImage _houseUsedCustomImage in currentProgramData.HouseUsedCustomImage)
                    {
                        if (_houseUsedCustomImage != null && _houseUsedCustomImage.State != 1 && _houseUsedCustomImage.WallGUID == _roomWallDtoList[i].gUID)
                        {
                            if (_houseUsedCustomImage.gUID != null && _houseUsedCustomImage.gUID.Length > 5)
                            {
                                my3DProductAmount++;
                            }
                        }
                    }
                }
            }
            shareMethods.AddDiagnosisLogStrMessage("getNy3DAllProducts 333", false);
            if (_roomDto.BoDaXianList != null && _roomDto.BoDaXianList.Count > 0)
            {
                for (int i = 0; i < _roomDto.BoDaXianList.Count; i++)
                {
                    if (_roomDto.BoDaXianList[i] != null && _roomDto.BoDaXianList[i].DeleteStatus == 0)
                    {
                        my3DProductAmount++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 取消返回，恢复换2D按钮数据
    /// </summary>
    public void cancelReturnEmpty2DResource()
    {
        my2DProductAmount = 0;
        my2DProductTheCurrentLoad = 0;
        if(DownloadManage.downloadManage != null)
        {
            if(DownloadManage.downloadManage.waitingLoadList != null)
            {
                DownloadManage.downloadManage.waitingLoadList.Clear();
            }
            if (DownloadManage.downloadManage.loadingList != null)
            {
                DownloadManage.downloadManage.loadingList.Clear();
            }
            if (DownloadManage.downloadManage.dontDownloadList != null)
            {
                DownloadManage.downloadManage.dontDownloadList.Clear();
            }
            if (DownloadManage.downloadManage.callbackList != null)
            {
                DownloadManage.downloadManage.callbackList.Clear();
            }
        }
    }

    /// <summary>
    /// 取消url对应题图片或模型
    /// </summary>
    public void cancelURL()
    {
        shareMethods.AddDiagnosisLogStrMessage("cancelURL", false);
        for (int j = downloadedURL.Count - 1; j >= 0; j--)
        {
            string key = downloadedURL[j];
            if (!loaderObjectDic.ContainsKey(key))
            {
                downloadedURL.Remove(key);
            }

            if (!textureAssetDic.ContainsKey(key))
            {
                downloadedURL.Remove(key);
            }

            if (!loadedMaterial.ContainsKey(key))
            {
                downloadedURL.Remove(key);
            }
        }
    }

    ///计算角- 得到该矩形的四个角点坐标 
    ///<拆掉重组水管 或 桥架分支（循环顺序沿着codeGuid数组）（遍历数组时，如果数组 codeGuid 和后大于0则说明该管材非第一个，需操作 当前点和前一点形成的三角形）/>
    public static List<Vector2> getPointFourCorners(Vector2 point, float _lengthj)
    {
        shareMethods.AddDiagnosisLogStrMessage("getPointFourCorners point = "+point.ToString() + " _lengthj = "+_lengthj.ToString());
        List<Vector2> _vector2s = new List<Vector2>();
        Vector2 p1 = new Vector2(point.x - _lengthj / 2,
            point.y + _lengthj / 2);
        _vector2s.Add(p1);
        Vector2 p2 = new Vector2(point.x + _lengthj / 2,
            point.y + _lengthj / 2);
        _vector2s.Add(p2);
        Vector2 p3 = new Vector2(point.x - _lengthj / 2,
            point.y - _lengthj / 2);
        _vector2s.Add(p3);
        Vector2 p4 = new Vector2(point.x + _lengthj / 2,
            point.y - _lengthj / 2);
        _vector2s.Add(p4);
        return _vector2s;
    }

    /// <summary>
    /// 计算角  和 拆掉重组水管 或 桥架分支（循环顺序沿着codeGuid数组）（遍历数组时，如果数组 codeGuid 和后大于0则说明该管材非第一个，需操作 当前点和前一点形成的三角形）
    /// </summary>
    /// <param name="point"></param>
    /// <param name="_lengthj"></param>
    /// <param name="wide"></param>
    /// <returns></returns>
    public static List<Vector2> getPointFourCorners(Vector2 point, float _lengthj, float wide)
    {
        List<Vector2> _vector2s = new List<Vector2>();
        Vector2 p1 = new Vector2(point.x - _lengthj / 2,
            point.y + wide / 2);
        _vector2s.Add(p1);
        Vector2 p2 = new Vector2(point.x + _lengthj / 2,
            point.y + wide / 2);
        _vector2s.Add(p2);
        Vector2 p3 = new Vector2(point.x - _lengthj / 2,
            point.y - wide / 2);
        _vector2s.Add(p3);
        Vector2 p4 = new Vector2(point.x + _lengthj / 2,
            point.y - wide / 2);
        _vector2s.Add(p4);
        return _vector2s;
    }

    /// <summary>
    /// 	{ FL、家具层}获取2DgameObj 的BoxCollider的四个顶点
    /// </summary>
    /// <param name="_2dGObj"></param>
    /// <returns></returns>
    public static List<Vector2> get2DGObjBoxColliderFourCorners(GameObject _2dGObj)
    {
        BoxCollider _boxCollider = _2dGObj.GetComponent<BoxCollider>();
        List<Vector2> _vector2s = new List<Vector2>();
        if (_boxCollider != null)
        {///产品
            RoomProductDto _roomProductDto = GetProductDataByGUID(_2dGObj.name);
            if (_roomProductDto != null)
            {
                int x = 0;
                int y = 0;
                int.TryParse(_roomProductDto.realSize.Split('_')[0], out x);
                int.TryParse(_roomProductDto.realSize.Split('_')[1], out y);
                Vector2 _objCoordinate = new Vector2(float.Parse(_roomProductDto.coordinate.Split('_')[0]), float.Parse(_roomProductDto.coordinate.Split('_')[1]));
                List<Vector2> newfourV2 = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(x, y, _objCoordinate, Mathf.Deg2Rad * (float)_roomProductDto.angle);
                if (newfourV2.Count == 4)
                {
                    double minX = newfourV2[0].x;
                    double minZ = newfourV2[0].y;
                    double maxX = newfourV2[0].x;
                    double maxZ = newfourV2[0].y;
                    foreach (Vector2 _tempV2 in newfourV2)
                    {
                        if (minX > _tempV2.x)
                        {
                            minX = _tempV2.x;
                        }
                        if (minZ > _tempV2.y)
                        {
                            minZ = _tempV2.y;
                        }
                        if (maxX < _tempV2.x)
                        {
                            maxX = _tempV2.x;
                        }
                        if (maxZ < _tempV2.y)
                        {
                            maxZ = _tempV2.y;
                        }
                    }

                    //计算出物体碰撞器的宽和高
                    float wide = Mathf.Abs((float)((maxX - minX) / 10));
                    float height = Mathf.Abs((float)((maxZ - minZ) / 10));
                    float p1_x = _2dGObj.transform.localPosition.x - wide / 2;
                    float p2_x = _2dGObj.transform.localPosition.x + wide / 2;
                    float p3_y = _2dGObj.transform.localPosition.y - height / 2;
                    float p4_y = _2dGObj.transform.localPosition.y + height / 2;
                    Vector2 p1 = new Vector2(p1_x, p3_y);
                    _vector2s.Add(p1);

                    Vector2 p2 = new Vector2(p1_x, p4_y);
                    _vector2s.Add(p2);

                    Vector2 p3 = new Vector2(p2_x, p3_y);
                    _vector2s.Add(p3);

                    Vector2 p4 = new Vector2(p2_x, p4_y);
                    _vector2s.Add(p4);
                }
            }
            else
            { ////管或桥架
                Vector3 _temp1_V3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(new Vector2(_boxCollider.bounds.min.x, _boxCollider.bounds.min.y));
                Vector2 p1 = new Vector2(_temp1_V3.x, _temp1_V3.y);
                _vector2s.Add(p1);

                Vector3 _temp2_V3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(new Vector2(_boxCollider.bounds.min.x, _boxCollider.bounds.max.y));
                Vector2 p2 = new Vector2(_temp2_V3.x, _temp2_V3.y);
                _vector2s.Add(p2);
                Vector3 _temp3_V3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(new Vector2(_boxCollider.bounds.max.x, _boxCollider.bounds.min.y));
                Vector2 p3 = new Vector2(_temp3_V3.x, _temp3_V3.y);
                _vector2s.Add(p3);
                Vector3 _temp4_V3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(new Vector2(_boxCollider.bounds.max.x, _boxCollider.bounds.max.y));
                Vector2 p4 = new Vector2(_temp4_V3.x, _temp4_V3.y);
                _vector2s.Add(p4);
            }
        }
        else
        { // 主要是管或桥架组合的
            HouseGroupProduct _houseGroupProduct = GroupController.Instance.GetHouseGroupProductByGUID(_2dGObj.name);
            if (_houseGroupProduct == null)
            {
                return null;
            }
            List<string> subGUIDList = GroupController.Instance.GetGroupAllSubProduct(_houseGroupProduct);
            if (subGUIDList != null && subGUIDList.Count > 0)
            {
                GameObject _groupNodeObj = GroupController.Instance.getGroupNodeObjIn2D(_houseGroupProduct.GUID);
                if (_groupNodeObj != null)
                {
                    if (_groupNodeObj.GetComponentsInChildren<BoxCollider>() != null)
                    {
                        BoxCollider[] groupBoxColliders = _groupNodeObj.GetComponentsInChildren<BoxCollider>();

                        float minX = 0, minZ = 0, minY = 0, maxX = 0, maxZ = 0, maxY = 0;
                        bool isFirstSet = true;
                        for (int i = 0; i < groupBoxColliders.Length; i++)
                        {
                            if (groupBoxColliders[i] != null)
                            {
                                BoxCollider _tempGCollider = groupBoxColliders[i];
                                if (isFirstSet)
                                {
                                    isFirstSet = false;
                                    minX = _tempGCollider.bounds.min.x;
                                    minZ = _tempGCollider.bounds.min.y;
                                    minY = _tempGCollider.bounds.min.z;
                                    maxX = _tempGCollider.bounds.max.x;
                                    maxZ = _tempGCollider.bounds.max.y;
                                    maxY = _tempGCollider.bounds.max.z;
                                }
                                else
                                {
                                    if (minX > _tempGCollider.bounds.min.x)
                                    {
                                        minX = _tempGCollider.bounds.min.x;
                                    }
                                    if (minZ > _tempGCollider.bounds.min.y)
                                    {
                                        minZ = _tempGCollider.bounds.min.y;
                                    }
                                    if (minY > _tempGCollider.bounds.min.z)
                                    {
                                        minY = _tempGCollider.bounds.min.z;
                                    }
                                    if (maxX < _tempGCollider.bounds.max.x)
                                    {
                                        maxX = _tempGCollider.bounds.max.x;
                                    }
                                    if (maxZ < _tempGCollider.bounds.max.y)
                                    {
                                        maxZ = _tempGCollider.bounds.max.y;
                                    }
                                    if (maxY < _tempGCollider.bounds.max.z)
                                    {
                                        maxY = _tempGCollider.bounds.max.z;
                                    }
                                }
                            }
                        }
                        _vector2s.Add(GlobalObject.houseAnchor.transform.InverseTransformPoint(new Vector2(minX, minZ)));
                        _vector2s.Add(GlobalObject.houseAnchor.transform.InverseTransformPoint(new Vector2(minX, maxZ)));
                        _vector2s.Add(GlobalObject.houseAnchor.transform.InverseTransformPoint(new Vector2(maxX, minZ)));
                        _vector2s.Add(GlobalObject.houseAnchor.transform.InverseTransformPoint(new Vector2(maxX, maxZ)));
                    }
                }
            }
        }


        return _vector2s;
    }

    /// <summary>
    /// 设置墙在2D上的真实缩略距离
    /// </summary>
    /// <param name="wallGUID"></param>
    /// <param name="displayWallLength"></param>
    public static void setWallDisplayLength(string wallGUID, int displayWallLength)
    {
        shareMethods.AddDiagnosisLogStrMessage("setWallDisplayLength wallGUID = " + wallGUID + " displayWallLength  =" + displayWallLength.ToString());
        if (currentProgramData.displayWallLengthDic == null)
        {
            currentProgramData.displayWallLengthDic = new Dictionary<string, int>();
        }
        if (currentProgramData.displayWallLengthDic.ContainsKey(wallGUID))
        {
            currentProgramData.displayWallLengthDic.Remove(wallGUID);
        }
        currentProgramData.displayWallLengthDic.Add(wallGUID, displayWallLength);
    }

    /// <summary>
    /// 获取墙的显示距离
    /// </summary>
    /// <param name="wallGUID"></param>
    /// <returns></returns>
    public static int getWallDisplayLengt(string wallGUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("getWallDisplayLengt start wallGUID = "+wallGUID);
        int returnLength = 0;
        if (currentProgramData.displayWallLengthDic != null && currentProgramData.displayWallLengthDic.ContainsKey(wallGUID))
        {
            returnLength = currentProgramData.displayWallLengthDic[wallGUID];
            //为了来神墙的数据不正确  优先取laye中记录的长度数据
            GaiaDrawingEnginee.GaiaWall _tempWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallGUID);
            if (_tempWall != null)
            {
                if (_tempWall.isSetted)
                {
                    returnLength = _tempWall.displayDistance;
                }
            }
            else
            {
                RoomWallDto _roomWallDto = GetWallDataByGUID(wallGUID);
                if (_roomWallDto != null)
                {
                    RoomPointDto StartPoint;
                    RoomPointDto EndPoint;
                    GetWallBeginAndEndPoint(_roomWallDto, out StartPoint, out EndPoint);
                    if (StartPoint != null && EndPoint != null)
                    {
                        Vector2 pt1 = new Vector2((float)StartPoint.x, (float)StartPoint.y);
                        Vector2 pt2 = new Vector2((float)EndPoint.x, (float)EndPoint.y);
                        int dis = Mathf.CeilToInt(Vector2.Distance(pt1, pt2) * furnitureScale);
                        if (Mathf.Abs(returnLength - dis) > 10)
                        {
                            returnLength = dis;
                        }
                    }
                }
            }
            shareMethods.AddDiagnosisLogStrMessage("getWallDisplayLengt 111");
        }
        else
        {
            GaiaDrawingEnginee.GaiaWall _tempWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallGUID);
            if (_tempWall != null)
            {
                Vector2 StartPoint = new Vector2(_tempWall.StartingPoint.X, _tempWall.StartingPoint.Z);
                Vector2 EndPoint = new Vector2(_tempWall.EndingPoint.X, _tempWall.EndingPoint.Z);
                returnLength = Mathf.CeilToInt(Vector2.Distance(StartPoint, EndPoint) * furnitureScale);
                setWallDisplayLength(wallGUID, returnLength);
            }
            else
            {
                RoomWallDto _roomWallDto = GetWallDataByGUID(wallGUID);
                if (_roomWallDto != null)
                {
                    RoomPointDto StartPoint;
                    RoomPointDto EndPoint;
                    GetWallBeginAndEndPoint(_roomWallDto, out StartPoint, out EndPoint);
                    if (StartPoint != null && EndPoint != null)
                    {
                        Vector2 pt1 = new Vector2((float)StartPoint.x, (float)StartPoint.y);
                        Vector2 pt2 = new Vector2((float)EndPoint.x, (float)EndPoint.y);
                        returnLength = Mathf.CeilToInt(Vector2.Distance(pt1, pt2) * furnitureScale);
                        setWallDisplayLength(wallGUID, returnLength);
                    }
                }
            }
            shareMethods.AddDiagnosisLogStrMessage("getWallDisplayLengt 222");
        }
        shareMethods.AddDiagnosisLogStrMessage("getWallDisplayLengt end");
        return returnLength;
    }
}
