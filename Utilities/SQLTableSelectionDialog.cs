/*
 * A fixed dialog with a connection-string box and a table box, prefilled for a local server and
 * the sysssislog table. OK and Cancel close it through their DialogResult values.
 */
using System.Windows.Forms;

namespace Utilities
{
    /// <summary>
    /// Asks for a SQL Server connection string and the log table; LogSource is the connection
    /// string with a Table key added, e.g. "Server=.;Database=Logs;Table=sysssislog".
    /// </summary>
    public class SQLTableSelectionDialog : Form, ILogSourceSelectionDialog
    {
        private Label lblConnectionString;
        private TextBox txtConnectionString;
        private Label lblTable;
        private TextBox txtTable;
        private Button btnOK;
        private Button btnCancel;

        public SQLTableSelectionDialog()
        {
            InitializeComponent();
        }

        public string LogSource
        {
            // Trailing semicolons are trimmed before ";Table=" is added, so the input
            // "Server=.;Database=Logs;" with " sysssislog " gives
            // "Server=.;Database=Logs;Table=sysssislog" and no doubled separator.
            get { return txtConnectionString.Text.Trim().TrimEnd(';') + ";Table=" + txtTable.Text.Trim(); }
        }

        private void InitializeComponent()
        {
            this.lblConnectionString = new Label();
            this.txtConnectionString = new TextBox();
            this.lblTable = new Label();
            this.txtTable = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblConnectionString
            // 
            this.lblConnectionString.AutoSize = true;
            this.lblConnectionString.Location = new System.Drawing.Point(12, 15);
            this.lblConnectionString.Text = "Connection string:";
            // 
            // txtConnectionString
            // 
            this.txtConnectionString.Location = new System.Drawing.Point(120, 12);
            this.txtConnectionString.Size = new System.Drawing.Size(350, 20);
            this.txtConnectionString.Text = "Data Source=localhost;Initial Catalog=master;Integrated Security=SSPI";
            // 
            // lblTable
            // 
            this.lblTable.AutoSize = true;
            this.lblTable.Location = new System.Drawing.Point(12, 41);
            this.lblTable.Text = "Log table:";
            // 
            // txtTable
            // 
            this.txtTable.Location = new System.Drawing.Point(120, 38);
            this.txtTable.Size = new System.Drawing.Size(200, 20);
            this.txtTable.Text = "sysssislog";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(314, 70);
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(395, 70);
            this.btnCancel.Text = "Cancel";
            // 
            // SQLTableSelectionDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(482, 105);
            this.Controls.Add(this.lblConnectionString);
            this.Controls.Add(this.txtConnectionString);
            this.Controls.Add(this.lblTable);
            this.Controls.Add(this.txtTable);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "SQL Server log table";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
