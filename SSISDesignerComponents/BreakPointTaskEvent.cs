/*
 * Breakpoint that fires when a given task raises an event with a given name.
 */
using System.Threading.Tasks;

namespace SSISDesignerComponents {
    public class BreakPointTaskEvent : BreakPoint {

        public BreakPointTaskEvent() : base() {
            BreakPointType = BreakPointTypes.TaskEvent;
        }

        public BreakPointTaskEvent(IDebugableComponent task, string eventName) : this() {
            Task = task;
            EventName = eventName;
        }

        public IDebugableComponent Task { get; set; }
        public string EventName { get; set; }

        internal override string GetCriterionDisplayString() {
            // Requires Task to be set, because the display reads its ObjName.
            return "Task: '" + Task.ObjName + "',   Event: '" + EventName + "'";
        }

        public bool IsBreakpointHit(string taskID, string eventName) {
            // Tasks are matched by ID rather than by reference, and event names by exact,
            // case-sensitive string comparison.
            return Task.ID == taskID && EventName == eventName;
        }

    }
}
