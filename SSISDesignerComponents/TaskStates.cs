/*
 * Lifecycle states a task moves through while it is validated and run.
 */
using CoreComponents;

namespace SSISDesignerComponents {
    public enum TaskStates {
        Initial,
        Validating,
        Executing,
        Failed,
        Success
    }
}
