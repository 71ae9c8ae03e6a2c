/*
 * Parent-product lookup result: ParentProductID is an int, although the request sends a long
 * ProductID.
 */
using UnityEngine;

public class GetProductParentResponseData : defaultData {
    public GetProductParentResponseResultData Result { get; set; }

}

public class GetProductParentResponseResultData {
    /// <summary>
    /// 产品ID
    /// </summary>
    public int ParentProductID { get; set; }

}
