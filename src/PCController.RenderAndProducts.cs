/*
 * Wraps the app's service requests so callers get typed replies. Each public request method stores
 * the caller's delegate in one field per request kind, then calls the matching UnityToService
 * method with a private success and fail handler. Those handlers parse the JSON reply with
 * Newtonsoft and forward it with true or false. A handler reads its field when the reply arrives,
 * so if a second request of the same kind is issued before the first returns, both replies go to
 * the newer delegate. Saving a whole-house solution pauses autosave, times each step in the shared
 * saveHouseLogToServerRequest record, and chooses the upload path and callback by the active
 * scene. SaveSolutionCallBack then updates client and texture data and the UI, sends the timing
 * log and restarts the autosave timer.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Diagnostics;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
public partial class PCController : MonoBehaviour
{
	#region 保存，加载，新建等方法
	/// <summary>
	/// Failure handler for adding a favorite: parses the reply as defaultData and reports false to
	/// mypersonAddFavoriteCallback.
	/// </summary>
	void AddFavoriteFailCallback(string str, string userInfoStr = "")
	{
		// When no delegate is registered, the reply is dropped without being parsed.
		if (mypersonAddFavoriteCallback != null)
		{
			// Failure replies are parsed into the same type as successes, so the caller reads
			// ErrorMessage and other fields the same way in both cases.
			defaultData defaultData = JsonConvert.DeserializeObject<defaultData>(str);

			mypersonAddFavoriteCallback(false, defaultData);
		}
	}

	/// <summary>
	/// Registered by personUploadFeedBack; it forwards the parsed UploadFeedBackResponsetData with
	/// true.
	/// </summary>
	void personUploadFeedBackSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonUploadFeedBackCallback != null)
		{
			UploadFeedBackResponsetData defaultData = JsonConvert.DeserializeObject<UploadFeedBackResponsetData>(str);

			mypersonUploadFeedBackCallback(true, defaultData);
		}
	}
	void personUploadFeedBackFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonUploadFeedBackCallback != null)
		{
			UploadFeedBackResponsetData defaultData = JsonConvert.DeserializeObject<UploadFeedBackResponsetData>(str);

			mypersonUploadFeedBackCallback(false, defaultData);
		}
	}
	/// <summary>
	/// The delegate is stored before the request goes out so that whichever handler the service
	/// calls finds it already set.
	/// </summary>
	public void personDelFavorite(int customerID, int type, int objectID, personDelFavoriteCallback callback)
	{
		mypersonDelFavoriteCallback = callback;
		UnityToService.unityToService.personDelFavoriteSerivice(customerID, type, objectID, DelFavoriteSuccessCallback, DelFavoriteFailCallback);
	}

	void DelFavoriteSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonDelFavoriteCallback != null)
		{
			DelFavoriteResponeData delFavoriteResponeData = JsonConvert.DeserializeObject<DelFavoriteResponeData>(str);

			mypersonDelFavoriteCallback(true, delFavoriteResponeData);
		}
	}
	void DelFavoriteFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonDelFavoriteCallback != null)
		{
			DelFavoriteResponeData delFavoriteResponeData = JsonConvert.DeserializeObject<DelFavoriteResponeData>(str);

			mypersonDelFavoriteCallback(false, delFavoriteResponeData);
		}
	}

	/// <summary>
	/// Requests the render fee data through personGetRenderFeesService and delivers a
	/// GetRenderFeeReponseResultData to the stored fee delegate.
	/// </summary>
	public void personnGetRenderType(int customerID, personGetRenderFeesCallback callback)
	{
		mypersonGetRenderFeesCallback = callback;
		UnityToService.unityToService.personGetRenderFeesService(customerID, GetRenderFeesSuccessCallback, GetRenderFeesFailCallback);
	}

	void GetRenderFeesSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonGetRenderFeesCallback != null)
		{
			GetRenderFeeReponseResultData getRenderFeeReponseResultData = JsonConvert.DeserializeObject<GetRenderFeeReponseResultData>(str);

			mypersonGetRenderFeesCallback(true, getRenderFeeReponseResultData);
		}
	}
	void GetRenderFeesFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonGetRenderFeesCallback != null)
		{
			GetRenderFeeReponseResultData getRenderFeeReponseResultData = JsonConvert.DeserializeObject<GetRenderFeeReponseResultData>(str);

			mypersonGetRenderFeesCallback(false, getRenderFeeReponseResultData);
		}
	}

	/// <summary>
	/// Fetches the render configuration for a customer; the reply arrives as
	/// GetRenderConfigReponseData.
	/// </summary>
	public void personGetRenderConfig(int customerID, personGetRenderConfigCallback callback)
	{
		mypersonGetRenderConfigCallback = callback;
		UnityToService.unityToService.personGetRenderConfigService(customerID, GetRenderConfigSuccessCallback, GetRenderConfigFailCallback);
	}

	void GetRenderConfigSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonGetRenderConfigCallback != null)
		{
			GetRenderConfigReponseData data = JsonConvert.DeserializeObject<GetRenderConfigReponseData>(str);

			mypersonGetRenderConfigCallback(true, data);
		}
	}
	void GetRenderConfigFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonGetRenderConfigCallback != null)
		{
			GetRenderConfigReponseData data = JsonConvert.DeserializeObject<GetRenderConfigReponseData>(str);

			mypersonGetRenderConfigCallback(false, data);
		}
	}

	
	/// <summary>
	/// Sends feedback text with its Type code; no customer ID is passed here, unlike most requests
	/// in this class.
	/// </summary>
	public void personUploadFeedBack(string content, int Type, personUploadFeedBackCallback callback)
	{
		mypersonUploadFeedBackCallback = callback;
		UnityToService.unityToService.personUploadFeedBackSerivice(content, Type, personUploadFeedBackSuccessCallback, personUploadFeedBackFailCallback);
	}
	

	/// <summary>
	/// Passes the whole renderIDs list in one request, so the reply covers all the IDs together
	/// rather than one call per ID.
	/// </summary>
	public void personGetValidResolutionForRenderID(int customerID, List<int> renderIDs, personGetValidResolutionForRenderIDCallback callback)
	{
		mypersonGetValidResolutionForRenderIDCallback = callback;
		UnityToService.unityToService.personGetValidResolutionForRenderIDService(customerID, renderIDs, personGetValidResolutionForRenderIDSuccessCallback, personGetValidResolutionForRenderIDFailCallback);
	}

	void personGetValidResolutionForRenderIDSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonGetValidResolutionForRenderIDCallback != null)
		{
			GetValidResolutionForRenderIDReponseData getValidResolutionForRenderIDReponseData = JsonConvert.DeserializeObject<GetValidResolutionForRenderIDReponseData>(str);

			mypersonGetValidResolutionForRenderIDCallback(true, getValidResolutionForRenderIDReponseData);
		}
	}
	void personGetValidResolutionForRenderIDFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonGetValidResolutionForRenderIDCallback != null)
		{
			GetValidResolutionForRenderIDReponseData getValidResolutionForRenderIDReponseData = JsonConvert.DeserializeObject<GetValidResolutionForRenderIDReponseData>(str);

			mypersonGetValidResolutionForRenderIDCallback(false, getValidResolutionForRenderIDReponseData);
		}
	}

	/// <summary>
	/// Asks for an existing render to be redone at the resolution given by resolutionID.
	/// </summary>
	public void personRenderWithNewResolution(int customerID, int renderID, int resolutionID, personRenderWithNewResolutionCallback callback)
	{
		mypersonRenderWithNewResolutionCallback = callback;
		UnityToService.unityToService.personRenderWithNewResolutionService(customerID, renderID, resolutionID, personRenderWithNewResolutionSuccessCallback, personRenderWithNewResolutionFailCallback);
	}

	void personRenderWithNewResolutionSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonRenderWithNewResolutionCallback != null)
		{
			RenderWithNewResolutionReponseData renderWithNewResolutionReponseData = JsonConvert.DeserializeObject<RenderWithNewResolutionReponseData>(str);

			mypersonRenderWithNewResolutionCallback(true, renderWithNewResolutionReponseData);
		}
	}
	void personRenderWithNewResolutionFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonRenderWithNewResolutionCallback != null)
		{
			RenderWithNewResolutionReponseData renderWithNewResolutionReponseData = JsonConvert.DeserializeObject<RenderWithNewResolutionReponseData>(str);

			mypersonRenderWithNewResolutionCallback(false, renderWithNewResolutionReponseData);
		}
	}

	/// <summary>
	/// Returns the service's Coroutine so the caller can yield on it; the customer ID comes from
	/// ZFTools.GetCustomerID() rather than from a parameter.
	/// </summary>
	public Coroutine GetProductParentController(long idNum, personGetProductParentCallback callback)
	{
		mypersonGetProductParentCallback = callback;
		return UnityToService.unityToService.GetProductParentService(idNum, ZFTools.GetCustomerID(), GetProductParentSuccessCallback, GetProductParentFailCallback);
	}
	void GetProductParentSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonGetProductParentCallback != null)
		{
			GetProductParentResponseData productDetailsResponseData = JsonConvert.DeserializeObject<GetProductParentResponseData>(str);
			// Only a non-empty message gets the prefix, so an empty or null ErrorMessage stays
			// unchanged; for example "not found" becomes "GetProductDetails :not found". The
			// parent lookup uses the same prefix text as the detail lookups.
			if (!string.IsNullOrEmpty(productDetailsResponseData.ErrorMessage)) productDetailsResponseData.ErrorMessage = "GetProductDetails :" + productDetailsResponseData.ErrorMessage;

			mypersonGetProductParentCallback(true, productDetailsResponseData);
		}
	}
	void GetProductParentFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonGetProductParentCallback != null)
		{
			GetProductParentResponseData productDetailsResponseData = JsonConvert.DeserializeObject<GetProductParentResponseData>(str);
			if (!string.IsNullOrEmpty(productDetailsResponseData.ErrorMessage)) productDetailsResponseData.ErrorMessage = "GetProductDetails :" + productDetailsResponseData.ErrorMessage;

			mypersonGetProductParentCallback(false, productDetailsResponseData);
		}
	}

	/// <summary>
	/// Shares its delegate field and both handlers with GetProductDetailOnlineController, so a
	/// detail request and an online detail request running together both report to whichever
	/// delegate was stored last.
	/// </summary>
	public Coroutine GetProductDetailController(List<String> ids, personGetProducctDetailsCallback callback)
	{
		mypersonGetProducctDetailsCallback = callback;
		return UnityToService.unityToService.GetProductDetailsService(ids, ZFTools.GetCustomerID(), ProductDetailsSuccessCallback, ProductDetailsFailCallback);
	}
	/// <summary>
	/// Same flow as GetProductDetailController but calls the online details service.
	/// </summary>
	public Coroutine GetProductDetailOnlineController(List<String> ids, personGetProducctDetailsCallback callback)
	{
		mypersonGetProducctDetailsCallback = callback;
		return UnityToService.unityToService.GetProductDetailsOnlineService(ids, ZFTools.GetCustomerID(), ProductDetailsSuccessCallback, ProductDetailsFailCallback);
	}
	void ProductDetailsSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonGetProducctDetailsCallback != null)
		{
			GetProductDetailsResponseData productDetailsResponseData = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
			// The same prefixing as in the parent lookup: a non-empty message such as "timeout" is
			// passed on as "GetProductDetails :timeout".
			if (!string.IsNullOrEmpty(productDetailsResponseData.ErrorMessage)) productDetailsResponseData.ErrorMessage = "GetProductDetails :" + productDetailsResponseData.ErrorMessage;

			mypersonGetProducctDetailsCallback(true, productDetailsResponseData);
		}
	}
	void ProductDetailsFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonGetProducctDetailsCallback != null)
		{
			GetProductDetailsResponseData productDetailsResponseData = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
			if (!string.IsNullOrEmpty(productDetailsResponseData.ErrorMessage)) productDetailsResponseData.ErrorMessage = "GetProductDetails :" + productDetailsResponseData.ErrorMessage;

			mypersonGetProducctDetailsCallback(false, productDetailsResponseData);
		}
	}

	/// <summary>
	/// Queries the customer's coin count through personGetCoinCountService; the reply is
	/// GetRenderCoinReponseData.
	/// </summary>
	public void personGetRenderCoin(int customerID, personGetRenderCoinCallback callback)
	{
		mypersonGetRenderCoinCallback = callback;
		UnityToService.unityToService.personGetCoinCountService(customerID, PersonalGetCoinCountSuccessCallback, PersonalGetCoinCountFailCallback);
	}

	void PersonalGetCoinCountSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonGetRenderCoinCallback != null)
		{
			GetRenderCoinReponseData data = JsonConvert.DeserializeObject<GetRenderCoinReponseData>(str);

			mypersonGetRenderCoinCallback(true, data);
		}
	}
	void PersonalGetCoinCountFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonGetRenderCoinCallback != null)
		{
			GetRenderCoinReponseData data = JsonConvert.DeserializeObject<GetRenderCoinReponseData>(str);

			mypersonGetRenderCoinCallback(false, data);
		}
	}

	/// <summary>
	/// Binds a login using a phone number, code and verify value; the result is parsed as
	/// BindLicenseReponseReultData.
	/// </summary>
	public void personBindLogin(string phoneNum, string code, string verify, personBindLoginCallback callback)
	{
		mypersonBindLoginCallback = callback;
		UnityToService.unityToService.personBindLoginService(phoneNum, code, verify, PersonalBindLoginSuccessCallback, PersonalBindLoginFailCallback);
	}

	void PersonalBindLoginSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonBindLoginCallback != null)
		{
			BindLicenseReponseReultData data = JsonConvert.DeserializeObject<BindLicenseReponseReultData>(str);

			mypersonBindLoginCallback(true, data);
		}
	}
	void PersonalBindLoginFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonBindLoginCallback != null)
		{
			BindLicenseReponseReultData data = JsonConvert.DeserializeObject<BindLicenseReponseReultData>(str);

			mypersonBindLoginCallback(false, data);
		}
	}
	/// <summary>
	/// Requests a verification code for the phone number through SendPhoneVerifyCodeForPadBind.
	/// </summary>
	public void personSendCode(string phoneNum, personSendCodeCallback callback)
	{
		mypersonSendCodeCallback = callback;
		UnityToService.unityToService.SendPhoneVerifyCodeForPadBind(phoneNum, PersonalSendCodeSuccessCallback, PersonalSendCodeFailCallback);
	}

	void PersonalSendCodeSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonSendCodeCallback != null)
		{
			SendPhoneReponseResultData data = JsonConvert.DeserializeObject<SendPhoneReponseResultData>(str);

			mypersonSendCodeCallback(true, data);
		}
	}
	void PersonalSendCodeFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonSendCodeCallback != null)
		{
			SendPhoneReponseResultData data = JsonConvert.DeserializeObject<SendPhoneReponseResultData>(str);

			mypersonSendCodeCallback(false, data);
		}
	}

	/// <summary>
	/// Fetches fee configurations, which are parsed as GetUpgradeFeeConfsReponseResultData.
	/// </summary>
	public void personGetFeeConfs(int customerID, personGetFeeConfsCallback callback)
	{
		mypersonGetFeeConfsCallback = callback;
		UnityToService.unityToService.personGetFeeConfsService(customerID, PersonalGetFeeConfsSuccessCallback, PersonalGetFeeConfsFailCallback);
	}

	void PersonalGetFeeConfsSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonGetFeeConfsCallback != null)
		{
			GetUpgradeFeeConfsReponseResultData data = JsonConvert.DeserializeObject<GetUpgradeFeeConfsReponseResultData>(str);

			mypersonGetFeeConfsCallback(true, data);
		}
	}
	void PersonalGetFeeConfsFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonGetFeeConfsCallback != null)
		{
			GetUpgradeFeeConfsReponseResultData data = JsonConvert.DeserializeObject<GetUpgradeFeeConfsReponseResultData>(str);

			mypersonGetFeeConfsCallback(false, data);
		}
	}

	/// <summary>
	/// Asks the membership service for a URL for the given license code and periodType.
	/// </summary>
	public void personMemberShipQCUrl(int customerID, string licenseCode, int periodType, personMemberShipQCUrlCallback callback)
	{
		mypersonMemberShipQCUrlCallback = callback;
		UnityToService.unityToService.personMemberShipGetQCUrlService(customerID, licenseCode, periodType, PersonalMemberShipQCUrlSuccessCallback, PersonalMemberShipQCUrlFailCallback);
	}

	void PersonalMemberShipQCUrlSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonMemberShipQCUrlCallback != null)
		{
			MemberShipGetQCUrlReponseResultData data = JsonConvert.DeserializeObject<MemberShipGetQCUrlReponseResultData>(str);

			mypersonMemberShipQCUrlCallback(true, data);
		}
	}
	void PersonalMemberShipQCUrlFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonMemberShipQCUrlCallback != null)
		{
			MemberShipGetQCUrlReponseResultData data = JsonConvert.DeserializeObject<MemberShipGetQCUrlReponseResultData>(str);

			mypersonMemberShipQCUrlCallback(false, data);
		}
	}

	/// <summary>
	/// Submits a caller-built SubmitRenderRequestData unchanged; all render parameters must already
	/// be set on it.
	/// </summary>
	public void personSubmitRender(SubmitRenderRequestData data, personSubmitRenderCallback callback)
	{
		mypersonSubmitRenderCallback = callback;
		UnityToService.unityToService.SubmitRenderService(data, PersonalSubmitRenderSuccessCallback, PersonalSubmitRenderFailCallback);
	}

	void PersonalSubmitRenderSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonSubmitRenderCallback != null)
		{
			SubmitRenderReponseResultData data = JsonConvert.DeserializeObject<SubmitRenderReponseResultData>(str);

			mypersonSubmitRenderCallback(true, data);
		}
	}
	void PersonalSubmitRenderFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonSubmitRenderCallback != null)
		{
			SubmitRenderReponseResultData data = JsonConvert.DeserializeObject<SubmitRenderReponseResultData>(str);

			mypersonSubmitRenderCallback(false, data);
		}
	}

	/// <summary>
	/// Polls the status of several renders in one call through MultipleRenderProejctStatusService.
	/// </summary>
	public void personRenderStatus(int customerID, List<int> renderIDs, personRenderStatusCallback callback)
	{
		mypersonRenderStatusCallback = callback;
		UnityToService.unityToService.MultipleRenderProejctStatusService(customerID, renderIDs, PersonalRenderStatusSuccessCallback, PersonalRenderStatusFailCallback);
	}

	void PersonalRenderStatusSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonRenderStatusCallback != null)
		{
			GetRenderProejctStatusReponseResultData data = JsonConvert.DeserializeObject<GetRenderProejctStatusReponseResultData>(str);

			mypersonRenderStatusCallback(true, data);
		}
	}
	void PersonalRenderStatusFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonRenderStatusCallback != null)
		{
			GetRenderProejctStatusReponseResultData data = JsonConvert.DeserializeObject<GetRenderProejctStatusReponseResultData>(str);

			mypersonRenderStatusCallback(false, data);
		}
	}


	/// <summary>
	/// 保存整屋方案
	/// </summary>
	public void saveHouseLayoutSolution(HouseLayoutSolutionDto dto, ClientsResponseData clientData, List<String> scene1ImagePaths = null)
	{
		// Stops the autosave countdown and zeroes its timer so no autosave starts while this save
		// is pending; SaveSolutionCallBack turns the countdown back on.
		AutoSave.beginAutoSaveTime = false;
		AutoSave.autoSaveCurTimer = 0;
		// A fresh log record per save; it lives in a field because SaveSolutionCallBack finishes
		// and sends it after the reply.
		saveHouseLogToServerRequest = new SendLogToServerRequest();
		saveHouseLogToServerRequest.MethodName = "SaveHouseLayoutSolution";
		saveHouseLogToServerRequest.CallerStartTime = System.DateTime.Now;
		saveHouseLogToServerRequest.StartTime = System.DateTime.Now;
		try
		{
			SaveHouseSolutionRequestData request = GetSaveRoomSolutionData(dto, clientData);

			// CheckOne marks the moment the request object was built; CheckTwo and CheckThree are
			// both stamped after serialization.
			saveHouseLogToServerRequest.CheckOne = System.DateTime.Now;

			var requestJson = JsonConvert.SerializeObject(request);

			// The serialized request is appended to the log parameters; string concatenation
			// treats a null Parameters as empty.
			saveHouseLogToServerRequest.Parameters = saveHouseLogToServerRequest.Parameters + " SaveHouseSolutionRequestData json : " + requestJson;
			saveHouseLogToServerRequest.CheckTwo = System.DateTime.Now;
			saveHouseLogToServerRequest.CheckThree = System.DateTime.Now;
			// In the Scene_HouseLayout scene the solution's files are gathered from the dto and
			// SaveSolutionCallBack handles the reply. In any other scene the caller's
			// scene1ImagePaths are used and SaveSolutionPersonCallBack handles it.
			if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Scene_HouseLayout"))
			{
				List<string> filePaths = uploadSolutionFilesBySolution(dto);
				SaveHouse(request, filePaths, SaveSolutionCallBack);
			}
			else
			{
				SaveHouse(request, scene1ImagePaths, SaveSolutionPersonCallBack);
			}
		}
		catch (System.Exception e)
		{
			// Stamps all three checkpoints so the log carries times even when the exception
			// happened before they were reached.
			saveHouseLogToServerRequest.CheckOne = System.DateTime.Now;
			saveHouseLogToServerRequest.CheckTwo = System.DateTime.Now;
			saveHouseLogToServerRequest.CheckThree = System.DateTime.Now;
			saveHouseLogToServerRequest.Parameters = saveHouseLogToServerRequest.Parameters + " SaveHouseSolutionRequestData json error : " + e.Message;

			// Any local exception becomes a failed response, with the message "x" turning into
			// "LocalCatchError : x". It goes to the same scene-chosen callback, so the UI follows
			// the same path as a server failure.
			SaveRoomSolutionResponseData e_data = new SaveRoomSolutionResponseData();
			e_data.ErrorMessage = "LocalCatchError : " + e.Message;
			e_data.IsOperationSuccess = false;

			if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Scene_HouseLayout"))
				SaveSolutionCallBack(false, e_data);
			else
				SaveSolutionPersonCallBack(false, e_data);
		}
	}
	/// <summary>
	/// Acts only when both the transport flag and IsOperationSuccess are true; otherwise it returns
	/// without any alert or UI change.
	/// </summary>
	void SaveSolutionPersonCallBack(bool state, SaveRoomSolutionResponseData data)
	{
		if (state && data.IsOperationSuccess)
		{
			ZFTools.AlertTips("保存成功", 1);

			// Any exception while refreshing the panels is swallowed, so the success tip already
			// shown stands.
			try
			{
				if (UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>() != null)
				{
					UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().CloseWithActive();
				}

				if (UIManger.Instance.OpenPanel<SaveWithSolutionPanel>() != null)
				{
					if (UIManger.Instance.OpenPanel<SaveWithSolutionPanel>().Result != null)
					{
						// Reloads the saved solution's details by the GUID held in
						// SaveWithSolutionPanel.Result; GetCallBack shows them.
						pcController.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), UIManger.Instance.OpenPanel<SaveWithSolutionPanel>().Result.GUID, GetCallBack);
					}
				}

				if (UIManger.Instance.OpenPanel<CustomDetailsPanel>() != null)
				{
					if (UIManger.Instance.OpenPanel<CustomDetailsPanel>().gameObject != null)
					{
						if (UIManger.Instance.OpenPanel<CustomDetailsPanel>().gameObject.activeSelf)
						{
							UIManger.Instance.OpenPanel<CustomDetailsPanel>().RefreshHouseLayout();
						}
					}
				}
				if (UIManger.Instance.OpenPanel<PersonHomePanel>() != null)
				{
					if (UIManger.Instance.OpenPanel<PersonHomePanel>().personSolutionGameObject != null)
					{
						if (UIManger.Instance.OpenPanel<PersonHomePanel>().personSolutionGameObject.transform.GetComponent<PersonSoluionPanel>() != null)
						{
							UIManger.Instance.OpenPanel<PersonHomePanel>().personSolutionGameObject.transform.GetComponent<PersonSoluionPanel>().RefreshCurrentPage();
						}
					}
				}
			}
			catch (Exception)
			{

			}
		}
	}

	/// <summary>
	/// Branches on IsOperationSuccess only, not on state. The ID passed to the details panel is
	/// read from SaveWithSolutionPanel.Result.
	/// </summary>
	void GetCallBack(bool state, GetHouseLayoutSolutionDetailReponseResultData data)
	{
		if (data.IsOperationSuccess)
		{
			// A successful reply with no Result shows a tip and closes the loading panel before
			// returning early.
			if (data.Result == null)
			{
				AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有正确加载到样板间", 2);
				ZFTools.CloseLoadingPanel();
				return;
			}
			else
			{
				UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().Initialize(data.Result, UIManger.Instance.OpenPanel<SaveWithSolutionPanel>().Result.ID, true);
			}
		}
		else
		{
			AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3);
		}

		// Reached on both the loaded and the error branch, so the loading panel closes however the
		// request ended.
		ZFTools.CloseLoadingPanel();
	}
	
	void SaveSolutionCallBack(bool state, SaveRoomSolutionResponseData data)
	{
		// The caller end time is stamped first, so the log measures until the reply arrived and
		// not the UI work after it.
		saveHouseLogToServerRequest.CallerEndTime = System.DateTime.Now;
		if (state && data.IsOperationSuccess)
		{
			// With saveStatus 1 in scene 1, a manual save closes the edit panel; an autosave
			// leaves it open.
			if (saveStatus == 1 && ZFTools.IsCurrentScene(1))
			{
				if (!AutoSave.autoSaving)
				{
					if (UIBaseManger.GetWindow<SaveWithEditPanel>() != null)
						UIBaseManger.GetWindow<SaveWithEditPanel>().Close();
				}
			}

			ClientsResponseData clientData = ZFTools.GetCurSelectClientDataJsonStr();
			if (clientData != null)
			{
				// When the selected client has ID 0 and its GUID matches the returned solution
				// user, the server's SolutionUserID is copied in and stored again. Later reads of
				// the current client then carry that ID.
				if (clientData.ID == 0 && data.Result.SolutionUser != null)
				{
					if (clientData.ID == 0 && clientData.GUID == data.Result.SolutionUser.GUID)
					{
						clientData.ID = data.Result.SolutionUser.SolutionUserID;

						ZFTools.SetCurSelectClientDataJsonStr(clientData);
					}
				}
			}

			#region 更新download url 方便切换回再显示
			// Matches each uploaded file to a texture by key. For gUID "abc", key "abc" sets both
			// download URLs and key "abc_s" sets SmallImageUrl. Entries with an empty Url change
			// nothing.
			foreach (var item in ShareMethods.currentProgramData.solutionTextures)
			{
				if (item != null)
				{
					var temp_key_s = item.gUID + "_s";
					foreach (var uploadItem in data.Result.UploadedFileUrls)
					{
						if (uploadItem.Key == item.gUID && !string.IsNullOrEmpty(uploadItem.Url))
						{
							item.downLoadUrl = uploadItem.Url;
							item.downLoadAllUrl = uploadItem.Url;
						}
						else if (uploadItem.Key == temp_key_s && !string.IsNullOrEmpty(uploadItem.Url))
						{
							item.SmallImageUrl = uploadItem.Url;
						}
					}
				}
			}

			#endregion

			// Tells the user interface the program data was saved.
			CUserInterface.userInterface.fnSaveProgramDataSuccess();

			addLogMessage("SaveSolutionCallBack end IsRenderSave = " + IsRenderSave.ToString() + " AutoSave.autoSaving = " + AutoSave.autoSaving.ToString());

			// A render-triggered save clears its flag and shows no alert. Other saves show the
			// success message, with argument 1 for autosave and 3 for a manual save.
			if (IsRenderSave)
			{
				IsRenderSave = false;
			}
			else
			{
				if (AutoSave.autoSaving)
				{
					showAlertMessage("保存成功", 1);
				}
				else
				{
					showAlertMessage("保存成功", 3);
				}
			}
			if (LoadingPanel.loadingPanel != null)
			{
				// On success the loading panel is closed only for manual saves; the failure branch
				// closes it whether or not an autosave was running.
				if (!AutoSave.autoSaving)
				{
					if (LoadingPanel.loadingPanel.gameObject.activeSelf)
					{
						LoadingPanel.loadingPanel.closeLoading();
					}
				}

			}
			saveHouseLogToServerRequest.Parameters = "SaveSolutionCallBack Success ." + saveHouseLogToServerRequest.Parameters;
			addLogMessage("SaveSolutionCallBack end 222");
		}
		else
		{
			// toServerErrorAlert handles the error and returns a code that is recorded in the log
			// with the server message.
			string errorCode = toServerErrorAlert(data, "SaveHouseLayoutSolution", true);
			saveHouseLogToServerRequest.Parameters = "SaveSolutionCallBack error =" + data.ErrorMessage + " errorCode =  " + errorCode + " Parameters = " + saveHouseLogToServerRequest.Parameters;

			if (LoadingPanel.loadingPanel != null)
			{
				if (LoadingPanel.loadingPanel.gameObject.activeSelf)
				{
					LoadingPanel.loadingPanel.closeLoading();
				}
			}
		}

		// The save button is re-enabled after every outcome, success or failure.
		if (UIBaseManger.GetWindow<TopOpratePanel>() != null)
		{
			UIBaseManger.GetWindow<TopOpratePanel>().setSaveBtnStatus(true);
		}

		addLogMessage("SaveSolutionCallBack end 333");

		if (UIBaseManger.GetWindow<NewBuildPanel>() != null)
		{
			// The app quits only after a successful save when NewBuildPanel asked to exit;
			// ExitSystem is set first so the shutdown is treated as a requested exit.
			if (state && data.IsOperationSuccess && UIBaseManger.GetWindow<NewBuildPanel>().IsExitPCApp)
			{
				UIBaseManger.Instance.ExitSystem = true;
				Application.Quit();
			}
		}

		addLogMessage("SaveSolutionCallBack end 444");

		//发送log到服务器
		if (UnityToService.unityToService != null)
		{
			// The log is sent only when callAPISendLog is set, and EndTime is stamped just before
			// sending.
			if (UnityToService.callAPISendLog)
			{
				saveHouseLogToServerRequest.EndTime = System.DateTime.Now;
				UnityToService.unityToService.SendLogToServer(saveHouseLogToServerRequest, SendLogToServerSuccessCallback, SendLogToServerFailCallback);
			}
		}

		addLogMessage("SaveSolutionCallBack end 555");
		// Clearing autosaving and restarting the countdown from zero pairs with the pause at the
		// start of saveHouseLayoutSolution.
		if (AutoSave.autoSaving)
		{
			AutoSave.autoSaving = false;
		}

		AutoSave.beginAutoSaveTime = true;
		AutoSave.autoSaveCurTimer = 0;

		addLogMessage("SaveSolutionCallBack end 666");
	}

	/// <summary>
	/// The result of sending the log is ignored; these empty handlers only fill the service's
	/// success and fail callback slots.
	/// </summary>
	void SendLogToServerSuccessCallback(string callBackStr, string userInfoStr = "")
	{

	}

	void SendLogToServerFailCallback(string callBackStr, string userInfoStr = "")
	{

	}

	#endregion
}
