    /// <summary>
    /// Group record: GUID, product IDs held as one string, and image and JSON URLs.
    /// </summary>
    public class GroupDto
{
    public string GroupGUID { get; set; }
    public string ProductIDs { get; set; }
    public string GroupImageURL { get; set; }
    public string GroupJsonURL { get; set; }
}
