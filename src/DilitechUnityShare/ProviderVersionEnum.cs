namespace DilitechUnityShare
{
    /// <summary>
    /// Plan generator version (ProviderVersion) by number.
    /// </summary>
    public enum ProviderVersionEnum
    {
        V_2 = 2,
    }
}
