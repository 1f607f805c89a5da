/*
 * Loads an SSIS package, flattens its control flow into task and precedence-constraint wrappers,
 * attaches designer layout read from the package file, and hands the results to a chosen log
 * parser. The constructor registers the three log parsers by name; callers list them with
 * GetParserList, get a source dialog from GetLogSelectionDialog, then call Parse with the same
 * name. Parse walks the package object model first, recursing through containers, and only then
 * calls GenerateDTA. GenerateDTA reads the package file again as raw XML and matches layout
 * entries to the collected wrappers by ID. Progress messages go to subscribers at fixed
 * milestones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.Dts.Runtime;
using Utilities;
using System.Drawing;
using System.Xml;
using CoreComponents;

namespace SSISPackageAndLogParser
{
    public class ParseManager
    {
        /// <summary>
        /// Backing delegate for the Progress event; it is null until a handler is added and becomes
        /// null again when the last one is removed.
        /// </summary>
        private ProgressEventHandler _progress;

        public event ProgressEventHandler Progress
        {
            add
            {
                _progress += value;                
            }
            remove
            {
                _progress -= value;
            }
        }

        /// <summary>
        /// Calls subscribers synchronously; the null check skips the call when nobody has
        /// subscribed, since invoking a null delegate throws. Parse always passes an empty second
        /// message.
        /// </summary>
        private void RaiseProgressEvent(string message1, string message2)
        {
            if (_progress != null)
            {
                _progress(message1, message2);
            }
        }
        /// <summary>
        /// Maps each parser's Name to its one shared instance; the logFormat given to Parse must
        /// match one of these keys exactly.
        /// </summary>
        Dictionary<string, ILogParser> _logParsers;


        public ParseManager()
        {
            _logParsers = new Dictionary<string, ILogParser>();
            // Dictionary.Add throws on a duplicate key, so the three Name values must differ or
            // construction fails.
            _logParsers.Add(TextLogParser.Name,new TextLogParser());
            _logParsers.Add(XMLLogParser.Name, new XMLLogParser());
            _logParsers.Add(SqlTableLogParser.Name, new SqlTableLogParser());
        }

        /// <summary>
        /// One dialog of each kind, reused on every call; the file dialog serves both the text and
        /// XML parsers, which is why GetLogSelectionDialog resets its Filter each time.
        /// </summary>
        FileLogSourceSelectionDialog _fileLogSourceSelectionDialog = new FileLogSourceSelectionDialog();
        SQLTableSelectionDialog _sqlTableSourceSelectionDialog = new SQLTableSelectionDialog();

        public List<string> GetParserList()
        {
            return _logParsers.Keys.ToList();
        }

        public ILogSourceSelectionDialog GetLogSelectionDialog(string logParserName)
        {
            if (logParserName == TextLogParser.Name)
            {
                // Clearing the Filter keeps the XML filter left by an earlier XML selection from
                // carrying over to a text-log selection.
                _fileLogSourceSelectionDialog.Filter = "";
                return _fileLogSourceSelectionDialog;
            }
            else if (logParserName == XMLLogParser.Name)
            {
                _fileLogSourceSelectionDialog.Filter = "XML file|*.xml|All files|*.*";
                return _fileLogSourceSelectionDialog;
            }
            else if (logParserName == SqlTableLogParser.Name)
            {
                return _sqlTableSourceSelectionDialog;
            }

            throw new System.Exception("Unknown log source.");
        }

        public PackageAndLogCollections Parse(string packagePath, string logPath,
             string logFormat, string packagePassword, string dateTimeFormat, bool parseLogOnly)
        {
            RaiseProgressEvent("Loading package ...", "");

            PackageAndLogCollections collections = new PackageAndLogCollections();
            // The parser is looked up before the package loads, so an unknown format name throws
            // KeyNotFoundException before any package work is done.
            ILogParser parser = _logParsers[logFormat];
            // In log-only mode the package is never loaded, so Package, Tasks, ConnectionManagers
            // and PrecedenceConstraints are not filled by this method.
            if (!parseLogOnly)
            {
                Microsoft.SqlServer.Dts.Runtime.Application app = new Microsoft.SqlServer.Dts.Runtime.Application();
                // A null password leaves the Application's password untouched.
                if (packagePassword != null)
                {
                    app.PackagePassword = packagePassword;
                }
                Microsoft.SqlServer.Dts.Runtime.Package package = app.LoadPackage(packagePath, null);
                RaiseProgressEvent("Parsing package objects - 0%", "");
                string xmlDef;
                package.SaveToXML(out xmlDef, null);
                collections.Package = package;
                collections.Tasks = new List<TaskWrapper>();
                collections.ConnectionManagers = new List<ConnectionManager>();
                collections.PrecedenceConstraints = new List<PrecedenceConstraintWrapper>();

                // Top-level executables take the progress span from 0% to 40%. With 8 of them the
                // step is 5, and because counter is post-incremented the reports read 0%, 5% …
                // 35%, before the explicit 40%. With no executables the division gives infinity,
                // but the loop never runs. A large container advances the bar by only one step.
                int totalExecutables = package.Executables.Count;

                float increment = 40f / totalExecutables;
                int counter = 0;
                foreach (Executable ex in package.Executables)
                {
                    AddExecutableToCollectionRecursive(collections, ex);
                    RaiseProgressEvent(string.Format("Parsing package objects - {0}%", Math.Round(increment * counter++)), "");
                }
                RaiseProgressEvent("Parsing package objects - 40%", "");

                foreach (ConnectionManager cm in package.Connections)
                {
                    collections.ConnectionManagers.Add(cm);
                }

                // Only constraints placed directly on the package are handled here, and they get
                // no Layer. Those inside containers are gathered during the recursive walk and
                // marked Layer 1.
                foreach (PrecedenceConstraint pc in package.PrecedenceConstraints)
                {
                    PrecedenceConstraintWrapper pcw = new PrecedenceConstraintWrapper();
                    pcw.EvalType = (PrecedenceConstraintEvalType)pc.EvalOp;
                    pcw.Expression = pc.Expression;
                    pcw.Value = (CoreComponents.DTSExecResult)pc.Value;
                    pcw.PrecedenceConstraint = pc;
                    collections.PrecedenceConstraints.Add(pcw);
                }
                RaiseProgressEvent("Parsing package objects - 60%", "");

                // Layout is read only after every task and constraint wrapper exists, because
                // GenerateDTA looks each one up by ID.
                GenerateDTA(packagePath, collections);
            }

            RaiseProgressEvent("Parsing log file - 0%", "");

            // The parseLogOnly flag is passed through along with the package lists, which this
            // method leaves unfilled in log-only mode.
            collections.LogRecords = parser.Parse(logPath, collections.TaskHosts, collections.ConnectionManagers, dateTimeFormat, parseLogOnly);
            RaiseProgressEvent("Parsing log file - 100%", "");

            return collections;
        }

        /// <summary>
        /// Pre-order depth-first walk: each executable joins the flat Tasks list before its
        /// children, so a container always precedes its contents. ContainedTaskIDs holds only
        /// direct children, and the wrapper is returned so the calling level can record its TaskID.
        /// </summary>
        TaskWrapper AddExecutableToCollectionRecursive(PackageAndLogCollections collections, Executable ex)
        {
            TaskWrapper taskWrapper = new TaskWrapper();
            taskWrapper.Executable = ex;
            // Anything implementing IDTSSequence is treated as a container whose executables and
            // constraints are walked; every other executable becomes a leaf task with no Layer
            // assignment.
            if (ex is IDTSSequence)
            {
                taskWrapper.Layer = 0;
                taskWrapper.IsContainer = true;
                collections.Tasks.Add(taskWrapper);
                IDTSSequence iseq = taskWrapper.Executable as IDTSSequence;
                foreach (Executable child in iseq.Executables)
                {
                    taskWrapper.ContainedTaskIDs.Add(AddExecutableToCollectionRecursive(collections, child).TaskID);
                }

                // Each constraint inside a container is wrapped with Layer 1, and its ID is
                // recorded on the container. It then goes into the same flat list as the
                // package-level constraints.
                foreach (PrecedenceConstraint pc in iseq.PrecedenceConstraints)
                {
                    PrecedenceConstraintWrapper pcw = new PrecedenceConstraintWrapper();
                    pcw.PrecedenceConstraint = pc;
                    pcw.Layer = 1;
                    pcw.EvalType = (PrecedenceConstraintEvalType)pc.EvalOp;
                    pcw.Expression = pc.Expression;
                    pcw.Value = (CoreComponents.DTSExecResult)pc.Value;
                    taskWrapper.ContainedPCIDs.Add(pcw.ID);
                    collections.PrecedenceConstraints.Add(pcw);
                }
            }
            else
            {
                collections.Tasks.Add(taskWrapper);

            }
            return taskWrapper;
        }

        public void ParsePackage()
        {
            
        }

        /// <summary>
        /// Reads the package file as plain XML, separately from the object model loaded earlier. It
        /// takes the designer layout document stored in a package variable and copies positions and
        /// sizes onto the existing wrappers.
        /// </summary>
        private void GenerateDTA(string packagePath, PackageAndLogCollections collections)
        {
            XmlDocument doc = new XmlDocument();
            // A null XmlResolver stops the loader from fetching external DTDs or entities
            // referenced by the file.
            doc.XmlResolver = null;
            doc.Load(packagePath);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("DTS", "www.microsoft.com/SqlServer/Dts");
            nsmgr.AddNamespace("SQLTASK", "www.microsoft.com/sqlserver/dts/tasks/sqltask");


            // Selects the PackageVariable whose Namespace property is dts-designer-1.0 and returns
            // its sibling PackageVariableValue property, whose text must start with <Package; that
            // text is itself an XML document.
            string xpath = "/DTS:Executable/DTS:PackageVariable/DTS:Property [@DTS:Name='Namespace' and text()='dts-designer-1.0']/../DTS:Property [@DTS:Name='PackageVariableValue' and starts-with(text(), '<Package')]";
            XmlNode node = doc.SelectSingleNode(xpath, nsmgr);
            // A package without that variable, such as one saved in a newer format, has no layout
            // here; its tasks and constraints are left without one.
            if (node == null)
                return;
            XmlDocument xmlDTA = new XmlDocument();
            xmlDTA.XmlResolver = null;
            // InnerText yields the unescaped markup, which is parsed as a separate document.
            xmlDTA.LoadXml(node.InnerText);
            XmlNamespaceManager nsmgrDTA = new XmlNamespaceManager(xmlDTA.NameTable);
            nsmgrDTA.AddNamespace("dwd", "http://schemas.microsoft.com/DataWarehouse/Designer/1.0");

            int packageLeft = 0;
            int packageTop = 0;
            string packageLeftXpath = "/Package/dwd:DtsControlFlowDiagram/dwd:BoundingLeft";
            XmlNode packageLeftNode = xmlDTA.SelectSingleNode(packageLeftXpath, nsmgrDTA);
            if (packageLeftNode != null)
            {
                packageLeft = Convert.ToInt32(packageLeftNode.InnerText);
            }
            string packageTopXpath = "/Package/dwd:DtsControlFlowDiagram/dwd:BoundingTop";
            XmlNode packageTopNode = xmlDTA.SelectSingleNode(packageTopXpath, nsmgrDTA);
            if (packageTopNode != null)
            {
                packageTop = Convert.ToInt32(packageTopNode.InnerText);
            }
            collections.PackageBounds = new Point(packageLeft, packageTop);

            // Elements below Layout carry no prefix, so they must be in no namespace to match.
            // Size is the diagram's x and y minus the bounds: x 1200 with BoundingLeft 200 gives
            // width 1000. If the element is missing, PackageSize is not set.
            string packageSizeXpath = "/Package/dwd:DtsControlFlowDiagram/dwd:Layout/dds/diagram";
            XmlNode packageSizeNode = xmlDTA.SelectSingleNode(packageSizeXpath, nsmgrDTA);
            if (packageSizeNode != null)
            {
                collections.PackageSize = new Size(
                    Convert.ToInt32(packageSizeNode.Attributes["x"].Value) - collections.PackageBounds.X,
                    Convert.ToInt32(packageSizeNode.Attributes["y"].Value) - collections.PackageBounds.Y);
            }

            // Matches the property whose LogicalObject value equals the task's ID, then climbs
            // past ddsxmlobj and layoutobject to the ddscontrol element. Its left, top, width and
            // height attributes give the task's box.
            string taskLayoutXPathFormat = "/Package/dwd:DtsControlFlowDiagram/dwd:Layout/dds/ddscontrol/layoutobject/ddsxmlobj/property [@name='LogicalObject' and @value='{0}']/../../..";
            foreach (TaskWrapper tw in collections.Tasks)
            {
                string taskLayoutXpath = string.Format(taskLayoutXPathFormat, tw.TaskHost.ID);
                XmlNode taskNode = xmlDTA.SelectSingleNode(taskLayoutXpath, nsmgrDTA);

                // Tasks with no matching entry get no LayoutInfo. A non-numeric value makes
                // Convert.ToInt32 throw, and a missing attribute makes the indexer return null, so
                // one malformed entry stops the whole parse.
                if (taskNode != null)
                {
                    tw.LayoutInfo = new TaskLayoutInfo();
                    tw.LayoutInfo.Location = new Point(Convert.ToInt32(taskNode.Attributes["left"].Value), Convert.ToInt32(taskNode.Attributes["top"].Value));
                    tw.LayoutInfo.CaptionSize = new Size(Convert.ToInt32(taskNode.Attributes["width"].Value), Convert.ToInt32(taskNode.Attributes["height"].Value));

                    if (tw.IsContainer)
                    {
                        XmlNode taskPropertytNode = taskNode.SelectSingleNode("layoutobject/ddsxmlobj");
                        if (taskPropertytNode != null)
                        {
                            XmlNode captionHeightTaskNode = taskPropertytNode.SelectSingleNode("property [@name='CaptionHeight']");
                            XmlNode collapsedWidthTaskNode = taskPropertytNode.SelectSingleNode("property [@name='CollapsedWidth']");

                            XmlNode taskRealHeightTaskNode = taskPropertytNode.SelectSingleNode("property [@name='RealHeight']");
                            XmlNode taskRealWidthTaskNode = taskPropertytNode.SelectSingleNode("property [@name='RealWidth']");

                            // Each value starts from the control's own height or width and is
                            // replaced only by the properties that are present.
                            int realHeight = tw.LayoutInfo.CaptionSize.Height;
                            int realWidth = tw.LayoutInfo.CaptionSize.Width;
                            int captionHeight = tw.LayoutInfo.CaptionSize.Height;
                            int captionWidth = tw.LayoutInfo.CaptionSize.Width;
                            if (captionHeightTaskNode != null)
                            {
                                captionHeight = Convert.ToInt32(captionHeightTaskNode.Attributes["value"].Value);
                            }

                            if (collapsedWidthTaskNode != null)
                            {
                                captionWidth = Convert.ToInt32(collapsedWidthTaskNode.Attributes["value"].Value);
                            }

                            // RealHeight is used only when it exceeds the control's height, and
                            // then the caption height is added: control height 40, CaptionHeight
                            // 20 and RealHeight 300 give 320.
                            if (taskRealHeightTaskNode != null && Convert.ToInt32(taskRealHeightTaskNode.Attributes["value"].Value) > realHeight)
                            {
                                realHeight = Convert.ToInt32(taskRealHeightTaskNode.Attributes["value"].Value) + captionHeight;
                            }

                            // RealWidth likewise wins only when it is larger than the control's
                            // width, but nothing is added to it.
                            if (taskRealWidthTaskNode != null && Convert.ToInt32(taskRealWidthTaskNode.Attributes["value"].Value) > realWidth)
                            {
                                realWidth = Convert.ToInt32(taskRealWidthTaskNode.Attributes["value"].Value);
                            }

                            // Both sizes share the wider of the real and caption widths, so
                            // CollapsedWidth 120 and RealWidth 400 give 400. CaptionSize keeps the
                            // caption height, while RealSize uses the real height.
                            int newCaptionWidth = realWidth > captionWidth ? realWidth : captionWidth;

                            tw.LayoutInfo.CaptionSize = new Size(newCaptionWidth, captionHeight);
                            tw.LayoutInfo.RealSize = new Size(newCaptionWidth, realHeight);

                            XmlNode CollapsedTaskNode = taskPropertytNode.SelectSingleNode("property [@name='Collapsed']");
                            if (CollapsedTaskNode != null)
                            {
                                // Any non-zero value counts as collapsed; when the property is
                                // absent, Collapsed is not assigned.
                                tw.LayoutInfo.Collapsed = Convert.ToInt32(CollapsedTaskNode.Attributes["value"].Value) != 0;
                            }
                        }
                    }
                }
            }

            // Uses the same LogicalObject match as tasks, then goes on to the ddscontrol's
            // connector/point children, which trace the constraint's line in document order.
            string precedenceConstraintXPathFormat = "/Package/dwd:DtsControlFlowDiagram/dwd:Layout/dds/ddscontrol/layoutobject/ddsxmlobj/property [@name='LogicalObject' and @value='{0}']/../../../connector/point";
            foreach (PrecedenceConstraintWrapper pcw in collections.PrecedenceConstraints)
            {
                string precedenceConstraintXpath = string.Format(precedenceConstraintXPathFormat, pcw.ID);
                XmlNodeList precedenceConstraintNodes = xmlDTA.SelectNodes(precedenceConstraintXpath, nsmgrDTA);

                // The array is sized from the match count and filled in document order. When
                // nothing matches, the constraint still gets a LayoutInfo with an empty Points
                // array.
                if (precedenceConstraintNodes != null)
                {
                    pcw.LayoutInfo = new PrecedenceConstraintLayoutInfo();

                    pcw.LayoutInfo.Points = new Point[precedenceConstraintNodes.Count];
                    int counter = 0;
                    foreach (XmlNode precedenceConstraintNode in precedenceConstraintNodes)
                    {
                        Point point = new Point(
                            Convert.ToInt32(precedenceConstraintNode.Attributes["x"].Value),
                            Convert.ToInt32(precedenceConstraintNode.Attributes["y"].Value));

                        pcw.LayoutInfo.Points[counter++] = point;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pairs one log record with two flags. New instances start outside the executing phase, with a
    /// time-offset reset pending.
    /// </summary>
    public class LogParseInfo
    {
        public LogFormat LogRecord;
        public bool IsInExecutingPhase = false;
        public bool ResetTaskTimeOffsetForNextEvent = true;
    }
}
