/*
 * Reads package execution log records from a comma-separated text file, a SQL Server table or an
 * XML file into lists of LogFormat objects, with one parser class for each source behind the
 * shared ILogParser Parse signature. Each parser builds an ordered array of field strings for
 * every record and lets the LogFormat constructor parse it with the caller's date-time format. All
 * three then run the same pass over the records: they number them through Order, set each record's
 * DurationLogRecord from the next record's start time, and, unless parseLogOnly is set, mark the
 * source as a task or a connection manager. They also compute DurationTaskEvent from a
 * per-SourceId state dictionary that follows each source through its execute phase. Parsing
 * failures are rethrown as new exceptions whose message carries the line or record position.
 */
using CoreComponents;
using Microsoft.SqlServer.Dts.Runtime;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace SSISPackageAndLogParser
{
    #region Parsers
    /// <summary>
    /// Parser for Text logs
    /// </summary>
    public class TextLogParser : ILogParser
    {
        /// <summary>
        /// Constant label for this parser kind; it is static, so it can be read without creating a
        /// parser.
        /// </summary>
        public static string Name
        {
            get
            {
                return "Text file";
            }
        }

        /// <summary>
        /// Parses the specified csv logfile.
        /// </summary>
        /// <param name="logFilePath">log file path</param>
        /// <param name="taskHosts">task hosts</param>
        /// <param name="connections">connections</param>
        /// <param name="dateTimeFormat">Format in which date and time is to be read from the log file</param>
        /// <param name="parseLogOnly">Whether to parse log records only (if true, package is not parsed)</param>
        /// <returns>returns a generic list of LogFormat</returns>
        public List<LogFormat> Parse(string logFilePath, List<EventsProvider> taskHosts, List<ConnectionManager> connections, string dateTimeFormat, bool parseLogOnly)
        {
            // Stays null when the file does not exist, so callers get null rather than an empty
            // list in that case.
            List<LogFormat> returnList = null;
            if (File.Exists(logFilePath))
            {
                // The reader is not in a using block, so it is closed explicitly on both the
                // normal exit and the error path below.
                StreamReader sr = new StreamReader(logFilePath);
                returnList = new List<LogFormat>();
                // Keyed by SourceId; holds the last record seen for each source plus the phase
                // flags that decide how that source's next DurationTaskEvent is measured.
                Dictionary<string, LogParseInfo> taskExecutionInfo = new Dictionary<string, LogParseInfo>();

                //Skip heading line (Column headers)
                sr.ReadLine();

                // Order numbering for this parser starts at 1 and only advances for records that
                // pass the field-count check.
                int order = 1;
                LogFormat prevRecord = null;
                // One-line lookahead buffer: the line that starts the next record is read early
                // and parked here until the next outer iteration.
                string previousLine = "";
                // Counts data lines read after the header and is used only in the error message.
                int lineCounter = 0;

                // The second condition keeps the loop going after end of stream, so the last
                // buffered record line is still parsed.
                while (!sr.EndOfStream || previousLine != "")
                {
                    try
                    {
                        #region Reading a record in the log file

                        string line = "";
                        // Start the current record from the line parked by the previous iteration,
                        // then clear the buffer so it is not reused.
                        if (previousLine != "")
                        {
                            line = previousLine;
                            previousLine = "";
                        }

                        // Keeps appending lines to the current record until a line that looks like
                        // the start of a new record appears, which lets a message span several
                        // physical lines.
                        while (!sr.EndOfStream)
                        {
                            string tempLine = sr.ReadLine();
                            lineCounter++;

                            //Read a line from log file and split it
                            string[] parts = tempLine.Split(",".ToCharArray(), LogFormat.FieldsInLogEntry);

                            //If the split is of 11 parts (total), then store the current line in the previous line (It will be parsed in the next iteration)
                            if (parts.Length == LogFormat.FieldsInLogEntry)
                            {
                                // A line that splits into the full FieldsInLogEntry parts is
                                // treated as a new record and parked for the next iteration; a
                                // continuation line that happens to contain that many commas would
                                // be taken as a new record too.
                                previousLine = tempLine;
                                break;
                            }

                            //otherwise the line continues the current record
                            if (line != "")
                            {
                                // Rejoins continuation lines with a newline, so a multi-line
                                // message keeps its line breaks inside the last field.
                                line += Environment.NewLine;
                            }

                            line += tempLine;
                        }

                        #endregion

                        //Split the line
                        string[] fields = line.Split(",".ToCharArray(), LogFormat.FieldsInLogEntry);
                        // On the first pass line is still empty, because the first data line was
                        // only parked, so the empty string splits into one part and is skipped
                        // here; shorter malformed lines are dropped the same way without consuming
                        // an Order number.
                        if (fields.Length != LogFormat.FieldsInLogEntry) // eliminate invalid entries
                        {
                            continue;
                        }

                        // The split is limited to FieldsInLogEntry parts, so commas inside the
                        // last field stay part of that field.
                        LogFormat logEntry = new LogFormat(fields, dateTimeFormat);
                        logEntry.Order = order++;
                        // A record's DurationLogRecord is the absolute gap in whole seconds to the
                        // next record's start, written one step late onto the previous record. For
                        // example, starts of 10:00:00 and 10:00:04 give the first record 4. Only
                        // the very first record is set explicitly here; the last one keeps
                        // whatever value it already had.
                        if (prevRecord != null)
                            prevRecord.DurationLogRecord = Math.Abs(Convert.ToInt32(logEntry.StartTime.Subtract(prevRecord.StartTime).TotalSeconds));
                        else
                            logEntry.DurationLogRecord = 0;

                        #region Need to parse package for more information

                        // Matching is by exact string equality of SourceId with the task host or
                        // connection manager ID; when neither matches, SourceType keeps the value
                        // set by LogFormat.
                        if (!parseLogOnly)
                        {
                            //Find out whether the log is about a task or connection manager (or null)
                            if (taskHosts.Where(x => x != null && x.ID == logEntry.SourceId).Count() > 0)
                                logEntry.SourceType = LogSourceType.Task;
                            else if (connections.Where(x => x.ID == logEntry.SourceId).Count() > 0)
                                logEntry.SourceType = LogSourceType.ConnectionManager;
                        }

                        #endregion

                        //Do parsing for estimated time of task execution
                        #region Do calculation for estimated duration of execution

                        //If the task log details are already logged into the dictionary
                        if (taskExecutionInfo.ContainsKey(logEntry.SourceId))
                        {
                            // LogParseInfo is a class, since the indexer assignment below would
                            // not compile for a struct, so info is the stored object and the flag
                            // changes below persist for this source's next event.
                            LogParseInfo info = taskExecutionInfo[logEntry.SourceId];
                            
                            DateTime previousTaskTime;
                            // DurationTaskEvent is forced to zero for OnPreExecute, for the first
                            // event after an OnPostExecute, and for OnPreValidate outside an
                            // execute phase; otherwise it is measured from this source's previous
                            // event.
                            if (logEntry.Event == "OnPreExecute" || info.ResetTaskTimeOffsetForNextEvent)
                                previousTaskTime = logEntry.StartTime; //logEntry.StartTime which means that estimated duration = 0
                            else if (!info.IsInExecutingPhase && logEntry.Event == "OnPreValidate")
                                previousTaskTime = logEntry.StartTime; //logEntry.StartTime which means that estimated duration = 0
                            else
                                previousTaskTime = info.LogRecord.StartTime;

                            // The reset applies to only one event, so it is cleared as soon as it
                            // has been used.
                            info.ResetTaskTimeOffsetForNextEvent = false;

                            // Example for one source: OnPreValidate 10:00:00 gives 0 as the first
                            // event, OnPostValidate 10:00:02 gives 2, OnPreExecute 10:00:03 gives
                            // 0, OnPostExecute 10:00:10 gives 7, and a later OnPreValidate at
                            // 10:00:15 gives 0 because of the reset flag. Convert.ToInt32 rounds
                            // fractional seconds, and Math.Abs keeps out-of-order times positive.
                            logEntry.DurationTaskEvent = Math.Abs(Convert.ToInt32(logEntry.StartTime.Subtract(previousTaskTime).TotalSeconds));

                            // Same object as info; this record becomes the reference point for the
                            // source's next event.
                            taskExecutionInfo[logEntry.SourceId].LogRecord = logEntry;

                            // Entering the execute phase; while this flag is set, an OnPreValidate
                            // is measured from the previous event instead of being zeroed.
                            if (logEntry.Event == "OnPreExecute")
                            {
                                info.IsInExecutingPhase = true;
                                info.ResetTaskTimeOffsetForNextEvent = false;
                            }
                            else if (logEntry.Event == "OnPostExecute")
                            {
                                // Leaving the execute phase, and arming the reset so the source's
                                // next event gets a zero duration.
                                info.IsInExecutingPhase = false;
                                info.ResetTaskTimeOffsetForNextEvent = true;
                            }
                        }
                        else
                        {
                            // First event seen for this source, so there is nothing to measure
                            // from.
                            logEntry.DurationTaskEvent = 0;

                            LogParseInfo info = new LogParseInfo
                            {
                                LogRecord = logEntry,
                                IsInExecutingPhase = false,
                                ResetTaskTimeOffsetForNextEvent = false,
                            };
                            taskExecutionInfo.Add(logEntry.SourceId, info);
                        }

                        #endregion

                        returnList.Add(logEntry);
                        // Kept so the next record can fill in this record's DurationLogRecord.
                        prevRecord = logEntry;
                    }
                    catch (Exception ex)
                    {
                        // Close the reader before rethrowing. Because of the one-line lookahead,
                        // lineCounter may point one line past the record that failed, which is why
                        // the message says "around".
                        sr.Close();
                        throw new Exception(string.Format("Error around line no {0}: {1}", lineCounter, ex.Message), ex);
                    }
                }

                sr.Close();
            }

            // Null when the file was missing; otherwise every record that had the full field
            // count, in file order.
            return returnList;
        }
    }

    /// <summary>
    /// Parser for SQL server table
    /// </summary>
    public class SqlTableLogParser : ILogParser
    {
        /// <summary>
        /// Constant label for this parser kind; it is static, so it can be read without creating a
        /// parser.
        /// </summary>
        public static string Name
        {
            get
            {
                return "SQL server table";
            }
        }

        /// <summary>
        /// Parses the log records of the specified SQL server table.
        /// </summary>
        /// <param name="logFilePath">SQL connection-string (contains the table name, too)</param>
        /// <param name="taskHosts">task hosts</param>
        /// <param name="connections">connections</param>
        /// <param name="dateTimeFormat">Format in which date and time is to be read from database</param>
        /// <param name="parseLogOnly">Whether to parse log records only (if true, package is not parsed)</param>
        /// <returns>returns a generic list of LogFormat</returns>
        public List<LogFormat> Parse(string logFilePath, List<EventsProvider> taskHosts, List<ConnectionManager> connections, string dateTimeFormat, bool parseLogOnly)
        {
            // Remains null if validation reports failure.
            List<LogFormat> returnList = null;

            //If connection-string is not valid then get out of the function
            string finalConnectionString, table;
            // Splits the Table key out of the supplied string, leaving a plain connection string
            // and a table name.
            if (!ValidateConnectionString(logFilePath, out finalConnectionString, out table))
            {
                return returnList;
            }

            // The using block disposes the connection even when record parsing throws.
            using (SqlConnection conn = new SqlConnection(finalConnectionString))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The table name is bracket-quoted with any closing bracket doubled, so it is read
                // as one identifier; rows are read in ascending id order, and the selected columns
                // match the ordinals read below.
                cmd.CommandText = string.Format("Select event,computer,operator,source,sourceid,executionid,starttime,endtime,datacode,databytes,message from [{0}] order by [id] asc", table.Replace("]", "]]"));

                conn.Open();

                // With CloseConnection, closing the reader also closes the connection.
                SqlDataReader sdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                returnList = new List<LogFormat>();
                Dictionary<string, LogParseInfo> taskExecutionInfo = new Dictionary<string, LogParseInfo>();

                int order = 1;
                LogFormat prevRecord = null;
                // Culture matching dateTimeFormat, used to turn the database date-times back into
                // strings that the LogFormat constructor can parse with that same format.
                System.Globalization.CultureInfo ci = LogFormat.GetCultureForDate(dateTimeFormat);
                // Reused buffer for the databytes column; at most blobLimit, 511 bytes, are read
                // per row, so longer values are cut at that length.
                byte[] blob = new byte[512];
                int blobLimit = blob.Length - 1;
                while (sdr.Read())
                {
                    try
                    {
                        #region Reading a record in the log file

                        // GetBytes returns the number of bytes actually copied, so only that many
                        // buffer bytes are hex-encoded. For example, bytes 01 and AB become
                        // "0x01AB".
                        int count = (int)sdr.GetBytes(9, 0, blob, 0, blobLimit);
                        StringBuilder sb = new StringBuilder("0x");
                        for (int i = 0; i < count; i++)
                        {
                            sb.AppendFormat("{0:X2}", blob[i]);
                        }

                        // Builds the same ordered fields as a text log line. GUIDs are put in
                        // braces and upper case, because SourceId is matched by exact string
                        // against task host IDs, connection IDs and dictionary keys.
                        LogFormat logEntry = new LogFormat
                        (
                            new[]
                            {
                                sdr.GetString(0),
                                sdr.GetString(1),
                                sdr.GetString(2),
                                sdr.GetString(3),
                                string.Format("{{{0}}}", sdr.GetGuid(4).ToString().ToUpper()),
                                string.Format("{{{0}}}", sdr.GetGuid(5).ToString().ToUpper()),
                                sdr.GetDateTime(6).ToString(ci),
                                sdr.GetDateTime(7).ToString(ci),
                                sdr.GetInt32(8).ToString(),
                                sb.ToString(),
                                sdr.GetString(10)
                            },
                            dateTimeFormat
                        );
                        logEntry.Order = order++;

                        #endregion

                        // Same rule as in the text parser: the gap to the next record is written
                        // onto the previous one.
                        if (prevRecord != null)
                            prevRecord.DurationLogRecord = Math.Abs(Convert.ToInt32(logEntry.StartTime.Subtract(prevRecord.StartTime).TotalSeconds));
                        else
                            logEntry.DurationLogRecord = 0;

                        #region Need to parse package for more information

                        if (!parseLogOnly)
                        {
                            //Find out whether the log is about a task or connection manager (or null)
                            if (taskHosts.Where(x => x != null && x.ID == logEntry.SourceId).Count() > 0)
                                logEntry.SourceType = LogSourceType.Task;
                            else if (connections.Where(x => x.ID == logEntry.SourceId).Count() > 0)
                                logEntry.SourceType = LogSourceType.ConnectionManager;
                        }

                        #endregion

                        // Set before the duration pass instead of after it; the pass below does
                        // not read prevRecord, so the result is the same.
                        prevRecord = logEntry;

                        //Do parsing for estimated time of task execution
                        #region Do calculation for estimated duration of execution

                        //If the task log details are already logged into the dictionary
                        if (taskExecutionInfo.ContainsKey(logEntry.SourceId))
                        {
                            // Same per-source phase handling as in TextLogParser; see the worked
                            // example there.
                            LogParseInfo info = taskExecutionInfo[logEntry.SourceId];
                            DateTime previousTaskTime;

                            if (logEntry.Event == "OnPreExecute" || info.ResetTaskTimeOffsetForNextEvent)
                                previousTaskTime = logEntry.StartTime; //logEntry.StartTime which means that estimated duration = 0
                            else if (!info.IsInExecutingPhase && logEntry.Event == "OnPreValidate")
                                previousTaskTime = logEntry.StartTime; //logEntry.StartTime which means that estimated duration = 0
                            else
                                previousTaskTime = info.LogRecord.StartTime;

                            info.ResetTaskTimeOffsetForNextEvent = false;

                            // Absolute gap in whole seconds between this event and the reference
                            // time chosen just above.
                            logEntry.DurationTaskEvent = Math.Abs(Convert.ToInt32(logEntry.StartTime.Subtract(previousTaskTime).TotalSeconds));

                            taskExecutionInfo[logEntry.SourceId].LogRecord = logEntry;

                            if (logEntry.Event == "OnPreExecute")
                            {
                                info.IsInExecutingPhase = true;
                                info.ResetTaskTimeOffsetForNextEvent = false;
                            }
                            else if (logEntry.Event == "OnPostExecute")
                            {
                                info.IsInExecutingPhase = false;
                                info.ResetTaskTimeOffsetForNextEvent = true;
                            }
                        }
                        else
                        {
                            logEntry.DurationTaskEvent = 0;

                            LogParseInfo info = new LogParseInfo
                            {
                                LogRecord = logEntry,
                                IsInExecutingPhase = false,
                                ResetTaskTimeOffsetForNextEvent = false,
                            };
                            taskExecutionInfo.Add(logEntry.SourceId, info);
                        }

                        #endregion

                        returnList.Add(logEntry);
                    }
                    catch(Exception ex)
                    {
                        // order has already advanced once the LogFormat is built, so failures
                        // after that point report the following record's number.
                        throw new Exception(string.Format("Error in parsing record no {0}: {1}", order, ex.Message), ex);
                    }
                }

                // Closing the reader also closes the connection because of CloseConnection.
                sdr.Close();
            }

            return returnList;
        }

        /// <summary>
        /// Validates the connection string for syntax-errors and the existence of table.
        /// </summary>
        /// <param name="connectionString">connection-string to validate</param>
        /// <param name="finalConnectionString">Connection-string that will be used to connect to the database</param>
        /// <param name="table">Name of the table specified in the connection-string</param>
        /// <returns>True if valid connection-string else false</returns>
        private bool ValidateConnectionString(string connectionString, out string finalConnectionString, out string table)
        {
            //Splt the connection-string and rebuild it to return as final connection-string
            string[] parts = connectionString.Split(";".ToCharArray());
            // Rebuilds every key=value pair except Table. For example,
            // "Server=s;Database=d;Table=Log" gives "Server=s;Database=d;" and the table "Log".
            StringBuilder finalConnStringBuilder = new StringBuilder();
            string tableValue = "";
            foreach (string part in parts)
            {
                // Empty segments, such as the one after a trailing semicolon, are ignored.
                string tempStr = part.Trim();
                if (tempStr != string.Empty)
                {
                    // A value that itself contains '=' produces more than two parts and is
                    // rejected as invalid.
                    string[] keyValue = tempStr.Split("=".ToCharArray());
                    if (keyValue.Count() != 2)
                        throw new Exception("Invalid connection-string.");

                    string key = keyValue[0].Trim();
                    string value = keyValue[1].Trim();
                    if (key == string.Empty)
                        throw new Exception("Invalid connection-string. A key name is blank.");

                    // The Table key is matched case-insensitively and is not passed on to
                    // SqlConnection.
                    if (key.ToLower() == "table")
                    {
                        // A non-empty tableValue means a Table key has already been seen, so a
                        // second one is an error.
                        if (tableValue != string.Empty)
                            throw new Exception("Invalid connection-string. The key 'Table' appears more than once.");
                        
                        tableValue = value;

                        if (string.IsNullOrEmpty(tableValue))
                            throw new Exception("Invalid connection-string. Table name is blank.");
                    }
                    else
                    {
                        // Keys and values are written back trimmed, each followed by a semicolon.
                        finalConnStringBuilder.AppendFormat("{0}={1};", key, value);
                    }
                }
            }
            // A Table key is required; a string without one fails here before any connection is
            // attempted.
            if (string.IsNullOrEmpty(tableValue))
                throw new Exception("Invalid connection-string. The table name is missing.");

            finalConnectionString = finalConnStringBuilder.ToString();
            table = tableValue;

            //Validate whether or not table exists
            try
            {
                // Opens a connection with the rebuilt string to confirm that it connects and that
                // the table exists.
                using (SqlConnection conn = new SqlConnection(finalConnectionString))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    // The table name is passed as a parameter and only base tables are counted, so
                    // views do not qualify.
                    cmd.CommandText = "select count (*) from INFORMATION_SCHEMA.Tables where TABLE_TYPE = 'BASE TABLE' AND TABLE_NAME = @table";
                    cmd.Parameters.AddWithValue("@table", table);

                    conn.Open();

                    // Zero matches and more than one match, which can happen when tables share a
                    // name across schemas, are both rejected.
                    int tableCount = (int)cmd.ExecuteScalar();
                    if (tableCount < 1)
                        throw new Exception(string.Format("Table '{0}' does not exist in the database.",table));
                    else if(tableCount > 1)
                        throw new Exception(string.Format("Found multiple tables with name '{0}' in the database.", table));
                }
            }
            catch(Exception ex)
            {
                // Every failure here, including the two checks above, is rethrown with this prefix
                // and the inner message.
                throw new Exception("Unknown error while valdating connection-string: " + ex.Message);
            }

            // Reached only when the table was found exactly once.
            return true;
        }
    }

    /// <summary>
    /// Parser for XML log files
    /// </summary>
    public class XMLLogParser : ILogParser
    {
        /// <summary>
        /// Constant label for this parser kind; it is static, so it can be read without creating a
        /// parser.
        /// </summary>
        public static string Name
        {
            get
            {
                return "XML file";
            }
        }

        /// <summary>
        /// Parses the specified xml log file.
        /// </summary>
        /// <param name="logFilePath">log file path</param>
        /// <param name="taskHosts">task hosts</param>
        /// <param name="connections">object of connection managers object</param>
        /// <param name="dateTimeFormat">Format in which date and time is to be read from the log file</param>
        /// <param name="parseLogOnly">Whether to parse log records only (if true, package is not parsed)</param>
        /// <returns>returns a generic list of LogFormat</returns>
        public List<LogFormat> Parse(string logFilePath, List<EventsProvider> taskHosts, List<ConnectionManager> connections, string dateTimeFormat, bool parseLogOnly)
        {
            // Stays null when the file does not exist.
            List<LogFormat> returnList = null;
            if (File.Exists(logFilePath))
            {
                #region Parse the document

                // Loads the whole document into memory before any record is read.
                XDocument doc = XDocument.Load(logFilePath);

                // Unlike the other two parsers, Order numbering here starts at 0.
                int order = 0;
                LogFormat prevRecord = null;

                // 1-based record counter passed to LogFormat; it advances lazily as ToList pulls
                // each record.
                int rno = 1;
                try
                {
                    // Reads every record element under dtslog elements beneath the dtslogs root. A
                    // missing root or child element makes Element return null, so reading Value
                    // throws, and that exception is caught below.
                    returnList = doc.Element("dtslogs")
                                    .Descendants("dtslog")
                                    .Descendants("record")
                                    .Select
                                    (
                                        x => new LogFormat
                                            (
                                                new[]
                                                { 
                                                    x.Element("event").Value,
                                                    x.Element("computer").Value,
                                                    x.Element("operator").Value,
                                                    x.Element("source").Value,
                                                    x.Element("sourceid").Value,
                                                    x.Element("executionid").Value,
                                                    x.Element("starttime").Value,
                                                    x.Element("endtime").Value,
                                                    x.Element("datacode").Value,
                                                    x.Element("databytes").Value,
                                                    x.Element("message").Value
                                                },
                                                dateTimeFormat, rno++
                                            )
                                    )
                                    .ToList();
                }
                catch (Exception ex)
                {
                    // During the element reads, rno still holds the number of the failing record,
                    // because it is only incremented when the constructor arguments are evaluated.
                    throw new Exception(string.Format("Error in parsing record no {0}: {1}", rno, ex.Message), ex);
                }

                #endregion

                //Do parsing for estimated time of task execution
                #region Do calculation for estimated duration of execution

                Dictionary<string, LogParseInfo> taskExecutionInfo = new Dictionary<string, LogParseInfo>();
                // Post-processing runs only after all records have been built, unlike the
                // streaming text and SQL parsers.
                foreach (LogFormat logEntry in returnList)
                {
                    logEntry.Order = order++;

                    // Same rule as in the other parsers: each record gets the gap to the next
                    // record's start.
                    if (prevRecord != null)
                        prevRecord.DurationLogRecord = Math.Abs(Convert.ToInt32(logEntry.StartTime.Subtract(prevRecord.StartTime).TotalSeconds));
                    else
                        logEntry.DurationLogRecord = 0;

                    #region Need to parse package for more information

                    // Classification by exact SourceId match, skipped when only the log is being
                    // parsed.
                    if (!parseLogOnly)
                    {
                        //Find out whether the log is about a task or connection manager (or null)
                        if (taskHosts.Where(x => x != null && x.ID == logEntry.SourceId).Count() > 0)
                            logEntry.SourceType = LogSourceType.Task;
                        else if (connections.Where(x => x.ID == logEntry.SourceId).Count() > 0)
                            logEntry.SourceType = LogSourceType.ConnectionManager;
                    }

                    #endregion

                    prevRecord = logEntry;

                    //If the task log details are already logged into the dictionary
                    if (taskExecutionInfo.ContainsKey(logEntry.SourceId))
                    {
                        // Same per-source phase logic as in the other two parsers; info is the
                        // stored object, so its flag updates persist.
                        LogParseInfo info = taskExecutionInfo[logEntry.SourceId];

                        DateTime previousTaskTime;

                        // Zero-duration cases: OnPreExecute, the event after an OnPostExecute, or
                        // OnPreValidate outside an execute phase.
                        if (logEntry.Event == "OnPreExecute" || info.ResetTaskTimeOffsetForNextEvent)
                            previousTaskTime = logEntry.StartTime; //logEntry.StartTime which means that estimated duration = 0
                        else if (!info.IsInExecutingPhase && logEntry.Event == "OnPreValidate")
                            previousTaskTime = logEntry.StartTime; //logEntry.StartTime which means that estimated duration = 0
                        else
                            previousTaskTime = info.LogRecord.StartTime;

                        info.ResetTaskTimeOffsetForNextEvent = false;

                        logEntry.DurationTaskEvent = Math.Abs(Convert.ToInt32(logEntry.StartTime.Subtract(previousTaskTime).TotalSeconds));

                        // This record becomes the source's reference point for its next event.
                        taskExecutionInfo[logEntry.SourceId].LogRecord = logEntry;

                        if (logEntry.Event == "OnPreExecute")
                        {
                            info.IsInExecutingPhase = true;
                            info.ResetTaskTimeOffsetForNextEvent = false;
                        }
                        else if (logEntry.Event == "OnPostExecute")
                        {
                            info.IsInExecutingPhase = false;
                            info.ResetTaskTimeOffsetForNextEvent = true;
                        }
                    }
                    else
                    {
                        // First event seen for this source, so there is nothing to measure from.
                        logEntry.DurationTaskEvent = 0;

                        LogParseInfo info = new LogParseInfo
                        {
                            LogRecord = logEntry,
                            IsInExecutingPhase = false,
                            ResetTaskTimeOffsetForNextEvent = false,
                        };
                        taskExecutionInfo.Add(logEntry.SourceId, info);
                    }
                }

                #endregion

            }
            
            // Null if the file was missing; otherwise all records in document order, with
            // durations filled in.
            return returnList;
        }
    }
    #endregion
}
