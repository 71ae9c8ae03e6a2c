/*
 * Keeps products tied to another product in step with it: rotates the attached products, builds
 * and removes the line objects named after a product's gUID, and deletes attached products. It
 * also re-places furniture from its stored 2D coordinate and floor margin, then snaps it onto the
 * surface below. Links between products go through onZhuZiGUID, which names the host product's
 * gUID. Scene objects are found through ShareMethods lookups and parent objects held in
 * GlobalObject, so the DTO lists and the scene hierarchy must agree. Position strings use the
 * "x_z" form and are scaled by ShareMethods.exceptNum between DTO and scene units.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using ZXing;
using UnityEngine.Networking;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// 移动柱子关联 商品Dto
    /// </summary>
    /// <param name="_product"></param>
    /// <param name="_3dObj"></param>
    public void MoveProDtoObjWithRotateZhuZi(RoomProductDto _product, GameObject _3dObj, float _rotateOffset)
    {
        #region  日志
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveProDtoObjWithRotateZhuZi", false);
        #endregion

        // Scans the whole project product list rather than one room, so every product whose
        // onZhuZiGUID equals _product.gUID follows the rotation.
        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item != null && item.onZhuZiGUID == _product.gUID)
            {
                GameObject proObj = ShareMethods.GetProduct3DGObj(item.gUID);
                if (proObj != null)
                {
                    // Turns the attached object around the host's world position about the host's
                    // up axis, which changes both its position and its facing; an offset of 90
                    // swings it a quarter turn around the host and turns it by 90 degrees as well.
                    proObj.transform.RotateAround(_3dObj.transform.position, _3dObj.transform.up, _rotateOffset);
                    // Writes the resulting world yaw back into the DTO, so the saved angle matches
                    // what the scene now shows.
                    item.angle = proObj.transform.eulerAngles.y;
                    item.RoomDtoGuid = _product.RoomDtoGuid;//更新房间id
                    // Stores the new position as "x_z" in DTO units, taken from the local position
                    // times exceptNum; if exceptNum were 1000, a local x of 1.5 and z of 2 would
                    // give "1500_2000".
                    item.coordinate =
                        (proObj.transform.localPosition.x * ShareMethods.exceptNum).ToString() +
                        "_" +
                        (proObj.transform.localPosition.z * ShareMethods.exceptNum).ToString();
                }
            }
        }
    }

    /// <summary>
    /// 创建柱子踢脚线和顶线
    /// </summary>
    /// <param name="_roomProDto"></param>
    /// <param name="subObj"></param>
    public void CreateTiJiaoXianAndDingXianByRoomProDto(RoomProductDto _roomProDto, GameObject subObj)
    {
        #region  日志
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianByRoomProDto", false);
        #endregion

        int proID = 0;
        // The ID fields are strings, so a line is built only for a positive integer; an empty,
        // non-numeric, zero or negative ID skips that line.
        if (int.TryParse(_roomProDto.zhuZiTiJiaoXianID, out proID) && proID > 0)
        {
            Products proData = CSencesController.Instance.fnGetProducts(_roomProDto.zhuZiTiJiaoXianID, null, null);
            // The object name is the host gUID plus "_TiJiaoXian"; the delete method relies on the
            // gUID being part of this name.
            CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianGObjToZhuZi(_roomProDto, _roomProDto.gUID + "_TiJiaoXian", subObj, proData, _roomProDto.zhuZiTiJiaoXianHeight, true, true);
        }

        int dingProID = 0;
        // This block runs independently of the first one, so either line can exist without the
        // other.
        if (int.TryParse(_roomProDto.zhuZiDingXianID, out dingProID) && dingProID > 0)
        {
            Products dingProData = CSencesController.Instance.fnGetProducts(_roomProDto.zhuZiDingXianID, null, null);
            CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianGObjToZhuZi(_roomProDto, _roomProDto.gUID + "_DingXian", subObj, dingProData, _roomProDto.zhuZiDingXianHeight, true, true);
        }
    }

    /// <summary>
    /// 删除柱子踢脚线和顶线
    /// </summary>
    /// <param name="_roomProDto"></param>
    public void DeleteTiJiaoXianAndDingXianByRoomProDto(RoomProductDto _roomProDto)
    {
        #region  日志
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXianByRoomProDto", false);
        #endregion

        int proID = 0;
        // Removal also depends on the ID still being positive, so if the ID field has already been
        // cleared, the objects already in the scene stay.
        if (int.TryParse(_roomProDto.zhuZiTiJiaoXianID, out proID) && proID > 0)
        {
            // The loop runs forward while destroying, which works because Unity's Destroy defers
            // removal to the end of the frame, so childCount and the child indexes do not shift
            // during the loop.
            for (int j = 0; j < GlobalObject.tijiaoxianParent.transform.childCount; j++)
            {
                if (GlobalObject.tijiaoxianParent.transform.GetChild(j) != null)
                {
                    GameObject subObjApear = GlobalObject.tijiaoxianParent.transform.GetChild(j).gameObject;
                    // The match is a case-insensitive substring check on the gUID, so any child
                    // whose name contains it is removed, whatever its suffix.
                    if (subObjApear != null && subObjApear.name.ToLower().Contains(_roomProDto.gUID.ToLower()))
                    {
                        GameObject.Destroy(subObjApear);
                    }
                }
            }
        }

        int dingProID = 0;
        if (int.TryParse(_roomProDto.zhuZiDingXianID, out dingProID) && dingProID > 0)
        {
            for (int j = 0; j < GlobalObject.dingxianParent.transform.childCount; j++)
            {
                if (GlobalObject.dingxianParent.transform.GetChild(j) != null)
                {
                    GameObject subObjApear = GlobalObject.dingxianParent.transform.GetChild(j).gameObject;
                    if (subObjApear != null && subObjApear.name.ToLower().Contains(_roomProDto.gUID.ToLower()))
                    {
                        GameObject.Destroy(subObjApear);
                    }
                }
            }
        }
    }


    /// <summary>
    /// 删除柱子腰线  create 如果true就是重新创建
    /// </summary>
    /// <param name="_roomProDto"></param>
    public void DeleteYaoxianByRoomProDto(RoomProductDto _roomProDto, bool isClearDto, YaoXianDto _delYaoXian = null, bool create = false)
    {
        #region  日志
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteYaoxianByRoomProDto", false);
        #endregion

        // A given _delYaoXian removes just that line and its DTO; without it, every line in the
        // host's zhuZiYaoXianList is removed.
        if (_delYaoXian != null)
        {
            // Collects the objects the helper finds under yaoXianParent for the "Panding" names of
            // both the line and its WallTex, so these are gone before the bare-GUID objects are
            // looked up.
            List<GameObject> yaoxianPandig = ShareMethods.GetSubGameObjectsBySubName(GlobalObject.yaoXianParent, _delYaoXian.GUID + "Panding");

            List<GameObject> yaoxianTexPandig = ShareMethods.GetSubGameObjectsBySubName(GlobalObject.yaoXianParent, _delYaoXian.WallTex.GUID + "Panding");

            // DestroyImmediate removes each object at once, so the later lookups under
            // yaoXianParent cannot find these objects again.
            for (int j = yaoxianTexPandig.Count - 1; j >= 0; j--)
            {
                GameObject subObjApear = yaoxianTexPandig[j];
                if (subObjApear != null)
                {
                    GameObject.DestroyImmediate(subObjApear);
                }
            }
            for (int j = yaoxianPandig.Count - 1; j >= 0; j--)
            {
                GameObject subObjApear = yaoxianPandig[j];
                if (subObjApear != null)
                {
                    GameObject.DestroyImmediate(subObjApear);
                }
            }

            // Only the single object returned for each bare GUID is destroyed here, first for the
            // line and then for its WallTex.
            GameObject yaoXianObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, _delYaoXian.GUID);
            if (yaoXianObj != null)
            {
                GameObject.DestroyImmediate(yaoXianObj);
            }

            GameObject yaoXianTexObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, _delYaoXian.WallTex.GUID);
            if (yaoXianTexObj != null)
            {
                GameObject.DestroyImmediate(yaoXianTexObj);
            }

            if (_roomProDto != null && _roomProDto.zhuZiYaoXianList != null)
            {
                // In this branch the DTO is always removed from the host list, whatever isClearDto
                // is; isClearDto only applies in the branch for all lines.
                _roomProDto.zhuZiYaoXianList.Remove(_delYaoXian);
            }

        }
        else
        {
            // A null host or null list means nothing is destroyed in this branch.
            if (_roomProDto != null && _roomProDto.zhuZiYaoXianList != null)
            {
                foreach (YaoXianDto item in _roomProDto.zhuZiYaoXianList)
                {
                    if (item != null)
                    {
                        GameObject yaoXianObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, item.GUID);
                        if (yaoXianObj != null)
                        {
                            GameObject.DestroyImmediate(yaoXianObj);
                        }
                        GameObject yaoXianTexObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, item.WallTex.GUID);
                        if (yaoXianTexObj != null)
                        {
                            GameObject.DestroyImmediate(yaoXianTexObj);
                        }
                    }
                }

                // With isClearDto false, the DTOs stay in the list, so a following create call can
                // rebuild the same lines from them.
                if (isClearDto)
                {
                    _roomProDto.zhuZiYaoXianList.Clear();
                }
            }
        }

        if (create)
        {
            // Runs after the deletion steps, so the rebuild starts from a scene with the old line
            // objects already removed.
            CreateYaoXianGObjToZhuZi(_roomProDto);
        }
    }

    /// <summary>
    /// 销毁柱子
    /// </summary>
    /// <param name="_proData"></param>
    /// <param name="isInsertUndoAndRedo"></param>
    /// <param name="Is3D"></param>
    public void DeleteZhuZiWithProDto(RoomProductDto _proData, bool isInsertUndoAndRedo, bool Is3D)
    {
        #region  日志
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteZhuZiWithProDto", false);
        #endregion

        // Acts only for categoryID 22160; the host itself is not deleted here, only the products
        // whose onZhuZiGUID points at it.
        if (_proData != null && _proData.categoryID == 22160)
        {
            foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (item != null && item.onZhuZiGUID == _proData.gUID)
                {
                    ChangeProduct.Instance.DeleteFurniture(ShareMethods.GetProduct3DGObj(item.gUID), isInsertUndoAndRedo, Is3D);
                }
            }
        }
    }

    /// <summary>
    /// Puts the 3D object of cProductGUID back at its stored coordinate and floor margin and snaps
    /// it when it stands on the floor. It returns early for a missing or deleted DTO, for grouped
    /// products and for products with IsChangeHeight set. proDto is read for its ID before any
    /// check, so it must not be null.
    /// </summary>
    public void setShiPinHeightOrBedding(Products proDto, string cProductGUID)
    {
        #region  日志
        ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding begin proDto = "+ proDto.ID +"  cProductGUID = " + cProductGUID, false);
        #endregion

        RoomProductDto cRoomProDto = ShareMethods.GetProductDataByGUID(cProductGUID);
        if (cRoomProDto == null || cRoomProDto.DeleteStatus == 1)
        {
            return;
        }

        HouseGroupProduct productLevel2Group = null;
        HouseGroupProduct productLevel1Group = null;
        if (cRoomProDto != null)
        {
            GroupController.Instance.GetProductInGroupAndLevel1Group(cRoomProDto.gUID, out productLevel2Group, out productLevel1Group);
        }

        //组里的家具是直接设置上去的，所以不要去新计算位置
        if (productLevel2Group != null || productLevel1Group != null)
        {
            return;
        }

        if (cRoomProDto.IsChangeHeight)  //换高度的家具不自动吸附
        {
            return;
        }
        // The GUID is dropped from _2DModifyPro only after all early-return checks have passed.
        ShareMethods.shareMethods._2DModifyPro.Remove(cProductGUID);

        // coordinate must be "x_z" with two parsable floats, or float.Parse throws; realSize must
        // hold at least two parsable parts in the same way.
        string[] curPosition = cRoomProDto.coordinate.Split('_'); //获取家具的2D坐标                                                          
        string[] realSize = cRoomProDto.realSize.Split('_');      //商品的真实尺寸
        string[] originalSize = cRoomProDto.originalSize.Split('_'); //商品的原始尺寸
        float width = float.Parse(realSize[0]);
        float height = float.Parse(realSize[1]);

        GameObject _3DObj = ShareMethods.GetProduct3DGObj(cProductGUID);
        GameObject _2DObj = ShareMethods.GetProductGObj(cProductGUID, null);
        //重置3D坐标
        Vector3 new3DPos = new Vector3(float.Parse(curPosition[0]) / ShareMethods.exceptNum,
                                      (float)cRoomProDto.marginFloor / ShareMethods.exceptNum,
                                      float.Parse(curPosition[1]) / ShareMethods.exceptNum);

        // The position is applied only when both the 2D and 3D objects exist; otherwise the method
        // just logs its end.
        if (_3DObj != null && _2DObj != null)
        {
            _3DObj.transform.localPosition = new3DPos;

            #region  日志
            ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding", false);
            #endregion

            //下面设置家具高度满足条件
            if (cRoomProDto != null && cRoomProDto.marginFloor == 0 && _3DObj != null && _3DObj.transform.childCount > 0)
            {
                Transform jiajuChild = _3DObj.transform.GetChild(0);
                if (jiajuChild != null && jiajuChild.gameObject != null)
                {
                    GameObject jiajuFurniture = ShareMethods.GetSubGameObjectBySubName(jiajuChild.gameObject, "Furniture_XNT");

                    if (jiajuFurniture != null && jiajuFurniture.GetComponent<FurnitureInfo3D>() != null)
                    {
                        FurnitureInfo3D jiajuinfo3D = jiajuFurniture.GetComponent<FurnitureInfo3D>();
                        CHouse3D_Drag.current.onEndMoveOnMesh(cRoomProDto, jiajuinfo3D, _3DObj, null, true);
                    }
                }
            }

            #region  日志
            ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding !isBeddingInBed", false);
            #endregion

            // The height is set after the snap in both branches: carpets go to 0.003 and
            // everything else to marginFloor divided by exceptNum, so only the snap's x and z
            // changes remain.
            if (proDto.proSort == ProduceSortList.defaultDiTanID)  //地毯
            {
                _3DObj.transform.localPosition = new Vector3(
                    _3DObj.transform.localPosition.x, 0.003f,
                    _3DObj.transform.localPosition.z);
            }
            else
            {
                _3DObj.transform.localPosition = new Vector3(
                    _3DObj.transform.localPosition.x, (float)cRoomProDto.marginFloor / ShareMethods.exceptNum,
                    _3DObj.transform.localPosition.z);
            }
        }

        #region  日志
        ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding end", false);
        #endregion
    }

    /// <summary>
    /// Snaps every live product of the currently clicked room onto what lies below it, with whole
    /// groups handled once each.
    /// </summary>
    public void SetProductsOnDiTai()
    {
        RoomDto cRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (cRoomDto != null)
        {
            List<string> levle1Group = new List<string>();
            // Walks the room's GUID list from the last entry to the first, skipping missing or
            // deleted DTOs.
            for (int i = cRoomDto.RoomProductDtoGUIDList.Count - 1; i >= 0; i--)
            {
                RoomProductDto cRoomProDto = ShareMethods.GetProductDataByGUID(cRoomDto.RoomProductDtoGUIDList[i]);
                if (cRoomProDto != null && cRoomProDto.DeleteStatus == 0)
                {
                    HouseGroupProduct productLevel2Group = null;
                    HouseGroupProduct productLevel1Group = null;
                    GroupController.Instance.GetProductInGroupAndLevel1Group(cRoomProDto.gUID, out productLevel2Group, out productLevel1Group);
                    // A product with a level-1 group is handled through that group; a product with
                    // only a level-2 group falls through to the single-product branch.
                    if (productLevel1Group != null)
                    {
                        // levle1Group records the groups already seen, so a group with several
                        // members is snapped at most once, and only when AutoAttract is set.
                        if (!levle1Group.Contains(productLevel1Group.GUID))
                        {
                            levle1Group.Add(productLevel1Group.GUID);
                            if (productLevel1Group.AutoAttract)
                            {
                                //整组的放置在地毯上
                                CHouse3D_Drag.current.onEndMoveOnMesh(null, null, null, productLevel1Group, true);
                            }
                        }
                    }
                    else
                    {
                        //段商品就是换半高的，这种家具不参与自动吸附
                        if (!cRoomProDto.IsChangeHeight)  //换高度的家具不自动吸附
                        {
                            GameObject curGameOBj =  ShareMethods.GetProductGObj(cRoomProDto.gUID, null);
                            // Only products whose 2D object exists and is active are snapped;
                            // hidden ones keep their current place.
                            if (curGameOBj != null && curGameOBj.gameObject.activeSelf)
                            {
                                // Looks up the 3D object from the same list entry, so it belongs
                                // to the same product as the DTO.
                                GameObject cGameObject = ShareMethods.GetProduct3DGObj(cRoomDto.RoomProductDtoGUIDList[i]);
                                if (cGameObject != null && cGameObject.transform.childCount > 0)
                                {
                                    Transform jiajuChild = cGameObject.transform.GetChild(0);
                                    if (jiajuChild != null && jiajuChild.gameObject != null)
                                    {
                                        GameObject jiajuFurniture = ShareMethods.GetSubGameObjectBySubName(jiajuChild.gameObject, "Furniture_XNT");
                                        if (jiajuFurniture != null && jiajuFurniture.GetComponent<FurnitureInfo3D>() != null)
                                        {
                                            FurnitureInfo3D jiajuinfo3D = jiajuFurniture.GetComponent<FurnitureInfo3D>();
                                            CHouse3D_Drag.current.onEndMoveOnMesh(cRoomProDto, jiajuinfo3D, cGameObject, null, true);
                                        }
                                    }
                                }
                            }
                        }                    
                    }
                }
            }
        }
    }
}
