/*
 * Shows a numeric keypad panel that collects a value of up to seven digits and returns it to a
 * caller. Instance finds the panel on first use, places and scales it per device, initializes it
 * and keeps it across scene loads. Open stores a confirm callback and a live listener, prefills
 * the text and slides the panel in through the Animator. NumberClick, the number keys and delete
 * then edit the text through Temp, which pushes each change to the listener. Confirm checks the
 * limits passed to Open, closes the panel and calls the callback, and Close slides out and clears
 * state after 0.5 s.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InputNumberPanel : MonoBehaviour
{

	#region 单例
	private static  InputNumberPanel instance;

	public static InputNumberPanel Instance
	{
		get {
			

			if (instance == null) {
				// On phones the panel moves under MobileCanvas at 0.25 scale, and on iPad it stays
				// at 0.4. Initialize runs only here, so listeners are added once.
				GameObject curObje = GameObject.Find ("PCCanvas").transform.Find ("InputNumberPanel").gameObject;
				instance = curObje.GetComponent <InputNumberPanel> ();

				if (ShareMethods.curDeviceType == MyDeviceType.iPad) {
					curObje.GetComponent<RectTransform>().anchoredPosition=new Vector3(0,-80,0);
					curObje.transform.localScale=new Vector3(0.4f,0.4f,0.4f);
				} else if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.iOS) {
					Transform mCan=GameObject.Find("MobileCanvas").transform;
					curObje.GetComponent<RectTransform>().anchoredPosition=new Vector3(0,-20,0);
					curObje.transform.parent=mCan;
					curObje.transform.localScale=new Vector3(0.25f,0.25f,0.25f);
				}



				instance.Initialize ();
				DontDestroyOnLoad (instance);
			}
			return instance;
		}
	}
	#endregion


	#region 控件
	public Button oneBtn;
	public Button twoBtn;   
	public Button threeBtn;
	public Button fourBtn;  
	public Button fiveBtn; 
	public Button sixBtn; 
	public Button sevenBtn;
	public Button eightBtn;
	public Button nineBtn;
	public Button zeroBtn; 
	public Button delBtn;
	public Button confirmBtn;
	public Text input;
	public GameObject facText;
	public Transform LocateAnc;
	#endregion
	/// <summary>
	/// 判断是否是第一次打开，解决第一次要把遗留值清除，但再次打开显示以前的值的问题
	/// </summary>
	#region 字段
	private bool IsFirstOpen;
	private Action<string> callback;
	public bool IsChangeWall = true;

	public Animator IsSlider;
	private Action<string> onValueChanged;
	private string temp;
	/// <summary>
	/// Limits used by confirm and by the colouring in Update; Open overwrites both, with defaults
	/// 1000000 and 100.
	/// </summary>
	private int changePointWallMaxNum = 1000000;
	private int changePointWallMinNum = 100;
	/// <summary>
	/// Value from Open, kept only when IsChangeWall is false; if the panel closes without confirm,
	/// it is handed back to the listener with "mm" appended.
	/// </summary>
	private string oldValue;
	#endregion

	#region  属性
	public string Temp
	{
		get { return input.text; }
		// Empty text is reported to the listener as "0" while the field stays empty. temp mirrors
		// the text for the delete check.
		private set {
			temp=value;
			input.text = value;
			value = string.IsNullOrEmpty ( value ) ? "0" : value;
			if (onValueChanged != null) {
				onValueChanged (value);
			}
		}
	}



	#endregion

	#region 方法
	public void NumberClick( string num)
	{
		// The first digit after Open replaces the prefilled value: opened with "3000", pressing 5
		// gives "5".
		if ( IsFirstOpen == true ) //判断是否是第一次打开
		{
			Temp = string.Empty;
			IsFirstOpen = false;
		}

		// Beyond seven characters digits are refused with a toast, so the largest value that can
		// be typed is 9999999.
		if (Temp.Length < 7) {
			Temp += num;
		} else {
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("输入数字不能超过7位", 0);
		}
		
	}

	/// <summary>
	/// 初始化本窗口
	/// </summary>
	private void Initialize()
	{
		delBtn.onClick.AddListener (() => {
			// Deleting right after Open clears the flag, so later digits append to the shortened
			// prefilled value instead of replacing it.
			if (IsFirstOpen == true )
			{
				IsFirstOpen =false;
			}
			if(string.IsNullOrEmpty(temp)==false&& Temp.Length>0){
				Temp = Temp.Remove (Temp.Length-1, 1);
			}
		});

		confirmBtn.onClick.AddListener (() => {

			if (string.IsNullOrEmpty(Temp)) 
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请输入完整的尺寸", 0);
				return;
				
			}
			int enteredSize = 0;
			// In wall mode, values below the min or above 1000000 are refused here, and the next
			// check refuses anything above a positive max. With min 100 and max 4500: 50 fails
			// here, 5000 fails next with the max in the message, 3000 passes. Non-numeric text
			// skips both checks.
			if (IsChangeWall == true &&
			    int.TryParse(Temp,out enteredSize) == true &&
			    (int.Parse(Temp) <changePointWallMinNum || int.Parse(Temp)>1000000)
			    ) //判断是否改变墙面
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入有误，请重新输入",0);

				return;
			}

			if (IsChangeWall == true &&int.TryParse(Temp,out enteredSize)==true&& changePointWallMaxNum>0 && int.Parse(Temp)>changePointWallMaxNum) //判断是否改变墙面
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("您输入的尺寸超过了墙面总长度"+changePointWallMaxNum+"，请重新输入",0);
				return;
			}

            //手机端引导只能输入5700
			if (MobileGuid.IsMobileGuid)
			{
				// At guide step 3 only 5700 is accepted, and accepting it advances the guide.
				if (MobileGuid.stepState == 3)
				{
                    if(int.Parse(Temp) !=5700)
                    {
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请输入5700",0);

                        return;
                    }
					MobileGuid.mobileguid.nextStep();
				}
			}

			// Close(true) skips restoring oldValue. The callback still runs because CloseAnimator
			// clears it only after 0.5 s, and Temp reads the text, which Close does not clear.
			Close(true);
			IsFirstOpen = true;
			callback(Temp);
		});
	}

	/// <summary>
	/// 显示本窗口
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void Open(Action<string> callback, string value, Action<string> onValue,int maxNum=1000000,int minNum=100)
	{
        CSencesController.Instance.fnInputNumberState();

        //切换到英文时替换提示文字和确认按钮图片
        facText.GetComponent<Text>().text = MultilingualController.getMultilingualByKey("请输入尺寸");
        if (CSencesController.curLanguageStr.ToLower() == "en")
        {
            facText.GetComponent<Text>().fontSize = 40;
            confirmBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("PC/2D/confirm_EN");
        }

        changePointWallMaxNum = maxNum;
		changePointWallMinNum=minNum;

		// During the mobile guide at any step other than 3, only the limits are updated and the
		// panel stays hidden.
		if (MobileGuid.IsMobileGuid&&MobileGuid.stepState!=3)
		{
			return;
		}
		this.gameObject.SetActive (true);
		this.transform.SetAsLastSibling ();
		this.callback = callback;
		onValueChanged = onValue;
		// Assigning Temp after the listener is set pushes the prefilled value to it right away.
		Temp = value;
		if (IsChangeWall==false) {
			oldValue = value;
		}
		IsFirstOpen = true;

        string anim = null;
		if (ShareMethods.curDeviceType==MyDeviceType.iPad) {
			anim = "IsSlideripad";
		} else if (ShareMethods.curDeviceType==MyDeviceType.Windows) {
			anim = "IsSliderPC";
		} else  {
			anim = "IsSliderMobile";
		}

		// CloseAnimator clears the same per-device bool.
		IsSlider.SetBool(anim,true);

		//右侧点位检查和显示
		if (GlobalObject.rightDragPointObj.activeSelf)
		{
            StartCoroutine(checkRightPoint());
		}

		//画墙最后一个点位检查和显示
		if (DrawRoomScript.drawRoomScript.isDrawRoom)
		{
			StartCoroutine(checkDrawWallLastPointRightPoint());
		}
	}

	/// <summary>
	/// 画墙最后一个点位  移动户型显示范围
	/// 如果输入框遮挡了画墙最后一个点，那么就向左移动户型，刚好显示点位的右边
	/// </summary>
	/// <returns></returns>
    IEnumerator checkDrawWallLastPointRightPoint()
    {
        yield return new WaitForEndOfFrame();
        if (DORBERIX.DrawRoom.lastPoint != null)
        {
            RoomPointDto item = ShareMethods.GetPointDataByGUID(DORBERIX.DrawRoom.lastPoint.GUID);
            if (item != null)
            {
                GameObject pointObj = ShareMethods.GetPointGObj(item);
                if (pointObj != null)
                {
                    Vector2 poinScreenPos = GlobalObject.camera2D.WorldToScreenPoint(pointObj.transform.position);
                    RectTransform canvasRt = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
                    Vector2 boundryRight = RectTransformUtility.WorldToScreenPoint(null, new Vector3(Screen.width - Screen.width / 5f, 0, 0));//参考Canvas右侧超出的边界值
                    if (poinScreenPos.x > boundryRight.x - 50f)
                    {
                        Vector2 corressWorld = new Vector2(boundryRight.x - 50f, poinScreenPos.y);
                        Vector3 offsetWorld = GlobalObject.camera2D.ScreenToWorldPoint(corressWorld);

                        //计算偏移差
                        Vector3 diffVal = pointObj.transform.position - offsetWorld;
                        Vector3 chazhi = GlobalObject.camera2D.gameObject.transform.InverseTransformPoint(GlobalObject.houseAnchor.transform.position - diffVal);
                        GlobalObject.houseAnchor.transform.DOLocalMove(chazhi, 0.1f);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 右侧点位检查和显示
    /// </summary>
    /// <returns></returns>
    IEnumerator checkRightPoint()
	{
		// Waits 0.5 s, then converts LocateAnc's screen position to world and hands it to the
		// right drag point's BilichiDrag.
		yield return new WaitForSeconds(0.5f);
		//右侧点矫正下位置
		Vector2 w = GlobalObject.camera2D.ScreenToWorldPoint(LocateAnc.position);
		GlobalObject.rightDragPointObj.transform.GetComponent<BilichiDrag>().SetPosWithInput(w);
	}

    /// <summary>
    /// 快捷键
    /// </summary>
    public void Update()
	{
		if (gameObject.activeSelf)
		{
			// Top-row and keypad digits feed NumberClick, and Enter and Backspace press confirm
			// and delete.
			if (Input.GetKeyDown (KeyCode.Keypad1) || Input.GetKeyDown (KeyCode.Alpha1)) {
				NumberClick ("1");
			}
			if (Input.GetKeyDown (KeyCode.Keypad2) || Input.GetKeyDown (KeyCode.Alpha2)) {
				NumberClick ("2");
			}
			if (Input.GetKeyDown (KeyCode.Keypad3) || Input.GetKeyDown (KeyCode.Alpha3)) {
				NumberClick ("3");
			}
			if (Input.GetKeyDown (KeyCode.Keypad4) || Input.GetKeyDown (KeyCode.Alpha4)) {
				NumberClick ("4");
			}
			if (Input.GetKeyDown (KeyCode.Keypad5) || Input.GetKeyDown (KeyCode.Alpha5)) {
				NumberClick ("5");
			}
			if (Input.GetKeyDown (KeyCode.Keypad6) || Input.GetKeyDown (KeyCode.Alpha6)) {
				NumberClick ("6");
			}
			if (Input.GetKeyDown (KeyCode.Keypad7) || Input.GetKeyDown (KeyCode.Alpha7)) {
				NumberClick ("7");
			}
			if (Input.GetKeyDown (KeyCode.Keypad8) || Input.GetKeyDown (KeyCode.Alpha8)) {
				NumberClick ("8");
			}
			if (Input.GetKeyDown (KeyCode.Keypad9) || Input.GetKeyDown (KeyCode.Alpha9)) {
				NumberClick ("9");
			}
			if (Input.GetKeyDown (KeyCode.Keypad0) || Input.GetKeyDown (KeyCode.Alpha0)) {
				NumberClick ("0");
			}
			if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter)) {
				confirmBtn.onClick.Invoke ();
			}
			if (Input.GetKeyDown (KeyCode.Backspace)) {
				delBtn.onClick.Invoke ();
			}
		}
		//限制点击的范围
		int enteredSize;
		// The colouring runs every frame, even while hidden. In wall mode the text is red when it
		// is not a number, is below min, above 1000000, above a positive max, above 6000 during
		// the guide, or anything but 5700 during the guide. Otherwise it is brand green, and
		// outside wall mode it is always green.
		bool isNumber = int.TryParse(Temp, out enteredSize);
		if (IsChangeWall)
		{
			if (!isNumber|| enteredSize < changePointWallMinNum || enteredSize > 1000000 || MobileGuid.IsMobileGuid && enteredSize > 6000)
			{
				input.color = Color.red;
			}
			else if ( isNumber && changePointWallMaxNum > 0 && enteredSize > changePointWallMaxNum)
			{
				input.color = Color.red;
			}
			else if (MobileGuid.IsMobileGuid && enteredSize != 5700)
			{
				input.color = Color.red;
			}
			else
			{
				input.color = ShareMethods.shareMethods.BrandGreen;
			}
		}
		else
		{
			input.color = ShareMethods.shareMethods.BrandGreen;
		}

	}

	public void Corutine_CloseAfterAnimi(){
	}

	public void ResetMarginLine(UILabel label)
    {
		// Writes the value from Open plus "mm" into the label, if one was kept.
		if (!string.IsNullOrEmpty(oldValue))
		{
			label.text = oldValue + "mm";
		}

	}

	public void Close(bool sure = false)
	{
		// A close without confirm in non-wall mode returns the value from Open plus "mm" to the
		// listener; oldValue is cleared in either case.
		if (!sure && !IsChangeWall)
		{
			if (oldValue != null)
			{

				onValueChanged(oldValue + "mm");
			}
		}
		oldValue = null;
		StartCoroutine(CloseAnimator());
	}
	private IEnumerator CloseWaitForEndOfFrame()
	{
		yield return new WaitForEndOfFrame();
		gameObject.GetComponent<RectTransform>().anchoredPosition=new Vector3(160,0,0);
		    gameObject.SetActive(false);
	}

	/// <summary>
	/// 关闭
	/// </summary>
	/// <returns></returns>
	private IEnumerator CloseAnimator()
	{
		// Slides out with the per-device bool that Open set. After 0.5 s it hides the panel,
		// returns IsChangeWall to true for the next caller and drops both delegates.
		if (ShareMethods.curDeviceType==MyDeviceType.iPad) {
			IsSlider.SetBool("IsSlideripad",false);
		} else if (ShareMethods.curDeviceType==MyDeviceType.Windows) {
			IsSlider.SetBool("IsSliderPC",false);
		} else  {
			IsSlider.SetBool("IsSliderMobile",false);
		}
        yield return new WaitForSeconds(0.5f);
        IsChangeWall = true;
        gameObject.SetActive(false);
        callback = null;
        onValueChanged = null;
        temp = string.Empty;
    }
	#endregion
}
