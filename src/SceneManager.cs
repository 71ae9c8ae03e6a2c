/// <summary>
/// The engine's scene manager, with the build index of the personal scene "Scene_Personal". Files
/// that name SceneManager without importing UnityEngine.SceneManagement reach the engine's members
/// through it as well.
/// </summary>
public class SceneManager : UnityEngine.SceneManagement.SceneManager
{
    public const int Scene_Person = 0;
}
