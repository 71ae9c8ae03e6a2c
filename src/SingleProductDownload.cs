/*
 * Fetches an encrypted product model or texture with UnityWebRequest, decrypts it with AES using
 * shareMathD.key_3D, and loads it as an AssetBundle. A model is instantiated under TargetTransform
 * and passed to Set3DModel, which points the ProductShow3DPanel camera controller at it. For
 * mini-version products, Set3DModel also starts SetMiniVersion3DProTexture, which reassigns the
 * shader, texture and colour of each material and calls the download routine again with a target
 * material to fetch textures. Textures from bundles are cached by URL, and started coroutines are
 * recorded so that Close can stop them and release the model. Start must run first, because the
 * decryption key comes from shareMathD.
 */
using LantaviaUnityShare;
using DilitechUnityShare;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class SingleProductDownload : MonoBehaviour
{
    /// <summary>
    /// Created in Start. Its key_3D decrypts both models and textures, so downloads depend on Start
    /// having run.
    /// </summary>
    [HideInInspector]
    public MathD shareMathD;
    /// <summary>
    /// Coroutines started by this class are recorded here so that Close can stop them.
    /// </summary>
    private List<Coroutine> downloadCorutines = new List<Coroutine>();
    /// <summary>
    /// Maps a URL to a texture. Only AESFile fills it; textures loaded through
    /// DownloadHandlerTexture are not cached.
    /// </summary>
    private Dictionary<string, Texture2D> textureDic = new Dictionary<string, Texture2D>();
    public Transform TargetTransform;
    /// <summary>
    /// The model instantiated most recently; Close destroys it.
    /// </summary>
    GameObject _3DGObj;

    public void Start()
    {
        shareMathD = new MathD();
        shareMathD.startMathD();
    }

    /// <summary>
    /// A null material means the data is a model bundle, and id is used to look up the product. A
    /// non-null material receives the downloaded texture.
    /// </summary>
    public IEnumerator _download_unityWebRequest(string url, int timeoutSeconds, int id = 0, Material material = null)
    {
        // If this component is destroyed, inactive or disabled, it waits one frame and does
        // nothing else.
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf || !this.enabled)
        {
            yield return null;
        }
        else
        {
            string _url = "";
            if (url.ToLower().StartsWith("http://") ||
                url.ToLower().StartsWith("https://"))
            {
                _url = url;
            }
            else if (ShareMethods.curDeviceType == MyDeviceType.Windows)
            {
                _url = "file://" + url;
                _url = _url.Replace("\\", "/");
            }

            UnityWebRequest www = UnityWebRequest.Get(_url);

            //贴图下载需要设置http下载handle，不然unity网络请求下载后获取贴图会报GetNativeTexturePtr 错误（虽然无所谓）
            DownloadHandlerTexture texDl = null;

            //如果url指向贴图就要使用贴图下载handle
            if (url.ToLower().EndsWith(".jpg") || url.ToLower().EndsWith(".jpeg") || url.ToLower().EndsWith(".png") ||
            url.ToLower().EndsWith(".bmp") || url.ToLower().EndsWith(".tif") || url.ToLower().EndsWith(".tga") || url.ToLower().EndsWith(".psd"))
            {
                texDl = new DownloadHandlerTexture(true);
                www.downloadHandler = texDl;
            }

            www.timeout = timeoutSeconds;
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.ConnectionError && www.result != UnityWebRequest.Result.ProtocolError && www.isDone)
            {
                if (material != null)
                {
                    // A plain image goes straight onto the material without being cached.
                    if (texDl != null)
                    {
                        material.mainTexture = texDl.texture;
                    }
                    else
                    {
                        // Decryption runs through Loom.RunAsync, and AESFile is started through
                        // Loom.QueueOnMainThread, so this coroutine ends before the texture is
                        // applied. A caller yielding on it resumes without waiting for AESFile.
                        byte[] encryptedData = www.downloadHandler.data;

                        Loom.RunAsync(() =>
                        {
                            byte[] decryptedData = null;
                            decryptedData = AESEncryption.AESDecrypt(encryptedData, shareMathD.key_3D);
                            Loom.QueueOnMainThread(() =>
                            {
                                // AESFile starts only if decryption returned data and this object
                                // is still active.
                                if (decryptedData != null && this.gameObject != null && this.gameObject.activeSelf)
                                {
                                    downloadCorutines.Add(StartCoroutine(AESFile(url, material, decryptedData)));
                                }
                            });
                        });
                    }
                }
                else
                {
                    // For a model, decryption runs inline in the coroutine.
                    byte[] encryptedData = www.downloadHandler.data;
                    byte[] decryptedData = null;
                    decryptedData = AESEncryption.AESDecrypt(encryptedData, shareMathD.key_3D);
                    if (decryptedData != null)
                    {
                        AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(decryptedData);
                        yield return request;
                        // Any exception while instantiating or in Set3DModel is swallowed, which
                        // leaves no model and no error. Set3DModel's GetChild(0) is covered by
                        // this as well.
                        try
                        {
                            var ab = request.assetBundle;
                            _3DGObj = Instantiate(ab.mainAsset as GameObject, TargetTransform);
                            if (_3DGObj != null)
                            {
                                Set3DModel(id, _3DGObj);
                            }

                            // Unload(false) frees the bundle but keeps the instance and the assets
                            // already loaded from it.
                            ab.Unload(false);
                            ab = null;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads decrypted bytes as a bundle whose main asset is a texture, puts it on the material,
    /// and caches it under the first URL it was loaded from.
    /// </summary>
    private IEnumerator AESFile(string url, Material material, byte[] decryptedData)
    {
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf || !this.enabled)
        {
            yield return null;
        }
        AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(decryptedData);
        yield return request;
        try
        {
            var ab = request.assetBundle;
            Texture2D tex = ab.mainAsset as Texture2D;
            material.mainTexture = tex;
            if (!textureDic.ContainsKey(url))
            {
                textureDic.Add(url, tex);
            }
            ab.Unload(false);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Looks for Furniture_XNT under the model's first child and hides it. The size of its
    /// BoxCollider drives CamMove framing. The rest of the method sets the camera target, hides the
    /// loading image and resets the model's placement whether or not that child exists.
    /// </summary>
    private void Set3DModel(int id, GameObject _3DGObj)
    {

        Transform model = _3DGObj.transform.GetChild(0).Find("Furniture_XNT");
        if (null != model)
        {
            model.gameObject.SetActive(false);
            BoxCollider boxCollider = null;
            boxCollider = model.GetComponent<BoxCollider>();
            if (null != boxCollider)
            {
                if (this.gameObject != null && this.gameObject.activeSelf)
                {
                    downloadCorutines.Add(StartCoroutine(UIManger.Instance.OpenPanel<ProductShow3DPanel>().CamCtl.CamMove(boxCollider.size)));
                }
            }
        }
        UIManger.Instance.OpenPanel<ProductShow3DPanel>().CamCtl.rotTarget = _3DGObj.transform;
        UIManger.Instance.OpenPanel<ProductShow3DPanel>().LoadingImage.SetActive(false);
        _3DGObj.transform.localPosition = Vector3.zero;
        _3DGObj.transform.localRotation = new Quaternion(0, 180, 0, 1);

        // Only products flagged isMiniVersion get their materials reworked.
        Products product = PCDatabase.pcDatabase.fnGetProducts(id.ToString(), null, null);
        if (product != null && product.isMiniVersion)
        {
            if (this.gameObject != null && this.gameObject.activeSelf)
            {
                downloadCorutines.Add(StartCoroutine(SetMiniVersion3DProTexture(_3DGObj, product)));
            }
        }
    }

    /// <summary>
    /// Goes through each renderer whose name lacks "_xnt" and each of its materials, using only
    /// ModelList[0]. A material is matched by name to a catalogue material, and that entry's
    /// texture ID leads to a makeup entry with an image URL. If no name matches, a makeup URL that
    /// contains the material name is used instead. Each download is awaited before the next
    /// material.
    /// </summary>
    public IEnumerator SetMiniVersion3DProTexture(GameObject furniture, Products cProduct)
    {
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf || !this.enabled)
        {
            yield return null;
        }
        if (furniture == null || cProduct == null)
        {
            yield break;
        }
        if (cProduct.ModelList != null && cProduct.ModelList.Count > 0)
        {
            Renderer[] _renderers = furniture.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < _renderers.Length; i++)
            {
                Renderer _renderer = _renderers[i];
                if (_renderer.transform == null || !_renderer.transform.name.ToLower().Contains("_xnt"))
                {
                    {
                        //修改材质Shader
                        foreach (Material mat in _renderer.materials)
                        {
                            // Saved before the shader swap and written back at the end, because
                            // assigning a shader can change the material's queue.
                            int RenderQueue = mat.renderQueue;
                            // Materials with colour alpha below 1 get the alpha shader, with
                            // _Alpha taken from that alpha. All others get Standard with metallic
                            // 0.3 and glossiness 0.2.
                            if (mat.HasProperty("_Color") && mat.color.a < 1)
                            {
                                mat.shader = Shader.Find("Custom/RotateUVs_Alpha");
                                mat.SetFloat("_Alpha", mat.color.a);
                            }
                            else
                            {
                                mat.shader = Shader.Find("Standard");
                                mat.SetFloat("_Metallic", 0.3f);
                                mat.SetFloat("_Glossiness", 0.2f);
                            }
                            // Keeps the text before the first space, so "Oak (Instance)" becomes
                            // "Oak".
                            string matName = mat.name.Split(new char[] { ' ' })[0];
                            bool matNameIsSure = false;
                            foreach (ProductMaterial _proMat in cProduct.ModelList[0].ModelMaterialList)
                            {
                                if (matName == _proMat.Name)
                                {
                                    // The old texture is cleared, so a matched material with no
                                    // image ends up untextured.
                                    mat.mainTexture = null;
                                    matNameIsSure = true;

                                    bool textureIsSure = false;
                                    foreach (ProductModelTextures _productModelTextureRow in cProduct.ModelList[0].ModelMakeUPList)
                                    {
                                        if (_productModelTextureRow.ID == _proMat.ModelTextureID.ToString())
                                        {
                                            if (!String.IsNullOrEmpty(_productModelTextureRow.ImageU3DUrl))
                                            {
                                                // A cached URL is reused; otherwise the texture is
                                                // downloaded with a 30 s timeout.
                                                if (textureDic.ContainsKey(_productModelTextureRow.ImageU3DUrl))
                                                {
                                                    mat.mainTexture = textureDic[_productModelTextureRow.ImageU3DUrl];
                                                }
                                                else
                                                {
                                                    yield return _download_unityWebRequest(_productModelTextureRow.ImageU3DUrl, 30, 0, mat);
                                                }
                                                textureIsSure = true;
                                            }

                                            if (textureIsSure == false)
                                            {
                                                if (!String.IsNullOrEmpty(_proMat.RGBAColor))
                                                {
                                                    // RGBAColor is read as "r,g,b" in the range 0–255,
                                                    // so "255,128,0" becomes (1, 0.502, 0). Any other
                                                    // number of parts leaves white, and a part that
                                                    // fails to parse becomes 0.
                                                    float _r = 255;
                                                    float _g = 255;
                                                    float _b = 255;
                                                    string[] _results = _proMat.RGBAColor.Split(new char[] { ',' });
                                                    if (_results.Length == 3)
                                                    {
                                                        float.TryParse(_results[0], out _r);
                                                        float.TryParse(_results[1], out _g);
                                                        float.TryParse(_results[2], out _b);
                                                    }
                                                    mat.color = new Color(_r / 255, _g / 255, _b / 255);
                                                }
                                            }
                                            else
                                            {
                                                // With a texture, the colour is white so the tint
                                                // leaves the image unchanged.
                                                mat.color = Color.white;
                                            }
                                            break;
                                        }
                                    }
                                    // Also covers a name match where no makeup entry had this
                                    // texture ID.
                                    if (textureIsSure == false)
                                    {
                                        if (!String.IsNullOrEmpty(_proMat.RGBAColor))
                                        {
                                            float _r = 255;
                                            float _g = 255;
                                            float _b = 255;
                                            string[] _results = _proMat.RGBAColor.Split(new char[] { ',' });
                                            if (_results.Length == 3)
                                            {
                                                float.TryParse(_results[0], out _r);
                                                float.TryParse(_results[1], out _g);
                                                float.TryParse(_results[2], out _b);
                                            }
                                            mat.color = new Color(_r / 255, _g / 255, _b / 255);
                                        }
                                    }
                                    break;
                                }
                            }
                            if (!matNameIsSure)
                            {
                                bool makeupMatIsSure = false;
                                foreach (ProductModelTextures _proTex in cProduct.ModelList[0].ModelMakeUPList)
                                {
                                    // Fallback match on a URL substring. For example, matName
                                    // "Oak" matches any image URL that contains "Oak", and the
                                    // first such entry wins.
                                    if (!String.IsNullOrEmpty(_proTex.ImageU3DUrl) && _proTex.ImageU3DUrl.Contains(matName))
                                    {
                                        if (!String.IsNullOrEmpty(_proTex.ImageU3DUrl))
                                        {
                                            if (textureDic.ContainsKey(_proTex.ImageU3DUrl))
                                            {
                                                mat.mainTexture = textureDic[_proTex.ImageU3DUrl];
                                            }
                                            else
                                            {
                                                yield return _download_unityWebRequest(_proTex.ImageU3DUrl, 30, 0, mat);
                                            }
                                            makeupMatIsSure = true;
                                        }
                                        foreach (ProductMaterial _proMat in cProduct.ModelList[0].ModelMaterialList)
                                        {
                                            if (_proTex.ID == _proMat.ModelTextureID.ToString())
                                            {
                                                // The material takes the catalogue name, and its
                                                // colour is set only when RGBAColor is non-empty.
                                                mat.name = _proMat.Name;
                                                float _r = 255;
                                                float _g = 255;
                                                float _b = 255;
                                                if (string.IsNullOrEmpty(_proMat.RGBAColor))
                                                {
                                                    break;
                                                }
                                                string[] _results = _proMat.RGBAColor.Split(new char[] { ',' });
                                                if (_results.Length == 3)
                                                {
                                                    float.TryParse(_results[0], out _r);
                                                    float.TryParse(_results[1], out _g);
                                                    float.TryParse(_results[2], out _b);
                                                }
                                                mat.color = new Color(_r / 255, _g / 255, _b / 255);
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                }
                                // If no makeup URL contains the material name, the material is
                                // tinted white.
                                if (!makeupMatIsSure)
                                {
                                    float _r = 255;
                                    float _g = 255;
                                    float _b = 255;
                                    mat.color = new Color(_r / 255, _g / 255, _b / 255);
                                }
                            }
                            mat.renderQueue = RenderQueue;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops the recorded coroutines and empties the list and the texture cache. It then destroys
    /// the current model, unloads unused assets and forces a garbage collection.
    /// </summary>
    public void Close()
    {
        foreach (Coroutine coroutine in downloadCorutines)
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
        }
        downloadCorutines.Clear();
        textureDic.Clear();
        if (_3DGObj != null)
        {
            Destroy(_3DGObj);
        }
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
