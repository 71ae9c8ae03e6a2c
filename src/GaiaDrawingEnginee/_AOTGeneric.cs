/*
 * Declares one List field for each of seven engine types and a Stack of DrawingResult, so those
 * concrete generic types are referenced in the assembly; the fields are never read.
 */
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using System.Collections.Generic;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// 为了适应IOS链接类型问题
    /// </summary>
    class _AOTGeneric
    {
        List<GaiaRoom> rooms = new List<GaiaRoom>();
        List<GaiaWall> walls = new List<GaiaWall>();
        List<GaiaPoint> points = new List<GaiaPoint>();
        List<Comment> comments = new List<Comment>();
        List<DoubleFaceAttachment> doubleFaceAttachments = new List<DoubleFaceAttachment>();
        List<RoomFloorMark> roomFoorMarks = new List<RoomFloorMark>();
        List<WallMark> wallMarks = new List<WallMark>();
        Stack<DrawingResult> stackDrawingReulst = new Stack<DrawingResult>();
    }
}
