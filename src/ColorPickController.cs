using imColorPicker;
using UnityEngine;

public class ColorPickController {
    private static Texture2D sliderTexture;
    private static Texture2D panelTexture;
    private static int panelSize;

    /// <summary>
    /// 产生color滑动器的texture
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    public static Texture2D CreateColorSliderTexture(int width, int height) {
        sliderTexture = CreateHueTexture(width, height);
        return sliderTexture;
    }

    /// <summary>
    /// Rebuilds the saturation/value panel for hue sliderNum at the size stored by
    /// CreateColorPanelTexture; if that was never called the size is 0.
    /// </summary>
    public static Texture2D getSliderTextureAndColor(float sliderNum, float x, float y, out Color c) {
        c = IMColorUtil.HSVToRGB(sliderNum, x, y, false); //返回滑动数值完整的颜色
        panelTexture = null;
        panelTexture = CreateSVTexture(c, sliderNum, panelSize); //转变聚焦框图
        return panelTexture;
    }

    public static Texture2D CreateColorPanelTexture(Color c, int size, out float h, out float x, out float y) {
        // Stored so getSliderTextureAndColor can rebuild the panel later at the same size.
        panelSize = size;
        h = 0;
        x = 0;
        y = 0;
        IMColorUtil.RGBToHSV(c, out h, out x, out y);
        panelTexture = CreateSVTexture(c, size);
        return panelTexture;
    }

    public static Color getPanelColor(float sliderNum, float x, float y) {
        return IMColorUtil.HSVToRGB(sliderNum, x, y, false);
    }

    private static Texture2D CreateSVTexture(Color c, int size) {
        Texture2D b = new Texture2D(size, size);
        UpdateSVTexture(c, b);
        return b;
    }

    private static Texture2D CreateSVTexture(Color c, float curH, int size) {
        Texture2D b = new Texture2D(size, size);
        UpdateSVTexture(c, curH, b);
        return b;
    }

    private static void UpdateSVTexture(Color c, Texture2D tex) {
        float h, s, v;
        IMColorUtil.RGBToHSV(c, out h, out s, out v);
        // The texture is assumed square; only the width is read for both axes.
        int width = tex.width;

        //loop through s and v, values between 0 and 1 are applied to S and V
        for (int i = 0; i < width; i++) {
            // Rows carry value and columns carry saturation, each i / width in [0, 1); for width 4
            // that is 0, 0.25, 0.5, 0.75, so 1 is never reached.
            float svi = (1f * i) / width;

            for (int j = 0; j < width; j++) {
                float svj = (1f * j) / width;

                Color col = IMColorUtil.HSVToRGB(h, svj, svi, false);
                tex.SetPixel(j, i, col);
            }
        }

        tex.Apply();
    }

    private static void UpdateSVTexture(Color c, float curH, Texture2D tex) {
        float h, s, v;
        IMColorUtil.RGBToHSV(c, out h, out s, out v);
        int width = tex.width;

        //loop through s and v, values between 0 and 1 are applied to S and V
        for (int i = 0; i < width; i++) {
            float svi = (1f * i) / width;

            for (int j = 0; j < width; j++) {
                float svj = (1f * j) / width;

                // Uses the hue passed in rather than one taken from c, so greys, whose hue comes
                // out 0, still show the hue picked on the slider.
                Color col = IMColorUtil.HSVToRGB(curH, svj, svi, false);
                tex.SetPixel(j, i, col);
            }
        }

        tex.Apply();
    }

    private static Texture2D CreateHueTexture(int width, int height) {
        Texture2D tex = new Texture2D(width, height);
        //loop from 0 to the texture height
        for (int i = 0; i < height; i++) {
            //i translated into a float between 0 and 1 called hue
            float hue = (1f * i) / height;

            //get the color from HSV, with sat and val set to max
            Color col = IMColorUtil.HSVToRGB(hue, 1f, 1f, false);

            //loop through the width of the texture
            for (int j = 0; j < width; j++) {
                tex.SetPixel(j, i, col);
            }
            //this means ultimately, the whole x axis has the same color
            //the y axis covers all hues over the texture height
        }

        tex.Apply();
        return tex;
    }
}
