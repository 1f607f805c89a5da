using System.Windows.Forms;

namespace Utilities
{
    /// <summary>
    /// Lets the user choose where a log is read from: a file path, or a connection string for a
    /// table. LogSource is what the parser of that log format reads.
    /// </summary>
    public interface ILogSourceSelectionDialog
    {
        string LogSource { get; }
        DialogResult ShowDialog(IWin32Window owner);
    }
}
