/*
 * A borderless form that draws its own border and carries a header bar with the title and a close
 * picture. Dragging the header, its label or the form body moves the window. BorderWidth drives
 * the header's offset, the form padding and the header's width so that the header sits inside the
 * border, and OnPaintBackground draws the border itself. The drag handlers share a mouseDown flag
 * and the last cursor position in screen coordinates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UIControls
{
  public partial class frmLightWindow : Form
  {
    protected Color _borderColor = Color.Black;
    protected int _borderWidth = 1;

    public frmLightWindow()
    {
      InitializeComponent();
      this.pnlHeader.Location = new System.Drawing.Point(BorderWidth, BorderWidth);
      // Padding keeps docked child controls off the border.
      this.Padding = new Padding(BorderWidth);
    }

    #region overridden methods
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      base.OnPaintBackground(e);
      Pen borderPen = new Pen(BorderColor, BorderWidth);
      System.Drawing.RectangleF rect = this.ClientRectangle;
      // The pen is centered on the outline, so the rectangle is inset by half the width (integer
      // division, so 3 gives 1); for odd widths one more pixel is taken off because DrawRectangle
      // covers one pixel past its width and height. E.g. width 1 on an 880x371 client draws
      // 879x370 from (0,0).
      rect.Inflate(-BorderWidth / 2, -BorderWidth / 2);
      if (BorderWidth % 2 != 0)
      {
        rect.Width -= 1;
        rect.Height -= 1;
      }
      e.Graphics.DrawRectangle(borderPen, rect.X, rect.Y, rect.Width, rect.Height);
      borderPen.Dispose();
    }
    #endregion

    #region public properties

    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("Appearance")]
    [System.ComponentModel.DefaultValue(typeof(Color), "Black")]
    public Color BorderColor
    {
      get { return _borderColor; }
      set
      {
        _borderColor = value;
        this.Invalidate();
      }
    }

    [System.ComponentModel.Category("Appearance")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue(1)]
    public int BorderWidth
    {
      get { return _borderWidth; }
      set
      {
        _borderWidth = value;
        this.pnlHeader.Location = new Point(value, value);
        this.Padding = new Padding(value);
        // Re-runs the resize logic so the header's width fits the new border.
        frmLightWindow_Resize(this, null);
        this.Invalidate();
      }
    }

    #endregion

    private void picClose_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    #region Header

    /// <summary>
    /// Setting the caption also sets the header label, while the getter returns the base text, so a
    /// HeaderText set directly can differ from Text.
    /// </summary>
    public override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        base.Text = value;
        this.HeaderText = value;
      }
    }

    public string HeaderText
    {
      get
      {
        return this.lblHeader.Text;
      }
      set
      {
        this.lblHeader.Text = value;
      }
    }
    #endregion

    private void frmLightWindow_Resize(object sender, EventArgs e)
    {
      // The header spans the form minus the border on both sides and keeps its height.
      this.pnlHeader.Size = new Size(this.Width - BorderWidth * 2, pnlHeader.Height);
    }

    private void frmLightWindow_Load(object sender, EventArgs e)
    {
      frmLightWindow_Resize(this, null);
    }

    private void picClose_MouseEnter(object sender, EventArgs e)
    {
      this.picClose.BorderStyle = BorderStyle.FixedSingle;
    }

    private void picClose_MouseMove(object sender, MouseEventArgs e)
    {
      this.picClose.BorderStyle = BorderStyle.None;
    }


    #region moving the window with the mouse

    private bool mouseDown = false;
    private Point lastPos;
    private void lblHeader_MouseDown(object sender, MouseEventArgs e)
    {
      DragStart();
    }

    private void DragStart()
    {
      mouseDown = true;
      // MousePosition is in screen coordinates, so the deltas are not thrown off by the window
      // moving under the cursor.
      lastPos = MousePosition;
    }

    private void lblHeader_MouseMove(object sender, MouseEventArgs e)
    {
      DragMovement();
    }

    private void DragMovement()
    {
      if (mouseDown)
      {

        int xMove = MousePosition.X - lastPos.X;
        int yMove = MousePosition.Y - lastPos.Y;

        int xCoord = (this.Left + xMove);
        int yCoord = (this.Top + yMove);


        // Keeps at least 40 px of the window on the primary screen horizontally and keeps the top
        // between 0 and the screen height minus 60; e.g. an 880-wide window on a 1920-wide screen
        // allows a Left from -839 to 1879.
        if ((xCoord > 40 - this.Width) && (xCoord < Screen.PrimaryScreen.Bounds.Width - 40))
        {
          this.Left = xCoord;
        }
        if ((yCoord > 0) && (yCoord < Screen.PrimaryScreen.Bounds.Height - 60))
        {
          this.Top = yCoord;
        }
        // Updated even when the clamping rejects the move, so the window does not jump when the
        // cursor comes back.
        lastPos = MousePosition;
      }
    }

    private void lblHeader_MouseUp(object sender, MouseEventArgs e)
    {
      DragEnd();
    }
    private void DragEnd()
    {
      // Later move events stop moving the window until the next mouse down.
      mouseDown = false;
    }

    private void frmLightWindow_MouseDown(object sender, MouseEventArgs e)
    {
      DragStart();
    }

    private void frmLightWindow_MouseMove(object sender, MouseEventArgs e)
    {
      DragMovement();
    }

    private void frmLightWindow_MouseUp(object sender, MouseEventArgs e)
    {
      DragEnd();
    }

    private void pnlHeader_MouseDown(object sender, MouseEventArgs e)
    {
      DragStart();
    }

    private void pnlHeader_MouseMove(object sender, MouseEventArgs e)
    {
      DragMovement();
    }

    private void pnlHeader_MouseUp(object sender, MouseEventArgs e)
    {
      DragEnd();
    }
    #endregion
  }
}
