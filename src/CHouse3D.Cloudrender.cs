/*
 * Packs the 3D house scene into CloudRenderResult objects for a cloud render request. There are
 * two entry points. CreateHomeModeCloudrenderResult covers the whole home: the first live room
 * fills the main result and each later room becomes a nested entry. CreateCloudRenderResult covers
 * only the clicked room and uses SetHoleRelationRoom to attach the rooms on the far side of its
 * pass-through walls. Both fill room data through the same SetCloudRenderResult* helpers, then
 * derive a bounding box, centre and radius from the collected points, copy the render panel
 * settings and start CutImage_LoadingRender. The last method adds column skirting and crown line
 * paths taken from four child meshes of a product.
 */
using GaiaDrawingEnginee;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//3D房屋相关
public partial class CHouse3D : MonoBehaviour
{
    //就地渲染，首帧，整屋渲染（需要在本地渲染窗口不是弹出，非就地渲染时，此方法做了特别处理）
    public void CreateHomeModeCloudrenderResult()
    {
        //首帧渲染默认将光源套餐选择为正常。
        if (ShareMethods.curDeviceType == MyDeviceType.iPad||ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            //如果是云渲染里边已经禁用了首帧渲染功能了。
            curSelectRenderLightPackage = RenderLightPackage.Normal;
            // This runs before any field reads curSelectRenderLightPackage, so on tablets
            // selectLightPackage, the gamma choice and the overlay flags below all see Normal,
            // whatever package was selected before.
            resetAddLight();
        }
        // These two lists are instance fields shared across render requests. Both are emptied here
        // so entries from an earlier build do not carry into this one, and a null list is replaced
        // with a new one.
        if(addedRenderDoorWinHole == null)
        {
            addedRenderDoorWinHole = new List<string>();
        }
        addedRenderDoorWinHole.Clear();
        if(addedLightGUID != null)
        {
            addedLightGUID.Clear();
        }
        else
        {
            addedLightGUID = new List<string>();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHomeModeCloudrenderResult begin ");
        CloudRenderResult cloudRender = new CloudRenderResult();
        cloudRender.osType = ShareMethods.curDeviceType;
        cloudRender.selectLightPackage = (int)curSelectRenderLightPackage;
        // Default gamma is 1.5 with gamma off. The company check or the CVRenderNormalGamma22
        // package raises it to 2.2 and turns it on, and the company check wins when both apply.
        cloudRender.gamma = 1.5f;
        cloudRender.openGamma = false;
        if (ShareMethods.shareMethods.curCompanyIsSolriTia())
        {
            cloudRender.gamma = 2.2f;
            cloudRender.openGamma = true;
            // Only this home-mode path sets NoiseLimit to -1 for the main result when
            // curCompanyIsSolriTia() is true. The single-room path leaves it unset.
            cloudRender.NoiseLimit = -1f;
        }
        else if (curSelectRenderLightPackage == RenderLightPackage.CVRenderNormalGamma22)
        {
            cloudRender.gamma = 2.2f;
            cloudRender.openGamma = true;
        }
        // The overlay flags start false. Balance, Normal and Real set allMatAddOverl, and only
        // Real also sets wallCeilFloorUseWhiteOverl.
        cloudRender.allMatAddOverl = false;
        cloudRender.wallCeilFloorUseWhiteOverl = false;
        if (curSelectRenderLightPackage == RenderLightPackage.Balance || curSelectRenderLightPackage == RenderLightPackage.Normal || curSelectRenderLightPackage == RenderLightPackage.Real)
        {
            cloudRender.allMatAddOverl = true;
            if (curSelectRenderLightPackage == RenderLightPackage.Real)
            {
                cloudRender.wallCeilFloorUseWhiteOverl = true;
            }
        }
        // The camera is read from _3DCamera before any room data is added, so the result records
        // the view at the moment of the request.
        SetCloudRenderResultCameraData(cloudRender, _3DCamera);
        cloudRender.GUID = ShareMethods.currentProgramData.gUID;
        cloudRender.ID = ShareMethods.currentProgramData.id;
        cloudRender.Points = new List<CloudRenderPointDto>();
        cloudRender.Walls = new List<CloudRenderWallDto>();
        cloudRender.Products = new List<CloudRenderProductDto>();
        cloudRender.CustomizedLights = new List<CloudRenderLightDto>();

        //设置太阳光，开启，进行特殊的参数设置。
        cloudRender.Sun = new CloudRenderSunDto();
        // Only the home-mode main result starts with the sun on. The per-room results built below,
        // and the single-room result, start with it off.
        cloudRender.Sun.IsOpen = true;

        // Nested per-room results for the second and later rooms are collected here. This method
        // never calls SetHoleRelationRoom, so this list is not replaced later.
        cloudRender.holeRelationRoom = new List<CloudRenderResult>();

        // Lights are prepared once for the whole scene with a null room, and
        // SetCloudRenderResultLight also runs once with a null room. The per-room loop below does
        // not add lights room by room.
        SetLightGObj(null, true);
        //设置灯光
        SetCloudRenderResultLight(cloudRender, null);

        // Set by the first room that is not null and not deleted. That room fills the main result
        // and every later live room goes into holeRelationRoom.
        bool cloudrenderPointDataFirst = false;
        foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
        {
            if (r != null && r.DeleteStatus != 1)
            {
                if (!cloudrenderPointDataFirst)
                {

                    cloudrenderPointDataFirst = true;
                    // RoomHeight, RoomGUID and isHomeMode come only from the first live room. With
                    // no live rooms they keep their defaults and isHomeMode is never set to 1.
                    cloudRender.RoomHeight = ShareMethods.returnRoomHeight(r);

                    cloudRender.isHomeMode = 1;
                    if (curSelectRenderLightPackage == RenderLightPackage.Balance)
                    {
                        cloudRender.openExposureControl = true;
                        cloudRender.ExposureControlValue = r.ExposureControlValue;
                        // Balance takes its exposure from the first room only. This also replaces
                        // the -1 NoiseLimit set by the company check with 0.01, so Balance plus
                        // that company sends 0.01.
                        cloudRender.NoiseLimit = 0.01;
                    }
                    cloudRender.RoomGUID = r.gUID;
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultPointData ");
                    // ProviderVersion 2 uses the accurate point builder. Any other value uses the
                    // plain one.
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        SetCloudRenderResultPointData_Accurate(cloudRender, r);
                    }
                    else
                    {
                        SetCloudRenderResultPointData(cloudRender, r);
                    }
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultProductData ");
                    SetCloudRenderResultProductData(cloudRender, r);

                    SetCloudRenderResultSubTex(cloudRender, r);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultFloorMarkAndWallMarkData ");
                    SetCloudRenderResultFloorMarkAndWallMarkData(cloudRender, r);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultWallData ");
                    SetCloudRenderResultWallData(cloudRender, r);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultCeilAndFloorData ");
                    SetCloudRenderResultCeilAndFloorData(cloudRender, r);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultBoDaXianData ");
                    SetCloudRenderResultBoDaXianData(cloudRender, r);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultLightAndSun ");

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultTiJiaoXianAndDingXian ");
                    SetCloudRenderResultTiJiaoXianAndDingXian(cloudRender, r);
                }
                else
                {
                    // Later rooms get their own result keyed by the room GUID with ID 0, and their
                    // sun is off. Unlike the main result, no selectLightPackage, overlay flags or
                    // sub-texture data are set on them.
                    CloudRenderResult cloudRender0 = new CloudRenderResult();
                    cloudRender0.osType = ShareMethods.curDeviceType;
                    cloudRender0.gamma = 1.5f;
                    cloudRender0.openGamma = false;
                    if (ShareMethods.shareMethods.curCompanyIsSolriTia())
                    {
                        cloudRender0.gamma = 2.2f;
                        cloudRender0.openGamma = true;
                        cloudRender0.NoiseLimit = -1f;
                    }
                    cloudRender0.isHomeMode = 1;
                    cloudRender0.GUID = r.gUID;
                    cloudRender0.ID = 0;
                    cloudRender0.RoomHeight = ShareMethods.returnRoomHeight(r);
                    cloudRender0.Points = new List<CloudRenderPointDto>();
                    cloudRender0.Walls = new List<CloudRenderWallDto>();
                    cloudRender0.Products = new List<CloudRenderProductDto>();
                    cloudRender0.CustomizedLights = new List<CloudRenderLightDto>();
                    //设置太阳光，开启，进行特殊的参数设置。
                    cloudRender0.Sun = new CloudRenderSunDto();
                    cloudRender0.Sun.IsOpen = false;
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultPointData ");
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        SetCloudRenderResultPointData_Accurate(cloudRender0, r);
                    }
                    else
                    {
                        SetCloudRenderResultPointData(cloudRender0, r);
                    }
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultProductData ");
                    SetCloudRenderResultProductData(cloudRender0, r);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultFloorMarkAndWallMarkData ");
                    SetCloudRenderResultFloorMarkAndWallMarkData(cloudRender0, r);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultWallData ");
                    SetCloudRenderResultWallData(cloudRender0, r);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultCeilAndFloorData ");
                    SetCloudRenderResultCeilAndFloorData(cloudRender0, r);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultBoDaXianData ");
                    SetCloudRenderResultBoDaXianData(cloudRender0, r);

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultLightAndSun ");


                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultTiJiaoXianAndDingXian ");
                    SetCloudRenderResultTiJiaoXianAndDingXian(cloudRender0, r);

                    // A room result is kept only when it produced both points and walls. Rooms
                    // with either list empty are dropped.
                    if (cloudRender0.Points.Count > 0 && cloudRender0.Walls.Count > 0)
                    {
                        cloudRender.holeRelationRoom.Add(cloudRender0);
                    }
                }
            }
        }
        // Runs over every live wall in the program once all rooms are processed, and adds any
        // wall-border fill to the main result only.
        foreach (RoomWallDto w in ShareMethods.currentProgramData.WallList)
        {
            if (w != null && w.DeleteStatus != 1)
            {
                //检查空墙的墙界限是否自动填补。
                addCloudrenderResultFillWallBorder(cloudRender, w);
            }
        }
        //给渲染图赋值太阳。
        SetCloudRenderResultSun(cloudRender, null);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult RoomCenter ");

        // Builds an axis-aligned bounding box. Point Y is used as the floor's second axis (z). In
        // this home-mode path the box also takes in the points of every nested room result.
        if (cloudRender.Points != null && cloudRender.Points.Count > 0)
        {
            float x1 = (float)(cloudRender.Points[0].X);
            float z1 = (float)(cloudRender.Points[0].Y);
            float x2 = (float)(cloudRender.Points[0].X);
            float z2 = (float)(cloudRender.Points[0].Y);

            foreach (CloudRenderPointDto dto in cloudRender.Points)
            {
                if (x1 > (float)(dto.X))
                {
                    x1 = (float)(dto.X);
                }
                if (z1 > (float)(dto.Y))
                {
                    z1 = (float)(dto.Y);
                }
                if (x2 < (float)(dto.X))
                {
                    x2 = (float)(dto.X);
                }
                if (z2 < (float)(dto.Y))
                {
                    z2 = (float)(dto.Y);
                }
            }
            //添加洞所在的关联房间的数据，能确保关联渲染的方式比较完整。
            foreach (CloudRenderResult item in cloudRender.holeRelationRoom)
            {
                foreach (CloudRenderPointDto dto in item.Points)
                {
                    if (x1 > (float)(dto.X))
                    {
                        x1 = (float)(dto.X);
                    }
                    if (z1 > (float)(dto.Y))
                    {
                        z1 = (float)(dto.Y);
                    }
                    if (x2 < (float)(dto.X))
                    {
                        x2 = (float)(dto.X);
                    }
                    if (z2 < (float)(dto.Y))
                    {
                        z2 = (float)(dto.Y);
                    }
                }
            }

            //计算中心点
            cloudRender.FloorLength = (x2 - x1);
            // Example: main points (0,0), (4,0) and (4,3) give FloorLength 4, FloorHeight 3,
            // centre (2, 1.5), and Radius half the diagonal, 5 / 2 = 2.5.
            cloudRender.FloorHeight = (z2 - z1);
            cloudRender.CenterX = x1 + (x2 - x1) / 2;
            cloudRender.CenterY = z1 + (z2 - z1) / 2;
            cloudRender.Radius = Vector2.Distance(new Vector2(x1, z1), new Vector2(x2, z2)) / 2;
            // If SetCloudRenderResultSun left the sun with no position, an empty point object is
            // created and not moved. Otherwise the sun is put Radius to the +X side of the centre,
            // for example X = 2 + 2.5 = 4.5 and Z = 1.5.
            if(cloudRender.Sun.Position == null)
            {
                cloudRender.Sun.Position = new CloudRenderPointDto();
            }
            else
            {
                cloudRender.Sun.Position.X = cloudRender.CenterX + cloudRender.Radius;
                cloudRender.Sun.Position.Z = cloudRender.CenterY;
            }
        }
        // Set whether or not any points were collected. With no points, the size, centre and
        // radius fields keep their defaults.
        cloudRender.SendMessage = "Success";
        cloudRender.texturechangecolors = ShareMethods.shareMethods.GetCurTextureChangeColorsData();
        // Export settings are copied only when a RenderImagePanel window exists. Otherwise the
        // image type, pixel size and resolution ID keep their defaults.
        if (UIBaseManger.GetWindow<RenderImagePanel>() != null)
        {
            cloudRender.ExportImageType = UIBaseManger.GetWindow<RenderImagePanel>().imageType;
            cloudRender.pixelWidth = UIBaseManger.GetWindow<RenderImagePanel>().curRenderPixelWidth;
            cloudRender.pixelHeight = UIBaseManger.GetWindow<RenderImagePanel>().curRenderPixelHeight;
            cloudRender.ExportImageResolutionID = UIBaseManger.GetWindow<RenderImagePanel>().imageResolutionID;
        }
        // The finished result goes to CutImage_LoadingRender with true. The single-room path
        // passes false.
        StartCoroutine(CutImage_LoadingRender(cloudRender, true));
    }

    /// <summary>
    /// Builds the render request for the clicked room. Rooms are matched against
    /// ShareMethods.currentClickRoomGUID. A matched room is used even when it is marked deleted.
    /// When that GUID is empty, every live room is used, each one writing into the same result.
    /// </summary>
    public void CreateCloudRenderResult()
    {
        if(addedRenderDoorWinHole == null)
        {
            addedRenderDoorWinHole = new List<string>();
        }
        addedRenderDoorWinHole.Clear();
        if (addedLightGUID != null)
        {
            addedLightGUID.Clear();
        }
        else
        {
            addedLightGUID = new List<string>();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult begin ");
        CloudRenderResult cloudRender = new CloudRenderResult();
        cloudRender.osType = ShareMethods.curDeviceType;
        cloudRender.selectLightPackage = (int)curSelectRenderLightPackage;
        cloudRender.gamma = 1.5f;
        cloudRender.openGamma = false;
        if (ShareMethods.shareMethods.curCompanyIsSolriTia())
        {
            cloudRender.gamma = 2.2f;
            cloudRender.openGamma = true;
        }
        else if (curSelectRenderLightPackage == RenderLightPackage.CVRenderNormalGamma22)
        {
            cloudRender.gamma = 2.2f;
            cloudRender.openGamma = true;
        }
        cloudRender.allMatAddOverl = false;
        cloudRender.wallCeilFloorUseWhiteOverl = false;
        if (curSelectRenderLightPackage == RenderLightPackage.Balance || curSelectRenderLightPackage == RenderLightPackage.Normal || curSelectRenderLightPackage == RenderLightPackage.Real)
        {
            cloudRender.allMatAddOverl = true;
            if (curSelectRenderLightPackage == RenderLightPackage.Real)
            {
                cloudRender.wallCeilFloorUseWhiteOverl = true;
            }
        }
        // Looks up the clicked room with the whole currentClickRoomGUID value. Only its height is
        // taken from it, before the room loop runs.
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        SetCloudRenderResultCameraData(cloudRender, _3DCamera);
        cloudRender.GUID = ShareMethods.currentProgramData.gUID;
        cloudRender.ID = ShareMethods.currentProgramData.id;
        cloudRender.RoomHeight = ShareMethods.returnRoomHeight(room);
        cloudRender.Points = new List<CloudRenderPointDto>();
        cloudRender.Walls = new List<CloudRenderWallDto>();
        cloudRender.Products = new List<CloudRenderProductDto>();
        cloudRender.CustomizedLights = new List<CloudRenderLightDto>();
        //设置太阳光，开启，进行特殊的参数设置。
        cloudRender.Sun = new CloudRenderSunDto();
        // The sun starts off here. SetCloudRenderResultSun in the second loop sets it as needed,
        // and SetHoleRelationRoom can also turn it off.
        cloudRender.Sun.IsOpen = false;
        foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
        {
            if(r != null)
            {
                // Contains is a substring test on currentClickRoomGUID, so a room whose GUID
                // appears anywhere inside it passes, even if it is deleted.
                if (r.DeleteStatus != 1 || ShareMethods.currentClickRoomGUID.Contains(r.gUID))
                {
                    if (string.IsNullOrEmpty(ShareMethods.currentClickRoomGUID) || ShareMethods.currentClickRoomGUID.Contains(r.gUID))
                    {
                        // Failures in SetLightGObj, product data, lights and relation rooms are
                        // only logged, and the build goes on with whatever was filled. Failures in
                        // the other helpers stop the method.
                        try
                        {
                            SetLightGObj(r, true);
                        }
                        catch (System.Exception ex)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj error = " + ex.Message);
                        }
                        // RoomGUID, isHomeMode and the exposure settings are overwritten for each
                        // matching room, so when several rooms match, the last one decides them.
                        cloudRender.RoomGUID = r.gUID;
                        cloudRender.isHomeMode = 0;
                        if (curSelectRenderLightPackage == RenderLightPackage.Balance)
                        {
                            cloudRender.openExposureControl = true;
                            cloudRender.ExposureControlValue = r.ExposureControlValue;
                            cloudRender.NoiseLimit = 0.01;
                        }
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultPointData ");
                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                        {
                            SetCloudRenderResultPointData_Accurate(cloudRender, r);
                        }
                        else
                        {
                            SetCloudRenderResultPointData(cloudRender, r);
                        }
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultProductData ");
                        try
                        {
                            SetCloudRenderResultProductData(cloudRender, r);
                        }
                        catch (System.Exception ex)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultProductData error = " + ex.Message);
                        }
                        
                        SetCloudRenderResultSubTex(cloudRender,r);
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultFloorMarkAndWallMarkData ");
                        SetCloudRenderResultFloorMarkAndWallMarkData(cloudRender, r);
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultWallData ");
                        SetCloudRenderResultWallData(cloudRender, r);
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultCeilAndFloorData ");
                        SetCloudRenderResultCeilAndFloorData(cloudRender, r);
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultBoDaXianData ");
                        SetCloudRenderResultBoDaXianData(cloudRender, r);
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultLightAndSun ");

                        // Unlike home mode, lights are added room by room here, with the matched
                        // room passed in.
                        try
                        {
                            SetCloudRenderResultLight(cloudRender, r);
                        }
                        catch (System.Exception ex)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultLight error = " + ex.Message);
                        }
                        
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultTiJiaoXianAndDingXian ");
                        SetCloudRenderResultTiJiaoXianAndDingXian(cloudRender, r);
                        // Each call to SetHoleRelationRoom replaces holeRelationRoom, so only the
                        // relation rooms of the last matching room remain.
                        try
                        {
                            SetHoleRelationRoom(cloudRender, r);
                        }
                        catch (System.Exception ex)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("SetHoleRelationRoom error = " + ex.Message);
                        }
                    }
                }
            }
        }
        // The sun pass runs in its own loop only after every room's geometry, lights and relation
        // rooms are built, using the same room filter as the first loop.
        foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
        {
            if (r != null)
            {
                if (r.DeleteStatus != 1 || ShareMethods.currentClickRoomGUID.Contains(r.gUID))
                {
                    if (ShareMethods.currentClickRoomGUID == "" || ShareMethods.currentClickRoomGUID.Contains(r.gUID))
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultSun ");
                        SetCloudRenderResultSun(cloudRender, r);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult RoomCenter ");

        // Same bounding box as in home mode, but only the main result's points count. Rooms in
        // holeRelationRoom do not widen it, and the sun position is not changed here.
        if (cloudRender.Points != null && cloudRender.Points.Count > 0)
        {
            float x1 = (float)(cloudRender.Points[0].X);
            float z1 = (float)(cloudRender.Points[0].Y);
            float x2 = (float)(cloudRender.Points[0].X);
            float z2 = (float)(cloudRender.Points[0].Y);

            foreach (CloudRenderPointDto dto in cloudRender.Points)
            {
                if (x1 > (float)(dto.X))
                {
                    x1 = (float)(dto.X);
                }
                if (z1 > (float)(dto.Y))
                {
                    z1 = (float)(dto.Y);
                }
                if (x2 < (float)(dto.X))
                {
                    x2 = (float)(dto.X);
                }
                if (z2 < (float)(dto.Y))
                {
                    z2 = (float)(dto.Y);
                }
            }
            cloudRender.FloorLength = (x2 - x1);
            cloudRender.FloorHeight = (z2 - z1);
            cloudRender.CenterX = x1 + (x2 - x1) / 2;
            cloudRender.CenterY = z1 + (z2 - z1) / 2;
            cloudRender.Radius = Vector2.Distance(new Vector2(x1, z1), new Vector2(x2, z2)) / 2;
            // The sun sphere radius is set only for the SolriTia2 light package. For any other
            // package it keeps whatever SetCloudRenderResultSun or the DTO default gave it.
            if (curSelectRenderLightPackage == RenderLightPackage.SolriTia2)
            {
                // Radii up to 45 give a sphere radius of 70.
                if(cloudRender.Radius > 45)
                {
                    // Example: Radius 52 gives 104 - 90 = 14, 14 % 10 = 4, 4 × 5 = 20, so 90.
                    // Radius 50 gives 10 % 10 = 0, so 70. Because of the modulo the result stays
                    // between 70 and 120 and does not grow steadily with the room.
                    cloudRender.Sun.SphereRadius = 70 + ((((cloudRender.Radius * 2) - 90) % 10) * 5);
                }
                else
                {
                    cloudRender.Sun.SphereRadius = 70;
                }
                
            }
        }
        cloudRender.SendMessage = "Success";
        cloudRender.texturechangecolors = ShareMethods.shareMethods.GetCurTextureChangeColorsData();

        if (UIBaseManger.GetWindow<RenderImagePanel>() != null)
        {
            cloudRender.ExportImageType = UIBaseManger.GetWindow<RenderImagePanel>().imageType;
            cloudRender.pixelWidth = UIBaseManger.GetWindow<RenderImagePanel>().curRenderPixelWidth;
            cloudRender.pixelHeight = UIBaseManger.GetWindow<RenderImagePanel>().curRenderPixelHeight;
            cloudRender.ExportImageResolutionID = UIBaseManger.GetWindow<RenderImagePanel>().imageResolutionID;
        }
        // Same export step as home mode, but the coroutine gets false.
        StartCoroutine(CutImage_LoadingRender(cloudRender, false));
    }



    /// <summary>
    /// Finds the rooms that share a pass-through wall with _room. Each one found turns off a
    /// non-directional sun, and each distinct neighbour allowed by the wall is built into its own
    /// CloudRenderResult under holeRelationRoom.
    /// </summary>
    private void SetHoleRelationRoom(CloudRenderResult cloudRender, RoomDto _room)
    {
        // Holds the GUIDs of neighbour rooms already built, so a neighbour reached through several
        // walls is added only once.
        List<string> addGUIG = new List<string>();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetHoleRelationRoom start");
        // The list is replaced, not cleared, on every call. Any earlier relation results on this
        // object are dropped.
        cloudRender.holeRelationRoom = new List<CloudRenderResult>();
        foreach (RoomWallDto w in ShareMethods.currentProgramData.WallList)
        {
            if (w != null)
            {
                // Walls with no scene object are skipped entirely.
                if (ShareMethods.getWallObjectByGUID(w.gUID) != null)
                {
                    bool isfended = false;
                    RoomDto a_r = null;
                    //v1的逻辑
                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                    {
                        // In v1, a wall stores its two side rooms as A and B. If _room is A, B is
                        // the neighbour. If _room is B, A is the neighbour. Either way the
                        // neighbour's GUID must resolve to a room.
                        if (!string.IsNullOrEmpty(w.WallmeshARoomGuid) && w.WallmeshARoomGuid == _room.gUID)
                        {
                            if (!string.IsNullOrEmpty(w.WallmeshBRoomGuid))
                            {
                                RoomDto brom = ShareMethods.GetRoomDtoDataByGUID(w.WallmeshBRoomGuid);
                                if (brom != null)
                                {
                                    a_r = brom;
                                    isfended = true;
                                }
                            }
                        }
                        else if (!string.IsNullOrEmpty(w.WallmeshBRoomGuid) && w.WallmeshBRoomGuid == _room.gUID && !string.IsNullOrEmpty(w.WallmeshARoomGuid))
                        {
                            // Side A counts only when its GUID is set and resolves to a room.
                            // Otherwise the wall is not treated as shared.
                            RoomDto arom = ShareMethods.GetRoomDtoDataByGUID(w.WallmeshARoomGuid);
                            if (arom != null)
                            {
                                a_r = arom;
                                isfended = true;
                            }
                        }
                    }
                    else//v2的逻辑
                    {
                        // Any ProviderVersion other than 1 takes this branch. The match here
                        // depends only on the wall's Pass attachments that have both a face and a
                        // back wall, and it does not compare against _room.
                        GaiaDrawingEnginee.GaiaWall gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(w.gUID);
                        if (gaiaWall != null && gaiaWall.GetDoubleFaceAttachments().Count > 0)
                        {
                            foreach (var item in gaiaWall.GetDoubleFaceAttachments())
                            {
                                if (item != null && item.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Pass 
                                    && !string.IsNullOrEmpty(item.AttachedWallFaceGUID) && !string.IsNullOrEmpty(item.AttachedWallBackGUID) 
                                    && item.faceWall != null && item.backWall != null)
                                {
                                    // If this wall is the attachment's face side, the neighbour is
                                    // the back wall's room, and the reverse below. The first
                                    // qualifying attachment ends the search.
                                    if (item.AttachedWallFaceGUID == gaiaWall.GUID)
                                    {
                                        isfended = true;
                                        //右侧
                                        a_r = ShareMethods.GetRoomDtoDataByGUID(item.backWall.Room.GUID);
                                        break;
                                    }
                                    if (item.AttachedWallBackGUID == gaiaWall.GUID)
                                    {
                                        isfended = true;
                                        //左侧
                                        a_r = ShareMethods.GetRoomDtoDataByGUID(item.faceWall.Room.GUID);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Any shared wall turns the main result's sun off, unless the sun is a
                    // targeted directional sun, even when no neighbour result ends up being built
                    // for it.
                    if (isfended)
                    {
                        //关闭太阳光。
                        if (cloudRender.Sun != null)
                        {
                            if (!cloudRender.Sun.isTargetDirectionalSun)
                            {
                                cloudRender.Sun.IsOpen = false;
                            }
                        }
                        // The wall's createRelationRoom() must allow a relation room, and the
                        // neighbour must not have been built already through an earlier wall.
                        if (w.createRelationRoom() && !addGUIG.Contains(a_r.gUID))
                        {
                            addGUIG.Add(a_r.gUID);
                            // Neighbour lights are prepared with false, where the main room uses
                            // true.
                            SetLightGObj(a_r, false);
                            CloudRenderResult cloudRender0 = new CloudRenderResult();
                            cloudRender0.osType = ShareMethods.curDeviceType;
                            // Outside the company check the neighbour result keeps the DTO's
                            // default gamma settings, because the 1.5 default is not set here.
                            if (ShareMethods.shareMethods.curCompanyIsSolriTia())
                            {
                                cloudRender0.gamma = 2.2f;
                                cloudRender0.openGamma = true;
                                cloudRender0.NoiseLimit = -1f;
                            }
                            cloudRender0.isHomeMode = 0;
                            cloudRender0.GUID = a_r.gUID;
                            cloudRender0.ID = 0;
                            cloudRender0.RoomHeight = ShareMethods.returnRoomHeight(a_r);
                            cloudRender0.Points = new List<CloudRenderPointDto>();
                            cloudRender0.Walls = new List<CloudRenderWallDto>();
                            cloudRender0.Products = new List<CloudRenderProductDto>();
                            cloudRender0.CustomizedLights = new List<CloudRenderLightDto>();
                            //设置太阳光，开启，进行特殊的参数设置。
                            cloudRender0.Sun = new CloudRenderSunDto();
                            cloudRender0.Sun.IsOpen = false;
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultPointData ");
                            if (ShareMethods.currentProgramData.ProviderVersion == 2)
                            {
                                SetCloudRenderResultPointData_Accurate(cloudRender0, a_r);
                            }
                            else
                            {
                                SetCloudRenderResultPointData(cloudRender0, a_r);
                            }
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultProductData ");
                            SetCloudRenderResultProductData(cloudRender0, a_r);
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultFloorMarkAndWallMarkData ");
                            SetCloudRenderResultFloorMarkAndWallMarkData(cloudRender0, a_r);
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultWallData ");
                            SetCloudRenderResultWallData(cloudRender0, a_r);
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultCeilAndFloorData ");
                            SetCloudRenderResultCeilAndFloorData(cloudRender0, a_r);
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultBoDaXianData ");
                            SetCloudRenderResultBoDaXianData(cloudRender0, a_r);
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultLightAndSun ");
                            SetCloudRenderResultLight(cloudRender0, a_r);
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultTiJiaoXianAndDingXian ");
                            SetCloudRenderResultTiJiaoXianAndDingXian(cloudRender0, a_r);
                            // As in home mode, a neighbour result is kept only if it has both
                            // points and walls, but its GUID stays in addGUIG either way.
                            if (cloudRender0.Points.Count > 0 && cloudRender0.Walls.Count > 0)
                            {
                                cloudRender.holeRelationRoom.Add(cloudRender0);
                            }

                        }

                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetHoleRelationRoom end");
    }

    #region

    //粘贴板的踢脚线 顶线
    private void SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct(CloudRenderResult cloudRender, RoomProductDto roomPro, GameObject subObj)
    {
        // Needs at least four children, because the loop reads Furniture01 to Furniture04 by name.
        // With fewer children nothing is added.
        if (subObj.transform.childCount < 4) return;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct start");
        // The list on the result is created on first use and appended to on later calls, so
        // several products can add entries to one result.
        if (cloudRender.zhuZiTiJiaoXianAndDingXians == null)
        {
            cloudRender.zhuZiTiJiaoXianAndDingXians = new List<CloudRenderTiJiaoXianAndDingXianDto>();
        }
        bool isHaveData = false;
        CloudRenderTiJiaoXianAndDingXianDto dto = new CloudRenderTiJiaoXianAndDingXianDto();

        int zhuZiTiJiaoXianID = 0;
        List<Vector3> a = new List<Vector3>();
        List<Vector3> b = new List<Vector3>();
        // Each child gives two world-space points: mesh vertex 0 goes into a, used for the
        // skirting line, and vertex 1 goes into b, used for the crown line.
        for (int i = 0; i < 4; i++)
        {
            GameObject g_zzkq = ShareMethods.GetSubGameObjectBySubName(subObj, "Furniture0" + (i + 1));
            // The child is taken out of its parent while its points are read and put back
            // afterwards. Being put back makes it the last child in Unity, which does not affect
            // the name lookups.
            g_zzkq.transform.parent = null;
            Mesh mesh = g_zzkq.GetComponent<MeshFilter>().mesh;
            Vector3 v1, v2;
            v1 = g_zzkq.transform.TransformPoint(mesh.vertices[0]);
            v2 = g_zzkq.transform.TransformPoint(mesh.vertices[1]);
            //由于删减外墙的高度值，顶高和动线的y坐标不同，所以两节点点集合分别获取 顶高精确两个节点对应的墙高
            if (i == 2)
            {
                // Inserting the third child at index 1 reorders each list to Furniture01, 03, 02,
                // 04. For example, the order goes [p0, p1], then [p0, p2, p1], then [p0, p2, p1,
                // p3].
                a.Insert(1, v1);
                b.Insert(1, v2);
            }
            else
            {
                a.Add(v1);
                b.Add(v2);
            }
            g_zzkq.transform.parent = subObj.transform;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct 1");
        // Skirting data is added only when zhuZiTiJiaoXianID parses as an integer above 0. Text
        // that is not a number, or a value of 0 or less, skips it.
        if (int.TryParse(roomPro.zhuZiTiJiaoXianID, out zhuZiTiJiaoXianID))
        {
            if (zhuZiTiJiaoXianID > 0)
            {
                isHaveData = true;
                dto.TiJiaoXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(roomPro.zhuZiTiJiaoXianID);
                // The height is divided by ShareMethods.exceptNum. The crown height below is
                // divided the same way.
                dto.TiJiaoXianHeight = roomPro.zhuZiTiJiaoXianHeight / ShareMethods.exceptNum;
                dto.TiJiaoXianPoints = new List<CloudRenderPointDto>();
                foreach (Vector3 item in a)
                {
                    Debug.Log("_v3 = " + item);
                    CloudRenderPointDto pointDto = new CloudRenderPointDto();
                    pointDto.X = item.x;
                    pointDto.Y = item.y;
                    pointDto.Z = item.z;
                    dto.TiJiaoXianPoints.Add(pointDto);
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct 2");

        int zhuZiDingXianID = 0;
        // The crown line follows the same rule as the skirting line: its ID must parse to a
        // positive integer.
        if (int.TryParse(roomPro.zhuZiDingXianID, out zhuZiDingXianID))
        {
            if (zhuZiDingXianID > 0)
            {
                isHaveData = true;
                dto.DingXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(roomPro.zhuZiDingXianID);
                dto.DingXianHeight = roomPro.zhuZiDingXianHeight / ShareMethods.exceptNum;
                dto.DingXianPoints = new List<CloudRenderPointDto>();
                foreach (Vector3 item in b)
                {
                    CloudRenderPointDto pointDto = new CloudRenderPointDto();
                    pointDto.X = item.x;
                    // Each crown point is lowered by half the converted crown height. For example,
                    // a converted height of 0.1 puts the point 0.05 below the mesh vertex.
                    pointDto.Y = item.y - (roomPro.zhuZiDingXianHeight / ShareMethods.exceptNum / 2);
                    pointDto.Z = item.z;
                    dto.DingXianPoints.Add(pointDto);
                }
            }
        }
        // The entry is added when at least one of the two lines has data. An entry can hold only a
        // skirting line or only a crown line.
        if (isHaveData) cloudRender.zhuZiTiJiaoXianAndDingXians.Add(dto);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct end");
    }
    #endregion
}
