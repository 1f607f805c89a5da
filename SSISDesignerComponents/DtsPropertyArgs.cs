using System;
using System.Collections.Generic;
using CoreComponents;

namespace SSISDesignerComponents
{
    /// <summary>
    /// The selected item's name, kind ("Package", "Task", "Precedence Constraint"), properties and,
    /// for a package or task, the component itself.
    /// </summary>
    public class DtsPropertyArgs : EventArgs
    {
        public DtsPropertyArgs(string name, string type, List<DtsPropertySimple> properties, IDebugableComponent component)
        {
            Name = name;
            Type = type;
            Properties = properties;
            Component = component;
        }

        public string Name { get; private set; }
        public string Type { get; private set; }
        public List<DtsPropertySimple> Properties { get; private set; }
        public IDebugableComponent Component { get; private set; }
    }
}
