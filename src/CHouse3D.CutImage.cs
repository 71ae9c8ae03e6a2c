/*
 * Captures images of the house scene and builds JSON payloads from the current program data,
 * alongside helpers that tie furniture to the wall or room it sits on. The furniture helpers walk
 * the static FurnitureInfoList and match a guid against one of two names: the parent object of a
 * parentWall tagged Wall, or the parentWall's own name. They then reparent, detach or destroy the
 * furniture. The capture coroutines read pixels either from the screen after the frame ends or
 * from CutImageCamera rendered into a temporary RenderTexture. They write PNG files under the
 * program's FangAnBrowse path, wait for the files to appear, and record the result in
 * currentProgramData.solutionTextures or a cloud render result. The two Request methods collect
 * products from every non-deleted room and serialize print or purchase data to JSON.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine.UI;
using Newtonsoft.Json;
public partial class CHouse3D : MonoBehaviour
{

    //检查此guid是否为墙的guid，如果是，则将家具放到父亲下面
    public static void inParent(string guid)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("inParent start  ");
        for (int i = 0; i < FurnitureInfoList.Count; i++)
        {
            // A parentWall tagged Wall is matched through its parent's name, so the guid names the
            // object that owns the wall; any other parentWall is matched by its own name. In both
            // cases the furniture becomes a child of parentWall itself, not of the matched object.
            if (FurnitureInfoList[i].parentWall.transform.CompareTag("Wall"))
            {
                if (FurnitureInfoList[i].parentWall.transform.parent.name == guid)
                {
                    FurnitureInfoList[i].furniture.transform.parent = FurnitureInfoList[i].parentWall.transform;
                }
            }
            else
            {
                if (FurnitureInfoList[i].parentWall.transform.name == guid)
                {
                    FurnitureInfoList[i].furniture.transform.parent = FurnitureInfoList[i].parentWall.transform;
                }
            }

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("inParent end  ");
    }

    //检查此guid是否为墙的guid，如果是，则将家具移到家具面板，摆脱父亲的控制，否则会一起删除
    public static void outParent(string guid)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("outParent start  ");
        for (int i = 0; i < FurnitureInfoList.Count; i++)
        {
            if (FurnitureInfoList[i].parentWall.transform.CompareTag("Wall"))
            {
                if (FurnitureInfoList[i].parentWall.transform.parent.name == guid)
                {
                    // Moving the furniture under the furniture panel takes it out of the matched
                    // object's hierarchy, so destroying that object afterwards leaves the
                    // furniture alive; the FurnitureInfoList entry is kept.
                    FurnitureInfoList[i].furniture.transform.parent = GlobalObject.furniturePanel.transform;
                }
            }
            else
            {
                // Same match as inParent; parentWall.name and parentWall.transform.name are the
                // same value.
                if (FurnitureInfoList[i].parentWall.name == guid)
                {
                    FurnitureInfoList[i].furniture.transform.parent = GlobalObject.furniturePanel.transform;
                }
            }

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("outParent end  ");
    }

    //检查此guid是否为墙的guid，如果是，则删除此家具
    public static void deleteFurniture(string guid)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteFurniture start  ");
        // Runs from the end of the list so that RemoveAt(i) only shifts entries already visited; a
        // forward loop would skip the entry after each removal. Example: with matches at indexes 1
        // and 2, the reverse pass removes 2 and then 1.
        for (int i = FurnitureInfoList.Count - 1; i >= 0; i--)
        {
            if (FurnitureInfoList[i].parentWall.transform.CompareTag("Wall"))
            {
                if (FurnitureInfoList[i].parentWall.transform.parent.name == guid)
                {
                    // Only the furniture GameObject is destroyed and the wall stays; the entry is
                    // removed right after, so later loops over the list never reach the destroyed
                    // object.
                    Destroy(FurnitureInfoList[i].furniture);
                    FurnitureInfoList.RemoveAt(i);
                }
            }
            else
            {
                if (FurnitureInfoList[i].parentWall.transform.name == guid)
                {
                    Destroy(FurnitureInfoList[i].furniture);
                    FurnitureInfoList.RemoveAt(i);
                }
            }

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteFurniture end  ");
    }

    //找父亲
    public static GameObject getFurnitureWall(string guid)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getFurnitureWall start  ");
        // Here guid is matched against the furniture's own name, not the wall's. The first match
        // wins: for a parentWall tagged Wall the wall's parent object is returned, otherwise the
        // parentWall itself, which mirrors the matching used by inParent.
        for (int i = 0; i < FurnitureInfoList.Count; i++)
        {
            if (FurnitureInfoList[i].furniture.name == guid)
            {
                var tempInfo = FurnitureInfoList[i];
                if (tempInfo.parentWall.CompareTag("Wall"))
                {
                    return tempInfo.parentWall.transform.parent.gameObject;
                }
                else
                {
                    return tempInfo.parentWall;
                }

            }
        }
        // Reached only when no furniture matched, so the end log and the null result always go
        // together.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getFurnitureWall end  ");
        return null;
    }

    /// <summary>
    /// Frames the whole floor plan for the orthographic CutImageCamera. It takes the bounding box
    /// of all points not marked deleted, parents the camera under houseAnchor, centres it on the
    /// box and sizes it from the larger side. Both offscreen capture paths call it before
    /// rendering.
    /// </summary>
    private void setCutImageCameraSizeAndPosition()
    {
        //3d情景位置原点定位
        ShareMethods.shareMethods.AddLogStrMessage("Goto3DSetHouseCenterPoint");

        // -1111111 marks a bound as not yet set; a point whose coordinate equals it exactly is
        // also treated as unset.
        float minX = -1111111, maxX = -1111111, minY = -1111111, maxY = -1111111;
        List<RoomPointDto> RoomPointList = ShareMethods.currentProgramData.PointList;
        bool isHaveWallPoint = false;
        foreach (RoomPointDto t in RoomPointList)
        {
            // DeleteStatus 1 marks a deleted point; only the remaining points count toward the
            // bounds.
            if (t.DeleteStatus != 1)
            {
                isHaveWallPoint = true;
                if (minX == -1111111 || minX > t.x)
                {
                    minX = (float)t.x;
                }
                if (maxX == -1111111 || maxX < t.x)
                {
                    maxX = (float)t.x;
                }
                if (minY == -1111111 || minY > t.y)
                {
                    minY = (float)t.y;
                }
                if (maxY == -1111111 || maxY < t.y)
                {
                    maxY = (float)t.y;
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("Goto3DSetHouseCenterPoint 11");
        // With no live points, the camera's parent, position and size are left as they were.
        if (isHaveWallPoint)
        {
            GlobalObject.CutImageCamera.gameObject.transform.parent = GlobalObject.houseAnchor.transform;
            // Example: x from 100 to 900 with Screen.width 1000 and localScale.x 2 gives
            // 800/1000*2+0.1 = 1.7; y from 200 to 500 with Screen.height 600 gives 300/600*2+0.1 =
            // 1.1. Both sides scale by localScale.x.
            float trueWidth = Mathf.Abs(maxX - minX) / Screen.width * GlobalObject.houseAnchor.transform.localScale.x + 0.1f;
            float trueHeight = Mathf.Abs(maxY - minY) / Screen.height * GlobalObject.houseAnchor.transform.localScale.x + 0.1f;

            // Centre of the box in houseAnchor local space, kept at the anchor's own local z; for
            // the example above that is (500, 350, z).
            var center = new Vector3(minX + (maxX - minX) / 2, minY + (maxY - minY) / 2, GlobalObject.houseAnchor.transform.localPosition.z);
            GlobalObject.CutImageCamera.gameObject.transform.localPosition = center;

            // When both sides are below 1 the size is raised to 1; otherwise the larger side wins,
            // 1.7 in the example.
            if (trueWidth < 1f && trueHeight < 1f)
            {
                GlobalObject.CutImageCamera.orthographicSize = 1f;
            }
            else
            {
                GlobalObject.CutImageCamera.orthographicSize = trueWidth > trueHeight ? trueWidth : trueHeight;
            }
        }
    }

    /// <summary>
    /// 电脑版截图
    /// </summary>
    public IEnumerator CutImage_PCAutoSave(D3ProductScreenshotRelationshipDto _autoImg = null)
    {
        // Captures the plan view offscreen and saves a full-size PNG plus a fixed 608 by 458 copy,
        // then records it on the program as the main image. When _autoImg is given, its gUID and
        // record are reused and updated; otherwise a new record is added with a fresh guid ending
        // in _Auto.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage_PCAutoSave start  ");

        Rect rect = new Rect(0, 0, Screen.width, Screen.height);

        // The RenderTexture has 24-bit depth and matches the screen size, so the read rect below
        // covers it exactly.
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 24);
        setCutImageCameraSizeAndPosition();
        GlobalObject.CutImageCamera.gameObject.SetActive(true);
        GlobalObject.CutImageCamera.targetTexture = rt;
        GlobalObject.CutImageCamera.Render();
        // ReadPixels reads from RenderTexture.active, so rt has to be active before the read.
        RenderTexture.active = rt;


        Texture2D cutImage = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        cutImage.ReadPixels(rect, 0, 0);
        cutImage.Apply();

        string guid = Guid.NewGuid().ToString() + "_Auto";
        if (_autoImg != null)
        {
            guid = _autoImg.gUID;
        }
        cutImage.name = guid;

        string filePath = ShareMethods.ReturnChoosePath(guid + ".png", ShareMethods.currentProgramData.id.ToString());
        string url = filePath.Replace("/Furnitures/", "/FangAnBrowse/");

        byte[] bs = cutImage.EncodeToPNG();
        ShareMethods.CreateAssetsFile(url.Replace("file://", ""), bs, bs.Length);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage_PCAutoSave 3  ");

        var time = 5f;
        // Yields in 0.1-second steps until the written file is visible or the timer runs out; the
        // coroutine continues either way, and nothing is raised if the file never appears.
        while (!File.Exists(url.Replace("file://", "")) && time > 0)
        {
            yield return new WaitForSeconds(0.1f);
            time -= Time.deltaTime;
        }
        bs = null;

        // Uses a fixed 608 by 458 size, whereas CutImage keeps the screen's aspect ratio.
        Texture2D smallImage = ShareMethods.shareMethods.ScaleTexture(cutImage, 608, 458);
        smallImage.name = guid + "_s.png";
        byte[] bs2 = smallImage.EncodeToPNG();
        // The small file sits beside the large one under the same guid, with _s before the
        // extension.
        string smallPath = url.Replace(guid + ".png", guid + "_s.png");
        ShareMethods.CreateAssetsFile(smallPath.Replace("file://", ""), bs2, bs2.Length);
        time = 5f;
        while (!File.Exists(smallPath.Replace("file://", "")) && time > 0)
        {
            yield return new WaitForSeconds(0.1f);
            time -= Time.deltaTime;

        }
        bs2 = null;

        D3ProductScreenshotRelationshipDto st2 = null;
        if (_autoImg != null)
        {
            st2 = _autoImg;
        }
        else
        {
            st2 = new D3ProductScreenshotRelationshipDto();
            st2.gUID = guid;
            ShareMethods.currentProgramData.solutionTextures.Add(st2);
        }
        st2.downLoadUrl = url;
        st2.SmallImageUrl = url.Replace(guid + ".png", guid + "_s.png"); //小图保持原guid
        st2.downLoadAllUrl = url;
        st2.statusUpload = 0;
        st2.Type = 0;


        // Only a new record becomes the main photo, and every other non-null record is cleared
        // first so exactly one is flagged. A reused record keeps its flag and room.
        if (_autoImg == null)
        {
            st2.houseGUID = ShareMethods.currentProgramData.gUID;
            st2.RoomGUID = null;

            foreach (var item in ShareMethods.currentProgramData.solutionTextures)
            {
                if (item != null)
                {
                    item.isMainPhoto = false;
                }
            }

            st2.isMainPhoto = true;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage_PCAutoSave begin 22222");
        Destroy(cutImage);
        Destroy(smallImage);

        // Detaches and releases the render target before rt is destroyed, then hides the camera so
        // it stops rendering.
        GlobalObject.CutImageCamera.targetTexture = null;
        RenderTexture.active = null; // added to avoid errors
        Destroy(rt);

        GlobalObject.CutImageCamera.gameObject.SetActive(false);
        // Set even for a reused record, whereas CutImage sets these names only for new auto
        // captures.
        ShareMethods.currentProgramData.MainImageFullName = guid + ".png";
        ShareMethods.currentProgramData.MainSmallImageFullName = guid + "_s.png";

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage_PCAutoSave end");
    }

    /// <summary>
    /// 大图截图功能
    /// </summary>
    /// <param name="isSaveAutoCutIamge">是否保存自动截图</param>
    /// <returns></returns>
    public IEnumerator CutImage(bool isSaveAutoCutIamge, D3ProductScreenshotRelationshipDto _autoImg = null)
    {

        // Captures either the visible screen (isSaveAutoCutIamge false) or the offscreen plan view
        // (true), saves full and small PNGs, and records a screenshot entry. Manual captures are
        // then reported to CSencesController and may restart the autosave countdown; new auto
        // captures become the main photo.
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        GameObject CanvasGObj = GameObject.Find("PCCanvas");
        if (isSaveAutoCutIamge)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
        if (CanvasGObj != null)
        {
            CanvasGObj.SetActive(false);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage start  ");


        GlobalObject.cameraRoam.GetComponent<Camera>().enabled = false;//避免截图出现2d

        // Waits for the frame to finish so the hidden canvas and the disabled camera take effect
        // before any pixels are read.
        yield return new WaitForEndOfFrame();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage begin 11111");
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);


        Texture2D cutImage = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        RenderTexture rt = null;
        if (isSaveAutoCutIamge)
        {
            rt = new RenderTexture((int)rect.width, (int)rect.height, 24);
            setCutImageCameraSizeAndPosition();
            GlobalObject.CutImageCamera.gameObject.SetActive(true);
            GlobalObject.CutImageCamera.targetTexture = rt;
            GlobalObject.CutImageCamera.Render();
            RenderTexture.active = rt;

            cutImage.ReadPixels(rect, 0, 0);
            cutImage.Apply();
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 1  ");
            // A second end-of-frame wait, so the screen read comes after this frame's rendering
            // with the canvas already hidden.
            yield return new WaitForEndOfFrame();

            // This path sets no RenderTexture, so the read comes from what was drawn to the
            // screen.
            cutImage.ReadPixels(rect, 0, 0, false);
            cutImage.Apply();

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 2  ");
            // Yielding a plain object resumes the coroutine on the next frame.
            yield return cutImage;
        }
        // The canvas comes back only after the pixels are in cutImage.
        if (CanvasGObj != null)
        {
            CanvasGObj.SetActive(true);
        }
        string guid = Guid.NewGuid().ToString();
        // Auto captures get an _Auto suffix, e.g. <guid>_Auto.png; a passed _autoImg overrides
        // both forms with its own gUID.
        if (isSaveAutoCutIamge) { guid += "_Auto"; }

        if (_autoImg != null)
        {
            guid = _autoImg.gUID;
        }
        cutImage.name = guid;

        string filePath = ShareMethods.ReturnChoosePath(guid + ".png", ShareMethods.currentProgramData.id.ToString());
        string url = filePath.Replace("/Furnitures/", "/FangAnBrowse/");

        #region 截图     截图存入数据库，
        byte[] bs = cutImage.EncodeToPNG();
        ShareMethods.CreateAssetsFile(url.Replace("file://", ""), bs, bs.Length);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 3  ");

        var time = 5f;
        while (!File.Exists(url.Replace("file://", "")) && time > 0)
        {
            yield return new WaitForSeconds(0.1f);
            time -= Time.deltaTime;
        }
        bs = null;
        // The small copy is 608 wide and keeps the screen's aspect ratio: at 1920 by 1080 its
        // height is (int)(1080*608/1920) = 342.
        Texture2D smallImage = ShareMethods.shareMethods.ScaleTexture(cutImage, 608, (int)(rect.height * 608f / rect.width));
        smallImage.name = guid + "_s.png"; //小图保持原guid

        byte[] bs2 = smallImage.EncodeToPNG();
        string smallPath = url.Replace(guid + ".png", guid + "_s.png");
        ShareMethods.CreateAssetsFile(smallPath.Replace("file://", ""), bs2, bs2.Length);
        time = 5f;
        while (!File.Exists(smallPath.Replace("file://", "")) && time > 0)
        {
            yield return new WaitForSeconds(0.1f);
            time -= Time.deltaTime;

        }


        bs2 = null;
        D3ProductScreenshotRelationshipDto st;
        if (_autoImg != null)
        {
            st = _autoImg;
        }
        else
        {
            st = new D3ProductScreenshotRelationshipDto();
            st.gUID = guid;
            ShareMethods.currentProgramData.solutionTextures.Add(st);
        }
        st.downLoadUrl = url;
        st.SmallImageUrl = url.Replace(guid + ".png", guid + "_s.png"); //小图保持原guid
        st.downLoadAllUrl = url;
        st.statusUpload = 0;
        st.Type = 0;

        st.houseGUID = ShareMethods.currentProgramData.gUID;
        // Auto captures and 2D captures get no room. 3D captures in furniture mode get the clicked
        // room. In other 3D modes RoomGUID is left unchanged.
        if (isSaveAutoCutIamge || !ShareMethods.is3D)
        {
            st.RoomGUID = null;
        }
        else if (ShareMethods.is3D && DrawRoomScript.drawRoomScript.AppCurrentMode == APPMode.Furniture)
        {
            st.RoomGUID = ShareMethods.currentClickRoomGUID;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 4  ");
        // Re-enabled only after the capture, because the screen read above relied on it being off.
        GlobalObject.cameraRoam.GetComponent<Camera>().enabled = true;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage begin 22222");
        // Waits one more frame before the full-size texture is destroyed.
        yield return cutImage;
        Destroy(cutImage);

        #endregion
        #region 自动截图
        Destroy(smallImage);
        if (isSaveAutoCutIamge)
        {
            GlobalObject.CutImageCamera.targetTexture = null;
            RenderTexture.active = null; // added to avoid errors
            Destroy(rt);

            GlobalObject.CutImageCamera.gameObject.SetActive(false);

            // Only new auto captures take over the main image names and the main photo flag;
            // reused records are left alone.
            if (_autoImg == null)
            {
                ShareMethods.currentProgramData.MainImageFullName = guid + ".png";
                ShareMethods.currentProgramData.MainSmallImageFullName = guid + "_s.png";

                foreach (var item in ShareMethods.currentProgramData.solutionTextures)
                {
                    if (item != null)
                    {
                        item.isMainPhoto = false;
                    }
                }
                st.isMainPhoto = true;
            }

            // In 3D, camera3D gets the screen back as its target and is rendered once.
            if (ShareMethods.is3D)
            {
                GlobalObject.camera3D.targetTexture = null;
                GlobalObject.camera3D.Render();
            }
        }
        else
        {
            // A manual capture fills the main image names only when none are set yet, so it never
            // replaces an existing main image.
            if (string.IsNullOrEmpty(ShareMethods.currentProgramData.MainImageFullName))
            {
                ShareMethods.currentProgramData.MainImageFullName = guid + ".png";
                ShareMethods.currentProgramData.MainSmallImageFullName = guid + "_s.png";
            }

            // The record is serialized with Json.NET and passed to CSencesController after the
            // capture-end call.
            CSencesController.Instance.fnCaptureEffectPictureEnd();
            string myJson = Newtonsoft.Json.JsonConvert.SerializeObject(st);


            CSencesController.Instance.fnCreateEffectPictureEndAddDBSendMessage(myJson);
            myJson = null;


            // Resets the autosave countdown to its full interval unless an autosave is running.
            if (!AutoSave.autoSaving)
            {
                AutoSave.autoSaveCurTimer = AutoSave.autoSaveTimer;
            }



        }
        #endregion

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage end");
    }

    /// <summary>
    /// 截图功能 -- 截取云渲染加载背景
    /// </summary>
    /// <param name="cloudRender">存储至服务后云渲染数据</param>
    /// <returns></returns>
    public IEnumerator CutImage_LoadingRender(CloudRenderResult cloudRender, bool IsHomeMode = false)
    {
        // Captures the area behind the cloud render loading screen and attaches the saved file to
        // cloudRender. Only the 608-wide scaled copy is written, under the plain guid.png name,
        // and no _s file is made.
        closeSetLight();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage_LoadingRender start  ");

        yield return new WaitForEndOfFrame();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage_LoadingRender begin 11111");
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        GameObject CanvasGObj = null;
        // With the panorama toggle on, the whole screen is captured with the canvas hidden;
        // otherwise the rect is the frame of the cut background panel.
        if (UIBaseManger.GetWindow<RenderImagePanel>().PanoRenderTog.isOn)
        {
            CanvasGObj = GameObject.Find("PCCanvas");

            if (CanvasGObj != null)
            {
                CanvasGObj.SetActive(false);
            }
        }
        else
        {
            RectTransform cutBG = UIBaseManger.GetWindow<RenderImagePanel>().CutBG;

            // CutBG2D replaces CutBG when CutBG's parent is inactive.
            if (!cutBG.parent.gameObject.activeSelf)
                cutBG = UIBaseManger.GetWindow<RenderImagePanel>().CutBG2D;
            // Children 1, 2 and 3 are taken as the frame's bottom-left, top-left and bottom-right
            // corners, and child 0 is not used. Their positions go straight into the ReadPixels
            // rect, so they have to be in screen pixels.
            Transform leftBottom = cutBG.GetChild(1);
            Transform leftTop = cutBG.GetChild(2);
            Transform rightBottom = cutBG.GetChild(3);
            // Example: corners at (100,50), (100,650) and (900,50) give a rect at (100,50) that is
            // 800 by 600.
            float width = Vector2.Distance(leftBottom.position, rightBottom.position);
            float height = Vector2.Distance(leftBottom.position, leftTop.position);
            rect = new Rect(leftBottom.position.x, leftBottom.position.y, width, height);
        }
        Texture2D cutImage = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage_LoadingRender 1  ");
        yield return new WaitForEndOfFrame();

        cutImage.ReadPixels(rect, 0, 0, false);
        cutImage.Apply();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage_LoadingRender 2  ");
        yield return cutImage;

        if (CanvasGObj != null)
        {
            CanvasGObj.SetActive(true);
        }

        string guid = Guid.NewGuid().ToString();

        cutImage.name = guid;

        string filePath = ShareMethods.ReturnChoosePath(guid + ".png", ShareMethods.currentProgramData.id.ToString());
        string url = filePath.Replace("/Furnitures/", "/FangAnBrowse/");

        #region 截图     截图存入数据库，          

        // Scaling keeps the rect's aspect ratio, so 800 by 600 becomes 608 by 456.
        Texture2D smallImage = ShareMethods.shareMethods.ScaleTexture(cutImage, 608, (int)(rect.height * 608f / rect.width));

        smallImage.name = guid + "_s.png"; //小图保持原guid

        byte[] bs2 = smallImage.EncodeToPNG();
        ShareMethods.CreateAssetsFile(url.Replace("file://", ""), bs2, bs2.Length);
        float timer = 5f;
        while (!File.Exists(url.Replace("file://", "")) && timer > 0)
        {
            yield return new WaitForSeconds(0.1f);
            timer -= Time.deltaTime;
        }

        bs2 = null;

        //结束云渲染 loading界面截图
        cloudRender.LoadingImagePath = url;
        // The JSON carries LoadingImagePath, set just above to the saved url.
        string myJson = Newtonsoft.Json.JsonConvert.SerializeObject(cloudRender);
        CSencesController.Instance.fnCreateCloudRenderResultEndSendMessage(myJson);

        Destroy(cutImage);
        #endregion
        Destroy(smallImage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult end ");

        // On devices other than Windows and iPad, the panorama camera is switched off if it was
        // set, and the cloud render status is reset to "0".
        if (ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.iPad)
        {
            if (isSetQuanJingCamera)
            {
                isSetQuanJingCamera = false;
                GlobalObject.quanJingXiangJi.SetActive(false);
            }

            SetCurCloudRenderStatus("0");
        }


        if (IsHomeMode)
        {
            showCeilingObject(false, true);
            // homeModeWallStatus 0, 1 and 2 restore full, half and no wall height; any other value
            // leaves the walls as they are.
            switch (homeModeWallStatus)
            {
                case 0:
                    HomeModeWallHeight("full");
                    break;
                case 1:
                    HomeModeWallHeight("half");
                    break;
                case 2:
                    HomeModeWallHeight("none");
                    break;
                default:
                    break;
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage_LoadingRender end");
    }
    /// <summary>
    /// 3D采购清单
    /// </summary>
    /// <returns></returns>
    public string RequestPrintInventoryData()
    {
        // Builds the print list JSON. It includes every screenshot record whose download url has
        // at least 6 characters, one RoomData with products per non-deleted room, and the house's
        // name, description and guid.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestPrintInventoryData start  ");
        // Cleared before the room walk below.
        alreadydetectionwall = "";
        PrintData pData = new PrintData();

        foreach (var item in ShareMethods.currentProgramData.solutionTextures)
        {
            // Records with a null or shorter url are left out of RoomImages.
            if (item.downLoadUrl != null && item.downLoadUrl.Length >= 6)
            {
                RoomImage roomImage = new RoomImage();
                roomImage.imagepath = item.downLoadUrl;
                roomImage.SmallImageUrl = item.SmallImageUrl;
                roomImage.RoomGUID = item.RoomGUID;
                roomImage.Type = item.Type;

                pData.RoomImages.Add(roomImage);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestPrintInventoryData 1  ");
        foreach (var room in ShareMethods.currentProgramData.RoomList)
        {
            if (room.DeleteStatus != 1)
            {
                RoomData roomData = new RoomData();

                roomData.Name = room.name;
                roomData.GUID = room.gUID;

                List<ProductDtos> ProductsList;
                GetProductAndWuCaiList(room, out ProductsList);
                roomData.ProductsList = ProductsList;
                pData.RoomList.Add(roomData);
            }

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestPrintInventoryData 2  ");
        pData.HouseIntroduction = ShareMethods.currentProgramData.Description;
        pData.HouseName = ShareMethods.currentProgramData.name;
        pData.HouseGUID = ShareMethods.currentProgramData.gUID;

        if (DrawRoomScript.drawRoomScript.currentChooseFloor != null)
        {
            // Takes the floor name up to the first underscore, e.g. "abc_1" gives "abc"; a name
            // without an underscore is used whole.
            pData.SelectedRoom = DrawRoomScript.drawRoomScript.currentChooseFloor.name.Split('_')[0];
        }

        string json = JsonConvert.SerializeObject(pData);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestPrintInventoryData end  ");
        return json;

    }

    /// <summary>
    /// 3D购买产品
    /// </summary>
    /// <returns></returns>
    public string RequestBuyProductsData()
    {
        // Builds the purchase JSON. Products from all non-deleted rooms that show a price are
        // looked up, split into online and offline lists, and given their price option titles.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestBuyProductsData start  ");
        alreadydetectionwall = "";
        BuyProductsData pData = new BuyProductsData();

        List<ProductDtos> ProductsList = new List<ProductDtos>();

        foreach (var room in ShareMethods.currentProgramData.RoomList)
        {
            if (room.DeleteStatus != 1)
            {
                List<ProductDtos> tempProduct;
                GetProductAndWuCaiList(room, out tempProduct);
                ProductsList.AddRange(tempProduct);
            }

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestBuyProductsData 1  ");
        List<string> proIdList = new List<string>();
        List<string> priceIdList = new List<string>();
        foreach (ProductDtos product in ProductsList)
        {
            if (product.IfShowPrice)
            {
                // Adds one id per product entry, so a product listed twice appears twice, e.g. ids
                // 12, 12 and 30 are joined as "12,12,30".
                proIdList.Add(product.productID.ToString() ?? "");
            }

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestBuyProductsData 2  ");
        //文字下方查询产品区分线上/线下  查询产品图片URL
        Dictionary<int, Products> proInfoDic;
        CSencesController.Instance.GetProductInfoByProducts(string.Join(",", proIdList.ToArray()), out proInfoDic);


        foreach (string proID in proIdList)
        {
            Products pro = null;
            // Products missing from the batch lookup are fetched one by one; a null result is
            // skipped.
            if (proInfoDic.ContainsKey(int.Parse(proID)))
            {
                pro = proInfoDic[int.Parse(proID)];
            }
            else
            {
                pro = CSencesController.Instance.fnGetProducts(proID);
            }

            if (pro != null)
            {
                // Only positive DefaultPriceID values are collected for the option-title lookup.
                if (pro.DefaultPriceID > 0)
                {
                    priceIdList.Add(pro.DefaultPriceID.ToString() ?? "");
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestBuyProductsData 3  ");
        Dictionary<int, int> ifShowPriceDic;
        CSencesController.Instance.GetProductIfShowPriceByProducts(string.Join(",", proIdList.ToArray()), out ifShowPriceDic);

        //查产品的默认选项名称
        Dictionary<int, List<string>> proPricesDic = null;
        // With no price ids the option lookup is skipped and proPricesDic stays null, which the
        // loop below checks before use.
        if (priceIdList.Count > 0)
        {
            CSencesController.Instance.GetProductPriceOptionTitleByPriceIDs(string.Join(",", priceIdList.ToArray()), out proPricesDic);
        }

        if (pData.CompanyList == null)
        {
            pData.CompanyList = new List<BuyProduct>();
        }

        if (pData.lineList == null)
        {
            pData.lineList = new List<BuyProduct>();
        }

        if (pData.onlineList == null)
        {
            pData.onlineList = new List<BuyProduct>();
        }

        // Sets the log level to debug before the per-product logging below.
        LogHelper.LogLevel = (int)LogHelper.Level.debug;
        LogHelper.I(base.GetType().ToString(), "RequestBuyProductsData 4");

        foreach (ProductDtos pro in ProductsList)
        {
            if (pro.IfShowPrice)
            {
                Products product = null;
                // Each entry's product info is looked up again here, by the int id rather than the
                // string.
                if (proInfoDic.ContainsKey(pro.productID))
                {
                    product = proInfoDic[pro.productID];
                }
                else
                {
                    LogHelper.I(base.GetType().ToString(), "proInfoDic does not contain any values 4");
                    product = CSencesController.Instance.fnGetProducts(pro.productID.ToString());
                }

                if (product != null)
                {
                    BuyProduct buyProduct = new BuyProduct();
                    buyProduct.productID = pro.productID.ToString() ?? "";
                    buyProduct.imageurl = product.SmallImageURL;
                    buyProduct.title = product.Name;

                    buyProduct.priceID = pro.productPriceID;
                    buyProduct.count = pro.count;
                    buyProduct.price = pro.price;
                    // priceID is parsed as an int for the lookup, so it has to hold a number
                    // whenever proPricesDic is non-null, otherwise int.Parse throws.
                    if (proPricesDic != null && proPricesDic.ContainsKey(int.Parse(buyProduct.priceID)))
                    {
                        buyProduct.priceOption = proPricesDic[int.Parse(buyProduct.priceID)];
                    }

                    // A show-price value of 1 puts the product in onlineList; any other value, or
                    // a missing entry, puts it in lineList.
                    if (ifShowPriceDic.ContainsKey(pro.productID))
                    {
                        if (ifShowPriceDic[pro.productID] == 1)
                        {
                            pData.onlineList.Add(buyProduct);
                        }
                        else
                        {
                            pData.lineList.Add(buyProduct);
                        }
                    }
                    else
                    {
                        pData.lineList.Add(buyProduct);
                    }
                }
            }

        }

        string json = JsonConvert.SerializeObject(pData);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestBuyProductsData end  ");
        return json;
    }
}
