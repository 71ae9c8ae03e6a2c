/*
 * Lets the user adjust the brightness, contrast, saturation and gamma of a rendered photo, then
 * save, share, download or reset it. SetTexture opens the panel and starts a download.
 * LoadPictureTexture shows the image, renders it once through the processing material into RTpic,
 * and unlocks the sliders. Every slider change runs UpdateShader, which re-renders RTpic[0] into a
 * fresh temporary texture held in RTs and shows it. Confirm reads that texture back, writes big
 * and small JPG files and uploads them; UpdateImageCallback then reloads from the returned URL and
 * finishes a pending share, while a pending download runs after that reload.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;

public class ChangePhotoPanel : MonoBehaviour
{
    #region instance
    /// <summary>
    /// Created lazily from the ChangePotoPanel prefab, parented under PCCanvas in the PC scene and
    /// under Canvas elsewhere; it stays null when the matching canvas is not found, so callers get
    /// null in that case.
    /// </summary>
    public static ChangePhotoPanel Instance
    {
        get
        {
            if (ChangePhotoPanel.instance == null)
            {
                if (ZFTools.IsCurrentScene(SceneEnum.PCScene))
                {
                    if (GameObject.Find("PCCanvas") != null)
                    {
                        ChangePhotoPanel.instance = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("PC/3D/ChangePotoPanel"), GameObject.Find("PCCanvas").transform).GetComponent<ChangePhotoPanel>();
                    }
                }
                else if (GameObject.Find("Canvas") != null)
                {
                    ChangePhotoPanel.instance = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("PC/3D/ChangePotoPanel"), GameObject.Find("Canvas").transform).GetComponent<ChangePhotoPanel>();
                }
            }
            return instance;

        }
    }
    private static ChangePhotoPanel instance;
    #endregion instance

    public Button CloseBtn, BiggerBtn, PhotoBtn, ShareBtn, DownloadBtn, ResetBtn, ConfirmBtn;
    public RawImage Photo;
    public Slider LightSlider, ContrastSlider, SaturabilitySlider, GradationSlider;
    public InputField LightValue, ContrastValue, SaturabilityValue, GradationValue;
    [HideInInspector]
    public Texture PhotoTexture;
    public Shader ProcessShader;
    public Action<List<string>, int> DeleteCallBack;

    /// <summary>
    /// url is the full image address used for sharing and passed to ClickPhotoPanel.RefreshImage on
    /// close; smallurl is set only after a successful save.
    /// </summary>
    private string url, smallurl;
    private int Solutionid = 0;
    /// <summary>
    /// IsChanged turns true on any slider change and gates Confirm; IsShareBtn and IsDowloadBtn
    /// mark a share or download that waits for the save and reload to finish; IsIn3d selects which
    /// screen and data the panel updates.
    /// </summary>
    private bool IsChanged = false, IsShareBtn = false, IsDowloadBtn=false,IsIn3d=false;
    private Material Processmat;
    /// <summary>
    /// RTpic holds the unedited render of each loaded image, newest at index 0; RTs holds the
    /// edited render currently shown, replaced on each slider change.
    /// </summary>
    private List<RenderTexture> RTpic = new List<RenderTexture>(), RTs = new List<RenderTexture>();
    private RoomImage PicNode;

    /// <summary>
    /// Bounding box for the displayed photo; LoadPictureTexture fits the image's longer side to it.
    /// </summary>
    private Vector2 maxVec = new Vector2(1200, 900);

    /// <summary>
    /// Each access re-checks the shader but returns the cached material while it still uses
    /// ProcessShader, so only the first access allocates.
    /// </summary>
    private Material ChangeMat
    {
        get
        {
            Processmat = CheckShaderAndCreateMaterial(ProcessShader, Processmat);
            return Processmat;
        }
    }

    public void Awake()
    {
        // In the 3D flow the picture library reopens; otherwise the solution details panel is
        // shown and refreshed from the server.
        CloseBtn.onClick.AddListener(delegate ()
        {
            if (IsIn3d)
            {
              UIBaseManger.GetWindow<PictureLibraryPanel>().Open("");
            }
            else
            {
                UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().CloseWithActive();
                // Close() below resets Solutionid to 0 before the response arrives, so the value
                // is copied here and restored in the callback for GetCallBack to use.
                int closingSolutionid = Solutionid;
                PCController.pcController.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), PicNode.HouseGUID, (s, d) => { Solutionid = closingSolutionid; GetCallBack(s, d); });
            }
            Close();
        });
        BiggerBtn.onClick.AddListener(delegate ()
        {
            ChangePhotoBigShowPanel.Instance.ShowImage(Photo.texture as Texture2D);
        });
        // An unedited image is shared by its current URL at once; an edited one is first saved
        // through Confirm, and UpdateImageCallback shows the QR code for the new URL.
        ShareBtn.onClick.AddListener(delegate ()
        {
            if (!IsChanged)
            {
                if (!string.IsNullOrEmpty(url))
                {
                    QrCodeManger.Instance.InitializeQC(url, "");
                }
                else
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("地址有误,请重试", 2.5f);
                }
            }
            else
            {
                IsShareBtn = true;
                ConfirmBtn.onClick.Invoke();
            }
        });
        // Same pattern as share: with edits, the save runs first and LoadPictureTexture performs
        // the download once the saved image has been reloaded. Saving to disk is offered only on
        // Windows editor and player builds.
        DownloadBtn.onClick.AddListener(delegate ()
        {
            if (!IsChanged)
            {
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    SelectPicturePanel.Instance.SaveProject(PhotoTexture as Texture2D);
                }
                else
                {
                    PCController.pcController.showAlertMessage("该功能暂时不能使用", 3);
                }
            }
            else
            {
                IsDowloadBtn = true;
                ConfirmBtn.onClick.Invoke();
            }
        });
        // Asks the render-status service for the cloud render of this image; resetImageCallback
        // restores its original export.
        ResetBtn.onClick.AddListener(delegate ()
        {
            List<int> cloudrenderids = new List<int>();
            cloudrenderids.Add(PicNode.CloudRenderID);
            LoadingPanel.loadingPanel.openLoading("正在重置，请稍候...", true);
            PCController.pcController.personRenderStatus(ZFTools.GetCustomerID(), cloudrenderids, resetImageCallback);
        });
        // Confirm relies on RTs[0] holding the edited render, which UpdateShader puts there
        // whenever it sets IsChanged and a base render exists.
        ConfirmBtn.onClick.AddListener(delegate ()
        {
            if (IsChanged)
            {
                // ReadPixels copies from RenderTexture.active, so RTs[0] must be active during the
                // read; it is cleared right after.
                Texture2D SaveTexture = new Texture2D(Photo.texture.width, Photo.texture.height, TextureFormat.RGBA32, false);
                RenderTexture.active = RTs[0];
                SaveTexture.ReadPixels(new Rect(0, 0, Photo.texture.width, Photo.texture.height), 0, 0);
                SaveTexture.Apply();
                RenderTexture.active = null;
                byte[] bytes = SaveTexture.EncodeToJPG();
                List<string> paths = new List<string>();
                paths.Add(ZFTools.GetWindowsSaveFilePath() + "BigImage.jpg");
                paths.Add(ZFTools.GetWindowsSaveFilePath() + "SmallImage.jpg");
                ZFTools.FileWrite(paths[0], bytes);
                // The small copy is scaled to a width of 608 while keeping the aspect ratio, e.g.
                // 2000x1500 gives 608x456.
                byte[] smallbytes = ZFTools.ScaleTexture(SaveTexture, (int)(608), (int)(SaveTexture.height * 608f / SaveTexture.width), true).EncodeToJPG();
                ZFTools.FileWrite(paths[1], smallbytes);
                LoadingPanel.loadingPanel.openLoading("正在保存...", true);
                // Both files are uploaded under the image id, as id.jpg and id_s.jpg;
                // UpdateImageCallback handles the result and deletes the local files.
                PCController.pcController.personUpdateImageWithFilter(PicNode.HouseGUID, PicNode.imageID, PicNode.imageID + ".jpg", PicNode.imageID + "_s.jpg", paths, UpdateImageCallback);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("请先修改图片属性", 2.5f);
            }
        });
        // The first three sliders show in their fields as signed percentages, the gradation slider
        // as a 0 to 1 value.
        LightSlider.onValueChanged.AddListener(delegate (float a)
        {
            UpdateShader();
            SetFieldValueWithPer(LightSlider, LightValue);
        });
       ContrastSlider.onValueChanged.AddListener(delegate (float a)
        {
            UpdateShader();
            SetFieldValueWithPer(ContrastSlider, ContrastValue);
        });
        SaturabilitySlider.onValueChanged.AddListener(delegate (float a)
        {
            UpdateShader();
            SetFieldValueWithPer(SaturabilitySlider, SaturabilityValue);
        });
        GradationSlider.onValueChanged.AddListener(delegate (float a)
        {
            UpdateShader();
            SetFieldValueWithOne(GradationSlider, GradationValue);
        });
        // The text is checked as an integer before SetSliderValueWithPer parses it. When the
        // slider value changes, onValueChanged re-renders and rewrites the field, so input such as
        // 150 ends up shown as 100.
        LightValue.onEndEdit.AddListener(delegate (string a)
        {
            int t = 0;
            if (int.TryParse(LightValue.text, out t))
            {
                SetSliderValueWithPer(LightSlider, LightValue);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("输入有误请重新输入", 2.5f);
            }
        });
        ContrastValue.onEndEdit.AddListener(delegate (string a)
        {
            int t = 0;
            if (int.TryParse(ContrastValue.text, out t))
            {
                SetSliderValueWithPer(ContrastSlider, ContrastValue);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("输入有误请重新输入", 2.5f);
            }
        });
        SaturabilityValue.onEndEdit.AddListener(delegate (string a)
        {
            int t = 0;
            if (int.TryParse(SaturabilityValue.text, out t))
            {
                SetSliderValueWithPer(SaturabilitySlider, SaturabilityValue);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("输入有误请重新输入", 2.5f);
            }
        });
        // Accepts plain decimals like 0.75 or integers; a value such as .5 or -0.5 fails both
        // checks and shows an error.
        GradationValue.onEndEdit.AddListener(delegate (string a)
        {
            int t = 0;
            if (IsFloat(GradationValue.text) || int.TryParse(GradationValue.text, out t))
            {
                SetSliderValueWithOne(GradationSlider, GradationValue);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("输入有误请重新输入", 2.5f);
            }
        });
    }

    /// <summary>
    /// Matches only unsigned decimals with digits on both sides of the point, such as 0.5 or 12.25.
    /// </summary>
    private bool IsFloat(string str)
    {
        return  new Regex("^\\d+\\.\\d+$").IsMatch(str);
    }
    /// <summary>
    /// On success the image is reloaded from the returned URL, which also finishes a pending
    /// download. In the 3D flow the matching solution texture entry gets the new URLs and both
    /// undo/redo records are flagged. A pending share completes here. The temporary JPG files are
    /// deleted and the loading panel is closed whatever the outcome.
    /// </summary>
    private void UpdateImageCallback(bool IsSuccess, UpdateImageWithFilterResponseData data)
    {

        if (data.IsOperationSuccess)
        {
           StartCoroutine(LoadPictureTexture(data.Result.ImageURL));

            if (IsIn3d)
            {
                    foreach (var item in ShareMethods.currentProgramData.solutionTextures)
                    {
                        if (item.gUID == PicNode.imageID)
                        {
                            item.SmallImageUrl = data.Result.SmallImageURL;
                            item.downLoadAllUrl = data.Result.ImageURL;
                            item.downLoadUrl= data.Result.ImageURL;
                            if ( ClickPhotoPanel.Instance != null)
                            {
                                ClickPhotoPanel.Instance.updateMyURL(data.Result.ImageURL);
                            }
                        }
                }
                CHouse2D_UndoAndRedo.isRecordHave2D = true;
                CHous3D_UndoAndRedo.isRecordHave3D = true;
            }
            // These are the addresses Close hands to ClickPhotoPanel.RefreshImage.
            url = data.Result.ImageURL; 
            smallurl = data.Result.SmallImageURL;
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("保存成功", 2.5f);
            if (IsShareBtn)
            {
                IsShareBtn = false;
                if (!string.IsNullOrEmpty(url))
                {
                    QrCodeManger.Instance.InitializeQC(url, "");
                }
                else
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("地址有误,请重试", 2.5f);
                }
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("保存失败,请重试", 2.5f);
        }
        ZFTools.DeleteAssetsFile(ZFTools.GetWindowsSaveFilePath() + "BigImage.jpg");
        ZFTools.DeleteAssetsFile(ZFTools.GetWindowsSaveFilePath() + "SmallImage.jpg");
        LoadingPanel.loadingPanel.closeLoading();
    }

    /// <summary>
    /// The first render-status result holds the original export URLs. In the 3D flow the original
    /// is only downloaded and the solution texture entry updated. Otherwise LoadResetPictureTexture
    /// downloads it and uploads it again as the image, so the loading panel closes later, in
    /// UpdateImageCallback.
    /// </summary>
    private void resetImageCallback(bool state, GetRenderProejctStatusReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            if (data.Result[0] != null)
            {
                IsChanged = false;
                if (IsIn3d)
                {
                    StartCoroutine(LoadPictureTexture(data.Result[0].ExportImageUrl));

                    foreach (var item in ShareMethods.currentProgramData.solutionTextures)
                    {
                        if (item != null)
                        {
                            if (item.gUID == PicNode.imageID)
                            {
                                item.SmallImageUrl = data.Result[0].ExportSmallImageUrl;

                                // Whichever download URL field the entry already uses, full or
                                // plain, is the one replaced.
                                if (item.downLoadAllUrl!=null&&item.downLoadAllUrl.Length > 0)
                                {
                                    item.downLoadAllUrl = data.Result[0].ExportImageUrl;
                                }
                                else
                                {
                                    item.downLoadUrl = data.Result[0].ExportImageUrl;
                                }
                            }
                        }
                    }
                    CHouse2D_UndoAndRedo.isRecordHave2D = true;
                    CHous3D_UndoAndRedo.isRecordHave3D = true;
                    LoadingPanel.loadingPanel.closeLoading();
                }
                else
                {
                    StartCoroutine(LoadResetPictureTexture(data.Result[0].ExportImageUrl));
                }
                ResetPhotoValue();
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("已恢复至原图", 2.5f);
            }
            else
            {
                LoadingPanel.loadingPanel.closeLoading();
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("重置失败,请重试", 2.5f);
            }
        }
        else
        {
            LoadingPanel.loadingPanel.closeLoading();
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("重置失败,请重试", 2.5f);
        }
    }

    /// <summary>
    /// Shows the solution details panel for Solutionid, which the close handler restored just
    /// before calling here.
    /// </summary>
    private void GetCallBack(bool state, GetHouseLayoutSolutionDetailReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            if (data.Result != null)
            {
                UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().Initialize(data.Result, Solutionid, true);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有正确加载到样板间", 2f);
                return;
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3f);
        }
        ZFTools.CloseLoadingPanel();
    }
    /// <summary>
    /// Maps a percentage field onto the 0 to 2 slider range with 1 as neutral: 50 gives 1.5 and -30
    /// gives 0.7. Values below -100 clamp to 0 and values above 100 clamp to 2. The text must
    /// already be known to parse, as the onEndEdit handlers check.
    /// </summary>
    public void SetSliderValueWithPer(Slider slider,InputField Field)
    {
        var t = float.Parse(Field.text);
        if (t >= -100 && t <= 100)
        {
            slider.value = t > 0 ? 1 + t / 100 : 1 - (-t / 100);
        }
        else
        {
            if (t < -100)
            {
                slider.value = 0;
            }
            else
            {
                slider.value = 2;
            }
        }
    }
    /// <summary>
    /// Maps a 0 to 1 field onto the 0 to 2 slider by doubling, e.g. 0.25 gives 0.5. Out-of-range
    /// values clamp just inside the ends: any negative input gives 0.02 and anything above 1 gives
    /// 1.98.
    /// </summary>
    public void SetSliderValueWithOne(Slider slider, InputField Field)
    {
        var t = float.Parse(Field.text);
        if (t >= 0 && t <= 1)
        {
            slider.value = t * 2;
        }
        else
        {
            if (t < 0.01f)
            {
                slider.value = 0.02f;
            }
            else
            {
                slider.value = 1.98f;
            }
        }
    }

    /// <summary>
    /// Inverse of SetSliderValueWithPer: 1.5 shows 50 and 0.7 shows -30, rounded to whole numbers.
    /// </summary>
    public void SetFieldValueWithPer(Slider slider, InputField Field)
    {
        var value = slider.value > 1 ? (slider.value - 1) * 100 : (1 - slider.value) * (-100);
        Field.text = Math.Round(value, 0).ToString();
    }
    /// <summary>
    /// Halves the slider value and rounds it to two decimals, so the neutral 1 shows 0.5.
    /// </summary>
    public void SetFieldValueWithOne(Slider slider, InputField Field)
    {
        var value = slider.value / 2;
        Field.text = Math.Round(value,2).ToString();
    }

    /// <summary>
    /// Setting a slider value fires its onValueChanged listener when the value actually changes,
    /// which re-renders and can set IsChanged; a caller that needs a clean state clears IsChanged
    /// afterwards.
    /// </summary>
    public void ResetPhotoValue()
    {
        LightSlider.value = 1;
        ContrastSlider.value = 1;
        SaturabilitySlider.value = 1;
        GradationSlider.value = 1;
        LightValue.text = "0";
        ContrastValue.text = "0";
        SaturabilityValue.text = "0";
        GradationValue.text = "0.5";
    }
    /// <summary>
    /// Every call renders from RTpic[0], the unedited base, so adjustments do not compound. The
    /// previous edited texture is released before a new one is taken, leaving at most one entry in
    /// RTs. With no base render yet, only the material and IsChanged change.
    /// </summary>
    public void UpdateShader()
    {

        if (!IsChanged)
        {
            IsChanged = true;
        }
        ChangeMat.SetFloat("_Brightness", LightSlider.value);
        ChangeMat.SetFloat("_Saturation", SaturabilitySlider.value);
        ChangeMat.SetFloat("_Contrast", ContrastSlider.value);
        ChangeMat.SetFloat("_Gamma", GradationSlider.value);
        for (int i = 0; i < RTs.Count; i++)
        {
            RenderTexture.ReleaseTemporary(RTs[i]);

        }
        RTs.Clear();
        if (RTpic != null && RTpic.Count > 0)
        {
            var temp = RenderTexture.GetTemporary(RTpic[0].width, RTpic[0].height, 0);
            Graphics.Blit(RTpic[0], temp, ChangeMat);
            RTs.Add(temp);
            Photo.texture = temp;
        }
    }

    /// <summary>
    /// Returns the given material when it already uses this shader; otherwise it creates a new one
    /// marked DontSave so it is not saved with the scene. A missing or unsupported shader yields
    /// null.
    /// </summary>
    protected Material CheckShaderAndCreateMaterial(Shader shader, Material material)
    {
        if (shader == null)
        {
            return null;
        }

        if (shader.isSupported && material && material.shader == shader)
            return material;

        if (!shader.isSupported)
        {
            return null;
        }
        else
        {
            material = new Material(shader);
            material.hideFlags = HideFlags.DontSave;
            if (material)
                return material;
            else
                return null;
        }
    }

    /// <summary>
    /// Opens the panel for an image in the 3D flow. The sliders and the download button stay
    /// disabled until LoadPictureTexture has shown the image and re-enables them.
    /// </summary>
    public void SetTexture(RoomImage node,Action<List<string>, int> callback)
    {
        IsIn3d = true;
        // Off first if still sliding out, so its opening slide runs again.
        if (!GetComponent<PanelMoveXEvent>().IsOpen)
            gameObject.SetActive(false);
        gameObject.SetActive(true);
        LightSlider.enabled = false;
        ContrastSlider.enabled = false;
        SaturabilitySlider.enabled = false;
        GradationSlider.enabled = false;
        DownloadBtn.enabled = false;
        ResetPhotoValue();
        url = node.imagepath;
        PicNode = node;
        StartCoroutine(LoadPictureTexture(url));
        DeleteCallBack = callback;
    }
    /// <summary>
    /// Opens the panel for an image from the solution details view. The ids are wrapped into a new
    /// RoomImage so that save and reset read the same fields as in the 3D flow.
    /// </summary>
    public void SetTexture(string imageUrl, string guid, int cloudrenderid,string solutionGuid, int solutionid)
    {
        IsIn3d = false;
        // Off first if still sliding out, so its opening slide runs again.
        if (!GetComponent<PanelMoveXEvent>().IsOpen)
            gameObject.SetActive(false);
        gameObject.SetActive(true);
        LightSlider.enabled = false;
        ContrastSlider.enabled = false;
        SaturabilitySlider.enabled = false;
        GradationSlider.enabled = false;
        DownloadBtn.enabled = false;
        ResetPhotoValue();
        url = imageUrl;
        PicNode = new RoomImage();
        PicNode.imageID = guid;
        PicNode.CloudRenderID = cloudrenderid;
        PicNode.HouseGUID = solutionGuid;
        Solutionid = solutionid;
        StartCoroutine(LoadPictureTexture(url));
    }

    /// <summary>
    /// Only addresses starting with http, in any letter case, are fetched. On success the sliders
    /// are reset and IsChanged is cleared after that, since the reset itself may mark a change. The
    /// photo is fitted into maxVec by its longer side: 1600x1000 becomes 1200x750, 600x800 becomes
    /// 675x900, and a square image takes the portrait branch.
    /// </summary>
    private IEnumerator LoadPictureTexture(string url)
    {
        if (!string.IsNullOrEmpty(url) && url.ToLower().StartsWith("http"))
        {
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error) && www.isDone)
            {
                ResetPhotoValue();
                IsChanged = false;
                Texture2D t = www.texture;
                PhotoTexture = t;
                if (Photo != null)
                {
                    Photo.texture = PhotoTexture;
                    // The base render is made at full image resolution and stored only when the
                    // material exists; without it, UpdateShader has nothing to re-render.
                    RenderTexture temp = RenderTexture.GetTemporary(PhotoTexture.width, PhotoTexture.height, 0);
                    if (PhotoTexture.width > PhotoTexture.height)
                    {
                        Photo.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(maxVec.x, PhotoTexture.height * maxVec.x / PhotoTexture.width);

                    }
                    else
                    {
                        Photo.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(PhotoTexture.width * maxVec.y / PhotoTexture.height, maxVec.y);
                    }
                    if (ChangeMat != null)
                    {
                        Graphics.Blit(PhotoTexture, temp, ChangeMat);
                        RTpic.Insert(0, temp);
                    }
                }
                if (!LightSlider.enabled)
                {
                    LightSlider.enabled = true;
                }
                if (!ContrastSlider.enabled)
                {
                    ContrastSlider.enabled = true;
                }
                if (!SaturabilitySlider.enabled)
                {
                    SaturabilitySlider.enabled = true;
                }
                if (!GradationSlider.enabled)
                {
                    GradationSlider.enabled = true;
                }
                if (!DownloadBtn.enabled)
                {
                    DownloadBtn.enabled = true;
                }
                // A download requested before saving runs here, on the image just reloaded from
                // the saved URL.
                if (IsDowloadBtn)
                {
                    IsDowloadBtn = false;
                    if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                    {
                        SelectPicturePanel.Instance.SaveProject(PhotoTexture as Texture2D);
                    }
                    else
                    {
                        PCController.pcController.showAlertMessage("该功能暂时不能使用", 3);
                    }
                }
                ZFTools.CloseLoadingPanel();
            }
            else
            {
                // On failure a message is shown and a diagnostic is uploaded that includes the URL
                // and any WWW error.
                string error = "图片加载失败,请重试";
                PCController.pcController.showAlertMessage(error, 3);
                PCExampleClass example = new PCExampleClass();
                error = error + "ChangePhotoPanel - LoadPictureTexture - url: " + url;
                if (!string.IsNullOrEmpty(www.error))
                {
                    error = error + " www.error: " + www.error;
                }
                example.UploadAppDiagnosisForError(error);
            }
        }
        else
        {
            yield return 0;
            string error = "图片加载失败,请重试";
            PCController.pcController.showAlertMessage(error, 3);
            PCExampleClass example = new PCExampleClass();
            error = error + "PC ERROR  - ChangePhotoPanel - LoadPictureTexture - url: " + url;
            example.UploadAppDiagnosisForError(error);
        }
    }

    /// <summary>
    /// Downloads the original export and, unlike LoadPictureTexture, re-encodes it and uploads it
    /// as the image's big and small JPGs, the same way Confirm does, so the server copy is replaced
    /// by the original. UpdateImageCallback then reloads it and closes the loading panel.
    /// </summary>
    private IEnumerator LoadResetPictureTexture(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            Texture2D t = www.texture;
            PhotoTexture = t;
            Photo.texture = PhotoTexture;
            RenderTexture temp = RenderTexture.GetTemporary(PhotoTexture.width, PhotoTexture.height, 0);
            if (ChangeMat != null)
            {
                Graphics.Blit(PhotoTexture, temp, ChangeMat);
                RTpic.Insert(0, temp);
            }
            if (!LightSlider.enabled)
            {
                LightSlider.enabled = true;
            }
            if (!ContrastSlider.enabled)
            {
                ContrastSlider.enabled = true;
            }
            if (!SaturabilitySlider.enabled)
            {
                SaturabilitySlider.enabled = true;
            }
            if (!GradationSlider.enabled)
            {
                GradationSlider.enabled = true;
            }
            byte[] bytes = t.EncodeToJPG();
            List<string> paths = new List<string>();
            paths.Add(ZFTools.GetWindowsSaveFilePath() + "BigImage.jpg");
            paths.Add(ZFTools.GetWindowsSaveFilePath() + "SmallImage.jpg");
            ZFTools.FileWrite(paths[0], bytes);
            // Same 608-wide, aspect-keeping scaling as in Confirm.
            byte[] smallbytes = ZFTools.ScaleTexture(t, (int)(608), (int)((float)(t.height) * 608 / ((float)t.width)), true).EncodeToJPG();
            ZFTools.FileWrite(paths[1], smallbytes);
            PCController.pcController.personUpdateImageWithFilter(PicNode.HouseGUID, PicNode.imageID, PicNode.imageID + ".jpg", PicNode.imageID + "_s.jpg", paths, UpdateImageCallback);
        }
        else
        {
            string error = "图片加载失败,请重试";
            PCController.pcController.showAlertMessage(error, 3);
            PCExampleClass example = new PCExampleClass();
            LoadingPanel.loadingPanel.closeLoading();
            error = error + "ChangePhotoPanel - LoadResetPictureTexture - url: " + url;
            if (!string.IsNullOrEmpty(www.error))
            {
                error = error + " www.error: " + www.error;
            }
            example.UploadAppDiagnosisForError(error);
        }
    }

    /// <summary>
    /// ClickPhotoPanel is refreshed before url and smallurl are cleared, so it receives the latest
    /// saved addresses. StopAllCoroutines at the end keeps a pending download from writing into the
    /// closed panel.
    /// </summary>
    public void Close()
    {
        transform.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        ClickPhotoPanel.Instance.RefreshImage(smallurl, url);
        for (int i = 0; i < RTs.Count; i++)
        {
            RenderTexture.ReleaseTemporary(RTs[i]);
            RTs.Clear();
        }
        IsChanged = false;
        IsShareBtn = false;
        IsIn3d = false;
        Photo.texture = null;
        PhotoTexture = null;
        url = null;
        smallurl = null;
        PicNode = null;
        Solutionid = 0;
        ResetPhotoValue();
        // Releases every base render collected while the panel was open, since RTpic grows by one
        // per loaded image.
        for (int i = 0; i < RTpic.Count; i++)
        {
            RenderTexture.ReleaseTemporary(RTpic[i]);
        }
        RTpic.Clear();
        RTs.Clear();
        StopAllCoroutines();
    }
}
