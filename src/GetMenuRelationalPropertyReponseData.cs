/*
 * Menu relational-property response: a defaultData envelope whose Result is a list of entries,
 * each with an ID, value, type, parent ID and code path.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetMenuRelationalPropertyReponseData : defaultData {
    public List<GetMenuRelationalPropertyResultData> Result { get; set; }
}


/// <summary>
/// 客户关系
/// </summary>
public class GetMenuRelationalPropertyResultData {
    public int ID { get; set; }
    public string Value { get; set; }
    public string Type { get; set; }
    public int ParentID { get; set; }
    /// <summary>
    /// Sort is a float here, while ProductCategoryABCs uses a double.
    /// </summary>
    public float Sort { get; set; }
    public string Code { get; set; }
    public string PathDescription { get; set; }
}
