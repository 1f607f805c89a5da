/*
 * Finds a task or precedence constraint in a PackageAndLogCollections by case-sensitive exact ID.
 * Each lookup returns the first match, or null when none matches.
 */
namespace SSISLogAutoAnalyzerExtensions
{
    using System.Linq;
    using CoreComponents;

    public static class Utilities
    {
        public static TaskWrapper GetTaskHavingID(PackageAndLogCollections collection, string id)
        {
            return collection.Tasks.Where(x => x.TaskID == id).FirstOrDefault();
        }

        public static PrecedenceConstraintWrapper GetPrecedenceConstraintHavingID(PackageAndLogCollections collection, string id)
        {
            return collection.PrecedenceConstraints.Where(x => x.ID == id).FirstOrDefault();
        }
    }
}
