/*
 * Turns light records into lights in the scene, and manages the placeholder boxes that stand in
 * for furniture groups while their downloads finish. CreateLightByLightDto either builds a new
 * LightDto from a drop request (screen point plus light type) or takes an existing one. It
 * instantiates a prefab chosen by the type string, positions it, and parents it under
 * GlobalObject.lightsParent; type "204" instead attaches to a door, window or hole and calls
 * itself again with the record it built. CreateDragZuHe puts a 2D box, and for 3D drops a 3D box
 * too, into _2DLoadingBoxDic, _3DLoadingBoxDic and waitingLoadDic under a fresh GUID name, and
 * records the group GUID in loadingBoxs. groupDownloadCreateGobj and groupDownloadCreateQuickObj
 * later find those boxes by group GUID, read their position, call CreateFavoritesGroup and clear
 * the entries. ChangeGroupDownloadProIDs removes a finished product id from each group's pending
 * list and reports any group whose list becomes empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using System.Linq;
using System.Runtime.InteropServices;
using Ionic.Zip;

/// <summary>
/// 下载资源 并解析
/// </summary>
public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// 当前下载的组合中的某个单品的国际化得的名称，具体的user3D里获取
    /// </summary>
    [HideInInspector]
    public string currentChooseBox;

    /// <summary>
    /// 组合详情界面的临时使用
    /// </summary>
    public GameObject _tempGobj;

    /// <summary>
    /// 组合详情界面的临时使用
    /// </summary>
    Products tempProDto;
    /// <summary>
    /// Singleton reference assigned in Awake; the last instance to wake is the one other code
    /// reaches.
    /// </summary>
    public static DownloadAndCreateAssect downloadAndCreateAssect;
    /// <summary>
    /// Set to true by CreateZuHeLoadingBoxIn3D; nothing shown here sets it back to false.
    /// </summary>
    [HideInInspector]
    public bool isCreat3DZuHe;
    public string hitWallMeshName;

    /// <summary>
    /// Publishes the instance and creates an empty root GameObject for _tempGobj, so both exist
    /// before other scripts call in.
    /// </summary>
    private void Awake()
    {
        downloadAndCreateAssect = this;
      _tempGobj = new GameObject();
    }

    /// <summary>
    /// 新建或者修改灯光模式
    /// </summary>
    [HideInInspector]
    public bool isNewAndProgram;

    /// <summary>
    /// Two call shapes are expected: a drop request (addLightDto set, createLightDto null) creates
    /// and registers a new record, while (null, record) only rebuilds the scene object for an
    /// existing record. Any other combination, such as both null or both set with a type other than
    /// "204", ends at the _lightDto null check without creating anything.
    /// </summary>
    public void CreateLightByLightDto(AddLightDto addLightDto, LightDto createLightDto = null)
    {
        // May be null when no room is selected; then, in 2D mode, new records are added to no
        // list.
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        // 判断灯光是否为空
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            // The list is created here so that the Add calls further down cannot meet a null list;
            // in modes other than HomeMode and Mode_2DOperation neither list is prepared and
            // nothing is added.
            if (ShareMethods.currentProgramData.addLightList == null)
            {
                ShareMethods.currentProgramData.addLightList = new List<LightDto>();
            }
        }
        else if (roomDto != null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.Mode_2DOperation)
        {
            if (roomDto == null)
                return;
            if (roomDto.addLightList == null)
            {
                roomDto.addLightList = new List<LightDto>();
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 1");

        // Type "204" is only allowed on an opening: the dropped point must hit a door, window or
        // hole, and the record is built from that opening's transform and real size.
        if (addLightDto != null && addLightDto.LightType == "204") // 窗帘灯光
        {
            // pos is "x_y" in screen coordinates, for example "320_480" gives (320, 480); with
            // fewer than two parts the point stays (0, 0). float.Parse throws on text that is not
            // a number.
            string[] arr = addLightDto.pos.Split('_');
            Vector2 poi = Vector2.zero;
            if (arr.Length >= 2)
            {
                poi.x = float.Parse(arr[0]);
                poi.y = float.Parse(arr[1]);
            }
            // On iOS the incoming point is converted with to3DPoint before the ray is built.
            if (ShareMethods.CheckPlatformIsiOS())
            {
                poi = ShareMethods.to3DPoint(poi);
            }
            RaycastHit[] hits;
            // Ray of length 100 from camera3D; RaycastAll does not sort its hits, so the first
            // match in array order is used, which need not be the nearest one.
            hits = Physics.RaycastAll(ShareMethods.EvnorenScreenPointToRay(poi, GlobalObject.camera3D), 100);
            bool isUseMorenghu = false;

            GameObject winDoorHoleObj = null;
            if (hits.Length > 0)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].collider.CompareTag("Furniture"))
                    {
                        FurnitureInfo3D furnitureInfo = hits[i].transform.gameObject.GetComponent<FurnitureInfo3D>();
                        // Only furniture whose FurnitureInfo3D has myType above zero qualifies;
                        // the branches below read a size only for myType 1, 2 and 3.
                        if (furnitureInfo != null && furnitureInfo.myType > 0)
                        {
                            isUseMorenghu = true;
                            winDoorHoleObj = hits[i].transform.gameObject;
                            break;
                        }
                    }
                }
            }

            // No qualifying opening was hit: the user is told to place the light on a door or
            // window, and no record is created.
            if (!isUseMorenghu)
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 2");
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请添加到门窗上.");
                return;
            }
            else
            {
                if (isUseMorenghu)
                {
                    if (winDoorHoleObj != null && winDoorHoleObj.transform.parent != null)
                    {

                        if (winDoorHoleObj.transform.parent.parent != null)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 3");

                            // The hit object's grandparent supplies the angle and position of the
                            // new light.
                            GameObject parentObj = winDoorHoleObj.transform.parent.parent.gameObject;

                            GameObject tempParentObj = null;
                            if (parentObj != null)
                            {
                                // The grandparent is detached for the moment so that its local
                                // position and rotation equal world values; it is reattached under
                                // tempParentObj once the record is built.
                                if (parentObj.transform.parent != null)
                                {
                                    tempParentObj = parentObj.transform.parent.gameObject;
                                    parentObj.transform.parent = null;
                                }
                            }

                            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 4");
                            if (parentObj != null)
                            {
                                FurnitureInfo3D tempWin = winDoorHoleObj.transform.gameObject.GetComponent<FurnitureInfo3D>();
                                string[] tempSize = null;
                                string tempGUID = null;
                                // realSize comes from the DTO that matches myType (1, 2 or 3), and
                                // its GUID becomes the light's productGUID, linking the light to
                                // that opening.
                                if (tempWin != null && tempWin.myType == 1 && tempWin.GetMyDoorDto() != null)
                                {
                                    tempSize = tempWin.GetMyDoorDto().realSize.Split('_');
                                    tempGUID = tempWin.GetMyDoorDto().gUID;
                                }
                                else if (tempWin != null && tempWin.myType == 2 && tempWin.GetMyWinDto() != null)
                                {
                                    tempSize = tempWin.GetMyWinDto().realSize.Split('_');
                                    tempGUID = tempWin.GetMyWinDto().gUID;
                                }
                                else if (tempWin != null && tempWin.myType == 3 && tempWin.GetMyHoleDto() != null)
                                {
                                    tempSize = tempWin.GetMyHoleDto().realSize.Split('_');
                                    tempGUID = tempWin.GetMyHoleDto().gUID;
                                }
                                if (tempSize != null)
                                {
                                    // 1000 is used for both sides unless realSize splits into
                                    // exactly three parts; for example "1200_240_1500" gives
                                    // xValue 1200 and yValue 1500, so size is "1200_1500".
                                    float xValue = 1000;
                                    float yValue = 1000;
                                    if (tempSize.Length == 3)
                                    {
                                        xValue = float.Parse(tempSize[0]);
                                        yValue = float.Parse(tempSize[2]);
                                    }
                                    LightDto _lightDto = ShareMethods.createDefaultWindowLight(90);
                                    _lightDto.productGUID = tempGUID;
                                    // Turns the light to face the other way from the opening, for
                                    // example a parent y rotation of 90 gives an angle of 270.
                                    _lightDto.angle = parentObj.transform.localRotation.eulerAngles.y + 180;
                                    _lightDto.size = xValue + "_" + yValue;
                                    // Stored coordinates are local x and z multiplied by
                                    // exceptNum, the same form that the placement code below
                                    // divides back out.
                                    _lightDto.coordinate = parentObj.transform.localPosition.x * ShareMethods.exceptNum + "_" +
                                    parentObj.transform.localPosition.z * ShareMethods.exceptNum;
                                    // Height is measured to the light's centre: the parent's
                                    // scaled height plus half of yValue, so a parent at y = 0 with
                                    // yValue 1500 gives 750.
                                    _lightDto.marginFloor = parentObj.transform.localPosition.y * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale + yValue / 2;

                                    if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                                    {
                                        ShareMethods.currentProgramData.addLightList.Add(_lightDto);
                                    }
                                    else if (roomDto != null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.Mode_2DOperation)
                                    {
                                        roomDto.addLightList.Add(_lightDto);
                                    }
                                    // The default JSON is saved here because the recursive call
                                    // passes a record, which makes isFirstCreate false there, and
                                    // that call only instantiates the object from the stored
                                    // coordinate and marginFloor.
                                    _lightDto.saveDefJsonStr();
                                    CreateLightByLightDto(null, _lightDto);
                                }
                                // Restores the grandparent's original parent after the record is
                                // built.
                                if (tempParentObj != null)
                                {
                                    parentObj.transform.parent = tempParentObj.transform;
                                }
                            }
                        }
                    }
                }
            }
            
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 5");
            // True only when a new record is built from a drop request; it controls default size
            // and height, raycast placement and saveDefJsonStr.
            bool isFirstCreate = false;
            LightDto _lightDto = null;
            if (addLightDto != null && createLightDto == null)
            {
                isFirstCreate = true;
                _lightDto = new LightDto();
                // The new GUID also becomes the GameObject's name, which links the scene object to
                // its record.
                _lightDto.GUID = Guid.NewGuid().ToString();
                _lightDto.lightType = addLightDto.LightType;
                _lightDto.brightness = addLightDto.brightness;
                _lightDto.color = addLightDto.color;
                _lightDto.intensityType = addLightDto.intensityType;
                _lightDto.angle = 0;
                if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                {
                    ShareMethods.currentProgramData.addLightList.Add(_lightDto);
                }
                else if (roomDto != null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.Mode_2DOperation)
                {
                    roomDto.addLightList.Add(_lightDto);
                }
            }
            else if (addLightDto == null && createLightDto != null)
            {
                _lightDto = createLightDto;
            }

            if (_lightDto == null)
                return;
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 6");
            GameObject lightGObj = null;
            // Room height in stored units (houseHeight × exceptNum × furnitureScale), used for the
            // default heights of types 201 to 203, for example 10 below it for 201, 510 below for
            // 202 and 1010 below for 203.
            float roomHeight = (float)ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale;
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 6 aaa lightDto.lightType = " + _lightDto.lightType);
            // Picks the prefab by type string: 101 to 107 map to sheDeng1 to sheDeng7, and 111 to
            // 118 and any unknown type reuse sheDeng1. 201 and 202 use mianGuang and 203 uses
            // qiuGuang. Defaults are written only on first creation, so existing records keep
            // their stored height and size.
            switch (_lightDto.lightType)
            {
                case "101":
                    lightGObj = GameObject.Instantiate(GlobalObject.sheDeng1);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = 2600;
                        _lightDto.size = "500_500";
                    }
                    break;
                case "102":
                    lightGObj = GameObject.Instantiate(GlobalObject.sheDeng2);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = 2600;
                        _lightDto.size = "500_500";
                    }
                    break;
                case "103":
                    lightGObj = GameObject.Instantiate(GlobalObject.sheDeng3);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = 2600;
                        _lightDto.size = "500_500";
                    }
                    break;
                case "104":
                    lightGObj = GameObject.Instantiate(GlobalObject.sheDeng4);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = 2600;
                        _lightDto.size = "500_500";
                    }
                    break;
                case "105":
                    lightGObj = GameObject.Instantiate(GlobalObject.sheDeng5);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = 2600;
                        _lightDto.size = "500_500";
                    }
                    break;
                case "106":
                    lightGObj = GameObject.Instantiate(GlobalObject.sheDeng6);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = 2600;
                        _lightDto.size = "500_500";
                    }
                    break;
                case "107":
                    lightGObj = GameObject.Instantiate(GlobalObject.sheDeng7);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = 2600;
                        _lightDto.size = "500_500";
                    }
                    break;
                case "111":
                    lightGObj = GameObject.Instantiate(GlobalObject.sheDeng1);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = 2600;
                        _lightDto.size = "500_500";
                    }
                    break;
                case "112":
                    lightGObj = GameObject.Instantiate(GlobalObject.sheDeng1);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = 2600;
                        _lightDto.size = "500_500";
                    }
                    break;
                case "113":
                    lightGObj = GameObject.Instantiate(GlobalObject.sheDeng1);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = 2600;
                        _lightDto.size = "500_500";
                    }
                    break;
                case "114":
                    lightGObj = GameObject.Instantiate(GlobalObject.sheDeng1);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = 2600;
                        _lightDto.size = "500_500";
                    }
                    break;
                case "115":
                    lightGObj = GameObject.Instantiate(GlobalObject.sheDeng1);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = 2600;
                        _lightDto.size = "500_500";
                    }
                    break;
                case "116":
                    lightGObj = GameObject.Instantiate(GlobalObject.sheDeng1);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = 2600;
                        _lightDto.size = "500_500";
                    }
                    break;
                case "117":
                    lightGObj = GameObject.Instantiate(GlobalObject.sheDeng1);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = 2600;
                        _lightDto.size = "500_500";
                    }
                    break;
                case "118":
                    lightGObj = GameObject.Instantiate(GlobalObject.sheDeng1);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = 2600;
                        _lightDto.size = "500_500";
                    }
                    break;
                case "201":
                    lightGObj = GameObject.Instantiate(GlobalObject.mianGuang);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = roomHeight - 10;
                        _lightDto.size = "1000_1000";
                    }
                    break;
                case "202":
                    lightGObj = GameObject.Instantiate(GlobalObject.mianGuang);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = roomHeight - 500 - 10;
                        _lightDto.size = "1000_1000";
                        // Type 202 is also tilted 90 degrees about X; the angle is applied to the
                        // child transform further down.
                        _lightDto.angleX = 90;
                    }
                    break;
                case "203":
                    lightGObj = GameObject.Instantiate(GlobalObject.qiuGuang);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = roomHeight - 1010;
                        _lightDto.size = "1000_1000";
                    }
                    break;
                default:
                    lightGObj = GameObject.Instantiate(GlobalObject.sheDeng1);
                    if (isFirstCreate)
                    {
                        _lightDto.marginFloor = 2600;
                        _lightDto.size = "500_500";
                    }
                    break;

            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 6 bbbb");
            // The name is the record GUID, so the record and the scene object can be matched
            // later.
            lightGObj.name = _lightDto.GUID;
            lightGObj.transform.localScale = new Vector3(1, 1, 1);
            lightGObj.tag = "MyLightTag";
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 7");
            // A new light is placed where the drop ray first meets a light range, ceiling or wall.
            if (isFirstCreate)
            {
                
                string[] arr = addLightDto.pos.Split('_');
                Vector2 poi = Vector2.zero;
                if (arr.Length >= 2)
                {
                    poi.x = float.Parse(arr[0]);
                    poi.y = float.Parse(arr[1]);
                }
                if (ShareMethods.CheckPlatformIsiOS())
                {
                    poi = ShareMethods.to3DPoint(poi);
                }
                RaycastHit[] hits;
                hits = Physics.RaycastAll(ShareMethods.EvnorenScreenPointToRay(poi, GlobalObject.camera3D), 100);
                bool lightshow = false;
                if (hits.Length > 0)
                {
                    for (int i = 0; i < hits.Length; i++)
                    {
                        // The first hit with one of these tags in array order decides the
                        // position.
                        if (hits[i].collider.CompareTag("LightRange") || hits[i].collider.CompareTag("Celling")
                        || hits[i].collider.CompareTag("Wall")
                            )
                        {
                            lightshow = true;
                            // The object was instantiated without a parent, so its local values
                            // equal world values here. Y is set to 0 so that only marginFloor
                            // decides the height later.
                            lightGObj.transform.position = hits[i].point;
                            lightGObj.transform.localPosition = new Vector3(lightGObj.transform.localPosition.x, 0, lightGObj.transform.localPosition.z);
                            // Saved as scaled x and z, for example local (1.5, 0, 2) with
                            // exceptNum e gives "1.5e_2e".
                            _lightDto.coordinate = lightGObj.transform.localPosition.x * ShareMethods.exceptNum + "_" +
                         lightGObj.transform.localPosition.z * ShareMethods.exceptNum;
                            break;
                        }
                    }
                }
                // If nothing qualifying was hit, the light falls back to the light range object's
                // position.
                if (!lightshow)
                {
                    _lightDto.coordinate = GlobalObject.lightRange.transform.localPosition.x * ShareMethods.exceptNum + "_" +
                   GlobalObject.lightRange.transform.localPosition.z * ShareMethods.exceptNum;
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 8");
            //处理特殊的灯光大小
            if (_lightDto.lightType == "201" || _lightDto.lightType == "202" || _lightDto.lightType == "203")
            {
                // For 201 to 203, size "w_h" is divided by 1000 to scale child 0; for example
                // "1000_1000" gives (1, 1, 1) and "2000_500" gives (2, 1, 0.5). With fewer than
                // two parts the scale stays 1.
                string[] tempSizeArr = _lightDto.size.Split('_');
                float tempXNum = 1;
                float tempYNum = 1;
                if (tempSizeArr.Length >= 2)
                {
                    tempXNum = float.Parse(tempSizeArr[0]) / 1000;
                    tempYNum = float.Parse(tempSizeArr[1]) / 1000;
                }

                if (lightGObj.transform.GetChild(0) != null)
                {
                    lightGObj.transform.GetChild(0).localScale = new Vector3(tempXNum, 1, tempYNum);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 8 aa");
            // Records with no coordinate are placed at the light range position and get that
            // coordinate saved.
            if (String.IsNullOrEmpty(_lightDto.coordinate))
            {
                _lightDto.coordinate = GlobalObject.lightRange.transform.localPosition.x * ShareMethods.exceptNum + "_" +
                GlobalObject.lightRange.transform.localPosition.z * ShareMethods.exceptNum;
            }
            string[] cordinateArr = _lightDto.coordinate.Split('_');
            // Converts the stored height back to scene units, the reverse of the roomHeight
            // formula; a 201 light's local y is therefore houseHeight − 10 / (exceptNum ×
            // furnitureScale).
            float marginFloor = (float)_lightDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            // With two or more parts, x and z are divided by exceptNum. Otherwise the coordinate
            // is reset to the light range, and its unscaled local x and z are used directly.
            if (cordinateArr.Length >= 2)
            {
                lightGObj.transform.localPosition = new Vector3(float.Parse(cordinateArr[0]) / ShareMethods.exceptNum, marginFloor,
                    float.Parse(cordinateArr[1]) / ShareMethods.exceptNum);
            }
            else
            {
                _lightDto.coordinate = GlobalObject.lightRange.transform.localPosition.x * ShareMethods.exceptNum + "_" +
                       GlobalObject.lightRange.transform.localPosition.z * ShareMethods.exceptNum;
                lightGObj.transform.localPosition = new Vector3(GlobalObject.lightRange.transform.localPosition.x,
                    marginFloor, GlobalObject.lightRange.transform.localPosition.z );
            }

            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 8 bb");
            // Assigning transform.parent keeps the world position, so the position set above is
            // treated as world space when it is reparented under lightsParent.
            lightGObj.transform.parent = GlobalObject.lightsParent.transform;
            // The rotation goes onto child 0 rather than the root, so the root's position and the
            // light's orientation stay independent.
            lightGObj.transform.GetChild(0).localRotation = Quaternion.Euler(
             new Vector3((float)_lightDto.angleX, (float)_lightDto.angle, (float)_lightDto.angleZ)
            );


            // Only new records save their default JSON here; window lights saved theirs before the
            // recursive call.
            if (isFirstCreate)
            {
                _lightDto.saveDefJsonStr();
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 9");
    }

    /// <summary>
    /// Iterates over a copy of groupDownloadProIDs so that keys can be removed and re-added during
    /// the loop. The lists are shared with the original, so Remove shrinks the stored list.
    /// Example: {"g1": ["a", "b"]}; the call with "a" leaves g1 = ["b"], and the later call with
    /// "b" empties the list, drops g1 and reports g1 as fully downloaded. An id listed in several
    /// groups is removed from each of them.
    /// </summary>
    public void ChangeGroupDownloadProIDs(string proID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateLightByLightDto start id=" + proID);
        Dictionary<string, List<string>> _temp = new Dictionary<string, List<string>>(groupDownloadProIDs);
        foreach (string key in _temp.Keys)
        {
            List<string> proIDs = _temp[key];
            if (proIDs.Contains(proID))
            {
                proIDs.Remove(proID);
                groupDownloadProIDs.Remove(key);
                // The key has already been removed, so an emptied group is only reported; a group
                // that still has ids is added back with its shorter list.
                if (proIDs.Count == 0)
                {
                    //全部下载成功
                    CSencesController.Instance.fnGroupDownloadedUpdateByGroupGUID(key);
                }
                else if (!groupDownloadProIDs.ContainsKey(key))
                {
                    groupDownloadProIDs.Add(key, proIDs);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateLightByLightDto end");
    }

    /// <summary>
    /// 拖放加载中的box的时侯调用先创建加载中的box
    /// </summary>
    public void CreateDragZuHe(string zuheGUID, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        // A drop that hit no object is rejected through fnDragProDontAdd(true) and creates no box;
        // otherwise the rejection flag is cleared before the box is built.
        ShareMethods.shareMethods.AddLogStrMessage("CreateDragZuHe zuheGUID = " + zuheGUID + " curHitObj = " + curHitObj);
        if (curHitObj == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        else
        {
            CSencesController.Instance.fnDragProDontAdd(false);
        }
        if (is3D)
        {
            CreateZuHeLoadingBoxIn3D(zuheGUID, curHitPoint);
        }
        else
        {
            CreateZuHeLoadingBoxIn2D(zuheGUID, curHitPoint);
        }
    }

    /// <summary>
    /// 创建组合的时候，生成组合预设的框的时侯，2d框的时候
    /// </summary>
    /// <param name="zuheGUID"></param>
    private void CreateZuHeLoadingBoxIn2D(string zuheGUID, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateZuHeLoadingBoxIn2D zuheGUID = " + zuheGUID);
        GameObject gobj2D = null;
        // The box is a child of houseParent built from the ga2DBox prefab, and the 2D layer is set
        // on its first child.
        gobj2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        Model3DLayer.set2DGObjLayer(gobj2D.transform.GetChild(0).gameObject);
        // The box takes the world hit point, then its local z is forced to default2DZNum so that
        // it sits on the 2D drawing plane.
        gobj2D.transform.position = curHitPoint;
        gobj2D.transform.localPosition = new Vector3(gobj2D.transform.localPosition.x, gobj2D.transform.localPosition.y, ShareMethods.default2DZNum);
        gobj2D.transform.eulerAngles = new Vector3(-90, -90, -90);
        gobj2D.transform.localScale = new Vector3(100, 5, 100);
        // The random name is the key shared by _2DLoadingBoxDic and waitingLoadDic, and
        // waitingLoadDic maps it to the group GUID. Each drop gets its own key, so several boxes
        // can wait for one group, while loadingBoxs holds the group only once.
        gobj2D.name = System.Guid.NewGuid().ToString();
        if (!_2DLoadingBoxDic.ContainsKey(gobj2D.name))
        {
            _2DLoadingBoxDic.Add(gobj2D.name, gobj2D);
        }
        if (!waitingLoadDic.ContainsKey(gobj2D.name))
        {
            waitingLoadDic.Add(gobj2D.name, zuheGUID);
        }

        // A unit-size collider lets the placeholder be hit by raycasts like a product.
        BoxCollider box = gobj2D.AddComponent<BoxCollider>();
        box.size = new Vector3(1, 1, 1);

        if (!loadingBoxs.ContainsKey(zuheGUID))
        {
            loadingBoxs.Add(zuheGUID, "zuhe");
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateZuHeLoadingBoxIn2D end");
    }

    /// <summary>
    /// 创建组合的时候，生成组合预设的框的时侯
    /// </summary>
    /// <param name="zuheGUID"></param>
    private void CreateZuHeLoadingBoxIn3D(string zuheGUID, Vector3 curHitPoint)
    {
        // Records that a 3D drop has happened.
        isCreat3DZuHe = true;
        ShareMethods.shareMethods.AddLogStrMessage("CreateZuHeLoadingBoxIn3D zuheGUID = " + zuheGUID);
        GameObject gobj2D = null;
        GameObject gobj3D = null;
        gobj2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        Model3DLayer.set2DGObjLayer(gobj2D.transform.GetChild(0).gameObject);
        // A 3D hit point becomes 2D plane units: x and z times exceptNum become local x and y, for
        // example hit (1.2, 0, 3.4) gives (1.2e, 3.4e, default2DZNum).
        gobj2D.transform.localPosition = new Vector3(curHitPoint.x * ShareMethods.exceptNum, curHitPoint.z * ShareMethods.exceptNum,
        ShareMethods.default2DZNum);
        gobj2D.transform.eulerAngles = new Vector3(-90, -90, -90);
        gobj2D.transform.localScale = new Vector3(100, 5, 100);
        gobj2D.name = System.Guid.NewGuid().ToString();

        // The 3D box is a copy of the 2D box placed at the world hit point with no parent, then
        // reset to unit scale.
        gobj3D = GameObject.Instantiate(gobj2D, curHitPoint, gobj2D.transform.rotation);

        gobj3D.transform.localScale = new Vector3(1, 1, 1);
        Vector3 oldeuler = gobj2D.transform.localEulerAngles;
        // Turns the copy by the 2D box's x and z angles and by the negated wall angle that
        // GetWallAngle returns for the 2D parent's name, then forces the X angle back to -90.
        gobj3D.transform.Rotate(oldeuler.x, -ShareMethods.GetWallAngle(null, gobj2D.transform.parent.name), oldeuler.z);
        gobj3D.transform.localEulerAngles = new Vector3(-90, gobj3D.transform.localEulerAngles.y, gobj3D.transform.localEulerAngles.z);
        // The "_3D" suffix only names the object; both box dictionaries still use the 2D name as
        // their key, so one key finds both boxes.
        gobj3D.name = gobj2D.name + "_3D";

        if (!_2DLoadingBoxDic.ContainsKey(gobj2D.name))
        {
            _2DLoadingBoxDic.Add(gobj2D.name, gobj2D);
        }
        if (!_3DLoadingBoxDic.ContainsKey(gobj2D.name))
        {
            _3DLoadingBoxDic.Add(gobj2D.name, gobj3D);
        }
        if (!waitingLoadDic.ContainsKey(gobj2D.name))
        {
            waitingLoadDic.Add(gobj2D.name, zuheGUID);
        }
        // Both boxes get unit colliders so that either view can hit the placeholder.
        BoxCollider box = gobj2D.AddComponent<BoxCollider>();
        box.size = new Vector3(1, 1, 1);
        BoxCollider box2 = gobj3D.AddComponent<BoxCollider>();
        box2.size = new Vector3(1, 1, 1);

        if (!loadingBoxs.ContainsKey(zuheGUID))
        {
            loadingBoxs.Add(zuheGUID, "zuhe");
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateZuHeLoadingBoxIn3D end");
    }

    /// <summary>
    /// 一键创建组合的时候，播放组合动画2d在组合预设的框下载完毕后把2d组合信息放入各种缓存
    /// </summary>
    /// <param name="zuheGUID"></param>
    public void groupDownloadCreateGobj(string zuheGUID)
    {
        // If the group data is missing or has neither sub-groups nor products, only the first box
        // waiting for this group is removed along with its loadingBoxs entry, and nothing is
        // created.
        FavoritesGroup _favoritesGroupData = CSencesController.Instance.fnFavoritesGroupData(zuheGUID);
        ShareMethods.shareMethods.AddLogStrMessage("groupDownloadCreateGobj begin zuheGUID = " + zuheGUID);
        if (_favoritesGroupData == null || (_favoritesGroupData.groupList.Count == 0 && _favoritesGroupData.groupProList.Count == 0))
        {
            ShareMethods.shareMethods.AddLogStrMessage("_favoritesGroupData.groupList = 0 _favoritesGroupData.groupProList = 0");
            if (waitingLoadDic.ContainsValue(zuheGUID))
            {
                foreach (string key in waitingLoadDic.Keys)
                {
                    if (waitingLoadDic[key] == zuheGUID)
                    {
                        waitingLoadDic.Remove(key);
                        _2DLoadingBoxDic.Destroy(key);
                        _3DLoadingBoxDic.Destroy(key);
                        break;
                    }
                }
            }
            if (loadingBoxs.ContainsKey(zuheGUID))
            {
                loadingBoxs.Remove(zuheGUID);
            }
            return;
        }
        // Loops over a copy, so entries can be removed from waitingLoadDic while every box waiting
        // on this group is handled.
        Dictionary<string, string> _temp = new Dictionary<string, string>(waitingLoadDic);
        foreach (string key in _temp.Keys)
        {
            if (_temp[key] == zuheGUID)
            {
                waitingLoadDic.Remove(key);
                GameObject gobj2D = null;
                GameObject gobj3D = null;
                // AfterDownload runs on each box before its position is read.
                if (_2DLoadingBoxDic.ContainsKey(key))
                {
                    gobj2D = _2DLoadingBoxDic[key];
                    _2DLoadingBoxDic.AfterDownload(key);
                }
                if (_3DLoadingBoxDic.ContainsKey(key))
                {
                    gobj3D = _3DLoadingBoxDic[key];
                    _3DLoadingBoxDic.AfterDownload(key);
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("groupDownloadCreateGobj key = " + key);
                // The 2D box's local x and y are already in plane units and are preferred;
                // otherwise the 3D box's local x and z are scaled by exceptNum into the same
                // units.
                Vector2 groupPos = new Vector2();
                if (gobj2D != null)
                {
                    groupPos = new Vector2(gobj2D.transform.localPosition.x, gobj2D.transform.localPosition.y);
                }
                else if (gobj3D != null)
                {
                    groupPos = new Vector2(gobj3D.transform.localPosition.x * ShareMethods.exceptNum, gobj3D.transform.localPosition.z * ShareMethods.exceptNum);
                }
                // The 3D flag passed to CreateFavoritesGroup is set exactly when a 3D box exists,
                // meaning the drop came from the 3D path.
                if (gobj3D != null)
                {
                    CreateFavoritesGroup(_favoritesGroupData, groupPos, true, zuheGUID);
                }
                else
                {
                    CreateFavoritesGroup(_favoritesGroupData, groupPos, false, zuheGUID);
                }
                // The box and loading entries are cleared only after the group has been created
                // from their position.
                _2DLoadingBoxDic.Destroy(key);
                _3DLoadingBoxDic.Destroy(key);
                loadingBoxs.Destroy(zuheGUID);
            }
        }
    }
    /// <summary>
    /// 一键创建组合的时候，播放组合动画2d在组合预设的框下载完毕后把2d组合信息放入各种缓存
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void groupDownloadCreateQuickObj(string jsonvalue)
    {
        // Reads the group from JSON, not from CSencesController. Its key is the GUID of the first
        // groupList entry whose Level is 1, and that key is matched against waitingLoadDic values;
        // the flow is otherwise the same as groupDownloadCreateGobj.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("groupDownloadCreateQuickObj start json =" + jsonvalue);
        FavoritesGroup _favoritesGroupData = JsonConvert.DeserializeObject<FavoritesGroup>(jsonvalue);
        HouseGroupProduct quickGroupData = null;
        foreach (HouseGroupProduct houseGroupProduct in _favoritesGroupData.groupList)
        {
            if (houseGroupProduct.Level == 1)
            {
                quickGroupData = houseGroupProduct;
                break;
            }
        }
        // A copy is used again so that entries can be removed from waitingLoadDic inside the loop.
        Dictionary<string, string> _temp = new Dictionary<string, string>(waitingLoadDic);
        foreach (string key in _temp.Keys)
        {
            if (_temp[key] == quickGroupData.GUID)
            {
                waitingLoadDic.Remove(key);
                GameObject gobj2D = null;
                GameObject gobj3D = null;
                if (_2DLoadingBoxDic.ContainsKey(key))
                {
                    gobj2D = _2DLoadingBoxDic[key];
                    // AfterDownloaded is called on the box objects themselves rather than through
                    // the dictionaries.
                    gobj2D.AfterDownloaded();
                }
                if (_3DLoadingBoxDic.ContainsKey(key))
                {
                    gobj3D = _3DLoadingBoxDic[key];
                    gobj3D.AfterDownloaded();
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("groupDownloadCreateQuickObj key = " + key);
                Vector2 groupPos = new Vector2();
                if (gobj2D != null)
                {
                    groupPos = new Vector2(gobj2D.transform.localPosition.x, gobj2D.transform.localPosition.y);
                }
                else if (gobj3D != null)
                {
                    groupPos = new Vector2(gobj3D.transform.localPosition.x * ShareMethods.exceptNum, gobj3D.transform.localPosition.z * ShareMethods.exceptNum);
                }
                // The 3D flag again follows whether a 3D box was waiting for this group.
                if (gobj3D != null)
                {
                    CreateFavoritesGroup(_favoritesGroupData, groupPos, true, quickGroupData.GUID);
                }
                else
                {
                    CreateFavoritesGroup(_favoritesGroupData, groupPos, false, quickGroupData.GUID);
                }
                // The placeholders and the loading marker are cleared under the Level 1 GUID that
                // was used as the key.
                _2DLoadingBoxDic.Destroy(key);
                _3DLoadingBoxDic.Destroy(key);
                loadingBoxs.Destroy(quickGroupData.GUID);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("groupDownloadCreateQuickObj end");
    }
}
