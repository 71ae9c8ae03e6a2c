namespace DilitechUnityShare
{
    /// <summary>
    /// Values of a plan item's DeleteStatus.
    /// </summary>
    public enum DeleteStatusEnum
    {
        NORMAL = 0,
        DELETE = 1,
    }
}
