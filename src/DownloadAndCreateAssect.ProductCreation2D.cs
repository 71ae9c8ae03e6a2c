/*
 * Builds the 2D plan and 3D scene objects for room products, and uses placeholder boxes while
 * their assets load. createProductGObj2D and createProductGObj3D build the real object at once
 * when the texture or model is already cached. Otherwise they fall back to CreateProLoadingBoxIn2D
 * or the CreateProLoadingBox coroutine. Those record each placeholder under the room product's
 * gUID in loadingBoxs, _2DLoadingBoxDic, _3DLoadingBoxDic and waitingLoadDic (gUID to productID),
 * then request a download with createProductGobjIn2D or downloadAssetEnd as the callback.
 * createProductGobjIn2D finds every placeholder waiting on a product through those shared
 * dictionaries, builds the textured plan image, destroys the placeholder and clears its entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;


using UnityEngine.Networking;

using System.Runtime.Serialization.Json;



public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Coroutine that puts a 2D and a 3D placeholder box at the product's plan position and
    /// registers both under _proData.gUID. It then waits one frame and requests the product asset
    /// with downloadAssetEnd as the callback. A null proDto is looked up by productID. A product
    /// whose ID is null, empty or "0" gets no boxes and no download, and only the two log lines
    /// run.
    /// </summary>
    public IEnumerator CreateProLoadingBox(RoomProductDto _proData, Products proDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBox start");
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(_proData.productID);
        }

        if (!(proDto.ID == "0" || proDto.ID == null || proDto.ID.Length <= 0))
        {


            // The coordinate is stored as "x_y", so "120.5_-40" gives coorX 120.5 and coorY -40. A
            // string with fewer than two parts makes the [1] index throw.
            float coorX = float.Parse(_proData.coordinate.Split('_')[0]);
            float coorY = float.Parse(_proData.coordinate.Split('_')[1]);
            GameObject box2DObj = null;
            GameObject box3DObj = null;

            // The placeholder is a child of houseParent, built from the ga2DBox prefab. Only its
            // first child is moved to the 2D layer.
            box2DObj = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
            Model3DLayer.set2DGObjLayer(box2DObj.transform.GetChild(0).gameObject);

            // Only z depends on the sort: defaultDiTanID and defaultShiPinID each get their own z
            // value, and every other sort gets defaultJiaJu2DZNum.
            if (proDto.proSort == ProduceSortList.defaultDiTanID)
            {
                box2DObj.transform.localPosition = new Vector3(coorX, coorY, ShareMethods.defaultDiTan2DZNum);
            }
            else if (proDto.proSort == ProduceSortList.defaultShiPinID)
            {
                box2DObj.transform.localPosition = new Vector3(coorX, coorY, ShareMethods.defaultShiPin2DZNum);
            }
            else
            {
                box2DObj.transform.localPosition = new Vector3(coorX, coorY, ShareMethods.defaultJiaJu2DZNum);
            }

            box2DObj.transform.eulerAngles = new Vector3(-90, -90, -90);
            float _lengthNum = 0;
            float _widthNum = 0;
            // Products that pass CheckRoomProductIsSolriRel take their footprint from their own
            // realSize ("length_width"). Others use the first model's Length and Weight, truncated
            // to whole units. With a furnitureScale of 10, realSize "1205_600" gives 120.5 by 60,
            // while a model Length of 1205 gives 120.
            if (ShareMethods.shareMethods.CheckRoomProductIsSolriRel(_proData))
            {
                _lengthNum = float.Parse(_proData.realSize.Split('_')[0]) / ShareMethods.furnitureScale;
                _widthNum = float.Parse(_proData.realSize.Split('_')[1]) / ShareMethods.furnitureScale;
            }
            else
            {
                _lengthNum = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
                _widthNum = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
            }
            // The box is scaled rather than resized, so the unit BoxCollider added below grows
            // with it to cover the whole footprint. The y value of 5 is a fixed thickness.
            box2DObj.transform.localScale = new Vector3(_lengthNum, 5f, _widthNum);
            box2DObj.name = _proData.gUID;

            box2DObj.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);

            // Each registry skips a gUID it already holds, so a second call for the same room
            // product keeps the first entries.
            if (!loadingBoxs.ContainsKey(_proData.gUID))
            {
                loadingBoxs.Add(_proData.gUID, "product");
            }

            Vector2 bposition = new Vector2(box2DObj.transform.localPosition.x, box2DObj.transform.localPosition.y);


            // fnStartLoadBoxIn3D builds the matching 3D box at the same plan position and at the
            // room product's marginFloor. It hands the box back through box3DObj, which the next
            // line uses without a null check.
            CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, bposition, null, out box3DObj, box2DObj.name, (float)_proData.marginFloor, 0, 0, 0, _proData);
            box3DObj.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
            if (!_2DLoadingBoxDic.ContainsKey(_proData.gUID))
            {
                _2DLoadingBoxDic.Add(_proData.gUID, box2DObj);
            }

            if (!_3DLoadingBoxDic.ContainsKey(_proData.gUID))
            {
                _3DLoadingBoxDic.Add(_proData.gUID, box3DObj);
            }


            // waitingLoadDic maps a room product gUID to its productID. createProductGobjIn2D
            // searches it by productID, so one finished texture serves every room product waiting
            // on that product.
            if (!waitingLoadDic.ContainsKey(_proData.gUID))
            {
                waitingLoadDic.Add(_proData.gUID, _proData.productID);
            }

            HouseGroupProduct _pDto = null;
            HouseGroupProduct _pDto2 = null;

            // For a product outside any group, the stored floor margin is rewritten as the 3D box
            // height times exceptNum. This is the inverse of the marginFloor / exceptNum that
            // createProductGObj3D uses. Grouped products keep their stored margin.
            GroupController.Instance.GetProductInGroupAndLevel1Group(_proData.gUID, out _pDto, out _pDto2);

            if (_pDto == null)
            {
                _proData.setProMarginFloor(box3DObj.transform.localPosition.y * ShareMethods.exceptNum);
            }



            // Yielding here moves the download request to the next frame, after all the boxes and
            // registry entries above exist.
            yield return 0;

            // Only room products that pass CheckRoomProductIsSolriRel hand their data to the
            // downloader. Both calls use the gUID as the key and downloadAssetEnd as the callback.
            if (_proData != null && ShareMethods.shareMethods.CheckRoomProductIsSolriRel(_proData))
            {
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, _proData, _proData.gUID);
            }
            else
            {
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, _proData.gUID);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBox end");

    }

    /// <summary>
    /// 创建那些加载不出来的单品，替换成先加载出来的
    /// </summary>
    /// <param name="_proData"></param>
    /// <param name="proDto"></param>
    public void CreateProLoadingBoxIn2D(RoomProductDto _proData, Products proDto, bool isCreateGroup = false)
    {
        // Builds only the 2D placeholder, with no 3D box, and requests the plan texture with
        // createProductGobjIn2D as the callback. Products that pass CheckRoomProductIsSolriRel use
        // realSize and ProductDtoTextureURL. Other products need a non-empty ModelList and use the
        // first model's size and PlanformUrl; with an empty ModelList nothing is created.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn2D start");
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(_proData.productID);
        }

        float coorX = float.Parse(_proData.coordinate.Split('_')[0]);
        float coorY = float.Parse(_proData.coordinate.Split('_')[1]);
        GameObject gObjecty = null;
        Vector3 wallVector = Vector3.zero;
        if (ShareMethods.shareMethods.CheckRoomProductIsSolriRel(_proData))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn2D 1");

            gObjecty = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
            Model3DLayer.set2DGObjLayer(gObjecty.transform.GetChild(0).gameObject);

            if (proDto.proSort == ProduceSortList.defaultDiTanID)
            {
                gObjecty.transform.localPosition = new Vector3(coorX, coorY, ShareMethods.defaultDiTan2DZNum);
            }
            else if (proDto.proSort == ProduceSortList.defaultShiPinID)
            {
                gObjecty.transform.localPosition = new Vector3(coorX, coorY, ShareMethods.defaultShiPin2DZNum);
            }
            else
            {
                gObjecty.transform.localPosition = new Vector3(coorX, coorY, ShareMethods.defaultJiaJu2DZNum);
            }

            gObjecty.transform.eulerAngles = new Vector3(-90, -90, -90);
            // In this branch the sizes keep their fractions: realSize "1205_600" with a
            // furnitureScale of 10 gives 120.5 by 60.
            float _lengthNum = float.Parse(_proData.realSize.Split('_')[0]) / ShareMethods.furnitureScale;//realSize
            float _widthNum = float.Parse(_proData.realSize.Split('_')[1]) / ShareMethods.furnitureScale;

            gObjecty.transform.localScale = new Vector3(_lengthNum, 5f, _widthNum);
            gObjecty.name = _proData.gUID;

            gObjecty.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
            if (!loadingBoxs.ContainsKey(_proData.gUID))
            {
                loadingBoxs.Add(_proData.gUID, "product");
            }
            Vector2 bposition = new Vector2(gObjecty.transform.localPosition.x, gObjecty.transform.localPosition.y);


            // The gUID enters waitingLoadDic only when this call is the one that records the 2D
            // box. A repeat call for the same gUID therefore neither replaces the recorded box nor
            // adds a second waiting entry.
            if (!_2DLoadingBoxDic.ContainsKey(_proData.gUID))
            {
                _2DLoadingBoxDic.Add(_proData.gUID, gObjecty);
                if (!waitingLoadDic.ContainsKey(_proData.gUID))
                {
                    waitingLoadDic.Add(_proData.gUID, _proData.productID);
                }
            }

            // The placeholder and proDto travel with the request, so createProductGobjIn2D can
            // match the texture to the waiting gUIDs when it arrives or fails.
            DownloadManage.downloadManage.downloadTestureAsset2(_proData.ProductDtoTextureURL, 0, null, 0, null, 0, createProductGobjIn2D, gObjecty, proDto);

        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn2D 2");

            // Without a model there is no plan image URL or size, so no placeholder and no
            // download are made.
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                gObjecty = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
                Model3DLayer.set2DGObjLayer(gObjecty.transform.GetChild(0).gameObject);

                if (proDto.proSort == ProduceSortList.defaultDiTanID)
                {
                    gObjecty.transform.localPosition = new Vector3(coorX, coorY, ShareMethods.defaultDiTan2DZNum);
                }
                else if (proDto.proSort == ProduceSortList.defaultShiPinID)
                {
                    gObjecty.transform.localPosition = new Vector3(coorX, coorY, ShareMethods.defaultShiPin2DZNum);
                }
                else
                {
                    gObjecty.transform.localPosition = new Vector3(coorX, coorY, ShareMethods.defaultJiaJu2DZNum);
                }

                gObjecty.transform.eulerAngles = new Vector3(-90, -90, -90);
                // Here the size is cast to int, so a Length of 1205 with a furnitureScale of 10
                // becomes 120.
                int _lengthNum = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
                int _widthNum = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);

                gObjecty.transform.localScale = new Vector3(_lengthNum, 5f, _widthNum);
                gObjecty.name = _proData.gUID;

                gObjecty.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
                if (!loadingBoxs.ContainsKey(_proData.gUID))
                {
                    loadingBoxs.Add(_proData.gUID, "product");
                }
                Vector2 bposition = new Vector2(gObjecty.transform.localPosition.x, gObjecty.transform.localPosition.y);

                if (!_2DLoadingBoxDic.ContainsKey(_proData.gUID))
                {
                    _2DLoadingBoxDic.Add(_proData.gUID, gObjecty);

                    if (!waitingLoadDic.ContainsKey(_proData.gUID))
                    {
                        waitingLoadDic.Add(_proData.gUID, _proData.productID);
                    }
                }

                DownloadManage.downloadManage.downloadTestureAsset2(proDto.ModelList[0].PlanformUrl, 0, null, 0, null, 0, createProductGobjIn2D, gObjecty, proDto);

            }



        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn2D end");

    }

    /// <summary>
    /// 加载组合
    /// </summary>
    /// <param name="tex"></param>
    /// <param name="obj"></param>
    /// <param name="proDto"></param>

    public void createGroupGobjIn2DCallBack(Texture2D tex, GameObject obj, Products proDto)
    {
        // Texture callback that only assigns tex to obj's UITexture. A null obj, or one without a
        // UITexture, is left alone.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createGroupGobjIn2DCallBack");

        if (obj != null && obj.GetComponent<UITexture>() != null)
        {
            obj.GetComponent<UITexture>().mainTexture = tex;
        }

    }

    /// <summary>
    /// Texture callback for CreateProLoadingBoxIn2D. On failure it hands every room product waiting
    /// on proDto to downloadAssetEnd with a true flag. On success it replaces each waiting 2D
    /// placeholder for proDto with a textured plan image and clears its registry entries. Both
    /// loops walk a copy of waitingLoadDic, so the dictionary can change while they run.
    /// </summary>
    public void createProductGobjIn2D(Texture2D tex, GameObject obj, Products proDto, string downloadURL)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGobjIn2D staer");
        // A null texture leaves every placeholder in place; nothing is removed from the registries
        // in this method.
        if (tex == null)
        {
            if (proDto != null)
            {
                Dictionary<string, string> tempWaitingDic = new Dictionary<string, string>(waitingLoadDic);
                foreach (var tempKey in tempWaitingDic.Keys)
                {
                    if (tempWaitingDic[tempKey] == proDto.ID)
                    {
                        downloadAssetEnd(proDto, null, true, tempKey);
                    }
                }
            }
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn2D begin");
        Dictionary<string, string> tempWaitingLoadDic = new Dictionary<string, string>(waitingLoadDic);

        bool isChangeGroupBtn = false;

        foreach (var key in tempWaitingLoadDic.Keys)
        {
            // Only gUIDs that still hold a 2D placeholder are handled. A gUID waiting for proDto
            // without one stays in waitingLoadDic.
            if (tempWaitingLoadDic[key] == proDto.ID && _2DLoadingBoxDic.ContainsKey(key))
            {
                // The waiting entry is dropped before the null checks below. A gUID whose box or
                // room data is null therefore leaves waitingLoadDic but keeps its _2DLoadingBoxDic
                // entry.
                waitingLoadDic.Remove(key);
                GameObject _2Dobjy = _2DLoadingBoxDic[key];
                RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(key);

                if (_2Dobjy != null && _roomProDto != null)
                {
                    GameObject gObjecty = null;
                    // Only room products not attached to a wall get a plan image. For wall
                    // products the placeholder is still destroyed below, with no replacement.
                    if (_roomProDto.wallGUID == null || _roomProDto.wallGUID.Length <= 0)
                    {
                        isChangeGroupBtn = true;

                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGobjIn2D  1 _roomProDto  =" + _roomProDto.gUID);


                        // The sorts defaultDiaoDengID, defaultDiaoDing, defaultXiDingDengID and
                        // defaultLiang get no plan image either, but they still set
                        // isChangeGroupBtn.
                        if (proDto.proSort != ProduceSortList.defaultDiaoDengID && proDto.proSort != ProduceSortList.defaultDiaoDing && proDto.proSort != ProduceSortList.defaultXiDingDengID && proDto.proSort != ProduceSortList.defaultLiang)
                        {
                            gObjecty = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D._2DTopImage);
                            gObjecty.tag = "Furniture";
                            gObjecty.name = _roomProDto.gUID;
                            gObjecty.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                            // The image starts at the placeholder's position, and only z is then
                            // replaced by the sort's value.
                            gObjecty.transform.localPosition = _2Dobjy.transform.localPosition;

                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGobjIn2D  2 _roomProDto  =" + _roomProDto.gUID);


                            if (proDto.proSort == ProduceSortList.defaultDiTanID)
                            {
                                gObjecty.transform.localPosition = new Vector3(gObjecty.transform.localPosition.x, gObjecty.transform.localPosition.y, ShareMethods.defaultDiTan2DZNum);
                            }
                            else if (proDto.proSort == ProduceSortList.defaultShiPinID)
                            {
                                gObjecty.transform.localPosition = new Vector3(gObjecty.transform.localPosition.x, gObjecty.transform.localPosition.y, ShareMethods.defaultShiPin2DZNum);
                            }
                            else
                            {
                                gObjecty.transform.localPosition = new Vector3(gObjecty.transform.localPosition.x, gObjecty.transform.localPosition.y, ShareMethods.defaultJiaJu2DZNum);
                            }


                            string _textureURLStr = "";
                            // The texture is read back from the download cache by URL, chosen the
                            // same way CreateProLoadingBoxIn2D chose the URL it requested. The tex
                            // argument itself is not assigned.
                            if (ShareMethods.shareMethods.CheckRoomProductIsSolriRel(_roomProDto))
                            {
                                _textureURLStr = _roomProDto.ProductDtoTextureURL;
                            }
                            else
                            {
                                _textureURLStr = proDto.ModelList[0].PlanformUrl;
                            }

                            if (gObjecty != null && gObjecty.GetComponent<UITexture>() != null)
                            {
                                gObjecty.GetComponent<UITexture>().mainTexture = ShareMethods.searchDownLoadTexture(_textureURLStr);
                            }

                            // Widget width and height are whole units, while the collider keeps
                            // the fraction. realSize "1205_600" with a furnitureScale of 10 gives
                            // a 120 by 60 widget and a 120.5 by 60 collider.
                            string[] _realSizeArray = _roomProDto.realSize.Split('_');
                            float _lengthNum = (float.Parse(_realSizeArray[0])) / ShareMethods.furnitureScale;
                            float _widthNum = (float.Parse(_realSizeArray[1])) / ShareMethods.furnitureScale;
                            gObjecty.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)_lengthNum;//realSize
                            gObjecty.GetComponent<UITexture>().GetComponent<UIWidget>().height = (int)_widthNum;

                            gObjecty.AddComponent<BoxCollider>().size = new Vector3(_lengthNum, _widthNum, 1);

                            // Widget depth orders the plan images: defaultSolriRel 8,
                            // defaultDiTanID 9, defaultZhuZi and defaultDiTai 10, other sorts 11.
                            // defaultShiPinID gets 12 when the room product's categoryID is 3175
                            // and 13 otherwise. In NGUI, higher depths draw above lower ones.
                            if (proDto.proSort == ProduceSortList.defaultSolriRel)
                            {
                                gObjecty.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 8;
                            }
                            else if (proDto.proSort == ProduceSortList.defaultDiTanID)
                            {
                                gObjecty.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 9;
                                gObjecty.transform.localPosition = new Vector3(gObjecty.transform.localPosition.x, gObjecty.transform.localPosition.y, ShareMethods.defaultDiTan2DZNum);
                            }
                            else if (proDto.proSort == ProduceSortList.defaultZhuZi || proDto.proSort == ProduceSortList.defaultDiTai)
                            {
                                gObjecty.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 10;

                            }
                            else if (proDto.proSort == ProduceSortList.defaultShiPinID)
                            {
                                if (_roomProDto.categoryID == 3175)
                                {
                                    gObjecty.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 12;
                                    gObjecty.transform.localPosition = new Vector3(gObjecty.transform.localPosition.x, gObjecty.transform.localPosition.y, ShareMethods.defaultShiPin2DZNum);
                                }
                                else
                                {
                                    gObjecty.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 13;
                                    gObjecty.transform.localPosition = new Vector3(gObjecty.transform.localPosition.x, gObjecty.transform.localPosition.y, ShareMethods.defaultShiPin2DZNum);
                                }

                            }
                            else
                            {
                                gObjecty.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 11;
                                gObjecty.transform.localPosition = new Vector3(gObjecty.transform.localPosition.x, gObjecty.transform.localPosition.y, ShareMethods.defaultJiaJu2DZNum);
                            }
                            // Rotation is about z only, using the room product's angle in degrees.
                            gObjecty.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)_roomProDto.angle));



                            HouseGroupProduct _pDto = null;
                            HouseGroupProduct _pDto2 = null;

                            GroupController.Instance.GetProductInGroupAndLevel1Group(_roomProDto.gUID, out _pDto, out _pDto2);

                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGobjIn2D  3 _roomProDto  =" + _roomProDto.gUID);

                            // When the product belongs to both a group and a level-1 group, the
                            // image moves under the group's 2D node, which is created first if
                            // missing. Its coordinate, scale and angle are then set relative to
                            // that node.
                            if (_pDto != null && _pDto2 != null)
                            {

                                if (GroupController.Instance.getGroupNodeObjIn2D(_pDto.GUID) == null)
                                {
                                    GroupController.Instance.addGroupParentObjIn2D(_pDto);
                                }

                                GameObject _groupObj = GroupController.Instance.getGroupNodeObjIn2D(_pDto.GUID);
                                gObjecty.transform.parent = _groupObj.transform;
                                string[] pConstr = _roomProDto.coordinate.Split('_');
                                gObjecty.transform.localPosition = new Vector3(float.Parse(pConstr[0]), float.Parse(pConstr[1]), ShareMethods.default2DZNum);
                                gObjecty.transform.localScale = new Vector3(1f, 1f, 1f);
                                gObjecty.transform.localEulerAngles = new Vector3(0, 0, (float)_roomProDto.angle);

                                GameObject _groupObj2 = GroupController.Instance.getGroupNodeObjIn2D(_pDto2.GUID);
                                if (_groupObj2 != null)
                                {
                                    // The level-1 group node's position is the point tested
                                    // against each room's walls. The first room not marked
                                    // DeleteStatus 1 that contains it becomes the room of the
                                    // product and of both groups.
                                    Vector2 productPos = new Vector2(_groupObj2.transform.localPosition.x, _groupObj2.transform.localPosition.y);

                                    RoomDto _roomDtoTemp = null;
                                    foreach (var roomdto in ShareMethods.currentProgramData.RoomList)
                                    {
                                        if (roomdto != null && roomdto.DeleteStatus != 1)
                                        {
                                            //点在墙内
                                            if (!ShareMethods.TriangleInPolygonOuterOther(roomdto.WallGUIDList, productPos))
                                            {
                                                _roomDtoTemp = roomdto;
                                                break;
                                            }
                                        }
                                    }




                                    if (_roomDtoTemp != null)
                                    {
                                        if (_roomDtoTemp.RoomProductDtoGUIDList == null)
                                        {
                                            _roomDtoTemp.RoomProductDtoGUIDList = new List<string>();
                                        }

                                        _roomProDto.RoomDtoGuid = _roomDtoTemp.gUID;
                                        _pDto.RoomDtoGUID = _roomDtoTemp.gUID;
                                        _pDto2.RoomDtoGUID = _roomDtoTemp.gUID;

                                        // Adding only when the gUID is missing keeps duplicates
                                        // out of the room's product list.
                                        if (!_roomDtoTemp.RoomProductDtoGUIDList.Contains(_roomProDto.gUID))
                                        {
                                            _roomDtoTemp.RoomProductDtoGUIDList.Add(_roomProDto.gUID);
                                        }
                                    }
                                }
                            }


                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGobjIn2D 4 _roomProDto  =" + _roomProDto.gUID);


                            // FlipStatus decides how the finished image is mirrored.
                            ChangeProduct.Instance.MirrorOverturn(_roomProDto.FlipStatus, gObjecty);


                            // furniture stays null for the plan image, whereas createProductGObj3D
                            // sets it to the model instance. SetSingleFurnitureSize then uses this
                            // object with the current IsLengthShow setting.
                            FurnitureInfo3D _fourinfo = gObjecty.AddComponent<FurnitureInfo3D>();
                            _fourinfo.myType = 0;
                            _fourinfo.myProGUID = _roomProDto.gUID;
                            _fourinfo.myProSort = proDto.proSort;
                            _fourinfo.furniture = null;
                            _fourinfo.dtoParms = proDto;

                            DrawRoomScript.drawRoomScript.SetSingleFurnitureSize(null, gObjecty, DrawRoomScript.drawRoomScript.IsLengthShow);
                        }
                    }

                    // This cleanup runs for every matched gUID that has both a box and room data,
                    // whether or not an image was built. It destroys the placeholder, raises the
                    // shared 2D load counter by one and reports it, and removes the gUID from
                    // _2DLoadingBoxDic and loadingBoxs.
                    Destroy(_2Dobjy);
                    ShareMethods.my2DProductTheCurrentLoad++;
                    CSencesController.Instance.fnreutrnDownLoadNum2D(ShareMethods.my2DProductTheCurrentLoad);
                    _2DLoadingBoxDic.Remove(key);

                    if (loadingBoxs.ContainsKey(key))
                    {
                        loadingBoxs.Remove(key);
                    }
                }

            }


        }

        tempWaitingLoadDic = null;
        proDto = null;

        ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn2D end");

        // The group button check runs once per callback, and only if a non-wall room product was
        // handled.
        if (isChangeGroupBtn)
        {
            ShareMethods.CheckZuHeBtnShowOrHidden();
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGobjIn2D end");
    }

    /// <summary>
    /// 显示2D平面图
    /// </summary>
    /// <param name="_roomProDto"></param>
    /// <returns></returns>
    public GameObject createProductGObj2D(RoomProductDto _roomProDto)
    {

        // Shows a room product in the 2D plan. A wall-attached product gets nothing, and null is
        // returned. If the plan texture is already in textureAssetDic, an existing "Furniture"
        // object with the gUID is reactivated, or a new image is made, and it is laid out and
        // returned. Otherwise CreateProLoadingBoxIn2D starts a placeholder and a download, and
        // null is returned.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGObj2D start");
        GameObject productGo = null;
        string[] _coor = _roomProDto.coordinate.Split('_');

        Products pro = CSencesController.Instance.fnGetProducts(_roomProDto.productID);
        if (_roomProDto.wallGUID == null || _roomProDto.wallGUID.Length <= 0)
        {
            string downloadURL = null;
            // defaultSolriRel products use the room product's own texture URL; every other sort
            // uses the first model's PlanformUrl.
            if (pro.proSort == ProduceSortList.defaultSolriRel)
            {
                downloadURL = _roomProDto.ProductDtoTextureURL;
            }
            else
            {
                downloadURL = pro.ModelList[0].PlanformUrl;
            }

            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(downloadURL))
            {
                // An existing object tagged Furniture under this gUID is reused and reactivated;
                // otherwise a new image is made from _2DTopImage.
                productGo = ShareMethods.GetProductGObj(_roomProDto.gUID, "Furniture");

                if (productGo == null)
                {
                    productGo = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D._2DTopImage);
                }
                else
                {
                    productGo.SetActive(true);
                }

                productGo.tag = "Furniture";
                productGo.name = _roomProDto.gUID;
                productGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                if (pro.proSort == ProduceSortList.defaultDiTanID)
                {
                    productGo.transform.localPosition = new Vector3(float.Parse(_coor[0]), float.Parse(_coor[1]), ShareMethods.defaultDiTan2DZNum);
                }
                else if (pro.proSort == ProduceSortList.defaultShiPinID)
                {
                    productGo.transform.localPosition = new Vector3(float.Parse(_coor[0]), float.Parse(_coor[1]), ShareMethods.defaultShiPin2DZNum);
                }
                else
                {
                    productGo.transform.localPosition = new Vector3(float.Parse(_coor[0]), float.Parse(_coor[1]), ShareMethods.defaultJiaJu2DZNum);
                }





                if (productGo != null && productGo.GetComponent<UITexture>() != null)
                {
                    productGo.GetComponent<UITexture>().mainTexture = ShareMethods.searchDownLoadTexture(downloadURL);
                }

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGObj2D 1");

                // As in createProductGobjIn2D, the widget takes the truncated size and the
                // collider the exact size, e.g. 120 by 60 versus 120.5 by 60.
                string[] _realSizeArray = _roomProDto.realSize.Split('_');
                float _lengthNum = (float.Parse(_realSizeArray[0])) / ShareMethods.furnitureScale;
                float _widthNum = (float.Parse(_realSizeArray[1])) / ShareMethods.furnitureScale;
                productGo.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)_lengthNum;//realSize
                productGo.GetComponent<UITexture>().GetComponent<UIWidget>().height = (int)_widthNum;


                productGo.AddComponent<BoxCollider>().size = new Vector3(_lengthNum, _widthNum, 1);

                // Depths match createProductGobjIn2D, except that defaultShiPinID is split by the
                // product's CategoryID against 3200 rather than the room product's categoryID
                // against 3175.
                if (pro.proSort == ProduceSortList.defaultSolriRel)
                {
                    productGo.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 8;
                }
                else if (pro.proSort == ProduceSortList.defaultDiTanID)
                {
                    productGo.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 9;
                    productGo.transform.localPosition = new Vector3(productGo.transform.localPosition.x, productGo.transform.localPosition.y, ShareMethods.defaultDiTan2DZNum);
                }
                else if (pro.proSort == ProduceSortList.defaultZhuZi || pro.proSort == ProduceSortList.defaultDiTai)
                {
                    productGo.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 10;

                }
                else if (pro.proSort == ProduceSortList.defaultShiPinID)
                {
                    if (pro.CategoryID == 3200)
                    {
                        productGo.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 12;
                    }
                    else
                    {
                        productGo.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 13;
                    }

                    productGo.transform.localPosition = new Vector3(productGo.transform.localPosition.x, productGo.transform.localPosition.y, ShareMethods.defaultShiPin2DZNum);
                }
                else
                {
                    productGo.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 11;
                    productGo.transform.localPosition = new Vector3(productGo.transform.localPosition.x, productGo.transform.localPosition.y, ShareMethods.defaultJiaJu2DZNum);
                }

                productGo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)_roomProDto.angle));


                ChangeProduct.Instance.MirrorOverturn(_roomProDto.FlipStatus, productGo);

                FurnitureInfo3D parms = productGo.AddComponent<FurnitureInfo3D>();
                parms.myType = 0;
                parms.myProGUID = _roomProDto.gUID;
                parms.myProSort = pro.proSort;
                parms.furniture = null;
                parms.dtoParms = pro;

                DrawRoomScript.drawRoomScript.SetSingleFurnitureSize(null, productGo, DrawRoomScript.drawRoomScript.IsLengthShow);

            }
            else
            {
                // Without a cached texture, productGo stays null and the image is built later by
                // createProductGobjIn2D once the download ends.
                CreateProLoadingBoxIn2D(_roomProDto, pro, true);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGObj2D end");
        return productGo;
    }

    /// <summary>
    /// Shows a room product in the 3D scene. If the model at the first model's U3DFileUrl is
    /// already in loaderObjectDic, a clone is tagged, sized, placed, textured, mirrored and
    /// returned. Otherwise the CreateProLoadingBox coroutine is started and null is returned.
    /// </summary>
    public GameObject createProductGObj3D(RoomProductDto _roomProDto, Products proDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGObj3D start");
        ChangeGroupDownloadProIDs(proDto.ID);
        GameObject proGo = null;
        string downloadURL = proDto.ModelList[0].U3DFileUrl;
        if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(downloadURL))
        {
            proGo = Instantiate(ShareMethods.shareMethods.loaderObjectDic[downloadURL]) as GameObject;

            ShareMethods.setModeTag(proGo);
            ShareMethods.ModificationObjCollider(proGo, proDto.isMiniVersion);
            // The FurnitureInfo3D fields below are written without a null check, so the cached
            // model must carry that component on itself or a child.
            FurnitureInfo3D _fourinfo = proGo.GetComponentInChildren<FurnitureInfo3D>();

            string[] pConstr = _roomProDto.coordinate.Split('_');

            _fourinfo.myType = 0;
            _fourinfo.myProGUID = _roomProDto.gUID;
            _fourinfo.myProSort = proDto.proSort;
            _fourinfo.furniture = proGo;
            _fourinfo.dtoParms = proDto;
            // Only a wallGUID longer than five characters is resolved to a wall object for
            // parentWall.
            if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
            {
                RoomWallDto _wallParms = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                _fourinfo.parentWall = ShareMethods.GetWallGObj(_wallParms);
            }

            proGo.name = _roomProDto.gUID + "_3D";
            // The height is marginFloor / exceptNum, the inverse of the multiplication
            // CreateProLoadingBox uses when it stores a margin.
            proGo.transform.localPosition = new Vector3(proGo.transform.localPosition.x, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, proGo.transform.localPosition.z);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGObj3D 1");
            proGo.transform.parent = GlobalObject.furniturePanel.transform;

            // Each axis scale is real size over original size: index 0 feeds _lengthScale, 1
            // _widthScale and 2 _heightScale. realSize "1800_900_750" against originalSize
            // "2000_900_750" gives 0.9, 1 and 1. An original width or height of "0" leaves that
            // scale at 1.
            string[] _originalSizeArray = _roomProDto.originalSize.Split('_');
            string[] _realSizeArray = _roomProDto.realSize.Split('_');

            float _lengthScale = (float.Parse(_realSizeArray[0])) / (float.Parse(_originalSizeArray[0]));

            float _heightScale = 1;
            if (_originalSizeArray[2] != "0")
            {
                _heightScale = (float.Parse(_realSizeArray[2])) / (float.Parse(_originalSizeArray[2]));
            }

            float _widthScale = 1;
            if (_originalSizeArray[1] != "0")
            {
                _widthScale = (float.Parse(_realSizeArray[1])) / (float.Parse(_originalSizeArray[1]));
            }

            // Products on a wall (non-empty wallGUID not containing "_3DFloor") are scaled at the
            // root. Others scale their first child, except category 7333, whose root scale is set
            // to 1 and whose child keeps its scale.
            if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 0 && !_roomProDto.wallGUID.Contains("_3DFloor"))
            {
                proGo.transform.localScale = new Vector3(_lengthScale, _heightScale, _widthScale);
            }
            else
            {
                if (_roomProDto.categoryID == 7333)
                {
                    proGo.transform.localScale = new Vector3(1f, 1f, 1f);
                }
                else
                {
                    proGo.transform.GetChild(0).localScale = new Vector3(_lengthScale, _heightScale, _widthScale);
                }

            }


            Set3DGObjPointAndRotation(proDto, _roomProDto, proGo);


            // Mini-version products get their textures set at once; others start a coroutine that
            // downloads them.
            if (proDto.isMiniVersion)
            {
                CHouse3D_DragObject.current.SetMiniVersion3DProTexture(proGo, proDto);
            }
            else
            {
                StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(proGo, proDto));
            }

            ChangeProduct.Instance.FurnitureMirrorImage(_roomProDto.FlipStatus, proGo, true, false);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGObj3D 2");


            // A coroutine switches the instance when the room product stores a model or makeup
            // other than the product's first model and that model's first makeup. The switch
            // happens only when a makeup list exists, and productPriceID must parse as an int.
            if (proDto.ModelList != null && proDto.ModelList.Count > 0 && proDto.ModelList[0].ModelMakeUPList != null && proDto.ModelList[0].ModelMakeUPList.Count > 0)
            {
                if (_roomProDto.ModelID != proDto.ModelList[0].ID || _roomProDto.MakeupID != proDto.ModelList[0].ModelMakeUPList[0].ID)
                {
                    StartCoroutine(ChangeProduct.Instance.ChangeProductModelAndMakeUp(_roomProDto.ModelID, _roomProDto.MakeupID, int.Parse(_roomProDto.productPriceID), proGo));

                }
            }

            // The product's load status becomes DownloadComplete only while ShareMethods.is3D is
            // set.
            if (proGo != null && ShareMethods.is3D && proDto != null)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
            }

        }
        else
        {
            // With no loaded model yet, placeholder boxes stand in until the asset download ends,
            // and proGo is returned as null.
            StartCoroutine(CreateProLoadingBox(_roomProDto, proDto));
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGObj3D end");
        return proGo;

    }




}
