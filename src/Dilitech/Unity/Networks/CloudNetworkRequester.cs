using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Dilitech.Unity.Helpers;
using Dilitech.Unity.Tokens;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dilitech.Unity.Networks
{
    /// <summary>
    /// Posts request models as JSON to the cloud service at HotfixHelper's server address, one
    /// route per model type, with the token of TokenHelper.
    /// </summary>
    public class CloudNetworkRequester
    {
        private static CloudNetworkRequester instance;

        /// <summary>
        /// Milliseconds after which a request counts as timed out.
        /// </summary>
        public int TimeoutMilliseconds = 30000;

        public static CloudNetworkRequester Instance()
        {
            if (instance == null)
            {
                instance = new CloudNetworkRequester();
            }
            return instance;
        }

        /// <summary>
        /// Sends dto on a worker thread; onResponse gets the JSON answer, onTimeout runs when no
        /// answer comes (timeout, network error or a body that is no JSON object).
        /// </summary>
        public void Request(object dto, Action<JObject> onResponse, Action onTimeout)
        {
            string url = HotfixHelper.Instance.ServerAddress + dto.GetType().Name;
            string body = JsonConvert.SerializeObject(dto);
            string token = TokenHelper.Instance.Token;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                JObject answer = null;
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "POST";
                    request.ContentType = "application/json";
                    request.Timeout = TimeoutMilliseconds;
                    if (!string.IsNullOrEmpty(token))
                    {
                        request.Headers["Token"] = token;
                    }
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                    using (WebResponse response = request.GetResponse())
                    using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        answer = JObject.Parse(reader.ReadToEnd());
                    }
                }
                catch (Exception)
                {
                    answer = null;
                }
                if (answer != null)
                {
                    onResponse?.Invoke(answer);
                }
                else
                {
                    onTimeout?.Invoke();
                }
            });
        }
    }
}
