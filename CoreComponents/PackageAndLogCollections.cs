/*
 * Gathers one loaded SSIS package with its parsed log records, wrapped tasks, connection managers,
 * precedence constraints and diagram size and bounds. Assembly code fills each part through
 * internal setters; Executables and TaskHosts are not stored but projected from Tasks on every
 * read.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Microsoft.SqlServer.Dts.Runtime;

namespace CoreComponents
{
  /// <summary>
  /// Encapsulates the SSIS Package and logging information
  /// </summary>
  public class PackageAndLogCollections
  {
    private Package _package;
    private List<LogFormat> _logRecords;
    private List<TaskWrapper> _tasks;
    private List<ConnectionManager> _connectionManagers;

    private Size _packageSize;
    private Point _packageBounds;
    private List<PrecedenceConstraintWrapper> _precedenceConstraints;

    public Package Package
    {
      get { return _package; }
      internal set { _package = value; }
    }

    public List<LogFormat> LogRecords
    {
      get { return _logRecords; }
      internal set { _logRecords = value; }
    }


    public List<TaskWrapper> Tasks
    {
      get { return _tasks; }
      internal set { _tasks = value; }
    }

    public List<ConnectionManager> ConnectionManagers
    {
      get { return _connectionManagers; }
      internal set { _connectionManagers = value; }
    }

    public List<Executable> Executables
    {
      get
      {
        // A null Tasks list gives null, not an empty list; otherwise each read builds a new list,
        // so changing it leaves Tasks untouched.
        if (_tasks == null) //Package not loadad
          return null;

        return _tasks.Select(x => x.Executable).ToList();
      }
    }

    public List<EventsProvider> TaskHosts
    {
      get
      {
        if (_tasks == null) //Package not loadad
          return null;

        // An entry is null for any task whose Executable is not an EventsProvider.
        return _tasks.Select(x => x.TaskHost).ToList();
      }
    }

    public Size PackageSize
    {
      get { return _packageSize; }
      internal set { _packageSize = value; }
    }

    public Point PackageBounds
    {
      get { return _packageBounds; }
      internal set { _packageBounds = value; }
    }


    public List<PrecedenceConstraintWrapper> PrecedenceConstraints
    {
      get { return _precedenceConstraints; }
      internal set { _precedenceConstraints = value; }
    }


  }

}
