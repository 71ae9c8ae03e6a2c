/// <summary>
/// Build indexes of the two scenes: 0 "Scene_Personal" (login, home, solution lists) and 1
/// "Scene_HouseLayout" (the 2D/3D editor).
/// </summary>
public enum ScenesType
{
    Resource = 0,
    HouseLayout = 1,
}
