/*
 * Lists four analyzer categories: performance, memory, failure and errors.
 */
namespace SSISLogAutoAnalyzerExtensions
{
    public enum AnalyzerCategories
    {
        Performance,
        Memory,
        Failure,
        Errors
    }
}
