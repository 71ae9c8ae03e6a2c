/*
 * Holds inspector references for one store item tile's image, loading marker, button, and name and
 * price texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class SolutionStoreItemNode : MonoBehaviour
{
    public RawImage image;
    public GameObject LoadingObj;
    public Button clickBtn;
    public Text name;
    public Text Price;
    public Text DePrice;
}
