/*
 * Clickable bitmap on the design surface that remembers where it was last drawn. Draw paints the
 * bitmap and stores the drawn rectangle after mapping it through the graphics transform. IsHit
 * tests points against that stored rectangle, and a click is forwarded to MouseClick subscribers.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace SSISDesignerComponents{
    public class ClickableIcon : ClickableControl {

        public event System.Windows.Forms.MouseEventHandler MouseClick;
        /// <summary>
        /// Empty until the first Draw, so IsHit returns false before the icon has been painted.
        /// </summary>
        private Rectangle HitRegion = new Rectangle(0,0,0,0);

        protected ClickableIcon() : base() { }
        public ClickableIcon(DesignSurface host) : base(host) { }
        
        public override bool IsHit(Point point) {
            return HitRegion.Contains(point);
        }
        
        public override void OnMouseClicked(System.Windows.Forms.MouseEventArgs arg) {

            if (MouseClick != null) {
                MouseClick(this, arg);
            }
        }

        public override void OnMouseEntered() {
            
        }

        public override void OnMouseLeft() {
            
        }

        internal void Draw(Graphics g, Bitmap bitmap, System.Drawing.Rectangle rectangle) {
            g.DrawImage(bitmap, rectangle);

            Point p1 = new Point(rectangle.Location.X, rectangle.Location.Y);
            Point p2 = new Point(rectangle.Location.X + rectangle.Size.Width, rectangle.Location.Y + rectangle.Size.Height);
            Point[] newPoints = { p1, p2 };
            // Maps both corners through the current world transform, so the hit region follows any
            // scaling or offset applied while drawing.
            g.Transform.TransformPoints(newPoints);
            HitRegion = new Rectangle(newPoints[0].X, newPoints[0].Y, newPoints[1].X - newPoints[0].X, newPoints[1].Y - newPoints[0].Y);
        }

        public override void Repaint() {
            Host.Canvas.Invalidate();
        }

    }
}
