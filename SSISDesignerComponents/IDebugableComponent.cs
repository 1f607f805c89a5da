/*
 * Members a designer element exposes so the debugger can identify it and track its runtime info
 * and breakpoint flag.
 */
namespace SSISDesignerComponents {
    public interface IDebugableComponent{
        TaskRuntimeInfo RuntimeInfo { get; set; }
        object AssociatedObject { get; }
        string ID { get; }
        string ObjName { get; }
        bool IsSelected { get; }
        bool IsBreakpointSet { get; set; }
    }
}
