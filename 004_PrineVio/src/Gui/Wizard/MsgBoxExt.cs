/*
 * Every overload ends in MyMsgBox.ShowMyMsgBox. The shorter ones fill in no owner, an empty
 * caption, an OK button and no icon, and only the last one sets a default button.
 */
using System.Windows.Forms;

namespace Gui.Wizard
{
    /// <summary>
    /// The wizard's message box, in MessageBox.Show's argument order: it shows MyMsgBox.
    /// </summary>
    public static class MsgBoxExt
    {
        public static DialogResult ShowMyMessagebox(string text)
        {
            return ShowMyMessagebox(null, text, "", MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult ShowMyMessagebox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return ShowMyMessagebox(null, text, caption, buttons, icon);
        }

        public static DialogResult ShowMyMessagebox(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // MyMsgBox takes the caption before the text, the reverse of the order in these
            // overloads.
            return MyMsgBox.ShowMyMsgBox(owner, caption, text, buttons, icon, defaultButtons.NONE);
        }

        public static DialogResult ShowMyMessagebox(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, TypeButtons defaultButton)
        {
            return MyMsgBox.ShowMyMsgBox(owner, caption, text, buttons, icon, ToDefaultButton(defaultButton));
        }

        static defaultButtons ToDefaultButton(TypeButtons button)
        {
            // SI maps to YES, CANCEL and ANNULLA both map to CANCEL, and any other value gives no
            // default button.
            switch (button)
            {
                case TypeButtons.OK: return defaultButtons.OK;
                case TypeButtons.SI: return defaultButtons.YES;
                case TypeButtons.NO: return defaultButtons.NO;
                case TypeButtons.CANCEL:
                case TypeButtons.ANNULLA: return defaultButtons.CANCEL;
                default: return defaultButtons.NONE;
            }
        }
    }
}
