// Stands in for SFB's ExtensionFilter (StandaloneFileBrowser): a named group of file extensions for a file dialog.
namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }
}
