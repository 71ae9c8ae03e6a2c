/*
 * Shows and edits the signed-in customer's profile: nickname, company name, head image, company
 * logo, licence code, membership expiry and the list of extra company licences. Open asks
 * PCController for the customer record, and CustomerInfoCallBack fills the texts, starts
 * GetTexture downloads and rebuilds the licence list. The EditorState setter drives edit mode:
 * buttons set isSaveChange before flipping it, and leaving edit mode then either uploads through
 * UpdateCustomerInfo or refetches to discard the edits. After an upload, UpdateCallBack refetches,
 * and SaveAndQuit lets that refetch hand dataInfo to PersonHomePanel and close. Licence switching
 * and licence deletion go through their own PCController callbacks.
 */
using Ionic.Zip;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Init wires every listener and records the head image's starting texture, which
/// CustomerInfoCallBack puts back when the server has no image URL.
/// </summary>
public class CustomerDataInfoPanel : UIView
{

    public Button closeBtn;
    public Button editorBtn;
    public Button disBtn;
    public Button headBtn;

    public Button vipBtn;

    public Text vipText;
    public GameObject LogoText;
    public GameObject UploadText;
    public Text userNameText;
    public Text shipOnText;
    /// <summary>
    /// Filled from CustomerID by CustomerInfoCallBack and parsed with int.Parse when switching
    /// licence, so the licence switch relies on a completed fetch.
    /// </summary>
    string idText;
    public Text nickText;
    public Text teleText;
    public Text licenseText;
    //切换授权码
    public Button ChangeLicenseBtn;
    public InputField ChangeLicenseField;
    public Button ChangeLicenseConfirm;
    public Button ChangeLicenseCancel;

    public Text cpyNameText;
    public GameObject cpyNameLogo;
    public RawImage headImage;
    public InputField nickInput;
    public InputField companyNameInput;
    public GameObject logoLabel;
    public GameObject cmpLabel;
    public GameObject cmpLabellog;

    public Button logoBtn;
    public RawImage logoImage;
    public GameObject vipImage;

    public GameObject selectHeadPanel;
    public RawImage selectperosnRaw;
    public RawImage selectLogoRaw;
    public Button selectCloseBtn;
    public Button selcetBtn;
    public Button selectSureBtn;

    Texture2D headDefaulteTex;
    /// <summary>
    /// Last fetched customer record; it is passed to PersonHomePanel whenever this panel closes.
    /// </summary>
    GetCustomerInfoData dataInfo;

    /// <summary>
    /// Local paths of freshly picked images. A non-empty value means an upload is pending: it is
    /// sent by UpdateCustomerInfo and stops CustomerInfoCallBack from overwriting the picked image
    /// with the server copy. Open clears both, and the discard button clears the logo path.
    /// </summary>
    string headImageKey = string.Empty;
    string companyImagKey = string.Empty;
    string nickName = string.Empty;
    string companyName = string.Empty;

    public Image StateImage;
    public Sprite EditSprite;
    public Sprite SaveSprite;
    /// <summary>
    /// Set to true by the edit button and by a confirmed save before EditorState is flipped, and to
    /// false by discard; the setter reads it only when leaving edit mode.
    /// </summary>
    bool isSaveChange = false;//保存的时候上传

    public GameObject PersonPanel;
    public GameObject CompanyLicencePanel;

    public Button AddLicenceBtn;
    public Button AddLicenceBtn2;
    public GameObject CompanyLicencePrefab;
    public Transform CompanyLicenceContent;

    bool editorState;
    public bool EditorState
    {
        get { return editorState; }
        set
        {
            // Returning on an unchanged value means the fetch or upload below runs only on a real
            // transition.
            if (editorState == value)
                return;

            EditorText.text = value ? "保存" : "编辑";
            StateImage.sprite = value ? SaveSprite : EditSprite;
            EditorGameOrButtonState(value);
            editorState = value;

            // Entering edit mode skips both branches, because value and editorState are already
            // true, so a flag set on entry carries over to the exit. Leaving with the flag clear
            // refetches the server record, which overwrites the edited inputs. Leaving with it set
            // uploads and then clears it.
            if (!value && !isSaveChange)
            {
                PCController.pcController.personGetCustomerInfo(ZFTools.GetCustomerID(), CustomerInfoCallBack);
            }
            else if (!editorState && isSaveChange)
            {
                UpdateCustomerInfo();
                isSaveChange = false;
            }
            // The discard button exists only while editing.
            disBtn.gameObject.SetActive(value);
            // Outside edit mode the logo placeholder shows only when no logo texture is loaded; in
            // edit mode the upload hint takes its place.
            if (!value)
            {
                LogoText.SetActive(logoImage.texture == null);
                UploadText.SetActive(false);
            }
            else
            {
                LogoText.SetActive(false);
                UploadText.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Looked up on every access as the first Text under editorBtn.
    /// </summary>
    Text EditorText { get { return editorBtn.GetComponentInChildren<Text>(); } }
    /// <summary>
    /// Set when the close dialog chooses to save. CustomerInfoCallBack closes the panel after the
    /// post-upload refresh, and UpdateCallBack clears it on failure so the panel stays open.
    /// </summary>
    bool SaveAndQuit;
    public override void Init()
    {
        // While editing, closing asks about saving and CheckSaveCallback receives the choice;
        // otherwise the last record goes to PersonHomePanel and this panel closes.
        closeBtn.onClick.AddListener(() =>
        {
            if (EditorState)
            {
                GlobalAlterPanel.Instance.Open("是否保存修改?", "取消", "确定", "", CheckSaveCallback);
            }
            else
            {
                UIManger.Instance.OpenPanel<PersonHomePanel>().ReceiveInfoData(dataInfo);
                UIManger.Instance.OpenPanel<PersonHomePanel>().OpenWithRefreshData();
                Close();
            }
        });

        // The flag is set on both entry and exit, so the second press of this button saves.
        editorBtn.onClick.AddListener(() =>
        {
            if (!isSaveChange)
                isSaveChange = true;
            EditorState = !EditorState;

        });

        // Clearing the flag and the pending logo path makes the setter refetch, and lets
        // CustomerInfoCallBack reload the server logo over the discarded pick.
        disBtn.onClick.AddListener(() =>
        {
            isSaveChange = false;
            companyImagKey = string.Empty;
            EditorState = !EditorState;
        });

        // HeadPictureBack uploads as soon as a picture is chosen, whether or not edit mode is on.
        headBtn.onClick.AddListener(() =>
        {
            SelectPicturePanel.Instance.OpenDiaogBack(HeadPictureBack);
        });

        // Unsaved edits are discarded before the permission form opens.
        vipBtn.onClick.AddListener(() =>
        {
            if (EditorState)
                disBtn.onClick.Invoke();
            NoPermissionPanel.Instance.OpenOnlyForm();
        });

        // logoBtn is interactable only in edit mode (see EditorGameOrButtonState), so a picked
        // logo is uploaded when editing ends with a save.
        logoBtn.onClick.AddListener(() =>
        {
            SelectPicturePanel.Instance.OpenDiaogBack(CompanyPictureBack);
        });

        selectCloseBtn.onClick.AddListener(() =>
        {
            selectHeadPanel.SetActive(false);
        });

        selcetBtn.onClick.AddListener(() =>
        {
        });

        selectSureBtn.onClick.AddListener(() =>
        {

        });


        // The input row is the field's parent; it replaces the button and takes focus.
        ChangeLicenseBtn.onClick.AddListener(delegate ()
        {
            ChangeLicenseBtn.gameObject.SetActive(false);
            ChangeLicenseField.transform.parent.gameObject.SetActive(true);
            ChangeLicenseField.ActivateInputField();
        });

        // An empty code is rejected with a tip. Otherwise the loading overlay stays up until
        // personResetAndAgainBindLicenseCallBack closes it.
        ChangeLicenseConfirm.onClick.AddListener(delegate ()
        {
            if (string.IsNullOrEmpty(ChangeLicenseField.text))
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("请输入要切换的授权码", 2.5f);
                return;
            }
            LoadingPanel.loadingPanel.openLoading("正在切换，请稍候...", true);
            PCController.pcController.personResetAndAgainBindLicense(licenseText.text, ChangeLicenseField.text, int.Parse(idText), personResetAndAgainBindLicenseCallBack);

        });

        ChangeLicenseCancel.onClick.AddListener(delegate ()
        {
            ChangeLicenseBtn.gameObject.SetActive(true);
            ChangeLicenseField.transform.parent.gameObject.SetActive(false);
        });


        // EditorGameOrButtonState is called directly rather than through the setter, so the
        // initial display state triggers no fetch or upload.
        selectHeadPanel.SetActive(false);
        EditorGameOrButtonState(false);

        // Both add buttons act the same way: members get AddLicencePanel and everyone else gets
        // NoPermissionPanel.
        AddLicenceBtn.onClick.AddListener(delegate ()
        {
            if (ZFTools.IsVip)
                UIManger.Instance.OpenPanel<AddLicencePanel>().Open();
            else NoPermissionPanel.Instance.Open(2);
        });

        AddLicenceBtn2.onClick.AddListener(delegate ()
        {
            if (ZFTools.IsVip)
                UIManger.Instance.OpenPanel<AddLicencePanel>().Open();
            else NoPermissionPanel.Instance.Open(2);
        });

        // Captured once, from the texture set on the head image before any download.
        headDefaulteTex = headImage.mainTexture as Texture2D;
    }

    /// <summary>
    /// Confirm: SaveAndQuit is set and the flip from editing to display uploads; UpdateCallBack
    /// then refetches, and CustomerInfoCallBack closes the panel. Decline: the flag is cleared so
    /// the flip refetches, and the panel closes right away with the previously fetched record.
    /// </summary>
    private void CheckSaveCallback(bool IsCheck)
    {
        if (IsCheck)
        {
            SaveAndQuit = true;
            if (!isSaveChange)
                isSaveChange = true;
            EditorState = !EditorState;
        }
        else
        {
            isSaveChange = false;
            EditorState = !EditorState;
            UIManger.Instance.OpenPanel<PersonHomePanel>().ReceiveInfoData(dataInfo);
            UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            Close();
        }
    }

    /// <summary>
    /// Sizes the logo so its longer side is 150, or 60 when the image is square or nearly square
    /// (short/long ratio above 0.8). Example: 300x200 gives ratio 0.67, so the box is 150 by
    /// 150/300*200 = 100; 200x180 gives ratio 0.9, so it is 60 by 54. The path is kept in
    /// companyImagKey for the next save.
    /// </summary>
    void CompanyPictureBack(Texture2D texture, string companyImagePath, bool succeeded)
    {
        if (succeeded)
        {
            logoImage.texture = texture;
            texture.filterMode = FilterMode.Trilinear;
            int width = texture.width;
            int height = texture.height;
            float sizeDate = 150;
            if (width == height)
            {
                sizeDate = 60;
                logoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDate, sizeDate);
            }
            else if (width > height)
            {
                if ((float)height / width > 0.8f)
                {
                    sizeDate = 60;
                }
                logoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDate, sizeDate / width * height);
            }
            else
            {
                if ((float)width / height > 0.8f)
                {
                    sizeDate = 60;
                }
                logoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDate / height * width, sizeDate);
            }
            companyImagKey = companyImagePath;
        }
    }

    /// <summary>
    /// The upload also sends the current nickname and company inputs and any pending logo.
    /// </summary>
    void HeadPictureBack(Texture2D texture, string headImagePath, bool succeeded)
    {
        if (succeeded)
        {
            headImage.texture = texture;
            headImageKey = headImagePath;
            UpdateCustomerInfo();
        }
    }
    /// <summary>
    /// Open leaves edit mode first, and that transition itself refetches or uploads according to
    /// isSaveChange.
    /// </summary>
    public override void Open()
    {
        if (EditorState == true)
        {
            EditorState = false; //编辑需要该状态为false 不然手机平板顺序包会用开启编辑
        }

        // For this identity the company fields, VIP button and licence panel are hidden and the
        // person panel is widened to 1590; other identities get 780 with the company parts shown.
        if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
        {
            cmpLabellog.SetActive(false);
            cmpLabel.SetActive(false);
            cpyNameText.gameObject.SetActive(false);
            cpyNameLogo.gameObject.SetActive(false);
            logoLabel.SetActive(false);
            logoImage.gameObject.SetActive(false);
            vipBtn.gameObject.SetActive(false);
            CompanyLicencePanel.SetActive(false);
            PersonPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(1590, 0);
        }
        else
        {
            cmpLabellog.SetActive(true);
            cmpLabel.SetActive(true);
            cpyNameText.gameObject.SetActive(true);
            cpyNameLogo.gameObject.SetActive(true);
            logoLabel.SetActive(true);
            logoImage.gameObject.SetActive(true);
            vipBtn.gameObject.SetActive(true);
            CompanyLicencePanel.SetActive(true);
            PersonPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(780, 0);
        }

        // Members see the badge and the renew label; others see the purchase label.
        vipImage.SetActive(ZFTools.IsVip);
        if (ZFTools.IsVip)
            vipText.text = "立即续费";
        else
            vipText.text = "购买会员";
        base.Open();
        // The keys are cleared before the fetch so its callback loads the server images instead of
        // keeping earlier local picks.
        headImageKey = string.Empty;
        companyImagKey = string.Empty;
        nickName = string.Empty;
        companyName = string.Empty;

        PCController.pcController.personGetCustomerInfo(ZFTools.GetCustomerID(), CustomerInfoCallBack);
    }

    /// <summary>
    /// Write-only: merges the fetched profile fields into the stored login JSON and writes it back,
    /// keeping its other fields. It does nothing for a null record or when no login data is stored.
    /// </summary>
    GetCustomerInfoData SetDeviceAutoLoginData
    {
        set
        {
            if (value == null)
                return;

            string localData = ZFTools.GetLoginD3UserDataJsonStr();

            if (string.IsNullOrEmpty(localData))
                return;


            var local_data = Newtonsoft.Json.JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(localData);

            //更新登录的身份信息
            local_data.ImageUrl = value.ImageUrl;
            local_data.NickName = value.NickName;
            local_data.CompanyIpadLogoUrl = value.PersonalCompanyLogoUrl;
            local_data.PhoneNumber = value.MobilePhoneNumber;
            local_data.YZAppMemberShipExpiredOn = value.MemberShipExpiredOn;
            ZFTools.SetLoginD3UserDataJsonStr(Newtonsoft.Json.JsonConvert.SerializeObject(local_data));
        }
    }
    /// <summary>
    /// Exits without touching the UI when another scene is current, the component is destroyed
    /// (Unity's overloaded null check) or the panel is inactive; in those cases SaveAndQuit is not
    /// acted on either.
    /// </summary>
    void CustomerInfoCallBack(bool state, GetCustomerInfoReponseData data)
    {
        if (ZFTools.IsCurrentScene(CustomerCenterType.cusomerIndex) == false)
            return;
        if (this == null || gameObject == null)
            return;

        if (!this.gameObject.activeSelf)
            return;
        if (data.IsOperationSuccess)
        {
            if (data.Result != null)
            {
                // The whole response is cached as JSON, but only the first record in Result is
                // used from here on.
                ZFTools.SetCustomerInfoDataJsonStr(Newtonsoft.Json.JsonConvert.SerializeObject(data));
                SetDeviceAutoLoginData = data.Result[0];

                // With no nickname, a fixed prefix plus the customer ID is shown; both forms get
                // two trailing spaces.
                if (!string.IsNullOrEmpty(data.Result[0].NickName))
                {
                    userNameText.text = data.Result[0].NickName + "  ";
                }
                else
                {
                    userNameText.text = "喜云-" + data.Result[0].CustomerID + "  ";
                }

                if (ZFTools.IsVip == true)
                {
                    // The expiry text is written only for members and only while its label is
                    // active.
                    if (data.Result[0].MemberShipExpiredOn != null && shipOnText.gameObject.activeSelf)
                    {

                        string tempTime = data.Result[0].MemberShipExpiredOn;

                        try
                        {
                            // Drops the last 8 characters of the expiry string, so a 19-character
                            // value keeps its first 11; strings of 8 characters or fewer are kept
                            // whole.
                            if (tempTime.Length > 8)
                            {
                                tempTime = tempTime.Substring(0, tempTime.Length - 8);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage(ex.Message, true);
                        }
                        shipOnText.text = "(喜云会员 " + tempTime + "到期)";
                    }
                }
                else
                {
                    shipOnText.text = "";
                }

                idText = data.Result[0].CustomerID.ToString();
                nickText.text = string.IsNullOrEmpty(data.Result[0].NickName) ? "喜云-" + data.Result[0].CustomerID : data.Result[0].NickName;
                teleText.text = data.Result[0].MobilePhoneNumber;
                licenseText.text = data.Result[0].LicenseCode + "";

                // Rebuilds both rows now so they fit the new text in this frame.
                LayoutRebuilder.ForceRebuildLayoutImmediate(userNameText.transform.parent.GetComponent<RectTransform>());
                LayoutRebuilder.ForceRebuildLayoutImmediate(ChangeLicenseBtn.transform.parent.GetComponent<RectTransform>());

                cpyNameText.text = data.Result[0].PersonalCompanyName;

                // Seeds the inputs so that entering edit mode starts from the fetched values.
                nickInput.text = nickText.text;
                companyNameInput.text = cpyNameText.text;

                // A server logo is downloaded only when no local pick is pending; with no URL the
                // texture is cleared and the placeholder is shown.
                if (!string.IsNullOrEmpty(data.Result[0].PersonalCompanyLogoUrl) && this.gameObject.activeSelf)
                {
                    if (string.IsNullOrEmpty(companyImagKey))
                    {
                        LogoText.SetActive(false);
                        StartCoroutine(GetTexture(data.Result[0].PersonalCompanyLogoUrl, true, logoImage));
                    }
                }
                else
                {
                    logoImage.texture = null;
                    LogoText.SetActive(true);
                }


                // Same rule for the head image, falling back to the texture captured in Init.
                if (!string.IsNullOrEmpty(data.Result[0].ImageUrl) && this.gameObject.activeSelf)
                {
                    if (string.IsNullOrEmpty(headImageKey))
                        StartCoroutine(GetTexture(data.Result[0].ImageUrl, false, headImage));
                }
                else
                {
                    headImage.texture = headDefaulteTex;
                }

                dataInfo = data.Result[0];


                // A null licence list gets the same empty-state layout as an empty one.
                if(data.Result[0].CustomerExtraLicenseList != null)
                {
                    // DestroyImmediate makes childCount drop at once, so the list is empty before
                    // new items are added.
                    for (int i = CompanyLicenceContent.childCount - 1; i >= 0; i--)
                    {
                        DestroyImmediate(CompanyLicenceContent.GetChild(i).gameObject);
                    }

                    if (data.Result[0].CustomerExtraLicenseList.Count == 0)
                    {
                        AddLicenceBtn.gameObject.SetActive(false);
                        AddLicenceBtn2.transform.parent.gameObject.SetActive(true);
                        CompanyLicenceContent.gameObject.SetActive(false);
                    }
                    else
                    {
                        AddLicenceBtn.gameObject.SetActive(true);
                        AddLicenceBtn2.transform.parent.gameObject.SetActive(false);
                        CompanyLicenceContent.gameObject.SetActive(true);

                        foreach (var license in data.Result[0].CustomerExtraLicenseList)
                        {
                            GameObject licenceItem = Instantiate(CompanyLicencePrefab, CompanyLicenceContent);
                            CompanyLicenseItem CompanyLicenseItem = licenceItem.GetComponent<CompanyLicenseItem>();
                            // Items are named by licence code so that DeleteLicenseCallback can
                            // find one with Find(licenseID) when that ID is the code.
                            licenceItem.name = license.LicenseCode;
                            CompanyLicenseItem.IDText.text = license.LicenseCode;
                            CompanyLicenseItem.NameText.text = license.CompanyName;
                            var logo_Path = ZFTools.GetLogoPath(license.CompanyID.ToString());
                            if (!string.IsNullOrEmpty(license.CompanyMiniLogoPath))
                            {
                                // Licence logos use a base length of 100 instead of 150.
                                StartCoroutine(GetTexture(license.CompanyMiniLogoPath, true, CompanyLicenseItem.LogoImage, 100f));
                            }

                            // Each handler captures its own foreach variable, so every delete
                            // button sends its own licence code after the confirm dialog.
                            CompanyLicenseItem.DeleteBtn.onClick.AddListener(delegate ()
                            {
                                GlobalAlterPanel.Instance.Open("是否确认删除工厂授权码？", "取消", "确定", "", (bool IsCheck) =>
                                {
                                    if (IsCheck)
                                    {
                                        PCController.pcController.personCustomerDeleteCompanyLicenseCode(license.LicenseCode, ZFTools.GetCustomerID(), DeleteLicenseCallback);
                                    }

                                });
                            });
                        }

                        // Bottom padding is 580 - 100 x count, but never below 80. For example, 2
                        // licences give 380, 5 give 80, and 6 give -20, which becomes 80.
                        var newPadding = CompanyLicenceContent.GetComponent<VerticalLayoutGroup>().padding;
                        int Offset = 580 - 100 * data.Result[0].CustomerExtraLicenseList.Count;
                        newPadding.bottom = Offset > 80 ? Offset : 80;
                        CompanyLicenceContent.GetComponent<VerticalLayoutGroup>().padding = newPadding;
                    }
                }
                else
                {
                    AddLicenceBtn.gameObject.SetActive(false);
                    AddLicenceBtn2.transform.parent.gameObject.SetActive(true);
                    CompanyLicenceContent.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // On failure the error is shown and the fields keep their previous values.
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }

        // Runs whether or not the fetch succeeded, so a confirmed save-and-quit still closes the
        // panel.
        if (SaveAndQuit)
        {
            SaveAndQuit = false;
            UIManger.Instance.OpenPanel<PersonHomePanel>().ReceiveInfoData(dataInfo);
            UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            Close();
        }
    }

    /// <summary>
    /// On success the matching item is removed and the padding is recomputed from the remaining
    /// childCount, which is already updated by DestroyImmediate. When nothing is left the
    /// empty-state add button returns, and ShowSingleProduct is marked as having changed licences.
    /// On failure a tip shows the server message when one exists.
    /// </summary>
    private void DeleteLicenseCallback(bool isSuccess, defaultData data, string licenseID)
    {
        if (isSuccess &&data!=null)
        {
            if (data.IsOperationSuccess)
            {
                ZFTools.AlertTips("解除成功！", 2f);
                UIManger.Instance.OpenPanel<ShowSingleProduct>().ChangedLicences = true;
                Transform LicenseItem = CompanyLicenceContent.Find(licenseID);
                if (LicenseItem != null)
                {
                    DestroyImmediate(LicenseItem.gameObject);
                    var newPadding = CompanyLicenceContent.GetComponent<VerticalLayoutGroup>().padding;
                    int Offset = 580 - 100 * CompanyLicenceContent.childCount;
                    newPadding.bottom = Offset > 80 ? Offset : 80;
                    CompanyLicenceContent.GetComponent<VerticalLayoutGroup>().padding = newPadding;
                }
                
                if (CompanyLicenceContent.childCount == 0)
                {
                    CompanyLicenceContent.gameObject.SetActive(false);
                    AddLicenceBtn.gameObject.SetActive(false);
                    AddLicenceBtn2.transform.parent.gameObject.SetActive(true);
                }
                LayoutRebuilder.ForceRebuildLayoutImmediate(CompanyLicenceContent.GetComponent<RectTransform>());
            }
            else
            {
                if (!string.IsNullOrEmpty(data.ErrorMessage))
                {
                    ZFTools.AlertTips("解除失败: " + data.ErrorMessage, 2f);
                }
                else
                {
                    ZFTools.AlertTips("解除失败", 1f);
                }

            }
        }
        else
        {
            if (data !=null && !string.IsNullOrEmpty(data.ErrorMessage))
            {
                ZFTools.AlertTips("解除失败: " + data.ErrorMessage, 2f);
            }
            else
            {
                ZFTools.AlertTips("解除失败", 2f);
            }
        }
    }

    /// <summary>
    /// Shows the image's "loadingMask" child while the WWW download runs, then hides it and assigns
    /// the texture. Logos are sized by the same rule as CompanyPictureBack, using deflength as the
    /// long side: with 100, a 400x100 logo becomes 100 by 25. On a download error nothing further
    /// changes.
    /// </summary>
    IEnumerator GetTexture(string url, bool isLogo, RawImage iamge, float deflength = 150f)
    {
        var loadingMask = iamge.transform.Find("loadingMask");
        if (loadingMask != null)
        {
            if (loadingMask.gameObject.activeSelf == false)
                loadingMask.gameObject.SetActive(true);
        }

        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            if (www.isDone)
            {
                //当所有的数据下载完成后，就关闭进度窗口     

                var loadingMask1 = iamge.transform.Find("loadingMask");
                if (loadingMask1 != null)
                {
                    if (loadingMask1.gameObject.activeSelf)
                        loadingMask1.gameObject.SetActive(false);
                }

                Texture2D texture = www.texture;
                iamge.texture = texture;
                if (isLogo)
                {
                    texture.filterMode = FilterMode.Trilinear;
                    int width = texture.width;
                    int height = texture.height;
                    if (width == height)
                    {
                        deflength = 60;
                        iamge.GetComponent<RectTransform>().sizeDelta = new Vector2(deflength, deflength);
                    }
                    else if (width > height)
                    {
                        if ((float)height / width > 0.8f)
                        {
                            deflength = 60;
                        }

                        iamge.GetComponent<RectTransform>().sizeDelta = new Vector2(deflength, deflength / width * height);
                    }
                    else
                    {
                        if ((float)width / height > 0.8f)
                        {
                            deflength = 60;
                        }
                        iamge.GetComponent<RectTransform>().sizeDelta = new Vector2(deflength / height * width, deflength);
                    }
                }

            }
        }
    }


    /// <summary>
    /// On success the panel closes, the loading overlay is dismissed, IsSwitchCode is set and a
    /// fresh device auto-login starts with UIManger's callback. On failure the change button
    /// returns and the server error is shown.
    /// </summary>
    void personResetAndAgainBindLicenseCallBack(bool state, ResetAndAgainBindLicenseReponseData data)
    {
        if (data.IsOperationSuccess)
        {
            ChangeLicenseField.transform.parent.gameObject.SetActive(false);
            ChangeLicenseBtn.gameObject.SetActive(true);
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("切换成功", 2.5f);
            Close();
            if (LoadingPanel.loadingPanel != null)
            {
                LoadingPanel.loadingPanel.closeLoading();
            }
            PCController.IsSwitchCode = true;
            PCController.pcController.personNewDeviceAutoLogin(UIManger.Instance.myNewDeviceAutoLoginCallback);
        }
        else
        {
            ChangeLicenseField.transform.parent.gameObject.SetActive(false);
            ChangeLicenseBtn.gameObject.SetActive(true);
            if (LoadingPanel.loadingPanel != null)
            {
                LoadingPanel.loadingPanel.closeLoading();
            }
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("切换失败,请确认后重试...错误信息:" + data.ErrorMessage, 2.5f);
        }
    }

    /// <summary>
    /// Opens the selection overlay showing either the person image or the logo image, depending on
    /// the flag.
    /// </summary>
    private void ShowSelectPanel(bool sate)
    {
        selectHeadPanel.SetActive(true);
        selectperosnRaw.gameObject.SetActive(sate);
        selectLogoRaw.gameObject.SetActive(!sate);

    }

    /// <summary>
    /// Swaps the display texts for inputs. The company pair is switched only for identities that
    /// show company fields, so the fields Open hid stay hidden. Entering edit mode copies the
    /// current texts into the inputs.
    /// </summary>
    private void EditorGameOrButtonState(bool state)
    {
        nickInput.gameObject.SetActive(state);
        nickText.gameObject.SetActive(!state);
        if (ZFTools.PersonIdentity != CustomerIdentity.YeZhu)
        {
            companyNameInput.gameObject.SetActive(state);
            cpyNameText.gameObject.SetActive(!state);
        }
        logoBtn.interactable = state;
        if (state == true)
        {
            nickInput.text = nickText.text;
            companyNameInput.text = cpyNameText.text;
        }
    }

    /// <summary>
    /// Builds the request from the current inputs. Each pending image path is queued in keyFiles
    /// and its key is the file name without extension, so a path ending in "abc.jpg" gives "abc". A
    /// pending logo is also JPG-encoded from logoImage and stored locally through PathWay, and
    /// ShowSingleProduct is marked as having a changed logo.
    /// </summary>
    private void UpdateCustomerInfo()
    {
        UpdateCustomerInfoRequestData data = new UpdateCustomerInfoRequestData();
        data.CustomerID = ZFTools.GetCustomerID();
        data.Nickname = nickInput.text;
        data.PersonalCompanyName = companyNameInput.text;
        nickName = nickInput.text;
        companyName = companyNameInput.text;
        List<string> keyFiles = new List<string>();
        if (!string.IsNullOrEmpty(headImageKey))
        {
            keyFiles.Add(headImageKey);
            data.PersonalHeadImageKey = Path.GetFileNameWithoutExtension(headImageKey);

        }
        if (!string.IsNullOrEmpty(companyImagKey))
        {
            keyFiles.Add(companyImagKey);
            data.PersonalCompanyLogoKey = Path.GetFileNameWithoutExtension(companyImagKey);



            byte[] newLogo = (logoImage.texture as Texture2D).EncodeToJPG();
            ZFTools.PathWay(-999, "company.png", newLogo);
            UIManger.Instance.OpenPanel<ShowSingleProduct>().ChangedLogo = true;
        }

        AlertGlobalTipPanel.Instance.ShowTipsMessgae("正在上传...", 2.5f);

        PCController.pcController.personUpdateCustomerInfo(data, keyFiles, UpdateCallBack);


    }

    /// <summary>
    /// A successful update refetches, and that refetch finishes any pending save-and-quit; a
    /// failure clears SaveAndQuit so the panel stays open.
    /// </summary>
    void UpdateCallBack(bool state, defaultData data)
    {
        if (data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("更新成功", 2.5f);
            PCController.pcController.personGetCustomerInfo(ZFTools.GetCustomerID(), CustomerInfoCallBack);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("更新失败:" + data.ErrorMessage, 2.5f);
            SaveAndQuit = false;
        }
    }

    /// <summary>
    /// Uses the slide-out animation when the panel is active and the plain base close otherwise. It
    /// then empties the licence list, resets the licence widgets to their empty state, clears the
    /// logo and stops any downloads so they do not write into the closed panel.
    /// </summary>
    public override void Close()
    {
        if (gameObject.activeSelf)
            transform.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        else
            base.Close();
        for (int i = CompanyLicenceContent.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(CompanyLicenceContent.GetChild(i).gameObject);
        }
        ChangeLicenseField.transform.parent.gameObject.SetActive(false);
        ChangeLicenseBtn.gameObject.SetActive(false);
        CompanyLicenceContent.gameObject.SetActive(false);
        AddLicenceBtn.gameObject.SetActive(false);
        AddLicenceBtn2.transform.parent.gameObject.SetActive(true);
        logoImage.texture = null;
        StopAllCoroutines();
    }

}
