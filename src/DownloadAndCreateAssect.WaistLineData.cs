using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.Networking;


#if UNITY_WEBGL
using Callback = LantaviaUnityShare.JSAPI3D;
#else
#endif

#pragma warning disable 0612
public partial class DownloadAndCreateAssect:MonoBehaviour
{
    public void RefulshBoDaXianLayer(RoomDto cRoomDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("RefulshBoDaXianLayer",false);
        float yFloor = 0.0011f;
        float zPos = -5.1f;
        float marginFloor = 1f;
        if (cRoomDto.BoDaXianList!=null&&cRoomDto.BoDaXianList.Count>1)
        {
            SortBoDaXian(cRoomDto.BoDaXianList);//进行冒泡排序
            for (int i = 0; i < cRoomDto.BoDaXianList.Count; i++)
            {
                if (cRoomDto.BoDaXianList[i]!=null&&cRoomDto.BoDaXianList[i].DeleteStatus!=1)
                {
                    List<GameObject> vGameobj = getBoDaXianGroupObjs(cRoomDto.BoDaXianList[i],false);
                    for (int j = 0; j < vGameobj.Count; j++)
                    {
                        if (vGameobj[j].tag == "boDaXianFenQu")
                            vGameobj[j].transform.localPosition = new Vector3(vGameobj[j].transform.localPosition.x,yFloor-0.0003f,vGameobj[j].transform.localPosition.z);
                        else if(vGameobj[j].tag == "boDaXian")
                            vGameobj[j].transform.localPosition = new Vector3(vGameobj[j].transform.localPosition.x,yFloor,vGameobj[j].transform.localPosition.z);
                        else
                            vGameobj[j].transform.localPosition = new Vector3(vGameobj[j].transform.localPosition.x,yFloor+0.0002f,vGameobj[j].transform.localPosition.z);
                    }
                    
                    //2D
                    List<GameObject> vGameobj2d = getBoDaXianGroupObjs2D(cRoomDto.BoDaXianList[i],false);
                    for (int j = 0; j < vGameobj2d.Count; j++)
                    {
                        if (vGameobj2d[j].tag == "boDaXianFenQu")
                            vGameobj2d[j].transform.localPosition = new Vector3(vGameobj2d[j].transform.localPosition.x,vGameobj2d[j].transform.localPosition.y,zPos);
                        else if(vGameobj2d[j].tag == "boDaXian")
                            vGameobj2d[j].transform.localPosition = new Vector3(vGameobj2d[j].transform.localPosition.x,vGameobj2d[j].transform.localPosition.y,zPos-0.01f);
                        else
                            vGameobj2d[j].transform.localPosition = new Vector3(vGameobj2d[j].transform.localPosition.x,vGameobj2d[j].transform.localPosition.y,zPos-0.01f);
                    }
                    zPos -= 0.02f;

                    yFloor += 0.0004f;

                    marginFloor = 2f;
                }
            }
        }

        if(cRoomDto.RoomProductDtoGUIDList!=null&&cRoomDto.RoomProductDtoGUIDList.Count>0)
        { 
            int yx1 = 0;
            for (int i = 0; i < cRoomDto.RoomProductDtoGUIDList.Count; i++)
            {
                RoomProductDto proDto = ShareMethods.GetProductDataByGUID(cRoomDto.RoomProductDtoGUIDList[i]);
                if (proDto != null && proDto.DeleteStatus == 0 && proDto.categoryID == 7390)
                {
                    GameObject solrirel3dObj = ShareMethods.GetProduct3DGObj(proDto.gUID);
                    if (solrirel3dObj != null)
                    {
                        proDto.setProMarginFloor(marginFloor);
                        float width = float.Parse(proDto.realSize.Split(new char[] { '_' })[0]) / ShareMethods.furnitureScale;
                        float height = float.Parse(proDto.realSize.Split(new char[] { '_' })[1]) / ShareMethods.furnitureScale;
                        float coordinateX = float.Parse(proDto.coordinate.Split(new char[] { '_' })[0]) / ShareMethods.exceptNum;
                        float coordinateY = float.Parse(proDto.coordinate.Split(new char[] { '_' })[1]) / ShareMethods.exceptNum;
                        List<Vector2> cVec = DrawRoomScript.drawRoomScript.shareMathD.getPointsByLengthAndWidth(new Vector2(0f, 0f),width / ShareMethods.exceptNum / 2,height / ShareMethods.exceptNum / 2);//根据长宽求出长方形的坐标
                        RefreshSolriRelMesh(solrirel3dObj, cVec, proDto);
                        yx1++;
                        if (yx1 < 2)
                        {
                            marginFloor += 4f;
                        }
                    }
                }
            }
        }
    }
    public  BoDaXianWallDto getBoDaXianWallDto(string wGuid, BoDaXianDto cBoDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getBoDaXianWallDto start");
        BoDaXianWallDto bodaxianWallDto = null;
        //遍历墙列表 匹配墙id
        for (int i = 0; i < cBoDto.BoDaXianWalls.Count; i++)
        {
            if (wGuid.Contains(cBoDto.BoDaXianWalls[i].GUID))
            {
                bodaxianWallDto = cBoDto.BoDaXianWalls[i];
                break;
            }
        }
        return bodaxianWallDto;
    }

    public BoDaXianPointDto getBoDaXianPointDto(string boPGuid, BoDaXianDto cBoDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getBoDaXianPointDto");
        BoDaXianPointDto bodaxianPointDto = null;
        //遍历踢线点列表 匹配点guid
        for (int i = 0; i < cBoDto.BoDaXianPoints.Count; i++)
        {
            if (boPGuid.Contains(cBoDto.BoDaXianPoints[i].GUID))
            {
                bodaxianPointDto = cBoDto.BoDaXianPoints[i];
                break;
            }
        }
        return bodaxianPointDto;
    }

    //根据踢线对象 找踢线组对象(包含墙面+踢线点)
    public List<GameObject> getBoDaXianGroupObjs(BoDaXianDto cBoDto, bool isUndoOrRedo = false)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getBoDaXianGroupObjs");
        List<GameObject> bodaxianObjGroup = new List<GameObject>();
        for (int i = 0; i < GlobalObject.boDaXianParent.transform.childCount; i++)
        {
            GameObject vGameobj = GlobalObject.boDaXianParent.transform.GetChild(i).gameObject;
            if (isUndoOrRedo || vGameobj.activeSelf)
            {
                FurnitureInfo3D mInfo = vGameobj.GetComponent<FurnitureInfo3D>();
                if (mInfo != null)
                {
                    if (mInfo.boDaXianDto != null)
                    {
                        if (mInfo.boDaXianDto.GUID == cBoDto.GUID)
                        {
                            bodaxianObjGroup.Add(vGameobj);
                        }
                    }
                }
            }
        }
        return bodaxianObjGroup;
    }

    //根据踢线对象 找踢线组对象(包含墙面+踢线点)2D
    public List<GameObject> getBoDaXianGroupObjs2D(BoDaXianDto cBoDto,bool isUndoOrRedo = false)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getBoDaXianGroupObjs2D");
        List<GameObject> bodaxianObjGroup = new List<GameObject>();
        for (int i = 0; i < GlobalObject.BoDaXianParent_2D.transform.childCount; i++)
        {
            GameObject vGameobj = GlobalObject.BoDaXianParent_2D.transform.GetChild(i).gameObject;
            if (isUndoOrRedo || vGameobj.activeSelf)
            {
                FurnitureInfo3D mInfo = vGameobj.GetComponent<FurnitureInfo3D>();
                if (mInfo != null)
                {
                    if (mInfo.boDaXianDto != null)
                    {
                        if (mInfo.boDaXianDto.GUID == cBoDto.GUID)
                        {
                            bodaxianObjGroup.Add(vGameobj);
                        }
                    }
                }
            }
        }
        return bodaxianObjGroup;
    }

    /// <summary>
    /// 根据键值对平方米大小进行冒泡排序
    /// </summary>
    /// <param name="cList"></param>
    public void SortBoDaXian(List<BoDaXianDto> cList)
    {
        for (int i = 1; !(i >= cList.Count); ++i)
        {
            bool exchange = true;
            for (int j = 0; j < cList.Count - i; ++j)
            {
                if (cList[j].Area < cList[j + 1].Area)
                {
                    exchange = false;
                    BoDaXianDto temp = cList[j];
                    cList[j] = cList[j + 1];
                    cList[j + 1] = temp;
                }
            }
            if (exchange)
                break;
        }
    }

    public List<Vector2> getBoDaXianPoints(List<string> points)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getBoDaXianPoints");
        List<Vector2> pointsVec = new List<Vector2>();
        for (int i = 0; i < points.Count; i++)
        {
            string[] sPoint = points[i].Split('_');
            Vector2 cVec = new Vector2(float.Parse(sPoint[0])/ShareMethods.exceptNum, float.Parse(sPoint[1])/ShareMethods.exceptNum);
            pointsVec.Add(cVec);
        }
        return pointsVec;
    }

    public List<BoDaXianPointDto> getBoDaXianPointsDto(List<string> points, BoDaXianDto cBoDaXianD)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getBoDaXianPointsDto");
        List<BoDaXianPointDto> pointsVec = new List<BoDaXianPointDto>();
        for (int i = 0; i < points.Count; i++)
        {
            string[] sPoint = points[i].Split('_');
            BoDaXianPointDto cVec = new BoDaXianPointDto();
            cVec.X = double.Parse(sPoint[0]);
            cVec.Y = double.Parse(sPoint[1]);
            cVec.GUID = Guid.NewGuid().ToString() ?? "";
            cVec.ParentGUID = cBoDaXianD.GUID;
            pointsVec.Add(cVec);
        }
        return pointsVec;
    }

    public List<Vector2> getBoDaXianPointsVec(List<BoDaXianPointDto> cPointsDto, bool is3D = false)
    {
        List<Vector2> pointsVec = new List<Vector2>();
        for (int i = 0; i < cPointsDto.Count; i++)
        {
            Vector2 cVec = new Vector2();
            if (is3D)
            {
                cVec = new Vector2((float)cPointsDto[i].X / ShareMethods.exceptNum, (float)cPointsDto[i].Y / ShareMethods.exceptNum);
            }
            else
            {
                cVec = new Vector2((float)cPointsDto[i].X, (float)cPointsDto[i].Y);
            }

            float mx = (float)cVec.x;
            float my = (float)cVec.y;

            if (!(float.IsNaN(mx) || float.IsNaN(my)))
            {
                if (mx <= 100000 && my <= 100000)
                {
                    pointsVec.Add(cVec);
                }
            }
        }
        return pointsVec;
    }
    #region//根据数据生成腰线

    public void CreateYaoxianAllOrSingle(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoxianAllOrSingle");
        Boolean isCreateYaoXianOnZhuZi = false;

        if (curHitObj != null && curHitObj.transform.parent != null
            && curHitObj.transform.parent.name.Contains("zhuzi_M"))
        {
            isCreateYaoXianOnZhuZi = true;
        }
        string vGroupGuid = Guid.NewGuid().ToString();
        if (isCreateYaoXianOnZhuZi)
        {
            ShareMethods.shareMethods.AddLogStrMessage("isCreateYaoXianOnZhuZi true", false);
            CreateYaoXianDataToZhuZi(proDto, is3D, curHitObj, curHitPoint, vGroupGuid);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateYaoxianAllOrSingle",false);
            if (DragProductToU3D.dragProductToU3D.lastoverList.Count == 0)
            {
                if (curHitObj != null && curHitObj.transform.parent != null)
                {
                    RoomWallDto cWall = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                    if (cWall != null)
                    {
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddYaoXian, cWall, (RoomProductDto)null, null, null, null);
                    }
                }
                CreateYaoXianData(proDto, is3D, curHitObj, curHitPoint, vGroupGuid);
            }
            else
            {
                List<string> upList = new List<string>();
                List<string> wallGuidList = new List<string>();
                foreach (GameObject go in DragProductToU3D.dragProductToU3D.lastoverList)
                {

                    if (go == null || go.name.ToLower().Contains("panding") || go.name == "WallMesh__Top" || go.name == "WallMesh__Bottom")
                    {

                    }
                    else
                    {
                        if (go != null && go.transform.parent != null)
                        {
                            RoomWallDto cWall = ShareMethods.GetWallDataByGUID(go.transform.parent.name);
                            if (cWall != null)
                            {
                                if (!wallGuidList.Contains(cWall.gUID))
                                {
                                    wallGuidList.Add(cWall.gUID);
                                    upList.Add(JsonConvert.SerializeObject(cWall));
                                }
                            }
                        }
                        CreateYaoXianData(proDto, is3D, go, curHitPoint, vGroupGuid);
                    }
                }
                DragProductToU3D.dragProductToU3D.lastoverList.Clear();
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddYaoXian, null, null, upList, null, null);
            }
        }
    }
    public GameObject CreateYaoXianData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, string groupGUID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoXianData");
        if (curHitObj == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return null;
        }
        CSencesController.Instance.fnDragProDontAdd(false);
        if (curHitObj.transform.parent == null || curHitObj.transform.parent.name == "zhuzi_M")//若击中的对象是柱子上的墙即返回,该柱子的父对象名为zhuzi_M为柱子墙
            return null;
        RoomWallDto cWall = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
        if (cWall == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return null;
        }
        GameObject curHitObj2 = curHitObj;
        GaiaDrawingEnginee.GaiaWall cGaiaWallForArc = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(cWall.gUID);
        if (cGaiaWallForArc != null && cGaiaWallForArc.isArcWall)
        {
            return null;
        }

        //击中物体为腰线分区时，取腰线所属的墙面
        if (curHitObj.tag == "yaoxianfenqu")//设计师直接点击物体添加的情况
        {
            if (curHitObj.GetComponent<FurnitureInfo3D>() != null)
            {
                if (curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto != null)
                {
                    //yaoxianfenqu：查询腰线所属的墙
                    YaoXianDto yaoxianmodel = curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                    cWall = ShareMethods.GetWallDataByGUID(yaoxianmodel.WallGUID);
                    GameObject mWallGObj = ShareMethods.GetWall3DGObj(cWall);
                    if (yaoxianmodel.WallMeshName.Contains("a"))
                    {
                        curHitObj2 = ShareMethods.GetSubGameObjectBySubName(mWallGObj, "WallMesh_A");
                    }
                    else
                    {
                        curHitObj2 = ShareMethods.GetSubGameObjectBySubName(mWallGObj, "WallMesh_B");
                    }
                }
            }
        }

        RoomDto cRoomDto = ShareMethods.GetWallMeshInRoom(cWall, curHitObj2);

        if (cRoomDto == null)
        {
            return null;
        }

        List<YaoXianDto> yaoXianList = ShareMethods.ReturnCurWallYaoXianNum(null, cWall, cRoomDto.gUID);
        if (yaoXianList.Count >= 2)
        {
            string showStr = "MoreYaoXian";
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(showStr);//("已达到添加腰线上限");
            return null;
        }
        bool isCreateAllWall = ShareMethods.CheckYaoXianIsCreateAllWall(cRoomDto);//屋子数据创建腰线墙面信息
        float maginFloor = 1000f;
        if (yaoXianList.Count == 1 && yaoXianList[0] != null)
        {
            YaoXianDto yaoXianDto = yaoXianList[0];
            if ((curHitObj.name == "WallMesh_A" && yaoXianDto.WallMeshName == "a")
                || (curHitObj.name == "WallMesh_B" && yaoXianDto.WallMeshName == "b"))//已经存在的情况下，再次添加腰线位置 直接默认在上方添加
            {
                if ((yaoXianDto.MarginFloor/ShareMethods.exceptNum/ ShareMethods.furnitureScale) > curHitPoint.y)
                {
                    maginFloor = (float)yaoXianDto.MarginFloor / 2;
                }
                else
                {
                    maginFloor = curHitPoint.y * ShareMethods.exceptNum* ShareMethods.furnitureScale;
                }
            }
        }
        string meshName = null;
        if (curHitObj != null)
        {
            if (curHitObj.name == "WallMesh_A" || curHitObj.name == "WallMesh_B")
            {
                meshName = curHitObj.name;
            }
        }
        YaoXianDto curYaoxianDto = NewYaoXianDto(cRoomDto, cWall, proDto, groupGUID, maginFloor, meshName);
        cWall.YaoXianList.Add(curYaoxianDto);
        GameObject vGameObject = CreateYaoXianGObj(cWall, curYaoxianDto, proDto, null, null, isCreateAllWall, true);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoXianData end");
        return vGameObject;
    }

    //点击在柱子上添加腰线
    public List<string> CreateYaoXianDataToZhuZi(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, string groupGUID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoXianDataToZhuZi start");
        RoomProductDto cProDto = null;
        if (curHitObj == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return null;
        }
        if (curHitObj.transform.parent != null)
        {
            if (curHitObj.transform.parent.parent != null)
            {
                cProDto = ShareMethods.GetProductDataByGUID(curHitObj.transform.parent.parent.name);
            }
        }
        if (cProDto == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return null;
        }
        CSencesController.Instance.fnDragProDontAdd(false);
        if (cProDto.zhuZiYaoXianList.Count >= 2)
        {
            string showStr = "每个柱子最多只能添加两条腰线";
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(showStr);//当腰线数量超过2给出相应提示
            return null;
        }

        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.OnPillar_AddYaoXian, null, cProDto, null, null, null);
        float maginFloor = curHitPoint.y * ShareMethods.exceptNum* ShareMethods.furnitureScale;
        YaoXianDto curYaoxianDto = NewYaoXianDtoToZhuZi(cProDto, proDto, groupGUID, maginFloor);
        cProDto.zhuZiYaoXianList.Add(curYaoxianDto);
        CreateYaoXianGObjToZhuZi(cProDto);
        List<string> yaoXianGUIDList = new List<string>();
        yaoXianGUIDList.Add(curYaoxianDto.GUID);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoXianDataToZhuZi end");
        return yaoXianGUIDList;
    }

    public YaoXianDto NewYaoXianDto(RoomDto _room, RoomWallDto wall, Products proDto, string groupGUID, float marginFloor, string meshName = null)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("NewYaoXianDto start");
        MyTextureDto cMtextureDto = new MyTextureDto();
        YaoXianDto curYaoXian = new YaoXianDto();
        GameObject wallObj = ShareMethods.getWallObjectByGUID(wall.gUID);
        curYaoXian.GUID = Guid.NewGuid().ToString();
        curYaoXian.RoomGUID = _room.gUID;
        curYaoXian.WallGUID = wall.gUID;
        bool isWallmeshA = false;
        if (meshName == null)
        {
            if (!string.IsNullOrEmpty(wall.WallmeshARoomGuid) && wall.WallmeshARoomGuid == _room.gUID)
            {
                curYaoXian.WallMeshName = "a";
                cMtextureDto = wall.WallMeshATex;
                isWallmeshA = true;
            }
            if (!string.IsNullOrEmpty(wall.WallmeshBRoomGuid) && wall.WallmeshBRoomGuid == _room.gUID)
            {
                curYaoXian.WallMeshName = "b";
                cMtextureDto = wall.WallMeshBTex;
                isWallmeshA = false;
            }
        }
        else
        {
            if (meshName == "WallMesh_A")
            {
                curYaoXian.WallMeshName = "a";
                cMtextureDto = wall.WallMeshATex;
                isWallmeshA = true;
            }
            else if (meshName == "WallMesh_B")
            {
                curYaoXian.WallMeshName = "b";
                cMtextureDto = wall.WallMeshBTex;
                isWallmeshA = false;
            }
        }

        curYaoXian.Width = 100f;
        curYaoXian.MarginFloor = marginFloor;
        curYaoXian.DeleteStatus = 0;
        curYaoXian.MyGroupGUID = groupGUID;

        curYaoXian.YaoXianTex = new MyTextureDto();
        curYaoXian.YaoXianTex.GUID = Guid.NewGuid().ToString();
        curYaoXian.YaoXianTex.TexColor = "1_1_1";
        curYaoXian.YaoXianTex.ParentGUID = curYaoXian.GUID;
        curYaoXian.YaoXianTex.ProductID = proDto.ID;
        curYaoXian.YaoXianTex.ProductTexURL = proDto.FloorTexturedownloadURL;
        curYaoXian.YaoXianTex.TexSize = "100_100";
        curYaoXian.YaoXianTex.TexOffset = "0_0";
        curYaoXian.YaoXianTex.TexAngle = 0;
        allYaoXianDtoList.Add(curYaoXian);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("NewYaoXianDto 1");
        curYaoXian.WallTex = new MyTextureDto();
        curYaoXian.WallTex.GUID = Guid.NewGuid().ToString();
        HouseUsedCustomImage cCusImgE = null;
        if (isWallmeshA)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("NewYaoXianDto 2");
            if (wall.WallmeshAcolor != null && wall.WallmeshAcolor != "")
            {
                cMtextureDto.TexColor = wall.WallmeshAcolor;
            }
            if (wall.WallmeshATextureID != null && wall.WallmeshATextureID != "")
            {
                cMtextureDto.ProductID = wall.WallmeshATextureID;
                Products cproDto = CSencesController.Instance.fnGetProducts(wall.WallmeshATextureID);
                if (cproDto != null)
                {
                    cMtextureDto.ProductTexURL = cproDto.FloorTexturedownloadURL;
                }
            }
            for (int i = 0; i < ShareMethods.currentProgramData.HouseUsedCustomImage.Count; i++)
            {
                if (ShareMethods.currentProgramData.HouseUsedCustomImage[i] != null && ShareMethods.currentProgramData.HouseUsedCustomImage[i].State != 1)
                {
                    if (ShareMethods.currentProgramData.HouseUsedCustomImage[i].WallGUID == wall.gUID)
                    {
                        if (ShareMethods.currentProgramData.HouseUsedCustomImage[i].gUID != null && ShareMethods.currentProgramData.HouseUsedCustomImage[i].gUID.Length > 5)
                        {
                            if ((ShareMethods.currentProgramData.HouseUsedCustomImage[i].WallMeshName).ToLower().Contains("a"))
                            {
                                cCusImgE = ShareMethods.currentProgramData.HouseUsedCustomImage[i].Clone();
                                cCusImgE.gUID = Guid.NewGuid().ToString();
                                cCusImgE.WallGUID = curYaoXian.WallTex.GUID;
                                cCusImgE.BelongCategory = "yaoxianfenqu";
                                ShareMethods.currentProgramData.HouseUsedCustomImage.Add(cCusImgE);
                                break;
                            }
                        }
                    }
                }

            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("NewYaoXianDto 3");
            if (wall.WallmeshBcolor != null && wall.WallmeshBcolor != "")
            {
                cMtextureDto.TexColor = wall.WallmeshBcolor;
            }
            if (wall.WallmeshBTextureID != null && wall.WallmeshBTextureID != "")
            {
                cMtextureDto.ProductID = wall.WallmeshBTextureID;
                Products cproDto = CSencesController.Instance.fnGetProducts(wall.WallmeshBTextureID);
                if (cproDto != null)
                {
                    cMtextureDto.ProductTexURL = CSencesController.Instance.fnGetD3ProductTexDownloadURLByProID(long.Parse(wall.WallmeshBTextureID));
                }
            }

            for (int i = 0; i < ShareMethods.currentProgramData.HouseUsedCustomImage.Count; i++)
            {
                if (ShareMethods.currentProgramData.HouseUsedCustomImage[i] != null && ShareMethods.currentProgramData.HouseUsedCustomImage[i].State != 1)
                {
                    if (ShareMethods.currentProgramData.HouseUsedCustomImage[i].WallGUID == wall.gUID)
                    {
                        if (ShareMethods.currentProgramData.HouseUsedCustomImage[i].gUID != null && ShareMethods.currentProgramData.HouseUsedCustomImage[i].gUID.Length > 5)
                        {
                            if ((ShareMethods.currentProgramData.HouseUsedCustomImage[i].WallMeshName).ToLower().Contains("b"))
                            {
                                cCusImgE = ShareMethods.currentProgramData.HouseUsedCustomImage[i].Clone();
                                cCusImgE.gUID = Guid.NewGuid().ToString();
                                cCusImgE.WallGUID = curYaoXian.WallTex.GUID;
                                cCusImgE.BelongCategory = "yaoxianfenqu";
                                ShareMethods.currentProgramData.HouseUsedCustomImage.Add(cCusImgE);
                                break;
                            }
                        }
                    }
                }

            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("NewYaoXianDto 4");
        if (cMtextureDto!=null&&cMtextureDto.TexColor != null && cMtextureDto.TexColor != "")
        {
            curYaoXian.WallTex.TexColor = cMtextureDto.TexColor;
        }
        curYaoXian.WallTex.ParentGUID = curYaoXian.GUID;
        if (cMtextureDto!=null&&cMtextureDto.ProductID != null && cMtextureDto.ProductID != "")
        {
            curYaoXian.WallTex.ProductID = cMtextureDto.ProductID;
        }
        if (cMtextureDto!=null&&cMtextureDto.ProductTexURL != null && cMtextureDto.ProductTexURL != "")
        {
            curYaoXian.WallTex.ProductTexURL = cMtextureDto.ProductTexURL;
        }
        else { curYaoXian.WallTex.ProductTexURL = "default"; }
        if (cMtextureDto!=null&&cMtextureDto.TexSize != null && cMtextureDto.TexSize != "" && cMtextureDto!=null &&cMtextureDto.ProductID != null)
        {
            curYaoXian.WallTex.TexSize = cMtextureDto.TexSize;
        }
        if (cMtextureDto!=null&&cMtextureDto.TexOffset != null && cMtextureDto.TexOffset != "")
        {
            curYaoXian.WallTex.TexOffset = cMtextureDto.TexOffset;
        }
        curYaoXian.WallTex.TexAngle = cMtextureDto.TexAngle;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("NewYaoXianDto end");
        return curYaoXian;
    }
    public YaoXianDto NewYaoXianDtoToZhuZi(RoomProductDto _zhuZiProDto, Products proDto, string groupGUID, float marginFloor)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("NewYaoXianDtoToZhuZi start");
        YaoXianDto curYaoXian = new YaoXianDto();
        curYaoXian.GUID = Guid.NewGuid().ToString();
        curYaoXian.RoomGUID = _zhuZiProDto.RoomDtoGuid;//RoomDtoGuid
        curYaoXian.WallGUID = _zhuZiProDto.gUID;
        curYaoXian.WallMeshName = "a";
        curYaoXian.Width = 100f;
        curYaoXian.MarginFloor = marginFloor;
        curYaoXian.DeleteStatus = 0;
        curYaoXian.MyGroupGUID = groupGUID;

        curYaoXian.YaoXianTex = new MyTextureDto();
        curYaoXian.YaoXianTex.GUID = Guid.NewGuid().ToString();
        curYaoXian.YaoXianTex.TexColor = "1_1_1";
        curYaoXian.YaoXianTex.ParentGUID = curYaoXian.GUID;
        curYaoXian.YaoXianTex.ProductID = proDto.ID;
        curYaoXian.YaoXianTex.ProductTexURL = proDto.FloorTexturedownloadURL;
        curYaoXian.YaoXianTex.TexSize = "100_100";
        curYaoXian.YaoXianTex.TexOffset = "0_0";
        curYaoXian.YaoXianTex.TexAngle = 0;
        allYaoXianDtoList.Add(curYaoXian);

        curYaoXian.WallTex = new MyTextureDto();
        curYaoXian.WallTex.GUID = Guid.NewGuid().ToString();
        curYaoXian.WallTex.ParentGUID = curYaoXian.GUID;
        curYaoXian.WallTex.ProductTexURL = "default";
        curYaoXian.WallTex.TexAngle = 0;
        if (_zhuZiProDto.liangZhuTexProID != null && _zhuZiProDto.liangZhuTexProID != "")
        {
            curYaoXian.WallTex.ProductID = _zhuZiProDto.liangZhuTexProID;
            Products cproDto = CSencesController.Instance.fnGetProducts(_zhuZiProDto.liangZhuTexProID);
            if (cproDto != null)
            {
                curYaoXian.WallTex.ProductTexURL = cproDto.FloorTexturedownloadURL;
            }
        }
        if (_zhuZiProDto.liangZhuTexProTexWidth > 0 && _zhuZiProDto.liangZhuTexProTexHeight > 0)
        {
            curYaoXian.WallTex.TexSize = _zhuZiProDto.liangZhuTexProTexWidth.ToString() + "_" + _zhuZiProDto.liangZhuTexProTexHeight.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("NewYaoXianDtoToZhuZi end");
        return curYaoXian;
    }
    #endregion


    #region//刷新腰线
    public void RefulshYaoXian(RoomWallDto cWall, bool isDownloadTex = true)
    {
        ShareMethods.shareMethods.AddLogStrMessage("RefulshYaoXian begin",false);

        if (cWall != null && cWall.YaoXianList != null && cWall.YaoXianList.Count > 0)
        {

            for (int i = 0; i < cWall.YaoXianList.Count; i++)
            {
                YaoXianDto cYaoXianDto = cWall.YaoXianList[i];
                if (cYaoXianDto != null && cYaoXianDto.DeleteStatus == 0)
                {
                    GameObject yaoXianGObj = ShareMethods.GetProduct3DGObj(cYaoXianDto.GUID);
                    GameObject wallGObj = ShareMethods.GetProduct3DGObj(cYaoXianDto.WallTex.GUID);
                    Products cpro = CSencesController.Instance.fnGetProducts(cYaoXianDto.YaoXianTex.ProductID);
                    cYaoXianDto.YaoXianTex.ProductTexURL = cpro.FloorTexturedownloadURL;
                    GameObject lastHitObjGP = CreateYaoXianGObj(cWall, cYaoXianDto, cpro, yaoXianGObj, wallGObj, false, isDownloadTex);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RefulshYaoXian end",false);
    }

    public void RefulshYaoXian(YaoXianDto cYaoXianDto, bool isDownloadTex = false)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshYaoXian start");
        RoomWallDto cWall = ShareMethods.GetWallDataByGUID(cYaoXianDto.WallGUID);
        GameObject yaoXianGObj = ShareMethods.GetProduct3DGObj(cYaoXianDto.GUID);
        GameObject wallGObj = ShareMethods.GetProduct3DGObj(cYaoXianDto.WallTex.GUID);
        Products cpro = CSencesController.Instance.fnGetProducts(cYaoXianDto.YaoXianTex.ProductID);
        cYaoXianDto.YaoXianTex.ProductTexURL = cpro.FloorTexturedownloadURL;
        GameObject lastHitObjGP = CreateYaoXianGObj(cWall, cYaoXianDto, cpro, yaoXianGObj, wallGObj, false , isDownloadTex);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshYaoXian end");
    }

    #endregion
}
