/*
 * Puts a scaled placeholder box into the 3D scene for a room product and asks DownloadManage for
 * the product asset. When the download calls back, the box is replaced by the real model, which is
 * then sized, positioned, parented, grouped, mirrored and textured. State passes between these
 * steps through _3DLoadingBoxDic and loadingBoxs, keyed by product GUID, and through
 * waitingLoadDic, which maps GUID plus "_3D" to a product ID. CreateProLoadingBoxIn3D must run
 * first so the callback finds those entries. The two MoveProDtoObjWithScaleZhuZi overloads are a
 * pair: one reparents products attached to a ZhuZi and records their state, and the other restores
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// 3D loading box create
    /// </summary>
    /// <param name="cProductDto"></param>
    /// <param name="proDto"></param>
    public void CreateProLoadingBoxIn3D(RoomProductDto cProductDto, Products proDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn3D start");
        GameObject gObj = null;

        // coordinate is an "x_y" string. For example, "1200_800" gives coordinateX 1200 and
        // coordinateY 800, and the second value later becomes the scene z axis. float.Parse uses
        // the current culture and throws on a string with fewer than two parts or a non-number.
        float coordinateX = float.Parse(cProductDto.coordinate.Split('_')[0]);
        float coordinateY = float.Parse(cProductDto.coordinate.Split('_')[1]);

        // A GUID that already has a box skips the whole body, so calling this twice for one
        // product makes one box and one download request.
        if (!_3DLoadingBoxDic.ContainsKey(cProductDto.gUID))
        {
            // Products whose proSort is one of these five default IDs use the ga2DBox prefab.
            // Every other product falls to the gaLoadingBox branches below.
            if (proDto.proSort == ProduceSortList.defaultMenID || proDto.proSort == ProduceSortList.defaultChuangID || proDto.proSort == ProduceSortList.defaultLuoDiChuangID || proDto.proSort == ProduceSortList.defaultWallHole || proDto.proSort == ProduceSortList.defultYangTai)
            {
                // Unity's bool test on an Object is false for a null or destroyed prefab. In that
                // case gObj stays null, nothing is registered and no download is requested.
                if (CHouse2D.cHouse2D.ga2DBox)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn3D 2");
                    // Model dimensions are divided by 1000 to get the scale. For example, Length
                    // 900, Weight 2100 and Height 120 give (0.9, 2.1, 0.12). This branch reads
                    // ModelList[0] without checking the list, so it expects at least one model.
                    float lenthT = (float)proDto.ModelList[0].Length / 1000;//Initialize item bounding box x
                    float widthT = (float)proDto.ModelList[0].Weight / 1000;//Initialize item bounding box y
                    float heightT = (float)proDto.ModelList[0].Height / 1000;//Initialize item bounding box z
                    Vector3 scaleV3 = new Vector3(lenthT, widthT, heightT);
                    // Each of x (coordinate), y (marginFloor) and z (coordinate second part) is
                    // divided by ShareMethods.exceptNum to get the scene position.
                    Vector3 newV3 = new Vector3(coordinateX / ShareMethods.exceptNum, (float)cProductDto.marginFloor / ShareMethods.exceptNum, coordinateY / ShareMethods.exceptNum);
                    GameObject gobj = GameObject.Instantiate(CHouse2D.cHouse2D.ga2DBox, newV3, CHouse2D.cHouse2D.ga2DBox.transform.rotation) as GameObject;
                    gobj.transform.localScale = scaleV3;
                    Vector3 boxagl = CHouse2D.cHouse2D.ga2DBox.transform.localEulerAngles;
                    // The x euler angle is forced to -90. The y and z values are the ones the
                    // clone received from the prefab rotation at instantiation.
                    gobj.transform.localEulerAngles = new Vector3(-90, gobj.transform.localEulerAngles.y, gobj.transform.localEulerAngles.z);
                    // For three of the five sorts the box is dropped to y = 0 whatever marginFloor
                    // says. The other two sorts keep the marginFloor height.
                    if (proDto.proSort == ProduceSortList.defaultMenID || proDto.proSort == ProduceSortList.defaultLuoDiChuangID || proDto.proSort == ProduceSortList.defaultWallHole)
                    {
                        gobj.transform.position = new Vector3(gobj.transform.position.x, 0, gobj.transform.position.z);
                    }
                    gObj = gobj;
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn3D 3");
                // SolriRel products get a fixed flat box of 1 x 1 x 0.1. The scale values are
                // computed but never applied, so the prefab keeps its own scale.
                if (ShareMethods.shareMethods.CheckRoomProductIsSolriRel(cProductDto))
                {
                    if (CHouse2D.cHouse2D.gaLoadingBox)
                    {
                        float lenthT = 1f;//Initialize item bounding box x
                        float widthT = 1f;//Initialize item bounding box y
                        float heightT = 0.1f;//Initialize item bounding box z
                        Vector3 scaleV3 = new Vector3(lenthT, widthT, heightT);
                        Vector3 newV3 = new Vector3(coordinateX / ShareMethods.exceptNum, (float)cProductDto.marginFloor / ShareMethods.exceptNum, coordinateY / ShareMethods.exceptNum);
                        gObj = GameObject.Instantiate(CHouse2D.cHouse2D.gaLoadingBox, newV3, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation) as GameObject;
                    }
                }
                else if (CHouse2D.cHouse2D.gaLoadingBox && proDto.ModelList != null && proDto.ModelList.Count > 0)
                {
                    float lenthT = (float)proDto.ModelList[0].Length / 1000;//Initialize item bounding box x
                    float widthT = (float)proDto.ModelList[0].Weight / 1000;//Initialize item bounding box y
                    float heightT = (float)proDto.ModelList[0].Height / 1000;//Initialize item bounding box z

                    Vector3 scaleV3 = new Vector3(lenthT, widthT, heightT);

                    Vector3 newV3 = new Vector3(coordinateX / ShareMethods.exceptNum, (float)cProductDto.marginFloor / ShareMethods.exceptNum, coordinateY / ShareMethods.exceptNum);
                    GameObject gobj = GameObject.Instantiate(CHouse2D.cHouse2D.gaLoadingBox, newV3, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation) as GameObject;
                    // The scale from ModelList[0] is applied first. The block below then
                    // overwrites it with realSize, and also sets the y rotation.
                    gobj.transform.localScale = scaleV3;
                    gObj = gobj;

                    //temp correct loadingbox size
                    if (cProductDto != null)
                    {
                        // realSize is "length_width_height" in the same thousandths as above. For
                        // example, "1800_900_750" gives scale (1.8, 0.9, 0.75). Fewer than three
                        // parts makes the indexing throw.
                        string[] realArr = cProductDto.realSize.Split('_');
                        lenthT = float.Parse(realArr[0]);//Initialize item bounding box x
                        widthT = float.Parse(realArr[1]);//Initialize item bounding box y
                        heightT = float.Parse(realArr[2]);//Initialize item bounding box z
                        scaleV3 = new Vector3(lenthT / 1000, widthT / 1000, heightT / 1000);
                        gObj.transform.localScale = scaleV3;
                        // Only the y euler angle changes, set to the product's angle in degrees.
                        // The x and z angles keep the prefab's values.
                        gObj.transform.localRotation = Quaternion.Euler(new Vector3(gObj.transform.localRotation.eulerAngles.x, (float)cProductDto.angle, gObj.transform.localRotation.eulerAngles.z));
                    }
                }
            }

            if (gObj != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn3D 3");
                // The name GUID + "_3D" matches the waitingLoadDic key and the key passed to the
                // download. The callback recovers the GUID by splitting on '_', so a GUID must not
                // itself contain '_'.
                gObj.name = cProductDto.gUID + "_3D";
                if (!_3DLoadingBoxDic.ContainsKey(cProductDto.gUID))
                {
                    _3DLoadingBoxDic.Add(cProductDto.gUID, gObj);
                }
                // The collider's size is taken from the box's local scale, and BoxCollider.size is
                // measured in the box's own local space.
                gObj.AddComponent<BoxCollider>().size = gObj.transform.localScale;
                if (!loadingBoxs.ContainsKey(cProductDto.gUID))
                {
                    // loadingBoxs marks this GUID as having a pending product box.
                    // createProductGobjIn3D later calls loadingBoxs.Destroy with the same GUID.
                    loadingBoxs.Add(cProductDto.gUID, "product");
                }
                if (!waitingLoadDic.ContainsKey(cProductDto.gUID + "_3D"))
                {
                    // The callback builds the model only if the value stored here equals the
                    // downloaded product's ID. Existing keys are never overwritten, so the first
                    // product ID registered for a key is the one accepted.
                    waitingLoadDic.Add(cProductDto.gUID + "_3D", cProductDto.productID);
                }
                // The download request carries the callback, cProductDto and the waiting key. The
                // callback's waitingGUID argument is compared with waitingLoadDic keys.
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, new DownloadManage.downLoadProductDtoAssetCallback(createProductObjIn3DCallBack), cProductDto, cProductDto.gUID + "_3D");
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn3D end");
    }

    /// <summary>
    /// 3d creates the product object callback function
    /// </summary>
    /// <param name="proDto"></param>
    /// <param name="_croomProDto"></param>
    /// <param name="isError"></param>
    /// <param name="waitingGUID"></param>
    public void createProductObjIn3DCallBack(Products proDto, RoomProductDto _croomProDto, bool isError, string waitingGUID)
    {
        // On failure, the part of the waiting key before the first '_' is used as the GUID. For
        // example, "abc123_3D" gives "abc123", and a null key gives an empty string.
        if (isError)
        {
            string guid = "";
            if (waitingGUID != null)
            {
                guid = waitingGUID.Split('_')[0];
            }
            //here deal with the error!
            downloadAssetEnd(proDto, null, isError, guid);
        }
        else
        {
            // On success the model is built in a coroutine on this MonoBehaviour, so it can span
            // frames. It stops if this object is destroyed or deactivated.
            StartCoroutine(createProductGobjIn3D(proDto, _croomProDto, isError, waitingGUID));
        }
    }

    /// <summary>
    /// 3d creates the product object
    /// </summary>
    /// <param name="proDto"></param>
    /// <param name="_croomProDto"></param>
    /// <param name="isError"></param>
    /// <param name="waitingGUID"></param>
    /// <returns></returns>
    public IEnumerator createProductGobjIn3D(Products proDto, RoomProductDto _croomProDto, bool isError, string waitingGUID)
    {
        if (proDto != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D begin proDto = " + proDto.ID);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D begin proDto = null");
        }
        ChangeGroupDownloadProIDs(proDto.ID);
        // All lookups below read this snapshot copy. Removal of the key happens on the live
        // waitingLoadDic.
        Dictionary<string, string> _newWaitingLoadDic = new Dictionary<string, string>(waitingLoadDic);
        string key_3d1 = waitingGUID;
        if (_newWaitingLoadDic.ContainsKey(key_3d1))
        {
            string productGUID = key_3d1.Split('_')[0];
            // The model is built only if the key still waits for this exact product ID and a
            // placeholder box exists. Otherwise the coroutine goes straight to the mesh-list
            // refresh at the end.
            if (_newWaitingLoadDic[key_3d1] == proDto.ID && _3DLoadingBoxDic.ContainsKey(productGUID))
            {
                // Size, position, wall and flip data come from the current room data found by
                // GUID. The passed _croomProDto is used only for the SolriRel check and the
                // GuiZaoNiChanPin texture call.
                RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(productGUID);
                if (_roomProDto != null)
                {
                    // The key is removed only when room data is found. If none is found, both the
                    // key and the box stay in place.
                    waitingLoadDic.Remove(key_3d1);
                    GameObject _3DBox = _3DLoadingBoxDic[productGUID];
                    _3DBox.AfterDownloaded();
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGobjIn3D = " + productGUID);
                    GameObject _3DGObj = null;
                    // If GetProduct3DGObj already returns an object for this key, no new model is
                    // built. That object still goes through the grouping, layer and cleanup steps
                    // below.
                    if (ShareMethods.GetProduct3DGObj(productGUID + "_3D") == null)
                    {
                        if (ShareMethods.shareMethods.CheckRoomProductIsSolriRel(_croomProDto))
                        {
                            _3DGObj = createSolriRelGobjIn3D(_roomProDto, proDto);
                        }
                        else if (proDto.proSort == ProduceSortList.defaultGuiZaoNiSuCai || proDto.proSort == ProduceSortList.defaultGuiZaoNiChanPin)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D guizaoni");
                            // GuiZaoNi sorts do not use the downloaded asset. They clone the
                            // shared GlobalObject.GuiZaoNiSuCai prefab.
                            _3DGObj = GameObject.Instantiate(GlobalObject.GuiZaoNiSuCai);
                            ShareMethods.ModificationObjCollider(_3DGObj, proDto.isMiniVersion);
                            FurnitureInfo3D finf = _3DGObj.GetComponentInChildren<FurnitureInfo3D>();
                            // Everything else in this branch depends on a FurnitureInfo3D being
                            // found. Without one, the clone keeps its default name and scale, is
                            // not placed or parented, and _3DBox is not destroyed here.
                            if (finf != null)
                            {
                                finf.myType = 0;
                                finf.myProGUID = productGUID;
                                finf.myProSort = proDto.proSort;
                                finf.furniture = _3DGObj;
                                finf.dtoParms = proDto;
                                // A wallGUID shorter than six characters is treated as no wall,
                                // and parentWall is left unset.
                                if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
                                {
                                    RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                                    GameObject _wallGobj = ShareMethods.GetWallGObj(_wallDto);
                                    finf.parentWall = _wallGobj;
                                }

                                Model3DLayer.setModel3DDefaultLayer(_3DGObj, true);
                                // Child 0 of the clone holds the model, and Furniture_XNT is
                                // searched inside it. The root, child 0 and Furniture_XNT all get
                                // the default layer and the Furniture tag.
                                GameObject _3DFurniture01 = _3DGObj.transform.GetChild(0).gameObject;
                                GameObject _furniture02 = ShareMethods.GetSubGameObjectBySubName(_3DFurniture01, "Furniture_XNT");
                                _3DGObj.tag = "Furniture";
                                Model3DLayer.setModel3DDefaultLayer(_3DFurniture01, true);
                                _3DFurniture01.tag = "Furniture";
                                Model3DLayer.setModel3DDefaultLayer(_furniture02, true);
                                _furniture02.tag = "Furniture";
                                //设置原始尺寸,目前UI要求的原始单位都是毫米
                                string[] originalArr = _roomProDto.originalSize.Split('_');
                                // Each original dimension is divided by 1000. For example,
                                // "2400_20_2700" gives Furniture01 and Furniture_XNT a local scale
                                // of (2.4, 0.02, 2.7).
                                float originalLenth = float.Parse(originalArr[0]) / 1000;
                                float originalWidth = float.Parse(originalArr[1]) / 1000;
                                float originalHeight = float.Parse(originalArr[2]) / 1000;
                                GameObject _furniture01Gobj = ShareMethods.GetSubGameObjectBySubName(_3DGObj.transform.GetChild(0).gameObject, "Furniture01");
                                _furniture01Gobj.transform.localScale = new Vector3(originalLenth, originalWidth, originalHeight);
                                _furniture02.transform.localScale = new Vector3(originalLenth, originalWidth, originalHeight);
                                //设置修改后的信息
                                string[] realArr = _roomProDto.realSize.Split('_');
                                float lenth = float.Parse(realArr[0]);
                                float width = float.Parse(realArr[1]);
                                float height = float.Parse(realArr[2]);
                                // Child 0 is scaled by real/original, with height placed in y and
                                // width in z. For example, original "2400_20_2700" and real
                                // "1200_20_2700" give (0.5, 1, 1). An original dimension of 0
                                // gives an infinite or NaN ratio.
                                float _x = (float)(lenth / float.Parse(originalArr[0]));//Initialize item bounding box x
                                float _y = (float)(height / float.Parse(originalArr[2]));//Initialize item bounding box y
                                float _z = (float)(width / float.Parse(originalArr[1]));//Initialize item bounding box z
                                _3DGObj.transform.GetChild(0).localScale = new Vector3(_x, _y, _z);

                                if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
                                {
                                    RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                                    if (_wallDto != null)
                                    {
                                        GameObject _wallGobj = ShareMethods.GetWallGObj(_wallDto);
                                        finf.parentWall = _wallGobj;
                                    }
                                }

                                _3DGObj.name = _roomProDto.gUID + "_3D";

                                //设置纹理
                                if (proDto.proSort == ProduceSortList.defaultGuiZaoNiChanPin)
                                {
                                    RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                                    _furniture01Gobj.name = "FurnitureDefault";
                                    ShareMethods.shareMethods.createGuiZaoNiShangPinMesh(_wallDto, _roomProDto, _3DGObj, false);
                                    EditSculptureFurredCeiling.Instance.create3DGObjSubTex(_croomProDto, _3DGObj, true);
                                }

                                // Mini-version products get their textures set directly. For the
                                // rest, the texture download coroutine is started but not awaited,
                                // so placement continues before the textures arrive.
                                if (proDto.isMiniVersion)
                                {
                                    CHouse3D_DragObject.current.SetMiniVersion3DProTexture(_3DGObj, proDto);
                                }
                                else
                                {
                                    StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(_3DGObj, proDto));
                                }

                                //设置坐标
                                string[] coordinateParts = _roomProDto.coordinate.Split('_');
                                Vector3 _newV3 = new Vector3((float.Parse(coordinateParts[0])) / ShareMethods.exceptNum, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, (float.Parse(coordinateParts[1]) / ShareMethods.exceptNum));
                                // Waits one frame before writing the position computed above. For
                                // that frame the clone stays at its instantiation position.
                                yield return 0;
                                _3DGObj.transform.localPosition = _newV3;

                                //设置角度/旋转点信息
                                if (proDto.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
                                {
                                    // For GuiZaoNiSuCai the stored GuiZaoNiAngel becomes a z
                                    // rotation on child 0. It is applied before
                                    // Set3DGObjPointAndRotation runs.
                                    double _angle = _roomProDto.GuiZaoNiAngel;
                                    _3DGObj.transform.GetChild(0).localEulerAngles = new Vector3(0, 0, (float)_angle);
                                }
                                Set3DGObjPointAndRotation(proDto, _roomProDto, _3DGObj);

                                // The clone is reparented after localPosition is set while it is a
                                // root object. Unity keeps the world position when the parent is
                                // assigned this way.
                                _3DGObj.transform.parent = GlobalObject.furniturePanel.transform;
                                ShareMethods.shareMethods.setGuiZaoNiLayerByWallGUID(_roomProDto.wallGUID);
                                if (_3DBox != null)
                                {
                                    Destroy(_3DBox);
                                }
                            }
                        }
                        else
                        {
                            // Other products use the downloaded asset, looked up by the first
                            // model's U3DFileUrl in loaderObjectDic. With an empty URL or no
                            // loaded entry, _3DGObj stays null and only the bookkeeping below
                            // runs.
                            string _u3dUrl = proDto.ModelList[0].U3DFileUrl;
                            if (_u3dUrl != null && _u3dUrl.Length > 0 && ShareMethods.shareMethods.loaderObjectDic.ContainsKey(_u3dUrl))
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj");
                                _3DGObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[_u3dUrl]) as GameObject;
                                ShareMethods.setModeTag(_3DGObj);
                                ShareMethods.ModificationObjCollider(_3DGObj, proDto.isMiniVersion);
                                // In this branch FurnitureInfo3D is expected to be present,
                                // because its fields are set without a null check.
                                FurnitureInfo3D finf = _3DGObj.GetComponentInChildren<FurnitureInfo3D>();
                                finf.myType = 0;
                                finf.myProGUID = productGUID;
                                finf.myProSort = proDto.proSort;
                                finf.furniture = _3DGObj;
                                finf.dtoParms = proDto;
                                if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
                                {
                                    RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                                    GameObject _wallGobj = ShareMethods.GetWallGObj(_wallDto);
                                    finf.parentWall = _wallGobj;
                                }
                                //Setting coordinate coordinates

                                ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj2");

                                _3DGObj.name = productGUID + "_3D";
                                string[] coordinateParts = _roomProDto.coordinate.Split('_');
                                Vector3 _newV3 = new Vector3((float.Parse(coordinateParts[0])) / ShareMethods.exceptNum, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, (float.Parse(coordinateParts[1]) / ShareMethods.exceptNum));
                                _3DGObj.transform.localPosition = _newV3;
                                // Products of sort defaultDiTanID are placed at y 0.003. All other
                                // sorts are reset to marginFloor divided by exceptNum.
                                if (proDto.proSort == ProduceSortList.defaultDiTanID)
                                {
                                    _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, 0.003f, _3DGObj.transform.localPosition.z);
                                }
                                else
                                {
                                    _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, _3DGObj.transform.localPosition.z);
                                }

                                ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj3");

                                _3DGObj.transform.parent = GlobalObject.furniturePanel.transform;

                                //Set the product scale
                                string[] originalStr = _roomProDto.originalSize.Split('_');
                                string[] realStr = _roomProDto.realSize.Split('_');

                                // Scale per axis is real/original. Only an original height or
                                // width equal to the exact string "0" leaves y or z at 1. For
                                // example, original "1000_500_0" and real "1500_500_0" give (1.5,
                                // 1, 1).
                                float _x = float.Parse(realStr[0]) / float.Parse(originalStr[0]);//Initialize item bounding box x
                                float _y = 1f;//Initialize item bounding box y
                                if (originalStr[2] != "0")
                                {
                                    _y = float.Parse(realStr[2]) / float.Parse(originalStr[2]);
                                }
                                float _z = 1f;//Initialize item bounding box z
                                if (originalStr[1] != "0")
                                {
                                    _z = float.Parse(realStr[1]) / float.Parse(originalStr[1]);
                                }

                                // Products on a wall or a pillar are scaled at the root.
                                // Free-standing products are scaled on child 0. A null wallGUID
                                // skips the Contains check.
                                if ((!string.IsNullOrEmpty(_roomProDto.wallGUID) || !string.IsNullOrEmpty(_roomProDto.onZhuZiGUID)) && (_roomProDto.wallGUID == null || !_roomProDto.wallGUID.Contains("_3DFloor")))
                                {
                                    _3DGObj.transform.localScale = new Vector3(_x, _y, _z);
                                }
                                else if (_roomProDto.categoryID == 7333)
                                {
                                    // Category 7333 gets unit scale here. Its real scale is set on
                                    // the root after Set3DGObjPointAndRotation below, once child
                                    // 0's rotation is known.
                                    _3DGObj.transform.localScale = new Vector3(1, 1, 1);
                                }
                                else
                                {
                                    _3DGObj.transform.GetChild(0).localScale = new Vector3(_x, _y, _z);
                                }

                                ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj4");

                                Set3DGObjPointAndRotation(proDto, _roomProDto, _3DGObj, true);
                                if (_roomProDto.categoryID == 7333)
                                {
                                    // The test (y + 0.1) % 180 < 5 holds for child 0's y angle in
                                    // roughly [0, 4.9) or [179.9, 184.9). In those cases real
                                    // length and width are divided by the original length and
                                    // width. Otherwise the originals are swapped. For example, y =
                                    // 90 gives 90.1, so the swapped ratios are used.
                                    float scaleY = float.Parse(realStr[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalStr[2]);
                                    if ((Mathf.Abs((_3DGObj.transform.GetChild(0).localEulerAngles.y + 0.1f) % 180)) < 5)
                                    {
                                        _3DGObj.transform.localScale = new Vector3((float.Parse(realStr[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalStr[0])), scaleY, (float.Parse(realStr[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalStr[1])));
                                    }
                                    else
                                    {
                                        _3DGObj.transform.localScale = new Vector3((float.Parse(realStr[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalStr[1])), scaleY, (float.Parse(realStr[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalStr[0])));
                                    }
                                }

                                ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj5");

                                // A modeling-wall product whose realSize still equals originalSize
                                // is sized by SetMyZaoXingQiangSize instead.
                                if (_roomProDto.checkIsModelingWall() && _roomProDto.originalSize == _roomProDto.realSize)
                                {
                                    SetMyZaoXingQiangSize(_roomProDto, _3DGObj);
                                }

                                ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj6");

                                if (_3DGObj != null)
                                {
                                    // These two sort and category pairs are finished by
                                    // createGuiZaoNiZaoXingQiangOrDiaoDing. They skip the texture,
                                    // model/makeup and load-status steps in the else branch.
                                    if ((proDto.proSort == ProduceSortList.defaultZaoXinQiang && proDto.CategoryID == 22290) ||
                                        (proDto.proSort == ProduceSortList.defaultDiaoDing && proDto.CategoryID == 22300))
                                    {
                                        createGuiZaoNiZaoXingQiangOrDiaoDing(proDto, _roomProDto, _3DGObj);
                                        ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj7");
                                    }
                                    else
                                    {
                                        if (proDto.isMiniVersion)
                                        {
                                            CHouse3D_DragObject.current.SetMiniVersion3DProTexture(_3DGObj, proDto);
                                        }
                                        else
                                        {
                                            // Here the texture coroutine is awaited, so the model
                                            // and makeup change below runs only after it finishes.
                                            yield return StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(_3DGObj, proDto));
                                        }
                                        if (proDto.ModelList != null && proDto.ModelList.Count > 0 && proDto.ModelList[0].ModelMakeUPList != null && proDto.ModelList[0].ModelMakeUPList.Count > 0)
                                        {
                                            // If the saved ModelID or MakeupID differs from the
                                            // first model and its first makeup, the coroutine
                                            // switches them and waits. productPriceID must parse
                                            // as an Int32, or Int32.Parse throws.
                                            if (_roomProDto.ModelID != proDto.ModelList[0].ID || _roomProDto.MakeupID != proDto.ModelList[0].ModelMakeUPList[0].ID)
                                            {
                                                yield return StartCoroutine(ChangeProduct.Instance.ChangeProductModelAndMakeUp(_roomProDto.ModelID, _roomProDto.MakeupID,
                                                                                           Int32.Parse(_roomProDto.productPriceID), _3DGObj));
                                            }
                                        }
                                        ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj8");

                                        if (ShareMethods.is3D && proDto != null && !isError)
                                        {
                                            // The DownloadComplete status is reported to
                                            // CSencesController only while ShareMethods.is3D is
                                            // set.
                                            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                                        }

                                        if (proDto.proSort == ProduceSortList.defaultShiGaoXian)
                                        {
                                            setShiGaoXian(_3DGObj, _roomProDto);
                                        }
                                    }
                                    ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj9");
                                }
                            }
                        }
                    }
                    else
                    {
                        // An existing object for this key is reused, so it is grouped, mirrored
                        // and cleaned up like a newly built one.
                        _3DGObj = ShareMethods.GetProduct3DGObj(productGUID + "_3D");
                    }

                    if (_3DGObj != null)
                    {
                        HouseGroupProduct cHouseGroup = null;
                        HouseGroupProduct groupLevel1 = null;
                        // A product in a group is moved under the group's 3D node, which is
                        // created if it does not yet exist. It then gets a position relative to
                        // that node and zero local rotation, and MirrorOverturn applies its
                        // FlipStatus.
                        GroupController.Instance.GetProductInGroupAndLevel1Group(productGUID, out cHouseGroup, out groupLevel1);
                        if (cHouseGroup != null)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D cHouseGroup");
                            if (GroupController.Instance.getGroupNodeObjIn3D(cHouseGroup.GUID) == null)
                            {
                                GroupController.Instance.addGroupParentNodeIn3D(cHouseGroup);
                            }
                            RoomProductDto _rDto = ShareMethods.GetProductDataByGUID(productGUID);
                            // The scale is saved before reparenting and written back after.
                            // Assigning transform.parent makes Unity change localScale to keep the
                            // world scale.
                            Vector3 _vv3 = _3DGObj.transform.localScale;
                            GameObject _parentNodeIn3D = GroupController.Instance.getGroupNodeObjIn3D(cHouseGroup.GUID);
                            _3DGObj.transform.parent = _parentNodeIn3D.transform;
                            string[] coordinateParts = _rDto.coordinate.Split('_');
                            _3DGObj.transform.localPosition = new Vector3((float.Parse(coordinateParts[0])) / ShareMethods.exceptNum, (float)_rDto.marginFloor / ShareMethods.exceptNum, (float.Parse(coordinateParts[1]) / ShareMethods.exceptNum));
                            _3DGObj.transform.localScale = _vv3;
                            _3DGObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                            ChangeProduct.Instance.MirrorOverturn(_roomProDto.FlipStatus, _3DGObj, true, false);
                        }
                        else if (proDto.proSort != ProduceSortList.defaultGuiZaoNiSuCai && proDto.proSort != ProduceSortList.defaultGuiZaoNiChanPin)
                        {
                            // Ungrouped products use FurnitureMirrorImage for FlipStatus.
                            // Ungrouped GuiZaoNi products are not mirrored at all.
                            ChangeProduct.Instance.FurnitureMirrorImage(_roomProDto.FlipStatus, _3DGObj, true, false);
                        }
                    }

                    if ((int)AppMode.HomeMode == (int)DrawRoomScript.drawRoomScript.AppCurrentMode && _roomProDto != null && ShareMethods.is3D && _3DGObj != null)
                    {
                        // In HomeMode while ShareMethods.is3D is set, products of these six
                        // category IDs are passed to setModel3DLayerToNotRender with false.
                        if (_roomProDto.categoryID == 7333 || _roomProDto.categoryID == 3305 || _roomProDto.categoryID == 10110 || _roomProDto.categoryID == 7396 || _roomProDto.categoryID == 22390 || _roomProDto.categoryID == 22300)
                        {
                            Model3DLayer.setModel3DLayerToNotRender(_3DGObj, false);
                        }
                    }

                    // These steps run whenever room data was found, whether or not a model was
                    // built. The box entry is cleared, the load counter rises and is reported, and
                    // the loadingBoxs entry is cleared.
                    _3DLoadingBoxDic.Destroy(productGUID);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGobjIn3D Destroy = " + productGUID);
                    ShareMethods.my3DProductTheCurrentLoad++;
                    CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);
                    loadingBoxs.Destroy(productGUID);

                    if (proDto.proSort == ProduceSortList.defaultLiang || proDto.proSort == ProduceSortList.defaultZhuZi)
                    {
                        if (_3DGObj != null)
                        {
                            GameObject module = _3DGObj.transform.GetChild(0).gameObject;
                            for (int k = 0; k < module.transform.childCount; k++)
                            {
                                GameObject _tempObj = module.transform.GetChild(k).gameObject;
                                if (!_tempObj.name.ToLower().Contains("_xnt"))
                                {
                                    // Every direct child of child 0 whose name lacks "_xnt"
                                    // (checked case-insensitively) is tinted grey (240/255). Each
                                    // such child must have a Renderer. Reading .material gives
                                    // that renderer its own material instance.
                                    _tempObj.GetComponent<Renderer>().material.color = new Color(240f / 255f, 240f / 255f, 240f / 255f);
                                }
                            }
                        }
                    }

                    if (_3DGObj != null && proDto.proSort == ProduceSortList.defaultZhuZi)
                    {
                        GameObject module = _3DGObj.transform.GetChild(0).gameObject;
                        // Child 0 of a ZhuZi is renamed "zhuzi_M" before the extra lines and
                        // objects are created on it.
                        module.name = "zhuzi_M";
                        CreateTiJiaoXianAndDingXianByRoomProDto(_roomProDto, module);
                        CreateYaoXianGObjToZhuZi(_roomProDto);
                    }

                    //Binding texture
                    if (_roomProDto.liangZhuTexProID != null && _roomProDto.liangZhuTexProID.Length > 0 && _3DGObj != null)
                    {
                        createLiangZhuMeshTexture(proDto, _3DGObj, _roomProDto);
                    }
                }
            }
        }
        else
        {
            string guid = "";
            if (waitingGUID != null)
            {
                guid = waitingGUID.Split('_')[0];
            }
            //here deal with the error!
            downloadAssetEnd(proDto, null, isError, guid);
        }
        _newWaitingLoadDic = null;
        // The mesh list is refreshed at the end of every successful callback, whether or not a
        // model was built.
        CHouse3D.cHouse3D.ShowModelMeshList();
        ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D end");
        yield return 0;
    }

    /// <summary>
    /// 为梁柱创建贴图
    /// </summary>
    /// <param name="proDto"></param>
    /// <param name="_3DGObj"></param>
    /// <param name="_roomProDto"></param>
    public void createLiangZhuMeshTexture(Products proDto, GameObject _3DGObj, RoomProductDto _roomProDto)
    {
        // Returns without change if any argument is null. Sorts other than Liang and ZhuZi are
        // also left untouched.
        if (proDto == null || _3DGObj == null || _roomProDto == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D liangzhu");
        if (proDto.proSort == ProduceSortList.defaultLiang)
        {
            // The texture product is fetched by liangZhuTexProID. Liang uses ModificationDingQi
            // when that product is of sort defaultDingQi, and ModificationWallPaperData otherwise.
            Products _liangZhuTex = CSencesController.Instance.fnGetProducts(_roomProDto.liangZhuTexProID);
            GameObject module = _3DGObj.transform.GetChild(0).gameObject;
            GameObject Furniture01 = null;
            // Finds the first direct child of child 0 whose name contains "furniture01", ignoring
            // case. If none matches, null is passed on.
            for (int k = 0; k < module.transform.childCount; k++)
            {
                if (module.transform.GetChild(k).gameObject.name.ToLower().Contains("furniture01"))
                {
                    Furniture01 = module.transform.GetChild(k).gameObject;
                    break;
                }
            }
            if (_liangZhuTex.proSort == ProduceSortList.defaultDingQi)
            {
                ModificationDingQi(_liangZhuTex, Furniture01, Vector3.zero, false);
            }
            else
            {
                ModificationWallPaperData(_liangZhuTex, Furniture01, Vector3.zero, false);
            }
        }
        else if (proDto.proSort == ProduceSortList.defaultZhuZi)
        {
            Products _zhuziTex = CSencesController.Instance.fnGetProducts(_roomProDto.liangZhuTexProID);
            GameObject module = _3DGObj.transform.GetChild(0).gameObject;
            GameObject Furniture01 = null;
            for (int k = 0; k < module.transform.childCount; k++)
            {
                if (module.transform.GetChild(k).gameObject.name.ToLower().Contains("furniture01"))
                {
                    Furniture01 = module.transform.GetChild(k).gameObject;
                    break;
                }
            }

            // ZhuZi always applies its texture product through ModificationWallPaperData, whatever
            // that product's sort.
            ModificationWallPaperData(_zhuziTex, Furniture01, Vector3.zero, false);
        }
    }


    /// <summary>
    /// Moves proDto obj with zhuzi.
    /// </summary>
    /// <param name="_product"></param>
    /// <param name="_3dObj"></param>
    /// <param name="_proScaleVec"></param>
    /// <param name="_proDtoPart"></param>
    /// <param name="_proDtoOwn"></param>
    public void MoveProDtoObjWithScaleZhuZi(RoomProductDto _product, GameObject _3dObj, ref List<Vector3> _proScaleVec, ref List<GameObject> _proDtoPart, ref List<GameObject> _proDtoOwn)
    {
        // Each room product whose onZhuZiGUID equals this product's GUID and has a 3D object is
        // reparented under _3dObj's child 0. Its old scale, old parent and the object itself are
        // appended at the same index of the three lists, so the second overload can restore them.
        if (_3dObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveProDtoObjWithScaleZhuZi");
        foreach (RoomProductDto _rDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_rDto != null && _rDto.onZhuZiGUID == _product.gUID)
            {
                GameObject _rGobj = ShareMethods.GetProduct3DGObj(_rDto.gUID);
                if (_rGobj != null && _3dObj.transform.GetChild(0) != null)
                {
                    _proScaleVec.Add(_rGobj.transform.localScale);
                    // The attached object must already have a parent, because
                    // transform.parent.gameObject is read to record it.
                    _proDtoPart.Add(_rGobj.transform.parent.gameObject);
                    _proDtoOwn.Add(_rGobj);
                    _rGobj.transform.parent = _3dObj.transform.GetChild(0).gameObject.transform;
                    _rDto.RoomDtoGuid = _product.RoomDtoGuid;//For AR-3d room identification
                }
            }
        }
    }

    /// <summary>
    /// Moves proDto obj with zhuzi.
    /// </summary>
    public void MoveProDtoObjWithScaleZhuZi(List<Vector3> _proScaleVec, List<GameObject> _proDtoPart, List<GameObject> _proDtoOwn)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveProDtoObjWithScaleZhuZi");
        if (_proScaleVec != null && _proDtoPart != null && _proDtoOwn != null)
        {
            // Restores each recorded object to its old parent and scale, using matching indices in
            // the three lists. Its coordinate is then rewritten from local x and z times
            // exceptNum, relative to the restored parent.
            for (int i = 0; i < _proDtoOwn.Count; i++)
            {
                _proDtoOwn[i].transform.parent = _proDtoPart[i].transform;
                _proDtoOwn[i].transform.localScale = _proScaleVec[i];
                //reset product coordinate
                RoomProductDto _rDto = ShareMethods.GetProductDataByGUID(_proDtoOwn[i].name.Split('_')[0]);
                _rDto.coordinate = (_proDtoOwn[i].transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (_proDtoOwn[i].transform.localPosition.z * ShareMethods.exceptNum).ToString();
            }
            // The lists are cleared after restoring, so one recording is undone only once. Null
            // lists leave everything as it is.
            _proScaleVec.Clear();
            _proDtoPart.Clear();
            _proDtoOwn.Clear();
        }
    }

    /// <summary>
    /// Moves proDto obj on zhuzi.
    /// </summary>
    /// <param name="_product"></param>
    /// <param name="_3dObj"></param>
    /// <param name="_moveOffset"></param>
    public void MoveProDtoObjOnZhuZi(RoomProductDto _product, GameObject _3dObj, Vector3 _moveOffset)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveProDtoObjOnZhuZi");
        foreach (RoomProductDto _rDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_rDto != null && _rDto.onZhuZiGUID == _product.gUID)
            {
                GameObject _rGobj = ShareMethods.GetProduct3DGObj(_rDto.gUID);
                if (_rGobj != null)
                {
                    // Each attached product is moved by the same world offset. Its new local x and
                    // z times exceptNum are stored as its coordinate; a change in y is not stored
                    // there.
                    _rGobj.transform.position = _rGobj.transform.position + _moveOffset;
                    _rDto.coordinate = (_rGobj.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (_rGobj.transform.localPosition.z * ShareMethods.exceptNum).ToString();
                    _rDto.RoomDtoGuid = _product.RoomDtoGuid;//For AR-3d room identification
                }
            }
        }
    }
}
