/*
 * Drives a community search screen: the user sets a "province-city" location, then types a
 * community name. The location comes from the city selector, from an IP-based lookup in
 * GetIpAddress, or from JSON passed to GeteLocalPos. Each edit of the search box, once a location
 * is set, sends location and text to PCController, and the returned names fill a drop-down whose
 * pick is written back into the box. The search button hands location and name to the house result
 * panel. The BG rect is lifted while the city selector is open and put back on every way out, and
 * Initialize must run before Open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Net;
using System.IO;
using System.Text;

public class HouseTypeSearchPanel : MonoBehaviour,UIInterface
{
	/// <summary>
	/// 组件
	/// </summary>
	private DropDownTemplate dropTemplate;   
    public Button closeBtn;    
    public Text localInput;     
    public InputField searchInput;
    public Button localBtn;
    public Button searchBtn;
    public Button closeCityBtn;
    public Button sureCityBtn;
	public GameObject cityPanel;
	/// <summary>
	/// 选择器
	/// </summary>
	private OptionSelector optionSelector;
	/// <summary>
	/// 记录小区名称
	/// </summary>
	private List<string> results = new List<string>();
	/// <summary>
	/// 记录当前选中的小区
	/// </summary>
	private string selectName = "";
	private ReponseResultIPData ipData;
	/// <summary>
	/// Resting anchored position of BG, captured in Initialize and restored when the city selector
	/// closes, when editing ends and when the panel opens.
	/// </summary>
	private Vector2 adaptPanelOriginPos;
	private RectTransform adaptPanelRt;
	private const float ResoulutionHeight = 720f;
	/// <summary>
	/// Prompt shown in the location field when no city is set; every check for a usable location
	/// rejects both this text and an empty one.
	/// </summary>
	private const string defaultStr = "请定位/选择小区所在城市";
	private const string defaultSearchStr = "请输入所在小区名称";
	/// <summary>
	/// Location text saved when the city selector opens, so that cancelling the selector can put it
	/// back.
	/// </summary>
	private string currentLocalTxt;

	#region 属性
	public string LocationValue
	{
		get
		{
			return localInput.text;
		}
	}

	/// <summary>
	/// 记录返回来的小区结果数据
	/// </summary>
	public List<CommunityReponseData> Result { get; private set; }

	private bool searchBtnState = false;
	/// <summary>
	/// The setter also toggles the button, so Update's Enter shortcut, which tests interactable,
	/// follows the same state.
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

	/// <summary>
	/// 获取当前界面是否打开
	/// </summary>
	public bool State
	{
		get
		{
			return gameObject.activeSelf;
		}
	}
	#endregion

	#region 公共方法
	/// <summary>
	/// 初始化
	/// </summary>
	public void Initialize()
	{
		// Child components and BG are looked up once here; every callback and Open use them.
		optionSelector = transform.GetComponentInChildren<OptionSelector> ();
		optionSelector.Init ();
		dropTemplate = transform.GetComponentInChildren<DropDownTemplate>();
		adaptPanelRt = transform.Find("BG").GetComponent<RectTransform>();
		adaptPanelOriginPos = adaptPanelRt.anchoredPosition;
		dropTemplate.gameObject.SetActive(false);
		SearchBtnState = false;

		closeBtn.onClick.AddListener(() =>
										{
											var panel=HouseUIManger.Instance.DrawWay;
											panel.JsonValue = DrawWayPanel.ShowState.ToString();
											panel.Open();
											Close();
										});
		closeCityBtn.onClick.AddListener(() =>
										{
											// Cancelling the selector restores the saved text,
											// grey if it was the prompt and black for a real city.
											if (currentLocalTxt.Equals(defaultStr))
											{
                                                localInput.color = ZFTools.GrayColor;
                                            }
											else
											{
                                                localInput.color = Color.black;
                                            }
											localInput.text = currentLocalTxt;
											cityPanel.SetActive(false);
											adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
										});
		sureCityBtn.onClick.AddListener(()=> 
										{
											
											// Confirming stores the city, then re-fires
											// onValueChanged with the unchanged search text so
											// SearchReslutBack queries communities for the new
											// city.
											string localPos = optionSelector.LocalPos;
											localInput.color = Color.black;
											localInput.text = localPos;
											ZFTools.SetLocateInfo(localPos);
											searchInput.onValueChanged.Invoke(searchInput.text);
											cityPanel.SetActive(false);
											// A manual choice also ends a pending locate: the
											// button comes back and the StopLocate timeout is
											// stopped, which works by name because it was started
											// by name.
											if (!localBtn.interactable)
											{
												localBtn.interactable = true;
												StopCoroutine("StopLocate");
											}
											adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
										});
		EventTriggerListener.Get(localInput.gameObject).onClick = LocalSelectCallBack;
		EventTriggerListener.Get(searchInput.gameObject).onSelect = SearchSelectBack;
        EventTriggerListener.Get(searchInput.gameObject).onDeselect = DeslectBack;

        searchInput.onValueChanged.AddListener (SearchReslutBack);
        searchInput.onEndEdit.AddListener(OnEndEdit);//监听搜索框结束编辑事件
        // Locating disables the button and starts the 10-second StopLocate timeout before
        // GetIpAddress; FailLocate, a successful lookup or GeteLocalPos re-enable it.
        localBtn.onClick.AddListener (() =>
		{
			if (ZFTools.IsConnectInternet())
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("开始定位",2);
				localBtn.interactable = false;
				StartCoroutine ("StopLocate");
				GetIpAddress();
			}
			else
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络",0);
			}
		});
		searchBtn.onClick.AddListener (SearchCallBack);
	}

	/// <summary>
	/// 搜索框结束编辑事件
	/// </summary>
	/// <param name="currentInputString"></param>
	private void OnEndEdit(string currentInputString)
	{
		// End of editing re-derives the button state from the text and moves BG back 0.1 s later
		// through waitClick.
		SearchBtnState = !string.IsNullOrEmpty(searchInput.text);
		WaitClick();
	}

	#region 属性

	private void WaitClick()
	{
		StartCoroutine(waitClick());
	}

	private System.Collections.IEnumerator waitClick()
	{
		yield return new WaitForSeconds(0.1f);
		adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
	}
	#endregion

	/// <summary>
	/// 回调返回结果集
	/// </summary>
	private void SearchReslutBack(string name)
	{
		if (!ZFTools.IsConnectInternet())
		{
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络",0);
			return;
		}
		//判断
		if (string.IsNullOrEmpty(name))
		{
			// Clearing the box disables search and hides the drop-down without sending a request.
			SearchBtnState = false;
			dropTemplate.Close();
			return;
		}

		// No request is sent until a location other than the prompt is set, and the button state
		// is left as it was.
		if (string.IsNullOrEmpty(localInput.text) || localInput.text.Equals(defaultStr))
		{
			return;
		}
		localInput.color = Color.black;
		string localPos = localInput.text;

		SearchBtnState = true;
		//请求网络
		if(selectName.Equals(name))
        {
			// selectCallBack stores the picked name before writing it into the box, so the
			// onValueChanged this causes arrives here with an equal name and stops. For example,
			// picking "X" sets selectName to "X", the box becomes "X", and this call sees equal
			// names and sends no request.
			return;
        }
		PCController.pcController.personalCommunityNames(localPos, name, CallBack);
	}

	private void CallBack(bool state, GetCommunityReponseResultData data)
	{
		// On success the whole list is kept in Result for GetValue, and only the names go to the
		// drop-down, in the order received. On failure the server message is shown and Result
		// keeps the previous list.
		if (data.IsOperationSuccess)
		{
			List<string> nameList = new List<string>();
			Result = data.Result;
			foreach (var item in data.Result)
			{
				nameList.Add(item.CommunityName);
			}
			dropTemplate.AddOptions(nameList, selectCallBack);
		}
		else
		{
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
        }
	}

	private void selectCallBack(string name)
	{
		// This must come before the text assignment, for the early return in SearchReslutBack.
		selectName = name;
		searchInput.text = name;
		dropTemplate.Close();
	}
    #endregion

    /// <summary>
    /// 特殊键判断：ENTER
    /// </summary>
    private void Update()
    {
        bool isfour = searchInput.isFocused;
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            // Enter searches only while SearchBtnState is true.
            if (searchBtn.interactable)
            {
                SearchCallBack();
            }
        }
    }

    /// <summary>
    /// 定位选择城市
    /// </summary>
    /// <param name="go"></param>
    private void LocalSelectCallBack(GameObject go)
	{
        // The selector empties the field, remembering its text, and lifts BG by half its own
        // height: a 400-tall BG moves to (0, 200).
        localInput.color = ZFTools.GrayColor;
        currentLocalTxt = localInput.text;
        cityPanel.SetActive (true);
		optionSelector.SetSelectPos (currentLocalTxt);
		localInput.text = "";
		adaptPanelRt.anchoredPosition = new Vector2(0,adaptPanelRt.sizeDelta.y/2);
	}

	/// <summary>
	/// 搜索框选中
	/// </summary>
	/// <param name="go"></param>
	private void SearchSelectBack(GameObject go)
	{
		dropTemplate.Close();
		// An open selector is cancelled through its close button, restoring the old location,
		// before the box takes focus. The placeholder stays empty while editing.
		if (cityPanel.activeSelf)
		{
			closeCityBtn.onClick.Invoke();
		}
		cityPanel.SetActive (false);
		searchInput.placeholder.GetComponent<Text>().text = "";
        SearchBtnState = !string.IsNullOrEmpty(searchInput.text);
	}

    /// <summary>
    /// 失去焦点
    /// </summary>
    /// <param name="go"></param>
    private void DeslectBack(GameObject go)
    {
        // The placeholder returns only if the box was left empty.
        if (string.IsNullOrEmpty(searchInput.text))
        {
            searchInput.placeholder.GetComponent<Text>().text = defaultSearchStr;
        }
    }

    /// <summary>
    /// 搜索按钮回调函数
    /// </summary>
    private void SearchCallBack()
    {
        if(!ZFTools.IsConnectInternet())
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络", 0);
        }
        
        if (string.IsNullOrEmpty (localInput.text) || localInput.text.Equals (defaultStr)) 
		{
			return;
		}
		// Close leaves both input texts as they are, so they can still be read below.
		Close ();

		string provience="",city="";
		// The location is split on dashes and its first two parts rejoined, so "A-B" passes as
		// "A-B" and "A-B-C" as "A-B". The search text is the second argument.
		string[] local = localInput.text.Split ('-');
        provience = string.Format("{0}-{1}", local[0], local[1]);
        city = searchInput.text;

		HouseSearchResultPanel result = HouseUIManger.Instance.HouseResult;
		result.Init(provience,city);
		result.Open();
	}
    

    /// <summary>
    /// 定位
    /// </summary>
    public void GetIpAddress ()
	{
		// A null or empty IP from GetURL goes straight to FailLocate.
		string strIP= GetURL();

		if(string.IsNullOrEmpty(strIP)){
		   FailLocate();
		   return;
		}

		string url = "https://freeapi.ipip.net/" + strIP;

        WebRequest wReqFWZ = null;
        WebResponse wResFWZ = null;
        try
        {
            wReqFWZ = WebRequest.Create(url);
            wReqFWZ.Credentials = CredentialCache.DefaultCredentials;
            wResFWZ = wReqFWZ.GetResponse();

            Stream s = wResFWZ.GetResponseStream();

            // The body is split on commas, and fields 1 and 2 with quotes removed become the
            // location, e.g. "P" and "C" give "P-C". The location is stored and the search
            // re-fired. A body with fewer than three fields throws and lands in the catch.
            string[] info = new StreamReader(s, Encoding.UTF8).ReadToEnd().Split(',');
            //"国家", "省份", "城市", "州县", "未知", "国家", "国家"
            localInput.color = Color.black;
            localInput.text = string.Format("{0}-{1}", info[1].Replace("\"", ""), info[2].Replace("\"", ""));
			ZFTools.SetLocateInfo(localInput.text);
				searchInput.onValueChanged.Invoke(searchInput.text);
			localBtn.interactable = true;
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS("定位完成",0);
        }
        catch (System.Exception)
        {
            // Any exception while requesting, reading or parsing is reported as a failed locate,
            // which re-enables the button.
            FailLocate();
            return;
        }
		finally
		{
			// The response is closed and the request aborted whether the lookup succeeded or not.
			if(wResFWZ!=null)
			  {
				wResFWZ.Close();
			  } 
			if(wReqFWZ!=null)
			  {
				wReqFWZ.Abort();
			  } 
		}      
    }

	/// <summary>
    /// 获取本机公网IP
    /// </summary>
    /// <returns></returns>
    private string GetURL()
    {
        // Downloads a page and returns the first text shaped like a dotted IPv4 address (2–3
        // digits, then three groups of 1–3). No match gives an empty string, an exception gives
        // null, and GetIpAddress treats both as failure.
        using (WebClient MyWebClient = new WebClient())
        {
            try
            {
                MyWebClient.Credentials = CredentialCache.DefaultCredentials;//获取或设置用于对向Internet资源的请求进行身份验证的网络凭据
                Byte[] pageData = MyWebClient.DownloadData("http://pv.sohu.com/cityjson?ie=utf-8"); //从指定网站下载数据
                string pageHtml = Encoding.UTF8.GetString(pageData);  //获取网站源码
				MyWebClient.Dispose();
                return Regex.Match(pageHtml, "\\d{2,3}\\.\\d{1,3}\\.\\d{1,3}\\.\\d{1,3}").Value;  //正则表达式获取ip
            }
            catch(Exception)
            {
				return null;
            }
        }
    }

	private void FailLocate()
	{
		// Shows the failure toast and, if a locate is pending, stops its timeout and re-enables
		// the button.
		CSencesController.Instance.fnNewAlertCommonToast3DToIOS("定位失败，请重新定位或手动选择",0);
		if (!localBtn.interactable)
		{
			StopCoroutine("StopLocate");
			localBtn.interactable = true;
		}
	}

    /// <summary>
    /// 显示本界面
    /// </summary>
    public void Open()
	{
		// Open and Close pair this flag. The location field is filled from the stored locate info,
		// or gets the grey prompt when there is none, and all search state is reset.
		ShareMethods.shareMethods.isPauseUnity = true;
		optionSelector.BackPos();
		gameObject.SetActive (true);
		//同步本控件和定位控件的文字
		if (string.IsNullOrEmpty (ZFTools.GetLocateInfo))
		{
            localInput.color = ZFTools.GrayColor;
			localInput.text = defaultStr;
		}
		else
		{
            localInput.color = Color.black;
            localInput.text = ZFTools.GetLocateInfo;
		}
		searchInput.text = string.Empty;
		cityPanel.SetActive (false);
		adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
		SearchBtnState = false;
		dropTemplate.Close ();

		searchInput.keyboardType = TouchScreenKeyboardType.Search;
		searchInput.placeholder.GetComponent<Text>().text = defaultSearchStr;
	}

	/// <summary>
	/// 关闭界面
	/// </summary>
	public void Close()
    {
		ShareMethods.shareMethods.isPauseUnity = false;
		// Clearing selectName means a later edit with the same name is sent again.
		// StopAllCoroutines also ends a pending StopLocate or waitClick.
		results.Clear ();
		StopAllCoroutines ();
		selectName = "";
		gameObject.SetActive (false);
		cityPanel.SetActive (false);
	}

	private CommunityReponseData GetValue(string name)
	{
		// Returns the first entry of the last successful result with exactly this name, or null
		// when nothing matches or no search has succeeded.
		CommunityReponseData result = null;
		if (Result != null)
		{
			foreach (var item in Result)
			{
				if (item.CommunityName.Equals(name))
				{
					result = item;
					break;
				}
			}
		}
		return result;
	}

	public void GeteLocalPos(string json)
	{
		// On success writes "ProvienceName-CityName", stores it and re-fires the search. On
		// failure it shows the error message.
		if (!string.IsNullOrEmpty (json)) {
			ReturnMobileLocationData returnData = JsonConvert.DeserializeObject<ReturnMobileLocationData> (json);
			if (returnData.IsOperationSuccess)
			{
				localInput.color = Color.black;
				string city = string.Format("{0}-{1}", returnData.MobileLocationData.ProvienceName, returnData.MobileLocationData.CityName);
				localInput.text = city;
				ZFTools.SetLocateInfo(localInput.text);
					searchInput.onValueChanged.Invoke(searchInput.text);
			}
			else
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS(returnData.ErrorMessage,0);
            }
		}

		// Runs for every input, null or empty JSON included: a pending locate is ended and its
		// timeout stopped.
		if (!localBtn.interactable)
		{
			StopCoroutine("StopLocate");
			localBtn.interactable = true;
		}
	}

	/// <summary>
	/// 10秒后停止定位
	/// </summary>
	/// <returns></returns>
	private System.Collections.IEnumerator StopLocate()
	{
		yield return new WaitForSeconds(10f);
		// After 10 s a still-disabled button means nothing ended the locate, so the button comes
		// back with a failure toast.
		if (!localBtn.interactable)
		{
			localBtn.interactable = true;
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS("定位失败，请重新定位或手动选择",0);
		}
	}

    /// <summary>
    /// 是否是汉字字母下划线数字和中横线组成
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private bool ISMath(string str)
    {
        Regex rex = new Regex("^[一-龥_a-zA-Z0-9-]+$");
        return rex.IsMatch(str);
    }
}
