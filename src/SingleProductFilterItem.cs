/*
 * Holds one toggle entry in a filter list. Setting ColorHEX also tints the entry's swatch and the
 * toggle's colours, choosing the swatch from the current label, so tex.text must be set before
 * ColorHEX.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 单个筛选选项
/// </summary>
public class SingleProductFilterItem : MonoBehaviour
{
    /// <summary>
    /// 筛选项配置
    /// </summary>
    public Toggle tog;

    /// <summary>
    /// 筛选项名称
    /// </summary>
    public Text tex;

    /// <summary>
    /// 创建的筛选项可删除按钮
    /// </summary>
    public Button deleteBtn;

    /// <summary>
    /// 色系筛选项单个颜色HEX转换
    /// </summary>
    [HideInInspector]
    public string colorHEX;

    /// <summary>
    /// 其他色系筛选项背景图
    /// </summary>
    public Sprite OtherColor;

    /// <summary>
    /// 色系筛选项单个颜色背景图
    /// </summary>
    public Image colorimage;

    [HideInInspector]
    public int abcID;

    [HideInInspector]
    public string ColorHEX { get => colorHEX; set {
            colorHEX = value;

            //更改筛选框样式
            if (tex.text == "其他")
            {
                colorimage.sprite = OtherColor;
                return;
            }
            //白色和全部统一使用灰色显示
            if (tex.text == "白色" || tex.text == "全部")
            {
                colorimage.color = new Color(0.8f, 0.8f, 0.8f);
            }
            else
            {
                // Any label other than white or "全部" is tinted by parsing the hex value with
                // ZFTools.HexToColor.
                colorimage.color = ZFTools.HexToColor(value);
            }
            ColorBlock cb = tog.colors;
            cb.normalColor = new Color(0.36862746f, 0.36862746f, 0.36862746f);
            // Highlighted and pressed states reuse the swatch tint, while the normal state stays
            // grey.
            cb.highlightedColor = colorimage.color;
            cb.pressedColor = colorimage.color;
            cb.colorMultiplier = 1;
            tog.colors = cb;
        }
    }
}
