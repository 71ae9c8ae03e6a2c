/*
 * Tracks pending product loads in dictionaries keyed by each room product's gUID: a waiting list,
 * 2D and 3D loading boxes, and a loading-box registry. It builds the scene object once a product's
 * download finishes. CreateGuiZaoNiShangPin3DGobj is a coroutine that takes a downloaded Products
 * entry and handles every queued RoomProductDto in allWallGuiZaoNiChanPin with the same productID.
 * For each one it clears the waiting entry and marks the loading boxes. It then either drops the
 * boxes of deleted entries or instantiates, sizes, places and parents a copy of
 * GlobalObject.GuiZaoNiSuCai. createGuiZaoNiZaoXingQiangOrDiaoDing recolours an already loaded
 * object's parts and hands it to EditSculptureFurredCeiling.
 */
using DilitechUnityShare;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 加载和创建对象
/// </summary>
public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// 等待加载列表
    /// </summary>
    [HideInInspector]
    public Dictionary<string, string> waitingLoadDic = new Dictionary<string, string>();

    /// <summary>
    /// 加载提示框列表
    /// </summary>
    public Dictionary<string, GameObject> _2DLoadingBoxDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// 加载提示框列表
    /// </summary>
    public Dictionary<string, GameObject> _3DLoadingBoxDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// 门数据字典
    /// </summary>
    public Dictionary<string, RoomWallDoorDto> _doorDtoDic = new Dictionary<string, RoomWallDoorDto>();

    /// <summary>
    /// Win数据字典
    /// </summary>
    public Dictionary<string, RoomWallWindowDto> _winDtoDic = new Dictionary<string, RoomWallWindowDto>();

    /// <summary>
    /// 孔洞数据字典
    /// </summary>
    public Dictionary<string, RoomWallHoleDto> _holeDtoDic = new Dictionary<string, RoomWallHoleDto>();
    /// <summary>
    /// 产品数据字典
    /// </summary>
    public Dictionary<string, RoomProductDto> _proDtoDic = new Dictionary<string, RoomProductDto>();

    /// <summary>
    /// 分组下载产品
    /// </summary>
    Dictionary<string, List<string>> groupDownloadProIDs = new Dictionary<string, List<string>>();

    /// <summary>
    /// 下载的贴图对象，存放在Dictionary里面
    /// </summary>
    public Dictionary<string, List<GameObject>> downLoadWallTextureGObjs = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// 已经创建和等待创建的加载提示框
    /// </summary>
    public Dictionary<string, string> loadingBoxs = new Dictionary<string, string>();

    private float doorWinBoxFixNum = 10f;

    /// <summary>
    /// 下载门窗孔洞红线
    /// </summary>
    public List<YaoXianDto> allYaoXianDtoList = new List<YaoXianDto>();

    public string boDaXianProID = "";

    bool isOne = true;

    int Stencil = 2;

    int RenderQueen = 2000;


    /// <summary>
    /// Marks the product as downloaded, then walks the children of the object's first child. Each
    /// child loses its main texture and switches to the "Diffuse" shader; a child named Furniture01
    /// turns white and the rest take defGuiZaoNiColor. An object with no children skips the
    /// recolouring but still gets the sub-texture step.
    /// </summary>
    void createGuiZaoNiZaoXingQiangOrDiaoDing(Products proDto, RoomProductDto _croomProDto, GameObject _3DGObj)
    {
        CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createGuiZaoNiZaoXingQiangOrDiaoDing start");
        if (_3DGObj.transform.childCount > 0)
        {
            GameObject furniture = _3DGObj.transform.GetChild(0).gameObject;
            if (furniture != null)
            {
                int CTransChildCount = furniture.transform.childCount;
                for (int i = 0; i < CTransChildCount; i++)
                {
                    if (furniture != null && furniture.transform.GetChild(i) != null)
                    {
                        GameObject cTsChild = furniture.transform.GetChild(i).gameObject;
                        // Each child is expected to carry a Renderer, since the material is
                        // reached through GetComponent without a check; accessing .material gives
                        // the child its own material instance.
                        cTsChild.GetComponent<Renderer>().material.mainTexture = null;
                        cTsChild.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");

                        if (cTsChild.name == "Furniture01")
                        {
                            cTsChild.GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                        }
                        else
                        {
                            cTsChild.GetComponent<Renderer>().material.color = EditSculptureFurredCeiling.Instance.defGuiZaoNiColor;

                        }
                    }
                }
            }
        }

        EditSculptureFurredCeiling.Instance.create3DGObjSubTex(_croomProDto, _3DGObj, false);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createGuiZaoNiZaoXingQiangOrDiaoDing end");
    }

    /// <summary>
    /// Holds gUIDs of room products still being processed; CreateGuiZaoNiShangPin3DGobj removes
    /// each one after that instance is handled.
    /// </summary>
    public List<string> checkPointWallProList = new List<string>();

    /// <summary>
    /// Room products waiting for their product download; an entry is removed only once its object
    /// has been built and sized.
    /// </summary>
    [HideInInspector]
    public List<RoomProductDto> allWallGuiZaoNiChanPin = new List<RoomProductDto>();




    /// <summary>
    /// 创造龛柜预置体
    /// </summary>
    /// <returns></returns>
    public IEnumerator CreateGuiZaoNiShangPin3DGobj(Products proDto, string waitingGUID)
    {
        // A single call can build several instances, because every queued room product with a
        // matching productID is processed, with a frame yielded between steps. The cleanup at the
        // end runs even when proDto is null.
        ShareMethods.shareMethods.AddLogStrMessage("CreateGuiZaoNiShangPin3DGobj begin");
        var dict = new Dictionary<string, string>(waitingLoadDic);
        if (proDto != null)
        {
            double imgW = 1000;
            double imgH = 1000;
            // The 1000 defaults are overwritten through the out parameters; the resulting pixel
            // size later feeds the millimetre conversion.
            CSencesController.Instance.fnGetTextureWidthHeight(proDto.ID, out imgW, out imgH);
            if (ShareMethods.is3D)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);

            }
            // Iterates a copy, backwards, because matched entries are removed from the live list
            // inside the loop and the coroutine yields in between.
            var allWallGuiZaoNiChanPinTemp = new List<RoomProductDto>(allWallGuiZaoNiChanPin);
            for (int p = allWallGuiZaoNiChanPinTemp.Count - 1; p >= 0; p--)
            {
                RoomProductDto _roomProDto = allWallGuiZaoNiChanPinTemp[p];
                if (_roomProDto.productID == proDto.ID)
                {
                    var key = _roomProDto.gUID;
                    float angle = (float)_roomProDto.angle;
                    // 移除流程key
                    ShareMethods.shareMethods.AddLogStrMessage("CreateGuiZaoNiShangPin3DGobj _roomProDto!=null");
                    // The waiting entry is cleared whether or not the instance is deleted;
                    // Dictionary.Remove simply returns false for a missing key.
                    waitingLoadDic.Remove(key);

                    // Turns the existing boxes green through the AfterDownloaded extension; the
                    // boxes stay registered until destroyed below.
                    if (_2DLoadingBoxDic.ContainsKey(key))
                    {
                        _2DLoadingBoxDic[key].AfterDownloaded();
                      
                    }

                    if (_3DLoadingBoxDic.ContainsKey(key))
                    {

                        _3DLoadingBoxDic[key].AfterDownloaded();
                    }

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiShangPin3DGobj key = " + key);

                    // A deleted instance destroys its boxes and builds nothing; it is not removed
                    // from allWallGuiZaoNiChanPin, so a later call for the same product meets it
                    // again.
                    if (_roomProDto.DeleteStatus == 1)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("CreateGuiZaoNiShangPin3DGobj _roomProDto.DeleteStatus == 1");
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiShangPin3DGobj Destroy 111 key = " + key);

                        _2DLoadingBoxDic.Destroy(key);
                        _3DLoadingBoxDic.Destroy(key);
                        loadingBoxs.Destroy(key);

                    }
                    else
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create ! isSolrirel");
                        Vector3 tRelatedPos = new Vector3(0, 0, 0);

                        if (proDto != null && proDto.ModelList != null && proDto.ModelList.Count > 0)
                        {
                            string bundlePath = proDto.ModelList[0].U3DFileUrl;
                        }

                        RoomWallDto currenWall = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);

                        // The prefab must have a first child that contains descendants named
                        // Furniture_XNT and Furniture01; the root, that child and Furniture_XNT
                        // all get the default 3D layer and the "Furniture" tag.
                        GameObject _3DGObj = Instantiate(GlobalObject.GuiZaoNiSuCai) as GameObject;

                        _3DGObj.setModel3DDefaultLayer(true);

                        var mxxxm = _3DGObj.transform.GetChild(0).gameObject;

                        var Furniture_XNT = ShareMethods.GetSubGameObjectBySubName(mxxxm, "Furniture_XNT");

                        _3DGObj.tag = "Furniture";
                        mxxxm.setModel3DDefaultLayer(true);
                        mxxxm.tag = "Furniture";
                        Furniture_XNT.setModel3DDefaultLayer(true);
                        Furniture_XNT.tag = "Furniture";
                        if (_3DGObj != null)
                        {
                            ShareMethods.ModificationObjCollider(mxxxm, proDto.isMiniVersion);
                            // Sizing and removal from the pending list happen only when a
                            // FurnitureInfo3D is found under Furniture_XNT.
                            FurnitureInfo3D fi3d = Furniture_XNT.GetComponentInChildren<FurnitureInfo3D>();
                            if (fi3d != null)
                            {
                                fi3d.myType = 0;
                                fi3d.myProGUID = _roomProDto.gUID;
                                fi3d.myProSort = proDto.proSort;
                                fi3d.furniture = _3DGObj;
                                fi3d.dtoParms = proDto;
                                fi3d.GetMyProductDto();

                                int width = 1;
                                int high = 1;
                                // Converts the texture's pixel size to millimetres and stores it
                                // as "width_1000_high"; for example, width 600 and high 300 give
                                // "600_1000_300".
                                ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(null, (int)imgW, (int)imgH, 2800, out width, out high);
                                _roomProDto.originalSize = width.ToString() + "_" + 1000.ToString() + "_" + high.ToString();
                                allWallGuiZaoNiChanPin.Remove(_roomProDto);
                                string[] originalArr = _roomProDto.originalSize.Split('_');
                                string[] realSizeArr = _roomProDto.realSize.Split('_');
                                float widthMM = 0;
                                float hightMM = 0;
                                float thickMM = 0;
                                // A three-part realSize wins over the texture size:
                                // "1200_2400_300" becomes a scale of (1.2, 2.4, 0.3). Otherwise
                                // the texture width and height become x and z, with y fixed at 1
                                // metre.
                                if (realSizeArr.Length == 3)
                                {
                                    float.TryParse(realSizeArr[0], out widthMM);
                                    float.TryParse(realSizeArr[1], out hightMM);
                                    float.TryParse(realSizeArr[2], out thickMM);
                                }
                                else
                                {
                                    widthMM = width;
                                    hightMM = 1000.0f;
                                    thickMM = high; ;
                                }
                                float x_toM = (widthMM / 1000f);
                                float y_toM = (hightMM / 1000f);
                                float z_toM = (thickMM / 1000f);

                                var furnitureSingle = ShareMethods.GetSubGameObjectBySubName(_3DGObj.transform.GetChild(0).gameObject, "Furniture01");
                                // The size goes onto Furniture01 and Furniture_XNT while the root
                                // keeps unit scale, so later placement and rotation of the root
                                // are unaffected by size.
                                furnitureSingle.transform.localScale = new Vector3(x_toM, y_toM, z_toM);
                                Furniture_XNT.transform.localScale = new Vector3(x_toM, y_toM, z_toM);

                                _3DGObj.transform.localScale = new Vector3(1, 1, 1);
                                if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5 && currenWall != null)
                                {
                                    fi3d.parentWall = ShareMethods.GetWallGObj(currenWall);
                                }
                            }

                            _3DGObj.name = _roomProDto.gUID + "_3D";
                            yield return 0;

                            float x1 = 0f;
                            float y1 = 0f;
                            // coordinate holds "x_y" in stored units; dividing by exceptNum gives
                            // scene units, the second value goes on the z axis, and marginFloor
                            // sets the height the same way.
                            float.TryParse(_roomProDto.coordinate.Split('_')[0], out x1);
                            float.TryParse(_roomProDto.coordinate.Split('_')[1], out y1);
                            float x2 = x1 / ShareMethods.exceptNum;
                            float y2 = y1 / ShareMethods.exceptNum;

                            _3DGObj.transform.localPosition = new Vector3(x2, 0.0f, y2);
                            _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x,
                                (float)(_roomProDto.marginFloor) / ShareMethods.exceptNum, _3DGObj.transform.localPosition.z);
                            // Translate works in the object's own space, moving it 0.005 units
                            // along its local forward axis. The shifted position is then written
                            // back into coordinate, so the stored value includes this offset.
                            _3DGObj.transform.Translate(Vector3.forward * 0.005f);

                            _roomProDto.coordinate = (_3DGObj.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" +
                                                     (_3DGObj.transform.localPosition.z * ShareMethods.exceptNum).ToString();

                            Set3DGObjPointAndRotation(proDto, _roomProDto, _3DGObj, false);

                            //顽固的要命的90度偏差，我是没办法了，傻逼一样写死算了
                            if (proDto.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
                            {
                                // For this sort, the inner child's local rotation is zeroed after
                                // Set3DGObjPointAndRotation, leaving only the root's rotation in
                                // effect.
                                float childOne = (float)_roomProDto.GuiZaoNiAngel;
                                _3DGObj.transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 0);
                            }

                            // Setting Transform.parent keeps the world position, so the position
                            // set while the object had no parent survives; localPosition becomes
                            // relative to furniturePanel.
                            _3DGObj.transform.parent = GlobalObject.furniturePanel.transform;
                            // For this sort, Furniture01 is renamed FurnitureDefault, and a mesh
                            // and sub-textures are built from the wall data, which is looked up
                            // again by wallGUID.
                            if (proDto.proSort == ProduceSortList.defaultGuiZaoNiChanPin)
                            {
                                ShareMethods.GetSubGameObjectBySubName(_3DGObj.transform.GetChild(0).gameObject, "Furniture01").name = "FurnitureDefault";

                                currenWall = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);

                                ShareMethods.shareMethods.createGuiZaoNiShangPinMesh(currenWall, _roomProDto, _3DGObj, false);

                                EditSculptureFurredCeiling.Instance.CreateGuiZaoNiShangPinSubTex(proDto, _roomProDto);
                                EditSculptureFurredCeiling.Instance.create3DGObjSubTex(_roomProDto, _3DGObj, true);
                            }

                            // Runs the texture download as a separate coroutine on this component.
                            // Only the 3D box and the registry entry are destroyed here; the 2D
                            // box, already turned green, is left in place.
                            StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(_3DGObj,  proDto));
                            ShareMethods.shareMethods.AddLogStrMessage("CreateGuiZaoNiShangPin3DGobj Destroy 222 key = " + key);

                            _3DLoadingBoxDic.Destroy(key);
                            loadingBoxs.Destroy(key);
                        }
                        // Runs for deleted and created instances alike, refreshing layers for
                        // everything on that wall.
                        ShareMethods.shareMethods.setGuiZaoNiLayerByWallGUID(_roomProDto.wallGUID);
                    }

                    yield return 0;
                    // Runs a frame after the instance is handled, so the gUID stays in
                    // checkPointWallProList until then.
                    if (checkPointWallProList.Contains(_roomProDto.gUID))
                    {
                        checkPointWallProList.Remove(_roomProDto.gUID);
                    }
                }

            }


        }
        yield return 0;
        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj end");

        // Runs once after every match has been handled.
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }



}
