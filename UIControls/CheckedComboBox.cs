/*
 * A drop-down made of a read-only text box, a toggle button and a checked list that is shown under
 * the text box only while expanded. Expand grows the control down to the list's bottom. Collapse
 * hides the list, shrinks the control back to the text box height and rewrites the text box as a
 * comma-separated summary of the checked items. The button and a double-click on the text toggle
 * between the two states, while load, leaving the control and SetItemChecked always collapse it,
 * which is when the summary is refreshed. AllowAll keeps an "All" entry at index 0, and
 * CheckedItems expands it to every other item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace UIControls
{
  public partial class CheckedComboBox : UserControl
  {
    /// <summary>
    /// When true, index 0 of the list is treated as the "All" entry by CheckedItems.
    /// </summary>
    private bool _allowAll;

    public CheckedComboBox()
    {
      InitializeComponent();
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // Starting collapsed sizes the control to the text box and fills the summary from any items
      // checked before the control was shown.
      Collapse();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      //if the height is being grown by the designer and the new height isn't equal
      //to the txtValue's height
      if (this.DesignMode)
        base.Height = txtValue.Height;
    }

    public List<string> CheckedItems 
    {
      get 
      {
        List<string> ret = new List<string>();
        // With "All" checked, every item after index 0 is returned whatever its own check state;
        // e.g. items All, A, B with only All checked gives A, B, and with only B checked gives B.
        if (_allowAll && this.List.CheckedIndices.Contains(0))
        {
          int i = 0;
          foreach (string item in List.Items)
          {
            if (i++ > 0)
              ret.Add(item);
          }
        }
        else 
        {
          foreach (string item in this.List.CheckedItems)
            ret.Add(item);
        }
        return ret;
      }
    }

    public bool AllowAll
    {
      get { return _allowAll; }
      set
      {
        _allowAll = value;

        if (_allowAll)
        {
          // The comparison ignores case, so an existing "all" or "ALL" at index 0 is kept rather
          // than duplicated; setting false leaves an existing entry in place.
          if ((List.Items.Count == 0) || (List.Items[0].ToString().ToLower() != "all"))
          {
            if (List.Items.Count > 0)
              List.Items.Insert(0, "All");
            else
              List.Items.Add("All");
          }
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(false)]
    public List<string> Items
    {
      // Returns a new list, so changing it does not change the control's items.
      get
      {
        List<string> ret = new List<string>();
        foreach (string item in List.Items)
          ret.Add(item);
        return ret;
      }
      set
      {
        List.Items.Clear();
        // Re-applying AllowAll after Clear puts "All" back at index 0 before the new items are
        // appended after it.
        AllowAll = _allowAll;
 
        foreach (string s in value)
          List.Items.Add(s);
      }
    }

    public int DropDownHeight
    {
      get { return this.lstItems.Height; }
      set { this.lstItems.Height = value; }
    }

    public CheckedListBox List
    {
      get { return this.lstItems; }
    }
    public TextBox TextCtl
    {
        get { return this.txtValue; }
    }

    private void btnExpand_Click(object sender, EventArgs e)
    {
      ToggleCollapsedState();   
    }

    private void ToggleCollapsedState()
    {
      this.lstItems.Height = base.Height = this.DropDownHeight;

      if (lstItems.Visible)
        Collapse();
      else
        Expand();   
    }

    /// <summary>
    /// Collapsing afterwards rewrites the text box so the summary shows the change.
    /// </summary>
    public void SetItemChecked(int index, bool value)
    {
      this.List.SetItemChecked(index, value);

      Collapse();
    }

    private void Expand()
    {
      this.btnExpand.Text = "▲";
      lstItems.Visible = true;
      txtValue.Top = 0;
      // The list sits one pixel below the text box, and the control is then grown to the list's
      // bottom so the UserControl's bounds do not clip it.
      lstItems.Top = txtValue.Bottom + 1;
      this.Height = lstItems.Bottom;
    }

    private void Collapse()
    {
      this.btnExpand.Text = "▼";
      lstItems.Visible = false;
      this.Height = txtValue.Height;

      // Built from the list's checked items directly, so a checked "All" appears as "All" itself;
      // e.g. A and C checked gives "A,C".
      txtValue.Clear();
      bool first = true;
      foreach (object item in lstItems.CheckedItems)
      {
        if(!first)
          txtValue.Text = txtValue.Text + ",";
        else
          first = false;

        txtValue.Text = txtValue.Text + item.ToString();
      }  
    }

    /// <summary>
    /// Keeps the list under the text box and as wide as the control whenever the control is
    /// resized.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
      this.lstItems.Top = this.txtValue.Bottom;
      this.lstItems.Width = this.Width;
      this.lstItems.Left = this.txtValue.Left;

      base.OnResize(e);
    }

    /// <summary>
    /// Hides Control.Height, so only calls made through a CheckedComboBox reference use this
    /// setter; in design mode the height is always forced to the text box height.
    /// </summary>
    public new int Height
    {
      get { return base.Height; }
      set 
      {
        //if the height is being grown by the designer and the new height isn't equal
        //to the txtValue's height
        if (this.DesignMode)
          base.Height = txtValue.Height;
        else
          base.Height = value; 
      }
    }


    protected override void OnLeave(EventArgs e)
    {
      Collapse();
      base.OnLeave(e);
    }

    private void txtValue_DoubleClick(object sender, EventArgs e)
    {
      ToggleCollapsedState();
    }
  }
}
