// Stands in for the engine's UnityEngine.AssetBundle: the engine's bundle format cannot be read here, so a bundle
// only holds the bytes it was given and has no main asset.
namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        byte[] data;

        AssetBundle(byte[] data)
        {
            this.data = data;
        }

        // The asset the bundle was built around; none, as the stand-in does not read bundles.
        public Object mainAsset
        {
            get { return null; }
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
