namespace DilitechUnityShare
{
    /// <summary>
    /// Who provides a plan (basicsProviderType / ProviderType): toC plans are handed to the
    /// customer and their rooms cannot be edited or replaced.
    /// </summary>
    public enum EditPlanProviderType
    {
        toC = 2,
    }
}
