using UnityEngine;
using System.Collections.Generic;

namespace imColorPicker
{
    /// <summary>
    /// Colors returns the serialized list itself, so any edit made through it changes the preset.
    /// Save appends without checking for duplicates, and Remove throws for an index outside the
    /// list.
    /// </summary>
    public class IMColorPreset : ScriptableObject
    {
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

        public void Remove(int index)
        {
            colors.RemoveAt(index);
        }
    }

    public class IMColorUtil
    {
        /// <summary>
        /// H, S and V run from 0 to 1, and H is scaled by 6 to pick a sextant. Example: H 0.5, S 1,
        /// V 1 gives f 3, case 4, cyan (0, 1, 1). Alpha stays 1 from Color.white.
        /// </summary>
        public static Color HSVToRGB(float H, float S, float V, bool hdr = false)
        {
            Color white = Color.white;
            // Greys skip clamping, so a V above 1 passes through even when hdr is false.
            if (S == 0f)
            {
                white.r = V;
                white.g = V;
                white.b = V;
            }
            else if (V == 0f)
            {
                white.r = 0f;
                white.g = 0f;
                white.b = 0f;
            }
            else
            {
                white.r = 0f;
                white.g = 0f;
                white.b = 0f;
                float f = H * 6f;
                int num = (int)Mathf.Floor(f);
                float num2 = f - (float)num;
                float num3 = V * (1f - S);
                float num4 = V * (1f - S * num2);
                float num5 = V * (1f - S * (1f - num2));
                // Shifted by one so that an H just below 0 (case 0), or from 1 up to 7/6 (cases 6
                // and 7), wraps onto the red sextants. Any H further out leaves black.
                switch (num + 1)
                {
                    case 0:
                        white.r = V;
                        white.g = num3;
                        white.b = num4;
                        break;
                    case 1:
                        white.r = V;
                        white.g = num5;
                        white.b = num3;
                        break;
                    case 2:
                        white.r = num4;
                        white.g = V;
                        white.b = num3;
                        break;
                    case 3:
                        white.r = num3;
                        white.g = V;
                        white.b = num5;
                        break;
                    case 4:
                        white.r = num3;
                        white.g = num4;
                        white.b = V;
                        break;
                    case 5:
                        white.r = num5;
                        white.g = num3;
                        white.b = V;
                        break;
                    case 6:
                        white.r = V;
                        white.g = num3;
                        white.b = num4;
                        break;
                    case 7:
                        white.r = V;
                        white.g = num5;
                        white.b = num3;
                        break;
                }

                if (!hdr)
                {
                    white.r = Mathf.Clamp(white.r, 0f, 1f);
                    white.g = Mathf.Clamp(white.g, 0f, 1f);
                    white.b = Mathf.Clamp(white.b, 0f, 1f);
                }
            }
            return white;
        }

        public static void RGBToHSV(Color color, out float H, out float S, out float V)
        {
            // Blue wins only when strictly largest, and green only when it beats red; ties fall to
            // green or red. A grey therefore takes the red branch and gets H 0.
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
        /// offset picks the sextant (0 red, 2 green, 4 blue), and colorone minus colortwo sets the
        /// direction within it. Example: (1, 0.5, 0) gives V 1, S 1, H 0.5/6 ≈ 0.083. A negative H
        /// is wrapped by adding 1.
        /// </summary>
        private static void RGBToHSVHelper(float offset, float dominantcolor, float colorone, float colortwo, out float H, out float S, out float V)
        {
            V = dominantcolor;
            if (V != 0f)
            {
                float num;
                if (colorone > colortwo)
                {
                    num = colortwo;
                }
                else
                {
                    num = colorone;
                }
                float num2 = V - num;
                if (num2 != 0f)
                {
                    S = num2 / V;
                    H = offset + (colorone - colortwo) / num2;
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
