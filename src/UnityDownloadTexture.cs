/*
 * Downloads images by URL, with at most five downloads running at once, and caches each finished
 * texture by URL. DownloadTextureByURL answers at once from the cache or queues a request
 * dictionary. While fewer than five are loading, FixedUpdate moves the head of the queue into the
 * loading list and starts downloadByURL for it. That coroutine fetches with WWW under a 30-second
 * timeout, caches the texture and calls the requester. It also answers and removes queued requests
 * for the same URL, then frees its slot. On failure or timeout callbacks get isError true and a
 * null texture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnityDownloadTexture : MonoBehaviour
{
    [HideInInspector]
    public static UnityDownloadTexture unityDownloadTexture;


    void Awake()
    {
        // Each Awake overwrites the static reference, so it points to the last instance to wake.
        unityDownloadTexture = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    #region 控制并发下载
    /// <summary>
    /// Entries stay until clearTextureByURL or clearAllTexture removes them.
    /// </summary>
    Dictionary<string, Texture2D> downloadedTexture = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Each request is a dictionary with the keys URLStr, MyCallBack and TextureGObj, read back by
    /// those exact strings in downloadByURL.
    /// </summary>
    List<Dictionary<string, object>> waitingLoadList = new List<Dictionary<string, object>>();
    List<Dictionary<string, object>> loadingList = new List<Dictionary<string, object>>();
    /// <summary>
    /// Cap on concurrent downloads; FixedUpdate starts at most one new download per physics step,
    /// so filling all five slots takes five steps.
    /// </summary>
    int maxLoadingNum = 5;
    void FixedUpdate()
    {
        if (waitingLoadList.Count > 0 && loadingList.Count < maxLoadingNum)
        {
            try
            {
                Dictionary<string, object> waitingLoad = waitingLoadList[0];
                if (waitingLoad != null)
                    loadingList.Add(waitingLoad);
                // A null head entry is dropped without taking a slot.
                waitingLoadList.RemoveAt(0);
                if (waitingLoad != null)
                    StartCoroutine(downloadByURL(waitingLoad));
            }
            catch (System.Exception)
            {

            }
        }
    }

    IEnumerator downloadByURL(Dictionary<string, object> downloadDic)
    {
        string url = downloadDic["URLStr"] as string;

        downloadTextureByURLCallback urlCallBack = downloadDic["MyCallBack"] as downloadTextureByURLCallback;
        GameObject textureGObj = downloadDic["TextureGObj"] as GameObject;
        // When the URL or callback is missing, nothing is called back, but the entry is still
        // removed from loadingList at the end.
        if (url != null && urlCallBack != null)
        {


            bool isCallback = false;
            // A URL cached after this request was queued is served without downloading again.
            if (downloadedTexture.ContainsKey(url))
            {
                isCallback = true;
            }
            else
            {
                WWW www = new WWW(url);

                // 设置超时检测参数
                System.DateTime startTime = System.DateTime.Now;
                int timeoutMilliseconds = 30000; // 30秒超时


                bool hasTimeoutCancellation = false;

                // Polls once per frame until the request is done or 30 000 ms have passed since it
                // started.
                while (!www.isDone)
                {

                    // 超时检测：如果当前时间与开始时间差已经超出设定时间, 则进入超时处理
                    if ((System.DateTime.Now - startTime).TotalMilliseconds >= timeoutMilliseconds)
                    {
                        // 取消WWW加载动作
                        hasTimeoutCancellation = true;
                        // Disposing cancels the request; the timeout branch below reports it as an
                        // error.
                        www.Dispose();
                        break;
                    }

                    // 等待下一帧  
                    yield return null;
                }


                if (!hasTimeoutCancellation)
                {
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        try { urlCallBack(url, true, null, textureGObj); } catch (System.Exception e) { Debug.LogException(e); }
                        www.Dispose();
                    }
                    else
                    {
                        Texture2D tex = www.texture;
                        // Another coroutine for the same URL may have stored a texture first; the
                        // earlier one is kept and is what the callbacks receive.
                        if (!downloadedTexture.ContainsKey(url))
                        {
                            downloadedTexture.Add(url, tex);
                        }

                        //图片下载完成,回调
                        isCallback = true;


                        www.Dispose();
                    }
                }
                else
                {
                    try { urlCallBack(url, true, null, textureGObj); } catch (System.Exception e) { Debug.LogException(e); }
                }
            }

            if (isCallback)
            {
                // Every callback is wrapped so a throwing requester is logged and neither stops
                // the loop nor skips the slot release below.
                try { urlCallBack(url, false, downloadedTexture[url], textureGObj); } catch (System.Exception e) { Debug.LogException(e); }
                //该图片的 检查回调函数
                for (int a = waitingLoadList.Count - 1; a >= 0; a--)
                {
                    // The loop walks the queue backwards so RemoveAt(a) cannot shift entries still
                    // to be visited; matching requests are answered from the cache and never
                    // downloaded.
                    Dictionary<string, object> anotherWaiting = waitingLoadList[a];
                    string anotherWaitingURL = anotherWaiting["URLStr"] as string;
                    downloadTextureByURLCallback anotherWaitingCallback = anotherWaiting["MyCallBack"] as downloadTextureByURLCallback;
                    GameObject anotherWaitingTextureGObj = anotherWaiting["TextureGObj"] as GameObject;

                    if (anotherWaitingURL == url)
                    {
                        try { anotherWaitingCallback(anotherWaitingURL, false, downloadedTexture[anotherWaitingURL], anotherWaitingTextureGObj); } catch (System.Exception e) { Debug.LogException(e); }
                        waitingLoadList.RemoveAt(a);
                    }
                }
            }
        }
        // Frees the slot after success, error and timeout alike, letting FixedUpdate start the
        // next queued request.
        loadingList.Remove(downloadDic);
    }


    #endregion

    /// <summary>
    /// 清空下载的图片
    /// </summary>
    public void clearAllTexture()
    {

        // Nulls each entry and clears the map before UnloadUnusedAssets, so textures no longer
        // referenced elsewhere can be freed.
        foreach (string key in new List<string>(downloadedTexture.Keys))
        {
            downloadedTexture[key] = null;
        }
        downloadedTexture.Clear();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 清空下载的图片
    /// </summary>
    public void clearTextureByURL(string url)
    {

        // Only the cache entry goes; textures already handed to callbacks stay with their holders.
        if (downloadedTexture.ContainsKey(url))
        {
            downloadedTexture[url] = null;
            downloadedTexture.Remove(url);
        }
    }



    /// <summary>
    /// 图片加载回调
    /// </summary>
    public delegate void downloadTextureByURLCallback(string url, bool isError, Texture2D tex, GameObject textureGObj);

    /// <summary>
    /// 下载图片
    /// </summary>
    /// <param name="downloadUrl"></param>
    /// <param name="mCallBack"></param>
    public void DownloadTextureByURL(string downloadUrl, GameObject textureGObj, downloadTextureByURLCallback mCallBack)
    {

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("URLStr", downloadUrl);
        dic.Add("MyCallBack", mCallBack);
        dic.Add("TextureGObj", textureGObj);
        // A cached URL is answered synchronously, before this call returns, and the dictionary
        // built above is discarded.
        if (downloadedTexture.ContainsKey(downloadUrl))
        {
            mCallBack(downloadUrl, false, downloadedTexture[downloadUrl], textureGObj);
            return;
        }

        // Queued even if the same URL is already loading; such duplicates still waiting are
        // answered from the cache once that download succeeds.
        waitingLoadList.Add(dic);
    }
}
