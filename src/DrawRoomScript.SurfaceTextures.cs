/*
 * Loads a scanned house layout from JSON into ShareMethods.currentProgramData and rebuilds the 2D
 * and 3D rooms from it, then runs Unity coroutines that put textures, solid colors and stickers on
 * the walls, floors and ceilings that were created. The texture coroutines follow one pattern:
 * they gather product IDs or look up products through CSencesController, start button-image
 * downloads, yield on the loading-box creators, and then apply UV strings for size, offset and
 * angle prefixed "1_", "0_" and "2_". Every pass reads the shared currentProgramData. Its rooms,
 * walls, BoDaXian lists and HouseUsedCustomImage list, and the matching scene objects, must exist
 * before these coroutines run. The last coroutine shows the facsimile image and resets bilichiObj
 * and its drag points, and on non-iPad devices it replaces currentProgramData with a new solution.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Replaces the points, walls and rooms of the current solution with those in jsonStr, then
    /// rebuilds the scene from them. Other fields of currentProgramData are left as they are.
    /// </summary>
    private void createHouselayoutSolutionByScanningSolutionJson(string jsonStr)
    {
        HouseLayoutSolutionDto houseLayoutSolution = null;
        // If JSON parsing fails, a toast shows the exception message and the method returns before
        // currentProgramData is touched, so the existing layout stays in place.
        try
        {
            houseLayoutSolution = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(jsonStr);
        }
        catch (Exception ex)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("数据读取失败 : " + ex.Message, 0);
            return;
        }

        // Each list is copied into a new List, so currentProgramData does not share list instances
        // with the deserialized object that is dropped below.
        ShareMethods.currentProgramData.PointList = new List<RoomPointDto>(houseLayoutSolution.PointList);
        ShareMethods.currentProgramData.WallList = new List<RoomWallDto>(houseLayoutSolution.WallList);
        ShareMethods.currentProgramData.RoomList = new List<RoomDto>(houseLayoutSolution.RoomList);

        // The id is saved before ChangeCurDataGUID and written back after it, so the solution
        // keeps its id while its GUIDs are changed (changeHouseGUID: true).
        int oldId = ShareMethods.currentProgramData.id;
        ChangeCurDataGUID(ShareMethods.currentProgramData, changeHouseGUID: true);
        ShareMethods.currentProgramData.id = oldId;


        houseLayoutSolution = null;
        // The scene is built from the copied data in this order: 3D rooms from the room DTOs, then
        // 2D points and walls, then door, window and hole objects.
        DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
        Create2DRoomGObjScript.create2DAllPointAndWall(true);
        Create2DRoomGObjScript.create2DAllDoorWinHole();

        // On MacOS and Windows a save-state JSON built from SaveDataBaseDto(1, 1) is sent and the
        // method returns, so fnSetLoading("0") runs only on other device types.
        if (ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            SaveDataBaseDto saveDataBaseDto = new SaveDataBaseDto(1, 1);
            CSencesController.Instance.fnModifySaveDataBaseTo(saveDataBaseDto.toJsonStr());
            return;
        }
        CUserInterface.fnSetLoading("0");
    }

    /// <summary>
    /// Sets up this scene: hides the object named "bilichiBar" if it exists, sets the default iOS
    /// screen size to 568 x 320, and gives camera3D a light gray background.
    /// </summary>
    private void setCPortScene()
    {
        GameObject bilichiBar = GameObject.Find("bilichiBar");
        if (bilichiBar != null)
        {
            bilichiBar.SetActive(false);
        }
        ShareMethods.iOSDefScreenWidth = 568;
        ShareMethods.iOSDefScreenHeight = 320;

        //改变2D背景颜色
        GlobalObject.camera3D.GetComponent<Camera>().backgroundColor = new Color(0.917647058823529f, 0.917647058823529f, 0.917647058823529f);

    }




    /// <summary>
    /// Coroutine that textures both sides of each wall in setTexWalls. Side A uses the children
    /// found by "WallMesh_A" and side B those found by "WallMesh_B". If allProDic is passed in it
    /// is used as is; otherwise the products are fetched in a single call.
    /// </summary>
    public IEnumerator SetAllWallTexture(List<RoomWallDto> setTexWalls, Dictionary<string, Products> allProDic = null)
    {
        ShareMethods.shareMethods.AddLogStrMessage("SetAllWallTexture start ");
        Dictionary<string, Products> proDic;
        // Collects each distinct texture ID of the live walls. Null walls, walls with DeleteStatus
        // 1, and IDs that are empty or "0" are left out. The Contains check keeps duplicates out,
        // so a texture shared by ten walls is requested once.
        if (allProDic == null)
        {
            List<string> productIDs = new List<string>();
            foreach (RoomWallDto _wall in setTexWalls)
            {
                if (_wall == null || _wall.DeleteStatus == 1)
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(_wall.WallmeshATextureID)
                    && _wall.WallmeshATextureID != "0"
                    && !productIDs.Contains(_wall.WallmeshATextureID))
                {
                    productIDs.Add(_wall.WallmeshATextureID);
                }
                if (!string.IsNullOrEmpty(_wall.WallmeshBTextureID)
                    && _wall.WallmeshBTextureID != "0"
                    && !productIDs.Contains(_wall.WallmeshBTextureID))
                {
                    productIDs.Add(_wall.WallmeshBTextureID);
                }
            }
            proDic = CSencesController.Instance.fnGetProductsByIDs(productIDs);
        }
        else
        {
            proDic = allProDic;
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetAllWallTexture start 222");

        // Second pass over the same walls. Each live wall is looked up by its gUID, and every
        // matching A or B child mesh gets a product texture, a solid color or the default
        // material, followed by its stickers.
        foreach (RoomWallDto _wall in setTexWalls)
        {
            if (_wall != null && _wall.DeleteStatus != 1)
            {

                GameObject WallObj = ShareMethods.getWallObjectByGUID(_wall.gUID);
                List<GameObject> meshAs = ShareMethods.GetSubGameObjectsBySubName(WallObj, "WallMesh_A");
                List<GameObject> meshBs = ShareMethods.GetSubGameObjectsBySubName(WallObj, "WallMesh_B");
                GameObject meshA = null;

                // Every child found for side A is handled. The meshA variable is reused for the
                // side-B loop further down.
                foreach (GameObject item in meshAs)
                {
                    meshA = item;
                    if (meshA != null)
                    {
                        // The three cases are exclusive. A valid texture ID wins even if the
                        // product is missing from proDic, in which case the mesh is left untouched
                        // and the color and default branches are not used. Only an empty or "0" ID
                        // falls through to the color string.
                        if (!string.IsNullOrEmpty(_wall.WallmeshATextureID) && _wall.WallmeshATextureID != "0")
                        {
                            if (proDic.ContainsKey(_wall.WallmeshATextureID))
                            {
                                Products pro = proDic[_wall.WallmeshATextureID];
                                DownloadManage.downloadManage.downloadButtonImageUrl(pro.ButtonImageUrl, pro);

                                // Yields whatever CreateWallLoadingBox returns, so the
                                // render-queue read and the UV changes below run only after Unity
                                // resumes this coroutine.
                                yield return DownloadAndCreateAssect.downloadAndCreateAssect.CreateWallLoadingBox(meshA, pro, _wall, 2);
                                // The render queue the material has after the loading box is saved
                                // here and written back after the UV changes. It falls back to 1
                                // only when no renderer or material is found, and in that case the
                                // restore below is skipped too.
                                int 透明物体最后绘画 = 1;
                                if (meshA != null && meshA.GetComponent<Renderer>() != null && meshA.GetComponent<Renderer>().material != null)
                                {
                                    透明物体最后绘画 = meshA.GetComponent<Renderer>().material.renderQueue;
                                }

                                if (_wall.WallMeshATex != null)
                                {
                                    // Size and offset are applied only when their strings are
                                    // present. Angle is always applied when WallMeshATex exists.
                                    // For example, TexSize "2_3" is sent as "1_2_3" and TexAngle
                                    // 90 as "2_90".
                                    if (!string.IsNullOrEmpty(_wall.WallMeshATex.TexSize))
                                    {
                                        ShareMethods.SetUVMeshChange_Size(meshA, "1_" + _wall.WallMeshATex.TexSize, false);
                                    }
                                    if (!string.IsNullOrEmpty(_wall.WallMeshATex.TexOffset))
                                    {
                                        ShareMethods.SetUVMeshChange_Offset(meshA, "0_" + _wall.WallMeshATex.TexOffset, false);
                                    }
                                    ShareMethods.SetUVMeshChange_Angle(meshA, "2_" + _wall.WallMeshATex.TexAngle.ToString());
                                }
                                if (meshA != null && meshA.GetComponent<Renderer>() != null && meshA.GetComponent<Renderer>().material != null)
                                {
                                    meshA.GetComponent<Renderer>().material.renderQueue = 透明物体最后绘画;
                                }
                            }
                        }
                        else if (!string.IsNullOrEmpty(_wall.WallmeshAcolor))
                        {
                            // The color is stored as three underscore-separated floats. For
                            // example, "0.5_0.5_0.5" gives Color(0.5, 0.5, 0.5). Any other number
                            // of parts leaves the mesh unchanged. A part that is not a number
                            // makes float.Parse throw.
                            string[] rgb = _wall.WallmeshAcolor.Split('_');
                            if (rgb.Length == 3)
                            {
                                Color c = new Color(float.Parse(rgb[0]), float.Parse(rgb[1]), float.Parse(rgb[2]));
                                if (meshA != null && meshA.GetComponent<Renderer>() != null && meshA.GetComponent<Renderer>().material != null)
                                {
                                    meshA.GetComponent<Renderer>().material.color = c;
                                    // mainTexture is cleared so the plain color shows instead of a
                                    // texture left on the material.
                                    meshA.GetComponent<Renderer>().material.mainTexture = null;
                                }
                            }
                        }
                        else
                        {
                            CHouse3D.cHouse3D.setWallDefMat(meshA);
                        }


                        //遍历墙上贴纸
                        foreach (HouseUsedCustomImage item1 in ShareMethods.currentProgramData.HouseUsedCustomImage)
                        {
                            // A sticker is created on this mesh when it is not in State 1, belongs
                            // to this wall's gUID, and its WallMeshName is contained in the mesh's
                            // name. Each match is yielded in turn, so stickers are built one after
                            // another.
                            if (item1 != null && item1.State != 1 && item1.WallGUID == _wall.gUID && meshA != null && meshA.name.Contains(item1.WallMeshName))
                            {
                                yield return CHouse3D_DragObject.current.CreateCustomImageTo3D(item1);
                            }
                        }
                    }
                }


                // Side B repeats the side-A steps, using the B texture ID, WallMeshBTex and
                // WallmeshBcolor.
                foreach (GameObject item in meshBs)
                {
                    meshA = item;
                    if (meshA != null)
                    {
                        if (!string.IsNullOrEmpty(_wall.WallmeshBTextureID) && _wall.WallmeshBTextureID != "0")
                        {
                            if (proDic.ContainsKey(_wall.WallmeshBTextureID))
                            {
                                Products pro = proDic[_wall.WallmeshBTextureID];
                                DownloadManage.downloadManage.downloadButtonImageUrl(pro.ButtonImageUrl, pro);

                                yield return DownloadAndCreateAssect.downloadAndCreateAssect.CreateWallLoadingBox(meshA, pro, _wall, 2);
                                int 透明物体最后绘画 = 1;
                                if (meshA != null && meshA.GetComponent<Renderer>() != null && meshA.GetComponent<Renderer>().material != null)
                                {
                                    透明物体最后绘画 = meshA.GetComponent<Renderer>().material.renderQueue;
                                }

                                if (_wall.WallMeshBTex != null)
                                {
                                    if (!string.IsNullOrEmpty(_wall.WallMeshBTex.TexSize))
                                    {
                                        ShareMethods.SetUVMeshChange_Size(meshA, "1_" + _wall.WallMeshBTex.TexSize, false);
                                    }
                                    if (!string.IsNullOrEmpty(_wall.WallMeshBTex.TexOffset))
                                    {
                                        ShareMethods.SetUVMeshChange_Offset(meshA, "0_" + _wall.WallMeshBTex.TexOffset, false);
                                    }
                                    ShareMethods.SetUVMeshChange_Angle(meshA, "2_" + _wall.WallMeshBTex.TexAngle.ToString());
                                }
                                if (meshA != null && meshA.GetComponent<Renderer>() != null && meshA.GetComponent<Renderer>().material != null)
                                {
                                    meshA.GetComponent<Renderer>().material.renderQueue = 透明物体最后绘画;
                                }
                            }
                        }
                        else if (!string.IsNullOrEmpty(_wall.WallmeshBcolor))
                        {
                            string[] rgb = _wall.WallmeshBcolor.Split('_');
                            if (rgb.Length == 3)
                            {
                                Color c = new Color(float.Parse(rgb[0]), float.Parse(rgb[1]), float.Parse(rgb[2]));
                                if (meshA != null && meshA.GetComponent<Renderer>() != null && meshA.GetComponent<Renderer>().material != null)
                                {
                                    meshA.GetComponent<Renderer>().material.color = c;
                                    meshA.GetComponent<Renderer>().material.mainTexture = null;
                                }
                            }
                        }
                        else
                        {
                            CHouse3D.cHouse3D.setWallDefMat(meshA);
                        }



                        //遍历墙上贴纸
                        foreach (HouseUsedCustomImage item1 in ShareMethods.currentProgramData.HouseUsedCustomImage)
                        {
                            if (item1 != null && item1.State != 1 && item1.WallGUID == _wall.gUID && meshA != null && meshA.name.Contains(item1.WallMeshName))
                            {
                                yield return CHouse3D_DragObject.current.CreateCustomImageTo3D(item1);
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetAllWallTexture end");
    }

    
    /// <summary>
    /// Coroutine that puts floor textures and BoDaXian items on the 2D rooms. It first gathers
    /// every product ID it needs, waits a frame, fetches the products in one call, and then creates
    /// the floor loading boxes, floor stickers and BoDaXian objects for each live room.
    /// </summary>
    public IEnumerator SetAll2DFloorTexture()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAll2DFloorTexture start");
        List<string> productIDs = new List<string>();
        foreach (RoomDto _room in ShareMethods.currentProgramData.RoomList)
        {
            if (_room == null || _room.DeleteStatus == 1)
            {
                continue;
            }
            // Floor and BoDaXian product IDs go through int.Parse, so here they must be numeric
            // strings. Any value that parses to 0, such as "0" or "00", is skipped. Duplicates are
            // kept out by the Contains check.
            if (!string.IsNullOrEmpty(_room.floorTextureID) && int.Parse(_room.floorTextureID) != 0
                && !productIDs.Contains(_room.floorTextureID))
            {
                productIDs.Add(_room.floorTextureID);
            }
            if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto bdx in _room.BoDaXianList)
                {
                    if (bdx == null || bdx.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(bdx.BoDaXianTex.ProductID) 
                        && int.Parse(bdx.BoDaXianTex.ProductID) != 0
                        && !productIDs.Contains(bdx.BoDaXianTex.ProductID))
                    {
                        productIDs.Add(bdx.BoDaXianTex.ProductID);
                    }
                    if (!string.IsNullOrEmpty(bdx.FloorTex.ProductID) 
                        && int.Parse(bdx.FloorTex.ProductID) != 0
                        && !productIDs.Contains(bdx.FloorTex.ProductID))
                    {
                        productIDs.Add(bdx.FloorTex.ProductID);
                    }
                }
            }
        }

        // Yielding 0 makes Unity resume this coroutine on the next frame, so the ID pass and the
        // product fetch happen in different frames.
        yield return 0;

        Dictionary<string, Products> proDic = CSencesController.Instance.fnGetProductsByIDs(productIDs);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAll2DFloorTexture 1");

        foreach (RoomDto _room in ShareMethods.currentProgramData.RoomList)
        {
            if (_room != null && _room.DeleteStatus != 1)
            {
                // The product comes from GetProductDto on the prefetched dictionary. When it
                // returns a product, the 2D floor loading box is created without yielding.
                // Otherwise the room's floor stickers are applied instead.
                Products pr = ProductsDicExtensions.GetProductDto(proDic, _room.floorTextureID);
                if (pr != null)
                {
                    DownloadManage.downloadManage.downloadButtonImageUrl(pr.ButtonImageUrl, pr);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBoxIn2D(_room, pr);
                }
                else {
                    foreach (HouseUsedCustomImage item1 in ShareMethods.currentProgramData.HouseUsedCustomImage)
                    {
                        // Here a sticker matches when its WallGUID contains the room's gUID as a
                        // substring, not only when the two are equal.
                        if (item1 != null && item1.State != 1 && item1.WallGUID.Contains(_room.gUID))
                        {
                            GameObject floorG = ShareMethods.GetFloorGObj(_room.gUID);
                            if (floorG != null)
                            {
                                ChangeFloorMaterial.changeFloorMaterial(floorG, _room);
                                // The 2D floor mesh is rebuilt to the sticker's Width and Height,
                                // then the sticker's image is downloaded by its ImageGUID and
                                // handed to DownLoadCustomTextureCallBack together with floorG.
                                ShareMethods.Refresh2DFloorMesh(ShareMethods.GetFloorGObj(_room.gUID), (float)item1.Width, (float)item1.Height);

                                UserCustomImage userCustomImage = CSencesController.Instance.fnGetUserCustomImageLocal(item1.ImageGUID);
                                DownloadManage.downloadManage.downloadCustomTestureAsset2(userCustomImage.DownloadUrl,
                                    new DownloadManage.DownLoadCustomTextureCallBack(CHouse3D_DragObject.current.DownLoadCustomTextureCallBack),
                                    floorG
                                );
                            }
                        }
                    }
                }
                // For each live BoDaXian item, the button images of both of its products are
                // downloaded when those products are found. CreateBoDaXianObj(bdx, false) runs
                // either way.
                if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0)
                {
                    foreach (BoDaXianDto bdx in _room.BoDaXianList)
                    {
                        if (bdx == null || bdx.DeleteStatus == 1)
                        {
                            continue;
                        }
                        Products pr_bo = ProductsDicExtensions.GetProductDto(proDic, bdx.BoDaXianTex.ProductID);
                        if (pr_bo != null)
                        {
                            DownloadManage.downloadManage.downloadButtonImageUrl(pr_bo.ButtonImageUrl, pr_bo);
                        }
                        Products pr_floor = ProductsDicExtensions.GetProductDto(proDic, bdx.FloorTex.ProductID);
                        if (pr_floor != null)
                        {
                            DownloadManage.downloadManage.downloadButtonImageUrl(pr_floor.ButtonImageUrl, pr_floor);
                        }
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(bdx, false);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAll2DFloorTexture end");
    }

    //根据哪个吊顶创建贴图
    public IEnumerator SetChoose3DCeilingFloorTexture(RoomDto _room)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture start");
        GameObject ceilGObj = null;
        GameObject floorGObj = null;
        // Runs when either the ceiling or the floor object exists. The sticker loop below reads
        // each object's name only when that object is present.
        ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(_room.gUID, out ceilGObj, out floorGObj);
        if (ceilGObj != null || floorGObj != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture 1");
            //暂时ID==0贴图为纯色
            if (!string.IsNullOrEmpty(_room.ceilingTextureID) && int.Parse(_room.ceilingTextureID) != 0)
            {
                // A nonzero numeric ceilingTextureID takes priority over ceilingTextureColor. When
                // the ID is empty or parses to 0, the color string is used if it is not empty.
                Products ceilingPr = CSencesController.Instance.fnGetProducts(_room.ceilingTextureID);
                DownloadManage.downloadManage.downloadButtonImageUrl(ceilingPr.ButtonImageUrl, ceilingPr);

                yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateCellingLoadingBox(_room, null));
            }
            else if (_room.ceilingTextureColor != null && _room.ceilingTextureColor != "")
            {
                setCeilingColor(ceilGObj, _room.ceilingTextureColor);
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture 2");

            // Here the floor texture ID must also be numeric, because int.Parse throws on other
            // text. This step runs only when the ID is nonzero.
            if (!string.IsNullOrEmpty(_room.floorTextureID) && int.Parse(_room.floorTextureID) != 0)
            {
                Products floorPr = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                DownloadManage.downloadManage.downloadButtonImageUrl(floorPr.ButtonImageUrl, floorPr);
                yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBox(_room, floorPr));
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture 3");

            // Floor UV changes run only when FloorTex has a non-empty ProductID. They are applied
            // in this order: offset "0_", size "1_", then angle "2_" only when the angle is not 0.
            if (_room.FloorTex != null && _room.FloorTex.ProductID != null && _room.FloorTex.ProductID.Length > 0)
            {
                if (_room.FloorTex.TexOffset != null && _room.FloorTex.TexOffset.Length > 0)
                {
                    ShareMethods.SetNewFloorUVMeshChange(floorGObj, "0_" + _room.FloorTex.TexOffset);
                }

                if (_room.FloorTex.TexSize != null && _room.FloorTex.TexSize.Length > 0)
                {
                    ShareMethods.SetNewFloorUVMeshChange(floorGObj, "1_" + _room.FloorTex.TexSize);
                }

                if (_room.FloorTex.TexAngle != 0)
                {
                    ShareMethods.SetNewFloorUVMeshChange(floorGObj, "2_" + _room.FloorTex.TexAngle.ToString());
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture 4");
            // For a single room only the BoDaXian button images are downloaded here. The BoDaXian
            // objects come from createCurrentRoomBoDaXian after the stickers.
            if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto bdx in _room.BoDaXianList)
                {
                    if (bdx.DeleteStatus != 1)
                    {
                        Products pr_bo = CSencesController.Instance.fnGetProducts(bdx.BoDaXianTex.ProductID);
                        if (pr_bo != null)
                        {
                            DownloadManage.downloadManage.downloadButtonImageUrl(pr_bo.ButtonImageUrl, pr_bo);
                        }
                        Products pr_floor = CSencesController.Instance.fnGetProducts(bdx.FloorTex.ProductID);
                        if (pr_floor != null)
                        {
                            DownloadManage.downloadManage.downloadButtonImageUrl(pr_floor.ButtonImageUrl, pr_floor);
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture 5");

            //遍历地面上贴纸
            foreach (HouseUsedCustomImage item1 in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                // Stickers in State 1 are skipped. A sticker is created on the floor or the
                // ceiling when its WallGUID equals that object's name. Each creation is waited on
                // through StartCoroutine before the next one starts.
                if (item1.State != 1)
                {
                    if (floorGObj != null && item1.WallGUID == floorGObj.name)
                    {
                        yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(item1));
                    }
                    if (ceilGObj != null && item1.WallGUID == ceilGObj.name)
                    {
                        yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(item1));
                    }
                }
            }
            createCurrentRoomBoDaXian(_room);
            // Waits one frame after building the room's BoDaXian before the end log entry.
            yield return 0;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture end");
    }


    /// <summary>
    /// Coroutine that textures the 3D ceiling and floor of every room in currentProgramData. It
    /// follows the same steps as SetChoose3DCeilingFloorTexture, but a room is handled only when
    /// both its ceiling and its floor objects exist, and only floor stickers are created.
    /// </summary>
    public IEnumerator SetAllCeilAndFloorTexture()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAllCeilAndFloorTexture start");
        foreach (RoomDto _room in ShareMethods.currentProgramData.RoomList)
        {
            GameObject ceilGObj = null;
            GameObject floorGObj = null;
            // Rooms that lack either the ceiling or the floor object are skipped entirely, so
            // later steps can use both objects without further checks.
            ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(_room.gUID, out ceilGObj, out floorGObj);
            if (ceilGObj != null && floorGObj != null)
            {
                //暂时ID==0贴图为纯色
                if (!string.IsNullOrEmpty(_room.ceilingTextureID) && _room.ceilingTextureID != "0")
                {
                    Products ceilingPr = CSencesController.Instance.fnGetProducts(_room.ceilingTextureID);
                    DownloadManage.downloadManage.downloadButtonImageUrl(ceilingPr.ButtonImageUrl, ceilingPr);
                    yield return DownloadAndCreateAssect.downloadAndCreateAssect.CreateCellingLoadingBox(_room, ceilingPr);
                }
                else if (_room.ceilingTextureColor != null && _room.ceilingTextureColor != "")
                {
                    setCeilingColor(ceilGObj, _room.ceilingTextureColor);
                }

                if (!string.IsNullOrEmpty(_room.floorTextureID) && _room.floorTextureID != "0")
                {
                    Products floorPr = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                    DownloadManage.downloadManage.downloadButtonImageUrl(floorPr.ButtonImageUrl, floorPr);
                    yield return DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBox(_room, floorPr);
                }

                // Each UV step also requires the parsed ID to be greater than
                // ShareMethods.newDizhuanID. The offset check parses FloorTex.ProductID and the
                // size and angle checks parse floorTextureID, so both must be numeric. For
                // example, with newDizhuanID 100, an ID of "150" applies the change and "80" skips
                // it.
                if (_room.FloorTex != null && _room.FloorTex.ProductID != null && _room.FloorTex.ProductID.Length > 0)
                {
                    if (_room.FloorTex.TexOffset != null && _room.FloorTex.TexOffset.Length > 0 && int.Parse(_room.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                    {
                        ShareMethods.SetNewFloorUVMeshChange(floorGObj, "0_" + _room.FloorTex.TexOffset);
                    }

                    if (_room.FloorTex.TexSize != null && _room.FloorTex.TexSize.Length > 0 && int.Parse(_room.floorTextureID) > ShareMethods.newDizhuanID)
                    {
                        ShareMethods.SetNewFloorUVMeshChange(floorGObj, "1_" + _room.FloorTex.TexSize);
                    }

                    if (_room.FloorTex.TexAngle != 0 && int.Parse(_room.floorTextureID) > ShareMethods.newDizhuanID)
                    {
                        ShareMethods.SetNewFloorUVMeshChange(floorGObj, "2_" + _room.FloorTex.TexAngle.ToString());
                    }
                }

                if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0)
                {
                    foreach (BoDaXianDto bdx in _room.BoDaXianList)
                    {
                        if (bdx.DeleteStatus != 1)
                        {
                            Products pr_bo = CSencesController.Instance.fnGetProducts(bdx.BoDaXianTex.ProductID);
                            if (pr_bo != null)
                            {
                                DownloadManage.downloadManage.downloadButtonImageUrl(pr_bo.ButtonImageUrl, pr_bo);
                            }
                            Products pr_floor = CSencesController.Instance.fnGetProducts(bdx.FloorTex.ProductID);
                            if (pr_floor != null)
                            {
                                DownloadManage.downloadManage.downloadButtonImageUrl(pr_floor.ButtonImageUrl, pr_floor);
                            }
                        }
                    }
                }



                //遍历地面上贴纸
                foreach (HouseUsedCustomImage item1 in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    // Only floor stickers are matched here, by WallGUID equal to the floor
                    // object's name. Ceiling stickers are not created in this pass.
                    if (item1.State != 1 && item1.WallGUID == floorGObj.name)
                    {
                        yield return CHouse3D_DragObject.current.CreateCustomImageTo3D(item1);
                    }
                }
                createCurrentRoomBoDaXian(_room);
                // Yields a frame after each room that was handled, which spreads the work across
                // frames.
                yield return 0;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAllCeilAndFloorTexture end");
    }

    
    /// <summary>
    /// Expects ceilingColor as three underscore-separated numbers, for example "0.9_0.9_0.9". Other
    /// part counts do nothing, and a part that is not a number makes float.Parse throw. The cObj
    /// argument is not read.
    /// </summary>
    public void setCeilingColor(GameObject cObj, string ceilingColor)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setCeilingColor");
        if (ceilingColor.Split('_').Length == 3)
        {
            float.Parse(ceilingColor.Split('_')[0]);
            float.Parse(ceilingColor.Split('_')[1]);
            float.Parse(ceilingColor.Split('_')[2]);
        }
    }

    /// <summary>
    /// Shows the facsimile texture and loads the image at path into it. With IsEnterFacsimile true
    /// it also resets bilichiObj and the drag points, records the image in the solution's diagram
    /// DTO and calls fnLoadFacsimileImageEnd. Otherwise it only downloads the image.
    /// </summary>
    public IEnumerator facsimileImageFilePath2(string path, bool IsEnterFacsimile = false)
    {
        GlobalObject.facsimileTexture.SetActive(true);
        // FailedLoadFas is cleared before any download starts for this path.
        FailedLoadFas = false;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileImageFilePath2 start");

        if (IsEnterFacsimile)
        {
            string pathAndLeg = path;
            ShareMethods.ReturnChoosePath(pathAndLeg);

            GlobalObject.bilichiObj.transform.localPosition = new Vector3(0f, 0f, 0f);
            // The drag points are placed at x = -80 and x = 80, 160 apart. This matches the width
            // of 160 passed to SetBilichiImageUV below.
            GlobalObject.leftDragPointObj.transform.localPosition = new Vector3(-80f, 0f, 0f);
            GlobalObject.rightDragPointObj.transform.localPosition = new Vector3(80f, 0f, 0f);
            GlobalObject.bilichiObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            GameObject g1 = ShareMethods.GetSubGameObjectBySubName(GlobalObject.bilichiObj, "length");
            if (g1 != null)
            {
                g1.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            }
            GlobalObject.leftDragPointObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            GlobalObject.rightDragPointObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            GlobalObject.bilichiObj.SetActive(true);

            // The background width is 2000 plus the distance between the drag points. With the
            // positions set above this gives 2000 + 160 = 2160.
            GlobalObject.fasDragBG.GetComponent<UISprite>().width = 2000 + (int)Vector3.Distance(GlobalObject.leftDragPointObj.transform.localPosition, GlobalObject.rightDragPointObj.transform.localPosition);

            GlobalObject.leftDragPointObj.SetActive(true);
            GlobalObject.rightDragPointObj.SetActive(true);
            GlobalObject.facsimileTexture.transform.localPosition = new Vector3(0f, 0f, 0f);
            // On devices other than iPad, currentProgramData is replaced with a new solution that
            // has a fresh GUID. The old name is kept, and an id of 0 is passed as -1.
            if (ShareMethods.curDeviceType != MyDeviceType.iPad)//非ipad 创建新HOUSE
            {
                string houseGUID = System.Guid.NewGuid().ToString();
                int cid = ShareMethods.currentProgramData.id;
                if (cid == 0)
                    cid = -1;
                string name = ShareMethods.currentProgramData.name;
                ShareMethods.currentProgramData = HouseLayoutSolutionDto.createHouseLayoutSolution(cid, houseGUID);
                ShareMethods.currentProgramData.name = name;
            }
            ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename = pathAndLeg;
            ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl = pathAndLeg;
            FasImageURL = pathAndLeg;
            string[] imgUrls = path.Split('/');
            // The diagram's gUID is the file name taken after the last '/' and cut at its first
            // '.'. For example, "a/b/plan.v2.png" gives "plan".
            ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.gUID = imgUrls[imgUrls.Length - 1].Split('.')[0];//图纸名称文件名作为resguid
            DownloadManage.downloadManage.downloadLinMoTestureAsset(pathAndLeg, new DownloadManage.DownLoadTextureCallBack(DownLoadFacsimileTextureCallBack), GlobalObject.facsimileTexture);

            SetBilichiImageUV(GlobalObject.bilichiObj, 160, 28);
        }
        else
        {
            // For an http or https path, checked case-insensitively, FasDownloadAccomplish is
            // cleared before the download. Other paths leave that flag unchanged.
            if (path.ToLower().StartsWith("https://") || path.ToLower().StartsWith("http://"))
            {
                DownloadManage.downloadManage.FasDownloadAccomplish = false;
            }
            DownloadManage.downloadManage.downloadCustomTestureAsset2(path, new DownloadManage.DownLoadCustomTextureCallBack(DownLoadFacsimileTextureCallBack), GlobalObject.facsimileTexture);
        }

        // The house and background anchors are reset to the origin at scale 1 in both branches,
        // before the one-frame yield.
        GlobalObject.houseAnchor.transform.localPosition = new Vector3(0, 0, 0);
        GlobalObject.houseAnchor.transform.localScale = new Vector3(1, 1, 1);

        BGanchor.transform.localPosition = new Vector3(0, 0, 0);
        BGanchor.transform.localScale = new Vector3(1, 1, 1);
        yield return 0;
        // After the one-frame yield, facsimileStart and facsimileState are set.
        // fnLoadFacsimileImageEnd is called only on the enter path.
        facsimileStart = true;
        facsimileState = true;
        if (IsEnterFacsimile)
        {
            CSencesController.Instance.fnLoadFacsimileImageEnd();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileImageFilePath2 3");
        // The texture is rotated about z by the diagram angle stored in currentProgramData. On the
        // non-iPad enter path this is the angle of the newly created solution.
        GlobalObject.facsimileTexture.transform.localEulerAngles = new Vector3(0, 0, (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileImageFilePath2 end");
    }
}
