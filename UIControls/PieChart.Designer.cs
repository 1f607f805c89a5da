namespace UIControls
{
  partial class PieChart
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
          this.SuspendLayout();
          // 
          // PieChart
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Name = "PieChart";
          this.Size = new System.Drawing.Size(636, 389);
          this.Load += new System.EventHandler(this.PieChart_Load);
          this.DoubleClick += new System.EventHandler(this.PieChart_DoubleClick);
          this.ResumeLayout(false);
      }

      #endregion
  }
}
