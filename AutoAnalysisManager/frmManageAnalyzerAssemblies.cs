/*
 * Lists every .dll under a configured folder and its subfolders, keeps the ones that contain at
 * least one type deriving directly from AnalyzerBase, and shows in a grid the metadata those types
 * expose through public static properties. RefreshAssembliesList rebuilds the checked list and
 * selects the first entry, which raises SelectedIndexChanged and so calls ShowAnalyzersInAssembly
 * to reload that file and bind one AnalyzerSourceRow per analyzer. The add and delete buttons copy
 * files into the folder or remove checked files, and both finish by refreshing. AssembliesFolder
 * is read by every operation, and Load performs the first refresh, so it has to be set before the
 * form is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SSISLogAutoAnalyzerExtensions;

namespace AutoAnalysisManager
{
    /// <summary>
    /// Dialog for inspecting, adding and deleting analyzer assemblies; the list on the left drives
    /// the grid on the right.
    /// </summary>
    public class frmManageAnalyzerAssemblies : UIControls.frmLightWindow
    {
        /// <summary>
        /// Root folder for assemblies. The scan searches it recursively, but added files are copied
        /// only to its top level.
        /// </summary>
        private string _assembliesFolder;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnAddAssembly;
        private System.Windows.Forms.Button btnDeleteSelectedAssemblies;
        private System.Windows.Forms.CheckedListBox lstAssemblies;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lblNoOfanalyzers;
        private System.Windows.Forms.DataGridView gvAnalyzers;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGvAnalyzersDisplayName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGvAnalyzersCategory;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGvAnalyzersSourceRequirements;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGvAnalyzersSourceVersion;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGvAnalyzersSourceAuthor;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGvAnalyzersSourceAuthorEmail;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGvAnalyzersSourceDescription;

        /// <summary>
        /// Not validated here; a folder that does not exist is created by the next refresh or
        /// selection.
        /// </summary>
        public string AssembliesFolder
        {
            get { return _assembliesFolder; }
            set { _assembliesFolder = value; }
        }

        public frmManageAnalyzerAssemblies()
        {
            InitializeComponent();
        }

        /// <summary>
        /// List entry whose Label, the file name, is what the list shows through ToString, while
        /// Value holds the full path used for loading and deleting. Two files with the same name in
        /// different subfolders show identical labels but keep distinct paths.
        /// </summary>
        public class ListItem
        {
            public string Label;
            public string Value;

            public ListItem(string label, string value)
            {
                Label = label;
                Value = value;
            }

            public override string ToString()
            {
                return Label;
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshAssembliesList();
        }

        private void RefreshAssembliesList()
        {
            if (!Directory.Exists(AssembliesFolder))
            {
                MessageBox.Show(string.Format("Folder '{0}' does not exist. Creating it now. Add auto analyzer assemblies to it before trying again.", AssembliesFolder), "Error loading assemblies", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Directory.CreateDirectory(AssembliesFolder);
            }

            lstAssemblies.Items.Clear();
            // Recursive search, so assemblies in nested folders are listed too, labelled only by
            // their file name.
            string[] files = Directory.GetFiles(AssembliesFolder, "*.dll", SearchOption.AllDirectories);
            foreach (var file in files)
            {
                // A file that is not a valid assembly, or whose GetTypes throws (for example on a
                // dependency it cannot resolve), lands in the catch and is simply left out of the
                // list.
                try
                {
                    // Loaded from its bytes, so the listed file is not held open and can be
                    // deleted or overwritten.
                    Assembly DLL = Assembly.Load(File.ReadAllBytes(file));
                    var types = DLL.GetTypes();
                    bool IsAnalyzerAssembly = false;
                    foreach (var type in types)
                    {
                        // Only direct subclasses match; a type deriving from another AnalyzerBase
                        // subclass is not counted. The base is compared by assembly-qualified
                        // name, so the match depends on the full type name plus its assembly's
                        // name, version, culture and public key, not on the two Type objects being
                        // the same.
                        if (type.BaseType != null && type.BaseType.AssemblyQualifiedName == typeof(AnalyzerBase).AssemblyQualifiedName)
                        {
                            IsAnalyzerAssembly = true;
                            break;
                        }
                    }

                    if (IsAnalyzerAssembly)
                        lstAssemblies.Items.Add(new ListItem(Path.GetFileName(file), file));
                }
                catch (Exception)
                {
                    /*let it be*/
                }
            }
            // Setting the index raises SelectedIndexChanged, which fills the grid for the first
            // assembly. With an empty list nothing is selected and the grid is emptied.
            if (lstAssemblies.Items.Count > 0)
                lstAssemblies.SelectedIndex = 0;
            else
            {
                gvAnalyzers.DataSource = null;
                lblNoOfanalyzers.Text = "";
            }
        }

        private void frmManageAnalyzerAssemblies_Load(object sender, EventArgs e)
        {
            RefreshAssembliesList();
        }

        /// <summary>
        /// Clearing the list leaves no selection, so index -1 is ignored here; in that case the
        /// grid is emptied by RefreshAssembliesList instead.
        /// </summary>
        private void lstAssemblies_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstAssemblies.SelectedIndex >= 0)
            {
                string selectedAssembly = (lstAssemblies.SelectedItem as ListItem).Value;
                ShowAnalyzersInAssembly(selectedAssembly);
            }
        }

        /// <summary>
        /// Reloads the chosen file from bytes rather than reusing the assembly loaded during the
        /// scan. Only the folder is checked first, so a file removed since the scan makes
        /// ReadAllBytes throw, and the catch reports it in the label.
        /// </summary>
        private void ShowAnalyzersInAssembly(string filePath)
        {
            // Cleared first so the label never shows the count of the previously selected
            // assembly.
            lblNoOfanalyzers.Text = "";

            // On this path the method returns without touching the grid, so rows from an earlier
            // selection stay visible.
            if (!Directory.Exists(AssembliesFolder))
            {
                MessageBox.Show(string.Format("Folder '{0}' does not exist. Creating it now. Add auto analyzer assemblies to it before trying again.", AssembliesFolder), "Error loading assemblies", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Directory.CreateDirectory(AssembliesFolder);
                return;
            }

            // A new list is built on every call and bound as a whole, so rows never accumulate
            // across selections.
            List<AnalyzerSourceRow> analyzers = new List<AnalyzerSourceRow>();
            try
            {
                Assembly DLL = Assembly.Load(File.ReadAllBytes(filePath));
                var types = DLL.GetTypes();
                foreach (var type in types)
                {
                    if (type.BaseType != null && type.BaseType.AssemblyQualifiedName == typeof(AnalyzerBase).AssemblyQualifiedName)
                    {
                        // Each analyzer must expose these as public static properties. A missing
                        // one makes GetProperty return null and a null value makes ToString throw;
                        // either way the catch abandons the whole assembly, empties the grid and
                        // shows the error.
                        AnalyzerCategories category = (AnalyzerCategories)type.GetProperty("Category", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).GetValue(null,null);
                        AnalyzerSourceRequirements sourceReq = (AnalyzerSourceRequirements)type.GetProperty("AnalyzerSourceRequirement", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).GetValue(null, null);
                        AnalyzerSourceRow row = new AnalyzerSourceRow();
                        row.Category = category;
                        row.SourceRequirements = sourceReq;
                        // Always false here; the grid has no column for it.
                        row.Selected = false;
                        row.DisplayName = type.GetProperty("DisplayName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).GetValue(null, null).ToString();
                        row.Description = type.GetProperty("Description", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).GetValue(null, null).ToString();
                        row.Version = type.GetProperty("Version", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).GetValue(null, null).ToString();
                        row.Author = type.GetProperty("Author", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).GetValue(null, null).ToString();
                        row.AuthorEmail = type.GetProperty("AuthorEmail", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).GetValue(null, null).ToString();
                        // Kept on the row, but as a field it is not visible to grid binding and
                        // has no column.
                        row.Type = type;
                        analyzers.Add(row);
                    }
                }

                // With automatic columns off, only the seven designer columns appear, each filled
                // from the row property named by its DataPropertyName.
                gvAnalyzers.AutoGenerateColumns = false;
                gvAnalyzers.DataSource = analyzers;
                // Pluralises by count: 1 gives "Found 1 analyzer in this assembly.", while 0 or 3
                // give "analyzers".
                lblNoOfanalyzers.Text = "Found " + analyzers.Count.ToString() + " analyzer" + (analyzers.Count == 1 ? "" : "s") + " in this assembly.";
            }
            catch (Exception ex)
            {
                gvAnalyzers.DataSource = null;
                lblNoOfanalyzers.Text = "Error loading the analyzers: " + ex.Message;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Acts on the checked items, not on the highlighted selection. Answering No returns
        /// without refreshing.
        /// </summary>
        private void btnDeleteSelectedAssemblies_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to delete selected files?", "Delete assemblies", MessageBoxButtons.YesNo, MessageBoxIcon.Information) != System.Windows.Forms.DialogResult.Yes)
                return;
            foreach (ListItem itemToDelete in lstAssemblies.CheckedItems)
            {
                try
                {
                    // A failure on one file is reported in its own message box and the loop goes
                    // on with the rest.
                    File.Delete(itemToDelete.Value);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Error in deleting the assembly '{0}' : {1}", itemToDelete.Value, ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // Runs after every confirmed delete, even if some deletions failed, so the list shows
            // what actually remains on disk.
            RefreshAssembliesList();
        }

        /// <summary>
        /// Files are copied whether or not they contain analyzers; ones without an AnalyzerBase
        /// subclass land in the folder but the refresh does not list them.
        /// </summary>
        private void btnAddAssembly_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (string fileName in openFileDialog1.FileNames)
                {
                    try
                    {
                        // Overwrites an existing file of the same name.
                        File.Copy(fileName, AssembliesFolder + "\\" + Path.GetFileName(fileName), true);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format("Error in adding the assembly '{0}' : {1}", fileName, ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            // Runs even when the dialog is cancelled, which also rescans the folder.
            RefreshAssembliesList();
        }

        /// <summary>
        /// Escape closes the form with a Cancel result and marks the key as handled.
        /// </summary>
        private void frmManageAnalyzerAssemblies_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Close();
            }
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
        /// Places the checked list on the left, the grid with its count panel on the right, and the
        /// three buttons at the bottom right, then wires the click, selection, Load and KeyDown
        /// handlers. The anchors let the list and grid stretch with the form while the buttons stay
        /// pinned to the bottom-right corner.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle alternatingRowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle columnHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnAddAssembly = new System.Windows.Forms.Button();
            this.btnDeleteSelectedAssemblies = new System.Windows.Forms.Button();
            this.lstAssemblies = new System.Windows.Forms.CheckedListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblNoOfanalyzers = new System.Windows.Forms.Label();
            this.gvAnalyzers = new System.Windows.Forms.DataGridView();
            this.colGvAnalyzersDisplayName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGvAnalyzersCategory = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGvAnalyzersSourceRequirements = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGvAnalyzersSourceVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGvAnalyzersSourceAuthor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGvAnalyzersSourceAuthorEmail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGvAnalyzersSourceDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvAnalyzers)).BeginInit();
            this.SuspendLayout();
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.Location = new System.Drawing.Point(566, 342);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(141, 23);
            this.btnRefresh.TabIndex = 3;
            this.btnRefresh.Text = "Refresh assembly list";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnAddAssembly
            // 
            this.btnAddAssembly.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddAssembly.Location = new System.Drawing.Point(711, 342);
            this.btnAddAssembly.Name = "btnAddAssembly";
            this.btnAddAssembly.Size = new System.Drawing.Size(141, 23);
            this.btnAddAssembly.TabIndex = 4;
            this.btnAddAssembly.Text = "Add new assembly";
            this.btnAddAssembly.UseVisualStyleBackColor = true;
            this.btnAddAssembly.Click += new System.EventHandler(this.btnAddAssembly_Click);
            // 
            // btnDeleteSelectedAssemblies
            // 
            this.btnDeleteSelectedAssemblies.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteSelectedAssemblies.Location = new System.Drawing.Point(856, 342);
            this.btnDeleteSelectedAssemblies.Name = "btnDeleteSelectedAssemblies";
            this.btnDeleteSelectedAssemblies.Size = new System.Drawing.Size(179, 23);
            this.btnDeleteSelectedAssemblies.TabIndex = 5;
            this.btnDeleteSelectedAssemblies.Text = "Delete selected assemblies";
            this.btnDeleteSelectedAssemblies.UseVisualStyleBackColor = true;
            this.btnDeleteSelectedAssemblies.Click += new System.EventHandler(this.btnDeleteSelectedAssemblies_Click);
            // 
            // lstAssemblies
            // 
            this.lstAssemblies.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lstAssemblies.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(250)))));
            this.lstAssemblies.FormattingEnabled = true;
            this.lstAssemblies.Location = new System.Drawing.Point(5, 34);
            this.lstAssemblies.Name = "lstAssemblies";
            this.lstAssemblies.Size = new System.Drawing.Size(199, 304);
            this.lstAssemblies.TabIndex = 7;
            this.lstAssemblies.SelectedIndexChanged += new System.EventHandler(this.lstAssemblies_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.gvAnalyzers);
            this.panel1.ForeColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(210, 33);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(825, 304);
            this.panel1.TabIndex = 11;
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(250)))));
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.lblNoOfanalyzers);
            this.panel3.Location = new System.Drawing.Point(-1, 281);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(825, 22);
            this.panel3.TabIndex = 9;
            // 
            // lblNoOfanalyzers
            // 
            this.lblNoOfanalyzers.AutoSize = true;
            this.lblNoOfanalyzers.ForeColor = System.Drawing.Color.Black;
            this.lblNoOfanalyzers.Location = new System.Drawing.Point(4, 3);
            this.lblNoOfanalyzers.Name = "lblNoOfanalyzers";
            this.lblNoOfanalyzers.Size = new System.Drawing.Size(0, 13);
            this.lblNoOfanalyzers.TabIndex = 0;
            // 
            // gvAnalyzers
            // 
            this.gvAnalyzers.AllowUserToAddRows = false;
            this.gvAnalyzers.AllowUserToDeleteRows = false;
            this.gvAnalyzers.AllowUserToResizeRows = false;
            alternatingRowsStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            alternatingRowsStyle.ForeColor = System.Drawing.Color.Black;
            this.gvAnalyzers.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
            this.gvAnalyzers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gvAnalyzers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gvAnalyzers.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(250)))));
            columnHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            columnHeadersStyle.BackColor = System.Drawing.SystemColors.Control;
            columnHeadersStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            columnHeadersStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gvAnalyzers.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.gvAnalyzers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gvAnalyzers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colGvAnalyzersDisplayName,
            this.colGvAnalyzersCategory,
            this.colGvAnalyzersSourceRequirements,
            this.colGvAnalyzersSourceVersion,
            this.colGvAnalyzersSourceAuthor,
            this.colGvAnalyzersSourceAuthorEmail,
            this.colGvAnalyzersSourceDescription});
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.Color.White;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = System.Drawing.Color.Black;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gvAnalyzers.DefaultCellStyle = defaultCellStyle;
            this.gvAnalyzers.Location = new System.Drawing.Point(-1, 0);
            this.gvAnalyzers.Name = "gvAnalyzers";
            this.gvAnalyzers.RowHeadersVisible = false;
            this.gvAnalyzers.Size = new System.Drawing.Size(825, 283);
            this.gvAnalyzers.TabIndex = 8;
            // 
            // colGvAnalyzersDisplayName
            // 
            this.colGvAnalyzersDisplayName.DataPropertyName = "DisplayName";
            this.colGvAnalyzersDisplayName.FillWeight = 200F;
            this.colGvAnalyzersDisplayName.HeaderText = "DisplayName";
            this.colGvAnalyzersDisplayName.Name = "colGvAnalyzersDisplayName";
            this.colGvAnalyzersDisplayName.ReadOnly = true;
            // 
            // colGvAnalyzersCategory
            // 
            this.colGvAnalyzersCategory.DataPropertyName = "Category";
            this.colGvAnalyzersCategory.FillWeight = 90F;
            this.colGvAnalyzersCategory.HeaderText = "Category";
            this.colGvAnalyzersCategory.Name = "colGvAnalyzersCategory";
            this.colGvAnalyzersCategory.ReadOnly = true;
            // 
            // colGvAnalyzersSourceRequirements
            // 
            this.colGvAnalyzersSourceRequirements.DataPropertyName = "SourceRequirements";
            this.colGvAnalyzersSourceRequirements.FillWeight = 80F;
            this.colGvAnalyzersSourceRequirements.HeaderText = "Required Sources";
            this.colGvAnalyzersSourceRequirements.Name = "colGvAnalyzersSourceRequirements";
            this.colGvAnalyzersSourceRequirements.ReadOnly = true;
            // 
            // colGvAnalyzersSourceVersion
            // 
            this.colGvAnalyzersSourceVersion.DataPropertyName = "Version";
            this.colGvAnalyzersSourceVersion.HeaderText = "Version";
            this.colGvAnalyzersSourceVersion.Name = "colGvAnalyzersSourceVersion";
            this.colGvAnalyzersSourceVersion.ReadOnly = true;
            // 
            // colGvAnalyzersSourceAuthor
            // 
            this.colGvAnalyzersSourceAuthor.DataPropertyName = "Author";
            this.colGvAnalyzersSourceAuthor.FillWeight = 140F;
            this.colGvAnalyzersSourceAuthor.HeaderText = "Author";
            this.colGvAnalyzersSourceAuthor.Name = "colGvAnalyzersSourceAuthor";
            this.colGvAnalyzersSourceAuthor.ReadOnly = true;
            // 
            // colGvAnalyzersSourceAuthorEmail
            // 
            this.colGvAnalyzersSourceAuthorEmail.DataPropertyName = "AuthorEmail";
            this.colGvAnalyzersSourceAuthorEmail.FillWeight = 175F;
            this.colGvAnalyzersSourceAuthorEmail.HeaderText = "Author Email-ID";
            this.colGvAnalyzersSourceAuthorEmail.Name = "colGvAnalyzersSourceAuthorEmail";
            this.colGvAnalyzersSourceAuthorEmail.ReadOnly = true;
            // 
            // colGvAnalyzersSourceDescription
            // 
            this.colGvAnalyzersSourceDescription.DataPropertyName = "Description";
            this.colGvAnalyzersSourceDescription.FillWeight = 200F;
            this.colGvAnalyzersSourceDescription.HeaderText = "Description";
            this.colGvAnalyzersSourceDescription.Name = "colGvAnalyzersSourceDescription";
            this.colGvAnalyzersSourceDescription.ReadOnly = true;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = ".Net Assemblies|*.dll";
            this.openFileDialog1.Multiselect = true;
            this.openFileDialog1.Title = "Select analyzer assemblies";
            // 
            // frmManageAnalyzerAssemblies
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1040, 371);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lstAssemblies);
            this.Controls.Add(this.btnDeleteSelectedAssemblies);
            this.Controls.Add(this.btnAddAssembly);
            this.Controls.Add(this.btnRefresh);
            this.HeaderText = "Manage AutoAnalysis Assemblies";
            this.Name = "frmManageAnalyzerAssemblies";
            this.Text = "Manage AutoAnalysis Assemblies";
            this.Load += new System.EventHandler(this.frmManageAnalyzerAssemblies_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmManageAnalyzerAssemblies_KeyDown);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.btnAddAssembly, 0);
            this.Controls.SetChildIndex(this.btnDeleteSelectedAssemblies, 0);
            this.Controls.SetChildIndex(this.lstAssemblies, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvAnalyzers)).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// One grid row per analyzer type. Its properties are matched by name to the grid columns'
    /// DataPropertyName values.
    /// </summary>
    public class AnalyzerSourceRow
    {
        public Type Type;
        public bool Selected { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public string Author { get; set; }
        public string AuthorEmail { get; set; }
        public AnalyzerCategories Category { get; set; }
        public AnalyzerSourceRequirements SourceRequirements { get; set; }

        public override string ToString()
        {
            // Joins the name and the enum's name, so DisplayName "X" with a Category member named
            // C gives "X, C".
            return DisplayName + ", " + Category.ToString();
        }
    }
}
