/*
 * Provides a static, replaceable log callback. Until one is assigned, the WriteLog getter installs
 * _WriteLog, which discards every message, so callers can invoke it without a null check.
 */
using System;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// Gaia 通过上下文对象进行日志记录。
    /// 在使用该库之前，必须预先初始化。
    /// </summary>
    public class WriteLogContext
    {
        /// <summary>
        /// 记录日志内容
        /// </summary>
        private static Action<string> mWriteLog;

        /// <summary>
        /// 记录日志内容
        /// </summary>
        public static Action<string> WriteLog
        {
            get {
                if (mWriteLog == null) {
                    mWriteLog = _WriteLog;
                }
                return WriteLogContext.mWriteLog;
            }
            set {
                // Assigning null makes the next read fall back to the empty _WriteLog.
                WriteLogContext.mWriteLog = value;
            }
        }

        private static void _WriteLog(string mess)
        {
        }
    }
}
