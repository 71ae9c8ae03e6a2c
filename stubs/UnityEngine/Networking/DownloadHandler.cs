// Stands in for the engine's UnityEngine.Networking.DownloadHandler: keeps a request's received body.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : IDisposable
    {
        private byte[] received;

        public byte[] data
        {
            get { return received; }
        }

        // The body as text: UTF-8 unless a byte-order mark says otherwise.
        public string text
        {
            get
            {
                if (received == null)
                {
                    return string.Empty;
                }
                using (var reader = new StreamReader(new MemoryStream(received), Encoding.UTF8, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public void Dispose()
        {
            received = null;
        }

        internal virtual void Receive(byte[] body)
        {
            received = body;
        }
    }
}
