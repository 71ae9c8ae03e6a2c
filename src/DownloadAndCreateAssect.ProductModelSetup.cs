/*
 * Turns a finished product download into scene objects. CreateProductGobj is a coroutine. It takes
 * a product GUID that is still waiting in waitingLoadDic and works through the GUID-keyed
 * placeholder dictionaries. For a deleted product it only discards the placeholder boxes.
 * Otherwise it builds a 2D NGUI top-view texture, then a 3D model placed where the 3D placeholder
 * stood, scaled by realSize over originalSize, then grouped and snapped. The 2D object is built
 * first so the 3D step can attach product info to it. Solrirel products go through
 * createSolriRelGobjIn3D, whose texture download ends in createSolriRelTextureCallBack, and
 * setShiGaoXian prepares one sort's floor part.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;
using DilitechUnityShare;

public partial class DownloadAndCreateAssect : MonoBehaviour {

    /// <summary>
    /// 每次下载模型结束后,执行初始化模型操作
    /// </summary>
    public IEnumerator CreateProductGobj(Products proDto, string waitingGUID) {//预加载需要
        // The method yields frames at several points, so it has to run through StartCoroutine, and
        // the scene can change between its steps. Nothing is built unless proDto is non-null, the
        // GUID resolves to room product data, and the GUID is a key of waitingLoadDic at entry.
        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj begin", false);
        // The membership test below reads this copy, taken at entry, rather than the live
        // dictionary that DownloadBoxExtensions.Destroy is given for the same key.
        Dictionary<string, string> tempWaitingLoadDic = new Dictionary<string, string>(waitingLoadDic);

        if (proDto != null) {
            string _dicKey = waitingGUID;
            // The room product record, not proDto, supplies the placement data: coordinate, angle,
            // realSize, originalSize, flip status, wall GUID and delete flag.
            RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(waitingGUID);
            if (_roomProDto != null && tempWaitingLoadDic.ContainsKey(waitingGUID))
            {
            ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj _roomProDto!=null", false);
                // The waiting entry and both placeholder dictionaries are processed for this key
                // before any branch, so deleted and live products share this step.
                DownloadBoxExtensions.Destroy(waitingLoadDic, _dicKey);
                DownloadBoxExtensions.AfterDownload(_2DLoadingBoxDic, _dicKey);
                DownloadBoxExtensions.AfterDownload(_3DLoadingBoxDic, _dicKey);
                GameObject pro = null;
                //对应产品翻转方向
                string _proFlipStatus = _roomProDto.FlipStatus;

                // A deleted product gets no 2D or 3D object and only loses its three kinds of
                // placeholder box. The wall-point and cabinet checks after the branches still run
                // for it.
                if (_roomProDto.DeleteStatus == 1)//家具已被删除
                {
                   ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj _roomProDto.DeleteStatus == 1", false);
                    DownloadBoxExtensions.Destroy(_2DLoadingBoxDic, _dicKey);
                    DownloadBoxExtensions.Destroy(_3DLoadingBoxDic, _dicKey);
                    DownloadBoxExtensions.Destroy(loadingBoxs, _dicKey);

                }
                else//家具未被删除
                {
                    #region 创建平面图贴图
                    // The top-view texture is made only for products with no wall GUID whose
                    // category is not 3D-only. Otherwise pro stays null, and every later step that
                    // needs pro is skipped.
                    if (string.IsNullOrEmpty(_roomProDto.wallGUID) && !ShareMethods.shareMethods.isOnlyCreateIn3D(proDto.CategoryID))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D", false);
                        string _url2D = "";
                        // With an empty model list the URL stays an empty string, and the
                        // texture-cache lookup below then decides whether the 2D branch runs.
                        if (proDto.ModelList.Count > 0)
                        {
                            _url2D = proDto.ModelList[0].PlanformUrl;
                        }
                        // The 2D object is built only when the plan texture is already in the
                        // shared texture cache. A miss goes to the else branch, which replaces the
                        // placeholders with a new 2D loading box.
                        if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(_url2D))
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D 1111", false);
                            // An existing 2D object found by GUID is reactivated and reused.
                            // Otherwise a new one is instantiated from the top-image prefab as a
                            // child of the house parent.
                            pro = ShareMethods.GetProductGObj(_roomProDto.gUID, "Furniture");//引用GUID作为唯一标识判断是否重写创建^_^
                            if (pro == null)
                            {
                                pro = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D._2DTopImage);
                            }
                            else
                            {
                                pro.SetActive(true);
                            }
                            pro.tag = "Furniture";
                            pro.name = _roomProDto.gUID;//名字唯一化，使得可以GetProductGObj返回该对象
                            pro.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);//重写设置，因为对象池设置会回归默认状态
                            GameObject waitingLoadBox = null;
                            if (_2DLoadingBoxDic.ContainsKey(_dicKey))
                            {
                                waitingLoadBox = _2DLoadingBoxDic[_dicKey];
                            }
                            // When a 2D placeholder exists, the object takes over its position. A
                            // reused object without one keeps its old position, and only Z is
                            // replaced below.
                            if (waitingLoadBox != null)
                            {
                                pro.transform.localPosition = waitingLoadBox.transform.localPosition;
                            }
                            // Z is picked by sort to layer the 2D view. The defaultDiTanID and
                            // defaultShiPinID sorts have their own Z constants, and every other
                            // sort gets defaultJiaJu2DZNum.
                            if (proDto.proSort == ProduceSortList.defaultDiTanID)//地摊
                            {
                                pro.transform.localPosition = new Vector3(pro.transform.localPosition.x, pro.transform.localPosition.y, ShareMethods.defaultDiTan2DZNum);
                            }
                            else if (proDto.proSort == ProduceSortList.defaultShiPinID)//食品
                            {
                                pro.transform.localPosition = new Vector3(pro.transform.localPosition.x,pro.transform.localPosition.y, ShareMethods.defaultShiPin2DZNum);
                            }
                            else
                            {
                                pro.transform.localPosition = new Vector3(pro.transform.localPosition.x, pro.transform.localPosition.y, ShareMethods.defaultJiaJu2DZNum);
                            }
                            //设置贴图
                            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(_url2D) && pro != null && pro.GetComponent<UITexture>() != null)
                            {
                                pro.GetComponent<UITexture>().mainTexture = ShareMethods.searchDownLoadTexture(_url2D);
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D 3333", false);
                            //设置贴图具体大小
                            float _2DTexturePixelWidth = 0;
                            float _2DTexturePixelHeight = 0;
                            // realSize is an underscore-separated string whose first two parts are
                            // width and height. For example, "1200_600" gives 1200/furnitureScale
                            // by 600/furnitureScale. When realSize is null or empty both stay 0,
                            // so the widget and the collider get zero size.
                            if (_roomProDto.realSize != null && _roomProDto.realSize.Length>0)
                            {
                                string[] pTemp = _roomProDto.realSize.Split(new char[] {'_'});
                                _2DTexturePixelWidth = float.Parse(pTemp[0]) / ShareMethods.furnitureScale;
                                _2DTexturePixelHeight = float.Parse(pTemp[1]) / ShareMethods.furnitureScale;
                            }
                            // The int cast truncates the sizes, so 119.8 becomes 119. Depth then
                            // orders widgets by sort: defaultSolriRel 8, defaultDiTanID 9,
                            // defaultZhuZi and defaultDiTai 10, other furniture 11, and
                            // defaultShiPinID 12 for category 3200 or 13 otherwise. NGUI draws
                            // higher depth on top, and several branches reset Z to the per-sort
                            // value.
                            if (pro.GetComponent<UITexture>() != null && pro.GetComponent<UITexture>().GetComponent<UIWidget>() != null)
                            {
                                pro.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)_2DTexturePixelWidth;
                                pro.GetComponent<UITexture>().GetComponent<UIWidget>().height = (int)_2DTexturePixelHeight;
                                if (proDto.proSort == ProduceSortList.defaultSolriRel)
                                {
                                    pro.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 8;
                                }
                                else if (proDto.proSort == ProduceSortList.defaultDiTanID)
                                {
                                    pro.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 9;
                                    pro.transform.localPosition = new Vector3(pro.transform.localPosition.x, pro.transform.localPosition.y, ShareMethods.defaultDiTan2DZNum);
                                }
                                else if (proDto.proSort == ProduceSortList.defaultZhuZi || proDto.proSort == ProduceSortList.defaultDiTai)
                                {
                                    pro.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 10;
                                }
                                else if (proDto.proSort == ProduceSortList.defaultShiPinID)
                                {
                                    if (proDto.CategoryID == 3200)//门
                                    {
                                        pro.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 12;
                                        pro.transform.localPosition = new Vector3(pro.transform.localPosition.x, pro.transform.localPosition.y, ShareMethods.defaultShiPin2DZNum);
                                    }
                                    else
                                    {
                                        pro.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 13;
                                        pro.transform.localPosition = new Vector3(pro.transform.localPosition.x, pro.transform.localPosition.y, ShareMethods.defaultShiPin2DZNum);
                                    }
                                }
                                else
                                {
                                    pro.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 11;
                                    pro.transform.localPosition = new Vector3(pro.transform.localPosition.x, pro.transform.localPosition.y, ShareMethods.defaultJiaJu2DZNum);
                                }
                            }
                            // The collider matches the widget's pixel size with a depth of 1, so
                            // the flat object can be hit in the 2D view.
                            BoxCollider _pro2DBoxCollider = pro.AddComponent<BoxCollider>();
                            _pro2DBoxCollider.size = new Vector3(_2DTexturePixelWidth, _2DTexturePixelHeight, 1);
                            // In the 2D view the product angle is applied in degrees about the Z
                            // axis. The solrirel 3D object uses the negative of the same angle
                            // about Y.
                            pro.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)_roomProDto.angle));
                            #region 对象池存在
                            ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D 4444", false);
                            ChangeProduct.Instance.FurnitureMirrorImage(_proFlipStatus, pro);
                            //产品是否加入组中
                            HouseGroupProduct _group = null;
                            HouseGroupProduct _level1Group = null;
                            // Both outputs stay null when the product belongs to no group. In 2D
                            // only the immediate group is used.
                            GroupController.Instance.GetProductInGroupAndLevel1Group(_roomProDto.gUID, out _group, out _level1Group);
                            if (_group != null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D 5555", false);
                                // The group's 2D node is created on demand the first time one of
                                // its members is built.
                                if (GroupController.Instance.getGroupNodeObjIn2D(_group.GUID) == null)
                                {
                                    GroupController.Instance.addGroupParentObjIn2D(_group);
                                }
                                GameObject _activeGobj = GroupController.Instance.getGroupNodeObjIn2D(_group.GUID);
                                if (_activeGobj != null)
                                {
                                    pro.transform.parent = _activeGobj.transform;
                                }
                                // Inside a group, the stored coordinate's first two parts become a
                                // position local to the group node, with the shared default2DZNum
                                // instead of the per-sort Z. Angle and unit scale are set again
                                // because assigning a parent keeps world values and so changes
                                // local ones.
                                string[] _tempProRoomCoord = _roomProDto.coordinate.Split(new char[] { '_' });
                                pro.transform.localPosition = new Vector3(float.Parse(_tempProRoomCoord[0]), float.Parse(_tempProRoomCoord[1]), ShareMethods.default2DZNum);
                                pro.transform.localEulerAngles = new Vector3(0, 0, (float)_roomProDto.angle);
                                pro.transform.localScale= new Vector3(1.0f, 1.0f, 1.0f);
                                ChangeProduct.Instance.MirrorOverturn(_roomProDto.FlipStatus, pro, false);//根据翻转方向翻转位置
                            }
                            #endregion
                        }
                        else//取得图片贴图失败
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D 2222", false);
                            // The cache miss tears down all placeholders for this key and asks
                            // CreateProLoadingBoxIn2D for a new 2D loading box, passing true as
                            // the flag.
                            DownloadBoxExtensions.Destroy(_2DLoadingBoxDic, _dicKey);
                            DownloadBoxExtensions.Destroy(_3DLoadingBoxDic, _dicKey);
                            DownloadBoxExtensions.Destroy(loadingBoxs, _dicKey);
                            CreateProLoadingBoxIn2D(_roomProDto, proDto, true);
                        }
                    }
                    #endregion
                    #region 创建3D View 模型
                    // The 3D model is placed from the 3D placeholder. Without a live entry in
                    // _3DLoadingBoxDic no 3D object is built, even when the model is cached.
                    if (_3DLoadingBoxDic.ContainsKey(_dicKey) && _3DLoadingBoxDic[_dicKey] != null)
                    {
                        GameObject waitingLoadBox = _3DLoadingBoxDic[_dicKey];
                        // Both size strings are split before the solrirel check. realSize needs at
                        // least two parts on every path here, and originalSize needs three for the
                        // scale step below.
                        string[] originalSize = _roomProDto.originalSize.Split(new char[] { '_' });
                        string[] realSize = _roomProDto.realSize.Split(new char[] { '_' });
                        float beddingInBedWidth = float.Parse(realSize[0]);//记录床垫宽带
                        float beddingInBedLength = float.Parse(realSize[1]);//记录床垫长度
                        Vector3 _beddingPos = new Vector3(0, 0, 0);
                        bool isBeddingInBed = false;
                        // 检查商品是否为品画
                        if (ShareMethods.shareMethods.CheckRoomProductIsSolriRel(_roomProDto))
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create isSolrirel",false);
                            GameObject boDaXian = createSolriRelGobjIn3D(_roomProDto, proDto);
                            // If a 2D object was made above, it receives a new FurnitureInfo3D
                            // pointing to the generated 3D object, which links the two views.
                            if (pro != null)
                            {
                                FurnitureInfo3D _furInfo3D = pro.AddComponent<FurnitureInfo3D>();
                                _furInfo3D.myType = Convert.ToInt32(FurnitureInfo3D.FurnitureInfoType.isProducts);
                                _furInfo3D.myProGUID = _roomProDto.gUID;
                                _furInfo3D.myProSort = proDto.proSort;
                                _furInfo3D.furniture = boDaXian;
                                _furInfo3D.isNewSolriRel = true;
                                _furInfo3D.dtoParms = proDto;
                            }
                        }
                        else
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create ! isSolrirel", false);
                            string url = null;
                            if (proDto != null && proDto.ModelList != null && proDto.ModelList.Count > 0)
                            {
                                url = proDto.ModelList[0].U3DFileUrl;
                            }
                            // Only a model already held in loaderObjectDic is used, and it is
                            // cloned rather than moved. On a miss nothing is created, the
                            // placeholders stay, and only the mesh list refresh below runs.
                            if (url != null && ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url))
                            {
                                GameObject _3DGObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[url]) as GameObject;
                                if (_3DGObj != null)
                                {
                                    ShareMethods.setModeTag(_3DGObj);
                                    //修改碰撞器
                                    ShareMethods.ModificationObjCollider(_3DGObj, proDto.isMiniVersion);

                                    // The info component is searched among the clone's children.
                                    // When the model has none, the product fields, wall link and
                                    // 2D link are all skipped, but placement still continues.
                                    FurnitureInfo3D _furInfo3D = _3DGObj.GetComponentInChildren<FurnitureInfo3D>();
                                    if (_furInfo3D != null)
                                    {
                                        _furInfo3D.myType = Convert.ToInt32(FurnitureInfo3D.FurnitureInfoType.isProducts);
                                        _furInfo3D.myProGUID = _roomProDto.gUID;
                                        _furInfo3D.myProSort = proDto.proSort;
                                        _furInfo3D.furniture = _3DGObj;
                                        _furInfo3D.dtoParms = proDto;
                                        //得到附属墙
                                        if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
                                        {
                                            RoomWallDto _tempParentWallDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                                            if (_tempParentWallDto != null)
                                            {
                                                _furInfo3D.parentWall = ShareMethods.GetWallGObj(_tempParentWallDto);
                                            }
                                        }
                                        //原父类设置
                                        if (pro != null)
                                        {
                                            // The 2D object gets the same product fields and a
                                            // reference to the 3D clone, reusing its
                                            // FurnitureInfo3D if it already has one, so either
                                            // view can reach the other.
                                            FurnitureInfo3D _furInfo3D2D = pro.GetComponent<FurnitureInfo3D>();
                                            if (_furInfo3D2D == null)
                                            {
                                                _furInfo3D2D = pro.AddComponent<FurnitureInfo3D>();
                                            }
                                            _furInfo3D2D.myType = Convert.ToInt32(FurnitureInfo3D.FurnitureInfoType.isProducts);
                                            _furInfo3D2D.myProGUID = _roomProDto.gUID;
                                            _furInfo3D2D.myProSort = proDto.proSort;
                                            _furInfo3D2D.furniture = _3DGObj;
                                            _furInfo3D2D.dtoParms = proDto;
                                            if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
                                            {
                                                _furInfo3D2D.parentWall = _furInfo3D.parentWall;
                                            }
                                            DrawRoomScript.drawRoomScript.SetSingleFurnitureSize(null, pro, DrawRoomScript.drawRoomScript.IsLengthShow);
                                        }
                                    }
                                    // The "_3D" suffix keeps the 3D name apart from the 2D object,
                                    // which carries the bare GUID. createSolriRelGobjIn3D uses the
                                    // same pattern.
                                    _3DGObj.name = _roomProDto.gUID + "_3D";

                                    //判断如果是造型墙3DLookID商品 且 整体大小未改变
                                    if (proDto.proSort == ProduceSortList.defaultZaoXinQiang && _roomProDto.originalSize == _roomProDto.realSize)
                                    {
                                        SetMyZaoXingQiangSize(_roomProDto, _3DGObj);
                                    }
                                    //与吊顶ID有关的
                                    if ((proDto.proSort == ProduceSortList.defaultZaoXinQiang && proDto.CategoryID == 22290)
                                        ||
                                        (proDto.proSort == ProduceSortList.defaultDiaoDing && proDto.CategoryID == 22300))
                                    {
                                        createGuiZaoNiZaoXingQiangOrDiaoDing(proDto, _roomProDto,  _3DGObj);
                                    }
                                    //模型库产品
                                    else if (proDto.isMiniVersion)
                                    {
                                        CHouse3D_DragObject.current.SetMiniVersion3DProTexture(_3DGObj, proDto);//下载贴图
                                    }
                                    else
                                    {
                                        StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(_3DGObj, proDto));
                                    }
                                    ChangeProduct.Instance.FurnitureMirrorImage(_proFlipStatus, _3DGObj, true);

                                    // The placeholder's local position is copied before the frame
                                    // yield, and the box itself is destroyed only at the end of
                                    // this branch.
                                    Vector3 _newV3 = new Vector3(waitingLoadBox.transform.localPosition.x, waitingLoadBox.transform.localPosition.y, waitingLoadBox.transform.localPosition.z);
                                    yield return 0;//因为牵扯到下载数据,在此暂停协程等待下载,防止下面言根据3DGobj相关数据而计算出错
                                    if (isBeddingInBed)
                                    {
                                        _3DGObj.transform.position = _beddingPos;
                                        if (pro != null)
                                        {
                                            pro.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x * ShareMethods.exceptNum, _3DGObj.transform.localPosition.z * ShareMethods.exceptNum, pro.transform.localPosition.z);
                                            _roomProDto.coordinate = pro.transform.localPosition.x + "_" + pro.transform.localPosition.y + "_" + pro.transform.localPosition.z;
                                        }
                                        else
                                        {
                                            _roomProDto.coordinate = (_3DGObj.transform.localPosition.x * ShareMethods.exceptNum) + "_" + (pro.transform.localPosition.y * ShareMethods.exceptNum) + "_" + (pro.transform.localPosition.z * ShareMethods.exceptNum);
                                        }
                                        _roomProDto.setProMarginFloor(ShareMethods.exceptNum * _3DGObj.transform.localPosition.y);
                                    }
                                    else
                                    {
                                        // The clone has no parent yet, so this local position is
                                        // also its world position. The parent assignment further
                                        // down keeps that world position, and Y is replaced next.
                                        _3DGObj.transform.localPosition = _newV3;
                                        //地毯设置Y偏移0.003,由于csv中写成+0.015,这里不再使用csv里的值。
                                        if (proDto.proSort == ProduceSortList.defaultDiTanID)
                                        {
                                            _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, 0.003f, _3DGObj.transform.localPosition.z);
                                        }
                                        else
                                        {
                                            // marginFloor is stored multiplied by exceptNum, the
                                            // same factor used when coordinates are written back,
                                            // so dividing returns scene units. Products of the
                                            // defaultDiTanID sort get a fixed small Y instead.
                                            _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, _3DGObj.transform.localPosition.z);
                                        }
                                    }
                                    // Set3DGObjPointAndRotation runs after parenting, so it works
                                    // in the furniture panel's space.
                                    _3DGObj.transform.parent = GlobalObject.furniturePanel.transform;
                                    Set3DGObjPointAndRotation(proDto, _roomProDto, _3DGObj, false);
                                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create ! isSolrirel 222", false);
                                    //缩放大小设置
                                    float _width = beddingInBedWidth / float.Parse(originalSize[0]);
                                    float _height = 1;
                                    if (originalSize[2] != "0")
                                    {
                                        _height = float.Parse(realSize[2]) / float.Parse(originalSize[2]);
                                    }
                                    float _length = beddingInBedLength / float.Parse(originalSize[1]);
                                    //判断墙附属家具

                                    if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 0 && !_roomProDto.wallGUID.Contains("_3DFloor"))
                                    {
                                        _3DGObj.transform.localScale = new Vector3(_width, _height, _length);
                                    }
                                    else if (_roomProDto.categoryID == 7333
                                             || _roomProDto.categoryID == 22300)
                                    {
                                        _3DGObj.transform.localScale = new Vector3(_width, _height, _length);
                                    }
                                    else
                                    {
                                        _3DGObj.transform.GetChild(0).localScale = new Vector3(_width, _height, _length);
                                    }

                                    //设置3DG贴图
                                    if (_roomProDto.ModelID != proDto.ModelList[0].ID ||
                                        (proDto.ModelList[0].ModelMakeUPList.Count > 0 && _roomProDto.MakeupID != proDto.ModelList[0].ModelMakeUPList[0].ID))
                                    {
                                        StartCoroutine(ChangeProduct.Instance.ChangeProductModelAndMakeUp(_roomProDto.ModelID, _roomProDto.MakeupID, int.Parse(_roomProDto.productPriceID),  _3DGObj));
                                    }
                                    #region 与吊顶有关的
                                    // For the defaultDiaoDing sort, the root scale is set again
                                    // from the first child's Y rotation. When (y+0.1) mod 180
                                    // exceeds 5, width and length swap their original divisors.
                                    // For example, y=90 gives 90.1, so X uses
                                    // realSize[0]/originalSize[1]; y=0 and y=180 both give 0.1 and
                                    // keep the normal ratios.
                                    if (proDto.proSort == ProduceSortList.defaultDiaoDing)
                                    {
                                        if (Mathf.Abs((_3DGObj.transform.GetChild(0).localEulerAngles.y + 0.1f) % (0.5f * 360)) > 5.0f)
                                        {
                                            _3DGObj.transform.localScale = new Vector3(float.Parse(realSize[0]) / float.Parse(originalSize[1]), _height, float.Parse(realSize[1]) / float.Parse(originalSize[0]));
                                        }
                                        else
                                        {
                                            _3DGObj.transform.localScale = new Vector3(_width, _height, _length);
                                        }

                                        // An unchanged size fits the ceiling to the room.
                                        // currentChooseProduct is pointed at this object before
                                        // the call and stays that way afterwards.
                                        if (_roomProDto.originalSize == _roomProDto.realSize)
                                        {
                                            Params ps = new Params();
                                            ps.isBeFullOf = Convert.ToInt32(FurnitureInfo3D.IsBeFullOfObjectState.isFitRoomSize);
                                            CHouse3D.cHouse3D.currentChooseProduct = _3DGObj;
                                            ChangeProduct.Instance.ModificationFurredCeilingWidthAndLength(ps, _3DGObj, false, true);
                                        }

                                        RoomDto _roomDataDto;
                                        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create ! isSolrirel 222 aaa", false);
                                        // The ceiling's room is the currently clicked room, except
                                        // that a program with exactly one room always uses that
                                        // room.
                                        _roomDataDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                                        if (ShareMethods.currentProgramData.RoomList != null)
                                        {
                                            if (ShareMethods.currentProgramData.RoomList.Count == 1)
                                            {
                                                _roomDataDto = ShareMethods.currentProgramData.RoomList[0];
                                            }
                                        }

                                        //定位吊顶的中心,也就是先对3D模型进行定位
                                        if(_roomDataDto != null)
                                        {
                                            if(_roomDataDto.CeilingPartitionList != null)
                                            {
                                                // The first ceiling partition whose productGUID
                                                // matches moves the model to the average of its
                                                // points. For example, (0,0), (4,0), (4,2) and (0,2)
                                                // give (2,1), where the 2D y becomes 3D Z. The
                                                // coordinate string is then rewritten in stored
                                                // units with only two parts.
                                                foreach (CeilingPartitionDto ceilingPartition in _roomDataDto.CeilingPartitionList)
                                                {
                                                    if(ceilingPartition != null && ceilingPartition.productGUID == _roomProDto.gUID)
                                                    {
                                                        float avX = 0;
                                                        float avY = 0;
                                                        foreach (CeilingPartitionPointDto dto in ceilingPartition.CeilingPartitionPointList)
                                                        {
                                                            avX += (float)dto.x;
                                                            avY += (float)dto.y;
                                                        }
                                                        avX = avX / ceilingPartition.CeilingPartitionPointList.Count;
                                                        avY = avY / ceilingPartition.CeilingPartitionPointList.Count;
                                                        _3DGObj.transform.localPosition = new Vector3(avX, _3DGObj.transform.localPosition.y, avY);
                                                        _roomProDto.coordinate = ((avX * ShareMethods.exceptNum).ToString() + "_" + (avY * ShareMethods.exceptNum).ToString());
                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                    }
                                    #endregion
                                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create ! isSolrirel 222 bbb", false);
                                    // For the defaultShiGaoXian sort, setShiGaoXian turns the
                                    // model's floor part into an invisible collider.
                                    if (proDto.proSort == ProduceSortList.defaultShiGaoXian)
                                    {
                                        setShiGaoXian(_3DGObj, _roomProDto);
                                    }
                                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create ! isSolrirel 333", false);
                                    //产品是否加入组中
                                    HouseGroupProduct _group = null;
                                    HouseGroupProduct _level1Group = null;
                                    // A grouped model is reparented to the group's 3D node, which
                                    // is created on demand. Its scale is saved first and restored
                                    // afterwards, because reparenting keeps the world scale and
                                    // changes the local one.
                                    GroupController.Instance.GetProductInGroupAndLevel1Group(_roomProDto.gUID, out _group, out _level1Group);
                                    if (_group != null)
                                    {
                                        if (GroupController.Instance.getGroupNodeObjIn3D(_group.GUID) == null)
                                        {
                                            GroupController.Instance.addGroupParentNodeIn3D(_group);
                                        }
                                        GameObject _activeGobj = GroupController.Instance.getGroupNodeObjIn3D(_group.GUID);
                                        Vector3 _currentScale = new Vector3(_3DGObj.transform.localScale.x, _3DGObj.transform.localScale.y, _3DGObj.transform.localScale.z);
                                        if (_activeGobj != null)
                                        {
                                            _3DGObj.transform.parent = _activeGobj.transform;
                                        }
                                        string[] _tempProRoomCoord = _roomProDto.coordinate.Split(new char[] { '_' });
                                        // The group-local position takes X from the first
                                        // coordinate part, Z from the second and Y from
                                        // marginFloor, each divided by exceptNum. Rotation is
                                        // reset to zero and the flip is applied again.
                                        _3DGObj.transform.localPosition = new Vector3((float.Parse(_tempProRoomCoord[0]) / ShareMethods.exceptNum), ((float)_roomProDto.marginFloor / ShareMethods.exceptNum), (float.Parse(_tempProRoomCoord[1]) / ShareMethods.exceptNum));
                                        _3DGObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                                        _3DGObj.transform.localScale = _currentScale;
                                        ChangeProduct.Instance.FurnitureMirrorImage(_roomProDto.FlipStatus, _3DGObj, true);
                                        // onEndMoveOnMesh snaps the whole level-1 group only when
                                        // that group has AutoAttract set.
                                        if (_level1Group != null && _level1Group.AutoAttract)
                                        {
                                            CHouse3D_Drag.current.onEndMoveOnMesh(null, null, null, _level1Group, true);
                                        }
                                    }
                                    else
                                    {
                                        // A product outside any group is snapped on its own unless
                                        // its height has been changed.
                                        if (!_roomProDto.IsChangeHeight)
                                        {
                                            CHouse3D_Drag.current.onEndMoveOnMesh(_roomProDto, _furInfo3D, _3DGObj, null, true);
                                        }
                                    }
                                    //与梁、柱子有关的
                                    if (proDto.proSort == ProduceSortList.defaultLiang || proDto.proSort == ProduceSortList.defaultZhuZi)
                                    {
                                        // Beams and columns are recoloured through the children of
                                        // their first child. A column's first child is renamed
                                        // "zhuzi_M" first.
                                        GameObject subObj = _3DGObj.transform.GetChild(0).gameObject;
                                        if (proDto.proSort == ProduceSortList.defaultZhuZi)
                                        {
                                            subObj.name = "zhuzi_M";
                                        }
                                        //设置主体颜色
                                        Color grayColor = new Color(0.9411765f, 0.9411765f, 0.9411765f);
                                        for (int i = 0; i < subObj.transform.childCount; i++)
                                        {
                                            // One frame is yielded per child, spreading the
                                            // recolouring over several frames. Children whose
                                            // lowercase name contains "_xnt" keep their colour,
                                            // and reading material gives each renderer its own
                                            // material instance.
                                            yield return 0;
                                            GameObject subSubObj = subObj.transform.GetChild(i).gameObject;
                                            if (!subSubObj.name.ToLower().Contains("_xnt"))
                                            {
                                                subSubObj.GetComponent<Renderer>().material.color = grayColor;
                                            }
                                        }
                                    }

                                    if (ShareMethods.is3D && proDto != null)
                                    {
                                        CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                                    }
                                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create ! isSolrirel 444", false);
                                    // The placeholders are destroyed only on this successful path.
                                    // The solrirel path and a loader-cache miss leave them in
                                    // place.
                                    DownloadBoxExtensions.Destroy(_2DLoadingBoxDic, _dicKey);
                                    DownloadBoxExtensions.Destroy(_3DLoadingBoxDic, _dicKey);
                                    DownloadBoxExtensions.Destroy(loadingBoxs, _dicKey);
                                }
                            }
                            // The mesh list refreshes after every non-solrirel attempt, even when
                            // the model was not in the loader cache.
                            CHouse3D.cHouse3D.ShowModelMeshList();
                        }
                    }
                    #endregion
                    // The counter goes up each time a category 22180 product that is not deleted
                    // passes through here, whether or not a 2D or 3D object was created.
                    if (proDto.CategoryID == 22180)//地台
                    {
                        DrawRoomScript.drawRoomScript.CurRoomhasDiTai++;
                    }
                }
                yield return 0;
                // After one frame, a product listed in checkPointWallProList is taken off the
                // list. Its 3D object is then looked up by GUID and passed to
                // check3DQiangShiPoint, so the check runs once per listing.
                if (checkPointWallProList.Contains(_roomProDto.gUID))
                {
                    checkPointWallProList.Remove(_roomProDto.gUID);
                    GameObject furGobj = ShareMethods.GetProduct3DGObj(_roomProDto.gUID);
                    ShareMethods.shareMethods.check3DQiangShiPoint(furGobj, _roomProDto);
                }
                // Cabinet collision is checked only when load2DOrGo3DScene is false, and deleted
                // products reach this step too.
                if (!DrawRoomScript.drawRoomScript.load2DOrGo3DScene)
                {
                    CheckCabinetCollider.checkCurDragCabinetCollider(_roomProDto);
                }
            }
            yield return 0;
        }
        yield return 0;
        tempWaitingLoadDic = null;
        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj end", false);
        // The combine button state is refreshed at the end of every run, including runs that built
        // nothing.
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    #region 设置石膏线
    /// <summary>
    /// Turns the floor part of the model into a fully transparent object tagged "SGXFloor" with a
    /// mesh collider, so it can be hit but not seen. getFloor has to return an object, otherwise
    /// the first tag assignment throws.
    /// </summary>
    public void setShiGaoXian(GameObject _3DGObj,RoomProductDto _roomProDto)
    {
        GameObject floor = CHouse3D_Drag.getFloor(_3DGObj);
        floor.tag = "SGXFloor";
        floor.AddComponent<MeshCollider>();
        floor.GetComponent<Renderer>().material.mainTexture = null;
        floor.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");//显示内部，防止空洞
        floor.GetComponent<Renderer>().material.color = new Color(1,1,1,0);

        // A floor product is applied only when ProductFloor has a non-empty ProductID other than
        // "0". ModificationWallPaperData then receives that product and the floor object, with a
        // default position.
        if (_roomProDto.ProductFloor != null && _roomProDto.ProductFloor.ProductID != null && _roomProDto.ProductFloor.ProductID!="0" 
            && _roomProDto.ProductFloor.ProductID.Length > 0)
        {
            Products thePro = CSencesController.Instance.fnGetProducts(_roomProDto.ProductFloor.ProductID);
            ModificationWallPaperData(thePro, floor, default(Vector3), false);
        }
    }
    #endregion

    //针对品画所创建的方法
    public GameObject createSolriRelGobjIn3D(RoomProductDto _roomProDto, Products proDto)
    {
        // Builds or reuses the generated 3D object for a solrirel product. An object already found
        // by GUID skips all setup, and only its mesh, position and rotation are refreshed. Sizes
        // come from realSize divided by furnitureScale, and the position from the stored
        // coordinate divided by exceptNum.
        ShareMethods.shareMethods.AddLogStrMessage("createSolriRelGobjIn3D begin", false);
        float _width = float.Parse(_roomProDto.realSize.Split(new char[] { '_' })[0]) / ShareMethods.furnitureScale;
        float _length = float.Parse(_roomProDto.realSize.Split(new char[] { '_' })[1]) / ShareMethods.furnitureScale;
        GameObject _3DGObj = null;
        float _posX = float.Parse(_roomProDto.coordinate.Split(new char[] { '_' })[0]) / ShareMethods.exceptNum;
        float _posZ = float.Parse(_roomProDto.coordinate.Split(new char[] { '_' })[1]) / ShareMethods.exceptNum;
        if (ShareMethods.GetProduct3DGObj(_roomProDto.gUID) != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("createSolriRelGobjIn3D have 3DGobj", false);
            _3DGObj = ShareMethods.GetProduct3DGObj(_roomProDto.gUID);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("createSolriRelGobjIn3D new 3DGobj", false);
            // A new object is cloned from the GlobalObject.tijiaoxian template and added to
            // CHouse3D.FurnitureInfoList. That happens only on creation, so the reuse path adds no
            // second entry.
            _3DGObj = Instantiate(GlobalObject.tijiaoxian) as GameObject;
            _3DGObj.transform.localPosition =new Vector3(0,0,0);
            FurnitureInfo3D addFurInfo3D = _3DGObj.AddComponent<FurnitureInfo3D>();
            string _proFlipStatus = _roomProDto.FlipStatus;
            addFurInfo3D.myType = Convert.ToInt32(FurnitureInfo3D.FurnitureInfoType.isProducts);
            addFurInfo3D.myProGUID = _roomProDto.gUID;
            addFurInfo3D.myProSort = proDto.proSort;
            addFurInfo3D.furniture = _3DGObj;
            addFurInfo3D.dtoParms = proDto;
            addFurInfo3D.isNewSolriRel = true;
            CHouse3D.FurnitureInfoList.Add(addFurInfo3D);
            _3DGObj.name = _roomProDto.gUID + "_3D";
            _3DGObj.tag = "Furniture";
            _3DGObj.transform.localScale = new Vector3(1, 1, 1);
            ChangeProduct.Instance.FurnitureMirrorImage(_proFlipStatus, _3DGObj, true);

            //设置3DG相关
            _3DGObj.transform.parent = GlobalObject.furniturePanel.transform;

            // Any existing box or mesh collider is removed and a new MeshCollider added. Unity's
            // Destroy takes effect at the end of the frame, so the old colliders still exist
            // during this call.
            if (_3DGObj.GetComponent<BoxCollider>() != null)
            {
                Destroy(_3DGObj.GetComponent<BoxCollider>());
            }

            if(_3DGObj.GetComponent<MeshCollider>() != null)
            {
                Destroy(_3DGObj.GetComponent<MeshCollider>());
            }
            
            _3DGObj.AddComponent<MeshCollider>();
            // The texture arrives later through createSolriRelTextureCallBack, which finds the
            // product again by this object's name.
            DownloadManage.downloadManage.downloadTestureAsset2(_roomProDto.ProductDtoTextureURL, 0, null, 0, null, 0, createSolriRelTextureCallBack, _3DGObj, proDto);
            // The room is found through the product's RoomDtoGuid, and RefulshBoDaXianLayer is
            // given that room once the new object is in place.
            RoomDto _roomData = ShareMethods.GetRoomDtoDataByGUID(_roomProDto.RoomDtoGuid);
           
            RefulshBoDaXianLayer(_roomData);

            ShareMethods.shareMethods.AddLogStrMessage("createSolriRelGobjIn3D new 3DGobj end", false);
            // The load status is marked complete here only for newly created objects; the reuse
            // path skips it.
            if (ShareMethods.is3D && proDto != null)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
            }
        }
        //波打线贴图
        List<Vector2> ps = DrawRoomScript.drawRoomScript.shareMathD.getPointsByLengthAndWidth(new Vector2(0, 0), _width / ShareMethods.exceptNum / 2f, _length / ShareMethods.exceptNum / 2f);
        RefreshSolriRelMesh(_3DGObj, ps, _roomProDto);
        // Y is fixed at 0, and the rotation is the negative of the product angle about Y, whereas
        // the 2D view rotates by the positive angle about Z.
        _3DGObj.transform.localPosition = new Vector3(_posX, 0, _posZ);
        _3DGObj.transform.localEulerAngles = new Vector3(0, ((float)-_roomProDto.angle), 0);
        ShareMethods.shareMethods.AddLogStrMessage("createSolriRelGobjIn3D end", false);
        return _3DGObj;
    }

    /// <summary>
    /// 品画，波打线贴图下载完成后的回调函数
    /// </summary>
    /// <param name="tex"></param>
    public void createSolriRelTextureCallBack(Texture2D tex, GameObject obj, Products proLocal, string downloadURL)
    {
        // Applies a downloaded texture to the solrirel 3D object's renderer. When product data is
        // found through the object's name, it also applies the texture to the matching 2D
        // UITexture. With a null object or texture it does nothing.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createSolriRelTextureCallBack", false);
        if (obj != null && tex != null)
        {
            obj.GetComponent<Renderer>().material.mainTexture = tex;
            RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(obj.name);
            if (_roomProDto != null)
            {
                GameObject _2DGobj = ShareMethods.GetProductGObj(_roomProDto.gUID);
                if (_2DGobj != null && _2DGobj.GetComponent<UITexture>() != null)
                {
                    _2DGobj.GetComponent<UITexture>().mainTexture = tex;
                }
            }
        }
    }
}
