/// <summary>
/// How a design opened in the design scene is saved: NowApp saves it as a new solution (the design
/// scene gives it fresh GUIDs).
/// </summary>
public enum SaveStatus
{
    NowApp = 1,
}
