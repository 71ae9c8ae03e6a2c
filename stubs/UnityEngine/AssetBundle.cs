// Stands in for the engine's UnityEngine.AssetBundle: the engine's bundle format cannot be read here, so a bundle
// holds the bytes it was given; a placeholder model bundle ("UnityFS placeholder model <id> [<length> <width>
// <height>]", sizes in millimetres) gives a blank box model of that size as its main asset.
using System;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        const string PlaceholderModel = "UnityFS placeholder model ";

        byte[] data;
        Object asset;

        AssetBundle(byte[] data)
        {
            this.data = data;
        }

        // The asset the bundle was built around: the blank model of a placeholder model bundle, else none.
        public Object mainAsset
        {
            get
            {
                if (asset == null && data != null)
                {
                    string text = Encoding.ASCII.GetString(data, 0, Math.Min(data.Length, 200));
                    if (text.StartsWith(PlaceholderModel, StringComparison.Ordinal))
                    {
                        asset = Model(text.Substring(PlaceholderModel.Length).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    }
                }
                return asset;
            }
        }

        // Loads a bundle from bytes; the request is done at once.
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest(new AssetBundle(binary));
        }

        // Frees the bundle's data; loaded assets are kept either way.
        public void Unload(bool unloadAllLoadedObjects)
        {
            data = null;
        }

        // A model laid out as the program's bundles are: root, model, then its mesh and the hidden picking mesh
        // ("Furniture_XNT"), each a box standing on the floor, length along x, height along y, width along z.
        static GameObject Model(string[] words)
        {
            Vector3 size = Vector3.one;
            if (words.Length >= 4)
            {
                size = new Vector3(Millimetres(words[1]), Millimetres(words[3]), Millimetres(words[2]));
            }
            return Engine.NewPrefab("Model" + (words.Length > 0 ? words[0] : ""), root =>
            {
                GameObject model = new GameObject("Model");
                model.transform.SetParent(root.transform, false);
                foreach (string part in new[] { "Mesh", "Furniture_XNT" })
                {
                    GameObject mesh = new GameObject(part, typeof(MeshFilter), typeof(MeshRenderer));
                    mesh.transform.SetParent(model.transform, false);
                    mesh.GetComponent<MeshFilter>().sharedMesh = Box(size);
                    // Each part has its own material, as a real model's parts have.
                    mesh.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = part };
                }
            });
        }

        static float Millimetres(string word)
        {
            float value;
            return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value > 0f ? value / 1000f : 1f;
        }

        // A box of the given size whose bottom face is centred on the origin.
        static Mesh Box(Vector3 size)
        {
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                corners[i] = new Vector3(((i & 1) == 0 ? -0.5f : 0.5f) * size.x, (i & 2) == 0 ? 0f : size.y, ((i & 4) == 0 ? -0.5f : 0.5f) * size.z);
            }
            Mesh mesh = new Mesh();
            mesh.vertices = corners;
            mesh.triangles = new[]
            {
                0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4,
                2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5,
            };
            return mesh;
        }
    }
}
