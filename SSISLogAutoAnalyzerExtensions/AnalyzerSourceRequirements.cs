/*
 * Lists which inputs an analyzer needs: the log, the package, or both.
 */
namespace SSISLogAutoAnalyzerExtensions
{
    public enum AnalyzerSourceRequirements
    {
        LogOnly,
        PackageOnly,
        LogAndPackage
    }
}
