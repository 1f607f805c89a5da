/*
 * Finds analyzer classes in DLLs under a folder beside the executable and lists those that fit the
 * checked categories and the available log or package sources in a grid. It then runs the ticked
 * analyzers against the shared collections and writes their output as HTML panels into a
 * WebBrowser. The host must set Collections before analyzers are loaded or run, and analyzers must
 * be loaded before a run, because the run reads its rows back from the grid's data source. The
 * static constructor reads the embedded script and panel template once per process. Each instance
 * constructor resets the static assemblies folder shared by all instances.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

using CoreComponents;
using SSISLogAutoAnalyzerExtensions;
using UIControls;

namespace AutoAnalysisManager
{
    /// <summary>
    /// A grid row's Selected flag is the only link between loading analyzers and running them.
    /// </summary>
    public class AnalysisManager : UserControl
    {
        /// <summary>
        /// Both values are overwritten on the first hide, before the show branch reads them, so
        /// these defaults are never restored.
        /// </summary>
        private int _previousLeftPanelWidth = 100;
        private int _previousPanel1MinSize = 200;

        /// <summary>
        /// Placeholders are filled by plain string Replace, so $Script# and $Body# must appear
        /// literally in the template.
        /// </summary>
        private static string MainHTMLtemplate = "<HTML><HEAD><script language='javascript'>$Script#</script></HEAD><BODY style='background:#eeeeff'>$Body#<BODY></HTML>";
        private static Uri BlankURI = new Uri("about:blank");
        private static string JavaScripts;
        /// <summary>
        /// Holds the $Title#, $MatchFoundStyle#, $TitleBackColor#, $LeftMarginCell#,
        /// $ContentBackColor# and $Content# placeholders that every panel built below fills.
        /// </summary>
        private static string AnalysisResultPanelTemplate;
        /// <summary>
        /// The plain colors are for each analyzer's panel; the NewAnalysis ones are for the outer
        /// panel that wraps one whole run.
        /// </summary>
        private static string TitleBackColor = "#eeeedd";
        private static string NewAnalysisTitleBackColor = "#ddeedd";
        private static string LeftMarginCell = "<td style=\"width:50px; border-right:dotted 1px gray\">&nbsp;</td>";
        /// <summary>
        /// Empty, so the outer panel gets no dotted left margin cell.
        /// </summary>
        private static string NewAnalysisLeftMarginCell = "";
        private static string ContentBackColor = "#ffffdd";
        private static string NewAnalysisContentBackColor = "#eeeecc";

        /// <summary>
        /// Static and set by each instance constructor; LoadAnalyzers and the manage dialog both
        /// read it.
        /// </summary>
        private static string AssembliesFolder;

        /// <summary>
        /// If a resource is missing, the field becomes "", so runs get no script or an empty panel
        /// template instead of an error.
        /// </summary>
        static AnalysisManager()
        {
            JavaScripts = ReadResourceString("AutoAnalysisManager.Scripts.js");
            AnalysisResultPanelTemplate = ReadResourceString("AutoAnalysisManager.AnalysisResultPanel.htm");
        }

        /// <summary>
        /// Returns "" when no manifest resource has that name, because the stream is then null.
        /// </summary>
        private static string ReadResourceString(string resourceName)
        {
            string Result = "";
            System.IO.Stream resoruceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
            if (resoruceStream != null)
            {
                System.IO.StreamReader resourceStreamReader = new System.IO.StreamReader(resoruceStream);
                Result = resourceStreamReader.ReadToEnd();
            }
            return Result;
        }

        /// <summary>
        /// InitializeComponent must run first, since every later step uses controls it creates.
        /// </summary>
        public AnalysisManager()
        {
            InitializeComponent();
            LoadAnalysisTypes();

            //Make wbResults show a blank page
            wbResults.Url = BlankURI;
            // The blank template is written so Document holds a page, without scripts, before any
            // run.
            wbResults.Refresh();
            wbResults.Document.Write(MainHTMLtemplate.Replace("$Script#", "").Replace("$Body#", ""));

            //Set the AssembliesFolder equal to 'Auto Analysis Assemblies subfolder of the Executable path
            AssembliesFolder = Application.StartupPath + @"\Auto Analysis Assemblies";

            // Checks the combo's first item so a category is selected on start.
            cmbAnalysisCategories.SetItemChecked(0, true);
        }

        /// <summary>
        /// Null until the host assigns it; LoadAnalyzers and btnStartAnalysis_Click stop with a
        /// message while it is null.
        /// </summary>
        private PackageAndLogCollections _collections;

        public PackageAndLogCollections Collections
        {
            get
            {
                return _collections;
            }
            set
            {
                _collections = value;
            }
        }

        /// <summary>
        /// Adds the enum names as strings; LoadAnalyzers turns them back with Enum.Parse, so the
        /// text must match a name exactly.
        /// </summary>
        private void LoadAnalysisTypes()
        {
            cmbAnalysisCategories.List.Items.AddRange(System.Enum.GetNames(typeof(AnalyzerCategories)));
        }

        /// <summary>
        /// Compared against each analyzer's requirement in LoadAnalyzers.
        /// </summary>
        private SSISLogAutoAnalyzerExtensions.AnalyzerSourceRequirements _availableSources;

        /// <summary>
        /// true sets LogOnly and false sets LogAndPackage, so PackageOnly is never set here; the
        /// getter is true only for LogOnly.
        /// </summary>
        public bool AnalyzeLogOnly
        {
            get
            {
                return _availableSources == AnalyzerSourceRequirements.LogOnly;
            }
            set
            {
                _availableSources = value ? AnalyzerSourceRequirements.LogOnly : AnalyzerSourceRequirements.LogAndPackage;
            }
        }

        /// <summary>
        /// The button text holds the state: "&lt;&lt;" means the pane is shown. The minimum size is
        /// dropped before the splitter moves to the button width, and on restore the distance is
        /// set before the minimum, so the minimum never exceeds the current distance.
        /// </summary>
        private void btnHideLeftPane_Click(object sender, EventArgs e)
        {
            if (btnHideLeftPane.Text == "<<")
            {
                this.btnHideLeftPane.Text = ">>";
                this._previousLeftPanelWidth = this.scMain.SplitterDistance;
                this._previousPanel1MinSize = this.scMain.Panel1MinSize;
                this.scMain.Panel1MinSize = 0;
                this.scMain.SplitterDistance = btnHideLeftPane.Width;
                this.gbAnalysisOptions.Visible = false;
                this.btnManageAnalyzerAssemblies.Visible = false;
            }
            else
            {
                this.btnHideLeftPane.Text = "<<";
                this.scMain.SplitterDistance = this._previousLeftPanelWidth;
                this.scMain.Panel1MinSize = this._previousPanel1MinSize;
                this.gbAnalysisOptions.Visible = true;
                this.btnManageAnalyzerAssemblies.Visible = true;
            }
        }

        /// <summary>
        /// Centers the button, e.g. group width 276 and button width 161 give Left = 57.
        /// </summary>
        private void gbAnalysisOptions_Resize(object sender, EventArgs e)
        {
            btnLoadAnalyzers.Left = (gbAnalysisOptions.Width - btnLoadAnalyzers.Width) / 2;
        }

        private void btnLoadAnalyzers_Click(object sender, EventArgs e)
        {
            this.LoadAnalyzers();
        }

        /// <summary>
        /// Zero until LoadAnalyzers binds a list.
        /// </summary>
        public int AnalyzerCount
        {
            get
            {
                return this.gvAnalyzers.Rows.Count;
            }
        }

        /// <summary>
        /// Clears the count label first, so an aborted load shows no stale count.
        /// </summary>
        public void LoadAnalyzers()
        {
            lblNoOfanalyzers.Text = "";
            
            if (_collections == null)
            {
                MessageBox.Show("Please load a log file and/or package first.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (cmbAnalysisCategories.CheckedItems.Count == 0)
            {
                MessageBox.Show(string.Format("Select at least one Analyzer Category from the dropdown."
                    , AssembliesFolder), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // "All" adds no category of its own, so an analyzer matches only when its own category
            // item is checked. Enum.Parse throws for text that is not an enum name, and nothing
            // here catches it.
            List<AnalyzerCategories> selectedCategories = new List<AnalyzerCategories>();
            foreach (string category in cmbAnalysisCategories.CheckedItems)
            {
                if (category.ToLower() != "all")
                {
                    selectedCategories.Add((AnalyzerCategories)Enum.Parse(typeof(AnalyzerCategories), category));
                }
            }

            // On first use the folder is created and the method returns, so the grid keeps
            // whatever it was bound to before.
            if (!Directory.Exists(AssembliesFolder))
            {
                MessageBox.Show(string.Format(
                  "Folder '{0}' does not exist. Creating it now. Add auto analyzer assemblies to it before trying again."
                  , AssembliesFolder), "Error loading assemblies"
                  , MessageBoxButtons.OK, MessageBoxIcon.Error);
                Directory.CreateDirectory(AssembliesFolder);
                return;
            }
            // Subfolders are searched as well. Each file is loaded from its bytes, so it is not
            // held open and can still be replaced or deleted.
            string[] allassemblies = System.IO.Directory.GetFiles(AssembliesFolder, "*.dll", SearchOption.AllDirectories);
            {
                // Becomes the grid's data source; btnStartAnalysis_Click casts DataSource back to
                // this list type.
                List<AnalyzerSourceRow> Analyzers = new List<AnalyzerSourceRow >();
                foreach (string file in allassemblies)
                {
                    // A file that fails to load drops out silently, since the folder may hold
                    // other DLLs; an analyzer that cannot be read is reported on its own.
                    try
                    {
                        // Each click loads the bytes again as a new assembly, so repeated loads
                        // add more copies to the process.
                        Assembly assembly = Assembly.Load(File.ReadAllBytes(file));
                        // If any type cannot be loaded, GetTypes throws and the outer catch drops
                        // the whole file.
                        Type[] alltypes = assembly.GetTypes();
                        foreach (Type type in alltypes)
                        {
                            // Only types whose direct base type is AnalyzerBase are picked up,
                            // compared by assembly-qualified name. A class that derives from an
                            // AnalyzerBase subclass is skipped, and so is an interface.
                            try
                            {
                                if (type.BaseType != null && type.BaseType.AssemblyQualifiedName == typeof(AnalyzerBase).AssemblyQualifiedName)
                                {
                                    // Each analyzer must expose public static Category,
                                    // AnalyzerSourceRequirement, DisplayName, Description, Version,
                                    // Author and AuthorEmail properties. If any is missing or returns
                                    // null, the error is shown and that analyzer is left out.
                                    AnalyzerCategories typeCategory = (AnalyzerCategories)type.GetProperty("Category", BindingFlags.Static | BindingFlags.Public).GetValue(null, null);
                                    AnalyzerSourceRequirements typeRequirement = (AnalyzerSourceRequirements)type.GetProperty("AnalyzerSourceRequirement", BindingFlags.Static | BindingFlags.Public).GetValue(null, null);

                                    // Analyzers outside the checked categories are skipped before
                                    // any display property is read.
                                    if (selectedCategories.Contains(typeCategory))
                                    {
                                        // The three checks accept an analyzer when its needs are
                                        // covered. LogAndPackage needs LogAndPackage available.
                                        // LogOnly needs LogOnly or LogAndPackage. PackageOnly
                                        // needs PackageOnly or LogAndPackage. For example,
                                        // AnalyzeLogOnly = true gives LogOnly, so only LogOnly
                                        // analyzers pass. A requirement value outside these three
                                        // passes all checks.
                                        if (!(typeRequirement == AnalyzerSourceRequirements.LogAndPackage && _availableSources != AnalyzerSourceRequirements.LogAndPackage))
                                        {
                                            if (!(typeRequirement == AnalyzerSourceRequirements.LogOnly && _availableSources != AnalyzerSourceRequirements.LogOnly && _availableSources != AnalyzerSourceRequirements.LogAndPackage))
                                            {
                                                if (!(typeRequirement == AnalyzerSourceRequirements.PackageOnly && _availableSources != AnalyzerSourceRequirements.LogAndPackage && _availableSources != AnalyzerSourceRequirements.PackageOnly))
                                                {
                                                    // Rows start unticked, so a run needs an explicit
                                                    // selection.
                                                    AnalyzerSourceRow row = new AnalyzerSourceRow();
                                                    row.Category = typeCategory;
                                                    row.SourceRequirements = typeRequirement;
                                                    row.Selected = false;
                                                    row.DisplayName = type.GetProperty("DisplayName", BindingFlags.Static | BindingFlags.Public).GetValue(null, null).ToString();
                                                    row.Description = type.GetProperty("Description", BindingFlags.Static | BindingFlags.Public).GetValue(null, null).ToString();
                                                    row.Version = type.GetProperty("Version", BindingFlags.Static | BindingFlags.Public).GetValue(null, null).ToString();
                                                    row.Author = type.GetProperty("Author", BindingFlags.Static | BindingFlags.Public).GetValue(null, null).ToString();
                                                    row.AuthorEmail = type.GetProperty("AuthorEmail", BindingFlags.Static | BindingFlags.Public).GetValue(null, null).ToString();
                                                    // Kept so btnStartAnalysis_Click can create an
                                                    // instance with Activator.
                                                    row.Type = type;
                                                    Analyzers.Add(row);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(string.Format("Analyzer '{0}' in '{1}' could not be read: {2}", type.FullName, file, ex.Message)
                                  , "Error loading assemblies", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        //Some non-assemblies might have been loaded. Just skip them.
                    }
                }
                // Only the designer columns are shown, bound by DataPropertyName to Selected,
                // DisplayName and Category.
                gvAnalyzers.AutoGenerateColumns = false;
                gvAnalyzers.DataSource = Analyzers;
                // 1 gives "1 analyzer loaded."; 0 or 3 give "0 analyzers loaded." and "3 analyzers
                // loaded.".
                lblNoOfanalyzers.Text = Analyzers.Count.ToString() + " analyzer" + (Analyzers.Count == 1 ? "" : "s") + " loaded.";
            }
        }

        /// <summary>
        /// Runs each ticked analyzer, builds one panel per result, wraps them all in an outer panel
        /// and writes it to the browser.
        /// </summary>
        private void btnStartAnalysis_Click(object sender, EventArgs e)
        {
            if (_collections == null)
            {
                MessageBox.Show("Please load a log file and/or package first.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Null only before the first completed load; a load that found nothing binds an empty
            // list, which the count check below catches.
            if (this.gvAnalyzers.DataSource == null)
            {
                MessageBox.Show("Please load and select at least one analyzer from the list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            
            // Reads Selected from the bound rows, so ticks in the grid decide what runs.
            List<AnalyzerSourceRow> selectedAnalyzers = (this.gvAnalyzers.DataSource as List<AnalyzerSourceRow>)
                .Where<AnalyzerSourceRow>(x => x.Selected).ToList<AnalyzerSourceRow>();

            if (selectedAnalyzers.Count == 0)
            {
                MessageBox.Show("Please select at least one analyzer from the list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Holds the full page with scripts; $Body# is filled only after all analyzers have
            // run.
            StringBuilder newFile = new StringBuilder();
            newFile.Append(MainHTMLtemplate.Replace("$Script#", JavaScripts));

            //Execute selected analyzers:
            StringBuilder newContentToBeAdded = new StringBuilder();
            foreach (AnalyzerSourceRow row in selectedAnalyzers)
            {
                StringBuilder content = new StringBuilder();
                try
                {
                    // Created inside the try, so an exception thrown by its constructor becomes
                    // an error panel too.
                    AnalyzerBase analyzer = Activator.CreateInstance(row.Type) as AnalyzerBase;
                    // Every analyzer gets the same collections object.
                    analyzer.Collections = this._collections;
                    // The out parameter replaces content with the analyzer's own builder; the
                    // return value is the match flag.
                    bool MatchesFound = analyzer.Analyze(out content);
                    // With the "matching results only" box checked, an analyzer that found no
                    // match gets no panel at all, whatever it wrote.
                    if (this.chkShowMatchingResults.Checked && !MatchesFound)
                    {
                        continue;
                    }
                    string title = string.Format("Results for analyzer '{0}'", row.DisplayName);
                    string contentStyle = "";
                    // Matching output is green; output with no match has no extra style.
                    if (MatchesFound)
                    {
                        contentStyle = "color:green;";
                    }
                    // $Content# is replaced last, so placeholder text inside analyzer output is
                    // not filled in.
                    newContentToBeAdded.Append(
                        AnalysisResultPanelTemplate.Replace("$Title#", title)
                        .Replace("$MatchFoundStyle#", contentStyle)
                        .Replace("$TitleBackColor#", TitleBackColor)
                        .Replace("$LeftMarginCell#", LeftMarginCell)
                        .Replace("$ContentBackColor#", ContentBackColor)
                        .Replace("$Content#", content.ToString()));
                }
                catch (Exception ex)
                {
                    // The skip for non-matching results sits inside the try, so a failing analyzer
                    // gets a red error panel even when only matching results are asked for.
                    string title = string.Format("Error in running analyzer '{0}'", row.DisplayName);
                    string contentStyle = "color:red;";
                    newContentToBeAdded.Append(
                        AnalysisResultPanelTemplate.Replace("$Title#", title)
                        .Replace("$MatchFoundStyle#", contentStyle)
                        .Replace("$TitleBackColor#", TitleBackColor)
                        .Replace("$LeftMarginCell#", LeftMarginCell)
                        .Replace("$ContentBackColor#", ContentBackColor)
                        .Replace("$Content#", "Error details:<hr>" + ex.Message));
                }
            }
            // StringBuilder.Replace changes newFile itself before it is turned into a string.
            string actualContent = newFile.Replace("$Body#", newContentToBeAdded.ToString()).ToString();
            // Turns a tag such as "[KB:123456]" into an anchor whose text is 123456. It needs 1 to
            // 8 digits and ignores case, so "[kb:12]" matches too, while "[KB:]" is left as typed.
            actualContent = System.Text.RegularExpressions.Regex.Replace(actualContent
                , @"\[KB\:(?<kbno>\d{1,8})\]"
                , "<a href='http://support.microsoft.com/kb/${kbno}'>${kbno}</a>"
                , System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            // The whole page built above becomes the content of one outer panel for this run.
            string newContentElement = AnalysisResultPanelTemplate.Replace("$Title#", "Analysis results")
                            .Replace("$MatchFoundStyle#", "")
                            .Replace("$TitleBackColor#", NewAnalysisTitleBackColor)
                            .Replace("$LeftMarginCell#", NewAnalysisLeftMarginCell)
                            .Replace("$ContentBackColor#", NewAnalysisContentBackColor)
                            .Replace("$Content#", actualContent);
            wbResults.Document.Write(newContentElement);

            scMain.SplitterDistance += 1;       //Size-changed is performed here so that the WebBrowser document gets re-written.
            scMain.SplitterDistance -= 1;       //Performed here so that width changes back to what it was.
        }

        /// <summary>
        /// Cells[0] is the Selected column, first in the designer's column list.
        /// </summary>
        private void btnSelectAllAnalyzers_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach (DataGridViewRow r in gvAnalyzers.Rows)
            {
                r.Cells[0].Value = true;
            }
        }

        private void btnClearAllAnalyzers_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach (DataGridViewRow r in gvAnalyzers.Rows)
            {
                r.Cells[0].Value = false;
            }
        }

        /// <summary>
        /// about:blank is allowed because the constructor and Clear results navigate to it. Every
        /// other navigation stays inside this control only in the sense that it is cancelled;
        /// absolute http and https links are handed to Process.Start, and other schemes are dropped
        /// without a message.
        /// </summary>
        private void wbResults_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            //Ignore 'about:blank'
            if (e.Url.AbsoluteUri == "about:blank")
            {
                e.Cancel = false;
                return;
            }

            //Otherwise cancel the navigation and open web links in user's default browser
            e.Cancel = true;
            if (!e.Url.IsAbsoluteUri
                || (e.Url.Scheme != Uri.UriSchemeHttp && e.Url.Scheme != Uri.UriSchemeHttps))
            {
                return;
            }
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = e.Url.ToString();
                p.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to open the webpage. Error: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The dialog is modal and receives the same folder that LoadAnalyzers scans.
        /// </summary>
        private void btnManageAnalyzerAssemblies_Click(object sender, EventArgs e)
        {
            frmManageAnalyzerAssemblies frm = new frmManageAnalyzerAssemblies();
            frm.AssembliesFolder = AssembliesFolder;
            frm.ShowDialog();
        }

        /// <summary>
        /// DoEvents lets the browser process the blank navigation before the empty template is
        /// written.
        /// </summary>
        private void btnClearResults_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            wbResults.Url = BlankURI;
            wbResults.Refresh();
            // Without it, Write could reach the document before the navigation to the blank page
            // has been processed.
            System.Windows.Forms.Application.DoEvents();
            wbResults.Document.Write(MainHTMLtemplate.Replace("$Script#", "").Replace("$Body#", ""));
        }

        /// <summary>
        /// Targets the "+" and "-" toggle buttons and calls the Expand function from the embedded
        /// script on each; other buttons are left alone.
        /// </summary>
        private void btnExpandAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach (HtmlElement elem in wbResults.Document.All)
            {
                if (elem.TagName.ToLower() == "button")
                {
                    if (elem.InnerText == "-" || elem.InnerText == "+")
                    {
                        wbResults.Document.InvokeScript("Expand", new object[] { elem.DomElement });
                    }
                }
            }
        }

        /// <summary>
        /// Same button search as Expand all, calling the script's Collapse function instead.
        /// </summary>
        private void btnCollapseAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach (HtmlElement elem in wbResults.Document.All)
            {
                if (elem.TagName.ToLower() == "button")
                {
                    if (elem.InnerText == "-" || elem.InnerText == "+")
                    {
                        wbResults.Document.InvokeScript("Collapse", new object[] { elem.DomElement });
                    }
                }
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer's component container only when called from Dispose, not from a
        /// finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The combo gets its "All" item here, before LoadAnalysisTypes adds the
        /// categories.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.btnHideLeftPane = new System.Windows.Forms.Button();
            this.btnManageAnalyzerAssemblies = new System.Windows.Forms.Button();
            this.gbAnalysisOptions = new System.Windows.Forms.GroupBox();
            this.btnStartAnalysis = new System.Windows.Forms.Button();
            this.chkShowMatchingResults = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblNoOfanalyzers = new System.Windows.Forms.Label();
            this.gvAnalyzers = new System.Windows.Forms.DataGridView();
            this.colGvAnalyzersSelected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colGvAnalyzersDisplayName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGvAnalyzersCategory = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnClearAllAnalyzers = new System.Windows.Forms.LinkLabel();
            this.btnSelectAllAnalyzers = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.btnLoadAnalyzers = new System.Windows.Forms.Button();
            this.gbResults = new System.Windows.Forms.GroupBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnCollapseAll = new System.Windows.Forms.LinkLabel();
            this.btnExpandAll = new System.Windows.Forms.LinkLabel();
            this.btnClearResults = new System.Windows.Forms.LinkLabel();
            this.wbResults = new System.Windows.Forms.WebBrowser();
            this.cmbAnalysisCategories = new UIControls.CheckedComboBox();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            this.gbAnalysisOptions.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvAnalyzers)).BeginInit();
            this.panel2.SuspendLayout();
            this.gbResults.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1MinSize = 0;
            this.splitContainer1.Panel2.Controls.Add(this.scMain);
            this.splitContainer1.Size = new System.Drawing.Size(961, 625);
            this.splitContainer1.SplitterDistance = 0;
            this.splitContainer1.TabIndex = 0;
            // 
            // scMain
            // 
            this.scMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.Location = new System.Drawing.Point(0, 0);
            this.scMain.Name = "scMain";
            this.scMain.Panel1.Controls.Add(this.btnHideLeftPane);
            this.scMain.Panel1.Controls.Add(this.btnManageAnalyzerAssemblies);
            this.scMain.Panel1.Controls.Add(this.gbAnalysisOptions);
            this.scMain.Panel1MinSize = 200;
            this.scMain.Panel2.Controls.Add(this.gbResults);
            this.scMain.Size = new System.Drawing.Size(961, 621);
            this.scMain.SplitterDistance = 283;
            this.scMain.TabIndex = 0;
            // 
            // btnHideLeftPane
            // 
            this.btnHideLeftPane.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHideLeftPane.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.btnHideLeftPane.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHideLeftPane.ForeColor = System.Drawing.Color.Black;
            this.btnHideLeftPane.Location = new System.Drawing.Point(252, -1);
            this.btnHideLeftPane.Margin = new System.Windows.Forms.Padding(0);
            this.btnHideLeftPane.Name = "btnHideLeftPane";
            this.btnHideLeftPane.Size = new System.Drawing.Size(30, 24);
            this.btnHideLeftPane.TabIndex = 3;
            this.btnHideLeftPane.Text = "<<";
            this.btnHideLeftPane.UseVisualStyleBackColor = false;
            this.btnHideLeftPane.Click += new System.EventHandler(this.btnHideLeftPane_Click);
            // 
            // btnManageAnalyzerAssemblies
            // 
            this.btnManageAnalyzerAssemblies.ForeColor = System.Drawing.Color.Black;
            this.btnManageAnalyzerAssemblies.Location = new System.Drawing.Point(3, 2);
            this.btnManageAnalyzerAssemblies.Name = "btnManageAnalyzerAssemblies";
            this.btnManageAnalyzerAssemblies.Size = new System.Drawing.Size(174, 23);
            this.btnManageAnalyzerAssemblies.TabIndex = 11;
            this.btnManageAnalyzerAssemblies.Text = "Manage Extension Assemblies";
            this.btnManageAnalyzerAssemblies.UseVisualStyleBackColor = true;
            this.btnManageAnalyzerAssemblies.Click += new System.EventHandler(this.btnManageAnalyzerAssemblies_Click);
            // 
            // gbAnalysisOptions
            // 
            this.gbAnalysisOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbAnalysisOptions.Controls.Add(this.btnStartAnalysis);
            this.gbAnalysisOptions.Controls.Add(this.chkShowMatchingResults);
            this.gbAnalysisOptions.Controls.Add(this.cmbAnalysisCategories);
            this.gbAnalysisOptions.Controls.Add(this.panel1);
            this.gbAnalysisOptions.Controls.Add(this.label1);
            this.gbAnalysisOptions.Controls.Add(this.btnLoadAnalyzers);
            this.gbAnalysisOptions.ForeColor = System.Drawing.Color.White;
            this.gbAnalysisOptions.Location = new System.Drawing.Point(2, 28);
            this.gbAnalysisOptions.Name = "gbAnalysisOptions";
            this.gbAnalysisOptions.Size = new System.Drawing.Size(276, 590);
            this.gbAnalysisOptions.TabIndex = 0;
            this.gbAnalysisOptions.TabStop = false;
            this.gbAnalysisOptions.Text = "Analysis Options";
            this.gbAnalysisOptions.Resize += new System.EventHandler(this.gbAnalysisOptions_Resize);
            // 
            // btnStartAnalysis
            // 
            this.btnStartAnalysis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStartAnalysis.ForeColor = System.Drawing.Color.Black;
            this.btnStartAnalysis.Location = new System.Drawing.Point(167, 563);
            this.btnStartAnalysis.Name = "btnStartAnalysis";
            this.btnStartAnalysis.Size = new System.Drawing.Size(103, 23);
            this.btnStartAnalysis.TabIndex = 8;
            this.btnStartAnalysis.Text = "Start Analysis";
            this.btnStartAnalysis.UseVisualStyleBackColor = true;
            this.btnStartAnalysis.Click += new System.EventHandler(this.btnStartAnalysis_Click);
            // 
            // chkShowMatchingResults
            // 
            this.chkShowMatchingResults.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkShowMatchingResults.AutoSize = true;
            this.chkShowMatchingResults.Location = new System.Drawing.Point(7, 566);
            this.chkShowMatchingResults.Name = "chkShowMatchingResults";
            this.chkShowMatchingResults.Size = new System.Drawing.Size(154, 17);
            this.chkShowMatchingResults.TabIndex = 11;
            this.chkShowMatchingResults.Text = "Show matching results only";
            this.chkShowMatchingResults.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.gvAnalyzers);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.ForeColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(5, 79);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(265, 483);
            this.panel1.TabIndex = 10;
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BackColor = System.Drawing.Color.FromArgb(226, 226, 250);
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.lblNoOfanalyzers);
            this.panel3.Location = new System.Drawing.Point(-1, 460);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(265, 22);
            this.panel3.TabIndex = 9;
            // 
            // lblNoOfanalyzers
            // 
            this.lblNoOfanalyzers.AutoSize = true;
            this.lblNoOfanalyzers.ForeColor = System.Drawing.Color.Black;
            this.lblNoOfanalyzers.Location = new System.Drawing.Point(3, 3);
            this.lblNoOfanalyzers.Name = "lblNoOfanalyzers";
            this.lblNoOfanalyzers.Size = new System.Drawing.Size(0, 13);
            this.lblNoOfanalyzers.TabIndex = 0;
            // 
            // gvAnalyzers
            // 
            this.gvAnalyzers.AllowUserToAddRows = false;
            this.gvAnalyzers.AllowUserToDeleteRows = false;
            this.gvAnalyzers.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(240, 240, 255);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            this.gvAnalyzers.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gvAnalyzers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gvAnalyzers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gvAnalyzers.BackgroundColor = System.Drawing.Color.FromArgb(192, 192, 255);
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gvAnalyzers.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gvAnalyzers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gvAnalyzers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colGvAnalyzersSelected,
            this.colGvAnalyzersDisplayName,
            this.colGvAnalyzersCategory});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gvAnalyzers.DefaultCellStyle = dataGridViewCellStyle3;
            this.gvAnalyzers.Location = new System.Drawing.Point(-1, 20);
            this.gvAnalyzers.Name = "gvAnalyzers";
            this.gvAnalyzers.RowHeadersVisible = false;
            this.gvAnalyzers.Size = new System.Drawing.Size(265, 441);
            this.gvAnalyzers.TabIndex = 8;
            // 
            // colGvAnalyzersSelected
            // 
            this.colGvAnalyzersSelected.DataPropertyName = "Selected";
            this.colGvAnalyzersSelected.FillWeight = 30F;
            this.colGvAnalyzersSelected.HeaderText = "";
            this.colGvAnalyzersSelected.Name = "colGvAnalyzersSelected";
            this.colGvAnalyzersSelected.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colGvAnalyzersSelected.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // colGvAnalyzersDisplayName
            // 
            this.colGvAnalyzersDisplayName.DataPropertyName = "DisplayName";
            this.colGvAnalyzersDisplayName.FillWeight = 150F;
            this.colGvAnalyzersDisplayName.HeaderText = "DisplayName";
            this.colGvAnalyzersDisplayName.Name = "colGvAnalyzersDisplayName";
            this.colGvAnalyzersDisplayName.ReadOnly = true;
            // 
            // colGvAnalyzersCategory
            // 
            this.colGvAnalyzersCategory.DataPropertyName = "Category";
            this.colGvAnalyzersCategory.HeaderText = "Category";
            this.colGvAnalyzersCategory.Name = "colGvAnalyzersCategory";
            this.colGvAnalyzersCategory.ReadOnly = true;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackColor = System.Drawing.Color.FromArgb(226, 226, 250);
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.btnClearAllAnalyzers);
            this.panel2.Controls.Add(this.btnSelectAllAnalyzers);
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(265, 21);
            this.panel2.TabIndex = 0;
            // 
            // btnClearAllAnalyzers
            // 
            this.btnClearAllAnalyzers.AutoSize = true;
            this.btnClearAllAnalyzers.LinkColor = System.Drawing.Color.Maroon;
            this.btnClearAllAnalyzers.Location = new System.Drawing.Point(58, 3);
            this.btnClearAllAnalyzers.Name = "btnClearAllAnalyzers";
            this.btnClearAllAnalyzers.Size = new System.Drawing.Size(44, 13);
            this.btnClearAllAnalyzers.TabIndex = 3;
            this.btnClearAllAnalyzers.TabStop = true;
            this.btnClearAllAnalyzers.Text = "Clear all";
            this.btnClearAllAnalyzers.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnClearAllAnalyzers_LinkClicked);
            // 
            // btnSelectAllAnalyzers
            // 
            this.btnSelectAllAnalyzers.AutoSize = true;
            this.btnSelectAllAnalyzers.LinkColor = System.Drawing.Color.Maroon;
            this.btnSelectAllAnalyzers.Location = new System.Drawing.Point(2, 3);
            this.btnSelectAllAnalyzers.Name = "btnSelectAllAnalyzers";
            this.btnSelectAllAnalyzers.Size = new System.Drawing.Size(50, 13);
            this.btnSelectAllAnalyzers.TabIndex = 4;
            this.btnSelectAllAnalyzers.TabStop = true;
            this.btnSelectAllAnalyzers.Text = "Select all";
            this.btnSelectAllAnalyzers.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnSelectAllAnalyzers_LinkClicked);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(131, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Select analyzer categories";
            // 
            // btnLoadAnalyzers
            // 
            this.btnLoadAnalyzers.ForeColor = System.Drawing.Color.Black;
            this.btnLoadAnalyzers.Location = new System.Drawing.Point(58, 54);
            this.btnLoadAnalyzers.Name = "btnLoadAnalyzers";
            this.btnLoadAnalyzers.Size = new System.Drawing.Size(161, 23);
            this.btnLoadAnalyzers.TabIndex = 5;
            this.btnLoadAnalyzers.Text = "Load AutoAnalysis Extensions";
            this.btnLoadAnalyzers.UseVisualStyleBackColor = true;
            this.btnLoadAnalyzers.Click += new System.EventHandler(this.btnLoadAnalyzers_Click);
            // 
            // gbResults
            // 
            this.gbResults.Controls.Add(this.panel4);
            this.gbResults.Controls.Add(this.wbResults);
            this.gbResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbResults.ForeColor = System.Drawing.Color.White;
            this.gbResults.Location = new System.Drawing.Point(0, 0);
            this.gbResults.Name = "gbResults";
            this.gbResults.Size = new System.Drawing.Size(672, 619);
            this.gbResults.TabIndex = 1;
            this.gbResults.TabStop = false;
            this.gbResults.Text = "Analysis Results";
            // 
            // panel4
            // 
            this.panel4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel4.Controls.Add(this.btnCollapseAll);
            this.panel4.Controls.Add(this.btnExpandAll);
            this.panel4.Controls.Add(this.btnClearResults);
            this.panel4.Location = new System.Drawing.Point(454, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(200, 15);
            this.panel4.TabIndex = 2;
            // 
            // btnCollapseAll
            // 
            this.btnCollapseAll.AutoSize = true;
            this.btnCollapseAll.LinkColor = System.Drawing.Color.White;
            this.btnCollapseAll.Location = new System.Drawing.Point(66, 1);
            this.btnCollapseAll.Name = "btnCollapseAll";
            this.btnCollapseAll.Size = new System.Drawing.Size(60, 13);
            this.btnCollapseAll.TabIndex = 3;
            this.btnCollapseAll.TabStop = true;
            this.btnCollapseAll.Text = "Collapse all";
            this.btnCollapseAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnCollapseAll_LinkClicked);
            // 
            // btnExpandAll
            // 
            this.btnExpandAll.AutoSize = true;
            this.btnExpandAll.LinkColor = System.Drawing.Color.White;
            this.btnExpandAll.Location = new System.Drawing.Point(3, 1);
            this.btnExpandAll.Name = "btnExpandAll";
            this.btnExpandAll.Size = new System.Drawing.Size(56, 13);
            this.btnExpandAll.TabIndex = 2;
            this.btnExpandAll.TabStop = true;
            this.btnExpandAll.Text = "Expand all";
            this.btnExpandAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnExpandAll_LinkClicked);
            // 
            // btnClearResults
            // 
            this.btnClearResults.AutoSize = true;
            this.btnClearResults.LinkColor = System.Drawing.Color.White;
            this.btnClearResults.Location = new System.Drawing.Point(133, 1);
            this.btnClearResults.Name = "btnClearResults";
            this.btnClearResults.Size = new System.Drawing.Size(64, 13);
            this.btnClearResults.TabIndex = 1;
            this.btnClearResults.TabStop = true;
            this.btnClearResults.Text = "Clear results";
            this.btnClearResults.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnClearResults_LinkClicked);
            // 
            // wbResults
            // 
            this.wbResults.AllowWebBrowserDrop = false;
            this.wbResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbResults.IsWebBrowserContextMenuEnabled = false;
            this.wbResults.Location = new System.Drawing.Point(3, 16);
            this.wbResults.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbResults.Name = "wbResults";
            this.wbResults.Size = new System.Drawing.Size(666, 600);
            this.wbResults.TabIndex = 0;
            this.wbResults.WebBrowserShortcutsEnabled = false;
            this.wbResults.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.wbResults_Navigating);
            // 
            // cmbAnalysisCategories
            // 
            this.cmbAnalysisCategories.AllowAll = true;
            this.cmbAnalysisCategories.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbAnalysisCategories.DropDownHeight = 98;
            this.cmbAnalysisCategories.ForeColor = System.Drawing.Color.Black;
            this.cmbAnalysisCategories.Items.Add("All");
            this.cmbAnalysisCategories.Location = new System.Drawing.Point(5, 32);
            this.cmbAnalysisCategories.Name = "cmbAnalysisCategories";
            this.cmbAnalysisCategories.Size = new System.Drawing.Size(265, 20);
            this.cmbAnalysisCategories.TabIndex = 0;
            // 
            // AnalysisManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(123, 166, 220);
            this.Controls.Add(this.splitContainer1);
            this.Name = "AnalysisManager";
            this.Size = new System.Drawing.Size(961, 625);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.ResumeLayout(false);
            this.gbAnalysisOptions.ResumeLayout(false);
            this.gbAnalysisOptions.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvAnalyzers)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.gbResults.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Its SplitterDistance is changed by the hide button and nudged after each run.
        /// </summary>
        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.Button btnHideLeftPane;
        private System.Windows.Forms.GroupBox gbAnalysisOptions;
        private System.Windows.Forms.Button btnStartAnalysis;
        private System.Windows.Forms.LinkLabel btnClearAllAnalyzers;
        private System.Windows.Forms.LinkLabel btnSelectAllAnalyzers;
        private System.Windows.Forms.Button btnLoadAnalyzers;
        private UIControls.CheckedComboBox cmbAnalysisCategories;
        /// <summary>
        /// Navigations are routed through wbResults_Navigating.
        /// </summary>
        private System.Windows.Forms.WebBrowser wbResults;
        private System.Windows.Forms.GroupBox gbResults;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        /// <summary>
        /// Bound to the list built in LoadAnalyzers; its rows are read back when a run starts.
        /// </summary>
        private System.Windows.Forms.DataGridView gvAnalyzers;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblNoOfanalyzers;
        private System.Windows.Forms.Button btnManageAnalyzerAssemblies;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colGvAnalyzersSelected;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGvAnalyzersDisplayName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGvAnalyzersCategory;
        private System.Windows.Forms.CheckBox chkShowMatchingResults;
        private System.Windows.Forms.LinkLabel btnClearResults;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.LinkLabel btnCollapseAll;
        private System.Windows.Forms.LinkLabel btnExpandAll;
    }
}
