/*
 * Paints a vertical linear gradient instead of the normal panel background; changing either color
 * invalidates the panel so it is repainted.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace UIControls
{
    /// <summary>
    /// A panel whose background runs from StartColor at the top to EndColor at the bottom.
    /// </summary>
    public class GradientPanel : Panel
    {
        private Color _startColor = Color.White;
        private Color _endColor = Color.White;

        public Color StartColor
        {
            get { return _startColor; }
            set { _startColor = value; Invalidate(); }
        }

        public Color EndColor
        {
            get { return _endColor; }
            set { _endColor = value; Invalidate(); }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // A zero-sized client area is skipped because LinearGradientBrush throws on an empty
            // rectangle.
            if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
                return;
            // The brush is created and disposed on every paint, so it always uses the current
            // colors and size.
            using (Brush brush = new LinearGradientBrush(ClientRectangle, _startColor, _endColor, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }
    }
}
