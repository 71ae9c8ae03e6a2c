using System;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// 异常
    /// </summary>
    public class DrawingEngineeException : Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="message"></param>
        public DrawingEngineeException(string message):base(message)
        {
        }
    }
}
