// STAND-IN for the SSIS runtime assembly Microsoft.SqlServer.ManagedDTS, which ships only with SQL
// Server's host program and is served by no package registry. It holds just the members this
// project calls. Application.LoadPackage reads a package file (.dtsx: root DTS:Executable) and
// builds the package's tree from it: tasks, containers, connection managers and precedence
// constraints with their DTS:Property values. Nothing is validated, decrypted or executed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Microsoft.SqlServer.Dts.Runtime
{
    public enum DTSExecResult { Success = 0, Failure = 1, Completion = 2, Canceled = 3 }
    public enum DTSPrecedenceEvalOp { Expression = 1, Constraint = 2, ExpressionAndConstraint = 3, ExpressionOrConstraint = 4 }
    public enum DTSTransactionOption { NotSupported = 0, Supported = 1, Required = 2 }
    public enum DTSLoggingMode { UseParentSetting = 0, Enabled = 1, Disabled = 2 }
    public enum DTSPriorityClass { Default = 0, AboveNormal = 1, Normal = 2, BelowNormal = 3, Idle = 4 }
    public enum DTSPackageType { Default = 0, DTSWizard = 1, DTSDesigner = 2, SQLReplication = 3, DTSDesigner100 = 5, SQLDBMaint = 6 }
    public enum DTSProtectionLevel { DontSaveSensitive = 0, EncryptSensitiveWithUserKey = 1, EncryptSensitiveWithPassword = 2, EncryptAllWithPassword = 3, EncryptAllWithUserKey = 4, ServerStorage = 5 }

    /// <summary>
    /// Executable and IDTSEvents declare no members in this stub. In the runtime, Executable
    /// carries Execute and Validate, and IDTSEvents carries the event callbacks.
    /// </summary>
    public interface Executable { }
    public interface IDTSEvents { }
    public interface IDTSPropertiesProvider { DtsProperties Properties { get; } }
    public interface IDTSSequence
    {
        Executables Executables { get; }
        PrecedenceConstraints PrecedenceConstraints { get; }
    }

    public class Executables : List<Executable> { }
    public class Connections : List<ConnectionManager> { }
    public class PrecedenceConstraints : List<PrecedenceConstraint> { }

    public class Application
    {
        public string PackagePassword { get; set; }

        /// <summary>
        /// The events argument is never called and PackagePassword is never read. The runtime
        /// reports load problems through events and uses the password to open password-protected
        /// packages.
        /// </summary>
        public Package LoadPackage(string fileName, IDTSEvents events)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(fileName);
            }
            catch (XmlException ex)
            {
                throw new Exception(string.Format("The file '{0}' is not a package: {1}", fileName, ex.Message), ex);
            }
            XmlElement root = doc.DocumentElement;
            if (root.LocalName != "Executable" || root.NamespaceURI != DtsProperties.Namespace)
                throw new Exception(string.Format("The file '{0}' is not a package: its root element is not DTS:Executable.", fileName));
            return new Package(root, doc.OuterXml);
        }
    }

    /// <summary>
    /// The DTS:Property children of one element, under the runtime's names (ObjectName is Name,
    /// DTSID is ID, Disabled is Disable). A whole number is an Int32, anything else a String. The
    /// settings that the runtime exposes as typed members only are not enumerated.
    /// </summary>
    public class DtsProperties
    {
        internal const string Namespace = "www.microsoft.com/SqlServer/Dts";
        private static readonly Dictionary<string, string> RuntimeNames = new Dictionary<string, string> { { "ObjectName", "Name" }, { "DTSID", "ID" }, { "Disabled", "Disable" } };
        private static readonly string[] MemberOnly = { "TransactionOption", "LoggingMode", "PackagePriorityClass", "PackageType", "ProtectionLevel" };

        private readonly List<DtsProperty> _enumerated = new List<DtsProperty>();
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        internal DtsProperties(XmlElement element)
        {
            foreach (XmlElement child in Children(element, "Property"))
            {
                string name = child.GetAttribute("Name", Namespace);
                string runtimeName;
                if (RuntimeNames.TryGetValue(name, out runtimeName))
                    name = runtimeName;
                int number;
                object value = int.TryParse(child.InnerText, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number) ? (object)number : child.InnerText;
                _values[name] = value;
                if (Array.IndexOf(MemberOnly, name) < 0)
                    _enumerated.Add(new DtsProperty(name, value));
            }
        }

        internal static IEnumerable<XmlElement> Children(XmlElement element, string localName)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node is XmlElement && node.LocalName == localName && node.NamespaceURI == Namespace)
                    yield return (XmlElement)node;
            }
        }

        internal string Text(string name)
        {
            object value;
            return _values.TryGetValue(name, out value) ? value.ToString() : "";
        }

        internal int Number(string name)
        {
            object value;
            return _values.TryGetValue(name, out value) && value is int ? (int)value : 0;
        }

        public PropertyEnumerator GetEnumerator()
        {
            return new PropertyEnumerator(_enumerated);
        }
    }

    public class PropertyEnumerator
    {
        private readonly List<DtsProperty> _properties;
        private int _index = -1;

        internal PropertyEnumerator(List<DtsProperty> properties)
        {
            _properties = properties;
        }

        public DtsProperty Current { get { return _properties[_index]; } }

        public bool MoveNext()
        {
            return ++_index < _properties.Count;
        }
    }

    public class DtsProperty
    {
        private readonly object _value;

        internal DtsProperty(string name, object value)
        {
            Name = name;
            _value = value;
            Type = Convert.GetTypeCode(value);
        }

        public string Name { get; private set; }
        public TypeCode Type { get; private set; }
        /// <summary>
        /// Get is always true here. In the runtime it is false for a property that cannot be read,
        /// such as a password.
        /// </summary>
        public bool Get { get { return true; } }

        /// <summary>
        /// Each object keeps its own property list, so the value read from its file is returned.
        /// </summary>
        public object GetValue(object o)
        {
            return _value;
        }
    }

    public class DtsContainer : Executable, IDTSPropertiesProvider
    {
        internal DtsContainer(XmlElement element)
        {
            Properties = new DtsProperties(element);
            CreationName = element.GetAttribute("ExecutableType", DtsProperties.Namespace);
        }

        public DtsProperties Properties { get; private set; }
        public string CreationName { get; private set; }
        public string ID { get { return Properties.Text("ID"); } }
        public string Name { get { return Properties.Text("Name"); } }
        public string Description { get { return Properties.Text("Description"); } }
        public bool Disable { get { return Properties.Number("Disable") != 0; } }
        public DTSTransactionOption TransactionOption { get { return (DTSTransactionOption)Properties.Number("TransactionOption"); } }
        public DTSLoggingMode LoggingMode { get { return (DTSLoggingMode)Properties.Number("LoggingMode"); } }
    }

    public class EventsProvider : DtsContainer
    {
        internal EventsProvider(XmlElement element) : base(element) { }
    }

    public class TaskHost : EventsProvider
    {
        internal TaskHost(XmlElement element) : base(element) { }
    }

    /// <summary>
    /// A container: its DTS:Executable children and the precedence constraints between them.
    /// </summary>
    public class Sequence : EventsProvider, IDTSSequence
    {
        internal Sequence(XmlElement element) : base(element)
        {
            Executables = new Executables();
            PrecedenceConstraints = new PrecedenceConstraints();
            Dictionary<string, Executable> byID = new Dictionary<string, Executable>();
            foreach (XmlElement child in DtsProperties.Children(element, "Executable"))
            {
                DtsContainer executable = Create(child);
                Executables.Add(executable);
                byID[executable.ID] = executable;
            }
            foreach (XmlElement child in DtsProperties.Children(element, "PrecedenceConstraint"))
            {
                PrecedenceConstraints.Add(new PrecedenceConstraint(child, byID));
            }
        }

        public Executables Executables { get; private set; }
        public PrecedenceConstraints PrecedenceConstraints { get; private set; }

        private static DtsContainer Create(XmlElement element)
        {
            switch (element.GetAttribute("ExecutableType", DtsProperties.Namespace))
            {
                case "STOCK:SEQUENCE":
                // A For Loop becomes a plain Sequence here, while the runtime gives it its own
                // ForLoop type, so a type test for ForLoop never matches in this stub.
                case "STOCK:FORLOOP":
                    return new Sequence(element);
                case "STOCK:FOREACHLOOP":
                    return new ForEachLoop(element);
                default:
                    return new TaskHost(element);
            }
        }
    }

    public class ForEachLoop : Sequence
    {
        internal ForEachLoop(XmlElement element) : base(element)
        {
            foreach (XmlElement child in DtsProperties.Children(element, "ForEachEnumerator"))
                ForEachEnumerator = new ForEachEnumeratorHost(child);
        }

        public ForEachEnumeratorHost ForEachEnumerator { get; private set; }
    }

    public class ForEachEnumeratorHost
    {
        internal ForEachEnumeratorHost(XmlElement element)
        {
            Properties = new DtsProperties(element);
        }

        public DtsProperties Properties { get; private set; }

        /// <summary>
        /// The enumerator's own object is never instantiated by this stand-in.
        /// </summary>
        public object InnerObject { get { return null; } }
        public bool CollectionEnumerator { get { return Properties.Number("CollectionEnumerator") != 0; } }
    }

    public class Package : Sequence
    {
        private readonly string _xml;

        internal Package(XmlElement element, string xml) : base(element)
        {
            _xml = xml;
            Connections = new Connections();
            foreach (XmlElement child in DtsProperties.Children(element, "ConnectionManager"))
                Connections.Add(new ConnectionManager(child));
        }

        public Connections Connections { get; private set; }
        public DTSPriorityClass PackagePriorityClass { get { return (DTSPriorityClass)Properties.Number("PackagePriorityClass"); } }
        public DTSPackageType PackageType { get { return (DTSPackageType)Properties.Number("PackageType"); } }
        public DTSProtectionLevel ProtectionLevel { get { return (DTSProtectionLevel)Properties.Number("ProtectionLevel"); } }

        /// <summary>
        /// Returns the XML kept since LoadPackage and ignores events, whereas the runtime
        /// serializes the package object as it currently stands.
        /// </summary>
        public void SaveToXML(out string packageXml, IDTSEvents events)
        {
            packageXml = _xml;
        }
    }

    public class ConnectionManager
    {
        private readonly DtsProperties _properties;

        internal ConnectionManager(XmlElement element)
        {
            _properties = new DtsProperties(element);
        }

        public string ID { get { return _properties.Text("ID"); } }
    }

    /// <summary>
    /// Its two DTS:Executable IDREF children name sibling executables; DTS:IsFrom="-1" marks the
    /// precedence side.
    /// </summary>
    public class PrecedenceConstraint
    {
        private readonly DtsProperties _properties;

        internal PrecedenceConstraint(XmlElement element, Dictionary<string, Executable> executables)
        {
            _properties = new DtsProperties(element);
            foreach (XmlElement end in DtsProperties.Children(element, "Executable"))
            {
                Executable executable = executables[end.GetAttribute("IDREF")];
                if (end.GetAttribute("IsFrom", DtsProperties.Namespace) == "-1")
                    PrecedenceExecutable = executable;
                else
                    ConstrainedExecutable = executable;
            }
        }

        public string ID { get { return _properties.Text("ID"); } }
        public string Name { get { return _properties.Text("Name"); } }
        public string Description { get { return _properties.Text("Description"); } }
        public string CreationName { get { return _properties.Text("CreationName"); } }
        public DTSPrecedenceEvalOp EvalOp { get { return (DTSPrecedenceEvalOp)_properties.Number("EvalOp"); } }
        public DTSExecResult Value { get { return (DTSExecResult)_properties.Number("Value"); } }
        public bool LogicalAnd { get { return _properties.Number("LogicalAnd") != 0; } }
        public bool EvaluatesTrue { get { return _properties.Number("EvaluatesTrue") != 0; } }
        public string Expression { get { return _properties.Text("Expression"); } }
        public Executable PrecedenceExecutable { get; private set; }
        public Executable ConstrainedExecutable { get; private set; }
    }
}

namespace Microsoft.SqlServer.Dts.Pipeline.Wrapper
{
    public interface IDTSComponentMetaDataCollection100 { }
}

namespace Microsoft.SqlServer.Dts.Tasks.ExecuteSQLTask
{
    public enum SqlStatementSourceType { DirectInput = 1, FileConnection = 2, Variable = 3 }
    public enum ResultSetType { ResultSetType_None = 1, ResultSetType_SingleRow = 2, ResultSetType_Rowset = 3, ResultSetType_XML = 4 }
}
