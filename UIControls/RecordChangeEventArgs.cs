/*
 * Pairs a frmRowDetails form with a record number.
 */
namespace UIControls
{
    public class RecordChangeEventArgs
    {
        public frmRowDetails Form { get; set; }
        public int RecordNo { get; set; }
    }
}
