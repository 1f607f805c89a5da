/*
 * Defines the fixed set of SSIS log events as name and description pairs, held in one static list
 * that any code can read or change; each entry shows as its name wherever it is turned into text.
 */
using System.Collections.Generic;

namespace SSISDesignerComponents
{
    /// <summary>
    /// One kind of record an SSIS log holds.
    /// </summary>
    public class EventInfo
    {
        public EventInfo(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; private set; }
        public string Description { get; private set; }

        /// <summary>
        /// List controls show items through ToString, so each event appears by its name alone.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The events a package or task can log, which task-event breakpoints choose from.
    /// </summary>
    public static class DtsEventsList
    {
        /// <summary>
        /// A public static field, so one list instance is shared by all its users, and an entry
        /// added or removed anywhere is seen everywhere.
        /// </summary>
        public static List<EventInfo> EventList = new List<EventInfo>
        {
            new EventInfo("PackageStart", "The package began to run."),
            new EventInfo("PackageEnd", "The package finished."),
            new EventInfo("OnPreValidate", "Validation is about to start."),
            new EventInfo("OnPostValidate", "Validation has finished."),
            new EventInfo("OnPreExecute", "The executable is about to run."),
            new EventInfo("OnPostExecute", "The executable has finished running."),
            new EventInfo("OnProgress", "The executable reported progress."),
            new EventInfo("OnInformation", "An informational message."),
            new EventInfo("OnWarning", "A warning was raised."),
            new EventInfo("OnError", "An error was raised."),
            new EventInfo("OnTaskFailed", "The task failed."),
            new EventInfo("OnExecStatusChanged", "The execution status changed."),
            new EventInfo("OnQueryCancel", "The executable asked whether to stop running."),
            new EventInfo("OnVariableValueChanged", "A variable's value changed."),
            new EventInfo("Diagnostic", "Diagnostic information.")
        };
    }
}
