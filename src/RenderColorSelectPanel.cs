/*
 * Runs an HSV color picker made of a 260-unit square, a hue slider, and R, G, B and hex fields.
 * The position of Dot in the square gives saturation and value. Dot and slider edits go through
 * RefreshLocate and PanelRefresh, which rewrite the text fields. Typed edits go through
 * EndEditRefreshColor, which moves Dot and the slider instead. Both paths end by passing NowColor
 * to renderImageLightSaveColor.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class RenderColorSelectPanel : MonoBehaviour, IBeginDragHandler, IDragHandler, IPointerClickHandler
{
    public Image MoreColorTogImage;
    public InputField HEXinput, Rinput, Ginput, Binput;
    public Slider ColorScale;
    public Image ColorImage;
    public Material ColorMat;
    public Transform Dot;
    public RectTransform ColorRec;
    public Action<Color> renderImageLightSaveColor;
    private Color NowColor;
    /// <summary>
    /// s and v start at 1, and Start overwrites all three values from NowColor.
    /// </summary>
    private float s = 1, v = 1,h;
    private const int kHSVPickerSize = 120;
    private const int kHuePickerWidth = 16;

    // Use this for initialization
    public void Start()
    {
        RefreshLocate();

        // NowColor here is the color RefreshLocate just built from Dot and the slider; the call
        // writes h, s and v back from it.
        ColorPickController.CreateColorPanelTexture(NowColor, kHSVPickerSize,out h,out s,out v);

        SliderRefreshColor();

        ColorScale.onValueChanged.AddListener((a) =>
        {
            h = ColorScale.value;
            NowColor = ColorPickController.getPanelColor(h, s, v);
            SliderRefreshColor();
        });

        Rinput.onEndEdit.AddListener((a) =>
        {
            CheckRGB(Rinput);
            RGBColorEndEditRefresh();
        });
        Ginput.onEndEdit.AddListener((a) =>
        {
            CheckRGB(Ginput);
            RGBColorEndEditRefresh();
        });

        Binput.onEndEdit.AddListener((a) =>
        {
            CheckRGB(Binput);
            RGBColorEndEditRefresh();
        });

        // A missing "#" is added because TryParseHtmlString reads text without one as a color
        // name. An empty entry fails to parse and shows the toast.
        HEXinput.onEndEdit.AddListener((a) =>
        {
            Color newColor;
            string hex = HEXinput.text;

            if(!string.IsNullOrEmpty(hex) && !hex.StartsWith("#"))
            {
                hex = "#" + hex;
            }
            if (ColorUtility.TryParseHtmlString(hex, out newColor))
            {
                EndEditRefreshColor(newColor);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("HEX输入错误.请重新输入",0);
            }
        });
    }

    public void OnBeginDrag(PointerEventData eventData)
    {

    }

    public void OnDrag(PointerEventData eventData)
    {
        DotRefresh();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        DotRefresh();
    }

    public void RefreshLocate()
    {
        // Maps Dot from the -130..130 square to 0..1. For example, local (65, -65) gives s 0.75
        // and v 0.25.
        Vector3 tempHSV = (Dot.localPosition + new Vector3(130, 130, 0)) / 260;
        s = tempHSV.x;
        v = tempHSV.y;
        NowColor = ColorPickController.getPanelColor(ColorScale.value, s, v);

    }

    public void PanelRefresh()
    {
        MoreColorTogImage.color = NowColor;
        // Writes the channels rounded to whole numbers, so the later int.Parse accepts them.
        Rinput.text = Mathf.RoundToInt((NowColor.r) * 255).ToString();
        Ginput.text = Mathf.RoundToInt((NowColor.g) * 255).ToString();
        Binput.text = Mathf.RoundToInt((NowColor.b) * 255).ToString();
        HEXinput.text = "#" + ColorUtility.ToHtmlStringRGB(NowColor);
        SaveChange();
    }

    void SliderRefreshColor()
    {
        Color tempColor;
        ColorMat.mainTexture = ColorPickController.getSliderTextureAndColor(h, s, v, out tempColor);
        ColorImage.enabled = false;
        // Disabling and re-enabling ColorImage makes it refresh with the new material texture.
        ColorImage.enabled = true;
        PanelRefresh();
    }

    public void DotRefresh()
    {
        Vector2 localPos = new Vector2();
        //安装ugui的功能，让父参照系包裹着子画面的参照系
        RectTransformUtility.ScreenPointToLocalPointInRectangle(ColorRec, Input.mousePosition, null, out localPos);
        // Only points within ±130 in ColorRec's local space move Dot. The pointer is read from
        // Input.mousePosition with no camera.
        if (localPos.x <= 130 && localPos.x >= -130 && localPos.y <= 130 && localPos.y >= -130)
        {
            Dot.position = Input.mousePosition;
            RefreshLocate();
            PanelRefresh();
        }
    }

    void CheckRGB(InputField text)
    {
        int ValueInt = int.Parse(text.text);
        // Clamps to 0..255, so -5 becomes 0 and 300 becomes 255.
        text.text = (ValueInt > 0 ? (ValueInt < 255 ? ValueInt : 255) : 0).ToString();
    }

    void RGBColorEndEditRefresh()
    {
        Color newColor = new Color(int.Parse(Rinput.text) / 255.0f, int.Parse(Ginput.text) / 255.0f, int.Parse(Binput.text) / 255.0f);
        EndEditRefreshColor(newColor);
    }

    public void EndEditRefreshColor(Color color)
    {
        NowColor = color;
        ColorPickController.CreateColorPanelTexture(NowColor, kHSVPickerSize, out h, out s, out v);
        // When the hue changes, setting the slider fires onValueChanged, which rebuilds NowColor
        // from h, s and v and rewrites the fields. Dot is then placed using the reverse of
        // RefreshLocate's mapping.
        ColorScale.value = h;
        Vector3 tempHSV = new Vector3(s, v, 0);
        Dot.localPosition = tempHSV * 260 - new Vector3(130, 130, 0);
        SaveChange();

    }

    public void SaveChange()
    {
        if (renderImageLightSaveColor != null)
        {
            renderImageLightSaveColor(NowColor);
        }
    }


}
