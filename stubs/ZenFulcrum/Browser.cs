// Stands in for ZenFulcrum's embedded browser component (ZenFulcrum.EmbeddedBrowser.Browser): it holds the URL it is
// sent to and loads nothing. Each navigation counts as finished at once and raises onNavStateChange on the next frame.
using System;
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class Browser : MonoBehaviour
    {
        string url = "";

        public event Action onNavStateChange;

        public string Url
        {
            get { return url; }
            set
            {
                url = value ?? "";
                IsLoaded = true;
                Engine.Post(() =>
                {
                    if (onNavStateChange != null)
                    {
                        onNavStateChange();
                    }
                });
            }
        }

        public bool IsLoaded { get; private set; }

        public bool IsLoadingRaw
        {
            get { return false; }
        }
    }
}
