/// <summary>
/// Image link pair with a main-photo flag stored as a string.
/// </summary>
public class AIRoomImage
{
    public string downLoadUrl { get; set; }
    public string SmallImageUrl { get; set; }
    public string isMainPhoto { get; set; }
}
