using System.Drawing;
using System.Windows.Forms;

namespace Utilities
{
    /// <summary>
    /// The two user32 calls the controls make, with the Win32 meaning kept in managed code so that
    /// they also work where user32.dll does not exist.
    /// </summary>
    public static class APICalls
    {
        public const int VK_CONTROL = 0x11;

        /// <summary>
        /// The caret of the focused text box, in that box's client coordinates; false when no text
        /// box has the focus.
        /// </summary>
        public static bool GetCaretPos(out Point point)
        {
            point = Point.Empty;
            Control focused = Form.ActiveForm;
            while (focused is ContainerControl && ((ContainerControl)focused).ActiveControl != null)
                focused = ((ContainerControl)focused).ActiveControl;

            TextBoxBase textBox = focused as TextBoxBase;
            if (textBox == null)
                return false;
            point = textBox.GetPositionFromCharIndex(textBox.SelectionStart);
            return true;
        }

        /// <summary>
        /// Bit 0x8000 is set while the key is down. Only the modifier keys can be read this way.
        /// </summary>
        public static short GetAsyncKeyState(int vKey)
        {
            bool down = vKey == VK_CONTROL && (Control.ModifierKeys & Keys.Control) == Keys.Control;
            return down ? unchecked((short)0x8000) : (short)0;
        }
    }
}
