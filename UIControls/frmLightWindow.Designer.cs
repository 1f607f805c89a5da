namespace UIControls
{
  partial class frmLightWindow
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

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLightWindow));
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.picClose = new System.Windows.Forms.PictureBox();
      this.pnlHeader = new UIControls.GradientPanel();
      this.lblHeader = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
      this.pnlHeader.SuspendLayout();
      this.SuspendLayout();
      // 
      // picClose
      // 
      this.picClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.picClose.BackColor = System.Drawing.Color.Transparent;
      this.picClose.Cursor = System.Windows.Forms.Cursors.Hand;
      this.picClose.Image = global::UIControls.Properties.Resources.Close;
      this.picClose.Location = new System.Drawing.Point(845, 6);
      this.picClose.Name = "picClose";
      this.picClose.Size = new System.Drawing.Size(16, 16);
      this.picClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.picClose.TabIndex = 30;
      this.picClose.TabStop = false;
      this.toolTip1.SetToolTip(this.picClose, "Close (ESC)");
      this.picClose.Click += new System.EventHandler(this.picClose_Click);
      // 
      // pnlHeader
      // 
      this.pnlHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.pnlHeader.BackColor = System.Drawing.Color.Transparent;
      this.pnlHeader.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlHeader.BackgroundImage")));
      this.pnlHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.pnlHeader.Controls.Add(this.picClose);
      this.pnlHeader.Controls.Add(this.lblHeader);
      this.pnlHeader.Cursor = System.Windows.Forms.Cursors.SizeAll;
      this.pnlHeader.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
      this.pnlHeader.Location = new System.Drawing.Point(7, 4);
      this.pnlHeader.Name = "pnlHeader";
      this.pnlHeader.Size = new System.Drawing.Size(865, 32);
      this.pnlHeader.StartColor = System.Drawing.Color.LightSteelBlue;
      this.pnlHeader.TabIndex = 1;
      this.pnlHeader.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlHeader_MouseMove);
      this.pnlHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlHeader_MouseDown);
      this.pnlHeader.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlHeader_MouseUp);
      // 
      // lblHeader
      // 
      this.lblHeader.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblHeader.Cursor = System.Windows.Forms.Cursors.SizeAll;
      this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblHeader.Location = new System.Drawing.Point(5, 4);
      this.lblHeader.Name = "lblHeader";
      this.lblHeader.Size = new System.Drawing.Size(836, 23);
      this.lblHeader.TabIndex = 0;
      this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.lblHeader.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblHeader_MouseMove);
      this.lblHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblHeader_MouseDown);
      this.lblHeader.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lblHeader_MouseUp);
      // 
      // frmLightWindow
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.LightSteelBlue;
      this.ClientSize = new System.Drawing.Size(880, 371);
      this.Controls.Add(this.pnlHeader);
      this.DoubleBuffered = true;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.Name = "frmLightWindow";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "frmEventsViewer";
      this.Load += new System.EventHandler(this.frmLightWindow_Load);
      this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.frmLightWindow_MouseUp);
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmLightWindow_MouseDown);
      this.Resize += new System.EventHandler(this.frmLightWindow_Resize);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmLightWindow_MouseMove);
      ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
      this.pnlHeader.ResumeLayout(false);
      this.pnlHeader.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    private GradientPanel pnlHeader;
    private System.Windows.Forms.Label lblHeader;
    private System.Windows.Forms.PictureBox picClose;
    private System.Windows.Forms.ToolTip toolTip1;
  }
}
