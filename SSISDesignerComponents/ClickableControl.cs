using System.Drawing;
using System.Windows.Forms;

namespace SSISDesignerComponents
{
    /// <summary>
    /// An item drawn on a DesignSurface that takes mouse input through its MouseEventsHandler. At
    /// most one item is selected at a time.
    /// </summary>
    public abstract class ClickableControl
    {
        private static ClickableControl _selectedControl;

        protected ClickableControl()
        {
        }

        protected ClickableControl(DesignSurface host)
        {
            Host = host;
        }

        public DesignSurface Host { get; protected set; }
        public bool IsSelected { get; set; }

        public static ClickableControl SelectedControl
        {
            get { return _selectedControl; }
        }

        /// <summary>
        /// Selects the control and deselects the one selected before; both are repainted.
        /// </summary>
        public static void Select(ClickableControl control)
        {
            ClickableControl previous = _selectedControl;
            if (previous != null)
            {
                previous.IsSelected = false;
                previous.Repaint();
            }
            _selectedControl = control;
            if (control != null)
            {
                control.IsSelected = true;
                control.Repaint();
            }
        }

        public static void ClearSelection()
        {
            Select(null);
        }

        /// <summary>
        /// Tests a point in device coordinates against the area last drawn.
        /// </summary>
        public abstract bool IsHit(Point point);
        public abstract void OnMouseClicked(MouseEventArgs arg);
        public abstract void Repaint();

        public virtual void OnMouseDblClicked(MouseEventArgs arg)
        {
        }

        public virtual void OnMouseEntered()
        {
        }

        public virtual void OnMouseLeft()
        {
        }
    }
}
