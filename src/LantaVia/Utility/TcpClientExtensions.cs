using System.Net.Sockets;
using System.Text;

namespace LantaVia.Utility
{
    /// <summary>
    /// Socket helpers of the TCP automation hook.
    /// </summary>
    public static class TcpClientExtensions
    {
        /// <summary>
        /// End flag after each message, as the receiving side reads it.
        /// </summary>
        public const string EndFlag = "__END__";

        /// <summary>
        /// Sends data as UTF-8 followed by the end flag.
        /// </summary>
        public static void SendTcpData(this TcpClient client, string data)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(data + EndFlag);
            NetworkStream stream = client.GetStream();
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }
    }
}
