/*
 * A lazily created panel that survives scene loads and shows a QR code for a share URL. Instance
 * loads a prefab from Resources on first access and wires its close and download buttons.
 * InitializeQC rejects URLs that do not start with http, encodes the URL into a 256x256 texture
 * with ZXing, shows it as a sprite and picks a title. The download button captures the on-screen
 * area of BG at the end of a frame and passes it to SelectPicturePanel for saving. The other
 * methods generate a QR texture of any size, paste one texture over another, and read an image
 * address from a web page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using ZXing;

using System;
using WWW = UnityEngine.WWW;

public class QrCodeManger : MonoBehaviour
{

    private static QrCodeManger instance;

    public Image image;
    public Text TitleText;
    public Transform BG;
    public Button closeBtn;
    public Button downLoadBtn;
    public static QrCodeManger Instance
    {
        get
        {
            if (instance == null)
            {

                // Created from the prefab only while no instance exists; DontDestroyOnLoad then
                // keeps it across scene loads.
                instance = Instantiate(Resources.Load<GameObject>("PC/3D/QrCodeManger")).GetComponent<QrCodeManger>();
                instance.Initialize();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }
    void Initialize()
    {
        closeBtn.onClick.AddListener(() =>
        {
            // Closes through the panel's animation component and drops the sprite so no stale code
            // image remains for the next InitializeQC.
            GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
            image.sprite = null;
        });//工具显示与隐藏
        downLoadBtn.onClick.AddListener(() =>
        {
            StartCoroutine(MixTexture());
        });
    }

    //混合图片与二维码
    public IEnumerator MixTexture()
    {
        RectTransform bgRect = BG.GetComponent<RectTransform>();
        if (bgRect != null)
        {
            // Texture size follows BG's rect size, truncated to whole pixels.
            Texture2D screenShot = new Texture2D((int)bgRect.rect.width, (int)bgRect.rect.height, TextureFormat.RGB24, true);
            // ReadPixels reads the rendered frame, hence the wait for end of frame before
            // capturing.
            yield return new WaitForEndOfFrame();

            //获取BG 左下角相对屏幕位置
            float x = bgRect.localPosition.x + (Screen.width - bgRect.rect.width) / 2;
            // Treats BG's local position as an offset from the screen centre: on a 1920x1080
            // screen a 600x400 BG at local (0,0) starts at x = 660, y = 340.
            float y = bgRect.localPosition.y + (Screen.height - bgRect.rect.height) / 2;

            screenShot.ReadPixels(new Rect(x, y, bgRect.rect.width, bgRect.rect.height), 0, 0, true);
            screenShot.Apply();
            SelectPicturePanel.Instance.SaveProject(screenShot);
        }
    }

    //通过text生成QR 二维码
    public void InitializeQC(string url, string Text = "")
    {
        // Case-insensitive prefix check; a URL without an http prefix only shows a tip and leaves
        // the panel as it was.
        if (string.IsNullOrEmpty(url) || !url.ToLower().StartsWith("http"))
        {
            ZFTools.AlertTips("当前分享图片暂无网络路径，请保存后分享", 3f);
            return;
        }
        gameObject.SetActive(true);
        Texture2D tex = QcTex(url);
        if (tex != null)
        {
            image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
        if (!string.IsNullOrEmpty(Text))
        {
            TitleText.text = Text;

        }
        else if (ZFTools.IsCurrentScene(1))
        {
            // In scene 1 the title falls back to the current program's name; in other scenes it is
            // a fixed default.
            TitleText.text = ShareMethods.currentProgramData.name;
        }
        else
        {
            TitleText.text = "示例家居-装修设计很简单";
        }


    }

    //Text 生成QR码
    private Texture2D QcTex(string url)
    {
        Texture2D texture = new Texture2D(256, 256, TextureFormat.RGBA32, false);
        // Encode is given the texture's own width and height so the returned pixel array fills it.
        Color32[] c = Encode(url, texture.width, texture.height);
        texture.SetPixels32(c); texture.Apply();
        return texture;
    }

    Color32[] Encode(string textForEncoding, int width, int height)
    {
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new ZXing.QrCode.QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        return writer.Write(textForEncoding);
    }
    //混合图片与二维码
    public Texture2D MixImagAndQRCode(Texture2D tex_base, Texture2D tex_code)
    {
        Texture2D text_mix = Instantiate(tex_base);
        // Places the code at the top-right corner of the base: for a 512x512 base and a 128x128
        // code both fractions are 0.75, so code pixels land at 384..511 on each axis.
        Vector2 vec_offset = new Vector2((float)(tex_base.width - tex_code.width) / tex_base.width, (float)(tex_base.height - tex_code.height) / tex_base.height);
        for (int i = 0; i < tex_code.width; i++)
        {
            for (int j = 0; j < tex_code.height; j++)
            {
                float base_i = (vec_offset.x * tex_base.width + i);
                float base_j = (vec_offset.y * tex_base.height + j);
                Color ncolor = text_mix.GetPixel((int)base_i, (int)base_j);
                Color ocolor = tex_code.GetPixel(i, j);
                // Code pixels overwrite the copy with no blending; the base texture stays
                // untouched because Instantiate made a copy.
                text_mix.SetPixel((int)base_i, (int)base_j, ocolor);
            }
        }
        text_mix.Apply();

        return text_mix;
    }
    #region 生成二维码

    /// <summary>
    /// 创建二维码image
    /// </summary>
    /// <param name="content"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    public static Texture2D GenerateQRImageFreeSize(string content, int width, int height)
    {
        ZXing.MultiFormatWriter writer = new ZXing.MultiFormatWriter();
        Dictionary<ZXing.EncodeHintType, object> hints = new Dictionary<ZXing.EncodeHintType, object>();
        //设置UTF-8, 防止中文乱码
        hints.Add(EncodeHintType.CHARACTER_SET, "UTF-8");

        //设置二维码四周白色区域的大小
        hints.Add(ZXing.EncodeHintType.MARGIN, 1);

        //设置二维码的容错性 --L默认/M(15%)
        hints.Add(ZXing.EncodeHintType.ERROR_CORRECTION, ZXing.QrCode.Internal.ErrorCorrectionLevel.M);

        // The texture below is sized from the matrix's reported width and height, not from the
        // requested ones.
        ZXing.Common.BitMatrix bitMatrix = writer.encode(content, ZXing.BarcodeFormat.QR_CODE, width, height, hints);

        int bitMatrixWidth = bitMatrix.Width;
        int bitMatrixHeight = bitMatrix.Height;

        print(string.Format("w={0},h={1}", bitMatrixWidth, bitMatrixHeight));

        Texture2D texture = new Texture2D(bitMatrixWidth, bitMatrixHeight);

        // Each bitMatrix[x, y] is written to pixel (y, x): set bits become black and all others
        // white.
        for (int x = 0; x < bitMatrixHeight; x++)
        {
            for (int y = 0; y < bitMatrixWidth; y++)
            {
                if (bitMatrix[x, y] == true)
                {
                    texture.SetPixel(y, x, Color.black);
                    continue;
                }
                texture.SetPixel(y, x, Color.white);
            }
        }

        texture.Apply();
        return texture;
    }
    #endregion

    #region  第三方接口生成
    /// <summary>
    /// 第三方api 生成二维码
    /// </summary>
    const string cliQr = "https://cli.im/api/qrcode/code?text={0}&mhid=YOUR_MHID";

    IEnumerator CliQrCode(string url)
    {
        string qrUrl = string.Format(cliQr, url);
        WWW www = new WWW(qrUrl);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            // Starts 12 characters after the first "<img src=" in the response and cuts at the
            // next double quote to get the image address.
            string rel = www.text.Substring(www.text.IndexOf("<img src=") + 12, www.text.Length - (www.text.IndexOf("<img src=") + 12));
            string relUrl = rel.Substring(0, rel.IndexOf("\""));

        }

    }

    #endregion
}
