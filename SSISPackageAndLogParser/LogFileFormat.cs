/*
 * Names the two file-based log formats, text and XML, with fixed numeric values.
 */
namespace SSISPackageAndLogParser
{
    public enum LogFileFormat
    {
        Text = 0,
        XML =1
    };
}
