/*
 * Holds a cloned DrawingResult and, unless Commit runs first, passes that clone to the callback on
 * Dispose, so leaving a using block without Commit sends the saved value back. A null callback
 * throws in the constructor.
 */
using System;

namespace GaiaDrawingEnginee
{
    class TransactionalVariableScope : IDisposable
    {
        public DrawingResult ClonedValue { get; private set; }
        public bool HasCommitted { get; private set; }
        private Action<DrawingResult> uncommitCallback;
        public TransactionalVariableScope(DrawingResult t, DrawingResult cloneValue, Action<DrawingResult> uncommitCallback)
        {
            this.HasCommitted = false;
            this.ClonedValue = cloneValue;
            this.uncommitCallback = uncommitCallback;
            if (this.uncommitCallback == null)
            {
                throw new DrawingEngineeException("Please provide uncommit callback");
            }
        }

        public void Commit() {
            this.HasCommitted = true;
        }

        public void Dispose()
        {
            if (!HasCommitted)
            {
                this.uncommitCallback(this.ClonedValue);
            }
        }
    }
}
