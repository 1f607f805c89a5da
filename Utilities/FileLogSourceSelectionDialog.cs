/*
 * Wraps an OpenFileDialog behind ILogSourceSelectionDialog. Filter is passed straight to it, and
 * after ShowDialog the chosen path is read back as LogSource, which stays empty until a file has
 * been picked.
 */
using System.Windows.Forms;

namespace Utilities
{
    /// <summary>
    /// Picks a log file with the open-file dialog.
    /// </summary>
    public class FileLogSourceSelectionDialog : ILogSourceSelectionDialog
    {
        private OpenFileDialog _dialog = new OpenFileDialog();

        public string Filter
        {
            set { _dialog.Filter = value; }
        }

        public string LogSource
        {
            get { return _dialog.FileName; }
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            return _dialog.ShowDialog(owner);
        }
    }
}
