/// <summary>
/// Build index of the 3D design scene "Scene_HouseLayout".
/// </summary>
public static class SceneType
{
    public const int Scene3D = 1;
}
