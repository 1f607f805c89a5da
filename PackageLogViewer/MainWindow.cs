using System;
using System.Linq;
using System.Windows.Forms;
using CoreComponents;
using SSISDesignerComponents;
using SSISPackageAndLogParser;
using Utilities;

namespace PackageLogViewer
{
    /// <summary>
    /// Opens a package with its log (or a log alone) and shows them: the package's control flow
    /// with the log replay.
    /// </summary>
    public class MainWindow : Form
    {
        private ParseManager _parseManager = new ParseManager();
        private PackageAndLogCollections _collections;
        private DesignSurface _designSurface;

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

        public MainWindow()
        {
            InitializeComponent();
            cmbLogFormat.DataSource = _parseManager.GetParserList();
            cmbDateFormat.SelectedIndex = 0;
            _parseManager.Progress += new ProgressEventHandler(ParseManager_Progress);
            tabMain.TabPages.Remove(tabPackage);
        }

        private void ParseManager_Progress(string message1, string message2)
        {
            lblStatus.Text = message1 + " " + message2;
            statusStrip.Refresh();
        }

        private void btnBrowsePackage_Click(object sender, EventArgs e)
        {
            if (openPackageDialog.ShowDialog(this) == DialogResult.OK)
                txtPackage.Text = openPackageDialog.FileName;
        }

        private void btnBrowseLog_Click(object sender, EventArgs e)
        {
            ILogSourceSelectionDialog dialog = _parseManager.GetLogSelectionDialog((string)cmbLogFormat.SelectedItem);
            if (dialog.ShowDialog(this) == DialogResult.OK)
                txtLogSource.Text = dialog.LogSource;
        }

        private void chkLogOnly_CheckedChanged(object sender, EventArgs e)
        {
            txtPackage.Enabled = btnBrowsePackage.Enabled = txtPassword.Enabled = !chkLogOnly.Checked;
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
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
            _collections = collections;
            if (_designSurface != null)
            {
                ClickableControl.ClearSelection();
                scSurface.Panel1.Controls.Remove(_designSurface);
                _designSurface.Dispose();
                _designSurface = null;
            }
            tabMain.TabPages.Remove(tabPackage);
            if (collections.Package == null)
                return;

            _designSurface = CreateDesignSurface(collections);
            _designSurface.DtsPropertyContainerSelected += new DtsPropertyContainerSelectedEventHandler(designSurface_DtsPropertyContainerSelected);
            tabMain.TabPages.Insert(0, tabPackage);
            tabMain.SelectedTab = tabPackage;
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
                int layer = collections.Tasks.Any(x => x.ContainedTaskIDs.Contains(taskWrapper.TaskID)) ? 1 : 0;
                BasicTask task = taskWrapper.TaskHost.CreationName.Contains("Pipeline")
                    ? new DataFlowTask(surface, taskWrapper, "", layer)
                    : new BasicTask(surface, taskWrapper, "", layer);
                surface.Tasks.Add(task);
                surface.MouseEventsHandler.RegisterForEvents(task, MouseEventTypes.All);
                if (task.ExpandCollapseIcon != null)
                    surface.MouseEventsHandler.RegisterForEvents(task.ExpandCollapseIcon, MouseEventTypes.All);
            }
            foreach (PrecedenceConstraintWrapper constraint in collections.PrecedenceConstraints.Where(x => x.LayoutInfo != null && x.LayoutInfo.Points.Length > 1))
            {
                PrecedenceConstraintDesignInfo designInfo = new PrecedenceConstraintDesignInfo(surface, constraint);
                surface.PrecedenceConstraints.Add(designInfo);
                surface.MouseEventsHandler.RegisterForEvents(designInfo, MouseEventTypes.All);
            }
            surface.GenerateContainedTaskReferencesFromIDs();
            surface.GenerateContainedPCReferencesFromIDs();
            surface.Package.Package = collections.Package;
            surface.PackageBounds = collections.PackageBounds;
            surface.DataCanvasSize = collections.PackageSize;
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
