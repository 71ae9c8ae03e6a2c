// Stands in for the engine's UnityEngine.AssetBundle: the engine's bundle format cannot be read here, so a bundle
// holds the bytes it was given; its main asset is the texture those bytes hold when they are an image, else a
// placeholder model.
namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        byte[] data;

        AssetBundle(byte[] data)
        {
            this.data = data;
        }

        // The asset the bundle was built around: the image its bytes hold, else a blank model in the shape the
        // program's models have (a root, its model, and the Furniture_XNT box that gives its size, hidden when shown).
        public Object mainAsset
        {
            get
            {
                if (data == null)
                {
                    return null;
                }
                // A PNG or JPEG file's first bytes.
                bool image = data.Length > 4 && ((data[0] == 0x89 && data[1] == 0x50) || (data[0] == 0xFF && data[1] == 0xD8));
                Texture2D texture = new Texture2D(2, 2);
                if (image && texture.LoadImage(data))
                {
                    return texture;
                }
                return Engine.NewPrefab("Model", p =>
                {
                    GameObject model = new GameObject("Model", typeof(MeshFilter), typeof(MeshRenderer));
                    model.transform.SetParent(p.transform, false);
                    new GameObject("Furniture_XNT", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider)).transform.SetParent(model.transform, false);
                });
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
    }
}
