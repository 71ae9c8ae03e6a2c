/*
 * Positions product objects against room walls in the 2D plan and derives wall-based angles for
 * them. Each placement method reads a point in houseParent's local space. It hangs a temporary
 * GameObject under the chosen wall's "Sprite_B" child, pushes it along that child's local y axis
 * by a product-specific depth, and converts the result back into houseParent space. If
 * ShareMethods.TriangleInPolygonOuter returns true for that first candidate, the opposite offset
 * is used and the object is turned a half turn instead. The Gobj forms write position and world z
 * angle into the RoomProductDto, the out-parameter forms only return the position, and the angle
 * getters measure a chosen wall with anglefromLine from end point to begin point. All of them read
 * shared fields set elsewhere: onTapRoomDto, the wall GUID fields, product dimensions and
 * DrawRoomScript.drawRoomScript.houseParent.
 */
using UnityEngine;

public partial class IntelligenceIsPut : MonoBehaviour
{
    #region 吊柜
    /// <summary>
    /// Puts Gobj half of weight/10 away from the chosen wall's Sprite_B line, on the side chosen by
    /// the polygon test, and records the result in _roomProDto; Gobj ends up parented to
    /// houseParent whatever its parent was before.
    /// </summary>
    public void RetumChestPos(GameObject Gobj, Vector3 point, double weight, RoomProductDto _roomProDto)
    {
        // The first non-null of yiguiqiang and jiuguiqiang wins; menqiang is used only when both
        // are null.
        string qiangguid = null;
        if (yiguiqiang != null)
        {
            qiangguid = yiguiqiang;
        }
        else if (jiuguiqiang != null)
        {
            qiangguid = jiuguiqiang;
        }
        if(qiangguid == null)
        {
            qiangguid = menqiang;
        }

        // Temporary marker used only to convert coordinates between houseParent space and Sprite_B
        // space. Unity's Destroy is deferred to the end of the frame, so it stays in the hierarchy
        // until then.
        GameObject area = new GameObject();

        // The wall must have a direct child named Sprite_B; Transform.Find returns null otherwise
        // and the .gameObject access throws.
        GameObject wall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(qiangguid));
        GameObject ObjB = wall.transform.Find("Sprite_B").gameObject;

        // Parent first, then set localPosition, so point is read as houseParent-local. Assigning
        // transform.parent keeps the world position, so the next reparent moves the marker into
        // Sprite_B space without moving it in the world.
        area.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        area.transform.localPosition = point;
        area.transform.parent = ObjB.transform;
        // Shifts along Sprite_B's local y axis by weight/10/2, so weight 600 gives 30 local units;
        // the units follow Sprite_B's scale. Assigning a Vector2 also sets local z to 0.
        area.transform.localPosition = new Vector2(area.transform.localPosition.x, area.transform.localPosition.y - (float)weight / 10/2);

        // Back to houseParent-local coordinates so the result is in the same space as point and
        // the polygon test.
        Vector3 areaPos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(area.transform.position);


        // Parenting to Sprite_B, zeroing localRotation, then parenting back gives Gobj exactly
        // Sprite_B's world rotation, because reparenting keeps world rotation.
        Gobj.transform.parent = ObjB.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

        Vector3 ret3 = areaPos;
        // The room's wall GUID list is the polygon. Only the first candidate is tested; when the
        // test returns true the mirrored candidate is taken without testing it.
        if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, areaPos))
        {
            GameObject areaB = new GameObject();

            // Looked up again from the same wall, so it resolves to the same child as ObjB.
            GameObject ObjBB = wall.transform.Find("Sprite_B").gameObject;

            areaB.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            areaB.transform.localPosition = point;
            areaB.transform.parent = ObjBB.transform;
            // Same distance on the opposite side of the wall line: plus weight/10/2 instead of
            // minus.
            areaB.transform.localPosition = new Vector2(areaB.transform.localPosition.x, areaB.transform.localPosition.y + (float)weight / 10 / 2);

            Vector3 areaPosB = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(areaB.transform.position);


            Gobj.transform.parent = ObjB.transform;
            // A half turn about z on top of Sprite_B's rotation, so the object faces the other way
            // to match the mirrored position.
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            ret3 = areaPosB;

            GameObject.Destroy(areaB);
        }

        // Set only after Gobj is under houseParent, so localPosition is in the same space as ret3.
        // The candidate's z is replaced by ShareMethods.default2DZNum.
        Gobj.transform.localPosition = new Vector3(ret3.x, ret3.y, ShareMethods.default2DZNum);
        // Stored as "x_y" from the float values' default string form.
        _roomProDto.coordinate = ret3.x + "_" + ret3.y;
        // World z Euler angle, which Unity reports in 0 to 360; Sprite_B at 90 plus the half turn
        // reads as 270.
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        GameObject.Destroy(area);
    }

    /// <summary>
    /// Uses the same yiguiqiang, jiuguiqiang, menqiang fallback as RetumChestPos and leaves angle
    /// at 0 when the wall's begin or end point is missing; otherwise the computation matches
    /// getProductAngle.
    /// </summary>
    public void grtYiguimenAngle(out double angle)
    {
        string jinggguid = null;
        if (yiguiqiang != null)
        {
            jinggguid = yiguiqiang;
        }
        else if (jiuguiqiang != null)
        {
            jinggguid = jiuguiqiang;
        }
        if(jinggguid == null)
        {
            jinggguid = menqiang;
        }

        RoomWallDto wallD = ShareMethods.GetWallDataByGUID(jinggguid);
        RoomPointDto BeginPoint = null;
        RoomPointDto EndPoint = null;

        ShareMethods.GetWallBeginAndEndPoint(wallD, out BeginPoint, out EndPoint);
        angle = 0;
        if (BeginPoint != null && EndPoint != null)
        {
            Vector2 p1 = new Vector2((float)BeginPoint.x, (float)BeginPoint.y);
            Vector2 p2 = new Vector2((float)EndPoint.x, (float)EndPoint.y);

            // End point is passed first, as in every other angle getter here, so all of them
            // measure walls in the same direction.
            float anglel = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(p2, p1);
            angle = anglel;
        }
    }

    /// <summary>
    /// Position-only form of the weight/10/2 wall offset for the wall whose GUID is passed as name;
    /// nothing is rotated and no DTO is written.
    /// </summary>
    public void RetumPos(Vector3 point, double weight, string name, out Vector3 _pos)
    {
        GameObject area = new GameObject();

        GameObject wall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(name));
        GameObject ObjB = wall.transform.Find("Sprite_B").gameObject;

        area.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        area.transform.localPosition = point;
        area.transform.parent = ObjB.transform;
        area.transform.localPosition = new Vector2(area.transform.localPosition.x, area.transform.localPosition.y - (float)weight / 10 / 2);

        Vector3 areaPosA = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(area.transform.position);
        _pos = areaPosA;
        // areaPosA was already captured, so destroying the marker here does not affect the test
        // below.
        GameObject.Destroy(area);
        //匹配完毕,消去转坐标使用的点，使用相反坐标生成Object检测是否在房间内，如果在，则证明用反转后的坐标合理，反之则用刚才的坐标

        if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, areaPosA))
        {

            GameObject areaB = new GameObject();
            GameObject ObjBB = wall.transform.Find("Sprite_B").gameObject;

            areaB.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            areaB.transform.localPosition = point;
            areaB.transform.parent = ObjBB.transform;
            areaB.transform.localPosition = new Vector2(areaB.transform.localPosition.x, areaB.transform.localPosition.y + (float)weight / 10 / 2);

            Vector3 areaPosB = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(areaB.transform.position);

            _pos = areaPosB;
            GameObject.Destroy(areaB);
        }
    }
    #endregion

    #region 床头柜
    /// <summary>
    /// 床头柜
    /// </summary>
    public void RetumBEDPos(GameObject Gobj, Vector3 point, double weight, RoomProductDto _roomProDto)
    {
        #region 设置位置
        // The same two-candidate scheme as RetumChestPos, always measured from chuangtouqiang.
        GameObject area = new GameObject();

        GameObject wall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(chuangtouqiang));
        GameObject ObjB = wall.transform.Find("Sprite_B").gameObject;

        area.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        area.transform.localPosition = point;
        area.transform.parent = ObjB.transform;
        // Depth is weight/10/2 plus a fixed 5 plus chuangtouzaoxingqiangW. For example, weight 400
        // and chuangtouzaoxingqiangW 10 give 20 + 5 + 10 = 35 local units.
        area.transform.localPosition = new Vector2(area.transform.localPosition.x, area.transform.localPosition.y - (float)weight / 10 / 2 - 5 - chuangtouzaoxingqiangW);

        Vector3 areaPosA = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(area.transform.position);

        Gobj.transform.parent = ObjB.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

        Vector3 ret3 = areaPosA;
        //匹配完毕,消去转坐标使用的点，使用相反坐标生成Object检测是否在房间内，如果在，则证明用反转后的坐标合理，反之则用刚才的坐标
        if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, areaPosA))
        {
            GameObject areaB = new GameObject();
            GameObject ObjBB = wall.transform.Find("Sprite_B").gameObject;

            areaB.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            areaB.transform.localPosition = point;
            areaB.transform.parent = ObjBB.transform;
            // Every term is sign-flipped, so both candidates sit the same distance from the wall
            // line.
            areaB.transform.localPosition = new Vector2(areaB.transform.localPosition.x, areaB.transform.localPosition.y + (float)weight / 10 / 2 + 5 + chuangtouzaoxingqiangW);

            Vector3 areaPosB = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(areaB.transform.position);

            Gobj.transform.parent = ObjB.transform;
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

            ret3 = areaPosB;
            GameObject.Destroy(areaB);
        }

        #endregion
        Gobj.transform.localPosition = new Vector3(ret3.x, ret3.y, ShareMethods.default2DZNum);
        _roomProDto.coordinate = ret3.x + "_" + ret3.y;
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        GameObject.Destroy(area);
    }

    #endregion

    #region 床头柜归类
    /// <summary>
    /// 床头柜归类
    /// </summary>
    public void RetumChuangtouguiPos(GameObject Gobj, Vector3 point, double weight, RoomProductDto _roomProDto)
    {

        #region 设置点位
        // Same wall, offsets and rotations as RetumBEDPos, so both give the same placement for the
        // same inputs; only the order of the ret3 and rotation assignments differs.
        GameObject area = new GameObject();

        GameObject wall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(chuangtouqiang));
        GameObject ObjB = wall.transform.Find("Sprite_B").gameObject;

        area.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        area.transform.localPosition = point;
        area.transform.parent = ObjB.transform;
        area.transform.localPosition = new Vector2(area.transform.localPosition.x, area.transform.localPosition.y - (float)weight / 10 / 2 - 5 - chuangtouzaoxingqiangW);

        Vector3 areaPosA = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(area.transform.position);

        //有可能在内有可能在外，通过两次生成点来确定是否在内
        Vector3 ret3 = areaPosA;

        Gobj.transform.parent = ObjB.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

        //匹配完毕,消去转坐标使用的点，使用相反坐标生成Object检测是否在房间内，如果在，则证明用反转后的坐标合理，反之则用刚才的坐标
        if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, areaPosA))
        {
            GameObject areaB = new GameObject();
            GameObject ObjBB = wall.transform.Find("Sprite_B").gameObject;

            areaB.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            areaB.transform.localPosition = point;
            areaB.transform.parent = ObjBB.transform;
            areaB.transform.localPosition = new Vector2(areaB.transform.localPosition.x, areaB.transform.localPosition.y + (float)weight / 10 / 2 + 5 + chuangtouzaoxingqiangW);

            Vector3 areaPosB = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(areaB.transform.position);

            ret3 = areaPosB;

            Gobj.transform.parent = ObjB.transform;
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            GameObject.Destroy(areaB);
        }
        #endregion
        Gobj.transform.localPosition = new Vector3(ret3.x, ret3.y, ShareMethods.default2DZNum);
        _roomProDto.coordinate = ret3.x + "_" + ret3.y;
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        GameObject.Destroy(area);

    }

    #endregion

    #region 底摊
    public void RetumDiTanPos(GameObject Gobj, Vector3 point, RoomProductDto _roomProDto)
    {
        GameObject area = new GameObject();
        string areaBHGuid = null;
        // romeTypeCode "100" uses chuangtouqiang. Codes "101" and "110" use shafaqiang, or
        // shafaqiang2 when it is null. Any other code leaves areaBHGuid null.
        if (onTapRoomDto.romeTypeCode == "100")
        {
            areaBHGuid = chuangtouqiang;
        }
        else if (onTapRoomDto.romeTypeCode == "101" || onTapRoomDto.romeTypeCode == "110")
        {
            if (shafaqiang != null)
            {
                areaBHGuid = shafaqiang;
            }
            else
            {
                areaBHGuid = shafaqiang2;
            }
        }

        GameObject wall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(areaBHGuid));
        GameObject ObjB = wall.transform.Find("Sprite_B").gameObject;

        area.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        area.transform.localPosition = point;
        area.transform.parent = ObjB.transform;
        // Offsets here are used as given, without the /10/2 scaling of the cabinet methods. For
        // any other room code neither branch runs, so the marker stays at point.
        if (onTapRoomDto.romeTypeCode == "100")
        {
            area.transform.localPosition = new Vector2(area.transform.localPosition.x, area.transform.localPosition.y - (float)chuangW);
        }
        else if (onTapRoomDto.romeTypeCode == "101" || onTapRoomDto.romeTypeCode == "110")
        {
            if (creataShaFaTapy == 4)
            {
                // creataShaFaTapy 4 subtracts half of chajiW from shafaW; other values add 60 plus
                // half of chajiW. With shafaW 90 and chajiW 60 that is 90 - 30 = 60 versus 90 + 60
                // + 30 = 180.
                area.transform.localPosition = new Vector2(area.transform.localPosition.x, area.transform.localPosition.y - (float)(shafaW - chajiW / 2));
            }
            else
            {
                area.transform.localPosition = new Vector2(area.transform.localPosition.x, area.transform.localPosition.y - (float)(shafaW + 60 + chajiW / 2));
            }
        }

        Vector3 areaPosA = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(area.transform.position);

        // Gives Gobj Sprite_B's world rotation, the same reparenting pattern as in RetumChestPos.
        Gobj.transform.parent = ObjB.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;


        Vector3 ret3 = areaPosA;
        //匹配完毕,消去转坐标使用的点，使用相反坐标生成Object检测是否在房间内，如果在，则证明用反转后的坐标合理，反之则用刚才的坐标
        if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, areaPosA))
        {
            GameObject areaB = new GameObject();
            GameObject ObjBB = wall.transform.Find("Sprite_B").gameObject;

            areaB.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            areaB.transform.localPosition = point;
            areaB.transform.parent = ObjBB.transform;
            // Repeats the same branch choice with the sign flipped, so both candidates sit the
            // same distance from the wall line.
            if (onTapRoomDto.romeTypeCode == "100")
            {
                areaB.transform.localPosition = new Vector2(areaB.transform.localPosition.x, areaB.transform.localPosition.y + (float)chuangW);
            }
            else if (onTapRoomDto.romeTypeCode == "101" || onTapRoomDto.romeTypeCode == "110")
            {
                if (creataShaFaTapy == 4)
                {
                    areaB.transform.localPosition = new Vector2(areaB.transform.localPosition.x, areaB.transform.localPosition.y + (float)(shafaW - chajiW / 2));
                }
                else
                {
                    areaB.transform.localPosition = new Vector2(areaB.transform.localPosition.x, areaB.transform.localPosition.y + (float)(shafaW + 60 + chajiW / 2));
                }

            }

            Vector3 areaPosB = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(areaB.transform.position);

            Gobj.transform.parent = ObjB.transform;
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            ret3 = areaPosB;

            GameObject.Destroy(areaB);
        }

        // Same ordering rule as the other Gobj placements: Gobj is already under houseParent, so
        // ret3 lands in the right space.
        Gobj.transform.localPosition = new Vector3(ret3.x, ret3.y, ShareMethods.default2DZNum);
        _roomProDto.coordinate = ret3.x + "_" + ret3.y;
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        GameObject.Destroy(area);
    }

    /// <summary>
    /// Position-only twin of RetumDiTanPos: same wall choice, offsets and side test, with the
    /// result returned through _pos.
    /// </summary>
    public void RetumDiTan3DPos( Vector3 point, out Vector3 _pos)
    {
        GameObject area = new GameObject();
        string areaBHGuid = null;
        if (onTapRoomDto.romeTypeCode == "100")
        {
            areaBHGuid = chuangtouqiang;
        }
        else if (onTapRoomDto.romeTypeCode == "101" || onTapRoomDto.romeTypeCode == "110")
        {
            if (shafaqiang != null)
            {
                areaBHGuid = shafaqiang;
            }
            else
            {
                areaBHGuid = shafaqiang2;
            }
        }

        GameObject wall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(areaBHGuid));
        GameObject ObjB = wall.transform.Find("Sprite_B").gameObject;

        area.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        area.transform.localPosition = point;
        area.transform.parent = ObjB.transform;
        if (onTapRoomDto.romeTypeCode == "100")
        {
            area.transform.localPosition = new Vector2(area.transform.localPosition.x, area.transform.localPosition.y - (float)chuangW);
        }
        else if (onTapRoomDto.romeTypeCode == "101" || onTapRoomDto.romeTypeCode == "110")
        {
            if (creataShaFaTapy == 4)
            {
                area.transform.localPosition = new Vector2(area.transform.localPosition.x, area.transform.localPosition.y - (float)(shafaW - chajiW / 2));
            }
            else
            {
                area.transform.localPosition = new Vector2(area.transform.localPosition.x, area.transform.localPosition.y - (float)(shafaW + 60 + chajiW / 2));
            }
        }

        Vector3 areaPosA = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(area.transform.position);

        // Default result, replaced only when the polygon test returns true.
        _pos = areaPosA;
 
        //匹配完毕,消去转坐标使用的点，使用相反坐标生成Object检测是否在房间内，如果在，则证明用反转后的坐标合理，反之则用刚才的坐标
        if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, areaPosA))
        {
            GameObject areaB = new GameObject();
            GameObject ObjBB = wall.transform.Find("Sprite_B").gameObject;

            areaB.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            areaB.transform.localPosition = point;
            areaB.transform.parent = ObjBB.transform;
            if (onTapRoomDto.romeTypeCode == "100")
            {
                areaB.transform.localPosition = new Vector2(areaB.transform.localPosition.x, areaB.transform.localPosition.y + (float)chuangW);
            }
            else if (onTapRoomDto.romeTypeCode == "101" || onTapRoomDto.romeTypeCode == "110")
            {
                if (creataShaFaTapy == 4)
                {
                    areaB.transform.localPosition = new Vector2(areaB.transform.localPosition.x, areaB.transform.localPosition.y + (float)(shafaW - chajiW / 2));
                }
                else
                {
                    areaB.transform.localPosition = new Vector2(areaB.transform.localPosition.x, areaB.transform.localPosition.y + (float)(shafaW + 60 + chajiW / 2));
                }
            }

            Vector3 areaPosB = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(areaB.transform.position);

            _pos = areaPosB;
            GameObject.Destroy(areaB);
        }

        GameObject.Destroy(area);
    }
    #endregion
    #region 台灯
    public void RetumTaiDengPos(GameObject Gobj, Vector3 point, RoomProductDto _roomProDto)
    {
        GameObject area = new GameObject();

        // Always measured from chuangtouqiang.
        GameObject wall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(chuangtouqiang));
        GameObject ObjB = wall.transform.Find("Sprite_B").gameObject;

        area.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        area.transform.localPosition = point;
        area.transform.parent = ObjB.transform;
        // Offset is half of chuangtouguiL, with no /10 scaling and no cast; chuangtouguiL 45 puts
        // the marker 22.5 local units from the wall line if the field is floating point.
        area.transform.localPosition = new Vector2(area.transform.localPosition.x, area.transform.localPosition.y - chuangtouguiL / 2);

        Vector3 areaPosA = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(area.transform.position);

        Gobj.transform.parent = ObjB.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;


        Vector3 ret3 = areaPosA;
        //匹配完毕,消去转坐标使用的点，使用相反坐标生成Object检测是否在房间内，如果在，则证明用反转后的坐标合理，反之则用刚才的坐标
        if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, areaPosA))
        {
            GameObject areaB = new GameObject();
            GameObject ObjBB = wall.transform.Find("Sprite_B").gameObject;

            areaB.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            areaB.transform.localPosition = point;
            areaB.transform.parent = ObjBB.transform;
            areaB.transform.localPosition = new Vector2(areaB.transform.localPosition.x, areaB.transform.localPosition.y + chuangtouguiL / 2);

            Vector3 areaPosB = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(areaB.transform.position);

            Gobj.transform.parent = ObjB.transform;
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

            ret3 = areaPosB;
            GameObject.Destroy(areaB);
        }

        Gobj.transform.localPosition = new Vector3(ret3.x, ret3.y, ShareMethods.default2DZNum);
        _roomProDto.coordinate = ret3.x + "_" + ret3.y;
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        GameObject.Destroy(area);

    }

    /// <summary>
    /// Position-only twin of RetumTaiDengPos for the same chuangtouqiang wall and the same
    /// chuangtouguiL / 2 offsets.
    /// </summary>
    public void Retum3DTaiDengPos( Vector3 point, out Vector3 _pos)
    {
        GameObject area = new GameObject();

        GameObject wall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(chuangtouqiang));
        GameObject ObjB = wall.transform.Find("Sprite_B").gameObject;

        area.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        area.transform.localPosition = point;
        area.transform.parent = ObjB.transform;
        area.transform.localPosition = new Vector2(area.transform.localPosition.x, area.transform.localPosition.y - chuangtouguiL / 2);

        Vector3 areaPosA = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(area.transform.position);

        _pos = areaPosA;

        //匹配完毕,消去转坐标使用的点，使用相反坐标生成Object检测是否在房间内，如果在，则证明用反转后的坐标合理，反之则用刚才的坐标
        if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, areaPosA))
        {
            GameObject areaB = new GameObject();
            GameObject ObjBB = wall.transform.Find("Sprite_B").gameObject;

            areaB.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            areaB.transform.localPosition = point;
            areaB.transform.parent = ObjBB.transform;
            areaB.transform.localPosition = new Vector2(areaB.transform.localPosition.x, areaB.transform.localPosition.y + chuangtouguiL / 2);

            Vector3 areaPosB = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(areaB.transform.position);

            _pos = areaPosB;
            GameObject.Destroy(areaB);
        }

        GameObject.Destroy(area);
    }
    #endregion
    #region 厨柜灶台
    /// <summary>
    /// Offsets by the full Weight with no scaling. It also returns the angle an object placed there
    /// would get: Sprite_B's world z angle, or that plus 180 on the mirrored side.
    /// </summary>
    public void RetumChangLianPos(string name, Vector2 point, double Weight, out Vector2 _pos, out double angle)
    {
        GameObject area = new GameObject();

        GameObject wall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(name));
        GameObject ObjB = wall.transform.Find("Sprite_B").gameObject;

        area.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        // The Vector2 point becomes a Vector3 with z 0.
        area.transform.localPosition = point;
        area.transform.parent = ObjB.transform;
        area.transform.localPosition = new Vector2(area.transform.localPosition.x, area.transform.localPosition.y - (float)Weight);

        // Assigning to a Vector2 drops z, so _pos carries only x and y.
        Vector2 areaPosA = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(area.transform.position);

        // area is already under ObjB, so this parent assignment changes nothing. Zeroing
        // localRotation and then reparenting to houseParent leaves area with Sprite_B's world
        // rotation, which is read as angle.
        area.transform.parent = ObjB.transform;
        area.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        area.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;


        angle = area.transform.eulerAngles.z;

        _pos = areaPosA;
        //匹配完毕,消去转坐标使用的点，使用相反坐标生成Object检测是否在房间内，如果在，则证明用反转后的坐标合理，反之则用刚才的坐标
        if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, areaPosA))
        {
            GameObject areaB = new GameObject();
            GameObject ObjBB = wall.transform.Find("Sprite_B").gameObject;

            areaB.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            areaB.transform.localPosition = point;
            areaB.transform.parent = ObjBB.transform;
            areaB.transform.localPosition = new Vector2(areaB.transform.localPosition.x, areaB.transform.localPosition.y + (float)Weight);

            Vector2 areaPosB = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(areaB.transform.position);

            areaB.transform.parent = ObjB.transform;
            areaB.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            // angle becomes Sprite_B's world z plus 180, wrapped into 0 to 360, so 300 becomes
            // 120.
            areaB.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

            angle = areaB.transform.eulerAngles.z;
            _pos = areaPosB;
            GameObject.Destroy(areaB);
        }
        // area is under houseParent at this point, not ObjB.
        GameObject.Destroy(area);
    }

    #endregion
    #region 床头龟高度（下方柜子高度距地面的高度）
    /// <summary>
    /// Copies chuangtouguiH unchanged; no wall or geometry is involved.
    /// </summary>
    public void getTaiDengmarginFloor(out double Dengmargin)
    {
        Dengmargin = chuangtouguiH;
    }
    #endregion
    #region 获取床的角度
    public void getchuangAngle(out double angle)
    {
        // Same computation as getProductAngle for chuangtouqiang. angle stays 0 when
        // GetWallBeginAndEndPoint leaves either point null.
        RoomWallDto wallData = ShareMethods.GetWallDataByGUID(chuangtouqiang);

        RoomPointDto BeginPoint = null;
        RoomPointDto EndPoint = null;

        ShareMethods.GetWallBeginAndEndPoint(wallData, out BeginPoint, out EndPoint);
        angle = 0;
        if (BeginPoint != null && EndPoint != null)
        {
            Vector2 p1 = new Vector2((float)BeginPoint.x, (float)BeginPoint.y);
            Vector2 p2 = new Vector2((float)EndPoint.x, (float)EndPoint.y);

            float anglel = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(p2, p1);
            angle = anglel;
        }

    }
    #endregion
    #region 获取底摊角度
    /// <summary>
    /// Codes "100", "101" and "110" select a wall here, the same codes the placement methods accept.
    /// </summary>
    public void getditanAngle(out double angle)
    {
        // Same wall selection as RetumDiTanPos, so the angle belongs to the wall those placements
        // offset from. For any other room code, guid stays null and is passed on to
        // GetWallDataByGUID as is.
        string guid = null;
        if (onTapRoomDto.romeTypeCode == "100")
        {
            guid = chuangtouqiang;
        }
        else if (onTapRoomDto.romeTypeCode == "101" || onTapRoomDto.romeTypeCode == "110")
        {
            if (shafaqiang != null)
            {
                guid = shafaqiang;
            }
            else
            {
                guid = shafaqiang2;
            }
        }
        RoomWallDto wallData = ShareMethods.GetWallDataByGUID(guid);

        RoomPointDto BeginPoint = null;
        RoomPointDto EndPoint = null;

        ShareMethods.GetWallBeginAndEndPoint(wallData, out BeginPoint, out EndPoint);
        angle = 0;
        if (BeginPoint != null && EndPoint != null)
        {
            Vector2 p1 = new Vector2((float)BeginPoint.x, (float)BeginPoint.y);
            Vector2 p2 = new Vector2((float)EndPoint.x, (float)EndPoint.y);

            float anglel = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(p2, p1);
            angle = anglel;
        }
    }
    #endregion

    #region 获取沙发角度
    public void getshafaAngle(out double angle)
    {
        // Prefers shafaqiang and falls back to shafaqiang2 only when it is null; unlike
        // getditanAngle, there is no room-code check.
        double anglel = 0;
        string qiangguid = null;
        if (shafaqiang != null)
        {
            qiangguid = shafaqiang;
        }
        else
        {
            qiangguid = shafaqiang2;
        }



        getProductAngle(qiangguid, out anglel);
        angle = anglel;
    }
    #endregion
    #region 获取电视柜角度
    public void getdianshiguiAngle(out double angle)
    {
        double anglel = 0;
        string qiangguid = null;

        // Uses dianshiqiang, or chuangtouqiang when dianshiqiang is null.
        if (dianshiqiang == null)
        {
            qiangguid = chuangtouqiang;
        }
        else
        {
            qiangguid = dianshiqiang;
        }

        getProductAngle(qiangguid, out anglel);
        angle = anglel;
    }
    #endregion
    #region 获取窗帘角度
    public void getchuanglianAngle(out double angle)
    {
        double anglel = 0;
        string qiangguid = null;
        // Reads chuangqiang with no fallback; a null GUID is passed to getProductAngle as is.
        qiangguid = chuangqiang;
        getProductAngle(qiangguid, out anglel);
        angle = anglel;
    }
    #endregion
    #region 获取餐桌角度
    public void getChanZhuoAngle(out double angle)
    { 
        double anglel = 0;
        string qiangguid = null;
        // Same wall as getChanYiAngle, cantingbeijingqiang, but with no ±90 adjustment.
        qiangguid = cantingbeijingqiang;
        getProductAngle(qiangguid, out anglel);
        angle = anglel;
    }
    #endregion
    #region 获取餐边柜角度
    public void getcanbianguiAngle(out double angle)
    {
        double anglel = 0;

        string qiangguid = null;

        // Uses jiuguiqiang directly, with none of the fallback that grtYiguimenAngle applies to
        // the same field.
        qiangguid = jiuguiqiang;

        getProductAngle(qiangguid, out anglel);
        angle = anglel;
    }
    #endregion
    #region 获取餐椅角度
    public double getChanYiAngle()
    {
        // createCanYiNum is shared state, incremented on every call and never reset here, so the
        // result depends on how many times this has been called.
        createCanYiNum++;
        double anglel = 0;
        string qiangguid = null;
        qiangguid = cantingbeijingqiang;
        getProductAngle(qiangguid, out anglel);

        double ret = 0;
        // Starting from 0, calls 1 and 2 return the wall angle + 90 and every later call the wall
        // angle - 90. A wall angle of 30 gives 120, 120, -60, -60. Unlike RoomProductDto.angle,
        // the result is not wrapped into 0 to 360.
        if(createCanYiNum <= 2)
        {
            ret = anglel + 90;
        }
        else
        {
            ret = anglel - 90;
        }

        return ret;
    }
    #endregion

    #region 获取墙的角度
    /// <summary>
    /// Shared angle helper: looks up the wall by GUID, gets its begin and end points and returns
    /// anglefromLine(end, begin), in whatever unit that method uses. angle is 0 when either point
    /// is null.
    /// </summary>
    public void getProductAngle(string name ,out double angle)
    {
        RoomWallDto wallData = ShareMethods.GetWallDataByGUID(name);

        RoomPointDto BeginPoint = null;
        RoomPointDto EndPoint = null;

        ShareMethods.GetWallBeginAndEndPoint(wallData, out BeginPoint, out EndPoint);
        angle = 0;
        if (BeginPoint != null && EndPoint != null)
        {
            Vector2 p1 = new Vector2((float)BeginPoint.x, (float)BeginPoint.y);
            Vector2 p2 = new Vector2((float)EndPoint.x, (float)EndPoint.y);

            float anglel = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(p2, p1);
            angle = anglel;
        }
    }
    #endregion
}
