/*
 * Dialog that saves a layout solution together with client details. Init wires the buttons and the
 * cascading province, city and county dropdowns, and pre-builds image slots, so it must run before
 * Open. Open reads the solution from JSON, fills the form, loads or creates client data, and shows
 * one clickable thumbnail per texture. Clicking a thumbnail records its GUID; SaveClickHandle
 * copies the form into the client data, marks that texture as the main photo and passes both to
 * PCController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class YeZhuSolutionPanel : UIBase
{
    public Button cancleBtn;
    public Button saveBtn;

    public InputField effectInput;

    public int houseType;
    public Dropdown houseStyle;
    public Dropdown houseBuild;

    public InputField villageName;

    public Dropdown province;
    public Dropdown city;
    public Dropdown country;

    public GameObject scrollView;

    public Transform imageParent;

    public GameObject imagePrefab;

    public Transform togglesParent;

    private List<string> _styleList = new List<string> { "现代", "欧式", "中式", "美式", "日式", "地中海", "田园", "新古典", "东南亚", "北欧", "新中式", "乡村", "工业", "混搭", "后现代" };
    private List<string> _houseBuild = new List<string> { "一居", "二居", "三居", "四居", "五居", "六居" };

    /// <summary>
    /// GUID of the last clicked thumbnail. While it is empty, saving leaves the existing main-photo
    /// flags unchanged.
    /// </summary>
    private string recorGUID = string.Empty;

    private Toggle[] toggles;

    private HouseLayoutSolutionDto dto { get; set; }

    private ClientsResponseData clientData { get; set; }

    /// <summary>
    /// Grows as needed and never shrinks; index i holds the slot named i.
    /// </summary>
    private List<MainImageNode> _imagePool;

    /// <summary>
    /// Handles to one thumbnail slot: its root, the GUID of the texture it shows, the image that
    /// receives the sprite, and the selection marker.
    /// </summary>
    public class MainImageNode
    {
        public GameObject item;
        public string guid;
        public Image image;
        public GameObject mask;
    }

    public override void Init()
    {
        cancleBtn.onClick.AddListener(()=> {
            Close();
        });

        RefreshProvinceAndCity();

        // Changing the province rebuilds the city list, which in turn rebuilds the county list.
        province.onValueChanged.AddListener((a) => { RefreshCity(); });
        city.onValueChanged.AddListener((a) => { RefreshCountry(); });

        saveBtn.onClick.AddListener(SaveClickHandle);

        houseStyle.ClearOptions();
        houseStyle.AddOptions(RoomStyleAndType.Instance.CurrentRangeStyle);
        houseBuild.ClearOptions();
        houseBuild.AddOptions(_houseBuild);

        // Includes inactive toggles, so Open can show or hide each of them by index.
        toggles = togglesParent.GetComponentsInChildren<Toggle>(true);

        // Five empty slots exist before any Open; Open adds more if a solution has more textures.
        CreateImage(5);
    }

    private void CallBack(ClientsResponseData data)
    {
        clientData = data;
        saveCurClientDataJson();
    }

    private void saveCurClientDataJson()
    {
        clientData.CustomerID = ZFTools.GetCustomerID();
        ZFTools.SetCurSelectClientDataJsonStr(clientData);
    }

    public override void Open(string str)
    {
        base.Open(str);

        dto = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(str);
        // Hides the toggle whose index equals PCController.CurrentRangeType and shows all the
        // others.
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

        if(string.IsNullOrEmpty(dto.name))
        {
            // A solution with no name gets a fixed prefix plus a ten-digit yyMMddHHmm stamp, with
            // two digits each for year, month, day, hour and minute.
            effectInput.text = "效果图" + DateTime.Now.ToString("yyMMddHHmm");
        }
        else
        {
            effectInput.text = dto.name;
        }

        if (dto.houseSolutionArea != null)
        {
            villageName.text = dto.houseSolutionArea.CommunityName;
            // Writing captionText changes only the shown text, not the dropdown's value. No
            // onValueChanged fires, so the city and county options stay as they were, and
            // SetCurClientData later reads these captions back.
            province.captionText.text = dto.houseSolutionArea.Province;
            city.captionText.text = dto.houseSolutionArea.City;
            country.captionText.text = dto.houseSolutionArea.County;
            houseBuild.captionText.text = dto.houseSolutionArea.HouseType;
        }

        clientData = ZFTools.GetCurSelectClientDataJsonStr();

        if (clientData == null)
        { 
            clientData = new ClientsResponseData();
            clientData.GUID = Guid.NewGuid().ToString();
        }

        // CreateImage hides every slot; each texture then re-activates its slot, copies its
        // main-photo flag to the marker and starts its download. Without a prefab, nothing is
        // shown.
        if (CreateImage(dto.solutionTextures.Count))
        {
            for (int i = 0; i < dto.solutionTextures.Count; i++)
            {
                _imagePool[i].item.SetActive(true);
                if (dto.solutionTextures[i].isMainPhoto)
                {
                    _imagePool[i].mask.SetActive(true);
                }
                else
                {
                    _imagePool[i].mask.SetActive(false);
                } 

                _imagePool[i].guid = dto.solutionTextures[i].gUID;

                StartCoroutine(LoadSprite(dto.solutionTextures[i].SmallImageUrl, _imagePool[i].image));
                // Assigning onClick replaces any earlier handler, so reused slots do not pile up
                // handlers across opens.
                EventTriggerListener.Get(_imagePool[i].item).onClick = ClickCallBack;
            }
        }
    }

    private void ClickCallBack(GameObject go)
    {
        int index;
        // Slot names are the pool indices set in CreateImage, so the name maps straight back to
        // its node; a name that is not a number is ignored.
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
                {
                    item.mask.SetActive(false);
                }
            } 
        }
    }

    IEnumerator LoadSprite(string url, Image image)
    {
        WWW www = new WWW(url); yield return www;
        // On a download error the image keeps its previous sprite, which for a reused slot is the
        // picture from an earlier Open.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            image.sprite = sprite;
        }
    }

    private void SaveClickHandle()
    {
        SetCurClientData();
        dto.name = effectInput.text;
        if (!string.IsNullOrEmpty(recorGUID))
        {
            // The same index i is written in dto and in ShareMethods.currentProgramData, so both
            // texture lists must be in the same order, and the latter at least as long.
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

        LoadingPanel.loadingPanel.openLoading();

        //设置当前请求预览图名
        ShareMethods.currentProgramData.name = dto.name;

        PCController.effectName = dto.name;

        // The solution, the client data and a null third argument go to PCController; the dialog
        // closes as soon as the call returns.
        PCController.pcController.saveHouseLayoutSolution(dto, clientData, null);

        Close();
    }

    private void SetCurClientData()
    {
        // Existing Category and CreatedOn values are kept; only empty ones get defaults.
        if(string.IsNullOrEmpty(clientData.Category))
        { 
            clientData.Category = "潜在客户";
        }

        if(string.IsNullOrEmpty(clientData.CreatedOn))
        { 
            clientData.CreatedOn = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        if (string.IsNullOrEmpty(clientData.UpdatedOn))
        {
            clientData.UpdatedOn = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
        // These fields come from the dropdown captions, so they hold whatever text is shown,
        // including text that Open wrote directly into the captions.
        clientData.HouseType = houseBuild.captionText.text;
        clientData.HouseAddress = villageName.text;
        clientData.ReminderTime = ZFTools.GetNowTime();
        clientData.ReminderContent = "";
        clientData.UpdatedOn = ZFTools.GetNowTime();
        clientData.Provience = province.captionText.text;
        clientData.City = city.captionText.text;
        clientData.Country = country.captionText.text;
        saveCurClientDataJson();
    }

    public override void Close()
    {
        base.Close();
        // Clearing the clicked GUID keeps a later Open from saving a stale main-photo choice.
        recorGUID = String.Empty;

    }

    //预览图垫图
    private bool CreateImage(int count)
    {
        if (imagePrefab == null)
        { return false; }

        if (_imagePool == null)
        { _imagePool = new List<MainImageNode>(); }

        // Only the shortfall is created; for example, a pool of 5 asked for 8 adds slots 5, 6 and
        // 7.
        for (int i = _imagePool.Count; i < count; i++)
        {
            GameObject slot = GameObject.Instantiate(imagePrefab);
            slot.name = i.ToString();
            slot.transform.localEulerAngles = Vector3.zero;
            slot.transform.localScale = Vector3.one;
            slot.transform.SetParent(imageParent);

            MainImageNode node = new MainImageNode();
            node.item = slot;
            // Each slot needs children named image and select, or Find returns null and the lookup
            // throws.
            node.image = slot.transform.Find("image").GetComponent<Image>();
            node.mask = slot.transform.Find("select").transform.gameObject;

            _imagePool.Add(node);


        }
        for (int i = 0; i < _imagePool.Count; i++)
        {
            _imagePool[i].item.SetActive(false);
        }
        return true;
    }

    private void RefreshProvinceAndCity()
    {
        var provice = RoomStyleAndType.Instance.proviceDic;
        province.ClearOptions();
        List<string> proviceInfo = new List<string>();

        foreach (var item in provice.Keys)
        {
            proviceInfo.Add(item);
        }
        province.AddOptions(proviceInfo);
        RefreshCity();
    }

    private void RefreshCity()
    {
        var provice = RoomStyleAndType.Instance.proviceDic;
        city.ClearOptions();

        List<string> cityInfo = new List<string>();
        // The key is the province caption text; a caption that is not a key of proviceDic throws
        // KeyNotFoundException.
        foreach (var item in provice[province.captionText.text])
        {
            cityInfo.Add(item.Key);
        }
        city.AddOptions(cityInfo);
        RefreshCountry();
    }

    private void RefreshCountry()
    {
        var provice = RoomStyleAndType.Instance.proviceDic;
        // RefreshCity has just rebuilt the city options, which resets the city caption to the
        // first city, so this lookup uses the selected province and that first city.
        var countryInfo = provice[province.captionText.text][city.captionText.text];
        country.ClearOptions();
        country.AddOptions(countryInfo);
    }
}
