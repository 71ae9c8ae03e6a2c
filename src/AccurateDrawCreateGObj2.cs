/*
 * Builds and refreshes the NGUI objects of a 2D floor plan from GaiaRoom, GaiaWall and GaiaPoint
 * data, and applies typed-in distances to attachments, floor marks, beams and wall marks. Each
 * wall object is a child of accurateDraw2DParent named by the wall GUID, with a "Sprite_B"
 * dimension child that holds a UILabel and a "Point" child; the methods find these by name.
 * create2DWallGObj reuses or instantiates the object, changeWallGObjByGaiaWall places, sizes,
 * rotates and colours it, and arc walls then get a mesh. The modify methods share one pattern:
 * save the tapped object's position, move it by the difference between the current and entered
 * lengths, ask drawingEnginee to move the model element, and restore the saved position if the
 * result fails.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee;
using UnityEngine.UI;
using GaiaDrawingEnginee.ActionResults;


public partial class AccurateDrawCreateGObj : MonoBehaviour
{
    //当墙生成的时候 修改最后一面墙的点的位置
    public void SetWallSizeDisplayStatue(GaiaRoom _room)
    {
        // A null room does nothing, and a room with no walls leaves every object as it was.
        if (_room != null)
        {
            if (_room.GetWalls().Count > 0)
            {
                List<GaiaWall> walllist = _room.GetWalls();
                //关闭房间形成后 所有墙上尺寸为正方型样式
                foreach (var item in walllist)
                {
                    // Walls whose 2D object has not been created yet come back null and are
                    // skipped.
                    GameObject wallParentGobj = AccurateDrawShareMathods.current.get2DWallGObjByName(item.GUID);
                    if (wallParentGobj != null)
                    {
                        // The wall prefab is expected to have a child named Sprite_B, which is the
                        // dimension line with its label.
                        GameObject wallgobj = wallParentGobj.transform.Find("Sprite_B").gameObject;



                        // In a closed room, walls whose length was never set hide their dimension
                        // and set walls show it; in an open room the visibility chosen by
                        // changeWallGObjByGaiaWall is kept.
                        if (item.Room.IsClosed)
                        {
                            if (!item.isSetted)
                            {
                                wallgobj.SetActive(false);

                            }
                            else
                            {
                                wallgobj.SetActive(true);

                            }
                        }

                        // Runs after the closed-room step, so for this provider combination the
                        // dimension is shown whatever isSetted says.
                        if (ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 2)
                        {
                            wallgobj.SetActive(true);

                        }
                    }
                }

                // In a closed room with at least three walls, the Point child of the third wall
                // from the end is hidden; with 5 walls that is index 2.
                if (_room.IsClosed)
                {
                    if (walllist.Count >= 3)
                    {
                        string wallParentGobjGUID = walllist[walllist.Count - 3].GUID;
                        GameObject wallParentGobj = AccurateDrawShareMathods.current.get2DWallGObjByName(wallParentGobjGUID);
                        if (wallParentGobj != null)
                        {
                            GameObject pintgobj = wallParentGobj.transform.Find("Point").gameObject;
                            pintgobj.SetActive(false);
                        }
                    }
                }
                else
                {
                    //设置关闭按钮位置.
                    if (walllist.Count > 0)
                    {
                        // In an open room the Point child of the last wall, used as the close
                        // button position, is shown near the free end of that wall.
                        var wall = walllist[walllist.Count - 1];
                        if (wall != null)
                        {
                            var parent = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, wall.GUID);
                            if (parent != null)
                            {
                                var pointGobj = ShareMethods.GetSubGameObjectBySubName(parent, "Point");
                                pointGobj.SetActive(true);
                                // The wall object's origin is its start point and its x axis runs
                                // along the wall, so x = length - 5 sits 5 units before the end
                                // and y = -10 puts it under the line; a 300-unit wall gives (295,
                                // -10).
                                pointGobj.transform.localPosition = new Vector2((wall.GetWallRealDistance() - 5), -10);
                            }
                        }
                    }
                }
            }
        }
    }


    //由GaiaWall 创建墙GObj
    public void create2DWallGObj(GaiaDrawingEnginee.GaiaWall wall)
    {
        // An object already named with this GUID is reused, so calling this again only refreshes
        // the wall instead of duplicating it.
        GameObject wallGObj = AccurateDrawShareMathods.current.get2DWallGObjByName(wall.GUID);
        if (wallGObj == null)
        {
            // The GUID is recorded with SetHasRender before the new object is added under
            // accurateDraw2DParent.
            SetHasRender(wall.GUID);
            wallGObj = NGUITools.AddChild(accurateDraw2DParent, LinePrefab);
            wallGObj.tag = "Wall";
            // Naming the object by GUID is what lets get2DWallGObjByName and the GUID-based
            // searches find it later.
            wallGObj.name = wall.GUID;
        }
        // Straight-line setup runs for every wall, new or reused; arc walls are then reworked on
        // top of it.
        changeWallGObjByGaiaWall(wallGObj, wall);


        if (wall.isArcWall)
        {
            create2DArcWall(wall, wallGObj);
        }


        // For provider version 2 with both provider types equal to 1, the collider is turned off
        // so the wall cannot be hit by taps.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            if (ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 1)
            {
                wallGObj.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    //绘制弧形墙
    private void create2DArcWall(GaiaDrawingEnginee.GaiaWall _wall, GameObject wallGobj)
    {
        if (_wall == null && null == wallGobj)
        {
            return;
        }

        // The arc is built from the chord between the wall's two end points and the wall's arc
        // depth.
        var v3start = _wall.StartingPoint.ToVector3();
        var v3end = _wall.EndingPoint.ToVector3();

        var radiusWallWith = Vector3.Distance(v3start, v3end);

        List<Vector3> centenPoint = new List<Vector3>();

        var arcRadius = _wall.arcDepth;

        // Orientation 1 negates the depth, and the orientation is also passed to the point
        // generator.
        if (_wall.arcOrientation == 1)
        {
            arcRadius = -arcRadius;
        }

        // The generator returns arc points in the wall's local 2D frame and gives the arc's centre
        // points through the out list.
        var pointList = DrawCastingBase.drawCastingBase.GetRadWallWithPointList2D(radiusWallWith, arcRadius, out centenPoint, _wall.arcOrientation);

        // A temporary child of the wall object converts each local arc point: set as its local
        // position, its world position is read and turned into the space of the wall's parent, so
        // the wall's position and rotation are applied.
        var tempGobj = new GameObject();
        tempGobj.transform.parent = wallGobj.transform;

        var v3List = new List<Vector3>();
        for (int i = 0; i < pointList.Count; i++)
        {
            tempGobj.transform.localPosition = pointList[i];
            var fv3 = wallGobj.transform.parent.InverseTransformPoint(tempGobj.transform.position);
            v3List.Add(fv3);
        }
        // GameObject.Destroy takes effect at the end of the frame, after all points have been
        // converted.
        GameObject.Destroy(tempGobj);

        // The converted points are stored on the wall model before the mesh is drawn.
        _wall.createArcPoint(v3List);


        // 绘制3d墙
        wallGobj = DrawCastingBase.drawCastingBase.DrawWallMeshWith2D(_wall, wallGobj, centenPoint);
        // The mesh object is placed at the wall start, with model X and Z mapped to 2D x and y and
        // depth set to PlatformDefaultValue.wallZNum.
        wallGobj.transform.localPosition = new Vector3(v3start.x, v3start.z, PlatformDefaultValue.wallZNum);


        // Both this provider combination and an already-set wall colour the arc mesh with the
        // default wall colour; other arc walls keep the colour the mesh step gave them.
        if (ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 2)
        {
            if (_wall.isArcWall)
            {
                wallGobj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
            }
        }

        if (_wall.isSetted)
        {
            wallGobj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
        }

    }

    /// <summary>
    /// Adds 180 to the wall's direction angle, the same offset changeWallGObjByGaiaWall uses for
    /// the rotation, and turns the label half a turn when the result is between 180 and 355 so the
    /// text does not read upside down; an angle of 0 gives 180 and flips, while 200 gives 380 and
    /// does not.
    /// </summary>
    public void setWallNumeAnele(GameObject wallGObj, GaiaDrawingEnginee.GaiaWall wall)
    {
        if (wallGObj != null && wall != null)
        {
            Vector2 curwallPv2 = new Vector2(wall.StartingPoint.X, wall.StartingPoint.Z);
            Vector2 curwallEnv2 = new Vector2(wall.EndingPoint.X, wall.EndingPoint.Z);

            float rotationZF = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(curwallPv2, curwallEnv2);

            // The label is looked up inside the Sprite_B dimension child.
            UILabel _lab = wallGObj.transform.Find("Sprite_B").gameObject.GetComponentInChildren<UILabel>();
            //设置文字方向

            if (_lab != null)
            {
                rotationZF += 180;
                if (rotationZF >= 180 && rotationZF <= 355)
                {
                    _lab.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                }
            }
        }
    }

    //根据GaiaWall生成线段数据
    private void changeWallGObjByGaiaWall(GameObject wallGObj, GaiaDrawingEnginee.GaiaWall wall)
    {
        // A null object or null wall leaves everything unchanged.
        if (wallGObj != null && wall != null)
        {
            // Model X and Z map to 2D x and y, and the object's origin is put at the wall's start
            // point.
            Vector2 curwallPv2 = new Vector2(wall.StartingPoint.X, wall.StartingPoint.Z);
            Vector2 curwallEnv2 = new Vector2(wall.EndingPoint.X, wall.EndingPoint.Z);

            wallGObj.transform.localPosition = new Vector3(curwallPv2.x, curwallPv2.y, 0);

            //设置宽度
            float tempF = wall.GetWallRealDistance();
            // The texture width is the wall length with its fraction cut off, so a 123.7-unit wall
            // is 123 wide.
            wallGObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)tempF;

            float rotationZF = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(curwallPv2, curwallEnv2);
            // The same angle plus 180 is used in setWallNumeAnele to decide whether the label
            // flips.
            wallGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotationZF + 180));

            //碰撞机更改
            wallGObj.GetComponent<BoxCollider>().size = new Vector3((int)tempF, 40, 0);
            wallGObj.GetComponent<BoxCollider>().center = new Vector3((tempF) / 2, 0, 0);
            //设置墙上尺寸文字方向
            setWallNumeAnele(wallGObj, wall);

            #region 墙上尺寸线
            // Double-face attachments are read now and decide at the end whether the wall keeps
            // its collider.
            var listdob = wall.GetDoubleFaceAttachments();
            GameObject wallDigaWithFaceLineGobj = wallGObj.transform.Find("Sprite_B").gameObject;

            UILabel lab = wallDigaWithFaceLineGobj.GetComponentInChildren<UILabel>();

            if (wallDigaWithFaceLineGobj != null)
            {
                // The scale is reset to 1 to undo the zero scale the end of this method may have
                // set on an earlier call.
                wallDigaWithFaceLineGobj.transform.localScale = new Vector3(1, 1, 1);
                wallDigaWithFaceLineGobj.GetComponent<UISprite>().GetComponent<UIWidget>().width = (int)tempF;
                wallDigaWithFaceLineGobj.SetActive(true);
                wallDigaWithFaceLineGobj.transform.localScale = new Vector3(1, 1, 1);
                // The label sits at the middle of the wall, 10 units above the line, then is
                // enlarged 1.5 times with its y kept at 10.
                lab.transform.localPosition = new Vector3(tempF / 2, 10, 0);
                lab.color = Color.black;

                //放大标签
                lab.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                lab.transform.localPosition = new Vector3(lab.transform.localPosition.x, 10f, 0);

                //隐藏
                if (tempF < 0.5f)
                {
                    // Walls shorter than 0.5 units hide their dimension altogether.
                    wallDigaWithFaceLineGobj.SetActive(false);
                }
                else
                {
                    if (!wall.isSetted)
                    {
                        // Unset walls show the truncated length times 10, so 123.7 shows "1230";
                        // set walls show displayDistance as it is stored.
                        lab.text = ((int)(tempF) * 10).ToString();
                        if (wall.Room != null)
                        {
                            // In a closed room an unset wall hides its dimension; in an open room
                            // the label turns orange instead.
                            if (wall.Room.IsClosed)
                            {
                                wallDigaWithFaceLineGobj.SetActive(false);
                            }
                            else
                            {
                                lab.color = DrawRoomScript.drawRoomScript.defaulttWallColor_Orange;
                            }
                        }
                    }
                    else
                    {
                        lab.text = (wall.displayDistance).ToString();
                    }
                }
            }
            #endregion

            #region 墙颜色 
            UITexture mainwallTexTure = wallGObj.transform.GetComponent<UITexture>();


            // Only unset walls in an open room are orange; set walls, walls in a closed room and
            // walls without a room get the default colour.
            if (!wall.isSetted && wall.Room != null && wall.Room.IsClosed == false)
            {
                mainwallTexTure.color = DrawRoomScript.drawRoomScript.defaulttWallColor_Orange;
            }
            else
            {
                mainwallTexTure.color = DrawRoomScript.drawRoomScript.defaultWallColor;
            }
            #endregion

            // Runs after the colour choice, so this provider combination always uses the default
            // colour and shows the dimension.
            if (ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 2)
            {

                mainwallTexTure.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                wallDigaWithFaceLineGobj.SetActive(true);

            }

            // A wall carrying any double-face attachment loses its collider, so taps reach the
            // attachment instead of the wall.
            if (listdob != null)
            {
                if (listdob.Count > 0)
                {
                    wallGObj.transform.GetComponent<BoxCollider>().enabled = false;
                }
            }

            if (wall.isSetted)
            {
                // A set wall whose displayDistance is 0 keeps the dimension active but scaled to
                // zero, which hides it until the next call resets the scale.
                if (wall.displayDistance == 0)
                {
                    wallDigaWithFaceLineGobj.transform.localScale = new Vector3(0, 0, 0);
                }

            }

        }
    }

    //根据GaiaPoint生成点Gobj
    GameObject createPointGObjByGaiaPoint(GaiaPoint point)
    {
        // Creates the point object inactive, named by the point's GUID and tagged "Point", with
        // model X and Z as 2D x and y and sizes taken from PlatformDefaultValue.
        SetHasRender(point.GUID);
        GameObject pontgobj = NGUITools.AddChild(accurateDraw2DParent, DrawRoomScript.drawRoomScript.pointPrefab);
        pontgobj.transform.localPosition = new Vector3(point.X, point.Z, 0);
        pontgobj.name = point.GUID;
        pontgobj.transform.localScale = new Vector3(1, 1, 1);
        pontgobj.tag = "Point";
        pontgobj.SetActive(false);
        pontgobj.GetComponentInChildren<UIWidget>().width = PlatformDefaultValue.pointSize;
        pontgobj.GetComponentInChildren<UIWidget>().height = PlatformDefaultValue.pointSize;
        pontgobj.transform.GetComponent<BoxCollider>().size = new Vector3(PlatformDefaultValue.pointBoxSize, PlatformDefaultValue.pointBoxSize, 15);

        DrawRoomScript.drawRoomScript.set2DPointScale(null, pontgobj);
        return pontgobj;
    }


    //将Vector3装换为GameObj
    public GameObject createPointGObj(Vector3 v3)
    {
        // Unlike createPointGObjByGaiaPoint this object gets no name, tag or render record, stays
        // active, and takes x and y straight from the vector.
        GameObject pontgobj = NGUITools.AddChild(accurateDraw2DParent, DrawRoomScript.drawRoomScript.pointPrefab);
        pontgobj.transform.localPosition = new Vector3(v3.x, v3.y, 0);
        pontgobj.GetComponentInChildren<UIWidget>().width = PlatformDefaultValue.pointSize;
        pontgobj.GetComponentInChildren<UIWidget>().height = PlatformDefaultValue.pointSize;
        pontgobj.transform.GetComponent<BoxCollider>().size = new Vector3(PlatformDefaultValue.pointBoxSize, PlatformDefaultValue.pointBoxSize, 15);
        DrawRoomScript.drawRoomScript.set2DPointScale(null, pontgobj);
        return pontgobj;
    }

    /// <summary>
    /// 创建辟合的建议线
    /// </summary>
    public void createSuggestionClisingPoints(List<Vector3> SuggestionClosingPoints)
    {
        //清除之前的关闭点;
        clearBiHeGObj();

        // Indices 0, 1 and 2 pick the marker and button slots and store the button position as the
        // point's x and z.
        if (SuggestionClosingPoints.Count > 0)
        {
            for (int i = 0; i < SuggestionClosingPoints.Count; i++)
            {
                GameObject tempPoint = null;
                GameObject tempBtn = null;

                var curv3 = SuggestionClosingPoints[i];
                if (i == 0)
                {
                    tempPoint = biHePoint1;
                    tempBtn = biHeBtn;
                    biheBtnPos1 = new UnityEngine.Vector2(curv3.x, curv3.z);

                }
                else if (i == 1)
                {
                    tempPoint = biHePoint11;
                    tempBtn = biHeBtn1;
                    biheBtnPos2 = new UnityEngine.Vector2(curv3.x, curv3.z);
                }
                else if (i == 2)
                {
                    tempPoint = biHePoint3;
                    tempBtn = biHeBtn3;
                    biheBtnPos3 = new UnityEngine.Vector2(curv3.x, curv3.z);
                }
                // The marker is placed with model x and z as 2D x and y.
                tempPoint.transform.localPosition = new Vector3(curv3.x, curv3.z, 0);
                tempBtn.SetActive(true);
                tempBtn.GetComponentInChildren<UIWidget>().width = PlatformDefaultValue.closeBtnWidth;
                tempBtn.GetComponentInChildren<UIWidget>().height = PlatformDefaultValue.closeBtnHeight;

                // For each suggestion two dashed closing segments are drawn: from the room's last
                // point to the suggestion and from the suggestion back to the room's first point.
                GaiaPoint gp = current.getCurRoom().GetLastPoint();
                //每次更新 biheBtn 虚线 重新计算虚线列表
                Vector2 fristPv2 = new Vector2(gp.ToVector3().x, gp.ToVector3().z);
                Vector2 secondPv2 = new Vector2(tempPoint.transform.localPosition.x, tempPoint.transform.localPosition.y);
                createClosingWall(fristPv2, secondPv2);


                Vector2 lastSecondPv2 = new Vector2(tempPoint.transform.localPosition.x, tempPoint.transform.localPosition.y);
                Vector2 lastPointPv2 = new Vector2(getCurRoom().FirstProint.ToVector3().x, getCurRoom().FirstProint.ToVector3().z);
                createClosingWall(lastSecondPv2, lastPointPv2);


                // The close button sits at the middle of the second segment, the one that returns
                // to the first point.
                tempBtn.transform.localPosition = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(lastSecondPv2, lastPointPv2);
            }


        }
    }


    /// <summary>
    /// 修改双层依附物偏移位置
    /// </summary>
    public void modified2DDoubleFaceAttachmentPosition(TapMarkLineData markLineData)
    {
        // The entered value is divided by 10 to get scene units, while the display lengths below
        // keep the entered scale.
        var changedLength = markLineData.changedLength / 10;

        string insideWallGuid = null;
        // Windows, French windows and bay windows are measured along the face wall; every other
        // type along the back wall.
        if (curDoubleFaceAttachment.Type == AttachmentType.Window || curDoubleFaceAttachment.Type == AttachmentType.FrenchWindow || curDoubleFaceAttachment.Type == AttachmentType.BayWindow)
        {
            insideWallGuid = curDoubleFaceAttachment.AttachedWallFaceGUID;
        }
        else
        {
            insideWallGuid = curDoubleFaceAttachment.AttachedWallBackGUID;
        }

        // Type 1 takes the entered value for the wall1 side and gives wall2 the remainder: a wall
        // shown as 3000 with 1000 entered and an attachment 90 long leaves 3000 - 1000 - 900 =
        // 1100; type 2 does the same with the sides swapped.
        if (markLineData.type == 1)
        {
            ShareMethods.setWallDisplayLength(this.curTapObj.name + "_wall1", current.curTapMarkingLineData.changedLength);
            int wall2dl = ShareMethods.getWallDisplayLengt(insideWallGuid) - current.curTapMarkingLineData.changedLength - curDoubleFaceAttachment.Specification.Length * 10;
            ShareMethods.setWallDisplayLength(this.curTapObj.name + "_wall2", wall2dl);
        }
        else if (markLineData.type == 2)
        {
            ShareMethods.setWallDisplayLength(this.curTapObj.name + "_wall2", current.curTapMarkingLineData.changedLength);
            int wall1dl = ShareMethods.getWallDisplayLengt(insideWallGuid) - current.curTapMarkingLineData.changedLength - curDoubleFaceAttachment.Specification.Length * 10;
            ShareMethods.setWallDisplayLength(this.curTapObj.name + "_wall1", wall1dl);
        }

        // A negative length shows a toast and stops after the display lengths have already been
        // stored.
        if (changedLength < 0)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("修改尺寸不能0");
            return;
        }

        bool isfaceAttachment = false;


        var curLength = markLineData.curLength;
        // The change is the new distance minus the current one; type 1 adds it to the start offset
        // and type 2 subtracts it, so with offset 50, current 40 and new 60 the offset becomes 70
        // or 30.
        var temLength = changedLength - curLength;
        if (curDoubleFaceAttachment.Type == AttachmentType.Window || curDoubleFaceAttachment.Type == AttachmentType.FrenchWindow || curDoubleFaceAttachment.Type == AttachmentType.BayWindow)
        {
            isfaceAttachment = true;
            if (markLineData.type == 1)
            {
                temLength = curDoubleFaceAttachment.OffsetOfFaceWallLineStartingPoint + temLength;

            }
            else if (markLineData.type == 2)
            {
                temLength = curDoubleFaceAttachment.OffsetOfFaceWallLineStartingPoint - temLength;
            }
        }
        else if (markLineData.type == 1)
        {
            temLength = curDoubleFaceAttachment.OffsetOfBackWallLineStartingPoint + temLength;

        }
        else if (markLineData.type == 2)
        {
            temLength = curDoubleFaceAttachment.OffsetOfBackWallLineStartingPoint - temLength;
        }

        // isfaceAttachment tells the engine whether to update the face-wall or the back-wall
        // offset.
        var rt = current.drawingEnginee.UpdateDoubleFaceAttachmentOffsetOfStartingPoint(curDoubleFaceAttachment, temLength, isfaceAttachment);

        if (rt.IsSuccess)
        {
            // The old 3D object named GUID + "_3D" is destroyed at once so that the full re-render
            // builds it again.
            GameObject gb = GameObject.Find(curDoubleFaceAttachment.GUID + "_3D");
            if (gb != null)
            {
                DestroyImmediate(gb);
            }
            ClearAllAndRenderRoom(true);
        }
    }





    //修改FloorMark2D
    public void modified2DFloorMarkPosition(TapMarkLineData markLineData)
    {
        // The tapped floor mark is moved in 2D by the current length minus the entered one; with
        // current 80 and 500 entered the value is 50 and the mark moves 30.
        GameObject gf = this.curTapObj;


        var curLength = markLineData.curLength;
        var changedLength = markLineData.changedLength / 10;
        int midLength = curLength - changedLength;



        Vector3 originPosition = new Vector3(gf.transform.localPosition.x, gf.transform.localPosition.y, 0);

        // Type 1 adds to y, type 2 subtracts from y, type 3 subtracts from x and type 4 adds to x.
        switch (markLineData.type)
        {
            case 1:
                {
                    //标记上移
                    //改变标记的位置从下往上移动
                    gf.transform.localPosition = new Vector3(gf.transform.localPosition.x, gf.transform.localPosition.y + midLength, gf.transform.localPosition.z);
                    break;
                }
            case 2:
                {
                    //下移
                    gf.transform.localPosition = new Vector3(gf.transform.localPosition.x, gf.transform.localPosition.y - midLength, gf.transform.localPosition.z);
                    break;
                }
            case 3:
                {
                    //左移
                    gf.transform.localPosition = new Vector3(gf.transform.localPosition.x - midLength, gf.transform.localPosition.y, gf.transform.localPosition.z);
                    break;
                }
            case 4:
                {
                    //右移
                    gf.transform.localPosition = new Vector3(gf.transform.localPosition.x + midLength, gf.transform.localPosition.y, gf.transform.localPosition.z);
                    break;
                }
        }
        // The 2D position goes back to model space with 2D x and y as model X and Z and height 0.
        Vector3 moveFloorMarkTo = new Vector3(gf.transform.localPosition.x, 0, gf.transform.localPosition.y);
        var rt = this.drawingEnginee.MoveMark(this.curfloorMark.Room, this.curfloorMark, moveFloorMarkTo);

        if (!rt.IsSuccess)
        {
            // If the engine refuses the move, the mark returns to where it was and the related
            // lines are not redrawn.
            gf.transform.localPosition = originPosition;
            return;
        }
        // The related distance lines are redrawn only after a successful move.
        displayCurFloorMarkRelatedWall();
    }
    //修改FloorMark3D
    public void modified3DFloorMarkPosition(TapMarkLineData markLineData)
    {
        GameObject gf = this.curTapObj;
        Vector3 originPosition = gf.transform.localPosition;


        float curLength = markLineData.curLength;
        float changedLength = markLineData.changedLength / 10;
        // The same difference as in 2D, divided by ShareMethods.exceptNum to match the 3D scene
        // scale.
        var exceptTemp = (curLength - changedLength) / ShareMethods.exceptNum;

        // In 3D the mark moves on the ground plane: types 1 and 2 change z, types 3 and 4 change
        // x.
        switch (markLineData.type)
        {
            case 1:
                {
                    //标记上移
                    //改变标记的位置从下往上移动
                    gf.transform.localPosition = new Vector3(gf.transform.localPosition.x, gf.transform.localPosition.y, gf.transform.localPosition.z + exceptTemp);
                    break;
                }
            case 2:
                {
                    //下移
                    gf.transform.localPosition = new Vector3(gf.transform.localPosition.x, gf.transform.localPosition.y, gf.transform.localPosition.z - exceptTemp);
                    break;
                }
            case 3:
                {
                    //左移
                    gf.transform.localPosition = new Vector3(gf.transform.localPosition.x - exceptTemp, gf.transform.localPosition.y, gf.transform.localPosition.z);
                    break;
                }
            case 4:
                {
                    //右移
                    gf.transform.localPosition = new Vector3(gf.transform.localPosition.x + exceptTemp, gf.transform.localPosition.y, gf.transform.localPosition.z);
                    break;
                }
        }
        // Multiplying by exceptNum turns the scene position back into model units for the engine.
        var rt = this.drawingEnginee.MoveMark(this.curfloorMark.Room, this.curfloorMark, gf.transform.localPosition * ShareMethods.exceptNum);


        if (!rt.IsSuccess)
        {
            // On failure the saved position is restored and the related floor lines are left as
            // they were.
            gf.transform.transform.localPosition = originPosition;
            return;
        }

        disolayCur3DFloorMarkRelatedFloor(gf);
    }

    //修改Beam
    public void modified3DBeamPosition(TapMarkLineData markLineData)
    {
        GameObject gf = this.curTapObj;
        Vector3 originPosition = gf.transform.localPosition;


        float curLength = markLineData.curLength;
        float changedLength = markLineData.changedLength / 10;
        // Beams use the same scaled difference as 3D floor marks.
        var exceptTemp = (curLength - changedLength) / ShareMethods.exceptNum;

        switch (markLineData.type)
        {
            case 1:
                {
                    //标记上移
                    //改变标记的位置从下往上移动
                    gf.transform.localPosition = new Vector3(gf.transform.localPosition.x, gf.transform.localPosition.y, gf.transform.localPosition.z + exceptTemp);
                    break;
                }
            case 2:
                {
                    //下移
                    gf.transform.localPosition = new Vector3(gf.transform.localPosition.x, gf.transform.localPosition.y, gf.transform.localPosition.z - exceptTemp);
                    break;
                }
            // Unlike floor marks, type 3 adds to x and type 4 subtracts from x.
            case 3:
                {
                    //左移
                    gf.transform.localPosition = new Vector3(gf.transform.localPosition.x + exceptTemp, gf.transform.localPosition.y, gf.transform.localPosition.z);
                    break;
                }
            case 4:
                {
                    //右移
                    gf.transform.localPosition = new Vector3(gf.transform.localPosition.x - exceptTemp, gf.transform.localPosition.y, gf.transform.localPosition.z);
                    break;
                }
        }

        if (gf != null)
        {
            // The scene position times exceptNum is the model position the engine receives.
            var rt = this.drawingEnginee.MoveBeam(this.curBeam.Room, this.curBeam, gf.transform.localPosition * ShareMethods.exceptNum);
            if (!rt.IsSuccess)
            {
                gf.transform.transform.localPosition = originPosition;
  
                return;
            }

            disolayCur3DBeamRelatedCeil(gf);
        }
    }

    //修改3DWallMark
    public void modified3DWallMarkPosition(TapMarkLineData markLineData)
    {
        // With no tapped object nothing happens; in 3D mode the mark is moved here, otherwise the
        // 2D method handles it.
        if (this.curTapObj != null)
        {
            if (ShareMethods.is3D)
            {
                //改变之前的 v3
                Vector3 originPosition = new Vector3(this.curTapObj.transform.localPosition.x, this.curTapObj.transform.localPosition.y, this.curTapObj.transform.localPosition.z);

                float curLength = markLineData.curLength;
                float changedLength = markLineData.changedLength / 10;
                //exceptTemp 为移动距离
                var exceptTemp = (curLength - changedLength) / ShareMethods.exceptNum;
                switch (markLineData.type)
                {
                    case 1:
                        {
                            this.curTapObj.transform.Translate(Vector3.left * -exceptTemp);
                            break;
                        }
                    case 2:
                        {
                            this.curTapObj.transform.Translate(Vector3.right * -exceptTemp);
                            break;
                        }
                    case 3:
                        {
                            this.curTapObj.transform.Translate(Vector3.up * -exceptTemp);
                            break;
                        }
                    case 4:
                        {
                            this.curTapObj.transform.Translate(Vector3.down * -exceptTemp);
                            break;
                        }
                }

                // The new local position times exceptNum is sent to the engine for the current
                // room.
                var result = current.drawingEnginee.MoveMark(current.getCurRoom(), curWallMark, this.curTapObj.transform.localPosition * ShareMethods.exceptNum);

                if (!result.IsSuccess)
                {
                    // On failure the position is restored and the engine's error message is shown
                    // as a toast.
                    this.curTapObj.transform.localPosition = originPosition;

                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS(result.ErrorMessage);
                    return;
                }

                //发光墙体上圆柱 墙边横梁管道的偏移距离随位置变化
                if (curWallMark != null)
                {
                    // For a wall beam moved with type 3, its size is refreshed with the entered
                    // value divided by 10 as the margin from the floor.
                    if (curWallMark.WallMarkType == WallMarkType.WallBeam && markLineData.type == 3)
                    {
                        current.updateWallMark3DSizeAndMarginFloor(this.curTapObj, curWallMark.Specification.Length, curWallMark.Specification.Width, curWallMark.Specification.Height, markLineData.changedLength / 10);
                    }
                }


                //当前墙体关联线的变化
                this.displayCur3DWallMarkRelatedWall(this.curTapObj);
                // After the related lines are redrawn, the room of the mark's wall is cleared.
                current.ClearCurrentRoom(this.curWallMark.Wall.Room);
            }
            else
            {
                this.modified2DWallMarkPosition(markLineData);
            }
        }
    }

    //修改2DWallMark
    public void modified2DWallMarkPosition(TapMarkLineData markLineData)
    {
        if (this.curTapObj != null)
        {
            // The mark is placed by the distance of its near edge from one end of its wall,
            // measured along the straight line between the wall's end points.
            Vector3 originPosition = new Vector3(this.curTapObj.transform.localPosition.x, this.curTapObj.transform.localPosition.y, this.curTapObj.transform.localPosition.z);

            var changedLength = markLineData.changedLength / 10;

            //2D法则必须依赖于墙体。
            GaiaWall waa = curWallMark.Wall;
            var v3 = new Vector3(0, 0, 0);
            UnityEngine.Vector2 curwallPv2 = new UnityEngine.Vector2(waa.StartingPoint.ToVector3().x, waa.StartingPoint.ToVector3().z);
            UnityEngine.Vector2 curwallEnv2 = new UnityEngine.Vector2(waa.EndingPoint.ToVector3().x, waa.EndingPoint.ToVector3().z);
            float curWallLength = UnityEngine.Vector2.Distance(curwallPv2, curwallEnv2);

            CommonActionResult rs;


            switch (markLineData.type)
            {
                // Type 1 measures from the wall start: the centre lies at the entered distance
                // plus half the mark length; a 300-unit wall, a 60-unit mark and 1000 entered put
                // the centre at 130 and show (300 - 100 - 60) * 10 = 1400 for wall2.
                case 1:
                    {
                        v3 = Vector3.MoveTowards(waa.StartingPoint.ToVector3(), waa.EndingPoint.ToVector3(), changedLength + curWallMark.Specification.Length / 2);

                        ShareMethods.setWallDisplayLength(this.curTapObj.name + "_wall1", markLineData.changedLength);
                        ShareMethods.setWallDisplayLength(this.curTapObj.name + "_wall2", (int)(curWallLength - changedLength - curWallMark.Specification.Length) * 10);

                        break;
                    }
                case 2:
                    {


                        // Type 2 measures from the wall end, so the centre lies at 300 - 100 - 30
                        // = 170 from the start in the same example, and wall1 shows 1400.
                        v3 = Vector3.MoveTowards(waa.StartingPoint.ToVector3(), waa.EndingPoint.ToVector3(), (curWallLength - changedLength - curWallMark.Specification.Length / 2));
                        ShareMethods.setWallDisplayLength(this.curTapObj.name + "_wall1", (int)(curWallLength - changedLength - curWallMark.Specification.Length) * 10);
                        ShareMethods.setWallDisplayLength(this.curTapObj.name + "_wall2", markLineData.changedLength);


                        break;
                    }
            }

            // Columns and flues sit at half the room height divided by 10, wall beams at room
            // height times 100 minus half their own height, and other marks keep the height of
            // their 3D object if one exists.
            if (curWallMark.WallMarkType == WallMarkType.WallColumn ||
               curWallMark.WallMarkType == WallMarkType.Flue)
            {
                var roomDto = ShareMethods.GetRoomDtoDataByGUID(curWallMark.Wall.Room.GUID);
                v3 = new Vector3(v3.x, (ShareMethods.returnRoomHeight(roomDto) / 2) / 10, v3.z);
            }
            else if (curWallMark.WallMarkType == WallMarkType.WallBeam)//横梁
            {
                var roomDto = ShareMethods.GetRoomDtoDataByGUID(curWallMark.Wall.Room.GUID);
                v3 = new Vector3(v3.x, ShareMethods.returnRoomHeight(roomDto) * 100 - curWallMark.Specification.Height / 2, v3.z);
            }
            else
            {
                var mobj3d = GameObject.Find(this.curTapObj.name + "_3DWallMark");
                if (mobj3d != null)
                {
                    v3 = new Vector3(v3.x, mobj3d.transform.localPosition.y, v3.z);
                }
            }

            // The engine gets the full 3D position; the 2D object only moves once the move
            // succeeds.
            rs = current.drawingEnginee.MoveMark(current.getCurRoom(), curWallMark, v3);

            if (!rs.IsSuccess)
            {
                this.curTapObj.transform.localPosition = originPosition;

                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(rs.ErrorMessage);
                return;
            }

            // Model X and Z become the mark's 2D x and y.
            this.curTapObj.transform.localPosition = new Vector3(v3.x, v3.z, 0);

            current.SetDoorMarkingLineDisplay();
            current.display2DWallMarkLine(false);

            //删除3D WallMark显示
            GameObject obj = GameObject.Find(this.curTapObj.name + "_3DWallMark");
            if (obj != null)
            {
                DestroyImmediate(obj);
                create3DWallMark(curWallMark);
            }
        }
    }

    /// <summary>
    /// 显示当前FloorMark关联线条
    /// </summary>
    public void displayCurFloorMarkRelatedWall()
    {
        // The object being dragged takes priority over the tapped object as the mark whose lines
        // are drawn.
        ShareMethods.shareMethods.AddLogStrMessage("displayCurFloorMarkRelatedWall start");
        GameObject go = null;

        if (this.cur2DDragObj != null)
        {
            go = this.cur2DDragObj;
        }
        else if (this.curTapObj != null)
        {
            go = this.curTapObj;
        }

        var curRoom = curfloorMark.Room;
        // The engine pairs points of the mark's box with points on related walls; each result
        // becomes one distance line.
        var ss = getCurMoveFloorMarkBoxPoints(go);
        var rt = drawingEnginee.GetRoomFloowMarkRelatedWalls(curRoom, this.curfloorMark, ss);

        if (rt.IsSuccess)
        {
            my2DfloorMarkWallDisplay();
            // Results 0 to 3 use MarkingLine1 to MarkingLine4; any further result has no line and
            // is skipped.
            for (int i = 0; i < rt.Results.Count; i++)
            {
                BoxPointToLine boxPointToLine = rt.Results[i];
                GameObject curdisplayLin = null;
                switch (i)
                {
                    case 0:
                        curdisplayLin = this.MarkingLine1;
                        break;
                    case 1:
                        curdisplayLin = this.MarkingLine2;
                        break;
                    case 2:
                        curdisplayLin = this.MarkingLine3;
                        break;
                    case 3:
                        curdisplayLin = this.MarkingLine4;
                        break;
                }
                if (curdisplayLin != null)
                {
                    curdisplayLin.SetActive(true);
                    // Each line starts at the box point, points at the wall point with the same
                    // +180 rotation walls use, and is as wide as the distance between them.
                    curdisplayLin.transform.localPosition = new Vector3(boxPointToLine.BoxPoint.x, boxPointToLine.BoxPoint.z, go.transform.localPosition.z);

                    UnityEngine.Vector2 curfloorFir = new UnityEngine.Vector2(boxPointToLine.BoxPoint.x, boxPointToLine.BoxPoint.z);
                    UnityEngine.Vector2 curfloorSec = new UnityEngine.Vector2(boxPointToLine.LinePoint.x, boxPointToLine.LinePoint.z);

                    float curz = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(curfloorFir, curfloorSec);
                    float distance = Vector2.Distance(curfloorFir, curfloorSec);

                    curdisplayLin.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, curz + 180));
                    curdisplayLin.transform.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)(Vector2.Distance(curfloorFir, curfloorSec));

                    GameObject titleGobj = curdisplayLin.transform.GetChild(0).gameObject;
                    // Clearing the sprite name leaves only the label visible on the line's title
                    // child.
                    titleGobj.GetComponent<UISprite>().spriteName = null;
                    UILabel displabel = titleGobj.GetComponentInChildren<UILabel>();

                    // Both the distance and furnitureScale are cut to integers before multiplying,
                    // so 123.6 with a scale of 10 shows "1230".
                    displabel.text = ((int)distance * (int)ShareMethods.furnitureScale).ToString();

                    displabel.transform.localPosition = new Vector3(distance / 2, 25, 0);
                    // The collider covers the whole line, 30 thick, centred at half its length and
                    // 10 above it.
                    curdisplayLin.transform.GetComponent<BoxCollider>().size = new Vector3((int)distance, 30, 0);
                    curdisplayLin.transform.GetComponent<BoxCollider>().center = new Vector3(distance / 2, 10, 0);
                }



            }
            // The end message is logged only when the engine returned a result.
            ShareMethods.shareMethods.AddLogStrMessage("displayCurFloorMarkRelatedWall end");
        }
    }











}
