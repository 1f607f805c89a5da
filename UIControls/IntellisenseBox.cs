using System;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Utilities;

namespace UIControls
{
	/// <summary>
	/// ListBox which shows completion items with icons and inserts the selected value
	/// into its associated TextBox
	/// </summary>
	public class IntellisenseBox : ListBox
	{
		private IContainer components;

		/// <summary>
		/// Shared by all instances and loaded once by the static constructor.
		/// </summary>
		static Icon Intellisense_Icon_Blank;
		static Icon Intellisense_Icon_Column;
		static Icon Intellisense_Icon_Literal;
		static Icon Intellisense_Icon_Variable;

		static int IconWidth = 16;

        private Brush _textBrush;
        private Brush _highlightBrush;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
                _textBrush.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // IntellisenseBox
            // 
            this.ItemHeight = 16;
            this.Size = new System.Drawing.Size(120, 95);
            this.ResumeLayout(false);

        }

		public IntellisenseBox()
		{
			InitializeComponent();

            _textBrush = new SolidBrush(this.ForeColor);
            _highlightBrush = Brushes.White;
        }

		static IntellisenseBox()
		{
			Intellisense_Icon_Blank = GetIconResource("UIControls.Resources.Intellisense_Icon_Blank.ico");
			Intellisense_Icon_Column = GetIconResource("UIControls.Resources.Intellisense_Icon_Column.ico");
			Intellisense_Icon_Literal = GetIconResource("UIControls.Resources.Intellisense_Icon_Literal.ico");
			Intellisense_Icon_Variable = GetIconResource("UIControls.Resources.Intellisense_Icon_Variable.ico");
			IconWidth = Intellisense_Icon_Blank.Width;
		}

		/// <summary>
		/// Returns null for an empty name or a missing resource; icons found are loaded at 16 by
		/// 16.
		/// </summary>
		private static Icon GetIconResource(string resourceName)
		{
			Assembly myAssembly = Assembly.GetExecutingAssembly();

			Icon loadedIcon = null;

			if ((resourceName != null) && (resourceName != ""))
			{
				Stream myStream = myAssembly.GetManifestResourceStream(resourceName);

				if (myStream != null)
                {
                    loadedIcon = new Icon(myStream, 16, 16);
				}
			}
			return loadedIcon;
		}

		/// <summary>
		/// Owner drawing with icons is used only when the source is a List of IntellisenseBoxItem,
		/// since OnDrawItem casts every item to that type.
		/// </summary>
		protected override void OnDataSourceChanged(EventArgs e)
		{
			if (this.DataSource is System.Collections.Generic.List<IntellisenseBoxItem>)
			{
				DrawMode = DrawMode.OwnerDrawFixed;
			}
			else
			{
				DrawMode = DrawMode.Normal;
			}
			base.OnDataSourceChanged(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// Skips repaint calls for an index with no item, such as on an empty list.
			if (e.Index < 0 || e.Index >= Items.Count)
				return;

			Rectangle textRectangle = e.Bounds;
			// Text starts 2 pixels after the icon column and 1 pixel lower; the selection fill
			// uses the same area without that drop.
			textRectangle.X += IconWidth + 2;
			textRectangle.Y += 1;
            Rectangle selectionRectangle = new Rectangle(textRectangle.X, textRectangle.Y, textRectangle.Width, textRectangle.Height);
            selectionRectangle.Y -= 1;
			Rectangle iconRectangle = e.Bounds;
			iconRectangle.Width = IconWidth;

			Brush myBrush;
			if ((e.State & DrawItemState.Selected) > 0)
			{
                myBrush = _highlightBrush;
            }
			else
			{
                myBrush = _textBrush;
            }
			if ((e.State & DrawItemState.Selected) > 0)
			{
				e.Graphics.FillRectangle(Brushes.SlateBlue, selectionRectangle);
			}
			else
			{
				e.DrawBackground();
			}
            // The icon stays null when the type is not one of the four known ones.
            e.Graphics.DrawIcon(GetIcon(((IntellisenseBoxItem)Items[e.Index]).IconType), iconRectangle);
			e.Graphics.DrawString(Items[e.Index].ToString(),
			e.Font, myBrush, textRectangle, StringFormat.GenericDefault);
			e.DrawFocusRectangle();
		}

		private Icon GetIcon(IntellisenseItemIconTypes iconType)
		{
			switch (iconType)
			{
				case IntellisenseItemIconTypes.Blank:
					return Intellisense_Icon_Blank;
				case IntellisenseItemIconTypes.Column:
					return Intellisense_Icon_Column;
				case IntellisenseItemIconTypes.Literal:
					return Intellisense_Icon_Literal;
				case IntellisenseItemIconTypes.Variable:
					return Intellisense_Icon_Variable;
			}
			return null;
		}

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // Lets check to see which button was double-clicked on the mouse
            if (e.Button == MouseButtons.Left)
            {
                // Okay, the left button was double-clicked on the mouse. Call helper function to display text
                ProcessIntelisenseSelected();
            }
        }

        /// <summary>
        /// Base handling is skipped, so the Leave event is not raised for this list.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            // Lets make sure we set the Visible attribute to false when we lose focus
            this.Visible = false;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Okay user has elected to get rid of the list box by hitting escape. Lets do that.
                this.Visible = false;
                AssociatedTextBox.Focus();
                e.Handled = true;
                return;
            }

            if (e.KeyCode == Keys.Return)
            {
                // Okay, user has selected a member in the list. Call helper function to display text
                ProcessIntelisenseSelected();

                AssociatedTextBox.Focus();
                e.Handled = true;
            }
        }

        public TextBox AssociatedTextBox
        {
            get { return _associatedTextBox; }
            set
            {
                _associatedTextBox = value;
                if (value == null)
                    return;

                // Handlers are added each time the property is set and never removed from an
                // earlier text box.
                _associatedTextBox.KeyPress += new KeyPressEventHandler(_associatedTextBox_KeyPress);
                _associatedTextBox.Leave += new EventHandler(_associatedTextBox_Leave);
                _associatedTextBox.KeyDown += new KeyEventHandler(_associatedTextBox_KeyDown);
            }
        }

        private TextBox _associatedTextBox;

        void _associatedTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Space opens the list just under the caret, kept inside the parent's bounds.
            if ((e.KeyCode == Keys.Space) && (e.Control))
            {
                System.Drawing.Point _cp;
                // Okay, user keyed Control - Space - Lets bring up this window
                APICalls.GetCaretPos(out _cp);

                //Translate this mouse point to the screen location in the window
                _cp = _associatedTextBox.PointToScreen(_cp);
                // Needs a parent, because the position is turned into the parent's coordinates.
                _cp = this.Parent.PointToClient(_cp);
                int RowHeight = (int)_associatedTextBox.Font.GetHeight();

                // Example: with a 13-pixel font the list sits 10 pixels left of the caret and 15
                // below it.
                _cp.Offset(-10, RowHeight + 2);
                if (_cp.X < 5)
                {
                    _cp.X = 2;
                }
                if ((_cp.X + this.Width) > this.Parent.Width)
                {
                    _cp.X = this.Parent.Width - this.Width - 8;
                }
                // If it would reach the bottom edge, it flips to just above the caret line.
                if ((_cp.Y + this.Height) > (this.Parent.Height - 5))
                {
                    _cp.Y = _cp.Y - this.Height - RowHeight - 4;
                }

                this.Location = _cp;
                this.Visible = true;
                this.BringToFront();
                this.Focus();
                e.Handled = true;
                return;
            }

            if (e.KeyCode == Keys.Escape)
            {
                // Okay, the user hit the escape key, Lets close the window.
                this.Visible = false;
                e.Handled = true;
            }
        }

        void _associatedTextBox_Leave(object sender, EventArgs e)
        {
            // Stays open when focus moved into the list itself, such as when Ctrl+Space opens it.
            if (!this.Focused && this.GetContainerControl().ActiveControl != this)
            {
                // Lets make sure we set the Visible attribute to false when we lose focus
                this.Visible = false;
            }
        }

        void _associatedTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets make sure this isn't a Control-Space Hot key combination
            short controlKeyState = APICalls.GetAsyncKeyState(APICalls.VK_CONTROL);
            // Stops the space of Ctrl+Space being typed: both high-bit values mean Ctrl is down.
            if (e.KeyChar == ' ')
            {
                if (controlKeyState == unchecked((short)0x8001) || controlKeyState == unchecked((short)0x8000))
                {
                    e.Handled = true;
                }
            }
        }

        private void ProcessIntelisenseSelected()
        {
            // Lets get the caret position in the Text Box.
            int OriginalPosition = AssociatedTextBox.SelectionStart;
            if (this.SelectedIndex < 0)
            {
                // Okay, there is not valid Intelisense selected. Lets set the cursor to the original position
                this.Visible = false;
                AssociatedTextBox.Focus();
                AssociatedTextBox.SelectionLength = 0;
                AssociatedTextBox.SelectionStart = OriginalPosition;
                return;
            }

            // Get the characters to be inserted into the Text Box
            string strDisplay = this.SelectedValue.ToString();
            // Insert the text at the caret position
            AssociatedTextBox.Text = AssociatedTextBox.Text.Insert(AssociatedTextBox.SelectionStart, strDisplay);

            this.Visible = false;
            AssociatedTextBox.Focus();
            AssociatedTextBox.SelectionLength = 0;
            // Example: caret at 4 and "Name" inserted puts the caret at 8, after the inserted
            // text.
            AssociatedTextBox.SelectionStart = OriginalPosition + strDisplay.Length;
        }
	}

}
