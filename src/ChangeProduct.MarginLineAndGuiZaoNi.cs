/*
 * Draws a measuring line from the selected 3D object to the nearest matching room wall or down to
 * the floor, and shows its length. It also moves, rotates, copies and deletes the clicked light,
 * and resizes, rotates or stretches wall-mounted products to fill their wall. The methods share
 * static state from ShareMethods: the clicked room GUID, the clicked light and the product DTOs.
 * They also share scene objects in GlobalObject, such as the measuring line and the arrow.
 * refreshCur3DObjectMarginLine calls CalculateIntersectionPoint to find the wall hit, then places
 * the line, sets the shown number and starts a coroutine. The light and product methods write the
 * DTO first and then bring the scene in line with it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public partial class ChangeProduct : MonoBehaviour
{
    #region 家具尾条,踢脚线
    /// <summary>
    /// 刷新家具尾条位置
    /// </summary>
    /// <param name="currentObj"></param>
    /// <param name="name"></param>
    public void refreshCur3DObjectMarginLine(GameObject currentObj, string name, bool isLight)
    {
        // Later steps read the parent, and for non-light objects the grandparent, so an object
        // without a parent is skipped here.
        if (currentObj == null || currentObj.transform.parent == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("refreshCur3DObjectMarginLine 11 name = " + name);
        // The room may be null; CalculateIntersectionPoint then returns the start point, so the
        // line has zero length.
        RoomDto rd = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        GameObject _3DGObj = currentObj;
        // A shared scratch transform owned by the drag code is overwritten here. Anything else
        // that reads it afterwards sees this object's rotation and position.
        Transform tmpTransform = CHouse3D_Drag.tmpTransform.transform;
        tmpTransform.rotation = currentObj.transform.rotation;
        // Unity reports zero-size bounds for a disabled collider, so the collider is switched on
        // long enough to read its size and restored near the end.
        bool _oldState = _3DGObj.GetComponent<BoxCollider>().enabled;
        _3DGObj.GetComponent<BoxCollider>().enabled = true;
        Vector3 size = _3DGObj.GetComponent<BoxCollider>().bounds.size;
        Bounds renderBounds = _3DGObj.GetComponent<Renderer>().bounds;
        tmpTransform.position = renderBounds.center;
        Vector3 FakePostion = Vector3.zero;
        FakePostion = currentObj.transform.position;
        // The scratch frame ends at the object's own pivot with the object's rotation, so the
        // half-size offsets below are taken in the object's local axes from the pivot.
        tmpTransform.position = FakePostion;
        // These are fixed far points, (0,0,1000) and (-1000,0,0), used as the far ends of the
        // segments tested against the walls.
        Vector3 upHitV3 = Vector3.forward * 1000;
        Vector3 leftHitV3 = Vector3.left * 1000;

        bool upHitRoomBoundary = false;
        bool leftHitRoomBoundary = false;
        ShareMethods.shareMethods.AddLogStrMessage("refreshCur3DObjectMarginLine 22");

        // The line is hidden first and only the three recognised names show it again, so any other
        // name leaves it hidden.
        GlobalObject.weiTiao3DLine.SetActive(false);
        if (name == "up") /**尾条前面算尾条值**/
        {
            /**所选家具的起点**/
            Vector3 proStartV3 = Vector3.zero;
            // Lights push the start forward along local z by half the collider depth. Other
            // objects use the same half depth along local y instead.
            if (isLight)
            {
                proStartV3 = tmpTransform.position + tmpTransform.TransformDirection(0, 0, size.z / 2);
            }
            else
            {
                proStartV3 = tmpTransform.position + tmpTransform.TransformDirection(0, size.z / 2, 0);
            }

            /**所选家具的终点**/
            Vector3 proEndV3 = upHitV3;

            // Either the first wall hit or, with no hit, the start point itself, so the length
            // then becomes zero.
            upHitV3 = CalculateIntersectionPoint(rd, proStartV3, proEndV3, name, out upHitRoomBoundary);

            Vector3 _startV3 = proStartV3;
            Vector3 _endV3 = upHitV3;

            Vector3 centerPointV3 = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(_startV3, _endV3);
            float len = Mathf.Abs(Vector3.Distance(_startV3, _endV3));

            // The number is rounded up: a scaled length of 123.2 is shown as 124. It is anchored
            // at the start point.
            DrawWallSizeInfo.current.setWeiTiaoNumAndPoint(Mathf.CeilToInt(len * ShareMethods.exceptNum * 10), _startV3);

            GlobalObject.weiTiao3DLine.SetActive(true);
            GlobalObject.weiTiao3DLine.transform.localPosition = centerPointV3;
            // Only x stretches the line mesh: the scaled length divided by default3DMarkLineSize.
            // A length equal to that size gives a scale of 1. The thickness values 5 and 0.5 are
            // fixed.
            GlobalObject.weiTiao3DLine.transform.localScale = new Vector3((len * ShareMethods.exceptNum) / AccurateDrawCreateGObj.current.default3DMarkLineSize, 5, 0.5f);
            // A 90-degree turn about y lays the line's local x axis along the z axis, matching the
            // "up" measurement.
            GlobalObject.weiTiao3DLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

            // The line's height follows the light's parent. For other objects it follows the
            // grandparent, raised by 0.01.
            if (isLight)
            {
                GlobalObject.weiTiao3DLine.transform.localPosition = new Vector3(GlobalObject.weiTiao3DLine.transform.localPosition.x,
                currentObj.transform.parent.transform.localPosition.y, GlobalObject.weiTiao3DLine.transform.localPosition.z);
            }
            else
            {
                GlobalObject.weiTiao3DLine.transform.localPosition = new Vector3(GlobalObject.weiTiao3DLine.transform.localPosition.x,
          (currentObj.transform.parent.parent.transform.localPosition.y + 0.01f), GlobalObject.weiTiao3DLine.transform.localPosition.z);
            }

        }
        else if (name == "left") {
            /**所选家具的起点**/
            Vector3 proStartV3 = Vector3.zero;
            if (isLight)
            {
                // Lights start from the negative local x side and other objects from the positive
                // side, each half the collider width from the pivot.
                proStartV3 = tmpTransform.position + tmpTransform.TransformDirection(-size.x / 2, 0, 0);
            }
            else
            {
                proStartV3 = tmpTransform.position + tmpTransform.TransformDirection(size.x / 2, 0, 0);
            }

            /**所选家具的终点**/
            Vector3 proEndV3 = leftHitV3;

            leftHitV3 = CalculateIntersectionPoint(rd, proStartV3, proEndV3, name, out leftHitRoomBoundary);

            Vector3 _startV3 = proStartV3;
            Vector3 _endV3 = leftHitV3;

            Vector3 centerPointV3 = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(_startV3, _endV3);
            float len = Mathf.Abs(Vector3.Distance(_startV3, _endV3));

            DrawWallSizeInfo.current.setWeiTiaoNumAndPoint(Mathf.CeilToInt(len * ShareMethods.exceptNum * 10), _startV3);

            GlobalObject.weiTiao3DLine.SetActive(true);
            GlobalObject.weiTiao3DLine.transform.localPosition = centerPointV3;
            GlobalObject.weiTiao3DLine.transform.localScale = new Vector3((len * ShareMethods.exceptNum) / AccurateDrawCreateGObj.current.default3DMarkLineSize, 5, 0.5f);
            // No rotation here, so the line stays along x for the "left" measurement.
            GlobalObject.weiTiao3DLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

            if (isLight)
            {
                GlobalObject.weiTiao3DLine.transform.localPosition = new Vector3(GlobalObject.weiTiao3DLine.transform.localPosition.x,
                currentObj.transform.parent.transform.localPosition.y, GlobalObject.weiTiao3DLine.transform.localPosition.z);
            }
            else
            {
                GlobalObject.weiTiao3DLine.transform.localPosition = new Vector3(GlobalObject.weiTiao3DLine.transform.localPosition.x,
          (currentObj.transform.parent.parent.transform.localPosition.y + 0.01f), GlobalObject.weiTiao3DLine.transform.localPosition.z);

            }
        }else if(name == "ding")
        {
            /**所选家具的起点**/
            Vector3 proStartV3 = Vector3.zero;

            /**灯顶部投到地面y为0的那个点**/
            Vector3 proEndV3 = Vector3.zero;
            // For "ding" no wall test is made. The line runs from the container's local position
            // straight down to y = 0, so its length is that position's height.
            if (isLight)
            {
                proStartV3 = currentObj.transform.parent.transform.localPosition;
                proEndV3 = new Vector3(proStartV3.x, 0, proStartV3.z);
            }
            else
            {
                proStartV3 = currentObj.transform.parent.parent.transform.localPosition;
                proEndV3 = new Vector3(proStartV3.x, 0, proStartV3.z);
            }
            Vector3 _startV3 = proStartV3;
            Vector3 _endV3 = proEndV3;

            Vector3 centerPointV3 = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(_startV3, _endV3);
            float len = Mathf.Abs(Vector3.Distance(_startV3, _endV3));

            DrawWallSizeInfo.current.setWeiTiaoNumAndPoint(Mathf.CeilToInt(len * ShareMethods.exceptNum * 10), _startV3);

            GlobalObject.weiTiao3DLine.SetActive(true);
            GlobalObject.weiTiao3DLine.transform.localPosition = centerPointV3;
            GlobalObject.weiTiao3DLine.transform.localScale = new Vector3((len * ShareMethods.exceptNum) / AccurateDrawCreateGObj.current.default3DMarkLineSize, 5, 0.5f);
            // A 90-degree turn about z makes the line vertical.
            GlobalObject.weiTiao3DLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
        }
        ShareMethods.shareMethods.AddLogStrMessage("refreshCur3DObjectMarginLine 33");

        // Puts the collider back in the state it had before the bounds were read.
        _3DGObj.GetComponent<BoxCollider>().enabled = _oldState;

        // Runs as a coroutine on this component after the line and number have been updated.
        StartCoroutine(displayMarginRefulshWall());
    }

    /// <summary>
    /// 计算交点函数(射线与房间墙相交处的点)
    /// </summary>
    /// <param name="_room"></param>
    /// <param name="proStartV3"></param>
    /// <param name="proEndV3"></param>
    /// <param name="fangxiang"></param>
    /// <returns></returns>
    Vector3 CalculateIntersectionPoint(RoomDto _room, Vector3 proStartV3, Vector3 proEndV3, string fangxiang, out bool haveIntersection)
    {
        haveIntersection = false;
        // A missing or deleted room gives back the start point with no hit.
        if (_room == null || _room.DeleteStatus == 1)
        {
            return proStartV3;
        }
        /**默认射线与房间墙没交点**/
        Vector2 result = new Vector2(proStartV3.x * ShareMethods.exceptNum, proStartV3.z * ShareMethods.exceptNum);

        // Walls are tested in list order and the loop stops at the first hit, so the result is the
        // first wall listed that the segment crosses, not necessarily the closest.
        foreach (string wallGUID in _room.WallGUIDList)
        {
            RoomWallDto _wall = ShareMethods.GetWallDataByGUID(wallGUID);
            if (_wall == null || _wall.DeleteStatus == 1)
            {
                continue;
            }
            RoomPointDto startPoint = null;
            RoomPointDto endPoint = null;
            ShareMethods.GetWallBeginAndEndPoint(_wall, out startPoint, out endPoint);
            // Walls whose end points are missing or deleted are ignored.
            if (startPoint == null || endPoint == null || startPoint.DeleteStatus == 1 || endPoint.DeleteStatus == 1)
            {
                continue;
            }
            // Wall points already use the 2D space, where y stands for the 3D z axis.
            Vector2 wallBeginV2 = new Vector2((float)startPoint.x, (float)startPoint.y);
            Vector2 wallEndV2 = new Vector2((float)endPoint.x, (float)endPoint.y);
            Vector2 intersection = Vector2.zero;
            // Both wall and segment are compared in the same scaled 2D units. Only a return value
            // of 1 is treated as a hit below.
            int lightYN = DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(wallBeginV2, wallEndV2, new Vector2(proStartV3.x * ShareMethods.exceptNum, proStartV3.z * ShareMethods.exceptNum),
                                                                              new Vector2(proEndV3.x * ShareMethods.exceptNum, proEndV3.z * ShareMethods.exceptNum), out intersection);

            float jiaodu = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallBeginV2, wallEndV2);

            /**水平墙体[(270,90),(90,270)]**/
            if (jiaodu<45 || (jiaodu<225&&jiaodu>135) || jiaodu>315)
            {
                if (fangxiang == "left")
                {
                    continue;
                }
                else if (fangxiang == "right")
                {
                    continue;
                }
            }
            /**竖直墙体[(0,180),(180,360)]**/
            else
            {
                if (fangxiang == "up")
                {
                    continue;
                }
                else if (fangxiang == "down")
                {
                    continue;
                }
            }

            float changeX = 0;
            float changeY = 0;

            if (fangxiang == "left" || fangxiang == "right")
            {
                // Mathf.Deg2Rad turns degrees into radians. Dividing the thickness
                // by the sine gives the distance the ray travels through the wall along x. For
                // example, a thickness of 10 on a wall at 90 degrees gives an offset of 10.
                changeX = (float)_wall.thickness / Mathf.Sin(Mathf.Deg2Rad * jiaodu);
            }
            else
            {
                // For up and down, the thickness divided by the cosine is added to y. A thickness
                // of 12 on a 0-degree wall gives 12, and on a 180-degree wall gives -12.
                changeY = (float)_wall.thickness / Mathf.Cos(Mathf.Deg2Rad * jiaodu);
            }

            /**== 1,代表有交点(射线是家具往哪边延伸的)**/
            if (lightYN == 1)
            {
                haveIntersection = true;
                // The hit is moved by the thickness offsets. Assigning this Vector3 to the Vector2
                // result drops its z value.
                result = new Vector3(intersection.x -changeX, intersection.y + changeY, ShareMethods.default2DZNum);
                break;
            }
        }

        /**射线与房间墙相交处的点**/
        return new Vector3(result.x / ShareMethods.exceptNum, proStartV3.y, result.y / ShareMethods.exceptNum);
    }
    #endregion

    /// <summary>
    /// 位调或旋转感应灯
    /// </summary>
    /// <param name="value"></param>
    public void WeiTiaoOrXuanZhuanLight(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeiTiaoOrXuanZhuanLight start");
        // The JSON is read into a DTO carrying the light GUID, an operation type, an add or sub
        // action, an axis and an amount.
        WeiTiaoOrXuanZhuanLightDto wxzlDto = Newtonsoft.Json.JsonConvert.DeserializeObject<WeiTiaoOrXuanZhuanLightDto>(value);
        // The request is dropped unless the clicked light's GameObject name equals the GUID in the
        // request.
        if (ShareMethods.curClickLight == null || ShareMethods.curClickLight.name != wxzlDto.GUID)
        {
            return;
        }
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        LightDto light = ShareMethods.getLightByName(room, ShareMethods.curClickLight.name);

        /**位调**/
        if (wxzlDto.type == 1)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeiTiaoOrXuanZhuanLight 1");
            // The stored coordinate has the form "x_z"; the height comes separately from
            // marginFloor.
            string[] _xy = light.coordinate.Split('_');
            float x = float.Parse(_xy[0]);
            float z = float.Parse(_xy[1]);
            float y = (float)light.marginFloor;

            if (wxzlDto.action =="add")
            {
                switch (wxzlDto.zhouXiang)
                {
                    case "x":
                        // X and z deltas are divided by furnitureScale, but y is changed by the
                        // raw amount. With a furnitureScale of 2, an amount of 20 moves x by 10
                        // and y by 20.
                        x += (float)wxzlDto.num / ShareMethods.furnitureScale;
                        break;
                    case "y":
                        y += (float)wxzlDto.num;
                        break;
                    case "z":
                        z += (float)wxzlDto.num / ShareMethods.furnitureScale;
                        break;
                    default:
                        break;
                }
            }else if (wxzlDto.action == "sub")
            {
                switch (wxzlDto.zhouXiang)
                {
                    case "x":
                        x -= (float)wxzlDto.num / ShareMethods.furnitureScale;
                        break;
                    case "y":
                        y -= (float)wxzlDto.num;
                        break;
                    case "z":
                        z -= (float)wxzlDto.num / ShareMethods.furnitureScale;
                        break;
                    default:
                        break;
                }
            }
            // The height is written to the DTO before the check below, so it is kept whichever
            // branch follows.
            light.marginFloor = y;
            // Coordinates and height go back to scene units: x and z divided by exceptNum, and y
            // divided by both exceptNum and furnitureScale.
            Vector3 newV3 = new Vector3(x / ShareMethods.exceptNum, y / ShareMethods.exceptNum / ShareMethods.furnitureScale, z / ShareMethods.exceptNum);
            bool canSetPos = true;
            // Collects every collider straight below the new point, up to 10000 units down.
            RaycastHit[] hits = Physics.RaycastAll(newV3, Vector3.down, 10000);
            foreach (RaycastHit hit in hits)
            {
                if (hit.transform != null && hit.transform.name == "LightRange")
                {
                    canSetPos = false;
                    break;
                }
            }
            // The stored coordinate and the light's transform change only when a collider named
            // LightRange lies below the new point. Otherwise only marginFloor has changed.
            if (!canSetPos)
            {
                light.coordinate = x.ToString() + "_" + z.ToString();
                ShareMethods.curClickLight.transform.localPosition = newV3;
               
            }

            // The arrow follows the light's current local position, whether or not it moved.
            GlobalObject.threeDJianTou.transform.localPosition = ShareMethods.curClickLight.transform.localPosition;

            // The axis picks which spacing line to show: x uses 1, z uses 2 and y uses 3.
            switch (wxzlDto.zhouXiang)
            {
                case "x":
                    CSencesController.Instance.fnDisplayBianJuLineToU3D(1);
                    break;
                case "y":
                    CSencesController.Instance.fnDisplayBianJuLineToU3D(3);
                    break;
                case "z":
                    CSencesController.Instance.fnDisplayBianJuLineToU3D(2);
                    break;
                default:
                    break;
            }
        }
        /**旋转**/
        else if (wxzlDto.type == 2)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeiTiaoOrXuanZhuanLight 2");
            if (wxzlDto.action == "add")
            {
                switch (wxzlDto.zhouXiang)
                {
                    case "x":
                        // Rotation amounts are added in degrees. The y axis uses the DTO field
                        // angle, and x and z use angleX and angleZ.
                        light.angleX += wxzlDto.num;
                        break;
                    case "y":
                        light.angle += wxzlDto.num;
                        break;
                    case "z":
                        light.angleZ += wxzlDto.num;
                        break;
                    default:
                        break;
                }
            }
            else if (wxzlDto.action == "sub")
            {
                switch (wxzlDto.zhouXiang)
                {
                    case "x":
                        light.angleX -= wxzlDto.num;
                        break;
                    case "y":
                        light.angle -= wxzlDto.num;
                        break;
                    case "z":
                        light.angleZ -= wxzlDto.num;
                        break;
                    default:
                        break;
                }
            }
            // Only the first child turns, so the light's own transform keeps its position and any
            // rotation set elsewhere.
            ShareMethods.curClickLight.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3((float)light.angleX, (float)light.angle, (float)light.angleZ));
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeiTiaoOrXuanZhuanLight end");
    }

    /// <summary>
    /// 感应灯旋转
    /// </summary>
    public void rotateLight(ChangeLightDto changeLightDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("rotateLight start");
        // A clicked light must exist and its DTO must be found in the clicked room; no null checks
        // are made before use.
        ShareMethods.getLightByName(ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID), ShareMethods.curClickLight.name).angle = changeLightDto.angle;
        // Here the light's own transform turns about z, not its first child as in
        // WeiTiaoOrXuanZhuanLight.
        ShareMethods.curClickLight.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)changeLightDto.angle));
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("rotateLight end");
    }

    /// <summary>
    /// 复制感应灯
    /// </summary>
    public void copyLight()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("copyLight start");
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        LightDto light = ShareMethods.getLightByName(room, ShareMethods.curClickLight.name);
        if (light != null)
        {
            // In home mode the copy is added to the program-level light list; otherwise it is
            // added to the clicked room's list.
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            {
                LightDto _newLightDto = light.Clone();
                // A fresh GUID keeps the copy apart from the original, since lights are matched by
                // GUID against their GameObject names.
                _newLightDto.GUID = System.Guid.NewGuid().ToString();
                string[] _xy = _newLightDto.coordinate.Split('_');
                // The copy is shifted along x by the whole-number part of the first size value
                // divided by furnitureScale. A size of "600_..." with a furnitureScale of 10 moves
                // it by 60.
                float _x = float.Parse(_xy[0]) + (int)(float.Parse(_newLightDto.size.Split('_')[0]) / ShareMethods.furnitureScale);
                _newLightDto.coordinate = _x.ToString() + "_" + _xy[1];
                ShareMethods.currentProgramData.addLightList.Add(_newLightDto);

                // Builds the scene object for the new DTO, so data and scene stay in step.
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(null, _newLightDto);
            }
            else if(room!=null)
            {
                LightDto _newLightDto = light.Clone();
                _newLightDto.GUID = System.Guid.NewGuid().ToString();
                string[] _xy = _newLightDto.coordinate.Split('_');
                float _x = float.Parse(_xy[0]) + (int)(float.Parse(_newLightDto.size.Split('_')[0]) / ShareMethods.furnitureScale);
                _newLightDto.coordinate = _x.ToString() + "_" + _xy[1];
                room.addLightList.Add(_newLightDto);

                DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(null, _newLightDto);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("copyLight end");
    }

    /// <summary>
    /// 删除感应灯
    /// </summary>
    public void deleteLight()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteLight start");
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            // The search uses the same list that copyLight adds to in this mode.
            foreach (var item in ShareMethods.currentProgramData.addLightList)
            {
                if (item.GUID == ShareMethods.curClickLight.name)
                {
                    // The loop breaks right after Remove, since going on to the next item of a
                    // List changed during foreach throws InvalidOperationException.
                    ShareMethods.currentProgramData.addLightList.Remove(item);
                    CHouse3D.cHouse3D.clearTapOneSelectLight();
                    // Unity destroys the object at the end of the frame. The static reference is
                    // cleared at once so later calls see no clicked light.
                    Destroy(ShareMethods.curClickLight);
                    ShareMethods.curClickLight = null;
                    GlobalObject.threeDJianTou.SetActive(false);
                    break;
                }
            }
        }
        else if (room!=null)
        {
            // If no DTO matches, nothing is removed and the light stays selected.
            foreach (var item in room.addLightList)
            {
                if (item.GUID == ShareMethods.curClickLight.name)
                {
                    room.addLightList.Remove(item);
                    CHouse3D.cHouse3D.clearTapOneSelectLight();
                    Destroy(ShareMethods.curClickLight);
                    ShareMethods.curClickLight = null;
                    GlobalObject.threeDJianTou.SetActive(false);
                    break;
                }
            }
        }

       
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteLight end");
    }

    /// <summary>
    /// 充满造型墙（3D调用）
    /// </summary>
    /// <param name="_3DGObj"></param>
    public void chongMan3DZaoXingQiang(GameObject _3DGObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chongMan3DZaoXingQiang start");
        if (_3DGObj == null)
        {
            return;
        }
        // The product DTO is found by the GameObject's name, which holds the product GUID.
        RoomProductDto proDto = ShareMethods.GetProductDataByGUID(_3DGObj.name);
        if (proDto == null)
        {
            return;
        }
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(proDto.wallGUID);
        if (wall == null)
        {
            // A product with no wall is refused with a toast.
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("当前造型墙没在墙壁上,不支持充满墙操作");
            return;
        }
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(wall.RoomDtoGuid);

        if (ShareMethods.is3D)
        {
            // In 3D mode the undo step is recorded before any field of the product changes.
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, proDto);
        }

        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chongMan3DZaoXingQiang 2");
            GameObject gobj = ShareMethods.getWallObjectByGUID(proDto.wallGUID);

            RoomPointDto firstPoint = null;
            RoomPointDto secondPoint = null;
            ShareMethods.GetWallBeginAndEndPoint(wall, out firstPoint, out secondPoint);
            if (firstPoint == null || secondPoint == null)
            {
                return;
            }
            /**计算墙的起点到终点的最短距离**/
            float _distanceOfStartAndEnd = Vector2.Distance(new Vector2((float)firstPoint.x, (float)firstPoint.y), new Vector2((float)secondPoint.x, (float)secondPoint.y));

            // Both size strings are read as "first_second_third". The first realSize value is
            // replaced by the wall length and the third by the room height.
            string[] ori_proSize = proDto.originalSize.Split('_');
            string[] pro_realSize = proDto.realSize.Split('_');
            float width = float.Parse(pro_realSize[0]);
            float height = float.Parse(pro_realSize[1]);
            float area = float.Parse(pro_realSize[2]);
            GameObject _wallObj = null;
            // The wall face whose room GUID matches the product's room is chosen. Face a is the
            // default when neither matches.
            if (!string.IsNullOrEmpty(wall.WallmeshARoomGuid) && (wall.WallmeshARoomGuid == proDto.RoomDtoGuid))
            {
                _wallObj = ShareMethods.GetSubGameObjectBySubName(gobj, "wallmesh_a");
            }
            else if (!string.IsNullOrEmpty(wall.WallmeshBRoomGuid) && (wall.WallmeshBRoomGuid == proDto.RoomDtoGuid))
            {
                _wallObj = ShareMethods.GetSubGameObjectBySubName(gobj, "wallmesh_b");
            }
            else
            {
                _wallObj = ShareMethods.GetSubGameObjectBySubName(gobj, "wallmesh_a");
            }

            if (_wallObj == null)
            {
                return;
            }
            /**算造型墙朝向**/
            width = _distanceOfStartAndEnd * ShareMethods.furnitureScale;

            if (_wallObj != null&&_wallObj.GetComponent<MeshFilter>() != null)
            {
                Vector3 par_vertice2 = _wallObj.GetComponent<MeshFilter>().mesh.vertices[3];
                Vector3 par_vertice3 = _wallObj.GetComponent<MeshFilter>().mesh.vertices[2];

                // Moving half the distance from vertex 3 toward vertex 2 gives their midpoint.
                Vector3 _center = Vector3.MoveTowards(par_vertice2, par_vertice3, Vector3.Distance(par_vertice2, par_vertice3) / 2);

                /**给家具背景墙放置**/
                _3DGObj.transform.position = _center;
                // The product is pushed off the wall along its own forward axis by half its second
                // size value in scene units, plus 0.01.
                _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * ((float)height / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2 + 0.01f));

            }

            area = ShareMethods.returnRoomHeight(room) * ShareMethods.exceptNum * ShareMethods.furnitureScale;

            // Each scale is new size over original size. A width of 3000 over an original width of
            // 1000 gives a scale of 3. The third value drives y and the second drives z.
            float scaleX = ((float)(width / float.Parse(ori_proSize[0])));
            float scaleY = ((float)(area / float.Parse(ori_proSize[2])));
            float scaleZ = ((float)(height / float.Parse(ori_proSize[1])));

            _3DGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);

            #region 造型墙在模型宏观树对应的子结点"Funiture"的局部放置z轴偏移一个厚度,且让造型墙整体不要超过父对象的,暂时只支持向模型的局部或世界坐标的z轴正方向偏移
            var productList = CSencesController.Instance.fnGetProducts(proDto.productID, null, null);
            float productThickness = 0;
            if (productList != null)
            {
                //模型的局部或世界坐标的z轴正方向是屏幕外
                productThickness = ((float)productList.ModelList[0].Weight / (ShareMethods.exceptNum * 10)) / 2;
            }
            // Translate works in the object's own axes here, so this step moves it back along its
            // local z.
            _3DGObj.transform.Translate(Vector3.back * (productThickness));
            #endregion

            proDto.realSize = width.ToString() + "_" + height.ToString() + "_" + area.ToString();

            // This moves the object forward by the same amount it was moved back above, before its
            // coordinate is stored.
            _3DGObj.transform.Translate(Vector3.forward * (productThickness));

            // The stored coordinate uses the same "x_z" form that the other methods parse, scaled
            // up by exceptNum.
            proDto.coordinate = ((float)(_3DGObj.transform.localPosition.x * ShareMethods.exceptNum)).ToString() + "_" + ((float)(_3DGObj.transform.localPosition.z * ShareMethods.exceptNum)).ToString();

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chongMan3DZaoXingQiang end");
    }

    /// <summary>
    /// 改变造型墙尺寸(车边帽等支持染色的造型墙)
    /// </summary>
    /// <param name="paramsAry"></param>
    /// <param name="_3dObj"></param>
    public void ModificationGuiZaoNiScale(Params paramsAry, GameObject _3dObj,bool insertUndoRedo=true)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 111");
        if (_3dObj == null)
        {
            return;
        }

        // The size data sits on the object that getXNT returns, not on the object passed in.
        GameObject _fakeObj = CHouse3D_Drag.getXNT(_3dObj);
        if (_fakeObj == null)
        {
            return;
        }

        FurnitureInfo3D _fnInfo3D = _fakeObj.GetComponent<FurnitureInfo3D>();
        if (_fnInfo3D == null)
        {
            return;
        }

        RoomProductDto proDto = _fnInfo3D.GetMyProductDto();
        if (proDto == null)
        {
            return;
        }
        // A caller can pass false to leave out the undo step, for example when it records its own.
        if (insertUndoRedo)
        {
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, proDto);
        }


        // The textured child is looked up under the first child of the object.
        GameObject _furniture01Obj = ShareMethods.GetSubGameObjectBySubName(_3dObj.transform.GetChild(0).gameObject, "Furniture01");/**改变纹理的对象**/

        if (_fnInfo3D.myProSort == ProduceSortList.defaultGuiZaoNiSuCai)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 333 111");
            if (_furniture01Obj != null)
            {
                // For this product sort, a display type of 0 tiles the texture with the child's
                // scale, and 1 stretches a single copy. Any other type leaves the material
                // unchanged.
                int _type = CSencesController.Instance.fnGetGuiZaoNiSuCaiDisplayType(proDto.productID);

                if (_type == 0)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 333 222");
                    // Reading Renderer.material gives this renderer its own material instance, so
                    // the tiling change affects only this object. The normal map gets the same
                    // tiling to stay aligned.
                    _furniture01Obj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(_3dObj.transform.GetChild(0).localScale.x, _3dObj.transform.GetChild(0).localScale.y);
                    _furniture01Obj.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(_3dObj.transform.GetChild(0).localScale.x, _3dObj.transform.GetChild(0).localScale.y));
                }
                else if (_type == 1)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 333 333");
                    _furniture01Obj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
                    _furniture01Obj.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(1, 1));
                }
            }
        }
        else if (_furniture01Obj != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 333 444");
            _furniture01Obj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(_3dObj.transform.GetChild(0).localScale.x, _3dObj.transform.GetChild(0).localScale.y);
            _furniture01Obj.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(_3dObj.transform.GetChild(0).localScale.x, _3dObj.transform.GetChild(0).localScale.y));
        }

        ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 444");
        // The new size is stored as "length_width_height" before the mesh is rebuilt from the DTO.
        proDto.realSize = paramsAry.length.ToString() + "_" + paramsAry.width.ToString() + "_" + paramsAry.height.ToString();

        // The layer is refreshed for the wall first, then the product mesh is rebuilt on that
        // wall.
        ShareMethods.shareMethods.setGuiZaoNiLayerByWallGUID(proDto.wallGUID);
        ShareMethods.shareMethods.createGuiZaoNiShangPinMesh(ShareMethods.GetWallDataByGUID(proDto.wallGUID), proDto, _3dObj,false);

        ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale end");
    }

    /// <summary>
    /// 旋转造型墙(车边帽等支持染色的造型墙)
    /// </summary>
    public void RotateGuiZaoNi(double angle)
    {
        GameObject _3dObj = CHouse3D.cHouse3D.currentChooseProduct;
        if (_3dObj == null)
        {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin");

        GameObject item = null;
        FurnitureInfo3D fnInfo3D = null;
        RoomProductDto proDto = null;

        ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin Is3D");

        item = _3dObj;

        /**获取假对象信息**/
        GameObject fakeGObj = CHouse3D_Drag.getXNT(item);
        // Product data is read from the fake object when there is one, and from the chosen object
        // otherwise.
        if (fakeGObj != null)
        {
            fnInfo3D = fakeGObj.GetComponent<FurnitureInfo3D>();
        }
        else if (item != null)
        {
            fnInfo3D = item.GetComponent<FurnitureInfo3D>();
        }
        if (fnInfo3D == null)
        {
            return;
        }
        proDto = fnInfo3D.GetMyProductDto();
        if (proDto == null)
        {
            return;
        }
        // Relative positions of other products are recorded before the rotation changes anything.
        CHouse2D_API.RecordOnProductsRelativePos(item, true, true);

        if (item != null)
        {
            // Only the first child turns, about z, by the given angle in degrees.
            item.transform.GetChild(0).localEulerAngles = new Vector3(0, 0, (float)angle);
        }

        // The outer object does not turn, so proDto.angle, its angle on the wall, stays. The angle
        // requested in degrees is kept here, and the mesh rebuild below uses it.
        proDto.GuiZaoNiAngel = angle;
        ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct end");

        ShareMethods.shareMethods.createGuiZaoNiShangPinMesh(ShareMethods.GetWallDataByGUID(proDto.wallGUID), proDto, _3dObj,false);
    }
}
