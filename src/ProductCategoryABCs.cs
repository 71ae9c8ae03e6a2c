using UnityEngine;

/// <summary>
/// 获取产品菜单类型和调用的全部接口
/// 使用位置: YZMenuMate.cs
/// </summary>
public class ProductCategoryABCs {
    /// <summary>
    /// One category node; ParentID is null at the root.
    /// </summary>
    public int ID { get; set; }
    public string Value { get; set; }
    public string Type { get; set; }
    public int? ParentID { get; set; }
    /// <summary>
    /// Double sort key; compare it with a tolerance, not with ==.
    /// </summary>
    public double Sort { get; set; }
        /// <summary>
        /// 记录产品分类编码信息
        /// </summary>
    public string Code { get; set; }
        /// <summary>
        /// 记录当前分类路径
        /// </summary>
    public string PathDescription { get; set; }

}
