using System.Windows.Forms;

namespace SSISDesignerComponents
{
    /// <summary>
    /// The canvas: painted without flicker, and able to take the focus so that it gets the mouse
    /// wheel.
    /// </summary>
    public class DoubleBufferedPanel : Panel
    {
        public DoubleBufferedPanel()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.Selectable, true);
        }
    }
}
