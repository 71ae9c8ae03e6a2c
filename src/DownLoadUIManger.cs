using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 下载图片，以UI的形式显示
/// </summary>
public class DownLoadUIManger : MonoBehaviour
{
    public delegate void LoadCallBack(Texture2D texture);
    public LoadCallBack loadCallBack;


    #region 属性
    /// <summary>
    /// Path built by the ClientMenuPath property. The folder is created on demand by
    /// ClientMenuCreatePath.
    /// </summary>
    const string exterion = "/ClientMenu";
    /// <summary>
    /// 本地缓存地址路径
    /// </summary>
    public string ClientMenuPath
    {
        get
        {
            return Application.persistentDataPath + "/App/ClientMenu";
        }
    }

    private static DownLoadUIManger instance;
    public static DownLoadUIManger Instance
    {
        get
        {
            if (instance == null)
            {
                // The singleton is created on a fresh GameObject, so it needs no scene setup and
                // can host the download coroutines.
                GameObject go = new GameObject("DownLoadUIManger");
                instance = go.AddComponent<DownLoadUIManger>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }
    #endregion

    #region 公共方法

    /// <summary>
    /// 监测下载URL,image如果为空代表下载到本地，否则显示,productID家具的ID，如果是发送给服务器用，如果是插入本地数据库,传入空值
    /// </summary>
    /// <param name="url">URL地址</param>
    /// <param name="image">图片控件</param>
    public void DownLoadTexture(string url, Image image, string productID = "", bool isBigShow = false, GameObject BigShowLoading = null)
    {
        #region 判断当前是不是开始场景，不是就不进行下载图片
        // Outside scene 1 the call returns silently, and the image keeps whatever sprite it had.
        if (!ZFTools.IsCurrentScene(1))
            return;
        #endregion
        // Very short URLs are rejected. For example, "a.png" (5 characters) passes, but "x.jp" (4)
        // is dropped.
        if (string.IsNullOrEmpty(url) || url.Length < 5)
            return;

        #region 本地家具获取图标不通过网络请求获取
        if (string.IsNullOrEmpty(productID))
        {
            var cachePath = ClientMenuCreatePath;//本地缓存地址
            // Only the last path segment is used, so "a/b/chair.png" and "c/chair.png" share the
            // same cache entry "chair.png".
            string fileName = Path.GetFileName(url);
            FileInfo info = new FileInfo(cachePath + fileName);
            if (info.Exists)//本地缓存存在
            {
                // A null image means the call only fills the cache.
                if (image != null)
                {
                    image.sprite = DisplaySprite(cachePath + fileName);
                }
                if (BigShowLoading != null)
                {
                    BigShowLoading.SetActive(false);
                }
            }
            else
            {
                // On a cache miss the coroutine downloads the file, writes it to this same folder
                // and then sets the sprite.
                StartCoroutine(LoadTexture(url,productID,image,isBigShow,BigShowLoading));
            }

        }
        #endregion
        #region 产品详情界面调用 
        else if (isContain(url, productID))
        {
            // The path is recomputed here even though isContain already built it. Both calls go
            // through localUrl, so the lookup and the later read agree.
            var localURL = localUrl(url, productID);
            localURL = localURL.Replace("file://", "");
            if (image != null)
            {
                image.sprite = DisplaySprite(localURL);
            }
            // Non-enlarged previews are centred at 135x135. LoadTexture applies the same layout,
            // so cached and freshly downloaded images look alike.
            if (isBigShow == false && image != null)
            {
                image.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                image.GetComponent<RectTransform>().sizeDelta = new Vector2(135, 135);
            }
            if (BigShowLoading != null)
            {
                BigShowLoading.SetActive(false);
            }
        }
        #endregion
        else
            StartCoroutine(LoadTexture(url,productID,image,isBigShow,BigShowLoading));
    }
    #endregion

    #region 私有方法
    /// <summary>
    /// 将纹理照射到UI上，显示出来
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    Sprite DisplaySprite(string url)
    {
        Sprite sprite = null;
        // Returns null when the file is missing, and callers then assign that null sprite. Sprites
        // span the whole texture with a centred pivot.
        Texture2D texture = ReadTexture(url);
        if (texture != null)
        {//如果纹理获取成功，直接将精灵照射到image上面显示到settingform面板上面
            sprite = Sprite.Create(
                   texture,
                    new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            return null;
        }
        return sprite;
    }
    /// <summary>
    /// 读取Texture2D文件
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    Texture2D ReadTexture(string url)
    {
        if (!File.Exists(url))
        {
            return null;
        }
        // Reads the entire file into memory before decoding.
        FileStream stream = new FileStream(url, FileMode.Open);
        stream.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[stream.Length];
        stream.Read(bytes, 0, bytes.Length);
        stream.Close();
        stream.Dispose();
        // The 2x2 size is only a placeholder. LoadImage resizes the texture to the decoded image's
        // dimensions.
        Texture2D tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);  //初始化一个空的纹理
        tex.LoadImage(bytes);   //加载数据到纹理中
        tex.Apply();
        return tex;
    }

    /// <summary>
    /// 保存图片
    /// </summary>
    /// <param name="texture"></param>
    /// <param name="url"></param>
    void SaveImage(Texture2D texture, string url)
    {
         byte[] newByte =texture.EncodeToPNG();
         ZFTools.FileWrite(url, newByte);
    }
    #endregion

    #region 下载
 
    /// <summary>
    /// 下载图片,如果字段有ID代表下载的是产品详情界面的，如果没有则为其他
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    IEnumerator LoadTexture(string url, string productID, Image image, bool isBigShow = false, GameObject BigShowLoading = null)
    {
        WWW www = new WWW(url);
        yield return www;
        // On a download error nothing is written or assigned, and BigShowLoading stays active.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            if (string.IsNullOrEmpty(productID))
            {
                string fileName = Path.GetFileName(url);
                //  在本地缓存文件夹之下创建一个和url中存在属性相同的名称
                ZFTools.FileWrite((ClientMenuCreatePath + fileName).Replace("/", "\\"), www.bytes);//将用户购买的产品图片保存在本地
                // The texture is decoded from the downloaded bytes in memory instead of being read
                // back from the file just written.
                Texture2D texture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
                texture.LoadImage(www.bytes);
                texture.Apply();
                if (image != null)
                {
                    image.sprite = Sprite.Create(
                         texture,
                          new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                }
            }
            else
            {
                //产品详情界面调用
                #region 本地文件
                string localUrl = ShareMethods.ReturnChoosePath(url, productID);

                // The bytes are stored at the same stripped path that isContain checks, so the
                // next request for this URL and product is served from disk.
                ShareMethods.CreateAssetsFile(localUrl.Replace(@"file://", ""), www.bytes, www.bytes.Length);
                #endregion
                Texture2D texture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
                texture.LoadImage(www.bytes);
                texture.Apply();
                if (image != null)
                {
                    image.sprite = Sprite.Create(
                       texture,
                        new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

                    // Enlarged views keep their own layout; only the small preview is resized.
                    if (isBigShow == false)
                    {
                        image.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                        image.GetComponent<RectTransform>().sizeDelta = new Vector2(135, 135);
                    }
                }
            }
            if (BigShowLoading != null)
            {
                BigShowLoading.SetActive(false);
            }
        }
    }
   
    /// <summary>
    /// Single source of the product cache path, shared by isContain, DownLoadTexture and nothing
    /// else in this class.
    /// </summary>
    public string localUrl(string url, string productID)
    {
        return ShareMethods.ReturnChoosePath(url, productID);
    }
    bool isContain(string url, string id)
    {
        FileInfo info = new FileInfo(localUrl(url, id).Replace("file://", ""));
        return info.Exists;
    }
    #endregion

    #region 私有属性
    /// <summary>
    /// 本地缓存地址
    /// </summary>
    string ClientMenuCreatePath
    {
        get
        {
            // Creates the cache folder before first use. The trailing slash lets callers append a
            // bare file name.
            if (!Directory.Exists(ClientMenuPath))
            {
                Directory.CreateDirectory(ClientMenuPath);
            }
            return ClientMenuPath + "/";
        }
    }
    /// <summary>
    /// 待下载
    /// </summary>
    List<string> wiatLoading = new List<string>();
    /// <summary>
    /// 下载中
    /// </summary>
    List<string> loading = new List<string>();
    #endregion
}
