// Stands in for the engine's UnityEngine.Shader: a named shader; nothing is compiled or run.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> Loaded = new Dictionary<string, Shader>();

        // The queue a material on this shader draws in: the built-in transparent shaders draw after opaque ones.
        public int renderQueue => name.Contains("Transparent") ? 3000 : 2000;

        // Nothing runs on a GPU, so every shader can be used.
        public bool isSupported => true;

        // The one shader of that name; every name is taken as present, since no shader files exist here.
        public static Shader Find(string name)
        {
            lock (Loaded)
            {
                if (!Loaded.TryGetValue(name, out Shader shader))
                {
                    shader = new Shader { name = name };
                    Loaded[name] = shader;
                }
                return shader;
            }
        }
    }
}
