/*
 * Routes canvas mouse events to registered controls by hit testing. Each registration pairs a
 * control with the event types it wants. HitControl walks the list from the end and returns the
 * first control that wants the event and contains the point. Clicks and double clicks report
 * through hit whether any control took them. Moves track the control under the mouse, so enter and
 * leave are raised once per change.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SSISDesignerComponents
{
    /// <summary>
    /// Passes canvas mouse events to the registered items. The latest registration is tested
    /// first, so re-registering an item raises it above the others.
    /// </summary>
    public class MouseEventsHandler
    {
        private readonly List<KeyValuePair<ClickableControl, MouseEventTypes>> _registrations = new List<KeyValuePair<ClickableControl, MouseEventTypes>>();
        private ClickableControl _controlUnderMouse;

        public void RegisterForEvents(ClickableControl control, MouseEventTypes eventTypes)
        {
            // Duplicates are allowed: registering again appends another entry, and UnRegister
            // removes every entry for the control.
            _registrations.Add(new KeyValuePair<ClickableControl, MouseEventTypes>(control, eventTypes));
        }

        public void UnRegister(ClickableControl control)
        {
            _registrations.RemoveAll(x => x.Key == control);
            // Forgetting the control here means no later move sends it OnMouseLeft.
            if (_controlUnderMouse == control)
                _controlUnderMouse = null;
        }

        /// <summary>
        /// Selects nothing when no item is hit.
        /// </summary>
        public void OnMouseClicked(MouseEventArgs e, out bool hit)
        {
            // The right button maps to RightClick; every other button counts as LeftClick.
            ClickableControl control = HitControl(e, e.Button == MouseButtons.Right ? MouseEventTypes.RightClick : MouseEventTypes.LeftClick);
            hit = control != null;
            if (hit)
                control.OnMouseClicked(e);
            else
                ClickableControl.ClearSelection();
        }

        public void OnMouseDblClicked(MouseEventArgs e, out bool hit)
        {
            ClickableControl control = HitControl(e, MouseEventTypes.DoubleClick);
            hit = control != null;
            if (hit)
                control.OnMouseDblClicked(e);
        }

        public void OnMouseMoved(MouseEventArgs e)
        {
            ClickableControl control = HitControl(e, MouseEventTypes.MouseEnter);
            // Moving within the same control, or over empty canvas, raises nothing.
            if (control == _controlUnderMouse)
                return;
            if (_controlUnderMouse != null)
                _controlUnderMouse.OnMouseLeft();
            _controlUnderMouse = control;
            if (control != null)
                control.OnMouseEntered();
        }

        private ClickableControl HitControl(MouseEventArgs e, MouseEventTypes eventType)
        {
            for (int i = _registrations.Count - 1; i >= 0; i--)
            {
                MouseEventTypes wanted = _registrations[i].Value;
                // All matches any event; otherwise every requested flag must be set. For example,
                // LeftClick|DoubleClick matches DoubleClick but not RightClick.
                if ((wanted == MouseEventTypes.All || (wanted & eventType) == eventType) && _registrations[i].Key.IsHit(e.Location))
                    return _registrations[i].Key;
            }
            return null;
        }
    }
}
