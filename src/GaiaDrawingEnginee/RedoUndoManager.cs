/*
 * Keeps undo and redo histories of DrawingResult snapshots on two stacks. Every stored entry is a
 * Clone of the result passed in, so later edits to the live result do not reach the history. Undo
 * and ReDo each take the current result, push its clone onto the opposite stack and return the
 * popped snapshot for the caller to apply. Every change, including Clear, reports itself through
 * RedoUndoChangedCallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GaiaDrawingEnginee
{
    public class RedoUndoManager : IRedoUndoManager, IReDoUndoStatus
    {
        private Stack<DrawingResult> mUndoStacks;
        private Stack<DrawingResult> mReDoStacks;

        public Action<IReDoUndoStatus> RedoUndoChangedCallback { get; set; }

        public RedoUndoManager()
        {
            mUndoStacks=new Stack<DrawingResult>();
            mReDoStacks=new Stack<DrawingResult>();
        }

        public void PushDrawingResult(DrawingResult result)
        {
            var clonedResult = result.Clone();
            // A new action starts a fresh branch, so anything that could be redone is dropped.
            mReDoStacks.Clear();
            mUndoStacks.Push(clonedResult);
            if (RedoUndoChangedCallback != null)
            {
                RedoUndoChangedCallback(this);
            }
        }

        public DrawingResult Undo(DrawingResult currentResult)
        {
            // Callers should check CanUnDo first; an empty undo stack throws.
            if (!CanUnDo)
            {
                throw new Exception("Can't undo");
            }
            var result = mUndoStacks.Pop();
            mReDoStacks.Push(currentResult.Clone());
            if (RedoUndoChangedCallback != null)
            {
                RedoUndoChangedCallback(this);
            }
            return result;
        }

        public DrawingResult ReDo(DrawingResult currentResult)
        {
            if (!CanReDo)
            {
                throw new Exception("Can't redo");
            }
            mUndoStacks.Push(currentResult.Clone());
            var result = mReDoStacks.Pop();
            if (RedoUndoChangedCallback != null)
            {
                RedoUndoChangedCallback(this);
            }
            return result;
        }

        public bool CanReDo
        {
            get { return mReDoStacks.Count > 0; }
        }

        public bool CanUnDo
        {
            get { return mUndoStacks.Count > 0; }
        }

        /// <summary>
        /// Releases each stored snapshot's DataContext and detaches it before emptying both stacks;
        /// unlike Clear it does not raise the callback.
        /// </summary>
        internal void ClearRecourses()
        {
            mUndoStacks.ToList().ForEach(t =>
            {
                t.DataContext.ClearRecourses();
                t.DataContext = null;
            });
            mUndoStacks.Clear();
            mReDoStacks.ToList().ForEach(t =>
            {
                t.DataContext.ClearRecourses();
                t.DataContext = null;
            });
            mReDoStacks.Clear();
        }

        public void Clear()
        {
            ClearRecourses();
            if (RedoUndoChangedCallback != null)
            {
                RedoUndoChangedCallback(this);
            }
        }
    }
}
