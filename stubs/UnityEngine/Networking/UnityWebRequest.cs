// Stands in for the engine's UnityEngine.Networking.UnityWebRequest: a real HTTP request (HttpWebRequest) or file://
// read, run off the main thread; its results land on the engine loop (Engine.Post), where the operation completes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3
        }

        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        private readonly string method;
        private readonly UploadHandler uploadHandler;
        private UnityWebRequestAsyncOperation operation;
        private volatile bool aborted;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; }
        public DownloadHandler downloadHandler { get; set; }

        // Seconds; 0 waits as long as the transfer takes.
        public int timeout { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; }
        public ulong downloadedBytes { get; private set; }

        public bool isNetworkError
        {
            get { return result == Result.ConnectionError; }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            string boundary = "----" + Guid.NewGuid().ToString("N");
            var body = new MemoryStream();
            foreach (IMultipartFormSection section in multipartFormSections)
            {
                var head = new StringBuilder("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + section.sectionName + "\"");
                if (section.fileName != null)
                {
                    head.Append("; filename=\"" + section.fileName + "\"");
                }
                head.Append("\r\n");
                if (section.contentType != null)
                {
                    head.Append("Content-Type: " + section.contentType + "\r\n");
                }
                head.Append("\r\n");
                byte[] headBytes = Encoding.UTF8.GetBytes(head.ToString());
                body.Write(headBytes, 0, headBytes.Length);
                body.Write(section.sectionData, 0, section.sectionData.Length);
                body.Write(new byte[] { 13, 10 }, 0, 2);
            }
            byte[] tail = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
            body.Write(tail, 0, tail.Length);
            var upload = new UploadHandlerRaw(body.ToArray()) { contentType = "multipart/form-data; boundary=" + boundary };
            return new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), upload);
        }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call here hands back the same operation and starts no new transfer, where
            // Unity throws because the request has already been sent.
            if (operation != null)
            {
                return operation;
            }
            operation = new UnityWebRequestAsyncOperation(this);
            new Thread(Transfer) { IsBackground = true }.Start();
            return operation;
        }

        public UnityWebRequestAsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Dispose()
        {
            aborted = true;
        }

        // Runs on a worker thread: fetches the body, then hands the outcome to the loop.
        void Transfer()
        {
            byte[] data = null;
            long code = 0;
            string err = null;
            Result res = Result.Success;
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    data = File.ReadAllBytes(uri.LocalPath);
                }
                else
                {
                    data = Http(uri, out code);
                    if (code >= 400)
                    {
                        res = Result.ProtocolError;
                        // The reason phrase here is the HttpStatusCode member name, so a 404 reads
                        // "HTTP/1.1 404 NotFound" and a code with no member shows only its number,
                        // unlike Unity's spaced phrase such as "Not Found".
                        err = "HTTP/1.1 " + code + " " + (HttpStatusCode)code;
                    }
                }
            }
            catch (Exception e)
            {
                res = Result.ConnectionError;
                err = e is WebException we && we.Status == WebExceptionStatus.Timeout ? "Request timeout" : e.Message;
            }
            Engine.Post(() => Finish(data, code, err, res));
        }

        byte[] Http(Uri uri, out long code)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            if (timeout > 0)
            {
                request.Timeout = timeout * 1000;
                request.ReadWriteTimeout = timeout * 1000;
            }
            foreach (KeyValuePair<string, string> h in headers)
            {
                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    request.ContentType = h.Value;
                }
                else
                {
                    request.Headers[h.Key] = h.Value;
                }
            }
            byte[] upload = uploadHandler?.data;
            if (upload != null)
            {
                if (request.ContentType == null)
                {
                    request.ContentType = uploadHandler.contentType ?? "application/octet-stream";
                }
                request.ContentLength = upload.Length;
                using (Stream s = request.GetRequestStream())
                {
                    s.Write(upload, 0, upload.Length);
                }
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response is HttpWebResponse)
            {
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            using (Stream s = response.GetResponseStream())
            {
                code = (long)response.StatusCode;
                var buffer = new MemoryStream();
                s.CopyTo(buffer);
                return buffer.ToArray();
            }
        }

        void Finish(byte[] data, long code, string err, Result res)
        {
            if (aborted && res == Result.Success)
            {
                res = Result.ConnectionError;
                err = "Request aborted";
                data = null;
            }
            responseCode = code;
            error = err;
            result = res;
            if (data != null)
            {
                // Here downloadedBytes stays 0 until the whole body has arrived and is then set at
                // once, while Unity raises it as data comes in.
                downloadedBytes = (ulong)data.Length;
                downloadHandler?.Receive(data);
            }
            isDone = true;
            operation.Complete();
        }
    }
}
