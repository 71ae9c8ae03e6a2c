/*
 * Translates UI text for display in Chinese or English, using the Chinese phrase itself as the
 * lookup key. Two static tables, one per language, are filled once on the first call to
 * getMultilingualByKey and are shared by every caller afterwards. On each lookup,
 * CSencesController.curLanguageStr decides which table is read. A value of "en" in any letter case
 * picks English, and every other value picks Chinese. A key missing from the chosen table comes
 * back unchanged, and a null or empty key gives an empty string.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 多语言控制器
/// </summary>
public class MultilingualController
{

    /// <summary>
    /// Chinese table. Each key is a Chinese UI phrase and, in every shown entry, the value is the
    /// same phrase. A Chinese lookup therefore returns the key for registered and unregistered keys
    /// alike.
    /// </summary>
    private static Dictionary<string, string> cnDic = new Dictionary<string, string>();
    /// <summary>
    /// English table. It uses the same Chinese phrases as keys and maps them to the English display
    /// text, so both tables must be filled with identical key strings for a phrase to translate.
    /// </summary>
    private static Dictionary<string, string> enDic = new Dictionary<string, string>();
    /// <summary>
    /// Guards the lazy fill in getMultilingualByKey. It starts false, so the first lookup builds
    /// both tables, and every later lookup skips straight to reading them.
    /// </summary>
    private static bool isInit = false;


    /// <summary>
    /// 初始化多语言相关的配置
    /// </summary>
    private static void initMultilingualDic()
    {
        // Registers each phrase as a Chinese/English pair in turn. The helpers skip keys that are
        // already present, so when a key appears twice the first value is kept and later ones are
        // ignored. Keys must match caller text character for character, including punctuation,
        // full-width commas and spaces.
        initMultilingualDic_CN("主卧", "主卧");
        initMultilingualDic_EN("主卧", "Master");
        initMultilingualDic_CN("次卧", "次卧");
        initMultilingualDic_EN("次卧", "Second");
        initMultilingualDic_CN("客厅", "客厅");
        initMultilingualDic_EN("客厅", "Lounge");
        initMultilingualDic_CN("餐厅", "餐厅");
        initMultilingualDic_EN("餐厅", "Dinning");
        // "餐厅" is registered a second time here, so the Chinese helper ignores it. "厨房" then gets
        // only an English entry: English lookups return "Kitchen", and Chinese lookups fall back
        // to returning "厨房" unchanged.
        initMultilingualDic_CN("餐厅", "餐厅");
        initMultilingualDic_EN("厨房", "Kitchen");
        initMultilingualDic_CN("书房", "书房");
        initMultilingualDic_EN("书房", "Study");
        initMultilingualDic_CN("储藏室", "储藏室");
        initMultilingualDic_EN("储藏室", "Storage");
        initMultilingualDic_CN("客餐厅", "客餐厅");
        initMultilingualDic_EN("客餐厅", "Living");
        initMultilingualDic_CN("儿童房", "儿童房");
        initMultilingualDic_EN("儿童房", "Children");
        initMultilingualDic_CN("卫浴", "卫浴");
        initMultilingualDic_EN("卫浴", "Bathroom");
        initMultilingualDic_CN("主卫", "主卫");
        initMultilingualDic_EN("主卫", "MN Bath");
        initMultilingualDic_CN("次卫", "次卫");
        initMultilingualDic_EN("次卫", "2ND Bath");
        initMultilingualDic_CN("过道", "过道");
        initMultilingualDic_EN("过道", "Corridor");
        initMultilingualDic_CN("休闲阳台", "休闲阳台");
        initMultilingualDic_EN("休闲阳台", "L Balcony");
        initMultilingualDic_CN("生活阳台", "生活阳台");
        initMultilingualDic_EN("生活阳台", "S Balcony");
        initMultilingualDic_CN("厨房+餐厅", "厨房+餐厅");
        initMultilingualDic_EN("厨房+餐厅", "D Kitchen");
        initMultilingualDic_CN("其它", "其它");
        initMultilingualDic_EN("其它", "Other");
        initMultilingualDic_CN("未命名", "未命名");
        initMultilingualDic_EN("未命名", "Unnamed");
        initMultilingualDic_CN("选择设计方式", "选择设计方式");
        initMultilingualDic_EN("选择设计方式", "Room creation method");
        initMultilingualDic_CN("直接设计", "直接设计");
        initMultilingualDic_EN("直接设计", "Draw a wall directly");
        initMultilingualDic_CN("临摹户型", "临摹户型");
        initMultilingualDic_EN("临摹户型", "Trace a floorplan image");
        initMultilingualDic_CN("图形", "图形");
        initMultilingualDic_EN("图形", "Shape");
        initMultilingualDic_CN("请检查网络", "请检查网络");
        initMultilingualDic_EN("请检查网络", "Please check connection");
        initMultilingualDic_CN("如何设置比例尺", "如何设置比例尺");
        initMultilingualDic_EN("如何设置比例尺", "Set up floorpan dimensions");
        initMultilingualDic_CN("挪动量尺到墙面", "挪动量尺到墙面");
        initMultilingualDic_EN("挪动量尺到墙面", "Drag ratio ruler to a wall");
        initMultilingualDic_CN("拉动量尺两侧", "拉动量尺两侧");
        initMultilingualDic_EN("拉动量尺两侧", "Drag either sides of the ruler to mark a starting point of the wall");
        initMultilingualDic_CN("设置完成!", "设置完成!");
        initMultilingualDic_EN("设置完成!", "Floor plan dimensions saved");
        initMultilingualDic_CN("跳过引导", "跳过引导");
        initMultilingualDic_EN("跳过引导", "Skip");
        initMultilingualDic_CN("输入墙面尺寸", "输入墙面尺寸");
        initMultilingualDic_EN("输入墙面尺寸", "Set wall size");
        initMultilingualDic_CN("确定比例尺", "确定比例尺");
        initMultilingualDic_EN("确定比例尺", "Confirm ratio");
        initMultilingualDic_CN("比例尺设置", "比例尺设置");
        initMultilingualDic_EN("比例尺设置", "Floor plan ratio set");
        initMultilingualDic_CN("设为起点", "设为起点");
        initMultilingualDic_EN("设为起点", "Mark as Start");
        initMultilingualDic_CN("拖动量尺到墙面,输入该墙的真实尺寸", "拖动量尺到墙面,输入该墙的真实尺寸");
        initMultilingualDic_EN("拖动量尺到墙面,输入该墙的真实尺寸", "Drag ratio ruler to top of wall, and type in the length of the wall");
        initMultilingualDic_CN("请正确输入的长度", "请正确输入的长度");
        initMultilingualDic_EN("请正确输入的长度", "Type length");
        initMultilingualDic_CN("选择部位", "选择部位");
        initMultilingualDic_EN("选择部位", "Select part of model");
        initMultilingualDic_CN("材质列表", "材质列表");
        initMultilingualDic_EN("材质列表", "Materials");
        initMultilingualDic_CN("暂无材质", "暂无材质");
        initMultilingualDic_EN("暂无材质", "No materials");
        initMultilingualDic_CN("暂无更多材质", "暂无更多材质");
        initMultilingualDic_EN("暂无更多材质", "No more materials");
        initMultilingualDic_CN("请先替换材质，在进行操作", "请先替换材质，在进行操作");
        initMultilingualDic_EN("请先替换材质，在进行操作", "Please change material before editing");
        initMultilingualDic_CN("横向缩放", "横向缩放");
        initMultilingualDic_EN("横向缩放", "Zoom horizontally");
        initMultilingualDic_CN("纵向缩放", "纵向缩放");
        initMultilingualDic_EN("纵向缩放", "Zoom vertically");
        initMultilingualDic_CN("等比例", "等比例");
        initMultilingualDic_EN("等比例", "Fixed ratio");
        initMultilingualDic_CN("恢复默认", "恢复默认");
        initMultilingualDic_EN("恢复默认", "Reset to default");
        initMultilingualDic_CN("横向移动", "横向移动");
        initMultilingualDic_EN("横向移动", "Traverse horizontally");
        initMultilingualDic_CN("纵向移动", "纵向移动");
        initMultilingualDic_EN("纵向移动", "Traverse vertically");
        initMultilingualDic_CN("角度", "角度");
        initMultilingualDic_EN("角度", "Angle");
        initMultilingualDic_CN("确定保存修改", "确定保存修改");
        initMultilingualDic_EN("确定保存修改", "Save changes");
        initMultilingualDic_CN("把我拖到起点位置", "把我拖到起点位置");
        initMultilingualDic_EN("把我拖到起点位置", "Drag me to the start of the wall");
        initMultilingualDic_CN("滑动我开始绘制", "滑动我开始绘制");
        initMultilingualDic_EN("滑动我开始绘制", "Drag me to a wall");
        initMultilingualDic_CN("把十字光标拖入画布中", "把十字光标拖入画布中");
        initMultilingualDic_EN("把十字光标拖入画布中", "Place this cross onto the drawing board");
        initMultilingualDic_CN("把我拖到正确的位置吧", "把我拖到正确的位置吧");
        initMultilingualDic_EN("把我拖到正确的位置吧", "Place me to a spot in the drawing area");
        initMultilingualDic_CN("重置十字光标", "重置十字光标");
        initMultilingualDic_EN("重置十字光标", "Reset the starting point");
        initMultilingualDic_CN("手动滑动十字光标绘制墙面", "手动滑动十字光标绘制墙面");
        initMultilingualDic_EN("手动滑动十字光标绘制墙面", "Drag the cross around to draw walls");
        initMultilingualDic_CN("请先进入3D,再进行手动绘制波打线", "请先进入3D,再进行手动绘制波打线");
        initMultilingualDic_EN("请先进入3D,再进行手动绘制波打线", "Please load 3D view bore creating the shape of linear tile");
        initMultilingualDic_CN("临摹图上传失败.请重新尝试.", "临摹图上传失败.请重新尝试.");
        initMultilingualDic_EN("临摹图上传失败.请重新尝试.", "Failed to upload floorpan, please try again");
        initMultilingualDic_CN("当前智能房间不可用", "当前智能房间不可用");
        initMultilingualDic_EN("当前智能房间不可用", "Unable to apply template currently");
        initMultilingualDic_CN("此类产品不可以拖到2D平面图,请进入3D后重试", "此类产品不可以拖到2D平面图,请进入3D后重试");
        initMultilingualDic_EN("此类产品不可以拖到2D平面图,请进入3D后重试", "Please load 3D view to make use of this");
        initMultilingualDic_CN("输入数字不能超过7位", "输入数字不能超过7位");
        initMultilingualDic_EN("输入数字不能超过7位", "Digit limit");
        initMultilingualDic_CN("请输入完整的尺寸", "请输入完整的尺寸");
        initMultilingualDic_EN("请输入完整的尺寸", "Please set a complete size");
        initMultilingualDic_CN("输入有误，请重新输入", "输入有误，请重新输入");
        initMultilingualDic_EN("输入有误，请重新输入", "Incorrect figure magnitude, please set again");
        initMultilingualDic_CN("您输入的尺寸超过了墙面总长度", "您输入的尺寸超过了墙面总长度");
        initMultilingualDic_EN("您输入的尺寸超过了墙面总长度", "Cannot be longer than the wall");
        initMultilingualDic_CN("请输入5700", "请输入5700");
        initMultilingualDic_EN("请输入5700", "Please type in 5700");
        initMultilingualDic_CN("图片上传失败.请重新尝试.", "图片上传失败.请重新尝试.");
        initMultilingualDic_EN("图片上传失败.请重新尝试.", "Failed to upload image, please try again");
        initMultilingualDic_CN("设置墙壁尺寸失败,请重新尝试.", "设置墙壁尺寸失败,请重新尝试.");
        initMultilingualDic_EN("设置墙壁尺寸失败,请重新尝试.", "Failed setting wall size, please try again");
        initMultilingualDic_CN("输入距离过大，导致产品在房间外，请重新输入", "输入距离过大，导致产品在房间外，请重新输入");
        initMultilingualDic_EN("输入距离过大，导致产品在房间外，请重新输入", "Spacing places furnishing outside the room, please amend");
        initMultilingualDic_CN("请输入正确的距离", "请输入正确的距离");
        initMultilingualDic_EN("请输入正确的距离", "Please set a correct figure for in-between distance");
        initMultilingualDic_CN("人工智能样板间未找到，请重新尝试", "人工智能样板间未找到，请重新尝试");
        initMultilingualDic_EN("人工智能样板间未找到，请重新尝试", "No templates found, please try again");
        initMultilingualDic_CN("该类型的智能房间稍后开放,敬请期待!", "该类型的智能房间稍后开放,敬请期待!");
        initMultilingualDic_EN("该类型的智能房间稍后开放,敬请期待!", "No templates available for this room type");
        initMultilingualDic_CN("智能房间下载失败,请检查您的网络.", "智能房间下载失败,请检查您的网络.");
        initMultilingualDic_EN("智能房间下载失败,请检查您的网络.", "Templates not loaded, please check connection");
        initMultilingualDic_CN("此处无法创建节点", "此处无法创建节点");
        initMultilingualDic_EN("此处无法创建节点", "Starting point can’t be set here");
        initMultilingualDic_CN("选择的产品数据有问题,请刷新列表后再次尝试", "选择的产品数据有问题,请刷新列表后再次尝试");
        initMultilingualDic_EN("选择的产品数据有问题,请刷新列表后再次尝试", "Replacement items not found, please try again");
        initMultilingualDic_CN("请选择家具所在房间的墙壁", "请选择家具所在房间的墙壁");
        initMultilingualDic_EN("请选择家具所在房间的墙壁", "Please select a wall where the furnishing is");
        initMultilingualDic_CN("只能放在房间内", "只能放在房间内");
        initMultilingualDic_EN("只能放在房间内", "May only be placed in a room");
        initMultilingualDic_CN("请重新选择场景中的顶面进行替换.", "请重新选择场景中的顶面进行替换.");
        initMultilingualDic_EN("请重新选择场景中的顶面进行替换.", "Select ceiling to augment");
        initMultilingualDic_CN("请重新选择场景中的地面进行替换.", "请重新选择场景中的地面进行替换.");
        initMultilingualDic_EN("请重新选择场景中的地面进行替换.", "Choose flooring to augment");
        initMultilingualDic_CN("请重新选择场景中的墙面进行替换.", "请重新选择场景中的墙面进行替换.");
        initMultilingualDic_EN("请重新选择场景中的墙面进行替换.", "Choose wall to augment");
        initMultilingualDic_CN("出了点小问题，请重新点击替换", "出了点小问题，请重新点击替换");
        initMultilingualDic_EN("出了点小问题，请重新点击替换", "Oops, error occurred, please tap the change button again");
        initMultilingualDic_CN("请重新选择场景中的腰线进行替换.", "请重新选择场景中的腰线进行替换.");
        initMultilingualDic_EN("请重新选择场景中的腰线进行替换.", "Select waistline to augment");
        initMultilingualDic_CN("请重新选择场景中的波打线进行替换.", "请重新选择场景中的波打线进行替换.");
        initMultilingualDic_EN("请重新选择场景中的波打线进行替换.", "Choose linear tile to augment");
        initMultilingualDic_CN("请重新选择场景中的踢脚线进行替换.", "请重新选择场景中的踢脚线进行替换.");
        initMultilingualDic_EN("请重新选择场景中的踢脚线进行替换.", "Choose skirting board to augment");
        initMultilingualDic_CN("请重新选择场景中的顶线进行替换.", "请重新选择场景中的顶线进行替换.");
        initMultilingualDic_EN("请重新选择场景中的顶线进行替换.", "Choose top line to augment");
        initMultilingualDic_CN("请重新选择场景中的模型进行替换.", "请重新选择场景中的模型进行替换.");
        initMultilingualDic_EN("请重新选择场景中的模型进行替换.", "Choose a model to change");
        initMultilingualDic_CN("替换门数据失败,请重新尝试", "替换门数据失败,请重新尝试");
        initMultilingualDic_EN("替换门数据失败,请重新尝试", "Error encountered in changing this door, please try again");
        initMultilingualDic_CN("创建门数据失败,请重新尝试", "创建门数据失败,请重新尝试");
        initMultilingualDic_EN("创建门数据失败,请重新尝试", "Error encountered in adding this door, please try again");
        initMultilingualDic_CN("替换窗数据失败,请重新尝试", "替换窗数据失败,请重新尝试");
        initMultilingualDic_EN("替换窗数据失败,请重新尝试", "Error encountered in changing this window");
        initMultilingualDic_CN("创建窗数据失败,请重新尝试", "创建窗数据失败,请重新尝试");
        initMultilingualDic_EN("创建窗数据失败,请重新尝试", "Error encountered in adding this window, please try again");
        initMultilingualDic_CN("替换垭口数据失败,请重新尝试", "替换垭口数据失败,请重新尝试");
        initMultilingualDic_EN("替换垭口数据失败,请重新尝试", "Error encountered in changing this door’s frame, please try again");
        initMultilingualDic_CN("创建垭口数据失败,请重新尝试", "创建垭口数据失败,请重新尝试");
        initMultilingualDic_EN("创建垭口数据失败,请重新尝试", "Error encountered in adding this door frame, please try again");
        initMultilingualDic_CN("请选择同一个房间中的家具或饰品", "请选择同一个房间中的家具或饰品");
        initMultilingualDic_EN("请选择同一个房间中的家具或饰品", "Pick furnishings in the same room");
        initMultilingualDic_CN("输入错误请重新设置间距", "输入错误请重新设置间距");
        initMultilingualDic_EN("输入错误请重新设置间距", "Please set a figure for spacing");
        initMultilingualDic_CN("输入的间距不能小于0", "输入的间距不能小于0");
        initMultilingualDic_EN("输入的间距不能小于0", "Spacing must exceed 0");
        initMultilingualDic_CN("请重新选择家具设置间距", "请重新选择家具设置间距");
        initMultilingualDic_EN("请重新选择家具设置间距", "Please choose a furnishing to set spacing");
        // This key was already registered a few pairs above with different English text. Because
        // the helpers keep the first value, English lookups return "Spacing places furnishing
        // outside the room, please amend", and the text on this line is never stored.
        initMultilingualDic_CN("输入距离过大，导致产品在房间外，请重新输入", "输入距离过大，导致产品在房间外，请重新输入");
        initMultilingualDic_EN("输入距离过大，导致产品在房间外，请重新输入", "Set spacing places object outside the room, please try another value");
        initMultilingualDic_CN("需选中一间房间", "需选中一间房间");
        initMultilingualDic_EN("需选中一间房间", "One room needs to be selected");
        initMultilingualDic_CN("没有封闭房间", "没有封闭房间");
        initMultilingualDic_EN("没有封闭房间", "No closed rooms");
        initMultilingualDic_CN("临摹底图加载失败", "临摹底图加载失败");
        initMultilingualDic_EN("临摹底图加载失败", "Floor plan image not loaded");
        initMultilingualDic_CN("椅子数量不正确,请重试", "椅子数量不正确,请重试");
        initMultilingualDic_EN("椅子数量不正确,请重试", "Unable to use this number of chairs, please try another");
        initMultilingualDic_CN("该椅子没有模型,请使用其它椅子", "该椅子没有模型,请使用其它椅子");
        initMultilingualDic_EN("该椅子没有模型,请使用其它椅子", "No 3D model for this chair, please try another");
        initMultilingualDic_CN("椅子数据异常,请联网重试", "椅子数据异常,请联网重试");
        initMultilingualDic_EN("椅子数据异常,请联网重试", "Unable to use this number of chains, please check internet connection");
        initMultilingualDic_CN("下载模型失败，请重试", "下载模型失败，请重试");
        initMultilingualDic_EN("下载模型失败，请重试", "3D models not loaded, please try again");
        initMultilingualDic_CN("请先选择墙壁", "请先选择墙壁");
        initMultilingualDic_EN("请先选择墙壁", "Choose a wall first");
        initMultilingualDic_CN("墙壁长度不能为0", "墙壁长度不能为0");
        initMultilingualDic_EN("墙壁长度不能为0", "Wall length must exceed 0");
        initMultilingualDic_CN("墙壁厚度不能为0", "墙壁厚度不能为0");
        initMultilingualDic_EN("墙壁厚度不能为0", "Wall thickness must exceed 0");
        initMultilingualDic_CN("请选择多个家具/组合", "请选择多个家具/组合");
        initMultilingualDic_EN("请选择多个家具/组合", "Pick multiple furnishings to group");
        initMultilingualDic_CN("本地未找到材质图,请联网后尝试.", "本地未找到材质图,请联网后尝试.");
        initMultilingualDic_EN("本地未找到材质图,请联网后尝试.", "Material library not found, please check internet connection");
        initMultilingualDic_CN("材质贴图下载失败,请点击重试", "材质贴图下载失败,请点击重试");
        initMultilingualDic_EN("材质贴图下载失败,请点击重试", "Material image not loaded, please try again");
        initMultilingualDic_CN("无法完成操作,请重新选择吊顶.", "无法完成操作,请重新选择吊顶.");
        initMultilingualDic_EN("无法完成操作,请重新选择吊顶.", "Oops, error encountered, please pick ceiling again");
        initMultilingualDic_CN("获取模型数据失败,请重新尝试.", "获取模型数据失败,请重新尝试.");
        initMultilingualDic_EN("获取模型数据失败,请重新尝试.", "3D model not loaded, please try again");
        initMultilingualDic_CN("有墙面正在加载贴图请加载完再更换", "有墙面正在加载贴图请加载完再更换");
        initMultilingualDic_EN("有墙面正在加载贴图请加载完再更换", "Processing material image, please try again later");
        initMultilingualDic_CN("产品下载失败", "产品下载失败");
        initMultilingualDic_EN("产品下载失败", "Item not loaded");
        initMultilingualDic_CN("请关闭测距后,再移动墙壁", "请关闭测距后,再移动墙壁");
        initMultilingualDic_EN("请关闭测距后,再移动墙壁", "Please deselect spacing, then move a wall");
        initMultilingualDic_CN("完成", "完成");
        initMultilingualDic_EN("完成", "Submit");
        initMultilingualDic_CN("请输入尺寸", "请输入尺寸");
        initMultilingualDic_EN("请输入尺寸", "Please type in Length");
        initMultilingualDic_CN("确定", "确定");
        initMultilingualDic_EN("确定", "Confirm");
        initMultilingualDic_CN("闭合", "闭合");
        initMultilingualDic_EN("闭合", "Close");
        initMultilingualDic_CN("底图可见", "底图可见");
        initMultilingualDic_EN("底图可见", "Show");
        initMultilingualDic_CN("底图不可见", "底图不可见");
        initMultilingualDic_EN("底图不可见", "Hide");
        initMultilingualDic_CN("选择户型", "选择户型");
        initMultilingualDic_EN("选择户型", "Room Shape");
        // The key has a space between its two characters. Callers must pass "提 示" with that space
        // to get "Warnings"; without it the lookup misses and the input comes back unchanged.
        initMultilingualDic_CN("提 示", "提 示");
        initMultilingualDic_EN("提 示", "Warnings");
        initMultilingualDic_CN("是否保存修改", "是否保存修改");
        initMultilingualDic_EN("是否保存修改", "Confirm to save changes?");
        initMultilingualDic_CN("取消", "取消");
        initMultilingualDic_EN("取消", "Cancel");
        // The key begins with a leading space. A caller that trims the text first will not match
        // it and will get the Chinese input back, even in English mode.
        initMultilingualDic_CN(" 先试试【直接设计】，成功设计一个房间后即可解锁更多功能喔！", " 先试试【直接设计】，成功设计一个房间后即可解锁更多功能喔！");
        initMultilingualDic_EN(" 先试试【直接设计】，成功设计一个房间后即可解锁更多功能喔！", " Try “Draw a Room” first, iDIY will then reveal more functions ");
        initMultilingualDic_CN("我知道了", "我知道了");
        initMultilingualDic_EN("我知道了", "Confirm");
        initMultilingualDic_CN("请拖动到地板上", "请拖动到地板上");
        initMultilingualDic_EN("请拖动到地板上", "Please drag onto floor");
        initMultilingualDic_CN("松手吧!", "松手吧!");
        initMultilingualDic_EN("松手吧!", "Release!");
    }


    /// <summary>
    /// 添加中文翻译
    /// </summary>
    /// <param name="keyStr"></param>
    /// <param name="valueStr"></param>
    private static void initMultilingualDic_CN(string keyStr, string valueStr)
    {
        // Dictionary.Add throws on a duplicate key, so the ContainsKey check turns a repeated
        // registration into a no-op instead of an exception. The result is that the first value
        // registered for a key wins. For example, the second "餐厅" entry leaves the first one in
        // place.
        if (!cnDic.ContainsKey(keyStr))
        {
            cnDic.Add(keyStr, valueStr);
        }
    }

    /// <summary>
    /// 添加英文翻译
    /// </summary>
    /// <param name="keyStr"></param>
    /// <param name="valueStr"></param>
    private static void initMultilingualDic_EN(string keyStr, string valueStr)
    {
        // Same first-wins rule for the English table. For example, a second English registration
        // of an existing key leaves the earlier English text in place, which is what happens with
        // the repeated distance-too-large message.
        if (!enDic.ContainsKey(keyStr))
        {
            enDic.Add(keyStr, valueStr);
        }
    }



    /// <summary>
    /// 通过key获取对应的多语言字符
    /// </summary>
    /// <param name="keyStr"></param>
    /// <returns></returns>
    public static string getMultilingualByKey(string keyStr)
    {
        // Lazy initialisation: no setup call is needed, because the first lookup made by any
        // caller fills both tables before any read happens.
        if (!isInit)
        {
            // The flag is set before the tables are filled, so the fill starts only on the first
            // lookup. Later lookups read whatever the tables already hold and do not trigger
            // another fill.
            isInit = true;
            initMultilingualDic();
        }
        // Default result. A null or empty key skips the language check and both tables entirely,
        // so this empty string is returned as is.
        string multilingualString = "";
        if (!string.IsNullOrEmpty(keyStr))
        {
            // The language string is lowercased before comparing, so "EN", "En" and "en" all
            // select English. Any other value, such as "cn", "zh" or an unexpected code, falls
            // through to the Chinese branch. The string must not be null here, because ToLower is
            // called on it.
            if (CSencesController.curLanguageStr.ToLower() == "en")
            {
                // A registered key returns its English text. For example, "客厅" gives "Lounge", and
                // "完成" gives "Submit".
                if (enDic != null && enDic.ContainsKey(keyStr))
                {
                    multilingualString = enDic[keyStr];
                }
                else
                {
                    // Fallback for a key with no English entry: the key itself is returned. The UI
                    // then shows the Chinese phrase rather than an empty label, so a phrase
                    // registered only in the Chinese table still shows its Chinese text in English
                    // mode.
                    multilingualString = keyStr;
                }
            }
            else
            {
                if (cnDic != null && cnDic.ContainsKey(keyStr))
                {
                    // For registered keys the Chinese value equals the key, so this branch and the
                    // fallback below give the same string. The table lookup matters only if a
                    // Chinese value is ever made to differ from its key.
                    multilingualString = cnDic[keyStr];
                }
                else
                {
                    // An unregistered key, such as "厨房", is returned as given, so Chinese mode
                    // never produces an empty label for a non-empty key.
                    multilingualString = keyStr;
                }
            }
        }
        // The result is never null. It is either a table value, the key itself, or the empty
        // string for a null or empty key.
        return multilingualString;
    }

}
