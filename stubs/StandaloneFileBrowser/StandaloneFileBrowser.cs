// Stands in for SFB's StandaloneFileBrowser: native file and folder dialogs, handed on to Windows Forms. As on
// Windows, the dialog is modal and the callback runs when it closes; a cancelled dialog gives "" or an empty array.
using System;
using System.Linq;
using System.Windows.Forms;

namespace SFB
{
    public static class StandaloneFileBrowser
    {
        public static void OpenFilePanelAsync(string title, string directory, ExtensionFilter[] extensions, bool multiselect, Action<string[]> cb)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = title;
                dialog.InitialDirectory = directory;
                dialog.Filter = Filter(extensions);
                dialog.Multiselect = multiselect;
                cb(dialog.ShowDialog() == DialogResult.OK ? dialog.FileNames : new string[0]);
            }
        }

        public static void OpenFolderPanelAsync(string title, string directory, bool multiselect, Action<string[]> cb)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = title;
                dialog.SelectedPath = directory;
                cb(dialog.ShowDialog() == DialogResult.OK ? new[] { dialog.SelectedPath } : new string[0]);
            }
        }

        public static void SaveFilePanelAsync(string title, string directory, string defaultName, ExtensionFilter[] extensions, Action<string> cb)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = title;
                dialog.InitialDirectory = directory;
                dialog.FileName = defaultName;
                dialog.Filter = Filter(extensions);
                dialog.AddExtension = true;
                cb(dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : "");
            }
        }

        // Windows Forms filter text, e.g. "Image Files (*.png, *.jpg)|*.png;*.jpg"; an unnamed filter is named by
        // its extensions.
        static string Filter(ExtensionFilter[] extensions)
        {
            if (extensions == null || extensions.Length == 0)
            {
                return "";
            }
            return string.Join("|", extensions.Select(f =>
            {
                string[] patterns = f.Extensions.Select(e => e == "*" ? "*.*" : "*." + e).ToArray();
                string name = string.IsNullOrEmpty(f.Name) ? string.Join(", ", patterns) : f.Name + " (" + string.Join(", ", patterns) + ")";
                return name + "|" + string.Join(";", patterns);
            }).ToArray());
        }
    }
}
