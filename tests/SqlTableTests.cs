/*
 * Checks that logs read from a SQL table match the text log field for field, and that a missing
 * table is reported. Because xUnit creates the class for each test and disposes it afterwards,
 * each test gets its own server process. That process is tds_server.py, run with python3 on a free
 * loopback port, and psql fills the sysssislog table from a CSV file before the test runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CoreComponents;
using SSISPackageAndLogParser;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The SQL table log source through the SQL Server stand-in (stubs/SqlServer), started on a free
    /// port over the PostgreSQL database of the PG environment variables, whose sysssislog table is
    /// filled with the test run's records.
    /// </summary>
    public class SqlTableTests : IDisposable
    {
        private readonly Process _server;
        private readonly string _connectionString;

        public SqlTableTests()
        {
            // Port 0 makes the OS choose a free port; the listener is stopped so the server can
            // bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqlServer");
            _server = Start("/usr/bin/python3", "\"" + Path.Combine(folder, "tds_server.py") + "\" --port " + port);
            // Reading one line blocks until the server writes to its output, so no connection is
            // tried before that.
            _server.StandardOutput.ReadLine();
            _connectionString = "Data Source=127.0.0.1," + port + ";Initial Catalog=logs;User ID=test;Password=test";

            // psql drops the table, recreates it from sysssislog.sql, then bulk-loads the CSV,
            // skipping its header; ON_ERROR_STOP=1 makes psql exit non-zero at the first failing
            // command, and the assertion then shows its error output.
            Process psql = Start("psql", "-q -v ON_ERROR_STOP=1 -c \"drop table if exists sysssislog\" -f \"" + Path.Combine(folder, "sysssislog.sql") + "\"" +
                " -c \"\\copy sysssislog(event,computer,operator,source,sourceid,executionid,starttime,endtime,datacode,databytes,message) from '" +
                TestData.File("LoadSales.sysssislog.csv") + "' csv header\"");
            psql.WaitForExit();
            Assert.True(psql.ExitCode == 0, psql.StandardError.ReadToEnd());
        }

        private static Process Start(string program, string arguments)
        {
            return Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        }

        public void Dispose()
        {
            // The server doesn't stop on its own, so it is killed before its handle is released.
            _server.Kill();
            _server.Dispose();
        }

        [Fact]
        public void TableLogMatchesTheTextLog()
        {
            var text = TestData.Parse(TextLogParser.Name, "LoadSales.log.txt").LogRecords;
            // Appending ";Table=sysssislog" names the table loaded in the constructor.
            var table = new ParseManager().Parse(TestData.File("LoadSales.dtsx"), _connectionString + ";Table=sysssislog", SqlTableLogParser.Name, null, "DMY", false).LogRecords;

            // Each record becomes one "|"-joined string, so one sequence comparison checks every
            // field, durations included.
            Func<LogFormat, string> fields = x => string.Join("|", x.Order, x.Event, x.Computer, x.Operator, x.Source, x.SourceId, x.SourceType, x.ExecutionId,
                x.StartTime, x.EndTime, x.DataCode, x.DataBytes, x.Message, x.DurationLogRecord, x.DurationTaskEvent);
            Assert.Equal(42, table.Count);
            Assert.Equal(text.Select(fields), table.Select(fields));
        }

        [Fact]
        public void MissingTableIsReported()
        {
            var ex = Assert.Throws<Exception>(() => new SqlTableLogParser().Parse(_connectionString + ";Table=nosuchtable", null, null, "DMY", true));
            Assert.Equal("Unknown error while valdating connection-string: Table 'nosuchtable' does not exist in the database.", ex.Message);
        }
    }
}
