namespace WebApiCommon
{
    /// <summary>
    /// State of a stored item such as a placed custom image: Deleted marks one that was removed.
    /// </summary>
    public enum PStatus
    {
        Deleted = 1,
    }
}
