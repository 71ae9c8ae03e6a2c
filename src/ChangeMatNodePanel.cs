/*
 * A side panel edits how one material of a mini model is mapped: scale, rotation and offset
 * sliders, each paired with a text field, whose changes are sent to the shared material changer.
 * Open picks the MiniMaterialData entry matching the given name. It either shows that entry at
 * once or first requests its data by ID, then downloads its image through SetMatCallBack and a
 * coroutine; both routes end in SettingSetActive. SettingSetActive slides the panel to its hidden
 * position if needed, fills it through setActiveState and slides it back in. The setState flag
 * stops FineTurning from sending slider writes back while stored values are being loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChangeMatNodePanel : UIBase {
    public List<GameObject> ShowObjs = new List<GameObject>();
    public Image MatImage;
    public Text MatText;
    public Button ReseetScaleBtn;
    public Slider ScaleHorizonSlider;
    public Slider ScaleVerticleSlder;
    public InputField ScaleHorizonInput;
    public InputField ScaleVerticleInput;
    public Toggle EqualTog;
    /// <summary>
    /// Mirrors EqualTog; while true, moving either scale slider copies its value to the other.
    /// </summary>
    private bool isEqual = false;
    private int defaultLength;
    private int defaultWidth;
    public Button ResetRotateBtn;
    public Slider RotateSlider;
    public InputField RotateInput;
    public Button ResetMoveBtn;
    public Slider MoveHorizonSlider;
    public Slider MoveVerticleSlder;
    public InputField MoveHorizonInput;
    public InputField MoveVerticleInput;
    public List<MiniModelMaterialData> MiniMaterialData = new List<MiniModelMaterialData>();
    public MiniModelMaterialData CurSelectMat;

    /// <summary>
    /// True only while SelectSetState writes stored values into the sliders, so their
    /// onValueChanged handlers do not push half-updated values to the material.
    /// </summary>
    private bool setState = false;

    /// <summary>
    /// Lets the close tween's completion tell whether Open was called again before the 0.2 s slide
    /// finished.
    /// </summary>
    private bool IsOpen = false;
    public override void Init(){
        ReseetScaleBtn.onClick.AddListener (delegate() {
            ScaleHorizonSlider.value = 1;
            ScaleVerticleSlder.value = 1;
        });

        ScaleHorizonSlider.onValueChanged.AddListener (delegate(float a) {
            if (isEqual) {
                // Setting the other slider fires its own handler, which copies the same value
                // back; Slider raises onValueChanged only when the value actually changes, so the
                // exchange stops there.
                ScaleVerticleSlder.value = ScaleHorizonSlider.value;
            }
            // The slider holds a factor and the field shows a whole percent, e.g. 1.257 becomes
            // "125" because the int cast truncates.
            ScaleHorizonInput.text = ((int)(ScaleHorizonSlider.value *100)).ToString();

            // Runs on every slider change, so each drag step updates the material live.
            FineTurning();
        });

        ScaleVerticleSlder.onValueChanged.AddListener (delegate(float a) {
            if (isEqual) {
                ScaleHorizonSlider.value = ScaleVerticleSlder.value;
            }
            ScaleVerticleInput.text = ((int)(ScaleVerticleSlder.value *100)).ToString();

            FineTurning();
        });

        ScaleHorizonInput.onEndEdit.AddListener (delegate(string a) {
            int tt = 0;
            // Text that does not parse leaves tt at 0, which the clamp below raises to 10.
            int.TryParse(ScaleHorizonInput.text,out tt);
            // Clamps the percent to 10..300, so the slider gets 0.1..3.0: "5" gives 0.1 and "450"
            // gives 3.0.
            tt = tt > 10 ? (tt <= 300 ?tt:300) : 10;
            // Assigning the slider fires its handler, which rewrites the field with the clamped
            // value and applies it.
            ScaleHorizonSlider.value =(float) tt /100;
        });

        ScaleVerticleInput.onEndEdit.AddListener (delegate(string a) {
            int tt = 0;
            int.TryParse(ScaleVerticleInput.text,out tt);
            tt = tt > 10 ? (tt <= 300 ?tt:300) : 10;
            ScaleVerticleSlder.value = (float)tt/100;
        });

        EqualTog.onValueChanged.AddListener (delegate(bool n) {
            isEqual = n;
        });

        ResetRotateBtn.onClick.AddListener (delegate() {
            RotateSlider.value = 0;
        });

        RotateSlider.onValueChanged.AddListener (delegate(float a) {
            RotateInput.text = ((int)RotateSlider.value).ToString();
            FineTurning();
        });

        RotateInput.onEndEdit.AddListener (delegate(string a) {
            int tt = 0;
            int.TryParse(RotateInput.text,out tt);
            // Clamps degrees to 0..360: negative or unparsable text gives 0, and "400" gives 360.
            RotateSlider.value = tt >0? (tt <= 360 ?tt:360) : 0;
        });

        ResetMoveBtn.onClick.AddListener (delegate() {
            MoveHorizonSlider.value = 0;
            MoveVerticleSlder.value = 0;
        });

        MoveHorizonSlider.onValueChanged.AddListener (delegate(float a) {
            MoveHorizonInput.text =  ((int)MoveHorizonSlider.value).ToString();
            FineTurning();
        });
        MoveVerticleSlder.onValueChanged.AddListener (delegate(float a) {
            MoveVerticleInput.text = ((int)MoveVerticleSlder.value).ToString();
            FineTurning();
        });

        MoveHorizonInput.onEndEdit.AddListener (delegate(string a) {
            int tt = 0;
            int.TryParse(MoveHorizonInput.text,out tt);
            // The offsets use the same 0..360 clamp as rotation.
            MoveHorizonSlider.value = tt >0? (tt <= 360 ?tt:360) : 0;
        });

        MoveVerticleInput.onEndEdit.AddListener (delegate(string a) {
            int tt = 0;
            int.TryParse(MoveVerticleInput.text,out tt);
            MoveVerticleSlder.value = tt >0? (tt <= 360 ?tt:360) : 0;
        });

    }
    public void SelectSetState()
    {
        if (CurSelectMat!=null)
        {
            // Looks up the mapping currently stored for this material name; if none is found, the
            // sliders are left unchanged.
            RoomProductMiniModelChangeMat temp = ShareMethods.shareMethods.miniModelChangMaterial.RetrunMaterialCurData(CurSelectMat.materialName);
            if (temp!=null)
            {
                setState = true;
                // The toggle is turned off first so that loading the horizontal scale does not
                // overwrite the vertical one.
                EqualTog.isOn = false;
                // The factor is default size over current size: a default of 100 and a current
                // width of 50 gives 2.0, shown as "200".
                ScaleHorizonSlider.value = (float)temp.deffaultSizeWidth/ (float)temp.sizeWidth;
                ScaleHorizonInput.text =  ((int)(ScaleHorizonSlider.value * 100)).ToString();
                ScaleVerticleSlder.value = (float)temp.deffaultSizeHeight /temp.sizeHeight;
                ScaleVerticleInput.text =  ((int)(ScaleVerticleSlder.value * 100)).ToString();

                RotateSlider.value = (float)temp.TexAngle;
                RotateInput.text = ((int)RotateSlider.value).ToString();

                MoveHorizonSlider.value = (float)temp.texOffsetX;
                MoveHorizonInput.text =  ((int)MoveHorizonSlider.value).ToString();
                MoveVerticleSlder.value = (float)temp.texOffsetY;
                MoveVerticleInput.text =((int)MoveVerticleSlder.value).ToString();
                setState = false;
            }
        }
    }



    public void CleanState(){
        if(MiniMaterialData != null)
            MiniMaterialData.Clear ();
        // The list is cleared first, so the dropped entries' textures no longer hold assets before
        // the unload and collection run.
        Resources.UnloadUnusedAssets ();
        GC.Collect ();
    }

    private void FineTurning()
    {
        // Ignores slider events raised while SelectSetState is loading values.
        if(setState)
            return;

        if (CurSelectMat != null) {
            ShareMethods.shareMethods.miniModelChangMaterial.SetMatDataWithName (CurSelectMat.materialName, RotateSlider.value, MoveHorizonSlider.value, MoveVerticleSlder.value, new Vector2 (ScaleHorizonSlider.value, ScaleVerticleSlder.value));
        }
    }

    public override void Open (string matName){
        // Set before base.Open, so a close tween still running will not call base.Close on
        // completion.
        IsOpen = true;
        base.Open(matName);
        foreach (var item in MiniMaterialData) {
            if(item !=null && item.materialName == matName){
                CurSelectMat = item;
                // A nonzero ID with no change name has not been fetched yet: loading is shown and
                // the request continues in SetMatCallBack. An ID of 0, or an entry already named,
                // is shown directly.
                if (item.MaterialID != 0 && string.IsNullOrEmpty(item.materialChangeName)) {
                    CUserInterface.fnSetLoading ("1");
                    PCController.pcController.personGetMaterials (0, 1, 1, 0, item.MaterialID.ToString(), SetMatCallBack);
                } else {
                    SettingSetActive (item);
                }
                // The selection is forwarded at once, even while the fetch is still pending.
                ShareMethods.shareMethods.miniModelChangMaterial.selectMiniModelSubMaterial (item);
                break;
            }
        }
    }

    public void SettingSetActive (MiniModelMaterialData node){
        // 200 is the same x that Close slides to; from any other x, the panel first slides there
        // over 0.2 s, then fills and slides in.
        if (transform.GetComponent<RectTransform> ().localPosition.x != 200) {
            gameObject.transform.GetComponent<RectTransform> ().DOAnchorPos3DX (200, 0.2f).SetEase (Ease.OutFlash).OnComplete (new TweenCallback (delegate() {
                setActiveState (node);
            }));
        } else {
            setActiveState (node);
        }
    }

    private void setActiveState (MiniModelMaterialData node) {
        // An ID of 0 is shown as the default material: only the label and swatch, a height of 185
        // and ShowObjs hidden. A nonzero ID loads the sliders and uses a height of 725.
        bool state = node.MaterialID != 0;
        if (state) {
            SelectSetState ();
        }
        MatText.text = state?node.materialChangeName:"默认材质";
        // The preview prefers the downloaded texture, then the diffuse texture, and otherwise a
        // plain color with no sprite.
        if (node.MaterialTexture != null) {
            Texture2D tem = node.MaterialTexture as Texture2D;
            MatImage.sprite = Sprite.Create (tem,new Rect(0,0,tem.width,tem.height),new Vector2(0.5f,0.5f));
            MatImage.color = Color.white;
        } else if (node.DiffuseTexture != null) {
            Texture2D tem = node.DiffuseTexture as Texture2D;
            MatImage.sprite = Sprite.Create (tem,new Rect(0,0,tem.width,tem.height),new Vector2(0.5f,0.5f));
            MatImage.color = Color.white;
        } else {
            MatImage.sprite = null;
            MatImage.color = node.RGBColor;
        }
        this.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (426, state ? 725 : 185);

        foreach (var item in ShowObjs) {
            item.SetActive (state);
        }
        // Slides in to the shown x of -157.
        this.gameObject.transform.GetComponent<RectTransform> ().DOAnchorPos3DX (-157, 0.2f).SetEase (Ease.InFlash);
    }

    private void SetMatCallBack (bool state, MaterialsReponseResultData data)
    {
            // The response may arrive after the panel was destroyed or hidden; Unity's overloaded
            // == makes a destroyed this compare equal to null. The loading indicator is cleared
            // and nothing is shown.
            if (this == null || this.gameObject == null || !this.gameObject.activeSelf) {
                CUserInterface.fnSetLoading ("0");
                return;
            }
            // The response is used only while the furred ceiling editor is in mini-model material
            // editing mode.
            if (data != null && EditSculptureFurredCeiling.Instance != null && EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial) {

                if (data.IsOperationSuccess) {
                    // Only a result with exactly one material is used. Returning here leaves the
                    // loading indicator on; the coroutine clears it.
                    if (data.Result.Materials.Count == 1) {
                        MaterialLibraryData M = data.Result.Materials [0];
                        foreach (var item in MiniMaterialData)
                        {
                            if(item.MaterialID == M.ID){
                                item.materialChangeName = M.Name;
                                StartCoroutine(ChangeMatNodeLoadSprite(M.DisplayImageUrl,M.ID));
                                return;
                            }
                        }
                    }
                }
                // Any other outcome shows the current entry without an image. Its change name
                // stays empty, so the next Open requests it again.
                CUserInterface.fnSetLoading ("0");
                if (CurSelectMat != null) {
                    SettingSetActive (CurSelectMat);
                }
            } else {
                CUserInterface.fnSetLoading ("0");
            }
    }

    private IEnumerator ChangeMatNodeLoadSprite(string url,int ID){
        if (!string.IsNullOrEmpty(url)) {
            WWW www = new WWW (url);
            // Suspends the coroutine until the download finishes.
            yield return www;
            if (www.isDone) {
                if (string.IsNullOrEmpty (www.error)) {
                    Texture2D texture = www.texture;
                    foreach (var item in MiniMaterialData) {
                        // The texture goes to the first entry with this ID, which also becomes the
                        // selection.
                        if (item.MaterialID == ID) {
                            item.MaterialTexture = texture;
                            CurSelectMat = item;
                            break;
                        } 
                    }
                }
            }
        }
        // Also reached for an empty URL or a failed download, so the panel is still shown and the
        // loading indicator cleared.
        CUserInterface.fnSetLoading ("0");
        if (CurSelectMat != null) {
            SettingSetActive (CurSelectMat);
        }
    }

    public void ChangeMatRefresh (MaterialLibraryData data, Texture texture)
    {
        if (CurSelectMat != null) {
            // Finds the selected entry by reference and replaces its ID, name and texture before
            // showing it again.
            for (int i = 0; i < MiniMaterialData.Count; i++) {
                if (MiniMaterialData [i] == CurSelectMat) {
                    MiniMaterialData [i].MaterialID = data.ID;
                    MiniMaterialData [i].materialChangeName = data.Name;
                    MiniMaterialData [i].MaterialTexture = texture;
                    CurSelectMat = MiniMaterialData [i];
                    SettingSetActive (MiniMaterialData [i]);
                    break;
                }
            }
        }
    }

    public override void Close (){
        ShareMethods.shareMethods.miniModelChangMaterial.ResetLightState ();
        // Cleared before the slide, so later callbacks do not re-show the old entry; base.Close
        // runs only if Open was not called during the 0.2 s tween.
        CurSelectMat = null;
        IsOpen = false;
        gameObject.transform.GetComponent<RectTransform> ().DOAnchorPos3DX (200, 0.2f).SetEase (Ease.OutFlash).OnComplete (new TweenCallback (delegate() {
            if(!IsOpen)
                base.Close ();
        }));
    }
}
