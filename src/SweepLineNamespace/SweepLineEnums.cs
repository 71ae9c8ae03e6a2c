/*
 * Enums for in or out states and for clockwise or counterclockwise loop winding.
 */
namespace SweepLineNamespace
{
    public enum InOut
    {
        In,
        Out,
    }

    public enum LoopDir
    {
        Clockwise,
        Counterclockwise,
    }
}
