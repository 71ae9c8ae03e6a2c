/*
 * Enums naming the kinds of attachment a drawing can hold and the subkinds of floor and wall
 * marks, each numbered from 0 by position.
 */
namespace GaiaDrawingEnginee.Attachment
{
    /// <summary>
    /// Values follow position, so Door is 0 and DoorOpenToLeft, appended last, is 10.
    /// </summary>
    public enum AttachmentType
    {
        Door,
        Window,
        BayWindow,
        FrenchWindow,
        LBayWindow,
        Pass,
        RoomFloorMark,
        Comment,
        WallMark,
        Beam,
        DoorOpenToLeft,
    }

    public enum RoomFloorMarkType
    {
        Toilet,
        Drain,
        UpWaterLevel,
        LowWaterLevel,
        Pipe,
        Pillar,
    }

    public enum WallMarkType
    {
        ForceElectricityBox,
        WeekElectricityBox,
        Radiator,
        NaturalGasMeter,
        HangingStove,
        AirConditionVent,
        Switch,
        WaterMeter,
        ThreeHoles,
        FineHoles,
        CableTV,
        NetWorkSocket,
        WallColumn,
        Flue,
        WallBeam,
    }
}
