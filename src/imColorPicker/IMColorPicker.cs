/*
 * Keeps a list of preset colors in a Unity asset and converts colors between HSV and RGB. HSVToRGB
 * splits hue into six sextants and builds the channels from value, saturation and the position
 * within the sextant. RGBToHSV picks the largest channel and hands the other two to
 * RGBToHSVHelper. Alpha is not used by either conversion, and HSVToRGB always returns alpha 1.
 */
using UnityEngine;
using System.Collections.Generic;

namespace imColorPicker
{
    public class IMColorPreset : ScriptableObject
    {
        /// <summary>
        /// Colors returns this same list, so edits made through it change the preset directly.
        /// </summary>
        [SerializeField]
        List<Color> colors;

        public List<Color> Colors
        {
            get { return colors; }
        }

        public void Save(Color color)
        {
            colors.Add(color);
        }

        /// <summary>
        /// An out-of-range index throws ArgumentOutOfRangeException.
        /// </summary>
        public void Remove(int index)
        {
            colors.RemoveAt(index);
        }
    }

    public class IMColorUtil
    {
        public static Color HSVToRGB(float H, float S, float V, bool hdr = false)
        {
            Color rgb = Color.white;
            // Gray and black return before the clamp below, so S 0 with V above 1 keeps that V.
            if (S == 0f)
            {
                rgb.r = V;
                rgb.g = V;
                rgb.b = V;
            }
            else if (V == 0f)
            {
                rgb.r = 0f;
                rgb.g = 0f;
                rgb.b = 0f;
            }
            else
            {
                rgb.r = 0f;
                rgb.g = 0f;
                rgb.b = 0f;
                float f = H * 6f;
                int sextant = (int)Mathf.Floor(f);
                float fraction = f - (float)sextant;
                float low = V * (1f - S);
                float falling = V * (1f - S * fraction);
                float rising = V * (1f - S * (1f - fraction));
                // The shift lets case 0 catch H just below 0 and case 7 catch H from 1 to 7/6,
                // wrapping like cases 6 and 1; any other H matches no case and gives black.
                // Example: H 0.5, S 1, V 1 gives sextant 3 and fraction 0, so case 4 yields (0, 1,
                // 1).
                switch (sextant + 1)
                {
                    case 0:
                        rgb.r = V;
                        rgb.g = low;
                        rgb.b = falling;
                        break;
                    case 1:
                        rgb.r = V;
                        rgb.g = rising;
                        rgb.b = low;
                        break;
                    case 2:
                        rgb.r = falling;
                        rgb.g = V;
                        rgb.b = low;
                        break;
                    case 3:
                        rgb.r = low;
                        rgb.g = V;
                        rgb.b = rising;
                        break;
                    case 4:
                        rgb.r = low;
                        rgb.g = falling;
                        rgb.b = V;
                        break;
                    case 5:
                        rgb.r = rising;
                        rgb.g = low;
                        rgb.b = V;
                        break;
                    case 6:
                        rgb.r = V;
                        rgb.g = low;
                        rgb.b = falling;
                        break;
                    case 7:
                        rgb.r = V;
                        rgb.g = rising;
                        rgb.b = low;
                        break;
                }

                if (!hdr)
                {
                    rgb.r = Mathf.Clamp(rgb.r, 0f, 1f);
                    rgb.g = Mathf.Clamp(rgb.g, 0f, 1f);
                    rgb.b = Mathf.Clamp(rgb.b, 0f, 1f);
                }
            }
            return rgb;
        }

        /// <summary>
        /// Blue wins only when it is strictly largest; ties go to green, then red. Example: (1, 0,
        /// 0.5) takes the red path with colorone 0 and colortwo 0.5, giving S 1 and H -0.5/6, which
        /// wraps to about 0.917.
        /// </summary>
        public static void RGBToHSV(Color color, out float H, out float S, out float V)
        {
            if (color.b > color.g && color.b > color.r)
            {
                RGBToHSVHelper(4f, color.b, color.r, color.g, out H, out S, out V);
            }
            else
            {
                if (color.g > color.r)
                {
                    RGBToHSVHelper(2f, color.g, color.b, color.r, out H, out S, out V);
                }
                else
                {
                    RGBToHSVHelper(0f, color.r, color.g, color.b, out H, out S, out V);
                }
            }
        }

        /// <summary>
        /// V is the dominant channel and chroma is its gap to the smaller of the other two; offsets
        /// 0, 2 and 4 put red, green and blue at 0, 1/3 and 2/3 after dividing by 6. Zero chroma
        /// only occurs on the red path with all channels equal, giving S 0 and H 0.
        /// </summary>
        private static void RGBToHSVHelper(float offset, float dominantcolor, float colorone, float colortwo, out float H, out float S, out float V)
        {
            V = dominantcolor;
            if (V != 0f)
            {
                float minComponent;
                if (colorone > colortwo)
                {
                    minComponent = colortwo;
                }
                else
                {
                    minComponent = colorone;
                }
                float chroma = V - minComponent;
                if (chroma != 0f)
                {
                    S = chroma / V;
                    H = offset + (colorone - colortwo) / chroma;
                }
                else
                {
                    S = 0f;
                    H = offset + (colorone - colortwo);
                }
                H /= 6f;
                if (H < 0f)
                {
                    H += 1f;
                }
            }
            else
            {
                S = 0f;
                H = 0f;
            }
        }
    }
}
