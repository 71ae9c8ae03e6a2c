/*
 * Automatically places curtains, feature walls, a sofa, and side or coffee tables in a room. Each
 * placement is either handed to CreateDragProduct as a 3D drag product, or recorded in the 2D plan
 * as a RoomProductDto that is added to the program data and to the room's product GUID list. The
 * methods share class fields that identify the walls (chuangqiang, shafaqiang, shafaqiang2,
 * dianshiqiang and others) and reuse positions computed earlier. createShaFaByProducts sets
 * creataShaFaTapy, noCreateShaFa, shafaqiangWallLegth, ShaFaoffsetOfLineStartingPoint, newCenterV2
 * and _createShaFa, which createChaJiByProducts and the sofa-wall branch of
 * createZaoXingQiangByProducts then read, so the sofa must be placed before those. Every
 * successful placement records the product ID in createProductIDs, and no ID is added twice.
 */
using UnityEngine;
using System;

public partial class IntelligenceIsPut : MonoBehaviour
{
    /// <summary>
    /// 生成窗帘
    /// </summary>
    private void createChuangLianByProducts(Products pros, RoomDto cRoom)
    {
        // Places a curtain on the window wall held in chuangqiang, but only if the room has a
        // window. The loop breaks on the first live wall that has windows, so the flag ends up
        // true exactly when any wall of cRoom that is neither null nor deleted has at least one
        // window. Null or deleted walls are skipped and never change the flag.
        bool isExsitWindow = false;
        foreach (string cGUid in cRoom.WallGUIDList)
        {
            var wallll = ShareMethods.GetWallDataByGUID(cGUid);
            if (wallll == null || wallll.DeleteStatus == 1) continue;

            if (wallll.WallWindowList != null && wallll.WallWindowList.Count > 0)
            {
                isExsitWindow = true;
                break;
            }
            else
            {
                isExsitWindow = false;
            }
        }
        if (!isExsitWindow)
        {
            return;
        }

        // The curtain wall comes from the chuangqiang field, not from the walls scanned above. The
        // scan only decides whether anything is placed at all.
        var wallData = ShareMethods.GetWallDataByGUID(chuangqiang);
        Vector2 endPoint = Vector2.zero;
        var roomproduct = new RoomProductDto();
        roomproduct.isMiniVersion = pros.isMiniVersion;
        double wallLength = 0;
        // The loop keeps overwriting wallLength, so it ends up holding the distanceFromStart of
        // the last window in the list. If the list is empty it stays 0 and the curtain anchors at
        // the wall's start point.
        foreach (RoomWallWindowDto windw in wallData.WallWindowList)
        {
            wallLength = windw.distanceFromStart;
        }

        RoomPointDto startPoint = null;
        RoomPointDto endPoint1 = null;
        ShareMethods.GetWallBeginAndEndPoint(wallData, out startPoint, out endPoint1);

        roomproduct.angle = 0.0;
        if (startPoint != null && endPoint1 != null)
        {
            var _startp = new Vector2((float)startPoint.x, (float)startPoint.y);
            var _endp = new Vector2((float)endPoint1.x, (float)endPoint1.y);
            double mangle = 0.0;
            // MoveTowards walks from the wall start toward its end by the window's distance and
            // stops at the end point. For example, with start (0,0), end (400,0) and distance 150
            // the result is (150,0); a distance of 500 would clamp to (400,0).
            var createCenterPostion = Vector2.MoveTowards(_startp, _endp, (float)(wallLength));

            Vector2 cp = Vector2.zero;
            // RetumChangLianPos turns the point on the wall line into the curtain's final point
            // and angle, using the model's ProductWeight divided by 10 as the depth. For example,
            // a ProductWeight of 120 gives 12. If the wall endpoints are missing, endPoint stays
            // at the origin and the angle stays 0.
            RetumChangLianPos(wallData.gUID, createCenterPostion, (double)pros.ModelList[0].ProductWeight / 10, out cp, out mangle);

            endPoint = cp;
            roomproduct.angle = mangle;
        }
        roomproduct.setProMarginFloor(0f);

        if (ShareMethods.is3D)
        {
            // In 3D the curtain always attaches to the WallMesh_A side of the window wall. The 2D
            // point becomes a 3D position by dividing x and y by exceptNum, with the plan's y used
            // as the 3D z and height set to 0.
            var wallGobj = ShareMethods.GetSubGameObjectBySubName(ShareMethods.getWallObjectByGUID(wallData.gUID), "WallMesh_A");

            Vector3 gen = new Vector3(endPoint.x / ShareMethods.exceptNum, 0, endPoint.y / ShareMethods.exceptNum);

            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, wallGobj, gen);
        }
        else
        {
            // The 2D record gets a fresh GUID, so repeated calls create separate curtain entries
            // rather than updating an existing one.
            roomproduct.gUID = Guid.NewGuid().ToString();
            roomproduct.productID = pros.ID;
            roomproduct.wallGUID = chuangqiang;

            roomproduct.isUserCreate = pros.CanUseIn3D;
            roomproduct.productPriceID = pros.DefaultPriceID.ToString() ?? "";
            roomproduct.categoryID = pros.CategoryID;
            roomproduct.price = (double)pros.DefaultFinallyPrice;
            roomproduct.RoomDtoGuid = cRoom.gUID;
            double angle = 0;
            // The angle from RetumChangLianPos is replaced here by the value that
            // current.getchuanglianAngle reports.
            current.getchuanglianAngle(out angle);
            roomproduct.angle = angle;
            // Products whose proSort equals defaultShiPinID are also listed in _2DModifyPro by
            // GUID.
            if (pros.proSort == ProduceSortList.defaultShiPinID)
            {
                ShareMethods.shareMethods._2DModifyPro.Add(roomproduct.gUID);
            }

            // Coordinates are stored as "x_y" text. For example, a point (150, 37.5) is written as
            // "150_37.5".
            roomproduct.coordinate = endPoint.x.ToString() + "_" + endPoint.y.ToString();
            roomproduct.DeleteStatus = 0;
            roomproduct.FlipStatus = "00";
            if (pros.ModelList != null && pros.ModelList.Count > 0)
            {
                // realSize is "length_width_height". The length comes from current.chuanghuL times
                // 10, while width and height come from the first model's ProductWeight and
                // ProductHeight. originalSize uses the model's unscaled Length, Weight and Height.
                roomproduct.realSize = (current.chuanghuL * 10f).ToString() + "_" + pros.ModelList[0].ProductWeight.ToString() + "_" + pros.ModelList[0].ProductHeight.ToString();
                roomproduct.originalSize = pros.ModelList[0].Length.ToString() + "_" + pros.ModelList[0].Weight.ToString() + "_" + pros.ModelList[0].Height.ToString();
                if (pros.ModelList[0].ID != null)
                {
                    roomproduct.ModelID = pros.ModelList[0].ID.ToString();
                }
                if (pros.ModelList[0].ModelMakeUPList[0].ID != null)
                {
                    roomproduct.MakeupID = pros.ModelList[0].ModelMakeUPList[0].ID.ToString();
                }
            }

            ShareMethods.currentProgramData.RoomProductDtoList.Add(roomproduct);

            // The product GUID is attached only to the live room whose GUID matches cRoom, and the
            // Contains check keeps it from being listed twice.
            foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
            {
                if (room != null && room.DeleteStatus == 0)
                {
                    if ((!room.RoomProductDtoGUIDList.Contains(roomproduct.gUID)) && (room.gUID == cRoom.gUID))
                    {
                        room.RoomProductDtoGUIDList.Add(roomproduct.gUID);
                    }
                }
            }

        }

        // createProductIDs collects each placed product ID once, whichever branch did the placing.
        if (!createProductIDs.Contains(pros.ID))
        {
            createProductIDs.Add(pros.ID);
        }
    }


    /// <summary>
    /// 生成造型墙
    /// </summary>
    private void createZaoXingQiangByProducts(Products pros, RoomDto cRoom, string wallName)
    {
        // Places a feature-wall product on the wall named by wallName. The start point depends on
        // which role field wallName matches: sofa wall, TV wall, dining backdrop wall or bed-head
        // wall. If wallName matches none of them, endPoint stays at the origin before
        // RetumChangLianPos adjusts it.
        ShareMethods.shareMethods.AddLogStrMessage("createZaoXingQiangByProducts wallName " + wallName);
        RoomWallDto wallData = ShareMethods.GetWallDataByGUID(wallName);

        Vector2 endPoint = Vector2.zero;
        var roomproduct = new RoomProductDto();
        roomproduct.isMiniVersion = pros.isMiniVersion;

        RoomPointDto startPoint = null;
        RoomPointDto endPoint1 = null;
        ShareMethods.GetWallBeginAndEndPoint(wallData, out startPoint, out endPoint1);

        roomproduct.angle = 0.0;
        double endPointangle = 0;
        if (startPoint != null && endPoint1 != null)
        {
            var _startp = new Vector2((float)startPoint.x, (float)startPoint.y);
            var _endp = new Vector2((float)endPoint1.x, (float)endPoint1.y);

            // Both sofa-wall fields use _createShaFa, the sofa centre stored by
            // createShaFaByProducts. That method must therefore run first, or this point is
            // whatever the field last held.
            if (wallName == shafaqiang || wallName == shafaqiang2)
            {
                endPoint = _createShaFa;
            }
            else if (wallName == dianshiqiang)
            {
                // The TV-wall piece starts from createDianshiguiPos and is then pushed away from
                // it across the room. The distance is the window wall's length plus
                // dianshizaoxingqiangW, moved along the sofa wall's Sprite_B local y axis.
                endPoint = createDianshiguiPos;
                ShareMethods.shareMethods.AddLogStrMessage("createZaoXingQiangByProducts chuangqiang " + chuangqiang);

                var wallData1 = ShareMethods.GetWallDataByGUID(chuangqiang);

                RoomPointDto startPoint1 = null;
                RoomPointDto endPoint2 = null;
                ShareMethods.GetWallBeginAndEndPoint(wallData1, out startPoint1, out endPoint2);

                float chuanghuW = 0;

                if (startPoint1 != null && endPoint2 != null)
                {
                    var _startp1 = new Vector2((float)startPoint1.x, (float)startPoint1.y);
                    var _endp2 = new Vector2((float)endPoint2.x, (float)endPoint2.y);

                    // chanhuW is the length of the window wall. If either endpoint is missing it
                    // stays 0 and no shift happens at all.
                    chuanghuW = Vector2.Distance(_startp1, _endp2);

                    ShareMethods.shareMethods.AddLogStrMessage("createZaoXingQiangByProducts shafaqiang " + shafaqiang);

                    // The sofa wall is chosen from shafaqiang when it is set and from shafaqiang2
                    // otherwise. The Sprite_B child of that wall's object supplies the local frame
                    // used for the shift.
                    string cname = null;
                    if (shafaqiang != null)
                        cname = shafaqiang;
                    else if (shafaqiang2 != null)
                        cname = shafaqiang2;

                    var wallobj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(cname));
                    GameObject childGobj = new GameObject();

                    var sprite_b = wallobj.transform.Find("Sprite_B").gameObject;

                    // A temporary object converts between frames. It is first placed in
                    // houseParent space, then reparented under Sprite_B, and Unity's parent setter
                    // keeps its world position, so localPosition is now expressed in Sprite_B's
                    // frame. Shifting y there moves the point along the wall's own axis, and
                    // InverseTransformPoint then brings it back into houseParent space.
                    childGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    childGobj.transform.localPosition = endPoint;

                    childGobj.transform.parent = sprite_b.transform;
                    // The point moves by minus (window wall length plus dianshizaoxingqiangW) plus
                    // 5 along Sprite_B's y axis. For example, with y0 = 0, a window wall of 300
                    // and dianshizaoxingqiangW of 20, the new local y is -315.
                    childGobj.transform.localPosition = new Vector2(childGobj.transform.localPosition.x, childGobj.transform.localPosition.y - chuanghuW - dianshizaoxingqiangW + 5);

                    Vector3 temendPoints = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(childGobj.transform.position);

                    endPoint = temendPoints;
                    GameObject.Destroy(childGobj);

                    endPoint = temendPoints;
                    // If TriangleInPolygonOuter reports the shifted point against onTapRoomDto's
                    // walls, the shift is reversed from the shifted position. Continuing the
                    // example, -315 + 300 + 20 + 5 = 10, so the final point sits 10 above the
                    // original local y rather than back at it.
                    if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, endPoint))
                    {
                        GameObject childGobj1 = new GameObject();
                        var sprite_b1 = wallobj.transform.Find("Sprite_B").gameObject;

                        childGobj1.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                        childGobj1.transform.localPosition = endPoint;

                        childGobj1.transform.parent = sprite_b1.transform;
                        childGobj1.transform.localPosition = new Vector2(childGobj1.transform.localPosition.x, childGobj1.transform.localPosition.y + chuanghuW + dianshizaoxingqiangW + 5);
                        endPoint = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(childGobj1.transform.position);

                        GameObject.Destroy(childGobj1);
                    }
                }
            }
            else if (wallName == cantingbeijingqiang)
            {
                // The dining backdrop wall starts from createCanZhuoPos and uses that wall's own
                // Sprite_B frame, with a small offset of 5 rather than a window-length offset.
                endPoint = createCanZhuoPos;
                ShareMethods.shareMethods.AddLogStrMessage("createZaoXingQiangByProducts cantingbeijingqiang " + cantingbeijingqiang);

                var wallobj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(cantingbeijingqiang));
                GameObject childGobj = new GameObject();
                var sprite_b = wallobj.transform.Find("Sprite_B").gameObject;

                childGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                childGobj.transform.localPosition = endPoint;

                childGobj.transform.parent = sprite_b.transform;
                // The point moves 5 down Sprite_B's local y axis. If TriangleInPolygonOuter then
                // reports it against onTapRoomDto's walls, it moves 5 back up, which lands exactly
                // on the starting local y. For example, y0 = 40 goes to 35 and then returns to 40.
                childGobj.transform.localPosition = new Vector2(childGobj.transform.localPosition.x, childGobj.transform.localPosition.y - 5);

                Vector3 temendPoints = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(childGobj.transform.position);

                endPoint = temendPoints;
                GameObject.Destroy(childGobj);

                endPoint = temendPoints;
                if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, endPoint))
                {
                    GameObject childGobj1 = new GameObject();
                    var sprite_b1 = wallobj.transform.Find("Sprite_B").gameObject;

                    childGobj1.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    childGobj1.transform.localPosition = endPoint;

                    childGobj1.transform.parent = sprite_b1.transform;
                    childGobj1.transform.localPosition = new Vector2(childGobj1.transform.localPosition.x, childGobj1.transform.localPosition.y + 5);
                    endPoint = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(childGobj1.transform.position);

                    GameObject.Destroy(childGobj1);
                }
            }
            else if (wallName == chuangtouqiang)
            {
                // The bed-head wall follows the same 5-unit probe as the dining wall, but starts
                // from _createChuangPoint and uses the bed-head wall's Sprite_B frame.
                endPoint = _createChuangPoint;
                ShareMethods.shareMethods.AddLogStrMessage("createZaoXingQiangByProducts chuangtouqiang " + chuangtouqiang);

                var wallobj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(chuangtouqiang));
                GameObject childGobj = new GameObject();
                var sprite_b = wallobj.transform.Find("Sprite_B").gameObject;

                childGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                childGobj.transform.localPosition = endPoint;

                childGobj.transform.parent = sprite_b.transform;
                childGobj.transform.localPosition = new Vector2(childGobj.transform.localPosition.x, childGobj.transform.localPosition.y - 5);

                Vector3 temendPoints = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(childGobj.transform.position);

                endPoint = temendPoints;
                GameObject.Destroy(childGobj);

                endPoint = temendPoints;
                if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, endPoint))
                {
                    GameObject childGobj1 = new GameObject();
                    var sprite_b1 = wallobj.transform.Find("Sprite_B").gameObject;

                    childGobj1.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    childGobj1.transform.localPosition = endPoint;

                    childGobj1.transform.parent = sprite_b1.transform;
                    childGobj1.transform.localPosition = new Vector2(childGobj1.transform.localPosition.x, childGobj1.transform.localPosition.y + 5);
                    endPoint = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(childGobj1.transform.position);

                    GameObject.Destroy(childGobj1);
                }
            }

            // anglefromLine gives an angle from end to start, but RetumChangLianPos below writes
            // both the final point and the angle through its out parameters. The angle actually
            // stored is the one it returns, with the model's ProductWeight / 10 as depth.
            endPointangle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_endp, _startp);

            Vector2 cp = Vector2.zero;
            RetumChangLianPos(wallName, endPoint, (double)pros.ModelList[0].ProductWeight / 10, out cp, out endPointangle);

            endPoint = cp;
        }

        if (ShareMethods.is3D) //生成3D
        {
            // In 3D the product attaches to whichever wall mesh side faces cRoom, and its plan
            // point is divided by exceptNum with y mapped to z.
            var wallGobj = ShareMethods.getWallObjectByGUID(wallData.gUID);
            GameObject TargetWallMesh = null;
            RoomDto curroom_front = null;
            RoomDto curroom_back = null;
            ShareMethods.Get2DWallMeshInRoom(wallData, out curroom_front, out curroom_back);
            // Choose the wall mesh side that faces cRoom. If the front room exists but is a
            // different room, the back side is checked instead.
            if (curroom_front != null && curroom_front.gUID.Length > 5 && curroom_front.gUID == cRoom.gUID)
            {
                if (curroom_front.gUID == cRoom.gUID)
                {
                    TargetWallMesh = ShareMethods.GetSubGameObjectBySubName(wallGobj, "WallMesh_A");
                }
            }
            else if (curroom_back != null && curroom_back.gUID.Length > 5 && curroom_back.gUID == cRoom.gUID)
            {
                // If neither the front nor the back room of the wall has a GUID longer than 5
                // characters that matches cRoom, TargetWallMesh stays null and null is what
                // CreateDragProduct receives.
                TargetWallMesh = ShareMethods.GetSubGameObjectBySubName(wallGobj, "WallMesh_B");
            }
            Vector3 gen = new Vector3(endPoint.x / ShareMethods.exceptNum, 0, endPoint.y / ShareMethods.exceptNum);
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, TargetWallMesh, gen);
        }
        else  //生成2D
        {

            roomproduct.gUID = Guid.NewGuid().ToString();
            roomproduct.wallGUID = wallName;
            roomproduct.productID = pros.ID;

            roomproduct.isUserCreate = pros.CanUseIn3D;
            roomproduct.productPriceID = pros.DefaultPriceID.ToString() ?? "";
            // In 2D the angle is the one RetumChangLianPos returned. It is 0 when the wall
            // endpoints were missing, because endPointangle keeps its initial value.
            roomproduct.angle = endPointangle;
            roomproduct.categoryID = pros.CategoryID;
            roomproduct.price = (double)pros.DefaultFinallyPrice;
            roomproduct.RoomDtoGuid = cRoom.gUID;
            roomproduct.setProMarginFloor(0f);

            roomproduct.coordinate = endPoint.x.ToString() + "_" + endPoint.y.ToString();
            roomproduct.DeleteStatus = 0;
            roomproduct.FlipStatus = "00";
            if (pros.ModelList != null && pros.ModelList.Count > 0)
            {
                if (wallName == shafaqiang || wallName == shafaqiang2)
                {
                    // On a sofa wall the recorded length covers the sofa plus one side table on
                    // each end, times 10. For example, shafaL 200 and bianzhuoL 50 give (200 + 50
                    // + 50) × 10 = 3000. Other walls use the model's ProductLength.
                    roomproduct.realSize = ((shafaL + bianzhuoL + bianzhuoL) * 10f).ToString() + "_" + pros.ModelList[0].ProductWeight.ToString() + "_" + pros.ModelList[0].ProductHeight.ToString();
                }
                else
                {
                    roomproduct.realSize = pros.ModelList[0].ProductLength.ToString() + "_" + pros.ModelList[0].ProductWeight.ToString() + "_" + pros.ModelList[0].ProductHeight.ToString();
                }

                roomproduct.originalSize = pros.ModelList[0].Length.ToString() + "_" + pros.ModelList[0].Weight.ToString() + "_" + pros.ModelList[0].Height.ToString();
                if (pros.ModelList[0].ID != null)
                {
                    roomproduct.ModelID = pros.ModelList[0].ID.ToString();
                }
                if (pros.ModelList[0].ModelMakeUPList[0].ID != null)
                {
                    roomproduct.MakeupID = pros.ModelList[0].ModelMakeUPList[0].ID.ToString();
                }
            }

            ShareMethods.currentProgramData.RoomProductDtoList.Add(roomproduct);

            // As with curtains, the new GUID is added only to the matching live room and only
            // once.
            foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
            {
                if (room != null && room.DeleteStatus == 0)
                {
                    if ((!room.RoomProductDtoGUIDList.Contains(roomproduct.gUID)) && (room.gUID == cRoom.gUID))
                    {
                        room.RoomProductDtoGUIDList.Add(roomproduct.gUID);
                    }
                }
            }
        }

        if (!createProductIDs.Contains(pros.ID))
        {
            createProductIDs.Add(pros.ID);
        }
    }


    /// <summary>
    /// Places the sofa on the sofa wall and records the layout values that later placements reuse.
    /// tapy is kept in creataShaFaTapy, which coffee-table type 6 reads. noCreateShaFa is set to
    /// true when the wall is too short, and later side-table placement checks it.
    /// shafaqiangWallLegth and ShaFaoffsetOfLineStartingPoint hold the usable wall length and the
    /// sofa centre's distance along the wall, and _createShaFa holds the sofa's house-local point.
    /// Nothing is placed if the product has no models.
    /// </summary>
    private void createShaFaByProducts(Products pros, RoomDto cRoom, int tapy)
    {
        creataShaFaTapy = tapy;
        if (pros.ModelList.Count > 0)
        {
            ProductModels proMode = pros.ModelList[0];

            // name is a class field and is overwritten here with the sofa wall GUID: shafaqiang if
            // set, otherwise shafaqiang2.
            name = null;
            if (shafaqiang != null)
            {
                name = shafaqiang;
            }
            else
            {
                name = shafaqiang2;
            }
            var wallData = ShareMethods.GetWallDataByGUID(name);
            RoomPointDto startPoint = null;
            RoomPointDto endPoint = null;
            ShareMethods.GetWallBeginAndEndPoint(wallData, out startPoint, out endPoint);
            if (startPoint != null && endPoint != null)
            {
                var _startp = new Vector2((float)startPoint.x, (float)startPoint.y);
                var _endp = new Vector2((float)endPoint.x, (float)endPoint.y);
                float wallLengths = Vector2.Distance(_startp, _endp);
                if (wallLengths == 0)
                {
                    wallLengths = Vector2.Distance(_endp, _startp);
                }

                // The model Length is divided by 10 before comparing with the wall length. For
                // example, a Length of 2400 needs at least 240 units of wall, so a 230-unit wall
                // sets noCreateShaFa and returns without placing anything or recording the ID.
                if (wallLengths < proMode.Length / 10d)
                {
                    noCreateShaFa = true;
                    return;
                }
                else
                {
                    noCreateShaFa = false;
                }
                double offsetOfLineStartingPoint = 0;
                double _offsetOfLineStartingPoint = 0;

                var dianshiW = ShareMethods.GetWallDataByGUID(dianshiqiang);
                // With no doors on the TV wall, the whole sofa wall counts as usable and the sofa
                // centre goes at its midpoint. For example, a 500-unit wall gives an offset of
                // 250.
                if (dianshiW.WallDoorList == null || dianshiW.WallDoorList.Count <= 0)
                {

                    shafaqiangWallLegth = (float)(wallLengths);
                    ShaFaoffsetOfLineStartingPoint = (float)wallLengths / 2;

                }
                else
                {
                    // For each door on the TV wall, the usable length is the longer side of the
                    // wall beside the door, minus half the door width, and the sofa centre goes
                    // halfway along that. Each door overwrites the result, so the last door in the
                    // list decides it.
                    foreach (RoomWallDoorDto door in dianshiW.WallDoorList)
                    {
                        float dianshiWallLength = 0f;
                        RoomPointDto startPoint1 = null;
                        RoomPointDto endPoint1 = null;
                        ShareMethods.GetWallBeginAndEndPoint(dianshiW, out startPoint1, out endPoint1);
                        if (startPoint1 != null && endPoint1 != null)
                        {
                            var _startp1 = new Vector2((float)startPoint1.x, (float)startPoint1.y);
                            var _endp1 = new Vector2((float)endPoint1.x, (float)endPoint1.y);
                            dianshiWallLength = Vector2.Distance(_startp1, _endp1);
                            if (dianshiWallLength == 0)
                            {
                                dianshiWallLength = Vector2.Distance(_endp, _startp);
                            }
                        }
                        offsetOfLineStartingPoint = door.distanceFromStart;
                        // The door width is the first "_"-separated number of originalSize divided
                        // by 10. A size beginning "900_" gives 90. float.Parse throws if that part
                        // is not a number.
                        var width = float.Parse(door.originalSize.Split('_')[0]) / 10.0f;
                        // Worked example: a TV wall of 500 with a door at 100 and width 90. The
                        // far side is 400, which is larger than 100, so the usable length is 400 -
                        // 45 = 355 and the offset is 177.5.
                        _offsetOfLineStartingPoint = dianshiWallLength - offsetOfLineStartingPoint;
                        if (offsetOfLineStartingPoint > _offsetOfLineStartingPoint)
                        {
                            shafaqiangWallLegth = (float)(offsetOfLineStartingPoint - width / 2);
                            ShaFaoffsetOfLineStartingPoint = ((float)offsetOfLineStartingPoint - width / 2) / 2;

                        }
                        else
                        {
                            shafaqiangWallLegth = (float)(_offsetOfLineStartingPoint - width / 2);
                            ShaFaoffsetOfLineStartingPoint = ((float)_offsetOfLineStartingPoint - width / 2) / 2;
                        }

                        // If the usable space next to the door is shorter than the sofa, the code
                        // falls back to the full sofa wall length and its midpoint.
                        if (shafaqiangWallLegth < shafaL)
                        {
                            shafaqiangWallLegth = wallLengths;
                            ShaFaoffsetOfLineStartingPoint = wallLengths / 2;
                        }
                    }
                }



                // For room type code "110" the sofa centre is fixed at shafaL / 2 + bianzhuoL from
                // one end, leaving room for one side table. isQuQidian picks measuring from the
                // wall's end point toward its start, instead of from the start. For example,
                // shafaL 200 and bianzhuoL 50 give 150.
                if (cRoom.romeTypeCode == "110")
                {
                    if (isQuQidian)
                    {
                        ShaFaoffsetOfLineStartingPoint = shafaL / 2 + bianzhuoL;

                        var tempCenter = Vector2.MoveTowards(_endp, _startp, ShaFaoffsetOfLineStartingPoint);
                        newCenterV2 = tempCenter;
                    }
                    else
                    {
                        ShaFaoffsetOfLineStartingPoint = shafaL / 2 + bianzhuoL;

                        var tempCenter = Vector2.MoveTowards(_startp, _endp, ShaFaoffsetOfLineStartingPoint);
                        newCenterV2 = tempCenter;
                    }
                }
                else
                {
                    var chuangdataW = ShareMethods.GetWallDataByGUID(chuangqiang);
                    RoomPointDto startPoint1 = null;
                    RoomPointDto endPoint1 = null;
                    ShareMethods.GetWallBeginAndEndPoint(chuangdataW, out startPoint1, out endPoint1);

                    if (startPoint1 != null && endPoint1 != null)
                    {
                        // Otherwise the direction depends on how the window wall meets the sofa
                        // wall. If the window wall starts where the sofa wall ends, the offset is
                        // measured from the end; if it ends where the sofa wall starts, it is
                        // measured from the start. If neither holds, newCenterV2 keeps whatever
                        // value the field already had.
                        if (startPoint1 == endPoint)
                        {
                            var tempCenter = Vector2.MoveTowards(_endp, _startp, ShaFaoffsetOfLineStartingPoint);
                            newCenterV2 = tempCenter;
                        }
                        if (endPoint1 == startPoint)
                        {
                            var tempCenter = Vector2.MoveTowards(_startp, _endp, ShaFaoffsetOfLineStartingPoint);
                            newCenterV2 = tempCenter;
                        }
                    }
                }
                // _createShaFa keeps the house-local point for later use by the feature-wall and
                // coffee-table code. A temporary child of houseParent converts that point to world
                // space and is destroyed once its position has been read.
                Vector3 tem = new Vector3(newCenterV2.x, newCenterV2.y, 0);
                _createShaFa = tem;
                GameObject _child = new GameObject();
                _child.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                _child.transform.localPosition = tem;
                Vector3 _Pos = new Vector3(_child.transform.position.x, _child.transform.position.y, _child.transform.position.z);

                GameObject.Destroy(_child);
                if (ShareMethods.is3D)
                {
                    GameObject floorGobj = GameObject.Find(cRoom.gUID + "_3DFloor");

                    Vector3 temPos = Vector3.zero;
                    if (shafaqiang != null)
                    {
                        // In 3D, RetumPos offsets the wall-line point by shafaW × 10 relative to
                        // the sofa wall. The result is scaled down by exceptNum and attached to
                        // the room's "_3DFloor" object.
                        RetumPos(tem, shafaW * 10, shafaqiang, out temPos);
                    }
                    else
                    {
                        RetumPos(tem, shafaW * 10, shafaqiang2, out temPos);
                    }
                    
                    Vector3 gen = new Vector3(temPos.x / ShareMethods.exceptNum, 0, temPos.y / ShareMethods.exceptNum);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floorGobj, gen);
                }
                else
                {
                    // In 2D the sofa is created on the room's "_myFloor" object at the world
                    // position derived above, without a RetumPos offset.
                    GameObject floorGobj = GameObject.Find(cRoom.gUID + "_myFloor");
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floorGobj, _Pos);
                }

                if (!createProductIDs.Contains(pros.ID))
                {
                    createProductIDs.Add(pros.ID);
                }
            }
        }
    }

    /// <summary>
    /// Places furniture beside or in front of the sofa, depending on Type. Type 5 places two copies
    /// of the product, one on each side of the sofa. Type 6 places one copy in front of it. Both
    /// rely on the values createShaFaByProducts left in the shared fields, and any other Type value
    /// does nothing.
    /// </summary>
    private void createChaJiByProducts(Products pros, RoomDto cRoom, int Type)
    {
        Vector3 createChajiBycanghang0 = Vector3.zero;
        if (Type == 5)
        {
            // Side tables are skipped when the sofa was not placed, or when the usable sofa-wall
            // length cannot fit the sofa plus two side tables. For example, shafaL 200 and
            // bianzhuoL 50 require at least 300.
            if (noCreateShaFa) return;

            if (shafaqiangWallLegth < (shafaL + bianzhuoL * 2))
            {
                return;
            }


            string cnameShafaqiang = null;
            if (shafaqiang != null)
            {
                cnameShafaqiang = shafaqiang;
            }
            else
            {
                cnameShafaqiang = shafaqiang2;
            }

            RoomWallDto wallData_shafaqiang = null;
            if (cnameShafaqiang != null)
            {
                wallData_shafaqiang = ShareMethods.GetWallDataByGUID(cnameShafaqiang);
            }
            RoomPointDto startPoint = null;
            RoomPointDto endPoint = null;
            ShareMethods.GetWallBeginAndEndPoint(wallData_shafaqiang, out startPoint, out endPoint);
            if (startPoint != null && endPoint != null)
            {
                var startp = new Vector2((float)startPoint.x, (float)startPoint.y);
                var endp = new Vector2((float)endPoint.x, (float)endPoint.y);

                float offsetOfLineStartingPoint = 0;

                offsetOfLineStartingPoint = ShaFaoffsetOfLineStartingPoint;
                // The shared ShaFaoffsetOfLineStartingPoint field is itself moved to the near
                // table's centre, so a second call would shift from the already reduced value. For
                // example, a sofa centre at 150 with shafaL 200 and bianzhuoL 50 gives 150 - 100 -
                // 25 = 25 for one table and 150 + 125 = 275 for the other.
                ShaFaoffsetOfLineStartingPoint = ShaFaoffsetOfLineStartingPoint - (float)shafaL / 2 - (float)bianzhuoL / 2;
                offsetOfLineStartingPoint = offsetOfLineStartingPoint + (float)shafaL / 2 + (float)bianzhuoL / 2;


                var chuangdataW = ShareMethods.GetWallDataByGUID(chuangqiang);
                RoomPointDto startPoint1 = null;
                RoomPointDto endPoint1 = null;
                ShareMethods.GetWallBeginAndEndPoint(chuangdataW, out startPoint1, out endPoint1);


                Vector2 tempCenter = Vector2.zero;

                Vector2 tempCenter1 = Vector2.zero;

                // Both table centres stay at the origin when the window wall's endpoints are
                // missing. They are still placed in that case.
                if (startPoint1 != null && endPoint1 != null)
                {
                    var _startp1 = new Vector2((float)startPoint1.x, (float)startPoint1.y);
                    var _endp2 = new Vector2((float)endPoint1.x, (float)endPoint1.y);



                    // Room type "110" mirrors the sofa logic: isQuQidian measures both offsets
                    // from the sofa wall's end point, and otherwise they are measured from its
                    // start.
                    if (cRoom.romeTypeCode == "110")
                    {
                        if (isQuQidian)
                        {
                            tempCenter = Vector2.MoveTowards(endp, startp, ShaFaoffsetOfLineStartingPoint);
                            tempCenter1 = Vector2.MoveTowards(endp, startp, offsetOfLineStartingPoint);

                            newCenterV2 = tempCenter;
                        }
                        else
                        {
                            tempCenter = Vector2.MoveTowards(startp, endp, ShaFaoffsetOfLineStartingPoint);
                            tempCenter1 = Vector2.MoveTowards(startp, endp, offsetOfLineStartingPoint);
                        }
                    }
                    else
                    {
                        // For other rooms the direction again follows how the window wall meets
                        // the sofa wall. Here the comparison uses Unity's Vector2 equality, which
                        // treats points within a very small distance as equal.
                        if (_startp1 == endp)
                        {
                            tempCenter = Vector2.MoveTowards(endp, startp, ShaFaoffsetOfLineStartingPoint);
                            tempCenter1 = Vector2.MoveTowards(endp, startp, offsetOfLineStartingPoint);
                            newCenterV2 = tempCenter;
                        }
                        if (_endp2 == startp)
                        {
                            tempCenter = Vector2.MoveTowards(startp, endp, ShaFaoffsetOfLineStartingPoint);
                            tempCenter1 = Vector2.MoveTowards(startp, endp, offsetOfLineStartingPoint);
                        }
                    }

                }

                Vector3 _tem1 = new Vector3(tempCenter.x, tempCenter.y, 0);

                // Each table centre is converted from houseParent space to world space through a
                // temporary child, which is destroyed straight after the read.
                GameObject _child1 = new GameObject();
                _child1.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                _child1.transform.localPosition = _tem1;
                createChajiBycanghang0 = new Vector3(_child1.transform.position.x, _child1.transform.position.y, _child1.transform.position.z);

                Destroy(_child1);

                Vector3 _tem2 = new Vector3(tempCenter1.x, tempCenter1.y, 0);

                GameObject _child2 = new GameObject();
                _child2.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                _child2.transform.localPosition = _tem2;
                Vector3 _Pos1 = new Vector3(_child2.transform.position.x, _child2.transform.position.y, _child2.transform.position.z);

                Destroy(_child2);

                if (ShareMethods.is3D)
                {
                    GameObject floorGobj = GameObject.Find(cRoom.gUID + "_3DFloor");

                    Vector3 temPos = Vector3.zero;
                    Vector3 temPos1 = Vector3.zero;

                    if (shafaqiang != null)
                    {
                        // In 3D both wall-line points are offset by bianzhuoW × 10 relative to the
                        // sofa wall, scaled down by exceptNum, and attached to the room's
                        // "_3DFloor" object.
                        RetumPos(_tem1, (bianzhuoW) * 10, shafaqiang, out temPos);
                        RetumPos(_tem2, (bianzhuoW) * 10, shafaqiang, out temPos1);
                    }
                    else
                    {
                        RetumPos(_tem1, (bianzhuoW) * 10, shafaqiang2, out temPos);
                        RetumPos(_tem2, (bianzhuoW) * 10, shafaqiang2, out temPos1);
                    }

                    
                    Vector3 gen = new Vector3(temPos.x / ShareMethods.exceptNum, 0, temPos.y / ShareMethods.exceptNum);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floorGobj, gen);

                    Vector3 gen1 = new Vector3(temPos1.x / ShareMethods.exceptNum, 0, temPos1.y / ShareMethods.exceptNum);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floorGobj, gen1);
                }
                else
                {
                    // In 2D both tables are created on "_myFloor" at their world positions.
                    GameObject floorGobj = GameObject.Find(cRoom.gUID + "_myFloor");
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floorGobj, _Pos1);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floorGobj, createChajiBycanghang0);
                }
                if (!createProductIDs.Contains(pros.ID))
                {
                    createProductIDs.Add(pros.ID);
                    return;
                }
            }
        }
        else if (Type == 6)
        {
            // The coffee table is skipped when the window wall length is less than shafaW + 60 +
            // chajiW. For example, shafaW 90 and chajiW 60 require at least 210.
            if (chuangWallLength < shafaW + (float)60f + chajiW)
            {
                return;
            }
            // createBianZhuo is set before any placement happens, so it is true whenever this
            // length check passes.
            createBianZhuo = true;
            if (ShareMethods.is3D)
            {
                Vector3 tempCenter = Vector3.zero;
                GameObject floorGobj = GameObject.Find(cRoom.gUID + "_3DFloor");
                tempCenter = _createShaFa;
                double curwidth = 0d;


                // The distance from the sofa wall depends on the sofa's placement type. For type 4
                // it is shafaW × 10 - chajiW × 10 / 2; otherwise it is shafaW × 10 + 600 + chajiW
                // × 10 / 2. RetumPos then receives twice that value. For example, shafaW 90 and
                // chajiW 60 give 600 → 1200 for type 4, and 1800 → 3600 for other types.
                if (creataShaFaTapy == 4)
                {
                    curwidth = shafaW * 10f - chajiW * 10 / 2;
                }
                else
                {
                    curwidth = shafaW * 10f + (float)600f + chajiW * 10 / 2;
                }
                name = null;
                if (shafaqiang != null)
                {
                    name = shafaqiang;
                }
                else
                {

                    name = shafaqiang2;
                }
                RetumPos(tempCenter, curwidth * 2, name, out tempCenter);

                Vector3 gen = new Vector3(tempCenter.x / ShareMethods.exceptNum, 0, tempCenter.y / ShareMethods.exceptNum);
                // In 3D, _createChaJi stores the exceptNum-scaled position. The 2D branch stores
                // the unscaled house-local sofa point instead.
                _createChaJi = gen;
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floorGobj, gen);
            }
            else
            {

                // In 2D the coffee table is created at the sofa's own stored point, converted to
                // world space, on the room's "_myFloor". The temporary object is destroyed only
                // after CreateDragProduct has run.
                Vector3 createChajiByType6 = _createShaFa;
                _createChaJi = createChajiByType6;
                GameObject _child1GameObject = new GameObject();
                _child1GameObject.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                _child1GameObject.transform.localPosition = createChajiByType6;
                Vector3 _child1Pos = new Vector3(_child1GameObject.transform.position.x, _child1GameObject.transform.position.y, _child1GameObject.transform.position.z);
                GameObject floorGobj = GameObject.Find(cRoom.gUID + "_myFloor");

                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floorGobj, _child1Pos);
                Destroy(_child1GameObject);
            }
            if (!createProductIDs.Contains(pros.ID))
            {
                createProductIDs.Add(pros.ID);
            }
        }



    }
}
