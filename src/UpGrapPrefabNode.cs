/*
 * Holds references to one list entry's toggle, image and two text labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpGrapPrefabNode : MonoBehaviour
{
    public Toggle toggle;
    public Image image;
    public Text PropText;
    public Text CoinText;
}
