/*
 * Draws a pie chart of DataPoint values on a gradient background, labels each slice and raises
 * PieSliceClicked for the slice under the cursor on a double-click. OnPaint scales everything by
 * the ratio of the current size to the size recorded at Load, draws the slices in data-source
 * order with cycling colors, and stores one region per slice in client coordinates, keyed by
 * DataPoint.Key. The double-click handler tests the cursor against those regions. Setting
 * DataSource drops the old regions and repaints. The background bitmap is built once at
 * construction and rebuilt only through RedrawBackground.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using System.Linq;

namespace UIControls
{
  public partial class PieChart : UserControl
  {
      #region Private vars
      private Font _titleFont = new Font("Times New Roman", 22, FontStyle.Bold | FontStyle.Italic | FontStyle.Underline);
      private bool _showValueAndPercentages = true;
      private Color _gradientStartColor = Color.Purple;
      private Color _gradientEndColor = Color.LightSkyBlue;

      /// <summary>
      /// Slice colors are taken in order, and after the twelfth slice the index wraps back to the
      /// first.
      /// </summary>
      private Color[] PieColors = {Color.Navy, Color.Purple, Color.LimeGreen, Color.SandyBrown, Color.Red, Color.Blue, 
                              Color.Green, Color.Yellow, Color.Pink, Color.Navy, Color.Orange, Color.PaleTurquoise};
      private Pen _piePen = new Pen(Color.Black);
      /// <summary>
      /// The default is replaced on Load by 35% of the smaller client dimension.
      /// </summary>
      private int _pieRadius = 250;
      private Font _labelFont = new Font("Times New Roman", 10);
      private Brush _labelTextBrush = new SolidBrush(Color.Black);
      private Brush _titleBrush = new SolidBrush(Color.Black);
      private string _title;
      private bool _showTitle = true;

      private List<DataPoint> _dataSource;
      #endregion

      #region Initialization
      public PieChart()
      {
          InitializeComponent();

          PaintGradient();
      }
      #endregion

      #region Properties
      public string Title
      {
          get { return _title; }
          set { _title = value; }
      }

      public Font TitleFont
      {
          get { return _titleFont; }
          set { _titleFont = value; }
      }

      public bool ShowValueAndPercentages
      {
          get { return _showValueAndPercentages; }
          set { _showValueAndPercentages = value; }
      }

      public Color GradientStartColor
      {
          get { return _gradientStartColor; }
          set { _gradientStartColor = value; }
      }

      public Color GradientEndColor
      {
          get { return _gradientEndColor; }
          set { _gradientEndColor = value; }
      }

      public List<DataPoint> DataSource
      {
          get { return _dataSource; }
          set 
          {   
              _dataSource = value;
              // The old slices' hit regions go with them, and the chart is painted again.
              _hitRegions = null;
              this.Invalidate();
          }
      }

      /// <summary>
      /// Size at Load, used as the 1:1 reference for zooming.
      /// </summary>
      private Size _originalSize;

      /// <summary>
      /// Takes the smaller of the two ratios so the pie stays round and fits; e.g. original 636x389
      /// resized to 954x389 gives w 1.5, h 1.0, result 1.0.
      /// </summary>
      private float GetzoomFactor()
      {
          float w = (float)this.Width / _originalSize.Width;
          float h = (float)this.Height / _originalSize.Height;

          return w < h ? w : h;
      }

      public int PieRadius
      {
          get { return _pieRadius; }
          set { _pieRadius = value; }
      } 
      #endregion

      #region Methods
      protected override void OnPaint(PaintEventArgs e)
      {
          base.OnPaint(e);
          // Nothing is drawn for null or empty data, or for values that add up to zero.
          if (_dataSource == null || _dataSource.Count == 0)
              return;

          // Regions are rebuilt on every paint because the zoom may have changed; the dictionary
          // is replaced before the zero-total check, so with a zero total a double-click finds no
          // slice.
          if (_hitRegions != null)
              foreach (Region region in _hitRegions.Values) region.Dispose();
          _hitRegions = new Dictionary<string, System.Drawing.Region>();

          double total = _dataSource.Sum(x => x.Value);
          if (total == 0)
              return;

          Graphics g = e.Graphics;
          g.SmoothingMode = SmoothingMode.AntiAlias;

          float zoomFactor = GetzoomFactor();
          g.ScaleTransform(zoomFactor, zoomFactor);

          // Divided by the zoom factor because the transform multiplies again; the center sits at
          // 55% of the height to leave room for the title above.
          Point center = new Point((int)(this.Width / 2 / zoomFactor), 
                                   (int)(this.Height * 55 / 100 / zoomFactor));

          float startAngle = 0;
          // Degrees per value unit; e.g. values 30 and 10 give total 40, unit 9, sweeps 270 and
          // 90.
          float unit = 360 / (float)total;

          int colorIndex = 0;
          foreach (DataPoint s in _dataSource)
          {
              Rectangle rec = new Rectangle(center.X - _pieRadius, center.Y - _pieRadius, _pieRadius * 2, _pieRadius * 2);

              // The gradient square is 1.5 times the radius, and its angle follows each slice's
              // start angle so the slices shade differently.
              int gradientSize = _pieRadius * 15 / 10;

              Rectangle recGradient = new Rectangle(center.X - gradientSize, 
                                                    center.Y - gradientSize,
                                                    gradientSize * 2, gradientSize * 2);

              Brush gradient = new LinearGradientBrush(recGradient, Color.White, PieColors[colorIndex], startAngle);

              float sweepAngle = (float)s.Value * unit;
              g.DrawPie(_piePen, rec, startAngle, sweepAngle);
              g.FillPie(gradient, rec, startAngle, sweepAngle);
              gradient.Dispose();

              GraphicsPath path = new GraphicsPath(); //this is to create a new pie region for checking mouse double clicks
              path.AddPie(rec, startAngle, sweepAngle);
              // Scaled like the drawing, so that the region is in client coordinates, which the
              // double-click tests.
              path.Transform(g.Transform);
              // Dictionary.Add throws on a repeated key, so each DataPoint.Key must be unique and
              // non-null.
              _hitRegions.Add(s.Key, new Region(path));
              path.Dispose();

              // Labeled at the slice's mid-angle, with a leader line running from the rim to 110%
              // of the radius and the percentage rounded to two decimals.
              DrawLabel(g, center, startAngle + (sweepAngle / 2), _pieRadius, _pieRadius * 11 / 10, s.DisplayLabel, s.Value.ToString(), Math.Round(s.Value / total * 100, 2).ToString()); 
              startAngle += sweepAngle;

              colorIndex++;
              if (colorIndex >= PieColors.Length)
                  colorIndex = 0;
          }

          if (_showTitle)
          {
              // The title's top is 1.5% of the height down, given in unscaled units like the
              // center.
              DrawTitle(g, center.X, (int)(this.Height * 3 / 200 / zoomFactor));
          }
      }

      //______________________________________________________________________________________
      private void DrawLabel(Graphics g, Point center, float angle, int pieRadius, int labelRadius, string label, string value, string percentage)
      {
          // GDI+ angles are in degrees, clockwise from the positive x-axis because y grows
          // downward; (x1,y1) is on the rim and (x2,y2) is at the label radius.
          double angleRadians = Math.PI / 180 * angle;
          int x1 = (int)(pieRadius * Math.Cos(angleRadians) + center.X);
          int y1 = (int)(pieRadius * Math.Sin(angleRadians) + center.Y);
          int x2 = (int)(labelRadius * Math.Cos(angleRadians) + center.X);
          int y2 = (int)(labelRadius * Math.Sin(angleRadians) + center.Y);


          g.DrawLine(_piePen, x1, y1, x2, y2);

          string str = label;
          // The result reads as the label followed by " (value sec, percentage%)".
          if (_showValueAndPercentages)
              str += string.Format(" ({0} sec, {1}%)", value, percentage);

          SizeF strSize = g.MeasureString(str, _labelFont);
          int margin = 3;
          int shift = 25;

          int lineEndX = 0;
          int lineEndY = 0;
          int textBoxWidth = (int)strSize.Width + 2 * margin;
          int textBoxHeight = (int)strSize.Height + 2 * margin;
          int dx, dy;
          // The side is chosen from the rim point: a box on the left ends at the line's end, and a
          // box on the right starts there, after a 25-pixel horizontal run.
          if (x1 < center.X)//left hand side
          {
              lineEndX = x2 - shift;
              lineEndY = y2;

              dx = lineEndX - textBoxWidth;
              dy = lineEndY - textBoxHeight / 2;
          }
          else
          {
              lineEndX = x2 + shift;
              lineEndY = y2;

              dx = lineEndX;
              dy = lineEndY - textBoxHeight / 2;
          }

          g.DrawLine(_piePen, x2, y2, lineEndX, lineEndY);

          // An alpha of 220 of 255 lets the slices show faintly through the label box.
          int opac = 220;
          Rectangle rec = new Rectangle(dx, dy, textBoxWidth, textBoxHeight);

          
          Brush grad = new LinearGradientBrush(rec,
              Color.FromArgb(opac, 245, 245, 255), Color.FromArgb(opac, 220, 220, 255), 0f);

          g.FillRectangle(grad, rec);
          g.DrawRectangle(_piePen, rec);
          grad.Dispose();
          

          StringFormat format = new StringFormat();
          format.Alignment = StringAlignment.Center;
          // The text is centered horizontally and starts one margin below the box's top.
          g.DrawString(str, _labelFont, _labelTextBrush, new Rectangle(rec.X, rec.Y + margin, rec.Width, rec.Height), format);
          format.Dispose();
      }

      private void DrawTitle(Graphics g, int x, int y)
      {
          SizeF strSize = g.MeasureString(_title, _titleFont);

          // Centers the title horizontally on x.
          g.DrawString(_title, _titleFont, _titleBrush, x - strSize.Width / 2, y);
      }
      #endregion

      public bool ShowTitle
      {
          get { return _showTitle; }
          set { _showTitle = value; }
      }

      /// <summary>
      /// The bitmap is sized to the control at the time of the call and stretched afterwards, so
      /// resizing scales it instead of redrawing it; the previous image is disposed before it is
      /// replaced.
      /// </summary>
      private void PaintGradient()
      {
          LinearGradientBrush gb = new LinearGradientBrush(this.ClientRectangle, GradientStartColor, GradientEndColor, 45.0f);
          Bitmap image = new Bitmap(this.Width, this.Height);

          Graphics gr = Graphics.FromImage(image);

          gr.FillRectangle(gb, new Rectangle(0, 0, this.Width, this.Height));
          gr.Dispose();
          gb.Dispose();

          if (this.BackgroundImage != null)
              this.BackgroundImage.Dispose();
          this.BackgroundImage = image;
          this.BackgroundImageLayout = ImageLayout.Stretch;
      }

      /// <summary>
      /// The gradient color setters do not repaint, so call this after changing them.
      /// </summary>
      public void RedrawBackground()
      {
          PaintGradient();
      }

      public void Clear()
      {
          // Going through DataSource also drops the hit regions and invalidates the control.
          this.DataSource = null;
      }

      private void PieChart_Load(object sender, EventArgs e)
      {
          _originalSize = this.Size;
          // E.g. a 636x389 client gives 389 * 35 / 100 = 136.
          _pieRadius = (this.ClientRectangle.Width < this.ClientRectangle.Height ? this.ClientRectangle.Width : this.ClientRectangle.Height) * 35 / 100;
      }


      Dictionary<string, System.Drawing.Region> _hitRegions;
      public event PieSliceClickedEventHandler PieSliceClicked;
      private void PieChart_DoubleClick(object sender, EventArgs e)
      {
          if (_hitRegions == null)
              return;

          foreach (var item in _hitRegions)
          {
              // Cursor.Position is in screen coordinates, so it is converted to client coordinates
              // to match the regions; every region that contains the point raises the event.
              if (item.Value.IsVisible(this.PointToClient(Cursor.Position)))
              {
                  if (PieSliceClicked != null)
                      PieSliceClicked(item.Key);
              }
          }
      }
  }
}
