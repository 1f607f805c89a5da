/*
 * Drives the main window as a user would. Load fills in the package and log paths, ticks or clears
 * log-only, clicks Load, and keeps the design surface and log debugger for the test. xUnit creates
 * a new instance for each test, so every test gets a fresh window that Dispose closes. Clicks are
 * sent through protected mouse handlers at points worked out from task boxes in client
 * coordinates, and modal dialogs are handled in Modal callbacks. Replay tests start the debugger
 * and wait until it stops running.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AutoAnalysisManager;
using PackageLogViewer;
using SSISDesignerComponents;
using UIControls;
using Xunit;
using static Tests.WinFormsHelper;

namespace Tests
{
    /// <summary>
    /// The test package and its text log loaded in the main window the way its Load button does.
    /// </summary>
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// A new window for each test instance; Dispose releases it.
        /// </summary>
        private readonly MainWindow _window = new MainWindow();
        private DesignSurface _surface;
        private LogDebugger _debugger;

        public void Dispose()
        {
            _window.Dispose();
        }

        /// <summary>
        /// Fills the window's own text boxes, so loading takes the same path as the Load button.
        /// With logOnly true there is no design surface, so _surface and _debugger stay null.
        /// </summary>
        private void Load(bool logOnly = false)
        {
            Find<TextBox>(_window, "txtPackage").Text = TestData.File("LoadSales.dtsx");
            Find<TextBox>(_window, "txtLogSource").Text = TestData.File("LoadSales.log.txt");
            Find<CheckBox>(_window, "chkLogOnly").Checked = logOnly;
            _window.Show();
            Find<Button>(_window, "btnLoad").PerformClick();
            if (logOnly)
                return;
            _debugger = Find<LogDebugger>(_window, "logDebugger");
            _surface = Find<DesignSurface>(_window, "designSurface");
            // Refreshes the canvas and pumps messages, so it has been drawn before click points
            // are computed.
            Paint();
        }

        private void Paint()
        {
            _surface.Canvas.Refresh();
            Application.DoEvents();
        }

        private BasicTask Task(string id)
        {
            return _surface.GetTaskWithID(id);
        }

        private static Point Center(BasicTask task)
        {
            // Integer division; an odd width or height rounds the centre down by half a pixel.
            return new Point(task.LocationInClientCoordinates.X + task.SizeInClientCoordinates.Width / 2,
                             task.LocationInClientCoordinates.Y + task.SizeInClientCoordinates.Height / 2);
        }

        /// <summary>
        /// A point in package layout units on the canvas, scaled like the task "Truncate Staging"
        /// whose box is 3600 wide at (2000, 1000).
        /// </summary>
        private Point Canvas(int x, int y)
        {
            BasicTask task = Task(TestData.TruncateStaging);
            // The scale is the drawn width divided by the layout width; for example a 180-pixel
            // box gives 0.05, so layout (6800, 4050) maps to X + 4800 × 0.05 = X + 240 and Y +
            // 3050 × 0.05 = Y + 152.5, cast down to 152.
            float scale = task.SizeInClientCoordinates.Width / 3600f;
            return new Point((int)(task.LocationInClientCoordinates.X + (x - 2000) * scale), (int)(task.LocationInClientCoordinates.Y + (y - 1000) * scale));
        }

        [Fact]
        public void SurfaceHoldsEveryTaskAndConstraint()
        {
            Load();

            // The sample has 7 tasks and 5 constraints; Prepare Files holds Check Folder and Copy
            // Files on nested layer 1, with one constraint inside.
            Assert.Equal(7, _surface.Tasks.Count);
            Assert.Equal(5, _surface.PrecedenceConstraints.Count);
            Assert.IsType<DataFlowTask>(Task(TestData.LoadCustomers));
            Assert.Equal(new[] { Task(TestData.CheckFolder), Task(TestData.CopyFiles) }, Task(TestData.PrepareFiles).ContainedTasks);
            Assert.Equal(1, Task(TestData.CopyFiles).Layer);
            Assert.Single(Task(TestData.PrepareFiles).ContainedPCs);
            Assert.Equal(TestData.PackageID, _surface.Package.ID);
            // Before anything is clicked, the selection label shows the package name.
            Assert.Equal("LoadSales", Find<Label>(_window, "lblSelectedName").Text);
        }

        [Fact]
        public void ClickSelectsAnItemAndPublishesItsProperties()
        {
            Load();
            var published = new List<DtsPropertyArgs>();
            // Every published selection is collected, and the checks read the latest one.
            _surface.DtsPropertyContainerSelected += (sender, e) => published.Add(e);

            Mouse(_surface.Canvas, "OnMouseClick", Center(Task(TestData.LoadCustomers)));
            Assert.True(Task(TestData.LoadCustomers).IsSelected);
            Assert.Equal("Task", published.Last().Type);
            Assert.Same(Task(TestData.LoadCustomers), published.Last().Component);
            Assert.Contains(published.Last().Properties, x => x.Name == "LocaleID");
            Assert.Equal("Load Customers", Find<Label>(_window, "lblSelectedName").Text);

            Paint();
            // This layout point lies on the constraint named "Constraint 2"; selecting it clears
            // the task selection.
            Mouse(_surface.Canvas, "OnMouseClick", Canvas(6800, 4050));
            Assert.Equal("Precedence Constraint", published.Last().Type);
            Assert.Equal("Constraint 2", published.Last().Name);
            Assert.False(Task(TestData.LoadCustomers).IsSelected);

            // A click on empty canvas publishes the package itself.
            Mouse(_surface.Canvas, "OnMouseClick", Canvas(15000, 12000));
            Assert.Equal("Package", published.Last().Type);
        }

        [Fact]
        public void CollapsingAContainerHidesItsTasks()
        {
            Load();
            BasicTask container = Task(TestData.PrepareFiles);
            // Scans each x across the container's width at layout height 6550 and takes the first
            // pixel the expand/collapse icon reports as hit; First throws if there is none.
            Point toggle = Enumerable.Range(0, container.SizeInClientCoordinates.Width)
                .Select(x => new Point(container.LocationInClientCoordinates.X + x, Canvas(0, 6550).Y))
                .First(x => container.ExpandCollapseIcon.IsHit(x));
            // Taken before collapsing, so the same point can be checked for a miss afterwards.
            Point copyFiles = Center(Task(TestData.CopyFiles));

            Mouse(_surface.Canvas, "OnMouseClick", toggle);
            Paint();

            Assert.False(container.IsExpanded);
            Assert.False(Task(TestData.CheckFolder).IsVisible);
            Assert.False(container.ContainedPCs.Single().IsVisible);
            Assert.False(Task(TestData.CopyFiles).IsHit(copyFiles));
        }

        [Fact]
        public void EventsViewerGetsTheTasksRecords()
        {
            Load();
            List<CoreComponents.LogFormat> shown = null;

            // The double-click opens the events viewer modally; the callback copies its DataSource
            // and closes it so the click can return.
            Modal(() => Mouse(_surface.Canvas, "OnMouseDoubleClick", Center(Task(TestData.LoadCustomers))),
                form => { shown = ((frmEventsViewer)form).DataSource; form.Close(); });

            Assert.Equal(11, shown.Count);
            Assert.All(shown, x => Assert.Equal(TestData.LoadCustomers, x.SourceId));
        }

        private void Run()
        {
            _debugger.Run();
            // Run returns before the replay finishes, so the test waits until IsRunning is false.
            WaitWhile(() => _debugger.IsRunning);
        }

        [Fact]
        public void ReplayToTheEndLeavesEachTaskInItsLastState()
        {
            Load();
            Run();

            // After the full log, Load Customers ends Failed while the package still ends Success,
            // and Archive Old Rows never leaves Initial.
            Func<string, TaskStates> state = id => Task(id).RuntimeInfo.CurrentState;
            Assert.Equal(TaskStates.Success, state(TestData.TruncateStaging));
            Assert.Equal(TaskStates.Failed, state(TestData.LoadCustomers));
            Assert.Equal(TaskStates.Initial, state(TestData.ArchiveOldRows));
            Assert.Equal(TaskStates.Success, state(TestData.PrepareFiles));
            Assert.Equal(TaskStates.Success, state(TestData.CopyFiles));
            Assert.Equal(TaskStates.Success, state(TestData.ForeachFile));
            Assert.Equal(TaskStates.Success, _surface.Package.RuntimeInfo.CurrentState);
            Assert.Equal(11, Task(TestData.LoadCustomers).RuntimeInfo.LogEntries.Count);

            // Restart puts every state back to Initial; a single Step then replays only the first
            // record, the package start.
            _debugger.Restart();
            Assert.Equal(TaskStates.Initial, state(TestData.LoadCustomers));
            _debugger.Step();
            Assert.Equal("PackageStart", _surface.Package.RuntimeInfo.LogEntries.Single().Event);
        }

        [Fact]
        public void ReplayStopsAtEachKindOfBreakpoint()
        {
            Load();
            DebugInfo info = _debugger.LogDebugInfo;

            // A log breakpoint on record 9; the status text later shows it as "Record no: 10", so
            // the label counts from one.
            _debugger.ToggleLogBreakpoint(9);

            BasicTask loadCustomers = Task(TestData.LoadCustomers);
            // Right-clicking targets the context menu at the task; its menu item is private, so it
            // is read by reflection.
            Mouse(_surface.Canvas, "OnMouseClick", Center(loadCustomers), MouseButtons.Right);
            var menuItem = (ToolStripMenuItem)typeof(DesignSurface).GetField("breakpointsToolStripMenuItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_surface);
            Modal(() => menuItem.PerformClick(), form =>
            {
                var events = Find<CheckedListBox>(form, "lstEvents");
                // Ticks OnPostExecute in the dialog, which sets a task-event breakpoint on Load
                // Customers.
                events.SetItemChecked(events.Items.Cast<SSISDesignerComponents.EventInfo>().ToList().FindIndex(x => x.Name == "OnPostExecute"), true);
                Find<Button>(form, "btnOK").PerformClick();
            });
            Assert.True(loadCustomers.IsBreakpointSet);

            // An unquoted word is read as a variable name, so the add fails with this message, and
            // the message label must not overlap its caption.
            Find<TextBox>(_debugger, "txtExpression").Text = "CurrentEvent = Failed";
            Find<Button>(_debugger, "btnAddExpressionBreakpoint").PerformClick();
            Assert.Equal("Error: Unknown variable 'Failed'", Find<Label>(_debugger, "lblExpressionMessage").Text);
            Assert.False(Find<Label>(_debugger, "lblExpression").Bounds.IntersectsWith(Find<Label>(_debugger, "lblExpressionMessage").Bounds));
            Find<TextBox>(_debugger, "txtExpression").Text = "CurrentEvent = \"OnError\" && CurrentEventDuration > 1";
            Find<Button>(_debugger, "btnAddExpressionBreakpoint").PerformClick();
            // Log, task-event and expression breakpoints make three entries.
            Assert.Equal(3, info.BreakPoints.Count);

            // Each run stops at the next breakpoint: the log breakpoint at 9, the expression at 26
            // with one hit, and Load Customers' OnPostExecute at 30.
            Run();
            Assert.Equal(9, info.CurrentRecordNo);
            Assert.Equal("Stopped at breakpoint Record no: 10 (record 10)", Find<Label>(_debugger, "lblStatus").Text);
            Run();
            Assert.Equal(26, info.CurrentRecordNo);
            Assert.Equal(1, info.BreakPoints.OfType<BreakPointExpression>().Single().HitCount);
            Run();
            Assert.Equal(30, info.CurrentRecordNo);
            Assert.Same(loadCustomers, info.CurrentTask);
            Run();
            // The fourth run ends at 41, the last index of the 42 rows the log grid shows.
            Assert.Equal(41, info.CurrentRecordNo);
        }

        [Fact]
        public void CtrlSpaceListsTheVariablesAndReturnInsertsOne()
        {
            Load();
            var expression = Find<TextBox>(_debugger, "txtExpression");
            var variables = Find<IntellisenseBox>(_debugger, "ibVariables");
            expression.Text = "CurrentEvent = ";
            expression.Focus();
            // The caret goes to the end, so the chosen name is appended.
            expression.SelectionStart = expression.Text.Length;

            // Ctrl+Space is sent through the protected key handler; pumping messages lets the list
            // appear.
            Raise(expression, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.Space));
            Application.DoEvents();
            Assert.True(variables.Visible);

            variables.SelectedIndex = variables.FindStringExact("PreviousEvent");
            // Return inserts the selected name at the caret and hides the list.
            Raise(variables, "OnKeyDown", new KeyEventArgs(Keys.Return));
            Assert.Equal("CurrentEvent = PreviousEvent", expression.Text);
            Assert.False(variables.Visible);
        }

        [Fact]
        public void ShowAllBreakpointsDeletesTheTickedOnes()
        {
            Load();
            DebugInfo info = _debugger.LogDebugInfo;
            BasicTask loadCustomers = Task(TestData.LoadCustomers);
            // The breakpoint list and the task's flag are set separately, because both are checked
            // after the delete.
            info.BreakPoints.Add(new BreakPointTaskEvent(loadCustomers, "OnError"));
            loadCustomers.IsBreakpointSet = true;
            _debugger.ToggleLogBreakpoint(3);
            info.BreakPoints.Add(new BreakPointExpression("kept", "CurrentRecordNo = 5"));
            var records = Find<DataGridView>(_debugger, "gvRecords");
            // Column 0 of the records grid mirrors log breakpoints, so row 3 shows as ticked.
            Assert.Equal(true, records.Rows[3].Cells[0].Value);

            // The dialog selects all task and log breakpoints and confirms; the message box that
            // follows is closed by the last callback.
            Modal(() => Find<Button>(_debugger, "btnShowAllBreakpoints").PerformClick(),
                form =>
                {
                    Find<Button>(form, "btnSelectAllTaskBPs").PerformClick();
                    Find<Button>(form, "btnSelectAllLogBPs").PerformClick();
                    Find<Button>(form, "btnOK").PerformClick();
                    form.Close();
                },
                messageBox => messageBox.Close());

            // Only the expression breakpoint survives, and the task flag and grid tick are cleared
            // along with their entries.
            Assert.Equal("kept", ((BreakPointExpression)info.BreakPoints.Single()).Name);
            Assert.False(loadCustomers.IsBreakpointSet);
            Assert.Equal(false, records.Rows[3].Cells[0].Value);
        }

        [Fact]
        public void LogOnlyLoadsTheRecordsWithoutPackageView()
        {
            Load(logOnly: true);

            // Log-only loading creates no design surface and hides the package pane, but the log
            // grid and pie chart still fill.
            Assert.Empty(_window.Controls.Find("designSurface", true));
            Assert.False(Find<SplitContainer>(_window, "scPackage").Visible);
            Assert.Equal(42, Find<XDataGridView>(_window, "gvLog").Rows.Count);
            Assert.Equal("LoadSales", Find<PieChart>(_window, "pieChart").DataSource.OrderByDescending(x => x.Value).First().DisplayLabel);
        }

        [Fact]
        public void LogGridFiltersRowsAndColumns()
        {
            Load();
            Find<TabControl>(_window, "tabMain").SelectedTab = Find<TabPage>(_window, "tabLog");
            var grid = Find<XDataGridView>(_window, "gvLog");
            Assert.Equal(42, grid.Rows.Count);

            // Filter controls are found by their generated names: Event limited to OnError, Source
            // matched against "customers", and the Message column hidden.
            Find<CheckBox>(_window, "gvLog__rf_cb_Event").Checked = true;
            var events = Find<CheckedComboBox>(_window, "gvLog__rf_clb_Event");
            events.SetItemChecked(events.Items.IndexOf("OnError"), true);
            Find<CheckBox>(_window, "gvLog__rf_cb_Source").Checked = true;
            Find<TextBox>(_window, "gvLog__rf_tb_Source").Text = "customers";
            Find<CheckBox>(_window, "gvLog__cf_cb_Message").Checked = false;
            Find<Button>(_window, "btnApplyFilters").PerformClick();

            // These filters leave 3 rows, all of them OnError.
            Assert.Equal(3, grid.Rows.Count);
            Assert.All(grid.Rows.Cast<DataGridViewRow>(), x => Assert.Equal("OnError", x.Cells["colEvent"].Value));
            Assert.False(grid.Columns["colMessage"].Visible);

            // The earlier row filters are switched off, so only the duration filter applies.
            Find<CheckBox>(_window, "gvLog__rf_cb_Event").Checked = false;
            Find<CheckBox>(_window, "gvLog__rf_cb_Source").Checked = false;
            Find<CheckBox>(_window, "gvLog__rf_cb_DurationLogRecord").Checked = true;
            // A minimum of 3 leaves 5 rows, each with a duration of at least 3.
            Find<NumericUpDown>(_window, "gvLog__rf_nuf_DurationLogRecord").Value = 3;
            Find<Button>(_window, "btnApplyFilters").PerformClick();

            Assert.Equal(5, grid.Rows.Count);
            Assert.All(grid.Rows.Cast<DataGridViewRow>(), x => Assert.True((int)x.Cells["colDurationLogRecord"].Value >= 3));
        }

        [Fact]
        public void RecordDetailsMoveToTheNextRecord()
        {
            Load();
            var grid = Find<XDataGridView>(_window, "gvLog");
            // Double-clicking a cell in row 0 opens a details form that is not modal, so it is
            // found among the open forms.
            Raise(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(1, 0));
            var details = Application.OpenForms.OfType<frmRowDetails>().Single();
            Assert.Equal(0, details.RecordNo);

            // Next moves the details to record 1 and selects the same row in the grid.
            Find<Button>(details, "btnNext").PerformClick();
            Assert.Equal(1, details.RecordNo);
            // Looks up a field by the name in column 0 and returns the value in column 1.
            Func<string, object> field = name => Find<DataGridView>(details, "gvFields").Rows.Cast<DataGridViewRow>().Single(x => (string)x.Cells[0].Value == name).Cells[1].Value;
            Assert.Equal("OnPreValidate", field("Event"));
            Assert.Equal("Task", field("SourceType"));
            Assert.Equal("Success", field("DataCodeLabel"));
            Assert.Equal("Success", grid.Rows[1].Cells["colDataCodeLabel"].Value);
            Assert.True(grid.Rows[1].Selected);
        }

        [Fact]
        public void PieChartHasASlicePerTaskThatSelectsIt()
        {
            Load();
            var chart = Find<PieChart>(_window, "pieChart");
            // One slice per task that has records, in log order, valued by record count; Archive
            // Old Rows has no records and no slice.
            Assert.Equal(new[] { "Truncate Staging 8", "Load Customers 9", "Prepare Files 11", "Check Folder 3", "Copy Files 6", "Foreach File 4" },
                chart.DataSource.Select(x => x.DisplayLabel + " " + x.Value));
            Assert.Equal(TestData.LoadCustomers, chart.DataSource[1].Key);

            // The event's private backing delegate is read by reflection and invoked directly,
            // acting as a slice click with a task ID.
            var sliceClicked = (PieSliceClickedEventHandler)typeof(PieChart).GetField("PieSliceClicked", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chart);
            sliceClicked(TestData.CopyFiles);
            Assert.True(Task(TestData.CopyFiles).IsSelected);
            // Selecting a slice also switches to the package tab.
            Assert.Equal("tabPackage", Find<TabControl>(_window, "tabMain").SelectedTab.Name);
        }

        [Fact]
        public void AnalysisRunsBothAnalyzersOnTheLoadedLog()
        {
            Load();
            // The window's analysis manager reads the same static folder field, so it is
            // redirected here too.
            AnalysisManagerTests.UseTestPlugins();
            Find<TabControl>(_window, "tabMain").SelectedTab = Find<TabPage>(_window, "tabAnalysis");

            // Reuses the helper that ticks every analyzer and returns the results page.
            string results = AnalysisManagerTests.Analyze(Find<AnalysisManager>(_window, "analysisManager"));
            Assert.Contains("Results for analyzer 'CommonErrors2005'", results);
            Assert.Contains("Results for analyzer 'CommonErrors2008'", results);
            Assert.Contains("7 tasks", results);
        }
    }
}
