using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A plane graph of plan points and the walls between them. embedding splits it into connected
/// parts and finds each part's bounded faces, which are the rooms.
/// </summary>
public class PlannarGraph
{
    private readonly List<Vector2> vertices = new List<Vector2>();

    private readonly List<List<int>> adjacency = new List<List<int>>();

    /// <summary>
    /// The connected parts found by the last embedding.
    /// </summary>
    public List<SubPlannarGraph> subGraphSet = new List<SubPlannarGraph>();

    public void addVertex(float x, float y)
    {
        vertices.Add(new Vector2(x, y));
        adjacency.Add(new List<int>());
    }

    /// <summary>
    /// Joins two vertices; a loop or a repeated edge is ignored.
    /// </summary>
    public void addEdge(int a, int b)
    {
        if (a != b && !adjacency[a].Contains(b))
        {
            adjacency[a].Add(b);
            adjacency[b].Add(a);
        }
    }

    /// <summary>
    /// Fills subGraphSet: each connected part with its bounded faces. Edges of dangling chains are
    /// dropped first, since they enclose nothing.
    /// </summary>
    public void embedding()
    {
        subGraphSet.Clear();
        List<List<int>> adj = new List<List<int>>();
        foreach (List<int> n in adjacency)
        {
            adj.Add(new List<int>(n));
        }
        Stack<int> ends = new Stack<int>();
        for (int i = 0; i < adj.Count; i++)
        {
            if (adj[i].Count == 1)
            {
                ends.Push(i);
            }
        }
        while (ends.Count > 0)
        {
            int v = ends.Pop();
            if (adj[v].Count != 1)
            {
                continue;
            }
            int w = adj[v][0];
            adj[v].Clear();
            adj[w].Remove(v);
            if (adj[w].Count == 1)
            {
                ends.Push(w);
            }
        }
        // Neighbours in counter-clockwise order around each vertex.
        for (int i = 0; i < adj.Count; i++)
        {
            Vector2 o = vertices[i];
            adj[i].Sort((p, q) => Mathf.Atan2(vertices[p].y - o.y, vertices[p].x - o.x).CompareTo(Mathf.Atan2(vertices[q].y - o.y, vertices[q].x - o.x)));
        }
        bool[] seen = new bool[adj.Count];
        HashSet<long> walked = new HashSet<long>();
        for (int i = 0; i < adj.Count; i++)
        {
            if (seen[i] || adj[i].Count == 0)
            {
                continue;
            }
            SubPlannarGraph part = new SubPlannarGraph();
            Stack<int> stack = new Stack<int>();
            stack.Push(i);
            seen[i] = true;
            while (stack.Count > 0)
            {
                int u = stack.Pop();
                foreach (int v in adj[u])
                {
                    if (!seen[v])
                    {
                        seen[v] = true;
                        stack.Push(v);
                    }
                    // Walks the face left of u->v: at each vertex it takes the edge next
                    // clockwise from the one it came by. Bounded faces come out counter-clockwise,
                    // the outer face clockwise.
                    List<int> face = new List<int>();
                    int a = u, b = v;
                    float area = 0;
                    while (walked.Add((long)a * adj.Count + b))
                    {
                        face.Add(a);
                        area += vertices[a].x * vertices[b].y - vertices[b].x * vertices[a].y;
                        int k = adj[b].IndexOf(a);
                        int c = adj[b][(k + adj[b].Count - 1) % adj[b].Count];
                        a = b;
                        b = c;
                    }
                    if (face.Count >= 3 && area > 0)
                    {
                        part.faces.Add(face);
                    }
                }
            }
            subGraphSet.Add(part);
        }
    }
}
