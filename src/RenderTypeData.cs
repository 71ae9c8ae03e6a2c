/*
 * RoomStyle wraps a list of room style entries, each with an ID, a Code, a name, a
 * SolutionRangeType and a sort value; SolutionRangeType uses the same codes as
 * RangeTypeRequestData.ToRangeType.
 */
using UnityEngine;
using System.Collections.Generic;


public class RoomStyle {
    public List<RoomStyleAndTypeData> RoomStyles { get; set; }
}

public class RoomStyleAndTypeData {
    public int ID { get; set; }

    public int Code { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 0:全部；1:家装；2:公装；3:奇屋
    /// </summary>
    public int SolutionRangeType { get; set; }

    /// <summary>
    /// 排序
    /// </summary>
    public int Sort { get; set; }
}
