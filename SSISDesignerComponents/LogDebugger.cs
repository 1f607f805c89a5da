/*
 * Steps through a list of log records against the tasks on a DesignSurface. Setting Records binds
 * the list to the grid and to DebugInfo, then calls Restart, which zeroes the cursor, counters,
 * hit counts and runtime info. Step takes the record at _nextRecordNo and shifts DebugInfo's
 * current fields into its previous fields. It then appends the record to the target component's
 * runtime info and moves that component's state. Finally it asks DebugInfo whether a breakpoint is
 * hit and pauses if so. Run lets timerRun call Step every 50 ms until Step stops it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CoreComponents;
using ExpressionParser;
using UIControls;

namespace SSISDesignerComponents
{
    /// <summary>
    /// Replays log records in order on a DesignSurface: each record goes to the task it names (the
    /// package when no task has its source ID) and sets that task's state. Run goes on until a
    /// breakpoint is hit or the log ends.
    /// </summary>
    public class LogDebugger : UserControl
    {
        /// <summary>
        /// Holds the breakpoints and the current and previous event data that each Step updates;
        /// the same instance is handed to the all-breakpoints dialog.
        /// </summary>
        private DebugInfo _logDebugInfo = new DebugInfo();
        private List<LogFormat> _records = new List<LogFormat>();
        /// <summary>
        /// Index of the next record Step replays; it equals _records.Count once the whole log has
        /// been replayed.
        /// </summary>
        private int _nextRecordNo;

        private Panel pnlCommands;
        private Button btnStep;
        private Button btnRun;
        private Button btnPause;
        private Button btnRestart;
        private Button btnShowAllBreakpoints;
        private Label lblStatus;
        private DataGridView gvRecords;
        private DataGridViewCheckBoxColumn colBreakpoint;
        private DataGridViewTextBoxColumn colOrder;
        private DataGridViewTextBoxColumn colEvent;
        private DataGridViewTextBoxColumn colSource;
        private DataGridViewTextBoxColumn colStartTime;
        private DataGridViewTextBoxColumn colMessage;
        private Panel pnlExpression;
        private Label lblExpression;
        private TextBox txtBreakpointName;
        private TextBox txtExpression;
        private Button btnAddExpressionBreakpoint;
        private Label lblExpressionMessage;
        private IntellisenseBox ibVariables;
        private Timer timerRun;
        private System.ComponentModel.IContainer components;

        public LogDebugger()
        {
            InitializeComponent();
            // The expression box offers each numeric and string variable name as a variable item,
            // with the same name as both value and display text.
            var variables = Variables.NumericVariables.Concat(Variables.StringVariables)
                .Select(x => new IntellisenseBoxItem(x, x, IntellisenseItemIconTypes.Variable)).ToList();
            ibVariables.DataSource = variables;
            ibVariables.DisplayMember = "Text";
            ibVariables.ValueMember = "Value";
            ibVariables.AssociatedTextBox = txtExpression;
        }

        public DebugInfo LogDebugInfo
        {
            get { return _logDebugInfo; }
        }

        public DesignSurface DesignSurface { get; set; }

        /// <summary>
        /// Setting the records starts the replay over.
        /// </summary>
        public List<LogFormat> Records
        {
            get { return _records; }
            set
            {
                // The same list goes to DebugInfo and the grid, so grid row indexes match record
                // indexes used by ShowCurrentRecord and ToggleLogBreakpoint.
                _records = value;
                _logDebugInfo.Records = value;
                gvRecords.DataSource = value;
                Restart();
            }
        }

        public bool IsRunning
        {
            get { return timerRun.Enabled; }
        }

        /// <summary>
        /// Replays the next record and returns the breakpoint it hits, or null.
        /// </summary>
        public BreakPoint Step()
        {
            // Past the end, Step stops the run timer so Run does not keep ticking, and it returns
            // without touching any task.
            if (_nextRecordNo >= _records.Count)
            {
                Pause();
                lblStatus.Text = "End of the log.";
                return null;
            }

            LogFormat record = _records[_nextRecordNo];
            // A record whose source ID matches no task is applied to the package.
            IDebugableComponent component = DesignSurface.GetTaskWithID(record.SourceId);
            if (component == null)
                component = DesignSurface.Package;

            // Current fields roll into the previous ones before the new record is written. The
            // running total adds the duration of the event being left, so stepping records lasting
            // 3 and then 5 grows it by 3 on the second step.
            DebugInfo info = _logDebugInfo;
            info.PreviousTask = info.CurrentTask;
            info.PreviousEvent = info.CurrentEvent;
            info.PreviousEventDuration = info.CurrentEventDuration;
            info.TotalDurationTillPreviousEvent += info.CurrentEventDuration;
            info.CurrentTask = component;
            info.CurrentEvent = record.Event;
            info.CurrentEventDuration = record.DurationTaskEvent;
            // CurrentRecordNo keeps the index just replayed while _nextRecordNo moves on by one.
            info.CurrentRecordNo = _nextRecordNo++;

            component.RuntimeInfo.LogEntries.Add(record);
            component.RuntimeInfo.CurrentState = NextState(component.RuntimeInfo.CurrentState, record.Event);
            ShowCurrentRecord();
            // Displayed record numbers are one-based, e.g. index 0 shows as "Record 1 of N".
            lblStatus.Text = "Record " + (info.CurrentRecordNo + 1) + " of " + _records.Count + ": " + record.Event + " of '" + record.Source + "'";

            // Only expression breakpoints count their hits. A hit of any kind pauses the run and
            // replaces the status text.
            BreakPoint breakPoint = info.IsBreakPointHit();
            if (breakPoint != null)
            {
                if (breakPoint is BreakPointExpression)
                    ((BreakPointExpression)breakPoint).HitCount++;
                Pause();
                lblStatus.Text = "Stopped at breakpoint " + breakPoint.GetCriterionDisplayString() + " (record " + (info.CurrentRecordNo + 1) + ")";
            }
            // The canvas is repainted after every step so new task states show, whether or not a
            // breakpoint stopped the run.
            DesignSurface.Canvas.Invalidate();
            return breakPoint;
        }

        /// <summary>
        /// Unknown events keep the state. For example, OnPreExecute gives Executing, then OnError
        /// gives Failed, and a later OnPostExecute keeps Failed instead of turning it into Success.
        /// </summary>
        private static TaskStates NextState(TaskStates state, string eventName)
        {
            switch (eventName)
            {
                case "OnPreValidate":
                    return TaskStates.Validating;
                case "OnPreExecute":
                    return TaskStates.Executing;
                case "OnError":
                case "OnTaskFailed":
                    return TaskStates.Failed;
                case "OnPostExecute":
                    return state == TaskStates.Failed ? TaskStates.Failed : TaskStates.Success;
                default:
                    return state;
            }
        }

        private void ShowCurrentRecord()
        {
            int row = _logDebugInfo.CurrentRecordNo;
            // Guards against a grid with fewer rows than the record index.
            if (row < gvRecords.Rows.Count)
            {
                gvRecords.ClearSelection();
                gvRecords.Rows[row].Selected = true;
                gvRecords.FirstDisplayedScrollingRowIndex = row;
            }
        }

        /// <summary>
        /// Replays records one after another until a breakpoint is hit or the log ends.
        /// </summary>
        public void Run()
        {
            timerRun.Start();
        }

        public void Pause()
        {
            timerRun.Stop();
        }

        public void Restart()
        {
            // Stops the run first so no tick steps while the state is being reset. Breakpoints
            // themselves are kept; only their hit counts go back to zero.
            Pause();
            _nextRecordNo = 0;
            _logDebugInfo.ClearAllCounters();
            foreach (BreakPointExpression breakPoint in _logDebugInfo.BreakPoints.OfType<BreakPointExpression>())
                breakPoint.HitCount = 0;
            // DesignSurface can still be null when Records is set before it.
            if (DesignSurface != null)
            {
                DesignSurface.ResetRuntimeInfo();
                DesignSurface.Canvas.Invalidate();
            }
            gvRecords.ClearSelection();
            lblStatus.Text = _records.Count + " records.";
        }

        /// <summary>
        /// Sets a breakpoint on the record (zero-based), or clears the one there.
        /// </summary>
        public void ToggleLogBreakpoint(int recordNo)
        {
            // Any record breakpoint at that index is removed, and one is added only when none was
            // removed, so a second call clears it. The checkbox column is read-only, so its tick
            // is set here to match.
            int removed = _logDebugInfo.BreakPoints.RemoveAll(x => x is BreakPointLogRecord && ((BreakPointLogRecord)x).RecordNo == recordNo);
            if (removed == 0)
                _logDebugInfo.BreakPoints.Add(new BreakPointLogRecord(recordNo));
            gvRecords.Rows[recordNo].Cells[colBreakpoint.Index].Value = removed == 0;
        }

        private void ClearLogBreakpointMark(int recordNo)
        {
            // Handed to the all-breakpoints dialog as ClearLogBreakPointFunc, so it can untick a
            // record's checkbox in the grid.
            gvRecords.Rows[recordNo].Cells[colBreakpoint.Index].Value = false;
        }

        private void timerRun_Tick(object sender, EventArgs e)
        {
            // Each tick replays one record; Step itself stops the timer at a breakpoint or at the
            // end of the log.
            Step();
        }

        private void btnStep_Click(object sender, EventArgs e)
        {
            // Pausing first turns a running replay into single steps.
            Pause();
            Step();
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            Run();
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            Pause();
        }

        private void btnRestart_Click(object sender, EventArgs e)
        {
            Restart();
        }

        private void gvRecords_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks carry row index -1 and are ignored; only clicks in the breakpoint
            // column toggle.
            if (e.RowIndex >= 0 && e.ColumnIndex == colBreakpoint.Index)
                ToggleLogBreakpoint(e.RowIndex);
        }

        private void btnAddExpressionBreakpoint_Click(object sender, EventArgs e)
        {
            string message;
            List<Symbol> parsedSymbols;
            // An invalid expression only shows the parser's message and adds nothing. A valid one
            // keeps the parser's symbols on the new breakpoint.
            if (!BreakointExpressionParser.Validate(txtExpression.Text, out message, out parsedSymbols))
            {
                lblExpressionMessage.Text = message;
                return;
            }
            _logDebugInfo.BreakPoints.Add(new BreakPointExpression(txtBreakpointName.Text, txtExpression.Text) { ParsedSymbols = parsedSymbols });
            lblExpressionMessage.Text = "Breakpoint '" + txtBreakpointName.Text + "' added.";
        }

        private void btnShowAllBreakpoints_Click(object sender, EventArgs e)
        {
            // The dialog works on the same DebugInfo, so its changes apply to the replay. The
            // canvas is repainted afterwards to reflect them.
            using (var form = new frmShowAllBreakpoints { LogDebugInfo = _logDebugInfo, ClearLogBreakPointFunc = ClearLogBreakpointMark })
            {
                form.ShowDialog();
            }
            if (DesignSurface != null)
                DesignSurface.Canvas.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// timerRun is created inside the components container, so Dispose releases it with the
        /// other components.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlCommands = new Panel();
            this.btnStep = new Button();
            this.btnRun = new Button();
            this.btnPause = new Button();
            this.btnRestart = new Button();
            this.btnShowAllBreakpoints = new Button();
            this.lblStatus = new Label();
            this.gvRecords = new DataGridView();
            this.colBreakpoint = new DataGridViewCheckBoxColumn();
            this.colOrder = new DataGridViewTextBoxColumn();
            this.colEvent = new DataGridViewTextBoxColumn();
            this.colSource = new DataGridViewTextBoxColumn();
            this.colStartTime = new DataGridViewTextBoxColumn();
            this.colMessage = new DataGridViewTextBoxColumn();
            this.pnlExpression = new Panel();
            this.lblExpression = new Label();
            this.txtBreakpointName = new TextBox();
            this.txtExpression = new TextBox();
            this.btnAddExpressionBreakpoint = new Button();
            this.lblExpressionMessage = new Label();
            this.ibVariables = new IntellisenseBox();
            this.timerRun = new Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gvRecords)).BeginInit();
            this.pnlCommands.SuspendLayout();
            this.pnlExpression.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlCommands
            // 
            this.pnlCommands.Controls.Add(this.btnStep);
            this.pnlCommands.Controls.Add(this.btnRun);
            this.pnlCommands.Controls.Add(this.btnPause);
            this.pnlCommands.Controls.Add(this.btnRestart);
            this.pnlCommands.Controls.Add(this.btnShowAllBreakpoints);
            this.pnlCommands.Controls.Add(this.lblStatus);
            this.pnlCommands.Dock = DockStyle.Top;
            this.pnlCommands.Name = "pnlCommands";
            this.pnlCommands.Size = new System.Drawing.Size(760, 30);
            // 
            // btnStep, btnRun, btnPause, btnRestart, btnShowAllBreakpoints
            // 
            this.btnStep.Location = new System.Drawing.Point(3, 3);
            this.btnStep.Name = "btnStep";
            this.btnStep.Size = new System.Drawing.Size(60, 23);
            this.btnStep.Text = "Step";
            this.btnStep.Click += new EventHandler(this.btnStep_Click);
            this.btnRun.Location = new System.Drawing.Point(66, 3);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(60, 23);
            this.btnRun.Text = "Run";
            this.btnRun.Click += new EventHandler(this.btnRun_Click);
            this.btnPause.Location = new System.Drawing.Point(129, 3);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(60, 23);
            this.btnPause.Text = "Pause";
            this.btnPause.Click += new EventHandler(this.btnPause_Click);
            this.btnRestart.Location = new System.Drawing.Point(192, 3);
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Size = new System.Drawing.Size(60, 23);
            this.btnRestart.Text = "Restart";
            this.btnRestart.Click += new EventHandler(this.btnRestart_Click);
            this.btnShowAllBreakpoints.Location = new System.Drawing.Point(255, 3);
            this.btnShowAllBreakpoints.Name = "btnShowAllBreakpoints";
            this.btnShowAllBreakpoints.Size = new System.Drawing.Size(100, 23);
            this.btnShowAllBreakpoints.Text = "All breakpoints";
            this.btnShowAllBreakpoints.Click += new EventHandler(this.btnShowAllBreakpoints_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblStatus.Location = new System.Drawing.Point(362, 8);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(395, 17);
            // 
            // gvRecords
            // 
            this.gvRecords.AllowUserToAddRows = false;
            this.gvRecords.AllowUserToDeleteRows = false;
            this.gvRecords.AutoGenerateColumns = false;
            this.gvRecords.Columns.AddRange(new DataGridViewColumn[] { this.colBreakpoint, this.colOrder, this.colEvent, this.colSource, this.colStartTime, this.colMessage });
            this.gvRecords.Dock = DockStyle.Fill;
            this.gvRecords.Name = "gvRecords";
            this.gvRecords.RowHeadersVisible = false;
            this.gvRecords.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gvRecords.CellContentClick += new DataGridViewCellEventHandler(this.gvRecords_CellContentClick);
            this.colBreakpoint.HeaderText = "Break";
            this.colBreakpoint.Name = "colBreakpoint";
            this.colBreakpoint.ReadOnly = true;
            this.colBreakpoint.Width = 40;
            this.colOrder.DataPropertyName = "Order";
            this.colOrder.HeaderText = "#";
            this.colOrder.ReadOnly = true;
            this.colOrder.Width = 40;
            this.colEvent.DataPropertyName = "Event";
            this.colEvent.HeaderText = "Event";
            this.colEvent.ReadOnly = true;
            this.colSource.DataPropertyName = "Source";
            this.colSource.HeaderText = "Source";
            this.colSource.ReadOnly = true;
            this.colSource.Width = 130;
            this.colStartTime.DataPropertyName = "StartTime";
            this.colStartTime.HeaderText = "Start time";
            this.colStartTime.ReadOnly = true;
            this.colStartTime.Width = 120;
            this.colMessage.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colMessage.DataPropertyName = "Message";
            this.colMessage.HeaderText = "Message";
            this.colMessage.ReadOnly = true;
            // 
            // pnlExpression
            // 
            this.pnlExpression.Controls.Add(this.lblExpression);
            this.pnlExpression.Controls.Add(this.txtBreakpointName);
            this.pnlExpression.Controls.Add(this.txtExpression);
            this.pnlExpression.Controls.Add(this.btnAddExpressionBreakpoint);
            this.pnlExpression.Controls.Add(this.lblExpressionMessage);
            this.pnlExpression.Dock = DockStyle.Bottom;
            this.pnlExpression.Name = "pnlExpression";
            this.pnlExpression.Size = new System.Drawing.Size(760, 64);
            // 
            // lblExpression
            // 
            this.lblExpression.AutoSize = true;
            this.lblExpression.Location = new System.Drawing.Point(3, 6);
            this.lblExpression.Name = "lblExpression";
            this.lblExpression.Text = "Expression breakpoint (Ctrl+Space lists the variables):";
            // 
            // txtBreakpointName
            // 
            this.txtBreakpointName.Location = new System.Drawing.Point(3, 23);
            this.txtBreakpointName.Name = "txtBreakpointName";
            this.txtBreakpointName.Size = new System.Drawing.Size(100, 20);
            this.txtBreakpointName.Text = "Breakpoint";
            // 
            // txtExpression
            // 
            this.txtExpression.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtExpression.Location = new System.Drawing.Point(106, 23);
            this.txtExpression.Name = "txtExpression";
            this.txtExpression.Size = new System.Drawing.Size(571, 20);
            // 
            // btnAddExpressionBreakpoint
            // 
            this.btnAddExpressionBreakpoint.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnAddExpressionBreakpoint.Location = new System.Drawing.Point(682, 21);
            this.btnAddExpressionBreakpoint.Name = "btnAddExpressionBreakpoint";
            this.btnAddExpressionBreakpoint.Size = new System.Drawing.Size(75, 23);
            this.btnAddExpressionBreakpoint.Text = "Add";
            this.btnAddExpressionBreakpoint.Click += new EventHandler(this.btnAddExpressionBreakpoint_Click);
            // 
            // lblExpressionMessage
            // 
            this.lblExpressionMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblExpressionMessage.ForeColor = System.Drawing.Color.DarkRed;
            this.lblExpressionMessage.Location = new System.Drawing.Point(3, 46);
            this.lblExpressionMessage.Name = "lblExpressionMessage";
            this.lblExpressionMessage.Size = new System.Drawing.Size(754, 15);
            // 
            // ibVariables
            // 
            this.ibVariables.Name = "ibVariables";
            this.ibVariables.Size = new System.Drawing.Size(200, 100);
            this.ibVariables.Visible = false;
            // 
            // timerRun
            // 
            this.timerRun.Interval = 50;
            this.timerRun.Tick += new EventHandler(this.timerRun_Tick);
            // 
            // LogDebugger
            // 
            this.Controls.Add(this.ibVariables);
            this.Controls.Add(this.gvRecords);
            this.Controls.Add(this.pnlExpression);
            this.Controls.Add(this.pnlCommands);
            this.Name = "LogDebugger";
            this.Size = new System.Drawing.Size(760, 240);
            ((System.ComponentModel.ISupportInitialize)(this.gvRecords)).EndInit();
            this.pnlCommands.ResumeLayout(false);
            this.pnlExpression.ResumeLayout(false);
            this.pnlExpression.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
