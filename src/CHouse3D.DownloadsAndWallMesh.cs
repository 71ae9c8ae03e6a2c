/*
 * Finishes placing a downloaded product model and its textures, and rebuilds a wall's face meshes
 * around its door and window openings. DownLoadModelCallBackTo scales, rotates and mirrors a
 * freshly loaded model, copies tracking data onto its xnt object, sizes the product's matching
 * scene object and records the chosen texture set before starting a texture coroutine.
 * DownLoadTexture requests texture files, and each finished download reaches
 * DownLoadMainTextureCallBacks, which reads the cached textures from
 * ShareMethods.shareMethods.textureAssetDic. CreateWinAndDoorWallMesh finds a wall's WallMesh_A
 * and WallMesh_B children and passes each one, with the opposite face, to
 * ModificationSingleMesh_AccurateDraw or ModificationSingleMesh. The accurate path re-triangulates
 * the face with a hole for each opening, regenerates UVs and the collider, then reapplies colour,
 * tiling and custom images.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using GaiaDrawingEnginee;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// 下载3D模型的回调
    /// </summary>
    public void DownLoadModelCallBackTo(ProductModels proDtoModel, GameObject obj,FurnitureData furD, FurnitureInfo3D furData, ProductModels modelData)
    {
        // Nothing happens unless the model data, the loaded object and the source FurnitureInfo3D
        // are all present.
        if (modelData == null || obj == null || furData == null)
        {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage($"DownLoadModelCallBackTo start  ");

        // currentChooseProduct is shared state, and every later step in this method reaches the
        // model through it. It is set before the myData check, so it changes even when the method
        // returns early.
        currentChooseProduct = obj;
        obj.transform.parent = GlobalObject.furniturePanel.transform;

        // Without the product record there is no angle, flip, GUID or makeup ID to apply, so setup
        // stops here. The object has already been moved under the furniture panel by then.
        RoomProductDto myData = furData.GetMyProductDto();
        if (myData == null)
        {
            return;
        }
        GameObject shadowOBj = obj;           //模型下载完成后经过设置可能会发生变化，例如ji.Box内部的模型特效

        // The object returned by CHouse3D_Drag.getXNT, not the model root, receives the
        // FurnitureInfo3D that carries the placement data.
        GameObject xnt = CHouse3D_Drag.getXNT(shadowOBj);

        if (shadowOBj == null || xnt == null)
        {
            return;
        }
        // The component is added only when it is missing, so the object keeps a single
        // FurnitureInfo3D, and the GetComponent below reads whichever one is present.
        if (xnt.GetComponent<FurnitureInfo3D>() == null)
        {
            xnt.AddComponent<FurnitureInfo3D>();
        }

        ShareMethods.shareMethods.AddLogStrMessage($"DownLoadModelCallBackTo 1  ");

        //将跟踪产品的脚本挂载：

        FurnitureInfo3D my = xnt.GetComponent<FurnitureInfo3D>();
        if(my == null)
        {
            return;
        }
        // Copies the wall, parameters, type, GUID, sort order and line data from the source
        // component, so the tracking component describes the same placement.
        my.parentWall = furData.parentWall;
        my.dtoParms = furData.dtoParms;        //第一层
        my.myType = furData.myType;
        my.myProGUID = furData.myProGUID;           //第二层
        my.myProSort = furData.myProSort;
        my.parentWall = furData.parentWall;
        my.isNewSolriRel = furData.isNewSolriRel;
        my.yaoXianDto = furData.yaoXianDto;
        my.boDaXianDto = furData.boDaXianDto;

        //顶墙角线增加原始尺寸字段   2020-8-12  测试问题二
        myData.originalSize = modelData.Length.ToString() + "_" + modelData.Weight.ToString() + "_" + modelData.Height.ToString();

        // Both size strings use the form length_weight_height. originalSize takes the Length,
        // Weight and Height fields, and realSize takes the Product* fields, which the scale below
        // treats as the target size.
        myData.realSize = modelData.ProductLength.ToString() + "_" + modelData.ProductWeight.ToString() + "_" + modelData.ProductHeight.ToString();

        // Each scale factor is product size divided by model size. For example, ProductLength 1200
        // over Length 600 gives an x scale of 2. Height maps to y and Weight maps to z.
        float _ft_unitBymy3d = (float)modelData.ProductLength / (float)modelData.Length;
        float _ft_unitBymy3d2 = (float)modelData.ProductHeight / (float)modelData.Height;
        float _ft_unitBymy3d3 = (float)modelData.ProductWeight / (float)modelData.Weight;
        // The scale is applied to the first child, so the root's own scale is not changed by this
        // step.
        currentChooseProduct.transform.GetChild(0).localScale = new Vector3(_ft_unitBymy3d, _ft_unitBymy3d2, _ft_unitBymy3d3);

        ShareMethods.shareMethods.AddLogStrMessage($"DownLoadModelCallBackTo 2  ");

        // Category 7333 uses the stored angle directly as the yaw. Every other category uses 180
        // minus the angle, so 30 becomes 150 and 90 stays 90. Only y changes; x and z are copied
        // from the child's current world rotation.
        if(myData.categoryID == 7333)
        {
            //单开左内
            currentChooseProduct.transform.GetChild(0).rotation = Quaternion.Euler(currentChooseProduct.transform.GetChild(0).rotation.eulerAngles.x, (float)myData.angle, currentChooseProduct.transform.GetChild(0).rotation.eulerAngles.z);
        }
        else
        {
            currentChooseProduct.transform.GetChild(0).rotation = Quaternion.Euler(currentChooseProduct.transform.GetChild(0).rotation.eulerAngles.x, -(float)myData.angle + 180, currentChooseProduct.transform.GetChild(0).rotation.eulerAngles.z);
        }
        ChangeProduct.Instance.FurnitureMirrorImage(myData.FlipStatus, currentChooseProduct, true);ShareMethods.shareMethods.AddLogStrMessage($"DownLoadModelCallBackTo 3  ");

        // bj is the object registered under this product's GUID. When it exists, it gets the
        // PlanformUrl texture and a footprint size.
        GameObject bj = ShareMethods.GetProductGObj(myData.gUID);

        float _ft_boXianLength = 0;
        float _ft_boXianWeight = 0;

        //横截面不会
        _ft_boXianLength = (float)(modelData.Length / ShareMethods.furnitureScale);
        // The footprint is the model's Length and Weight divided by ShareMethods.furnitureScale.
        // It is truncated to int for the widget, but kept as float for the collider, whose depth
        // is fixed at 1.
        _ft_boXianWeight = (float)(modelData.Weight / ShareMethods.furnitureScale);
        if (bj != null)
        {
            // This request uses cHouse3D.DownLoadMainTextureCallBack, which is a different
            // callback from DownLoadMainTextureCallBacks below.
            DownloadManage.downloadManage.downloadTestureAsset2(modelData.PlanformUrl, 0, null, 0, null, 0, cHouse3D.DownLoadMainTextureCallBack, bj, my.dtoParms);
            bj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)_ft_boXianLength;
            bj.GetComponent<UITexture>().GetComponent<UIWidget>().height = (int)_ft_boXianWeight;
            bj.GetComponent<BoxCollider>().size = new Vector3(_ft_boXianLength, _ft_boXianWeight, 1);
        }

        // The makeup ID selects the texture set. It is attached to the matching model in
        // dtoParms.ModelList so that later texture callbacks can find it by URL.
        ProductModelTextures pmTextures = CSencesController.Instance.fnGetProductModelTextures(myData.MakeupID);

        if (currentChooseProduct != null)
        {
            // When a list already exists, modelData is appended only if it is absent. pmTextures
            // is added only to models whose ID equals pmTextures.ModelID, and never twice to the
            // same model.
            if (furData.dtoParms.ModelList != null && furData.dtoParms.ModelList.Count > 0)
            {
                if (!furData.dtoParms.ModelList.Contains(modelData))
                {
                    furData.dtoParms.ModelList.Add(modelData);
                }

                foreach (ProductModels model in furData.dtoParms.ModelList)
                {
                    if (model != null && model.ID == pmTextures.ModelID)
                    {
                        if (model.ModelMakeUPList != null)
                        {
                            if (!model.ModelMakeUPList.Contains(pmTextures))
                            {
                                model.ModelMakeUPList.Add(pmTextures);
                            }
                        }
                        else
                        {
                            model.ModelMakeUPList = new List<ProductModelTextures>();
                            model.ModelMakeUPList.Add(pmTextures);
                        }
                    }
                }
            }
            else
            {
                // When there is no list yet, modelData becomes its only entry and receives
                // pmTextures directly, without the ModelID comparison made in the branch above.
                furData.dtoParms.ModelList = new List<ProductModels>();
                furData.dtoParms.ModelList.Add(modelData);


                modelData.ModelMakeUPList = new List<ProductModelTextures>();
                modelData.ModelMakeUPList.Add(pmTextures);
            }

            // Texture loading continues in a coroutine on this component, given the model, the
            // selected texture set and the product parameters.
            StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(currentChooseProduct, pmTextures, furData.dtoParms));
        }
        ShareMethods.shareMethods.AddLogStrMessage($"DownLoadModelCallBackTo end  ");
    }

    /// <summary>
    /// 下载模型主贴图的回调
    /// </summary>
    public void DownLoadMainTextureCallBacks(Texture2D texture, GameObject obj, Products proLocal, string downloadURL)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"DownLoadMainTextureCallBacks start  ");
        if (texture != null && obj != null)
        {
            // Once a texture arrives for obj, obj is removed from waitingSetTexGObjs, but only
            // while changeTextureQuality is on.
            if (changeTextureQuality && waitingSetTexGObjs.Contains(obj))
            {
                waitingSetTexGObjs.Remove(obj);
            }

            #region 获取贴图类
            // Finds the texture set that owns downloadURL by comparing it with the set's main,
            // small and normal URLs. The break leaves only the inner loop, so when sets in several
            // models match, the set in the last of those models is used.
            ProductModelTextures proModelMakeup = null;
            foreach (var item in proLocal.ModelList)
            {
                if(item != null && item.ModelMakeUPList != null)
                {
                    foreach (ProductModelTextures pTextures in item.ModelMakeUPList)
                    {
                        if (pTextures != null)
                        {
                            if (pTextures.ImageU3DUrl == downloadURL || pTextures.smallImageU3DUrl == downloadURL || pTextures.NormalU3DUrl == downloadURL)
                            {
                                proModelMakeup = pTextures;
                                break;
                            }
                        }
                    }
                }
            }

            // If no set matches the URL, obj is left unchanged and the load status is not updated.
            if(proModelMakeup != null)
            {

            #endregion

                // The main texture is read from the cache under ImageU3DUrl even when the callback
                // fired for the small or normal URL. The texture argument is only checked for
                // null.
                string fileName = proModelMakeup.ImageU3DUrl;

                string fileName2 = proModelMakeup.smallImageU3DUrl;

                string fileName3 = proModelMakeup.NormalU3DUrl;
                if (fileName != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(fileName))
                {
                    Texture2D newTexture = ShareMethods.shareMethods.textureAssetDic[fileName];
                    obj.GetComponent<Renderer>().material.mainTexture = newTexture;
                }

                // The product GUID is taken from the name of obj's grandparent, so obj must sit
                // two levels below the product object.
                RoomProductDto roomProductDto = ShareMethods.GetProductDataByGUID(obj.transform.parent.gameObject.transform.parent.gameObject.name);
                if (roomProductDto != null)
                {
                    if (roomProductDto.guiZaoNiSuCaiColor != null)
                    {
                        // guiZaoNiSuCaiColor is read as R_G_B on a 0-255 scale. For example,
                        // 255_128_0 becomes the colour (1, 0.502, 0).
                        string[] colorStr = roomProductDto.guiZaoNiSuCaiColor.Split('_');
                        obj.GetComponent<Renderer>().material.color = new Color(float.Parse(colorStr[0]) / 255, float.Parse(colorStr[1]) / 255, float.Parse(colorStr[2]) / 255);
                    }
                }

                // The normal map is cleared first, so an earlier one does not remain when this set
                // has no cached normal texture.
                obj.GetComponent<Renderer>().material.SetTexture("_BumpMap", null);


                //设置法线贴图
                if (fileName3 != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(fileName3))
                {
                    Texture2D newTexture = ShareMethods.shareMethods.textureAssetDic[fileName3];
                    obj.GetComponent<Renderer>().material.SetTexture("_BumpMap", newTexture);
                }

                // The product's model is marked DownloadComplete only in 3D mode.
                if (ShareMethods.is3D)
                {
                    if (proLocal != null)
                    {
                        CSencesController.Instance.fnSetModelLoadStatus(proLocal.ID, SourcesLoadStatus.DownloadComplete);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"DownLoadMainTextureCallBacks end  ");
    }

 
    /// <summary>
    /// 根据墙的GUID获取墙体
    /// </summary>
    public GameObject getWallByGUID(string cGUID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"getWallByGUID start  guid ={cGUID}");
        // Matches on a substring of the object name: the first wall parent whose name contains
        // cGUID is returned, and null is returned when none does.
        GameObject roomObj = null;
        foreach (GameObject room in CHouse3D.all3DWallParent)
        {
            if (room != null && room.name.Contains(cGUID))
            {
                roomObj = room;
                break;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"getWallByGUID end  ");
        return roomObj;
    }


    /// <summary>
    /// 镜像翻转墙门窗
    /// </summary>
    public void MirrorOverturnDoorAndWindow(string MirrorValue,GameObject _3dObj)
    {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"MirrorOverturnDoorAndWindow start  ");
        int _ft_fur_startFlip = 1;
        int _ft_fur_endFlip = 1;

        // GetFlipStatus turns MirrorValue into two integer factors, one for x and one for z.
        ShareMethods.GetFlipStatus(MirrorValue, out _ft_fur_startFlip, out _ft_fur_endFlip);

        // Absolute values are taken before the factors are applied, so repeated calls set the
        // mirror state instead of toggling it, and y is never flipped. For example, factors -1 and
        // 1 turn scale (2,3,4) into (-2,3,4) however many times this runs.
        _3dObj.transform.localScale = new Vector3(Mathf.Abs(_3dObj.transform.localScale.x) * _ft_fur_startFlip, Mathf.Abs(_3dObj.transform.localScale.y), Mathf.Abs(_3dObj.transform.localScale.z) * _ft_fur_endFlip);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"MirrorOverturnDoorAndWindow end  ");
    }


    /// <summary>
    /// 改变环境光
    /// </summary>
    public void ChangeNvironmentLight(float nvironment)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ChangeNvironmentLight begin");
        float nowRR = 0;
        // Both branches reduce to 1 - 1.3 * |nvironment|, so brightness is symmetric about zero.
        // Both 0.5 and -0.5 give a grey of 0.35, and 0 gives white.
        if (nvironment <= 0)
        {
            nowRR = 1 - Mathf.Abs(nvironment * 1.3f);
        }
        else
        {
            nowRR = 1 - nvironment * 1.3f;
        }

        RenderSettings.ambientLight = new Color(nowRR, nowRR, nowRR);
        // The raw input value is saved to the program data, not the computed grey.
        ShareMethods.currentProgramData.lightvalue = nvironment;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ChangeNvironmentLight end");
    }

    /// <summary>
    /// 下载贴图
    /// </summary>
    public IEnumerator DownLoadTexture(GameObject furniture, Products productParms)
    {
        // Waits one frame before touching the model's children.
        yield return 0;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"DownLoadTexture start ");
        if (furniture != null && furniture.transform.childCount > 0 && (furniture.transform.GetChild(0) != null))
        {
            // Only the direct children of the model's first child are visited.
            for (int i = 0; i < furniture.transform.GetChild(0).childCount; i++)
            {
                // Children whose lower-cased name contains xnt are not textured; their renderer is
                // turned off instead.
                GameObject meshOBj = furniture.transform.GetChild(0).GetChild(i).gameObject;
                //贴图模线框去掉渲染
                if (!meshOBj.name.ToLower().Contains("xnt") && meshOBj.GetComponent<Renderer>() != null)
                {
                    // Textures come only from the first texture set of the first model. Each
                    // qualifying child sends its own download request, with itself as the target.
                    if (productParms.ModelList.Count > 0 && productParms.ModelList[0].ModelMakeUPList.Count > 0)
                    {
                        // Every renderer under the whole furniture switches to the
                        // Custom/RotateUVsV2 shader, not just this child's renderer, and this
                        // repeats for each qualifying child.
                        Renderer[] renderers = furniture.GetComponentsInChildren<Renderer>();
                        for (int j = 0; j < renderers.Length; j++)
                        {
                            foreach (Material mat in renderers[j].materials)
                            {
                                mat.shader = Shader.Find("Custom/RotateUVsV2");
                            }
                        }
                        // A download is requested only when the main texture URL is non-empty.
                        // DownLoadMainTextureCallBacks receives the result and matches the
                        // finished URL back to its texture set.
                        if (productParms.ModelList[0].ModelMakeUPList[0].ImageU3DUrl != null && productParms.ModelList[0].ModelMakeUPList[0].ImageU3DUrl.Length > 0)
                        {
                            ProductModelTextures modelMateTexture = productParms.ModelList[0].ModelMakeUPList[0];
                            DownloadManage.downloadManage.downloadTestureAsset2(modelMateTexture.ImageU3DUrl, modelMateTexture.ImageU3DFileResourceSize,
                                modelMateTexture.smallImageU3DUrl, modelMateTexture.smallImageU3DUrlResourceSize,
                                modelMateTexture.NormalU3DUrl, modelMateTexture.NormalU3DFileSizeByte, DownLoadMainTextureCallBacks, meshOBj, productParms, 0);
                        }
                    }
                }
                else if (meshOBj.name.ToLower().Contains("xnt"))
                {
                    meshOBj.GetComponent<Renderer>().enabled = false;
                }
                // Fully opaque materials are reset to white so that an earlier tint does not carry
                // over; translucent ones keep their colour.
                if (meshOBj != null && meshOBj.GetComponent<Renderer>() != null && meshOBj.GetComponent<Renderer>().material.color.a >= 1)
                {
                    meshOBj.GetComponent<Renderer>().material.color = Color.white;
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"DownLoadTexture end  ");
    }
    #region 根绝参数重绘墙体
    /// <summary>
    /// 创建有门窗的墙体
    /// </summary>
    public void CreateWinAndDoorWallMesh(RoomWallDto _wall)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"CreateWinAndDoorWallMesh start  ");
        if (_wall == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"CreateWinAndDoorWallMesh begin");

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"CreateWinAndDoorWallMesh 1  ");
        GameObject wallMeshObjA = null;
        GameObject wallMeshObjB = null;
        // Walls are matched by exact name here, unlike the substring match in getWallByGUID. Both
        // faces are taken from direct children named WallMesh_A and WallMesh_B.
        foreach (GameObject wallO in all3DWallParent)
        {
            if (wallO != null && _wall.gUID == wallO.name)
            {
                for (int i = 0; i < wallO.transform.childCount; i++)
                {
                    GameObject meshObj = wallO.transform.GetChild(i).gameObject;
                    if (meshObj.name == "WallMesh_A")
                    {
                        wallMeshObjA = meshObj;
                    }
                    else if (meshObj.name == "WallMesh_B")
                    {
                        wallMeshObjB = meshObj;
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"CreateWinAndDoorWallMesh 2  ");
        //修改墙体
        if (wallMeshObjA != null)
        {
            // ProviderType 2 selects the accurate-draw rebuild. Each face is passed the opposite
            // face as its partner argument.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"CreateWinAndDoorWallMesh 3  ");
            //精准绘制
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"CreateWinAndDoorWallMesh 4  ");
                ModificationSingleMesh_AccurateDraw(wallMeshObjA, _wall, wallMeshObjB);
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"CreateWinAndDoorWallMesh 5  ");
                ModificationSingleMesh(wallMeshObjA, _wall, wallMeshObjB);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"CreateWinAndDoorWallMesh 6  ");
        }
        // Face B is rebuilt after face A and independently of it, so a wall with only one face
        // still has that face updated.
        if (wallMeshObjB != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"CreateWinAndDoorWallMesh 7  ");
            //精准绘制
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"CreateWinAndDoorWallMesh 8  ");
                ModificationSingleMesh_AccurateDraw(wallMeshObjB, _wall, wallMeshObjA);
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"CreateWinAndDoorWallMesh 9  ");
                ModificationSingleMesh(wallMeshObjB, _wall, wallMeshObjA);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"CreateWinAndDoorWallMesh 10  ");
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"CreateWinAndDoorWallMesh end");
    }

    public void ModificationSingleMesh_AccurateDraw(GameObject meshObj, RoomWallDto _roomWallDto, GameObject meshObjOther)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw start  ");

        // Returns without changes when the GaiaWall is missing or its real length is 1 or less.
        GaiaWall _mmWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_roomWallDto.gUID);
        if (_mmWall == null)
        {
            return;
        }
        if(_mmWall.GetWallRealDistance() <= 1)
        {
            return;
        }

        RoomDto _mmRoom = ShareMethods.GetRoomDtoDataByGUID(_mmWall.Room.GUID);


        //调整屋顶线
        Mesh _mMesh = meshObj.GetComponent<MeshFilter>().mesh;
        // The first four vertices are used as the face corners: 0 to 1 is one long edge and 3 to 2
        // is the parallel one, both measured from the wall start. New points are only appended
        // after them, so indices 0-3 stay valid for the closing triangles.
        if (_mMesh.vertices.Count() < 4)
        {
            return;
        }
        List<Vector3> pointVectorCOlliAdd = new List<Vector3>();
        for (int i = 0; i < 4; ++i)
        {
            pointVectorCOlliAdd.Add(_mMesh.vertices[i]);
        }

        // The room height bounds the opening strips and is the divisor for the v texture
        // coordinate.
        float _roomHeight = ShareMethods.returnRoomHeight(_mmRoom);

        //推平drawhelp顶层线计算
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 1  ");
        // Only walls with openings are re-triangulated. Other walls keep their mesh and get only
        // the colour, tiling and custom-image refresh below.
        if (_mmWall.GetDoubleFaceAttachments().Count > 0 || _mmWall.GetLWinBDoubleFaceAttachments() != null)
        {
            List<MyDoorWinInWall> doorWinList = null;
            // Each opening's solid strip starts at the previous opening's right edge, so the list
            // is expected in order of distance from the wall start.
            GetDoorWinListByGaiaWall(_mmWall, out doorWinList);


            List<int> triangles = new List<int>();
            // lastPointList and lastPointList2 hold the indices of the latest points on edge 0-1
            // and edge 3-2. They start at the wall's starting corners, 0 and 3.
            int lastPointList = 0;
            int lastPointList2 = 3;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 2  ");
            for (int i = 0; i < doorWinList.Count; ++i)
            {
                MyDoorWinInWall dother = doorWinList[i];

                float _ft_WinDoorLength = 0f;
                float _ft_WinDoorWeight = 0f;
                float _ft_winDoorHeightFromGround = 0f;

                if (dother.doubleFaceAttachment != null)
                {
                    // When the wall has LWinB attachments, the opening size comes from
                    // LWinBSpecification instead of Specification. All sizes are divided by
                    // exceptNum to get scene units.
                    if (_mmWall.GetLWinBDoubleFaceAttachments() != null)
                    {
                        _ft_WinDoorLength = dother.doubleFaceAttachment.LWinBSpecification.Length / ShareMethods.exceptNum;
                        _ft_WinDoorWeight = dother.doubleFaceAttachment.LWinBSpecification.Height / ShareMethods.exceptNum;
                    }
                    else
                    {
                        _ft_WinDoorLength = dother.doubleFaceAttachment.Specification.Length / ShareMethods.exceptNum;
                        _ft_WinDoorWeight = dother.doubleFaceAttachment.Specification.Height / ShareMethods.exceptNum;
                    }
                    // A null HeightFromGround leaves the sill at 0, so the opening is treated as
                    // starting at the floor.
                    if (dother.doubleFaceAttachment.HeightFromGround != null)
                    {
                        _ft_winDoorHeightFromGround = dother.doubleFaceAttachment.HeightFromGround.Value / ShareMethods.exceptNum;
                    }
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 3  ");
                //左边距(离墙起始点距离)的点及右边距的点
                float point1Margin = 0;
                float point2Margin = 0;

                //计算墙推平后的方法,推平的方向始终保持正确
                float _ft_allDraw_WeightPlus = 0;
                // The wall's start and end points in scene units on the x-z plane, used to check
                // whether the face extends past the ends of the wall line.
                Vector2 _ft_allDraw_Begin = new Vector2((float)_mmWall.StartingPoint.ToVector3().x / ShareMethods.exceptNum, (float)_mmWall.StartingPoint.ToVector3().z / ShareMethods.exceptNum);
                Vector2 _ft_allDraw_End = new Vector2((float)_mmWall.EndingPoint.ToVector3().x / ShareMethods.exceptNum, (float)_mmWall.EndingPoint.ToVector3().z / ShareMethods.exceptNum);

                bool _bool_PointOnSegmentLine = false;
                Vector2 vX_0 = new Vector2(pointVectorCOlliAdd[0].x, pointVectorCOlliAdd[0].z);
                // Projects corner 0 onto the wall line. If the foot falls outside the segment, the
                // margin grows by twice that overhang, measured to the end for a _B face and to
                // the start otherwise. For example, an overhang of 0.06 adds 0.12.
                Vector2 QQ1 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPointExtensionCord(_ft_allDraw_Begin, _ft_allDraw_End, vX_0, out _bool_PointOnSegmentLine);
                if (_bool_PointOnSegmentLine == false)
                {
                    if (meshObj.name.Contains("_B"))
                    {
                        _ft_allDraw_WeightPlus = Vector2.Distance(QQ1, _ft_allDraw_End) * 2;
                    }
                    else
                    {
                        _ft_allDraw_WeightPlus = Vector2.Distance(QQ1, _ft_allDraw_Begin) * 2;
                    }
                }
                // ProviderVersion 2 turns the overhang correction off.
                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    _ft_allDraw_WeightPlus = 0;
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 4  ");
                // marginLeft is measured to the opening's centre, so the edges lie half the length
                // on either side. With marginLeft/exceptNum at 1.5 and a length of 0.9, the edges
                // fall at 1.05 and 1.95 along the face.
                point1Margin = (float)dother.marginLeft / ShareMethods.exceptNum - _ft_WinDoorLength / 2 + _ft_allDraw_WeightPlus;
                point2Margin = (float)dother.marginLeft / ShareMethods.exceptNum + _ft_WinDoorLength / 2 + _ft_allDraw_WeightPlus;
                // LWinB openings are placed without the overhang correction.
                if (dother.doubleFaceAttachment != null && _mmWall.GetLWinBDoubleFaceAttachments() != null)
                {
                    point1Margin = (float)dother.marginLeft / ShareMethods.exceptNum - _ft_WinDoorLength / 2;
                    point2Margin = (float)dother.marginLeft / ShareMethods.exceptNum + _ft_WinDoorLength / 2;
                }

                // An opening that would start before the face start is cut off at the face start.
                if (point1Margin < 0)
                {
                    point1Margin = 0;
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 5  ");
                //根据左边距和右边距的长短来计算两个侧边的的点,左边距的点
                Vector3 decideMargin1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(pointVectorCOlliAdd[0], pointVectorCOlliAdd[1], point1Margin);
                Vector3 decideMargin2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(pointVectorCOlliAdd[3], pointVectorCOlliAdd[2], point1Margin);

                //将测边两个点加入线

                pointVectorCOlliAdd.Add(decideMargin1);
                // The opening's left points at full height on both long edges. Their x and z
                // follow the corner edges, and their y comes from the corners.
                pointVectorCOlliAdd.Add(decideMargin2);
                #region 加入底部和上部
                //画门或窗的底部和高度
                // Floor-to-ceiling openings also go through this block; the else branches below
                // place their right-side points without a top or bottom strip.
                if (true)
                {
                    // Fills the solid strip between the previous right edge, or the wall start,
                    // and this opening's left edge with two triangles.
                    triangles.Add(lastPointList);
                    triangles.Add(pointVectorCOlliAdd.Count - 2);
                    triangles.Add(pointVectorCOlliAdd.Count - 1);
                    triangles.Add(lastPointList);
                    triangles.Add(pointVectorCOlliAdd.Count - 1);
                    triangles.Add(lastPointList2);

                    // These remember the opening's left points on edge 0-1 and on edge 3-2, for
                    // the strips above and below the opening.
                    int xqdIndex1 = pointVectorCOlliAdd.Count - 2;
                    int xqdIndex2 = pointVectorCOlliAdd.Count - 1;
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 6  ");
                    //画底线部门
                    if (_roomHeight - (_ft_WinDoorWeight + _ft_winDoorHeightFromGround) > 0.01)
                    {
                        // This strip runs between edge 0-1 and the opening's top, and is added
                        // only when the top is more than 0.01 below the room height. px is corner
                        // 0's height minus that gap. With corner 0 at room height 2.8 and a floor
                        // opening 2.0 high, px is 2.0.
                        float px = pointVectorCOlliAdd[0].y - ((float)_roomHeight - (_ft_WinDoorWeight + _ft_winDoorHeightFromGround));
                        Vector3 drawCheckPoint31 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(pointVectorCOlliAdd[0], pointVectorCOlliAdd[1], point2Margin);
                        Vector3 drawCheckPoint32 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(pointVectorCOlliAdd[3], pointVectorCOlliAdd[2], point2Margin);

                        drawCheckPoint32.y = px;
                        Vector3 decideMargin3 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(pointVectorCOlliAdd[0], pointVectorCOlliAdd[1], point1Margin);
                        decideMargin3.y = px;

                        pointVectorCOlliAdd.Add(drawCheckPoint31);
                        pointVectorCOlliAdd.Add(drawCheckPoint32);
                        pointVectorCOlliAdd.Add(decideMargin3);

                        triangles.Add(xqdIndex1);
                        triangles.Add(pointVectorCOlliAdd.Count - 3);
                        triangles.Add(pointVectorCOlliAdd.Count - 2);
                        triangles.Add(xqdIndex1);
                        triangles.Add(pointVectorCOlliAdd.Count - 2);
                        triangles.Add(pointVectorCOlliAdd.Count - 1);
                        // The right point on edge 0-1 becomes the start of the next solid strip.
                        lastPointList = pointVectorCOlliAdd.Count - 3;
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 7  ");
                    }
                    else
                    {
                        // An opening that reaches the room height gets no strip here; only its
                        // right point on edge 0-1 is added, for the next strip.
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 8  ");
                        Vector3 drawCheckPoint31 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(pointVectorCOlliAdd[0], pointVectorCOlliAdd[1], point2Margin);
                        pointVectorCOlliAdd.Add(drawCheckPoint31);
                        lastPointList = pointVectorCOlliAdd.Count - 1;
                    }



                    //画门窗顶线部门
                    if (_ft_winDoorHeightFromGround > 0.01)
                    {
                        // A sill higher than 0.01 gets a strip between edge 3-2 and the sill
                        // height, with the sill clamped to the room height. A window 0.9 above the
                        // floor puts both new points at y 0.9.
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 9  ");
                        float ccpy2 = _ft_winDoorHeightFromGround;
                        if (_ft_winDoorHeightFromGround > _roomHeight)
                        {
                            ccpy2 = (float)_roomHeight;
                        }
                        Vector3 drawCheckPoint41 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(pointVectorCOlliAdd[3], pointVectorCOlliAdd[2], point1Margin);

                        drawCheckPoint41.y = ccpy2;
                        Vector3 drawCheckPoint42 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(pointVectorCOlliAdd[3], pointVectorCOlliAdd[2], point2Margin); ;
                        drawCheckPoint42.y = ccpy2;
                        Vector3 decideMargin2_2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(pointVectorCOlliAdd[3], pointVectorCOlliAdd[2], point2Margin);
                        pointVectorCOlliAdd.Add(drawCheckPoint41);
                        pointVectorCOlliAdd.Add(drawCheckPoint42);
                        pointVectorCOlliAdd.Add(decideMargin2_2);

                        triangles.Add(pointVectorCOlliAdd.Count - 3);
                        triangles.Add(pointVectorCOlliAdd.Count - 2);
                        triangles.Add(pointVectorCOlliAdd.Count - 1);
                        triangles.Add(pointVectorCOlliAdd.Count - 3);
                        triangles.Add(pointVectorCOlliAdd.Count - 1);
                        triangles.Add(xqdIndex2);
                        lastPointList2 = pointVectorCOlliAdd.Count - 1;
                    }
                    else
                    {
                        // A floor-level opening adds only its right point on edge 3-2, which
                        // starts the next strip.
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 10  ");
                        Vector3 decideMargin2_2_2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(pointVectorCOlliAdd[3], pointVectorCOlliAdd[2], point2Margin);
                        pointVectorCOlliAdd.Add(decideMargin2_2_2);

                        lastPointList2 = pointVectorCOlliAdd.Count - 1;
                    }

                    // After the last opening, the remaining strip up to corners 1 and 2 is closed.
                    // When the last edge-0-1 point lies within 0.1 of corner 1, the two triangles
                    // use a different vertex order.
                    if (i + 1 == doorWinList.Count)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 11  ");
                        if (Vector3.Distance(pointVectorCOlliAdd[1], pointVectorCOlliAdd[lastPointList]) < 0.1f)
                        {
                            triangles.Add(lastPointList);
                            triangles.Add(2);
                            triangles.Add(1);
                            triangles.Add(lastPointList);
                            triangles.Add(lastPointList2);
                            triangles.Add(2);
                        }
                        else
                        {
                            triangles.Add(lastPointList);
                            triangles.Add(1);
                            triangles.Add(2);
                            triangles.Add(lastPointList);
                            triangles.Add(2);
                            triangles.Add(lastPointList2);
                        }
                    }
                }
                #endregion
            }

            #region 将计算好的数据重绘网格
            Vector3[] newVectors = new Vector3[pointVectorCOlliAdd.Count];
            Vector2[] newUVs = new Vector2[pointVectorCOlliAdd.Count];

            int[] newTriangles2 = new int[triangles.Count];

            Vector2 vt_d0 = new Vector2((float)_mmWall.StartingPoint.ToVector3().x / ShareMethods.exceptNum, (float)_mmWall.StartingPoint.ToVector3().z / ShareMethods.exceptNum);
            Vector2 vt_d1 = new Vector2((float)_mmWall.EndingPoint.ToVector3().x / ShareMethods.exceptNum, (float)_mmWall.EndingPoint.ToVector3().z / ShareMethods.exceptNum);

            // u is the distance from the wall start to a vertex's foot on the wall line, divided
            // by the wall length; v is height divided by room height. A vertex 2 along a 4-long
            // wall at height 1.4 in a 2.8 room maps to (0.5, 0.5).
            float mmDisWidth = Vector2.Distance(vt_d0, vt_d1);
            bool _bool_PointOnSegmentLine2 = false;
            for (int i = 0; i < newVectors.Length; ++i)
            {
                newVectors[i].x = pointVectorCOlliAdd[i].x;
                newVectors[i].y = pointVectorCOlliAdd[i].y;
                newVectors[i].z = pointVectorCOlliAdd[i].z;

                Vector2 vt_d2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(vt_d0, vt_d1, new Vector2(pointVectorCOlliAdd[i].x, pointVectorCOlliAdd[i].z), out _bool_PointOnSegmentLine2);

                float u = Vector2.Distance(vt_d0, vt_d2);
                u = u / mmDisWidth;

                float v = (float)pointVectorCOlliAdd[i].y / (float)_roomHeight;
                newUVs[i] = new Vector2(u, v);
            }

            for (int i = 0; i < triangles.Count; ++i)
            {
                newTriangles2[i] = triangles[i];
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 12  ");
            // The rebuilt mesh replaces the filter's mesh. Every existing MeshCollider is
            // destroyed and a single new one is added so collisions follow the new shape.
            meshObj.GetComponent<MeshFilter>().mesh = ShareMethods.DrawMesh(newVectors, newUVs, newTriangles2);

            if (meshObj.GetComponent<MeshCollider>() != null)
            {
                foreach (MeshCollider m in meshObj.GetComponents<MeshCollider>())
                {
                    GameObject.Destroy(m);
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 13  ");
            //重新添加碰撞器
            meshObj.AddComponent<MeshCollider>();

            // The direction from corner 0 to corner 1 sets the horizontal texture sign. Angles in
            // (135, 315] keep a scale of (1, 1); other angles mirror it to (-1, 1).
            float wallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(newVectors[0].x, newVectors[0].z), new Vector2(newVectors[1].x, newVectors[1].z));
            if (wallAngle > 135 && wallAngle <= 315)
            {
                meshObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
            }
            else
            {
                meshObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(-1, 1);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 14  ");
            #endregion
        }

        if (meshObj.name.Contains("WallMesh_A"))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 17  ");
            // When face A has no usable texture ID (null, empty, the text null, or 0), its stored
            // colour, if there is one, is applied as the default material.
            if (_roomWallDto.WallmeshATextureID == null || _roomWallDto.WallmeshATextureID == "" || _roomWallDto.WallmeshATextureID.ToLower() == "null" || _roomWallDto.WallmeshATextureID.Length <= 0 || int.Parse(_roomWallDto.WallmeshATextureID) == 0)
            {
                if (!string.IsNullOrEmpty(_roomWallDto.WallmeshAcolor) && _roomWallDto.WallmeshAcolor.ToLower() != "null" && _roomWallDto.WallmeshAcolor.Length > 0)
                {
                    setWallDefMat(meshObj, _roomWallDto.WallmeshAcolor);
                }
            }

            // TexSize is read as length_width, and the face's tiling is refreshed from it and the
            // room height whichever material path was taken.
            string[] _texSize = _roomWallDto.WallMeshATex.TexSize.Split('_');
            ShareMethods.AccordingLengWidthRefreshMesh(meshObj, (float)Convert.ToDouble(_texSize[0]), (float)Convert.ToDouble(_texSize[1]), (float)_roomHeight, 0, 0);
        }
        else if (meshObj.name.Contains("WallMesh_B"))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 18  ");
            // Face B follows the same rules using its own texture ID, colour and texture size.
            if (_roomWallDto.WallmeshBTextureID == null || _roomWallDto.WallmeshBTextureID == "" || _roomWallDto.WallmeshBTextureID.ToLower() == "null" || _roomWallDto.WallmeshBTextureID.Length <= 0 || int.Parse(_roomWallDto.WallmeshBTextureID) == 0)
            {
                if (!string.IsNullOrEmpty(_roomWallDto.WallmeshBcolor) && _roomWallDto.WallmeshBcolor.ToLower() != "null" && _roomWallDto.WallmeshBcolor.Length > 0)
                {
                    setWallDefMat(meshObj, _roomWallDto.WallmeshBcolor);
                }
            }
            string[] _texSize = _roomWallDto.WallMeshBTex.TexSize.Split('_');
            ShareMethods.AccordingLengWidthRefreshMesh(meshObj, (float)Convert.ToDouble(_texSize[0]), (float)Convert.ToDouble(_texSize[1]), (float)_roomHeight, 0, 0);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw 19  ");
        }

        // Custom images with State 1 are skipped. The others are recreated when the parent's name
        // contains their wall GUID and this face's name contains their mesh name.
        foreach (HouseUsedCustomImage usedCustom in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (usedCustom.State == 1)
            {
                continue;
            }
            if (meshObj.transform.parent.name.Contains(usedCustom.WallGUID) && meshObj.name.Contains(usedCustom.WallMeshName))
            {
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(usedCustom, true, false));
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage($"ModificationSingleMesh_AccurateDraw end  ");
    }


    #endregion
}
