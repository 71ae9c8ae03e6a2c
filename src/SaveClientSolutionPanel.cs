/*
 * Collects customer, area and effect-image details for a house layout solution and hands them to
 * the save routine. Init wires the buttons and dropdowns, fills the province, city and county
 * lists from one nested dictionary, and builds five image slots. Open deserializes the solution
 * JSON into dto and copies its name, area and textures into the form. Customer details come either
 * from the stored current-client record or from the customer picker callback, and both paths write
 * the record back through saveCurClientDataJson. Clicking an image sets recorGUID, which
 * SaveClickHandle turns into the main-photo flag before it passes dto and clientData to
 * PCController.
 */
using DilitechUnityShare;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SaveClientSolutionPanel : UIBase
{
    public Button cancleBtn, saveBtn, oldClientsBtn, expandBtn;
    public InputField titleInput, contactName, telephoneInput, effectInput;
    public int houseType;
    public Dropdown houseStyle, houseBuild;
    public InputField villageName;
    public Dropdown province, city, country;
    public GameObject scrollView;
    public Transform imageParent;
    public GameObject imagePrefab;
    public Transform togglesParent;
    /// <summary>
    /// Filled once in Init, including inactive children; Open hides the toggle whose index equals
    /// PCController.CurrentRangeType and shows the rest.
    /// </summary>
    Toggle[] toggles;
    public GameObject hidePanel;
    ClientsResponseData clientData
    {
        get;
        set;
    }

    /// <summary>
    /// 方案保存参数
    /// </summary>
    HouseLayoutSolutionDto dto { get; set; }
    private Vector3 originalPos;        // 滚动框布局的原始位置  
    private Vector2 originalSize;        // 滚动框布局的原始尺寸  
    /// <summary>
    /// GUID of the image the user last clicked as main photo; while it is empty, saving leaves the
    /// main-photo flags in dto unchanged. Close clears it.
    /// </summary>
    string recorGUID = string.Empty;

    private List<string> _styleList = new List<string> { "现代", "欧式", "中式", "美式", "日式", "地中海", "田园", "新古典", "东南亚", "北欧", "新中式", "乡村", "工业", "混搭", "后现代" };

    private List<string> _houseBuild = new List<string> { "一居", "二居", "三居", "四居", "五居", "六居" };
    /// <summary>
    /// Image slots reused across openings; slot i's GameObject is named i, so ClickCallBack can map
    /// a click back to its slot.
    /// </summary>
    private List<MainImageNode> _imagePool;
    /// <summary>
    /// False means the scroll view has its original size and the detail panel is hidden.
    /// </summary>
    private bool _sizeState;

    public bool SizeState
    {
        get
        {
            return _sizeState;
        }

        private set
        {
            // An unchanged value skips the layout and label updates.
            if (_sizeState == value)
                return;
            if (value == true)
            {
                // Expanding sets a height of 815 and lowers the view by 238, both computed from
                // originalSize and originalPos, so repeated toggles do not drift.
                scrollView.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(originalSize.x, 815);
                scrollView.transform.localPosition = new Vector3(originalPos.x, originalPos.y - 238, 0);
                BtnName.text = "收起 -";
            }
            else
            {
                scrollView.transform.GetComponent<RectTransform>().sizeDelta = originalSize;
                scrollView.transform.localPosition = originalPos;
                BtnName.text = "更多 +";
            }
            // The detail panel is shown only while expanded.
            hidePanel.SetActive(value);
            _sizeState = value;
        }
    }
    UnityEngine.UI.Text btnName;
    public UnityEngine.UI.Text BtnName
    {
        get
        {
            // The label is looked up once in the expand button's children and then cached.
            if (null == btnName)
            {
                btnName = expandBtn.GetComponentInChildren<UnityEngine.UI.Text>();
            }
            return btnName;
        }
    }

    public override void Init()
    {
        cancleBtn.onClick.AddListener(() =>
        {
            // Cancelling while a design or new-build flow is pending with saveStatus 0 clears both
            // flags and switches to scene 0 before closing; in any other case it only closes.
            if (PCController.isDesignBtnClick || PCController.isNewBuildBtnClick)
            {
                if (PCController.saveStatus == 0)
                {
                    PCController.isNewBuildBtnClick = false;
                    PCController.isDesignBtnClick = false;
                    SceneSwitchEventHandler.CallSwitchScenes(0, false);
                }
            }
            Close();
        });

        // Fills all three area lists, so the cascade starts from the first province and its first
        // city.
        RefreshProvinceAndCity();


        // A change rebuilds only the lists below it, because the city and county options depend on
        // the province and city captions.
        province.onValueChanged.AddListener((int a) =>
        {
            RefreshCity();
        });
        city.onValueChanged.AddListener((int a) =>
        {
            RefreshCountry();
        });
        oldClientsBtn.onClick.AddListener(() =>
        {
            // The picker reports the chosen customer to CallBack.
            UIBaseManger.GetWindow<SelectCutomerPanel>().OpenPanel(CallBack);
        });
        saveBtn.onClick.AddListener(SaveClickHandle);
        expandBtn.onClick.AddListener(() =>
        {
            SizeState = !SizeState;

        });
        // Recorded before any toggle, because SizeState restores exactly these values when
        // collapsing.
        originalPos = scrollView.transform.localPosition;       // 香询布局的起始位置 
        originalSize = scrollView.transform.GetComponent<RectTransform>().sizeDelta;    // 香询布局的起始大小  
        //收起详细信息
        hidePanel.SetActive(false);

        houseStyle.ClearOptions();
        houseStyle.AddOptions(RoomStyleAndType.Instance.CurrentRangeStyle);
        //户型
        houseBuild.ClearOptions();
        houseBuild.AddOptions(_houseBuild);
        //房间死控制
        toggles = togglesParent.GetComponentsInChildren<Toggle>(true);

        // Builds five hidden image slots up front; Open grows the pool when a solution has more
        // textures.
        CreateImage(5);
    }

    void CallBack(ClientsResponseData data)
    {
        // The picked customer replaces the current record and is stored at once, so a later Open
        // reloads it.
        clientData = data;
        saveCurClientDataJson();
        SetCustomerInfo(data.Name, data.ContactName, data.PhoneNumber);
    }

    private void SetCustomerInfo(string nameStr, string contactNameStr, string phoneNumberStr)
    {
        titleInput.text = nameStr;
        contactName.text = contactNameStr;
        telephoneInput.text = phoneNumberStr;
    }

    public override void Open(string str)
    {
        base.Open(str);
        SizeState = false;
        // str must be the JSON of a HouseLayoutSolutionDto with a non-null solutionTextures list,
        // which is read further down.
        dto = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(str);
        for (int i = 0; i < toggles.Length; i++)
        {
            if (i != PCController.CurrentRangeType)
            {
                toggles[i].gameObject.SetActive(true);
            }
            else
            {
                toggles[i].gameObject.SetActive(false);
            }

        }

        // With no saved name, the default is a prefix plus ten digits of year, month, day, hour
        // and minute.
        if (string.IsNullOrEmpty(dto.name))
        {
            effectInput.text = "效果图" + System.DateTime.Now.ToString("yyMMddHHmm");
        }
        else
        {
            effectInput.text = dto.name;
        }

        //行政区域
        if (dto.houseSolutionArea != null)
        {
            villageName.text = dto.houseSolutionArea.CommunityName;
            // Only the caption text is overwritten and each dropdown keeps its selected index;
            // SetCurClientData reads these captions back, so the saved area is kept unless the
            // user picks another option.
            province.captionText.text = dto.houseSolutionArea.Province;
            city.captionText.text = dto.houseSolutionArea.City;
            country.captionText.text = dto.houseSolutionArea.County;
            houseBuild.captionText.text = dto.houseSolutionArea.HouseType;
        }


        //客户信息
        clientData = ZFTools.GetCurSelectClientDataJsonStr();
        if (clientData != null)
        {
            SetCustomerInfo(clientData.Name, clientData.ContactName, clientData.PhoneNumber);
        }
        else
        {
            clientData = new ClientsResponseData();
            clientData.GUID = System.Guid.NewGuid().ToString();
        }

        //效果图
        if (CreateImage(dto.solutionTextures.Count))
        {
            for (int i = 0; i < dto.solutionTextures.Count; i++)
            {
                _imagePool[i].item.SetActive(true);
                // The mask marks the texture that is currently flagged as main photo.
                if (dto.solutionTextures[i].isMainPhoto)
                {
                    _imagePool[i].mask.SetActive(true);
                }
                else
                {
                    _imagePool[i].mask.SetActive(false);
                }
                _imagePool[i].guid = dto.solutionTextures[i].gUID;
                // Each thumbnail downloads on its own coroutine, and its slot shows no new sprite
                // until that finishes.
                StartCoroutine(LoadSprite(dto.solutionTextures[i].SmallImageUrl, _imagePool[i].image));
                EventTriggerListener.Get(_imagePool[i].item).onClick = ClickCallBack;
            }
        }

    }

    void ClickCallBack(GameObject go)
    {
        int index;
        // The slot name is its pool index, set in CreateImage; the mask is shown on every slot
        // whose GUID matches the clicked one and hidden on the rest.
        if (int.TryParse(go.name, out index))
        {
            recorGUID = _imagePool[index].guid;
            foreach (var item in _imagePool)
            {
                if (item.guid == recorGUID)
                {
                    item.mask.SetActive(true);
                }
                else
                    item.mask.SetActive(false);
            }
        }
    }


    IEnumerator LoadSprite(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        // On a failed download, the image keeps whatever sprite it already had.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture2D = www.texture;
            Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(.5f, .5f));
            image.sprite = sprite;
            // Fits the texture inside a 290 by 210 box and keeps its aspect ratio: 1000 by 500
            // becomes 290 by 145, 400 by 800 becomes 105 by 210, and a square one becomes 210 by
            // 210.
            Vector2 size = new Vector2(290, 210);
            if (texture2D.width > texture2D.height)
                size = new Vector2(290, (int)((290f / texture2D.width) * texture2D.height));
            else
                size = new Vector2((int)((210f / texture2D.height) * texture2D.width), 210);
            image.rectTransform.sizeDelta = size;
        }
    }

    void SaveClickHandle()
    {
        // The design flag is cleared even when the save is refused for a missing customer name.
        PCController.isDesignBtnClick = false;
        if (!string.IsNullOrEmpty(titleInput.text))
        {
            SetCurClientData();//收集客户数据并保存json
            dto.name = effectInput.text;//添加名称


                                        //修改主图标识
            if (!string.IsNullOrEmpty(recorGUID))
            {
                // Index i is used for both dto and ShareMethods.currentProgramData, so their
                // texture lists must be in the same order, and the latter must be at least as
                // long.
                for (int i = 0; i < dto.solutionTextures.Count; i++)
                {
                    if (dto.solutionTextures[i].gUID == recorGUID)
                    {
                        dto.solutionTextures[i].isMainPhoto = true;
                        ShareMethods.currentProgramData.solutionTextures[i].isMainPhoto = true;
                    }
                    else
                    {
                        dto.solutionTextures[i].isMainPhoto = false;
                        ShareMethods.currentProgramData.solutionTextures[i].isMainPhoto = false;
                    }
                }
            }

            // The loading overlay opens before the save call, and the panel itself stays open
            // here.
            LoadingPanel.loadingPanel.openLoading();
            ShareMethods.currentProgramData.name = dto.name;
            PCController.effectName = dto.name;
            PCController.pcController.saveHouseLayoutSolution(dto, clientData);
        }
        else
        {
            PCController.pcController.showAlertMessage("请输入客户称谓");
        }

    }

    private void SetCurClientData()
    {
        clientData.Name = titleInput.text;
        clientData.ContactName = contactName.text;
        clientData.PhoneNumber = telephoneInput.text;
        // Category and CreatedOn are filled only when empty, so an existing customer keeps them.
        if (string.IsNullOrEmpty(clientData.Category))
            clientData.Category = "潜在客户";
        if (string.IsNullOrEmpty(clientData.CreatedOn))
            clientData.CreatedOn = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        if (string.IsNullOrEmpty(clientData.UpdatedOn))
            clientData.UpdatedOn = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        // Area fields come from the dropdown captions, which may still hold the values Open copied
        // from the solution.
        clientData.HouseType = houseBuild.captionText.text;
        clientData.HouseAddress = villageName.text;
        clientData.ReminderTime = ZFTools.GetNowTime();
        clientData.ReminderContent = "";
        // CreatedOn is set above only when empty; UpdatedOn is always refreshed here with the
        // current time.
        clientData.UpdatedOn = ZFTools.GetNowTime();
        clientData.Provience = province.captionText.text;
        clientData.City = city.captionText.text;
        clientData.Country = country.captionText.text;
        clientData.ContactName = contactName.text;
        saveCurClientDataJson();
    }

    private void saveCurClientDataJson()
    {
        // The record is stamped with the current customer ID before it is stored as the selected
        // client.
        clientData.CustomerID = ZFTools.GetCustomerID();
        ZFTools.SetCurSelectClientDataJsonStr(clientData);
    }

    public override void Close()
    {
        base.Close();
        // Clearing the choice keeps a main-photo click from one opening from applying to the next
        // save.
        recorGUID = string.Empty;
    }

    bool CreateImage(int count)
    {
        if (imagePrefab == null)
            return false;

        if (null == _imagePool)
            _imagePool = new List<MainImageNode>();
        // Only the missing slots are created, starting at the current pool size; asking for no
        // more than exist creates none.
        for (int i = _imagePool.Count; i < count; i++)
        {
            GameObject go = GameObject.Instantiate<GameObject>(imagePrefab);
            go.name = i.ToString();
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.SetParent(imageParent);
            MainImageNode node = new MainImageNode();
            node.item = go;
            // The prefab must have children named image and select.
            node.image = go.transform.Find("image").GetComponent<Image>();
            node.mask = go.transform.Find("select").transform.gameObject;
            _imagePool.Add(node);
        }
        // Every slot is hidden, including ones used in a previous opening; callers reactivate the
        // slots they need.
        for (int i = 0; i < _imagePool.Count; i++)
        {
            _imagePool[i].item.SetActive(false);
        }
        return true;
    }


    private void RefreshProvinceAndCity()
    {
        Dictionary<string, Dictionary<string, List<string>>> pCdic = RoomStyleAndType.Instance.proviceDic;
        province.ClearOptions();
        List<string> ps = new List<string>();
        foreach (var p in pCdic.Keys)
        {
            ps.Add(p);
        }
        province.AddOptions(ps);
        city.ClearOptions();
        List<string> cs = new List<string>();
        // Adding options leaves the first entry in the caption, so the city list is built for the
        // first province and the county list for that province's first city; each caption must be
        // a key in the dictionary.
        foreach (var areas in pCdic[province.captionText.text])
        {
            cs.Add(areas.Key);
        }
        city.AddOptions(cs);
        List<string> cours = pCdic[province.captionText.text][city.captionText.text];
        country.ClearOptions();
        country.AddOptions(cours);
    }

    private void RefreshCity()
    {
        Dictionary<string, Dictionary<string, List<string>>> pCdic = RoomStyleAndType.Instance.proviceDic;
        city.ClearOptions();
        List<string> cs = new List<string>();
        // The province caption already shows the new selection; rebuilding the cities resets the
        // caption to the first city, which RefreshCountry then uses.
        foreach (var areas in pCdic[province.captionText.text])
        {
            cs.Add(areas.Key);
        }
        city.AddOptions(cs);
        RefreshCountry();
    }

    private void RefreshCountry()
    {
        Dictionary<string, Dictionary<string, List<string>>> pCdic = RoomStyleAndType.Instance.proviceDic;
        List<string> cours = pCdic[province.captionText.text][city.captionText.text];
        country.ClearOptions();
        country.AddOptions(cours);
    }

    /// <summary>
    /// One image slot: its GameObject, the GUID of the texture shown in it, the Image that receives
    /// the sprite and the selection mask.
    /// </summary>
    public class MainImageNode
    {
        public GameObject item;
        public string guid;
        public Image image;
        public GameObject mask;
    }
}
