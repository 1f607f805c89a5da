/*
 * Callback signature for progress updates, carrying two message strings.
 */
namespace SSISPackageAndLogParser
{
    public delegate void ProgressEventHandler(string message1, string message2);
}
