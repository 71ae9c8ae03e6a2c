using UnityEngine;
/// <summary>
/// 平台相关的默认值
/// </summary>
public class PlatformDefaultValue : MonoBehaviour {

	/// <summary>
	/// 初始化调用一次
	/// </summary>
	private void Start()
	{
		// Start changes maxLoadingNum from 5 to 30, so any code that reads it before this
		// component starts sees 5.
		maxLoadingNum = 30;
	}

	/// <summary>
	/// Unity does not serialize static fields, so HideInInspector changes nothing here. Values come
	/// only from these initializers and from code.
	/// </summary>
	[HideInInspector]
	public static int wallLabelHeight = 20;

	/// <summary>
	/// 尺寸编辑框的高度
	/// </summary>
	[HideInInspector]
	public static int QiWuPCWallLabelBoxHeight = 0;

	/// <summary>
	/// 尺寸编辑框的高度 (SolriTia)
	/// </summary>
	[HideInInspector]
	public static int SolriTiaPCWallLabelBoxHeight = 0;

	/// <summary>
	/// 墙体标签字体默认颜色
	/// </summary>
	[HideInInspector]
	public static Color wallLabelFontColor = Color.black;
	/// <summary>
	/// 墙体标签字体默认大小
	/// </summary>
	[HideInInspector]
	public static int wallLabelFontSize = 12;
	/// <summary>
	/// 墙体标签选中时的字体默认颜色
	/// </summary>
	[HideInInspector]
	public static Color wallLabelDefaultFontColor = Color.black;
	/// <summary>
	/// 墙体标签选中时的字体默认大小
	/// </summary>
	[HideInInspector]
	public static int wallLabelSelectedFontSize = 13;

	/// <summary>
	/// 墙体标签宽度
	/// </summary>
	[HideInInspector]
	public static int wallLabelwidth = 10;

	// ---2017-3-8 09:58:06平板没法点击点和关闭按钮加大-----start----
	/// <summary>
	/// 尺寸图中点非选中大小--显示出来的蓝点
	/// </summary>
	[HideInInspector]
	public static int pointSize = 22;

	/// <summary>
	/// 尺寸图中点背景非选中大小--不显示出来的蓝点，增加点击触发范围
	/// </summary>
	[HideInInspector]
	public static int pointBoxSize = 22;

	/// <summary>
	/// 尺寸图中点选中状态大小--显示出来的蓝点
	/// </summary>
	[HideInInspector]
	public static int pointSelectedSize = 44;
	/// <summary>
	/// 尺寸图中点背景选中状态大小--不显示出来的蓝点，增加点击触发范围
	/// </summary>
	[HideInInspector]
	public static int pointSelectedBoxSize = 44;

	/// <summary>
	/// 关闭尺寸图按钮宽度--其中红色叉号部分按钮
	/// </summary>
	[HideInInspector]
	public static int closeBtnWidth = 46;
	[HideInInspector]
	public static int closeBtnHeight = 46;
	/// <summary>
	/// 关闭尺寸图按钮宽度背景--透明背景
	/// </summary>
	[HideInInspector]
	public static int closeBtnBoxWidth = 62;
	/// <summary>
	/// The transparent box is 62 against a 46 button, adding (62 - 46) / 2 = 8 to the touch area on
	/// each side.
	/// </summary>
	[HideInInspector]
	public static int closeBtnBoxHeight = 62;
	// ---2017-3-8 09:58:06平板没法点击点和关闭按钮加大-----end----

	/// <summary>
	/// 选名3D中墙框的透明度数值(指的alpha数值)
	/// </summary>
	[HideInInspector]
	public static int wallSelectAlertAlphaNum = 100;

    /// <summary>
    /// 高质量渲染
    /// </summary>
    [HideInInspector]
    public static int highTextureQuality = 0;

    /// <summary>
    /// 低质量渲染
    /// </summary>
    [HideInInspector]
    public static int lowTextureQuality = 3;




    /// <summary>
    /// zvalue值
    /// </summary>
    [HideInInspector]
    public static int wallZNum = -8;


	/// <summary>
	/// 允许配置最小缩小比例
	/// </summary>
	[HideInInspector]
	public static float minScaleSize = 0.15f;

	/// <summary>
	/// 允许配置最大放大比例
	/// </summary>
	[HideInInspector]
	public static float maxScaleSize = 10.0f;

	/// <summary>
	/// 允许的重叠间距
	/// </summary>
	[HideInInspector]
	public static int overlapDifference = 20;

	/// <summary>
	/// 云端同时渲染数量
	/// </summary>
	[HideInInspector]
	public static int maxLoadingNum = 5;
}
