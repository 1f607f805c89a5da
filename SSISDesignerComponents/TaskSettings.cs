/*
 * Holds the geometry of a task box and the drawing resources shared by every task. The static
 * constructor creates the border pen, the text font and a background brush for each execution
 * state, all once. For each instance, setting Location, CaptionSize or RealSize recomputes both
 * the caption rectangle and the expanded rectangle.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SSISDesignerComponents {
    public class TaskSettings {
        private Rectangle _captionRectangle, _expandedTaskRectangle;

        public static float BorderWidth { get; private set; }
        public static Pen PenBorder { get; private set; }
        public static Brush BrushText { get; private set; }
        public static Font FontText { get; private set; }
        public static Brush BrushBackGroundDisabled { get; private set; }
        public static Brush BrushBackGroundValidating { get; private set; }
        public static Brush BrushBackGroundExecuting { get; private set; }
        public static Brush BrushBackGroundExecutedSuccess { get; private set; }
        public static Brush BrushBackGroundExecutedFailure { get; private set; }
        public static Brush BrushBackGroundInitial { get; private set; }

        /// <summary>
        /// Runs once before TaskSettings is first used, so every task shares the same pen, brush
        /// and font objects.
        /// </summary>
        static TaskSettings() {

            BorderWidth = 1;
            BrushBackGroundDisabled = new SolidBrush(Color.FromArgb(240, 240, 240));
            BrushBackGroundValidating = new SolidBrush(Color.LightSkyBlue);
            BrushBackGroundExecuting = new SolidBrush(Color.Yellow);
            BrushBackGroundExecutedSuccess = new SolidBrush(Color.LightGreen);
            BrushBackGroundExecutedFailure = new SolidBrush(Color.Red);
            BrushBackGroundInitial = new SolidBrush(Color.White);
            PenBorder = new Pen(new SolidBrush(Color.Black), BorderWidth);
            BrushText = new SolidBrush(Color.Black);

            FontText = new Font(FontFamily.GenericSansSerif, 250, FontStyle.Regular, GraphicsUnit.Point);
        }
        /// <summary>
        /// Rectangle is a struct, so this returns a copy. Changing it has no effect; set Location
        /// or the sizes instead.
        /// </summary>
        public Rectangle ExpandedTaskRectangle { get { return _expandedTaskRectangle; } }
        public Point Location {
            get { return _location; }
            set { _location = value; UpdateTaskRectangle(); }
        }
        public Size CaptionSize {
            get { return _captionSize; }
            set { _captionSize = value; UpdateTaskRectangle(); }
        }
        public Size RealSize {
            get { return _realSize; }
            set { _realSize = value; UpdateTaskRectangle(); }
        }

        /// <summary>
        /// Both rectangles share Location. The caption uses CaptionSize and the expanded one uses
        /// RealSize, so they differ only in size.
        /// </summary>
        private void UpdateTaskRectangle() {
            _captionRectangle.Location = Location;
            _captionRectangle.Size = CaptionSize;

            _expandedTaskRectangle.Location = Location;
            _expandedTaskRectangle.Size = _realSize;
        }

        public Rectangle CaptionRectangle { get { return _captionRectangle; } }
        
        private Point _location;
        private Size _captionSize, _realSize;

        /// <summary>
        /// RealSize is not set here, so ExpandedTaskRectangle has zero size until RealSize is
        /// assigned.
        /// </summary>
        public TaskSettings() {
            Location = new Point(0, 0);
            CaptionSize = new Size(150, 80);
        }

    }
}
