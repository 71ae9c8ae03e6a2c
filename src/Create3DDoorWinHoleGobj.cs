/*
 * Places a door, window or opening prefab on its wall from the 2D plan data and then resizes it.
 * The steps run in a fixed order. First the prefab is activated. When the current program's
 * ProviderVersion or ProviderType is 1, the prefab is rotated to the wall, slid distanceFromStart
 * along it and lifted by marginFloor, with plan units divided by ShareMethods.exceptNum. For
 * balcony products it is then nudged off the wall face using the room polygon. Scaling from the
 * size strings follows, and under the same provider test a border is built from a Furniture_XNT
 * child.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 3d门窗洞的生成及变换（已替换为新方法）
/// 门窗洞都只存储了宽和高
/// </summary>
public class Create3DDoorWinHoleGobj : MonoBehaviour
{
    /// <summary>
    /// 门窗洞变换并生成新的3D模型。
    /// </summary>
    /// <param name="_3DGObj">3D预制体。</param>
    /// <param name="basicDto">门窗洞数据dto。</param>
    /// <param name="type">门0 窗1 洞2。</param>
    /// <param name="bP">墙体的开始坐标</param>
    /// <param name="eP">墙体的结束坐标</param>
    public static void Set3DDoorWinHoleTransform(GameObject _3DGObj, RoomWallDoorWinHoleBasicDto basicDto, int type, RoomPointDto bP, RoomPointDto eP, Products proDto)
    {
        if (_3DGObj == null || basicDto == null)
        {
            // Nothing is touched when either the prefab or its data is missing.
            return;
        }
        _3DGObj.SetActive(true);

        //处理预制体，给它开启所有mesh渲染器
        for (int i = 0; i < _3DGObj.transform.childCount; i++)
        {
            // Only direct children get their Renderer enabled; children and grandchildren are
            // activated, and deeper levels are left as they are.
            Transform ts = _3DGObj.transform.GetChild(i);
            if (ts.GetComponent<Renderer>() != null)
            {
                ts.GetComponent<Renderer>().enabled = true;
            }
            ts.gameObject.SetActive(true);
            for (int j = 0; j < ts.childCount; j++)
            {
                ts.GetChild(j).gameObject.SetActive(true);
            }
        }
        Model3DLayer.setModel3DDefaultLayer(_3DGObj, basicDto.isMiniVersion, true);
        // 2d对应的点坐标
        Vector2 bv = Vector2.zero;
        Vector2 ev = Vector2.zero;
        // A missing endpoint stays at the 2D origin, so the angle and placement are then measured
        // from (0,0).
        if (bP != null)//这里未做判空处理前页面上没有门窗洞时报错
        {
            bv = new Vector2((float)bP.x, (float)bP.y);
        }
        if (eP != null)//这里未做判空处理前页面上没有门窗洞时报错
        {
            ev = new Vector2((float)eP.x, (float)eP.y);
        }

        if (ShareMethods.currentProgramData.ProviderVersion == 1 || ShareMethods.currentProgramData.ProviderType == 1)
        {
            float angleWall = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(bv, ev);
            // The wall's angle from anglefromLine is applied negated, about the Y axis only.
            _3DGObj.transform.localEulerAngles = new Vector3(0, -angleWall, 0);
            Vector2 localBornP = Vector2.zero;
            // MoveTowards stops at ev, so a distance longer than the wall puts the object at the
            // wall end; from (0,0) to (3000,0) with a distance of 1000 it gives (1000,0).
            Vector2 localTargetP = Vector2.MoveTowards(bv, ev, (float)basicDto.distanceFromStart);

            float setXBy2d = localTargetP.x;
            float setZBy2d = localTargetP.y;
            //设置门窗洞的底边离地面的高度 换算尺寸坐标"marginFloor":1045.0

            float yFloor = 0;
            // The sill height uses the same plan-to-scene divisor as X and Z, so a marginFloor of
            // 900 becomes 900/exceptNum.
            yFloor = (float)basicDto.marginFloor / (ShareMethods.exceptNum);


            Vector3 new3dVector = new Vector3(setXBy2d / (ShareMethods.exceptNum), yFloor, setZBy2d / (ShareMethods.exceptNum));//除去2d与3d场景的比例
            _3DGObj.transform.localPosition = new3dVector;
            // The wall-face nudging below runs only for products sorted as defultYangTai and only
            // when ProviderVersion is not 2.
            if (proDto != null && proDto.proSort == ProduceSortList.defultYangTai&& ShareMethods.currentProgramData.ProviderVersion!=2)
            {

                Dictionary<string, RoomPointDto> pointDic = new Dictionary<string, RoomPointDto>();
                pointDic.Clear();
                // Point lookup by GUID; null points are skipped and, for a repeated GUID, the
                // first point wins.
                foreach(var p in ShareMethods.currentProgramData.PointList)
                {
                    if (p != null)
                    {
                        if (!pointDic.ContainsKey(p.gUID))
                        {
                            pointDic.Add(p.gUID, p);
                        }
                    }
                }

                RoomWallDto resultWall = null;
                ShareMethods.GetWallBeginAndEndPointByWall(out resultWall, bP, eP);//通过（首点和尾点,）数据，获取墙的属性

                GameObject parentGameObj = ShareMethods.GetWall3DGObj(resultWall);//根据墙的属性,获取对应的墙3D对象
                if (resultWall != null && parentGameObj != null)
                {


                    RoomDto resultRoomSitua = null; RoomDto resultRoomTarget = null;
                    ShareMethods.Get3DWallMeshInRoom(parentGameObj, resultWall, out resultRoomSitua, out resultRoomTarget);//根据墙3d对象的MeshCollider碰撞体属性, 得出墙的内外面属性

                    // The unpushed position is saved so each outcome below restarts from it; the
                    // 0.1 push serves only as a probe.
                    Vector3 old3dVector = _3DGObj.transform.localPosition;
                    _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * 0.1f);//往墙面外推一

                    // The probe position is scaled back by exceptNum into plan units so it can be
                    // tested against the room's 2D points.
                    Vector2 _3dVector = new Vector2((_3DGObj.transform.localPosition.x * ShareMethods.exceptNum), (_3DGObj.transform.localPosition.z * ShareMethods.exceptNum));//此推点的乘以比例后生成的坐


                    List<string> pArr;
                    List<string> wArr;

                    // resultRoomSitua is preferred and resultRoomTarget is tested only when it is
                    // null; if both are null, the 0.1 probe offset stays.
                    if (resultRoomSitua!=null)//推到墙外的面是空间的面
                    {

                        ShareMethods.shareMethods.clearInRoomPointAndWall(resultRoomSitua, out pArr, out wArr);

                        List<Vector2> ptList = new List<Vector2>();
                        foreach(var pt in pArr)
                        {
                            // Room point GUIDs absent from the lookup are dropped from the polygon
                            // rather than causing an error.
                            if (pointDic.ContainsKey(pt))
                            {
                                RoomPointDto _p = pointDic[pt];
                                ptList.Add(_p.MyV2());
                            }
                        }
                        // A false result moves the object 0.06 forward from the saved spot, and a
                        // true result moves it 0.06 backward.
                        if (!ShareMethods.isInPolygonOuterByVecs(ptList, _3dVector))//坐标在多边形区域内才对
                        {
                            _3DGObj.transform.localPosition = old3dVector;
                            _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * 0.06f);//往墙里拉回来
                        }
                        else//在多边形区域外，则其结果为墙外的面
                        {

                            _3DGObj.transform.localPosition = old3dVector;
                            _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * (-0.06f));//往墙里拉回来
                        }
                    }
                    else if (resultRoomTarget != null)//推到墙外的面是空间的面
                    {
                        ShareMethods.shareMethods.clearInRoomPointAndWall(resultRoomTarget, out pArr, out wArr);
                        
                        List<Vector2> ptList = new List<Vector2>();
                        foreach (var pt in pArr)
                        {
                            if (pointDic.ContainsKey(pt))
                            {
                                RoomPointDto _p = pointDic[pt];
                                ptList.Add(_p.MyV2());
                            }
                        }
                        if (!ShareMethods.isInPolygonOuterByVecs(ptList, _3dVector))//坐标在多边形区域内才对
                        {
                            _3DGObj.transform.localPosition = old3dVector;
                            _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * 0.06f);//往墙里拉回来
                        }
                        else//在多边形区域外，则其结果为墙外的面
                        {

                            _3DGObj.transform.localPosition = old3dVector;
                            _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * (-0.06f));//往墙里拉回来
                        }

                    }

                }
                else// 找不到对应3D模型,墙外推一点脱离墙面
                {
                    // Without a matching wall or wall object, the object is simply moved 0.06
                    // forward with no polygon test.
                    _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * 0.06f);
                }
            }
        }

        // Sizes are underscore-separated numbers; index 0 drives X, index 2 drives Y and index 1
        // drives Z.
        string[] reSP = basicDto.realSize.Split('_');

        string[] oriRP = basicDto.originalSize.Split('_');// 原尺寸数据以下划线隔开的字符串
        // With fewer than three parts in either string, the scale is left unchanged.
        if (reSP.Length >= 3 && oriRP.Length >= 3)
        {
            int pi= 1;
            int po =  1;
            // GetFlipStatus sets pi and po from FlipStatus; they multiply the X and Z scales only.
            ChangeDoorWin.changeDoorWin.GetFlipStatus(basicDto.FlipStatus,out pi,out po);
            // Example: a real size of 900_200_2100 over an original of 800_200_2000 gives X
            // 1.125·pi, Y 1.05 and Z 1·po; float.Parse throws FormatException on a non-numeric
            // part.
            float scalex = (float.Parse(reSP[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(oriRP[0]))*pi;
            float scaley = (float.Parse(reSP[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(oriRP[2]));
            float scalez = (float.Parse(reSP[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(oriRP[1]))*po;
            // Any scale whose magnitude is at most 0.001, negative ones included, becomes +0.001,
            // so no axis is ever zero.
            if (Mathf.Abs(scalex) <= 0.001f)
            {
                scalex = 0.001f;
            }
            if (Mathf.Abs(scaley) <= 0.001f)
            {
                scaley = 0.001f;
            }
            if (Mathf.Abs(scalez) <= 0.001f)
            {
                scalez = 0.001f;
            }

            if (_3DGObj.transform.GetChild(0) != null)
            {
                // The scale goes on the first child, not on the prefab root, so the root's
                // transform set above is untouched.
                _3DGObj.transform.GetChild(0).localScale = new Vector3(scalex, scaley, scalez);
            }
        }




        if (ShareMethods.currentProgramData.ProviderVersion == 1 || ShareMethods.currentProgramData.ProviderType == 1)
        {
            Transform ts = _3DGObj.transform.GetChild(0);
            // Furniture_XNT is searched for under the first child, then with the prefab itself as
            // the search root; the fourth argument to createWallHoleBorder is false in the first
            // case and true in the second.
            GameObject xntGObj = ShareMethods.GetSubGameObjectBySubName(_3DGObj.transform.GetChild(0).gameObject, "Furniture_XNT");

            if (xntGObj != null)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.createWallHoleBorder(ts, _3DGObj, xntGObj, false, false);
            }
            else
            {
                GameObject xntGObj1 = ShareMethods.GetSubGameObjectBySubName(_3DGObj, "Furniture_XNT");
                if (xntGObj1 != null)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.createWallHoleBorder(ts, _3DGObj, xntGObj1, true, false);//类似窗帘盒取子对象的变幻矩阵信息计算
                }
            }
        }
    }
}
