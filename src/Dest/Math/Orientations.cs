namespace Dest.Math
{
    /// <summary>
    /// Winding of a polygon's vertices; CounterClockwise is another name for CCW.
    /// </summary>
    public enum Orientations
    {
        None,
        CW,
        CCW,
        CounterClockwise = CCW,
    }
}
