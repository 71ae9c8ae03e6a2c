/*
 * Contract for stepping back and forth through drawing results: results are pushed as they are
 * made, the current one is passed in to step, and two status flags can be read first.
 */
namespace GaiaDrawingEnginee
{
    public enum DirectionType
    {
        Up,
        Donw,
        Left,
        Right,
    }

    public interface IReDoUndoStatus
    {
        bool CanReDo { get; }
        bool CanUnDo { get; }
    }

    public interface IRedoUndoManager : IReDoUndoStatus
    {
        DrawingResult ReDo(DrawingResult currentResult);
        DrawingResult Undo(DrawingResult currentResult);
        void PushDrawingResult(DrawingResult result);
        void Clear();
    }
}
