/*
 * Edits the per-event breakpoints of one task. Task and LogDebugInfo must be set before the form
 * loads. Load lists every event from DtsEventsList, ticked when the task already has a breakpoint
 * with that event name, and OK hands all ticked event names to SetBreakpointsForTheTask. Cancel
 * and Escape close without calling it.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace SSISDesignerComponents
{
    /// <summary>
    /// Lets the user tick the events of a task that the replay stops at.
    /// </summary>
    public class frmEditTaskBreakpoints : UIControls.frmLightWindow
    {
        private CheckedListBox lstEvents;
        private Button btnOK;
        private Button btnCancel;

        public frmEditTaskBreakpoints()
        {
            InitializeComponent();
        }

        public DebugInfo LogDebugInfo { get; set; }
        public IDebugableComponent Task { get; set; }

        private void frmEditTaskBreakpoints_Load(object sender, EventArgs e)
        {
            HeaderText = "Breakpoints for '" + Task.ObjName + "'";
            // Existing breakpoints are matched to list entries by event name only.
            var events = LogDebugInfo.GetBreakpointsForTheTask(Task).Select(x => x.EventName).ToList();
            foreach (EventInfo info in DtsEventsList.EventList)
            {
                lstEvents.Items.Add(info, events.Contains(info.Name));
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            LogDebugInfo.SetBreakpointsForTheTask(Task, lstEvents.CheckedItems.Cast<EventInfo>().Select(x => x.Name));
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void frmEditTaskBreakpoints_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // The key is marked handled, and Escape then behaves exactly like Cancel.
                e.Handled = true;
                btnCancel_Click(sender, e);
            }
        }

        private void InitializeComponent()
        {
            this.lstEvents = new CheckedListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lstEvents
            // 
            this.lstEvents.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstEvents.CheckOnClick = true;
            this.lstEvents.Location = new System.Drawing.Point(8, 42);
            this.lstEvents.Name = "lstEvents";
            this.lstEvents.Size = new System.Drawing.Size(304, 274);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new System.Drawing.Point(156, 328);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Location = new System.Drawing.Point(237, 328);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // frmEditTaskBreakpoints
            // 
            this.ClientSize = new System.Drawing.Size(320, 360);
            this.Controls.Add(this.lstEvents);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "frmEditTaskBreakpoints";
            this.Text = "Task breakpoints";
            this.Load += new EventHandler(this.frmEditTaskBreakpoints_Load);
            this.KeyDown += new KeyEventHandler(this.frmEditTaskBreakpoints_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
