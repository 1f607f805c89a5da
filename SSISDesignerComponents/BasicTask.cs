/*
 * Draws one package task or container on a design surface and handles clicks on it, with colours
 * and markers driven by its layout, enabled flag, runtime state, flash and breakpoint flags. Draw
 * picks a background brush, fills either the caption or the expanded container rectangle, and
 * moves the end points of precedence constraints attached to this task onto the visible edge. It
 * then records the hit region used by IsHit and draws the icons and name. Containers keep lists of
 * contained tasks and constraints whose visibility follows the expanded state, recursively. Icons,
 * the selection pen and the canvas brush are static and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.SqlServer.Dts.Runtime;
using CoreComponents;
using System.Reflection;
using System.IO;

namespace SSISDesignerComponents
{
    public class BasicTask : ClickableControl, IDebugableComponent, IFlashable
    {
        /// <summary>
        /// Starts true but the constructor replaces it from the layout's Collapsed flag; Draw only
        /// consults it for containers.
        /// </summary>
        private bool _isExpanded       = true;

        /// <summary>
        /// Tasks shown inside this container; expanding or collapsing sets their visibility, and
        /// the setter can replace the whole list.
        /// </summary>
        private List<BasicTask>             _containedTasks = new List<BasicTask>();
        /// <summary>
        /// Constraints drawn inside this container, shown or hidden together with the contained
        /// tasks.
        /// </summary>
        private List<PrecedenceConstraintDesignInfo>      _containedPCs   = new List<PrecedenceConstraintDesignInfo>();

        /// <summary>
        /// Created only for container tasks, so it stays null otherwise; Draw and the click handler
        /// only reach it when IsContainer is true.
        /// </summary>
        private ClickableIcon       _expandCollapseIcon;

        /// <summary>
        /// Expressed in the same drawing units as the task rectangles, which Draw later maps to
        /// device coordinates through the Graphics transform.
        /// </summary>
        private static Size     ExpandCollapseIconSize = new Size(500, 500);
        /// <summary>
        /// Loaded once by the static constructor; it stays null when the embedded resource is
        /// missing.
        /// </summary>
        public static Bitmap    ExpandIconBM;
        public static Bitmap    CollapseIconBM;

        private string _iconResource;
        /// <summary>
        /// Source of the task ID, name, container flag, enabled flag, properties and layout.
        /// </summary>
        private TaskWrapper _details;
        private Icon _taskIcon;
        private Bitmap _taskIconBitmap;
        private int _layer = 0;

        private bool _isVisible = true;
        /// <summary>
        /// Its CurrentState selects the background brush in Draw.
        /// </summary>
        private TaskRuntimeInfo _runtimeInfo;

        // For Debugging
        private static Pen  SelectionPen;
        /// <summary>
        /// When true, Draw paints a filled circle in the caption.
        /// </summary>
        private bool        _isBreakpointSet = false;

        /// <summary>
        /// Supplies the caption and expanded rectangles Draw uses, built from the layout values
        /// copied in the constructor.
        /// </summary>
        private TaskSettings settings = new TaskSettings();

        /// <summary>
        /// Device-coordinate rectangle from the last Draw; it is empty until the first Draw and is
        /// emptied again while the task is hidden, so IsHit fails for hidden tasks.
        /// </summary>
        private Rectangle HitRegion = new Rectangle(0, 0, 0, 0);

        /// <summary>
        /// Static and shared, so every expanded container is filled with the colour of the canvas
        /// of the most recently constructed task.
        /// </summary>
        private static SolidBrush _canvasBackGroundBrush;
        /// <summary>
        /// Set at the end of each Draw from the transformed top-left corner;
        /// SizeInClientCoordinates takes the hit region's size.
        /// </summary>
        public Point LocationInClientCoordinates { get; protected set; }
        public Size SizeInClientCoordinates { get; protected set; }

        /// <summary>
        /// When set, FlashManager.FlashBrush replaces every other background choice in Draw.
        /// </summary>
        protected bool _isFlashed = false;

        /// <summary>
        /// Runs none of the initialisation of the other constructor, so _details and _runtimeInfo
        /// stay null until assigned.
        /// </summary>
        protected BasicTask()
        {
        }

        public BasicTask(DesignSurface host, TaskWrapper details, string iconResource, int layer): base(host)
        {
            // This brush is static, so the most recently built task sets the canvas colour used by
            // all tasks; the one it replaces is disposed.
            if (_canvasBackGroundBrush != null)
                _canvasBackGroundBrush.Dispose();
            _canvasBackGroundBrush = new SolidBrush(host.Canvas.BackColor);

            _runtimeInfo = new TaskRuntimeInfo();

            _details        = details;
            // Real size, location and caption size from the layout determine the rectangles Draw
            // fills.
            settings.RealSize       = details.LayoutInfo.RealSize;
            settings.Location       = details.LayoutInfo.Location;
            settings.CaptionSize    = details.LayoutInfo.CaptionSize;
            _iconResource   = iconResource;
            _layer = layer;
            _isFlashed = false;

            // The layout stores Collapsed, so the value is inverted to get the expanded state.
            _isExpanded = !details.LayoutInfo.Collapsed;

            if (details.IsContainer)
            {
                // Only containers get a clickable expand/collapse icon; a click on it toggles the
                // expanded state through the handler below.
                _expandCollapseIcon = new ClickableIcon(Host);
                _expandCollapseIcon.MouseClick += new MouseEventHandler(_expandCollapseIcon_MouseClick);
            }

            // A null or empty resource name, or a resource that cannot be found, leaves the icon
            // bitmap null, and Draw then skips the icon.
            if (_iconResource != null && _iconResource != "")
            {
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(_iconResource);
                if (stream != null)
                {
                    // Requests the image in the icon file that best matches 100 by 100 before
                    // converting it to a bitmap.
                    _taskIcon       = new Icon(stream, 100, 100);
                    _taskIconBitmap = _taskIcon.ToBitmap();
                }
            }
        }

        /// <summary>
        /// From interface IDebugableComponent
        /// </summary>
        public object AssociatedObject
        {
            // The debug interface gets the task itself, not the wrapped package object.
            get { return this; }
        }

        public string ID
        {
            get 
            {
                // Draw compares this ID with the executables at each end of a precedence
                // constraint.
                return _details.TaskID; 
            }
        }

        public string ObjName 
        { 
            get 
            {
                return _details.TaskName; 
            } 
        }

        /// <summary>
        /// Explicit implementation so the interface reports the selection state inherited from the
        /// base control.
        /// </summary>
        bool IDebugableComponent.IsSelected
        {
            get { return IsSelected; }
        }

        /// <summary>
        /// Toggles the container, updates the visibility of its contents, then selects it, brings
        /// its hierarchy to the top and raises the property-selection event; the selection is
        /// cleared before Select(this) is called.
        /// </summary>
        void _expandCollapseIcon_MouseClick(object sender, MouseEventArgs e)
        {
            _isExpanded = !_isExpanded;
            BasicTask.ClearSelection();

            //1. Make the controls visible/invisible
            if (_containedTasks != null)
            {
                foreach (BasicTask t in _containedTasks)
                {
                    // Recursion inside SetTaskVisibility also reaches tasks nested in expanded
                    // sub-containers.
                    t.SetTaskVisibility(_isExpanded);
                }

                foreach (PrecedenceConstraintDesignInfo pc in _containedPCs)
                {
                    pc.IsVisible = _isExpanded;
                }
            }

            // Make sure that task under the touch is selected
            Select(this);

            //2. Move the task and all its hierarchy to the top
            Host.MakeTaskHierarchyTopMost(this);

            Host.BubbleDtsPropertyContainerSelectedEvent(Details.TaskName, "Task", Details.Properties, this);
        }

        /// <summary>
        /// Sets this task's visibility and passes it down only when this is an expanded container.
        /// For example, if A contains a collapsed B that contains C, expanding A shows B, but C
        /// stays hidden because B is collapsed.
        /// </summary>
        public void SetTaskVisibility(bool visible)
        {
            this.IsVisible = visible;
            if (Details.IsContainer && _isExpanded)
            {
                foreach (BasicTask t in this.ContainedTasks)
                {
                    t.SetTaskVisibility(visible);
                }

                foreach (PrecedenceConstraintDesignInfo pc in this.ContainedPCs)
                {
                    pc.IsVisible = visible;
                }
            }
        }

        public ClickableIcon ExpandCollapseIcon
        {
            get { return _expandCollapseIcon; }
            set { _expandCollapseIcon = value; }
        }

        /// <summary>
        /// Builds the shared selection pen (black at half alpha, 300 units wide) and loads the
        /// expand and collapse bitmaps once per process.
        /// </summary>
        static BasicTask()
        {
            SelectionPen = new Pen(new SolidBrush(Color.FromArgb(128, Color.Black)), 300);

            // **** Expand **************************************
            string resource = "SSISDesignerComponents.Images.Expand.ico";
            if (resource != null && resource != "")
            {
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource);
                if (stream != null)
                {
                    Icon icon = new Icon(stream);
                    ExpandIconBM = icon.ToBitmap();
                }
            }

            // **** Collapse **************************************
            resource = "SSISDesignerComponents.Images.Collapse.ico";
            if (resource != null && resource != "")
            {
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource);
                if (stream != null)
                {
                    Icon icon = new Icon(stream);
                    CollapseIconBM = icon.ToBitmap();
                }
            }
        }

        public string IconResource
        {
            get { return _iconResource; }
            set { _iconResource = value; }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; }
        }

        public List<BasicTask> ContainedTasks
        {
            get { return _containedTasks; }
            set { _containedTasks = value; }
        }

        public List<PrecedenceConstraintDesignInfo> ContainedPCs
        {
            get { return _containedPCs; }
            set { _containedPCs = value; }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        public TaskWrapper Details
        {
            get { return _details; }
            set { _details = value; }
        }

        public int Layer
        {
            get { return _layer; }
            set { _layer = value; }
        }

        /// <summary>
        /// Chooses the background from the state: a disabled task always uses the disabled brush,
        /// whatever its runtime state. The method returns true when a constraint end point was
        /// moved, and a state outside the five listed draws nothing and returns false.
        /// </summary>
        public bool Draw(Graphics g)
        {
            if (_isVisible)
            {
                if (!_details.IsEnabled)
                {
                    return Draw(g, TaskSettings.BrushBackGroundDisabled, settings.Location, settings.CaptionSize, _iconResource);
                }
                else if (_runtimeInfo.CurrentState == TaskStates.Initial)
                {
                    return Draw(g, TaskSettings.BrushBackGroundInitial, settings.Location, settings.CaptionSize, _iconResource);
                }
                else if (_runtimeInfo.CurrentState == TaskStates.Validating)
                {
                    return Draw(g, TaskSettings.BrushBackGroundValidating, settings.Location, settings.CaptionSize, _iconResource);
                }
                else if (_runtimeInfo.CurrentState == TaskStates.Executing)
                {
                    return Draw(g, TaskSettings.BrushBackGroundExecuting, settings.Location, settings.CaptionSize, _iconResource);
                }
                else if (_runtimeInfo.CurrentState == TaskStates.Success)
                {
                    return Draw(g, TaskSettings.BrushBackGroundExecutedSuccess, settings.Location, settings.CaptionSize, _iconResource);
                }
                else if (_runtimeInfo.CurrentState == TaskStates.Failed)
                {
                    return Draw(g, TaskSettings.BrushBackGroundExecutedFailure, settings.Location, settings.CaptionSize, _iconResource);
                }
            }
            else
            {
                // Emptying the hit region keeps clicks from landing on a hidden task.
                HitRegion = new Rectangle(0,0,0,0);
            }
            return false;
        }

        /// <summary>
        /// p must be in the same device coordinates as HitRegion, which Draw computes through the
        /// Graphics transform.
        /// </summary>
        public override bool IsHit(Point p)
        {
            return HitRegion.Contains(p);
        }

        public TaskRuntimeInfo RuntimeInfo
        {
            get { return _runtimeInfo; }
            set { _runtimeInfo = value; }
        }

        public bool IsFlashed
        {
            get { return _isFlashed; }
            set { _isFlashed = value; }
        }

        /// <summary>
        /// Fills and outlines the display rectangle, moves the constraint end points attached to
        /// this task, records the hit region, then draws the selection outline, icons, breakpoint
        /// marker and name, and finally invalidates the canvas if any point moved.
        /// </summary>
        protected bool Draw(Graphics g, Brush backgroundBrush, Point location, Size size, string iconResource)
        {
            bool isMoved = false;
            Rectangle expandedRectangle  = settings.ExpandedTaskRectangle;
            Rectangle captionRectangle   = settings.CaptionRectangle;

            // Select the rectangle and background color, depending on 
            // whether the object contains other tasks is collapsed or not
            Rectangle displayRectangle  = captionRectangle;
            // The state brush is kept unless the task is an expanded container or is flashed.
            Brush backgroundBrush2 = backgroundBrush; 

            if(_details.IsContainer)
            {
                if (!_isExpanded)
                {
                    displayRectangle = captionRectangle;
                }
                else 
                {
                    // An expanded container shows its full rectangle filled with the canvas
                    // colour, so its body looks like the canvas and the contained tasks stand out.
                    displayRectangle = expandedRectangle;
                    backgroundBrush2 = _canvasBackGroundBrush;
                }
            }

            if (_isFlashed)
            {
                // Flashing overrides even the canvas fill of an expanded container.
                backgroundBrush2 = FlashManager.FlashBrush;
            }
            g.FillRectangle(backgroundBrush2, displayRectangle);
            g.DrawRectangle(TaskSettings.PenBorder, displayRectangle);

            // Half the thickness of the capture bands: each band spans 10 units centred on an
            // edge.
            int pointOffsetBp = 5;

            if (_details.IsContainer && IsExpanded)
            {
                // #################################################################
                // #################################################################
                // This is the case when the container is expanded. 
                // #################################################################
                // #################################################################
                
                // HighLight the caption by a white rectangle and
                // move any point inside the caption to the edge of the container

                // 1. Construct caption rectangle where the points can belong
                Rectangle rectForPointsPointingToCenter = new Rectangle(captionRectangle.Location, new Size(expandedRectangle.Width, captionRectangle.Height));
                // Across the full container width the caption strip is filled white so it stands
                // out from the canvas-coloured body.
                g.FillRectangle(Brushes.White, rectForPointsPointingToCenter);
                g.DrawRectangle(TaskSettings.PenBorder, rectForPointsPointingToCenter);

                // In the expanded state, points resting on the caption's bottom edge or on the
                // side edges beside the caption are pushed to where they belong on the open
                // container. Example: with caption (0,0,2000,1000) and expanded (0,0,5000,8000),
                // the point (500,1002) lies in the bottom band and its Y becomes 8000, while
                // (5003,400) lies in the right band and its Y becomes 4000.
                Rectangle rectForPointsPointingToBottom  = new Rectangle(captionRectangle.Left, captionRectangle.Bottom - pointOffsetBp, captionRectangle.Width, pointOffsetBp * 2);
                Rectangle rectForPointsPointingToRight   = new Rectangle(expandedRectangle.Right - pointOffsetBp, captionRectangle.Top, pointOffsetBp * 2, captionRectangle.Height);
                Rectangle rectForPointsPointingToTopBack = new Rectangle(expandedRectangle.Left - pointOffsetBp,  captionRectangle.Top, pointOffsetBp * 2, captionRectangle.Height);

                // 2. Iterate through all precendence constraints to see if a connection point must be moved
                foreach (PrecedenceConstraintDesignInfo p in Host.PrecedenceConstraints)
                {
                    // The start of a constraint belongs to the precedence executable and its end
                    // to the constrained one; only these two points are tested, never the bends in
                    // between.
                    DtsContainer pc1 = p.Details.PrecedenceConstraint.PrecedenceExecutable as DtsContainer;
                    DtsContainer pc2 = p.Details.PrecedenceConstraint.ConstrainedExecutable as DtsContainer;

                    // Constraints that touch neither end of this task are skipped.
                    if (_details.TaskID != pc1.ID &&  _details.TaskID != pc2.ID)
                    {
                        continue;
                    }

                    int pointIdx1 = 0;
                    int pointIdx2 = p.Details.LayoutInfo.Points.Length -  1;

                    // Every call passes false for moveHorizontally, so only Y changes and X stays
                    // where it was.
                    MovePointIfContainedInRectangle(ref isMoved, rectForPointsPointingToBottom, ref p.Details.LayoutInfo.Points[pointIdx1], expandedRectangle.Bottom, false,  _details.TaskID, pc1);
                    MovePointIfContainedInRectangle(ref isMoved, rectForPointsPointingToBottom, ref p.Details.LayoutInfo.Points[pointIdx2], expandedRectangle.Bottom, false,  _details.TaskID, pc2);

                    MovePointIfContainedInRectangle(ref isMoved, rectForPointsPointingToRight,  ref p.Details.LayoutInfo.Points[pointIdx1],  expandedRectangle.Top + expandedRectangle.Height/2, false, _details.TaskID, pc1);
                    MovePointIfContainedInRectangle(ref isMoved, rectForPointsPointingToRight,  ref p.Details.LayoutInfo.Points[pointIdx2],  expandedRectangle.Top + expandedRectangle.Height/2, false, _details.TaskID, pc2);

                    MovePointIfContainedInRectangle(ref isMoved, rectForPointsPointingToTopBack,  ref p.Details.LayoutInfo.Points[pointIdx1], expandedRectangle.Top + expandedRectangle.Height / 2, false, _details.TaskID, pc1);
                    MovePointIfContainedInRectangle(ref isMoved, rectForPointsPointingToTopBack,  ref p.Details.LayoutInfo.Points[pointIdx2], expandedRectangle.Top + expandedRectangle.Height / 2, false, _details.TaskID, pc2);
                }
            }
            else if (_details.IsContainer && !IsExpanded)
            {
                // #################################################################
                // #################################################################
                // This is the case when the container is collaped. 
                // #################################################################
                // #################################################################
                // Move all points that are inside closed containers

                // 1. Construct rectangle where the points can belong when caption is collapsed
                Rectangle rectForPointsPointingToBottom = new Rectangle(expandedRectangle.Left, expandedRectangle.Bottom - pointOffsetBp, expandedRectangle.Width, pointOffsetBp * 2);
                Rectangle rectForPointsPointingToTopFwd = new Rectangle(expandedRectangle.Right - pointOffsetBp, expandedRectangle.Top + captionRectangle.Height, pointOffsetBp * 2, expandedRectangle.Height - captionRectangle.Height);
                Rectangle rectForPointsPointingToTopBack = new Rectangle(expandedRectangle.Left - pointOffsetBp, expandedRectangle.Top + captionRectangle.Height, pointOffsetBp * 2, expandedRectangle.Height - captionRectangle.Height);

                // 2. Iterate through all precendence constraints to see if a connection point must be moved
                foreach (PrecedenceConstraintDesignInfo p in Host.PrecedenceConstraints)
                {
                    DtsContainer pc1 = p.Details.PrecedenceConstraint.PrecedenceExecutable as DtsContainer;
                    DtsContainer pc2 = p.Details.PrecedenceConstraint.ConstrainedExecutable as DtsContainer;

                    if (_details.TaskID != pc1.ID && _details.TaskID != pc2.ID)
                    {
                        continue;
                    }

                    int pointIdx1 = 0;
                    int pointIdx2 = p.Details.LayoutInfo.Points.Length - 1;
                    
                    MovePointIfContainedInRectangle(ref isMoved, rectForPointsPointingToBottom, ref p.Details.LayoutInfo.Points[pointIdx1],   captionRectangle.Bottom, false, _details.TaskID, pc1);
                    MovePointIfContainedInRectangle(ref isMoved, rectForPointsPointingToBottom, ref p.Details.LayoutInfo.Points[pointIdx2],   captionRectangle.Bottom, false, _details.TaskID, pc2);

                    MovePointIfContainedInRectangle(ref isMoved, rectForPointsPointingToTopFwd, ref p.Details.LayoutInfo.Points[pointIdx1], captionRectangle.Top + captionRectangle.Height / 2, false, _details.TaskID, pc1);
                    MovePointIfContainedInRectangle(ref isMoved, rectForPointsPointingToTopFwd, ref p.Details.LayoutInfo.Points[pointIdx2], captionRectangle.Top + captionRectangle.Height / 2, false, _details.TaskID, pc2);

                    MovePointIfContainedInRectangle(ref isMoved, rectForPointsPointingToTopBack, ref p.Details.LayoutInfo.Points[pointIdx1], captionRectangle.Top + captionRectangle.Height / 2, false, _details.TaskID, pc1);
                    MovePointIfContainedInRectangle(ref isMoved, rectForPointsPointingToTopBack, ref p.Details.LayoutInfo.Points[pointIdx2], captionRectangle.Top + captionRectangle.Height / 2, false, _details.TaskID, pc2);
                }
            }

            // #################################################################
            // #################################################################
            // Draw icon and text on top of task
            // #################################################################
            // #################################################################
            Point locNew = displayRectangle.Location;
            // The hit rectangle is built from the two corners after mapping them through the
            // current transform; with scaling and translation they remain top-left and
            // bottom-right, so the difference gives the width and height.
            Point HitLocation     = locNew;
            Point HitLocationCorner = new Point
            (
                HitLocation.X + displayRectangle.Width,
                HitLocation.Y + displayRectangle.Height
            );
            Point[] pa = { HitLocation, HitLocationCorner };
            g.Transform.TransformPoints(pa);
            HitRegion = new Rectangle(pa[0].X, pa[0].Y, pa[1].X - pa[0].X, pa[1].Y - pa[0].Y);

            if (IsSelected)
            {
                // Outlines the selected task with the wide, semi-transparent pen.
                g.DrawRectangle(SelectionPen, displayRectangle);
            }

            // Icon drawing and positioning
            int taskIconSize = 800;
            if(_taskIconBitmap != null)
            {
                g.DrawImage(
                    _taskIconBitmap, 
                    new Rectangle(displayRectangle.Location.X+taskIconSize/4, displayRectangle.Location.Y+taskIconSize/4, taskIconSize, taskIconSize));
            }

            // Expand and collapse icon drawing and positioning
            if(_details.IsContainer && CollapseIconBM != null)
            {
                if (_isExpanded)
                {
                    // An expanded container shows the collapse bitmap, because a click on it
                    // collapses the container.
                    _expandCollapseIcon.Draw(
                        g, 
                        CollapseIconBM,
                        new Rectangle(
                            displayRectangle.Location.X + displayRectangle.Width  - taskIconSize + taskIconSize/4, 
                            displayRectangle.Location.Y + (captionRectangle.Height - ExpandCollapseIconSize.Height)/2, 
                            ExpandCollapseIconSize.Width, 
                            ExpandCollapseIconSize.Height));
                }
                else
                {
                    _expandCollapseIcon.Draw(
                        g, 
                        ExpandIconBM,
                        new Rectangle(
                            displayRectangle.Location.X + displayRectangle.Width - taskIconSize + taskIconSize / 4, 
                            displayRectangle.Location.Y + (captionRectangle.Height - ExpandCollapseIconSize.Height)/2, 
                            ExpandCollapseIconSize.Width, 
                            ExpandCollapseIconSize.Height));
                }
            }
            // Publishes the position and size from this Draw for code working in client
            // coordinates.
            LocationInClientCoordinates = pa[0];
            SizeInClientCoordinates     = HitRegion.Size;

            //---------------------------------------------------
            // Draw Debug elements
            //
            if (_isBreakpointSet)
            {
                // The breakpoint circle is 400 units wide. For a container it sits left of the
                // expand icon at right minus 1100; otherwise it sits at right minus 450,
                // vertically centred in the caption.
                int breakpointIconSize = 400;
                Rectangle r;
                if (_details.IsContainer)
                {
                    r = new Rectangle(
                        displayRectangle.Location.X + displayRectangle.Width - taskIconSize-breakpointIconSize + taskIconSize/8,
                        displayRectangle.Location.Y + (captionRectangle.Height - breakpointIconSize) / 2,
                        breakpointIconSize,
                        breakpointIconSize);
                }
                else
                {
                    r = new Rectangle(
                        displayRectangle.Location.X + displayRectangle.Width - breakpointIconSize-(taskIconSize)/16,
                        displayRectangle.Location.Y + (captionRectangle.Height - breakpointIconSize)/2,
                        breakpointIconSize,
                        breakpointIconSize);
                }
        
                g.FillEllipse(DebugInfo.BreakPointBrush, r);
            }
            //
            //---------------------------------------------------

            // underneath the icon draw the text
            Rectangle textRectangle;
            if (_details.IsContainer)
            {
                // The text starts 1020 units in, past the icon. A container's text is 1800 units
                // narrower than the display rectangle to leave room for the expand icon; other
                // tasks lose 900. The height is the caption height minus 300.
                textRectangle = new Rectangle(
                    displayRectangle.Left  + taskIconSize*5/4 + 20,
                    displayRectangle.Top + 200,
                    displayRectangle.Width-(taskIconSize + ExpandCollapseIconSize.Width * 2),
                    captionRectangle.Height - 300);
            }
            else
            {
                textRectangle = new Rectangle(
                    displayRectangle.Left + taskIconSize * 5 / 4 + 20, 
                    displayRectangle.Top + 200, 
                    displayRectangle.Width - (taskIconSize + 100), 
                    captionRectangle.Height - 300);
            }
            g.DrawString(_details.TaskName, TaskSettings.FontText, TaskSettings.BrushText, textRectangle, System.Drawing.StringFormat.GenericDefault);

            if (isMoved)
            {
                // Moved points change constraint geometry outside this task's rectangle, so the
                // whole canvas is invalidated and repainted.
                Host.Canvas.Invalidate();
            }

            return isMoved;
        }

        /// <summary>
        /// Moves one coordinate of the referenced point, in place in the layout's point array, when
        /// the point lies in rect and the executable glued to it has taskIDToTest as its ID. The
        /// flag is only ever set, never cleared, so it collects the result of many calls.
        /// </summary>
        protected static void MovePointIfContainedInRectangle(ref bool isRedrawRequired, Rectangle rect, ref Point pointToMove, int newLocation, bool moveHorizontally, string taskIDToTest, DtsContainer executableGluedToPoint)
        {
            if (taskIDToTest != executableGluedToPoint.ID)
            {
                return;
            }

            // Rectangle.Contains excludes the right and bottom edges, so a band covers edge minus
            // 5 up to edge plus 4.
            if (rect.Contains(pointToMove))
            {
                if (moveHorizontally)
                {
                    pointToMove.X = newLocation;
                }
                else
                {
                    pointToMove.Y = newLocation;
                }
                isRedrawRequired = true;
            }
        }

        /// <summary>
        /// Selects the task, brings its hierarchy to the top and raises the property-selection
        /// event; a right click also opens the context menu at the click position.
        /// </summary>
        public override void OnMouseClicked(MouseEventArgs arg)
        {
            // Make sure that task under the touch is selected
            Select(this);

            //2. Move the task and all its hierarchy to the top
            Host.MakeTaskHierarchyTopMost(this);

            //3. Display task variables
            Host.BubbleDtsPropertyContainerSelectedEvent(Details.TaskName, "Task", Details.Properties, this);
            if (arg.Button == MouseButtons.Right)
            {
                Host.ShowContextMenuForTask(this, arg.Location);
            }
        }

        public override void OnMouseDblClicked(MouseEventArgs arg)
        {
            // A double click opens the list of all events for this task.
            Host.ShowAllEventsForTheTask(this);
        }

        public bool IsBreakpointSet
        {
            get { return _isBreakpointSet; }
            set { _isBreakpointSet = value; }
        }

        /// <summary>
        /// Collects the task and its containers from inner to outer, then reverses the list so the
        /// outermost container comes first. Example: for C inside B inside A, the list [C,B,A]
        /// becomes [A,B,C].
        /// </summary>
        public List<BasicTask> GetHierarchy()
        {
            List<BasicTask> list = new List<BasicTask>();
            GetHierarchy(this, ref list);
            // reverse the list
            list.Reverse();
            return list;
        }

        /// <summary>
        /// This function constructs list from the top level task
        /// </summary>
        public void GetHierarchy(BasicTask task, ref List<BasicTask> list)
        {
            list.Add(task);

            // Find the host for the current task
            BasicTask host = Host.Tasks.Where(x => x.ContainedTasks.Contains(task)).FirstOrDefault();
            if (host == null)
            {
                return;
            }
            GetHierarchy(host, ref list);
        }

        public void Select()
        {
            Select(this);
        }

        /// <summary>
        /// Does nothing for non-containers. Unlike the click handler, it neither changes the
        /// selection, raises events nor repaints.
        /// </summary>
        public void SetContainerCollapsedState(bool collapsed)
        {
            if (_details.IsContainer)
            {
                _isExpanded = !collapsed;
                if (_containedTasks != null)
                {
                    foreach (BasicTask t in _containedTasks)
                    {
                        t.SetTaskVisibility(_isExpanded);
                    }

                    foreach (PrecedenceConstraintDesignInfo pc in _containedPCs)
                    {
                        pc.IsVisible = _isExpanded;
                    }
                }
            }
        }

        /// <summary>
        /// Expands every container on the path from the outermost one down to this task, including
        /// this task if it is a container, so the task becomes visible.
        /// </summary>
        public void OpenContainerAndShowTask()
        {
            List<BasicTask> list = GetHierarchy();
            foreach (BasicTask t in list)
            {
                t.SetContainerCollapsedState(false);
            }
        }

        public override void Repaint()
        {
            // Invalidates the whole canvas rather than only this task's area.
            Host.Canvas.Invalidate();
        }

        /// <summary>
        /// Replaces the runtime info object, so the next Draw uses whatever state a new
        /// TaskRuntimeInfo starts with.
        /// </summary>
        internal void ResetRuntimeInfo()
        {
            _runtimeInfo = new TaskRuntimeInfo();
        }
    }
}
