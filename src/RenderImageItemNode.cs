/*
 * Holds UI references for one entry, plus its RenderLightPackage, which is hidden from the
 * Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 现在用于渲染图的项
/// </summary>
public class RenderImageItemNode : MonoBehaviour
{
    public Image Image;
    public Text Text;
    public Toggle Toggle;
    [HideInInspector]
    public RenderLightPackage renderlighType;
    public GameObject SuggestTip;
}
