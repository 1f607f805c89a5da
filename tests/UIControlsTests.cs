/*
 * Exercises the UIControls library. One test builds filter controls from the XML grid
 * configuration over a small DataTable, drives them and rebuilds them. Another resizes a PieChart
 * and double-clicks it, and a third checks CheckedComboBox with its "All" item. Protected On...
 * handlers are called through WinFormsHelper.Raise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using UIControls;
using Xunit;
using static Tests.WinFormsHelper;

namespace Tests
{
    public class UIControlsTests
    {
        public static string GridConfiguration
        {
            get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LogGridConfiguration.xml"); }
        }

        [Fact]
        public void GridConfigurationBuildsFilterControls()
        {
            // Three rows are enough for distinct values and ranges: two events, one repeated, and
            // start times given out of order.
            var table = new DataTable();
            table.Columns.Add("Event");
            table.Columns.Add("Source");
            table.Columns.Add("StartTime", typeof(DateTime));
            table.Columns.Add("DurationLogRecord", typeof(int));
            table.Columns.Add("DurationTaskEvent", typeof(int));
            table.Rows.Add("OnError", "Load", new DateTime(2026, 11, 3, 10, 0, 5), 1, 0);
            table.Rows.Add("OnPreExecute", "Load", new DateTime(2026, 11, 3, 10, 0, 1), 4, 0);
            table.Rows.Add("OnError", "Copy", new DateTime(2026, 11, 3, 10, 0, 9), 0, 2);

            var config = FilteredGridViewConfiguration.FromXMLFile(GridConfiguration);
            // The sort orders must run 1, 2, 3 and so on, with no gaps.
            Assert.Equal(Enumerable.Range(1, config.ColumnFilters.Count), config.ColumnFilters.Select(x => x.SortOrder));
            // There is one row filter for each table column, in column order.
            Assert.Equal(new[] { "MultiSelectList", "Text", "Date", "Integer", "Integer" }, config.RowFilters.Select(x => x.ControlType.ToString()));

            Panel columns = new Panel(), rows = new Panel { Width = 300 };
            // Build adds one checkbox per column filter to columns, and one panel per row filter
            // to rows; each name starts with the grid name passed in.
            config.Build("grid", columns, rows, table, new ToolTip());
            Assert.Equal(config.ColumnFilters.Count, columns.Controls.OfType<CheckBox>().Count());
            Assert.Equal(5, rows.Controls.Count);

            ((CheckBox)columns.Controls["grid__cf_cb_Event"]).Checked = false;
            // Unchecking Event's checkbox disables ColumnFilters[1], so Event is the second column
            // filter.
            Assert.False(config.ColumnFilters[1].IsEnabled);

            var source = config.RowFilters[1];
            ((CheckBox)rows.Controls[1].Controls["grid__rf_cb_Source"]).Checked = true;
            rows.Controls[1].Controls["grid__rf_tb_Source"].Text = "Lo";
            Assert.True(source.IsEnabled);
            Assert.Equal("Lo", source.Value1);

            // The multi-select filter's Value1 is its CheckedComboBox, listing each distinct Event
            // value once: the repeated OnError appears a single time.
            var events = (CheckedComboBox)config.RowFilters[0].Value1;
            Assert.Equal(new[] { "OnError", "OnPreExecute" }, events.List.Items.Cast<string>());

            var start = config.RowFilters[2];
            // The date range starts at the earliest StartTime (second row) and ends at the latest
            // (third row), whatever order the rows are in.
            Assert.Equal(new DateTime(2026, 11, 3, 10, 0, 1), start.Value1);
            Assert.Equal(new DateTime(2026, 11, 3, 10, 0, 9), start.Value2);

            ((NumericUpDown)rows.Controls[3].Controls["grid__rf_nut_DurationLogRecord"]).Value = 3;
            // This picker holds the upper bound, Value2, as a decimal.
            Assert.Equal(3m, config.RowFilters[3].Value2);

            // Built again, for the next log, with a bound beyond the pickers' first range.
            ((NumericUpDown)rows.Controls[3].Controls["grid__rf_nut_DurationLogRecord"]).Value = 150;
            // Rebuilding keeps the 150 entered, even though the data's largest duration is 4.
            config.Build("grid", columns, rows, table, new ToolTip());
            Assert.Equal(150m, ((NumericUpDown)rows.Controls[3].Controls["grid__rf_nut_DurationLogRecord"]).Value);

            using (var form = new Form())
            {
                form.Controls.Add(rows);
                form.Show();
                // The date picker shows its text only once it is on a shown form; it must include
                // the year of the data.
                Assert.Contains("2026", rows.Controls[2].Controls["grid__rf_dtf_StartTime"].Text);
            }
        }

        [Fact]
        public void DoubleClickReportsTheSliceUnderTheCursor()
        {
            using (var form = new Form { ClientSize = new Size(900, 900) })
            {
                var chart = new PieChart { Size = new Size(400, 400), ShowTitle = false };
                form.Controls.Add(chart);
                form.Show();
                chart.Size = new Size(800, 800);
                // With values 1 and 3, A takes 1/4 of the pie, that is 90 degrees.
                chart.DataSource = new List<DataPoint> { new DataPoint("A", 1, "A"), new DataPoint("B", 3, "B") };
                chart.Refresh();
                var clicked = new List<string>();
                chart.PieSliceClicked += key => clicked.Add(key);

                // Twice the size it was loaded at: centre (400, 440), radius 280; A is the quarter
                // from 0 to 90 degrees, clockwise from the right.
                Cursor.Position = chart.PointToScreen(new Point(400 + 99, 440 + 99));
                // The offset (99, 99) is about 140 pixels from the centre at 45 degrees, which
                // lies inside radius 280 and within A's quarter.
                Raise(chart, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(new[] { "A" }, clicked);

                // After Clear, the same double-click must not report a slice.
                chart.Clear();
                Raise(chart, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(new[] { "A" }, clicked);
            }
        }

        [Fact]
        public void CheckedItemsWithAndWithoutAll()
        {
            var combo = new CheckedComboBox { AllowAll = true, Items = new System.Collections.Generic.List<string> { "A", "B", "C" } };
            // AllowAll puts "All" first in the list.
            Assert.Equal(new[] { "All", "A", "B", "C" }, combo.Items);

            combo.SetItemChecked(0, true);
            // Checking "All" checks every item, but CheckedItems leaves "All" out.
            Assert.Equal(new[] { "A", "B", "C" }, combo.CheckedItems);

            combo.SetItemChecked(0, false);
            // Index 2 is "B", because "All" takes index 0.
            combo.SetItemChecked(2, true);
            Assert.Equal(new[] { "B" }, combo.CheckedItems);
            // The text box shows the checked items, here only "B".
            Assert.Equal("B", combo.TextCtl.Text);
        }
    }
}
