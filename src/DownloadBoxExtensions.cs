/*
 * Treats keyed dictionaries of loading boxes as a registry. Destroy removes a key, and for
 * GameObject values also destroys the object; keys that are absent are ignored. AfterDownload and
 * AfterDownloaded tint a box's material green when it has a Renderer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class DownloadBoxExtensions
{
    public static void AfterDownload(this Dictionary<string, GameObject> dict, string key)
    {
        if (dict.Keys.Contains(key) && dict[key] != null)
        {
            dict[key].AfterDownloaded();
        }
    }

    public static void Destroy(this Dictionary<string, string> dict, string key)
    {
        if (dict.Keys.Contains(key))
        {
            dict.Remove(key);
        }
    }

    public static void Destroy(this Dictionary<string, GameObject> dict, string key)
    {
        if (dict.Keys.Contains(key))
        {
            if (dict[key] != null)
            {
                // Object.Destroy takes effect at the end of the frame, but the key is removed at
                // once, so later lookups miss it immediately.
                Object.Destroy(dict[key]);
            }
            dict.Remove(key);
        }
    }

    public static void AfterDownloaded(this GameObject gameObject)
    {
        if (gameObject != null && gameObject.GetComponent<Renderer>() != null)
        {
            gameObject.GetComponent<Renderer>().material.color = Color.green;
        }
    }
}
