/*
 * Applies user edits to the product currently selected in the 2D plan or the 3D scene. JSON
 * commands are parsed into a method type plus parameters and sent on to rotate, fine-tune, delete
 * or copy actions. Rotation and fine-tuning find the product's 2D icon, 3D object, FurnitureInfo3D
 * component and RoomProductDto. If the product belongs to a level-1 group, the whole group is
 * moved through GroupController; otherwise the single product's transforms are changed directly,
 * using ShareMethods.exceptNum to keep the 2D and 3D positions in step. The dto's angle or
 * coordinate string is then rewritten, undo entries are recorded, and labels, attached objects and
 * cabinet collision checks are refreshed.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ChangeProduct : MonoBehaviour
{
    /// <summary>
    /// Static handle to this component. It is set only when Start runs fnInitSence, so it is null
    /// before that, and a second instance in the scene would overwrite it.
    /// </summary>
    public static ChangeProduct Instance;
    private Dictionary<string, List<GameObject>> allwindoorDics;
    private Dictionary<string, float> allguashiDics;

    /// <summary>
    /// Taken from DrawRoomScript on every fnUserModifyProduce2D call, so it holds whatever is
    /// selected at that moment and may be null.
    /// </summary>
    private GameObject gaCurrenChoose2D;
    /// <summary>
    /// Taken from CHouse3D on every fnUserModifyProduce3D call; it may be null when nothing is
    /// selected in 3D.
    /// </summary>
    private GameObject gaCurrenChoose3D;
    private const float fMainColor = 0.5882353f;
    private const float fManColorXishu = 0.08f;
    /// <summary>
    /// Public but hidden from the Inspector, so it can only be set from code.
    /// </summary>
    [HideInInspector] public string lastCopyGUID;

    void Start()
    {

        fnInitSence();


    }

    private void OnGUI()
    {

    }

    /**
	 *	初始化所有调整数据 
	 */
    private void fnInitSence()
    {

        Instance = this;
    }
    /// <summary>
    /// 2D下修改产品（旋转调整，镜像）
    /// </summary>
    /// <param name="jsonvalue">Productguid;操作类型;数值</param>
    public void fnUserModifyProduce2D(string jsonvalue) {
        ShareMethods.shareMethods.AddLogStrMessage("fnUserModifyProduce2D jsonvalue = " + jsonvalue);
        ChangeType jsonData = new ChangeType();
        jsonData = Newtonsoft.Json.JsonConvert.DeserializeObject<ChangeType>(jsonvalue);
        // The target is the current 2D selection, not anything named in the JSON, so every action
        // applies to whatever is selected when the call arrives.
        gaCurrenChoose2D = DrawRoomScript.drawRoomScript.currentChooseProduct;  // fetch the current selected from drawroomunit

        string _methodType = jsonData.methodType;
        // Only rotation, wall fine-tuning, delete and copy do any work here; every other listed
        // type and any unknown type fall through with no effect.
        switch (_methodType) {
            case "rotation_2DProduct":    //旋转
                if (gaCurrenChoose2D != null)
                {
                    // Passes Is3D false and Is3DRecord false, so the rotation starts from the 2D
                    // icon and no 3D undo entry is written.
                    fnRotateProduct(gaCurrenChoose2D, jsonData.paramsAry.angle,false,false);
                }
                break;
            case "finetuning_2DProduct":  //微调
                break;
            case "finetuning_2DWall":   //墙微调
                // Unlike rotation, this case has no null check, so a missing selection is passed
                // on to WallFineTuning as it is.
                WallFineTuning(jsonData.paramsAry.changeType, gaCurrenChoose2D);   
                break;
            case "mirror_2DProduct":        //镜像
                break;
            case "delete_2DProduct":        //删除
                // Same DeleteFurniture call as the 3D delete cases, except that the last argument
                // is false.
                DeleteFurniture(gaCurrenChoose2D, true,false);
                break;
            case "copy_2DProduct":          //复制
                // The copy runs as a coroutine, so it can finish over later frames after this
                // method has returned; false marks it as the 2D copy.
                StartCoroutine(FurnitureCopyTo(gaCurrenChoose2D, false));
                break;

            case "copy_2DDoorAndWindow":    // copy door/window
                
                break;
            case "mirror_2DDoorAndWindow":  //镜像
                break;
            case "delete_2DDoorAndWindow":  //删除门窗
                break;
            case "sure_2DDoorAndWindow":    //确定门窗位置
                break;
            case "separate_WallAndPoint": //拆分墙体 and 点
                
                break;
            case "delete_WallAndPoint":   //删除墙体 and 点
                break;
            case "sure_WallAndPoint":     //确定墙体 and 点
                break;
            case "delete_2DPoint":        //删除2D点
                break;
            case "ChangeLightValue":      // to change light value 
                break;
            case "delete_Room":          //删除房间
                break;
            case "sure_ChangeRoom":      //房间
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 3D下修改产品（旋转调整，镜像）
    /// </summary>
    /// <param name="jsonvalue">Productguid;操作类型;数值</param>
    public void fnUserModifyProduce3D(string jsonvalue) {
        ShareMethods.shareMethods.AddLogStrMessage("fnUserModifyProduce3D jsonvalue = " + jsonvalue);
        ChangeType jsonData = new ChangeType();
        jsonData = Newtonsoft.Json.JsonConvert.DeserializeObject<ChangeType>(jsonvalue);
        // The target is the current 3D selection from CHouse3D; every action below works on it.
        gaCurrenChoose3D = CHouse3D.cHouse3D.currentChooseProduct;  // tofetch the current selected 3d from CHouse3D

        string _methodType = jsonData.methodType;
        switch (_methodType)
        {
            case "rotation_3DProduct":    //旋转
                if (gaCurrenChoose3D != null)
                {
                    // Is3DRecord is true here, so for a product outside any group fnRotateProduct
                    // also inserts a ChangeFurniture undo entry.
                    fnRotateProduct(gaCurrenChoose3D,jsonData.paramsAry.angle,true,true);
                }
                break;
            case "finetuning_3DProduct":  //微调
                break;
            case "mirror_3DProduct":      //镜像
                break;
            case "delete_3DProduct":      //删除
                // Products, Zaoxingding, ZaoxingQiang, WallShi and both light kinds are all
                // deleted by this same call with the same arguments; only the method type string
                // differs.
                DeleteFurniture(gaCurrenChoose3D, true, true);
                break;

            case "delete_3DZaoxingding":   //删除Zaoxingding
                DeleteFurniture(gaCurrenChoose3D, true,true);
                break;
            case "sure_3DZaoxingding":     //
                break;
            case "Full_3DZaoxingding":    //  自适应
                break;
            case "delete_3DZaoxingQiang":  // 删除造型墙
                DeleteFurniture(gaCurrenChoose3D, true, true);
                break;
            case "sure_3DZaoxingqiang":    // 确定调整造型墙
                break;
            case "delete_3DWallShi":        //删除造型石
                DeleteFurniture(gaCurrenChoose3D, true, true);
                break;
            case "mirror_3DWallShi":        //造型石 镜像
                break;
            case "finetuning_3DWallShi":    // 造型石微调
                break;

            // 灯光
            case "delete_3DLight_DJ":       //删除 灯光 点灯
                DeleteFurniture(gaCurrenChoose3D, true, true);
                break;
            case "delete_3DLight_JY":       //删除 灯光 激眼
                DeleteFurniture(gaCurrenChoose3D, true, true);
                break;
            case "ChangeModel_3DProduct":   // 更换模型    
                break;

            case "sure_3DProductSucai":    // 确定 3d 素材
                break;
            case "copy_3DProduct":         // 复制 3d product
                // Same coroutine copy as the 2D case, with true marking the 3D side.
                StartCoroutine(FurnitureCopyTo(gaCurrenChoose3D, true));
                break;

            // 变换特效灯光 
            case "change_RangeLight_JY":   // 变换范围灯光 激眼
                break;
            case "change_IintensityLight_JY":  // 变化强度灯光 激眼
                break;
            case "change_RangeLight_DJ":       // 变换范围灯光  点灯
                break;
            case "change_IintensityLight_DJ":  // 变化强度灯光  点灯
                break;
            case "LengLight_DJ":   // 冷 灯光
                break;
            case "NuanLight_DJ":   //暖灯光
                break;
            case "ZiranLight_DJ":  //自然光
                break;

            // 灯光 激眼
            case "LengLight_JY":   // 冷灯光
                break;
            case "NuanLight_JY":   // 暖灯光
                break;
            case "ZiranLight_JY":  //自然光
                break;
            default:
                break;
        }
    }

    /**
	 *  FurnitureRotationValue 虽然把旋转后的值保存到 3D prefab脚本中，但保存时，需要给所有列表的角度属性值重新赋值，保证与服务器的值同步
	 *  
     *  先找到物体对应的houseGroupProduct 和 roomProDto, 然后根据情况, 旋转 楼号, 模型, 2dicon
	 */
    public void fnRotateProduct(GameObject proObj, double angle,bool Is3D = true,bool Is3DRecord = false)
    {
        if (proObj == null) {
            return;
        }
        // World Y rotation of the 3D model (child 0) before the change; it is compared afterwards
        // to get the turn passed to attached objects. On the 2D path it stays 0 and is not used.
        float oldObj3DRotationY = 0.0f;
        if (Is3D)
        {
            // A 3D product keeps its model as its first child; if it has no child, the rotation
            // stops before anything is logged or changed.
            if (proObj.transform.childCount == 0 || proObj.transform.GetChild(0) == null) {
                return;
            }
            oldObj3DRotationY = proObj.transform.GetChild(0).transform.eulerAngles.y;
        }

        ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin");

        GameObject pro2DGO = null;
        GameObject pro3DGO = null;
        FurnitureInfo3D furInfo3d = null;
        RoomProductDto proDto = null;
        if (Is3D)
        {
            ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin Is3D");
            pro3DGO = proObj;
            // to find the 3d's parent 

            GameObject thisXNT = CHouse3D_Drag.getXNT(pro3DGO);
            // The FurnitureInfo3D is read from the object that getXNT returns when there is one,
            // otherwise from the selected object itself.
            if (thisXNT != null){
                furInfo3d = thisXNT.GetComponent<FurnitureInfo3D>();
            }
            else if (pro3DGO != null) {
                furInfo3d = pro3DGO.GetComponent<FurnitureInfo3D>();
            }

            //  找到2dicon
            if (furInfo3d == null) {
                return;
            }
            proDto = furInfo3d.GetMyProductDto();
            // The 2D icon is looked up by the product GUID. It may be null, in which case only the
            // 3D side and the dto are updated.
            pro2DGO = ShareMethods.GetProductGObj(furInfo3d.myProGUID, null);
        }
        else
        {
             ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin Is2D");
            pro2DGO = proObj;
            if (pro2DGO == null) {
                return;
            }
            // The 3D object is looked up by the 2D icon's name, so the icon's name must match the
            // key GetProduct3DGObj uses.
            pro3DGO = ShareMethods.GetProduct3DGObj(pro2DGO.name);
            
            if (pro3DGO != null){
                GameObject thisXNT = CHouse3D_Drag.getXNT(pro3DGO);
                if (thisXNT != null){
                    furInfo3d = thisXNT.GetComponent<FurnitureInfo3D>();
                } else {
                    furInfo3d = pro3DGO.GetComponent<FurnitureInfo3D>();
                }

            } else { 
                // When there is no 3D object, the 2D icon itself must carry FurnitureInfo3D, or
                // the method returns.
                furInfo3d = pro2DGO.GetComponent<FurnitureInfo3D>();
            }
            if (furInfo3d == null) { return; }

            proDto = furInfo3d.GetMyProductDto();
        }

        if (proDto == null) { return; }
        //      独立 组控制器. 但是还是要沿用RotateWithGroupOffsetValue 
        HouseGroupProduct hgComponent = null;
        HouseGroupProduct cHouseLeve1Group = null;
        // Fills both out parameters. Only the level-1 group decides the branch below; hgComponent
        // is just forwarded to rotateGroup.
        GroupController.Instance.GetProductInGroupAndLevel1Group(proDto.gUID, out hgComponent, out cHouseLeve1Group);
        if (cHouseLeve1Group != null)
        {
            // A grouped product is never rotated on its own: the whole level-1 group turns, and
            // the single-product branch, including its undo entry, is skipped.
            GroupController.Instance.rotateGroup((float)angle, hgComponent, cHouseLeve1Group, Is3D, Is3DRecord);

            // reset size
            FurnitureSize2D.Instance.GroupSetLabels(cHouseLeve1Group);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct cHouseLeve1Group==null");
            if (Is3D)
            {
                // Called with true before the transforms change and with false after them (see
                // below), so the two calls must stay on either side of the rotation.
                CHouse2D_API.RecordOnProductsRelativePos(pro3DGO, true, true);

                // Only 3D calls that ask for it record undo; 2D rotations record nothing on this
                // path.
                if (Is3DRecord)
                {
                    proDto = furInfo3d.GetMyProductDto();
                    if (proDto.BeddingGUID != null && proDto.BeddingGUID.Length > 5)
                    {
                        ShareMethods.GetProductDataByGUID(proDto.BeddingGUID);
                    }
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, proDto, "", null);
                }
            }

            if (pro2DGO != null)
            {
                // 2D icons turn about their Z axis.
                pro2DGO.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)angle));
                proDto = furInfo3d.GetMyProductDto();   //  already got this furinfo at the beginning of function; recall for call by third party App
                // Reading the angle back from localEulerAngles brings it into the 0 to 360 range,
                // so an angle of -90 is stored as 270. The branch below stores the raw value, so
                // there -90 stays -90.
                proDto.angle = pro2DGO.transform.localEulerAngles.z;
                FurnitureSize2D.Instance.SetFurnitureLabel(pro2DGO.transform);
            }
            else {
                proDto.angle = angle;
            }
            if (pro3DGO != null)
            {
                
                // The 3D model turns about Y in the opposite direction, offset by 180: angle 90
                // gives Y 90, angle 0 gives 180, and angle 180 gives 0.
                pro3DGO.transform.GetChild(0).localEulerAngles = new Vector3(0, (float)-angle + 180, 0);
            }
            if (Is3D && pro3DGO != null)
            {
                CHouse2D_API.RecordOnProductsRelativePos(pro3DGO, false, true);
                GameObject modelBox = pro3DGO.transform.GetChild(0).gameObject;     //  to pick up the 3d model too
                // Rebuilt from the dto after the model has turned, so the generated lines follow
                // the new orientation.
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(proDto, modelBox);

                // Change in world Y, using eulerAngles values: turning from 90 to 180 gives 90,
                // and wrapping from 350 to 10 gives -340. Turns of one degree or less leave
                // attached objects in place.
                float detRotateAngle = modelBox.transform.eulerAngles.y - oldObj3DRotationY;
                if (Mathf.Abs(detRotateAngle) > 1.0f)
                {
                    // 附着在此家具上的禁放区，需要跟着移动  20201012
                    DownloadAndCreateAssect.downloadAndCreateAssect.MoveProDtoObjWithRotateZhuZi(proDto, modelBox, detRotateAngle);
                }
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(proDto);

            }
        }

        if (Is3D == false)
        {
            // After a 2D rotation, the wall size labels are refreshed and, while distance
            // measuring is active, the measuring lines to the icon are redrawn.
            DrawLineTo2D.current.refreshWallSize(new Vector2(0, 0), true);

            if (ShareMethods.shareMethods.isMeasuringDistance)
            {
                ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(pro2DGO);
            }
        }
        else
        {
            if (proDto != null)
            {
                // After a 3D rotation, whether grouped or single, the cabinet collision check runs
                // again for the dto.
                CheckCabinetCollider.checkCurDragCabinetCollider(proDto);
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct end");
    }

    /// <summary>
    /// Nudges a 3D object by 0.05 units and rewrites its dto coordinate.
    /// </summary>
    public void ThreeDZaoXingDingFineTuning(string tuningType, GameObject _Obj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ThreeDZaoXingDingFineTuning start tuningType="+ tuningType);
        if (_Obj == null)
        {
            return;
        }

        GameObject tddgo = _Obj;
        // The dto is found by treating the object's name as its product GUID.
        RoomProductDto _self = ShareMethods.GetProductDataByGUID(tddgo.name);

        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, _self, "", null);

        if (_self == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ThreeDZaoXingDingFineTuning 1");
        float _speed = 0.05f;
        var pos = tddgo.transform.localPosition;
        // Translate works in the object's own space, so on a rotated object "up" and "down" follow
        // its forward axis. An unknown tuningType moves nothing, but the coordinate below is still
        // rewritten.
        if (tuningType == "up")
        {
            tddgo.transform.Translate(Vector3.forward * _speed);
        }
        else if (tuningType == "down")
        {
            tddgo.transform.Translate(-Vector3.forward * _speed);
        }
        else if (tuningType == "left")
        {
            tddgo.transform.Translate(Vector3.left * _speed);
        }
        else if (tuningType == "right")
        {
            tddgo.transform.Translate(-Vector3.left * _speed);
        }
        // The coordinate is "x_z" of the local position multiplied by ShareMethods.exceptNum, the
        // same format used for floor products in FurnitureFineTuning.
        _self.coordinate = (tddgo.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" +
            (tddgo.transform.localPosition.z * ShareMethods.exceptNum).ToString();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ThreeDZaoXingDingFineTuning end");
    }

    /// <summary>
    /// Moves the product one step for "up", "down", "left" or "right"; any other value moves
    /// nothing, but the refreshes at the end still run. Steps are 0.05 in 3D units and 5 in 2D
    /// units.
    /// </summary>
    public void FurnitureFineTuning(string tuningType, GameObject _Obj,bool Is3D = true)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning start");
        if (_Obj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin");

        GameObject pro2DGO = null;
        GameObject pro3DGO = null;
        FurnitureInfo3D furInfo3d = null;
        RoomProductDto proDto = null;
        if (Is3D)
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin Is3D");
            pro3DGO = _Obj;
            GameObject thisXNT = CHouse3D_Drag.getXNT(pro3DGO);
            // Unlike fnRotateProduct, the 3D path needs the object returned by getXNT to carry
            // FurnitureInfo3D; it does not fall back to the selected object and returns instead.
            if (thisXNT != null && thisXNT.GetComponent<FurnitureInfo3D>() != null)
            {
                furInfo3d = thisXNT.GetComponent<FurnitureInfo3D>();
                if (furInfo3d != null)
                {
                    pro2DGO = ShareMethods.GetProductGObj(furInfo3d.myProGUID, null);
                    proDto = furInfo3d.GetMyProductDto();
                }
            }
            else
            {
                return;
            }

            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin Is3D 2");
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin ! Is3D");
            pro2DGO = _Obj;
            if (pro2DGO == null) {
                return;
            }
            pro3DGO = ShareMethods.GetProduct3DGObj(pro2DGO.name);
            // The 2D path reads FurnitureInfo3D from the icon itself, even when a 3D object was
            // found.
            furInfo3d = pro2DGO.GetComponent<FurnitureInfo3D>();

            if (furInfo3d != null)
            {
                proDto = furInfo3d.GetMyProductDto();
            }
            else
            {
                return;
            }

            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin ! Is3D 2");
        }

        if (proDto == null) { return; }
        // v202008        
        //      独立 组控制器. 但是还是要沿用RotateWithGroupOffsetValue 
        HouseGroupProduct hgComponent = null;
        HouseGroupProduct cHouseLeve1Group = null;
        GroupController.Instance.GetProductInGroupAndLevel1Group(proDto.gUID, out hgComponent, out cHouseLeve1Group);
        // For a grouped product, the group's 2D and 3D nodes are moved instead of the product.
        if (cHouseLeve1Group != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin cHouseLeve1Group!=null");
            float offsetValue = 5.0f;
            float m2dTo3dScale = 0.05f;
            if (GroupController.Instance != null)
            {
                GameObject groupIn2DGameObj = GroupController.Instance.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);
                GameObject groupIn3DGameObj = GroupController.Instance.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);
                if (groupIn3DGameObj != null)
                {
                    List<HouseGroupProduct> groups = new List<HouseGroupProduct>();
                    groups.Add(cHouseLeve1Group);
                    // One ChangeGroup undo entry is recorded before the 3D group node moves; if
                    // there is no 3D node, no undo entry is written.
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeGroup, null, groups, null, null, null);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 1");
                    var posIn3D = groupIn3DGameObj.transform.localPosition;

                    if (tuningType == "up")
                    {
                        // In 3D, "up" is +Z and "right" is +X, matching +Y and +X on the 2D node.
                        groupIn3DGameObj.transform.localPosition = new Vector3(posIn3D.x, posIn3D.y, posIn3D.z + m2dTo3dScale);
                    }
                    else if (tuningType == "down")
                    {
                        groupIn3DGameObj.transform.localPosition = new Vector3(posIn3D.x, posIn3D.y, posIn3D.z - m2dTo3dScale);
                    }
                    else if (tuningType == "left")
                    {
                        groupIn3DGameObj.transform.localPosition = new Vector3(posIn3D.x - m2dTo3dScale, posIn3D.y, posIn3D.z);
                    }
                    else if (tuningType == "right")
                    {
                        groupIn3DGameObj.transform.localPosition = new Vector3(posIn3D.x + m2dTo3dScale, posIn3D.y, posIn3D.z);
                    }
                }

                if (groupIn2DGameObj != null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 2");
                    var posIn2D = groupIn2DGameObj.transform.localPosition;

                    if (tuningType == "up")
                    {
                        groupIn2DGameObj.transform.localPosition = new Vector3(posIn2D.x, posIn2D.y + offsetValue, groupIn2DGameObj.transform.localPosition.z);
                    }
                    else if (tuningType == "down")
                    {
                        groupIn2DGameObj.transform.localPosition = new Vector3(posIn2D.x, posIn2D.y - offsetValue, groupIn2DGameObj.transform.localPosition.z);
                    }
                    else if (tuningType == "left")
                    {
                        groupIn2DGameObj.transform.localPosition = new Vector3(posIn2D.x - offsetValue, posIn2D.y, groupIn2DGameObj.transform.localPosition.z);
                    }
                    else if (tuningType == "right")
                    {
                        groupIn2DGameObj.transform.localPosition = new Vector3(posIn2D.x + offsetValue, posIn2D.y, groupIn2DGameObj.transform.localPosition.z);
                    }
                    // The group coordinate comes from the unscaled 2D position as "x_y", so a node
                    // at (250, -100) is stored as "250_-100".
                    cHouseLeve1Group.coordinate = groupIn2DGameObj.transform.localPosition.x.ToString() + "_" + groupIn2DGameObj.transform.localPosition.y.ToString();
                }
                // These refreshes run even when neither group node was found.
                ShareMethods.shareMethods.setHouseAroundMainPro(cHouseLeve1Group);
                FurnitureSize2D.Instance.GroupSetLabels(cHouseLeve1Group);
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin cHouseLeve1Group == null");
            if (Is3D && pro3DGO != null)
            {
                // Undo is recorded before the product moves.
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, proDto, "", null);
                // Called with false for the third argument here, whereas fnRotateProduct passes
                // true; a matching call with false follows after the move.
                CHouse2D_API.RecordOnProductsRelativePos(pro3DGO, true, false);      // select

                float _offsetDegree = 0.05f;
                var posIn3D = pro3DGO.transform.localPosition;
                // World position of the model before the move, used to work out how far it moved
                // so attached objects can follow.
                Vector3 oldPos = pro3DGO.transform.GetChild(0).position;
                // Products whose parentWall is tagged Wall move in the wall's plane: up and down
                // change height, while left and right translate along the product's own X axis.
                if (furInfo3d.parentWall != null && furInfo3d.parentWall.CompareTag("Wall"))
                {
                    // 挂墙显示 y 轴
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 3");
                    if (tuningType == "up")
                    {
                        pro3DGO.transform.localPosition = new Vector3(posIn3D.x, posIn3D.y + _offsetDegree, posIn3D.z);
                    }
                    else if (tuningType == "down")
                    {
                        pro3DGO.transform.localPosition = new Vector3(posIn3D.x, posIn3D.y - _offsetDegree, posIn3D.z);
                    }
                    else if (tuningType == "left")
                    {
                        // Translate works in the product's own space, so the step follows the
                        // product's orientation rather than the parent's axes.
                        pro3DGO.transform.Translate(-Vector3.left * _offsetDegree);
                    }
                    else if (tuningType == "right")
                    {
                        pro3DGO.transform.Translate(Vector3.left * _offsetDegree);
                    }

                    proDto.coordinate = (pro3DGO.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (pro3DGO.transform.localPosition.z * ShareMethods.exceptNum).ToString();
                    // Up and down change Y on this path, so the height above the floor is
                    // rewritten from local Y multiplied by exceptNum.
                    proDto.setProMarginFloor ( (pro3DGO.transform.localPosition.y * ShareMethods.exceptNum) );
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 4");
                    if (tuningType == "up")
                    {
                        // Floor products move in the parent's XZ plane, with "up" as +Z and
                        // "right" as +X.
                        pro3DGO.transform.localPosition = new Vector3(posIn3D.x, posIn3D.y, posIn3D.z + _offsetDegree);
                    }
                    else if (tuningType == "down")
                    {
                        pro3DGO.transform.localPosition = new Vector3(posIn3D.x, posIn3D.y, posIn3D.z - _offsetDegree);
                    }
                    else if (tuningType == "left")
                    {
                        pro3DGO.transform.localPosition = new Vector3(posIn3D.x - _offsetDegree, posIn3D.y, posIn3D.z);
                    }
                    else if (tuningType == "right")
                    {
                        pro3DGO.transform.localPosition = new Vector3(posIn3D.x + _offsetDegree, posIn3D.y, posIn3D.z);
                    }

                    proDto.coordinate = (pro3DGO.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (pro3DGO.transform.localPosition.z * ShareMethods.exceptNum).ToString();

                    if (pro2DGO != null)
                    {
                        // The 2D icon is placed at the 3D local X and Z multiplied by exceptNum,
                        // keeping the icon's own Z, so both views stay aligned.
                        pro2DGO.transform.localPosition = new Vector3(pro3DGO.transform.localPosition.x * ShareMethods.exceptNum, pro3DGO.transform.localPosition.z * ShareMethods.exceptNum, pro2DGO.transform.localPosition.z);
                    }
                }

                GameObject modelBox = pro3DGO.transform.GetChild(0).gameObject;     //  get the 3d model 
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(proDto, modelBox);

                // World offset of the model caused by the move; attached objects are shifted by
                // the same amount.
                Vector3 detPos = modelBox.transform.position - oldPos;
                // 附着在此家具上的禁放区，需要跟着移动  20201012
                DownloadAndCreateAssect.downloadAndCreateAssect.MoveProDtoObjOnZhuZi(proDto, modelBox, detPos);

                DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(proDto);

                // Second call of the pair, made after the transforms have changed, mirroring the
                // call made before the move.
                CHouse2D_API.RecordOnProductsRelativePos(pro3DGO, false, false);    //  seletc

                if (ShareMethods.shareMethods.my3DDragArrow != null)
                {
                    //        方向箭头拉伸调整  ChageArrowHight 调高的时候，要在这点重画箭头
                    ShareMethods.shareMethods.my3DDragArrow.setArrowPosition();
                }

            }
            else if (pro2DGO != null)
            {
                // 20201014 解决面板的插座微调时，在下一次旋转时，获取上次修改前的位置 突然变了值导致产品突然移动位置
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 5");
                // The 2D step is 5 units, and an undo entry is recorded through the 2D undo system
                // before the icon moves.
                float _offsetDegree = 5.0f;
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveFurniture, null, null, null, proDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                var posIn2D = pro2DGO.transform.localPosition;
                if (tuningType == "up")
                {
                    pro2DGO.transform.localPosition = new Vector3(posIn2D.x, posIn2D.y + _offsetDegree, pro2DGO.transform.localPosition.z);
                }
                else if (tuningType == "down")
                {
                    pro2DGO.transform.localPosition = new Vector3(posIn2D.x, posIn2D.y - _offsetDegree, pro2DGO.transform.localPosition.z);
                }
                else if (tuningType == "left")
                {
                    pro2DGO.transform.localPosition = new Vector3(posIn2D.x - _offsetDegree, posIn2D.y, pro2DGO.transform.localPosition.z);
                }
                else if (tuningType == "right")
                {
                    pro2DGO.transform.localPosition = new Vector3(posIn2D.x + _offsetDegree, posIn2D.y, pro2DGO.transform.localPosition.z);
                }
                // Here the dto coordinate is the unscaled 2D position as "x_y".
                proDto.coordinate = pro2DGO.transform.localPosition.x.ToString() + "_" + pro2DGO.transform.localPosition.y.ToString();

                if (pro3DGO != null)
                {
                    // Reverses the 3D-to-2D mapping: 2D X and Y divided by exceptNum become 3D X
                    // and Z, and the 3D height is kept.
                    pro3DGO.transform.localPosition = new Vector3(pro2DGO.transform.localPosition.x / ShareMethods.exceptNum, pro3DGO.transform.localPosition.y, pro2DGO.transform.localPosition.y / ShareMethods.exceptNum);
                }

                if (ShareMethods.shareMethods.isMeasuringDistance)
                {
                    ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(pro2DGO);
                }

            }

            // Labels are refreshed for every ungrouped product that has a 2D icon, whichever path
            // moved it.
            if (pro2DGO != null)
            {
                FurnitureSize2D.Instance.SetFurnitureLabel(pro2DGO.transform);
            }
        }

        if (Is3D == false)
        {
            DrawLineTo2D.current.refreshWallSize(new Vector2(0, 0), true);
        }
        else
        {
            // fnDisplayBianJuLineToU3D receives 1 for "left" or "right" and 2 for every other
            // tuningType, including unknown ones.
            if (tuningType == "left" || tuningType == "right")
            {
                CSencesController.Instance.fnDisplayBianJuLineToU3D(1);
            }
            else
            {
                CSencesController.Instance.fnDisplayBianJuLineToU3D(2);
            }

            // proDto cannot be null here, because the method returned earlier whenever it was
            // null.
            CheckCabinetCollider.checkCurDragCabinetCollider(proDto);
        }

        ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning end");
    }

}
