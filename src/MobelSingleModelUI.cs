/*
 * Shows a single product model in a small viewer. OpenProduct reads the product ID from
 * PlayerPrefs, then gets product data either from the local database (offline iPad) or from the
 * product details service, whose success callback stores the result locally before starting the
 * asset download. When the download reports back, CreateProductGobj copies the loaded object,
 * applies textures, parents it under the scene's single-product node and fits the camera to it,
 * keeping the copy in curDisplayGObj. The cancel button runs the reverse in closeClearAssect, and
 * displayMyView stays true from OpenProduct until that teardown ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class MobelSingleModelUI : MonoBehaviour
{
    public Button CancelBtn;
    public Text TitleText;
    public GameObject LoadingImage;
    public Text AlertText;
    public GameObject AlertBG;
    
    public SingleProductCamCtl singleProductCamCtl;

    GameObject curDisplayGObj;
    /// <summary>
    /// Set true at the very start of OpenProduct, even when the ID check fails, and cleared only as
    /// the last step of closeClearAssect.
    /// </summary>
    public bool displayMyView = false;
    void Start()
    {
        CancelBtn.onClick.AddListener(delegate ()
        {
            CloseMyView();
        });
    }

    //提供接口 小屏版模型浏览 打开选中的模型
    public void OpenProduct()
    {
        displayMyView = true;
        AlertBG.SetActive(false);

        // The caller must store the ID under this key before calling; an empty value or "0" shows
        // an alert and returns before the loading image or camera are turned on.
        var displayID = PlayerPrefs.GetString("MobileDisplaySingleModelID");
        if (string.IsNullOrEmpty(displayID)|| displayID == "0")
        {
            AlertText.text = "模型ID为0,无法加载,请重新尝试";
            AlertBG.SetActive(true);
            return;
        }
        LoadingImage.SetActive(true);
        // The viewer camera is switched on here and switched off again near the end of
        // closeClearAssect.
        singleProductCamCtl.gameObject.GetComponent<Camera>().enabled = true;
        
        var nIds = new List<string> {displayID};
        // On an iPad without internet, the product is read from the local database and the service
        // call is skipped.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad && !ZFTools.IsConnectInternet())
        {
            var product = PCDatabase.pcDatabase.fnGetProducts(displayID);

            TitleText.text = product.Name;
            
            // Index 0 and a new GUID are passed along, and downloadAssetEnd is called when the
            // download finishes.
            DownloadManage.downloadManage.downLoadProductDtoAsset(product, 0, downloadAssetEnd, null, Guid.NewGuid().ToString());
            return;
        }
        // The service takes a list, so the single ID is wrapped in a one-element list.
        UnityToService.unityToService.GetProductDetailsService(nIds,ZFTools.GetCustomerID() , GetProductDetailsServiceSuccessCallback, GetProductDetailsServiceFailCallback);
    }

    /// <summary>
    /// Parses the service reply. On a failed operation it hides the loader and shows an alert; on
    /// success it downloads only when the first product's first model has a U3DFileUrl.
    /// </summary>
    private void GetProductDetailsServiceSuccessCallback(string str, string userInfoStr = "")
    {
        var productList = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
        if (productList.IsOperationSuccess)
        {
            List<ServiceResponseProductModelData> models = null;
            if (productList.Result.Products != null && productList.Result.Products.Count > 0)
            {
                // Products are written to the local database first, so that fnGetProducts below
                // can read the first one back by its ID as a Products object.
                PCDatabase.pcDatabase.insertProductByServiceResponseDatas(productList.Result.Products, false);
                models = productList.Result.Products[0].Models;
            }
            if (models != null && models.Count > 0 && !string.IsNullOrEmpty(models[0].U3DFileUrl))
            {
                var product = PCDatabase.pcDatabase.fnGetProducts(productList.Result.Products[0].ID.ToString());

                TitleText.text = product.Name;
                DownloadManage.downloadManage.downLoadProductDtoAsset(product, 0, downloadAssetEnd, null, Guid.NewGuid().ToString());
            }
        }
        else
        {
            LoadingImage.SetActive(false);
            AlertText.text = "模型数据加载失败,请重新尝试";
            AlertBG.SetActive(true);
            
        }
    }

    /// <summary>
    /// Whatever the error flag says, the coroutine is started with the product alone and a null
    /// GUID.
    /// </summary>
    void downloadAssetEnd(Products proDto, RoomProductDto roomProDto, bool isError, String waitingGUID)
    {
        StartCoroutine(CreateProductGobj(proDto, null));
    }

    /// <summary>
    /// The model is built only when the first model's U3DFileUrl is a key in loaderObjectDic, which
    /// the download step is expected to fill; otherwise the loader is simply hidden.
    /// </summary>
    private IEnumerator CreateProductGobj(Products proDto, String waitingGUID)
    {
        LoadingImage.SetActive(false);
        if (proDto != null)
        {
            string u3dFile = null;
            if (proDto != null && proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                u3dFile = proDto.ModelList[0].U3DFileUrl;
            }
            if (u3dFile != null && ShareMethods.shareMethods.loaderObjectDic.ContainsKey(u3dFile))
            {
                // Instantiate copies the cached loaded object, so the cached original stays as it
                // is for later use.
                var furniture = Instantiate(ShareMethods.shareMethods.loaderObjectDic[u3dFile]) as GameObject;
                // Kept so that closeClearAssect can destroy exactly this copy.
                curDisplayGObj = furniture;
                if (furniture != null)
                {
                    ShareMethods.setModeTag(furniture);
                    ShareMethods.ModificationObjCollider(furniture, proDto.isMiniVersion);

                    //贴图
                    if (proDto.isMiniVersion)
                    {
                        // Mini versions take their textures at once from the already loaded
                        // texture dictionary, while full versions load theirs in a separate
                        // coroutine that runs on its own.
                        SetMiniVersion3DProTexture(furniture, proDto);
                    }
                    else
                    {
                        // 注意，这行代码别删
                        StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(furniture, proDto));
                    }


                    furniture.transform.parent = DrawRoomScript.drawRoomScript.singleProductModelGObj.transform;
                    furniture.transform.localPosition = new Vector3(0,0,0);
                    // Placed at the parent's origin and turned 180 degrees about Y.
                    furniture.transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));

                    //查找到画幅节点，调整摄像机的画幅位置
                    var SFurnitureFlag = furniture.transform.GetChild(0).Find("Furniture_XNT");
                    if (SFurnitureFlag != null)
                    {
                        // The frame node is hidden, but its BoxCollider size still drives CamMove;
                        // the coroutine waits for the camera move only while this viewer object is
                        // active.
                        SFurnitureFlag.gameObject.SetActive(false);
                        
                        var collider = SFurnitureFlag.GetComponent<BoxCollider>();
                        if (collider != null&&gameObject!=null&&gameObject.activeSelf)
                        {
                             yield return singleProductCamCtl.CamMove(collider.size);
                        }
                    }

                    // On iPad, the button image is also fetched and the model's load status is
                    // marked complete.
                    if (ShareMethods.curDeviceType == MyDeviceType.iPad)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(proDto.ButtonImageUrl, proDto);
                        CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                    }
                }
            }

            yield return 0;
        }

        yield return 0;
    }

    // 小版本配置纹理
    void SetMiniVersion3DProTexture(GameObject furniture, Products cProduct)
    {
        if(furniture == null || cProduct == null)
        {
            return;
        }

        //贴图
        if (cProduct.ModelList != null && cProduct.ModelList.Count > 0)
        {
           
            foreach (Renderer child in furniture.GetComponentsInChildren<Renderer>())
            {
    
                if (child.transform != null && child.transform.name.ToLower().Contains("_xnt")) 
                {
                    continue;
                }
                if (child.transform != null && child.transform.parent != null && child.transform.parent.name == "GetMeshPar")
                {

                    continue;
                }

    
                // 替换贴图文件
                foreach (var amt in child.materials)
                {
                    // Glass materials are left untouched, both shader and colour.
                    if (amt.shader == Shader.Find("Custom/Glass")) continue;

                    // Saved before the shader swap and written back at the end of the loop, so the
                    // material keeps its original render queue.
                    int queueIndex = amt.renderQueue;

                    // Partly transparent colours move to the alpha shader with their alpha copied
                    // to _Alpha; everything else gets Standard with a fixed metallic of 0.3 and
                    // smoothness of 0.2.
                    if (amt.HasProperty("_Color") && amt.color.a < 1)
                    {
                        amt.shader = Shader.Find("Custom/RotateUVs_Alpha");
                        amt.SetFloat("_Alpha", amt.color.a);
                    }
                    else
                    {
                        amt.shader = Shader.Find("Standard");
                        amt.SetFloat("_Metallic", 0.3f);
                        amt.SetFloat("_Glossiness", 0.2f);
                    }


                    // Unity names material instances like "Wood (Instance)", so the text before
                    // the first space gives "Wood"; a name that itself contains a space is cut at
                    // that space.
                    string materialName = amt.name.Split(' ')[0];

                    var materialCorrespond = false;
                    foreach (var modelMaterial in cProduct.ModelList[0].ModelMaterialList)
                    {
                        if (materialName == modelMaterial.Name)
                        {
                            // The texture is cleared first, so a matched material with no cached
                            // texture ends up showing only a colour.
                            amt.mainTexture = null;
                            materialCorrespond = true;
                            bool isSetTex=false;

                            foreach (var modelMakeUp in cProduct.ModelList[0].ModelMakeUPList)
                            {
                                var id = modelMakeUp.ID;
                                // Makeup entries are linked to the material by comparing their ID
                                // with the material's ModelTextureID as a string.
                                if (id == modelMaterial.ModelTextureID.ToString())
                                {
                                    if (!string.IsNullOrEmpty(modelMakeUp.ImageU3DUrl) &&
                                        ShareMethods.shareMethods.textureAssetDic.ContainsKey(
                                            modelMakeUp.ImageU3DUrl))
                                    {

                                        amt.mainTexture =
                                            (Texture)ShareMethods.shareMethods.textureAssetDic[
                                                modelMakeUp.ImageU3DUrl];
                                        isSetTex = true;
                                    }

                                    if (!isSetTex)
                                    {
                                        if (!string.IsNullOrEmpty(modelMaterial.RGBAColor))
                                        {
                                            // RGBAColor is read as "R,G,B" in the range 0 to 255,
                                            // so "255,128,0" gives (1, 0.502, 0). Any other number
                                            // of parts leaves white, and a part that
                                            // float.TryParse cannot read becomes 0.
                                            float R = 255, G = 255, B = 255;
                                            var rgbaColors = modelMaterial.RGBAColor.Split(',');
                                            if (rgbaColors.Length == 3)
                                            {
                                                float.TryParse(rgbaColors[0], out R);
                                                float.TryParse(rgbaColors[1], out G);
                                                float.TryParse(rgbaColors[2], out B);
                                            }

                                            amt.color = new Color(R / 255.0f, G / 255.0f, B / 255.0f);
                                        }
                                    }
                                    else
                                    {
                                        // With a texture set, the colour goes to white so the
                                        // texture isn't tinted.
                                        amt.color = Color.white;
                                    }
                                

                                    break;
                                }
                            }
                                
                            // 如果是使用纹理，就不设置Color
                            if (isSetTex) break;
                            
                            // Reached only when no texture was set. The material's colour is
                            // applied again here, even when the makeup branch already did so,
                            // before leaving the material loop.
                            var RGBAColor = modelMaterial.RGBAColor;
                            if (!string.IsNullOrEmpty(RGBAColor))
                            {
                                float R = 255, G = 255, B = 255;
                                var rgbaColors = RGBAColor.Split(',');
                                if (rgbaColors.Length == 3)
                                {
                                    float.TryParse(rgbaColors[0], out R);
                                    float.TryParse(rgbaColors[1], out G);
                                    float.TryParse(rgbaColors[2], out B);
                                }

                                amt.color = new Color(R / 255.0f, G / 255.0f, B / 255.0f);
                            }

                            break;
                        }
                    }

                    if (!materialCorrespond)
                    {
                        // Fallback for unmatched names: the first makeup whose image URL contains
                        // the material name supplies the texture. The material whose
                        // ModelTextureID equals that makeup's ID supplies a new name and colour;
                        // an empty colour string stops without setting a colour.
                        var isSetTex = false;
                        foreach (var modelMakeUp in cProduct.ModelList[0].ModelMakeUPList)
                        {
                            if (!string.IsNullOrEmpty(modelMakeUp.ImageU3DUrl) && modelMakeUp.ImageU3DUrl.Contains(materialName))
                            {
                                if (!string.IsNullOrEmpty(modelMakeUp.ImageU3DUrl) &&
                                    ShareMethods.shareMethods.textureAssetDic.ContainsKey(modelMakeUp.ImageU3DUrl))
                                {
                                    amt.mainTexture =
                                        (Texture)ShareMethods.shareMethods.textureAssetDic[
                                            modelMakeUp.ImageU3DUrl];
                                    isSetTex = true;
                                }

                                foreach (var modelMaterial in cProduct.ModelList[0].ModelMaterialList)
                                {
                                    if (modelMakeUp.ID == modelMaterial.ModelTextureID.ToString())
                                    {
                                        
                       
                                        amt.name = modelMaterial.Name;
                                        float R = 255, G = 255, B = 255;
                                        if (string.IsNullOrEmpty(modelMaterial.RGBAColor)) break;
                                        var rgbaColors = modelMaterial.RGBAColor.Split(',');
                                        if (rgbaColors.Length == 3)
                                        {
                                            float.TryParse(rgbaColors[0], out R);
                                            float.TryParse(rgbaColors[1], out G);
                                            float.TryParse(rgbaColors[2], out B);
                                        }

                                        amt.color = new Color(R / 255.0f, G / 255.0f, B / 255.0f);
                                        break;
                                    }

                                }

                                break;
                            }
                        }

                        // With no texture, the colour is reset to white, replacing any colour the
                        // fallback set above.
                        if (!isSetTex)
                        {
                            float R = 255, G = 255, B = 255;
                            amt.color = new Color(R / 255.0f, G / 255.0f, B / 255.0f);
                        }
                    }

                    amt.renderQueue = queueIndex;
                }




            }
        }
    }

    void GetProductDetailsServiceFailCallback(string str, string userInfoStr = "")
    {
        // Failure path of the service call: hides the loader and shows a retry alert.
        LoadingImage.SetActive(false);
        AlertText.text = "获取模型数据失败,请重新尝试";
        AlertBG.SetActive(true);
    }

    //小版本 模型查看界面关闭
    void CloseMyView()
    {
        StartCoroutine(closeClearAssect());
    }

    /// <summary>
    /// Teardown runs in this order: texts and alert are cleared, and the camera returns to its
    /// start while the model is still there. The model is then destroyed, and a frame passes so
    /// Resources.UnloadUnusedAssets can treat its assets as unused. A garbage collection and a
    /// short pause follow, then the camera is turned off, the flag cleared, and the room script
    /// told to close the view.
    /// </summary>
    IEnumerator closeClearAssect()
    {

        AlertText.text = "";
        AlertBG.SetActive(false);
        TitleText.text = "";

        yield return singleProductCamCtl.CamMoveInitPos();
        
        DestroyImmediate(curDisplayGObj);
        curDisplayGObj = null;

        yield return new WaitForEndOfFrame();
        Resources.UnloadUnusedAssets();
        yield return new WaitForEndOfFrame();
        GC.Collect();
        
        yield return new WaitForSeconds(0.1f);

        singleProductCamCtl.gameObject.GetComponent<Camera>().enabled = false;
        yield return new WaitForEndOfFrame();
        displayMyView = false;
        //关闭
        DrawRoomScript.drawRoomScript.closeSingleProductModel();
    }
}
