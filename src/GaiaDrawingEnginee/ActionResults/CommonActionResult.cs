using System;

namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// Outcome of one engine call: whether it succeeded and, when it failed, the reason.
    /// </summary>
    public class CommonActionResult
    {
        public bool IsSuccess { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// Runs the action; an exception is not passed on but marks the result failed with its
        /// message, and is written to the engine log.
        /// </summary>
        public void Invoke(Action action)
        {
            try
            {
                action();
                IsSuccess = true;
            }
            catch (Exception ex)
            {
                IsSuccess = false;
                ErrorMessage = ex.Message;
                WriteLogContext.WriteLog(ex.Message + ex.StackTrace);
            }
        }
    }
}
