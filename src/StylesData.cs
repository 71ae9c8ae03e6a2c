/*
 * Style name strings grouped under a single category ID.
 */
using System.Collections.Generic;

/// <summary>
/// 样式数据
/// </summary>
public class StylesData
{
    public int CategoryID { get; set; }


    public List<string> Names { get; set; }

}
