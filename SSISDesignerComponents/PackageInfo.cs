/*
 * Represents the package itself as a debuggable element of the design surface, exposing its ID,
 * name and a flattened, sorted property list. Assigning Package rebuilds that list from the
 * package's readable properties, turns a few values into readable text, and adds several package
 * settings as strings. The element never reports a mouse hit, its mouse handlers are empty, and it
 * only repaints the host canvas on request.
 */
using System;
using System.Collections.Generic;
using Microsoft.SqlServer.Dts.Runtime;
using CoreComponents;
using System.Drawing;
using System.Windows.Forms;

namespace SSISDesignerComponents {
    public class PackageInfo : ClickableControl, IDebugableComponent {

        private Package _package;
        private bool _isBreakpointSet;
        private List<DtsPropertySimple> _packageProperties;
        private bool _isSelected;


        /// <summary>
        /// Leaves Host and RuntimeInfo unset.
        /// </summary>
        private PackageInfo() {

        }
        public PackageInfo(DesignSurface designSurface) {
            Host = designSurface;
            RuntimeInfo = new TaskRuntimeInfo();
        }
        public TaskRuntimeInfo RuntimeInfo { get; set; }


        public object AssociatedObject { get { return this; } }
        /// <summary>
        /// Falls back to an empty string while no package is assigned, and ObjName does the same.
        /// </summary>
        public string ID {
            get {
                if (_package != null) {
                    return _package.ID;
                } else {
                    return "";
                }
            }
        }
        public string ObjName {
            get {
                if (_package != null) {
                    return _package.Name;
                } else {
                    return "";
                }
            }
        }
        bool IDebugableComponent.IsSelected { get { return _isSelected; } }


        public bool IsBreakpointSet { get { return _isBreakpointSet; } set { _isBreakpointSet = value; } }
        /// <summary>
        /// The field is stored before SetProperties runs, because SetProperties reads values from
        /// _package. Assigning null keeps the previous property list.
        /// </summary>
        public Package Package { get { return _package; } set { _package = value; if (value !=null) SetProperties(value.Properties); } }
        public List<DtsPropertySimple> PackageProperties { get { return _packageProperties; } }
        /// <summary>
        /// Values are read from _package whatever props is passed in, and each call replaces the
        /// list rather than appending to it.
        /// </summary>
        public void SetProperties(DtsProperties props) {
            _packageProperties = new List<DtsPropertySimple>();
            PropertyEnumerator e = props.GetEnumerator();
            DtsProperty prop;
            while (e.MoveNext()) {
                prop = e.Current;
                // Keeps only readable properties whose type code is not Object, so complex objects
                // are skipped.
                if (prop.Get && prop.Type != TypeCode.Object) {
                    object value = prop.GetValue(_package);
                    if (prop.Name == "LocaleID") {
                        // LocaleID becomes the culture name followed by the numeric ID in
                        // parentheses.
                        System.Globalization.CultureInfo cInfo = new System.Globalization.CultureInfo(Convert.ToInt32(value));
                        value = cInfo.Name + " (" + value.ToString() + ")";
                    }
                    if (prop.Name == "IsolationLevel") {
                        value = Enum.GetName(typeof(CoreComponents.DtsIsolationLevel), prop.GetValue(_package));
                    }
                    _packageProperties.Add(new DtsPropertySimple(prop.Name, prop.Type, value));
                }
            }
            // These five settings are added after the loop as the string form of their values.
            _packageProperties.Add(new DtsPropertySimple("TransactionOption", TypeCode.String, _package.TransactionOption.ToString()));
            _packageProperties.Add(new DtsPropertySimple("LoggingMode", TypeCode.String, _package.LoggingMode.ToString()));
            _packageProperties.Add(new DtsPropertySimple("PackagePriorityClass", TypeCode.String, _package.PackagePriorityClass.ToString()));
            _packageProperties.Add(new DtsPropertySimple("PackageType", TypeCode.String, _package.PackageType.ToString()));
            _packageProperties.Add(new DtsPropertySimple("ProtectionLevel", TypeCode.String, _package.ProtectionLevel.ToString()));
            // Sorting relies on DtsPropertySimple's own comparison.
            _packageProperties.Sort();

        }

        public override bool IsHit(Point point) {
            // Always false, so this element claims no point on the surface.
            return false;
        }



        public override void OnMouseClicked(System.Windows.Forms.MouseEventArgs arg) {
            
        }

        public override void OnMouseEntered() {
            
        }

        public override void OnMouseLeft() {
            
        }

        public override void Repaint() {
            Host.Canvas.Invalidate();
        }

    }
}
