/*
 * Runs the analysis control against real plug-in assemblies: the sample plug-in and the two test
 * analyzers declared here are loaded from the test output's plug-in folder. UseTestPlugins points
 * the manager's private static folder field at that folder by reflection, and Show calls it before
 * the control is added to a form. Show builds and hosts the manager, Listed reads back the
 * analyzer grid, and Analyze ticks every row, clicks start and returns the results page as HTML.
 * All checks go through child controls looked up by name with WinFormsHelper.Find.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using AutoAnalysisManager;
using CoreComponents;
using SSISLogAutoAnalyzerExtensions;
using SSISPackageAndLogParser;
using UIControls;
using Xunit;
using static Tests.WinFormsHelper;

namespace Tests
{
    /// <summary>
    /// A plug-in may hold interfaces, which have no base type, ahead of its analyzers.
    /// </summary>
    public interface IAnalyzerSettings
    {
    }

    /// <summary>
    /// An analyzer that cannot be created.
    /// </summary>
    public class UncreatableAnalyzer : AnalyzerBase
    {
        /// <summary>
        /// The constructor always throws, so the run cannot create this analyzer; the tests use it
        /// to see the failure reported as an error section while the other analyzers still run.
        /// </summary>
        public UncreatableAnalyzer()
        {
            throw new System.InvalidOperationException("No settings");
        }

        /// <summary>
        /// Cannot be reached through normal construction, because the constructor throws first.
        /// </summary>
        public override bool Analyze(out StringBuilder writer)
        {
            writer = null;
            return false;
        }

        /// <summary>
        /// The static members describe the analyzer for listing; a grid row prints as "DisplayName,
        /// Category", for example "Uncreatable, Performance".
        /// </summary>
        public static AnalyzerCategories Category { get { return AnalyzerCategories.Performance; } }
        /// <summary>
        /// LogAndPackage keeps this analyzer out of the list while AnalyzeLogOnly is true, as the
        /// first assertion of LoadAnalyzersFollowsSourcesAndCategories shows.
        /// </summary>
        public static AnalyzerSourceRequirements AnalyzerSourceRequirement { get { return AnalyzerSourceRequirements.LogAndPackage; } }
        public static string DisplayName { get { return "Uncreatable"; } }
        public static string Description { get { return "Throws when created"; } }
        public static string Version { get { return "1.0"; } }
        public static string Author { get { return "Tests"; } }
        public static string AuthorEmail { get { return "tests@example.invalid"; } }
    }

    /// <summary>
    /// An analyzer that needs the package too. The build puts this assembly into the test output's
    /// 'Auto Analysis Assemblies' folder beside the plug-in.
    /// </summary>
    public class TaskCountAnalyzer : AnalyzerBase
    {
        public override bool Analyze(out StringBuilder writer)
        {
            // Reads the Collections the manager hands over; the sample package has 7 tasks, so
            // both analysis tests look for "7 tasks".
            writer = new StringBuilder(Collections.Tasks.Count + " tasks");
            return true;
        }

        public static AnalyzerCategories Category { get { return AnalyzerCategories.Performance; } }
        public static AnalyzerSourceRequirements AnalyzerSourceRequirement { get { return AnalyzerSourceRequirements.LogAndPackage; } }
        public static string DisplayName { get { return "TaskCount"; } }
        public static string Description { get { return "Counts the tasks"; } }
        public static string Version { get { return "1.0"; } }
        public static string Author { get { return "Tests"; } }
        public static string AuthorEmail { get { return "tests@example.invalid"; } }
    }

    public class AnalysisManagerTests
    {
        public static readonly string PluginFolder = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Auto Analysis Assemblies");

        /// <summary>
        /// The manager looks beside Application.StartupPath, which under the test runner is the
        /// runner's own folder; the tests point it at their output's plug-in folder instead.
        /// </summary>
        public static void UseTestPlugins()
        {
            // The field is static, so the new path holds for every manager created afterwards in
            // the process, including the one inside the main window.
            typeof(AnalysisManager).GetField("AssembliesFolder", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, PluginFolder);
        }

        private static AnalysisManager Show(Form form, PackageAndLogCollections collections, bool logOnly)
        {
            // Collections and the log-only flag are set in the initializer, so they are already in
            // place when the control is shown.
            var manager = new AnalysisManager { Dock = DockStyle.Fill, Collections = collections, AnalyzeLogOnly = logOnly };
            UseTestPlugins();
            form.Controls.Add(manager);
            form.Show();
            // Pumps pending messages so that the control's show-time handling has run before the
            // test reads its child controls.
            Application.DoEvents();
            return manager;
        }

        private static string[] Listed(AnalysisManager manager)
        {
            // The DataSource is the list the manager built; sorting the strings makes the
            // comparison independent of load order.
            var rows = (List<AnalyzerSourceRow>)Find<DataGridView>(manager, "gvAnalyzers").DataSource;
            return rows.Select(x => x.ToString()).OrderBy(x => x).ToArray();
        }

        [Fact]
        public void LoadAnalyzersFollowsSourcesAndCategories()
        {
            var collections = TestData.Parse(TextLogParser.Name, "LoadSales.log.txt");
            using (var form = new Form())
            {
                var manager = Show(form, collections, true);
                // In log-only mode only analyzers that can work from the log alone are listed, so
                // both package-needing test analyzers are left out.
                manager.LoadAnalyzers();
                Assert.Equal(new[] { "CommonErrors2005, Errors", "CommonErrors2008, Errors" }, Listed(manager));

                manager.AnalyzeLogOnly = false;
                // Listing does not construct the analyzers, so Uncreatable still appears once
                // package analyzers are allowed.
                manager.LoadAnalyzers();
                Assert.Equal(new[] { "CommonErrors2005, Errors", "CommonErrors2008, Errors", "TaskCount, Performance", "Uncreatable, Performance" }, Listed(manager));

                var categories = Find<CheckedComboBox>(manager, "cmbAnalysisCategories");
                // Item 0 is unchecked and Performance is checked; after reloading, the two Errors
                // analyzers drop out and only the Performance ones remain.
                categories.SetItemChecked(0, false);
                categories.SetItemChecked(categories.Items.IndexOf("Performance"), true);
                manager.LoadAnalyzers();
                Assert.Equal(new[] { "TaskCount, Performance", "Uncreatable, Performance" }, Listed(manager));
            }
        }

        /// <summary>
        /// Loads the analyzers, selects them all and starts the analysis; returns the results.
        /// </summary>
        public static string Analyze(AnalysisManager manager)
        {
            manager.LoadAnalyzers();
            // Cell 0 is the row's selection checkbox; ticking every row means every listed
            // analyzer runs.
            foreach (DataGridViewRow row in Find<DataGridView>(manager, "gvAnalyzers").Rows)
                row.Cells[0].Value = true;
            Find<Button>(manager, "btnStartAnalysis").PerformClick();
            // The page text is read straight after the click, so the test depends on the click
            // running the analysis to completion before it returns.
            return Find<WebBrowser>(manager, "wbResults").DocumentText;
        }

        private static string Analyze(PackageAndLogCollections collections, bool logOnly)
        {
            using (var form = new Form())
            {
                return Analyze(Show(form, collections, logOnly));
            }
        }

        [Fact]
        public void StartAnalysisWritesEachAnalyzersAdvice()
        {
            // The XML log is parsed together with its package and logOnly is false, so all four
            // analyzers run.
            string results = Analyze(TestData.Parse(XMLLogParser.Name, "LoadSales.log.xml"), false);

            Assert.Contains("Results for analyzer 'CommonErrors2005'", results);
            Assert.Contains("may be missing on this machine. Some common reasons are", results);
            Assert.Contains("<a href='http://support.microsoft.com/kb/2222'>2222</a>", results);
            Assert.Contains("Results for analyzer 'CommonErrors2008'", results);
            Assert.Contains("SSIS Error Code 0xC0209303", results);
            Assert.Contains("7 tasks", results);
            // The constructor's exception becomes its own error section, and the other analyzers'
            // results are still written.
            Assert.Contains("Error in running analyzer 'Uncreatable'", results);
        }

        [Fact]
        public void AnalyzerThatThrowsBecomesAnErrorPanel()
        {
            // With empty collections the CommonErrors2005 run fails, and the manager writes an
            // error heading followed by the exception details.
            string results = Analyze(new PackageAndLogCollections(), true);

            Assert.Contains("Error in running analyzer 'CommonErrors2005'", results);
            Assert.Contains("Error details:<hr>", results);
        }

        [Fact]
        public void ManageAssembliesListsThePluginAndItsAnalyzers()
        {
            // This form takes the folder through its own property rather than the reflected static
            // field.
            using (var form = new frmManageAnalyzerAssemblies { AssembliesFolder = PluginFolder })
            {
                form.Show();
                var assemblies = Find<CheckedListBox>(form, "lstAssemblies");
                Assert.Contains("SSISLogAutoAnalyzers.dll", assemblies.Items.Cast<object>().Select(x => x.ToString()));

                // Selecting the plug-in's entry fills the analyzer grid and the count label for
                // that assembly.
                assemblies.SelectedIndex = assemblies.Items.Cast<object>().Select(x => x.ToString()).ToList().IndexOf("SSISLogAutoAnalyzers.dll");
                var rows = (List<AnalyzerSourceRow>)Find<DataGridView>(form, "gvAnalyzers").DataSource;
                Assert.Equal(new[] { "CommonErrors2005", "CommonErrors2008" }, rows.Select(x => x.DisplayName).OrderBy(x => x));
                Assert.Equal("Found 2 analyzers in this assembly.", Find<Label>(form, "lblNoOfanalyzers").Text);
            }
        }
    }
}
