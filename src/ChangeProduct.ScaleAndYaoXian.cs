/*
 * Applies a size or height edit to a placed product on both its 3D object and its 2D plan icon,
 * and edits or deletes YaoXianDto bands on walls or on products. ModificationSucaiScale starts
 * from the 3D object and copies the new size to the 2D icon. Modification2DProductScale works the
 * other way, from the icon to the 3D object. Both store realSize as "length_width_height" and set
 * 3D scale from the new size against originalSize. For defaultZhuZi products,
 * ModificationSucaiScale fills the instance lists proScaleVec, proDtoPart and proDtoOwn before
 * scaling and reads them back afterwards. The YaoXian methods snapshot each dto as JSON for undo,
 * change it, then rebuild the band and wall meshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;

public partial class ChangeProduct : MonoBehaviour {

    /// <summary>
    /// 修改3d 素材的尺寸
    /// 素材： 柜体（自定义中包括定制柜体），晶格柜
    /// </summary>
    /// <param name="paramsAry">只读取  长  宽  高   离地高</param>
    /// <param name="_3dObj"></param>
    /// <param name="isClickToModifyTheProductSize">是否是点击修改产品大小 默认值是false  （1：true，0：false）</param>
    public void ModificationSucaiScale(Params paramsAry, GameObject _3dObj, bool isClickToModifyTheProductSize = false) { //修改缩放后的庶素材的大小},
        ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale begin");
        if (_3dObj == null)
        {
            return;
        }
        // getXNT resolves the object that carries FurnitureInfo3D. Every lookup in this chain
        // returns early on null, so an incomplete object leaves the scene, realSize and the undo
        // history untouched.
        GameObject furGObj = CHouse3D_Drag.getXNT(_3dObj);
        if (furGObj == null)
        {
            return;
        }
        FurnitureInfo3D furData = furGObj.GetComponent<FurnitureInfo3D>();

        if (furData == null)
        {
            return;
        }
        RoomProductDto _roomPro = furData.GetMyProductDto();
        if (_roomPro == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 1");
        // For defaultZhuZi, the positions of the pieces attached to the product are recorded into
        // the three cleared lists before any scaling. The overload called near the end puts them
        // back. Clearing first keeps entries from an earlier call out of that restore.
        if (furData.myProSort == ProduceSortList.defaultZhuZi && _3dObj != null)
        {
            // 在这里记录 柱子的原始点的值 
            if (proScaleVec != null) { proScaleVec.Clear(); }
            if (proDtoPart != null) { proDtoPart.Clear(); }
            if (proDtoOwn != null) { proDtoOwn.Clear(); }
            DownloadAndCreateAssect.downloadAndCreateAssect.MoveProDtoObjWithScaleZhuZi(_roomPro, _3dObj, ref proScaleVec, ref proDtoPart, ref proDtoOwn); // 主要记录的是 节点之前的位置，等缩放完在重新放上去
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 2");
        // The undo operation is inserted after the early exits but before any transform, realSize
        // or marginFloor change below.
        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, _roomPro, "");
        // 吊顶 离地高度 编辑
        if (_roomPro.categoryID == 3180)
        {
            // Category 3180 only moves when margin is below 10, and then it is pinned to y =
            // 0.003; larger margins leave its position alone. Every other product is lifted to
            // margin / furnitureScale / exceptNum, so the margin input sets its local height.
            ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale _roomPro.categoryID == 3180");
            if (paramsAry.margin < 10)
            {
                _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, 0.003f, _3dObj.transform.localPosition.z);
            }
        }
        else
        {
            // 3d柜体 底座厚度修改
            _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, (float)paramsAry.margin / ShareMethods.furnitureScale / ShareMethods.exceptNum, _3dObj.transform.localPosition.z);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 3");
        // originalSize is split on '_' and read as length, width, height. X and Z scales are
        // ratios of new to original size, e.g. length 1200 over an original 600 gives scaleX 2.
        // The original height is kept as a divisor for the Y scale and becomes 10 when it parses
        // to 0.
        string[] originalSizeAry = _roomPro.originalSize.Split('_'); //原始大小
        float scaleX = (float)paramsAry.length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSizeAry[0]); //长
        float scaleZ = (float)paramsAry.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSizeAry[1]);//宽
        float scaleY = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSizeAry[2]);//高
        if (scaleY == 0f)
        {
            scaleY = 10f;
        }
        // A height of 0 is raised to 1 so the Y scale never becomes zero. This writes into
        // paramsAry before realSize is built below, so realSize records 1.
        if (paramsAry.height == 0)
        {
            paramsAry.height = 1;
        }
        // Products with a wallGUID that is not a _3DFloor one, and category 7333, are scaled on
        // the root object; all others are scaled on their first child, which must exist. In each
        // branch a negative X or Z scale already on the target keeps its sign, so a mirrored
        // product stays mirrored: current X scale -1.5 and a new ratio of 2 give -2.
        if (!string.IsNullOrEmpty(_roomPro.wallGUID) && _roomPro.wallGUID.Length > 0 && !_roomPro.wallGUID.Contains("_3DFloor"))
        {
            if (_3dObj.transform.localScale.x < 0)
            {
                scaleX = -scaleX;
            }
            if (_3dObj.transform.localScale.z < 0)
            {
                scaleZ = -scaleZ;
            }

            _3dObj.transform.localScale = new Vector3(scaleX, (float)paramsAry.height / scaleY, scaleZ);
        }
        else if (_roomPro.categoryID == 7333)
        {
            if (_3dObj.transform.localScale.x < 0)
            {
                scaleX = -scaleX;
            }
            if (_3dObj.transform.localScale.z < 0)
            {
                scaleZ = -scaleZ;
            }

            _3dObj.transform.localScale = new Vector3(scaleX, (float)paramsAry.height / scaleY, scaleZ);
        }
        else
        {
            if (_3dObj.transform.GetChild(0).localScale.x < 0)
            {
                scaleX = -scaleX;
            }
            if (_3dObj.transform.GetChild(0).localScale.z < 0)
            {
                scaleZ = -scaleZ;
            }
            _3dObj.transform.GetChild(0).localScale = new Vector3(scaleX, (float)paramsAry.height / scaleY, scaleZ);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 4");
        // The icon is looked up by the product GUID. realSize is rewritten before the icon reads
        // it back, so the icon gets the new size.
        GameObject _2dObj = ShareMethods.GetProductGObj(_roomPro.gUID); //通过ProductGUID获取当前2D素材
        _roomPro.realSize = paramsAry.length.ToString() + "_" + paramsAry.width.ToString() + "_" + paramsAry.height.ToString();

        // When isClickToModifyTheProductSize is true, marginFloor keeps its stored value and only
        // the 3D position above reflects the margin.
        if (!isClickToModifyTheProductSize)
        {
            _roomPro.HandleSetProMarginFloor(paramsAry.margin / ShareMethods.furnitureScale);
        }
        if (_2dObj != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale _2dObj != null");
            // Icon size is the new length and width divided by furnitureScale. The widget takes
            // the values truncated to int and the collider takes the exact floats. If
            // furnitureScale were 10, length 1205 would give a widget width of 120 and a collider
            // width of 120.5.
            string[] realSizeAry = _roomPro.realSize.Split('_');

            float texRealSizeX = float.Parse(realSizeAry[0]) / ShareMethods.furnitureScale;
            float texRealSizeZ = float.Parse(realSizeAry[1]) / ShareMethods.furnitureScale;
            if (_2dObj.GetComponent<UITexture>() != null && _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>() != null)
            {
                _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)texRealSizeX;
                _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = (int)texRealSizeZ;
            }
            if (_2dObj.GetComponent<BoxCollider>() != null)
            {
                _2dObj.GetComponent<BoxCollider>().size = new Vector3(texRealSizeX, texRealSizeZ, 1);
            }
            DrawRoomScript.drawRoomScript.SetSingleFurnitureSize("", _2dObj, DrawRoomScript.drawRoomScript.IsLengthShow);
        }

        //柱子
        if (furData.myProSort == ProduceSortList.defaultShiGaoXian && _3dObj != null) // 石膏线要注意顶线和底线，柱子也要注意～
        {
            // defaultShiGaoXian products re-tile the UV of their floor mesh from
            // ProductFloor.TexSize, wrapped as "1_<TexSize>_0". This is skipped when TexSize is
            // null or empty.
            ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale furData.myProSort == ProduceSortList.defaultShiGaoXian");
            GameObject go = CHouse3D_Drag.getFloor(_3dObj);
            if (go != null && _roomPro.ProductFloor.TexSize != null && _roomPro.ProductFloor.TexSize.Length > 0)
            {
                ShareMethods.SetUVMeshChange_Size(go, "1_" + _roomPro.ProductFloor.TexSize + "_0");
            }
        }
        else if (furData.myProSort == ProduceSortList.defaultLiang || furData.myProSort == ProduceSortList.defaultZhuZi)
        {
            if (_3dObj != null)
            {
                GameObject go = _3dObj.transform.GetChild(0).gameObject;
                // defaultLiang and defaultZhuZi products re-apply UVs to each direct child of the
                // first child whose lower-cased name contains "furniture" but not "_xnt".
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    GameObject texGObj = go.transform.GetChild(i).gameObject;
                    if (!texGObj.name.ToLower().Contains("_xnt") && texGObj.name.ToLower().Contains("furniture"))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.setLiangOrZhuZiTexUV(_roomPro, texGObj);
                    }
                }

            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 5");
        // For defaultZhuZi, the edge lines and the YaoXianDto bands are rebuilt at the new size
        // first. Then the positions recorded at the start are restored, using the lists filled
        // there.
        if (furData.myProSort == ProduceSortList.defaultZhuZi && _3dObj != null)
        {
            GameObject texGObj = _3dObj.transform.GetChild(0).gameObject;
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(_roomPro, texGObj);

            DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(_roomPro);


            DownloadAndCreateAssect.downloadAndCreateAssect.MoveProDtoObjWithScaleZhuZi(proScaleVec, proDtoPart, proDtoOwn);
        }
        // defaultChuangLianID products re-run check3DQiangShiPoint with the data found through
        // myProGUID.
        if (furData.myProSort == ProduceSortList.defaultChuangLianID)
        {
            RoomProductDto proDto = ShareMethods.GetProductDataByGUID(furData.myProGUID);
            if (proDto != null)
            {
                ShareMethods.shareMethods.check3DQiangShiPoint(_3dObj, proDto);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 6");
        // Only for input-box edits: when the current object is tagged Furniture and has a
        // BoxCollider, that collider is disabled and OnTapChooseEnd is called before the cabinet
        // collision check.
        if (!isClickToModifyTheProductSize && DrawWallSizeInfo.current.currentXNT != null && DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>() != null && DrawWallSizeInfo.current.currentXNT.transform.CompareTag("Furniture"))
        {
            DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().enabled = false;
            DrawWallSizeInfo.current.OnTapChooseEnd();
        }

        // 用来检测柜体碰撞路径的方法
        CheckCabinetCollider.checkCurDragCabinetCollider(_roomPro);
        ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale end");
    }

    /// <summary>
    /// 修改2d产品的尺寸， 至修改长 和 宽  （输入框专门修改素材大小的）
    /// </summary>
    /// <param name="paramsAry"></param>
    /// <param name="_2dObj"></param>
    /// <param name="isInsertUndoAndRedo"></param>
    /// <param name="isClickToModifyTheProductSize">是否是点击修改产品大小 默认值是false  （1：true，0：false）</param>
    public void Modification2DProductScale(Params paramsAry, GameObject _2dObj, bool isInsertUndoAndRedo = true, bool isClickToModifyTheProductSize = false)//修改2D产品的尺寸， 至修改长 和 宽  （输入框专门修改素材大小的）
    {
        ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale start");
        if (_2dObj == null)
        {
            return;
        }
        // The icon's name serves as the product GUID for the data lookup.
        RoomProductDto _roomPro = ShareMethods.GetProductDataByGUID(_2dObj.name);
        if (_roomPro == null)
        {
            return;
        }
        // isInsertUndoAndRedo lets a caller resize without adding an undo step. When the step is
        // added, it is added before realSize changes.
        if(isInsertUndoAndRedo)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ChangeSuCai,
            null, null, null, _roomPro, null, null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null);
        }
        ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale 1");
        // Before realSize is replaced, a key is built from productID and the old length and width;
        // productID P1 with realSize "600_400_800" gives "P1_600_400". That key and the GUID go to
        // proChangeSizeDeleteOldKey. The length check skips a realSize with fewer than two parts.
        if (!string.IsNullOrEmpty(_roomPro.realSize))
        {
            string[] realSizeAry_Pre = _roomPro.realSize.Split('_');
            if (realSizeAry_Pre.Length >= 2)
            {
                string proLabelKey = _roomPro.productID + "_" + realSizeAry_Pre[0] + "_" + realSizeAry_Pre[1];
                FurnitureSize2D.Instance.proChangeSizeDeleteOldKey(proLabelKey, _roomPro.gUID);
            }
        }
        _roomPro.realSize = paramsAry.length.ToString() + "_" + paramsAry.width.ToString() + "_" + paramsAry.height.ToString();
        if (!isClickToModifyTheProductSize) //如果不是点击修改产品大小的话就要记录修改的marginFloor的值
        {
            _roomPro.HandleSetProMarginFloor(paramsAry.margin / ShareMethods.furnitureScale);
        }
        // These lines expect the icon to carry UITexture, UIWidget and BoxCollider. As in
        // ModificationSucaiScale, the widget gets truncated ints and the collider gets exact
        // values.
        string[] realSizeAry = _roomPro.realSize.Split('_');
        float texRealSizeX = float.Parse(realSizeAry[0]) / ShareMethods.furnitureScale;
        float texRealSizeZ = float.Parse(realSizeAry[1]) / ShareMethods.furnitureScale;
        _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)texRealSizeX;
        _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = (int)texRealSizeZ;
        _2dObj.GetComponent<BoxCollider>().size = new Vector3(texRealSizeX, texRealSizeZ, 1); //调整boxcollider的大小
        ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale 2");
        // The 3D object is found by the same GUID and updated the same way as in
        // ModificationSucaiScale. The one difference is that the category 3180 check reads the
        // stored marginFloor rather than the input margin.
        GameObject _3dObj = ShareMethods.GetProduct3DGObj(_2dObj.name); //通过ProductGUID获取当前3D素材
        if (_3dObj != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale 3");
            if (_roomPro.categoryID == 3180)
            {
                if (_roomPro.marginFloor < 10)
                {
                    _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, 0.003f, _3dObj.transform.localPosition.z);
                }
            }
            else
            {
                //如果不是吊顶素材的话就要修改高度
                _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, (float)paramsAry.margin / ShareMethods.furnitureScale / ShareMethods.exceptNum, _3dObj.transform.localPosition.z);
            }
            string[] originalSizeAry_Pre = _roomPro.originalSize.Split('_'); //原始大小
            float scaleX_Pre = float.Parse(realSizeAry[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSizeAry_Pre[0]); //横向的缩放值
            float scaleZ_Pre = float.Parse(realSizeAry[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSizeAry_Pre[1]);//纵向的缩放值
            float scaleY_Pre = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSizeAry_Pre[2]);
            if (scaleY_Pre == 0f)
            {
                scaleY_Pre = 10f;
            }
            // Height 0 becomes 1 here only for the Y scale. realSize was already written above
            // with the height as given.
            if (paramsAry.height == 0)
            {
                paramsAry.height = 1;
            }
            ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale 4");
            // The same target choice and sign rule as in ModificationSucaiScale applies: the root
            // for non-_3DFloor wall products and category 7333, and the first child otherwise.
            if (!string.IsNullOrEmpty(_roomPro.wallGUID) && _roomPro.wallGUID.Length > 0 && !_roomPro.wallGUID.Contains("_3DFloor"))
            {
                if (_3dObj.transform.localScale.x < 0)
                {
                    scaleX_Pre = -scaleX_Pre;
                }
                if (_3dObj.transform.localScale.z < 0)
                {
                    scaleZ_Pre = -scaleZ_Pre;
                }
                _3dObj.transform.localScale = new Vector3(scaleX_Pre, (float)paramsAry.height / scaleY_Pre, scaleZ_Pre);
            }
            else if (_roomPro.categoryID == 7333)
            {
                if (_3dObj.transform.localScale.x < 0)
                {
                    scaleX_Pre = -scaleX_Pre;
                }
                if (_3dObj.transform.localScale.z < 0)
                {
                    scaleZ_Pre = -scaleZ_Pre;
                }
                _3dObj.transform.localScale = new Vector3(scaleX_Pre, (float)paramsAry.height / scaleY_Pre, scaleZ_Pre);
            }
            else
            {
                if (_3dObj.transform.GetChild(0).localScale.x < 0)
                {
                    scaleX_Pre = -scaleX_Pre;
                }
                if (_3dObj.transform.GetChild(0).localScale.z < 0)
                {
                    scaleZ_Pre = -scaleZ_Pre;
                }
                _3dObj.transform.GetChild(0).localScale = new Vector3(scaleX_Pre, (float)paramsAry.height / scaleY_Pre, scaleZ_Pre);
            }
        }

        // Wall sizes and this icon's label are refreshed. Then every other product with the same
        // productID, a DeleteStatus other than 1 and a 2D object gets SetFurnitureLabel, so their
        // labels are redrawn along with this one.
        DrawLineTo2D.current.refreshWallSize(Vector2.zero, true);
        DrawRoomScript.drawRoomScript.SetSingleFurnitureSize("", _2dObj, DrawRoomScript.drawRoomScript.IsLengthShow);
        foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (proDto != null 
                && proDto.DeleteStatus != 1 
                && proDto.gUID != _roomPro.gUID
                && proDto.productID == _roomPro.productID)
            {
                GameObject go = ShareMethods.GetProductGObj(proDto.gUID);
                if (go != null)
                {
                    FurnitureSize2D.Instance.SetFurnitureLabel(go.transform, true);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale end");
    }


    public void Modification3DGroup(Params paramsAry, GameObject _3dObj)
    {
        if (_3dObj == null)
        {
            return;
        }
        HouseGroupProduct product;
        HouseGroupProduct group;
        // Looks up the level-1 group holding the product named by the object. Only the group node
        // is moved; a product outside any group is left alone.
        GroupController.Instance.GetProductInGroupAndLevel1Group(_3dObj.name, out product, out group);
        if (group != null)
        {
            GameObject go = GroupController.Instance.getGroupNodeObjIn3D(group.GUID);
            if (go != null)
            {
                // The group's world Y is margin / 1000, e.g. margin 3000 gives Y 3. The group node
                // is then passed to moveEndReflushData.
                double height = (paramsAry.margin) / 1000;
                go.transform.position = new Vector3(go.transform.position.x, (float)height, go.transform.position.z);
                CHouse3D_Drag.current.moveEndReflushData(null, go.transform, go);
            } 
        }
    }

    public void Modification2DGroup(Params paramsAry, GameObject _2dObj)
    {
        if (_2dObj == null)
        {
            return;
        }
        HouseGroupProduct product;
        HouseGroupProduct group;
        // Only group data change here. A MoveGroup undo step is recorded first, then marginFloor
        // becomes margin / 10, e.g. 800 gives 80; no scene object is moved in this method.
        GroupController.Instance.GetProductInGroupAndLevel1Group(_2dObj.name, out product, out group);
        if (group != null)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveGroup,
                null, null, null, null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, group, null, null, null);
            group.marginFloor = paramsAry.margin / 10;
        }
    }


    /// <summary>
    /// 修改腰线的值
    /// </summary>
    /// <param name="paramsAry"></param>
    /// <param name="_3dObj"></param>
    /// <param name="insertUndoRedo"></param>
    public void ModifyYaoXian(Params paramsAry, GameObject _3dObj, bool insertUndoRedo = true)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian start");
        // The object must carry FurnitureInfo3D with a yaoXianDto set. The dto that is actually
        // edited is the one getYaoXianDtoByGUID returns for that GUID.
        if (_3dObj == null || _3dObj.GetComponent<FurnitureInfo3D>() == null || _3dObj.GetComponent<FurnitureInfo3D>().yaoXianDto == null)
        {
            return;
        }
        YaoXianDto dto = ShareMethods.shareMethods.getYaoXianDtoByGUID(_3dObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);
        if(dto == null)
        {
            return;
        }

        // A parent tagged Furniture means the band sits on a product. The undo step is taken
        // first, then width and margin are set without conversion. CreateYaoXianGObjToZhuZi
        // rebuilds the band from the product found by the parent's name.
        if (_3dObj.GetComponent<FurnitureInfo3D>().parentWall != null && _3dObj.GetComponent<FurnitureInfo3D>().parentWall.CompareTag("Furniture"))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian 1");
            RoomProductDto zhuziDto = ShareMethods.GetProductDataByGUID(_3dObj.GetComponent<FurnitureInfo3D>().parentWall.name);
            if(insertUndoRedo)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeYaoXian, null, zhuziDto, null);
            }
            dto.Width = paramsAry.width;
            dto.MarginFloor = paramsAry.margin;
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(zhuziDto);
        }
        else
        {
            // Otherwise the band sits on a wall. yaoXianStrList collects the JSON of each band
            // before it changes and becomes one undo step at the end. isUseAllRoom 1 spreads the
            // change to the whole room; any other value touches only this band.
            List<string> yaoXianStrList = new List<string>();
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian 2");
            bool isUseAll = true;
            if (paramsAry.isUseAllRoom == 1)
            {
                isUseAll = true;
            }
            else
            {
                isUseAll = false;
            }
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(dto.WallGUID);
            if (wallDto == null)
            {
                return;
            }
            if (isUseAll)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian 3");
                GameObject wallObj = ShareMethods.GetWall3DGObj(wallDto);
                GameObject AorBObj = null;
                if (wallObj != null)
                {
                    // The A or B face is chosen by whether WallMeshName contains "a". That face
                    // object is passed with the wall to GetWallMeshInRoom to find the room whose
                    // walls are visited.
                    if (dto.WallMeshName.Contains("a"))
                    {
                        AorBObj = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_A");
                    }
                    else
                    {
                        AorBObj = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_B");
                    }
                }
                RoomDto roomDto = ShareMethods.GetWallMeshInRoom(wallDto, AorBObj);
                if (roomDto != null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian 4");
                    for (int i = 0; i < roomDto.WallGUIDList.Count; i++)
                    {
                        // Walls with DeleteStatus 1 are skipped; each other wall of the room is
                        // updated.
                        RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(roomDto.WallGUIDList[i]);
                        if (roomWallDto.DeleteStatus == 1)
                            continue;
                        // A wall with no bands gets a new one in this band's MyGroupGUID, built
                        // with the entered margin. Its JSON is taken before the entered width is
                        // set.
                        if (roomWallDto.YaoXianList.Count == 0)
                        {
                            roomWallDto.YaoXianList = new List<YaoXianDto>();
                            Products pro = CSencesController.Instance.fnGetProducts(dto.YaoXianTex.ProductID, null, null);
                            YaoXianDto addDto = DownloadAndCreateAssect.downloadAndCreateAssect.NewYaoXianDto(roomDto, roomWallDto, pro, dto.MyGroupGUID, (float)paramsAry.margin);
                            yaoXianStrList.Add(JsonConvert.SerializeObject(addDto));
                            addDto.Width = paramsAry.width;
                            roomWallDto.YaoXianList.Add(addDto);
                        }
                        else if (roomWallDto.YaoXianList.Count > 0)
                        {
                            // Otherwise the first non-deleted band with the same MyGroupGUID is
                            // updated in place. diffrentGroupGUIDList collects the GUIDs of
                            // non-deleted bands from other groups seen before any match. A new
                            // band is added only when no match exists and fewer than two such
                            // bands were seen, so a wall with two or more of them is left
                            // unchanged.
                            List<string> diffrentGroupGUIDList = new List<string>();
                            YaoXianDto findDto = null;
                            for (int j = 0; j < roomWallDto.YaoXianList.Count; j++)
                            {
                                if (roomWallDto.YaoXianList[j].DeleteStatus == 1)
                                { continue; }
                                if (roomWallDto.YaoXianList[j].MyGroupGUID == dto.MyGroupGUID)
                                {
                                    findDto = roomWallDto.YaoXianList[j];
                                    break;
                                }
                                else
                                {
                                    if (!diffrentGroupGUIDList.Contains(roomWallDto.YaoXianList[j].GUID))
                                    {
                                        diffrentGroupGUIDList.Add(roomWallDto.YaoXianList[j].GUID);
                                    }
                                }
                            }
                            if (findDto != null)
                            {
                                yaoXianStrList.Add(JsonConvert.SerializeObject(findDto));
                                findDto.Width = paramsAry.width;
                                findDto.MarginFloor = paramsAry.margin;
                            }
                            else
                            {
                                if (diffrentGroupGUIDList != null && diffrentGroupGUIDList.Count < 2)
                                {
                                    Products pro = CSencesController.Instance.fnGetProducts(dto.YaoXianTex.ProductID, null, null);
                                    // This added band takes the entered clearance, and its
                                    // width is set from the input.
                                    YaoXianDto addDto = DownloadAndCreateAssect.downloadAndCreateAssect.NewYaoXianDto(roomDto, roomWallDto, pro, dto.MyGroupGUID, (float)paramsAry.margin);
                                    yaoXianStrList.Add(JsonConvert.SerializeObject(addDto));
                                    addDto.Width = paramsAry.width;
                                    roomWallDto.YaoXianList.Add(addDto);
                                }
                            }
                        }
                        // Every visited wall, changed or not, gets RefulshYaoXian and
                        // CreateWinAndDoorWallMesh.
                        DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(roomWallDto);
                        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(roomWallDto);
                    }
                }
            }
            else
            {
                // Single-band case: snapshot, set width and margin, then rebuild this band and its
                // wall's mesh.
                yaoXianStrList.Add(JsonConvert.SerializeObject(dto));
                dto.Width = paramsAry.width;
                dto.MarginFloor = paramsAry.margin;
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian 5");
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(dto);
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wallDto);
            }
            // The list can be empty if the room had no walls to visit, and the step is still
            // inserted.
            if(insertUndoRedo)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeYaoXian, null, null, null, null, yaoXianStrList);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian end");
    }


    /// <summary>
    /// 根据墙GUID获取墙体网格名称
    /// </summary>
    /// <param name="cRoomGUID">获取       棚顶      这个房间对应的       墙网格</param>
    /// <param name="wallGUID"></param>
    /// <returns></returns>
    public string getWallMeshName(string cRoomGUID, string wallGUID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getWallMeshName start");
        // The result defaults to "a" when the wall object is missing or neither face's room has
        // the GUID cRoomGUID. If both faces match, "a" wins because it is checked first.
        string returnStr = "a";
        GameObject wallObject = ShareMethods.getWallObjectByGUID(wallGUID);
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
        RoomDto roomA = null;
        RoomDto roomB = null;
        GameObject objA = null;
        GameObject objB = null;
        if (wallObject != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getWallMeshName 1");
            objA = ShareMethods.GetSubGameObjectBySubName(wallObject, "WallMesh_A"); //寻找墙A面
            objB = ShareMethods.GetSubGameObjectBySubName(wallObject, "WallMesh_B"); //寻找墙B面

            // The loops take a direct child with the exact face name, when there is one, in place
            // of the object GetSubGameObjectBySubName returned.
            for (int i = 0; i < wallObject.transform.childCount; i++) //寻找墙A面
            {
                if (wallObject.transform.GetChild(i).name == "WallMesh_A")
                {
                    objA = wallObject.transform.GetChild(i).gameObject;
                    break;
                }
            }
            for (int i = 0; i < wallObject.transform.childCount; i++)//寻找墙B面
            {
                if (wallObject.transform.GetChild(i).name == "WallMesh_B")
                {
                    objB = wallObject.transform.GetChild(i).gameObject;
                    break;
                }
            }
            roomA = ShareMethods.GetWallMeshInRoom(wall, objA); //判断它是A面房间的墙
            roomB = ShareMethods.GetWallMeshInRoom(wall, objB); //判断它是B面房间的墙
        }


        if (roomA != null && roomA.gUID == cRoomGUID)
        {
            returnStr = "a";
        }
        else if (roomB != null && roomB.gUID == cRoomGUID)
        {
            returnStr = "b";
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getWallMeshName end");
        return returnStr;
    }

    /// <summary>
    /// 删除3d中的腰线
    /// </summary>
    public void ModifyDeleteYaoXian(Params paramsAry, GameObject _3dObj, bool insertUndoRedo = true)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyDeleteYaoXian start");
        if (_3dObj == null)
        {
            return;
        }
        // The object's name is the key for the band lookup. What happens next depends on which
        // GUID the name contains: the band's own GUID deletes the band, and its WallTex GUID only
        // clears that covering.
        YaoXianDto dto = ShareMethods.shareMethods.getYaoXianDtoByGUID(_3dObj.name);
        if (dto == null)
        {
            return;
        }
        if (_3dObj.name.Contains(dto.GUID))
        {
            // A band whose parent is tagged Furniture is deleted through the product found by the
            // band's WallGUID. If the parent is set but not tagged Furniture, nothing is deleted.
            if (_3dObj.GetComponent<FurnitureInfo3D>() != null && _3dObj.GetComponent<FurnitureInfo3D>().parentWall != null)
            {
                if (_3dObj.GetComponent<FurnitureInfo3D>().parentWall.CompareTag("Furniture"))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyDeleteYaoXian 1");
                    RoomProductDto zhuziDto = ShareMethods.GetProductDataByGUID(dto.WallGUID);
                    if (insertUndoRedo)
                    {
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeYaoXian, null, zhuziDto, null);
                    }
                    DownloadAndCreateAssect.downloadAndCreateAssect.DeleteYaoxianByRoomProDto(zhuziDto, true, dto, true);
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyDeleteYaoXian 2");
                // For wall bands, paramsAry may be null and then counts as a single-band delete.
                // With isUseAllRoom 1, every band returned for MyGroupGUID is snapshotted and
                // deleted. This band alone is used when that list is null or empty.
                bool isUseAllRoom = false;
                if (paramsAry != null && paramsAry.isUseAllRoom == 1)
                {
                    isUseAllRoom = true;
                }
                else
                {
                    isUseAllRoom = false;
                }
                List<string> yaoXianStrList = new List<string>();
                if (isUseAllRoom)
                {
                    List<YaoXianDto> groupList = ShareMethods.getGroupYaoXianDto(dto.MyGroupGUID);
                    if (groupList != null && groupList.Count > 0)
                    {
                        for (int i = 0; i < groupList.Count; i++)
                        {
                            yaoXianStrList.Add(JsonConvert.SerializeObject(groupList[i]));
                            DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(groupList[i]);
                        }
                    }
                    else
                    {
                        yaoXianStrList.Add(JsonConvert.SerializeObject(dto));
                        DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(dto);
                    }
                }
                else
                {
                    yaoXianStrList.Add(JsonConvert.SerializeObject(dto));
                    DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(dto);
                }
                if(insertUndoRedo)
                {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeYaoXian, null, null, null, null, yaoXianStrList);
                }
            }
        }
        else if (dto.WallTex != null && !string.IsNullOrEmpty(dto.WallTex.GUID) && _3dObj.name.Contains(dto.WallTex.GUID))
        {
            // Clearing the texture's product ID, URL and color and giving the object the default
            // wall material removes only the covering. The band itself stays, and no undo step is
            // recorded on this path.
            dto.WallTex.ProductID = "";
            dto.WallTex.ProductTexURL = "";
            dto.WallTex.TexColor = "";
            CHouse3D.cHouse3D.setWallDefMat(_3dObj);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyDeleteYaoXian end");
    }
}
