/*
 * Runs the LoadSales package and its logs through ParseManager, and through the log parsers called
 * directly, then checks the parsed result. The checks cover the task tree and its designer layout,
 * task properties, precedence constraints, and log records with their orders and durations. The
 * text and XML logs of the same run share AssertDurations, so both parsers must give the same
 * durations. The tests also cover a package with its layout stripped, log-only parsing, day/month
 * order, line-numbered text errors and connection-string checks of the SQL table parser. Temporary
 * files are deleted in finally blocks, so a failed assertion still removes them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using CoreComponents;
using SSISPackageAndLogParser;
using Xunit;

namespace Tests
{
    public class ParserTests
    {
        [Fact]
        public void PackageWithTextLog()
        {
            var progress = new System.Collections.Generic.List<string>();
            var manager = new ParseManager();
            // Only the first argument of each progress report is kept, so the test can check the
            // last message reported.
            manager.Progress += (m1, m2) => progress.Add(m1);
            // The arguments are package path, log path, parser name, null, date order "DMY" and
            // false for log-only; TestData.Parse passes its logOnly flag in this last position.
            var c = manager.Parse(TestData.File("LoadSales.dtsx"), TestData.File("LoadSales.log.txt"), TextLogParser.Name, null, "DMY", false);

            Assert.Equal("Parsing log file - 100%", progress.Last());
            Assert.Equal(TestData.PackageID, c.Package.ID);
            Assert.Equal(new Point(1000, 500), c.PackageBounds);
            Assert.Equal(new Size(19000, 13500), c.PackageSize);
            Assert.Equal(2, c.ConnectionManagers.Count);

            // Containers come before their contents, depth first.
            Assert.Equal(new[] { "Truncate Staging", "Load Customers", "Archive Old Rows", "Prepare Files", "Check Folder", "Copy Files", "Foreach File" },
                c.Tasks.Select(x => x.TaskName));
            // Index 3 is "Prepare Files", the container; its two children follow it at 4 and 5, as
            // the depth-first order above requires.
            var sequence = c.Tasks[3];
            Assert.True(sequence.IsContainer);
            Assert.Equal(new[] { TestData.CheckFolder, TestData.CopyFiles }, sequence.ContainedTaskIDs);
            Assert.Equal(new Point(2000, 6000), sequence.LayoutInfo.Location);
            Assert.Equal(new Size(7000, 1100), sequence.LayoutInfo.CaptionSize);
            Assert.Equal(new Size(7000, 5600), sequence.LayoutInfo.RealSize);
            Assert.False(sequence.LayoutInfo.Collapsed);
            // Index 6 is "Foreach File", the one container asserted to be collapsed.
            Assert.True(c.Tasks[6].LayoutInfo.Collapsed);
            Assert.Equal(new Size(3600, 1100), c.Tasks[0].LayoutInfo.CaptionSize);
            // Index 2 is "Archive Old Rows", the task expected to be disabled.
            Assert.False(c.Tasks[2].IsEnabled);

            var sqlTask = c.Tasks[0].Properties;
            // LocaleID comes back as a culture name followed by its number in parentheses, not as
            // the bare number.
            Assert.Equal("en-US (1033)", sqlTask.Single(x => x.Name == "LocaleID").Value);
            Assert.Equal("Serializable", sqlTask.Single(x => x.Name == "IsolationLevel").Value);
            Assert.Equal("DirectInput", sqlTask.Single(x => x.Name == "SqlStatementSourceType").Value);
            Assert.Equal("Supported", sqlTask.Single(x => x.Name == "TransactionOption").Value);

            // The constraint inside the container is gathered during the walk, before the package's own.
            var pcs = c.PrecedenceConstraints;
            // The first constraint is at layer 1 because it lies inside the container; the four at
            // package level are at layer 0.
            Assert.Equal(new[] { 1, 0, 0, 0, 0 }, pcs.Select(x => x.Layer));
            Assert.Equal(sequence.ContainedPCIDs.Single(), pcs[0].ID);
            Assert.Equal(new[] { "Success", "Success", "Failure", "Completion", "Success" }, pcs.Select(x => x.Value.ToString()));
            // Only pcs[4] uses an expression; pcs[1] is evaluated on the constraint value alone.
            Assert.Equal(PrecedenceConstraintEvalType.Expression, pcs[4].EvalType);
            Assert.Equal("@[User::FileCount] > 0", pcs[4].Expression);
            Assert.Equal(PrecedenceConstraintEvalType.Constraint, pcs[1].EvalType);
            // The line of pcs[4] is kept as three points that share one Y value.
            Assert.Equal(new[] { new Point(9000, 6550), new Point(10000, 6550), new Point(11000, 6550) }, pcs[4].LayoutInfo.Points);
            // PrecedenceExecutable is shown as the task's name, not its ID.
            Assert.Equal("Load Customers", pcs[2].Properties.Single(x => x.Name == "PrecedenceExecutable").Value);

            var records = c.LogRecords;
            Assert.Equal(42, records.Count);
            // Text log orders run from 1 to 42, while the XML log's run from 0 (see
            // PackageWithXmlLog).
            Assert.Equal(Enumerable.Range(1, 42), records.Select(x => x.Order));
            AssertDurations(records);
            // With the package present, the OnWarning record is classed as coming from a
            // connection manager; in LogOnly every record is classed as Task.
            Assert.Equal(LogSourceType.ConnectionManager, records.Single(x => x.Event == "OnWarning").SourceType);
            // The third record's start time is read in day-month-year order, as "DMY" asks.
            Assert.Equal(new DateTime(2026, 11, 3, 10, 0, 1), records[2].StartTime);
        }

        /// <summary>
        /// DurationLogRecord is the gap to the next record; DurationTaskEvent the gap since the same
        /// source's previous event, restarting at OnPreExecute and after OnPostExecute.
        /// </summary>
        private static void AssertDurations(System.Collections.Generic.List<LogFormat> records)
        {
            // DurationLogRecord is in seconds: the third record ends one second before the next
            // one starts.
            Assert.Equal(1, records[2].DurationLogRecord);
            Assert.Equal(3, records[18].DurationLogRecord);
            // The last record has no next record, so its gap is 0.
            Assert.Equal(0, records.Last().DurationLogRecord);
            // Only records whose SourceId matches the task are taken, so a record from another
            // source in between doesn't break the sequence.
            Assert.Equal(new[] { 0, 1, 0, 0, 1, 3, 3 }, records.Where(x => x.SourceId == TestData.TruncateStaging).Select(x => x.DurationTaskEvent));
            Assert.Equal(new[] { 0, 0, 0, 3, 3 }, records.Where(x => x.SourceId == TestData.CopyFiles).Select(x => x.DurationTaskEvent));
        }

        [Fact]
        public void PackageWithoutDesignerLayout()
        {
            string path = Path.GetTempFileName();
            // The non-greedy pattern with Singleline, where . also matches newlines, removes every
            // PackageVariable element, even one spread over several lines; the test then expects
            // no task to have LayoutInfo.
            File.WriteAllText(path, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(TestData.File("LoadSales.dtsx")), "<DTS:PackageVariable>.*?</DTS:PackageVariable>", "", System.Text.RegularExpressions.RegexOptions.Singleline));
            try
            {
                var c = new ParseManager().Parse(path, TestData.File("LoadSales.log.txt"), TextLogParser.Name, null, "DMY", false);

                Assert.Equal(7, c.Tasks.Count);
                // Without layout data, LayoutInfo is null rather than empty, but the tasks and log
                // records are still parsed.
                Assert.All(c.Tasks, x => Assert.Null(x.LayoutInfo));
                Assert.Equal(42, c.LogRecords.Count);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void PackageWithXmlLog()
        {
            // The shared helper passes the package and the default "DMY" order.
            var c = TestData.Parse(XMLLogParser.Name, "LoadSales.log.xml");

            Assert.Equal(7, c.Tasks.Count);
            Assert.Equal(5, c.PrecedenceConstraints.Count);
            Assert.Equal(42, c.LogRecords.Count);
            Assert.Equal(Enumerable.Range(0, 42), c.LogRecords.Select(x => x.Order));
            AssertDurations(c.LogRecords);
            Assert.Equal(LogSourceType.ConnectionManager, c.LogRecords.Single(x => x.Event == "OnWarning").SourceType);
            // Lines of an XML message are joined with "\n", while the text parser joins them with
            // Environment.NewLine.
            Assert.Equal(string.Join("\n", "Pipeline buffer settings:", "Rows per buffer: 10000", "Buffer size: 10485760 bytes"),
                c.LogRecords.Single(x => x.Event == "OnInformation").Message);
        }

        [Fact]
        public void LogOnly()
        {
            var c = TestData.Parse(TextLogParser.Name, "LoadSales.log.txt", logOnly: true);

            // In log-only mode, Package and Tasks are both null, not empty.
            Assert.Null(c.Package);
            Assert.Null(c.Tasks);
            Assert.Equal(42, c.LogRecords.Count);
            Assert.All(c.LogRecords, x => Assert.Equal(LogSourceType.Task, x.SourceType));
        }

        [Fact]
        public void TextRecordSpreadOverSeveralLines()
        {
            // In the text log, the OnInformation message runs over three physical lines and is
            // read back as one record.
            var record = TestData.Parse(TextLogParser.Name, "LoadSales.log.txt", logOnly: true).LogRecords.Single(x => x.Event == "OnInformation");

            Assert.Equal(string.Join(Environment.NewLine, "Pipeline buffer settings:", "Rows per buffer: 10000", "Buffer size: 10485760 bytes"), record.Message);
            // The continuation lines don't add records, so the order stays 25.
            Assert.Equal(25, record.Order);
        }

        [Fact]
        public void DateOrderFollowsTheChosenFormat()
        {
            // The same first record's month changes with the order: under "DMY" the second field
            // is the month, under "MDY" the first.
            Assert.Equal(11, TestData.Parse(TextLogParser.Name, "LoadSales.log.txt", true, "DMY").LogRecords[0].StartTime.Month);
            Assert.Equal(3, TestData.Parse(TextLogParser.Name, "LoadSales.log.txt", true, "MDY").LogRecords[0].StartTime.Month);
        }

        [Fact]
        public void TextErrorNamesTheLine()
        {
            string path = Path.GetTempFileName();
            // Under "MDY" the first record's "12/11" is a valid date, but the second record's
            // "13/11" has no month 13, so parsing fails on it.
            File.WriteAllLines(path, new[] {
                "#Fields: event,computer,operator,source,sourceid,executionid,starttime,endtime,datacode,databytes,message",
                "OnPreExecute,HOST,OP,Task,{1},{2},12/11/2026 10:00:00,12/11/2026 10:00:00,0,0x,",
                "OnPostExecute,HOST,OP,Task,{1},{2},13/11/2026 10:00:00,13/11/2026 10:00:00,0,0x," });
            try
            {
                // The parser is called directly with the log-only flag true and no package.
                var ex = Assert.Throws<Exception>(() => new TextLogParser().Parse(path, null, null, "MDY", true));
                Assert.StartsWith("Error around line no 2:", ex.Message);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// The cases cover a missing Table key, a Table key repeated in another case, a blank key,
        /// a blank table value, and an entry without '=', which gets only the general message.
        /// </summary>
        [Theory]
        [InlineData("Data Source=.;Initial Catalog=Logs", "Invalid connection-string. The table name is missing.")]
        [InlineData("Data Source=.;Table=a;table=b", "Invalid connection-string. The key 'Table' appears more than once.")]
        [InlineData("Data Source=.; =x;Table=a", "Invalid connection-string. A key name is blank.")]
        [InlineData("Data Source=.;Table=", "Invalid connection-string. Table name is blank.")]
        [InlineData("Data Source;Table=a", "Invalid connection-string.")]
        public void SqlTableConnectionStringErrors(string connectionString, string message)
        {
            // Each connection string must be rejected with exactly the message shown.
            var ex = Assert.Throws<Exception>(() => new SqlTableLogParser().Parse(connectionString, null, null, "DMY", true));
            Assert.Equal(message, ex.Message);
        }
    }
}
