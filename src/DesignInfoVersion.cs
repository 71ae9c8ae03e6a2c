/// <summary>
/// The ProviderVersion values of a design; a design started now is of the new version.
/// </summary>
public static class DesignInfoVersion
{
    public const int NewVersion = 2;
}
