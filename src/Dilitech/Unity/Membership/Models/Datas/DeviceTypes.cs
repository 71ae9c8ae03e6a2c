namespace Dilitech.Unity.Membership.Models.Datas
{
    /// <summary>
    /// Device kinds the membership service knows, numbered as the program's MyDeviceType.
    /// </summary>
    public enum DeviceTypes
    {
        iPad = 2,
    }
}
