using System.Collections.Generic;
using CoreComponents;

namespace SSISDesignerComponents
{
    /// <summary>
    /// What the replay has shown of one task so far: its state and the records it has received.
    /// </summary>
    public class TaskRuntimeInfo
    {
        public TaskRuntimeInfo()
        {
            CurrentState = TaskStates.Initial;
            LogEntries = new List<LogFormat>();
        }

        public TaskStates CurrentState { get; set; }
        public List<LogFormat> LogEntries { get; set; }
    }
}
