namespace Dt.UI
{
    /// <summary>
    /// Build indices of the scenes by UI: MainIndex is the home scene with the solution lists.
    /// </summary>
    public enum UIIndex
    {
        MainIndex = 0,
    }
}
