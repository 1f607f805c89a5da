/*
 * Turns one split SSIS log line into a typed record. The constructor reads eleven strings by
 * position, parses the two timestamps with a culture picked by a day-first or month-first key,
 * maps the numeric data code to a label and derives DurationAsync from the timestamps. The culture
 * table is static and built once, then shared by every record and by GetCultureForDate. Properties
 * have internal setters, so only code in the same assembly fills the other fields, such as Order
 * and the other durations, whose setters reject negative values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CoreComponents
{
  /// <summary>
  /// Encapsulates SSIS logging record information
  /// </summary>
  public enum LogDataCode
  {
    Success = 0,
    Failure = 1,
    Completed = 2,
    Canceled = 4,
    Other = 5
  }

  /// <summary>
  /// Indicates the type of the source (task or connection) for SSIS log record
  /// </summary>
  public enum LogSourceType
  {
    Task, ConnectionManager
  }

  public class LogFormat
  {
    /// <summary>
    /// Matches the indices 0 to 10 that the parsing constructor reads; an array shorter than this
    /// makes it throw IndexOutOfRangeException.
    /// </summary>
    public const int FieldsInLogEntry = 11;

    private int _order;
    private int _durationTaskEvent;
    private int _durationLogRecord;
    private int _durationAsync;

    private string _event;
    private string _computer;
    private string _operator;
    private string _source;
    private string _sourceId;
    private string _executionId;
    private LogSourceType _sourceType;

    private DateTime _startTime;
    private DateTime _endTime;

    /// <summary>
    /// Raw numeric code from the log line, kept alongside its LogDataCode label so numbers that
    /// have no label of their own are not lost.
    /// </summary>
    private int _dataCode;
    private LogDataCode _dataCodeLabel;
    private string _dataBytes;

    private string _message;

    #region Properties

    public int Order
    {
      get { return _order; }
      internal set
      {
        if (value < 0)
          throw new ArgumentException("Order cannot be negative");
        _order = value;
      }
    }

    public int DurationTaskEvent
    {
      get { return _durationTaskEvent; }
      internal set
      {
        if (value < 0)
          throw new ArgumentException("DurationWRTPreviousEventForSameTask cannot be negative");
        _durationTaskEvent = value;
      }
    }

    public int DurationLogRecord
    {
      get { return _durationLogRecord; }
      internal set
      {
        if (value < 0)
          throw new ArgumentException("Duration cannot be negative");
        _durationLogRecord = value;
      }
    }

    public int DurationAsync
    {
      get { return _durationAsync; }
      internal set
      {
        if (value < 0)
          throw new ArgumentException("DurationAsync cannot be negative");

        _durationAsync = value;
      }
    }


    public string Event
    {
      get { return _event; }
      internal set { _event = value; }
    }
    public string Computer
    {
      get { return _computer; }
      internal set { _computer = value; }
    }
    public string Operator
    {
      get { return _operator; }
      internal set { _operator = value; }
    }
    public string Source
    {
      get { return _source; }
      internal set { _source = value; }
    }
    public string SourceId
    {
      get { return _sourceId; }
      internal set { _sourceId = value; }
    }
    public LogSourceType SourceType
    {
      get { return _sourceType; }
      internal set { _sourceType = value; }
    }
    public string ExecutionId
    {
      get { return _executionId; }
      internal set { _executionId = value; }
    }
    public DateTime StartTime
    {
      get { return _startTime; }
      internal set { _startTime = value; }
    }
    public DateTime EndTime
    {
      get { return _endTime; }
      internal set { _endTime = value; }
    }
    public int DataCode
    {
      get { return _dataCode; }
      internal set { _dataCode = value; }
    }
    public LogDataCode DataCodeLabel
    {
      get { return _dataCodeLabel; }
      internal set { _dataCodeLabel = value; }
    }
    public string DataBytes
    {
      get { return _dataBytes; }
      internal set { _dataBytes = value; }
    }
    public string Message
    {
      get { return _message; }
      internal set { _message = value; }
    }

    #endregion

    /// <summary>
    /// Leaves every field at its default for assembly code to fill through the internal setters.
    /// </summary>
    public LogFormat()
    {
    }

    /// <summary>
    /// Keys are the date-order strings callers pass as dateTimeFormat; lookups are case-sensitive
    /// and any other key throws KeyNotFoundException.
    /// </summary>
    static Dictionary<string, CultureInfo> cultures;
    static LogFormat()
    {
      cultures = new Dictionary<string, CultureInfo>();
      cultures.Add("DMY", new CultureInfo("en-GB"));
      cultures.Add("MDY", new CultureInfo("en-US"));
    }
    /// <summary>
    /// Same lookup the parsing constructor uses, exposed so callers can parse other dates with the
    /// matching culture.
    /// </summary>
    public static CultureInfo GetCultureForDate(string dateFormat)
    {
      return cultures[dateFormat];
    }

    internal LogFormat(string[] lines, string dateTimeFormat, int tempRecNo) : this(lines, dateTimeFormat)
    {
    }

    public LogFormat(string[] lines, string dateTimeFormat)
    {
      try
      {
        this.Event = lines[0];
        this.Computer = lines[1];
        this.Operator = lines[2];
        this.Source = lines[3];
        this.SourceId = lines[4];
        this.ExecutionId = lines[5];
        // en-GB reads the first number of a slash date as the day and en-US reads it as the month,
        // so the wrong key silently swaps day and month where both are at most 12.
        this.StartTime = DateTime.Parse(lines[6], cultures[dateTimeFormat]);
        this.EndTime = DateTime.Parse(lines[7], cultures[dateTimeFormat]);

        // Convert.ToInt32 turns a null field into 0 and throws FormatException on non-numeric
        // text.
        this.DataCode = Convert.ToInt32(lines[8]);
        // 0, 1, 2 and 3 each get their own label; any other number falls to Other.
        switch (Convert.ToInt32(lines[8]))
        {
          case 0: 
            this.DataCodeLabel = LogDataCode.Success; break;
          case 1: 
            this.DataCodeLabel = LogDataCode.Failure; break;
          case 2: 
            this.DataCodeLabel = LogDataCode.Completed; break;
          case 3: 
            this.DataCodeLabel = LogDataCode.Canceled; break;
          default: 
            this.DataCodeLabel = LogDataCode.Other; break;
        }
        
        this.DataBytes = lines[9];
        this.Message = lines[10];

        // Whole seconds between the timestamps, rounded to even by Convert.ToInt32: 3.5 s gives 4
        // and 2.5 s gives 2. An end time before the start gives a negative value, which the setter
        // rejects with ArgumentException.
        this.DurationAsync = Convert.ToInt32(this.EndTime.Subtract(this.StartTime).TotalSeconds);
      }
      catch (Exception)
      {
        throw;
      }


    }
  }
}
