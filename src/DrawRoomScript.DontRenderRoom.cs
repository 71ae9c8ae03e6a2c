/*
 * Hides a room's 3D content by passing each related GameObject to
 * Model3DLayer.setModel3DLayerToNotRender, with one helper per kind of content: walls, floor
 * marks, floor and ceiling, BoDaXian, wall extras, products, JuZhong custom images and ceiling
 * partitions. The helpers read the shared ShareMethods.currentProgramData. Its ProviderVersion
 * picks between the DTO lists and the GaiaDrawingEnginee data. When a clicked room is given, the
 * wall helpers leave that room's walls as they are. BirdEyeView is the public entry here; it
 * switches the view to the 3D home mode according to basicsProviderType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GaiaDrawingEnginee;
using UnityEngine;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Hides each live wall listed in this room's WallGUIDList, looking each one up by GUID, but in
    /// ProviderVersion 1 it leaves alone any wall the clicked room also lists.
    /// </summary>
    void setDontRenderRoom_onlySetWall(RoomDto _room, RoomDto curClickRoom) {

        //墙

        foreach (string _wallGUID in _room.WallGUIDList) {

            // The GUID list only holds identifiers, so the wall data has to be looked up before
            // its DeleteStatus can be checked.
            RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_wallGUID);

            // A DeleteStatus of 1 marks a wall as logically deleted, so it is skipped.
            if (_wall != null && _wall.DeleteStatus != 1) {
                // The empty branch is how a shared wall is kept: if room A is hidden while room B
                // is clicked and both list wall W, W stays rendered. This applies only in
                // ProviderVersion 1, and only when a clicked room exists.
                if (ShareMethods.currentProgramData.ProviderVersion==1 && (curClickRoom != null && curClickRoom.WallGUIDList.Contains(_wallGUID))) {
                    
                }
                else {

                    // A wall whose 3D object cannot be found is skipped without any layer change.
                    GameObject wallGameObject = ShareMethods.GetWall3DGObj(_wall);

                    if (wallGameObject!=null) {


                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom SetAllChildrenLayerToDontRender");

                        Model3DLayer.setModel3DLayerToNotRender(wallGameObject);
                    }
                }
            }  
        }
    }

    /// <summary>
    /// Hides the 3D floor marks that belong to this room; nothing happens unless ProviderVersion is
    /// 2.
    /// </summary>
    void setDontRenderRoom_floorMarks(RoomDto _room)
    {
        // Floor marks come from the drawing engine's data context, not from the room DTO, so they
        // exist only in the version 2 data path.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            List<GaiaDrawingEnginee.Attachment.RoomFloorMark> _roomFloorMarkList =
                AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMarks();

            foreach (GaiaDrawingEnginee.Attachment.RoomFloorMark _floorMark in _roomFloorMarkList)
            {
                // Marks are matched to the room by comparing the mark's Room.GUID with the room
                // DTO's gUID.
                if (_floorMark != null && _floorMark.Room.GUID == _room.gUID)
                {
                    // The object is found through a scene-wide name search, using the mark GUID
                    // with the suffix "_3DFloorMark".
                    Model3DLayer.setModel3DLayerToNotRender(GameObject.Find(_floorMark.GUID + "_3DFloorMark"));

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom _floorMark.GUID = " + _floorMark.GUID);

                }
            }
        }
    }

    /// <summary>
    /// Hides the room's floor and ceiling objects, which are both fetched in one call by room GUID.
    /// </summary>
    void setDontRenderRoom_floorAndCeil(RoomDto _room)
    {
        //地面和天花板

        GameObject floor = null;
        GameObject ceil = null;

        // Both out variables are set to null first so that they have a defined value before the
        // call fills them.
        ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(_room.gUID, out ceil, out floor);

        Model3DLayer.setModel3DLayerToNotRender(floor);
        Model3DLayer.setModel3DLayerToNotRender(ceil);
    }

    /// <summary>
    /// Hides every live BoDaXian in the room, together with the objects for its walls and one point
    /// per wall. All of these are looked up by GUID under GlobalObject.boDaXianParent.
    /// </summary>
    void setDontRenderRoom_boDaXian(RoomDto _room)
    {
        //如果有拨打线齐
            
            if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0) {
            
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom 拨打线");
                
                foreach (BoDaXianDto _boDaXian in _room.BoDaXianList) {
                    // Entries that are null or have a DeleteStatus of 1 are skipped, together with
                    // all of their walls and points.
                    if (_boDaXian!=null && _boDaXian.DeleteStatus!=1) {
                        //父级拨打线的3d
                        Model3DLayer.setModel3DLayerToNotRender(ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, _boDaXian.GUID
                        ));
                        //子级拨打线
                        //遍历子级集合
                        for(int i=0;i<_boDaXian.BoDaXianWalls.Count;i++)
                        {
                            if (_boDaXian.BoDaXianWalls[i] != null)
                            {
                                Model3DLayer.setModel3DLayerToNotRender(ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, _boDaXian.BoDaXianWalls[i]
                                    .GUID));
                            BoDaXianWallDto _boDaXianWallDto = _boDaXian.BoDaXianWalls[i];

                                // The point is resolved from the wall's BeginPointGUID within this
                                // BoDaXian; when no point is returned, only the wall object is
                                // hidden.
                                BoDaXianPointDto curEndPointDto = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(_boDaXianWallDto.BeginPointGUID, _boDaXian);
                                if (curEndPointDto != null)
                                {
                                    Model3DLayer.setModel3DLayerToNotRender(ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, curEndPointDto.GUID
                                    ));
                                }

                            }
                        }
                    }
                }
            }
    }

    /// <summary>
    /// Walks every wall in the program, not only this room's walls, and hides each live wall that
    /// does not touch the clicked room. With each wall it also hides that wall's marks (version 2),
    /// its A and B side TiJiaoXian objects, its live YaoXian and textures, and its JuZhong custom
    /// images.
    /// </summary>
    void setDontRenderRoom_Wall(RoomDto _room, RoomDto curClickRoom)
    {

            foreach (RoomWallDto _wall in ShareMethods.currentProgramData.WallList) {
                        
                if (_wall!=null && _wall.DeleteStatus!=1) {
                            
                            // Both this check and the next keep a wall visible when either of its
                            // mesh sides belongs to the clicked room. For example, a wall with
                            // WallmeshARoomGuid "R1" is kept while room "R1" is clicked. If no
                            // room is clicked, every live wall passes both checks.
                            if (string.IsNullOrEmpty(_wall.WallmeshARoomGuid) || curClickRoom==null || !(_wall.WallmeshARoomGuid == curClickRoom.gUID)) {

                                    if (string.IsNullOrEmpty(_wall.WallmeshBRoomGuid) || curClickRoom == null || !(_wall.WallmeshBRoomGuid == curClickRoom.gUID)) {

                                        // In ProviderVersion 1 the clicked room's own WallGUIDList
                                        // also protects a wall, even when neither mesh side GUID
                                        // matches.
                                        if (ShareMethods.currentProgramData.ProviderVersion==1 && (curClickRoom != null && curClickRoom.WallGUIDList.Contains(_wall.gUID))) {

                                        } else {
                                                                    
                                        GameObject wallGameObject;

                                        // Wall marks exist only in the engine data of
                                        // ProviderVersion 2. They are hidden before the wall
                                        // itself, but the wall is hidden either way.
                                        if (ShareMethods.currentProgramData.ProviderVersion == 2 ) {

                                            GaiaDrawingEnginee.GaiaWall _GaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);

                                            if (_GaiaWall != null) {

                                                List<GaiaDrawingEnginee.Attachment.WallMark> _wmList = _GaiaWall.GetRoomWallMarks();

                                                if (_wmList.Count > 0) {
                                                    foreach (GaiaDrawingEnginee.Attachment.WallMark _wm in _wmList) {
                                                        if (_wm != null) {
                                                            // Each mark's object is found by its GUID plus
                                                            // "_3DWallMark" through a scene-wide name search.
                                                            GameObject wallGameObject_21 = GameObject.Find(_wm.GUID + "_3DWallMark");

                                                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom _wm.GUID = " + _wm.GUID);

                                                            Model3DLayer.setModel3DLayerToNotRender(wallGameObject_21);
                                                        }
                                                    }
                                                }

                                            }

                                        }

                                        wallGameObject = ShareMethods.GetWall3DGObj(_wall);
                                                        
										if (wallGameObject!=null) {
                                            Model3DLayer.setModel3DLayerToNotRender(wallGameObject);
                                        }
                                            
                                        //墙体右上角提交线

                                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom tijiaoxian");

                                        GameObject ATijiaoxian = null;
                                        GameObject ATijiaoxian1 = null;

                                        GameObject ATijiaoxian2 = null;
                                        GameObject ATijiaoxian3 = null;

                                        GameObject ATijiaoxian4 = null;
                                        GameObject ATijiaoxian5 = null;

                                        GameObject BTijiaoxian = null;
                                        GameObject BTijiaoxian1 = null;

                                        GameObject BTijiaoxian2 = null;
                                        GameObject BTijiaoxian3 = null;

                                        GameObject BTijiaoxian4 = null;
                                        GameObject BTijiaoxian5 = null;


                                        

                                        // Each side ("a" and "b") returns six objects through out
                                        // parameters, so twelve objects are hidden per wall. The
                                        // variables start as null so they are always assigned
                                        // before use.
                                        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "a", out ATijiaoxian, out ATijiaoxian1, out ATijiaoxian2, out ATijiaoxian3, out ATijiaoxian4, out ATijiaoxian5);

                                        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "b", out BTijiaoxian, out BTijiaoxian1, out BTijiaoxian2, out BTijiaoxian3, out BTijiaoxian4, out BTijiaoxian5);
                                      

                                        Model3DLayer.setModel3DLayerToNotRender(ATijiaoxian);
                                        Model3DLayer.setModel3DLayerToNotRender(ATijiaoxian1);
                                        Model3DLayer.setModel3DLayerToNotRender(ATijiaoxian2);
                                        Model3DLayer.setModel3DLayerToNotRender(ATijiaoxian3);
                                        Model3DLayer.setModel3DLayerToNotRender(ATijiaoxian4);
                                        Model3DLayer.setModel3DLayerToNotRender(ATijiaoxian5);

                                        Model3DLayer.setModel3DLayerToNotRender(BTijiaoxian);
                                        Model3DLayer.setModel3DLayerToNotRender(BTijiaoxian1);
                                        Model3DLayer.setModel3DLayerToNotRender(BTijiaoxian2);
                                        Model3DLayer.setModel3DLayerToNotRender(BTijiaoxian3);
                                        Model3DLayer.setModel3DLayerToNotRender(BTijiaoxian4);
                                        Model3DLayer.setModel3DLayerToNotRender(BTijiaoxian5);

                                        //遥线

                                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom yaoxian");

                                        if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0) {
                                            for (int index22 = 0; index22 < _wall.YaoXianList.Count; index22++) {
                                                //如果这个瑶线被逻辑删除了，就跳过
                                                YaoXianDto tempYaoXianInfo = _wall.YaoXianList[index22];

                                                // Only a DeleteStatus of exactly 0 counts as live
                                                // here, which is a stricter test than the "!= 1"
                                                // used for the walls.
                                                if (tempYaoXianInfo != null && tempYaoXianInfo.DeleteStatus==0) {

                                                    // The YaoXian object and its wall texture are looked
                                                    // up separately: one by the YaoXian GUID and one by
                                                    // its WallTex GUID.
                                                    GameObject yaoxianGO = ShareMethods.GetProduct3DGObj(tempYaoXianInfo.GUID);

                                                    GameObject yaoxianGOTexture = ShareMethods.GetProduct3DGObj(tempYaoXianInfo.WallTex.GUID);


                                                    Model3DLayer.setModel3DLayerToNotRender(yaoxianGO);
                                                    Model3DLayer.setModel3DLayerToNotRender(yaoxianGOTexture);

                                                }
                                            }
                                        }

                                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom HouseUsedCustomImage");

                                        foreach (HouseUsedCustomImage hui in ShareMethods.currentProgramData.HouseUsedCustomImage) {
                                            // A custom image is hidden only if its State is not 1,
                                            // it sits on this exact wall, its gUID is longer than
                                            // 5 characters and its ShowType is JuZhong.
                                            if (hui != null && hui.State != 1 && hui.WallGUID == _wall.gUID && hui.gUID != null && hui.gUID.Length > 5 && hui.ShowType == CustomImageType.JuZhong) {
                                                GameObject hpeGameobject = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, hui.gUID);

                                                if (hpeGameobject != null) {
                                                    Model3DLayer.setModel3DLayerToNotRender(hpeGameobject);
                                                }
                                            }
                                        }

                                        }

                                    }

                                }

                }
            }
    }

    /// <summary>
    /// Hides every live product whose RoomDtoGuid contains this room's gUID. Only when the
    /// product's own 3D object is found does it also hide the product's TiJiaoXian, DingXian and
    /// YaoXian objects.
    /// </summary>
    void setDontRenderRoom_Furniture(RoomDto _room)
    {
			foreach(RoomProductDto _roomProductDto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // The room test uses Contains on RoomDtoGuid rather than an equality check.
                if (_roomProductDto!=null && _roomProductDto.DeleteStatus!=1  && _roomProductDto.RoomDtoGuid != null && _roomProductDto.RoomDtoGuid.Contains(_room.gUID)) {


                    GameObject productGameObject = ShareMethods.GetProduct3DGObj(_roomProductDto.gUID);

                    // All of the attached-line handling below is nested here, so a product with no
                    // 3D object keeps its lines as they are.
                    if (productGameObject!=null) {
                        Model3DLayer.setModel3DLayerToNotRender(productGameObject);

                        //提交线

                        if (string.IsNullOrEmpty(_roomProductDto.zhuZiTiJiaoXianID) == false) {

                            // Four names are built from the product gUID, so a product "P9" gives
                            // "P9_TiJiaoXian_1" to "P9_TiJiaoXian_4" under tijiaoxianParent. Any
                            // index without a matching object is skipped.
                            for (int indexXX1 = 0; indexXX1 < 4; indexXX1++) {
                                //生成任意名字，唯一即可（生成提交线、定线）

                                string zhuZiTiJiaoXianIDWithEndName = _roomProductDto.gUID+ "_TiJiaoXian_" + (indexXX1 + 1).ToString();

                                GameObject TiJiaoXianIDWithEndNameGO
                                    = ShareMethods.GetSubGameObjectBySubName(
                                        GlobalObject.tijiaoxianParent, zhuZiTiJiaoXianIDWithEndName);

                                if (TiJiaoXianIDWithEndNameGO != null) {
                                    Model3DLayer.setModel3DLayerToNotRender(TiJiaoXianIDWithEndNameGO);
                                }
                            }
                        }

                        if (string.IsNullOrEmpty(_roomProductDto.zhuZiDingXianID) == false) {
                            // This uses the same four-name pattern as above, with "_DingXian_1" to
                            // "_DingXian_4" looked up under dingxianParent.
                            for (int indexXX1 = 0; indexXX1 < 4; indexXX1++) {
                                
                                string zhuZiDingXianIDWithEndName = _roomProductDto.gUID+ "_DingXian_" + (indexXX1 + 1).ToString();

                                GameObject DingXianIDWithEndNameGO
                                    = ShareMethods.GetSubGameObjectBySubName(
                                        GlobalObject.dingxianParent, zhuZiDingXianIDWithEndName);

                                if (DingXianIDWithEndNameGO != null) {
                                    Model3DLayer.setModel3DLayerToNotRender(DingXianIDWithEndNameGO);
                                }
                            }
                        }

                        //遥线 
                        if (_roomProductDto.zhuZiYaoXianList != null && _roomProductDto.zhuZiYaoXianList.Count > 0) {
                            
                            // Each YaoXian here is looked up under yaoXianParent by its own GUID
                            // and by its WallTex GUID, and each object found is hidden separately.
                            foreach (YaoXianDto _curYaoXian in _roomProductDto.zhuZiYaoXianList) {
                                if (_curYaoXian!=null) {
									
								
									//正常的Yaoxian.
									GameObject _yaoxangui = ShareMethods.GetSubGameObjectBySubName(
										GlobalObject.yaoXianParent, _curYaoXian.GUID);

									//正常的YaoXianTexture.
									GameObject _yaoxangui1 = ShareMethods.GetSubGameObjectBySubName(
										GlobalObject.yaoXianParent, _curYaoXian.WallTex.GUID);

									if (_yaoxangui!=null) {
                                        Model3DLayer.setModel3DLayerToNotRender(_yaoxangui);
                                    }

									if (_yaoxangui1!=null) {
										Model3DLayer.setModel3DLayerToNotRender(_yaoxangui1);
									}


								}
                            }
                        }


                        }
                }
            }
    }

    /// <summary>
    /// Hides JuZhong custom images across the whole program whose WallGUID contains this room's
    /// gUID and whose State is not 1. They are looked up under furniturePanel.
    /// </summary>
    void setDontRenderRoom_CustomImage(RoomDto _room)
    {
            foreach (HouseUsedCustomImage _hui in ShareMethods.currentProgramData.HouseUsedCustomImage) {
                if (_hui!=null && _hui.State!=1 && _hui.WallGUID.Contains(_room.gUID)==true && _hui.ShowType == CustomImageType.JuZhong) {
                    GameObject juzhongimgGameobject = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, _hui.gUID);

                    if (juzhongimgGameobject!=null) {
                        Model3DLayer.setModel3DLayerToNotRender(juzhongimgGameobject);
                    }
                }
            }
    }

    /// <summary>
    /// Hides each ceiling partition in the room and then each of its points; both are looked up by
    /// GUID under CeilingPartitionParent.
    /// </summary>
    void setDontRenderRoom_CeilingPartition(RoomDto _room)
    {
            //游历天花板
            foreach(CeilingPartitionDto _ceilingPartitionDto in _room.CeilingPartitionList)
            {
                if (_ceilingPartitionDto!=null) {
                    GameObject ceiGO = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, _ceilingPartitionDto.GUID);
                    if (ceiGO!=null) {
                        Model3DLayer.setModel3DLayerToNotRender(ceiGO);
                    }

                    //遍历天花板的点
                    foreach(CeilingPartitionPointDto _ceilingPartitionPointDto in _ceilingPartitionDto.CeilingPartitionPointList)
                    {
                        // A missing partition object does not stop its points from being
                        // processed, because the point loop runs whenever the partition DTO is not
                        // null.
                        if (_ceilingPartitionPointDto!=null) {
                            GameObject ceiGOPoint = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, _ceilingPartitionPointDto.GUID);
                            if (ceiGOPoint != null) {
                                Model3DLayer.setModel3DLayerToNotRender(ceiGOPoint);
                            }
                        }
                    }
                }
            }
    }

    /// <summary>
    /// Enters the 3D home view. A basicsProviderType of 2 uses the accurate-draw path; any other
    /// value runs the home-mode coroutine. It then sets the orbit camera's minPitch to 0.
    /// </summary>
    public void BirdEyeView()
    {

            // A timing log is sent with the provider type before the branch, so it is recorded on
            // either path.
            mySendLogController.createU3DBirdEyeViewTimeLog(sendLogCheckNum.CallerStartTime, "basicsProviderType = " + ShareMethods.currentProgramData.basicsProviderType.ToString());


            if (ShareMethods.currentProgramData.basicsProviderType == 2)
            {

                AccurateDrawGo3DHome();

            }
            else
            {

                // StartCoroutine returns at the coroutine's first yield, so the minPitch
                // assignment below can run before Go3DByHomeMode finishes.
                StartCoroutine(Go3DByHomeMode());
            }

            //先修改全局变量中最小下俯角度为0

            GlobalObject.camera3D.GetComponent<TBOrbit>().minPitch = 0f;

    }
}
