/*
 * Hosts a zoomable, scrollable canvas that draws a package's tasks and precedence constraints, and
 * routes mouse input, selection, context menus and debugger views for them. Reset creates empty
 * task and constraint lists, exposed through Tasks and PrecedenceConstraints, and the two Generate
 * methods then turn container member IDs into object references. Painting maps world coordinates
 * through PackageBounds, a fixed 200-unit shift, the scroll bar values and the product of
 * NormalizationFactor and OverallZoomFactor. The track bar, the zoom buttons and Ctrl plus the
 * mouse wheel all end in Zoomed, which rebuilds the scroll bars and then repaints. Clicks go to
 * MouseEventsHandler first, and a click it reports as unhandled selects the package itself.
 */
namespace SSISDesignerComponents
{
    using CoreComponents;
    using Microsoft.SqlServer.Dts.Runtime;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using UIControls;

    public class DesignSurface : UserControl, IFlashable
    {
        private PackageInfo _package;
        /// <summary>
        /// Calls RePaint through a delegate, so flashing changes the canvas back color and forces a
        /// redraw.
        /// </summary>
        private FlashManager _flashManager;
        /// <summary>
        /// The canvas color to restore once a flash ends. It is captured after InitializeComponent
        /// and captured again on Load.
        /// </summary>
        private Color _originalCanvasBackColor;
        private MouseEventsHandler _mouseEventsHandler;
        /// <summary>
        /// Canvas size at 100% zoom. SetScrollBarValues scales these to decide whether scroll bars
        /// are needed, and DesignerResized refreshes them on every resize.
        /// </summary>
        private int originalGraphWidth;
        private int originalGraphHeight;
        /// <summary>
        /// Stays null until Reset runs. Paint checks for null, but the lookups in this class do
        /// not.
        /// </summary>
        private List<BasicTask> _tasks;
        private List<PrecedenceConstraintDesignInfo> _precedenceConstraints;
        /// <summary>
        /// World-space corner of the package contents. Paint subtracts it so that this point lands
        /// at the fixed origin.
        /// </summary>
        private Point _packageBounds = new Point();
        /// <summary>
        /// Size of the drawing in world units. NormalizationFactor compares it with the panel size
        /// to fit the drawing into the canvas.
        /// </summary>
        private Size _dataCanvasSize;
        private float _overallZoomFactor = 1f;
        private float _isolationZoomFactor = 1.5f;
        /// <summary>
        /// The component that the most recent context menu was opened for. The menu item handlers
        /// act on it.
        /// </summary>
        private IDebugableComponent _contextMenuTask;
        private LogDebugger _debugger;
        private IContainer components;
        private SplitContainer pnlTop;
        private DoubleBufferedPanel pnlCanvas;
        private TrackBar trackBarZoom;
        private VScrollBar sbCanvasV;
        private Label lblZoomValue;
        private HScrollBar sbCanvasH;
        private Panel pnlScrollCorner;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem breakpointsToolStripMenuItem;
        private ToolStripMenuItem showAllEventsForThisTaskToolStripMenuItem;
        private ToolStripMenuItem showEventsExecutedTillNowForThisTaskToolStripMenuItem;
        private RoundButton btnZoomIn;
        private RoundButton btnZoomOut;

        public PackageInfo Package
        {
            get => 
                this._package;
            set => 
                this._package = value;
        }

        public DesignSurface()
        {
            this.InitializeComponent();
            // The package object gets a reference back to this surface.
            this._package = new PackageInfo(this);
            this._mouseEventsHandler = new MouseEventsHandler();
            this.pnlCanvas.Paint += new PaintEventHandler(this.pnlCanvas_Paint);
            this.pnlCanvas.MouseWheel += new MouseEventHandler(this.pnlCanvas_MouseWheel);
            // Read after InitializeComponent so the base sizes come from the designer layout and
            // not from zero.
            this.originalGraphWidth = this.GraphWidth;
            this.originalGraphHeight = this.GraphHeight;
            this._flashManager = new FlashManager(new FlashManager.RepaintDelegate(this.RePaint));
            this._originalCanvasBackColor = this.pnlCanvas.BackColor;
        }

        /// <summary>
        /// Linear search that returns null when no task has the ID. It throws if Reset has not yet
        /// created the list.
        /// </summary>
        public BasicTask GetTaskWithID(string taskID) => 
            this._tasks.Where(x => x.Details.TaskID == taskID).FirstOrDefault();

        public void Locate(string taskID)
        {
            BasicTask task = this.GetTaskWithID(taskID);
            if (task != null)
            {
                this.Locate(task);
            }
            else
            {
                MessageBox.Show("Unale to locate task having ID '" + taskID + "'");
            }
        }

        /// <summary>
        /// Scrolls in small animated steps until the task sits inside the canvas with a margin. The
        /// scroll runs only when the task's center lies outside the panel. Each pass moves each bar
        /// at most once, by (int)(5 × zoom) pixels. At 150% that is 7 pixels per pass, and at the
        /// 20% minimum it is 1.
        /// </summary>
        public void Locate(BasicTask task)
        {
            int step = 5;
            int centerX = task.LocationInClientCoordinates.X + (task.SizeInClientCoordinates.Width / 2);
            int centerY = task.LocationInClientCoordinates.Y + (task.SizeInClientCoordinates.Height / 2);
            bool isOutOfView = false;
            // Tests the center point, so a task that is only partly off screen does not trigger
            // scrolling.
            if (((centerY > this.pnlCanvas.Height) || (centerY < 0)) || ((centerX > this.pnlCanvas.Width) || (centerX < 0)))
            {
                isOutOfView = true;
            }
            bool scrolled = false;
            int margin = 20;
            if (isOutOfView)
            {
                do
                {
                    scrolled = false;
                    // The bottom and right edges need twice the margin (40 pixels), while the top
                    // and left edges need only 20. Only one direction per axis is tried on each
                    // pass.
                    if (((task.LocationInClientCoordinates.Y + task.SizeInClientCoordinates.Height) + (margin * 2)) > this.pnlCanvas.Height)
                    {
                        int newValue = this.sbCanvasV.Value + ((int) (step * this.OverallZoomFactor));
                        // A move that would pass the bar's limit is skipped. When both bars are
                        // skipped, scrolled stays false and the loop ends.
                        if (newValue <= this.sbCanvasV.Maximum)
                        {
                            this.sbCanvasV.Value = newValue;
                            scrolled = true;
                        }
                    }
                    else if (task.LocationInClientCoordinates.Y < margin)
                    {
                        int newValue = this.sbCanvasV.Value - ((int) (step * this.OverallZoomFactor));
                        if (newValue >= 0)
                        {
                            this.sbCanvasV.Value = newValue;
                            scrolled = true;
                        }
                    }
                    if (((task.LocationInClientCoordinates.X + task.SizeInClientCoordinates.Width) + (margin * 2)) > this.pnlCanvas.Width)
                    {
                        int newValue = this.sbCanvasH.Value + ((int) (step * this.OverallZoomFactor));
                        if (newValue <= this.sbCanvasH.Maximum)
                        {
                            this.sbCanvasH.Value = newValue;
                            scrolled = true;
                        }
                    }
                    else if (task.LocationInClientCoordinates.X < margin)
                    {
                        int newValue = this.sbCanvasH.Value - ((int) (step * this.OverallZoomFactor));
                        if (newValue >= 0)
                        {
                            this.sbCanvasH.Value = newValue;
                            scrolled = true;
                        }
                    }
                    this.pnlCanvas.Invalidate(true);
                    // Pumps the message queue so each step is painted before the short sleep,
                    // which gives the visible scrolling animation.
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(4);
                }
                while (scrolled);
            }
        }

        /// <summary>
        /// Sets the back color only when it differs from what the flash state needs, then always
        /// invalidates the canvas and its children.
        /// </summary>
        public void RePaint()
        {
            if (this.IsFlashed && (this.pnlCanvas.BackColor != FlashManager.FlashColor))
            {
                this.pnlCanvas.BackColor = FlashManager.FlashColor;
            }
            else if (!this.IsFlashed && this.pnlCanvas.BackColor != this._originalCanvasBackColor)
            {
                this.pnlCanvas.BackColor = this._originalCanvasBackColor;
            }
            this.pnlCanvas.Invalidate(true);
        }

        public void Flash(IFlashable ctl)
        {
            this._flashManager.Flash(ctl);
        }

        private void pnlCanvas_MouseWheel(object sender, MouseEventArgs e)
        {
            this.MouseWheelMoved(e);
        }

        public void MouseWheelMoved(MouseEventArgs e)
        {
            // Zooms only while Ctrl is held. Otherwise the wheel does nothing here.
            if ((this._package != null) && ((ModifierKeys & Keys.Control) == Keys.Control))
            {
                if (e.Delta > 0)
                {
                    // Unlike the zoom buttons, this does not clamp. With the value at 995 and a
                    // step of 10, wheel-up leaves the zoom unchanged.
                    if ((this.trackBarZoom.Value + this.trackBarZoom.SmallChange) <= this.trackBarZoom.Maximum)
                    {
                        this.trackBarZoom.Value += this.trackBarZoom.SmallChange;
                        // Setting TrackBar.Value in code does not raise Scroll, so the handler is
                        // called directly to apply the new zoom.
                        this.trackBarZoom_Scroll(this, null);
                    }
                }
                else if ((this.trackBarZoom.Value - this.trackBarZoom.SmallChange) >= this.trackBarZoom.Minimum)
                {
                    this.trackBarZoom.Value -= this.trackBarZoom.SmallChange;
                    this.trackBarZoom_Scroll(this, null);
                }
            }
        }

        public event DtsPropertyContainerSelectedEventHandler DtsPropertyContainerSelected;

        /// <summary>
        /// Raises DtsPropertyContainerSelected only when a subscriber exists. The name, type label,
        /// property list and component are packed into DtsPropertyArgs.
        /// </summary>
        internal void BubbleDtsPropertyContainerSelectedEvent(string name, string type, List<DtsPropertySimple> properties, IDebugableComponent ctl)
        {
            if (this.DtsPropertyContainerSelected != null)
            {
                this.DtsPropertyContainerSelected(this, new DtsPropertyArgs(name, type, properties, ctl));
            }
        }

        /// <summary>
        /// Replaces the mouse handler along with the lists, so every earlier hit-test registration
        /// is dropped.
        /// </summary>
        public void Reset()
        {
            this._tasks = new List<BasicTask>();
            this._precedenceConstraints = new List<PrecedenceConstraintDesignInfo>();
            this._mouseEventsHandler = new MouseEventsHandler();
        }

        public MouseEventsHandler MouseEventsHandler =>
            this._mouseEventsHandler;

        public Point PackageBounds
        {
            get => 
                this._packageBounds;
            set => 
                this._packageBounds = value;
        }

        /// <summary>
        /// Draws in four passes: layer 0 constraints, layer 0 tasks, layer 1 constraints, then
        /// layer 1 tasks. Later passes paint over earlier ones, and within a pass, list order
        /// decides which item ends up on top. Items with any other layer value are not drawn.
        /// </summary>
        private void pnlCanvas_Paint(object sender, PaintEventArgs e)
        {
            float normalizationFactor = this.NormalizationFactor;
            Graphics graphics = e.Graphics;
            using (SolidBrush backBrush = new SolidBrush(this.pnlCanvas.BackColor))
                graphics.FillRectangle(backBrush, new Rectangle(this.pnlCanvas.Location, this.pnlCanvas.Size));
            Point origin = new Point((int) (200f * (normalizationFactor * this.OverallZoomFactor)), (int) (200f * (normalizationFactor * this.OverallZoomFactor)));
            // Example: with a combined scale of 1, PackageBounds.X of 50 and no scrolling, offsetX
            // is -50 + 200 = 150, so world x = 50 is drawn at pixel 200.
            float offsetX = -this.PackageBounds.X * (normalizationFactor * this.OverallZoomFactor);
            float offsetY = -this.PackageBounds.Y * (normalizationFactor * this.OverallZoomFactor);
            if (this.sbCanvasH.Visible)
            {
                // A hidden scroll bar contributes nothing, even if it kept an old value.
                offsetX += -this.sbCanvasH.Value;
            }
            if (this.sbCanvasV.Visible)
            {
                offsetY += -this.sbCanvasV.Value;
            }
            offsetX += origin.X;
            offsetY += origin.Y;
            if ((offsetX != 0f) || (offsetY != 0f))
            {
                graphics.TranslateTransform(offsetX, offsetY);
            }
            // ScaleTransform prepends by default, so each point is scaled first and then shifted
            // by the offsets set above.
            graphics.ScaleTransform(normalizationFactor * this.OverallZoomFactor, normalizationFactor * this.OverallZoomFactor);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (this._precedenceConstraints != null)
            {
                foreach (PrecedenceConstraintDesignInfo constraint in from x in this._precedenceConstraints
                    where x.Details.Layer == 0
                    select x)
                {
                    constraint.Draw(graphics);
                }
            }
            if (this._tasks != null)
            {
                foreach (BasicTask task in from x in this._tasks
                    where x.Layer == 0
                    select x)
                {
                    task.Draw(graphics);
                }
            }
            if (this._precedenceConstraints != null)
            {
                foreach (PrecedenceConstraintDesignInfo topConstraint in from x in this._precedenceConstraints
                    where x.Details.Layer == 1
                    select x)
                {
                    topConstraint.Draw(graphics);
                }
            }
            if (this._tasks != null)
            {
                foreach (BasicTask topTask in from x in this._tasks
                    where x.Layer == 1
                    select x)
                {
                    topTask.Draw(graphics);
                }
            }
        }

        public int GraphWidth =>
            this.pnlCanvas.Width;

        public int GraphHeight =>
            this.pnlCanvas.Height;

        public List<BasicTask> Tasks =>
            this._tasks;

        public List<PrecedenceConstraintDesignInfo> PrecedenceConstraints =>
            this._precedenceConstraints;

        public float OverallZoomFactor
        {
            get => 
                this._overallZoomFactor;
            set => 
                this._overallZoomFactor = value;
        }

        public float IsolationZoomFactor
        {
            get => 
                this._isolationZoomFactor;
            set => 
                this._isolationZoomFactor = value;
        }

        /// <summary>
        /// The largest uniform scale that fits DataCanvasSize into the panel. Example: a 758×474
        /// panel with a 1516×948 drawing gives min(0.5, 0.5) = 0.5, while a 1000×474 drawing gives
        /// min(0.758, 1) = 0.758. It returns 1 when either data dimension is zero, which avoids
        /// dividing by zero.
        /// </summary>
        public float NormalizationFactor
        {
            get
            {
                if ((this._dataCanvasSize.Height == 0) || (this._dataCanvasSize.Width == 0))
                {
                    return 1f;
                }
                float widthFactor = ((float) this.GraphWidth) / this._dataCanvasSize.Width;
                float heightFactor = ((float) this.GraphHeight) / this._dataCanvasSize.Height;
                return ((widthFactor <= heightFactor) ? widthFactor : heightFactor);
            }
        }

        private void trackBarZoom_Scroll(object sender, EventArgs e)
        {
            this.Zoomed();
        }

        /// <summary>
        /// Track bar value 150 shows "150 %" and sets the zoom factor to 1.5. The scroll bars are
        /// rebuilt before the repaint so that Paint reads the updated offsets.
        /// </summary>
        private void Zoomed()
        {
            this.lblZoomValue.Text = this.trackBarZoom.Value.ToString() + " %";
            this.OverallZoomFactor = this.trackBarZoom.Value / 100f;
            this.SetScrollBarValues();
            this.pnlCanvas.Invalidate();
        }

        public Panel Canvas =>
            this.pnlCanvas;

        /// <summary>
        /// Shows each bar only when the zoomed size exceeds the unzoomed size, which means a zoom
        /// above 100%. A bar that has just become visible starts at its minimum.
        /// </summary>
        private void SetScrollBarValues()
        {
            this.OverallZoomFactor = this.trackBarZoom.Value / 100f;
            int zoomedHeight = (int) (this.originalGraphHeight * this.OverallZoomFactor);
            int zoomedWidth = (int) (this.originalGraphWidth * this.OverallZoomFactor);
            if (zoomedHeight > this.originalGraphHeight)
            {
                if (!this.sbCanvasV.Visible)
                {
                    this.sbCanvasV.Visible = true;
                    this.sbCanvasV.Value = this.sbCanvasV.Minimum;
                }
            }
            else
            {
                this.sbCanvasV.Visible = false;
            }
            if (zoomedWidth > this.originalGraphWidth)
            {
                if (!this.sbCanvasH.Visible)
                {
                    this.sbCanvasH.Visible = true;
                    this.sbCanvasH.Value = this.sbCanvasH.Minimum;
                }
            }
            else
            {
                this.sbCanvasH.Visible = false;
            }
            if (this.sbCanvasH.Visible && !this.sbCanvasV.Visible)
            {
                // With only one bar visible, it is stretched across the space the other bar would
                // use. The scroll corner panel appears only when both bars show.
                this.sbCanvasH.Width = this.sbCanvasV.Right - this.sbCanvasH.Left;
            }
            if (!this.sbCanvasH.Visible && this.sbCanvasV.Visible)
            {
                this.sbCanvasV.Height = this.sbCanvasH.Bottom - this.sbCanvasV.Top;
            }
            if (this.sbCanvasH.Visible && this.sbCanvasV.Visible)
            {
                this.pnlScrollCorner.Visible = true;
            }
            else
            {
                this.pnlScrollCorner.Visible = false;
            }
            if (this.sbCanvasH.Visible)
            {
                this.sbCanvasH.Minimum = 0;
                // Step sizes come from the canvas size: 1/20 of it per small step and 1/10 per
                // large step.
                this.sbCanvasH.SmallChange = this.pnlCanvas.Width / 20;
                this.sbCanvasH.LargeChange = this.pnlCanvas.Width / 10;
                // Scroll range is the zoomed size minus the visible client size, plus the other
                // bar's thickness when that bar is visible.
                int horizontalRange = zoomedWidth - this.pnlCanvas.ClientSize.Width;
                if (this.sbCanvasV.Visible)
                {
                    horizontalRange += this.sbCanvasV.Width;
                }
                // LargeChange is added because a user can scroll only to Maximum − LargeChange +
                // 1. Example: at 200% the zoomed width is 1516; with a client width of 756 and an
                // 18-pixel vertical bar the range is 778, so Maximum becomes 778 + 75 = 853.
                this.sbCanvasH.Maximum = horizontalRange + this.sbCanvasH.LargeChange;
            }
            if (this.sbCanvasV.Visible)
            {
                this.sbCanvasV.Minimum = 0;
                this.sbCanvasV.SmallChange = this.pnlCanvas.Height / 20;
                this.sbCanvasV.LargeChange = this.pnlCanvas.Height / 10;
                int verticalRange = zoomedHeight - this.pnlCanvas.ClientSize.Height;
                if (this.sbCanvasH.Visible)
                {
                    verticalRange += this.sbCanvasH.Height;
                }
                this.sbCanvasV.Maximum = verticalRange + this.sbCanvasV.LargeChange;
            }
        }

        private void sbCanvasV_Scroll(object sender, ScrollEventArgs e)
        {
            // The bar is already visible here, so its value is kept. Only the ranges are
            // recomputed before the redraw.
            this.SetScrollBarValues();
            this.pnlCanvas.Invalidate();
        }

        public Size DataCanvasSize
        {
            get => 
                this._dataCanvasSize;
            set => 
                this._dataCanvasSize = value;
        }

        private void sbCanvasH_Scroll(object sender, ScrollEventArgs e)
        {
            this.SetScrollBarValues();
            this.pnlCanvas.Invalidate();
        }

        /// <summary>
        /// Clears the package selection first, then lets the mouse handler hit-test the click. When
        /// the handler reports status false, the click is treated as landing on empty canvas. The
        /// package is then selected and announced, and on a right button its context menu opens.
        /// </summary>
        private void pnlCanvas_MouseClick(object sender, MouseEventArgs e)
        {
            if (this._package != null)
            {
                this._package.IsSelected = false;
                this.pnlCanvas.Focus();
                if (this._mouseEventsHandler != null)
                {
                    bool status = false;
                    this._mouseEventsHandler.OnMouseClicked(e, out status);
                    if (!status && (this._package != null))
                    {
                        this._package.IsSelected = true;
                        this.BubbleDtsPropertyContainerSelectedEvent(this.Package.Package.Name, "Package", this.Package.PackageProperties, this.Package);
                        if (e.Button == MouseButtons.Right)
                        {
                            this.ShowContextMenuForTask(this.Package, e.Location);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as a single click, but an unclaimed double-click opens the full event list for
        /// the package.
        /// </summary>
        private void pnlCanvas_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this._package != null)
            {
                this._package.IsSelected = false;
                this.pnlCanvas.Focus();
                if (this._mouseEventsHandler != null)
                {
                    bool status = false;
                    this._mouseEventsHandler.OnMouseDblClicked(e, out status);
                    if (!status && (this._package != null))
                    {
                        this._package.IsSelected = true;
                        this.BubbleDtsPropertyContainerSelectedEvent(this.Package.Package.Name, "Package", this.Package.PackageProperties, this.Package);
                        this.ShowAllEventsForTheTask(this.Package);
                    }
                }
            }
        }

        private void pnlCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._mouseEventsHandler != null)
            {
                this._mouseEventsHandler.OnMouseMoved(e);
            }
        }

        /// <summary>
        /// Turns each container's ContainedTaskIDs into references. Every task must already be in
        /// the list. IDs with no matching task are skipped, and each contained task is shown only
        /// while its container is expanded.
        /// </summary>
        public void GenerateContainedTaskReferencesFromIDs()
        {
            foreach (BasicTask task in this._tasks)
            {
                if (task.Details.IsContainer)
                {
                    foreach (string taskID in task.Details.ContainedTaskIDs)
                    {
                        BasicTask containedTask = this._tasks.Where(x => x.Details.TaskID == taskID).FirstOrDefault();
                        if (containedTask != null)
                        {
                            task.ContainedTasks.Add(containedTask);
                            containedTask.IsVisible = task.IsExpanded;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does the same for precedence constraint IDs, so the constraint list must already be
        /// filled.
        /// </summary>
        public void GenerateContainedPCReferencesFromIDs()
        {
            foreach (BasicTask task in this._tasks)
            {
                if (task.Details.IsContainer)
                {
                    foreach (string pcID in task.Details.ContainedPCIDs)
                    {
                        PrecedenceConstraintDesignInfo info = this._precedenceConstraints.Where(x => x.Details.ID == pcID).FirstOrDefault();
                        if (info != null)
                        {
                            task.ContainedPCs.Add(info);
                            info.IsVisible = task.IsExpanded;
                        }
                    }
                }
            }
        }

        private void DesignSurface_Resize(object sender, EventArgs e)
        {
            this.DesignerResized();
        }

        /// <summary>
        /// Records the current size as the new 100% size. The scroll bars are not rebuilt until the
        /// next zoom or scroll.
        /// </summary>
        private void DesignerResized()
        {
            this.originalGraphWidth = this.GraphWidth;
            this.originalGraphHeight = this.GraphHeight;
            this.pnlCanvas.Invalidate();
        }

        private void DesignSurface_Load(object sender, EventArgs e)
        {
            // When nothing is selected at load time, the package is announced as selected so
            // listeners start out showing its properties.
            if ((this._package != null) && (ClickableControl.SelectedControl == null))
            {
                this.BubbleDtsPropertyContainerSelectedEvent(this._package.Package.Name, "Package", this._package.PackageProperties, this._package);
            }
            this._originalCanvasBackColor = this.pnlCanvas.BackColor;
        }

        /// <summary>
        /// First raises the first entry of task.GetHierarchy() together with its whole subtree,
        /// then raises the task itself. The task therefore ends after that subtree in draw and
        /// registration order.
        /// </summary>
        internal void MakeTaskHierarchyTopMost(BasicTask task)
        {
            List<BasicTask> hierarchy = task.GetHierarchy();
            if (hierarchy.Count > 0)
            {
                this.MakeTaskTopMost(hierarchy[0]);
            }
            this.MakeTaskTopMost(task);
        }

        /// <summary>
        /// Moves the task to the end of the list so it is drawn last in its layer. It is then
        /// unregistered and registered again with the mouse handler, so its registration is the
        /// latest. Contained tasks are handled recursively after their parent, so children stay
        /// above it. Contained constraints are moved and registered again the same way, but without
        /// recursion.
        /// </summary>
        internal void MakeTaskTopMost(BasicTask task)
        {
            this._tasks.Remove(task);
            this._tasks.Add(task);
            this._mouseEventsHandler.UnRegister(task);
            this._mouseEventsHandler.RegisterForEvents(task, MouseEventTypes.All);
            if (task.ExpandCollapseIcon != null)
            {
                this._mouseEventsHandler.UnRegister(task.ExpandCollapseIcon);
                this._mouseEventsHandler.RegisterForEvents(task.ExpandCollapseIcon, MouseEventTypes.All);
            }
            foreach (BasicTask containedTask in task.ContainedTasks)
            {
                this.MakeTaskTopMost(containedTask);
            }
            foreach (PrecedenceConstraintDesignInfo info in task.ContainedPCs)
            {
                this._precedenceConstraints.Remove(info);
                this._precedenceConstraints.Add(info);
                this._mouseEventsHandler.UnRegister(info);
                this._mouseEventsHandler.RegisterForEvents(info, MouseEventTypes.All);
            }
        }

        /// <summary>
        /// Stores the target for the menu item handlers. The point is converted to screen space
        /// relative to this control.
        /// </summary>
        internal void ShowContextMenuForTask(IDebugableComponent basicTask, Point location)
        {
            this._contextMenuTask = basicTask;
            this.contextMenuStrip1.Show(base.PointToScreen(location));
        }

        public LogDebugger Debugger
        {
            get => 
                this._debugger;
            set => 
                this._debugger = value;
        }

        private void breakpointsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this._contextMenuTask != null)
            {
                // Requires Debugger to be set. On OK, the task's breakpoint flag is read back from
                // the debug info and the canvas is redrawn. The dialog is disposed whatever result
                // it returns.
                frmEditTaskBreakpoints breakpoints = new frmEditTaskBreakpoints {
                    LogDebugInfo = this._debugger.LogDebugInfo,
                    Task = this._contextMenuTask
                };
                if (breakpoints.ShowDialog() == DialogResult.OK)
                {
                    this._contextMenuTask.IsBreakpointSet = this._debugger.LogDebugInfo.ISBreakpointSetForTheTask(this._contextMenuTask);
                    this.Canvas.Invalidate();
                }
                breakpoints.Dispose();
            }
        }

        /// <summary>
        /// Returns true when the ID matches the package or a task, and false otherwise. For a task,
        /// its container is opened first, then it is raised, selected and scrolled into view, so
        /// Locate works on a task that is visible and on top. Flashing is optional, and listeners
        /// are notified before the repaint.
        /// </summary>
        public bool SelectTask(string id, bool flash)
        {
            if (id == this.Package.ID)
            {
                ClickableControl.Select(this.Package);
                if (flash)
                {
                    this._flashManager.Flash(this);
                }
                this.BubbleDtsPropertyContainerSelectedEvent(this.Package.Package.Name, "Package", this.Package.PackageProperties, this.Package);
                return true;
            }
            BasicTask task = this._tasks.Where(x => x.Details.TaskID == id).FirstOrDefault();
            if (task == null)
            {
                return false;
            }
            task.OpenContainerAndShowTask();
            this.MakeTaskHierarchyTopMost(task);
            task.Select();
            this.Locate(task);
            if (flash)
            {
                this.Flash(task);
            }
            this.BubbleDtsPropertyContainerSelectedEvent(task.Details.TaskName, "Task", task.Details.Properties, task);
            this.pnlCanvas.Invalidate();
            return true;
        }

        private void showAllEventsForThisTaskToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this._contextMenuTask != null)
            {
                this.ShowAllEventsForTheTask(this._contextMenuTask);
            }
        }

        /// <summary>
        /// Shows a modal snapshot of the debugger's records whose SourceId equals the component's
        /// ID. It requires Debugger to be set.
        /// </summary>
        public void ShowAllEventsForTheTask(IDebugableComponent task)
        {
            using (frmEventsViewer viewer = new frmEventsViewer { 
                HeaderText = "All events for the task '" + task.ObjName + "'",
                DataSource = this._debugger.Records.Where(x => x.SourceId == task.ID).ToList()
            })
                viewer.ShowDialog();
        }

        private void showEventsExecutedTillNowForThisTaskToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this._contextMenuTask != null)
            {
                // Unlike the full event list, this shows the log entries held in the component's
                // own runtime info.
                using (frmEventsViewer viewer = new frmEventsViewer { 
                    HeaderText = "Events executed till now for the task '" + this._contextMenuTask.ObjName + "'",
                    DataSource = this._contextMenuTask.RuntimeInfo.LogEntries
                })
                    viewer.ShowDialog();
            }
        }

        /// <summary>
        /// Gives the package a fresh TaskRuntimeInfo and resets each task, then clears the
        /// selection. It invalidates the whole control.
        /// </summary>
        public void ResetRuntimeInfo()
        {
            this.Package.RuntimeInfo = new TaskRuntimeInfo();
            foreach (BasicTask task in this._tasks)
            {
                task.ResetRuntimeInfo();
            }
            ClickableControl.ClearSelection();
            this.Invalidate();
        }

        public bool IsFlashed { get; set; }

        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            // Clamps to the track bar limits. Example: 995 + 10 = 1005 becomes 1000, the 10×
            // maximum.
            int zoomValue = this.trackBarZoom.Value + this.trackBarZoom.SmallChange;
            if (zoomValue > this.trackBarZoom.Maximum)
            {
                zoomValue = this.trackBarZoom.Maximum;
            }
            this.trackBarZoom.Value = zoomValue;
            this.Zoomed();
        }

        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            int zoomValue = this.trackBarZoom.Value - this.trackBarZoom.SmallChange;
            if (zoomValue < this.trackBarZoom.Minimum)
            {
                zoomValue = this.trackBarZoom.Minimum;
            }
            this.trackBarZoom.Value = zoomValue;
            this.Zoomed();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The canvas fills the upper pane of a fixed horizontal split, and the
        /// lower pane holds the zoom track bar (20 to 1000, step 10, start 100), the zoom buttons
        /// and the zoom label. The scroll bars and scroll corner are children of the canvas and
        /// start hidden. The context menu offers the two event views and breakpoint editing.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlTop = new System.Windows.Forms.SplitContainer();
            this.lblZoomValue = new System.Windows.Forms.Label();
            this.btnZoomOut = new UIControls.RoundButton();
            this.btnZoomIn = new UIControls.RoundButton();
            this.trackBarZoom = new System.Windows.Forms.TrackBar();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showAllEventsForThisTaskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showEventsExecutedTillNowForThisTaskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.breakpointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlCanvas = new SSISDesignerComponents.DoubleBufferedPanel();
            this.sbCanvasH = new System.Windows.Forms.HScrollBar();
            this.sbCanvasV = new System.Windows.Forms.VScrollBar();
            this.pnlScrollCorner = new System.Windows.Forms.Panel();
            this.pnlTop.Panel1.SuspendLayout();
            this.pnlTop.Panel2.SuspendLayout();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) this.trackBarZoom).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.pnlCanvas.SuspendLayout();
            base.SuspendLayout();
            this.pnlTop.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.pnlTop.BackColor = System.Drawing.SystemColors.Control;
            this.pnlTop.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.pnlTop.IsSplitterFixed = true;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.pnlTop.Panel1.Controls.Add(this.pnlCanvas);
            this.pnlTop.Panel2.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.pnlTop.Panel2.Controls.Add(this.btnZoomOut);
            this.pnlTop.Panel2.Controls.Add(this.btnZoomIn);
            this.pnlTop.Panel2.Controls.Add(this.lblZoomValue);
            this.pnlTop.Panel2.Controls.Add(this.trackBarZoom);
            this.pnlTop.Size = new System.Drawing.Size(758, 511);
            this.pnlTop.SplitterDistance = 474;
            this.pnlTop.TabIndex = 1;
            this.lblZoomValue.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.lblZoomValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 7f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) 0));
            this.lblZoomValue.Location = new System.Drawing.Point(692, 0);
            this.lblZoomValue.Name = "lblZoomValue";
            this.lblZoomValue.Size = new System.Drawing.Size(45, 13);
            this.lblZoomValue.TabIndex = 1;
            this.lblZoomValue.Text = "100 %";
            this.lblZoomValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.btnZoomOut.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnZoomOut.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnZoomOut.Dome = true;
            this.btnZoomOut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) 0));
            this.btnZoomOut.Location = new System.Drawing.Point(569, 7);
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.RecessDepth = 0;
            this.btnZoomOut.Size = new System.Drawing.Size(18, 18);
            this.btnZoomOut.TabIndex = 3;
            this.btnZoomOut.Text = "-";
            this.btnZoomOut.UseVisualStyleBackColor = true;
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            this.btnZoomIn.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnZoomIn.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnZoomIn.Dome = true;
            this.btnZoomIn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) 0));
            this.btnZoomIn.Location = new System.Drawing.Point(737, 7);
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.RecessDepth = 0;
            this.btnZoomIn.Size = new System.Drawing.Size(18, 18);
            this.btnZoomIn.TabIndex = 2;
            this.btnZoomIn.Text = "+";
            this.btnZoomIn.UseVisualStyleBackColor = true;
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
            this.trackBarZoom.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.trackBarZoom.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.trackBarZoom.LargeChange = 20;
            this.trackBarZoom.Location = new System.Drawing.Point(583, 8);
            this.trackBarZoom.Maximum = 1000;
            this.trackBarZoom.Minimum = 20;
            this.trackBarZoom.Name = "trackBarZoom";
            this.trackBarZoom.Size = new System.Drawing.Size(160, 45);
            this.trackBarZoom.SmallChange = 10;
            this.trackBarZoom.TabIndex = 0;
            this.trackBarZoom.TickFrequency = 50;
            this.trackBarZoom.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarZoom.Value = 100;
            this.trackBarZoom.Scroll += new System.EventHandler(this.trackBarZoom_Scroll);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.showAllEventsForThisTaskToolStripMenuItem, this.showEventsExecutedTillNowForThisTaskToolStripMenuItem, this.breakpointsToolStripMenuItem });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(297, 70);
            this.contextMenuStrip1.Text = "Breakpoints";
            this.showAllEventsForThisTaskToolStripMenuItem.Name = "showAllEventsForThisTaskToolStripMenuItem";
            this.showAllEventsForThisTaskToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
            this.showAllEventsForThisTaskToolStripMenuItem.Text = "Show all events for this task";
            this.showAllEventsForThisTaskToolStripMenuItem.Click += new System.EventHandler(this.showAllEventsForThisTaskToolStripMenuItem_Click);
            this.showEventsExecutedTillNowForThisTaskToolStripMenuItem.Name = "showEventsExecutedTillNowForThisTaskToolStripMenuItem";
            this.showEventsExecutedTillNowForThisTaskToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
            this.showEventsExecutedTillNowForThisTaskToolStripMenuItem.Text = "Show events executed till now for this task";
            this.showEventsExecutedTillNowForThisTaskToolStripMenuItem.Click += new System.EventHandler(this.showEventsExecutedTillNowForThisTaskToolStripMenuItem_Click);
            this.breakpointsToolStripMenuItem.Name = "breakpointsToolStripMenuItem";
            this.breakpointsToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
            this.breakpointsToolStripMenuItem.Text = "Breakpoints";
            this.breakpointsToolStripMenuItem.Click += new System.EventHandler(this.breakpointsToolStripMenuItem_Click);
            this.pnlCanvas.AutoScroll = true;
            this.pnlCanvas.BackColor = System.Drawing.Color.FromArgb(251, 249, 217);
            this.pnlCanvas.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlCanvas.Controls.Add(this.sbCanvasH);
            this.pnlCanvas.Controls.Add(this.sbCanvasV);
            this.pnlCanvas.Controls.Add(this.pnlScrollCorner);
            this.pnlCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCanvas.Location = new System.Drawing.Point(0, 0);
            this.pnlCanvas.Name = "pnlCanvas";
            this.pnlCanvas.Size = new System.Drawing.Size(758, 474);
            this.pnlCanvas.TabIndex = 1;
            this.pnlCanvas.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlCanvas_MouseMove);
            this.pnlCanvas.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pnlCanvas_MouseDoubleClick);
            this.pnlCanvas.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlCanvas_MouseClick);
            this.sbCanvasH.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.sbCanvasH.Location = new System.Drawing.Point(0, 454);
            this.sbCanvasH.Name = "sbCanvasH";
            this.sbCanvasH.Size = new System.Drawing.Size(740, 18);
            this.sbCanvasH.TabIndex = 1;
            this.sbCanvasH.Visible = false;
            this.sbCanvasH.Scroll += new System.Windows.Forms.ScrollEventHandler(this.sbCanvasH_Scroll);
            this.sbCanvasV.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.sbCanvasV.Location = new System.Drawing.Point(738, 0);
            this.sbCanvasV.Name = "sbCanvasV";
            this.sbCanvasV.Size = new System.Drawing.Size(18, 456);
            this.sbCanvasV.TabIndex = 0;
            this.sbCanvasV.Visible = false;
            this.sbCanvasV.Scroll += new System.Windows.Forms.ScrollEventHandler(this.sbCanvasV_Scroll);
            this.pnlScrollCorner.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.pnlScrollCorner.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.pnlScrollCorner.Location = new System.Drawing.Point(739, 455);
            this.pnlScrollCorner.Name = "pnlScrollCorner";
            this.pnlScrollCorner.Size = new System.Drawing.Size(17, 17);
            this.pnlScrollCorner.TabIndex = 2;
            this.pnlScrollCorner.Visible = false;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            base.Controls.Add(this.pnlTop);
            base.Name = "DesignSurface";
            base.Size = new System.Drawing.Size(758, 511);
            base.Load += new System.EventHandler(this.DesignSurface_Load);
            base.Resize += new System.EventHandler(this.DesignSurface_Resize);
            this.pnlTop.Panel1.ResumeLayout(false);
            this.pnlTop.Panel2.ResumeLayout(false);
            this.pnlTop.Panel2.PerformLayout();
            this.pnlTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) this.trackBarZoom).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.pnlCanvas.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
