/*
 * Shows a render image at full size. The ViewFullImage overloads show a passed thumbnail at once
 * and/or download the image through GetRenderImage, keeping the mask up until something is shown.
 * Only textures downloaded here are destroyed, when replaced or on Close. Download saves
 * loadTexture on Windows only. Share builds a QR code for imageURL only after an overload that set
 * a render type.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
///   PC个人版加载素材的效果图
/// </summary>
public class LoadSolutionImagePanel : UIView
{
    public Button clostBtn;
    public Button downLoadBtn;
    public Button shareBtn;
    public RawImage image;
    public GameObject mask;

    /// <summary>
    /// The texture currently shown, whether a caller's thumbnail or a download; this is what the
    /// download button saves.
    /// </summary>
    Texture2D loadTexture;

    /// <summary>
    /// The texture this panel created itself; thumbnails passed in are never destroyed here.
    /// </summary>
    Texture2D downloadedTexture;

    public string imageURL;

    /// <summary>
    /// 0或者1时为解决方案，不需要保存。2，3，4就是保存到导入方案,不需要添加
    /// </summary>
    int renderType = -1;

    public override void Init()
    {
        clostBtn.onClick.AddListener(() => {
            Close();
        });
        downLoadBtn.onClick.AddListener(() => {

            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                SelectPicturePanel.Instance.SaveProject(loadTexture);
                return;
            }

            AlertGlobalTipPanel.Instance.ShowTipsMessgae("改功能暂时不能使用", 2.5f);
        });


        shareBtn.onClick.AddListener(() => {
            // −1 means no render type was given, so sharing is off.
            if (renderType <= -1)
            {
                return;
            }

            if (!string.IsNullOrEmpty(imageURL))
            {
                QrCodeManger.Instance.InitializeQC(imageURL, "");
            }
        });

        mask.SetActive(false);
    }

    public void ViewFullImage(Texture2D smallTexture)
    {
        image.texture = smallTexture;
        loadTexture = smallTexture;
    }

    public void ViewFullImage(string imageUrl, string roomGuid, string solutionGuid, string imageGuid, int renderType, Texture2D smallTexture = null)
    {
        mask.SetActive(true);

        if (smallTexture != null)
        {
            image.texture = smallTexture;
            loadTexture = smallTexture;
            mask.SetActive(false);
        }
        else
        {
            // A thumbnail suppresses the download in this overload; StartCoroutine needs an active
            // GameObject, hence the check.
            if (!string.IsNullOrEmpty(imageUrl) && gameObject.activeSelf)
            {
                StartCoroutine(GetRenderImage(imageUrl));
            }
        }
        imageURL = imageUrl;
        this.renderType = renderType;
    }

    /**
       * 查看渲染图
       * @param bigUrl 大图URL（非必输）
       * @param smallTexture 缩略图纹理（非必输）
       **/
    public void ViewFullImage(string bigUrl, Texture2D smallTexture)
    {
        mask.SetActive(true);

        if (smallTexture != null)
        {
            image.texture = smallTexture;
            loadTexture = smallTexture;
            mask.SetActive(false);
        }

        // This overload carries no render type, so sharing stays off for this view.
        if (!string.IsNullOrEmpty(bigUrl) && gameObject.activeSelf)
        {
            // Unlike the overload above, this one downloads even when a thumbnail was given, and
            // the download replaces it once it arrives.
            StartCoroutine(GetRenderImage(bigUrl));
        }
        imageURL = bigUrl;
        renderType = -1;
    }

    IEnumerator GetRenderImage(string str)
    {
        WWW www = new WWW(str);
        yield return www;
        // On error nothing changes, so the mask stays up unless a thumbnail already cleared it.
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            Texture2D tex = www.texture;
            if (downloadedTexture != null)
            {
                // Releases the previous download before replacing it, so only one downloaded
                // texture is held at a time.
                Destroy(downloadedTexture);
            }
            downloadedTexture = tex;
            image.texture = tex;
            loadTexture = tex;
            mask.SetActive(false);
        }
    }

    public override void Open()
    {
        base.Open();
    }

    public override void Close()
    {
        base.Close();
        // Stops a pending download so it cannot repopulate the image after the fields below are
        // reset.
        StopAllCoroutines();
        if (downloadedTexture != null)
        {
            Destroy(downloadedTexture);
            downloadedTexture = null;
        }
        loadTexture = null;
        image.texture = null;
        imageURL = null;
        renderType = -1;

        mask.SetActive(false);
    }

}
