// Stands in for the engine's UnityEngine.AssetBundleCreateRequest: what AssetBundle.LoadFromMemoryAsync returns.
namespace UnityEngine
{
    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; }

        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            assetBundle = bundle;
            Complete();
        }
    }
}
