/*
 * Loads a package and its log, or a log alone, through one ParseManager and spreads the result
 * over four tabs. Load parses on the UI thread, then ShowCollections replaces the design surface
 * and rebuilds the log table, its filters, the duration pie and the analysis input. The grid's
 * columns are built once in the constructor from LogGridConfiguration.xml, while each load makes a
 * new DataTable whose column names must match those columns' data property names. Filtering binds
 * a fresh copy of the passing rows, the row-details window pages through the rows the grid shows,
 * and a pie slice selects its task on the surface.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AutoAnalysisManager;
using CoreComponents;
using SSISDesignerComponents;
using SSISPackageAndLogParser;
using UIControls;
using Utilities;

namespace PackageLogViewer
{
    /// <summary>
    /// Opens a package with its log (or a log alone) and shows them: the package's control flow
    /// with the log replay, the log in a filterable grid, the time spent in each task, and the
    /// auto analysis.
    /// </summary>
    public class MainWindow : Form
    {
        /// <summary>
        /// Shared by every load; its parser names fill the log format list, and the chosen name
        /// picks the log source dialog.
        /// </summary>
        private ParseManager _parseManager = new ParseManager();
        /// <summary>
        /// Null before the first load and after loading a log alone; ShowCollections disposes it
        /// before making a new one.
        /// </summary>
        private DesignSurface _designSurface;
        /// <summary>
        /// Read once at start-up; its column filters name both the grid columns and the LogFormat
        /// properties copied into rows, and its row filters hold the values Passes tests.
        /// </summary>
        private FilteredGridViewConfiguration _gridConfiguration;
        /// <summary>
        /// All records of the last load; filtering never changes it, only the copy bound to the
        /// grid.
        /// </summary>
        private DataTable _logTable = new DataTable();
        /// <summary>
        /// Reused while open; once closed it is disposed, and the next double-click makes a new
        /// one.
        /// </summary>
        private frmRowDetails _rowDetails;

        private Panel pnlOpen;
        private Label lblPackage;
        private TextBox txtPackage;
        private Button btnBrowsePackage;
        private Label lblPassword;
        private TextBox txtPassword;
        private CheckBox chkLogOnly;
        private Label lblLogFormat;
        private ComboBox cmbLogFormat;
        private Label lblLogSource;
        private TextBox txtLogSource;
        private Button btnBrowseLog;
        private Label lblDateFormat;
        private ComboBox cmbDateFormat;
        private Button btnLoad;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel lblStatus;
        private TabControl tabMain;
        private TabPage tabPackage;
        private SplitContainer scPackage;
        private SplitContainer scSurface;
        private Label lblSelectedName;
        private Label lblSelectedType;
        private DataGridView gvProperties;
        private LogDebugger logDebugger;
        private OpenFileDialog openPackageDialog;
        private TabPage tabLog;
        private Panel pnlFilters;
        private GroupBox gbColumnFilters;
        private FlowLayoutPanel flpColumnFilters;
        private GroupBox gbRowFilters;
        private TableLayoutPanel tlpRowFilters;
        private Button btnApplyFilters;
        private XDataGridView gvLog;
        private ToolTip toolTip;
        private TabPage tabChart;
        private PieChart pieChart;
        private TabPage tabAnalysis;
        private AnalysisManager analysisManager;

        public MainWindow()
        {
            // Must run first, since the lines below fill and wire controls it creates.
            InitializeComponent();
            cmbLogFormat.DataSource = _parseManager.GetParserList();
            // Picks the first date order, DMY, so Load never passes a null date format.
            cmbDateFormat.SelectedIndex = 0;
            _parseManager.Progress += new ProgressEventHandler(ParseManager_Progress);
            // Looked up beside the executable rather than in the working directory.
            _gridConfiguration = FilteredGridViewConfiguration.FromXMLFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LogGridConfiguration.xml"));
            // Each grid column is named "col" plus its data property name, which is how
            // ApplyFilters finds it again.
            BuildColumns(_gridConfiguration.ColumnFilters.Select(x => new ColumnBuildInfo(GridViewCellType.TextBox, "col" + x.DataPropertyName, x.ColumnHeaderText, x.DataPropertyName, x.ColumnWidth, x.IsEnabled)));
        }

        private void ParseManager_Progress(string message1, string message2)
        {
            lblStatus.Text = message1 + " " + message2;
            // When raised during Parse, which btnLoad_Click calls on the UI thread, the status
            // would not repaint until parsing ended without this.
            statusStrip.Refresh();
        }

        private void btnBrowsePackage_Click(object sender, EventArgs e)
        {
            if (openPackageDialog.ShowDialog(this) == DialogResult.OK)
                txtPackage.Text = openPackageDialog.FileName;
        }

        private void btnBrowseLog_Click(object sender, EventArgs e)
        {
            // The dialog comes from the parser chosen in the format list, so the kind of source
            // asked for depends on the format.
            ILogSourceSelectionDialog dialog = _parseManager.GetLogSelectionDialog((string)cmbLogFormat.SelectedItem);
            if (dialog.ShowDialog(this) == DialogResult.OK)
                txtLogSource.Text = dialog.LogSource;
        }

        private void chkLogOnly_CheckedChanged(object sender, EventArgs e)
        {
            // The same check box is passed to Parse as the log-only flag.
            txtPackage.Enabled = btnBrowsePackage.Enabled = txtPassword.Enabled = !chkLogOnly.Checked;
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // ShowCollections runs only if Parse returns, so a failed load leaves the previous
                // view in place.
                ShowCollections(_parseManager.Parse(txtPackage.Text, txtLogSource.Text, (string)cmbLogFormat.SelectedItem,
                    txtPassword.Text, (string)cmbDateFormat.SelectedItem, chkLogOnly.Checked));
            }
            catch (Exception ex)
            {
                lblStatus.Text = "Loading failed.";
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ShowCollections(PackageAndLogCollections collections)
        {
            // The selection is static and Select repaints the item it deselects, so it is cleared
            // while the old surface still exists.
            ClickableControl.ClearSelection();
            if (_designSurface != null)
            {
                scSurface.Panel1.Controls.Remove(_designSurface);
                _designSurface.Dispose();
                _designSurface = null;
            }
            // The log, durations and analysis are filled even without a package; only the surface
            // needs one.
            ShowLog(collections.LogRecords);
            ShowDurations(collections);
            analysisManager.Collections = collections;
            analysisManager.AnalyzeLogOnly = collections.Package == null;
            scPackage.Visible = collections.Package != null;
            tabMain.SelectedTab = collections.Package != null ? tabPackage : tabLog;
            // With a log alone the package split stays hidden and _designSurface stays null.
            if (collections.Package == null)
                return;

            _designSurface = CreateDesignSurface(collections);
            _designSurface.DtsPropertyContainerSelected += new DtsPropertyContainerSelectedEventHandler(designSurface_DtsPropertyContainerSelected);
            scSurface.Panel1.Controls.Add(_designSurface);
        }

        /// <summary>
        /// Draws each task and container that has a layout (tasks inside a container on layer 1)
        /// and each constraint that has points, and hands the surface to the log debugger.
        /// </summary>
        private DesignSurface CreateDesignSurface(PackageAndLogCollections collections)
        {
            DesignSurface surface = new DesignSurface { Dock = DockStyle.Fill, Name = "designSurface" };
            surface.Reset();
            foreach (TaskWrapper taskWrapper in collections.Tasks.Where(x => x.LayoutInfo != null))
            {
                // A task listed in any task's ContainedTaskIDs goes on layer 1; a task inside a
                // loop container gets 1, the container itself 0 unless another task contains it.
                int layer = collections.Tasks.Any(x => x.ContainedTaskIDs.Contains(taskWrapper.TaskID)) ? 1 : 0;
                // A creation name containing "Pipeline" makes a DataFlowTask; any other makes a
                // BasicTask.
                BasicTask task = taskWrapper.TaskHost.CreationName.Contains("Pipeline")
                    ? new DataFlowTask(surface, taskWrapper, "", layer)
                    : new BasicTask(surface, taskWrapper, "", layer);
                surface.Tasks.Add(task);
                surface.MouseEventsHandler.RegisterForEvents(task, MouseEventTypes.All);
                if (task.ExpandCollapseIcon != null)
                    surface.MouseEventsHandler.RegisterForEvents(task.ExpandCollapseIcon, MouseEventTypes.All);
            }
            // A line needs at least two points, so constraints with fewer, or with no layout, are
            // not drawn.
            foreach (PrecedenceConstraintWrapper constraint in collections.PrecedenceConstraints.Where(x => x.LayoutInfo != null && x.LayoutInfo.Points.Length > 1))
            {
                PrecedenceConstraintDesignInfo designInfo = new PrecedenceConstraintDesignInfo(surface, constraint);
                surface.PrecedenceConstraints.Add(designInfo);
                surface.MouseEventsHandler.RegisterForEvents(designInfo, MouseEventTypes.All);
            }
            // IDs are resolved only after every task and constraint has been added, so each ID can
            // find its object.
            surface.GenerateContainedTaskReferencesFromIDs();
            surface.GenerateContainedPCReferencesFromIDs();
            surface.Package.Package = collections.Package;
            surface.PackageBounds = collections.PackageBounds;
            surface.DataCanvasSize = collections.PackageSize;
            // Surface and debugger point at each other; the debugger gets all records, not the
            // filtered grid rows.
            surface.Debugger = logDebugger;
            logDebugger.DesignSurface = surface;
            logDebugger.Records = collections.LogRecords;
            return surface;
        }

        private void designSurface_DtsPropertyContainerSelected(object sender, DtsPropertyArgs e)
        {
            lblSelectedName.Text = e.Name;
            lblSelectedType.Text = e.Type;
            gvProperties.DataSource = e.Properties;
        }

        private void BuildColumns(IEnumerable<ColumnBuildInfo> columns)
        {
            // Keeps binding from adding a column for each table column beyond the configured ones.
            gvLog.AutoGenerateColumns = false;
            foreach (ColumnBuildInfo column in columns)
            {
                gvLog.Columns.Add(new DataGridViewTextBoxColumn { Name = column.Name, HeaderText = column.HeaderText, DataPropertyName = column.DataPropertyName, Width = column.Width, Visible = column.Visible });
            }
        }

        /// <summary>
        /// Fills the grid with one row per record, a column per configured field (an enum field by
        /// its names), and builds the filter controls on that data.
        /// </summary>
        private void ShowLog(List<LogFormat> records)
        {
            // Each configured DataPropertyName is looked up as a LogFormat property; its Name
            // becomes the table column name, matching the grid columns.
            List<PropertyInfo> fields = _gridConfiguration.ColumnFilters.Select(x => typeof(LogFormat).GetProperty(x.DataPropertyName)).ToList();
            _logTable = new DataTable("Log");
            foreach (PropertyInfo field in fields)
                _logTable.Columns.Add(field.Name, field.PropertyType.IsEnum ? typeof(string) : field.PropertyType);
            foreach (LogFormat record in records)
                _logTable.Rows.Add(fields.Select(x => x.GetValue(record, null)).ToArray());
            // The filter controls are built on this load's table.
            _gridConfiguration.Build("gvLog", flpColumnFilters, tlpRowFilters, _logTable, toolTip);
            // Mono does not grow an AutoSize panel with its children, so a multi-select list's panel
            // follows the list as it drops down and closes.
            foreach (CheckedComboBox list in _gridConfiguration.RowFilters.Select(x => x.Value1).OfType<CheckedComboBox>())
                list.Resize += (sender, e) => { list.Parent.AutoSize = false; list.Parent.Height = list.Bottom; };
            ApplyFilters();
        }

        /// <summary>
        /// Shows the columns whose filter is ticked, and the rows that pass every ticked row filter.
        /// </summary>
        private void ApplyFilters()
        {
            foreach (ColumnFilter filter in _gridConfiguration.ColumnFilters)
                gvLog.Columns["col" + filter.DataPropertyName].Visible = filter.IsEnabled;
            List<RowFilter> rowFilters = _gridConfiguration.RowFilters.Where(x => x.IsEnabled).ToList();
            // Clone copies the schema without rows; ImportRow copies each passing row, so
            // _logTable itself is never rebound.
            DataTable shown = _logTable.Clone();
            foreach (DataRow row in _logTable.Rows)
            {
                // With no enabled row filter, All is true and every row is shown.
                if (rowFilters.All(x => Passes(x, row[x.DataPropertyName])))
                    shown.ImportRow(row);
            }
            gvLog.DataSource = shown;
        }

        /// <summary>
        /// Text: contains Value1, in any case. List: one of the items checked in Value1. Numbers and
        /// dates: from Value1 to Value2, either of which may be unset.
        /// </summary>
        private static bool Passes(RowFilter filter, object value)
        {
            switch (filter.ControlType)
            {
                case FilterControlType.Text:
                    // An unset Value1 becomes an empty string, found at index 0, so an empty text
                    // filter passes every row; "err" matches "OnError".
                    return Convert.ToString(value).IndexOf(Convert.ToString(filter.Value1), StringComparison.OrdinalIgnoreCase) >= 0;
                case FilterControlType.MultiSelectList:
                    // The row's value is compared as text against the checked items.
                    return ((CheckedComboBox)filter.Value1).CheckedItems.Contains(Convert.ToString(value));
                default:
                    // With Value1 5 and Value2 unset, 7 passes since 7 >= 5, while 3 fails.
                    return (filter.Value1 == null || Compare(value, filter.Value1) >= 0) && (filter.Value2 == null || Compare(value, filter.Value2) <= 0);
            }
        }

        private static int Compare(object value, object bound)
        {
            // Dates compare as DateTime, anything else as decimal, so integers of any width
            // compare with the bounds.
            return value is DateTime ? ((DateTime)value).CompareTo(bound) : Convert.ToDecimal(value).CompareTo(Convert.ToDecimal(bound));
        }

        private void btnApplyFilters_Click(object sender, EventArgs e)
        {
            ApplyFilters();
        }

        private DataRow LogRowAt(int rowIndex)
        {
            // The index is of the grid's filtered rows, so the row comes from the bound copy.
            return ((DataRowView)gvLog.Rows[rowIndex].DataBoundItem).Row;
        }

        private void gvLog_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A header double-click has row index -1.
            if (e.RowIndex < 0)
                return;
            if (_rowDetails == null || _rowDetails.IsDisposed)
            {
                _rowDetails = new frmRowDetails();
                _rowDetails.RecordChange += new RecordChangeEventHandler(rowDetails_RecordChange);
            }
            _rowDetails.ShowRecord(e.RowIndex, LogRowAt(e.RowIndex));
            _rowDetails.Show(this);
        }

        private void rowDetails_RecordChange(RecordChangeEventArgs e)
        {
            // Moving past either end is ignored; with 10 rows shown, 10 and -1 do nothing.
            if (e.RecordNo < 0 || e.RecordNo >= gvLog.Rows.Count)
                return;
            e.Form.ShowRecord(e.RecordNo, LogRowAt(e.RecordNo));
            gvLog.ClearSelection();
            gvLog.Rows[e.RecordNo].Selected = true;
            gvLog.FirstDisplayedScrollingRowIndex = e.RecordNo;
        }

        /// <summary>
        /// One slice per task with the seconds of its records' DurationTaskEvent; without a package,
        /// one per source in the log. Sources with no time get no slice.
        /// </summary>
        private void ShowDurations(PackageAndLogCollections collections)
        {
            // Anonymous types compare by value, so Distinct keeps one entry per ID and name pair.
            var sources = collections.Package != null
                ? collections.Tasks.Select(x => new { ID = x.TaskID, Name = x.TaskName })
                : collections.LogRecords.Select(x => new { ID = x.SourceId, Name = x.Source }).Distinct();
            // DurationTaskEvent is summed per source ID; a source with records of 3 and 0 gets 3.
            Dictionary<string, int> seconds = collections.LogRecords.GroupBy(x => x.SourceId).ToDictionary(x => x.Key, x => x.Sum(r => r.DurationTaskEvent));
            // A source with no records gets 0 and, like any sum of 0, is dropped by the Where
            // below.
            pieChart.DataSource = sources
                .Select(x => new DataPoint(x.ID, seconds.ContainsKey(x.ID) ? seconds[x.ID] : 0, x.Name))
                .Where(x => x.Value > 0).ToList();
        }

        private void pieChart_PieSliceClicked(string key)
        {
            // The key is the slice's ID; with a log alone there is no surface and the click does
            // nothing.
            if (_designSurface != null && _designSurface.SelectTask(key, true))
                tabMain.SelectedTab = tabPackage;
        }

        /// <summary>
        /// tabMain is added before statusStrip and pnlOpen, so those two dock first and the tabs
        /// fill what remains; scPackage starts hidden until a package loads.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlOpen = new Panel();
            this.lblPackage = new Label();
            this.txtPackage = new TextBox();
            this.btnBrowsePackage = new Button();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.chkLogOnly = new CheckBox();
            this.lblLogFormat = new Label();
            this.cmbLogFormat = new ComboBox();
            this.lblLogSource = new Label();
            this.txtLogSource = new TextBox();
            this.btnBrowseLog = new Button();
            this.lblDateFormat = new Label();
            this.cmbDateFormat = new ComboBox();
            this.btnLoad = new Button();
            this.statusStrip = new StatusStrip();
            this.lblStatus = new ToolStripStatusLabel();
            this.tabMain = new TabControl();
            this.tabPackage = new TabPage();
            this.scPackage = new SplitContainer();
            this.scSurface = new SplitContainer();
            this.lblSelectedName = new Label();
            this.lblSelectedType = new Label();
            this.gvProperties = new DataGridView();
            this.logDebugger = new LogDebugger();
            this.openPackageDialog = new OpenFileDialog();
            this.tabLog = new TabPage();
            this.pnlFilters = new Panel();
            this.gbColumnFilters = new GroupBox();
            this.flpColumnFilters = new FlowLayoutPanel();
            this.gbRowFilters = new GroupBox();
            this.tlpRowFilters = new TableLayoutPanel();
            this.btnApplyFilters = new Button();
            this.gvLog = new XDataGridView();
            this.toolTip = new ToolTip();
            this.tabChart = new TabPage();
            this.pieChart = new PieChart();
            this.tabAnalysis = new TabPage();
            this.analysisManager = new AnalysisManager();
            this.pnlOpen.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tabPackage.SuspendLayout();
            this.scPackage.Panel1.SuspendLayout();
            this.scPackage.Panel2.SuspendLayout();
            this.scPackage.SuspendLayout();
            this.scSurface.Panel2.SuspendLayout();
            this.scSurface.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlOpen
            // 
            this.pnlOpen.Controls.AddRange(new Control[] { this.lblPackage, this.txtPackage, this.btnBrowsePackage, this.lblPassword, this.txtPassword,
                this.chkLogOnly, this.lblLogFormat, this.cmbLogFormat, this.lblLogSource, this.txtLogSource, this.btnBrowseLog,
                this.lblDateFormat, this.cmbDateFormat, this.btnLoad });
            this.pnlOpen.Dock = DockStyle.Top;
            this.pnlOpen.Name = "pnlOpen";
            this.pnlOpen.Size = new System.Drawing.Size(1000, 60);
            // 
            // lblPackage, txtPackage, btnBrowsePackage
            // 
            this.lblPackage.AutoSize = true;
            this.lblPackage.Location = new System.Drawing.Point(8, 9);
            this.lblPackage.Text = "Package:";
            this.txtPackage.Location = new System.Drawing.Point(80, 6);
            this.txtPackage.Name = "txtPackage";
            this.txtPackage.Size = new System.Drawing.Size(420, 20);
            this.btnBrowsePackage.Location = new System.Drawing.Point(503, 5);
            this.btnBrowsePackage.Name = "btnBrowsePackage";
            this.btnBrowsePackage.Size = new System.Drawing.Size(28, 22);
            this.btnBrowsePackage.Text = "...";
            this.btnBrowsePackage.Click += new EventHandler(this.btnBrowsePackage_Click);
            // 
            // lblPassword, txtPassword, chkLogOnly
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(545, 9);
            this.lblPassword.Text = "Package password:";
            this.txtPassword.Location = new System.Drawing.Point(650, 6);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(120, 20);
            this.txtPassword.UseSystemPasswordChar = true;
            this.chkLogOnly.AutoSize = true;
            this.chkLogOnly.Location = new System.Drawing.Point(785, 8);
            this.chkLogOnly.Name = "chkLogOnly";
            this.chkLogOnly.Text = "Log only (no package)";
            this.chkLogOnly.CheckedChanged += new EventHandler(this.chkLogOnly_CheckedChanged);
            // 
            // lblLogFormat, cmbLogFormat
            // 
            this.lblLogFormat.AutoSize = true;
            this.lblLogFormat.Location = new System.Drawing.Point(8, 36);
            this.lblLogFormat.Text = "Log format:";
            this.cmbLogFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbLogFormat.Location = new System.Drawing.Point(80, 33);
            this.cmbLogFormat.Name = "cmbLogFormat";
            this.cmbLogFormat.Size = new System.Drawing.Size(120, 21);
            // 
            // lblLogSource, txtLogSource, btnBrowseLog
            // 
            this.lblLogSource.AutoSize = true;
            this.lblLogSource.Location = new System.Drawing.Point(210, 36);
            this.lblLogSource.Text = "Log:";
            this.txtLogSource.Location = new System.Drawing.Point(240, 33);
            this.txtLogSource.Name = "txtLogSource";
            this.txtLogSource.Size = new System.Drawing.Size(260, 20);
            this.btnBrowseLog.Location = new System.Drawing.Point(503, 32);
            this.btnBrowseLog.Name = "btnBrowseLog";
            this.btnBrowseLog.Size = new System.Drawing.Size(28, 22);
            this.btnBrowseLog.Text = "...";
            this.btnBrowseLog.Click += new EventHandler(this.btnBrowseLog_Click);
            // 
            // lblDateFormat, cmbDateFormat, btnLoad
            // 
            this.lblDateFormat.AutoSize = true;
            this.lblDateFormat.Location = new System.Drawing.Point(545, 36);
            this.lblDateFormat.Text = "Dates in the log:";
            this.cmbDateFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDateFormat.Items.AddRange(new object[] { "DMY", "MDY" });
            this.cmbDateFormat.Location = new System.Drawing.Point(650, 33);
            this.cmbDateFormat.Name = "cmbDateFormat";
            this.cmbDateFormat.Size = new System.Drawing.Size(60, 21);
            this.btnLoad.Location = new System.Drawing.Point(785, 31);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(90, 23);
            this.btnLoad.Text = "Load";
            this.btnLoad.Click += new EventHandler(this.btnLoad_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.lblStatus });
            this.statusStrip.Name = "statusStrip";
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Text = "Choose a package and its log, then Load.";
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabPackage);
            this.tabMain.Controls.Add(this.tabLog);
            this.tabMain.Controls.Add(this.tabChart);
            this.tabMain.Controls.Add(this.tabAnalysis);
            this.tabMain.Dock = DockStyle.Fill;
            this.tabMain.Name = "tabMain";
            // 
            // tabPackage
            // 
            this.tabPackage.Controls.Add(this.scPackage);
            this.tabPackage.Name = "tabPackage";
            this.tabPackage.Text = "Package";
            // 
            // scPackage: the surface and the selected item's properties above the log debugger
            // 
            this.scPackage.Dock = DockStyle.Fill;
            this.scPackage.Visible = false;
            this.scPackage.Name = "scPackage";
            this.scPackage.Orientation = Orientation.Horizontal;
            this.scPackage.Panel1.Controls.Add(this.scSurface);
            this.scPackage.Panel2.Controls.Add(this.logDebugger);
            this.scPackage.Size = new System.Drawing.Size(992, 620);
            this.scPackage.SplitterDistance = 400;
            // 
            // scSurface
            // 
            this.scSurface.Dock = DockStyle.Fill;
            this.scSurface.FixedPanel = FixedPanel.Panel2;
            this.scSurface.Name = "scSurface";
            this.scSurface.Panel2.Controls.Add(this.gvProperties);
            this.scSurface.Panel2.Controls.Add(this.lblSelectedType);
            this.scSurface.Panel2.Controls.Add(this.lblSelectedName);
            this.scSurface.Size = new System.Drawing.Size(992, 400);
            this.scSurface.SplitterDistance = 700;
            // 
            // lblSelectedName, lblSelectedType, gvProperties
            // 
            this.lblSelectedName.Dock = DockStyle.Top;
            this.lblSelectedName.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.lblSelectedName.Name = "lblSelectedName";
            this.lblSelectedName.Size = new System.Drawing.Size(288, 18);
            this.lblSelectedType.Dock = DockStyle.Top;
            this.lblSelectedType.Name = "lblSelectedType";
            this.lblSelectedType.Size = new System.Drawing.Size(288, 18);
            this.gvProperties.AllowUserToAddRows = false;
            this.gvProperties.AllowUserToDeleteRows = false;
            this.gvProperties.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.gvProperties.Dock = DockStyle.Fill;
            this.gvProperties.Name = "gvProperties";
            this.gvProperties.ReadOnly = true;
            this.gvProperties.RowHeadersVisible = false;
            // 
            // logDebugger
            // 
            this.logDebugger.Dock = DockStyle.Fill;
            this.logDebugger.Name = "logDebugger";
            // 
            // openPackageDialog
            // 
            this.openPackageDialog.Filter = "Packages|*.dtsx|All files|*.*";
            // 
            // tabLog: the filters beside the log grid
            // 
            this.tabLog.Controls.Add(this.gvLog);
            this.tabLog.Controls.Add(this.pnlFilters);
            this.tabLog.Name = "tabLog";
            this.tabLog.Text = "Log";
            this.pnlFilters.Controls.Add(this.gbRowFilters);
            this.pnlFilters.Controls.Add(this.btnApplyFilters);
            this.pnlFilters.Controls.Add(this.gbColumnFilters);
            this.pnlFilters.Dock = DockStyle.Left;
            this.pnlFilters.Name = "pnlFilters";
            this.pnlFilters.Size = new System.Drawing.Size(470, 620);
            this.gbColumnFilters.Controls.Add(this.flpColumnFilters);
            this.gbColumnFilters.Dock = DockStyle.Top;
            this.gbColumnFilters.Name = "gbColumnFilters";
            this.gbColumnFilters.Size = new System.Drawing.Size(340, 190);
            this.gbColumnFilters.Text = "Columns";
            this.flpColumnFilters.AutoScroll = true;
            this.flpColumnFilters.Dock = DockStyle.Fill;
            this.flpColumnFilters.Name = "flpColumnFilters";
            this.gbRowFilters.Controls.Add(this.tlpRowFilters);
            this.gbRowFilters.Dock = DockStyle.Fill;
            this.gbRowFilters.Name = "gbRowFilters";
            this.gbRowFilters.Text = "Rows";
            this.tlpRowFilters.AutoSize = true;
            this.tlpRowFilters.ColumnCount = 1;
            this.tlpRowFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpRowFilters.Dock = DockStyle.Top;
            this.tlpRowFilters.Name = "tlpRowFilters";
            this.btnApplyFilters.Dock = DockStyle.Bottom;
            this.btnApplyFilters.Name = "btnApplyFilters";
            this.btnApplyFilters.Size = new System.Drawing.Size(340, 25);
            this.btnApplyFilters.Text = "Apply filters";
            this.btnApplyFilters.Click += new EventHandler(this.btnApplyFilters_Click);
            this.gvLog.AllowUserToAddRows = false;
            this.gvLog.AllowUserToDeleteRows = false;
            this.gvLog.Dock = DockStyle.Fill;
            this.gvLog.Name = "gvLog";
            this.gvLog.ReadOnly = true;
            this.gvLog.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gvLog.CellDoubleClick += new DataGridViewCellEventHandler(this.gvLog_CellDoubleClick);
            // 
            // tabChart
            // 
            this.tabChart.Controls.Add(this.pieChart);
            this.tabChart.Name = "tabChart";
            this.tabChart.Text = "Duration chart";
            this.pieChart.Dock = DockStyle.Fill;
            this.pieChart.Name = "pieChart";
            this.pieChart.Title = "Seconds spent in each task";
            this.pieChart.PieSliceClicked += new PieSliceClickedEventHandler(this.pieChart_PieSliceClicked);
            // 
            // tabAnalysis
            // 
            this.tabAnalysis.Controls.Add(this.analysisManager);
            this.tabAnalysis.Name = "tabAnalysis";
            this.tabAnalysis.Text = "Auto analysis";
            this.analysisManager.Dock = DockStyle.Fill;
            this.analysisManager.Name = "analysisManager";
            // 
            // MainWindow
            // 
            this.ClientSize = new System.Drawing.Size(1000, 740);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.pnlOpen);
            this.Name = "MainWindow";
            this.Text = "Package log viewer";
            this.pnlOpen.ResumeLayout(false);
            this.pnlOpen.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.tabMain.ResumeLayout(false);
            this.tabPackage.ResumeLayout(false);
            this.scPackage.Panel1.ResumeLayout(false);
            this.scPackage.Panel2.ResumeLayout(false);
            this.scPackage.ResumeLayout(false);
            this.scSurface.Panel2.ResumeLayout(false);
            this.scSurface.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvProperties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
