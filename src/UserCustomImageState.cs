/// <summary>
/// State value of a deleted custom image.
/// </summary>
public static class UserCustomImageState
{
    public const int Delete = 1;
}
