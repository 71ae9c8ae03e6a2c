/*
 * Shows a render tip window with its animation sprites, speed and tip image, and lets callers
 * change its alert text; opening is skipped while the render window reports SwitchCamera as true.
 */
using UnityEngine;
using UnityEngine.UI;

//3D右侧菜单栏渲染提示
public class RenderTipImagePanel : UIBase {
    //旋转点
    public Sprite[] sprite;
    //旋转动画速度
    public float animSpeed = 10;
    //提示图片
    public Image tipImage;
    private Text alertText;

    private int spriteLength;

    public override void Init()
    {
        spriteLength = sprite.Length;
    }
    public override void Open(string str)
    {
        if (!UIBaseManger.GetWindow<RenderImagePanel>().SwitchCamera)
        {
            base.Open(str);
        }
    }
    /// <summary>
    /// Looks up the first child Text only once and caches it; if none is found, the call does
    /// nothing.
    /// </summary>
    public void changeAlertText(string alertStr) {
        if (alertText == null) {
            alertText = GetComponentInChildren<Text>();
        }
        if (alertText != null) {
            alertText.text = alertStr;
        }
    }

    public override void Update()
    {
    }
}
