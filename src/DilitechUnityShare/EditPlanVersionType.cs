namespace DilitechUnityShare
{
    /// <summary>
    /// Plan generator version (ProviderVersion): 2 is a plan of the precise drawing engine.
    /// </summary>
    public enum EditPlanVersionType
    {
        AccurateDraw = 2,
    }
}
