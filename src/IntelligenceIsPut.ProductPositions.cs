/*
 * Places furniture models on a 2D floor plan relative to the room's walls and records each
 * placement in its RoomProductDto. Each placement method follows the same steps. It creates a
 * throwaway helper GameObject and converts the house-space point into the wall sprite's local
 * frame by reparenting. It shifts the point along the wall's local y axis and converts it back. If
 * ShareMethods.TriangleInPolygonOuter returns true for that result, it mirrors the shift to the
 * other side and turns the model 180 degrees. The wall GUID and size fields read here live
 * elsewhere in the class, must be set before placing, and are reset by clearWallName. Dining-chair
 * poses are consumed from the front of canYiV3AndAngelList, and product-ID lists and room clicks
 * are sent out as JSON through CSencesController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Newtonsoft.Json;
using System;

public partial class IntelligenceIsPut : MonoBehaviour
{
    [HideInInspector]
    private string IsApplyNoopsuchePut = "0";

    //未添加家具ids
    private List<string> NocreateProductIDs = new List<string>();

    /// <summary>
    /// IDs collected here are sent as the Load list by returnUnuserdProductsJson, next to
    /// NocreateProductIDs as NoLoad.
    /// </summary>
    private List<string> createProductIDs = new List<string>();

    private Vector2 newCenterV2 = Vector2.zero;

    private Vector3 _createChuang = Vector3.zero;

    private Vector2 _createChuang2D = Vector2.zero;

    private Vector3 _createChuangPoint = Vector3.zero;

    private Vector3 _createChuangTouGui1 = Vector3.zero;

    private Vector3 _createChuangTouGui2 = Vector3.zero;

    private Vector3 _createChaJi = Vector3.zero;
    private Vector3 _createChaJiDiaodeng = Vector3.zero;

    private Vector3 _createShaFa = Vector3.zero;

    private Vector3 createDianshiguiPos = Vector3.zero;

    private Vector3 createCanZhuoPos = Vector3.zero;

    private Vector3 createCanZhuoPosDiaodeng = Vector3.zero;

    /// <summary>
    /// 餐椅坐标点
    /// </summary>
    [HideInInspector]
    public List<CanYiPostionAndAngel> canYiV3AndAngelList = new List<CanYiPostionAndAngel>();

    /// <summary>
    /// 返回电视柜摆放坐标
    /// </summary>
    public void RetumProductDianShiGuiPos(GameObject Gobj, Vector3 point, double weight, RoomProductDto _roomProDto)
    {
        // The sofa wall GUID is preferred; shafaqiang2 is the fallback only when shafaqiang is
        // null, and the same choice is made in RetumProductChaJiPos and RetumProductPos.
        string newName2 = null;
        if (shafaqiang != null)
        {
            newName2 = shafaqiang;
        }
        else
        {
            newName2 = shafaqiang2;
        }
        // Throwaway transform used only to convert coordinates between the house frame and the
        // wall frame; it is destroyed at the end of the method.
        GameObject wallHelper = new GameObject();
        GameObject newWall2 = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(newName2));

        // The endpoints come from the window wall (chuangqiang), not from the sofa wall used for
        // the offset, so newWallWidth is that wall's length.
        RoomWallDto wallDto1 = ShareMethods.GetWallDataByGUID(chuangqiang);
        RoomPointDto startWallPointDto = null;
        RoomPointDto endWallPointDto = null;
        ShareMethods.GetWallBeginAndEndPoint(wallDto1, out startWallPointDto, out endWallPointDto);
        float newWallWidth = 0.0f;
        // If either endpoint is missing, newWallWidth stays 0 and only the depth and feature-wall
        // terms move the helper.
        if (startWallPointDto != null && endWallPointDto != null)
        {
            newWallWidth = Vector2.Distance(new Vector2((float)startWallPointDto.x, (float)startWallPointDto.y), new Vector2((float)endWallPointDto.x, (float)endWallPointDto.y));
        }
        GameObject spriceB = newWall2.transform.Find("Sprite_B").gameObject;//墙体模型
        // Setting the parent keeps the world position, so placing the helper under houseParent
        // first and then moving it under the wall sprite makes localPosition the point expressed
        // along and across the wall.
        wallHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        wallHelper.transform.localPosition = point;
        wallHelper.transform.parent = spriceB.transform;
        // Assigning a Vector2 also zeroes the local z. Example with weight 600, newWallWidth 400
        // and dianshizaoxingqiangW 10: 600/10/2 = 30, so y shifts by -30 + 400 - 10 - 5 = +355.
        wallHelper.transform.localPosition = new Vector2(wallHelper.transform.localPosition.x, wallHelper.transform.localPosition.y - (float)weight / 10f / 2 + newWallWidth - dianshizaoxingqiangW - 5f);
        // Converts the shifted helper back into houseParent space so it can be compared with the
        // room's wall polygon and used as the model's local position.
        Vector3 testPoint = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(wallHelper.transform.position);
        // Zeroing the local rotation under the wall sprite and then reparenting while keeping
        // world rotation makes the model take the wall's world orientation.
        Gobj.transform.parent = spriceB.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

        Vector3 point2 = testPoint;

        // When the check returns true, the placement is recomputed from the original point with
        // the shift negated, which puts it the same distance from the wall on the opposite side.
        if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, testPoint))
        {
            // A second helper is used so the mirrored offset starts from the original point rather
            // than from the already shifted first helper.
            GameObject flippedHelper = new GameObject();
            GameObject spriceB2 = newWall2.transform.Find("Sprite_B").gameObject;//墙体模型
            flippedHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            flippedHelper.transform.localPosition = point;
            flippedHelper.transform.parent = spriceB2.transform;
            flippedHelper.transform.localPosition = new Vector2(flippedHelper.transform.localPosition.x, flippedHelper.transform.localPosition.y + (float)weight / 10f / 2 - newWallWidth + dianshizaoxingqiangW + 5f);
            Vector3 testPoint2 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(flippedHelper.transform.position);
            Gobj.transform.parent = spriceB.transform;
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            point2 = testPoint2;
            Destroy(flippedHelper);
        }

        // The model keeps its xy from point2 and its z is forced to ShareMethods.default2DZNum, so
        // every placed item shares one 2D depth.
        Gobj.transform.localPosition = new Vector3(point2.x, point2.y, ShareMethods.default2DZNum);
        // The coordinate is stored as "x_y" in houseParent-local units, for example "120.5_-40".
        _roomProDto.coordinate = point2.x.ToString() + "_" + point2.y.ToString();
        // This is the world z rotation, which includes any rotation of houseParent, not the
        // rotation relative to the wall.
        _roomProDto.angle = Gobj.transform.eulerAngles.z;

        Destroy(wallHelper);
    }

    /// <summary>
    /// 返回窗帘坐标
    /// </summary>
    public void RetumProductChuangLianPos(GameObject Gobj, Vector3 point, double weight, RoomProductDto _roomProDto)
    {

        GameObject wallHelper = new GameObject();
        // The curtain is aligned to the window wall (chuangqiang) rather than to the sofa wall.
        GameObject newWall2 = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(chuangqiang));
        GameObject spriceB = newWall2.transform.Find("Sprite_B").gameObject;//墙体模型
        wallHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        wallHelper.transform.localPosition = point;
        wallHelper.transform.parent = spriceB.transform;
        // Here weight is halved without the division by 10 used elsewhere, and 5 more is
        // subtracted.
        wallHelper.transform.localPosition = new Vector2(wallHelper.transform.localPosition.x, wallHelper.transform.localPosition.y - (float)weight / 2 - 5);
        Vector3 testPoint = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(wallHelper.transform.position);
        Gobj.transform.parent = spriceB.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

        Vector3 point2 = testPoint;

        if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, testPoint))
        {
            GameObject flippedHelper = new GameObject();
            GameObject spriceB2 = newWall2.transform.Find("Sprite_B").gameObject;//墙体模型
            flippedHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            flippedHelper.transform.localPosition = point;
            flippedHelper.transform.parent = spriceB2.transform;
            // The mirrored offset flips only the weight term; the 5 is subtracted on both sides.
            // Example with weight 20: the first candidate is shifted by -15 and the mirrored one
            // by +5.
            flippedHelper.transform.localPosition = new Vector2(flippedHelper.transform.localPosition.x, flippedHelper.transform.localPosition.y + (float)weight / 2 - 5);
            Vector3 testPoint2 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(flippedHelper.transform.position);
            Gobj.transform.parent = spriceB.transform;
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

            point2 = testPoint2;
            Destroy(flippedHelper);
        }
        Gobj.transform.localPosition = new Vector3(point2.x, point2.y, ShareMethods.default2DZNum);
        _roomProDto.coordinate = point2.x.ToString() + "_" + point2.y.ToString();
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        Destroy(wallHelper);
    }


    /// <summary>
    /// 返回茶几坐标
    /// </summary>
    public void RetumProductChaJiPos(GameObject Gobj, Vector3 point, double weight, int a, RoomProductDto _roomProDto)
    {
        GameObject wallHelper = new GameObject();
        string newName2 = null;
        if (shafaqiang != null)
        {
            newName2 = shafaqiang;
        }
        else
        {
            newName2 = shafaqiang2;
        }
        GameObject newWall2 = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(newName2));
        GameObject spriceB = newWall2.transform.Find("Sprite_B").gameObject;//墙体模型
        wallHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        wallHelper.transform.localPosition = point;
        wallHelper.transform.parent = spriceB.transform;

        // The parameter a selects the offset. With 5, the helper moves by half of bianzhuoW plus
        // the sofa feature-wall thickness. With 6, it clears the sofa. Any other value leaves the
        // helper at the projected point with no shift.
        if (a == 5)
        {
            wallHelper.transform.localPosition = new Vector2(wallHelper.transform.localPosition.x, wallHelper.transform.localPosition.y - (float)bianzhuoW / 2 - shafazaoxingqiangW);

        }
        else if (a == 6)
        {
            // Sofa type 4 uses shafaW minus half the coffee-table width. Other types add a 60 gap,
            // for example shafaW 90 and chajiW 60 give 90 + 60 + 30 = 180.
            if (creataShaFaTapy == 4)
            {
                wallHelper.transform.localPosition = new Vector2(wallHelper.transform.localPosition.x, wallHelper.transform.localPosition.y - ((float)shafaW - (float)chajiW / 2));
            }
            else
            {
                wallHelper.transform.localPosition = new Vector2(wallHelper.transform.localPosition.x, wallHelper.transform.localPosition.y - ((float)shafaW + 60 + (float)chajiW / 2));
            }
        }
        Vector3 testPoint = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(wallHelper.transform.position);
        Gobj.transform.parent = spriceB.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

        Vector3 point2 = testPoint;

        if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, testPoint))
        {
            GameObject flippedHelper = new GameObject();
            GameObject spriceB2 = newWall2.transform.Find("Sprite_B").gameObject;//墙体模型
            flippedHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            flippedHelper.transform.localPosition = point;
            flippedHelper.transform.parent = spriceB2.transform;
            // The mirrored branch repeats the same a and creataShaFaTapy choices with the sign
            // reversed, so both candidates lie the same distance from the wall.
            if (a == 5)
            {
                flippedHelper.transform.localPosition = new Vector2(flippedHelper.transform.localPosition.x, flippedHelper.transform.localPosition.y + (float)bianzhuoW / 2 + shafazaoxingqiangW);

            }
            else if (a == 6)
            {
                if (creataShaFaTapy == 4)
                {
                    flippedHelper.transform.localPosition = new Vector2(flippedHelper.transform.localPosition.x, flippedHelper.transform.localPosition.y + ((float)shafaW - (float)chajiW / 2));
                }
                else
                {
                    flippedHelper.transform.localPosition = new Vector2(flippedHelper.transform.localPosition.x, flippedHelper.transform.localPosition.y + ((float)shafaW + 60 + (float)chajiW / 2));
                }
            }


            Vector3 testPoint2 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(flippedHelper.transform.position);
            Gobj.transform.parent = spriceB.transform;
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

            point2 = testPoint2;
            Destroy(flippedHelper);
        }
        Gobj.transform.localPosition = new Vector3(point2.x, point2.y, ShareMethods.default2DZNum);
        _roomProDto.coordinate = point2.x.ToString() + "_" + point2.y.ToString();
        _roomProDto.angle = Gobj.transform.eulerAngles.z;

        Destroy(wallHelper);
    }

    /// <summary>
    /// 返回沙发墙体坐标加角度
    /// </summary>
    public void RetumProductPos(GameObject Gobj, Vector3 point, double weight, RoomProductDto _roomProDto)
    {
        string newName1 = null;
        if (shafaqiang != null)
        {
            newName1 = shafaqiang;
        }
        else
        {
            newName1 = shafaqiang2;
        }
        GameObject wallHelper = new GameObject();
        GameObject newWall2 = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(newName1));
        GameObject spriceB = newWall2.transform.Find("Sprite_B").gameObject;//墙体模型
        wallHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        wallHelper.transform.localPosition = point;
        wallHelper.transform.parent = spriceB.transform;
        // The sofa sits half its scaled depth (weight/10/2) plus shafazaoxingqiangW off the wall.
        // Example: weight 900 and a feature wall of 8 give a shift of -53.
        wallHelper.transform.localPosition = new Vector2(wallHelper.transform.localPosition.x, wallHelper.transform.localPosition.y - (float)weight / 10f / 2 - shafazaoxingqiangW);
        Vector3 testPoint = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(wallHelper.transform.position);
        Gobj.transform.parent = spriceB.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

        Vector3 point2 = testPoint;
        // Unlike the other methods, point2 is set before the model is rotated, but both are done
        // before the final position is applied, so the result is the same.
        if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, testPoint))
        {
            GameObject flippedHelper = new GameObject();
            GameObject spriceB2 = newWall2.transform.Find("Sprite_B").gameObject;//墙体模型
            flippedHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            flippedHelper.transform.localPosition = point;
            flippedHelper.transform.parent = spriceB2.transform;
            flippedHelper.transform.localPosition = new Vector2(flippedHelper.transform.localPosition.x, flippedHelper.transform.localPosition.y + (float)weight / 10f / 2 + shafazaoxingqiangW);
            Vector3 testPoint2 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(flippedHelper.transform.position);
            point2 = testPoint2;
            Gobj.transform.parent = spriceB.transform;
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;


            Destroy(flippedHelper);
        }

        Gobj.transform.localPosition = new Vector3(point2.x, point2.y, ShareMethods.default2DZNum);
        _roomProDto.coordinate = point2.x.ToString() + "_" + point2.y.ToString();
        _roomProDto.angle = Gobj.transform.eulerAngles.z;


        Destroy(wallHelper);
    }

    /// <summary>
    /// 返回墙体+离墙位置
    /// </summary>
    public void ProductPos(GameObject Gobj, string name, Vector3 point, double weight, RoomProductDto _roomProDto)
    {
        // Only the name "cantingbeijingqiang" maps to a wall GUID; for any other name, newName1
        // stays null when it is passed to GetWallDataByGUID.
        string newName1 = null;
        if (name == "cantingbeijingqiang")
        {
            newName1 = cantingbeijingqiang;
        }
        GameObject newWall2 = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(newName1));

        GameObject wallHelper = new GameObject();
        GameObject spriceB = newWall2.transform.Find("Sprite_B").gameObject;//墙体模型
        wallHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        wallHelper.transform.localPosition = point;
        wallHelper.transform.parent = spriceB.transform;
        // The first candidate is shifted in the positive local y direction, opposite to the other
        // methods, by half the scaled depth, the dining feature-wall thickness and 5.
        wallHelper.transform.localPosition = new Vector2(wallHelper.transform.localPosition.x, wallHelper.transform.localPosition.y + (float)weight / 10f / 2 + cantingzaoxingqiangW + 5);
        Vector3 testPoint = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(wallHelper.transform.position);

        Gobj.transform.parent = spriceB.transform;//设置模型的父级为墙体模型
        // The model is turned 90 degrees from the wall direction, and a further 180 degrees in the
        // mirrored case (270 in total).
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

        Vector3 point2 = testPoint;

        if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, testPoint))
        {
            GameObject flippedHelper = new GameObject();
            GameObject spriceB2 = newWall2.transform.Find("Sprite_B").gameObject;//墙体模型
            flippedHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            flippedHelper.transform.localPosition = point;
            flippedHelper.transform.parent = spriceB2.transform;
            // The mirrored shift is the exact negation of the first one.
            flippedHelper.transform.localPosition = new Vector2(flippedHelper.transform.localPosition.x, flippedHelper.transform.localPosition.y - (float)weight / 10f / 2 - cantingzaoxingqiangW - 5);
            Vector3 testPoint2 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(flippedHelper.transform.position);
            Gobj.transform.parent = spriceB.transform;
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90 + 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

            point2 = testPoint2;
            Destroy(flippedHelper);
        }
        Gobj.transform.localPosition = new Vector3(point2.x, point2.y, ShareMethods.default2DZNum);
        _roomProDto.coordinate = point2.x.ToString() + "_" + point2.y.ToString();
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        Destroy(wallHelper);

    }

    /// <summary>
    /// 餐椅坐标
    /// </summary>
    public void ProductCanYiPos(string name, Vector3 point, double weight, out Vector3 _pos, out double myAngel)
    {

        // Poses are used first-in, first-out. Each call consumes one entry, and an empty list
        // makes the indexer throw ArgumentOutOfRangeException. The name, point and weight
        // arguments do not affect the result.
        CanYiPostionAndAngel temp = canYiV3AndAngelList[0];
        _pos = temp.myPostion;
        myAngel = temp.myAngel;
        canYiV3AndAngelList.RemoveAt(0);


    }

    /// <summary>
    /// Returns the front chair's stored angle minus the angle of the dining background wall, and
    /// also removes that entry. A chair placed with both this and ProductCanYiPos therefore uses up
    /// two list entries.
    /// </summary>
    public double ProductCanYiAngel()
    {
        double myAngel = 0;

        // The out value from getProductAngle overwrites the initial 0 before the subtraction.
        // Example: a stored angle of 90 against a wall angle of 30 returns 60.
        getProductAngle(cantingbeijingqiang, out myAngel);
        CanYiPostionAndAngel temp = canYiV3AndAngelList[0];
        myAngel = temp.myAngel - myAngel;

        canYiV3AndAngelList.RemoveAt(0);
        return myAngel;



    }

    //清除墙体名
    void clearWallName()
    {
        // Resets the wall GUIDs, sizes and flags that the placement methods read. After this,
        // shafaqiang and shafaqiang2 are both null, so the sofa-wall lookups receive null until
        // they are set again. The product-ID lists, the cached positions and canYiV3AndAngelList
        // are not cleared here.
        isQuQidian = false;
        isKaoChuang = false;
        linmenqiang = null;
        linmenqiang2 = null;
        linchuangqiang = null;
        linchuangqiang2 = null;
        chuangtouqiang = null;
        chuangqiang = null;
        menqiang = null;
        yiguiqiang = null;
        shafaqiang = null;
        shafaqiang2 = null;
        dianshiqiang = null;
        jiuguiqiang = null;
        cantingbeijingqiang = null;

        createBianZhuo = false;
        yiguiW = 0;
        yiguiL = 0;
        chuangL = 0;
        chuangW = 0;
        chuangtouguiL = 0;
        chuangtouguiH = 0;
        chuanglianW = 0;
        shafaW = 0;
        shafaL = 0;
        chuanghuL = 0;
        bianzhuoL = 0;
        bianzhuoW = 0;
        dianshiguiW = 0;
        dianshiguiL = 0;
        chajiW = 0;

        chuangtouzaoxingqiangW = 0;
        dianshizaoxingqiangW = 0;
        shafazaoxingqiangW = 0;
        cantingzaoxingqiangW = 0;

        ischuangtouqiang = false;
        createChuangTouGui = false;
        createChuangTouGui2 = false;
        NocreateChuangTouGui = false;
        NocreateYigui = false;
        NocreateChuang = false;
    }


    //调用c#传入未添加的家具ID
    public void returnUnuserdProductsJson(string AIRoom)
    {
        // Collects the house GUID, the AI room ID, the unused and used product-ID lists, the room
        // type and style of the selected room, and the image paths of the AI room looked up by the
        // AIRoom key.
        returnUnuserdProducts rup = new returnUnuserdProducts();
        MyDBAIRoomData aiRoomData = CSencesController.Instance.fnGetAIRoomData(AIRoom);
        rup.HouseGUID = ShareMethods.currentProgramData.gUID;
        rup.AIRoomID = AIRoomID;
        rup.NoLoad = NocreateProductIDs;
        rup.Load = createProductIDs;
        rup.RoomType = onTapRoomDto.romeTypeCode;
        rup.StyleID = onTapRoomDto.roomStyleID;
        rup.downLoadUrl = aiRoomData.ImageFilePath;
        rup.SmallImageUrl = aiRoomData.SmallImageFilePath;

        // Serialization captures the current list contents in the string, so later changes to the
        // lists do not affect what is sent.
        string rs = JsonConvert.SerializeObject(rup);

        CSencesController.Instance.fnShowNoopsuchePutUnAddProductID(rs);
    }

    /// <summary>
    /// A null room is ignored. Otherwise the room becomes the current selection and a "ChickRoom"
    /// event is sent as JSON through fnUserChickRoomEvent2D.
    /// </summary>
    public void shuangjiRoom(RoomDto _room)
    {
        if (_room != null)
        {
            current.onTapRoomDto = _room;
            ChangeType roomParams = new ChangeType();
            roomParams.methodType = "ChickRoom";
            roomParams.paramsAry.RoomName = _room.name;
            // The style and type codes are converted to int with Convert.ToInt32 before
            // serialization.
            roomParams.paramsAry.roomStyleID = Convert.ToInt32((_room).roomStyleID);
            roomParams.paramsAry.romeTypeCode = Convert.ToInt32((_room).romeTypeCode);
            // The reported height is houseHeight scaled by ShareMethods.exceptNum and
            // furnitureScale. Example: 2.8 × 1000 × 0.1 gives 280.
            roomParams.paramsAry.height = (ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale);

            string paramsString = JsonConvert.SerializeObject(roomParams);

            CSencesController.Instance.fnUserChickRoomEvent2D(paramsString);

        }
    }

}
