/*
 * Edits how a selected sub-material of a small model is textured. Scale, rotation and offset
 * sliders push each change to miniModelChangMaterial through FineTurning, keyed by the material's
 * name. Open finds the entry in MiniMaterialData by name and fetches its details from the server
 * when only its ID is known, then slides the panel in and fills it. Close slides it out and tears
 * it down. While SelectSetState copies stored values into the sliders, setState keeps their change
 * events from writing back.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangeMatNodePadPanel : MonoBehaviour {
    public Image MatImage;
    public Text MatText;
    public Button FavBtn;
    public Toggle EqualTog;
    public Slider ScaleHorizonSlider;
    public Slider ScaleVerticleSlder;
    public Text ScaleHorizonText;
    public Text ScaleVerticlenText;
    public Button ReseetScaleBtn;
    /// <summary>
    /// Set by EqualTog; while true, moving either scale slider copies its value to the other. The
    /// mirrored assignment fires the other slider's listener, which writes back the same value and
    /// stops there, because an unchanged slider value raises no event.
    /// </summary>
    bool isEqual = false;
    int defaultLength;
    int defaultWidth;

    public Slider RotateSlider;
    public Text RotateText;
    public Button ResetRotateBtn;

    public Slider MoveHorizonSlider;
    public Slider MoveVerticleSlder;
    public Text MoveHorizonText;
    public Text MoveVerticleText;
    public Button ResetMoveBtn;

    /// <summary>
    /// Shown only for a non-default material (MaterialID not zero) and hidden otherwise by
    /// setActiveState.
    /// </summary>
    public List<GameObject> ShowObjs=new List<GameObject>();

    /// <summary>
    /// The entry being edited; FineTurning and the favourite toggle read it, and Close sets it to
    /// null.
    /// </summary>
    public MiniModelMaterialData CurSelectMat;

    /// <summary>
    /// Entries of the current model, searched by materialName in Open and by MaterialID in the
    /// server and download callbacks.
    /// </summary>
    public List<MiniModelMaterialData> MiniMaterialData = new List<MiniModelMaterialData>() ;
    public void Initialize()
    {
        ReseetScaleBtn.onClick.AddListener(()=> {

            // Setting the sliders fires their listeners, so the reset is applied through
            // FineTurning as well.
            ScaleHorizonSlider.value = 1;
            ScaleVerticleSlder.value = 1;
        });
        ScaleHorizonSlider.onValueChanged.AddListener((float a) =>
        {
            if (isEqual)
                ScaleVerticleSlder.value = ScaleHorizonSlider.value;
            // Shown as a whole percentage truncated toward zero, e.g. 1.257 becomes 125%.
            ScaleHorizonText.text = ((int)(ScaleHorizonSlider.value * 100)).ToString() + "%";
            FineTurning();
        });
        ScaleVerticleSlder.onValueChanged.AddListener((float a) =>
        {
            if (isEqual)
                ScaleHorizonSlider.value = ScaleVerticleSlder.value;
            ScaleVerticlenText.text = ((int)(ScaleVerticleSlder.value * 100)).ToString() + "%";
            FineTurning();
        });
        EqualTog.onValueChanged.AddListener((bool n) => {
            isEqual = n;
        });


        ResetRotateBtn.onClick.AddListener(()=> {
            RotateSlider.value = 0;


        });
        RotateSlider.onValueChanged.AddListener((float a) =>
        {

            // Truncated the same way, e.g. 45.8 shows 45°.
            RotateText.text = ((int)RotateSlider.value).ToString()+"°";
            FineTurning();
        });

        ResetMoveBtn.onClick.AddListener(() => {

            MoveHorizonSlider.value = 0;
            MoveVerticleSlder.value = 0;


        });

        MoveHorizonSlider.onValueChanged.AddListener((float a) =>
        {

            MoveHorizonText.text = ((int)MoveHorizonSlider.value).ToString()+"%";
            FineTurning();
        });
        MoveVerticleSlder.onValueChanged.AddListener((float a) =>
        {

            MoveVerticleText.text = ((int)MoveVerticleSlder.value).ToString()+"%";
            FineTurning();
        });
        FavBtn.onClick.AddListener(()=> { FavrioutState = !FavrioutState; });
    }
    bool favrioutState = false;
    public bool FavrioutState
    {
        get { return favrioutState; }
        private set
        {
            if (value == favrioutState) return;
            // mat captures the entry at click time, so the callback updates that entry even if the
            // selection changes before the reply.
            MiniModelMaterialData mat = CurSelectMat;
            ZFTools.SetFavrioutState(mat.MaterialID, value, (bool n) =>
            {
                if (n)
                {
                    favrioutState = value;
                    mat.IsCusFav = value;
                    FavBtn.GetComponentInChildren<Text>().text = value ? "已收藏" : "收藏";
                    // On success and with the favourites page open, that page is reloaded through
                    // SetPageState.
                    if (HouseUIManger.Instance.MiniMatPanel.FavPanel.activeSelf)
                    {
                        HouseUIManger.Instance.MiniMatPanel.FavCtl.SetPageState(0, 20, 6, "");
                    }

                }
            }, 6);
        }

    }
    /// <summary>
    /// True only during SelectSetState's slider assignments, so their change events update labels
    /// without calling SetMatDataWithName.
    /// </summary>
    bool setState = false;
    public void SelectSetState()
    {
        if (CurSelectMat != null)
        {

            RoomProductMiniModelChangeMat curData=ShareMethods.shareMethods.miniModelChangMaterial.RetrunMaterialCurData(CurSelectMat.materialName);
            // Nothing is loaded unless the controller holds current data for this material name.
            if (curData != null)
            {
                FavBtn.gameObject.SetActive(true);
                favrioutState = CurSelectMat.IsCusFav;
                FavBtn.GetComponentInChildren<Text>().text = CurSelectMat.IsCusFav ? "已收藏" : "收藏";
                setState = true;
                // The equal toggle is cleared first so setting one scale slider cannot overwrite
                // the other.
                EqualTog.isOn = false;

                // Scale is default size over current size; a default width of 1000 with a current
                // width of 500 sets the slider to 2, shown as 200%.
                ScaleHorizonSlider.value = ((float)curData.deffaultSizeWidth / curData.sizeWidth);
                ScaleHorizonText.text = ((int)(ScaleHorizonSlider.value * 100)).ToString() + "%";



                ScaleVerticleSlder.value = ((float)curData.deffaultSizeHeight / curData.sizeHeight);
                ScaleVerticlenText.text = ((int)(ScaleVerticleSlder.value * 100)).ToString() + "%";



                RotateSlider.value = (float)curData.TexAngle;
                RotateText.text = ((int)RotateSlider.value).ToString()+"°";


                MoveHorizonSlider.value = (float)curData.texOffsetX;
                MoveHorizonText.text = ((int)MoveHorizonSlider.value).ToString()+"%";

                MoveVerticleSlder.value = (float)curData.texOffsetY;
                MoveVerticleText.text = ((int)MoveVerticleSlder.value).ToString()+"%";


                setState = false;
            }
        }
    }

    void FineTurning()
    {
        if (setState)
            return;
        // Rotation, both offsets and both scales are sent together, so any one slider change
        // resends the full set for CurSelectMat.
        ShareMethods.shareMethods.miniModelChangMaterial.SetMatDataWithName(CurSelectMat.materialName, RotateSlider.value, MoveHorizonSlider.value, MoveVerticleSlder.value , new Vector2(ScaleHorizonSlider.value,ScaleVerticleSlder.value));
    }

    /// <summary>
    /// Set by Open and cleared by Close; the close tween checks it, so reopening during the 0.2 s
    /// slide-out keeps the panel active.
    /// </summary>
    bool IsOpen = false;
    public void Open(string matName)//初始化界面
    {
        // Nothing opens unless the mini-material panel is active.
        if (HouseUIManger.Instance.MiniMatPanel.gameObject == null || !HouseUIManger.Instance.MiniMatPanel.gameObject.activeSelf)
            return;
        if (string.IsNullOrEmpty(matName) || this == null || gameObject == null)
        {
            return;
        }
        else
        {
            IsOpen = true;
            gameObject.SetActive(true);
            foreach (var item in MiniMaterialData)
            {
                if (item != null && item.materialName == matName)
                {
                    CurSelectMat = item;
                    // An entry with an ID but no change name has not been loaded, so its details
                    // are requested and the panel is filled later from SetMatCallBack; otherwise
                    // it is filled at once.
                    if( item.MaterialID != 0 && string.IsNullOrEmpty(item.materialChangeName))
                    {
                        CUserInterface.fnSetLoading("1");
                        MobileController.Instance.personGetMaterials(0, 1, 1, 0, item.MaterialID.ToString(), SetMatCallBack);
                    }
                    else
                        SettingSetActive(item);
                    // The sub-material is selected in the controller right away, without waiting
                    // for the server reply.
                    ShareMethods.shareMethods.miniModelChangMaterial.selectMiniModelSubMaterial(item);
                    return;
                }
            }
        }
    }
    public void SettingSetActive(MiniModelMaterialData node)
    {


        // When the panel is not already at x 200 it first slides there and fills on completion;
        // either way setActiveState then slides it to -157, giving an out-then-in motion when
        // switching materials while open.
        if (gameObject.transform.GetComponent<RectTransform>().anchoredPosition3D.x != 200)
        {
            gameObject.transform.GetComponent<RectTransform>().DOAnchorPos3DX(200, 0.2f).SetEase(Ease.OutFlash).OnComplete(() => { setActiveState(node); });
        }
        else
            setActiveState(node);
    }
    void setActiveState(MiniModelMaterialData node)
    {
        // MaterialID 0 marks the default material: sliders are not loaded, the label shows the
        // fixed default text, the panel height becomes 0 and ShowObjs are hidden.
        bool isOn = node.MaterialID != 0;
        if (isOn)
        {
            SelectSetState();
        }
        MatText.text = isOn ? node.materialChangeName : "默认材质";
        // The preview prefers MaterialTexture, then DiffuseTexture, and otherwise tints the image
        // with RGBColor and no sprite.
        if (node.MaterialTexture != null)
        {
            MatImage.sprite = Sprite.Create((node.MaterialTexture as Texture2D), new Rect(0, 0, (node.MaterialTexture as Texture2D).width, (node.MaterialTexture as Texture2D).height), new Vector2(0.5f, 0.5f));
            MatImage.color = Color.white;
        }
        else if (node.DiffuseTexture != null)
        {
            MatImage.sprite = Sprite.Create((node.DiffuseTexture as Texture2D), new Rect(0, 0, (node.DiffuseTexture as Texture2D).width, (node.DiffuseTexture as Texture2D).height), new Vector2(0.5f, 0.5f));
            MatImage.color = Color.white;
        }
        else
        {
            MatImage.sprite = null;
            MatImage.color = node.RGBColor;
        }

        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(426, isOn ? 765 : 0);
        for (int i = 0; i < ShowObjs.Count; i++)
        {
            ShowObjs[i].SetActive(isOn);
        }
        gameObject.transform.GetComponent<RectTransform>().DOAnchorPos3DX(-157, 0.2f).SetEase(Ease.InFlash);

    }
    void SetMatCallBack(bool state, MaterialsReponseResultData data)
    {
        // The reply can arrive after the panel has closed, so it is dropped, with the loading
        // indicator cleared, unless the panel is still active.
        if (this == null || gameObject == null || !gameObject.activeSelf)
        {
            CUserInterface.fnSetLoading("0");
            return;
        }
        if (data != null)
        {

            // The reply is used only while the ceiling editor is editing mini-model materials;
            // otherwise the loading indicator is just cleared.
            if (EditSculptureFurredCeiling.Instance != null && EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial)
            {
                if (data.IsOperationSuccess)
                {
                    // Only an exact single match is handled; any other count clears the loading
                    // indicator and shows the panel.
                    if (data.Result.Materials.Count == 1)
                    {

                        MaterialLibraryData materialData = data.Result.Materials[0];
                        // The first entry with the returned ID gets the name and favourite flag;
                        // the panel is filled only once its image loads in
                        // ChangeMatNodeLoadSprite, which also clears the loading indicator.
                        foreach (var item in MiniMaterialData)
                        {
                            if (item.MaterialID == materialData.ID)
                            {
                                item.materialChangeName = materialData.Name;
                                item.IsCusFav = materialData.IsCustomerFavorite;
                                favrioutState = materialData.IsCustomerFavorite;
                                FavBtn.gameObject.SetActive(true);
                                FavBtn.GetComponentInChildren<Text>().text = materialData.IsCustomerFavorite ? "已收藏" : "收藏";
                                StartCoroutine(ChangeMatNodeLoadSprite(materialData.DisplayImageUrl, materialData.ID));
                                return;
                            }
                        }
                    }
                    CUserInterface.fnSetLoading("0");
                    SettingSetActive(CurSelectMat);
                }
                else
                {
                    CUserInterface.fnSetLoading("0");
                    SettingSetActive(CurSelectMat);
                }
            }
            else
            {
                CUserInterface.fnSetLoading("0");
            }
        }
        else
        {
            CUserInterface.fnSetLoading("0");
        }
    }
    /// <summary>
    /// Downloads the display image and stores it as the MaterialTexture of the first entry with the
    /// given ID, making that entry current. Whether the URL is empty or the download fails, the
    /// loading indicator is still cleared and the panel filled with CurSelectMat.
    /// </summary>
    IEnumerator ChangeMatNodeLoadSprite(string url, int ID)
    {
        if (!string.IsNullOrEmpty(url))
        {

            WWW www = new WWW(url);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Texture2D tex = new Texture2D(1, 1, TextureFormat.PVRTC_RGB4, false);
                // LoadImage resizes the 1x1 placeholder to the decoded image's size.
                tex.LoadImage(www.bytes);
                tex.Apply();
                foreach (var item in MiniMaterialData)
                {
                    if (item.MaterialID == ID)
                    {
                        item.MaterialTexture = tex;
                        CurSelectMat = item;
                        break;
                    }
                }
            }

        }
        CUserInterface.fnSetLoading("0");
        SettingSetActive(CurSelectMat);
    }
    /// <summary>
    /// Applies a newly chosen library material to the current entry in place, found by reference,
    /// and refills the panel; does nothing when no entry is selected.
    /// </summary>
    public void ChangeMatRefresh(MaterialLibraryData data, Texture texture)
    {
        if (CurSelectMat != null)
        {
            for (int i = 0; i < MiniMaterialData.Count; i++)
            {
                if (MiniMaterialData[i] == CurSelectMat)
                {
                    MiniMaterialData[i].MaterialID = data.ID;
                    MiniMaterialData[i].materialChangeName = data.Name;
                    MiniMaterialData[i].MaterialTexture = texture;
                    MiniMaterialData[i].IsCusFav = data.IsCustomerFavorite;
                    CurSelectMat = MiniMaterialData[i];
                    SettingSetActive(MiniMaterialData[i]);
                    break;
                }
            }
        }

    }

    public void Close()
    {
        // The light state and selection are reset at once, but hiding and cleanup wait for the
        // slide-out to end.
        ShareMethods.shareMethods.miniModelChangMaterial.ResetLightState();
        CurSelectMat = null;
        IsOpen = false;
        gameObject.transform.GetComponent<RectTransform>().DOAnchorPos3DX(200, 0.2f).SetEase(Ease.OutFlash).OnComplete(() => {
            if (!IsOpen)
            {
                CleanState();
                FavBtn.gameObject.SetActive(false);
                gameObject.SetActive(false);
            }
        });
    }


    /// <summary>
    /// Clears the preview sprite, then asks Unity to unload unreferenced assets and runs a garbage
    /// collection.
    /// </summary>
    public void CleanState()
    {
        if (MatImage != null)
            MatImage.sprite = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

    }
}
