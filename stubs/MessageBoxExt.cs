// Stand-in for the MessageBoxExt library, which no package registry serves: only the members that
// Program's crash handlers call. Show opens a real Yes/No box and returns what the person picks.
using System.Windows.Forms;

namespace MessageBoxExt
{
    public enum MessageBoxExtendedButtons
    {
        YesNo
    }

    public static class MessageBoxExtended
    {
        public static DialogResult Show(string text, string caption, MessageBoxExtendedButtons buttons)
        {
            return MessageBox.Show(text, caption, MessageBoxButtons.YesNo);
        }
    }
}
