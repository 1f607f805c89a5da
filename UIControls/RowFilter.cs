/*
 * Holds one row filter's settings and builds the panel that edits them: a checkbox for IsEnabled
 * plus editors chosen by ControlType. Build seeds the editors from Value1, Value2 and, for Date
 * and MultiSelectList, from the supplied rows when Criterions is non-empty. Each editor's change
 * handler writes back into Value1 or Value2, and the checkbox into IsEnabled. SetEnabled keeps the
 * checkbox in step when the flag changes from code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;

namespace UIControls
{
    public class RowFilter
    {
        /// <summary>
        /// Pixel layout inside the row panel: the checkbox spans 2 to 132 and editors start at 135.
        /// </summary>
        private int LabelLeft = 2, LabelWidth = 130;
        private int DataLeft = 135;


        private Panel control;
        private CheckBox chkEnabled;

        public string FilterDisplayName { get; set; }

        //Properties
        public string DataPropertyName { get; set; }
        public FilterControlType ControlType { get; set; }
        public int SortOrder { get; set; }
        /// <summary>
        /// Build only tests whether this is non-empty; if so, Date and MultiSelectList editors are
        /// filled from the data rows.
        /// </summary>
        public object Criterions { get; set; }
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Meaning depends on ControlType: Text keeps its text in Value1; Integer, Decimal and Date
        /// keep lower and upper bounds in Value1 and Value2; MultiSelectList keeps the combo
        /// control in Value1 and its distinct item list in Value2.
        /// </summary>
        public object Value1 { get; set;  }
        public object Value2 { get; set; }

        /// <summary>
        /// Before Build, chkEnabled is null and only the flag changes; after it, setting Checked
        /// raises CheckedChanged, which writes the same value back to IsEnabled.
        /// </summary>
        public void SetEnabled(bool value)
        {
            IsEnabled = value;
            if (chkEnabled != null) chkEnabled.Checked = value;
        }

        //Methods
        public virtual Panel Build(string baseName, int containerWidth, IEnumerable<DataRow> dataSource, ToolTip tooltipCtl)
        {
            control = new Panel();
            // Names join baseName, a per-editor tag and DataPropertyName without spaces: baseName
            // "grid" with "Order Date" gives grid__rf_pnl_OrderDate. A null DataPropertyName
            // throws here.
            control.Name = baseName + "__rf_pnl_" + DataPropertyName.Replace(" ", "");
            control.Width = containerWidth - 5;
            control.Left = 2;
            control.Anchor = AnchorStyles.Left | AnchorStyles.Right;

            chkEnabled = new CheckBox();
            chkEnabled.Left = LabelLeft;
            chkEnabled.Top = 0;
            chkEnabled.Width = LabelWidth;
            chkEnabled.Name = baseName + "__rf_cb_" + DataPropertyName.Replace(" ", "");
            chkEnabled.Text = FilterDisplayName;
            // Colons are removed only from the tooltip, so "Status:" shows as Status there but
            // keeps its colon on the checkbox.
            tooltipCtl.SetToolTip(chkEnabled, FilterDisplayName.Replace(":", ""));
            chkEnabled.Checked = IsEnabled;
            chkEnabled.CheckedChanged += delegate(Object sender, EventArgs e) {
                IsEnabled = chkEnabled.Checked;
            };
            control.Controls.Add(chkEnabled);
            control.Height = chkEnabled.Height;

            // A type with no case here, such as Unknown, leaves the panel with just the checkbox.
            switch (ControlType)
            {
                case FilterControlType.Text:
                {
                    TextBox txtValue = new TextBox();
                    txtValue.Name = baseName + "__rf_tb_" + DataPropertyName.Replace(" ", "");
                    // A stored Value1 seeds the box, so earlier text carries into a rebuilt panel.
                    if (Value1 != null) txtValue.Text = Value1.ToString();
                    txtValue.Left = DataLeft;
                    txtValue.Width = 100;
                    txtValue.Top = 0;
                    txtValue.Anchor = AnchorStyles.Right;
                    txtValue.TextChanged += delegate(Object sender, EventArgs e)
                    {
                        Value1 = txtValue.Text;
                    };
                    control.Controls.Add(txtValue);
                    break;
                }
                case FilterControlType.Integer:
                case FilterControlType.Decimal:
                {
                    NumericUpDown nuFrom = new NumericUpDown();
                    nuFrom.Name = baseName + "__rf_nuf_" + DataPropertyName.Replace(" ", "");
                    nuFrom.Left = DataLeft;
                    nuFrom.Top = 0;
                    // Widening to the full decimal range lets negative and large bounds be typed,
                    // and must come before Value, which a stored bound such as 150 would exceed
                    // in the default 0 to 100 range; a null Value1 converts to 0.
                    nuFrom.Minimum = Decimal.MinValue;
                    nuFrom.Maximum = Decimal.MaxValue;
                    nuFrom.Value = Convert.ToDecimal(Value1);
                    nuFrom.Width = 100;
                    // Decimal shows two decimal places; Integer keeps the default of none.
                    if (ControlType == FilterControlType.Decimal) nuFrom.DecimalPlaces = 2;
                    nuFrom.ValueChanged += delegate(Object sender, EventArgs e)
                    {
                        // After any edit Value1 holds a decimal, whatever type it held before.
                        Value1 = nuFrom.Value;
                    };
                    control.Controls.Add(nuFrom);

                    Label lblTo1 = new Label();
                    lblTo1.AutoSize = true;
                    lblTo1.Top = 2;
                    lblTo1.Left = nuFrom.Right + 2;
                    lblTo1.Name = baseName + "__rf_lblTo_" + DataPropertyName.Replace(" ", "");
                    lblTo1.Text = " to ";
                    control.Controls.Add(lblTo1);
                    NumericUpDown nuTo = new NumericUpDown();
                    nuTo.Name = baseName + "__rf_nut_" + DataPropertyName.Replace(" ", "");
                    nuTo.Minimum = Decimal.MinValue;
                    nuTo.Top = 0;
                    nuTo.Left = lblTo1.Right + 2;
                    nuTo.Maximum = Decimal.MaxValue;
                    // Same ordering rule as nuFrom: Value2 is set once the range is widened.
                    nuTo.Value = Convert.ToDecimal(Value2);
                    if (ControlType == FilterControlType.Decimal) nuTo.DecimalPlaces = 2;
                    nuTo.ValueChanged += delegate(Object sender, EventArgs e)
                    {
                        Value2 = nuTo.Value;
                    };

                    control.Controls.Add(nuTo);

                    break;
                }
                case FilterControlType.Date:
                {
                    DateTimePicker dtFrom = new DateTimePicker();
                    dtFrom.Name = baseName + "__rf_dtf_" + DataPropertyName.Replace(" ", "");
                    dtFrom.Top = 0;
                    dtFrom.Left = DataLeft;
                    dtFrom.Format = DateTimePickerFormat.Custom;
                    dtFrom.CustomFormat = "yyyy-MM-dd HH:mm:ss";
                    dtFrom.Width = 150;
                    // With non-empty Criterions, Value1 becomes the earliest and Value2 the latest
                    // date in the column, and the From picker shows the earliest. Any failure is
                    // swallowed: an empty row set makes Min throw, a cell that won't convert
                    // throws, and a date outside the picker's range throws on assignment, leaving
                    // the picker and whichever values were not yet set unchanged. Without
                    // Criterions, dtFrom ignores Value1 and opens at its default.
                    if (Criterions != null && Criterions.ToString() != "")
                    {
                        try
                        {
                            Value1 = dataSource.Select(r => Convert.ToDateTime(r[DataPropertyName])).Min();
                            Value2 = dataSource.Select(r => Convert.ToDateTime(r[DataPropertyName])).Max();
                            dtFrom.Value = (DateTime)Value1;
                        }
                        catch (Exception)
                        {

                        }
                    }

                    dtFrom.ValueChanged += delegate(Object sender, EventArgs e)
                    {
                        Value1 = dtFrom.Value;
                    };
                    control.Controls.Add(dtFrom);

                    Label lblTo1 = new Label();
                    lblTo1.AutoSize = true;
                    lblTo1.Width = 0;
                    lblTo1.Top = 2;
                    lblTo1.Left = dtFrom.Right + 2;
                    lblTo1.Name = baseName + "__rf_lblTo_" + DataPropertyName.Replace(" ", "");
                    lblTo1.Text = " to ";
                    control.Controls.Add(lblTo1);

                    DateTimePicker dtTo = new DateTimePicker();
                    dtTo.Top = 0;
                    dtTo.Name = baseName + "__rf_dtt_" + DataPropertyName.Replace(" ", "");
                    dtTo.Format = DateTimePickerFormat.Custom;
                    dtTo.CustomFormat = "yyyy-MM-dd HH:mm:ss";
                    dtTo.Left = lblTo1.Right + 2;
                    dtTo.Width = 150;
                    try
                    {
                        // The unboxing cast throws when Value2 is null or not a DateTime, as does
                        // a date outside the picker's range; either way dtTo keeps its default
                        // value.
                        dtTo.Value = (DateTime)Value2;
                    }
                    catch
                    {

                    };
                    dtTo.ValueChanged += delegate(Object sender, EventArgs e)
                    {
                        Value2 = dtTo.Value;
                    };

                    control.Controls.Add(dtTo);

                    break;
                }
                case FilterControlType.MultiSelectList:
                {
                    CheckedComboBox cmbList = new CheckedComboBox();
                    cmbList.Name = baseName + "__rf_clb_" + DataPropertyName.Replace(" ", "");
                    cmbList.Top = 0;
                    // Any move that changes Top is undone, keeping the combo on the panel's first
                    // line; assigning the Top it already has raises no further LocationChanged, so
                    // the handler does not recurse.
                    cmbList.LocationChanged += delegate(Object sender, EventArgs e)
                    {
                        cmbList.Top = 0;
                    };
                    cmbList.Left = DataLeft;
                    cmbList.Anchor = AnchorStyles.Right;

                    if(Criterions != null && Criterions.ToString() != "")
                    {
                        try
                        {
                            // Value2 collects each distinct column value as text and becomes the
                            // combo's item list; a missing column makes the row indexer throw,
                            // which is swallowed, so no items are assigned.
                            Value2 = dataSource.Select(r => Convert.ToString(r[DataPropertyName])).Distinct().ToList();
                            cmbList.Items = Value2 as List<string>;
                        }
                        catch (Exception)
                        {

                        }
                    }
                    
                    control.Controls.Add(cmbList);
                    // Value1 holds the combo control itself rather than a selection, replaced by a
                    // new combo on each Build.
                    Value1 = cmbList;
                    // Only this type lets the panel grow to fit its editor; the others keep the
                    // checkbox's height.
                    control.AutoSize = true;
                    break;
                }
            }
            return control;
        }
    }
}
