using System;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using UnityEngine;

namespace Dilitech.Unity.Helpers
{
    /// <summary>
    /// The program's settings file StreamingAssets/ServiceConfig.xml, one element per setting
    /// under the root: ServiceBaseUrl (base address of the service), Token (access token of the
    /// cloud requests), ModelBundleKey (key of the encrypted model bundles).
    /// </summary>
    public class Settings
    {
        public const string FileName = "ServiceConfig.xml";

        public static Settings Instance { get; } = new Settings();

        /// <summary>
        /// Value of the named setting, or null when the file or the element is missing.
        /// </summary>
        public string Get(string name)
        {
            string path = Path.Combine(Application.streamingAssetsPath, FileName);
            if (!File.Exists(path))
            {
                return null;
            }
            XElement element = XDocument.Parse(File.ReadAllText(path)).Root.Element(name);
            return element == null ? null : element.Value.Trim();
        }

        /// <summary>
        /// Reads the Token setting on a worker thread and hands it to onLoaded (null when unset).
        /// </summary>
        public void LoadSettingAsync(Action<string> onLoaded)
        {
            ThreadPool.QueueUserWorkItem(_ => onLoaded(Get("Token")));
        }
    }
}
