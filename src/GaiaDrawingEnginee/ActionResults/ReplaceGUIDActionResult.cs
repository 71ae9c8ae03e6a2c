namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// The saved engine XML after one GUID was replaced by another.
    /// </summary>
    public class ReplaceGUIDActionResult : CommonActionResult
    {
        public string NewDataContextXmlString { get; set; }
    }
}
