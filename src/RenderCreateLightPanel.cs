/*
 * Fills a toggle list with lighting packages read from a JSON resource and passes the chosen one
 * on when confirmed. Each Open hides every existing item and loads the bird-view or the normal
 * package file. It picks office or home packages from the user's range, appends the empty
 * packages, and drops the normal-render types when the panorama switch is off. Items are then
 * created or re-shown by name, and the first visible item is switched on. Toggle listeners record
 * the chosen type in OnSelectPackage, which ConfirmLight sends on before opening the light
 * settings panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.IO;
using Newtonsoft.Json;


public class RenderCreateLightPanel : UIBase
{
    public Button CloseBtn;
    public Button ConfirmBtn;
    public Transform LightTrans;
    public GameObject ImageSelectPrefab;
    public GameObject RenderImagePanelObj;
    
    Color color = new Color(0.2f,0.2f,0.2f,1f);

    /// <summary>
    /// Written only by toggle listeners, when their item turns on.
    /// </summary>
    public RenderLightPackage OnSelectPackage;
    public override void Init()
    {
        CloseBtn.onClick.AddListener(() => { Close(); });
        ConfirmBtn.onClick.AddListener(() => { ConfirmLight(); });
    }

    public override void Open(string str)
    {
        base.Open(str);
        CreateLightPrefab();
    }

    public void CreateLightPrefab()
    {
        // Hiding every child first means that only packages listed in this load become visible
        // again further down.
        for (int i = 0; i < LightTrans.childCount; i++)
        {
            if (LightTrans.GetChild(i) != null)
            {
                LightTrans.GetChild(i).gameObject.SetActive(false);
            }
        }
        string Path = "Share/LightPackageJson_V2";
        if (JsonValue == "BirdView")
        {
            Path = "Share/LightPackageJson_V2_BirdView";
        }
        LightPackageData data = JsonConvert.DeserializeObject<LightPackageData>(Resources.Load<TextAsset>(Path).text);

        // If the range matches neither value, this stays empty and only the empty packages are
        // shown.
        List<lightpackage> packages = new List<lightpackage>();

        if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
        {
            packages = data.OfficeLightPackage;
        }
        else if(DrawRoomScript.drawRoomScript.UserCompanyRange == "民用")
        {
            packages = data.HomeLightPackage;
        }
       
        // This adds to the deserialized list itself, which is rebuilt on each call, so entries do
        // not pile up across opens.
        packages.AddRange(data.EmptyLightPackage);

        if (!UIBaseManger.GetWindow<RenderImagePanel>().SwitchPanoAndNormal)
        {
            // Walking backwards keeps RemoveAt from skipping the element that moves into a removed
            // slot.
            for (int i = packages.Count - 1; i >= 0; i--)
            {
                lightpackage package = packages[i];

                if (package.RenderlighType == RenderLightPackage.CVRenderNormal || package.RenderlighType == RenderLightPackage.CVRenderNormalGamma22)
                {
                    packages.RemoveAt(i);
                }
            }
        }
        foreach (lightpackage _lightpackage in packages)
        {
            // Packages with Display 0 get no item.
            if (_lightpackage.Display == 0)
            {
                continue;
            }

            // Items are looked up by name, so an item made on an earlier open is only re-shown and
            // does not get a second listener.
            if (LightTrans.Find(_lightpackage.Name)==null)
            {
                GameObject image_Select = Instantiate(ImageSelectPrefab, LightTrans);
                RenderImageItemNode light_Node = image_Select.GetComponent<RenderImageItemNode>();

                image_Select.transform.localScale = new Vector3(1.3f,1.3f,1);
                image_Select.name = _lightpackage.Name;
                
                light_Node.Text.text = _lightpackage.Name;

                light_Node.Text.color = color;

                string mainPath = _lightpackage.MainImageName;
                if (!string.IsNullOrEmpty(mainPath))
                {
                    // Strips a four-character extension before loading the sprite, e.g. "Main.png"
                    // becomes "Main".
                    mainPath = mainPath.Remove(mainPath.Length - 4, 4);
                    light_Node.Image.sprite = ZFTools.LoadSprite(mainPath, "3D/灯光套餐主图");
                }

                light_Node.Toggle.group = LightTrans.GetComponent<ToggleGroup>();

                // Each lambda captures its own package, and a toggle turning off leaves the
                // selection unchanged.
                light_Node.Toggle.onValueChanged.AddListener((bool flag) =>
                {
                    if (light_Node.Toggle.isOn)
                    {
                        OnSelectPackage = _lightpackage.RenderlighType;
                    }
                });
            }
            else
            {
                LightTrans.Find(_lightpackage.Name).gameObject.SetActive(true);
            }
        }

        // Turning the first visible item on inside the group turns the others off and fires its
        // listener, so a package is selected by default.
        if (LightTrans.childCount > 0)
        {
            Transform firstActiveItem = null;
            for (int i = 0; i < LightTrans.childCount; i++)
            {
                if (LightTrans.GetChild(i).gameObject.activeSelf &&
                    LightTrans.GetChild(i).GetComponent<RenderImageItemNode>() != null)
                {
                    firstActiveItem = LightTrans.GetChild(i);
                    break;
                }
            }

            if (firstActiveItem != null)
            {
                RenderImageItemNode node = firstActiveItem.GetComponent<RenderImageItemNode>();
                if (node != null)
                {
                    node.Toggle.isOn = true;
                }
            }

        }
    }

    public void ConfirmLight()
    {
        if (UIBaseManger.GetWindow<RenderTipImagePanel>().gameObject.activeSelf)
        {
            UIBaseManger.GetWindow<RenderTipImagePanel>().Close();
        }

        // The selected package type is passed on as its integer value in text form.
        CUserInterface.userInterface.fnCreateCustomLightPackage(Convert.ToInt32(OnSelectPackage).ToString());
        UIBaseManger.GetWindow<RenderImagePanel>().CreateLighPackage(true);
        RenderImagePanelObj.SetActive(false);
        UIBaseManger.GetWindow<RenderImageLightSettingPanel>().Open("");
        Close();
    }

    public override void Close()
    {
        // Closing goes through the panel's animation component rather than the base Close.
        transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }

}
