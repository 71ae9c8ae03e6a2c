using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;
using ZXing.Aztec.Internal;
using System.Linq;

public class DownloadManage : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance; FixedUpdate also uses it to add the
    /// end-of-load timer line.
    /// </summary>
    [HideInInspector]
    public static DownloadManage downloadManage;

    /// <summary>
    /// 等待加载的请求
    /// </summary>
    [HideInInspector]
    public List<Dictionary<string, object>> waitingLoadList = new List<Dictionary<string, object>>();

    /// <summary>
    /// 正在加载的请求
    /// </summary>
    [HideInInspector]
    public List<Dictionary<string, object>> loadingList = new List<Dictionary<string, object>>();

    /// <summary>
    /// 不加载的请求
    /// </summary>
    [HideInInspector]
    public List<Dictionary<string, object>> dontDownloadList = new List<Dictionary<string, object>>();

    /// <summary>
    /// 已经下完的的请求列表  需要回调的
    /// </summary>
    public List<Dictionary<string, object>> callbackList = new List<Dictionary<string, object>>();

    /// <summary>
    /// 取消去3D
    /// </summary>
    public bool isCancelGo3D = false;

    /// <summary>
    /// 一次加载 总产品数量
    /// </summary>
    public List<string> totalProduct;

    /// <summary>
    /// 已加载产品ID
    /// </summary>
    public List<string> loadProduct = new List<string>();

    /// <summary>
    /// Assigning a new list restarts progress: loadProduct is emptied and ShowLoadProgress("")
    /// shows the starting value, which is 1 because of its floor, or shows nothing when the new
    /// list is empty.
    /// </summary>
    public List<string> TotalProduct {
        get {
            return totalProduct;
        }
        set {
            totalProduct = value;
            loadProduct.Clear();

            ShowLoadProgress("");
        }
    }
    /// <summary>
    /// Extra gate on the whole-house completion block in FixedUpdate; while false, that block waits
    /// even with every queue empty. Only its default is set here.
    /// </summary>
    public bool FasDownloadAccomplish = true;

    /// <summary>
    /// Timing lines collected through addDownloadTimerStr, such as the one FixedUpdate adds when a
    /// 2D/3D load ends.
    /// </summary>
    private List<string> downloadTimerStrs = new List<string>();
    public void addDownloadTimerStr(string timerStr)
    {
        downloadTimerStrs.Add(timerStr);
    }
    private void writeDownloadTimerStrToPath()
    {
        return;
    }

    /// <summary>
    /// Performs the actual transfer: FixedUpdate starts its downloadByDownloadDic coroutine for
    /// each dequeued entry, and its byte count and timer text go into the end-of-load logs.
    /// </summary>
    public DiliDownload diliDownload;
    /// <summary>
    /// Creates the product list before the TotalProduct setter or ShowLoadProgress can read it, and
    /// registers this instance as the static handle.
    /// </summary>
    private void Awake()
    {
        totalProduct = new List<string>();
        downloadManage = this;
    }
    /// <summary>
    /// Forwards straight to diliDownload; no state of this class changes.
    /// </summary>
    public void beginSaveTimer()
    {
        diliDownload.beginSaveTimer();
    }
    //循环加载 开
    void myDownloadByDownloadDicEndCallBack(Dictionary<string, object> downloadDic, bool isSuccess)
    {
        // Runs when diliDownload ends one file, with isSuccess choosing status 1 or 2. The status
        // goes into the finished entry's own table and into every parked dontDownloadList entry
        // whose table has the same UrlStr, and each of those requests is checked for completion.
        // The parked list is copied first because checkProductDownloadEnd can remove entries from
        // dontDownloadList while it is walked. Entries without a DownloadStatus table, such as
        // button images, only free their slot and URL.
        Dictionary<string, object> UserInfoDic = downloadDic["UserInfo"] as Dictionary<string, object>;
        string urlStr = UserInfoDic["UrlStr"] as string;
		#region 加载完成
		int status = 1;
        if (!isSuccess) {
            status = 2;
        }
        // Only keys already present are written, so a file never gains a status in a table that
        // did not list it.
        if (UserInfoDic.ContainsKey("DownloadStatus"))
        {
            Dictionary<string, int> downloadStatusDic = UserInfoDic["DownloadStatus"] as Dictionary<string, int>;
            if (downloadStatusDic.ContainsKey(urlStr))
            {
                downloadStatusDic[urlStr] = status;
            }
            checkProductDownloadEnd(UserInfoDic);
        }
        List<Dictionary<string, object>> listDic = new List<Dictionary<string, object>>(dontDownloadList);
        foreach (var downloadDicKey in listDic)
        {
            Dictionary<string, object> userInfoDic = downloadDicKey["UserInfo"] as Dictionary<string, object>;
            if (userInfoDic.ContainsKey("DownloadStatus"))
            {
                Dictionary<string, int> downloadStatusDic = userInfoDic["DownloadStatus"] as Dictionary<string, int>;
                if (downloadStatusDic.ContainsKey(urlStr))
                {
                    downloadStatusDic[urlStr] = status;
                }
                checkProductDownloadEnd(userInfoDic);
            }
        }
        // Removing the URL from downloadedURL lets a later request queue it again instead of
        // parking, and removing the entry from loadingList frees a slot that the next FixedUpdate
        // can fill.
        ShareMethods.downloadedURL.Remove(urlStr);
        loadingList.Remove(downloadDic);
		#endregion
	}

	//循环加载 关
	private void FixedUpdate()
    {
        // Each tick works in order: start at most one queued download, resolve parked entries, run
        // up to maxLoadingNum × 10 callbacks, then test the completion conditions of each
        // bulk-load mode. The first three steps pause while isCancelGo3D is set; the completion
        // tests below run regardless.
        if (!isCancelGo3D)
        {
			#region 取小于最大线程数的资源 添加到正在加载队列中
			// At most one entry per tick, and only after ShareMethods.isWriteTxtEnd is set. With
			// maxLoadingNum 3 and three downloads running, nothing starts until
			// myDownloadByDownloadDicEndCallBack removes one from loadingList.
			if (waitingLoadList.Count > 0
                && ShareMethods.shareMethods.isWriteTxtEnd
                && loadingList.Count < PlatformDefaultValue.maxLoadingNum)
            {
				Dictionary<string, object> waitingLoadDic = null;
				try
                {
                    waitingLoadDic = waitingLoadList[0];
                    // A null head is removed from the queue without starting anything, so it
                    // cannot block the entries behind it.
                    if (waitingLoadDic != null)
                    {
                        loadingList.Add(waitingLoadDic);
                    }
                    waitingLoadList.RemoveAt(0);
                    if (waitingLoadDic != null)
                    {
                        //循环加载 开
                        StartCoroutine(diliDownload.downloadByDownloadDic(waitingLoadDic, myDownloadByDownloadDicEndCallBack));
                        //循环加载 关
                    }
                }
                catch (Exception e)
                {
                    // The catch only logs; parked entries and callbacks are still handled below in
                    // the same tick.
                    ShareMethods.shareMethods.AddLogStrMessage("download catch error = " + e.Message);
                }
			}
			#endregion

			#region 处理不加载的请求
			// Parked entries are resolved by looking in the caches rather than by a download of
			// their own. Status 1 is set as soon as the file is cached; a failure status only once
			// the waiting and loading lists are both empty, so no running download is left that
			// could still bring the file.
			if (dontDownloadList.Count > 0)
            {
                // Copied because checkProductDownloadEnd at the end of each pass can remove the
                // entry from dontDownloadList.
                List<Dictionary<string, object>> dicList = new List<Dictionary<string, object>>(dontDownloadList);
                foreach (var item in dicList)
                {
                    Dictionary<string, object> UserInfoDic = item["UserInfo"] as Dictionary<string, object>;
                    #region 加刷新贴图法线判断
                    // Shader entries are matched against ShareMethods.loadedMaterial instead of
                    // the object and texture caches, and in this branch a shader still missing
                    // when the queues are idle is always marked failed.
                    if (UserInfoDic["FunctionType"] as string == "downloadShaderAsset")
                    {
                        string shaderUrlStr = UserInfoDic["UrlStr"] as string;
                        if (ShareMethods.loadedMaterial.ContainsKey(shaderUrlStr))
                        {
                            Dictionary<string, int> downLoadDic = UserInfoDic["DownloadStatus"] as Dictionary<string, int>;
                            if (downLoadDic.ContainsKey(shaderUrlStr))
                            {
                                downLoadDic[shaderUrlStr] = 1;
                            }
                        }
                        else
                        {
                            if (waitingLoadList.Count == 0 && loadingList.Count == 0 && !(ShareMethods.loadedMaterial.ContainsKey(shaderUrlStr)))
                            {
                                Dictionary<string, int> downLoadDic = UserInfoDic["DownloadStatus"] as Dictionary<string, int>;
                                if (downLoadDic.ContainsKey(shaderUrlStr))
                                {
                                    downLoadDic[shaderUrlStr] = 2;
                                }
                            }
                        }
                    }
                    else
				    {
					    // Other parked files count as cached when either loaderObjectDic or
					    // textureAssetDic holds their UrlStr.
					    string urlStr = UserInfoDic["UrlStr"] as string;
					    if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(urlStr) ||
						    ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr))
					    {
						    Dictionary<string, int> downLoadDic = UserInfoDic["DownloadStatus"] as Dictionary<string, int>;
						    if (downLoadDic.ContainsKey(urlStr))
						    {
							    downLoadDic[urlStr] = 1;
						    }
					    }
					    else
					    {
						    // A file still missing when nothing is left to load is failed only if
						    // shown; a hidden file (isDisplay false) is marked 1, so it is treated
						    // as done rather than failed. isDisplay is parsed from its string
						    // form, so it must be a bool or a string such as "True".
						    if (waitingLoadList.Count == 0 && loadingList.Count == 0 && !ShareMethods.shareMethods.loaderObjectDic.ContainsKey(urlStr) && !ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr))
						    {
							    Dictionary<string, int> downLoadDic = UserInfoDic["DownloadStatus"] as Dictionary<string, int>;
							    bool isDisplay = true;
							    if (UserInfoDic.ContainsKey("isDisplay"))
							    {
								    isDisplay = bool.Parse(UserInfoDic["isDisplay"].ToString());
							    }
							    if (downLoadDic.ContainsKey(urlStr))
							    {
								    if (isDisplay)
								    {
									    downLoadDic[urlStr] = 2;
								    }
								    else
								    {
									    downLoadDic[urlStr] = 1;
								    }
							    }
						    }
					    }
					    #endregion
                    }
                    // Called every tick for every parked entry, so a request can complete here
                    // even when its last file was fetched by another request.
                    checkProductDownloadEnd(UserInfoDic);

                }
            }
            #endregion
            #region 执行已下载完成回调
            // Callbacks are drained in batches: with maxLoadingNum 4 the loop runs 40 times,
            // handling up to 40 entries; the rest wait for the next tick.
            if (callbackList.Count > 0)
            {
                for (int index = 0; index < PlatformDefaultValue.maxLoadingNum * 10; index++)
                {
                    if (callbackList.Count > 0)
                    {
                        // Always the head entry, so delegates run in the order their requests
                        // finished.
                        Dictionary<string, object> userInfoDic = callbackList[0];
                        try
                        {
                            callbackFun(userInfoDic);
                        }
                        catch (Exception e)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("callback catch error = " + e.Message);
                        }
                        // The head entry is removed after its callback returns or throws, so one
                        // bad entry does not hold back the ones behind it.
                        callbackList.Remove(userInfoDic);
                    }
                }
            }
            #endregion
        }

        #region 判断全屋是否都下载完成
        // Whole-house load finish: considered only while DrawRoomScript.load2DOrGo3DScene is set
        // and DownloadAndCreateAssect has nothing waiting and no 2D or 3D loading boxes left.
        if (DrawRoomScript.drawRoomScript != null
                && DrawRoomScript.drawRoomScript.load2DOrGo3DScene
            && DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Count == 0
            && DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Count == 0
            && DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Count == 0)
		{
			// Cleared on every tick these conditions hold and set back to true only at the end of
			// the finishing steps, so auto-save stays off while files are still coming in.
			AutoSave.beginAutoSaveTime = false;
			// All four queues must be empty and FasDownloadAccomplish true; clearing
			// load2DOrGo3DScene further down makes these steps run once per load.
			if (dontDownloadList.Count == 0 
                && waitingLoadList.Count == 0 
                && loadingList.Count == 0 
                && callbackList.Count == 0
                && FasDownloadAccomplish)
            {
                // An AI room flag still on is cleared here, so the AI room block below does not
                // run its own finish after a whole-house load.
                if (AIRoomManager.current.beginLoadAIRoom)
                {
                    AIRoomManager.current.beginLoadAIRoom = false;
                }
                // HomeMode in 3D gets its ceiling display and wall height set before the load is
                // closed.
                if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode && ShareMethods.is3D)
                {
                    CHouse3D.cHouse3D.showCeilingObject(false,true);
                    CHouse3D.cHouse3D.HomeModeWallHeight("full");
                }
                // When the mobile guide was active, it is ended and the 3D orbit camera reset to
                // pitch 15, distance 5 and a target at local position (0, 1, 0).
                if (MobileGuid.IsMobileGuid)
                {
                    MobileGuid.IsMobileGuid = false;
                    GlobalObject.camera3D.GetComponent<TBOrbit>().idealPitch = 15;
                    GlobalObject.camera3D.GetComponent<TBOrbit>().IdealDistance = 5f;
                    GlobalObject.camera3DTarget.transform.localPosition = new Vector3(0f, 1f, 0f);
                    CUserInterface.fnEndMobileGuide();
                }

                // Loading-box objects still listed are destroyed before room rendering is switched
                // back on below.
                destroyLoadingBoxGObj();

				// Clearing load2DOrGo3DScene ends this block for the current load and stops
				// ShowLoadProgress from showing values unless the AI room flag is set.
				DrawRoomScript.drawRoomScript.load2DOrGo3DScene = false;
				DrawRoomScript.drawRoomScript.beginLoad = false;
				DrawRoomScript.drawRoomScript.setDontRenderRoom(false);

				// A cancel lasts only until a load finishes; the flag is reset here.
				isCancelGo3D = false;
				if (ShareMethods.is3D)
				{
					// In 3D the scene controller is told to check the house layout status and then
					// that 3D loading finished, in that order.
					CSencesController.Instance.CheckHouseLayoutDownloadStatus();
					CSencesController.Instance.fnfinishLoad3D();
				}
				if (CHouse3D.cHouse3D.isCloseSetLightGo3D)
				{
					CHouse3D.cHouse3D.isCloseSetLightGo3D = false;
					CSencesController.Instance.fnCloseSetLightEnd();
				}
                if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                {
                    CSencesController.Instance.fnEnterHomeEnd();
                }
                CHouse3D.cHouse3D.RefulshWall(false);
				DownloadAndCreateAssect.downloadAndCreateAssect.SetProductsOnDiTai();
                DownloadAndCreateAssect.downloadAndCreateAssect.downLoadWallTextureGObjs.Clear();
				ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();

				// Resets the loading indicator, turns auto-save back on, then starts unloading
				// assets no longer referenced (Resources.UnloadUnusedAssets runs asynchronously)
				// and forces a full garbage collection.
				CUserInterface.fnSetLoading("0");
				AutoSave.beginAutoSaveTime = true;
				Resources.UnloadUnusedAssets();
				GC.Collect();

                if (DrawRoomScript.drawRoomScript != null)
                {
                    // The same text, the total bytes from diliDownload followed by its timer
                    // string, goes to three timing logs.
                    DrawRoomScript.drawRoomScript.mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.CallerEndTime, "allDownloadByte = " + diliDownload.allDownloadByteLength.ToString() + diliDownload.returnDownloadTimerSecondStr());
                    DrawRoomScript.drawRoomScript.mySendLogController.createU3DSingleRoomGo3DTimeLog(sendLogCheckNum.CallerEndTime, "allDownloadByte = " + diliDownload.allDownloadByteLength.ToString() + diliDownload.returnDownloadTimerSecondStr());
                    DrawRoomScript.drawRoomScript.mySendLogController.createU3DBirdEyeViewTimeLog(sendLogCheckNum.CallerEndTime, "allDownloadByte = " + diliDownload.allDownloadByteLength.ToString() + diliDownload.returnDownloadTimerSecondStr());
                }

                downloadManage.addDownloadTimerStr("end 2D3D timer = " + ShareMethods.GetCurTime());

                writeDownloadTimerStrToPath();

                DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = false;
                // Undo/redo state is refreshed after isNewAndProgram is cleared.
                CHous3D_UndoAndRedo.Instance.setUndoRedoStatus();

                // Follow-up work depends on the mode: cabinet colliders are checked in NormalMode,
                // and in HomeMode a coroutine runs only for programs whose ProviderVersion is 2.
                if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.NormalMode)
                {
                    CheckCabinetCollider.checkAllCabinetCollider();
                }
                else if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
				{
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
					{
                        StartCoroutine(  DownloadAndCreateAssect.downloadAndCreateAssect.accurateDrawGo3DEndSetAllDoubleFaceAttachmentMakeWallHoleMeshShader());
					}
				}

                // Wall items listed in willDownloadedWallShiPin get their points checked after one
                // more wall refresh; beginSetQiangShiPoint is set for the duration of the loop and
                // cleared after it.
                if          (ShareMethods.is3D
                            && ShareMethods.shareMethods.willDownloadedWallShiPin != null
                            && ShareMethods.shareMethods.willDownloadedWallShiPin.Count > 0)
                {
                    CHouse3D.cHouse3D.beginSetQiangShiPoint = true;
                    CHouse3D.cHouse3D.RefulshWall(false);
                    foreach (var wGUId in ShareMethods.shareMethods.willDownloadedWallShiPin.Keys)
                    {
                        var shipinRoot = ShareMethods.GetProduct3DGObj(wGUId);
                        var proDto = ShareMethods.GetProductDataByGUID(wGUId);
                        ShareMethods.shareMethods.check3DQiangShiPoint(shipinRoot,proDto);
                    }
                    CHouse3D.cHouse3D.beginSetQiangShiPoint = false;
                }
            }
        }
        #endregion
        #region 判断家具是否都下载完成
        // Batch texture change ends as soon as the four queues are empty; unlike the whole-house
        // test it ignores loading boxes.
        if (ShareMethods.shareMethods != null
            && ShareMethods.shareMethods.beginBatchChangeTexture
            && dontDownloadList.Count == 0
            && waitingLoadList.Count == 0
            && loadingList.Count == 0
            && callbackList.Count == 0)
        {
            ShareMethods.shareMethods.beginBatchChangeTexture = false;
            CUserInterface.fnSetLoading("0");
        }


        // AI room load: finishes when the queues and both loading-box dictionaries are empty;
        // until then the count is reported every tick as allLoadNum_curLoadNum, for example
        // "20_7".
        if (ShareMethods.shareMethods != null && AIRoomManager.current.beginLoadAIRoom)
        {
            if (dontDownloadList.Count == 0
            && waitingLoadList.Count == 0
            && loadingList.Count == 0
            && callbackList.Count == 0
            && DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Count == 0
            && DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Count == 0)
            {
                // Clearing the flag first makes this finish run once; ShowLoadProgress also stops
                // showing values for the AI room.
                AIRoomManager.current.beginLoadAIRoom = false;

                CUserInterface.fnSetLoading("0");

                // Only an AI room that was created returns its unused products.
                if (AIRoomManager.current.isAIroomCreate)
                {
                    AIRoomManager.current.returnUnuserdProductsJson();
                }

                if (ShareMethods.is3D)
                {
                    // In 3D, items in willDownloadedShiPin get their height or bedding set by
                    // GUID, then wall items get their points checked, as at the end of a
                    // whole-house load but without setting beginSetQiangShiPoint.
                    if (ShareMethods.shareMethods.willDownloadedShiPin != null
                        && ShareMethods.shareMethods.willDownloadedShiPin.Count > 0)
                    {
                        foreach (var theGUID in ShareMethods.shareMethods.willDownloadedShiPin.Keys)
                        {
                            DownloadAndCreateAssect.downloadAndCreateAssect.setShiPinHeightOrBedding(ShareMethods.shareMethods.willDownloadedShiPin[theGUID], theGUID);
                        }
                    }
                    if (ShareMethods.shareMethods.willDownloadedWallShiPin != null
                        && ShareMethods.shareMethods.willDownloadedWallShiPin.Count > 0)
                    {
                        foreach (var theGUID in ShareMethods.shareMethods.willDownloadedWallShiPin.Keys)
                        {
                            var shipinRoot = ShareMethods.GetProduct3DGObj(theGUID);
                            var proDto = ShareMethods.GetProductDataByGUID(theGUID);
                            ShareMethods.shareMethods.check3DQiangShiPoint(shipinRoot, proDto);
                        }
                    }
                }

                CSencesController.Instance.fnreturnAiRoomComplete();
                ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();
            }
            else
            {
                CSencesController.Instance.fnreturnAiRoomCurLoadingNum(AIRoomManager.current.allLoadNum.ToString() + "_" + AIRoomManager.current.curLoadNum.ToString());
            }

        }

        // Quick showroom load (isBeginLoadSuDa) finishes when the four queues are empty;
        // CurrentChoose2DProduct or CurrentChoose3DProduct runs according to ShareMethods.is3D.
        if (ShareMethods.shareMethods != null && ShareMethods.shareMethods.isBeginLoadSuDa
            && dontDownloadList.Count == 0
            && waitingLoadList.Count == 0
            && loadingList.Count == 0
            && callbackList.Count == 0)
        {
            ShareMethods.shareMethods.isBeginLoadSuDa = false;
            CSencesController.Instance.fnQuickCopyShowroomLoadComplete();
            if (!ShareMethods.is3D)
            {
                FastLoadShowRoom.current.CurrentChoose2DProduct();
			}
            else
            {
                FastLoadShowRoom.current.CurrentChoose3DProduct();
            }
            CUserInterface.fnSetLoading("0");
            ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();
        }


        // 3D group creation (isCreat3DZuHe) also needs the 3D loading-box dictionary empty, but
        // not the 2D one.
        if (DownloadAndCreateAssect.downloadAndCreateAssect != null
            && DownloadAndCreateAssect.downloadAndCreateAssect.isCreat3DZuHe
            && dontDownloadList.Count == 0
            && waitingLoadList.Count == 0
            && loadingList.Count == 0
            && DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Count == 0
            && callbackList.Count == 0
            )
        {
            CUserInterface.fnSetLoading("0");
            DownloadAndCreateAssect.downloadAndCreateAssect.isCreat3DZuHe = false;
            ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();
        }

        // Texture quality change: each tick with empty queues counts up downloadEndTimer. It ends
        // as soon as no objects wait for a texture; otherwise after more than 50 such ticks the
        // waiting list is cleared and the next tick ends it. The count is in FixedUpdate ticks and
        // is reset only on that timeout, so it carries over from rounds that ended normally.
        if (CHouse3D.cHouse3D != null && CHouse3D.cHouse3D.changeTextureQuality
            && dontDownloadList.Count == 0
            && waitingLoadList.Count == 0
            && loadingList.Count == 0
            && callbackList.Count == 0)
        {
            downloadEndTimer++;
            if(CHouse3D.cHouse3D.waitingSetTexGObjs.Count == 0)
            {
                CHouse3D.cHouse3D.changeTextureQuality = false;
                CUserInterface.fnSetLoading("0");
            }
            else if (downloadEndTimer > 50)
            {
                downloadEndTimer = 0;
                CHouse3D.cHouse3D.waitingSetTexGObjs.Clear();
            }
        }
        #endregion
    }

    /// <summary>
    /// Tick counter for the texture-quality timeout in FixedUpdate.
    /// </summary>
    private int downloadEndTimer = 0;

    /// <summary>
    /// Records productID as loaded when it is one of the expected IDs, then shows loaded / total as
    /// a whole percentage with a floor of 1. For 3 of 7 products: 3 / 7 × 100 ≈ 42.86, shown as
    /// "43". IDs not in the list still refresh the display but do not count.
    /// </summary>
    private void ShowLoadProgress(string productID)
    {
        if(TotalProduct.Count <= 0)
        {
            return;
        }
        if (TotalProduct.Contains(productID))
        {
            if (!loadProduct.Contains(productID))
            {
                loadProduct.Add(productID);
            }
        }

        float percent = (float)loadProduct.Count / (float)TotalProduct.Count * 100;

        if (percent < 1f)
        {
            percent = 1;
        }

        // The value is shown only during a whole-house or AI room load, or for the empty ID the
        // TotalProduct setter passes; at other times the counts change without being shown.
        if (DrawRoomScript.drawRoomScript.load2DOrGo3DScene || AIRoomManager.current.beginLoadAIRoom || string.IsNullOrEmpty(productID))
        {
            CUserInterface.fnShowProgress(string.Format("{0:F0}", percent));
        }
    }

    /// <summary>
    /// Dispatches one finished request to its delegate by FunctionType. Each branch passes the
    /// loaded texture or object on success and null in its place on failure, with isError true for
    /// product requests, and each returns early when the stored delegate is missing or of another
    /// type. A delivery that loaded something sets isDownload so the batch texture button can be
    /// refreshed below.
    /// </summary>
    void callbackFun(Dictionary<string, object> userInfoDic)
    {
        bool isDownload = false;
        if (userInfoDic != null)
        {
            if (!isCancelGo3D)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("callbackFun 1");
                // Reading DownloadStatus and UrlStr by indexer needs both keys;
                // downloadButtonImageUrl entries lack DownloadStatus, but checkProductDownloadEnd
                // never queues them.
                Dictionary<string, int> downloadStatus = userInfoDic["DownloadStatus"] as Dictionary<string, int>;
                string urlStr = userInfoDic["UrlStr"] as string;
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("callbackFun url = " + urlStr);
                // A failure is flagged only for the entry's own URL, and only when that entry is
                // shown and its status is 2. With the table {isCallBack:0, A:1, B:2} and UrlStr A,
                // nothing is flagged even though B failed.
                bool downLoadFileIsError = false;
                foreach (string key in downloadStatus.Keys)
                {
                    if (key == "isCallBack")
                    {
                        continue;
                    }
                    if (downloadStatus[key] == 2)
                    {
                        if (userInfoDic.ContainsKey("isDisplay") && bool.Parse(userInfoDic["isDisplay"].ToString()))
                        {
                            if (key == urlStr)
                            {
                                downLoadFileIsError = true;
                            }
                        }
                    }
                }
                // Without FunctionType nothing is dispatched and isDownload stays false; only the
                // final log line runs.
                if (userInfoDic.ContainsKey("FunctionType"))
                {
                    string functionType = userInfoDic["FunctionType"] as string;
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("callbackFun functionType = " + functionType);
                    switch (functionType)
                    {
                        case "downLoadProductDtoAsset":
                            {
                                DownloadManage.downLoadProductDtoAssetCallback mCallback = userInfoDic["DownloadCallBack"] as downLoadProductDtoAssetCallback;
                                if (mCallback == null)
                                {
                                    break;
                                }
                                // When the entry comes from downLoadProductDtoAsset these three
                                // keys are always present, even when holding null, so the failure
                                // flag decides the branch.
                                if (userInfoDic.ContainsKey("ProDto")
                                && userInfoDic.ContainsKey("RoomProDto")
                                    && userInfoDic.ContainsKey("WaitingGUID")
                                    && !downLoadFileIsError)
                                {
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downLoadProductDtoAsset end downLoadProductDtoAsset");

                                    // Values are cast with as, so a value of the wrong type
                                    // arrives as null instead of throwing.
                                    Products proLocal = userInfoDic["ProDto"] as Products;
                                    RoomProductDto roomProDto = userInfoDic["RoomProDto"] as RoomProductDto;
                                    string waitingGUID = userInfoDic["WaitingGUID"] as string;
                                    mCallback(proLocal, roomProDto, false, waitingGUID);

                                    // During an AI room load each finished product is counted by
                                    // its ID, and progress is keyed by the room product's gUID
                                    // when there is one, otherwise by the product ID.
                                    if (AIRoomManager.current.beginLoadAIRoom && proLocal != null)
                                    {
                                        AIRoomManager.current.setDownloadedProNum(proLocal.ID);
                                    }
                                    isDownload = true;
                                    if (roomProDto != null)
                                    {
                                        ShowLoadProgress(roomProDto.gUID);
                                    }
                                    else
                                    {
                                        ShowLoadProgress(proLocal.ID);
                                    }
                                }
                                else
                                {
                                    // Failure still calls back, with isError true, a null room
                                    // product and whatever ProDto and WaitingGUID the entry holds.
                                    string waitingGUID = null;
                                    Products proLocal = null;
                                    if (userInfoDic.ContainsKey("WaitingGUID"))
                                    {
                                        waitingGUID = userInfoDic["WaitingGUID"] as string;
                                    }
                                    if (userInfoDic.ContainsKey("ProDto"))
                                    {
                                        proLocal = userInfoDic["ProDto"] as Products;
                                    }
                                    mCallback(proLocal, null, true, waitingGUID);
                                }
                                break;
                            }
                        case "downloadTestureAsset2":
                            {
                                DownloadManage.DownLoadTextureCallBack mCallback = userInfoDic["DownloadCallBack"] as DownLoadTextureCallBack;
                                if (mCallback == null)
                                {
                                    break;
                                }
                                // isNotCallback stays true, and the failure call runs, unless the
                                // texture is found in textureAssetDic; a hidden entry (isDisplay
                                // false) found there gets no call at all.
                                bool isNotCallback = true;
                                //正式下载完成
                                if (userInfoDic.ContainsKey("ProDto")
                                    && userInfoDic.ContainsKey("TextureGObj")
                                    && userInfoDic.ContainsKey("isDisplay")
                                    && !downLoadFileIsError)
                                {
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downloadTestureAsset2 end downloadTestureAsset2");

                                    Products proLocal = userInfoDic["ProDto"] as Products;
                                    GameObject texGObj = userInfoDic["TextureGObj"] as GameObject;
                                    // urlStr is the main texture URL here even when the normal map
                                    // finished last, because checkProductDownloadEnd queues a copy
                                    // with UrlStr replaced, so the main texture is what gets
                                    // looked up.
                                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr))
                                    {
                                        bool isDisplay = true;
                                        if (userInfoDic.ContainsKey("isDisplay"))
                                        {
                                            isDisplay = bool.Parse(userInfoDic["isDisplay"].ToString());
                                        }
                                        if (isDisplay)
                                        {
                                            mCallback(ShareMethods.shareMethods.textureAssetDic[urlStr], texGObj, proLocal, urlStr);
                                            isDownload = true;
                                        }
                                        isNotCallback = false;
                                    }
                                    if (texGObj != null)
                                    {
                                        // Progress is keyed by the target object's name, which
                                        // counts only if TotalProduct holds that name.
                                        ShowLoadProgress(texGObj.name);
                                    }

                                }
                                if (isNotCallback)
                                {
                                    Products proLocal = null;
                                    if (userInfoDic.ContainsKey("ProDto"))
                                    {
                                        proLocal = userInfoDic["ProDto"] as Products;
                                    }
                                    GameObject texGObj = null;
                                    if (userInfoDic.ContainsKey("TextureGObj"))
                                    {
                                        texGObj = userInfoDic["TextureGObj"] as GameObject;
                                    }
                                    mCallback(null, texGObj, proLocal, urlStr);
                                }
                                break;
                            }
                        case "downloadLinMoTestureAsset":
                            {
                                DownloadManage.DownLoadTextureCallBack mCallback = userInfoDic["DownloadCallBack"] as DownLoadTextureCallBack;
                                //正式下载完成
                                if (mCallback == null)
                                {
                                    break;
                                }
                                // Success needs the TextureGObj key, a texture cached under urlStr
                                // and no failure flag; otherwise the delegate gets only the URL.
                                if (userInfoDic.ContainsKey("TextureGObj")
                                    && ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr)
                                    && !downLoadFileIsError)
                                {
                                    GameObject texGObj = userInfoDic["TextureGObj"] as GameObject;
                                    mCallback(ShareMethods.shareMethods.textureAssetDic[urlStr], texGObj, null, urlStr);
                                }
                                else
                                {
                                    mCallback(null, null, null, urlStr);
                                }
                                break;
                            }
                        case "downloadModelAssetCallBackTo":
                            {
                                DownloadManage.DownLoadModelCallBackTo mCallback = userInfoDic["DownloadCallBack"] as DownloadManage.DownLoadModelCallBackTo;
                                if (mCallback == null)
                                {
                                    break;
                                }
                                //正式下载完成
                                if (userInfoDic.ContainsKey("ProDto")
                                && userInfoDic.ContainsKey("FurData")
                                && userInfoDic.ContainsKey("FurInfo3D")
                                    && !downLoadFileIsError)
                                {
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downloadModelAssetCallBackTo end downloadModelAssetCallBackTo");
                                    ProductModels proDto = userInfoDic["ProDto"] as ProductModels;
                                    FurnitureData furData = userInfoDic["FurData"] as FurnitureData;
                                    FurnitureInfo3D furInfo3D = userInfoDic["FurInfo3D"] as FurnitureInfo3D;

                                    // Each delivery gets its own clone of the cached object,
                                    // placed with the 2D location's y as world z and named after
                                    // the furniture GUID; this mirrors the cached path of
                                    // downloadModelAssetCallBackTo, so changes belong in both.
                                    GameObject u3DGObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[urlStr]) as GameObject;
                                    ShareMethods.setModeTag(u3DGObj);
                                    u3DGObj.transform.position = new Vector3(furData.furLocation.x, 0, furData.furLocation.y);
                                    u3DGObj.name = furData.GUID + "_3D";
                                    bool isminiVersion = false;
                                    if (furInfo3D != null && furInfo3D.dtoParms != null)
                                    {
                                        isminiVersion = furInfo3D.dtoParms.isMiniVersion;
                                    }
                                    ShareMethods.ModificationObjCollider(u3DGObj, isminiVersion);
                                    mCallback(proDto, u3DGObj, furData, furInfo3D, proDto);
                                    isDownload = true;
                                }
                                else
                                {
                                    // A failure passes null for all five arguments, the furniture
                                    // data included.
                                    mCallback(null, null, null, null, null);
                                }


                                break;
                            }
                        case "downloadPanoramaAsset":
                            {
                                DownloadManage.DownLoadPanoramaCallBack mCallback = userInfoDic["DownloadCallBack"] as DownLoadPanoramaCallBack;
                                if (mCallback == null)
                                {
                                    break;
                                }
                                // Success needs the PanoramaGObj key, a texture cached under
                                // urlStr and no failure flag; otherwise both arguments are null.
                                if (userInfoDic.ContainsKey("PanoramaGObj")
                                    && ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr)
                                    && !downLoadFileIsError)
                                {
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downloadPanoramaAsset end downloadPanoramaAsset");
                                    GameObject texGObj = userInfoDic["PanoramaGObj"] as GameObject;
                                    mCallback(ShareMethods.shareMethods.textureAssetDic[urlStr], texGObj);
                                }
                                else
                                {
                                    mCallback(null, null);

                                }
                                break;
                            }
                        case "downloadCustomTestureAsset2":
                            {
                                DownloadManage.DownLoadCustomTextureCallBack mCallback = userInfoDic["DownloadCallBack"] as DownLoadCustomTextureCallBack;
                                if (mCallback == null)
                                {
                                    break;
                                }
                                //正式下载完成
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downloadCustomTestureAsset2 end downloadCustomTestureAsset2");
                                // Custom images are looked up only in textureAssetDic, matching
                                // the cache test in downloadCustomTestureAsset2.
                                if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr)
                                    && userInfoDic.ContainsKey("CustomGObj")
                                    && !downLoadFileIsError)
                                {
                                    GameObject CustomGObj = userInfoDic["CustomGObj"] as GameObject;
                                    mCallback(ShareMethods.shareMethods.textureAssetDic[urlStr], CustomGObj);
                                }
                                else
                                {
                                    mCallback(null, null);
                                }
                                break;
                            }
                        case "DownloadGuiZaoNiSuCai":
                            {
                                DownloadManage.DownloadGuiZaoNiSuCaiCallBack mCallback = userInfoDic["DownloadCallBack"] as DownloadGuiZaoNiSuCaiCallBack;
                                if (mCallback != null)
                                {
                                    // ProDto is read with the indexer, so the entry must hold that
                                    // key; DownloadGuiZaoNiSuCai always adds it, possibly as null.
                                    if (userInfoDic.ContainsKey("SubTex")
                                        && userInfoDic.ContainsKey("SubObj")
                                        && !downLoadFileIsError)
                                    {
                                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownloadGuiZaoNiSuCai end DownloadGuiZaoNiSuCai");
                                        GameObject SubObj = userInfoDic["SubObj"] as GameObject;
                                        RoomProductSubTexture subTex = userInfoDic["SubTex"] as RoomProductSubTexture;
                                        Products proDto = userInfoDic["ProDto"] as Products;
                                        mCallback(proDto, SubObj, subTex);
                                    }
                                    else
                                    {
                                        mCallback(null, null, null);
                                    }
                                }
                                break;

                            }

                    }
                }

            }

        }
        // Outside bulk loads each successful delivery refreshes the batch texture button at once;
        // during a whole-house, AI room, quick showroom or 3D group load, the matching FixedUpdate
        // completion block calls SetBatchChangeTexturesBtnStatus once instead.
        if (isDownload && DrawRoomScript.drawRoomScript != null
            && ShareMethods.shareMethods != null
            && DownloadAndCreateAssect.downloadAndCreateAssect != null
            && !DrawRoomScript.drawRoomScript.load2DOrGo3DScene
            && !AIRoomManager.current.beginLoadAIRoom
            && !ShareMethods.shareMethods.isBeginLoadSuDa
            && !DownloadAndCreateAssect.downloadAndCreateAssect.isCreat3DZuHe
            )
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("callbackFun SetBatchChangeTexturesBtnStatus ");
            ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("callbackFun end");
    }
    
    /// <summary>
    /// Deduplicates by the entry's UrlStr, not by url, the path actually loaded: the first request
    /// for a file is queued and listed in ShareMethods.downloadedURL; later ones while it stays
    /// listed are parked in dontDownloadList when isAddDontDownload is true and dropped otherwise.
    /// Two products sharing texture T: the first queues T, the second parks and is resolved when T
    /// ends. Nothing is added while isCancelGo3D is set.
    /// </summary>
    public void addDownloadURL(string url, Dictionary<string, object> userInfoDic, bool isAddDontDownload)
    {
        ShareMethods.shareMethods.AddLogStrMessage("addDownloadURL start");
        if (!isCancelGo3D)
        {
            string urlStr = userInfoDic["UrlStr"] as string;
            if (!ShareMethods.downloadedURL.Contains(urlStr))
            {
				ShareMethods.downloadedURL.Add(urlStr);
				Dictionary<string, object> downloadDic = new Dictionary<string, object>();
                downloadDic.Add("URLStr", url);
                downloadDic.Add("UserInfo", userInfoDic);
                // ErrorNum starts as the string "0"; only queued entries carry it, parked ones do
                // not.
                downloadDic.Add("ErrorNum", "0");
                waitingLoadList.Add(downloadDic);
            }
            else if (isAddDontDownload)
            {
                Dictionary<string, object> downloadDic = new Dictionary<string, object>();
                downloadDic.Add("URLStr", url);
                downloadDic.Add("UserInfo", userInfoDic);
                dontDownloadList.Add(downloadDic);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("addDownloadURL end");

    }
    /// <summary>
    /// Decides whether the request owning this user-info table is finished and, if so, queues it
    /// for callbackFun. A file blocks completion only while its status is 0 and its
    /// AllFileDisplayStatus flag is true or absent, so pending hidden files, such as the small
    /// textures DownloadGuiZaoNiSuCai flags false, do not hold it back. Failed files (2) count as
    /// finished; callbackFun reports the failure.
    /// </summary>
    private void checkProductDownloadEnd(Dictionary<string, object> userInfoDic)
    {
        if (userInfoDic != null)
        {
            Dictionary<string, int> downloadStatus = userInfoDic["DownloadStatus"] as Dictionary<string, int>;
            string urlStr = userInfoDic["UrlStr"] as string;

            bool isEnd = true;
            foreach (string key in downloadStatus.Keys)
            {
                if (key == "isCallBack")
                {
                    continue;
                }
                if (downloadStatus[key] == 0)
                {
                    bool isContinue = true;
                    if (userInfoDic.ContainsKey("AllFileDisplayStatus"))
                    {
                        Dictionary<string, bool> allFileDisplayStatus = userInfoDic["AllFileDisplayStatus"] as Dictionary<string, bool>;
                        if (allFileDisplayStatus.ContainsKey(key))
                        {
                            isContinue = allFileDisplayStatus[key];
                        }
                    }
                    if (isContinue)
                    {
                        isEnd = false;
                    }
                }
            }

            // A finished request leaves dontDownloadList: the first parked entry holding this same
            // dictionary, compared by reference, is removed, so the per-tick pass in FixedUpdate
            // stops visiting it.
            if (isEnd && dontDownloadList.Count > 0)
            {
                List<Dictionary<string, object>> dontDownloadListList = new List<Dictionary<string, object>>(dontDownloadList);
                foreach (var dontDownItem in dontDownloadListList)
                {
                    if ((dontDownItem["UserInfo"] as Dictionary<string, object>) == userInfoDic)
                    {
                        dontDownloadList.Remove(dontDownItem);
                        break;
                    }
                }
            }

            // isCallBack acts as a one-shot token: the first completion turns 1 into 0 and queues
            // the request; any later call, from another file or another tick, sees 0 and queues
            // nothing. Tables built without the key have no such guard.
            if (downloadStatus.ContainsKey("isCallBack"))
            {
                if (downloadStatus["isCallBack"] == 1 & isEnd)
                {
                    downloadStatus["isCallBack"] = 0;
                }
                else
                {
                    isEnd = false;
                }
            }

            if (isEnd
                && userInfoDic.ContainsKey("FunctionType"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("downLoadProductDtoAsset end");
                string functionType = userInfoDic["FunctionType"] as string;
                // Each function type is queued only when its stored delegate has the matching
                // type; an is test is false for null, so a request without a delegate is never
                // queued. Types with no case here, such as downloadButtonImageUrl, are never
                // queued either.
                switch (functionType)
                {
                    case "downLoadProductDtoAsset":
                        {
                            if (userInfoDic["DownloadCallBack"] is downLoadProductDtoAssetCallback)
                            {
                                callbackList.Add(userInfoDic);
                            }
                            break;
                        }
                    case "downloadTestureAsset2":
                        {
                            if (userInfoDic["DownloadCallBack"] is DownLoadTextureCallBack)
                            {
                                // The callback always reports the main texture, even when its
                                // normal map is the file that completes the request.
                                if (userInfoDic.ContainsKey("TextureUrlStr") && (userInfoDic["TextureUrlStr"] as string) != urlStr)
                                {
                                    // A shallow copy is queued so the parked or loading entry
                                    // keeps its own UrlStr, which the FixedUpdate pass reads to
                                    // match its file; the copy still shares the same status and
                                    // display tables.
                                    Dictionary<string, object> mainInfoDic = new Dictionary<string, object>(userInfoDic);
                                    mainInfoDic["UrlStr"] = userInfoDic["TextureUrlStr"];
                                    callbackList.Add(mainInfoDic);
                                }
                                else
                                {
                                    callbackList.Add(userInfoDic);
                                }
                            }
                            break;
                        }
                    case "downloadLinMoTestureAsset":
                        {
                            if (userInfoDic["DownloadCallBack"] is DownLoadTextureCallBack)
                            {
                                callbackList.Add(userInfoDic);
                            }
                            break;
                        }
                    case "downloadModelAssetCallBackTo":
                        {
                            if (userInfoDic["DownloadCallBack"] is DownloadManage.DownLoadModelCallBackTo)
                            {
                                callbackList.Add(userInfoDic);
                            }
                            break;
                        }
                    case "downloadPanoramaAsset":
                        {
                            if (userInfoDic["DownloadCallBack"] is DownLoadPanoramaCallBack)
                            {
                                callbackList.Add(userInfoDic);
                            }
                            break;
                        }
                    case "downloadCustomTestureAsset2":
                        {
                            if (userInfoDic["DownloadCallBack"] is DownLoadCustomTextureCallBack)
                            {
                                callbackList.Add(userInfoDic);
                            }
                            break;
                        }

                    case "DownloadGuiZaoNiSuCai":
                        {
                            if (userInfoDic["DownloadCallBack"] is DownloadGuiZaoNiSuCaiCallBack)
                            {
                                callbackList.Add(userInfoDic);
                            }
                            break;
                        }

                }
            }
        }
    }

    /// <summary>
    /// Collects every file one product model needs: the plan image, the model bundle with its
    /// material textures, the floor texture, and a room texture for solrirel products. Each file is
    /// queued with a shared status table. The callback runs immediately if everything is already
    /// cached.
    /// </summary>
    public void downLoadProductDtoAsset(Products proDto, int countindex, downLoadProductDtoAssetCallback mCallBack, RoomProductDto roomProDto, string waitingGUID)
    {
        // Called with the same model index before the file list is built.
        ShareMethods.shareMethods.checkProFileURLInUsedPro(proDto, countindex);
        // Tables built together: downloadStatus holds each URL's expected byte size (0 means no
        // size check), displayList the shown files, and AllFileDisplayStatus explicit display
        // flags. urlList keeps the order and guards against repeated keys, since Dictionary.Add
        // throws on a URL added twice.
        Dictionary<string, bool> AllFileDisplayStatus = new Dictionary<string, bool>();
        Dictionary<string, int> downloadStatus = new Dictionary<string, int>();
        List<string> urlList = new List<string>();
        string u3DFileUrlStr = "";
        List<string> displayList = new List<string>();
        if (proDto.ModelList != null && proDto.ModelList.Count > 0)
        {
            // The plan image is requested only when it is not already cached, the category is not
            // 3D-only and the product sort is none of the five excluded ProduceSortList values;
            // its expected size is 0, so any local copy is accepted.
            if (!string.IsNullOrEmpty(proDto.ModelList[countindex].PlanformUrl) && proDto.ModelList[countindex].PlanformUrl.Length > 5
                && !ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.ModelList[countindex].PlanformUrl)
                && !ShareMethods.shareMethods.isOnlyCreateIn3D(proDto.CategoryID)
                && proDto.proSort != ProduceSortList.defaultMenID
                && proDto.proSort != ProduceSortList.defaultChuangID
                && proDto.proSort != ProduceSortList.defaultLuoDiChuangID
                && proDto.proSort != ProduceSortList.defultYangTai
                && proDto.proSort != ProduceSortList.defaultWallHole
                    )
            {
                if (!urlList.Contains(proDto.ModelList[countindex].PlanformUrl))
                {
                    urlList.Add(proDto.ModelList[countindex].PlanformUrl);
                    downloadStatus.Add(proDto.ModelList[countindex].PlanformUrl, 0);
                }
                displayList.Add(proDto.ModelList[countindex].PlanformUrl);
            }

            if (proDto.ModelList[countindex].U3DFileUrl != null && proDto.ModelList[countindex].U3DFileUrl != "" &&
                proDto.ModelList[countindex].U3DFileUrl.Length > 5)
            {
                if (!urlList.Contains(proDto.ModelList[countindex].U3DFileUrl))
                {
                    urlList.Add(proDto.ModelList[countindex].U3DFileUrl);
                    downloadStatus.Add(proDto.ModelList[countindex].U3DFileUrl, proDto.ModelList[countindex].U3DFileResourceSize);
                }
                u3DFileUrlStr = proDto.ModelList[countindex].U3DFileUrl;
                // Material textures are listed only when the model has a U3D file; each gets an
                // explicit display flag of true.
                if (proDto.ModelList[countindex].ModelMakeUPList != null && proDto.ModelList[countindex].ModelMakeUPList.Count > 0)
                {
                    foreach (ProductModelTextures mesh in proDto.ModelList[countindex].ModelMakeUPList)
                    {
                        displayList.Add(mesh.ImageU3DUrl);
                        if (!urlList.Contains(mesh.ImageU3DUrl))
                        {
                            urlList.Add(mesh.ImageU3DUrl);
                            downloadStatus.Add(mesh.ImageU3DUrl, mesh.ImageU3DFileResourceSize);
                        }
                        if (mesh.ImageU3DUrl == mesh.smallImageU3DUrl)
                        {
                            AllFileDisplayStatus[mesh.ImageU3DUrl] = true;
                        }
                        else
                        {
                            AllFileDisplayStatus[mesh.ImageU3DUrl] = true;
                        }
                    }
                }
            }
        }
        // The floor texture is included for any product with a URL longer than 5 characters, with
        // its own expected size.
        if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5)
        {
            if (!urlList.Contains(proDto.FloorTexturedownloadURL))
            {
                urlList.Add(proDto.FloorTexturedownloadURL);
                downloadStatus.Add(proDto.FloorTexturedownloadURL, proDto.FloorTextureResourceSize);
            }
            displayList.Add(proDto.FloorTexturedownloadURL);
        }
        if (roomProDto != null)
        {
            // Solrirel room products bring one extra room texture, also queued without a size check.
            if (ShareMethods.shareMethods.CheckRoomProductIsSolriRel(roomProDto))
            {
                if (!urlList.Contains(roomProDto.ProductDtoTextureURL))
                {
                    urlList.Add(roomProDto.ProductDtoTextureURL);
                    downloadStatus.Add(roomProDto.ProductDtoTextureURL, 0);
                }
                displayList.Add(roomProDto.ProductDtoTextureURL);
            }
        }

        // saveDownloadStatus is the live table every entry of this request shares: isCallBack 1
        // plus each URL at 1 if already cached or 0 if not. One uncached URL is enough to set
        // isCon and send the whole request through the queue.
        bool isCon = false;
        Dictionary<string, int> saveDownloadStatus = new Dictionary<string, int>();
        saveDownloadStatus.Add("isCallBack", 1);
        Dictionary<string, string> saveURLTypeStatus = new Dictionary<string, string>();

        foreach (string url in urlList)
        {
            if (url == null || url.Length <= 0)
            {
                continue;
            }
            // Either cache counts, whether the file ends up as a loaded object or as a texture.
            if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url) ||
                ShareMethods.shareMethods.textureAssetDic.ContainsKey(url))
            {
                if (!saveDownloadStatus.ContainsKey(url))
                {
                    saveDownloadStatus.Add(url, 1);
                }
            }
            else
            {
                isCon = true;
                if (!saveDownloadStatus.ContainsKey(url))
                {
                    saveDownloadStatus.Add(url, 0);
                }
            }

            // The model file is typed "1" and every other URL "2"; each URL in urlList is either
            // the model file or in displayList, so the lookup by key further down always finds a
            // type.
            if (u3DFileUrlStr != "" && url == u3DFileUrlStr)
            {
                if (!saveURLTypeStatus.ContainsKey(url))
                {
                    saveURLTypeStatus.Add(url, "1");
                }
            }
            else
            {
                if (displayList != null && displayList.Count > 0 && 
                    displayList.Contains(url) &&
                    !saveURLTypeStatus.ContainsKey(url))
                {
                    saveURLTypeStatus.Add(url, "2");
                }
            }
        }

        if (isCon)
        {
            // Every URL is handed on, including ones already cached, each with its own user-info
            // dictionary sharing the status and display tables. A local copy is used only when its
            // size matches the expected size or none is known: expected 2048 bytes with a
            // 1024-byte file on disk loads from key, the remote URL, instead.
            foreach (string key in urlList)
            {
                if (key == null || key.Length <= 0)
                {
                    continue;
                }
                string name = ShareMethods.ReturnChoosePath(key, proDto.ID);
                FileInfo file = new FileInfo(name.Replace("file://", ""));
                string wwwLoaderURL = null;
                long localResourceSize = 0;
                if (file.Exists)
                {
                    localResourceSize = file.Length;
                    if (downloadStatus[key] > 0 && file.Length != downloadStatus[key])
                    {
                        wwwLoaderURL = key;
                    }
                    else
                    {
                        wwwLoaderURL = name;
                    }
                }
                else
                {
                    wwwLoaderURL = key;
                }
                Dictionary<string, object> userInfoDic = new Dictionary<string, object>();
                userInfoDic.Add("UrlType", saveURLTypeStatus[key]);
                userInfoDic.Add("DownloadStatus", saveDownloadStatus);
                userInfoDic.Add("AllFileDisplayStatus", AllFileDisplayStatus);
                userInfoDic.Add("DownloadCallBack", mCallBack);
                userInfoDic.Add("UrlStr", key);
                userInfoDic.Add("ProDto", proDto);
                userInfoDic.Add("RoomProDto", roomProDto);
                userInfoDic.Add("WaitingGUID", waitingGUID);
                userInfoDic.Add("FunctionType", "downLoadProductDtoAsset");
                // ResourceSize is the expected byte size from downloadStatus, 0 for files without
                // one.
                userInfoDic.Add("ResourceSize", downloadStatus[key]);
                if (AllFileDisplayStatus.ContainsKey(key))
                {
                    userInfoDic.Add("isDisplay", AllFileDisplayStatus[key]);
                }
                else
                {
                    userInfoDic.Add("isDisplay", true);
                }
                ShareMethods.shareMethods.AddLogStrMessage("proDto = " + proDto.ID + " downLoadProductDtoAsset wwwLoaderURL= " + wwwLoaderURL + " localResourceSize = " + localResourceSize.ToString() + " resourceSize = " + downloadStatus[key].ToString());
                // true means a URL already in flight parks this entry instead of dropping it, so
                // the shared status table still receives the result.
                addDownloadURL(wwwLoaderURL, userInfoDic, true);
            }
        }
        else
        {
            // Nothing to fetch: the delegate runs synchronously, before this method returns, with
            // isError false.
            mCallBack(proDto, roomProDto, false, waitingGUID);
        }
    }

    /// <summary>
    /// 加载单独带颜色产品贴图
    /// </summary>
    public void DownloadGuiZaoNiSuCai(Products proDto, string changeImageURL, DownloadGuiZaoNiSuCaiCallBack mCallBack, GameObject obj, RoomProductSubTexture subTex, bool isChangedTex = false)
    {
        // Unlike downLoadProductDtoAsset this walks every model of the product, and only meshes
        // with a normal map URL longer than 5 characters contribute files: the normal map, the
        // image and wrapper textures and their small versions, each with its expected size.
        Dictionary<string, bool> AllFileDisplayStatus = new Dictionary<string, bool>();
        Dictionary<string, int> downloadStatus = new Dictionary<string, int>();
        List<string> urlList = new List<string>();
        List<string> displayList = new List<string>();
        if (proDto != null && proDto.ModelList != null && proDto.ModelList.Count > 0)
        {
            foreach (ProductModels model in proDto.ModelList)
            {
                if (model.ModelMakeUPList == null)
                {
                    continue;
                }
                foreach (ProductModelTextures mesh in model.ModelMakeUPList)
                {
                    if (mesh.NormalU3DUrl != null && mesh.NormalU3DUrl.Length > 5)
                    {
                        if (!urlList.Contains(mesh.NormalU3DUrl))
                        {
                            urlList.Add(mesh.NormalU3DUrl);
                            downloadStatus.Add(mesh.NormalU3DUrl, mesh.NormalU3DFileSizeByte);

                        }
                        if (!urlList.Contains(mesh.ImageTextureUrl))
                        {
                            urlList.Add(mesh.ImageTextureUrl);
                            downloadStatus.Add(mesh.ImageTextureUrl, mesh.ImageTextureFileSizeByte);

                        }
                        if (!urlList.Contains(mesh.SmallImageTextureUrl))
                        {
                            urlList.Add(mesh.SmallImageTextureUrl);
                            downloadStatus.Add(mesh.SmallImageTextureUrl, mesh.SmallImageTextureFileSizeByte);
                        }
                        if (!urlList.Contains(mesh.WrapperUrl))
                        {
                            urlList.Add(mesh.WrapperUrl);
                            downloadStatus.Add(mesh.WrapperUrl, mesh.WrapperFileSizeByte);
                        }
                        if (!urlList.Contains(mesh.SmallWrapperUrl))
                        {
                            urlList.Add(mesh.SmallWrapperUrl);
                            downloadStatus.Add(mesh.SmallWrapperUrl, mesh.SmallWrapperFileSizeByte);
                        }

                        // Full-size image and wrapper textures are flagged shown and the small
                        // ones hidden, so a small texture still pending does not hold back
                        // completion and, if never found, is marked done instead of failed. The
                        // normal map gets no flag and so counts as shown.
                        if (!AllFileDisplayStatus.ContainsKey(mesh.ImageTextureUrl))
                        {
                            AllFileDisplayStatus.Add(mesh.ImageTextureUrl, true);
                        }
                        if (!AllFileDisplayStatus.ContainsKey(mesh.SmallImageTextureUrl))
                        {
                            AllFileDisplayStatus.Add(mesh.SmallImageTextureUrl, false);
                        }

                        if (!AllFileDisplayStatus.ContainsKey(mesh.WrapperUrl))
                        {
                            AllFileDisplayStatus.Add(mesh.WrapperUrl, true);
                        }
                        if (!AllFileDisplayStatus.ContainsKey(mesh.SmallWrapperUrl))
                        {
                            AllFileDisplayStatus.Add(mesh.SmallWrapperUrl, false);
                        }
                    }
                }
            }
        }
        // The replacement image is added last with no size check and flagged shown.
        if (changeImageURL != null)
        {
            if (!urlList.Contains(changeImageURL))
            {
                urlList.Add(changeImageURL);
                downloadStatus.Add(changeImageURL, 0);
            }
            if (!AllFileDisplayStatus.ContainsKey(changeImageURL))
            {
                AllFileDisplayStatus.Add(changeImageURL, true);
            }
        }

        bool isCon = false;
        Dictionary<string, int> saveDownloadStatus = new Dictionary<string, int>();
        saveDownloadStatus.Add("isCallBack", 1);
        Dictionary<string, string> saveURLTypeStatus = new Dictionary<string, string>();
        foreach (string url in urlList)
        {
            if (url == null || url.Length <= 0)
            {
                continue;
            }
            if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url) ||
                ShareMethods.shareMethods.textureAssetDic.ContainsKey(url))
            {
                if (!saveDownloadStatus.ContainsKey(url))
                {
                    saveDownloadStatus.Add(url, 1);
                }
            }
            else
            {
                isCon = true;
                if (!saveDownloadStatus.ContainsKey(url))
                {
                    saveDownloadStatus.Add(url, 0);
                }
            }
            if (!saveURLTypeStatus.ContainsKey(url))
            {
                saveURLTypeStatus.Add(url, "2");
            }
        }

        if (isCon)
        {
            foreach (string key in urlList)
            {
                if (key == null || key.Length <= 0)
                {
                    continue;
                }
                string name = null;
                // With isChangedTex the replacement image is looked up in an Others folder rather
                // than the product's folder; the path substitution differs between the macOS
                // editor and other platforms.
                if (isChangedTex && key == changeImageURL)
                {
                    name = ShareMethods.ReturnChoosePath(key, null);
                    if (Application.platform == RuntimePlatform.OSXEditor)
                    {
                        name = name.Replace("AssetBundles/", "AssetBundles/Others/");
                    }
                    else
                    {
                        name = name.Replace("/APP/Furnitures/", "/APP/Others/");
                    }
                }
                else
                {
                    name = ShareMethods.ReturnChoosePath(key, proDto.ID);
                }
                FileInfo file = new FileInfo(name.Replace("file://", ""));
                string wwwLoaderURL = null;
                if (file.Exists)
                {
                    long fileLength = file.Length;
                    if (downloadStatus[key] > 0 && file.Length != downloadStatus[key])
                    {
                        if (key.Contains("var/mobile"))
                        {
                            wwwLoaderURL = "file://" + key;
                        }
                        else
                        {
                            wwwLoaderURL = key;
                        }
                    }
                    else
                    {
                        wwwLoaderURL = name;
                    }
                }
                else
                {
                    if (key.Contains("var/mobile"))
                    {
                        wwwLoaderURL = "file://" + key;
                    }
                    else
                    {
                        wwwLoaderURL = key;
                    }
                }
                Dictionary<string, object> userInfoDic = new Dictionary<string, object>();
                userInfoDic.Add("UrlType", saveURLTypeStatus[key]);
                userInfoDic.Add("DownloadStatus", saveDownloadStatus);
                userInfoDic.Add("AllFileDisplayStatus", AllFileDisplayStatus);
                userInfoDic.Add("DownloadCallBack", mCallBack);
                userInfoDic.Add("UrlStr", key);
                // The local path is also stored under localURLStr, which only this request type
                // carries.
                userInfoDic.Add("localURLStr", name);
                userInfoDic.Add("ProDto", proDto);
                userInfoDic.Add("SubTex", subTex);
                userInfoDic.Add("SubObj", obj);
                userInfoDic.Add("FunctionType", "DownloadGuiZaoNiSuCai");
                userInfoDic.Add("ResourceSize", downloadStatus[key]);
                if (AllFileDisplayStatus.ContainsKey(key))
                {
                    userInfoDic.Add("isDisplay", AllFileDisplayStatus[key]);
                }
                else
                {
                    userInfoDic.Add("isDisplay", true);
                }
                addDownloadURL(wwwLoaderURL, userInfoDic, true);
            }
        }
        else
        {
            // Everything cached: the delegate runs synchronously with the same object and
            // sub-texture it was given.
            mCallBack(proDto, obj, subTex);
        }
    }

    public void downloadTestureAsset2(string url, int resourceSize, string smallUrl, int smallUrlResourceSize,
        string NormalU3DUrl, int NormalU3DFileSizeByte, DownLoadTextureCallBack mCallBack, GameObject obj,
        Products proLocal, int materialID = 0)
    {
        // Loads a texture and, when its URL is longer than 5 characters, its normal map as one
        // request; a main URL of 5 characters or fewer is ignored and no delegate runs.
        if (url == null || url.Length <= 5)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("downloadTestureAsset2 = " + url);
        List<string> urlList = new List<string>();
        urlList.Add(url);

        if (NormalU3DUrl != null && NormalU3DUrl.Length > 5)
        {
            urlList.Add(NormalU3DUrl);
        }
        // With a product, its files are recorded in ShareMethods' used-product data and the floor
        // texture is added to the product's entry in _3DUsedPro; usedProDto stays null when the
        // product has no entry there.
        if (proLocal != null && !string.IsNullOrEmpty(proLocal.ID))
        {
            ShareMethods.shareMethods.checkProFileURLInUsedPro(proLocal, 0);
            UsedProDto usedProDto = null;
            if (ShareMethods.shareMethods._3DUsedPro.ContainsKey(proLocal.ID))
            {
                usedProDto = ShareMethods.shareMethods._3DUsedPro[proLocal.ID];
            }
            if (proLocal.FloorTexturedownloadURL != null && proLocal.FloorTexturedownloadURL.Length > 5)
            {
                ShareMethods.shareMethods.addFileURLToUsedProDto(usedProDto, proLocal.FloorTexturedownloadURL);
            }
        }

        bool isCon = false;
        // This table has no isCallBack key, so checkProductDownloadEnd queues the callback once,
        // when the last pending file of the request (the texture or its normal map) completes.
        Dictionary<string, int> saveDownloadStatus = new Dictionary<string, int>();
        // Only the main URL can get an explicit display flag; both files are typed "2".
        Dictionary<string, string> URLTypeStatus = new Dictionary<string, string>();
        Dictionary<string, bool> AllFileDisplayStatus = new Dictionary<string, bool>();
        Dictionary<string, int> saveResourceSizeStatus = new Dictionary<string, int>();
        if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url) || ShareMethods.shareMethods.textureAssetDic.ContainsKey(url))
        {
            saveDownloadStatus.Add(url, 1);
        }
        else
        {
            isCon = true;
            saveDownloadStatus.Add(url, 0);
        }
        saveResourceSizeStatus.Add(url, resourceSize);
        if (NormalU3DUrl != null && NormalU3DUrl.Length > 5)
        {
            if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(NormalU3DUrl) ||
            ShareMethods.shareMethods.textureAssetDic.ContainsKey(NormalU3DUrl))
            {
                saveDownloadStatus.Add(NormalU3DUrl, 1);
            }
            else
            {
                isCon = true;
                saveDownloadStatus.Add(NormalU3DUrl, 0);
            }
            saveResourceSizeStatus.Add(NormalU3DUrl, NormalU3DFileSizeByte);
            URLTypeStatus.Add(NormalU3DUrl, "2");
        }
        URLTypeStatus.Add(url, "2");
        // smallUrl only decides whether the main texture gets an explicit shown flag; without a
        // flag it counts as shown anyway.
        if (smallUrl == null)
        {
            AllFileDisplayStatus.Add(url, true);
        }

        if (isCon)
        {
            foreach (string key in urlList)
            {
                string name = "";
                // Path choice: the product's folder when proLocal is given; otherwise a materials
                // folder named by materialID and the file name when the ID is positive; otherwise
                // the shared choose path with an empty ID.
                if (proLocal == null)
                {
                    if (materialID > 0)
                    {
                        string fileName = Path.GetFileName(key);
                        name = ShareMethods.materialsPath(materialID.ToString(), fileName);
                    }
                    else
                    {
                        name = ShareMethods.ReturnChoosePath(key, "");
                    }
                }
                else
                {
                    name = ShareMethods.ReturnChoosePath(key, proLocal.ID);
                }
                // .unity3d bundles get their expected and, on mismatch, actual sizes logged.
                if (key.ToLower().Contains(".unity3d"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("downloadTestureAsset2 resourceSize = " + saveResourceSizeStatus[key].ToString());
                }
                FileInfo file = new FileInfo(name.Replace("file://", ""));
                string wwwLoaderURL = null;
                if (file.Exists)
                {
                    if (saveResourceSizeStatus[key] > 0 && file.Length != saveResourceSizeStatus[key])
                    {
                        if (key.ToLower().Contains(".unity3d"))
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("downloadTestureAsset2 error size t.Length = " + file.Length.ToString());
                        }
                        wwwLoaderURL = key;
                    }
                    else
                    {
                        if (name.ToLower().StartsWith("/var/mobile"))
                        {
                            wwwLoaderURL = "file://" + name;
                        }
                        else
                        {
                            wwwLoaderURL = name;
                        }
                    }
                }
                else
                {
                    if (key.Contains("var/mobile"))
                    {
                        wwwLoaderURL = "file://" + key;
                    }
                    else
                    {
                        wwwLoaderURL = key;
                    }
                }
                Dictionary<string, object> userInfoDic = new Dictionary<string, object>();
                userInfoDic.Add("UrlType", URLTypeStatus[key]);
                userInfoDic.Add("DownloadStatus", saveDownloadStatus);
                userInfoDic.Add("AllFileDisplayStatus", AllFileDisplayStatus);
                userInfoDic.Add("DownloadCallBack", mCallBack);
                userInfoDic.Add("UrlStr", key);
                userInfoDic.Add("ProDto", proLocal);
                userInfoDic.Add("materialID", materialID.ToString());
                userInfoDic.Add("TextureGObj", obj);
                // Both entries carry the main URL here; checkProductDownloadEnd compares it with
                // UrlStr to tell the normal map's entry apart.
                userInfoDic.Add("TextureUrlStr", url);
                userInfoDic.Add("FunctionType", "downloadTestureAsset2");
                userInfoDic.Add("ResourceSize", saveResourceSizeStatus[key]);
                if (AllFileDisplayStatus.ContainsKey(key))
                {
                    userInfoDic.Add("isDisplay", AllFileDisplayStatus[key]);
                }
                else
                {
                    userInfoDic.Add("isDisplay", true);
                }
                addDownloadURL(wwwLoaderURL, userInfoDic, true);
            }
        }
        else
        {
            if (mCallBack != null)
            {
                // Reached only when every file is cached; the cached main texture goes to the
                // delegate synchronously.
                mCallBack(ShareMethods.shareMethods.textureAssetDic[url], obj, proLocal, url);
            }
        }
    }

    public void downloadModelAssetCallBackTo(ProductModels proDto, DownLoadModelCallBackTo mCallBack, FurnitureData furData, FurnitureInfo3D furInfo3D)
    {
        // Loads one model bundle, typed "1", and delivers a new instance of it on each call; its
        // status table has no isCallBack key.
        string url = proDto.U3DFileUrl;
        if (url == null || url.Length <= 5)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("downloadModelAssetCallBackTo = " + url);
        bool isCon = false;
        Dictionary<string, int> saveDownloadStatus = new Dictionary<string, int>();
        Dictionary<string, string> URLTypeStatus = new Dictionary<string, string>();
        if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url) ||
            ShareMethods.shareMethods.textureAssetDic.ContainsKey(url))
        {
            saveDownloadStatus.Add(url, 1);
        }
        else
        {
            isCon = true;
            saveDownloadStatus.Add(url, 0);
        }

        URLTypeStatus.Add(url, "1");
        if (isCon)
        {
            // The local path is keyed by furInfo3D.dtoParms.ID, so furInfo3D and its dtoParms must
            // be set whenever the model is not cached.
            string name = ShareMethods.ReturnChoosePath(proDto.U3DFileUrl, furInfo3D.dtoParms.ID);
            string wwwLoaderURL = "";
            FileInfo file = new FileInfo(name.Replace("file://", ""));
            if (file.Exists)
            {
                // A local bundle whose length differs from U3DFileResourceSize is fetched remotely
                // instead; a size of 0 accepts any local file.
                if (proDto.U3DFileResourceSize > 0 && file.Length != proDto.U3DFileResourceSize)
                {
                    wwwLoaderURL = url;
                }
                else
                {
                    wwwLoaderURL = name;
                }
            }
            else
            {
                wwwLoaderURL = url;
            }
            Dictionary<string, object> userInfoDic = new Dictionary<string, object>();
            userInfoDic.Add("UrlType", URLTypeStatus[url]);
            userInfoDic.Add("DownloadStatus", saveDownloadStatus);
            userInfoDic.Add("DownloadCallBack", mCallBack);
            userInfoDic.Add("UrlStr", url);
            userInfoDic.Add("ProDto", proDto);
            userInfoDic.Add("FurData", furData);
            userInfoDic.Add("FurInfo3D", furInfo3D);
            userInfoDic.Add("FunctionType", "downloadModelAssetCallBackTo");
            userInfoDic.Add("ResourceSize", proDto.U3DFileResourceSize);
            addDownloadURL(wwwLoaderURL, userInfoDic, true);
        }
        else
        {
            // Cached path: the same instantiation, placement, naming and collider setup as the
            // model branch of callbackFun.
            GameObject u3DGObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[url]) as GameObject;
            ShareMethods.setModeTag(u3DGObj);
            u3DGObj.transform.position = new Vector3(furData.furLocation.x, 0, furData.furLocation.y);
            u3DGObj.name = furData.GUID + "_3D";
            bool isminiVersion = false;
            if (furInfo3D != null && furInfo3D.dtoParms != null)
            {
                isminiVersion = furInfo3D.dtoParms.isMiniVersion;
            }
            ShareMethods.ModificationObjCollider(u3DGObj, isminiVersion);
            if (mCallBack != null)
            {
                mCallBack(proDto, u3DGObj, furData, furInfo3D, proDto);
            }
        }
    }
    public void downloadPanoramaAsset(string url, DownLoadPanoramaCallBack mCallBack, GameObject obj, string FangAnID)
    {
        // Always queues the panorama: no cache check is made and its status starts at 0. An
        // existing file under the FangAnID panorama path is used without a size check, and
        // ResourceSize is 0.
        ShareMethods.shareMethods.AddLogStrMessage("downloadPanoramaAsset = " + url);
        Dictionary<string, int> saveDownloadStatus = new Dictionary<string, int>();

        saveDownloadStatus.Add(url, 0);

        Dictionary<string, string> URLTypeStatus = new Dictionary<string, string>();
        URLTypeStatus.Add(url, "2");

        string name = ShareMethods.ReturnPanoramaChoosePath(url, FangAnID);
        string wwwLoaderURL = "";
		FileInfo file = new FileInfo(name.Replace("file://", ""));
		if (file.Exists)
        {
            wwwLoaderURL = name;
        }
        else
        {
            wwwLoaderURL = url;
        }
        Dictionary<string, object> userInfoDic = new Dictionary<string, object>();
        userInfoDic.Add("UrlType", URLTypeStatus[url]);
        userInfoDic.Add("DownloadStatus", saveDownloadStatus);
        userInfoDic.Add("DownloadCallBack", mCallBack);
        userInfoDic.Add("UrlStr", url);
        userInfoDic.Add("FangAnID", FangAnID);
        userInfoDic.Add("PanoramaGObj", obj);
        userInfoDic.Add("FunctionType", "downloadPanoramaAsset");
        userInfoDic.Add("ResourceSize", 0);
        addDownloadURL(wwwLoaderURL, userInfoDic, true);
    }

    public void downloadCustomTestureAsset2(string url, DownLoadCustomTextureCallBack mCallBack, GameObject obj)
    {
        // Logs before the null check. Only textureAssetDic counts as a cache here; an uncached
        // image is looked for under CustomerImages instead of Furnitures in the shared path.
        ShareMethods.shareMethods.AddLogStrMessage("downloadCustomTestureAsset2 = " + url);
        if (url == null)
        {
            return;
        }
        bool isCon = false;
        Dictionary<string, int> saveDownloadStatus = new Dictionary<string, int>();
        Dictionary<string, string> URLTypeStatus = new Dictionary<string, string>();
        if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(url))
        {
            saveDownloadStatus.Add(url, 1);
        }
        else
        {
            isCon = true;
            saveDownloadStatus.Add(url, 0);
        }
        URLTypeStatus.Add(url, "2");
        if (isCon)
        {
            string name = ShareMethods.ReturnChoosePath(url, "");
            name = name.Replace("/Furnitures/", "/CustomerImages/");
            string wwwLoaderURL = "";
            FileInfo file = new FileInfo(name.Replace("file://", ""));
            if (file.Exists)
            {
                wwwLoaderURL = name;
            }
            else
            {
                // With no local file, only a URL starting with http, compared case-insensitively,
                // is fetched remotely; any other value is loaded from the local path even though
                // the file was not found.
                if (url.ToLower().StartsWith("http"))
                {
                    wwwLoaderURL = url;
                }
                else
                {
                    wwwLoaderURL = name;
                }
            }

            Dictionary<string, object> userInfoDic = new Dictionary<string, object>();
            userInfoDic.Add("UrlType", URLTypeStatus[url]);
            userInfoDic.Add("DownloadStatus", saveDownloadStatus);
            userInfoDic.Add("DownloadCallBack", mCallBack);
            userInfoDic.Add("UrlStr", url);
            userInfoDic.Add("CustomGObj", obj);
            userInfoDic.Add("FunctionType", "downloadCustomTestureAsset2");
            userInfoDic.Add("ResourceSize", 0);
            addDownloadURL(wwwLoaderURL, userInfoDic, true);
        }
        else
        {
            mCallBack(ShareMethods.shareMethods.textureAssetDic[url], obj);
        }
    }

    public void downloadLinMoTestureAsset(string url, DownLoadTextureCallBack mCallBack, GameObject obj)
    {
        // Queues url itself with no local-file lookup, no size check and a null product; URLs of 5
        // characters or fewer are ignored.
        if (url == null || url.Length <= 5)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("downloadLinMoTestureAsset = " + url);
        bool isCon = false;
        Dictionary<string, int> saveDownloadStatus = new Dictionary<string, int>();
        Dictionary<string, string> URLTypeStatus = new Dictionary<string, string>();
        if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url) ||
            ShareMethods.shareMethods.textureAssetDic.ContainsKey(url))
        {
            saveDownloadStatus.Add(url, 1);
        }
        else
        {
            isCon = true;
            saveDownloadStatus.Add(url, 0);
        }
        URLTypeStatus.Add(url, "2");
        if (isCon)
        {
            Dictionary<string, object> userInfoDic = new Dictionary<string, object>();
            userInfoDic.Add("UrlType", URLTypeStatus[url]);
            userInfoDic.Add("DownloadStatus", saveDownloadStatus);
            userInfoDic.Add("DownloadCallBack", mCallBack);
            userInfoDic.Add("UrlStr", url);
            userInfoDic.Add("ProDto", null);
            userInfoDic.Add("TextureGObj", obj);
            userInfoDic.Add("FunctionType", "downloadLinMoTestureAsset");
            userInfoDic.Add("ResourceSize", 0);
            // url is both the loaded URL and UrlStr, so deduplication and loading use the same
            // string.
            addDownloadURL(url, userInfoDic, true);
        }
        else
        {
            if (mCallBack != null)
            {
                mCallBack(ShareMethods.shareMethods.textureAssetDic[url], obj, null, url);
            }
        }
    }

    public void downloadButtonImageUrl(string urlStr, Products proLocal)
    {
        // Fetches a button image into the product's folder only when no local copy exists. The
        // entry has no status table or delegate, so nothing runs when it finishes, and false means
        // a URL already in flight drops this request instead of parking it.
        if (urlStr == null || urlStr.Length <= 5)
        {
            return;
        }
        if (proLocal == null)
        {
            return;
        }
        string name = ShareMethods.ReturnChoosePath(urlStr, proLocal.ID);
        FileInfo file = new FileInfo(name.Replace("file://", ""));
        if (file.Exists)
        {
            return;
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("downloadButtonImageUrl = " + urlStr + " proLocal = " + proLocal.ID);
            Dictionary<string, object> userInfoDic = new Dictionary<string, object>();
            userInfoDic.Add("UrlStr", urlStr);
            userInfoDic.Add("ProDto", proLocal);
            userInfoDic.Add("FunctionType", "downloadButtonImageUrl");
            userInfoDic.Add("ResourceSize", 0);
            addDownloadURL(urlStr, userInfoDic, false);
        }
    }

    public void clearSceneDeleteWaitingLoad()
    {
        // StopAllCoroutines stops every coroutine this behaviour started, the running downloads
        // included, before the queues, loading boxes and pending callbacks are cleared.
        ShareMethods.shareMethods.AddLogStrMessage("clearSceneDeleteWaitingLoad begin");
        StopAllCoroutines();
        waitingLoadList.Clear();
        dontDownloadList.Clear();
        destroyLoadingBoxGObj();
        callbackList.Clear();
        loadingList.Clear();
        ShareMethods.shareMethods.AddLogStrMessage("clearSceneDeleteWaitingLoad end");
    }

    void destroyLoadingBoxGObj()
    {
        // Destroys every non-null loading-box object listed in DownloadAndCreateAssect for 2D and
        // 3D, then empties both dictionaries; each is cleared after its loop so it is not changed
        // while enumerated, and Unity defers Destroy until after the current update loop.
        ShareMethods.shareMethods.AddLogStrMessage("clearSceneDeleteWaitingLoad _2DLoadingBoxDic");
        if (DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic != null &&
            DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Keys.Count > 0)
        {
            foreach (var key in DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Keys)
            {
                GameObject loadingBoxOBJ =
                    DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic[key];
                if (loadingBoxOBJ != null)
                {
                    Destroy(loadingBoxOBJ);
                }
            }
            DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Clear();
        }
        ShareMethods.shareMethods.AddLogStrMessage("clearSceneDeleteWaitingLoad _3DLoadingBoxDic");

        if (DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic != null &&
    DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Keys.Count > 0)
        {
            foreach (var key in DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Keys)
            {
                GameObject loadingBoxOBJ =
                    DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[key];
                if (loadingBoxOBJ != null)
                {
                    Destroy(loadingBoxOBJ);
                }
            }
            DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Clear();
        }
        ShareMethods.shareMethods.AddLogStrMessage("destroyLoadingBoxGObj end");
    }

    public delegate void DownLoadCustomTextureCallBack(Texture2D tex, GameObject obj);
    public delegate void DownLoadModelCallBackTo(ProductModels proDto, GameObject obj, FurnitureData furD, FurnitureInfo3D furInfo3D, ProductModels modelData);
    public delegate void DownLoadPanoramaCallBack(Texture2D tex, GameObject obj);
    /// <summary>
    /// Texture delegate shared by downloadTestureAsset2 and downloadLinMoTestureAsset; on failure
    /// tex is null and downloadURL still names the requested texture.
    /// </summary>
    public delegate void DownLoadTextureCallBack(Texture2D tex, GameObject obj, Products proLocal, string downloadURL);
    public delegate void DownloadGuiZaoNiSuCaiCallBack(Products proDto, GameObject obj, RoomProductSubTexture subTex);
    /// <summary>
    /// isError is true when the product request failed; roomProDto is then null.
    /// </summary>
    public delegate void downLoadProductDtoAssetCallback(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID);
}
