using System.Windows.Forms;

/// <summary>
/// Dialogs a UI script opens on itself: a yes/no confirmation that waits for the answer, and a
/// short toast.
/// </summary>
public static class DialogExtensions
{
    public static bool Confirm(this UnityEngine.MonoBehaviour owner, string message, string title)
    {
        return MessageBox.Show(message, title, MessageBoxButtons.YesNo) == DialogResult.Yes;
    }

    public static void ShortToast(this UnityEngine.MonoBehaviour owner, string message)
    {
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(message, 2f);
    }
}
