using System.Collections.Generic;

/// <summary>
/// One connected part of a PlannarGraph.
/// </summary>
public class SubPlannarGraph
{
    /// <summary>
    /// The part's bounded faces, each the vertex indices of its outline in counter-clockwise
    /// order.
    /// </summary>
    public List<List<int>> faces = new List<List<int>>();
}
