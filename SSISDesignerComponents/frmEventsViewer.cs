/*
 * Shows log records in a read-only grid that closes on Escape; DataSource passes straight through
 * to the grid.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CoreComponents;

namespace SSISDesignerComponents
{
    /// <summary>
    /// Lists log records, one row each.
    /// </summary>
    public class frmEventsViewer : UIControls.frmLightWindow
    {
        private DataGridView gvEvents;

        public frmEventsViewer()
        {
            InitializeComponent();
        }

        public List<LogFormat> DataSource
        {
            // Returns null when the grid is bound to anything other than a List of LogFormat.
            get { return gvEvents.DataSource as List<LogFormat>; }
            set { gvEvents.DataSource = value; }
        }

        private void frmEventsViewer_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                this.Close();
            }
        }

        private void InitializeComponent()
        {
            this.gvEvents = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.gvEvents)).BeginInit();
            this.SuspendLayout();
            // 
            // gvEvents
            // 
            this.gvEvents.AllowUserToAddRows = false;
            this.gvEvents.AllowUserToDeleteRows = false;
            this.gvEvents.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gvEvents.Location = new System.Drawing.Point(8, 42);
            this.gvEvents.Name = "gvEvents";
            this.gvEvents.ReadOnly = true;
            this.gvEvents.RowHeadersVisible = false;
            this.gvEvents.Size = new System.Drawing.Size(864, 321);
            // 
            // frmEventsViewer
            // 
            this.Controls.Add(this.gvEvents);
            this.Name = "frmEventsViewer";
            this.Text = "Events";
            this.KeyDown += new KeyEventHandler(this.frmEventsViewer_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.gvEvents)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
