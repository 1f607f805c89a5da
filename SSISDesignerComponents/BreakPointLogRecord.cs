/*
 * Breakpoint that fires when the current record number equals a stored zero-based record number.
 */
namespace SSISDesignerComponents {
    public class BreakPointLogRecord : BreakPoint {

        public BreakPointLogRecord() : base() {
            BreakPointType = BreakPointTypes.LogRecordNo;
        }

        public BreakPointLogRecord(int recordNo) : this() {
            RecordNo = recordNo;
        }

        public int RecordNo { get; set; }

        internal override string GetCriterionDisplayString() {
            // RecordNo is zero-based but the display is one-based, so RecordNo 4 shows as "Record
            // no: 5".
            return "Record no: " + (RecordNo + 1);
        }

        public bool IsBreakpointHit(int recordNo) {
            return RecordNo == recordNo;
        }
    }
}
