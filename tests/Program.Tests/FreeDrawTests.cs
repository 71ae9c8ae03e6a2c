using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Program.Tests
{
    public class FreeDrawTests
    {
        [Fact]
        public void RoomsAreTheBoundedFacesOfEachPartWithoutDanglingWalls()
        {
            PlannarGraph graph = new PlannarGraph();
            float[,] xy = { { 0, 0 }, { 1, 0 }, { 2, 0 }, { 2, 1 }, { 1, 1 }, { 0, 1 }, { 0.5f, 0.5f }, { 5, 5 }, { 6, 5 }, { 5, 6 } };
            for (int i = 0; i < xy.GetLength(0); i++)
            {
                graph.addVertex(xy[i, 0], xy[i, 1]);
            }
            // Two rooms sharing the wall 1-4, a wall 0-6 ending inside the first, a repeated wall,
            // a loop, and a separate triangle.
            int[,] edges = { { 0, 1 }, { 1, 2 }, { 2, 3 }, { 3, 4 }, { 4, 5 }, { 5, 0 }, { 1, 4 }, { 0, 6 }, { 4, 1 }, { 9, 9 }, { 7, 8 }, { 8, 9 }, { 9, 7 } };
            for (int i = 0; i < edges.GetLength(0); i++)
            {
                graph.addEdge(edges[i, 0], edges[i, 1]);
            }

            graph.embedding();

            List<string> rooms = graph.subGraphSet.Select(p => string.Join(";", p.faces.Select(f => string.Join(",", f.OrderBy(v => v))).OrderBy(s => s))).ToList();
            Assert.Equal(new[] { "0,1,4,5;1,2,3,4", "7,8,9" }, rooms);
        }
    }
}
