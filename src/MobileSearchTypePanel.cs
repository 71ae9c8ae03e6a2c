/*
 * Lets the user pick a city, either by device location or with a city selector, and type a
 * community name. Matching names from MobileController.personalCommunityNames are offered in a
 * dropdown, and the search then opens MobileSearchReeultPanel with the chosen city and name. The
 * city lives in the localInput text, which also shows several prompt strings, so searches check
 * for those prompts before querying. Locating is asynchronous: the locate button stays disabled
 * while it runs, GeteLocalPos delivers the result, and UpdateLoacateState gives up once its timer
 * passes 10. The panel also moves adaptPanelRt up while the user types or picks a city, and
 * restores its resting position afterwards.
 */
using LantaviaUnityShare;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MobileSearchTypePanel : MobileUIBase
{
    public Button closeBtn;

    public DropDownTemplate dropTemplate;
    public OptionSelector optionSelector;

    public Text localInput;
    public Button localBtn;
    private string defaultStr = "请定位/选择小区所在城市";
    private string defaultSearchStr = "请输入小区名称";

    public InputField searchInput;
    public Button searchBtn;
    public GameObject cityPanel;
    public Button sureCityBtn;
    public Button closeCityBtn;

    public Dropdown provinceDrop;
    public Dropdown cityDrop;
    public Dropdown countryDrop;

    string currentSelectLocal = "";

    /// <summary>
    /// The city text as shown, which may still be a prompt rather than a city.
    /// </summary>
    public string LocationValue
    {
        get
        {
            return localInput.text;
        }
    }
    private List<string> results = new List<string>();
    /// <summary>
    /// Communities from the latest successful name query; GetValue uses them to match the final
    /// search text.
    /// </summary>
    public List<CommunityReponseData> Result { get; private set; }

    Vector2 adaptPanelOriginPos;
    public RectTransform adaptPanelRt;

    /// <summary>
    /// The name last picked from the dropdown; SearchReslutBack skips the query when the typed text
    /// equals it.
    /// </summary>
    private string selectName = "";

    private bool searchBtnState;
    /// <summary>
    /// Setting this also sets the search button's interactable state, so the two stay in step.
    /// </summary>
    public bool SearchBtnState
    {
        get
        {
            return searchBtnState;
        }
        private set
        {
            searchBtnState = value;
            searchBtn.interactable = value;
        }
    }

    public override void Open()
    {

        base.Open();
        // Puts the panel back at the position saved in Init, in case it was left raised.
        adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
        // A location saved by an earlier pick or locate fills the city field; otherwise the prompt
        // is shown in grey.
        if (!string.IsNullOrEmpty(ZFTools.GetLocateInfo))
        {
            localInput.color = new Color(0.6392157f, 0.6392157f, 0.6392157f, 1);
            localInput.text = ZFTools.GetLocateInfo;
        }
        else
        {
            localInput.color = ZFTools.GrayColor;
            localInput.text = defaultStr;
        }
        optionSelector.BackPos();
        searchInput.text = "";
        searchInput.placeholder.GetComponent<Text>().text = defaultSearchStr;
        SearchBtnState = false;
        dropTemplate.Close();
        // Registered on each Open and removed in Close, so focus tracking runs only while the
        // panel is open.
        Updater.Instance.AddFun(UpdateFouse);
    }
    public override void Init()
    {
        searchInput.keyboardType = TouchScreenKeyboardType.Default;

        // Saved once here; Open and ResetPos return the panel to this position.
        adaptPanelOriginPos = adaptPanelRt.anchoredPosition;
        closeBtn.onClick.AddListener(delegate
        {
            MobileUIManager.GetWindow<MobileDrawWay>().Open();
            Close();
        });
        optionSelector.Init();
        dropTemplate.gameObject.SetActive(false);
        cityPanel.SetActive(false);

        closeCityBtn.onClick.AddListener(() =>
        {
            // Cancelling restores the text saved when the selector opened, greyed if that text was
            // the prompt.
            if (currentSelectLocal.Equals(defaultStr))
            {
                localInput.color = ZFTools.GrayColor;
            }
            else
            {
                localInput.color = new Color(0.6392157f, 0.6392157f, 0.6392157f, 1);
            }
            localInput.text = currentSelectLocal;
            cityPanel.SetActive(false);
            ResetPos();
        });

        sureCityBtn.onClick.AddListener(() =>
        {
            string data = optionSelector.LocalPos;
            // A locate button that is not interactable means locating is in progress; a manual
            // pick stops it and its timeout.
            if (!localBtn.interactable)
            {
                CUserInterface.StartLocation("false");
                localBtn.interactable = true;
                elpise = 0;
                Updater.Instance.RemoveFun(UpdateLoacateState);
            }
            localInput.color = new Color(0.6392157f, 0.6392157f, 0.6392157f, 1);
            localInput.text = data;
            ZFTools.SetLocateInfo(localInput.text);
            // Runs the suggestion search again for the current text against the new city.
            searchInput.onValueChanged.Invoke(searchInput.text);
            cityPanel.SetActive(false);
            ResetPos();
        });

        EventTriggerListener.Get(localInput.gameObject).onClick = LocalSelectCallBack;
        EventTriggerListener.Get(searchInput.gameObject).onSelect = SearchSelectBack;
        EventTriggerListener.Get(searchInput.gameObject).onDeselect = DeselectBack;

        searchInput.onValueChanged.AddListener(SearchReslutBack);
        searchInput.onEndEdit.AddListener(OnEndEdit);
        localBtn.onClick.AddListener(delegate
        {
            if (ZFTools.IsConnectInternet())
            {
                CUserInterface.StartLocation("true");
                localBtn.interactable = false;
                Updater.Instance.AddFun(UpdateLoacateState);
                localInput.text = "正在定位所在城市...";
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("正在定位所在城市...", CSencesController.AlertType.CommonToast);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络", CSencesController.AlertType.ErrorToast);
            }

        });
        searchBtn.onClick.AddListener(SearchCallBack);
    }

    /// <summary>
    /// Enables search only for non-empty text, then lowers the panel after a 0.1 second wait.
    /// </summary>
    void OnEndEdit(string currentInputString)
    {
        SearchBtnState = !string.IsNullOrEmpty(searchInput.text);
        WaitClick();
    }

    void WaitClick()
    {
        StartCoroutine(waitClick());
    }

    IEnumerator waitClick()
    {
        yield return new WaitForSeconds(0.1f);
        adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
    }


    void LocalSelectCallBack(GameObject go)
    {
        // Keeps the current text so the cancel button can put it back.
        currentSelectLocal = localInput.text;
        optionSelector.SetSelectPos(currentSelectLocal);
        localInput.text = "";
        adaptPanelRt.anchoredPosition = new Vector2(0, 100);
        cityPanel.SetActive(true);
    }
    void SearchSelectBack(GameObject go)
    {
        dropTemplate.Close();
        if (cityPanel.activeSelf)
        {
            // Leaving the city selector by focusing the search field counts as cancelling it.
            closeCityBtn.onClick.Invoke();
        }
        cityPanel.SetActive(false);
        SearchBtnState = !string.IsNullOrEmpty(searchInput.text);
        searchInput.placeholder.GetComponent<Text>().text = "";
    }
    void DeselectBack(GameObject go)
    {
        // Only an empty field closes the dropdown and brings back the placeholder; typed text
        // keeps its suggestions.
        if (string.IsNullOrEmpty(searchInput.text))
        {
            dropTemplate.Close();
            searchInput.placeholder.GetComponent<Text>().text = defaultSearchStr;
        }
    }
    void SearchReslutBack(string name)
    {
        if (!ZFTools.IsConnectInternet())
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络", CSencesController.AlertType.ErrorToast);
        }
        else
        {
            if (string.IsNullOrEmpty(name))
            {
                SearchBtnState = false;
                dropTemplate.Close();
                return;
            }
            // A query needs a real city: while the field is empty or shows one of its prompts,
            // typing does nothing more.
            if (string.IsNullOrEmpty(localInput.text) || localInput.text.Equals(defaultStr)
                || localInput.text.Equals("正在定位所在城市...") || localInput.text.Equals("无法获取当前城市，请手动选择"))
            {
                return;
            }
            localInput.color = new Color(0.6392157f, 0.6392157f, 0.6392157f, 1);
            string cityStr = localInput.text;
            SearchBtnState = true;
            // selectCallBack writes the picked name into searchInput, which fires this handler
            // again with that same name. This check stops a second query for it.
            if (selectName.Equals(name))
            {
                return;
            }
            MobileController.Instance.personalCommunityNames(cityStr, name, CallBack);
        }
    }

    void CallBack(bool state, GetCommunityReponseResultData data)
    {
        // On success, Result is replaced and each community name goes into the dropdown, whose
        // picks come back through selectCallBack.
        if (data.IsOperationSuccess)
        {
            List<string> addStr = new List<string>();
            Result = data.Result;
            foreach (var item in data.Result)
            {
                addStr.Add(item.CommunityName);
            }
            dropTemplate.AddOptions(addStr, selectCallBack);
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, CSencesController.AlertType.ErrorToast);
        }
    }

    void selectCallBack(string name)
    {
        selectName = name;
        searchInput.text = name;
        dropTemplate.Close();
    }

    void SearchCallBack()
    {
        if (!ZFTools.IsConnectInternet())
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络", CSencesController.AlertType.ErrorToast);
        }
        else
        {
            // No search runs until a city is chosen: an empty city or one of the prompts shown in
            // the city field blocks it.
            if (string.IsNullOrEmpty(localInput.text) || localInput.text.Equals(defaultStr)
                || localInput.text.Equals("正在定位所在城市...") || localInput.text.Equals("无法获取当前城市，请手动选择"))
            {
                return;
            }
            Close();
            // An exact name match in the latest suggestions supplies its own province and city as
            // "Province-City". Without a match, the typed text and the city field are passed as
            // they are.
            CommunityReponseData data = GetValue(searchInput.text);

            string cityStr = "";
            if (data == null)
            {
                cityStr = localInput.text;
            }
            else
            {
                cityStr = string.Format("{0}-{1}", data.ProvienceName, data.CityName);
            }

            MobileUIManager.GetWindow<MobileSearchReeultPanel>().InitLoaclPos(cityStr, data == null ? searchInput.text : data.CommunityName);
            MobileUIManager.GetWindow<MobileSearchReeultPanel>().Open();
        }
    }

    void UpdateFouse(float delta)
    {
        // Raises the panel to y 150 on every update while the search field has focus; OnEndEdit
        // lowers it again.
        if (searchInput.isFocused)
        {
            adaptPanelRt.anchoredPosition = new Vector2(0, 150);
        }
    }

    /// <summary>
    /// Time summed by UpdateLoacateState since locating started; it is reset whenever locating
    /// ends.
    /// </summary>
    float elpise = 0;
    void UpdateLoacateState(float delta)
    {
        elpise += delta;
        // Once the sum passes 10, locating is stopped and the button is re-enabled with a failure
        // toast, unless a result has already re-enabled it.
        if (elpise > 10)
        {
            if (!localBtn.interactable)
            {
                CUserInterface.StartLocation("false");
                localBtn.interactable = true;
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("定位失败，请重新定位", CSencesController.AlertType.ErrorToast);
            }
            elpise = 0;
            Updater.Instance.RemoveFun(UpdateLoacateState);
        }
    }

    void HouseDesign(int index)
    {
        PanelManger.CombineInfo(1, null, index, null);
        Close();
    }

    public override void Close()
    {
        base.Close();
        Updater.Instance.RemoveFun(UpdateFouse);
        cityPanel.SetActive(false);
    }

    void ResetPos()
    {
        // Lowers the panel after the same 0.1 second wait that OnEndEdit uses.
        WaitClick();
    }

    /// <summary>
    /// Searches in order for the first community whose name equals the text exactly; returns null
    /// when there are no results or no match.
    /// </summary>
    private CommunityReponseData GetValue(string name)
    {
        CommunityReponseData returnData = null;
        if (Result != null)
        {
            foreach (var item in Result)
            {
                if (item.CommunityName.Equals(name))
                {
                    returnData = item;
                    break;
                }
            }
        }

        return returnData;
    }

    /// <summary>
    /// Receives the location result as JSON. On success it stores "Province-City", the same form
    /// SearchCallBack builds, and runs the suggestion search again.
    /// </summary>
    public void GeteLocalPos(string json)
    {
        if (!string.IsNullOrEmpty(json))
        {
            var data = JsonConvert.DeserializeObject<ReturnMobileLocationData>(json);
            if (data.IsOperationSuccess)
            {
                string cityStr = string.Format("{0}-{1}", data.MobileLocationData.ProvienceName, data.MobileLocationData.CityName);
                localInput.color = new Color(0.6392157f, 0.6392157f, 0.6392157f, 1);
                localInput.text = cityStr;
                ZFTools.SetLocateInfo(localInput.text);
                searchInput.onValueChanged.Invoke(searchInput.text);
            }
            else
            {
                localInput.text = "无法获取当前城市，请手动选择";
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, CSencesController.AlertType.ErrorToast);
            }
        }
        // This runs even for empty JSON, so any reply ends the locating state and its timeout.
        if (!localBtn.interactable)
        {
            localBtn.interactable = true;
            elpise = 0;
            Updater.Instance.RemoveFun(UpdateLoacateState);
        }
    }


}
