/// <summary>
/// Result holds the text "Success" or a failure; check it before using appFeedback.
/// </summary>
public class UploadFeedBackResponsetData
{
    public string appFeedback { get; set; }
    public UploadFeedBackResponsetActionResultData ActionResult { get; set; }
}
public class UploadFeedBackResponsetActionResultData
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
