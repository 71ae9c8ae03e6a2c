using Newtonsoft.Json.Linq;

namespace Dilitech.Unity.Networks
{
    /// <summary>
    /// Base of the request senders: turns a JSON answer into its model.
    /// </summary>
    public abstract class NetworkRequester
    {
        protected T GetJsonModel<T>(JObject json)
        {
            return json == null ? default(T) : json.ToObject<T>();
        }
    }
}
