using SweepLineNamespace;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class SweepLineTests
    {
        // Built as DrawHouseImage.CreatePolygon2 builds a room's polygon.
        private static SimplePolygon Room(params float[] xy)
        {
            SimplePolygon polygon = new SimplePolygon();
            for (int i = 0; i < xy.Length; i += 2)
            {
                polygon.AddPoint(new Vector2(xy[i], xy[i + 1]));
            }
            polygon.MakeCounterClockwise().LinkNeighbors();
            return polygon;
        }

        [Fact]
        public void ARoomSplitOffAnOldRoomOverlapsItButItsNeighbourDoesNot()
        {
            SweepLineAlg sweep = new SweepLineAlg();
            // The old room, given clockwise, and the part a new wall cut off it: no edges cross.
            SimplePolygon oldRoom = Room(0, 0, 0, 400, 600, 400, 600, 0);
            SimplePolygon part = Room(0, 0, 300, 0, 300, 400, 0, 400);
            SimplePolygon neighbour = Room(600, 0, 900, 0, 900, 400, 600, 400);

            Assert.True(sweep.CrossWith(part, oldRoom));
            Assert.False(sweep.CrossWith(neighbour, oldRoom));
        }

        [Fact]
        public void ARoomInTheNotchOfAnLShapedRoomDoesNotOverlapIt()
        {
            SimplePolygon lShape = Room(0, 0, 600, 0, 600, 300, 300, 300, 300, 600, 0, 600);
            SimplePolygon notch = Room(300, 300, 600, 300, 600, 600, 300, 600);

            Assert.False(new SweepLineAlg().CrossWith(notch, lShape));
        }
    }
}
