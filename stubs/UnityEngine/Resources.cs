// Stands in for the engine's UnityEngine.Resources. A prefab path gives a blank placeholder GameObject (an asset:
// not in a scene, not awake) filled by the host's Engine.AddPrefab build for that path, else carrying the project's
// MonoBehaviour named like the path's last part, if there is one;
// UI prefabs hold a RectTransform, so placeholders do. Text, images and shaders (blank placeholder files) are read from the data folder: setting "resources", else Resources/ beside src/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };

        static string Folder
        {
            get
            {
                string set = Engine.Setting("resources");
                if (set != null)
                {
                    return set;
                }
                for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
                {
                    if (Directory.Exists(Path.Combine(d.FullName, "src")))
                    {
                        return Path.Combine(d.FullName, "Resources");
                    }
                }
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
            }
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = DataFile(path);
            // A path loaded as a GameObject, or as Object with no data file, gets a placeholder
            // even when nothing is defined for it, unlike Unity, which returns null for a path
            // with no asset.
            if (typeof(GameObject) == systemTypeInstance || typeof(Component).IsAssignableFrom(systemTypeInstance) || (file == null && systemTypeInstance == typeof(Object)))
            {
                GameObject prefab = Prefab(path);
                return systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object) ? prefab : prefab.GetComponent(systemTypeInstance);
            }
            if (file == null)
            {
                return null;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            bool image = imageExtensions.Contains(Path.GetExtension(file).ToLowerInvariant());
            if (image && systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
            {
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(file));
                texture.name = name;
                return texture;
            }
            if (image && systemTypeInstance == typeof(Sprite))
            {
                Texture2D texture = (Texture2D)Load(path, typeof(Texture2D));
                Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                sprite.name = name;
                return sprite;
            }
            if (Path.GetExtension(file) == ".shader" && systemTypeInstance.IsAssignableFrom(typeof(Shader)))
            {
                return Shader.Find(path);
            }
            if (!image && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return new TextAsset(File.ReadAllBytes(file), name);
            }
            return null;
        }

        // The file under the data folder whose path without extension is the given path.
        static string DataFile(string path)
        {
            string full = Path.Combine(Folder, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault();
        }

        static GameObject Prefab(string path)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab) && prefab)
            {
                return prefab;
            }
            string last = path.Substring(path.LastIndexOf('/') + 1);
            prefab = new GameObject(last, new[] { typeof(RectTransform) }, true);
            prefabs[path] = prefab;
            if (Engine.BuildPrefab(path, prefab))
            {
                return prefab;
            }
            Type script = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a != typeof(Resources).Assembly)
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && string.Equals(t.Name, last, StringComparison.OrdinalIgnoreCase))
                .OrderBy(t => t.Name == last ? 0 : 1)
                .FirstOrDefault();
            if (script != null)
            {
                prefab.AddComponent(script);
            }
            prefabs[path] = prefab;
            return prefab;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // The operation is complete on return and nothing is unloaded, unlike Unity, which
            // frees unreferenced assets asynchronously.
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
