/*
 * Exercises the drawing engine directly, with no scene or frames. Each test builds an engine
 * through DrawingEnginee.CreateInstance with three callbacks, starts a room from a first wall
 * segment and a flag point marking its outside, then adds points, closes, undoes, serialises or
 * adds attachments. Every step returns a result whose IsSuccess and ErrorMessage are checked
 * before anything relies on the room. The current room is read again from Result.CurrentRoom after
 * a step, such as an undo or a new room.
 */
using System.Collections.Generic;
using System.Linq;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class DrawingEngineeTests
    {
        /// <summary>
        /// Points are compared within 0.01, because engine coordinates are floats and may differ in
        /// their last digits.
        /// </summary>
        private static bool Near(Vector3 a, Vector3 b)
        {
            return Vector3.Distance(a, b) < 0.01f;
        }

        [Fact]
        public void DrawsAClosedRoomThenUndoesTheClosing()
        {
            // Created as AccurateDrawCreateGObj does: API log, log, undo/redo status callback.
            var apiLog = new List<string>();
            // The third callback assigns status each time the engine reports its undo/redo state,
            // so the asserts below read the latest report.
            IReDoUndoStatus status = null;
            var engine = DrawingEnginee.CreateInstance(apiLog.Add, s => { }, s => status = s);

            // The closing flag point marks the outside of the room.
            var start = engine.Start(new Vector3(0, 0, 0), new Vector3(0, 0, 300), new List<Vector3> { new Vector3(-50, 0, 150) });
            // Passing ErrorMessage as the assert message shows the engine's reason if this step
            // fails.
            Assert.True(start.IsSuccess, start.ErrorMessage);
            GaiaRoom room = engine.Result.CurrentRoom;

            // The first wall runs from (0,0,0) to (0,0,300). Adding (400,0,300) makes a second
            // wall of 400 along x, so three corners of a 400 by 300 rectangle are known.
            var added = engine.AddPointToRoom(room, room.GetLastPoint(), new Vector3(400, 0, 300));
            Assert.True(added.IsSuccess, added.ErrorMessage);
            // The rectangle's missing corner is offered to close the room.
            Assert.Contains(added.SuggestionClosingPoints, p => Near(p, new Vector3(400, 0, 0)));

            // Closing to (400,0,0) adds the third wall, and the engine adds a fourth back to the
            // start.
            var closed = engine.CloseRoom(room, room.GetLastPoint(), new Vector3(400, 0, 0));
            Assert.True(closed.IsSuccess, closed.ErrorMessage);
            Assert.True(room.IsClosed);
            Assert.Equal(4, room.GetWalls().Count);
            // Each wall starts where the one before it ends, round the 4 x 3 m rectangle.
            var walls = room.GetWalls();
            for (int i = 0; i < walls.Count; i++)
            {
                // Assert.Same requires the walls to share the corner objects, not merely equal
                // coordinates.
                Assert.Same(walls[i].EndingPoint, walls[(i + 1) % walls.Count].StartingPoint);
            }
            // A 400 by 300 outline has an area of 120000 in plan units, which is reported as 12,
            // checked to three decimals.
            Assert.Equal(12f, GaiaRoom.GetGaiaRoomArea(room.GetPoints()), 3);
            Assert.NotEmpty(apiLog);
            Assert.True(status.CanUnDo);

            // Undo reverses only the closing. The room keeps its GUID but is open again with its
            // two earlier walls, ending at (400,0,300).
            engine.Undo();
            GaiaRoom undone = engine.Result.CurrentRoom;
            Assert.Equal(room.GUID, undone.GUID);
            Assert.False(undone.IsClosed);
            Assert.Equal(2, undone.GetWalls().Count);
            Assert.True(Near(undone.GetLastPoint().ToVector3(), new Vector3(400, 0, 300)));
            Assert.True(status.CanReDo);

            // A plan saved under a comma-decimal culture reads back with the same coordinates.
            var half = DrawingEnginee.CreateInstance(s => { }, s => { }, s => { });
            // Both points have x = 0.5, which a culture-sensitive formatter under de-DE writes as
            // 0,5. The reloaded X values therefore show whether ToString wrote them in a form
            // Wakeup reads back.
            half.Start(new Vector3(0.5f, 0, 0), new Vector3(0.5f, 0, 300), new List<Vector3> { new Vector3(-50, 0, 150) });
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            string xml;
            try
            {
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                xml = half.ToString();
            }
            finally
            {
                // The culture is restored in finally, so a throwing ToString does not leave de-DE
                // set for later tests.
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
            var loaded = DrawingEnginee.Wakeup(xml, s => { }, s => { }, s => { });
            Assert.All(loaded.Result.DataContext.GetPoints(), p => Assert.Equal(0.5f, p.X));
        }

        [Fact]
        public void WindowOnOneWallMayBeDraggedToAnotherWall()
        {
            var engine = DrawingEnginee.CreateInstance(s => { }, s => { }, s => { });
            engine.Start(new Vector3(0, 0, 0), new Vector3(0, 0, 300), new List<Vector3> { new Vector3(-50, 0, 150) });
            var added = engine.AddDoubleFaceAttachment(engine.Result.CurrentRoom.GetWalls()[0], AttachmentType.Window,
                new Specification3 { Width = 24, Length = 100, Height = 150 }, 150, 90, true);
            Assert.True(added.IsSuccess, added.ErrorMessage);
            Assert.True(added.Attachment.canDragToOtherWall());
        }

        [Fact]
        public void NewWallAlongADiagonalWindowWallTakesTheWindowsBackSide()
        {
            var engine = DrawingEnginee.CreateInstance(s => { }, s => { }, s => { });
            // The first room is a right triangle. Its start wall goes from (0,0,0) to (0,0,300.5),
            // and closing to (300.5,0,0) makes wall index 1 the diagonal between those two points.
            engine.Start(new Vector3(0, 0, 0), new Vector3(0, 0, 300.5f), new List<Vector3> { new Vector3(-50, 0, 150) });
            GaiaRoom first = engine.Result.CurrentRoom;
            Assert.True(engine.CloseRoom(first, first.GetLastPoint(), new Vector3(300.5f, 0, 0)).IsSuccess);
            var window = engine.AddDoubleFaceAttachment(first.GetWalls()[1], AttachmentType.Window,
                new Specification3 { Width = 24, Length = 100, Height = 150 }, 200, 90, true).Attachment;

            // The second room's new wall runs parallel to the diagonal, 10 outside the window's wall.
            Assert.True(engine.TransformationCreateNewRoom(new Vector3(150, 0, 450), new Vector3(109.6f, 0, 205f), new List<Vector3> { new Vector3(400, 0, 400) }).IsSuccess);
            GaiaRoom second = engine.Result.CurrentRoom;
            // The step from (109.6,0,205) to (286.4,0,28.2) is (176.8,−176.8), parallel to the
            // diagonal. Both points have x+z = 314.6 against the diagonal's 300.5, so they lie
            // 14.1/√2 ≈ 10 away.
            var added = engine.AddPointToRoom(second, second.GetLastPoint(), new Vector3(286.4f, 0, 28.2f));
            Assert.True(added.IsSuccess, added.ErrorMessage);
            // Once the new wall lies along the window's wall, the window records a back-side wall
            // GUID.
            Assert.NotNull(window.AttachedWallBackGUID);
        }
    }
}
