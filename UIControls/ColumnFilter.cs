/*
 * Holds the settings of one filterable column together with a check box that mirrors IsEnabled.
 * Build creates the box, and its CheckedChanged handler copies the box's state back into
 * IsEnabled. SetEnabled updates the property, and it updates the box as well once Build has run.
 */
using System;
using System.Windows.Forms;


namespace UIControls
{
  public class ColumnFilter
  {
    public string FilterDisplayName { get; set; }
    public string DataPropertyName { get; set; }
    public bool IsEnabled { get; set; }
    public int SortOrder { get; set; }
    public int ColumnWidth = 0;
    public string ColumnHeaderText { get; set; }

    CheckBox chkEnabled;

    public void SetEnabled(bool value)
    {
      this.IsEnabled = value;
      if (chkEnabled != null)
      {
        chkEnabled.Checked = value;
      }
    }
    public CheckBox Build(string baseName, ToolTip tooltipCtl)
    {
      chkEnabled = new CheckBox();
      // DataPropertyName and FilterDisplayName must be non-null before Build; spaces are removed
      // from the name part, and colons are removed from the tooltip text.
      chkEnabled.Name = baseName + "__cf_cb_" + DataPropertyName.Replace(" ", "");
      chkEnabled.Text = FilterDisplayName;
      tooltipCtl.SetToolTip(chkEnabled, FilterDisplayName.Replace(":", ""));
      chkEnabled.Checked = this.IsEnabled;
      chkEnabled.AutoSize = true;
      chkEnabled.CheckedChanged += ((object sender, EventArgs e) =>
      {
        this.IsEnabled = chkEnabled.Checked;
      });
      return chkEnabled;
    }
  }
}
