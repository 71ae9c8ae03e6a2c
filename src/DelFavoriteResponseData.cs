/*
 * Response shape for removing a favorite. resultInfo holds one entry per affected item, each with
 * an ID, a count, a numeric type and a type name. ActionResult carries a result string and a
 * message string.
 */
using System.Collections.Generic;
public class DelFavoriteResponeData
{
    public List<DelResutInfoData> resultInfo { get; set; }
    public DelFavoriteActionResultData ActionResult { get; set; }
}

public class DelResutInfoData
{
    public int ID { get; set; }
    public int count { get; set; }
    public int Type { get; set; }
    public string TypeName { get; set; }
}
public class DelFavoriteActionResultData
{
    /// <summary>
    /// Success or failure
    /// </summary>
    public string Result { get; set; }
    /// <summary>
    /// Explanation
    /// </summary>
    public string Message { get; set; }
}
