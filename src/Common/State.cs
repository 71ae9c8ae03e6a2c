namespace Common
{
    /// <summary>
    /// Values of a placed custom image's State: Del marks a deleted one.
    /// </summary>
    public static class State
    {
        public const int Del = 1;
    }
}
