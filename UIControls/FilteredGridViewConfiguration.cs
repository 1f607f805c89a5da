/*
 * Loads filter settings from XML into two lists, column filters and row filters, and turns them
 * into WinForms controls on two panels. FromXMLFile opens a reader and hands the root element to
 * FromXML, which sorts each list by its SortOrder element and converts each child element's text,
 * mapping the ControlType text through GetFilterControlType. Build needs both lists set first: it
 * disposes and replaces each panel's contents, asking each ColumnFilter for a CheckBox and each
 * RowFilter for a control built against the table's rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Data;

namespace UIControls
{
    public class FilteredGridViewConfiguration
    {
        public List<ColumnFilter> ColumnFilters { get; set; }
        public List<RowFilter> RowFilters { get; set; }

        /// <summary>
        /// Matching ignores case, so "Date" and "DATE" both give Date; any other text, empty
        /// included, gives Unknown, while a null name throws at ToLower.
        /// </summary>
        public static FilterControlType GetFilterControlType(string controlTypeName)
        {
            switch (controlTypeName.ToLower())
            {
                case "integer":
                    return FilterControlType.Integer;
                case "decimal":
                    return FilterControlType.Decimal;
                case "text":
                    return FilterControlType.Text;
                case "date":
                    return FilterControlType.Date;
                case "multiselectlist":
                    return FilterControlType.MultiSelectList;
              
                default:
                    break;
            }
            return FilterControlType.Unknown;
        }

        public static FilteredGridViewConfiguration FromXMLFile(string path)
        {
            // DTDs are skipped and no resolver is set, so a DOCTYPE in the file is ignored and no
            // external resource is fetched while loading.
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(path, settings))
            {
                XElement node = XElement.Load(reader);
                return FromXML(node);
            }
        }

        public static FilteredGridViewConfiguration FromXML(XElement node)
        {
            FilteredGridViewConfiguration fc = new FilteredGridViewConfiguration();

            // Each ColumnFilter element needs all six child elements: a missing one makes .Value
            // throw, and text that won't parse as int or bool throws FormatException. Order is
            // ascending by SortOrder, so elements with SortOrder 3, 1, 2 come out as 1, 2, 3. A
            // missing ColumnFilters element also throws.
            var columnFilters = from x in node.Element("ColumnFilters").Elements("ColumnFilter").OrderBy(x => Convert.ToInt32(x.Element("SortOrder").Value))
                           select new ColumnFilter()
                           {
                               FilterDisplayName = Convert.ToString(x.Element("FilterDisplayName").Value),
                               DataPropertyName = Convert.ToString(x.Element("DataPropertyName").Value),
                               IsEnabled = Convert.ToBoolean(x.Element("IsEnabled").Value),
                               SortOrder = Convert.ToInt32(x.Element("SortOrder").Value),
                               ColumnHeaderText = Convert.ToString(x.Element("ColumnHeaderText").Value),
                               ColumnWidth = Convert.ToInt32(x.Element("ColumnWidth").Value)
                           };

            // Row filters follow the same rules; IsEnabled is not read, so each starts false, and
            // an unrecognised ControlType becomes Unknown, for which RowFilter.Build adds only its
            // checkbox.
            var rowFilters = from x in node.Element("RowFilters").Elements("RowFilter").OrderBy(x => Convert.ToInt32(x.Element("SortOrder").Value))
                         select new RowFilter()
                         {
                             FilterDisplayName = Convert.ToString(x.Element("FilterDisplayName").Value),
                             DataPropertyName = Convert.ToString(x.Element("DataPropertyName").Value),
                             ControlType = GetFilterControlType(Convert.ToString(x.Element("ControlType").Value)),
                             SortOrder = Convert.ToInt32(x.Element("SortOrder").Value),
                             Criterions = Convert.ToString(x.Element("Criterions").Value)
                            
                         };

            // Both queries are deferred, so all parsing, and any exception from bad XML, happens
            // here when ToList runs.
            fc.ColumnFilters = columnFilters.ToList();
            fc.RowFilters = rowFilters.ToList();

            return fc;
        }

        /// <summary>
        /// Builds Filter Controls against given datatable
        /// </summary>
        public void Build(string baseName, 
            Control panelCols, 
            Control panelRows, 
            DataTable dataSource, 
            ToolTip tooltipCtl)
        {
            // Both panels are cleared and rebuilt, so calling Build again replaces the controls
            // from before, which are disposed.
            foreach (Control c in panelCols.Controls.Cast<Control>().ToList()) c.Dispose();
            panelCols.Controls.Clear();
            foreach (ColumnFilter cf in ColumnFilters)
            {
                CheckBox cb = cf.Build(baseName, tooltipCtl);
                panelCols.Controls.Add(cb);
            }

            foreach (Control c in panelRows.Controls.Cast<Control>().ToList()) c.Dispose();
            panelRows.Controls.Clear();
            EnumerableRowCollection<DataRow> rows = dataSource.AsEnumerable();

            foreach (RowFilter rf in RowFilters)
            {
                // Each row filter gets the panel's current width to size its own panel, and the
                // same rows, which Date and MultiSelectList filters scan for their range and
                // choices.
                Control c = rf.Build(baseName, panelRows.Width, rows, tooltipCtl);
                panelRows.Controls.Add(c);
            }
        }

    }

}
