/// <summary>
/// Build index of the personal scene "Scene_Personal".
/// </summary>
public static class ZFSceneIndex
{
    public const int PC_Person = 0;
}
