/*
 * Part of CHouse3D that fills a CloudRenderResult with camera pose and field of view, room outline
 * points, floor and wall triangles, wall-side corner points and door or window products.
 * SetCloudRenderResultPointData_Accurate takes the outline from a GaiaRoom's walls when one exists
 * for the room, and otherwise falls back to SetCloudRenderResultPointData, which reads the room's
 * 3D floor and wall meshes. Each point builder appends to cloudRender.Points rather than clearing
 * it, so callers control what accumulates. GetWallDoorList shares the addedRenderDoorWinHole
 * collection with every call, so a door or window GUID seen earlier changes how later entries for
 * that GUID are flagged.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.EventSystems;
using System.Runtime.InteropServices;
using Newtonsoft;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using GaiaDrawingEnginee;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// Position comes from quanJingXiangJi when isSetQuanJingCamera is set, but rotation, field of
    /// view and clip plane are always taken from mainCamera, so both must be positioned before this
    /// runs.
    /// </summary>
    private void SetCloudRenderResultCameraData(CloudRenderResult cloudRender, GameObject mainCamera)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCameraData start", false);

        if (isSetQuanJingCamera)
        {
            GlobalObject.quanJingXiangJi.SetActive(true);
        }

        // A fresh CloudRenderPointDto replaces any earlier coordinate; only local positions are
        // read, so they match world values only when the camera has no transformed parent.
        cloudRender.CameraCoordinate = new CloudRenderPointDto();
        if (isSetQuanJingCamera)
        {
            cloudRender.CameraCoordinate.X = GlobalObject.quanJingXiangJi.transform.localPosition.x;
            cloudRender.CameraCoordinate.Y = GlobalObject.quanJingXiangJi.transform.localPosition.y;
            cloudRender.CameraCoordinate.Z = GlobalObject.quanJingXiangJi.transform.localPosition.z;
        }
        else
        {
            cloudRender.CameraCoordinate.X = mainCamera.transform.localPosition.x;
            cloudRender.CameraCoordinate.Y = mainCamera.transform.localPosition.y;
            cloudRender.CameraCoordinate.Z = mainCamera.transform.localPosition.z;
        }
        // allCameraUserInputData is set only on Windows; on other devices it keeps whatever value
        // the result already had.
        if (ShareMethods.curDeviceType == MyDeviceType.Windows)
            cloudRender.allCameraUserInputData = true;

        cloudRender.CameraAngleRotate = new CloudRenderRotateAngle();
        cloudRender.CameraAngleRotate.X = mainCamera.transform.localRotation.eulerAngles.x;
        cloudRender.CameraAngleRotate.Y = mainCamera.transform.localRotation.eulerAngles.y;
        cloudRender.CameraAngleRotate.Z = mainCamera.transform.localRotation.eulerAngles.z;

        if (ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            // On Windows the vertical field of view is widened by the render image's width/height
            // ratio, so curRenderImageHeight must be non-zero. Example: 60 at 1920x1080 gives 60 *
            // 1.7778 = 106.67. Other devices use a fixed factor of 1.33333 instead of the image
            // ratio.
            cloudRender.CameraFieldOfView = mainCamera.GetComponent<Camera>().fieldOfView * ((float)curRenderImageWidth / (float)curRenderImageHeight);
            float referenceHeight = 1080f;
            // Scale types 1, 3 and 5 shrink the value by the part of a 1080 reference height lying
            // outside curSafeHeight; any other type keeps the widened value.
            switch (this.curRenderImageScaleType)
            {
                case 1:
                    // Example: 106.67 with curSafeHeight 900 gives a fraction of 180 / 1080 =
                    // 0.1667, so 106.67 - 17.78 - 2.13 = 86.76; type 1 alone takes off the extra 2
                    // percent.
                    cloudRender.CameraFieldOfView = cloudRender.CameraFieldOfView - cloudRender.CameraFieldOfView * ((referenceHeight - curSafeHeight) / referenceHeight) - (double)cloudRender.CameraFieldOfView * 0.02f;
                    break;
                case 3:
                    cloudRender.CameraFieldOfView = cloudRender.CameraFieldOfView - cloudRender.CameraFieldOfView * ((referenceHeight - curSafeHeight) / referenceHeight);
                    break;
                case 5:
                    cloudRender.CameraFieldOfView = cloudRender.CameraFieldOfView - cloudRender.CameraFieldOfView * ((referenceHeight - curSafeHeight) / referenceHeight);
                    break;
            }

        }
        else
            cloudRender.CameraFieldOfView = mainCamera.GetComponent<Camera>().fieldOfView * 1.33333f;

        // Only the near clip plane is sent; the far plane is not part of the result.
        cloudRender.CameraClippingPlanes = mainCamera.GetComponent<Camera>().nearClipPlane;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCameraData end", false);
    }

    /// <summary>
    /// Builds the outline from GaiaRoom walls when AccurateDrawShareMathods knows the room GUID,
    /// then drops points lying on the segment formed by their next two neighbours; with no GaiaRoom
    /// it defers entirely to the mesh-based builder.
    /// </summary>
    private void SetCloudRenderResultPointData_Accurate(CloudRenderResult cloudRender, RoomDto _room)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultPointData_Accurate start", false);
        GaiaRoom _gr = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID(_room.gUID);
        if (_gr != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultPointData_Accurate 1", false);
            foreach (GaiaWall tempWall in _gr.GetWalls())
            {
                CloudRenderPointDto PointTempStart = new CloudRenderPointDto();
                // Start points are divided by this class's exceptNum, while arc points below use
                // ShareMethods.exceptNum.
                float tempX = (float)tempWall.StartingPoint.ToVector2().x / exceptNum;
                float tempY = (float)tempWall.StartingPoint.ToVector2().y / exceptNum;

                PointTempStart.X = tempX;
                PointTempStart.Y = tempY;

                // A wall's start point is kept when it has no previous wall, when it is an arc
                // wall, or when it lies at least 5 unscaled units from the previous wall's start,
                // which filters near-duplicate corners. Example: starts 3 units apart are skipped
                // unless the wall is an arc.
                if (tempWall.GetLastWall() == null || tempWall.isArcWall || Vector2.Distance(tempWall.StartingPoint.ToVector2(), tempWall.GetLastWall().StartingPoint.ToVector2()) >= 5)
                {
                    cloudRender.Points.Add(PointTempStart);

                    if (tempWall.isArcWall)
                    {
                        if (tempWall.unityArcPoints.Count > 0)
                        {
                            // Only interior arc samples are added; index 0 and the last index are
                            // skipped, so an arc with 2 or fewer samples adds nothing beyond its
                            // start point.
                            for (int j = 1; j < tempWall.unityArcPoints.Count - 1; j++)
                            {
                                Vector3 vector = tempWall.unityArcPoints[j];
                                CloudRenderPointDto PointTemp = new CloudRenderPointDto();
                                PointTemp.X = vector.x / ShareMethods.exceptNum;
                                PointTemp.Y = vector.y / ShareMethods.exceptNum;

                                cloudRender.Points.Add(PointTemp);
                            }
                        }
                    }
                }
            }

            // Pruning runs only with more than 3 points, so a triangle or fewer is never reduced.
            if (cloudRender.Points.Count > 3)
            {
                List<CloudRenderPointDto> pointList = new List<CloudRenderPointDto>();
                for (int i = 0; i < cloudRender.Points.Count; i++)
                {
                    CloudRenderPointDto p1 = cloudRender.Points[i];
                    CloudRenderPointDto p2, p3;
                    // Neighbours wrap around the closed outline. Example with 4 points: i = 3 uses
                    // points 0 and 1, i = 2 uses points 3 and 0.
                    if (i == cloudRender.Points.Count - 1)
                    {
                        p2 = cloudRender.Points[0];
                        p3 = cloudRender.Points[1];
                    }
                    else if (i == cloudRender.Points.Count - 2)
                    {
                        p2 = cloudRender.Points[i + 1];
                        p3 = cloudRender.Points[0];
                    }
                    else
                    {
                        p2 = cloudRender.Points[i + 1];
                        p3 = cloudRender.Points[i + 2];
                    }
                    Vector2 v1 = new Vector2((float)p1.X, (float)p1.Y);
                    Vector2 v2 = new Vector2((float)p2.X, (float)p2.Y);
                    Vector2 v3 = new Vector2((float)p3.X, (float)p3.Y);

                    // Matches are collected first and removed after the scan so that removal does
                    // not shift the indices or neighbours still being tested.
                    if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(v2, v3, v1))
                    {
                        pointList.Add(p1);
                    }

                }
                if (pointList.Count > 0)
                {
                    // Each point is a distinct object, so Remove by reference deletes exactly the
                    // flagged entry.
                    for (int i = pointList.Count - 1; i >= 0; i--)
                    {
                        CloudRenderPointDto p1 = pointList[i];
                        cloudRender.Points.Remove(p1);
                    }
                }
            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultPointData_Accurate 2", false);
            // Fallback for rooms with no GaiaRoom; it appends to the same Points list.
            SetCloudRenderResultPointData(cloudRender, _room);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultPointData_Accurate end", false);
    }

    /// <summary>
    /// Builds points and triangles from the room's 3D floor mesh plus each live wall mesh; when the
    /// floor mesh exists but has no vertices or triangles it falls back to the room's stored
    /// points, and with no floor object it adds nothing.
    /// </summary>
    private void SetCloudRenderResultPointData(CloudRenderResult cloudRender, RoomDto _room)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultPointData start", false);

        // A null room returns before the end log line is written.
        if (_room == null)
        {
            return;
        }

        // Only the room that is currently clicked gets Create3DCeilAndFloor called, and that
        // happens before its floor object is looked up below.
        if (!string.IsNullOrEmpty(ShareMethods.currentClickRoomGUID))
        {
            if (ShareMethods.currentClickRoomGUID == _room.gUID)
            {
                Create3DCeilAndFloor(_room, true);
            }
        }

        GameObject _go = null;
        ShareMethods.GetRoom3DFloorByRoomGUID(_room.gUID, out _go);
        // Every check must pass before the mesh is read; a missing object or MeshFilter leads to
        // neither branch.
        if (_go != null && _go.GetComponent<MeshFilter>() != null && _go.GetComponent<MeshFilter>().mesh != null && _go.GetComponent<MeshFilter>().mesh.vertices.Length > 0 &&
            _go.GetComponent<MeshFilter>().mesh.triangles.Length > 0)
        {
            Mesh _mesh = _go.GetComponent<MeshFilter>().mesh;
            for (int i = 0; i < _mesh.vertices.Length; i++)
            {
                Vector3 _vector3 = _mesh.vertices[i];
                CloudRenderPointDto PointTemp = new CloudRenderPointDto();
                // Floor vertices map mesh x and z to point X and Y and are not divided by
                // exceptNum, unlike the room points in the fallback branch.
                PointTemp.X = _vector3.x;
                PointTemp.Y = _vector3.z;
                cloudRender.Points.Add(PointTemp);
            }
            // The triangle list is replaced on each call, so triangles from an earlier call are
            // discarded while Points keep accumulating.
            cloudRender.floorAndCeilMeshs = new List<CloudRenderFloorAndCeilMeshsDto>();
            int t = _mesh.triangles.Length;
            // Steps through whole index triples only; a trailing partial triple is ignored by the
            // i + 2 < t test.
            for (int i = 0; i + 2 < t; i += 3)
            {
                int indexA = _mesh.triangles[i];
                int indexB = _mesh.triangles[i + 1];
                int indexC = _mesh.triangles[i + 2];
                // Triangles whose indices fail the bound check against t are skipped.
                if (t > indexA && t > indexB && t > indexC)
                {
                    Vector2 v1 = new Vector2(_mesh.vertices[indexA].x, _mesh.vertices[indexA].z);
                    Vector2 v2 = new Vector2(_mesh.vertices[indexB].x, _mesh.vertices[indexB].z);
                    Vector2 v3 = new Vector2(_mesh.vertices[indexC].x, _mesh.vertices[indexC].z);

                    // Triangles whose three projected corners lie on one line per ThreePointInLine
                    // carry no area and are left out.
                    if (DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(v1, v2, v3))
                    {
                        continue;
                    }
                    else
                    {
                        CloudRenderFloorAndCeilMeshsDto _tempRenderFloor = new CloudRenderFloorAndCeilMeshsDto();
                        _tempRenderFloor.P1 = new CloudRenderPointDto();
                        _tempRenderFloor.P1.X = v1.x;
                        _tempRenderFloor.P1.Y = v1.y;
                        _tempRenderFloor.P2 = new CloudRenderPointDto();
                        _tempRenderFloor.P2.X = v2.x;
                        _tempRenderFloor.P2.Y = v2.y;
                        _tempRenderFloor.P3 = new CloudRenderPointDto();
                        _tempRenderFloor.P3.X = v3.x;
                        _tempRenderFloor.P3.Y = v3.y;
                        cloudRender.floorAndCeilMeshs.Add(_tempRenderFloor);
                    }
                }
            }



            // Wall triangles go into the same floorAndCeilMeshs list as the floor; walls that are
            // missing or have DeleteStatus 1 are skipped.
            foreach (string wallGUID in _room.WallGUIDList)
            {
                RoomWallDto _wall = ShareMethods.GetWallDataByGUID(wallGUID);
                if (_wall != null && _wall.DeleteStatus != 1)
                {
                    GameObject _go2 = ShareMethods.GetWallGObj(_wall);
                    if (_go2 != null && _go2.GetComponent<MeshFilter>() != null && _go2.GetComponent<MeshFilter>().mesh != null && _go2.GetComponent<MeshFilter>().mesh.vertices.Length > 0 &&
                        _go2.GetComponent<MeshFilter>().mesh.triangles.Length > 0)
                    {
                        Mesh _mesh2 = _go2.GetComponent<MeshFilter>().mesh;
                        int tt = _mesh2.triangles.Length;
                        for (int i = 0; i + 2 < tt; i += 3)
                        {
                            int indexA = _mesh2.triangles[i];
                            int indexB = _mesh2.triangles[i + 1];
                            int indexC = _mesh2.triangles[i + 2];
                            if (tt > indexA && tt > indexB && tt > indexC)
                            {
                                // Wall vertices are projected on x and y, not x and z as the floor
                                // is, and then divided by ShareMethods.exceptNum.
                                Vector2 v1 = new Vector2(_mesh2.vertices[indexA].x, _mesh2.vertices[indexA].y);
                                Vector2 v2 = new Vector2(_mesh2.vertices[indexB].x, _mesh2.vertices[indexB].y);
                                Vector2 v3 = new Vector2(_mesh2.vertices[indexC].x, _mesh2.vertices[indexC].y);

                                if (DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(v1, v2, v3))
                                {
                                    continue;
                                }
                                else
                                {
                                    CloudRenderFloorAndCeilMeshsDto _tempRenderFloor = new CloudRenderFloorAndCeilMeshsDto();
                                    _tempRenderFloor.P1 = new CloudRenderPointDto();
                                    _tempRenderFloor.P1.X = (double)v1.x / ShareMethods.exceptNum;
                                    _tempRenderFloor.P1.Y = (double)v1.y / ShareMethods.exceptNum;
                                    _tempRenderFloor.P2 = new CloudRenderPointDto();
                                    _tempRenderFloor.P2.X = (double)v2.x / ShareMethods.exceptNum;
                                    _tempRenderFloor.P2.Y = (double)v2.y / ShareMethods.exceptNum;
                                    _tempRenderFloor.P3 = new CloudRenderPointDto();
                                    _tempRenderFloor.P3.X = (double)v3.x / ShareMethods.exceptNum;
                                    _tempRenderFloor.P3.Y = (double)v3.y / ShareMethods.exceptNum;
                                    cloudRender.floorAndCeilMeshs.Add(_tempRenderFloor);
                                }
                            }
                        }

                    }
                }
            }

        }
        else if (_go != null && _go.GetComponent<MeshFilter>() != null && _go.GetComponent<MeshFilter>().mesh != null)
        {
            // Fallback outline built from the room's stored point GUIDs; deleted or unknown points
            // are skipped and no triangles are produced.
            foreach (string pointGUID in _room.PointGUIDList)
            {
                RoomPointDto _point = ShareMethods.GetPointDataByGUID(pointGUID);
                if (_point != null && _point.DeleteStatus != 1)
                {
                    CloudRenderPointDto PointTemp = new CloudRenderPointDto();
                    PointTemp.X = (double)_point.MyV2().x / ShareMethods.exceptNum;
                    PointTemp.Y = (double)_point.MyV2().y / ShareMethods.exceptNum;
                    cloudRender.Points.Add(PointTemp);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultPointData end", false);
    }

    /// <summary>
    /// Adds both sides of one wall through AddCloudRenderResultWall, then appends the four corner
    /// points of the wallmesh_a and wallmesh_b children in an order that depends on the room's
    /// winding and on whether this wall is the begin wall.
    /// </summary>
    private void addWallMeshPointToCloudrenderPoints(CloudRenderResult cloudRender, RoomDto _room, RoomWallDto _wall, bool isBeginPoint)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addWallMeshPointToCloudrenderPoints start", false);

        if (_wall == null)
        {
            return;
        }
        // Winding is computed before the wall object is checked, so it runs even when the method
        // later returns early.
        bool cockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(_wall, _room));
        GameObject _go = ShareMethods.getWallObjectByGUID(_wall.gUID);

        // A missing wall object returns before any points are added and before the end log line.
        if (_wall != null && _go != null)
        {
            AddCloudRenderResultWall(cloudRender, _room, _wall, _go, 1);
            AddCloudRenderResultWall(cloudRender, _room, _wall, _go, 2);
        }
        else
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addWallMeshPointToCloudrenderPoints 1", false);

        // Both named children must exist and carry WallMeshInfo with at least two points,
        // otherwise the reads below throw.
        GameObject wallMeshA = ShareMethods.GetSubGameObjectBySubName(_go, "wallmesh_a");
        GameObject wallMeshB = ShareMethods.GetSubGameObjectBySubName(_go, "wallmesh_b");
        WallMeshInfo wmiA = wallMeshA.GetComponent<WallMeshInfo>();
        WallMeshInfo wmiB = wallMeshB.GetComponent<WallMeshInfo>();

        // The B-side-first order is used when isBeginPoint and the winding agree. Example: begin
        // wall and clockwise, or neither, gives B1, B0, A1, A0; begin wall with counter-clockwise
        // winding goes to the else branch.
        if ((isBeginPoint & cockwise) || (!isBeginPoint && !cockwise))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addWallMeshPointToCloudrenderPoints 2", false);
            CloudRenderPointDto PointTempB1 = new CloudRenderPointDto();
            PointTempB1.X = wmiB.points[1].x;
            PointTempB1.Y = wmiB.points[1].z;
            cloudRender.Points.Add(PointTempB1);

            CloudRenderPointDto PointTempB2 = new CloudRenderPointDto();
            PointTempB2.X = wmiB.points[0].x;
            PointTempB2.Y = wmiB.points[0].z;
            cloudRender.Points.Add(PointTempB2);

            CloudRenderPointDto PointTempA1 = new CloudRenderPointDto();
            PointTempA1.X = wmiA.points[1].x;
            PointTempA1.Y = wmiA.points[1].z;
            cloudRender.Points.Add(PointTempA1);

            CloudRenderPointDto PointTempA2 = new CloudRenderPointDto();
            PointTempA2.X = wmiA.points[0].x;
            PointTempA2.Y = wmiA.points[0].z;
            cloudRender.Points.Add(PointTempA2);
            // The final argument tells AddCloudRenderResultFillWall which of the two point orders
            // was written.
            AddCloudRenderResultFillWall(cloudRender, wmiA, wmiB, 1);
        }
        else
        {
            // Reverse of the branch above: A1, A0, B1, B0 followed by fill type 2; each point
            // again uses the x and z of WallMeshInfo.points.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addWallMeshPointToCloudrenderPoints 3", false);
            wmiB = wallMeshB.GetComponent<WallMeshInfo>();
            wmiA = wallMeshA.GetComponent<WallMeshInfo>();

            CloudRenderPointDto PointTempA1 = new CloudRenderPointDto();
            PointTempA1.X = wmiA.points[1].x;
            PointTempA1.Y = wmiA.points[1].z;
            cloudRender.Points.Add(PointTempA1);

            CloudRenderPointDto PointTempA2 = new CloudRenderPointDto();
            PointTempA2.X = wmiA.points[0].x;
            PointTempA2.Y = wmiA.points[0].z;
            cloudRender.Points.Add(PointTempA2);

            CloudRenderPointDto PointTempB1 = new CloudRenderPointDto();
            PointTempB1.X = wmiB.points[1].x;
            PointTempB1.Y = wmiB.points[1].z;
            cloudRender.Points.Add(PointTempB1);

            CloudRenderPointDto PointTempB2 = new CloudRenderPointDto();
            PointTempB2.X = wmiB.points[0].x;
            PointTempB2.Y = wmiB.points[0].z;
            cloudRender.Points.Add(PointTempB2);
            AddCloudRenderResultFillWall(cloudRender, wmiA, wmiB, 2);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addWallMeshPointToCloudrenderPoints end", false);
    }

    /// <summary>
    /// Chooses which side of a wall faces the given room and returns that side's WallMeshInfo and
    /// texture product id; side A is checked first, so if both sides name the same room, side A
    /// wins.
    /// </summary>
    private void GetWallMeshInfoAndTiJiaoXianDingXianData(RoomDto _meshARoom, RoomDto _meshBRoom, RoomDto _room, RoomWallDto _roomWall, CloudRenderWallDto _cloudW, GameObject otherWallMeshA, GameObject otherWallMeshB, out WallMeshInfo wmi, out long TextureProductID, out bool isMeshA)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GetWallMeshInfoAndTiJiaoXianDingXianData start", false);
        // Defaults returned when neither side matches: no mesh info, texture id 0 and isMeshA
        // true.
        wmi = null;
        TextureProductID = 0;
        isMeshA = true;
        if (_roomWall != null && _meshARoom != null && _room != null && _meshARoom.gUID == _room.gUID && otherWallMeshA != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("GetWallMeshInfoAndTiJiaoXianDingXianData 1", false);
            isMeshA = true;
            wmi = otherWallMeshA.GetComponent<WallMeshInfo>();

            // The texture id is kept only when it parses to a positive number; a non-numeric
            // string makes long.Parse throw rather than fall back to 0.
            if (_roomWall != null && !string.IsNullOrEmpty(_roomWall.WallmeshATextureID) && long.Parse(_roomWall.WallmeshATextureID) > 0)
            {
                TextureProductID = long.Parse(_roomWall.WallmeshATextureID);
            }
        }
        else if (_roomWall != null && _meshBRoom != null && _room != null && _meshBRoom.gUID == _room.gUID && otherWallMeshB != null)
        {
            // Side B is chosen only when side A did not match, and its texture id follows the same
            // positive-only rule.
            ShareMethods.shareMethods.AddLogStrMessage("GetWallMeshInfoAndTiJiaoXianDingXianData 2", false);
            isMeshA = false;
            wmi = otherWallMeshB.GetComponent<WallMeshInfo>();
            if (_roomWall != null && !string.IsNullOrEmpty(_roomWall.WallmeshBTextureID) && long.Parse(_roomWall.WallmeshBTextureID) > 0)
            {
                TextureProductID = long.Parse(_roomWall.WallmeshBTextureID);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetWallMeshInfoAndTiJiaoXianDingXianData end", false);
    }

    /// <summary>
    /// Converts each live door or window on the wall into a CloudRenderProductDto appended to
    /// wallDoorList, reading its transform while it is briefly unparented and restoring the parent
    /// and local scale afterwards.
    /// </summary>
    private void GetWallDoorList(RoomWallDto _roomWall, List<CloudRenderProductDto> wallDoorList, RoomDto _room)
    {

        if (_roomWall != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("GetWallDoorList start", false);
            // Entries that are null or have DeleteStatus 1 are skipped, and so is any entry with
            // no 3D object.
            foreach (RoomWallDoorDto _rwD in _roomWall.WallDoorList)
            {
                if (_rwD != null && _rwD.DeleteStatus != 1)
                {
                    GameObject winDoor3DGO = ShareMethods.GetWinAndDoor3DGObj(_rwD.gUID, _roomWall.gUID);
                    if (winDoor3DGO == null) continue;
                    Vector3 originalScale = Vector3.zero;
                    // Default models are found again by the name gUID + "_3D"; GameObject.Find
                    // returns only active objects, so an inactive one yields null and is not
                    // added.
                    if (_rwD.isGaiaDefault)
                    {
                        winDoor3DGO = GameObject.Find(_rwD.gUID + "_3D");
                    }
                    GameObject tempParentGo = null;
                    // Detaching makes the local position, rotation and scale read below equal
                    // world values; originalScale stays zero when there is no parent.
                    if (winDoor3DGO != null && winDoor3DGO.transform.parent != null)
                    {
                        tempParentGo = winDoor3DGO.transform.parent.gameObject;
                        originalScale = winDoor3DGO.transform.localScale;
                        winDoor3DGO.transform.parent = null;
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("GetWallDoorList start 1", false);
                    CloudRenderProductDto _tempRenderDoor = new CloudRenderProductDto();
                    _tempRenderDoor.gUID = _rwD.gUID;
                    _tempRenderDoor.isMiniVersion = _rwD.isMiniVersion;
                    // 0 keeps the hole model. It becomes 1 for a short parent, for an inactive
                    // object in HomeMode, or for a GUID already recorded in
                    // addedRenderDoorWinHole.
                    _tempRenderDoor.hideDoorWinHoleModel = 0;
                    if (tempParentGo != null)
                    {
                        if (tempParentGo.transform.localScale.y < 0.9f)
                        {//门高度原因，需要屏蔽
                            _tempRenderDoor.hideDoorWinHoleModel = 1;
                        }
                    }
                    if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode && winDoor3DGO != null && !winDoor3DGO.activeSelf)
                    {
                        _tempRenderDoor.hideDoorWinHoleModel = 1;
                    }
                    // Non-default doors must carry a numeric doorProductID or long.Parse throws.
                    if (!_rwD.isGaiaDefault)
                    {
                        _tempRenderDoor.ProductID = long.Parse(_rwD.doorProductID);
                    }
                    else
                    {
                        _tempRenderDoor.ProductID = 0;
                    }
                    if (!string.IsNullOrEmpty(_rwD.originalSize))
                    {
                        // originalSize holds three underscore-separated numbers, each reduced by
                        // 2. Example: "900_120_2100" gives Length 898, Width 118, Height 2098;
                        // fewer than three parts makes the indexing throw.
                        _tempRenderDoor.Length = double.Parse(_rwD.originalSize.Split(new char[] { '_' })[0]) - 2;
                        _tempRenderDoor.Width = double.Parse(_rwD.originalSize.Split(new char[] { '_' })[1]) - 2;
                        _tempRenderDoor.Height = double.Parse(_rwD.originalSize.Split(new char[] { '_' })[2]) - 2;
                    }
                    // Only an object that still exists after the re-lookup produces an entry; the
                    // others are skipped but still have their parent restored below.
                    if (winDoor3DGO != null)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("GetWallDoorList start 2", false);
                        _tempRenderDoor.Scale = new CloudRenderScale();
                        // Product lookup uses doorProductID even for default models, and its
                        // isMiniVersion overrides the door's own flag when the two differ.
                        Products _p = CSencesController.Instance.fnGetProducts(_rwD.doorProductID);
                        if (_p.isMiniVersion != _tempRenderDoor.isMiniVersion)
                        {
                            _tempRenderDoor.isMiniVersion = _p.isMiniVersion;
                        }

                        _tempRenderDoor.Scale.X = winDoor3DGO.transform.localScale.x;
                        // For products in category 7305 the Z scale is made to share the sign of
                        // the X scale. Example: x = -1, z = 1 gives Z = -1, while both negative
                        // keep z; an x of 0 also takes the negated z.
                        if (_p.CategoryID == 7305)
                        {
                            if (winDoor3DGO.transform.localScale.x > 0 && winDoor3DGO.transform.localScale.z > 0)
                            {
                                _tempRenderDoor.Scale.Z = winDoor3DGO.transform.localScale.z;
                            }
                            else if (winDoor3DGO.transform.localScale.x < 0 && winDoor3DGO.transform.localScale.z < 0)
                            {
                                _tempRenderDoor.Scale.Z = winDoor3DGO.transform.localScale.z;
                            }
                            else
                            {
                                _tempRenderDoor.Scale.Z = -winDoor3DGO.transform.localScale.z;
                            }
                        }
                        else
                        {
                            _tempRenderDoor.Scale.Z = winDoor3DGO.transform.localScale.z;
                        }
                        // Y comes from the scale saved before detaching, so it is 0 for an object
                        // that had no parent.
                        _tempRenderDoor.Scale.Y = originalScale.y;
                        // The first child that is not one of the four helper objects overrides all
                        // three scale values, so the object's own scale only remains when no such
                        // child exists.
                        for (int i = 0; i < winDoor3DGO.transform.childCount; i++)
                        {
                            GameObject _tem = winDoor3DGO.transform.GetChild(i).gameObject;
                            if (_tem.name != "GetMeshPar" &&
                                _tem.name != "MaskBorder" &&
                                _tem.name != "_face1Parent" &&
                                _tem.name != "_face2Parent")
                            {
                                _tempRenderDoor.Scale.X = _tem.transform.localScale.x;
                                _tempRenderDoor.Scale.Y = _tem.transform.localScale.y;
                                _tempRenderDoor.Scale.Z = _tem.transform.localScale.z;
                                break;
                            }
                        }


                        // Read while detached, so these are world position and rotation.
                        _tempRenderDoor.Coordinate = new CloudRenderPointDto();
                        _tempRenderDoor.Coordinate.X = winDoor3DGO.transform.localPosition.x;
                        _tempRenderDoor.Coordinate.Y = winDoor3DGO.transform.localPosition.y;
                        _tempRenderDoor.Coordinate.Z = winDoor3DGO.transform.localPosition.z;
                        _tempRenderDoor.RotateAngle = new CloudRenderRotateAngle();
                        _tempRenderDoor.RotateAngle.X = winDoor3DGO.transform.localRotation.eulerAngles.x;
                        _tempRenderDoor.RotateAngle.Y = winDoor3DGO.transform.localRotation.eulerAngles.y;
                        _tempRenderDoor.RotateAngle.Z = winDoor3DGO.transform.localRotation.eulerAngles.z;
                        // Default models are sent with texture 0 and marked as default model type
                        // 1; other products look up their texture by product id.
                        if (_rwD.isGaiaDefault)
                        {
                            _tempRenderDoor.TextureID = 0;
                            _tempRenderDoor.isDefModel = 1;
                            _tempRenderDoor.defModelType = 1;
                        }
                        else
                        {
                            _tempRenderDoor.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(_rwD.doorProductID);
                        }
                        ShareMethods.shareMethods.AddLogStrMessage("GetWallDoorList start 3", false);
                        // Adds 180 to the Y angle without wrapping. Example: 90 becomes 270 and
                        // 270 becomes 450.
                        _tempRenderDoor.RotateAngle.Y = _tempRenderDoor.RotateAngle.Y + 180;


                        //添加小模型的组成材质
                        if (_rwD.miniModelChangeMat != null && _rwD.miniModelChangeMat.Count > 0)
                        {
                            // The list is created only when there is at least one material entry,
                            // and only entries with a sub-material name and a non-zero library id
                            // are copied.
                            if (_tempRenderDoor.miniModelChangeMat == null)
                                _tempRenderDoor.miniModelChangeMat = new List<CloudRenderMiniModelChangeMat>();
                            foreach (RoomProductMiniModelChangeMat _m in _rwD.miniModelChangeMat)
                            {
                                if (_m != null && !string.IsNullOrEmpty(_m.subModelMatName) && _m.matLibraryID != 0)
                                {
                                    CloudRenderMiniModelChangeMat _t = new CloudRenderMiniModelChangeMat();
                                    _t.subModelMatName = _m.subModelMatName;
                                    _t.matLibraryID = _m.matLibraryID;
                                    _t.Width = _m.sizeWidth;
                                    _t.Height = _m.sizeHeight;
                                    _t.defWidth = _m.deffaultSizeWidth;
                                    _t.defHeight = _m.deffaultSizeHeight;
                                    _t.TextureUVRotate = _m.TexAngle;
                                    _t.TextureUVXOffset = _m.texOffsetX;
                                    _t.TextureUVYOffset = _m.texOffsetY;
                                    _tempRenderDoor.miniModelChangeMat.Add(_t);
                                }
                            }
                        }


                        // Both branches treat the GUID the same way: the first time it is seen
                        // across calls it is recorded and keeps its hole model, and any later
                        // entry with that GUID is sent with hideDoorWinHoleModel = 1.
                        if (_rwD.isGaiaDefault)
                        {
                            if (addedRenderDoorWinHole.Contains(_rwD.gUID))
                            {
                                _tempRenderDoor.hideDoorWinHoleModel = 1;
                            }
                            else
                            {
                                addedRenderDoorWinHole.Add(_rwD.gUID);
                            }
                        }
                        else
                        {
                            if (addedRenderDoorWinHole.Contains(_rwD.gUID))
                            {
                                _tempRenderDoor.hideDoorWinHoleModel = 1;
                            }
                            else
                            {
                                addedRenderDoorWinHole.Add(_rwD.gUID);
                            }
                        }

                        ShareMethods.shareMethods.AddLogStrMessage("GetWallDoorList start 4", false);
                        wallDoorList.Add(_tempRenderDoor);
                    }
                    // Reassigning the parent keeps the world transform, so the local scale is set
                    // back explicitly to the value saved before detaching.
                    if (tempParentGo != null)
                    {
                        winDoor3DGO.transform.parent = tempParentGo.transform;
                        winDoor3DGO.transform.localScale = originalScale;
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("GetWallDoorList end", false);
        }

    }
}
