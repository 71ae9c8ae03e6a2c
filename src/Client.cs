/// <summary>
/// Describes the client on a quotation order: GUID and attachment key strings, name, contact person
/// and phone, category and attribute value.
/// </summary>
public class Client
{
    public string AttachmentKey { get; set; }


    public string GUID { get; set; }


    public string Name { get; set; }


    public string ContactName { get; set; }


    public string ContactPhoneNumber { get; set; }


    public string Category { get; set; }


    public string AttributeValue { get; set; }
}
