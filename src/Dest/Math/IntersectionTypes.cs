namespace Dest.Math
{
    /// <summary>
    /// What two shapes have in common: nothing, one point, or a piece of a segment.
    /// </summary>
    public enum IntersectionTypes
    {
        Empty,
        Point,
        Segment,
    }
}
