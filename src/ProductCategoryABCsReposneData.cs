using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 获取产品菜单类型和调用的全部接口
/// 使用位置: YZMenuMate.cs
/// </summary>
public class ProductCategoryABCsReposneData : defaultData {
    /// <summary>
    /// May be null when the response has no categories.
    /// </summary>
    public List<ProductCategoryABCs> Result { get; set; }
}
