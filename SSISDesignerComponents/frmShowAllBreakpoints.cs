/*
 * Shows every breakpoint held in a DebugInfo in a grid, lets the user tick rows (all, none, or by
 * breakpoint type) and deletes the ticked ones from that DebugInfo. LoadBPs wraps each breakpoint
 * in a BreakPointInfo row whose Enabled flag backs the tick box, and btnOK_Click reads those rows
 * back from the grid's DataSource. LogDebugInfo must be set before the form loads. Deleted
 * log-record breakpoints are reported through ClearLogBreakPointFunc, and tasks that lose a
 * breakpoint get their IsBreakpointSet mark recomputed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SSISDesignerComponents
{
  public class frmShowAllBreakpoints : UIControls.frmLightWindow
  {
	/// <summary>
	/// Receives the record number of each deleted log-record breakpoint, so it needs a target
	/// whenever such a breakpoint is deleted.
	/// </summary>
	public delegate void ClearLogBreakPointDelegate(int recordNo);
	public ClearLogBreakPointDelegate ClearLogBreakPointFunc;

	private DebugInfo _logDebugInfo;
	public DebugInfo LogDebugInfo
	{
		get
		{
			return _logDebugInfo;
		}
		set 
		{
			_logDebugInfo = value;
		}
	}

	/// <summary>
	/// Grid row model; Enabled means "ticked for deletion", not the breakpoint's own state, and the
	/// columns bind to these property names.
	/// </summary>
	private class BreakPointInfo
	{
		public BreakPoint breakpoint;
		public bool Enabled { get; set; }
		public BreakPointTypes Type { get; set; }
		public string Criterion { get; set; }
	}

	private IContainer components;
	private Label label1;
	private DataGridView gvBreakpoints;
	private Button btnOK;
	private Button btnCancel;
	private Button btnSelectAll;
	private Button btnClearAll;
	private DataGridViewCheckBoxColumn colEnabled;
	private DataGridViewTextBoxColumn colBPType;
	private DataGridViewTextBoxColumn colCriterion;
	private Button btnSelectAllTaskBPs;
	private Button btnSelectAllLogBPs;
	private Button btnSelectAllExpressionBPs;

	public frmShowAllBreakpoints()
	{
		InitializeComponent();
	}

    private void frmShowAllBreakpoints_Load(object sender, EventArgs e)
    {
		LoadBPs();
    }

	/// <summary>
	/// Called on load and after each deletion; building a fresh list clears every tick, and a null
	/// DebugInfo leaves the grid unchanged.
	/// </summary>
	private void LoadBPs()
	{
		if (_logDebugInfo != null)
		{
			var breakpoints = _logDebugInfo.BreakPoints;
			var bpInfos = new List<BreakPointInfo>(breakpoints.Count);
			foreach(var bp in breakpoints)
			{
				bpInfos.Add(new BreakPointInfo()
				{
					breakpoint = bp,
					Type = bp.BreakPointType,
					Enabled = false,
					Criterion = bp.GetCriterionDisplayString()
				});
			}
			gvBreakpoints.DataSource = bpInfos;
		}
	}

	private void btnCancel_Click(object sender, EventArgs e)
	{
		this.DialogResult = DialogResult.Cancel;
		this.Close();
	}

	private void btnOK_Click(object sender, EventArgs e)
	{
		// s_NOTE: This version onwards we are deleting the breakpoints from the list and not disabling them so the following logic has been changed to suit the same

		List<BreakPointInfo> bpInfos = gvBreakpoints.DataSource as List<BreakPointInfo>;
		// Lazily filters the grid's row list rather than BreakPoints, so removing from BreakPoints
		// inside the loop does not disturb the enumeration.
		var deletableBPs = bpInfos.Where(x => x.Enabled).Select(x => x.breakpoint);
		var tasksToUpdate = new List<IDebugableComponent>();
		foreach (var bp in deletableBPs)
		{
			_logDebugInfo.BreakPoints.Remove(bp);
			if (bp.BreakPointType == BreakPointTypes.LogRecordNo)
			{
				ClearLogBreakPointFunc(((BreakPointLogRecord)bp).RecordNo);
			}
			else if (bp.BreakPointType == BreakPointTypes.TaskEvent)
			{
				var task = ((BreakPointTaskEvent)bp).Task;
				// A task with several deleted breakpoints is added once per breakpoint;
				// recomputing its mark repeatedly gives the same result.
				tasksToUpdate.Add(task);
			}
		}
		// Since breakpoint set marks are for Task and execution path level only, we would need to unmark them appropriately
		foreach (IDebugableComponent task in tasksToUpdate)
		{
			// Runs after all removals so the check sees the final list, e.g. a task with two
			// breakpoints where one was deleted stays marked.
			task.IsBreakpointSet = _logDebugInfo.ISBreakpointSetForTheTask(task);
		}
		MessageBox.Show("Breakoints deleted successfully.");
		LoadBPs();
	}

	private void btnSelectAll_Click(object sender, EventArgs e)
	{
		foreach (DataGridViewRow row in gvBreakpoints.Rows)
		{
			row.Cells["colEnabled"].Value = true;
		}
	}

	private void btnClearAll_Click(object sender, EventArgs e)
	{
		foreach (DataGridViewRow row in gvBreakpoints.Rows)
		{
			row.Cells["colEnabled"].Value = false;
		}
	}

	private void frmShowAllBreakpoints_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Escape)
		{
			e.Handled = true;
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
	}

	private void btnSelectAllTaskBPs_Click(object sender, EventArgs e)
	{
		foreach (DataGridViewRow row in gvBreakpoints.Rows)
		{
			// The Type column holds the enum value, so both sides are compared as enum name text.
			if (Convert.ToString(row.Cells["colBPType"].Value) == BreakPointTypes.TaskEvent.ToString())
			{
				row.Cells["colEnabled"].Value = true;
			}
		}
	}

	private void btnSelectAllLogBPs_Click(object sender, EventArgs e)
	{
		foreach (DataGridViewRow row in gvBreakpoints.Rows)
		{
			if (Convert.ToString(row.Cells["colBPType"].Value) == BreakPointTypes.LogRecordNo.ToString())
			{
				row.Cells["colEnabled"].Value = true;
			}
		}
	}

	private void btnSelectAllExpressionBPs_Click(object sender, EventArgs e)
	{
		foreach (DataGridViewRow row in gvBreakpoints.Rows)
		{
			if (Convert.ToString(row.Cells["colBPType"].Value) == BreakPointTypes.Expression.ToString())
			{
				row.Cells["colEnabled"].Value = true;
			}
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
	/// Column DataPropertyName values must match BreakPointInfo property names, and colEnabled is
	/// the only editable column.
	/// </summary>
	private void InitializeComponent()
	{
		DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
		this.label1 = new Label();
		this.gvBreakpoints = new DataGridView();
		this.colEnabled = new DataGridViewCheckBoxColumn();
		this.colBPType = new DataGridViewTextBoxColumn();
		this.colCriterion = new DataGridViewTextBoxColumn();
		this.btnOK = new Button();
		this.btnCancel = new Button();
		this.btnSelectAll = new Button();
		this.btnClearAll = new Button();
		this.btnSelectAllTaskBPs = new Button();
		this.btnSelectAllLogBPs = new Button();
		this.btnSelectAllExpressionBPs = new Button();
		((ISupportInitialize)(this.gvBreakpoints)).BeginInit();
		this.SuspendLayout();
		// 
		// label1
		// 
		this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		this.label1.BackColor = Color.FromArgb(240, 240, 250);
		this.label1.Location = new Point(2, 39);
		this.label1.Name = "label1";
		this.label1.Size = new Size(994, 15);
		this.label1.TabIndex = 0;
		this.label1.Text = "Select the breakpoints which you want to remove.";
		// 
		// gvBreakpoints
		// 
		this.gvBreakpoints.AllowUserToAddRows = false;
		this.gvBreakpoints.AllowUserToDeleteRows = false;
		this.gvBreakpoints.AllowUserToResizeRows = false;
		this.gvBreakpoints.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.gvBreakpoints.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
		this.gvBreakpoints.BackgroundColor = Color.FromArgb(240, 240, 250);
		headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
		headerStyle.BackColor = SystemColors.Control;
		headerStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
		headerStyle.ForeColor = SystemColors.WindowText;
		headerStyle.SelectionBackColor = SystemColors.Highlight;
		headerStyle.SelectionForeColor = SystemColors.HighlightText;
		headerStyle.WrapMode = DataGridViewTriState.True;
		this.gvBreakpoints.ColumnHeadersDefaultCellStyle = headerStyle;
		this.gvBreakpoints.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		this.gvBreakpoints.Columns.AddRange(new DataGridViewColumn[] {
			this.colEnabled,
			this.colBPType,
			this.colCriterion});
		this.gvBreakpoints.Location = new Point(0, 57);
		this.gvBreakpoints.Name = "gvBreakpoints";
		this.gvBreakpoints.RowHeadersVisible = false;
		this.gvBreakpoints.Size = new Size(1012, 416);
		this.gvBreakpoints.TabIndex = 1;
		// 
		// colEnabled
		// 
		this.colEnabled.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
		this.colEnabled.DataPropertyName = "Enabled";
		this.colEnabled.Frozen = true;
		this.colEnabled.HeaderText = "";
		this.colEnabled.Name = "colEnabled";
		this.colEnabled.Width = 60;
		// 
		// colBPType
		// 
		this.colBPType.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
		this.colBPType.DataPropertyName = "Type";
		this.colBPType.Frozen = true;
		this.colBPType.HeaderText = "Breakpoint Type";
		this.colBPType.Name = "colBPType";
		this.colBPType.ReadOnly = true;
		this.colBPType.Resizable = DataGridViewTriState.True;
		this.colBPType.SortMode = DataGridViewColumnSortMode.NotSortable;
		// 
		// colCriterion
		// 
		this.colCriterion.DataPropertyName = "Criterion";
		this.colCriterion.HeaderText = "Criterion";
		this.colCriterion.Name = "colCriterion";
		this.colCriterion.ReadOnly = true;
		// 
		// btnOK
		// 
		this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.btnOK.Location = new Point(763, 479);
		this.btnOK.Name = "btnOK";
		this.btnOK.Size = new Size(164, 24);
		this.btnOK.TabIndex = 2;
		this.btnOK.Text = "Delete Selected Breakpoints";
		this.btnOK.UseVisualStyleBackColor = true;
		this.btnOK.Click += new EventHandler(this.btnOK_Click);
		// 
		// btnCancel
		// 
		this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.btnCancel.DialogResult = DialogResult.Cancel;
		this.btnCancel.Location = new Point(929, 479);
		this.btnCancel.Name = "btnCancel";
		this.btnCancel.Size = new Size(75, 24);
		this.btnCancel.TabIndex = 3;
		this.btnCancel.Text = "Cancel";
		this.btnCancel.UseVisualStyleBackColor = true;
		this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
		// 
		// btnSelectAll
		// 
		this.btnSelectAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		this.btnSelectAll.Location = new Point(9, 479);
		this.btnSelectAll.Name = "btnSelectAll";
		this.btnSelectAll.Size = new Size(71, 24);
		this.btnSelectAll.TabIndex = 4;
		this.btnSelectAll.Text = "Select all";
		this.btnSelectAll.UseVisualStyleBackColor = true;
		this.btnSelectAll.Click += new EventHandler(this.btnSelectAll_Click);
		// 
		// btnClearAll
		// 
		this.btnClearAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		this.btnClearAll.Location = new Point(82, 479);
		this.btnClearAll.Name = "btnClearAll";
		this.btnClearAll.Size = new Size(71, 24);
		this.btnClearAll.TabIndex = 5;
		this.btnClearAll.Text = "Clear all";
		this.btnClearAll.UseVisualStyleBackColor = true;
		this.btnClearAll.Click += new EventHandler(this.btnClearAll_Click);
		// 
		// btnSelectAllTaskBPs
		// 
		this.btnSelectAllTaskBPs.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		this.btnSelectAllTaskBPs.Location = new Point(186, 479);
		this.btnSelectAllTaskBPs.Name = "btnSelectAllTaskBPs";
		this.btnSelectAllTaskBPs.Size = new Size(177, 24);
		this.btnSelectAllTaskBPs.TabIndex = 6;
		this.btnSelectAllTaskBPs.Text = "Select all task type breakpoints";
		this.btnSelectAllTaskBPs.UseVisualStyleBackColor = true;
		this.btnSelectAllTaskBPs.Click += new EventHandler(this.btnSelectAllTaskBPs_Click);
		// 
		// btnSelectAllLogBPs
		// 
		this.btnSelectAllLogBPs.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		this.btnSelectAllLogBPs.Location = new Point(366, 479);
		this.btnSelectAllLogBPs.Name = "btnSelectAllLogBPs";
		this.btnSelectAllLogBPs.Size = new Size(177, 24);
		this.btnSelectAllLogBPs.TabIndex = 7;
		this.btnSelectAllLogBPs.Text = "Select all log type breakpoints";
		this.btnSelectAllLogBPs.UseVisualStyleBackColor = true;
		this.btnSelectAllLogBPs.Click += new EventHandler(this.btnSelectAllLogBPs_Click);
		// 
		// btnSelectAllExpressionBPs
		// 
		this.btnSelectAllExpressionBPs.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		this.btnSelectAllExpressionBPs.Location = new Point(546, 479);
		this.btnSelectAllExpressionBPs.Name = "btnSelectAllExpressionBPs";
		this.btnSelectAllExpressionBPs.Size = new Size(177, 24);
		this.btnSelectAllExpressionBPs.TabIndex = 8;
		this.btnSelectAllExpressionBPs.Text = "Select all expression breakpoints";
		this.btnSelectAllExpressionBPs.UseVisualStyleBackColor = true;
		this.btnSelectAllExpressionBPs.Click += new EventHandler(this.btnSelectAllExpressionBPs_Click);
		// 
		// frmShowAllBreakpoints
		// 
		this.AutoScaleDimensions = new SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.BackColor = Color.FromArgb(240, 240, 250);
		this.ClientSize = new Size(1012, 511);
		this.Controls.Add(this.gvBreakpoints);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.btnSelectAllExpressionBPs);
		this.Controls.Add(this.btnSelectAllLogBPs);
		this.Controls.Add(this.btnSelectAllTaskBPs);
		this.Controls.Add(this.btnClearAll);
		this.Controls.Add(this.btnSelectAll);
		this.Controls.Add(this.btnCancel);
		this.Controls.Add(this.btnOK);
		this.HeaderText = "All breakpoints";
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmShowAllBreakpoints";
		this.Padding = new Padding(10);
		this.Text = "All breakpoints";
		this.Load += new EventHandler(this.frmShowAllBreakpoints_Load);
		this.KeyDown += new KeyEventHandler(this.frmShowAllBreakpoints_KeyDown);
		this.Controls.SetChildIndex(this.btnOK, 0);
		this.Controls.SetChildIndex(this.btnCancel, 0);
		this.Controls.SetChildIndex(this.btnSelectAll, 0);
		this.Controls.SetChildIndex(this.btnClearAll, 0);
		this.Controls.SetChildIndex(this.btnSelectAllTaskBPs, 0);
		this.Controls.SetChildIndex(this.btnSelectAllLogBPs, 0);
		this.Controls.SetChildIndex(this.btnSelectAllExpressionBPs, 0);
		this.Controls.SetChildIndex(this.label1, 0);
		this.Controls.SetChildIndex(this.gvBreakpoints, 0);
		((ISupportInitialize)(this.gvBreakpoints)).EndInit();
		this.ResumeLayout(false);
	}
  }
}
