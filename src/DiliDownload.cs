/*
 * Downloads a resource described by a request dictionary, stores it on disk and in shared lookup
 * tables, and reports the outcome through a callback. downloadByDownloadDic reads the dictionary
 * and runs _downloadWithTryCount, which calls _download_unityWebRequest once per attempt and
 * leaves the outcome in a shared DownloadResult. It then writes the bytes to the path chosen by
 * getLocalPath. Model and ".unity3d" bytes are decrypted through Loom.RunAsync, and AESFile
 * finishes on the main thread by loading the asset and invoking the callback. Shader requests skip
 * the network and only map their key to a preset material.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;
using Ionic.Zlib;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.Networking;

/// <summary>
/// Must run as a component on an active object, because AESFile is started with StartCoroutine on
/// this instance.
/// </summary>
public class DiliDownload : MonoBehaviour {

	/// <summary>
	/// 下载耗时记录
	/// </summary>
	private string downloadTimerSecond = "";
	/// <summary>
	/// 开始记录下载耗时
	/// </summary>
	public void beginSaveTimer() {
		// Clears the text; each later file download in downloadByDownloadDic appends one line of
		// size and elapsed time to it.
		downloadTimerSecond = "";
	}

	/// <summary>
	/// Returns the text accumulated since the last beginSaveTimer call.
	/// </summary>
	public string returnDownloadTimerSecondStr() {
		return downloadTimerSecond;
	}

	/// <summary>
	/// Receives the original request dictionary unchanged, so a caller running several downloads
	/// can tell which one finished.
	/// </summary>
	public delegate void DownloadByDownloadDicEndCallBack(Dictionary<string, object> downloadDic,bool isSuccess);

	/// <summary>
	/// RecourseSizeNOTMatch marks a transfer that completed with a byte count different from the
	/// expected ResourceSize; the retry loop treats it like any other non-success.
	/// </summary>
	private enum DownloadStatus {
        Cancelled,
        Error,
        RecourseSizeNOTMatch,
		Successed,
	}

	/// <summary>
	/// One instance is shared by all retry attempts of a download; each attempt overwrites Status,
	/// and the request and texture handler are stored only on success.
	/// </summary>
	private class DownloadResult {
		public DownloadStatus Status { get; set; }
		public string ErrorMessage { get; set; }
		public WWW WWW { get; set; }
		public UnityWebRequest unityWebRequest { get; set; }
		public DownloadHandlerTexture downloadHandlerTex { get; set; }
	}

	/// <summary>
	/// Running total of bytes from successful attempts only; nothing in this class resets it.
	/// </summary>
	public ulong allDownloadByteLength;

	/// <param name="downloadDic"> 
	/// URLStr Type:string 下载地址
	/// UserInfo{
	///  UrlStr       Type:string 缓存键
	///  FunctionType Type:string 功能类型
	///  ResourceSize Type:int 下载资源大小
	///  UrlType      Type:string 1 模型 2 贴图
	///	 SubTex 子资源 Type:RoomProductSubTexture
	/// }
	/// </param>
	public IEnumerator downloadByDownloadDic(Dictionary<string, object> downloadDic,DownloadByDownloadDicEndCallBack callBack) {
		// Each branch below ends by invoking the callback, except the decrypt branch, which leaves
		// that call to AESFile.
		ShareMethods.shareMethods.AddLogStrMessage("downloadByURL start");
		string url = downloadDic["URLStr"] as string;
		Dictionary<string, object> userInfoDic = downloadDic["UserInfo"] as Dictionary<string, object>;
		string keyUrl = userInfoDic ["UrlStr"] as string;
		string functionType = userInfoDic ["FunctionType"] as string;
		bool isSuccess = false;
		ShareMethods.shareMethods.AddLogStrMessage("downloadByURL url = "+url+" functionType = "+functionType);
		// Shader requests download nothing: the key is matched case-insensitively by substring and
		// mapped to one of four shared materials, checked in order, so a key containing both
		// "lvzhi" and "boli" gets lvZhiMat_PC. An existing key is left unchanged, and an empty key
		// reports failure.
		if (functionType == "downloadShaderAsset") {
			if (!String.IsNullOrEmpty (keyUrl)) {
				isSuccess = true;
				if (!ShareMethods.loadedMaterial.ContainsKey (keyUrl)) {
					if (keyUrl.ToLower ().Contains ("lvzhi") || keyUrl.ToLower ().Contains ("toutie02") || keyUrl.ToLower ().Contains ("toutie")) {
						ShareMethods.loadedMaterial.Add (keyUrl, ShareMethods.shareMethods.lvZhiMat_PC);
					} else if (keyUrl.ToLower ().Contains ("buxiugang")) {
						ShareMethods.loadedMaterial.Add (keyUrl, ShareMethods.shareMethods.buXiuGangMat);
					} else if (keyUrl.ToLower ().Contains ("boli")) {
						ShareMethods.loadedMaterial.Add (keyUrl, ShareMethods.shareMethods.BoLiMat);
					} else {
						ShareMethods.loadedMaterial.Add (keyUrl, ShareMethods.shareMethods.furnitureDefMat);
					}
				}
			}
			// Yields once, so the callback runs on a later frame instead of inside the call that
			// started the coroutine.
			yield return 0;
			ShareMethods.shareMethods.AddLogStrMessage("downloadByURL shader end");
			callBack.Invoke(downloadDic, isSuccess);
		} else {
			if(!String.IsNullOrEmpty(url)) {
				object resourceSizeObj = userInfoDic["ResourceSize"];
				// int.Parse throws on a non-numeric ResourceSize. Zero disables the byte-count
				// check in _download_unityWebRequest; zero or less also selects the unknown-size
				// write case below.
				int resourceSize = int.Parse (resourceSizeObj.ToString());
				DownloadResult downloadResult = new DownloadResult();
				//将失败重试次数和超时时间跟文件大小进行关联
				int tryCount = 3;
	            int timeoutSeconds = ShareMethods.GetTimeoutSeconds(resourceSize);
				// Button thumbnails override the size-based values with a single 10-second
				// attempt.
				if (functionType == "downloadButtonImageUrl") {
					tryCount = 1;
					timeoutSeconds = 10;
				}
				DownloadManage.downloadManage.addDownloadTimerStr ("begin downloadByURL url = " + url + " timer = " +ShareMethods.GetCurTime());
				DateTime _beginTimer = System.DateTime.Now;
				yield return _downloadWithTryCount(url, tryCount,timeoutSeconds, (ulong)resourceSize, downloadResult);

				TimeSpan ts = System.DateTime.Now - _beginTimer;
				// Appends one line per download: the size in megabytes (e.g. 3145728 bytes gives
				// 3M) and the elapsed ticks divided by 100000000.
				downloadTimerSecond += " resourceSize="+(resourceSize/1024.0f/1024.0f).ToString()+"M "+(ts.Ticks/100000000.0).ToString()+" \r\n";
				if(downloadResult.Status == DownloadStatus.Successed) {
					if (functionType == "downloadButtonImageUrl") {
						//产品缩略图单独处理,不需要添加到缓存当中
						downLoadThreeDListImageEndSaveFile (downloadResult.unityWebRequest,userInfoDic,downloadDic);
						isSuccess = true;
						callBack.Invoke(downloadDic,isSuccess);
					} else {
						string UrlType = userInfoDic ["UrlType"] as string;
						string keyUrlStr = downloadResult.unityWebRequest.url;
						string localUrlStr = getLocalPath (functionType, url, userInfoDic);
						//====2017-11-09 add 全景图保存与原方案的关联性
						string originalLocalUrlStr = null;
						// When the current program has an originalGUID, the same bytes are also
						// saved under that original plan's folder. This happens only if the plan
						// ID found for the GUID is nonzero and differs from FangAnID; a FangAnID
						// that fails to parse counts as 0.
						if (functionType == "downloadPanoramaAsset") {
							if (ShareMethods.currentProgramData.originalGUID != null && ShareMethods.currentProgramData.originalGUID != "" && ShareMethods.currentProgramData.originalGUID.Length > 0) {
								int oldPlanID = CSencesController.Instance.GetHouseLayoutIDByGUID (ShareMethods.currentProgramData.originalGUID);
							
								string newPlanIDStr = userInfoDic ["FangAnID"] as string;
								int newPlanID = 0;
								int.TryParse (newPlanIDStr, out newPlanID);

								if (oldPlanID != 0 && oldPlanID != newPlanID) {
									originalLocalUrlStr = ShareMethods.ReturnPanoramaChoosePath (url, oldPlanID + "");
								}
							}
						}
						ShareMethods.shareMethods.AddLogStrMessage ("downloadByURL localURL = " + localUrlStr + " originalLocalURL = " + originalLocalUrlStr);
						FileInfo nextFile = new FileInfo (localUrlStr.Replace ("file://", ""));
						byte[] encryptedData = downloadResult.unityWebRequest.downloadHandler.data;
						// The still-encrypted bytes are written in three cases: the size is known
						// and matches and no file exists; the size is known and matches but the
						// existing file has a different length; or the size is zero or below and
						// no file exists. A known size that does not match the bytes, or an
						// unknown size with an existing file, writes nothing.
						if (resourceSize > 0 && resourceSize == encryptedData.Length && !nextFile.Exists) {
							//写文件
							ShareMethods.CreateAssetsFile (localUrlStr.Replace ("file://", ""), encryptedData, encryptedData.Length);
						}else if (resourceSize > 0 && resourceSize == encryptedData.Length && nextFile.Exists&&nextFile.Length != resourceSize) {
							//写文件
							ShareMethods.CreateAssetsFile (localUrlStr.Replace ("file://", ""), encryptedData, encryptedData.Length);
						}else if (resourceSize <= 0 && !nextFile.Exists) {
							//写文件
							ShareMethods.CreateAssetsFile (localUrlStr.Replace ("file://", ""), encryptedData, encryptedData.Length);
						}
						//====2017-11-09 add 全景图保存与原方案的关联性
						if (functionType == "downloadPanoramaAsset") {
							if (!String.IsNullOrEmpty (originalLocalUrlStr)) {
								FileInfo originalFile = new FileInfo (originalLocalUrlStr.Replace ("file://", ""));
								// The original-plan copy is written only when absent, and its
								// length is never compared.
								if (!originalFile.Exists) {
									//写文件
									ShareMethods.CreateAssetsFile (originalLocalUrlStr.Replace ("file://", ""), encryptedData, encryptedData.Length);
								}
							}
						}
						// Decryption runs off the main thread, and only for model bundles (UrlType
						// "1") and ".unity3d" textures. For plain images decryptedData stays null,
						// and AESFile reads them from the texture handler instead. Unity asset
						// loading must happen on the main thread, hence QueueOnMainThread before
						// StartCoroutine.
						Loom.RunAsync(() => {
							byte[] decryptedData=null;
							//解密放在分线程实施
							if (UrlType == "1") {   
								//模型
								decryptedData = AESEncryption.AESDecrypt (encryptedData, DrawRoomScript.drawRoomScript.shareMathD.key_3D);
							} else if(UrlType == "2"){
								//贴图分为两种类型给unity3d和具体的png、jpg等
								if (url.ToLower ().Contains (".unity3d")) {
									decryptedData = AESEncryption.AESDecrypt (encryptedData, DrawRoomScript.drawRoomScript.shareMathD.key_3D);
								}
							}
							Loom.QueueOnMainThread(() => {
								StartCoroutine(AESFile(UrlType,encryptedData,keyUrl,url,downloadResult,functionType,userInfoDic,callBack,downloadDic,decryptedData));
							});
						});

					}
				} else {
					// All attempts failed: the callback gets false and no file is written.
					callBack.Invoke(downloadDic,isSuccess);
				}
				CUserInterface.fnGetMemoryToIOS ();
				DownloadManage.downloadManage.addDownloadTimerStr ("end downloadByURL url = " + url + " timer = " +ShareMethods.GetCurTime());
			} else {
				// An empty URL fails at once without any request.
				callBack.Invoke(downloadDic,isSuccess);
			}
			ShareMethods.shareMethods.AddLogStrMessage("downloadByURL file end");
		}
		ShareMethods.shareMethods.AddLogStrMessage("downloadByURL end");
	}

	/// <summary>
	/// Main-thread half of a bundle or texture load. A key that is already registered counts as a
	/// success, since the asset is there.
	/// </summary>
	private IEnumerator AESFile(string UrlType,byte[] encryptedData,string keyUrl,string url,DownloadResult downloadResult,string functionType,Dictionary<string, object> userInfoDic,DownloadByDownloadDicEndCallBack callBack,Dictionary<string, object> downloadDic,byte[] decryptedData){
		// Stays false for an unknown UrlType, a null decryptedData, or any exception while
		// loading.
		bool isSuccess = false;
		if (UrlType == "1") {
			if (decryptedData != null) {
				//模型
				ShareMethods.shareMethods.AddLogStrMessage("downloadByURL Model u3d Begin");
				if (!ShareMethods.shareMethods.loaderObjectDic.ContainsKey (keyUrl)) {
					// If the bytes are not a valid bundle, request.assetBundle is null and the
					// dereference below throws into the catch.
					AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync (decryptedData);
					yield return request;
					try{
						AssetBundle resImage = request.assetBundle;
						ShareMethods.shareMethods.loaderObjectDic.Add(keyUrl,resImage.mainAsset);
						// Unload(false) frees the bundle's own data but keeps the already loaded
						// mainAsset, which is now stored in the dictionary.
						resImage.Unload(false);
						resImage = null;
						isSuccess = true;
					}catch(Exception ex){
						ShareMethods.shareMethods.AddLogStrMessage("decryptedFileByData model ex ="+ex.Message);
					}
					request = null;
				} else {
					isSuccess = true;
				}
				ShareMethods.shareMethods.AddLogStrMessage("downloadByURL Model u3d end");
			}
		} else if(UrlType == "2"){  
			if (url.ToLower ().Contains (".unity3d")) { 
				if (decryptedData != null) {
					//贴图
					ShareMethods.shareMethods.AddLogStrMessage("downloadByURL texture u3d Begin");
					if (!ShareMethods.shareMethods.textureAssetDic.ContainsKey (keyUrl)) {
						AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync (decryptedData);
						yield return request;
						try{
							AssetBundle resImage = request.assetBundle;
							Texture2D resourceAsset = (Texture2D)resImage.mainAsset;
							// Checked again because other coroutines run during the yield above
							// and may have registered the same key.
							if (!ShareMethods.shareMethods.textureAssetDic.ContainsKey (keyUrl)) {
								ShareMethods.shareMethods.textureAssetDic.Add (keyUrl, resourceAsset);
							}
							resImage.Unload(false);
							isSuccess = true;
						}catch(Exception ex){
							ShareMethods.shareMethods.AddLogStrMessage("decryptedFileByData texture ex ="+ex.Message);
						}
						request = null;
					} else {
						isSuccess = true;
					}
					ShareMethods.shareMethods.AddLogStrMessage("downloadByURL texture u3d end");
				}
			}else{
				try{
					ShareMethods.shareMethods.AddLogStrMessage("downloadByURL texture image begin");
					if (!ShareMethods.shareMethods.textureAssetDic.ContainsKey (keyUrl)) {
						// downloadHandlerTex is null when the URL had no image extension, because
						// _download_unityWebRequest attaches a texture handler only for those. The
						// resulting exception is caught and reported as failure.
						Texture2D resourceAsset = downloadResult.downloadHandlerTex.texture;
							
						//texture 特殊处理
						if (functionType == "DownloadGuiZaoNiSuCai") {
							// Scaled to 512x512 only when the URL has no "_wrapper", a SubTex
							// entry exists, and that entry has isPuMan set or the URL contains
							// "_ping".
							if(!downloadResult.unityWebRequest.url.ToLower().Contains("_wrapper")){
								if(userInfoDic.ContainsKey("SubTex") && ((userInfoDic["SubTex"] as RoomProductSubTexture).isPuMan || downloadResult.unityWebRequest.url.ToLower().Contains("_ping"))){
									resourceAsset = scaleTexture (resourceAsset, 512, 512, resourceAsset.format);
								}
							}
						}else if(functionType == "downloadLinMoTestureAsset"||functionType=="downloadCustomTestureAsset2"){
							// Rebuilt from the raw bytes; LoadImage replaces the 1x1 placeholder's
							// size, and possibly its format, with those of the decoded image.
							resourceAsset = new Texture2D (1, 1, TextureFormat.PVRTC_RGB4, false);
							ImageConversion.LoadImage (resourceAsset, downloadResult.downloadHandlerTex.data);
							resourceAsset.Apply ();
						}
						ShareMethods.shareMethods.textureAssetDic.Add (keyUrl, resourceAsset);
					}
					isSuccess = true;
					ShareMethods.shareMethods.AddLogStrMessage("downloadByURL texture image end");
				}
				catch(Exception ex){
					ShareMethods.shareMethods.AddLogStrMessage("downloadByURL texture image ex ="+ex.Message);
				}
			}
		}
		//清理
		if (ShareMethods.curDeviceType == MyDeviceType.Windows) {
			if (downloadResult.downloadHandlerTex != null) {
				downloadResult.downloadHandlerTex.Dispose ();
			} else if (downloadResult.unityWebRequest != null) {
				downloadResult.unityWebRequest.Dispose ();
			}
		}
		callBack.Invoke(downloadDic,isSuccess);
	}

	/// <summary>
	/// Chooses the disk path for a download by functionType; an unlisted type gives an empty
	/// string.
	/// </summary>
	private string getLocalPath(string functionType,string url,Dictionary<string, object> userInfoDic) {
		int materialId = 0;
		// materialID is read only for downloadTestureAsset2, so downLoadProductDtoAsset without
		// ProDto always falls back to ReturnChoosePath with an empty ID. Example: materialID "15",
		// no ProDto and a URL ending in "a.jpg" gives materialsPath("15", "a.jpg"); a non-numeric
		// ID leaves 0 and takes the fallback.
		if ( functionType == "downloadTestureAsset2" && userInfoDic.ContainsKey ("materialID")) {
			int.TryParse((userInfoDic ["materialID"] as string) ,out materialId);
		}
		string localUrlStr = null;
		Products productDto = null;
		ProductModels productModelsDto = null;
		switch (functionType) {
		case "downLoadProductDtoAsset":
		case "downloadTestureAsset2":
			productDto = userInfoDic ["ProDto"] as Products;
			if (productDto == null) {
				if (materialId > 0) {
					string fileName = Path.GetFileName (url);
					localUrlStr = ShareMethods.materialsPath (materialId+"",fileName);
				}else{
					localUrlStr = ShareMethods.ReturnChoosePath (url,"");
				}
			} else {
				localUrlStr = ShareMethods.ReturnChoosePath (url,productDto.ID);
			}
			break;
		case "DownloadGuiZaoNiSuCai":
			productDto = userInfoDic ["ProDto"] as Products;
			localUrlStr = userInfoDic["localURLStr"] as string;
			break;
		case "downloadLinMoTestureAsset":
			// The URL itself serves as the local path.
			localUrlStr = url;
			break;
		case "downloadModelAssetCallBackTo":
			productModelsDto = userInfoDic ["ProDto"] as ProductModels;
			localUrlStr = ShareMethods.ReturnChoosePath (url,productModelsDto.ID);
			break;
		case "downloadPanoramaAsset":
			string planID = userInfoDic ["FangAnID"] as string;
			localUrlStr = ShareMethods.ReturnPanoramaChoosePath (url, planID);
			break;
		case "downloadCustomTestureAsset2":
			localUrlStr = ShareMethods.ReturnChoosePath (url,"");
			// Takes the plain furniture path and swaps that one folder segment for CustomerImages.
			localUrlStr = localUrlStr.Replace ("/Furnitures/", "/CustomerImages/");
			break;
		default :
			localUrlStr = "";
			break;
		}
		return localUrlStr;
	}

	/// <summary>
	/// Runs up to tryCount attempts and stops at the first success; the caller reads the last
	/// attempt's outcome from downloadResult. A tryCount of zero makes no request and leaves Status
	/// at its default, Cancelled.
	/// </summary>
	IEnumerator _downloadWithTryCount(string url, int tryCount, int timeoutSeconds, ulong resourceSize, DownloadResult downloadResult)
	{
		for (int i = 0; i < tryCount; i++) {
			yield return _download_unityWebRequest(url,timeoutSeconds,resourceSize,downloadResult);
			if (downloadResult.Status == DownloadStatus.Successed) {
				break;
			}
			if ((i < tryCount - 1) && downloadResult.unityWebRequest != null) {
				downloadResult.unityWebRequest.Dispose ();
			}
		}
	}

	/// <summary>
	/// One attempt: builds the request URL, picks a handler, waits for the response and records the
	/// outcome in downloadResult.
	/// </summary>
	IEnumerator _download_unityWebRequest(string url,int timeoutSeconds, ulong resourceSize,DownloadResult downloadResult) {
		string checkUrl = "";
		if (url.ToLower ().StartsWith ("http://")||url.ToLower().StartsWith("https://")) {
			checkUrl = url;
		} else if (ShareMethods.curDeviceType==MyDeviceType.Windows) {
			checkUrl = "file://" + url;
			checkUrl = checkUrl.Replace ("\\","/");
		} else {
			checkUrl = url;
		}
		UnityWebRequest www = UnityWebRequest.Get(checkUrl);
		DownloadHandlerTexture texDl = null;
		// Image extensions get a readable DownloadHandlerTexture so AESFile can take the texture
		// directly; other files keep the default buffer handler.
		if (url.ToLower ().EndsWith (".jpg") || url.ToLower ().EndsWith (".jpeg") || url.ToLower ().EndsWith(".png")
			|| url.ToLower ().EndsWith(".bmp") || url.ToLower ().EndsWith (".tif") || url.ToLower ().EndsWith (".tga")
			|| url.ToLower ().EndsWith (".psd")) {
				texDl = new DownloadHandlerTexture (true);
				www.downloadHandler = texDl;
		}
		www.timeout = timeoutSeconds;
		yield return www.SendWebRequest();
		// ProtocolError covers HTTP error statuses, so a 404 fails here instead of reaching the
		// size check.
		if(www.result == UnityWebRequest.Result.ConnectionError || www.result == UnityWebRequest.Result.ProtocolError) {
			downloadResult.Status = DownloadStatus.Error;
			downloadResult.ErrorMessage = "Access URL error.URL=" + url + ",Error:" + www.error;
		} else {
			if(www.isDone) {
				// An expected size of zero skips the check. Example: expected 2048 but 2000 bytes
				// received gives RecourseSizeNOTMatch, and the loop tries again.
				if(www.downloadedBytes != resourceSize&&resourceSize!=0) {
					downloadResult.Status = DownloadStatus.RecourseSizeNOTMatch;
					downloadResult.ErrorMessage = "Access URL error.URL=" + url + " resourceSize error";
				} else {
					downloadResult.Status = DownloadStatus.Successed;
					// The request is stored only on success, and from here on the caller owns it.
					downloadResult.unityWebRequest = www;
					downloadResult.downloadHandlerTex = texDl;
					allDownloadByteLength += www.downloadedBytes;
				}
			} else {
				downloadResult.Status = DownloadStatus.Error;
				downloadResult.ErrorMessage = "Access URL error.URL=" + url + ",Error:" + www.error+" responseCode = "+www.responseCode;
			}
		}
	}


	/// <summary>
	/// Saves a button thumbnail using a path built from the UrlStr key and the product ID, not from
	/// the download URL; an existing file is kept. The request is disposed here, so nothing may
	/// read it from downloadResult afterwards.
	/// </summary>
	private void downLoadThreeDListImageEndSaveFile(UnityWebRequest _www,Dictionary<string, object> userInfoDic,Dictionary<string, object> downloadDic){
		ShareMethods.shareMethods.AddLogStrMessage ("downLoadThreeDListImageEndSaveFile");
		string keyUrl = userInfoDic ["UrlStr"] as string;
		Products productDto = userInfoDic ["ProDto"] as Products;
		string localUrlStr = ShareMethods.ReturnChoosePath (keyUrl,productDto.ID);
		string keyUrlStr = _www.url;
		FileInfo nextFile = new FileInfo (localUrlStr.Replace ("file://", ""));
		if (!nextFile.Exists) {
			ShareMethods.CreateAssetsFile (localUrlStr.Replace ("file://", ""), _www.downloadHandler.data, (int)_www.downloadedBytes);
		}
		_www.Dispose ();
		ShareMethods.shareMethods.AddLogStrMessage ("downLoadThreeDListImageEndSaveFile end");
	}

	/// <summary>
	/// Resamples source bilinearly into a new width x height texture; the new texture's GetPixels
	/// only sizes the array. incX reduces to 1/width, so at 512x512 the pixel at index 1000 samples
	/// u = 488/512 and v = 1/512.
	/// </summary>
	private Texture2D scaleTexture(Texture2D source,int width,int height,TextureFormat format)  
	{  
		Texture2D texture = new Texture2D(width,height,format,false);  
		Color[] pixelsA;  
		pixelsA = texture.GetPixels(0);  
		float incX = (1.0f / (float)source.width) * ((float)source.width / (float)width);  
		float incY = (1.0f / (float) source.height) * ((float)source.height / (float)height);  
		for(int itemp = 0; itemp < pixelsA.Length; itemp++)  
		{  
			pixelsA[itemp] = source.GetPixelBilinear(incX * ((float)itemp%width), incY * ((float)Mathf.Floor(itemp/width)));  
		}  
		texture.SetPixels(pixelsA,0);  
		texture.Apply();  
		return texture;  
	}  
}
