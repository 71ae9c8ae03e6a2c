/*
 * Holds the labels and toggle for one entry, along with its width, height, coin and type values.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResolutionPrefabNode : MonoBehaviour
{
    public Text NameText;
    public Text PixelText;
    public Text CoinText;
    public Toggle Toggle;
    public int Width;
    public int Height;
    public int Coin;
    public int Type;
    public int ImageType;
}
