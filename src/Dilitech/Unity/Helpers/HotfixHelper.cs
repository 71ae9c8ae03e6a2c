namespace Dilitech.Unity.Helpers
{
    /// <summary>
    /// Keeps the base address the cloud requests go to.
    /// </summary>
    public class HotfixHelper
    {
        public static HotfixHelper Instance { get; } = new HotfixHelper();

        /// <summary>
        /// Base address ending in '/'.
        /// </summary>
        public string ServerAddress { get; private set; } = "";

        /// <summary>
        /// Takes baseUrl as the server address, unless the ServiceBaseUrl setting names one: the
        /// setting wins, so a configured installation never goes to an address built into code.
        /// </summary>
        public void LoadServerAddress(string baseUrl)
        {
            string address = Settings.Instance.Get("ServiceBaseUrl");
            if (string.IsNullOrEmpty(address))
            {
                address = baseUrl;
            }
            ServerAddress = address.EndsWith("/") ? address : address + "/";
        }
    }
}
