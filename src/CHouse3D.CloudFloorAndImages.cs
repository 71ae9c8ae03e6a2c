/*
 * Builds the cloud render description of a room and lets the user draw BoDaXian outlines point by
 * point. The BoDaXian export, the floor and ceiling export and the custom image export each read
 * saved room DTOs together with the live scene objects under GlobalObject.boDaXianParent. They
 * then fill a CloudRenderResult, and any stored custom image can override the texture chosen from
 * the DTO. Drawing keeps its progress in the class's boDaXianPointList and boDaXianWallList,
 * adding one point per call. Once there are more than two points, a click near the first point
 * turns the list into a closed BoDaXianDto attached to the current room.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;

public partial class CHouse3D : MonoBehaviour {

/******************************************************************************************************************波打线相关***************************************************************************************************************/

    private void SetCloudRenderResultBoDaXianData(CloudRenderResult cloudRender, RoomDto _room) {
        // A null room leaves cloudRender.BoDaXians untouched; otherwise the list is always
        // replaced, even if nothing passes the filters below.
        if (_room == null) {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianData start ");
        cloudRender.BoDaXians = new List<CloudRenderBoDaXianDto>();
        foreach (BoDaXianDto boDaXian in _room.BoDaXianList ?? new List<BoDaXianDto>()) {
            // Skips entries with DeleteStatus 1, and entries whose RoomGUID differs from the room
            // they are listed under.
            if (boDaXian != null && boDaXian.DeleteStatus != 1 && boDaXian.RoomGUID == _room.gUID) {
                // A single NaN coordinate in any segment clears this flag, and then the whole
                // BoDaXian is left out of the result at the end.
                bool isPointValid = true;
                CloudRenderBoDaXianDto newBoDaXian = new CloudRenderBoDaXianDto();
                newBoDaXian.Lines = new List<CloudRenderBoDaXianLineDto>();
                foreach (BoDaXianWallDto wall in boDaXian.BoDaXianWalls) {
                    if (wall != null && wall.DeleteStatus != 1) {
                        CloudRenderBoDaXianLineDto newLine = new CloudRenderBoDaXianLineDto();
                        newLine.Points = new List<CloudRenderPointDto>();
                        // Each segment's scene object is found by its wall GUID; segments with no
                        // object or no MeshFilter are skipped without clearing isPointValid.
                        GameObject wallObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, wall.GUID);
                        if (wallObj != null && wallObj.GetComponent<MeshFilter>() != null) {
                            // Vertices are taken in mesh space, and the height comes from the
                            // object's localPosition.y, since the strip mesh lies flat at y = 0.
                            foreach (Vector3 vect in wallObj.GetComponent<MeshFilter>().mesh.vertices) {
                                CloudRenderPointDto tempPoint = new CloudRenderPointDto();
                                tempPoint.X = vect.x;
                                tempPoint.Y = vect.z;
                                tempPoint.Z = wallObj.transform.localPosition.y;
                                if (double.IsNaN(tempPoint.X) || double.IsNaN(tempPoint.Y) || double.IsNaN(tempPoint.Z)) {
                                    isPointValid = false;
                                }
                                newLine.Points.Add(tempPoint);
                            }
                            // The segment joins the output only when both endpoint GUIDs resolve
                            // inside this BoDaXian. Its points are collected above either way, but
                            // they are discarded if it does not join.
                            BoDaXianPointDto beginPoint = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(wall.BeginPointGUID, boDaXian);
                            BoDaXianPointDto endPoint = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(wall.EndPointGUID, boDaXian);
                            if (beginPoint != null && endPoint != null) {
                                // DTO coordinates are divided by exceptNum to reach scene units,
                                // so Length is a scene-space distance between the two endpoints.
                                Vector2 v1 = new Vector2((float)beginPoint.X / ShareMethods.exceptNum, (float)beginPoint.Y / ShareMethods.exceptNum);
                                Vector2 v2 = new Vector2((float)endPoint.X / ShareMethods.exceptNum, (float)endPoint.Y / ShareMethods.exceptNum);
                                newLine.Length = Vector2.Distance(v1, v2);
                                // Width goes through the same exceptNum and furnitureScale
                                // divisions that CreateBoDaXianDto uses when it sizes the corner
                                // preview.
                                newLine.Width = boDaXian.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                                newBoDaXian.Lines.Add(newLine);
                            }
                        }
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianData 2 ");
                if (boDaXian.BoDaXianTex != null) {
                    newBoDaXian.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(boDaXian.BoDaXianTex.ProductID);
                }
                // Corner pieces, floor points and the inner floor texture are exported only when
                // the outline has at least one point; otherwise the whole block, including the
                // final add, is skipped.
                if (boDaXian.BoDaXianPoints != null && boDaXian.BoDaXianPoints.Count != 0) {
                    newBoDaXian.ZhuanJiaos = new List<CloudRenderBoDaXianZhuanJiaoDto>();
                    newBoDaXian.FloorPoints = new List<CloudRenderPointDto>();
                    // The bounding box is seeded from the first point and stays in raw DTO units.
                    // For example, points (0,0), (300,0) and (300,200) give FloorLength 300 and
                    // FloorWidth 200.
                    float minX = (float)boDaXian.BoDaXianPoints[0].X;
                    float minY = (float)boDaXian.BoDaXianPoints[0].Y;
                    float maxX = (float)boDaXian.BoDaXianPoints[0].X;
                    float maxY = (float)boDaXian.BoDaXianPoints[0].Y;
                    // Looks up the BoDaXian's own scene object once; its height is reused as Z for
                    // every floor point.
                    GameObject boDaXianObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDaXian.GUID);
                    foreach (BoDaXianPointDto bodaxianPoint in boDaXian.BoDaXianPoints) {
                        if (bodaxianPoint != null) {
                            // A point without a scene corner object still adds a floor point and
                            // widens the bounding box; it only adds no corner entry.
                            GameObject cornerObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, bodaxianPoint.GUID);
                            if (cornerObj != null) {
                                CloudRenderBoDaXianZhuanJiaoDto newZhuanJiao = new CloudRenderBoDaXianZhuanJiaoDto();
                                newZhuanJiao.CenterPoint = new CloudRenderPointDto();
                                newZhuanJiao.CenterPoint.X = cornerObj.transform.localPosition.x;
                                newZhuanJiao.CenterPoint.Y = cornerObj.transform.localPosition.z;
                                newZhuanJiao.CenterPoint.Z = cornerObj.transform.localPosition.y;
                                // Scene x and z scale map to ScaleX and ScaleY, the same axis swap
                                // used for positions.
                                newZhuanJiao.ScaleX = cornerObj.transform.localScale.x;
                                newZhuanJiao.ScaleY = cornerObj.transform.localScale.z;
                                // The corner piece is turned about the vertical axis only.
                                newZhuanJiao.Angle = cornerObj.transform.localRotation.eulerAngles.y;
                                newBoDaXian.ZhuanJiaos.Add(newZhuanJiao);
                            }
                            CloudRenderPointDto tempPoint = new CloudRenderPointDto();
                            // Unlike the corner centre, floor points come from the DTO divided by
                            // exceptNum, not from a scene transform.
                            tempPoint.X = (double)(bodaxianPoint.X / ShareMethods.exceptNum);
                            tempPoint.Y = (double)(bodaxianPoint.Y / ShareMethods.exceptNum);
                            tempPoint.Z = boDaXianObj.transform.localPosition.y;
                            newBoDaXian.FloorPoints.Add(tempPoint);
                            if (minX > (float)bodaxianPoint.X) {
                                minX = (float)bodaxianPoint.X;
                            }
                            if (minY > (float)bodaxianPoint.Y) {
                                minY = (float)bodaxianPoint.Y;
                            }
                            if (maxX < (float)bodaxianPoint.X) {
                                maxX = (float)bodaxianPoint.X;
                            }
                            if (maxY < (float)bodaxianPoint.Y) {
                                maxY = (float)bodaxianPoint.Y;
                            }
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianData ");
                    newBoDaXian.FloorLength = maxX - minX;
                    newBoDaXian.FloorWidth = maxY - minY;
                    // A non-empty floor product ID gives the inner texture that product's texture
                    // ID. Otherwise the default floor texture for this BoDaXian is used, and
                    // FloorTex is still read for size, rotation and offset.
                    if (boDaXian.FloorTex != null && boDaXian.FloorTex.ProductID != null && boDaXian.FloorTex.ProductID.Length > 0) {
                        newBoDaXian.InnerProductTextureID = CSencesController.Instance.fnGetTextureIDByProductID(boDaXian.FloorTex.ProductID);
                        double width = 0;
                        double height = 0;
                        double rotation = 0;
                        double x = 0;
                        double y = 0;
                        GetTexDtoData(boDaXian.FloorTex, out width, out height, out rotation, out x, out y);
                        newBoDaXian.FloorTextureLength = width;
                        newBoDaXian.FloorTextureWidth = height;
                        newBoDaXian.FloorUVRotate = rotation;
                        newBoDaXian.FloorUVX = x;
                        newBoDaXian.FloorUVY = y;
                    } else {
                        newBoDaXian.InnerProductTextureID = ChangeFloorMaterial.getDefaultFloorTextureID(boDaXian);

                        double width = 0;
                        double height = 0;
                        double rotation = 0;
                        double x = 0;
                        double y = 0;
                        GetTexDtoData(boDaXian.FloorTex, out width, out height, out rotation, out x, out y);
                        newBoDaXian.FloorTextureLength = width;
                        newBoDaXian.FloorTextureWidth = height;
                        newBoDaXian.FloorUVRotate = rotation;
                        newBoDaXian.FloorUVX = x;
                        newBoDaXian.FloorUVY = y;
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianData ");
                    // Stored custom images can override the inner floor. Each one that is not in
                    // State 1 is checked; its category must be "bodaxianfenqu", compared in lower
                    // case, and its WallGUID must contain this BoDaXian's GUID.
                    foreach (HouseUsedCustomImage cusImg in ShareMethods.currentProgramData.HouseUsedCustomImage) {
                        if (cusImg != null && cusImg.State != 1) {
                            if (cusImg.BelongCategory.ToLower() == "bodaxianfenqu" && cusImg.WallGUID.ToLower().Contains(boDaXian.GUID.ToLower())) {
                                // A JuZhong image goes out as a separately placed image in
                                // cloudRender.CustomizedImages and leaves the inner texture
                                // untouched.
                                if (cusImg.ShowType == CustomImageType.JuZhong) {
                                    AddCustomImageToCloud(cloudRender, cusImg);
                                } else {
                                    // Any other show type replaces the product texture with the
                                    // user image. The texture ID is zeroed, and the image's own
                                    // Width and Height become the texture size. If several images
                                    // match, the last one wins.
                                    newBoDaXian.InnerProductTextureID = 0;
                                    UserCustomImage apiCusImg = CSencesController.Instance.fnGetUserCustomImageLocal(cusImg.ImageGUID);
                                    // int.Parse throws on an ID that is not a number or does not
                                    // fit in an int.
                                    newBoDaXian.InnerCustomizedImageID = int.Parse(apiCusImg.ID);
                                    newBoDaXian.FloorTextureLength = cusImg.Width;
                                    newBoDaXian.FloorTextureWidth = cusImg.Height;
                                    // PingPu maps to ImageType 1 and ZhengPu to 0; any other type
                                    // keeps the previous ImageType.
                                    if (cusImg.ShowType == CustomImageType.PingPu) {
                                        newBoDaXian.ImageType = 1;
                                    } else if (cusImg.ShowType == CustomImageType.ZhengPu) {
                                        newBoDaXian.ImageType = 0;
                                    }
                                }
                            }
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianData");
                    if (isPointValid) {
                        cloudRender.BoDaXians.Add(newBoDaXian);
                    }
                } 
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianDataend");
    }

/**************************************************************************************************************** 输出云数据的延伸方法 *******************************************************************/

    private void SetCloudRenderResultCeilAndFloorData(CloudRenderResult cloudRender, RoomDto _room) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCeilAndFloorData start");

        // The ceiling ID defaults to 0. It is replaced only when ceilingTextureID parses to a
        // positive long, and a non-numeric string makes long.Parse throw.
        cloudRender.CeilingTextureID = 0; 
        if (_room.ceilingTextureID != null && _room.ceilingTextureID.Length > 0 && long.Parse(_room.ceilingTextureID) > 0) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCeilAndFloorData 1");
            cloudRender.CeilingTextureID = CSencesController.Instance.fnGetTextureIDByProductID(_room.ceilingTextureID);
            // A 16 x 16 ceiling texture size is assumed, unless CeilingTex supplies one. Its width
            // and height are truncated to int, and its rotation and offsets are not exported.
            cloudRender.CeilingTextureWidth = 16;
            cloudRender.CeilingTextureHeight = 16;
            if (_room.CeilingTex != null) {
                double width = 0;
                double height = 0;
                double rotation = 0;
                double x = 0;
                double y = 0;
                GetTexDtoData(_room.CeilingTex, out width, out height, out rotation, out x, out y);
                cloudRender.CeilingTextureWidth = (int)width;
                cloudRender.CeilingTextureHeight = (int)height;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCeilAndFloorData 2");
        // With no positive floor product ID, the room's default floor texture is used instead. In
        // both branches FloorTex, if present, sets size, rotation and offset.
        cloudRender.FloorTextureID = longZeroNum;
        if (!string.IsNullOrEmpty(_room.floorTextureID) && long.Parse(_room.floorTextureID) > 0) {
            cloudRender.FloorTextureID = CSencesController.Instance.fnGetTextureIDByProductID(_room.floorTextureID);

            if (_room.FloorTex != null) {
                double width = 0;
                double height = 0;
                double rotation = 0;
                double x = 0;
                double y = 0;
                GetTexDtoData(_room.FloorTex, out width, out height, out rotation, out x, out y);
                cloudRender.FloorTextureWidth = (int)width;
                cloudRender.FloorTextureHeight = (int)height;
                cloudRender.FloorTextureRotate = rotation;
                cloudRender.FloorTextureXOffset = x;
                cloudRender.FloorTextureYOffset = y;
            }
        } else {
            cloudRender.FloorTextureID = ChangeFloorMaterial.getDefaultFloorTextureID(_room);

            if (_room.FloorTex != null) {
                double width = 0;
                double height = 0;
                double rotation = 0;
                double x = 0;
                double y = 0;
                GetTexDtoData(_room.FloorTex, out width, out height, out rotation, out x, out y);
                cloudRender.FloorTextureWidth = (int)width;
                cloudRender.FloorTextureHeight = (int)height;
                cloudRender.FloorTextureRotate = rotation;
                cloudRender.FloorTextureXOffset = x;
                cloudRender.FloorTextureYOffset = y;
            }
        } 
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCeilAndFloorData 3");
        // Matching is case-insensitive on both category and GUID. WallGUID only has to contain the
        // room GUID, so a WallGUID naming several rooms matches each of them.
        foreach (HouseUsedCustomImage cusImg in ShareMethods.currentProgramData.HouseUsedCustomImage) {
            if (cusImg != null && cusImg.State != 1) {
                if (cusImg.BelongCategory.ToLower() == "floor" && cusImg.WallGUID.ToLower().Contains(_room.gUID.ToLower())) {
                    // As with BoDaXians, a JuZhong image is added as a placed image and leaves the
                    // texture fields alone.
                    if (cusImg.ShowType == CustomImageType.JuZhong) {
                        AddCustomImageToCloud(cloudRender, cusImg);
                    } else {
                        // A tiled custom image clears the product texture ID. Its own width and
                        // height, truncated to int for the floor, become the texture size.
                        cloudRender.FloorTextureID = longZeroNum;
                        UserCustomImage apiCusImg = CSencesController.Instance.fnGetUserCustomImageLocal(cusImg.ImageGUID);
                        cloudRender.FloorTextureCustomizedImageID = long.Parse(apiCusImg.ID);
                        cloudRender.FloorTextureWidth = (int)cusImg.Width;
                        cloudRender.FloorTextureHeight = (int)cusImg.Height;
                        if (cusImg.ShowType == CustomImageType.PingPu) {
                            // PingPu gives display type 1 and ZhengPu gives 0; other types keep
                            // the earlier value.
                            cloudRender.FloorCustomImageDisplayType = 1;
                        } else if (cusImg.ShowType == CustomImageType.ZhengPu) {
                            cloudRender.FloorCustomImageDisplayType = 0;
                        }
                    }
                } else if (cusImg.BelongCategory.ToLower() == "celling" && cusImg.WallGUID.ToLower().Contains(_room.gUID.ToLower())) {
                    if (cusImg.ShowType == CustomImageType.JuZhong) {
                        AddCustomImageToCloud(cloudRender, cusImg);
                    } else {
                        cloudRender.CeilingTextureID = longZeroNum;
                        UserCustomImage apiCusImg = CSencesController.Instance.fnGetUserCustomImageLocal(cusImg.ImageGUID);
                        cloudRender.CeilingTextureCustomizedImageID = long.Parse(apiCusImg.ID);
                        cloudRender.CeilingTextureWidth = cusImg.Width;
                        cloudRender.CeilingTextureHeight = cusImg.Height;
                        if (cusImg.ShowType == CustomImageType.PingPu) {
                            cloudRender.CeilingCustomizedImageDisplayType = 1;
                        } else if (cusImg.ShowType == CustomImageType.ZhengPu) {
                            cloudRender.CeilingCustomizedImageDisplayType = 0;
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCeilAndFloorData end");
    }

    /// <summary>
    /// 添加自定义图片到云数据
    /// </summary>
    /// <param name="cloudRender"></param>
    /// <param name="_cusImg"></param>
    private void AddCustomImageToCloud(CloudRenderResult cloudRender, HouseUsedCustomImage _cusImg) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCustomImageToCloud start");
        bool isOK = false;
        CloudRenderCustomImageDto cloudCusImg = new CloudRenderCustomImageDto();
        // The image's scene object is looked up by its gUID through GameObject.Find, so a missing
        // or inactive object leaves CusImg null.
        GameObject CusImg = GameObject.Find(_cusImg.gUID);
        GameObject roomObj = null;
        if (CusImg != null) {
            // Detaching from the parent makes localPosition and localRotation equal world values
            // for the export below. The object is re-parented after export, whatever branch runs.
            if (CusImg.transform.parent != null) {
                roomObj = CusImg.transform.parent.gameObject;
                CusImg.transform.parent = null;
            }
        }
        UserCustomImage apiCusImg = CSencesController.Instance.fnGetUserCustomImageLocal(_cusImg.ImageGUID);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCustomImageToCloud 1");
        // The image is exported only for a non-null, non-zero user image ID; a non-numeric ID
        // throws in long.Parse.
        if (apiCusImg.ID != null && long.Parse(apiCusImg.ID) != 0) {
            cloudCusImg.CustomizedImageID = long.Parse(apiCusImg.ID);
            cloudCusImg.Length = _cusImg.Width;
            cloudCusImg.Height = _cusImg.Height;
            if (CusImg != null) {
                cloudCusImg.points = new List<CloudRenderPointDto>();
                MeshFilter mesh = CusImg.GetComponent<MeshFilter>();
                // Only the first four vertices are exported, with y and z swapped back into the
                // X/Y/Z order used elsewhere. A mesh with fewer than four leaves isOK false, and
                // the image is not added.
                if (mesh.mesh.vertices.Length >= 4) {
                    isOK = true;
                    for (int j = 0; j < 4; j++) {
                        Vector3 vec = mesh.mesh.vertices[j];
                        CloudRenderPointDto point = new CloudRenderPointDto();
                        point.X = vec.x;
                        point.Y = vec.z;
                        point.Z = vec.y;
                        cloudCusImg.points.Add(point);
                    }
                }
                // Position and Euler rotation are written in scene axis order without the swap,
                // and they are world values because of the detach above.
                cloudCusImg.Point = new CloudRenderPointDto();
                cloudCusImg.Point.X = CusImg.transform.localPosition.x;
                cloudCusImg.Point.Y = CusImg.transform.localPosition.y;
                cloudCusImg.Point.Z = CusImg.transform.localPosition.z;
                cloudCusImg.RotateAngle = new CloudRenderRotateAngle();
                cloudCusImg.RotateAngle.X = CusImg.transform.localRotation.eulerAngles.x;
                cloudCusImg.RotateAngle.Y = CusImg.transform.localRotation.eulerAngles.y;
                cloudCusImg.RotateAngle.Z = CusImg.transform.localRotation.eulerAngles.z;
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCustomImageToCloud 2");
            // UVRotate is 1 when the wall mesh name contains a lower-case "b" after lowering, and
            // -1 otherwise.
            if (_cusImg.WallMeshName.ToLower().Contains("b")) {
                cloudCusImg.UVRotate = 1;
            } else {
                cloudCusImg.UVRotate = -1;
            }
            // ShowType is fixed at 2 for every placed image.
            cloudCusImg.ShowType = 2;
            // The list is created even when this image is then rejected, so callers can find an
            // empty list instead of null.
            if (cloudRender.CustomizedImages == null) {
                cloudRender.CustomizedImages = new List<CloudRenderCustomImageDto>();
            }
            if (isOK) {
                cloudRender.CustomizedImages.Add(cloudCusImg);
            }
        }
        // Restores the original parent, undoing the detach above; objects that had no parent stay
        // unparented.
        if (roomObj != null) {
            CusImg.transform.parent = roomObj.transform;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCustomImageToCloud end");
    }

    /// <summary>
    /// Only the exact string "show" switches debug mode on; no input here switches it off.
    /// </summary>
    public void GetModelMeshCountList(string str) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetModelMeshCountList");
        if (str == "show") {
            ShareMethods.shareMethods.isDebugModel = true;
        }
    }

    public void ShowModelMeshList() {
      
    }

    /// <summary>
    /// Handles one click while drawing a BoDaXian. It snaps the point to the axes, then either
    /// rejects it, closes the outline, or appends it with a preview corner and segment. vec uses
    /// scene x and z, in the same units as the stored points.
    /// </summary>
    private void CreateBoDaXianDto(Vector3 vec,bool isUI)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianDto start");
        float tempX = vec.x;
        float tempZ = vec.z;
        // Snapping needs a previous point; the first click is stored exactly as given.
        if(boDaXianPointList.Count > 0)
        {
            // The angle to the previous point is compared in degrees, and a direction within 20
            // degrees of an axis is snapped onto that axis while keeping the distance.
            float sinCos = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)boDaXianPointList[boDaXianPointList.Count-1].X, (float)boDaXianPointList[boDaXianPointList.Count - 1].Y), 
                new Vector2((float)vec.x, (float)vec.z));
            float dis = Vector2.Distance(new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 1].X, (float)boDaXianPointList[boDaXianPointList.Count - 1].Y),
                new Vector2((float)vec.x, (float)vec.z));
            if (Mathf.Abs(sinCos - 270) < 20 || Mathf.Abs(sinCos - 90) < 20)
            {
                // Vertical snap: X is copied from the previous point and the distance is projected
                // onto Z. For angle 95 and distance 100, tempZ = lastY - 100 * sin(95°) ≈ lastY -
                // 99.6.
                tempZ = (float)boDaXianPointList[boDaXianPointList.Count - 1].Y - dis * Mathf.Sin(sinCos * Mathf.PI / 180.0f) ;
                tempX = (float)boDaXianPointList[boDaXianPointList.Count - 1].X;
            }
            else if(Mathf.Abs(sinCos) < 20 || Mathf.Abs(sinCos - 180) < 20)
            {
                // Horizontal snap: Z is copied and the distance is projected onto X, through cos
                // of the same angle.
                tempX = (float)boDaXianPointList[boDaXianPointList.Count - 1].X - dis * Mathf.Cos(sinCos * Mathf.PI / 180.0f) ;
                tempZ = (float)boDaXianPointList[boDaXianPointList.Count - 1].Y;
            }    
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianDto 1");
        if (boDaXianPointList.Count > 1)
        {
            Vector2 tempV = new Vector2(tempX, tempZ);
            Vector2 tempV1 = new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 2].X,
                (float)boDaXianPointList[boDaXianPointList.Count - 2].Y); 
            Vector2 tempV2 = new Vector2((float)boDaXianPointList[boDaXianPointList.Count-1].X,(float)boDaXianPointList[boDaXianPointList.Count - 1].Y);
            // Rejects a point lying on the last segment. By the triangle inequality the sum equals
            // the segment length only when the point is between its ends. With ends (0,0) and
            // (100,0), the point (50,0) gives 0 and is refused, while (150,0) gives 100 and is
            // allowed.
            if(Mathf.Abs( Vector2.Distance(tempV1,tempV2)- Vector2.Distance(tempV1, tempV) -Vector2.Distance(tempV,tempV2)) < 5  )
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("此处无法创建节点");
                return;
            }
        }
        string tempRoomGUID = "";
        BoDaXianPointDto newPoint;
        // Fixed defaults for every new BoDaXian: 80 for distance to the wall and 150 for strip
        // width.
        float doorDistanceWall = 80;
        float boDaXianWidth = 150f;
        if (boDaXianPointList.Count > 2) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianDto 2");
            // The outline is attached to the room last clicked; if that room cannot be found,
            // drawing stops with a toast and nothing changes.
            RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (currentRoom == null) {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("波打线创建失败,请重新选择房间创建波打线");
                return;
            }
            // Closing test: a click within 30 units of the first point ends the outline. It uses
            // the raw click rather than the snapped values, and that click is not stored as a new
            // point.
            if (Vector2.Distance(new Vector2((float)boDaXianPointList[0].X,(float)boDaXianPointList[0].Y),new Vector2(vec.x,vec.z)) < 30) {
                BoDaXianDto newBoDaXian = new BoDaXianDto();
                newBoDaXian.GUID = Guid.NewGuid().ToString() + "";
                newBoDaXian.RoomGUID = currentRoom.gUID;
                tempRoomGUID = newBoDaXian.GUID;
                newBoDaXian.DeleteStatus = 0;
                newBoDaXian.MyType = 0;
                newBoDaXian.Width = boDaXianWidth;
                newBoDaXian.DistanceWall = doorDistanceWall;
                newBoDaXian.BoDaXianPoints = new List<BoDaXianPointDto>();
                foreach (BoDaXianPointDto bodaxianpointdto in boDaXianPointList) {
                    // Points are cloned, so the saved BoDaXian does not share point objects with
                    // the drawing list.
                    newBoDaXian.BoDaXianPoints.Add(bodaxianpointdto.Clone()); 
                }
                List<UnityEngine.Vector2> pointListv2 = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointsVec(newBoDaXian.BoDaXianPoints, true);
                float areas = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(pointListv2.ToArray());
                newBoDaXian.Area = areas;
                // Builds one segment per point, joining it to the next and wrapping the last to
                // the first. Four points give the segments 0→1, 1→2, 2→3 and 3→0.
                for (int i = 0; i < newBoDaXian.BoDaXianPoints.Count; i++) {
                    BoDaXianPointDto bp = newBoDaXian.BoDaXianPoints[i];
                    BoDaXianPointDto ep = new BoDaXianPointDto();
                    if (i == newBoDaXian.BoDaXianPoints.Count - 1) {
                        ep = newBoDaXian.BoDaXianPoints[0];
                    } else {
                        ep = newBoDaXian.BoDaXianPoints[i + 1];
                    }
                    BoDaXianWallDto boDaXianWallDto = new BoDaXianWallDto();
                    boDaXianWallDto.BeginPointGUID = bp.GUID;
                    boDaXianWallDto.EndPointGUID = ep.GUID;
                    boDaXianWallDto.DeleteStatus = 0;
                    boDaXianWallDto.GUID = Guid.NewGuid().ToString() + "";
                    boDaXianWallDto.ParentGUID = newBoDaXian.GUID;
                    if (newBoDaXian.BoDaXianWalls == null) {
                        newBoDaXian.BoDaXianWalls = new List<BoDaXianWallDto>();
                    }
                    newBoDaXian.BoDaXianWalls.Add(boDaXianWallDto);
                }

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianDto 3");
                // The strip texture comes from the product at boDaXianProID.
                Products pr = CSencesController.Instance.fnGetProducts(DownloadAndCreateAssect.downloadAndCreateAssect.boDaXianProID, null, null);
                if (newBoDaXian.BoDaXianTex == null) {
                    newBoDaXian.BoDaXianTex = new MyTextureDto();
                }
                newBoDaXian.BoDaXianTex.GUID = Guid.NewGuid().ToString() + "";
                newBoDaXian.BoDaXianTex.ProductTexURL = pr.FloorTexturedownloadURL;
                newBoDaXian.BoDaXianTex.ProductID = pr.ID;
                newBoDaXian.BoDaXianTex.AroundCornerURL = pr.AroundCornerURL;
                newBoDaXian.BoDaXianTex.ParentGUID = newBoDaXian.GUID;

                if (newBoDaXian.FloorTex == null) {
                    newBoDaXian.FloorTex = new MyTextureDto();
                }
                // With no room floor texture, the inner floor is marked "default" with an empty
                // product ID, which the export above maps to the default floor texture. Either
                // way, a missing TexSize becomes "150_150".
                if (currentRoom.floorTextureID == null || currentRoom.floorTextureID == "") {
                    newBoDaXian.FloorTex.ProductID = "";
                    newBoDaXian.FloorTex.ProductTexURL = "default";
                    newBoDaXian.FloorTex.GUID = Guid.NewGuid().ToString() + "";
                    if (newBoDaXian.FloorTex.TexSize == "" || newBoDaXian.FloorTex.TexSize == null) {
                        newBoDaXian.FloorTex.TexSize = "150_150";
                    }
                } else {
                    newBoDaXian.FloorTex.ProductID = currentRoom.floorTextureID;
                    newBoDaXian.FloorTex.ProductTexURL = currentRoom.floorTextureDownloadURL;
                    newBoDaXian.FloorTex.GUID = Guid.NewGuid().ToString() + "";
                    if (newBoDaXian.FloorTex.TexSize == "" || newBoDaXian.FloorTex.TexSize == null) {
                        newBoDaXian.FloorTex.TexSize = "150_150";
                    }
                }

                if (currentRoom.BoDaXianList == null) {
                    currentRoom.BoDaXianList = new List<BoDaXianDto>();
                }
                currentRoom.BoDaXianList.Add(newBoDaXian);

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianDto 4");
                // The preview segments and corners are found by GUID and destroyed before the
                // final object is built, so each does not appear twice.
                foreach (BoDaXianWallDto bw in boDaXianWallList) {
                    GameObject bodxianWall = getBoDaXianObj(bw.GUID); 
                    if (bodxianWall != null) {
                        GameObject.Destroy(bodxianWall);
                    }
                }
                foreach (BoDaXianPointDto boxp in boDaXianPointList) {
                    GameObject bodxianWall = getBoDaXianObj(boxp.temporaryGUID);
                    if (bodxianWall != null) {
                        GameObject.Destroy(bodxianWall);
                    }
                }
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(newBoDaXian, true, false,false);

                // Closing ends drawing mode and reports completion; the method returns without
                // running the point-adding code below.
                isBeginDrawBoDaXian = false;
                setBoDaXianOpenDrawState(isBeginDrawBoDaXian);
                CSencesController.Instance.fnHandBoDaXianComplete("1");
                return;
            } else {
                // Refuses a new segment that would cross an earlier one. The segment just before
                // it is left out, because it shares the last point and would always touch. With
                // four points, only segments 0-1 and 1-2 are tested.
                for (int i = 0; i < boDaXianPointList.Count - 2; ++i) {
                    Vector2 intersectBegin1 = new Vector2((float)boDaXianPointList[i].X, (float)boDaXianPointList[i].Y);
                    Vector2 intersectEnd1 = new Vector2((float)boDaXianPointList[i + 1].X, (float)boDaXianPointList[i + 1].Y);
                    if (DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(intersectBegin1, intersectEnd1, 
                        new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 1].X, (float)boDaXianPointList[boDaXianPointList.Count - 1].Y),new Vector2(tempX,tempZ)) ) {
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("此处无法创建节点");
                        return;
                    }
                }
            }
        }
        newPoint = new BoDaXianPointDto();
        newPoint.GUID = Guid.NewGuid().ToString();
        newPoint.X = tempX;
        newPoint.Y = tempZ;
        // tempRoomGUID is still empty here, because the closing branch always returns, so preview
        // points and segments get an empty ParentGUID.
        newPoint.ParentGUID = tempRoomGUID;
        // temporaryGUID names the preview corner object, so the closing step can find and destroy
        // it.
        newPoint.temporaryGUID = Guid.NewGuid().ToString();
        boDaXianPointList.Add(newPoint);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianDto 5");
        GameObject cornerObject = GameObject.Instantiate(GlobalObject.tijiaoxian);
        // The preview corner sits just above the floor at y 0.1, sized by the same width formula
        // used for the exported corner scale.
        cornerObject.transform.localPosition = new Vector3((float)newPoint.X / ShareMethods.exceptNum, 0.1f, (float)newPoint.Y / ShareMethods.exceptNum);
        float boDaXianScale = boDaXianWidth / ShareMethods.exceptNum/ShareMethods.furnitureScale;
        cornerObject.transform.localScale = new Vector3(boDaXianScale,boDaXianScale,boDaXianScale);
        cornerObject.transform.parent = GlobalObject.boDaXianParent.transform;
        cornerObject.name = newPoint.temporaryGUID;
        // With its collider disabled, the preview corner does not take raycast hits from later
        // clicks.
        cornerObject.GetComponent<BoxCollider>().enabled = false;
        cornerObject.GetComponent<Renderer>().material.mainTexture = GlobalObject.boDaXianCornerTex;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianDto 6");
        // From the second point on, every click adds a preview segment from the previous point to
        // the new one.
        if (boDaXianPointList.Count > 1) {
            BoDaXianWallDto boDaXianWallDto = new BoDaXianWallDto();
            boDaXianWallDto.GUID = Guid.NewGuid().ToString();
            boDaXianWallDto.BeginPointGUID = boDaXianPointList[boDaXianPointList.Count - 2].GUID;
            boDaXianWallDto.EndPointGUID = boDaXianPointList[boDaXianPointList.Count - 1].GUID;
            boDaXianWallDto.ParentGUID = tempRoomGUID;
            boDaXianWallList.Add(boDaXianWallDto);
            GameObject boDaXianWall = new GameObject();
            boDaXianWall.transform.parent = GlobalObject.boDaXianParent.transform;
            boDaXianWall.name = boDaXianWallDto.GUID;
            // The segment is lifted to y 0.02, below the corner previews at 0.1.
            boDaXianWall.transform.localPosition = new Vector3(0, 0.02f, 0f); 
            Vector2 v1 = new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 2].X,
                (float)boDaXianPointList[boDaXianPointList.Count - 2].Y);
            Vector2 v2 = new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 1].X,
                (float)boDaXianPointList[boDaXianPointList.Count - 1].Y);
            // getp returns the four corners of a strip of half-width around v1 to v2, in DTO
            // units. Index 0 and 3 are at the start, and 1 and 2 are at the end.
            Vector2[] dr = DrawRoomScript.drawRoomScript.shareMathD.getp(v1, v2, boDaXianWidth / ShareMethods.furnitureScale/2);
            if (boDaXianWallList.Count > 1) {
                // To form a mitred joint, the new strip's start edges are intersected with the
                // previous strip's long edges, and both strips are trimmed to the meeting points.
                GameObject lastbodx = getBoDaXianObj(boDaXianWallList[boDaXianWallList.Count - 2].GUID);
                UnityEngine.Vector3[] vecs = lastbodx.GetComponent<MeshFilter>().mesh.vertices;
                dr[0] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(dr[0], dr[1], new Vector2(vecs[0].x * ShareMethods.exceptNum, vecs[0].z * ShareMethods.exceptNum),
                    new Vector2(vecs[1].x * ShareMethods.exceptNum, vecs[1].z * ShareMethods.exceptNum));
                dr[3] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(dr[3], dr[2], new Vector2(vecs[3].x * ShareMethods.exceptNum, vecs[3].z * ShareMethods.exceptNum),
                   new Vector2(vecs[2].x * ShareMethods.exceptNum, vecs[2].z * ShareMethods.exceptNum));
                // A NaN intersection, as with parallel edges, falls back to the previous strip's
                // end vertex, so the joint stays square.
                if(float.IsNaN(dr[0].x) || float.IsNaN(dr[0].y) ) {
                    dr[0] = new Vector2(vecs[1].x * ShareMethods.exceptNum, vecs[1].z * ShareMethods.exceptNum);
                }
                if (float.IsNaN(dr[3].x) || float.IsNaN(dr[3].y) ) {
                    dr[3] = new Vector2(vecs[2].x * ShareMethods.exceptNum, vecs[2].z * ShareMethods.exceptNum);
                }
                // The previous strip's end vertices move to the joint, converted back to scene
                // units at y 0, and its mesh is rebuilt from all its vertices in DTO units.
                vecs[1] = new Vector3(dr[0].x / ShareMethods.exceptNum, 0f, dr[0].y/ ShareMethods.exceptNum);
                vecs[2] = new Vector3(dr[3].x / ShareMethods.exceptNum, 0f, dr[3].y/ ShareMethods.exceptNum);
                Vector2[]  newv = new Vector2[vecs.Length];
                for(int i = 0; i < newv.Length;++i) {
                    newv[i] = new Vector2(vecs[i].x*ShareMethods.exceptNum,vecs[i].z* ShareMethods.exceptNum);
                } 
                setBoDaXianGObjMesh(lastbodx, newv);
            }
            setBoDaXianGObjMesh(boDaXianWall, dr);
            boDaXianWall.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
            boDaXianWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor; 
            boDaXianWall.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
            if (isUI) {
                // When isUI is true, the segment length in DTO units, times 10, is sent to the UI
                // as text.
                CSencesController.Instance.fnBoDaXianMessage((Vector2.Distance(v1, v2) * 10).ToString());
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianDto end");
    }
}
