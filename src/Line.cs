/// <summary>
/// An edge of a PlannarGraph, given by the indices of its two vertices.
/// </summary>
public class Line
{
    public int startindex;

    public int endindex;
}
