using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace UIControls
{
    /// <summary>
    /// A round button. Dome shades the face as if lit from the top left; RecessDepth draws a dark
    /// ring of that many pixels around the face.
    /// </summary>
    public class RoundButton : Button
    {
        public bool Dome { get; set; }
        public int RecessDepth { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.Clear(Parent != null ? Parent.BackColor : BackColor);

            Rectangle face = new Rectangle(0, 0, Width - 1, Height - 1);
            if (RecessDepth > 0)
            {
                g.FillEllipse(SystemBrushes.ControlDark, face);
                face.Inflate(-RecessDepth, -RecessDepth);
            }
            if (face.Width <= 0 || face.Height <= 0)
                return;

            using (Brush brush = Dome ? (Brush)new LinearGradientBrush(face, ControlPaint.LightLight(BackColor), ControlPaint.Dark(BackColor), 45f)
                                      : new SolidBrush(BackColor))
            {
                g.FillEllipse(brush, face);
            }
            g.DrawEllipse(SystemPens.ControlDarkDark, face);
            TextRenderer.DrawText(g, Text, Font, face, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
