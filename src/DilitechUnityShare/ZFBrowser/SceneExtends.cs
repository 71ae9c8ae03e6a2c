namespace DilitechUnityShare.ZFBrowser
{
    /// <summary>
    /// Build indices of the scenes: Designer is the 2D/3D editor scene.
    /// </summary>
    public static class SceneExtends
    {
        public const int Designer = 1;
    }
}
