/*
 * Enum naming one of the three coordinate axes, X, Y or Z, to compare on.
 */
namespace PolygonTool
{
    public enum CompareAxle
    {
        X,
        Y,
        Z,
    }
}
