/// <summary>
/// Enums of the ZF tools.
/// </summary>
public static class ZFEnum
{
    /// <summary>
    /// Scene build indexes; PC3D is the editor scene "Scene_HouseLayout".
    /// </summary>
    public enum SceneType
    {
        PCPerson = 0,
        PC3D = 1,
    }
}
