/*
 * 3D preview of a single product. OpenShow3D sets the title and opens the panel when a title is
 * given, then shows the loading image and requests the product's details. DetailsCallBack stores
 * the product in the local database and starts downloading its first model. Close stops any
 * download, moves the camera back, unloads unused assets and plays the closing animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ProductShow3DPanel : UIView{
    public Transform TargetTransform;
    public Button CancelBtn;
    public Text TitleText;
    public GameObject LoadingImage;
    public GameObject CameraImage;
    public SingleProductDownload download;
    public SingleProductCamCtl CamCtl;
    /// <summary>
    /// Kept so Close can stop a model download that is still running.
    /// </summary>
    private Coroutine downloadCoroutine;

    public override void Init()
    {
        CancelBtn.onClick.AddListener(delegate(){
            Close();
        });
        


    }

    
    /// <summary>
    /// With an empty title the panel is not opened, but the request is still sent; DetailsCallBack
    /// drops the answer while the panel is inactive.
    /// </summary>
    public void OpenShow3D(string title,string BrandName, int id)
    {
        if (!string.IsNullOrEmpty(title))
        {
            if (!string.IsNullOrEmpty(BrandName))
                TitleText.text = string.Format("[{0}]", BrandName);
            else
                TitleText.text = string.Empty;
            // Appends to the brand prefix set above, which is empty when there is no BrandName.
            TitleText.text += title;
            Open();
            CamCtl.gameObject.SetActive(true);
            // The camera image appears after 0.35 seconds.
            StartCoroutine(waitOpen());
        }
        LoadingImage.SetActive(true);
        var uids = new List<string>();
        uids.Add(id.ToString());
        PCController.pcController.GetProductDetailController(uids,DetailsCallBack);
        
    }
    private IEnumerator waitOpen()
    {
        //等一会在显示相机按钮，否则会看到相机从原来位置移动过来
        yield return new WaitForSeconds(0.35f);
        CameraImage.SetActive(true);
    }

    private void DetailsCallBack(bool isSuceess, GetProductDetailsResponseData data)
    {
        if (this == null || gameObject == null || !gameObject.activeSelf)
            return;

        // Only a response with exactly one product is used.
        if (isSuceess && data != null && data.Result != null && data.Result.Products != null && data.Result.Products.Count == 1)
        {
            var model = data.Result.Products[0].Models;

            if(model != null)
            {
                // The product is stored whenever its model list is non-null; the download starts
                // only when the first model has a U3D URL.
                PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false); 
                //下载模型
                if(model.Count > 0 && !string.IsNullOrEmpty(model[0].U3DFileUrl))
                    downloadCoroutine = StartCoroutine(download._download_unityWebRequest(model[0].U3DFileUrl,30,data.Result.Products[0].ID, null));
            }
        }
    }
    public override void Close()
    {
        // The download and camera reset run only while the panel is active; the cleanup below runs
        // on every Close.
        if (this != null && gameObject != null && gameObject.activeSelf)
        {
            download.Close();
            StartCoroutine(CamCtl.CamMoveInitPos());
            if (downloadCoroutine != null)
            {
                StopCoroutine(downloadCoroutine);
                downloadCoroutine = null;
            }
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        LoadingImage.SetActive(false);
        CameraImage.SetActive(false);
        CamCtl.gameObject.SetActive(false);
        transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }
}
