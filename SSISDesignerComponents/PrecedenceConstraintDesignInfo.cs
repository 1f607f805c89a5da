/*
 * Draws a precedence constraint as a polyline with a dot at its first point and an arrowhead at
 * its last, colored by how the constraint is evaluated. Each visible Draw also rebuilds a hit path
 * from the transformed line, dot and arrowhead. IsHit tests points against that path using a wider
 * pen, and hiding the constraint empties the path. A click selects the constraint and passes its
 * name and properties up through the host.
 */
using System;
using System.Collections.Generic;
using CoreComponents;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SSISDesignerComponents {
    public class PrecedenceConstraintDesignInfo : ClickableControl {

        static float _penWidth = 2;
        /// <summary>
        /// The hit pen is twice as wide as the drawing pens, so points slightly off the outline
        /// still count as hits.
        /// </summary>
        static float _penHitWidth = 4;
        public static Pen PCPenHitTest = new Pen(Color.Green, _penHitWidth);
        public static Pen PCPenSuccess = new Pen(Color.Green, _penWidth);
        public static Brush PCBrushSuccess = new SolidBrush(Color.Green);
        public static Pen PCPenFailure = new Pen(Color.Red, _penWidth);
        public static Brush PCBrushFailure = new SolidBrush(Color.Red);
        public static Pen PCPenCompletion = new Pen(Color.Blue, _penWidth);
        public static Brush PCBrushCompletion = new SolidBrush(Color.Blue);
        public static Pen PCPenExpression = new Pen(Color.Brown, _penWidth);
        public static Brush PCBrushExpression = new SolidBrush(Color.Brown);
        public static Brush PCSolidBlackBrush = new SolidBrush(Color.Black);

        private PrecedenceConstraintWrapper _details;
        /// <summary>
        /// Visible by default. When false, Draw paints nothing and clears the hit path.
        /// </summary>
        private bool _isVisible = true;
        /// <summary>
        /// Replaced on every visible Draw, after the previous path is disposed.
        /// </summary>
        private GraphicsPath HitRegion = new GraphicsPath();

        protected PrecedenceConstraintDesignInfo() : base() { }
        public PrecedenceConstraintWrapper Details {
            get {
                return _details;
            }
        }

        public PrecedenceConstraintDesignInfo(DesignSurface host, PrecedenceConstraintWrapper details) : base(host) {
            _details = details;

        }
        public bool IsVisible {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        /// <summary>
        /// Expression-only constraints are brown. Constraint-based ones are green for Success, red
        /// for Failure and blue for Completion. Any other combination keeps the blue default.
        /// </summary>
        private Pen GetCurrentPen() {
            Pen currentPen = PCPenCompletion;
            switch (_details.EvalType) {
                case PrecedenceConstraintEvalType.Constraint:
                case PrecedenceConstraintEvalType.ExpressionAndConstraint:
                case PrecedenceConstraintEvalType.ExpressionOrConstraint:
                    switch (_details.Value) {
                        case DTSExecResult.Completion:
                            currentPen = PCPenCompletion;
                            break;
                        case DTSExecResult.Success:
                            currentPen = PCPenSuccess;
                            break;
                        case DTSExecResult.Failure:
                            currentPen = PCPenFailure;
                            break;
                    }

                    break;
                case PrecedenceConstraintEvalType.Expression:
                    currentPen = PCPenExpression;
                    break;
            }
            return currentPen;
        }
        /// <summary>
        /// Mirrors GetCurrentPen, so the fill and stroke colors always agree.
        /// </summary>
        private Brush GetCurrentBrush() {
            Brush currentBrush = PCBrushCompletion;
            switch (_details.EvalType) {
                case PrecedenceConstraintEvalType.Constraint:
                case PrecedenceConstraintEvalType.ExpressionAndConstraint:
                case PrecedenceConstraintEvalType.ExpressionOrConstraint:
                    switch (_details.Value) {
                        case DTSExecResult.Completion:
                            currentBrush = PCBrushCompletion;
                            break;
                        case DTSExecResult.Success:
                            currentBrush = PCBrushSuccess;
                            break;
                        case DTSExecResult.Failure:
                            currentBrush = PCBrushFailure;
                            break;
                    }

                    break;
                case PrecedenceConstraintEvalType.Expression:
                    currentBrush = PCBrushExpression;
                    break;
            }
            return currentBrush;
        }


        public void Draw(Graphics g) {

            if (_isVisible == true) {

                Pen currentPen = GetCurrentPen();
                Brush currentBrush = GetCurrentBrush();
                // Dot diameter in world units, centered on the first point.
                int t = 200;
                g.FillEllipse(currentBrush, _details.LayoutInfo.Points[0].X - t / 2, _details.LayoutInfo.Points[0].Y - t / 2, t, t);


                // The arrow tip sits on the last point. At least two points are required.
                Point secondToLast = _details.LayoutInfo.Points[_details.LayoutInfo.Points.Length - 2];
                Point last = _details.LayoutInfo.Points[_details.LayoutInfo.Points.Length - 1];
                // Arrowhead length along the last segment, and width of its base.
                int l = 300;
                Point pt1;
                Point pt2;

                // A last segment with equal X values is treated as vertical and any other as
                // horizontal, so the arrow is always axis-aligned. Example: from (0,0) to
                // (0,1000), sign is -1, so the base corners are (-150,700) and (150,700).
                if (secondToLast.X == last.X) {
                    int sign = secondToLast.Y > last.Y ? 1 : -1;
                    pt1 = new Point(last.X - l / 2, last.Y + sign * l);
                    pt2 = new Point(last.X + l / 2, last.Y + sign * l);
                } else {
                    int sign = secondToLast.X > last.X ? 1 : -1;
                    pt1 = new Point(last.X + sign * l, last.Y - l / 2);
                    pt2 = new Point(last.X + sign * l, last.Y + l / 2);
                }

                Point[] pts =
                    {
                        last,
                        pt1,
                        pt2
                    };

                g.FillPolygon(currentBrush, pts);

                // Midpoint of the arrow base, which is (0,700) in the example above.
                Point pt = new Point((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2);

                Point[] newpoints = new Point[_details.LayoutInfo.Points.Length];
                _details.LayoutInfo.Points.CopyTo(newpoints, 0);
                // The line ends at the arrow base rather than at the tip, so the stroke stops
                // where the arrowhead starts.
                newpoints[newpoints.Length - 1] = pt;

                g.DrawLines(currentPen, newpoints);
                // Selection handles are squares of 225 units (l * 3 / 4) centered on each layout
                // point, offset by a half width of 112 after integer division.
                if (IsSelected) {
                    int handleWidth = l * 3 / 4;
                    int halfHandleWidth = handleWidth / 2;
                    Size handleSize = new Size(handleWidth, handleWidth);

                    foreach (Point p in _details.LayoutInfo.Points) {

                        g.FillRectangle(PCSolidBlackBrush, new Rectangle(new Point(p.X - halfHandleWidth, p.Y - halfHandleWidth), handleSize));
                    }
                }
                // A copy is transformed, leaving newpoints in world units.
                Point[] linePoints = new Point[newpoints.Length];
                newpoints.CopyTo(linePoints, 0);

                // Top-left and bottom-right corners of the dot's bounding square.
                Point[] dotCorners = { new Point(newpoints[0].X - t / 2, newpoints[0].Y - t / 2), new Point(newpoints[0].X - t / 2 + t, newpoints[0].Y - t / 2 + t) };
                HitRegion.Dispose();
                HitRegion = new GraphicsPath();
                // Hit geometry is mapped through the current transform. pts is transformed in
                // place only after it has been used for filling.
                g.Transform.TransformPoints(linePoints);
                g.Transform.TransformPoints(dotCorners);
                g.Transform.TransformPoints(pts);
                
                HitRegion.AddLines(linePoints);
                HitRegion.AddEllipse(dotCorners[0].X, dotCorners[0].Y, dotCorners[1].X - dotCorners[0].X, dotCorners[1].Y - dotCorners[0].Y);
                HitRegion.AddPolygon(pts);

            } else {
                // An empty path makes IsHit return false while the constraint is hidden.
                HitRegion.Reset();
            }

        }

        public override bool IsHit(Point p) {
            // Tests against the outline stroke of the line, dot and arrowhead at the hit pen's
            // width, not against their filled interiors.
            return HitRegion.IsOutlineVisible(p, PCPenHitTest);
        }


        public override void OnMouseClicked(System.Windows.Forms.MouseEventArgs arg) {

            // Selects this constraint, then reports its name, a fixed type label and its
            // properties to the host.
            Select(this);
            Host.BubbleDtsPropertyContainerSelectedEvent(Details.Name, "Precedence Constraint", Details.Properties, this as IDebugableComponent);
        }

        
        public override void OnMouseEntered() {
           
        }

        public override void OnMouseLeft() {
            
        }

        public override void Repaint() {
            Host.Canvas.Invalidate();
        }

    }
}
