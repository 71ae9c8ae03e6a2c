/*
 * Places products in a room plan: each method picks a wall through a GUID field, works out an
 * anchor point on or in front of that wall, and passes it to
 * DownloadAndCreateAssect.CreateDragProduct. Wall endpoints come from ShareMethods, and an offset
 * along the wall is derived from its length and any doors on it. Some methods then push the point
 * across the wall by parenting a temporary object to the wall's "Sprite_B" child. The point
 * becomes a world position in 2D, or a RetumPos result divided by ShareMethods.exceptNum in 3D,
 * and the product ID is added to createProductIDs. Shared partial-class fields such as
 * _createShaFa, isRectangle, isQuQidian and isTersect must hold their values before these methods
 * run, and they write fields like newCenterV2 and canYiV3AndAngelList for later use.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public partial class IntelligenceIsPut:MonoBehaviour
{
    //根据产品创建电视柜
    void createDianShiGuiByProducts(Products pros,RoomDto cRoom)
    {
        // The method only goes on when chuangWallLength fits shafaW + 60 + chajiW + 100. For
        // example, shafaW 200 and chajiW 100 need at least 460; below that nothing is created and
        // createProductIDs is not touched.
        if (chuangWallLength < (shafaW + 60 + chajiW + 100))
        {
            return ;
        }
        //根据床墙上所在的点 把电视柜的位置放置好
        RoomWallDto dianshiRoomWallDto = ShareMethods.GetWallDataByGUID(dianshiqiang);
        RoomPointDto beginPointDto = null;
        RoomPointDto endPointDto = null;
        // Both out values must be non-null for the door and offset checks to run; otherwise those
        // checks are skipped and placement continues from _createShaFa alone.
        ShareMethods.GetWallBeginAndEndPoint(dianshiRoomWallDto, out beginPointDto, out endPointDto);
        if (beginPointDto != null && endPointDto != null)
        {
            Vector2 p1 = new Vector2((float)beginPointDto.x, (float)beginPointDto.y);
            Vector2 p2 = new Vector2((float)endPointDto.x, (float)endPointDto.y);
            // Wall length, used to turn each door's distance from the start into its distance from
            // the end.
            float wallDistance = Vector2.Distance(p1, p2);
            if (wallDistance == 0)
            {
                wallDistance = Vector2.Distance(p2, p1);
            } 

            double doorDisFromStart = 0f;
            double doorDisFromEnd = 0f;
            // Becomes true when the last door processed lies closer to the wall's end than to its
            // start.
            bool isQiangUQiagndian = false;
            //开始计算偏移量的问题
            if ((dianshiRoomWallDto.WallDoorList is object) && dianshiRoomWallDto.WallDoorList.Count > 0)
                {
                    foreach (RoomWallDoorDto wallDoorDto in dianshiRoomWallDto.WallDoorList)
                    {
                        doorDisFromStart = wallDoorDto.distanceFromStart;
                        // Takes the first '_'-separated field of originalSize and divides it by
                        // 10; float.Parse throws on a non-numeric field and follows the current
                        // culture.
                        float wallDistanceLi = float.Parse(wallDoorDto.originalSize.Split(new char[] { '_' })[0]) / 10f;
                        doorDisFromEnd = wallDistance - doorDisFromStart;
                        if (doorDisFromStart > doorDisFromEnd) {
                            isQiangUQiagndian = true;
                            // Door nearer the end: half of the stretch from the wall start up to
                            // half a door size before distanceFromStart. Example: a 400 wall,
                            // distanceFromStart 300 and a first field of 900 give 90, so (300 −
                            // 45) / 2 = 127.5.
                            dianshiguifsetOfLineStartingPoint = (float)(doorDisFromStart - wallDistanceLi / 2f) / 2;
                        }
                        else
                        {
                            isQiangUQiagndian = false;
                            // Door nearer the start: the same formula on the distance to the end.
                            // For example, distanceFromStart 100 on a 400 wall gives (300 − 45) /
                            // 2 = 127.5.
                            dianshiguifsetOfLineStartingPoint = (float)(doorDisFromEnd - wallDistanceLi / 2f )  / 2;
                        }
                    }
                }
                else
                {
                    // With no doors, the offset is half the wall, e.g. 200 on a 400 wall.
                    dianshiguifsetOfLineStartingPoint = wallDistance / 2;
                }
            
            // The offset is half of the free stretch, so doubling it gives the whole stretch. If
            // that is shorter than dianshiguiL (e.g. 255 against 260), the method returns without
            // creating anything.
            if (dianshiguifsetOfLineStartingPoint*2 < dianshiguiL)
            {
                return ;
            }

            RoomWallDto chuangqianQiang = ShareMethods.GetWallDataByGUID(chuangqiang);
            RoomPointDto chuangBeginPointDto = null;
            RoomPointDto chuangEndPointDto = null;
            ShareMethods.GetWallBeginAndEndPoint(chuangqianQiang, out chuangBeginPointDto, out chuangEndPointDto);
            if (chuangBeginPointDto != null && chuangEndPointDto != null)
            {

                if (!isQiangUQiagndian)
                {
                    if (chuangBeginPointDto == endPointDto)
                    {
                        Vector2 newCenterV2 = Vector2.MoveTowards(p2, p1, (float)dianshiguifsetOfLineStartingPoint);
                    }
                    if (chuangEndPointDto == beginPointDto)
                    {
                        Vector2 newCenterV2 = Vector2.MoveTowards(p2, p1, (float)dianshiguifsetOfLineStartingPoint);
                    }
                }
                else 
                {
                    if (chuangBeginPointDto == endPointDto)
                    {
                        Vector2 newCenterV2 = Vector2.MoveTowards(p1, p2, (float)dianshiguifsetOfLineStartingPoint);
                    }
                    if (chuangEndPointDto == beginPointDto)
                    {
                        Vector2 newCenterV2 = Vector2.MoveTowards(p1, p2, (float)dianshiguifsetOfLineStartingPoint);
                    }
                }

                
            }
        }
        // The anchor is _createShaFa, which must already be set by earlier placement.
        // createDianshiguiPos records it for other code.
        createDianshiguiPos = _createShaFa;
        Vector3 babyCenter = new Vector3(_createShaFa.x, _createShaFa.y, 0);
        // Temporary child of houseParent, used only to turn a houseParent-local point into a world
        // position; it is destroyed once the position is read.
        GameObject created = new GameObject();
        created.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        created.transform.localPosition = babyCenter;
        Vector3 worldPostion = new Vector3(created.transform.position.x, created.transform.position.y, created.transform.position.z);
        GameObject.Destroy(created);
        if (ShareMethods.is3D)
        {
            // The 3D floor is found by name, "<room gUID>_3DFloor"; GameObject.Find returns null
            // when no active object has that name.
            GameObject prents = GameObject.Find(cRoom.gUID + "_3DFloor");
            Vector3 retumNum = Vector3.zero;

            // The length of the chuangqiang wall becomes the distance the anchor is pushed across
            // the wall below.
            RoomWallDto chuangDto = ShareMethods.GetWallDataByGUID(chuangqiang);
            RoomPointDto beginPoint = null;
            RoomPointDto endPoint = null;
            ShareMethods.GetWallBeginAndEndPoint(chuangDto, out beginPoint, out endPoint);
            double chuangdisatance = 0f;
            if (beginPoint != null && endPointDto != null)
            {
                Vector2 cb = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                Vector2 ce = new Vector2((float)endPoint.x, (float)endPoint.y);
                chuangdisatance = Vector2.Distance(cb, ce);
            GameObject shafaBaby = new GameObject();
                string _shafaqiang = null;
                // Uses shafaqiang2 when shafaqiang is null, so at least one of them must name a
                // wall that has a "Sprite_B" child.
                if (shafaqiang == null)
                {
                    _shafaqiang = shafaqiang2;
                }
                else
                {
                    _shafaqiang = shafaqiang;
                }
                GameObject dtwall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(_shafaqiang));
                GameObject shafaBabyParent = dtwall.transform.Find("Sprite_B").gameObject;
                // Setting transform.parent keeps the world position. Placing the point under
                // houseParent and then reparenting to Sprite_B therefore re-expresses the same
                // spot in Sprite_B's local frame, whose y axis the offset follows.
                shafaBaby.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                shafaBaby.transform.localPosition = babyCenter;
                shafaBaby.transform.parent = shafaBabyParent.transform;
                //根据沙发的宽度进行偏移

                shafaBaby.transform.localPosition = new Vector2(shafaBaby.transform.localPosition.x, shafaBaby.transform.localPosition.y - (float)chuangdisatance+dianshizaoxingqiangW+5);
                // The line above shifted the point along Sprite_B's y by −chuangdisatance +
                // dianshizaoxingqiangW + 5, e.g. −325 for a 350 wall and a value of 20. This
                // converts the result back to houseParent-local coordinates.
                Vector3 floatDayPos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(shafaBaby.transform.position);
                babyCenter = floatDayPos;
                GameObject.Destroy(created);
                //校正一下坐标 如果在三角形里边减去  如果在三角形外边相加
                if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, floatDayPos))
                {
                    GameObject shafaBaby2 = new GameObject();
                    GameObject shafaBabyParent2 = dtwall.transform.Find("Sprite_B").gameObject;
                    shafaBaby2.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    shafaBaby2.transform.localPosition = babyCenter;
                    shafaBaby2.transform.parent = shafaBabyParent2.transform;
                    //根据沙发的宽度进行偏移

                    shafaBaby2.transform.localPosition = new Vector2(shafaBaby2.transform.localPosition.x, shafaBaby2.transform.localPosition.y + (float)chuangdisatance - dianshizaoxingqiangW - 5);
                    babyCenter = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(shafaBaby2.transform.position);
                    GameObject.Destroy(shafaBaby2);


                }
            }

            // RetumPos receives the anchor, dianshiguiW scaled by 10 and the dianshiqiang wall;
            // its out value replaces babyCenter for the 3D position.
            RetumPos(babyCenter, dianshiguiW * 10f, dianshiqiang, out retumNum);
            
                // Plan x and y become 3D x and z after division by ShareMethods.exceptNum, with
                // height 0.
                Vector3 call = new Vector3(retumNum.x / ShareMethods.exceptNum, 0, retumNum.y / ShareMethods.exceptNum);
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, prents, call);

        }
        else
        {
            // The implicit Vector3-to-Vector2 conversion drops z; in 2D the product goes under
            // "<gUID>_myFloor" at the world point computed above.
            Vector2 worldV2 = worldPostion;
            GameObject prents = GameObject.Find(cRoom.gUID + "_myFloor");
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, prents, worldV2);
        }
        // The check keeps each product ID in the list once, even when the same product is placed
        // again.
        if (!createProductIDs.Contains(pros.ID))
        {
            createProductIDs.Add(pros.ID);
        }

    }

    //根据产品创建餐桌
    void createCanZhuoByProducts(Products pros, RoomDto cRoom)
    {
        // Puts the product at the midpoint of the cantingbeijingqiang wall, or halfway along the
        // stretch beside a door on it. The point is stored in createCanZhuoPos and
        // createCanZhuoPosDiaodeng. These two locals hold a door's distance from the wall start
        // and from the wall end.
        double canzhuoqiangdisatance = 0f;
        double canzhuoZhouYidisatance = 0f;
        RoomWallDto cantingDto = ShareMethods.GetWallDataByGUID(cantingbeijingqiang);
        RoomPointDto beginPoint = null;
        RoomPointDto endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(cantingDto, out beginPoint, out endPoint);
        if (beginPoint != null && endPoint != null)
        {
            Vector2 p1 = new Vector2((float)beginPoint.x, (float)beginPoint.y);
            Vector2 p2 = new Vector2((float)endPoint.x, (float)endPoint.y);
            float wallDistance = Vector2.Distance(p1, p2);
            // By default the point is the wall midpoint measured from p1; the offset is kept in
            // the shared canzhuofsetOfLineStartingPoint field.
            canzhuofsetOfLineStartingPoint = wallDistance / 2;
            Vector2 newCenterV2 = Vector2.MoveTowards(p1, p2, (float)canzhuofsetOfLineStartingPoint);

            // Door handling runs only when the room has exactly four walls, this wall is also
            // menqiang, and it carries doors; in any other case the midpoint stands.
            if (cRoom.WallGUIDList.Count == 4&& cantingbeijingqiang==menqiang&&(cantingDto.WallDoorList is object) && cantingDto.WallDoorList.Count > 0)
            {
                foreach (RoomWallDoorDto wallDoorDto in cantingDto.WallDoorList)
                {
                    // Each door overwrites the point, so only the last door in the list decides
                    // it.
                    canzhuoqiangdisatance = wallDoorDto.distanceFromStart;
                    canzhuoZhouYidisatance = wallDistance - canzhuoqiangdisatance;
                    if (canzhuoqiangdisatance > canzhuoZhouYidisatance)
                    {
                        string[] doorSize = wallDoorDto.originalSize.Split(new char[] { '_' });
                        // Door nearer the end: subtracts the whole second '_' field of
                        // originalSize divided by 10, halves what is left, and measures from p1.
                        // Example: a 500 wall, distanceFromStart 400 and "900_800" give 80, so
                        // (400 − 80) / 2 = 160 from p1.
                        canzhuofsetOfLineStartingPoint = (float)(wallDoorDto.distanceFromStart - float.Parse(doorSize[1])/10f) / 2;
                        newCenterV2 = Vector2.MoveTowards(p1, p2, (float)canzhuofsetOfLineStartingPoint);
                    }
                    else
                    {
                        string[] doorSize = wallDoorDto.originalSize.Split(new char[] { '_' });
                        // Door nearer the start: the same on the other side, measured back from
                        // p2. For example, distanceFromStart 100 on that wall gives (400 − 80) / 2
                        // = 160 from p2.
                        canzhuofsetOfLineStartingPoint = (float)(canzhuoZhouYidisatance - float.Parse(doorSize[1])/10f) / 2;
                        newCenterV2 = Vector2.MoveTowards(p2, p1, (float)canzhuofsetOfLineStartingPoint);
                    }
                }
            }
            Vector3 v3 = new Vector3(newCenterV2.x, newCenterV2.y, 0);
            // Both shared fields start as the plan point; in 3D, createCanZhuoPosDiaodeng is
            // replaced by the RetumPos output below.
            createCanZhuoPosDiaodeng = v3;
            createCanZhuoPos = v3;
            GameObject created = new GameObject();
            created.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            created.transform.localPosition = v3;
            Vector3 worldPostion = new Vector3(created.transform.position.x, created.transform.position.y, created.transform.position.z);
            GameObject.Destroy(created);
            if (ShareMethods.is3D)
            {

                GameObject prents = GameObject.Find(cRoom.gUID + "_3DFloor");
                Vector3 retumNum = Vector3.zero;
                // RetumPos gets canzhuoL scaled by 10 together with this wall's GUID.
                RetumPos(v3, canzhuoL * 10f, cantingbeijingqiang, out retumNum);
                createCanZhuoPosDiaodeng = retumNum;
                Vector3 call = new Vector3(retumNum.x / ShareMethods.exceptNum, 0, retumNum.y / ShareMethods.exceptNum);
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, prents, call);

            }
            else
            {
                Vector2 worldV2 = worldPostion;
                GameObject prents = GameObject.Find(cRoom.gUID + "_myFloor");
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, prents, worldV2);
            }
            // Creation and recording happen only inside the endpoint check, so a wall without
            // endpoints creates nothing.
            if (!createProductIDs.Contains(pros.ID))
            {
                createProductIDs.Add(pros.ID);
            }

        }
    }
    //根据产品创建餐边桂
    void createcanbianguiByProducts(Products pros, RoomDto cRoom)
    {
        // Does nothing when the product has no models. The first model's Length sets how far from
        // a wall end the point sits.
        if (pros.ModelList.Count > 0)
        {
            ProductModels proModel = pros.ModelList[0];
            string guiBoardOrientation = null;
            // Non-rectangular rooms use jiuguiqiang and rectangular ones use menqiang; a null
            // jiuguiqiang also falls back to menqiang.
            if (!isRectangle) {
                guiBoardOrientation = jiuguiqiang;
            }
            else
            {
                guiBoardOrientation = menqiang;
            }
            if (guiBoardOrientation == null)
            {
                guiBoardOrientation = menqiang;
            }
            RoomWallDto cBianGuiDto = ShareMethods.GetWallDataByGUID(guiBoardOrientation);

            //餐边柜的墙面开始位置和结束位置
            RoomPointDto cBGBeginPointDto = null;
            RoomPointDto cBGEndPointDto = null;
            ShareMethods.GetWallBeginAndEndPoint(cBianGuiDto, out cBGBeginPointDto, out cBGEndPointDto);
            if (cBGBeginPointDto != null && cBGEndPointDto != null)
            {
                
                
                Vector2 p1 = new Vector2((float)cBGBeginPointDto.x, (float)cBGBeginPointDto.y);
                Vector2 p2 = new Vector2((float)cBGEndPointDto.x, (float)cBGEndPointDto.y);

                //计算餐边柜所在墙的长度
                float wallDistance = Vector2.Distance(p1, p2);
                // Stays 0, which puts the point at a wall end, unless this wall shares a corner
                // with cantingbeijingqiang below.
                float cBGfsetOfLineStartingPoint = 0f;

                //餐厅背景墙的开始位置和结束位置
                RoomWallDto canTingBeijingWallDto = ShareMethods.GetWallDataByGUID(cantingbeijingqiang);
                RoomPointDto cantingBeginPointDto = null;
                RoomPointDto cantignEndPointDto = null;
                ShareMethods.GetWallBeginAndEndPoint(canTingBeijingWallDto, out cantingBeginPointDto, out cantignEndPointDto);
                if (cantingBeginPointDto != null && cantignEndPointDto != null)
                {
                    Vector2 cp1 = new Vector2((float)cantingBeginPointDto.x, (float)cantingBeginPointDto.y);
                    Vector2 cp2 = new Vector2((float)cantignEndPointDto.x, (float)cantignEndPointDto.y);
                    // Unity's Vector2 == compares approximately, so corners equal within float
                    // tolerance match. On a shared corner the offset leaves half the model length
                    // at the far end: a 300 wall and Length 1200 give 300 − 60 = 240, i.e. 60
                    // short of the end moved towards.
                    if (p1 == cp2)
                    {
                        cBGfsetOfLineStartingPoint = wallDistance - ((float)proModel.Length / 10f) / 2;
                    }
                    if (p2 == cp1) {
                        cBGfsetOfLineStartingPoint = wallDistance - ((float)proModel.Length / 10f) / 2;
                    }

                    RoomWallDto chuangqianqiang = ShareMethods.GetWallDataByGUID(chuangqiang);
                    RoomPointDto chuangqiangBeginPointDto = null;
                    RoomPointDto chuangqiangEndPointDto = null;
                    ShareMethods.GetWallBeginAndEndPoint(chuangqianqiang, out chuangqiangBeginPointDto, out chuangqiangEndPointDto);

                    if (chuangqiangBeginPointDto != null && chuangqiangEndPointDto != null) {
                        Vector2 chuangqianstart = new Vector2((float)chuangqiangBeginPointDto.x, (float)chuangqiangBeginPointDto.y);
                        Vector2 chuangqianend = new Vector2((float)chuangqiangEndPointDto.x, (float)chuangqiangEndPointDto.y);
                        // isTersect is only set to true here; if neither corner matches, it keeps
                        // whatever value it already held.
                        if (chuangqianstart == cp2 || cp1 == chuangqianend)
                        {
                            isTersect = true;
                        }
                    }

                    //计算新的贴图坐标
                    if (cRoom.WallGUIDList.Count > 4)
                    {
                        RoomWallDto JiuGuiqiangDto = ShareMethods.GetWallDataByGUID(jiuguiqiang);
                        RoomPointDto _jiuguiBeginPointDto = null;
                        RoomPointDto _jiuguiEndPointDto = null;
                        ShareMethods.GetWallBeginAndEndPoint(JiuGuiqiangDto, out _jiuguiBeginPointDto, out _jiuguiEndPointDto);
                        if (_jiuguiBeginPointDto != null && _jiuguiEndPointDto != null)
                        {
                            Vector2 q1 = new Vector2((float)_jiuguiBeginPointDto.x, (float)_jiuguiBeginPointDto.y);
                            Vector2 q2 = new Vector2((float)_jiuguiEndPointDto.x, (float)_jiuguiEndPointDto.y);
                            if (q2 == cp1) {
                                isTersect = true;
                            }
                            if (q1 == cp2) {
                                isTersect = false;
                            }
                        }

                        // When isTersect is false the point moves from p2 towards p1, and when it
                        // is true from p1 towards p2. Each branch writes the newCenterV2 field,
                        // which the placement code reads.
                        if (!isTersect)
                        {
                            Vector2 newCenterV2 = Vector2.MoveTowards(p2, p1, (float)cBGfsetOfLineStartingPoint);
                            this.newCenterV2 = newCenterV2;
                        }
                        else {
                            Vector2 newCenterV2 = Vector2.MoveTowards(p1, p2, (float)cBGfsetOfLineStartingPoint);
                            this.newCenterV2 = newCenterV2;
                        }
                    }
                    else if (isRectangle)
                    {
                        
                                // In rectangular rooms with at most four walls, the isQuQidian
                                // field alone picks the direction.
                                if (!isQuQidian)
                                {
                                    Vector2 newCenterV2 = Vector2.MoveTowards(p1, p2, (float)cBGfsetOfLineStartingPoint);
                                    this.newCenterV2 = newCenterV2;
                                }
                                else
                                {
                                    Vector2 newCenterV2 = Vector2.MoveTowards(p2, p1, (float)cBGfsetOfLineStartingPoint);
                                    this.newCenterV2 = newCenterV2;
                                
                            }
                            
                        
                    }
                    else if(!isTersect)
                    {
                        // For room type code "110", the direction depends on which wall
                        // cantingbeijingqiang equals. Other room types move from p2 towards p1.
                        if (cRoom.romeTypeCode == "110") {
                            if (cantingbeijingqiang == menqiang) {
                                if (!isQuQidian)
                                {
                                    Vector2 newCenterV2 = Vector2.MoveTowards(p2, p1, (float)cBGfsetOfLineStartingPoint);
                                    this.newCenterV2 = newCenterV2;
                                }
                                else
                                {
                                    Vector2 newCenterV2 = Vector2.MoveTowards(p1, p2, (float)cBGfsetOfLineStartingPoint);
                                    this.newCenterV2 = newCenterV2;
                                }
                            }
                            else if (cantingbeijingqiang == chuangqiang)
                            {
                                if (!isQuQidian)
                                {
                                    Vector2 newCenterV2 = Vector2.MoveTowards(p1, p2, (float)cBGfsetOfLineStartingPoint);
                                    this.newCenterV2 = newCenterV2;
                                }
                                else
                                {
                                    Vector2 newCenterV2 = Vector2.MoveTowards(p2, p1, (float)cBGfsetOfLineStartingPoint);
                                    this.newCenterV2 = newCenterV2;
                                }
                            }
                            else {
                                RoomWallDto JiuGuiqiangDto = ShareMethods.GetWallDataByGUID(jiuguiqiang);
                                RoomPointDto _jiuguiBeginPointDto = null;
                                RoomPointDto _jiuguiEndPointDto = null;
                                ShareMethods.GetWallBeginAndEndPoint(JiuGuiqiangDto, out _jiuguiBeginPointDto, out _jiuguiEndPointDto);
                                if (_jiuguiBeginPointDto != null && _jiuguiEndPointDto != null) {
                                    // The jiuguiqiang corners are matched against the chuangqiang
                                    // endpoints; if neither matches, newCenterV2 keeps its
                                    // previous value.
                                    if (_jiuguiBeginPointDto == chuangqiangEndPointDto)
                                    {
                                        Vector2 newCenterV2 = Vector2.MoveTowards(p1, p2, (float)cBGfsetOfLineStartingPoint);
                                        this.newCenterV2 = newCenterV2;
                                    }
                                    else if (_jiuguiEndPointDto == chuangqiangBeginPointDto)
                                    {
                                        Vector2 newCenterV2 = Vector2.MoveTowards(p2, p1, (float)cBGfsetOfLineStartingPoint);
                                        this.newCenterV2 = newCenterV2;
                                    }

                                }
                            }
                        }
                        else
                        {
                            Vector2 newCenterV2 = Vector2.MoveTowards(p2, p1, (float)cBGfsetOfLineStartingPoint);
                            this.newCenterV2 = newCenterV2;
                        }
                        
                    }
                    else
                    {
                        // Reached when isTersect is true in a room that neither has more than four
                        // walls nor is rectangular; the point moves from p1.
                        Vector2 newCenterV2 = Vector2.MoveTowards(p1, p2, (float)cBGfsetOfLineStartingPoint);
                        this.newCenterV2 = newCenterV2;
                    }

                    // This reads the field rather than a branch local, so the branch that last set
                    // this.newCenterV2 decides the position.
                    Vector3 v3 = new Vector3(newCenterV2.x, newCenterV2.y, 0);
                    GameObject created = new GameObject();
                    created.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    created.transform.localPosition = v3;
                    Vector3 worldPostion = new Vector3(created.transform.position.x, created.transform.position.y, created.transform.position.z);
                    // _createChuang receives this world position for use by other placement code.
                    _createChuang = worldPostion;
                    if (ShareMethods.is3D)
                    {

                        GameObject prents = GameObject.Find(cRoom.gUID + "_3DFloor");
                        Vector3 retumNum = Vector3.zero;
                        // In 3D the conversion uses the wall the sideboard was placed on.
                        RetumPos(v3, canbianguiW * 10f, guiBoardOrientation, out retumNum);
                        Vector3 call = new Vector3(retumNum.x / ShareMethods.exceptNum, 0, retumNum.y / ShareMethods.exceptNum);
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, prents, call);

                    }
                    else
                    {
                        GameObject prents = GameObject.Find(cRoom.gUID + "_myFloor");
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, prents, worldPostion);
                    }
                    if (!createProductIDs.Contains(pros.ID))
                    {
                        createProductIDs.Add(pros.ID);
                    }
                    // The temporary object is destroyed only after both branches have used its
                    // world position.
                    GameObject.Destroy(created);
                }
            }
        }

    }

    //根据产品创建餐椅
    void createCanYiByProducts(Products pros, RoomDto cRoom)
    {
        // Places four copies of the product, two at each end of the table span on
        // cantingbeijingqiang. Their positions and angles are stored in canYiV3AndAngelList. The
        // first two locals hold a door's distances from the wall start and end.
        double canzhuoqiangdisatance = 0f;
        double canzhuoZhouYidisatance = 0f;
        // Needs at least one model in ModelList. Its Weight divided by 10 sets the spacing offsets
        // used below.
        ProductModels proModel = pros.ModelList[0];
        float CanYiacWeigh = ((float)proModel.Weight / 10f);
        RoomWallDto cantingDto = ShareMethods.GetWallDataByGUID(cantingbeijingqiang);
        RoomPointDto beginPoint = null;
        RoomPointDto endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(cantingDto, out beginPoint, out endPoint);
        if (beginPoint != null && endPoint != null)
        {
            Vector2 p1 = new Vector2((float)beginPoint.x, (float)beginPoint.y);
            Vector2 p2 = new Vector2((float)endPoint.x, (float)endPoint.y);
            float wallDistance = Vector2.Distance(p1, p2);
            // Starts from the wall midpoint, and the two anchors sit canzhuoW/2 to either side of
            // it. For example, a 400 wall and canzhuoW 120 give 140 and 260 from p1.
            float fsetOfLineStartingPoint = wallDistance / 2;
            //可能会有正方形房间的时候餐厅临门

            Vector2 CanYiV2LeftorUp = Vector2.MoveTowards(p1, p2, (float)fsetOfLineStartingPoint - (float)canzhuoW / 2);
            Vector2 CanYiV2RightorDown = Vector2.MoveTowards(p1, p2, (float)fsetOfLineStartingPoint + (float)canzhuoW / 2);
            // Same door rule as the table method: four walls, this wall is menqiang, and doors are
            // present; the last door in the list wins.
            if (cRoom.WallGUIDList.Count == 4&& cantingbeijingqiang == menqiang &&(cantingDto.WallDoorList is object) && cantingDto.WallDoorList.Count > 0)
            {
                foreach (RoomWallDoorDto wallDoorDto in cantingDto.WallDoorList)
                {
                    canzhuoqiangdisatance = wallDoorDto.distanceFromStart;
                    canzhuoZhouYidisatance = wallDistance - canzhuoqiangdisatance;
                    if (canzhuoqiangdisatance > canzhuoZhouYidisatance)
                    {
                        string[] doorSize = wallDoorDto.originalSize.Split(new char[] { '_' });
                        // Door nearer the end: offset = (distanceFromStart − second size field /
                        // 10) / 2 from p1, with the anchors at offset − canzhuoW/2 and offset +
                        // canzhuoW/2.
                        fsetOfLineStartingPoint = (float)(wallDoorDto.distanceFromStart - float.Parse(doorSize[1])/10f) / 2;
                        CanYiV2LeftorUp = Vector2.MoveTowards(p1, p2, (float)fsetOfLineStartingPoint - (float)canzhuoW / 2);
                        CanYiV2RightorDown = Vector2.MoveTowards(p1, p2, (float)fsetOfLineStartingPoint + (float)canzhuoW / 2);
                    }
                    else
                    {
                        //计算偏移量
                        string[] doorSize = wallDoorDto.originalSize.Split(new char[] { '_' });
                        fsetOfLineStartingPoint = (float)(canzhuoZhouYidisatance - float.Parse(doorSize[1])/10f) / 2;
                        // Measured from p2, the signs are swapped so CanYiV2LeftorUp stays the
                        // anchor nearer p1. For example, offset 160 and canzhuoW 120 give 220 and
                        // 100 from p2.
                        CanYiV2LeftorUp = Vector2.MoveTowards(p2, p1, (float)fsetOfLineStartingPoint + (float)canzhuoW / 2);
                        CanYiV2RightorDown = Vector2.MoveTowards(p2, p1, (float)fsetOfLineStartingPoint - (float)canzhuoW / 2);
                    }
                }
            }
            // Resets the shared counter and list so this call fills exactly four entries.
            createCanYiNum = 0;
            canYiV3AndAngelList.Clear();
            #region 第一种算法 区别开左位 右位 上位 下位
            // Entries 0 and 1 use CanYiV2LeftorUp with angle +90, and entries 2 and 3 use
            // CanYiV2RightorDown with −90. Even entries shift by canzhuoL − CanYiacWeigh/2 − 10,
            // and odd ones by CanYiacWeigh/2 + 10.
            for (int i = 0; i < 4; i++)
            {
                CanYiPostionAndAngel cyAndA = new CanYiPostionAndAngel();
                //拿到桌子的旋转角度
                double prosAngle = 0;
                // getProductAngle supplies the wall-based angle; it is fetched again on each pass.
                getProductAngle(cantingbeijingqiang, out prosAngle);
                if (i == 0) {
                    cyAndA.myAngel = prosAngle + 90;
                    Vector3 retumNum = Vector3.zero;
                    GameObject created = new GameObject();
                    GameObject dtwall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(cantingbeijingqiang));
                    GameObject cantngDLParent = dtwall.transform.Find("Sprite_B").gameObject;
                    created.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    created.transform.localPosition = CanYiV2LeftorUp;
                    created.transform.parent = cantngDLParent.transform;
                    // Example: canzhuoL 80 and Weight 500 give CanYiacWeigh 50, so the point moves
                    // 80 − 25 − 10 = 45 in negative Sprite_B y.
                    created.transform.localPosition = new Vector2(created.transform.localPosition.x, created.transform.localPosition.y - ((float)canzhuoL - (float)CanYiacWeigh / 2f - 10f));
                    Vector3 floatDayPos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(created.transform.position);
                    retumNum = floatDayPos;

                    //校正 如果在三角形内 不变 如果在三角形外 就加上边长

                    if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, floatDayPos))
                    {
                        GameObject created2 = new GameObject();
                        GameObject cantngDLParent2 = dtwall.transform.Find("Sprite_B").gameObject;
                        created2.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                        created2.transform.localPosition = CanYiV2LeftorUp;
                        created2.transform.parent = cantngDLParent2.transform;
                        created2.transform.localPosition = new Vector2(created2.transform.localPosition.x, created2.transform.localPosition.y + ((float)canzhuoL - (float)CanYiacWeigh / 2f - 10f));
                        retumNum = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(created2.transform.position);
                        GameObject.Destroy(created2);
                    }

                    GameObject.Destroy(created);
                    cyAndA.myPostion = retumNum;
                } 
                else if (i == 1)
                {
                    cyAndA.myAngel = prosAngle + 90;
                    Vector3 retumNum = Vector3.zero;
                    GameObject created = new GameObject();
                    GameObject dtwall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(cantingbeijingqiang));
                    GameObject cantngDLParent = dtwall.transform.Find("Sprite_B").gameObject;
                    created.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    created.transform.localPosition = CanYiV2LeftorUp;
                    created.transform.parent = cantngDLParent.transform;
                    // Odd entries shift by −(CanYiacWeigh/2) − 10, e.g. −35 when CanYiacWeigh is
                    // 50.
                    created.transform.localPosition = new Vector2(created.transform.localPosition.x, created.transform.localPosition.y - (float)CanYiacWeigh / 2f - 10f);
                    Vector3 floatDayPos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(created.transform.position);
                    retumNum = floatDayPos;
                    GameObject.Destroy(created);
                    if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, floatDayPos))
                    {
                        GameObject created2 = new GameObject();
                        GameObject cantngDLParent2 = dtwall.transform.Find("Sprite_B").gameObject;
                        created2.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                        created2.transform.localPosition = CanYiV2LeftorUp;
                        created2.transform.parent = cantngDLParent2.transform;
                        // The redo shifts by +(CanYiacWeigh/2 − 10) from the anchor, e.g. +15 when
                        // CanYiacWeigh is 50.
                        created2.transform.localPosition = new Vector2(created2.transform.localPosition.x, created2.transform.localPosition.y + ((float)CanYiacWeigh / 2f - 10));
                        retumNum = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(created2.transform.position);
                        GameObject.Destroy(created2);
                    }
                    cyAndA.myPostion = retumNum;
                }
                else if(i==2)
                {
                    cyAndA.myAngel = prosAngle - 90;
                    Vector3 retumNum = Vector3.zero;
                    GameObject created = new GameObject();
                    GameObject dtwall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(cantingbeijingqiang));
                    GameObject cantngDLParent = dtwall.transform.Find("Sprite_B").gameObject;
                    created.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    created.transform.localPosition = CanYiV2RightorDown;
                    created.transform.parent = cantngDLParent.transform;
                    // Same offset as entry 0, but from CanYiV2RightorDown.
                    created.transform.localPosition = new Vector2(created.transform.localPosition.x, created.transform.localPosition.y - ((float)canzhuoL - (float)CanYiacWeigh / 2f - 10f));
                    Vector3 floatDayPos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(created.transform.position);
                    retumNum = floatDayPos;
                    GameObject.Destroy(created);
                    if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, floatDayPos))
                    {
                        GameObject created2 = new GameObject();
                        GameObject cantngDLParent2 = dtwall.transform.Find("Sprite_B").gameObject;
                        created2.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                        created2.transform.localPosition = CanYiV2RightorDown;
                        created2.transform.parent = cantngDLParent2.transform;
                        created2.transform.localPosition = new Vector2(created2.transform.localPosition.x, created2.transform.localPosition.y + ((float)canzhuoL - (float)CanYiacWeigh / 2f - 10));
                        retumNum = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(created2.transform.position);
                        GameObject.Destroy(created2);
                    }
                    cyAndA.myPostion = retumNum;
                }
                else if(i==3)
                {
                    cyAndA.myAngel = prosAngle - 90;
                    Vector3 retumNum = Vector3.zero;
                    GameObject created = new GameObject();
                    GameObject dtwall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(cantingbeijingqiang));
                    GameObject cantngDLParent = dtwall.transform.Find("Sprite_B").gameObject;
                    created.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    created.transform.localPosition = CanYiV2RightorDown;
                    created.transform.parent = cantngDLParent.transform;
                    // Same offset as entry 1, but from CanYiV2RightorDown.
                    created.transform.localPosition = new Vector2(created.transform.localPosition.x, created.transform.localPosition.y - (float)CanYiacWeigh / 2f - 10f);
                    Vector3 floatDayPos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(created.transform.position);
                    retumNum = floatDayPos;
                    GameObject.Destroy(created);
                    if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, floatDayPos))
                    {
                        GameObject created2 = new GameObject();
                        GameObject cantngDLParent2 = dtwall.transform.Find("Sprite_B").gameObject;
                        created2.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                        created2.transform.localPosition = CanYiV2RightorDown;
                        created2.transform.parent = cantngDLParent2.transform;
                        created2.transform.localPosition = new Vector2(created2.transform.localPosition.x, created2.transform.localPosition.y + ((float)CanYiacWeigh / 2f - 10));
                        retumNum = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(created2.transform.position);
                        GameObject.Destroy(created2);
                    }
                    cyAndA.myPostion = retumNum;
                }
                // Entries are added in order 0 to 3, and the creation loop below reads the list by
                // the same index.
                canYiV3AndAngelList.Add(cyAndA);
            }
           
            for (int i = 0; i < 4; i++)
            {
                           
                Vector3 retumNum = Vector3.zero;
                GameObject created = new GameObject();
                created.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                created.transform.localPosition = CanYiV2LeftorUp;
                Vector3 worldPostion = new Vector3(created.transform.position.x, created.transform.position.y, created.transform.position.z);
                GameObject.Destroy(created);

                if (ShareMethods.is3D)
                {
                    GameObject prents = GameObject.Find(cRoom.gUID + "_3DFloor");
                    
                    // In 3D, each copy takes its stored position through RetumPos with size 0 on
                    // the same wall, then is scaled into 3D x and z.
                    retumNum = canYiV3AndAngelList[i].myPostion;
                    RetumPos(retumNum, 0, cantingbeijingqiang, out retumNum);
                    Vector3 call = new Vector3(retumNum.x / ShareMethods.exceptNum, 0, retumNum.y / ShareMethods.exceptNum);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, prents, call);
                }
                else
                {
                    Vector2 worldV2 = worldPostion;
                    GameObject prents = GameObject.Find(cRoom.gUID + "_myFloor");
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, prents, worldV2);
                }
                // One ID entry covers all four copies.
                if (!createProductIDs.Contains(pros.ID))
                {
                    createProductIDs.Add(pros.ID);
                }
            }
            #endregion



        }
    }
}
