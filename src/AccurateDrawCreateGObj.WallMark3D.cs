/*
 * Builds and refreshes the Unity 3D objects for wall-mounted items, double-faced wall attachments,
 * and door, window and hole entities on walls. create3DWallMark picks a prefab by mark type and
 * scales it from the mark's size. It then places and turns the object along its wall.
 * createDoubleFaceAttachment3DGobjByRoom walks every double-faced attachment in the data context
 * and keeps only those on the given room's walls, or all of them when no room is given. The render
 * flags set by SetHasRender3D and the object names built from a GUID plus a suffix are the shared
 * state that lets later calls find, destroy and rebuild earlier objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using static ProduceSortList;
using Vector3 = UnityEngine.Vector3;

public partial class AccurateDrawCreateGObj : MonoBehaviour
{
    /// <summary>
    /// Rebuilds one wall mark's 3D object each call; marks that are null or have no wall are
    /// ignored.
    /// </summary>
    public void create3DWallMark(GaiaDrawingEnginee.Attachment.WallMark wallMark)
    {
        if (wallMark != null)
        {
            if (wallMark.Wall != null)
            {
                // A mark drawn before has its flag cleared and its object removed at once.
                // DestroyImmediate, unlike the frame-deferred Destroy, keeps the old object from
                // sharing its name with the new one, so later GameObject.Find calls on that name
                // hit only the rebuilt object.
                if (GetHasRender3D(wallMark.GUID))
                {
                    RemoveHasRender3D(wallMark.GUID);
                    DestroyImmediate(GameObject.Find(wallMark.GUID + "_3DWallMark"));
                }
                GameObject wallMarkGObj = null;
                float lengthScale = 0;
                float heightScale = 0;
                float widthScale = 0;
                // Each case picks a prefab and divides the mark's Specification size by that
                // prefab's reference size, giving a scale per axis. For example, Length 200
                // against a reference length of 100 gives lengthScale 2. Some types share a prefab
                // or reference size: both electricity boxes use the same set, and the socket types
                // all divide by the wallMarkWangKou sizes.
                switch (wallMark.WallMarkType)
                {
                    case GaiaDrawingEnginee.Attachment.WallMarkType.HangingStove://挂式火炉
                        wallMarkGObj = Instantiate(my3DWallMarkBiGuaLuPrefab);
                        lengthScale = (float)wallMark.Specification.Length / wallMarkBiGuaLuLength;
                        heightScale = (float)wallMark.Specification.Height / wallMarkBiGuaLuHeight;
                        widthScale = (float)wallMark.Specification.Width / wallMarkBiGuaLuWidth;
                        break;
                    case GaiaDrawingEnginee.Attachment.WallMarkType.Switch://开关 
                        wallMarkGObj = Instantiate(my3DWallMarkKaiGuanPrefab);
                        lengthScale = (float)wallMark.Specification.Length / wallMarkKaiGuanLength;
                        heightScale = (float)wallMark.Specification.Height / wallMarkKaiGuanHeight;
                        widthScale = (float)wallMark.Specification.Width / wallMarkKaiGuanWidth;
                        break;
                    case GaiaDrawingEnginee.Attachment.WallMarkType.AirConditionVent://空调口
                        wallMarkGObj = Instantiate(my3DWallMarkKongTiaoPrefab);
                        lengthScale = (float)wallMark.Specification.Length / wallMarkKongTiaoLength;
                        heightScale = (float)wallMark.Specification.Height / wallMarkKongTiaoHeight;
                        widthScale = (float)wallMark.Specification.Width / wallMarkKongTiaoWidth;
                        break;
                    case GaiaDrawingEnginee.Attachment.WallMarkType.Radiator://暖气片
                        wallMarkGObj = Instantiate(my3DWallMarkNuanQiPianPrefab);
                        lengthScale = (float)wallMark.Specification.Length / wallMarkNuanQiPianLength;
                        heightScale = (float)wallMark.Specification.Height / wallMarkNuanQiPianHeight;
                        widthScale = (float)wallMark.Specification.Width / wallMarkNuanQiPianWidth;
                        break;
                    case GaiaDrawingEnginee.Attachment.WallMarkType.ForceElectricityBox://强电箱
                        wallMarkGObj = Instantiate(my3DWallMarkRuoDianXiangPrefab);
                        lengthScale = (float)wallMark.Specification.Length / wallMarkDianXiangLength;
                        heightScale = (float)wallMark.Specification.Height / wallMarkDianXiangHeight;
                        widthScale = (float)wallMark.Specification.Width / wallMarkDianXiangWidth;
                        break;
                    case GaiaDrawingEnginee.Attachment.WallMarkType.NaturalGasMeter://燃气表
                        wallMarkGObj = Instantiate(my3DWallMarkRanQiBiaoPrefab);
                        lengthScale = (float)wallMark.Specification.Length / wallMarkRanQiBiaoLength;
                        heightScale = (float)wallMark.Specification.Height / wallMarkRanQiBiaoHeight;
                        widthScale = (float)wallMark.Specification.Width / wallMarkRanQiBiaoWidth;
                        break;
                    case GaiaDrawingEnginee.Attachment.WallMarkType.WeekElectricityBox://弱电箱
                        wallMarkGObj = Instantiate(my3DWallMarkRuoDianXiangPrefab);
                        lengthScale = (float)wallMark.Specification.Length / wallMarkDianXiangLength;
                        heightScale = (float)wallMark.Specification.Height / wallMarkDianXiangHeight;
                        widthScale = (float)wallMark.Specification.Width / wallMarkDianXiangWidth;
                        break;
                    case GaiaDrawingEnginee.Attachment.WallMarkType.ThreeHoles://三孔插座
                        wallMarkGObj = Instantiate(my3DWallMarkSanKongPrefab);
                        lengthScale = (float)wallMark.Specification.Length / wallMarkWangKouLength;
                        heightScale = (float)wallMark.Specification.Height / wallMarkWangKouHeight;
                        widthScale = (float)wallMark.Specification.Width / wallMarkWangKouWidth;
                        break;
                    case GaiaDrawingEnginee.Attachment.WallMarkType.WaterMeter://水表 
                        wallMarkGObj = Instantiate(my3DWallMarkShuiBiaoPrefab);
                        lengthScale = (float)wallMark.Specification.Length / wallMarkShuiBiaoLength;
                        heightScale = (float)wallMark.Specification.Height / wallMarkShuiBiaoHeight;
                        widthScale = (float)wallMark.Specification.Width / wallMarkShuiBiaoWidth;
                        break;
                    case GaiaDrawingEnginee.Attachment.WallMarkType.NetWorkSocket://网络插座 
                        wallMarkGObj = Instantiate(my3DWallMarkWangKouPrefab);
                        lengthScale = (float)wallMark.Specification.Length / wallMarkWangKouLength;
                        heightScale = (float)wallMark.Specification.Height / wallMarkWangKouHeight;
                        widthScale = (float)wallMark.Specification.Width / wallMarkWangKouWidth;
                        break;
                    case GaiaDrawingEnginee.Attachment.WallMarkType.FineHoles://五孔插座 
                        wallMarkGObj = Instantiate(my3DWallMarkWuKongPrefab);
                        lengthScale = (float)wallMark.Specification.Length / wallMarkWangKouLength;
                        heightScale = (float)wallMark.Specification.Height / wallMarkWangKouHeight;
                        widthScale = (float)wallMark.Specification.Width / wallMarkWangKouWidth;
                        break;
                    case GaiaDrawingEnginee.Attachment.WallMarkType.WallBeam://墙体梁
                        wallMarkGObj = Instantiate(my3DWallMarkPrefab);
                        lengthScale = (float)wallMark.Specification.Length / wallMarkDefaultLength;
                        heightScale = (float)wallMark.Specification.Height / wallMarkDefaultHeight;
                        widthScale = wallMark.Specification.Width / wallMarkDefaultWidth;
                        break;
                    case GaiaDrawingEnginee.Attachment.WallMarkType.WallColumn://墙体柱
                        wallMarkGObj = Instantiate(my3DWallMarkPrefab);
                        lengthScale = (float)wallMark.Specification.Length / wallMarkDefaultLength;
                        heightScale = (float)wallMark.Specification.Height / wallMarkDefaultHeight;
                        widthScale = wallMark.Specification.Width / wallMarkDefaultWidth;
                        break;
                    case GaiaDrawingEnginee.Attachment.WallMarkType.Flue://烟道
                        wallMarkGObj = Instantiate(my3DWallMarkPrefab);
                        lengthScale = (float)wallMark.Specification.Length / wallMarkDefaultLength;
                        heightScale = (float)wallMark.Specification.Height / wallMarkDefaultHeight;
                        widthScale = wallMark.Specification.Width / wallMarkDefaultWidth;
                        break;
                    case GaiaDrawingEnginee.Attachment.WallMarkType.CableTV://有线电视插座
                        wallMarkGObj = Instantiate(my3DWallMarkYouXianPrefab);
                        lengthScale = (float)wallMark.Specification.Length / wallMarkWangKouLength;
                        heightScale = (float)wallMark.Specification.Height / wallMarkWangKouHeight;
                        widthScale = (float)wallMark.Specification.Width / wallMarkWangKouWidth;
                        break;
                }
                // The flag is set before the object is set up. It stays set even if the object is
                // destroyed further down.
                SetHasRender3D(wallMark.GUID);
                // WallMarkData on the "3DWallMark" child links the scene object back to its data
                // object, so code that hits the child can reach the mark.
                wallMarkGObj.transform.Find("3DWallMark").gameObject.AddComponent<WallMarkData>().myWallMark = wallMark;
                wallMarkGObj.name = wallMark.GUID + "_3DWallMark";
                GameObject wallMarkPrePare3D = wallMarkGObj.transform.Find("3DWallMark").gameObject;
                // The mark's position is divided by ShareMethods.exceptNum, the same divisor used
                // below for door, window and hole positions.
                wallMarkGObj.transform.localPosition = wallMark.Position / ShareMethods.exceptNum;
                // The wall's x and z coordinates are taken as a 2D line. Its angle, negated,
                // becomes the Y rotation, the same convention used for doors at the end of the
                // file.
                UnityEngine.Vector2 startpos = new UnityEngine.Vector2(wallMark.Wall.StartingPoint.ToVector3().x, wallMark.Wall.StartingPoint.ToVector3().z);
                UnityEngine.Vector2 endpos = new UnityEngine.Vector2(wallMark.Wall.EndingPoint.ToVector3().x, wallMark.Wall.EndingPoint.ToVector3().z);
                float fl = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startpos, endpos);
                wallMarkGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, -fl, 0));
                // The scale goes on the root, so the child colliders added below are stretched by
                // the same factors.
                wallMarkGObj.transform.localScale = new Vector3(lengthScale, heightScale, widthScale);
                // The "3DWallMark" child gets a new BoxCollider. Its nested "BoxSize" child must
                // already carry a BoxCollider; that one gets a fixed local size and is switched
                // on.
                GameObject prePare3DGameObj = ShareMethods.GetSubGameObjectBySubName(wallMarkGObj, "3DWallMark");
                prePare3DGameObj.AddComponent<BoxCollider>();
                GameObject boxSize = ShareMethods.GetSubGameObjectBySubName(prePare3DGameObj, "BoxSize");
                boxSize.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.1f, 0.2f);
                boxSize.SetActive(true);
                // Flues and wall columns are built in full and then destroyed right away unless
                // showEditWallMark3D is on. Their render flag stays set, so the next call takes
                // the removal branch at the top first.
                if (wallMark.WallMarkType == WallMarkType.Flue || wallMark.WallMarkType == WallMarkType.WallColumn)
                {
                    if (!AccurateDrawShareMathods.current.showEditWallMark3D)
                    {
                        DestroyImmediate(wallMarkGObj);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 根据去数据中心获取所有的3D模型数据
    /// </summary>
    public void createDoubleFaceAttachment3DGobjByRoom(GaiaDrawingEnginee.GaiaRoom _curRoom)
    {
        // The list stays empty when no room is given. In that case every attachment is accepted
        // further down without consulting it.
        List<GaiaWall> roomWallList = new List<GaiaWall>();
        if (_curRoom != null)
        {
            roomWallList = _curRoom.GetWalls();
        }
        List<DoubleFaceAttachment> doubleFaceAttachments = current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
        if (doubleFaceAttachments != null)
        {
            //若doubleFaceAttachments之前就渲染在3D场景中了则不需要重新在生成
            if (doubleFaceAttachments.Count > 0)
            {

                // For each attachment, the code decides whether it belongs to the room, then
                // clears any earlier render and rebuilds it only if it belongs.
                foreach (DoubleFaceAttachment doubleFaceAttachment in doubleFaceAttachments)
                {
                    bool hasAdd = false;
                    //1.0板块 检测当前doubleFaceAttachments是否附着在当前房间的墙体上
                    if (_curRoom != null)
                    {
                        // Either the front face wall or the back wall being in the room is enough.
                        // The two checks are independent, so an attachment on a shared wall
                        // matches both rooms.
                        if (doubleFaceAttachment.AttachedWallFaceGUID != null)
                        {
                            GaiaWall gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(doubleFaceAttachment.AttachedWallFaceGUID);
                            if (roomWallList.Contains(gaiaWall))
                            {
                                hasAdd = true;//只要AttachedWallFaceGUID或AttachedWallBackGUID之中有一个在墙体列表内则就为true
                            }
                        }

                        if (doubleFaceAttachment.AttachedWallBackGUID != null)
                        {
                            GaiaWall gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(doubleFaceAttachment.AttachedWallBackGUID); ;
                            if (roomWallList.Contains(gaiaWall))
                            {
                                hasAdd = true;//只要AttachedWallFaceGUID或AttachedWallBackGUID之中有一个在墙体列表内则就为true
                            }
                        }
                    }
                    else if (_curRoom == null)
                    {
                        hasAdd = true;//没有传入当前room则3D全部生成
                    }

                    //2.0 若当前wallmark在3D模型中是生成的状态则先清除3D模型再根据条件判断是否需要生成3D
                    if (GetHasRender3D(doubleFaceAttachment.GUID))
                    {
                        RemoveHasRender3D(doubleFaceAttachment.GUID);
                        Destroy(GameObject.Find(doubleFaceAttachment.GUID + "_3D"));

                        // L-shaped bay windows own three extra objects with suffixes 1 to 3, and
                        // these are removed along with the main one.
                        if (doubleFaceAttachment.Type == AttachmentType.LBayWindow)//如果添加的是双面贴附-L型飘窗对象
                        {
                            Destroy(GameObject.Find(doubleFaceAttachment.GUID + "_3D1"));
                            Destroy(GameObject.Find(doubleFaceAttachment.GUID + "_3D2"));
                            Destroy(GameObject.Find(doubleFaceAttachment.GUID + "_3D3"));
                        }
                    }
                    //3.0 若当前wallmark在墙体参数列表内则设置为已经生成状态并创建3D模型否则无视
                    if (hasAdd)
                    {
                        // Step 2 has already cleared the flag for anything drawn before, so an
                        // accepted attachment is rebuilt on every call rather than skipped.
                        if (!GetHasRender3D(doubleFaceAttachment.GUID))
                        {
                            SetHasRender3D(doubleFaceAttachment.GUID);
                            create3DDoubleFaceAttachment(doubleFaceAttachment);
                        }
                    }
                    else
                    {
                        // Attachments outside the room lose their flag and objects, whether or not
                        // they were drawn before.
                        RemoveHasRender3D(doubleFaceAttachment.GUID);
                        Destroy(GameObject.Find(doubleFaceAttachment.GUID + "_3D"));

                        if (doubleFaceAttachment.Type == AttachmentType.LBayWindow)//如果删除的是双面贴附-L型飘窗对象
                        {
                            Destroy(GameObject.Find(doubleFaceAttachment.GUID + "_3D1"));
                            Destroy(GameObject.Find(doubleFaceAttachment.GUID + "_3D2"));
                            Destroy(GameObject.Find(doubleFaceAttachment.GUID + "_3D3"));
                        }
                    }
                }
            }
        }
        // createLwin3DGobj runs on every call, even when the data context returns no attachment
        // list.
        createLwin3DGobj();
    }


    /// <summary>
    /// Only the first non-null DTO is used, checked in the order door, window, hole. With all three
    /// null, nothing happens.
    /// </summary>
    public void create3DDoubleFaceAttachment(RoomWallDoorDto doorDto, RoomWallWindowDto winDto = null, RoomWallHoleDto holeDto = null)
    {
        if (doorDto == null && winDto == null && holeDto == null)
            return;
        RoomWallDto roomWallDto = null;
        float valueDistance = 0;
        string curRealName = "";
        float hight = 0;
        string prosize = "";
        // These locals carry the per-kind settings: the product sort, an info type code (1 door, 2
        // window, 3 hole), and the tag given to the model's "Furniture_XNT" child.
        ProduceSortList proType = defaultMenID;
        int fjlxDoor = 1;
        string product3dTag = "3DDefaultDoorTag";
        bool create = true;
        GameObject furnitureEntity = null;
        if (doorDto != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinBoxIn3D 1 ");
            // The front wall GUID is used if it is longer than five characters; otherwise the back
            // wall GUID is tried. Each comes with its own distance from the wall start. If neither
            // qualifies, roomWallDto stays null and the wall lookups below get null.
            if (doorDto.wallGUID != null && doorDto.wallGUID.Length > 5)
            {
                roomWallDto = ShareMethods.GetWallDataByGUID(doorDto.wallGUID);
                valueDistance = (float)doorDto.distanceFromStart;
            }
            else if (doorDto.backWallGUID != null && doorDto.backWallGUID.Length > 5)
            {
                roomWallDto = ShareMethods.GetWallDataByGUID(doorDto.backWallGUID);
                valueDistance = (float)doorDto.backWallDistanceFromStart;
            }
            curRealName = doorDto.gUID;
            string doorPosition = doorDto.doorProductID;
            hight = (float)doorDto.marginFloor;
            var turnStatus = doorDto.FlipStatus;
            prosize = doorDto.realSize;
            proType = defaultMenID;
            fjlxDoor = 1;
            product3dTag = "3DDefaultDoorTag";

            // Any direct child of the wall's 3D object whose name contains this GUID is reused
            // instead of creating a new model. The rest of the method then only moves and rescales
            // it.
            GameObject wallGObj = ShareMethods.GetWall3DGObj(roomWallDto);
            if (wallGObj != null)
            {
                for (int i1 = 0; i1 < wallGObj.transform.childCount; i1++)
                {
                    GameObject childGObj = wallGObj.transform.GetChild(i1).gameObject;
                    if (childGObj != null) if (childGObj.name.Contains(curRealName))
                        {
                            create = false;
                            furnitureEntity = childGObj;
                            break;
                        }
                }
            }


            if (create)
            {
                // A new model is an empty parent holding the prefab as its first child at local
                // origin. Scale and position are set on the parent, and GetChild(0) further down
                // depends on this layout.
                furnitureEntity = new GameObject();
                furnitureEntity.transform.localScale = new Vector3(1, 1, 1);
                furnitureEntity.transform.localPosition = new Vector3(0, 0, 0);
                GameObject entityObj = Instantiate(my3DDoorPrefab);
                entityObj.transform.parent = furnitureEntity.transform;
                entityObj.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
        else if (winDto != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinBoxIn3D 2 ");
            if (winDto.wallGUID != null && winDto.wallGUID.Length > 5)
            {
                roomWallDto = ShareMethods.GetWallDataByGUID(winDto.wallGUID);
                valueDistance = (float)winDto.distanceFromStart;
            }
            else if (winDto.backWallGUID != null && winDto.backWallGUID.Length > 5)
            {
                roomWallDto = ShareMethods.GetWallDataByGUID(winDto.backWallGUID);
                valueDistance = (float)winDto.backWallDistanceFromStart;
            }
            curRealName = winDto.gUID;
            string doorPosition = winDto.doorProductID;
            hight = (float)winDto.marginFloor;
            var turnStatus = winDto.FlipStatus;
            prosize = winDto.realSize;
            proType = defaultChuangID;
            fjlxDoor = 2;
            product3dTag = "3DDefaultWinTag";

            // The window branch repeats the door's reuse search and parent-plus-prefab build,
            // using the casement window prefab.
            GameObject wallGObj = ShareMethods.GetWall3DGObj(roomWallDto);
            if (wallGObj != null)
            {
                for (int i1 = 0; i1 < wallGObj.transform.childCount; i1++)
                {
                    GameObject childGObj = wallGObj.transform.GetChild(i1).gameObject;
                    if (childGObj != null) if (childGObj.name.Contains(curRealName))
                        {
                            create = false;
                            furnitureEntity = childGObj;
                            break;
                        }
                }
            }

            if (create)
            {
                furnitureEntity = new GameObject();
                furnitureEntity.transform.localScale = new Vector3(1, 1, 1);
                furnitureEntity.transform.localPosition = new Vector3(0, 0, 0);
                GameObject entityObj = Instantiate(my3DwinPingkaiChuangPrefab);
                entityObj.transform.parent = furnitureEntity.transform;
                entityObj.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
        else if (holeDto != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinBoxIn3D 2 ");
            if (holeDto.wallGUID != null && holeDto.wallGUID.Length > 5)
            {
                roomWallDto = ShareMethods.GetWallDataByGUID(holeDto.wallGUID);
                valueDistance = (float)holeDto.distanceFromStart;
            }
            else if (holeDto.backWallGUID != null && holeDto.backWallGUID.Length > 5)
            {
                roomWallDto = ShareMethods.GetWallDataByGUID(holeDto.backWallGUID);
                valueDistance = (float)holeDto.backWallDistanceFromStart;
            }
            curRealName = holeDto.gUID;
            string doorPosition = holeDto.doorProductID;
            hight = (float)holeDto.marginFloor;
            var turnStatus = holeDto.FlipStatus;
            prosize = holeDto.realSize;
            proType = defaultWallHole;
            fjlxDoor = 3;
            product3dTag = "3DDefaultYaKouTag";

            // The hole branch repeats the same steps with the pass prefab.
            GameObject wallGObj = ShareMethods.GetWall3DGObj(roomWallDto);
            if (wallGObj != null)
            {
                for (int i1 = 0; i1 < wallGObj.transform.childCount; i1++)
                {
                    GameObject childGObj = wallGObj.transform.GetChild(i1).gameObject;
                    if (childGObj != null) if (childGObj.name.Contains(curRealName))
                        {
                            create = false;
                            furnitureEntity = childGObj;
                            break;
                        }
                }
            }

            if (create)
            {
                furnitureEntity = new GameObject();
                furnitureEntity.transform.localScale = new Vector3(1, 1, 1);
                furnitureEntity.transform.localPosition = new Vector3(0, 0, 0);
                GameObject entityObj = Instantiate(my3DPassPrefab);
                entityObj.transform.parent = furnitureEntity.transform;
                entityObj.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
        // Rotation and scale are reset first, so a reused object does not carry old values into
        // the calculations below.
        furnitureEntity.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        furnitureEntity.transform.localScale = new Vector3(1, 1, 1);
        // Height above the floor is divided by exceptNum like the horizontal coordinates.
        float hhhh = (float)hight / ShareMethods.exceptNum;
        RoomPointDto wallStartPoint = null;
        RoomPointDto wallEndPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(roomWallDto, out wallStartPoint, out wallEndPoint);
        // Without both wall end points the entity is destroyed at the end, including an existing
        // object found on the wall.
        if (wallStartPoint != null && wallEndPoint != null)
        {
            UnityEngine.Vector2 wsp1 = new UnityEngine.Vector2((float)wallStartPoint.x, (float)wallStartPoint.y);
            UnityEngine.Vector2 wep1 = new UnityEngine.Vector2((float)wallEndPoint.x, (float)wallEndPoint.y);
            float wallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wsp1, wep1);
            // realSize is read as length_width_height split on underscores; "900_240_2100" gives
            // 900, 240 and 2100. A field that fails to parse stays 0.
            string[] size = prosize.Split('_');
            float length = 0f, width = 0f, _height = 0f;
            float.TryParse(size[0], out length);
            float.TryParse(size[1], out width);
            float.TryParse(size[2], out _height);

            // Windows scale against the casement prefab's reference size times 10; doors and holes
            // both use the door's. With length 900 and my3DDoorLength 90, the x scale is 900 / 900
            // = 1.
            if (winDto != null)
            {
                float length_ = (float)length / (my3DwinPingkaiChuangLength * 10);
                float height_ = (float)_height / (my3DwinPingkaiChuangHeight * 10);
                float width_ = (float)width / (my3DwinPingkaiChuangWidth * 10);
                furnitureEntity.transform.localScale = new Vector3(length_, height_, width_);
            }
            else
            {
                float length_ = (float)length / (my3DDoorLength * 10);
                float height_ = (float)_height / (my3DDoorHeight * 10);
                float width_ = (float)width / (my3DDoorWidth * 10);
                furnitureEntity.transform.localScale = new Vector3(length_, height_, width_);
            }

            // MoveTowards steps valueDistance from the wall start toward its end in raw drawing
            // units and stops at the end point. The 2D y coordinate becomes the scene z coordinate
            // after the exceptNum division.
            UnityEngine.Vector2 pos1 = UnityEngine.Vector2.MoveTowards(wsp1, wep1, valueDistance);
            furnitureEntity.name = curRealName + "_3D";
            furnitureEntity.transform.localPosition = new Vector3(pos1.x / ShareMethods.exceptNum, hhhh, pos1.y / ShareMethods.exceptNum);
            furnitureEntity.transform.localRotation = Quaternion.Euler(new Vector3(0, -wallAngle, 0));
            // Assigning transform.parent keeps the world pose. A newly built entity has no parent
            // until here, so the position and rotation set above act as world values.
            GameObject curWallGObj3D = ShareMethods.GetWall3DGObjByWallGUID(roomWallDto.gUID);
            if (curWallGObj3D != null) furnitureEntity.transform.parent = curWallGObj3D.transform;
            // Only newly built entities get colliders, info, the tag and the hole mesh; a reused
            // one keeps what it already has.
            if (create)
            {
                ShareMethods.ModificationObjCollider(furnitureEntity);
                // The FurnitureInfo3D component comes from the prefab's hierarchy and is filled
                // with the type code, GUID, sort and owning wall.
                FurnitureInfo3D info1 = furnitureEntity.GetComponentInChildren<FurnitureInfo3D>();
                info1.myType = fjlxDoor;
                info1.myProGUID = curRealName;
                info1.myProSort = proType;
                info1.furniture = furnitureEntity;
                info1.dtoParms = null;
                info1.parentWall = ShareMethods.GetWallGObj(roomWallDto);
                // Only the prefab child's direct children are searched, and the first one named
                // "Furniture_XNT" gets the kind-specific tag.
                for (int i = 0; i < furnitureEntity.transform.GetChild(0).childCount; i++)
                {
                    GameObject tempEntity = furnitureEntity.transform.GetChild(0).GetChild(i).gameObject;
                    if (tempEntity.name == "Furniture_XNT")
                    {
                        tempEntity.tag = product3dTag;
                        break;
                    }
                }
                // MakeWallHoleMesh receives the finished entity, already placed, scaled and
                // parented to its wall.
                DownloadAndCreateAssect.downloadAndCreateAssect.MakeWallHoleMesh(furnitureEntity);
            }
        }
        else
        {
            Destroy(furnitureEntity);
        }
    }
}
