/*
 * Holds the saved state for one undo or redo step in 3D as a step type plus JSON text for each
 * kind of scene object. There is no logic here, only settable properties, and every string and
 * list stays null until something assigns it.
 */
using System.Collections.Generic;

/// <summary>
/// 3D之下撤销和重做某一步的Data
/// </summary>
public class calvovik3DUndoAndRedoData
{
    //撤销和重做的类型
    public ThreeDUndoOrRedoType type { get; set; }

    //wall的json
    public string wallDtoJsonStr { get; set; }

    /// <summary>
    /// List form of the wall JSON. It is separate from wallDtoJsonStr, and nothing here keeps the
    /// two consistent.
    /// </summary>
    public List<string> wallDtoJsonList { get; set; }

    //地板、吊顶的json
    public string proDtoJsonStr { get; set; }

    /// <summary>
    /// List form of proDtoJsonStr. It is independent of that property and null until assigned.
    /// </summary>
    public List<string> proDtoJsonList { get; set; }



    //地板收口线的Json
    public string lastBeddingDtoJsonStr { get; set; }



    //门的Json
    public string doorDtoJsonStr { get; set; }

    //窗的Json
    public string winDtoJsonStr { get; set; }

    //洞的Json
    public string holeDtoJsonStr { get; set; }

    //房间的json
    public string roomDtoJson { get; set; }

    //单个自定义模型的Json
    public string customImageDtoJson { get; set; }

    //多个自定义模型Json
    public List<string> customImageDtoListJson { get; set; }

    //波打线的Json
    public string boDaXianDtoJson { get; set; }

    //吊顶隔断Json
    public string ceilPartitionDtoJson { get; set; }

    //组合模型的Json
    public List<string> groupDtosJson { get; set; }

    //户型布局编辑时记录撤销和重做
    public string editJsonStr { get; set; }

    //户型布局编辑时当前外面的shell
    public string houseProAroundJsonStr { get; set; }

    //吊顶摆线
    public string yaoXianDtoJson { get; set; }

    /// <summary>
    /// List form of yaoXianDtoJson. Like the other lists, it is null, not empty, until assigned.
    /// </summary>
    public List<string> yaoXianDtoList { get; set; }

}
