/*
 * Creates, loads, deletes and updates saved camera views, either on the home model (when no room
 * is given) or on a room's normal or panorama view list. Adding a view runs as a coroutine. It
 * creates the view record, captures an image, writes it as a PNG, waits for the file to appear,
 * and then uploads it. A successful upload replaces the local path with the returned URL, while a
 * failed upload removes the record again. Loading copies the stored camera settings onto the 3D
 * camera and its orbit component. The static reference used by other code is set in Awake.
 */
using System.IO;
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.Networking;

public class RenderCameraController : MonoBehaviour
{
    /// <summary>
    /// 对象RenderCameraController的静态引用
    /// </summary>
    public static RenderCameraController renderCameraController;
    /// <summary>
    /// 组件初始化
    /// </summary>
    void Awake()
    {
        // The last instance to wake becomes the shared reference, and callers reaching it before
        // any Awake get null.
        renderCameraController = this;

    }

    /// <summary>
    /// 添加视角
    /// </summary>
    public void addRenderCamera(RoomDto room, bool isPano)
    {
        // Runs as a coroutine so the capture can wait for frames, end of frame and the file write.
        StartCoroutine(curAddRenderCamera(room, isPano));
    }
    /// <summary>
    /// 添加视角
    /// </summary>
    private IEnumerator curAddRenderCamera(RoomDto room,bool isPano)
    {
        // The type code is sent to the iPad at the end: 0 for a normal room view, 1 for panorama,
        // 2 for the home model. The isPano check runs after the room check, so room null with
        // isPano true gives 1, not 2.
        var type = 0;
        RenderCameraDto _dto=null;

        if (room == null)
        {
            type = 2;

            _dto = ShareMethods.currentProgramData.addHomeModelRenderCameraDto();
        }
        else {
            _dto = room.addRenderCameraDto(isPano);
        }
        if (isPano)
        {
            type = 1;
        }
        // Waits one frame between creating the record and capturing.
        yield return 0;


        // If the record could not be created, nothing is captured, uploaded or reported to the
        // iPad.
        if (_dto != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addRenderCamera start  ", false);

            var guid = Guid.NewGuid().ToString();

            Texture2D screenshotTexture;
            // When the panel's camera switch is on, the image is read from its render texture at
            // full size; otherwise the screen is captured and shrunk to a thumbnail.
            if (UIBaseManger.GetWindow<RenderImagePanel>().SwitchCamera) {
                RenderTexture rt = UIBaseManger.GetWindow<RenderImagePanel>().RenderTex3D;

                int width = rt.width;
                int height = rt.height;
                screenshotTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);
                // ReadPixels reads from the active render texture, so the panel texture must be
                // made active first.
                RenderTexture.active = rt;
                screenshotTexture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
                screenshotTexture.Apply();

                string outPutFileFullPath = ShareMethods.ReturnChoosePath(guid + ".png", ShareMethods.currentProgramData.id.ToString());
                string outPutFullPath = outPutFileFullPath.Replace("/Furnitures/", "/FangAnBrowse/");
                byte[] RenderPngData = screenshotTexture.EncodeToPNG();
                ShareMethods.CreateAssetsFile(outPutFullPath.Replace("file://", ""), RenderPngData, RenderPngData.Length);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addRenderCamera 3  ", false);
                // Polls every 0.1 s until the file exists, taking Time.deltaTime off the counter
                // on each pass and stopping once it reaches zero.
                float time = 5.0f;
                while (!System.IO.File.Exists(outPutFullPath.Replace("file://", "")) && time > 0)
                {
                    yield return new WaitForSeconds(0.1f);
                    time -= Time.deltaTime;
                }

                RenderPngData = null;
                Destroy(screenshotTexture);
                screenshotTexture = null;
                // Holds the local path until the upload callback swaps in the remote URL.
                _dto.listImage = outPutFullPath;

            }
            else {
                //隐藏
                var curCanvas = GameObject.Find("PCCanvas");
                var CanvasTrans = curCanvas.transform;
                if (CanvasTrans != null)
                {
                    CanvasTrans.gameObject.SetActive(false);

                }
                GlobalObject.cameraRoam.GetComponent<Camera>().enabled=false;
                Rect r = new Rect(0, 0, Screen.width, Screen.height);
                screenshotTexture = new Texture2D((int)r.width, (int)r.height, TextureFormat.RGB24, false);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 1  ", false);

                // Screen pixels are only complete after the frame has rendered, so the read must
                // follow WaitForEndOfFrame.
                yield return new WaitForEndOfFrame();
                screenshotTexture.ReadPixels(r, 0, 0, false);
                screenshotTexture.Apply();
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 2  ", false);

                // Waits one more frame before the canvas is shown again.
                yield return screenshotTexture;

                if (CanvasTrans != null)
                {
                    CanvasTrans.gameObject.SetActive(true);

                }
                // The thumbnail is 240 pixels wide, and its height keeps the screen's aspect
                // ratio. For example, 1920x1080 gives 240x135. Only this thumbnail is written to
                // disk.
                var smallImg = ShareMethods.shareMethods.ScaleTexture(screenshotTexture, 240, (int)(r.height * 240f / r.width));

                screenshotTexture.name = guid;

                string outPutFileFullPath = ShareMethods.ReturnChoosePath(guid + ".png", ShareMethods.currentProgramData.id.ToString());
                string outPutFullPath = outPutFileFullPath.Replace("/Furnitures/", "/FangAnBrowse/");
                byte[] smallPngData = smallImg.EncodeToPNG();
                ShareMethods.CreateAssetsFile(outPutFullPath.Replace("file://", ""), smallPngData, smallPngData.Length);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addRenderCamera 3  ", false);
                float time = 5.0f;
                while (!System.IO.File.Exists(outPutFullPath.Replace("file://", "")) && time > 0)
                {
                    yield return new WaitForSeconds(0.1f);
                    time -= Time.deltaTime;
                }
                smallPngData = null;
                Destroy(screenshotTexture);
                screenshotTexture = null;
                _dto.listImage = outPutFullPath;

               
                // The roaming camera is only switched back on after the file wait, so it stays off
                // for up to the full polling time.
                GlobalObject.cameraRoam.GetComponent<Camera>().enabled = true;
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addRenderCamera end", false);
            }

            // Upload happens only if the file exists. After a timeout the record keeps its local
            // path and no toast is shown.
            if (!String.IsNullOrEmpty(_dto.listImage) && System.IO.File.Exists(_dto.listImage.Replace("file://","")))
            {
                // The callback runs later. Failure deletes the record using the same room and
                // isPano values, so it is removed from the list it was added to.
                PCController.pcController.personUploadFiles(_dto.listImage, guid + ".png", delegate (bool n, UploadFilesReponseData tempData)
                {
                    if (n && tempData.IsOperationSuccess)
                    {
                        // A successful response with an empty result list is treated as a failure.
                        if (tempData.Result.Count > 0)
                        {
                            _dto.listImage = tempData.Result[0].FileUrl;
                            CUserInterface.fnSetLoading("0");
                            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("视角保存完成",commonToast3DIOSType.YES);
                            UIBaseManger.GetWindow<RenderImagePanel>().RefreshRenderCamera();

                        }
                        else
                        {
                            CUserInterface.fnSetLoading("0");
                            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("视角保存失败,请重新尝试",commonToast3DIOSType.NO);
                            deleteRenderCamera(room, _dto.GUID, isPano);
                        }
                    }
                    else
                    {
                        CUserInterface.fnSetLoading("0");
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("视角保存失败,请重新尝试", commonToast3DIOSType.NO);
                        deleteRenderCamera(room, _dto.GUID, isPano);
                    }
                });
          
            }
            // The iPad is told the type right after the upload starts, not when the upload
            // finishes.
            if (ShareMethods.curDeviceType == MyDeviceType.iPad)
            {
                CSencesController.Instance.fnGetRenderCameraListToU3D(type.ToString());
            }
        }
    }
    /// <summary>
    ///读取视角
    /// </summary>
    public void loadRenderCamera(RoomDto room,string guid, bool isPano)
    {
        RenderCameraDto _dto = null;

        if (room == null)
        {
            // A null room means the guid is looked up among the home model views.
            _dto = ShareMethods.currentProgramData.loadHomeModelRenderCamera(guid);
    
        }
        else
        {
            _dto = room.loadRenderCamera(guid, isPano);
        }
        if (_dto != null)
        {
            // The stored values are cast to float before use: field of view and near clip plane on
            // the camera, then orbit target position, distance, yaw and pitch.
            if (CHouse3D.cHouse3D._3DCamera.GetComponent<Camera>() != null)
            {
                CHouse3D.cHouse3D._3DCamera.GetComponent<Camera>().fieldOfView = (float)_dto.fieldOfView;
                CHouse3D.cHouse3D._3DCamera.GetComponent<Camera>().nearClipPlane = (float)_dto.clippingPlanes;
            }
            if (CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>() != null)
            {
                CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().target.localPosition = new Vector3((float)_dto.targetLocalPositionX, (float)_dto.targetLocalPositionY, (float)_dto.targetLocalPositionZ);
                CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealDistance = (float)_dto.idealDistance;
                CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealYaw = (float)_dto.idealYaw;
                CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch = (float)_dto.idealPitch;
            }
            // The panel is notified only when a record was found; otherwise a failure toast is
            // shown.
            UIBaseManger.GetWindow<RenderImagePanel>().loadRenderCameraEnd(_dto);
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("视角读取失败,请重新尝试", commonToast3DIOSType.NO);
        }
    }
    /// <summary>
    ///删除视角
    /// </summary>
    public void deleteRenderCamera(RoomDto room,string guid, bool isPano)
    {
        // Uses the same routing as adding: a null room targets the home model, otherwise the
        // room's normal or panorama list chosen by isPano.
        if (room == null)
        {
            ShareMethods.currentProgramData.deleteHomeModelRenderCamera(guid);
        }
        else {
            room.deleteRenderCamera(guid, isPano);
        }
    }

    /// <summary>
    ///更新视角
    /// </summary>
    public void updateRenderCameraMainImage(string jsonStr)
    {
        // The JSON type uses the codes sent to the iPad (0 normal, 1 panorama, 2 home model). Any
        // other value changes nothing.
        UpdateRenderCameraMainImageDto _dto = JsonConvert.DeserializeObject<UpdateRenderCameraMainImageDto>(jsonStr);
        if (_dto.type == "0")
        {
            // The room comes from the currently clicked room GUID, not from the JSON. Only the
            // first matching view is updated, and an unknown GUID leaves every view unchanged.
            foreach (RenderCameraDto camera in ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID).cameraList)
            {
                if (camera != null && camera.GUID == _dto.GUID)
                {
                    camera.listImage = _dto.url;
                    break;
                }
            }
        }
        else if (_dto.type == "1")
        {
            foreach (RenderCameraDto camera in ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID).panoCameraList)
            {
                if (camera != null && camera.GUID == _dto.GUID)
                {
                    camera.listImage = _dto.url;
                    break;
                }
            }
        }
        else if (_dto.type == "2")
        {
            // The home model list is searched without using the clicked room.
            foreach (RenderCameraDto camera in ShareMethods.currentProgramData.homeModeCameraList)
            {
                if (camera != null && camera.GUID == _dto.GUID)
                {
                    camera.listImage = _dto.url;
                    break;
                }
            }
        }
    }

}
