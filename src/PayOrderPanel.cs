/*
 * Shows a membership purchase panel. It fetches fee configurations, displays the first one's title
 * image, and then on request fetches a payment QR code and polls the server until payment is
 * confirmed. The single instance is created on first access from a Resources prefab and survives
 * scene loads. Polling runs in two phases driven by the Updater: UpdateStatus queries the process
 * URL, and a status of 1 there switches to UpdateSecondStatus on the manual query URL, where a
 * status of 1 records the new expiry and closes the panel. The give-up handler, Close and
 * ResetInfo clear the per-purchase state (_tempIndex, tempUrl, qcReponseData) between purchases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PayOrderPanel : MonoBehaviour
{
	/// <summary>
	/// Enumerators of started query coroutines, kept so that QCCallBackNew and QCCallBack can stop
	/// any still running before a new QR code is shown.
	/// </summary>
	public List<IEnumerator> Coroutines=new List<IEnumerator>();
	private System.Action CloseCallBack;
	private static PayOrderPanel instance; 
	public Button closeBtn;
	public GameObject memberPrefab;
	public Transform memberParent;
	public GameObject QcGame;
	public Image QCImage;
	public GameObject closePanel;
	public Image ShowImage;
	public Button openBtn;
    public Button closeTipBtn;
	public Button giveUpBtn;
	public Button compleBtn;
	public Text contentText;
	/// <summary>
	/// Last status payload from a successful poll; when it is non-null the server has answered for
	/// the current purchase, which closeBtn's text and CompleteQuery's branch depend on.
	/// </summary>
	private QCReponseData qcReponseData;

    public static PayOrderPanel Instance
    {
        get
        {
            if (instance == null)
            {
                // Loaded and instantiated only when no instance exists, and DontDestroyOnLoad
                // keeps it and its handlers across scene changes.
                instance = Instantiate(Resources.Load<GameObject>("PC/3D/PayOrderPanel")).GetComponent<PayOrderPanel>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    private void Awake()
    {
		//点击关闭出发事件
        closeBtn.onClick.AddListener(() =>
        {
            // A purchase counts as in progress once an index is chosen and polling has recorded a
            // URL; in that case the close button asks for confirmation with the latest status text
            // instead of closing.
            if (this._tempIndex>-1&&!string.IsNullOrEmpty(tempUrl))
            {
                ShowText();
                closePanel.SetActive(true);
            }
            else
            {
                giveUpBtn.onClick.Invoke();
				contentText.text = "";
			}
		});
	    closePanel.SetActive(false);
	    //放弃支付
		giveUpBtn.onClick.AddListener(() =>
		{
			// Both pollers are removed and coroutines stopped before the caller's callback and
			// Close run, so no poll still in flight reaches RefreshStatus after the panel is
			// hidden.
			Updater.Instance.RemoveFun(UpdateStatus);
			Updater.Instance.RemoveFun(UpdateSecondStatus);
			StopAllCoroutines();
			if (CloseCallBack!=null)
			{
				CloseCallBack();
			}
			Close();
		});
	    //点击完成
	    compleBtn.onClick.AddListener(() =>
	    {
		    // A chosen index that is still set means the finishing branch of RefreshStatus, which
		    // resets it to -1, has not run.
		    if (this._tempIndex !=-1)
		    {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有完成付款，已退出",1.5f);
		    }
			// One manual query is started, and the branch in CompleteQuery runs on its result once
			// it has returned.
			Coroutines.Add(CompleteQuery());
		    StartCoroutine(Coroutines[Coroutines.Count - 1]);
	    });
		//点击打开按钮
        openBtn.onClick.AddListener(() =>
        {
	        // Index 0 matches the single configuration shown by GetFeeConfsCallBackNew; the
	        // license code comes from the stored login JSON.
	        _tempIndex = 0;
	        var json = ZFTools.GetLoginD3UserDataJsonStr();//从路径获取
	        var vDeserializeObjectJson = Newtonsoft.Json.JsonConvert.DeserializeObject
		        <MutilDeviceLoginReponseResultData>(json);
	        PCController.pcController.personMemberShipQCUrl(ZFTools.GetCustomerID(), vDeserializeObjectJson.LicenseCode, Result[0].PeriodType, QCCallBackNew);
        });
	    closeTipBtn.onClick.AddListener(() =>
	    {
			closePanel.SetActive(false);
	    });
    }

	private IEnumerator CompleteQuery()
	{
		// Both pollers are removed first, so the manual query below is the only request this
		// method adds; both outcomes end in the give-up handler, one directly and one through
		// CallBack(false).
		Updater.Instance.RemoveFun(UpdateStatus);
		Updater.Instance.RemoveFun(UpdateSecondStatus);
		// Waiting on the nested coroutine lets the check below see whatever RefreshStatus stored
		// from this response.
		yield return StartCoroutine(LoadUrl(QCResult.ProcessManualQueryUrl));
		if (qcReponseData==null)
		{
			giveUpBtn.onClick.Invoke();
		}
		else
		{
			AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有完成付款，已退出", 1.5f);
			CallBack(false);
		}
	}

	/// <summary>
	/// 获取配置信息
	/// </summary>
	private List<GetUpgradeFeeConfsReponseData> Result { get; set; }
	/// <summary>
	/// 获取二维码信息，轮训地址等
	/// </summary>
	private MemberShipGetQCUrlReponseData QCResult { get; set; }
	/// <summary>
	/// 回调处理
	/// </summary>
	/// <param name="state"></param>
	private void CallBack(bool state)
	{
		// Only false has an effect; true is ignored.
		if (state==false)
		{
			giveUpBtn.onClick.Invoke();
		}
	}

	/// <summary>
	/// 提示
	/// </summary>
	private void ShowText()
	{
		if (qcReponseData!=null)
		{
			contentText.text = qcReponseData.StatusDescription;
		}
	}

	/// <summary>
	/// 打开界面时调用
	/// </summary>
	public void Open(System.Action callback)
    {
		// The open button stays hidden until LoadTitleImage succeeds, so a purchase cannot start
		// before the configurations and image have arrived.
		CloseCallBack = callback;
	    closePanel.SetActive(false);
		QcGame.SetActive(false);
        gameObject.SetActive(true);
        ShowImage.gameObject.SetActive(true);
		openBtn.gameObject.SetActive(false);
		contentText.text = "";
        //发起获取请求
        PCController.pcController.personGetFeeConfs(ZFTools.GetCustomerID(),GetFeeConfsCallBackNew);
	}
	/// <summary>
	/// 获取配置信息的回调
	/// </summary>
	private void GetFeeConfsCallBackNew(bool state, GetUpgradeFeeConfsReponseResultData data)
	{
		// Only the first configuration is displayed, and an empty list leaves the open button
		// hidden.
		if (data.IsOperationSuccess)
		{
			Result = data.Result;
			if (data.Result.Count >= 1)
			{
				StartCoroutine(LoadTitleImage(data.Result[0].TitleImageUrl, ShowImage));
			}
		}
		else
		{
			AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
		}
	}
    /// <summary>
    /// Multi-item layout with one pooled node per configuration, each with its own open button
    /// whose click goes to OpenButtonClick.
    /// </summary>
    [Obsolete("多个的")]
	void GetFeeConfsCallBack(bool state, GetUpgradeFeeConfsReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
	        Result=data.Result;
            if (CreatePool(data.Result.Count))
            {
                for (int i = 0; i < data.Result.Count; i++)
                {
                    _listNode[i].item.SetActive(true);
					_listNode[i].image.gameObject.SetActive(true);
					_listNode[i].button.gameObject.SetActive(true);
	                _listNode[i].qcImage.gameObject.SetActive(false);
					StartCoroutine(LoadTitleImage(data.Result[i].TitleImageUrl,_listNode[i].image));
	                EventTriggerListener.Get(_listNode[i].button.gameObject).onClick = OpenButtonClick;
                }
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }
	/// <summary>
	/// 通过文件地址加载图片
	/// </summary>
	/// <param name="url"></param>
	/// <param name="image"></param>
	/// <returns></returns>
	private IEnumerator Load(string url, Image image)
	{
		yield return StartCoroutine(RoomStyleAndType.Instance.LoasSprite(url,image));
	}
	/// <summary>
	/// 点击打开规则
	/// </summary>
	/// <param name="go"></param>
	private void OpenButtonClick(GameObject go)
	{
		int temp;
		// CreatePool names nodes by their index, so the button's parent name gives the
		// configuration index; names that are not integers are ignored.
		if (int.TryParse(go.transform.parent.name, out temp))
		{
			_tempIndex = temp;
			var json = ZFTools.GetLoginD3UserDataJsonStr();
			var vDeserializeObjectJson =
				Newtonsoft.Json.JsonConvert
					.DeserializeObject<
						MutilDeviceLoginReponseResultData>(
						json);

			PCController.pcController.personMemberShipQCUrl(ZFTools.GetCustomerID(),vDeserializeObjectJson.LicenseCode,
				Result[temp].PeriodType,  QCCallBack);
		}
	}
    /// <summary>
    /// 点击获取二维码
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void QCCallBackNew(bool state, MemberShipGetQCUrlReponseResultData data)
    {
        //session过期后其他几种测试可能还未成功就关闭了
        foreach (var itor in Coroutines)
        {
            // Coroutines are stopped through the stored enumerators, the same objects that were
            // passed to StartCoroutine.
            StopCoroutine(itor);
        }
        Coroutines.Clear();
        Updater.Instance.RemoveFun(UpdateStatus);
	    if (data.IsOperationSuccess)
	    {
		    // On success this stores the query URLs used by both pollers, shows the QR panel and
		    // starts first-phase polling; removing UpdateStatus above keeps a repeated request
		    // from registering it twice.
		    QCResult = data.Result;
            QcGame.SetActive(true);
		    QcGame.transform.GetComponentInChildren<Text>().text = "请使用支付宝或微信进行扫码够买";
            ShowImage.gameObject.SetActive(false);
            openBtn.gameObject.SetActive(false);
            StartCoroutine(Load(data.Result.QCUrl,QCImage));
			Updater.Instance.AddFun(UpdateStatus);
        }
        else
        {
            ZFTools.AlertTips(data.ErrorMessage, 1f);
        }
    }

    [Obsolete("多个显示的")]
    private void QCCallBack(bool state, MemberShipGetQCUrlReponseResultData data)
    {
        //session过期后其他几种测试可能还未成功就关闭了
        foreach (var itor in Coroutines)
        {
            StopCoroutine(itor);
        }
        Coroutines.Clear();
        Updater.Instance.RemoveFun(UpdateStatus);
        if (data.IsOperationSuccess)
        {
            QCResult = data.Result;
            // Only the chosen node swaps its image and button for the QR code; the others are
            // restored, so a second choice replaces the first.
            for (int index = 0; index < _listNode.Count; index++)
            {
                if (index == _tempIndex)
                {
                    _url = data.Result.ProcessQueryUrl;
                    _listNode[index].button.gameObject.SetActive(false);
					_listNode[index].image.gameObject.SetActive(false);
					_listNode[index].qcImage.gameObject.SetActive(true);
					StartCoroutine(Load(data.Result.QCUrl, _listNode[index].qcImage));
				}
                else
                {
					_listNode[index].image.gameObject.SetActive(true);
					_listNode[index].qcImage.gameObject.SetActive(false);
					_listNode[index].button.gameObject.SetActive(true);
				}
            }
			Updater.Instance.AddFun(UpdateStatus);
		}
        else
        {
            ZFTools.AlertTips(data.ErrorMessage, 1f);
        }
    }

    #region 个人微信，支付方式查询与手动查询轮训间隔时间
	/// <summary>
	/// Shared by both pollers and reset after each successful response in LoadUrl, so the next
	/// request waits a full interval from that response.
	/// </summary>
	private float _elpise = 0;//轮训间隔时间
    private void UpdateStatus(float timer)
    {
		_elpise += timer;
	   if (_elpise > 1)
       {
           _elpise = 0;
		    // tempUrl records which phase issued the request, so that RefreshStatus can tell the
		    // phases apart.
		    tempUrl = QCResult.ProcessQueryUrl;
			Coroutines.Add(LoadUrl(QCResult.ProcessQueryUrl));
		    StartCoroutine(Coroutines[Coroutines.Count - 1]);
       }
	}

	private void UpdateSecondStatus(float timer)
	{
		_elpise += timer;
		if (_elpise > 1)
		{
			_elpise = 0;
            tempUrl = QCResult.ProcessManualQueryUrl;
            Coroutines.Add(LoadUrl(QCResult.ProcessManualQueryUrl));
			StartCoroutine(Coroutines[Coroutines.Count - 1]);
		}
	}
    #endregion

    /// <summary>
    /// 查询支付状态
    /// </summary>
    private IEnumerator LoadUrl(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // A failed request is dropped with no message, and the poller sends another on a later
        // tick.
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
			_elpise = 0;
            RefreshStatus(Newtonsoft.Json.JsonConvert.DeserializeObject<QCReponseResultData>(www.text));	       
        }
    }
    private void RefreshStatus(QCReponseResultData data)
    {
        // An unsuccessful result or a missing JsonResult changes nothing, and statuses other than
        // 0, 1 and 5 are ignored.
        if (data.IsSuccess)
        {
            if (data.JsonResult == null)
            {
		  
                return;
            }
	        qcReponseData = data.JsonResult;
			int status = data.JsonResult.Status;
            switch (status)
            {
				case 0:
					AlertGlobalTipPanel.Instance.ShowTipsMessgae("扫码完成",2.5f);
					break;
				case 1:
				  //已完成
				    //生成的二维码原地址
				    if (tempUrl.Equals(QCResult.ProcessQueryUrl))
				    {
					    Updater.Instance.RemoveFun(UpdateStatus);
					    _elpise = 0;
				        Updater.Instance.AddFun(UpdateSecondStatus);					    
				    }
				    else
				    {
					    // qcReponseData, tempUrl and _tempIndex are cleared before closeBtn is
					    // invoked, so its handler takes the give-up branch, which removes the
					    // pollers and closes without the confirmation panel.
					    _elpise = 0;
					    Updater.Instance.RemoveFun(UpdateSecondStatus);
					    string showContent = string.Format("付款完成,会员到期时间:{0}", data.JsonResult.TransResult.MemberShipExpriedOn);
					    AlertGlobalTipPanel.Instance.ShowTipsMessgae(showContent, 2.0f);
				        qcReponseData = null;
					    tempUrl=String.Empty;
					    _tempIndex = -1;
					    ZFTools.SetYZAppMemberShipState(data.JsonResult.TransResult.MemberShipExpriedOn, false);
					    closeBtn.onClick.Invoke();
				    }
				    break;

				case 5:
				    //获取支付方式错误
				    AlertGlobalTipPanel.Instance.ShowTipsMessgae("请求有错误", 2.5f);
				    break;
            }
        }
    }

    #region 创建节点
    /// <summary>
    /// 根据数量创建对应的池
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    private bool CreatePool(int count)
    {
        // Without a prefab no nodes can be made, and false makes the caller skip its setup.
        if (memberPrefab == null)
        {
            return false;
        }
        if (_listNode == null)
        {
            _listNode = new List<MemberNode>();
        }
        // The pool only grows: nodes are created from the current count up to count and named by
        // their index. With 3 existing and count 5, nodes 3 and 4 are created; with count 2 and 5
        // existing, none are.
        for (int i = _listNode.Count; i < count; i++)
        {
            GameObject go = Instantiate(memberPrefab);
            go.name = i.ToString();
            go.transform.SetParent(memberParent);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            MemberNode node = new MemberNode();
            node.item = go;
            node.button = go.transform.Find("Button").GetComponent<Button>();
            node.image = go.transform.Find("Image").GetComponent<Image>();
            node.qcImage = go.transform.Find("QC").GetComponent<Image>();
            node.mask = node.image.transform.Find("Mask").GetComponent<Image>();
            _listNode.Add(node);
        }
        // Every node is hidden here, so the caller has to reactivate the first count of them.
        for (int i = 0; i < _listNode.Count; i++)
        {
            _listNode[i].item.SetActive(false);
        }
        return true;
    }
    #endregion

    #region 关闭

    public void Close()
	{
		// Close does not remove the Updater pollers itself; the give-up handler removes them
		// before calling it.
		ResetInfo();
		CloseCallBack = null;
		QcGame.SetActive(false);
		ShowImage.sprite = null;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// References found by child name in each pooled item: Button, Image and QC, with Mask looked
	/// up under Image.
	/// </summary>
	public class MemberNode
    {
        /// <summary>
        /// 节点item
        /// </summary>
        public GameObject item;
        /// <summary>
        /// 打开规则按钮
        /// </summary>
        public Button button;
        /// <summary>
        /// 内容
        /// </summary>
        public Image image;
		/// <summary>
		/// 二维码
		/// </summary>
		public Image qcImage;
        /// <summary>
        /// 遮挡
        /// </summary>
        public Image mask;

    }
    #endregion

    #region 初始化
    private List<MemberNode> _listNode = new List<MemberNode>();
    /// <summary>
    /// -1 means no configuration is chosen; 0 or more is the index of the configuration being
    /// purchased.
    /// </summary>
    private int _tempIndex = -1;
	private string _url = string.Empty;
	/// <summary>
	/// 防止搞错地址
	/// </summary>
	private string tempUrl=string.Empty;
	/// <summary>
	/// Clears the per-purchase state that closeBtn checks, so the next close acts as a plain
	/// give-up.
	/// </summary>
	private void ResetInfo()
	{
        tempUrl=string.Empty;
		_tempIndex = -1;
		if (qcReponseData!=null)
		{
			qcReponseData = null;
		}
		if (qcReponseData!=null)
		{
			qcReponseData = null;
		}
	}

	#endregion

	#region url转图片加载

	private IEnumerator LoadTitleImage(string url, Image image)
    {
	    // A child named Mask, when present, covers the image while it downloads.
	    var mask = image.transform.Find("Mask");
	    if (mask!=null)
	    {
		    mask.gameObject.SetActive(true);
	    }
        var w = new WWW(url);
        yield return w;
        if (string.IsNullOrEmpty(w.error)&&w.isDone)
        {
	        mask = image.transform.Find("Mask");
	        if (mask != null)
	        {
		        mask.gameObject.SetActive(false);
	        }
            Texture2D texture = w.texture;
            // The sprite covers the whole texture with a centred pivot, and the open button
            // appears only after a title image has been assigned.
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            if (image != null)
            {
                image.sprite = sprite;
                openBtn.gameObject.SetActive(true);
            }
	        
        }
        else
        {
	        // On failure the mask stays visible and the request's error text is shown.
	        AlertGlobalTipPanel.Instance.ShowTipsMessgae(w.error, 2.5f);
        }
    }


    #endregion
}
