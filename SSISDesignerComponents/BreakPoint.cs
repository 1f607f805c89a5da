/*
 * Defines the three breakpoint kinds and the abstract base type that every breakpoint derives
 * from.
 */
namespace SSISDesignerComponents {
    public enum BreakPointTypes {
        LogRecordNo,
        TaskEvent,
        Expression
    }
    public abstract class BreakPoint
    {
    public BreakPointTypes BreakPointType { get; set; }
        
    internal abstract string GetCriterionDisplayString();
     
    }
}
