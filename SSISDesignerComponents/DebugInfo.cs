/*
 * Holds the debugger's stepping state: the breakpoint list, the current record number, and the
 * task, event and durations for the current and previous events. The counters are set through the
 * properties. IsBreakPointHit then packs them into a named variable dictionary and tests every
 * breakpoint, in list order, against them. Task-event breakpoints are added, replaced and removed
 * per task through the task helpers. ClearAllCounters resets the stepping state but keeps the
 * breakpoints.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Drawing;

namespace SSISDesignerComponents {
    public class DebugInfo {
        /// <summary>
        /// Shared by all instances. BreakPointBrush is built from BreakPointColor at type
        /// initialization, so reassigning the color later does not change the brush.
        /// </summary>
        public static Color BreakPointColor = Color.DarkRed;
        public static Brush BreakPointBrush = new SolidBrush(BreakPointColor);
        private List<BreakPoint> _breakPoints;
        private int _currentRecordNo;
        /// <summary>
        /// Not created by the constructor, so Records is null until it is assigned.
        /// </summary>
        private List<CoreComponents.LogFormat> _records;
        private int _totalDurationTillPreviousEvent;
        private string _currentEvent;
        private string _previousEvent;
        private int _currentEventDuration;
        private int _previousEventDuration;
        private IDebugableComponent _previousTask;
        private IDebugableComponent _currentTask;


        public DebugInfo() {
            _totalDurationTillPreviousEvent = 0;
            _previousEventDuration =0;
            _currentEventDuration=0;
            _currentRecordNo=0;
            _previousTask = null;
            _currentTask = null;
            _breakPoints = new List<BreakPoint>();
        }
        public List<BreakPoint> BreakPoints { get { return _breakPoints; } set { _breakPoints = value; } }

        public int CurrentRecordNo { get { return _currentRecordNo; } set { _currentRecordNo = value; } }
        public List<CoreComponents.LogFormat> Records { get { return _records; } set { _records = value; } }
        public int TotalDurationTillPreviousEvent {
            get { return _totalDurationTillPreviousEvent; }
            set { _totalDurationTillPreviousEvent = value; }
        }
        public string CurrentEvent { get { return _currentEvent; } set { _currentEvent = value; } }
        public string PreviousEvent { get { return _previousEvent; } set { _previousEvent = value; } }
        public int CurrentEventDuration { get { return _currentEventDuration; } set { _currentEventDuration = value; } }
        public int PreviousEventDuration { get { return _previousEventDuration; } set { _previousEventDuration = value; } }
        public IDebugableComponent PreviousTask { get { return _previousTask; } set { _previousTask = value; } }
        public IDebugableComponent CurrentTask { get { return _currentTask; } set { _currentTask = value; } }

        public List<BreakPointTaskEvent> GetBreakpointsForTheTask(IDebugableComponent task) {
            // Task is compared by reference, so only breakpoints holding this exact component
            // object are returned. Checking the type first means the cast never yields null here.
            var q = from x in _breakPoints
                    where x.BreakPointType == BreakPointTypes.TaskEvent && (x as BreakPointTaskEvent).Task == task
                    select (x as BreakPointTaskEvent);
            return q.ToList();
        }

        public bool ISBreakpointSetForTheTask(IDebugableComponent task) {
            return _breakPoints.Exists(x => x.BreakPointType == BreakPointTypes.TaskEvent && (x as BreakPointTaskEvent).Task == task);
        }

        /// <summary>
        /// Replaces this task's event breakpoints with one per selected event. An empty selection
        /// removes them all, and repeated event names produce repeated breakpoints.
        /// </summary>
        internal void SetBreakpointsForTheTask(IDebugableComponent task, IEnumerable<string> selectedEvents) {
            _breakPoints.RemoveAll(x => x.BreakPointType == BreakPointTypes.TaskEvent && (x as BreakPointTaskEvent).Task == task);
            foreach (var e in selectedEvents) {
                _breakPoints.Add(new BreakPointTaskEvent(task, e));
            }
        }

        internal void ClearAllBreakpointsForTheTask(IDebugableComponent task) {
            _breakPoints.RemoveAll(x => x.BreakPointType == BreakPointTypes.TaskEvent && (x as BreakPointTaskEvent).Task == task);
        }

        /// <summary>
        /// Returns the first breakpoint in list order that matches, or null when none does.
        /// CurrentTask must be set, because its name and ID are read unconditionally. A missing
        /// previous task is exposed as empty strings.
        /// </summary>
        internal BreakPoint IsBreakPointHit() {
            // Rebuilt on every call so expression breakpoints see the current values. The keys are
            // the names an expression's variables are looked up by.
            Dictionary<string, object> variables = new Dictionary<string,object>();
            variables.Add("TotalDurationTillPreviousEvent", _totalDurationTillPreviousEvent);
            variables.Add("CurrentEventDuration", _currentEventDuration);
            variables.Add("PreviousEventDuration", _previousEventDuration);
            variables.Add("CurrentRecordNo", _currentRecordNo);
            variables.Add("CurrentTaskName", _currentTask.ObjName);
            variables.Add("CurrentTaskID", _currentTask.ID);
            if (_previousTask != null) {
                variables.Add("PreviousTaskName", _previousTask.ObjName);
                variables.Add("PreviousTaskID", _previousTask.ID);
            }
            else{
                variables.Add("PreviousTaskName", "");
                variables.Add("PreviousTaskID", "");
            }
            variables.Add("CurrentEvent", _currentEvent);
            variables.Add("PreviousEvent", _previousEvent);

            foreach (var bp in _breakPoints) {
                // Example: with a log-record breakpoint at 3 listed before an expression
                // breakpoint, CurrentRecordNo 3 returns the log-record breakpoint and the
                // expression is never evaluated.
                if (bp.BreakPointType == BreakPointTypes.LogRecordNo && ((bp as BreakPointLogRecord).IsBreakpointHit(_currentRecordNo))) {
                    return bp;
                } else
                    if (bp.BreakPointType == BreakPointTypes.TaskEvent && (_currentTask !=null) && ((bp as BreakPointTaskEvent).IsBreakpointHit(_currentTask.ID, _currentEvent))) {
                        return bp;
                    } else
                        if (bp.BreakPointType == BreakPointTypes.Expression && (bp as BreakPointExpression).IsBreakpointHit(variables)) {

                            return bp;
                        }
            }
            return null;
        }

        internal void ClearAllCounters() {
            // Breakpoints and Records are left untouched, and the events become empty strings
            // rather than null.
            _currentEvent = "";
            _currentEventDuration = 0;
            _currentRecordNo = 0;
            _currentTask = null;
            _previousEvent = "";
            _previousEventDuration = 0;
            _previousTask = null;
            _totalDurationTillPreviousEvent = 0;   
        }
    }
}
