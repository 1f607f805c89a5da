namespace UIControls
{
  partial class CheckedComboBox
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.txtValue = new System.Windows.Forms.TextBox();
      this.lstItems = new System.Windows.Forms.CheckedListBox();
      this.btnExpand = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // txtValue
      // 
      this.txtValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.txtValue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
      this.txtValue.Cursor = System.Windows.Forms.Cursors.Arrow;
      this.txtValue.Location = new System.Drawing.Point(0, 0);
      this.txtValue.Name = "txtValue";
      this.txtValue.ReadOnly = true;
      this.txtValue.Size = new System.Drawing.Size(180, 20);
      this.txtValue.TabIndex = 0;
      this.txtValue.DoubleClick += new System.EventHandler(this.txtValue_DoubleClick);
      // 
      // lstItems
      // 
      this.lstItems.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.lstItems.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lstItems.CheckOnClick = true;
      this.lstItems.FormattingEnabled = true;
      this.lstItems.Location = new System.Drawing.Point(0, 20);
      this.lstItems.Name = "lstItems";
      this.lstItems.Size = new System.Drawing.Size(198, 92);
      this.lstItems.TabIndex = 1;
      this.lstItems.Visible = false;
      // 
      // btnExpand
      // 
      this.btnExpand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnExpand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnExpand.Font = new System.Drawing.Font("Times New Roman", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnExpand.Location = new System.Drawing.Point(180, 0);
      this.btnExpand.Margin = new System.Windows.Forms.Padding(0);
      this.btnExpand.Name = "btnExpand";
      this.btnExpand.Size = new System.Drawing.Size(18, 20);
      this.btnExpand.TabIndex = 2;
      this.btnExpand.Text = "▼";
      this.btnExpand.UseVisualStyleBackColor = true;
      this.btnExpand.Click += new System.EventHandler(this.btnExpand_Click);
      // 
      // CheckedComboBox
      // 
      this.Controls.Add(this.btnExpand);
      this.Controls.Add(this.lstItems);
      this.Controls.Add(this.txtValue);
      this.Name = "CheckedComboBox";
      this.Size = new System.Drawing.Size(198, 113);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.TextBox txtValue;
    private System.Windows.Forms.CheckedListBox lstItems;
    private System.Windows.Forms.Button btnExpand;
  }
}
