namespace DilitechUnityShare.Manager
{
    /// <summary>
    /// DeleteStatus value of an item that has been deleted.
    /// </summary>
    public static class DeviceStatus
    {
        public const int Delete = 1;
    }
}
