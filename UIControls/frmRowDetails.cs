/*
 * Shows one DataRow as a read-only grid of field name and value pairs, and leaves moving between
 * rows to its owner. RecordNo changes only in ShowRecord, so after Previous or Next the form keeps
 * showing the old row until the owner answers. No bounds are checked here, so the owner must
 * ignore numbers below zero or past the last row.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace UIControls
{
    public delegate void RecordChangeEventHandler(RecordChangeEventArgs e);

    /// <summary>
    /// Shows the fields of one record. Previous and Next raise RecordChange with the wanted record
    /// number; the owner answers by calling ShowRecord.
    /// </summary>
    public class frmRowDetails : frmLightWindow
    {
        private DataGridView gvFields;
        private DataGridViewTextBoxColumn colField;
        private DataGridViewTextBoxColumn colValue;
        private Button btnPrevious;
        private Button btnNext;

        public event RecordChangeEventHandler RecordChange;

        public int RecordNo { get; private set; }

        public frmRowDetails()
        {
            InitializeComponent();
        }

        public void ShowRecord(int recordNo, DataRow row)
        {
            RecordNo = recordNo;
            // RecordNo is zero-based and the header counts from one, so record 0 shows as "Record
            // 1".
            HeaderText = "Record " + (recordNo + 1);
            gvFields.Rows.Clear();
            foreach (DataColumn column in row.Table.Columns)
            {
                // Convert.ToString turns DBNull into an empty string, so null fields show as blank
                // values.
                gvFields.Rows.Add(column.ColumnName, Convert.ToString(row[column]));
            }
        }

        private void OnRecordChange(int recordNo)
        {
            if (RecordChange != null)
                RecordChange(new RecordChangeEventArgs { Form = this, RecordNo = recordNo });
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            OnRecordChange(RecordNo - 1);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            OnRecordChange(RecordNo + 1);
        }

        private void frmRowDetails_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                this.Close();
            }
        }

        private void InitializeComponent()
        {
            this.gvFields = new DataGridView();
            this.colField = new DataGridViewTextBoxColumn();
            this.colValue = new DataGridViewTextBoxColumn();
            this.btnPrevious = new Button();
            this.btnNext = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.gvFields)).BeginInit();
            this.SuspendLayout();
            // 
            // gvFields
            // 
            this.gvFields.AllowUserToAddRows = false;
            this.gvFields.AllowUserToDeleteRows = false;
            this.gvFields.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gvFields.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.gvFields.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.gvFields.Columns.AddRange(new DataGridViewColumn[] { this.colField, this.colValue });
            this.gvFields.Location = new System.Drawing.Point(8, 42);
            this.gvFields.Name = "gvFields";
            this.gvFields.ReadOnly = true;
            this.gvFields.RowHeadersVisible = false;
            this.gvFields.Size = new System.Drawing.Size(564, 290);
            // 
            // colField
            // 
            this.colField.FillWeight = 30F;
            this.colField.HeaderText = "Field";
            this.colField.Name = "colField";
            // 
            // colValue
            // 
            this.colValue.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            this.colValue.HeaderText = "Value";
            this.colValue.Name = "colValue";
            // 
            // btnPrevious
            // 
            this.btnPrevious.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnPrevious.Location = new System.Drawing.Point(416, 340);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new System.Drawing.Size(75, 23);
            this.btnPrevious.Text = "< Previous";
            this.btnPrevious.Click += new EventHandler(this.btnPrevious_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnNext.Location = new System.Drawing.Point(497, 340);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.Text = "Next >";
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            // 
            // frmRowDetails
            // 
            this.ClientSize = new System.Drawing.Size(580, 371);
            this.Controls.Add(this.gvFields);
            this.Controls.Add(this.btnPrevious);
            this.Controls.Add(this.btnNext);
            this.HeaderText = "Record details";
            this.Name = "frmRowDetails";
            this.Text = "Record details";
            this.KeyDown += new KeyEventHandler(this.frmRowDetails_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.gvFields)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
