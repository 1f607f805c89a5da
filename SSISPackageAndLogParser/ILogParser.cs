/*
 * Contract for log readers that turn a log source into LogFormat records, using the package's task
 * hosts and connections.
 */
using System.Collections.Generic;
using CoreComponents;
using Microsoft.SqlServer.Dts.Runtime;


namespace SSISPackageAndLogParser
{
    public interface ILogParser
    {
        List<LogFormat> Parse(string logFilePath, List<EventsProvider> taskHosts, List<ConnectionManager> connections, 
             string dateTimeFormat, bool parseLogOnly);
    }
}
