using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Tasks.ExecuteSQLTask;

namespace CoreComponents
{
  #region DTS Support
  /// <summary>
  /// Local copies of runtime codes, so stored integers can be shown by name.
  /// </summary>
  public enum DTSExecResult
  {
    Success = 0,
    Failure = 1,
    Completion = 2,
    Canceled = 3
  }

  /// <summary>
  /// SetProperties uses this to turn IsolationLevel integers into names, and a value not listed
  /// gives null.
  /// </summary>
  public enum DtsIsolationLevel
  {
    Unspecified = -1,
    Chaos = 16,
    ReadUncommitted = 256,
    ReadCommitted = 4096,
    RepeatableRead = 65536,
    Serializable = 1048576,
    Snapshot = 16777216
  }

  public enum PrecedenceConstraintEvalType
  {
    Expression = 1,
    Constraint = 2,
    ExpressionAndConstraint = 3,
    ExpressionOrConstraint = 4
  }

  /// <summary>
  /// Encapsulates task layout/positioning (in SSDTs itis on the design surface)
  /// </summary>
  public class TaskLayoutInfo
  {
    private Point _location;
    private Size _captionSize;
    private Size _realSize;
    private bool _collapsed;

    public Point Location
    {
      get { return _location; }
      internal set { _location = value; }
    }
    public Size CaptionSize
    {
      get { return _captionSize; }
      internal set { _captionSize = value; }
    }

    public Size RealSize
    {
      get { return _realSize; }
      internal set { _realSize = value; }
    }
    public bool Collapsed
    {
      get { return _collapsed; }
      internal set { _collapsed = value; }
    }
  }

  /// <summary>
  /// Encapsulates basic information about an SSIS Task
  /// </summary>
  public class TaskWrapper
  {
    private TaskLayoutInfo _layoutInfo;
    private bool _isContainer;
    private int _layer;

    //Executable is a wrapper around SSIS Task - it contains all information needed to reinstantinate the task
    private Executable _executable;

    //Task properties (currently only simple - not property expressions)
    private List<DtsPropertySimple> _properties;

    public TaskWrapper()
    {
      ContainedTaskIDs = new List<string>();
      ContainedPCIDs = new List<string>();
    }

    //Task layout (positioning) in SSDT
    public TaskLayoutInfo LayoutInfo
    {
      get { return _layoutInfo; }
      internal set { _layoutInfo = value; }
    }

    //TaskHost - wrapping layer around the task itself - single object that has events (information on task execution)
    //           TaskHost is a sigleton for all tasks but Foreach loop and Sequence container have their own task hosts as well
    public EventsProvider TaskHost
    {
      get
      {
        // A TaskHost is itself an EventsProvider. If the executable is neither, this returns null,
        // and TaskName, TaskID and TaskDescription then throw.
        if (_executable is TaskHost)
          return _executable as TaskHost;
        else
          return _executable as EventsProvider;
      }
    }

    //Other flags/properties
    public bool IsContainer
    {
      get { return _isContainer; }
      internal set { _isContainer = value; }
    }

    public int Layer
    {
      get { return _layer; }
      internal set { _layer = value; }
    }

    //----- Executable - wrapper around the actual task
    public Executable Executable
    {
      get { return _executable; }
      internal set
      {
        // Assign the field before SetProperties runs, because SetProperties reads values through
        // Executable and TaskHost.
        _executable = value;

        IDTSPropertiesProvider pp = value as IDTSPropertiesProvider;
        if (pp != null)
        {
          // An executable that does not provide properties leaves Properties null.
          SetProperties(pp.Properties);
        }
      }
    }

    //-----Task base properties copied from DtsContainer
    public string TaskName
    {
      get
      {
        if (TaskHost != null)
          return TaskHost.Name;
        else
          throw new Exception("Invalid task");
      }
    }

    public string TaskID
    {
      get
      {
        if (TaskHost != null)
          return TaskHost.ID;
        else
          throw new Exception("Invalid task");
      }
    }

    public string TaskDescription
    {
      get
      {
        if (TaskHost != null)
          return TaskHost.Description;
        else
          throw new Exception("Invalid task");
      }
    }

    //IDs of tasks and PCs that are contained inside this task
    public List<string> ContainedTaskIDs { get; set; }
    public List<string> ContainedPCIDs { get; set; }

    public bool IsEnabled
    {
      get
      {
        // A missing TaskHost counts as enabled.
        if ((TaskHost != null) && TaskHost.Disable == true)
          return false;
        else
          return true;
      }
    }

    //----- Task properties
    public List<DtsPropertySimple> Properties
    {
      get
      {
        return _properties;
      }
    }

    public void SetProperties(DtsProperties props)
    {
      //----1. Basic properties (add only those that can hold constant values (configurable properties - see the list further down)
      //       Properties obtained via reflection (eg. ConnectionManager.NewConnection) are NOT ADDED HERE
      _properties = new List<DtsPropertySimple>();

      foreach (var prop in props)
      {
        // Only readable properties with a simple type are kept, so each value can be shown as
        // text.
        if (prop.Get && prop.Type != TypeCode.Object)
        {
          var value = prop.GetValue(Executable);
          if (prop.Name == "LocaleID") //Show cultureinfo instead of LocaleID (LCID)
          {
            // For example, 1033 is shown as "en-US (1033)". An LCID the platform does not know
            // throws CultureNotFoundException.
            var ci = new CultureInfo(Convert.ToInt32(value));
            value = ci.Name + " ("+ value.ToString()  + ")";
          }
          if (prop.Name == "IsolationLevel") //Show enum names instead of ints
            value = Enum.GetName(typeof(DtsIsolationLevel), prop.GetValue(Executable));

          //Show enum names for ExecuteSQL task (Source and Resultset type)
          if (TaskHost.CreationName.StartsWith("Microsoft.SqlServer.Dts.Tasks.ExecuteSQLTask.ExecuteSQLTask")) 
          {
            if (prop.Name == "SqlStatementSourceType") //Show enum names instead of ints
              value = Enum.GetName(typeof(SqlStatementSourceType), prop.GetValue(Executable));

            if (prop.Name == "ResultSetType") //Show enum names instead of ints
              value = Enum.GetName(typeof(ResultSetType), prop.GetValue(Executable));
          }

          _properties.Add(new DtsPropertySimple(prop.Name, prop.Type, value));
        }
      }


      //----2. Properties of enumerator for ForEachLoop task (type and configuration)
      if (Executable is ForEachLoop)
      {
        var feLoop = Executable as ForEachLoop;

        foreach (var prop in feLoop.ForEachEnumerator.Properties)
        {
          // The prefix keeps enumerator settings apart from task settings of the same name in the
          // sorted list.
          _properties.Add(new DtsPropertySimple("Enumerator_" + prop.Name, TypeCode.String, prop.GetValue(feLoop.ForEachEnumerator)));
        }

        //3. Enumerator Type
        var enumeratorType ="";
        // EnumeratorType is added only when the enumerator has an inner object.
        if (feLoop.ForEachEnumerator.InnerObject != null)
        {
          enumeratorType = feLoop.ForEachEnumerator.InnerObject.GetType().Name;
          _properties.Add(new DtsPropertySimple("EnumeratorType", TypeCode.String, enumeratorType));
        }

        //4. CollectionEnumerator
        _properties.Add(new DtsPropertySimple("CollectionEnumerator", TypeCode.String, feLoop.ForEachEnumerator.CollectionEnumerator));
      }


      // Task 'basic' info in containing assembly but not listed in DtsContainer.Properties
      _properties.Add(new DtsPropertySimple("TransactionOption", TypeCode.String, TaskHost.TransactionOption.ToString()));
      _properties.Add(new DtsPropertySimple("LoggingMode", TypeCode.String, TaskHost.LoggingMode.ToString()));

      // Sorting uses DtsPropertySimple.CompareTo, which orders by Name with a culture-sensitive
      // comparison.
      _properties.Sort();
    }


  }

  /// <summary>
  /// Encapsulates task layout/positioning, itis on the design surface, in SSDT
  /// </summary>
  public class PrecedenceConstraintLayoutInfo
  {
    private Point[] _points;
    public Point[] Points
    {
      get { return _points; }
      internal set { _points = value; }
    }
  }

  /// <summary>
  /// Encapsulates precedence constraint information 
  /// </summary>
  public class PrecedenceConstraintWrapper
  {
    /// <summary>
    /// These defaults apply until set: evaluation by constraint only, on completion, with an empty
    /// expression.
    /// </summary>
    private PrecedenceConstraintEvalType _evalType = PrecedenceConstraintEvalType.Constraint;
    private DTSExecResult _value = DTSExecResult.Completion;
    private string _expression = "";

    private PrecedenceConstraintLayoutInfo _layoutInfo;
    private int _layer;

    private PrecedenceConstraint _precedenceConstraint;
    private List<DtsPropertySimple> _properties;

    //PC evaluation type
    public PrecedenceConstraintEvalType EvalType
    {
      get { return _evalType; }
      internal set { _evalType = value; }
    }
    public DTSExecResult Value
    {
      get { return _value; }
      internal set { _value = value; }
    }
    public string Expression
    {
      get { return _expression; }
      internal set { _expression = value; }
    }

    public PrecedenceConstraintLayoutInfo LayoutInfo
    {
      get { return _layoutInfo; }
      internal set { _layoutInfo = value; }
    }

    public int Layer
    {
      get { return _layer; }
      internal set
      {
        _layer = value;
      }
    }

    //-----PrecedenceConstraint - wrapper around the actual PC
    public PrecedenceConstraint PrecedenceConstraint
    {
      get { return _precedenceConstraint; }
      internal set
      {
        _precedenceConstraint = value;
        // The property list is rebuilt on every assignment, so the value must not be null, because
        // SetProperties reads its members.
        SetProperties();
      }
    }

    //------PC basic properties
    public string ID
    {
      get { return _precedenceConstraint.ID; }
    }

    public string Name
    {
      get { return _precedenceConstraint.Name; }
    }

    //------PC properties
    public List<DtsPropertySimple> Properties
    {
      get
      {
        return _properties;
      }
    }

    public void SetProperties()
    {
      _properties = new List<DtsPropertySimple>();

      var pc = _precedenceConstraint;
      _properties.Add(new DtsPropertySimple("CreationName", TypeCode.String, pc.CreationName));

      // An executable that is an EventsProvider is shown by its name, and any other by its
      // ToString text.
      _properties.Add(new DtsPropertySimple("ConstrainedExecutable", TypeCode.String,
                                             (pc.ConstrainedExecutable is EventsProvider) 
                                               ? ((pc.ConstrainedExecutable as EventsProvider).Name)
                                               : (pc.ConstrainedExecutable.ToString())));
      
      
      _properties.Add(new DtsPropertySimple("Description", TypeCode.String, pc.Description));
      _properties.Add(new DtsPropertySimple("EvalOp", TypeCode.String, pc.EvalOp));
      _properties.Add(new DtsPropertySimple("EvaluatesTrue", TypeCode.String, pc.EvaluatesTrue));
      _properties.Add(new DtsPropertySimple("Expression", TypeCode.String, pc.Expression));
      _properties.Add(new DtsPropertySimple("ID", TypeCode.String, pc.ID));
      _properties.Add(new DtsPropertySimple("LogicalAnd", TypeCode.String, pc.LogicalAnd));
      _properties.Add(new DtsPropertySimple("Name", TypeCode.String, pc.Name));

      _properties.Add(new DtsPropertySimple("PrecedenceExecutable", TypeCode.String,
                                             (pc.PrecedenceExecutable is EventsProvider)
                                               ? ((pc.PrecedenceExecutable as EventsProvider).Name)
                                               : (pc.PrecedenceExecutable.ToString())));

      _properties.Add(new DtsPropertySimple("Value", TypeCode.String, pc.Value));
    }


  }


  #endregion

  #region DTS Data Flow support
  /// <summary>
  /// Encapsulates dataflow task (DataflowTaskWrapper) component and column metadata
  /// </summary>
  public class DataflowTaskWrapper : TaskWrapper
  {

    private IDTSComponentMetaDataCollection100 _componentMetadataCollection;

    public DataflowTaskWrapper()
    {
    }

    public IDTSComponentMetaDataCollection100 ComponentMetadataCollection
    {
      get { return _componentMetadataCollection; }
      internal set { _componentMetadataCollection = value; }
    }

  }
  #endregion

  /// <summary>
  /// Encapsulates basic SSIS component properties
  /// </summary>
  public class DtsPropertySimple : IComparable
  {
    private TypeCode _type;
    private string _name;
    private object _value;

    public TypeCode Type
    {
      get { return _type; }
      internal set { _type = value; }
    }
    public string Name
    {
      get { return _name; }
      internal set { _name = value; }
    }
    public object Value
    {
      get { return _value; }
      internal set { _value = value; }
    }

    public DtsPropertySimple(string name, TypeCode type, object value)
    {
      _name = name;
      _type = type;
      _value = value;
    }

    /// <summary>
    /// Compares by Name only, and obj must be a DtsPropertySimple because its Name is read.
    /// </summary>
    public int CompareTo(object obj)
    {
      var o = obj as DtsPropertySimple;
      return String.Compare(this.Name, o.Name);
    }


    /// <summary>
    /// Two properties with the same name are equal even when their values or types differ.
    /// </summary>
    public override bool Equals(object obj)
    {
      var o = obj as DtsPropertySimple;
      return (String.Compare(this.Name, o.Name) == 0);
    }
  }
}
