// The replacement of the program's server (the real one cannot be had): an HttpListener on the base address of
// StreamingAssets/ServiceConfig.xml (this machine) that answers `POST api/<Kind>` (JSON body, or a multipart form
// with a "json" part and file parts) from its own store, a data folder of JSON files, and serves the files it
// stores under `files/`. Each kind is a static method of the partial class Api with that name.
// Usage: Server.exe [--data <folder>] [--config <ServiceConfig.xml>]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Arg(args, "--data") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".interior-design-server");
            string config = Arg(args, "--config") ?? FindConfig();
            string baseUrl = XDocument.Load(config).Root.Element("ServiceBaseUrl").Value;
            Listener listener = Listener.Start(baseUrl, data);
            Console.WriteLine("Server listening on " + listener.BaseUrl + " with data in " + Path.GetFullPath(data));
            new ManualResetEvent(false).WaitOne();
            return 0;
        }

        static string Arg(string[] args, string name)
        {
            int i = Array.IndexOf(args, name);
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }

        // StreamingAssets/ServiceConfig.xml of the repository above the exe.
        static string FindConfig()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
            {
                string file = Path.Combine(d.FullName, "StreamingAssets", "ServiceConfig.xml");
                if (File.Exists(file))
                {
                    return file;
                }
            }
            throw new FileNotFoundException("StreamingAssets/ServiceConfig.xml not found above " + AppDomain.CurrentDomain.BaseDirectory);
        }
    }

    /// <summary>
    /// One request: its kind, its JSON body, the uploaded files by part name, and the store it is answered from.
    /// </summary>
    public sealed class Request
    {
        public string Kind;
        public JObject Body = new JObject();
        public Dictionary<string, Upload> Files = new Dictionary<string, Upload>();
        public Store Store;
        public string BaseUrl;
    }

    public sealed class Upload
    {
        public string FileName;
        public byte[] Data;
    }

    /// <summary>
    /// The HTTP listener: dispatches api/<Kind> to Api.<Kind>(Request) and serves stored files.
    /// </summary>
    public sealed class Listener
    {
        readonly HttpListener http = new HttpListener();
        public string BaseUrl;
        public Store Store;

        public static Listener Start(string baseUrl, string dataFolder)
        {
            Listener l = new Listener { BaseUrl = baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/" };
            l.Store = new Store(dataFolder, l.BaseUrl);
            l.http.Prefixes.Add(l.BaseUrl);
            l.http.Start();
            new Thread(l.Loop) { IsBackground = true, Name = "Server" }.Start();
            return l;
        }

        public void Stop()
        {
            http.Close();
        }

        void Loop()
        {
            while (http.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = http.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath.TrimStart('/');
                if (path.StartsWith("api/", StringComparison.OrdinalIgnoreCase))
                {
                    string reply = Dispatch(path.Substring(4), context.Request);
                    Write(context, Encoding.UTF8.GetBytes(reply), "application/json; charset=utf-8");
                }
                else
                {
                    string file = Store.LocalFile(Uri.UnescapeDataString(path));
                    if (file == null)
                    {
                        context.Response.StatusCode = 404;
                        Write(context, Encoding.UTF8.GetBytes("not found"), "text/plain");
                    }
                    else
                    {
                        Write(context, File.ReadAllBytes(file), ContentType(file));
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                try
                {
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        string Dispatch(string kind, HttpListenerRequest http)
        {
            Request request = new Request { Kind = kind, Store = Store, BaseUrl = BaseUrl };
            byte[] body;
            using (MemoryStream m = new MemoryStream())
            {
                http.InputStream.CopyTo(m);
                body = m.ToArray();
            }
            string type = http.ContentType ?? "";
            if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            {
                string boundary = type.Split(';').Select(p => p.Trim()).First(p => p.StartsWith("boundary=")).Substring(9).Trim('"');
                foreach (Multipart.Part part in Multipart.Parse(body, boundary))
                {
                    if (part.FileName == null && part.Name == "json")
                    {
                        request.Body = ParseBody(Encoding.UTF8.GetString(part.Data));
                    }
                    else
                    {
                        request.Files[part.Name] = new Upload { FileName = part.FileName ?? part.Name, Data = part.Data };
                    }
                }
            }
            else if (body.Length > 0)
            {
                request.Body = ParseBody(Encoding.UTF8.GetString(body));
            }
            MethodInfo method = typeof(Api).GetMethod(kind, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            object reply;
            if (method == null)
            {
                reply = Reply.Fail("Unknown request kind " + kind);
            }
            else
            {
                try
                {
                    lock (Store)
                    {
                        reply = method.Invoke(null, new object[] { request });
                    }
                }
                catch (TargetInvocationException e)
                {
                    Console.Error.WriteLine(kind + ": " + e.InnerException);
                    reply = Reply.Fail(e.InnerException.Message);
                }
            }
            Console.WriteLine("api/" + kind);
            return reply as string ?? JsonConvert.SerializeObject(reply);
        }

        static JObject ParseBody(string text)
        {
            JToken token = JToken.Parse(text);
            return token as JObject ?? new JObject { ["Value"] = token };
        }

        static void Write(HttpListenerContext context, byte[] bytes, string contentType)
        {
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static string ContentType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png": return "image/png";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".json":
                case ".txt": return "text/plain; charset=utf-8";
                case ".html": return "text/html; charset=utf-8";
                default: return "application/octet-stream";
            }
        }
    }

    /// <summary>
    /// Reads the parts of a multipart/form-data body.
    /// </summary>
    public static class Multipart
    {
        public sealed class Part
        {
            public string Name;
            public string FileName;
            public byte[] Data;
        }

        public static List<Part> Parse(byte[] body, string boundary)
        {
            List<Part> parts = new List<Part>();
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            int at = IndexOf(body, delimiter, 0);
            while (at >= 0)
            {
                int start = at + delimiter.Length;
                if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-')
                {
                    break;
                }
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                int next = IndexOf(body, delimiter, start);
                if (headerEnd < 0 || next < 0)
                {
                    break;
                }
                string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
                int dataStart = headerEnd + 4;
                int dataEnd = next - 2;
                Part part = new Part
                {
                    Name = HeaderValue(headers, "name"),
                    FileName = HeaderValue(headers, "filename"),
                    Data = new byte[Math.Max(0, dataEnd - dataStart)]
                };
                Array.Copy(body, dataStart, part.Data, 0, part.Data.Length);
                parts.Add(part);
                at = next;
            }
            return parts;
        }

        static string HeaderValue(string headers, string key)
        {
            foreach (string piece in headers.Split(';', '\r', '\n'))
            {
                string p = piece.Trim();
                if (p.StartsWith(key + "=\"", StringComparison.OrdinalIgnoreCase))
                {
                    return p.Substring(key.Length + 2).TrimEnd('"');
                }
            }
            return null;
        }

        static int IndexOf(byte[] haystack, byte[] needle, int from)
        {
            for (int i = from; i <= haystack.Length - needle.Length; i++)
            {
                int j = 0;
                while (j < needle.Length && haystack[i + j] == needle[j])
                {
                    j++;
                }
                if (j == needle.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
