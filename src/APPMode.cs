/// <summary>
/// The furnishing mode is the single-room 3D view (AppMode.NormalMode).
/// </summary>
public static class APPMode
{
    public const AppMode Furniture = AppMode.NormalMode;
}
