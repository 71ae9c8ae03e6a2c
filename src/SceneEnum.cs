/// <summary>
/// Scene build indexes, passed to ZFTools.IsCurrentScene as int.
/// </summary>
public static class SceneEnum
{
    public const int L基础场景 = 0;
    public const int PCScene = 1;
}
