/*
 * Runs the hand-drawn BoDaXian outline mode of CHouse3D, and also holds other helpers:
 * texture-quality switching, a print-data export built around a screen grab, two methods that send
 * a product's size and IDs to the native UI as JSON, and copying sub-texture records into a cloud
 * render result. setBoDaXianOpenDrawState(true) turns the 3D camera into a straight-down
 * orthographic view over the current room and moves that room's furniture to a non-rendered layer.
 * Drawn points and segments live in boDaXianPointList and boDaXianWallList, and their scene
 * objects are found by name under GlobalObject.boDaXianParent. SetCurrentBoDaXianLength rebuilds
 * the last segment at a typed length, setBoDaXianGObjMesh gives a segment its quad mesh, and
 * cancelHandBoDaXian destroys everything and leaves draw mode. returnPrintData is a coroutine that
 * groups products, grabs the screen, writes two PNG files and sends the result out as JSON.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.Linq;
using UnityEngine.Rendering;

public partial class CHouse3D : MonoBehaviour
{
    private float exceptNum = 100f;

    private List <RoomWallDto> walls = new List<RoomWallDto>();

    public Vector3 mainCameraTargetOldPos = new Vector3(0, 0, 0);
    /// <summary>
    /// 返回3D画布数据时，卡顿到加载页 判断是否施工图
    /// </summary>
    [HideInInspector]
    public string my3DMarkingLineSize = "0";

    /// <summary>
    /// Emptied at the start of every texture-quality refresh in refreshTextureLoadingFile.
    /// </summary>
    [HideInInspector]
    public List<GameObject> waitingSetTexGObjs = new List<GameObject>();


    /// <summary>
    /// 获取原始渲染数据v
    /// </summary>
    /// 
    [HideInInspector]
    public OriginalRoomLight originalRoomLightData = new OriginalRoomLight();

    private List<string> addedRenderDoorWinHole = new List<string>();

    /// <summary>
    /// 当前渲染页面选择的灯光套餐
    /// </summary>
    public RenderLightPackage curSelectRenderLightPackage = RenderLightPackage.Balance;

    /// <summary>
    /// 点击2D找房子碰撞优化，渲染碰撞次数
    /// </summary>
    private int arount = 1;

    /// <summary>
    /// When camera hit 3dGObj need exclude
    /// </summary>
    private List<GameObject> cameraHit3DGObjs = new List<GameObject>();
    private List <GameObject> hit3DGObj = new List <GameObject>();
    private List <GameObject> wallTopGObj = new List <GameObject>();

    private float curScaleSize = 1;
    [HideInInspector]
    public float camera3DmaxScaleSize = 20f;

    private bool isBeginOndrag= true;
    
    private Dictionary<string, string> refulshWallMeshInRoom = new Dictionary<string, string>();
    private List<Vector2> refulshWallAllRoomPoints = new List<Vector2>();
    private Dictionary<string, List<Vector2>> refulshWallRoomPointsDic = new Dictionary<string, List<Vector2>>();
    
    //判断墙体结构边框绘制的
    [HideInInspector]
    public string alreadydetectionwall = "";
    
    //防止重复添加灯光用的 216 218 柜子 墙
    private List<string> addedLightGUID = new List<string>();

    #region 画墙迭代表数据
    /// <summary>
    /// Points placed while hand-drawing. SetCurrentBoDaXianLength reads X and Y of the last two,
    /// and each entry's temporaryGUID is the name of its scene object under
    /// GlobalObject.boDaXianParent.
    /// </summary>
    public List<BoDaXianPointDto> boDaXianPointList = new List<BoDaXianPointDto>();
    /// <summary>
    /// Segments of the drawing. Each GUID names its scene object under the same parent, and the
    /// last entry is the one SetCurrentBoDaXianLength replaces.
    /// </summary>
    public List<BoDaXianWallDto> boDaXianWallList = new List<BoDaXianWallDto>();

    #endregion

    #region 波打线数据及函数

    /// <summary>
    /// Moves the end of the segment being drawn so that it lies length/10 from the segment's start
    /// point, then rebuilds it. It needs at least two points in boDaXianPointList, or the index
    /// lookups throw. With an empty wall list the new position is computed but nothing changes.
    /// </summary>
    public void SetCurrentBoDaXianLength(float length)
    {
        //长宽
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurrentBoDaXianLength start");
        Vector2 p1 = new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 2].X, (float)boDaXianPointList[boDaXianPointList.Count - 2].Y);
        Vector2 p2 = new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 1].X, (float)boDaXianPointList[boDaXianPointList.Count - 1].Y);
        // Direction from p1 to p2 in degrees, which is what the Deg2Rad conversions below expect.
        // The branches below only choose the sign of the x offset.
        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(p1, p2);
        float x = 0;
        float z = 0;
        // Inside 135 to 225 degrees, the x sign depends on which side of p1 the point p2 lies.
        // Every other angle subtracts the cos term. z is p1.y minus length/10 times sin in all
        // four paths. Example: angle 0 and length 1000 give x = p1.x - 100 and z = p1.y.
        if ((angle > 135 && angle < 225) || (angle > 315 && angle < 45))
        {
            if (p2.x < p1.x)
            {
                // Example for this branch: angle 180, length 1000 and p2 left of p1 give x = p1.x
                // + 100*cos(180°) = p1.x - 100.
                x = p1.x + length / 10 * Mathf.Cos(Mathf.Deg2Rad * angle);
            }
            else
            {
                x = p1.x - length / 10 * Mathf.Cos(Mathf.Deg2Rad * angle);
            }

            if (p2.y > p1.y)
            {
                z = p1.y - length / 10 * Mathf.Sin(Mathf.Deg2Rad * angle);
            }
            else
            {
                z = p1.y - length / 10 * Mathf.Sin(Mathf.Deg2Rad * angle);
            }

        }
        else
        {
            if (p2.x > p1.x)
            {
                x = p1.x - length / 10 * Mathf.Cos(Mathf.Deg2Rad * angle);
            }
            else
            {
                x = p1.x - length / 10 * Mathf.Cos(Mathf.Deg2Rad * angle);
            }
            if (p2.y > p1.y)
            {
                z = p1.y - length / 10 * Mathf.Sin(Mathf.Deg2Rad * angle);
            }
            else
            {
                z = p1.y - length / 10 * Mathf.Sin(Mathf.Deg2Rad * angle);
            }
        }

        // The new point lies in the XZ plane at height 0, in the same units as the stored point
        // X/Y, because it is built from p1 without dividing by exceptNum.
        Vector3 newPos = new Vector3(x, 0, z);

        if(boDaXianWallList.Count > 0)
        {
            // Removes both the scene objects and the list entries of the last wall and the last
            // point, which is the end p2 of that segment. CreateBoDaXianDto then adds a point at
            // newPos.
            GameObject curWall = getBoDaXianObj(boDaXianWallList[boDaXianWallList.Count - 1].GUID);
            if (curWall != null)
            {
                GameObject.Destroy(curWall);
            }
            boDaXianWallList.RemoveAt(boDaXianWallList.Count - 1);

            GameObject curPoint = getBoDaXianObj(boDaXianPointList[boDaXianPointList.Count - 1].temporaryGUID);
            if (curPoint != null)
            {
                GameObject.Destroy(curPoint);
            }
            boDaXianPointList.RemoveAt(boDaXianPointList.Count - 1);

            CreateBoDaXianDto(newPos , false);
        }



        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurrentBoDaXianLength end");
    }

    /// <summary>
    /// Gives a BoDaXian object a flat quad mesh from the first four 2D points of boLine; fewer than
    /// four throws. The points are divided by ShareMethods.exceptNum and placed in the XZ plane at
    /// height 0. The method also makes sure the object has a MeshRenderer and a MeshCollider rather
    /// than a BoxCollider.
    /// </summary>
    public void setBoDaXianGObjMesh(GameObject boDaXianGObj , Vector2[] boLine)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setBoDaXianGObjMesh start");

        List<Vector3> point3D = new List<Vector3>();
        point3D.Add(new Vector3(boLine[0].x / ShareMethods.exceptNum, 0, boLine[0].y / ShareMethods.exceptNum));
        point3D.Add(new Vector3(boLine[1].x / ShareMethods.exceptNum, 0, boLine[1].y / ShareMethods.exceptNum));
        point3D.Add(new Vector3(boLine[2].x / ShareMethods.exceptNum, 0, boLine[2].y / ShareMethods.exceptNum));
        point3D.Add(new Vector3(boLine[3].x / ShareMethods.exceptNum, 0, boLine[3].y / ShareMethods.exceptNum));
        // In Unity a y scale of -1 leaves these flat vertices in place but reverses the triangle
        // winding, so the face direction depends on whether the points run clockwise.
        if(DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(new List<Vector2>(boLine)))
        {
            //顺时针
            boDaXianGObj.transform.localScale = new Vector3(1,1,1);
        }
        else
        {
            boDaXianGObj.transform.localScale = new Vector3(1, -1, 1);
        }
        Vector2[] uv = new Vector2[point3D.Count];
        // Two triangles fanned from vertex 0 (0-1-2 and 0-2-3) cover the quad, which assumes the
        // four points go round its edge in order.
        int[] triangles = { 0, 1, 2, 0, 2, 3 };
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setBoDaXianGObjMesh 1");
        // The texture is stretched once over the quad: point 0 gets the top-left UV corner, point
        // 1 top-right, point 2 bottom-right and point 3 bottom-left.
        uv[3] = new Vector2(0, 0);
        uv[2] = new Vector2(1, 0);
        uv[1] = new Vector2(1, 1);
        uv[0] = new Vector2(0, 1);

        MeshFilter filter = null;
        if(boDaXianGObj.GetComponent<MeshFilter>() == null)
        {
            filter = boDaXianGObj.AddComponent<MeshFilter>();
        }
        else
        {
            filter = boDaXianGObj.GetComponent<MeshFilter>();
        }

        if (boDaXianGObj.GetComponent<MeshRenderer>() == null)
        {
            boDaXianGObj.AddComponent<MeshRenderer>();
        }

        //addWallBoxCollider 加的判断也得加
        if(boDaXianGObj.GetComponent<BoxCollider>() != null)
        {
            // Removes any BoxCollider so that the MeshCollider added next handles hits on this
            // object. Destroy takes effect at the end of the frame.
            Destroy(boDaXianGObj.GetComponent<BoxCollider>());
        }

        if (boDaXianGObj.GetComponent<MeshCollider>() == null)
        {
            boDaXianGObj.AddComponent<MeshCollider>();
        }

        // DrawMesh builds the Mesh from the vertices, UVs and triangles, and assigning filter.mesh
        // gives this object its own mesh instance.
        filter.mesh = ShareMethods.DrawMesh(point3D.ToArray(), uv, triangles);



        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setBoDaXianGObjMesh end");
    }

    /// <summary>
    /// Finds a BoDaXian scene object by name among the direct children of
    /// GlobalObject.boDaXianParent. The first match wins, deeper descendants are not searched, and
    /// null means nothing matched.
    /// </summary>
    GameObject getBoDaXianObj(string name)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getBoDaXianObj");
        for (int i = 0; i < GlobalObject.boDaXianParent.transform.childCount; i++)
        {
            if(GlobalObject.boDaXianParent.transform.GetChild(i).name == name)
            {
                return GlobalObject.boDaXianParent.transform.GetChild(i).gameObject;
            }
        }
        return null;
    }
    /// <summary>
    /// camera 俯视化 波打线手绘
    /// </summary>
    /// <param name="isDraw"></param>
    public void setBoDaXianOpenDrawState(bool isDraw)
    {
        // Cabinets are closed when entering draw mode and opened again when leaving it, before the
        // camera changes.
        if (isDraw)
        {
            CheckCabinetCollider.closeCabinet(false);
        }
        else
        {
            //open
            CheckCabinetCollider.openCabinet();

        }
        ShareMethods.shareMethods.AddLogStrMessage("setBoDaXianOpenDrawState start");
        // Yaw 0 and pitch 90 are set on TBOrbit in both directions, so the orbit controller's
        // target is a straight-down view whether it is being enabled or disabled.
        GlobalObject.camera3D.GetComponent<Camera>().orthographic = isDraw;
        GlobalObject.camera3D.GetComponent<TBOrbit>().idealYaw = 0;
        GlobalObject.camera3D.GetComponent<TBOrbit>().idealPitch = 90;

        // While drawing, 2D/3D switching is locked and the orbit controller is disabled, so the
        // camera stays where this method puts it.
        CSencesController.Instance.IsLock2Dand3D = isDraw;

        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(!isDraw);

        if (isDraw)
        {
            ShareMethods.shareMethods.AddLogStrMessage("setBoDaXianOpenDrawState 1");
            // Uses the clicked room, except that a program with exactly one room always uses that
            // room, even when nothing is clicked.
            RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if(ShareMethods.currentProgramData.RoomList.Count == 1)
            {
                currentRoom = ShareMethods.currentProgramData.RoomList[0];
            }

            if(currentRoom != null && currentRoom.PointGUIDList != null)
            {
                // Places the camera 4 units above the average of the room's point coordinates. The
                // sum skips points that fail to load, but the divisor is the full GUID count. An
                // empty list gives 0/0, which is NaN for float. Example: points that divide down
                // to (0,0), (4,0), (4,3) and (0,3) put the camera at (2, 4, 1.5).
                float x = 0f;
                float y = 0f;

                foreach (string wallPointGuid in currentRoom.PointGUIDList)
                {
                    RoomPointDto roomWallPointDto= ShareMethods.GetPointDataByGUID(wallPointGuid);
                    if(roomWallPointDto != null)
                    {
                        x = x + (float)roomWallPointDto.x / ShareMethods.exceptNum;
                        y = y + (float)roomWallPointDto.y / ShareMethods.exceptNum;
                    }
                }
                x = x / currentRoom.PointGUIDList.Count;
                y = y / currentRoom.PointGUIDList.Count;
                GlobalObject.camera3D.transform.position = new Vector3(x, 4f, y);
            }

        }

        // Rotation is forced to look straight down on both entry and exit. On exit the position
        // set on entry is kept.
        GlobalObject.camera3D.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
        ShareMethods.shareMethods.AddLogStrMessage("setBoDaXianOpenDrawState 2");
        // Starting a fresh drawing empties the in-memory lists. Their scene objects are not
        // touched here.
        if (isBeginDrawBoDaXian)
        {
            boDaXianWallList.Clear();
            boDaXianPointList.Clear();
        }

        // Only myType 0 entries are affected, and only when their product is live and its room
        // GUID is a substring of currentClickRoomGUID.
        foreach (FurnitureInfo3D triObj in FurnitureInfoList)
        {
            if (triObj == null)
            {
                continue;
            }
            if (triObj.myType == 0)
            {
                RoomProductDto proDto = triObj.GetMyProductDto();
                if (proDto != null &&proDto.DeleteStatus == 0 && !string.IsNullOrEmpty(proDto.RoomDtoGuid) && ShareMethods.currentClickRoomGUID.Contains(proDto.RoomDtoGuid))
                {
                    // GetComponentsInChildren includes the furniture root itself. Each
                    // GetComponentInChildren below returns the first MeshCollider in that
                    // transform's subtree, so a deep collider can be toggled once for each of its
                    // ancestors.
                    Transform[] childTriObjs = triObj.furniture.GetComponentsInChildren<Transform>();
                    foreach (Transform childTriObj in childTriObjs)
                    {
                        // Leaving draw mode re-enables colliders and restores the default layer.
                        // Entering it disables them and moves each transform to the not-render
                        // layer.
                        if (!isDraw)
                        {
                            if (childTriObj != null && childTriObj.gameObject != null && childTriObj.gameObject.GetComponentInChildren<MeshCollider>() != null)
                            {
                                childTriObj.gameObject.GetComponentInChildren<MeshCollider>().enabled = true;
                            }
                            Model3DLayer.setModel3DDefaultLayer(childTriObj.gameObject , proDto.isMiniVersion , false);
                        }
                        else
                        {
                            if (childTriObj != null && childTriObj.gameObject != null && childTriObj.gameObject.GetComponentInChildren<MeshCollider>() != null)
                            {
                                childTriObj.gameObject.GetComponentInChildren<MeshCollider>().enabled = false;
                            }
                            Model3DLayer.setModel3DLayerToNotRender(childTriObj.gameObject, false);
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("setBoDaXianOpenDrawState end");
    }

    /// <summary>
    /// Aborts a hand drawing. It destroys the scene object of every wall (found by GUID) and every
    /// point (found by temporaryGUID), empties both lists and leaves draw mode.
    /// </summary>
    public void cancelHandBoDaXian()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("cancelHandBoDaXian start");
        foreach (BoDaXianWallDto wallDto in boDaXianWallList)
        {
            GameObject curWallObj = getBoDaXianObj(wallDto.GUID);
            if (curWallObj != null)
            {
                GameObject.Destroy(curWallObj);
            }
        }

        foreach (BoDaXianPointDto pointDto in boDaXianPointList)
        {
            GameObject curPointObj = getBoDaXianObj(pointDto.temporaryGUID);
            if (curPointObj != null)
            {
                GameObject.Destroy(curPointObj);
            }
        }


        boDaXianPointList.Clear();
        boDaXianWallList.Clear();
        // The flag is cleared before setBoDaXianOpenDrawState(false) runs, so that method skips
        // its own list clearing; the lists are already empty by then.
        isBeginDrawBoDaXian = false;
        setBoDaXianOpenDrawState(false);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("cancelHandBoDaXian end");

    }

    #endregion

    #region 切换画质 贴图

    /// <summary>
    /// Shows the loading overlay, then starts the quality coroutine with null as the product ID
    /// list.
    /// </summary>
    public void refreshTextureByCurTextureQuality()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshTextureByCurTextureQuality begin");
        CUserInterface.fnSetLoading("1");
        StartCoroutine(refreshTextureLoadingFile(null));
    }

    IEnumerator refreshTextureLoadingFile(List<string> proIDs)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshTextureLoadingFile start");
        changeTextureQuality = true;
        waitingSetTexGObjs.Clear();

        // Only the exact strings "High" and "Low" change QualitySettings.masterTextureLimit, which
        // is the number of mip levels dropped from every texture. Any other value keeps the
        // current limit.
        if (ShareMethods.shareMethods.curTextureQuality == "High")
        {
            QualitySettings.masterTextureLimit = PlatformDefaultValue.highTextureQuality;
        }
        else if (ShareMethods.shareMethods.curTextureQuality == "Low")
        {
            QualitySettings.masterTextureLimit = PlatformDefaultValue.lowTextureQuality;
        }
        // The overlay stays up for at least one second of scaled time, because WaitForSeconds
        // follows Time.timeScale, before it is hidden.
        yield return new WaitForSeconds(1.0f);
        changeTextureQuality = false;
        CUserInterface.fnSetLoading("0");
        changeTextureQuality = true;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshTextureLoadingFile end");
    }

    /// <summary>
    /// Clears the main texture on product meshes in the current room and removes their textures
    /// from the cache. It returns each product ID it touched once.
    /// </summary>
    public void removeCurAllGObjTex(out List<string> proIDs)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("removeCurAllGObjTex start");
        proIDs = new List<string>();
        foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            // A product matches when its RoomDtoGuid contains currentClickRoomGUID. If the current
            // GUID is empty, every product with a room GUID matches, because any string contains
            // the empty string.
            if(proDto != null && proDto.DeleteStatus != 1 && proDto.RoomDtoGuid != null && proDto.RoomDtoGuid.Contains(ShareMethods.currentClickRoomGUID))
            {
                GameObject proGObj = ShareMethods.GetProduct3DGObj(proDto.gUID);
                // Only the direct children of the product object's first child are visited.
                // Renderers deeper down keep their textures.
                if (proGObj != null && proGObj.transform.childCount > 0 && proGObj.transform.GetChild(0) != null)
                {
                    GameObject proGObjChild = proGObj.transform.GetChild(0).gameObject;
                    if(proGObjChild.transform.childCount > 0)
                    {
                        for (int i = 0; i < proGObjChild.transform.childCount; i++)
                        {
                            GameObject proSubGObj = proGObjChild.transform.GetChild(i).gameObject;
                            // Renderer.material gives this renderer its own material instance, so
                            // clearing mainTexture does not change a shared material asset.
                            if (proSubGObj.GetComponent<Renderer>() != null && proSubGObj.GetComponent<Renderer>().material.HasProperty("_MainTex"))
                            {
                                proSubGObj.GetComponent<Renderer>().material.mainTexture = null;
                                // A product ID is reported only when at least one of its renderers
                                // had a _MainTex to clear.
                                if(!proIDs.Contains(proDto.productID))
                                {
                                    proIDs.Add(proDto.productID);
                                }
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("removeCurAllGObjTex 1");
        // Second pass, for each used-product entry whose ID was collected: every URL with a cached
        // texture is removed from textureAssetDic, from downloadedURL and from the entry's
        // fileURLs. URLs that are not in the cache stay listed.
        if (ShareMethods.shareMethods._3DUsedPro != null && ShareMethods.shareMethods._3DUsedPro.Keys.Count > 0 && proIDs.Count > 0)
        {
            foreach (string curUsedProID in ShareMethods.shareMethods._3DUsedPro.Keys)
            {
                if (proIDs.Contains(curUsedProID))
                {
                    UsedProDto curUsedProDto = ShareMethods.shareMethods._3DUsedPro[curUsedProID];
                    if (curUsedProDto.fileURLs != null && curUsedProDto.fileURLs.Count > 0)
                    {
                        // Walking from the end means that, when each URL appears once, a removal
                        // does not shift the entries still to be visited.
                        for (int i = curUsedProDto.fileURLs.Count - 1;i >= 0;i--)
                        {
                            string curPath = curUsedProDto.fileURLs[i];
                            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(curPath))
                            {
                                Texture2D curEveryTex = ShareMethods.shareMethods.textureAssetDic[curPath];
                                ShareMethods.shareMethods.textureAssetDic.Remove(curPath);
                                ShareMethods.downloadedURL.Remove(curPath);
                                curUsedProDto.fileURLs.Remove(curPath);
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("removeCurAllGObjTex end");
    }
    #endregion

    #region 遨游模式下 返回印单

    /// <summary>
    /// 遨游模式下 返回印单
    /// </summary>
    /// <returns></returns>
    public IEnumerator returnPrintData()
    {
        // Coroutine that builds the program's print data. It saves the clicked room so it can be
        // restored after the trip through 2D. An empty GUID is saved as null and restored as an
        // empty string.
        string roomGuid = null;
        bool isGo3d = false;
        if (ShareMethods.currentClickRoomGUID != "")
        {
            roomGuid = ShareMethods.currentClickRoomGUID;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("returnPrintData start");
        returnPrintData printData = new returnPrintData();
        printData.soulutionGUID = ShareMethods.currentProgramData.gUID;
        List<PrintDataproductlist> productList = new List<PrintDataproductlist>();

        #region 无网络印单显示
        // Collects the distinct product IDs and price IDs of non-deleted products, so catalog data
        // and prices are fetched in one call each. Prices come back keyed by integer price ID.
        List<string> productIDList = new List<string>();
        List<string> productPriceIDList = new List<string>();
        foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (proDto != null && proDto.DeleteStatus != 1)
            {
                if (!string.IsNullOrEmpty(proDto.productID) && !productIDList.Contains(proDto.productID))
                {
                    productIDList.Add(proDto.productID);
                }

                if (!string.IsNullOrEmpty(proDto.productPriceID) && !productPriceIDList.Contains(proDto.productPriceID))
                {
                    productPriceIDList.Add(proDto.productPriceID);
                }
            }
        }
        List<Products> productDtoList = new List<Products>();
        if (productIDList.Count > 0)
        {
            productDtoList = CSencesController.Instance.fnGetProductsByProductIDs(productIDList);
        }
        Dictionary<int, float> PriceDic = new Dictionary<int, float>();
        if (productPriceIDList.Count > 0)
        {
            CSencesController.Instance.fnGetProductPricesByPriceIDs(string.Join(",", productPriceIDList.ToArray()), out PriceDic);
        }
        #endregion
        // Groups live products by product ID, room GUID and price ID. A repeat increments count on
        // the existing entry; otherwise a new entry is built from the first catalog item with the
        // same ID, and a product with no catalog match adds nothing. Example: two identical chairs
        // in one room and one in another give two entries, with counts 2 and 1.
        foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            bool isNew = true;
            if (proDto != null && proDto.DeleteStatus != 1)
            {
                foreach (PrintDataproductlist pdata in productList)
                {
                    if (pdata.ID == proDto.productID && pdata.RoomGUID == proDto.RoomDtoGuid && pdata.PriceID == proDto.productPriceID)
                    {
                        isNew = false;
                        pdata.count++;
                        break;
                    }

                }
                if (isNew)
                {
                    foreach (Products pp in productDtoList)
                    {
                        if (pp.ID == proDto.productID)
                        {
                            PrintDataproductlist pdata = new PrintDataproductlist();
                            pdata.ID = proDto.productID;
                            Debug.Log(pp.ProductCompanyID);
                            pdata.CompanyID = pp.ProductCompanyID;
                            pdata.CompanyName = pp.BrandName;
                            pdata.Name = pp.Name;
                            pdata.GuiGe = proDto.realSize;
                            pdata.imageurl = pp.SmallImageURL;
                            pdata.unit = pp.Unit;
                            // The price is filled only for sellable items whose price ID parses as
                            // an int that is present in PriceDic. Otherwise it keeps its default.
                            if (pp.CanSell)
                            {
                                int id = 0;
                                if (int.TryParse(proDto.productPriceID, out id))
                                {
                                    if (PriceDic.ContainsKey(id))
                                    {
                                        pdata.price = PriceDic[id];
                                    }
                                }
                            }
                            pdata.count = 1;
                            pdata.PriceID = proDto.productPriceID;
                            pdata.RoomGUID = proDto.RoomDtoGuid;
                            pdata.SolutionGuid = ShareMethods.currentProgramData.gUID;
                            // A room without a name gets a fixed placeholder name. If the room
                            // GUID finds no room, RoomName is left unset.
                            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(proDto.RoomDtoGuid);
                            if (room != null)
                            {
                                if (!string.IsNullOrEmpty(room.name))
                                {
                                    pdata.RoomName = room.name;

                                }
                                else
                                {
                                    pdata.RoomName = "未命名";

                                }
                            }
                            productList.Add(pdata);
                            break;
                        }
                    }

                }
            }

        }
        printData.ProductList = productList;
        // When is3D is set, Back2D(true,false) runs before the capture, and isGo3d records that
        // the 3D view must be restored afterwards.
        if (ShareMethods.is3D)
        {
            Back2D(true,false);
            isGo3d = true;
        }
        //载入修饰1
        yield return new WaitForEndOfFrame();

        //关闭自动画布，关闭后摄像机呈黑色背景
        GlobalObject.cameraRoam.GetComponent<Camera>().enabled = false;

        // Wait until all frame rendering is done
        //等到所有帧的渲染完成
        yield return new WaitForEndOfFrame();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage begin 11111");
        // The capture texture matches the screen size and uses RGB24 without mipmaps.
        Texture2D cutImage = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        //set ScreenShow 
        Rect rect = new Rect(0, 0, (float)Screen.width,(float) Screen.height);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 1  ");

        yield return new WaitForEndOfFrame();
        // ReadPixels copies from the active render target, so it runs right after
        // WaitForEndOfFrame, once the frame is finished. Apply then commits the copied pixels to
        // the texture.
        cutImage.ReadPixels(rect, 0, 0, false);

        cutImage.Apply();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 2  ");
        //等到所有帧的渲染完成
        yield return cutImage;
        // The same new GUID names the texture, both PNG files and the print record.
        string guid = Guid.NewGuid().ToString();
        cutImage.name = guid;
        string fileName = guid + ".png";
        string path = ShareMethods.ReturnChoosePath(fileName, ShareMethods.currentProgramData.id.ToString());
        string txtureLinkPath = path.Replace("/Furnitures/", "/FangAnBrowse/");
        byte[] ddd = cutImage.EncodeToPNG();
        ShareMethods.CreateAssetsFile(txtureLinkPath.Replace("file://", ""), ddd, ddd.Length);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 3  ");

        float fileTime = 5f;
        // Polls every 0.1 s until the file exists, counting a budget of 5 down by Time.deltaTime
        // on each poll. The loop ends on either condition, and the code carries on even if the
        // file never appears.
        while (!File.Exists(txtureLinkPath.Replace("file://", "")) && fileTime > 0)
        {
            yield return new WaitForSeconds(0.1f);
            fileTime = fileTime - Time.deltaTime;
        }
        ddd = null;
        //生成小图
        Texture2D smallTexture = ShareMethods.shareMethods.ScaleTexture(cutImage, 608, (int)(rect.height * 608 / rect.width));
        // The small copy is 608 pixels wide and keeps the screen's aspect ratio, with the height
        // truncated. A 2048x1536 screen gives 608x456.
        smallTexture.name = guid + "_s.png";
        byte[] bb = smallTexture.EncodeToPNG();
        // The small file sits next to the full one, with _s added before the extension: GUID_s.png
        // beside GUID.png.
        string smallPath = txtureLinkPath.Replace(guid + ".png", guid + "_s.png");
        ShareMethods.CreateAssetsFile(smallPath.Replace("file://", ""), bb, bb.Length);

        fileTime = 5f;
        while (!File.Exists(smallPath.Replace("file://", "")) && fileTime > 0)
        {
            yield return new WaitForSeconds(0.1f);
            fileTime = fileTime - Time.deltaTime;
        }
        bb = null;
        printData.ImageUrl = txtureLinkPath;
        printData.SmallImageUrl = txtureLinkPath.Replace(guid + ".png", guid + "_s.png");
        printData.GUID = guid;

        // When the capture started in 3D, the 3D view is reloaded, the saved room GUID is restored
        // and Goto3DClickDown runs, all before the JSON is sent.
        if (isGo3d)
        {

            UIBaseManger.GetWindow<TopOpratePanel>().goto3DReloadView();
            ShareMethods.currentClickRoomGUID = roomGuid ?? "";

            DrawRoomScript.drawRoomScript.Goto3DClickDown();

            yield return new WaitForEndOfFrame();
        }
        // The serialized print data goes to the native side through CSencesController and is also
        // written to the diagnosis log.
        string json = JsonConvert.SerializeObject(printData);
        CSencesController.Instance.fnreturnPrintDataTo3DToIOS(json);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("returnPrintData end json =" + json);

    }

    #endregion

    #region 软包和模型UV
    /// <summary>
    /// Builds a ChangeType from the product's size and IDs and passes it to CSencesController as
    /// JSON. realSize must have at least three '_'-separated parts; "1200_600_800" gives the parts
    /// 1200, 600 and 800 for length, width and height. The price, makeup and model IDs must be
    /// integer strings, or int.Parse throws.
    /// </summary>
    public void TwoClickGuiZaoNiShangPin(RoomProductDto product)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickGuiZaoNiShangPin start");
        // The native UI is asked to close, with code "3", only when neither cloud render nor
        // ceiling drawing is active.
        if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
        {
            CSencesController.Instance.fnTwoClickCloseIOSUI("3");
        }
        ChangeType type = new ChangeType();
        type.methodType = "";
        string[] reals = product.realSize.Split('_');
        type.paramsAry.length = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(reals[0]);
        type.paramsAry.width = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(reals[1]);
        type.paramsAry.height = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(reals[2]);
        // marginFloor is multiplied by 10 before sending, so 5 becomes 50.
        type.paramsAry.margin = product.marginFloor * 10d;
        type.paramsAry.productID = product.productID;
        type.paramsAry.PriceID = int.Parse(product.productPriceID);
        type.paramsAry.isCanEdit = true;
        string makeupID = product.MakeupID;
        string modelID = product.ModelID;
        type.paramsAry.MakeupID = int.Parse(makeupID);
        type.paramsAry.ModelID = int.Parse(modelID);

        string json = JsonConvert.SerializeObject(type);
        CSencesController.Instance.fnUserChickEventGuiZaoNiShangPin3D(json);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickGuiZaoNiShangPin end json =" + json);

    }



    /// <summary>
    /// Same handoff as TwoClickGuiZaoNiShangPin, with the same parsing rules, but without isCanEdit
    /// and with the colour from the product's stored record added.
    /// </summary>
    public void TwoClickGuiZaoNiSuCai(RoomProductDto product)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickGuiZaoNiSuCai start");
        if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
        {
            CSencesController.Instance.fnTwoClickCloseIOSUI("3");
        }
        ChangeType type = new ChangeType();
        type.methodType = "";
        string[] reals = product.realSize.Split('_');
        type.paramsAry.length = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(reals[0]);
        type.paramsAry.width = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(reals[1]);
        type.paramsAry.height = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(reals[2]);
        type.paramsAry.margin = product.marginFloor * 10d;
        type.paramsAry.productID = product.productID;
        type.paramsAry.PriceID = int.Parse(product.productPriceID);
        string makeupID = product.MakeupID;
        string modelID = product.ModelID;
        type.paramsAry.MakeupID = int.Parse(makeupID);
        type.paramsAry.ModelID = int.Parse(modelID);
        // The colour is read from the record that GetProductDataByGUID returns for this GUID. A
        // null result throws here.
        RoomProductDto productData = ShareMethods.GetProductDataByGUID(product.gUID);
        type.paramsAry.color = productData.guiZaoNiSuCaiColor;
        string json = JsonConvert.SerializeObject(type);
        CSencesController.Instance.fnUserChickEventGuiZaoNiSuCai3D(json);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickGuiZaoNiSuCai end json =" + json);
    }
    #endregion

    /// <summary>
    /// Adds a copy of every live sub-texture of the program to cloudRender.subTexDtos, creating the
    /// list if it is null. Entries already in the list are kept.
    /// </summary>
    private void SetCloudRenderResultSubTex(CloudRenderResult cloudRender, RoomDto _room)
    {
        if (cloudRender.subTexDtos == null)
        {
            cloudRender.subTexDtos = new List<CloudRenderSubTexDto>();
        }
        foreach (RoomProductSubTexture subTex in ShareMethods.currentProgramData.roomProSubTexs)
        {
            // Skips deleted entries and any whose subName contains "_xnt" in any letter case. A
            // null subName throws at ToLower.
            if (subTex != null && subTex.DeleteStatus != 1 && !subTex.subName.ToLower().Contains("_xnt"))
            {
                // Category 22270 entries are copied only when they have a GuiZaoNiTuAnImageURL.
                // Other categories are always copied.
                if (subTex.categoryID != 22270 || !string.IsNullOrEmpty(subTex.GuiZaoNiTuAnImageURL))
                {
                    CloudRenderSubTexDto subTexDto = new CloudRenderSubTexDto();
                    subTexDto.gUID = subTex.gUID;
                    subTexDto.subName = subTex.subName;
                    subTexDto.roomProductGUID = subTex.roomProductGUID;
                    subTexDto.myLayer = subTex.myLayer;
                    subTexDto.productID = subTex.productID;
                    subTexDto.categoryID = subTex.categoryID;
                    subTexDto.originalSize = subTex.originalSize;
                    subTexDto.realSize = subTex.realSize;
                    subTexDto.ModelID = subTex.ModelID;
                    subTexDto.MakeupID = subTex.MakeupID;
                    subTexDto.TexTilingX = subTex.TexTilingX;
                    subTexDto.TexTilingY = subTex.TexTilingY;
                    if (subTex.categoryID == 22270)
                    {
                        // For category 22270 the offset is recomputed as 1/(2t) - 0.5 - o/t, for
                        // tiling t and offset o. Example: t = 2 and o = 0.25 give 0.25 - 0.5 -
                        // 0.125 = -0.375, and t = 1 with o = 0 gives 0. A tiling of zero makes the
                        // result non-finite.
                        subTexDto.TexOffsetX = 1d / subTex.TexTilingX / 2d - 0.5 + 1d / subTex.TexTilingX * -subTex.TexOffsetX;
                        subTexDto.TexOffsetY = 1d / subTex.TexTilingY / 2d - 0.5 + 1d / subTex.TexTilingY * -subTex.TexOffsetY;
                    }
                    else
                    {
                        subTexDto.TexOffsetX = subTex.TexOffsetX;
                        subTexDto.TexOffsetY = subTex.TexOffsetY;
                    }
                    subTexDto.ChangeColorGUID = subTex.ChangeColorGUID;
                    subTexDto.isPuMan = subTex.isPuMan;
                    if (subTex.categoryID == 22270)
                    {
                        // The type comes from the price option text for the MakeupID. The three
                        // marker characters are checked in order, and the first one found gives 0,
                        // 1 or 2. Null text, or text with none of them, gives 0.
                        string optionDetail = CSencesController.Instance.fnGetD3ProductPriceOptionDetailByTextureID(subTex.MakeupID);
                        if (optionDetail == null)
                        {
                            subTexDto.GuiZaoNiSuCaiType = 0;
                        }
                        else if (optionDetail.Contains("平"))
                        {
                            subTexDto.GuiZaoNiSuCaiType = 0;
                        }
                        else if (optionDetail.Contains("凹"))
                        {
                            subTexDto.GuiZaoNiSuCaiType = 1;
                        }
                        else if (optionDetail.Contains("凸"))
                        {
                            subTexDto.GuiZaoNiSuCaiType = 2;
                        }
                        else
                        {
                            subTexDto.GuiZaoNiSuCaiType = 0;
                        }
                    }
                    cloudRender.subTexDtos.Add(subTexDto);
                }
            }
        }
    }
}
