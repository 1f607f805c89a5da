/*
 * Flashes one item at a time. Flash hands the item to a Windows Forms timer, and each 150 ms tick
 * toggles the item's IsFlashed and calls the repaint delegate so the owner redraws it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SSISDesignerComponents
{
    /// <summary>
    /// Draws attention to an item by turning its IsFlashed on and off a few times, calling the
    /// repaint delegate on every change.
    /// </summary>
    public class FlashManager
    {
        public delegate void RepaintDelegate();

        public static Color FlashColor = Color.Orange;
        public static Brush FlashBrush = new SolidBrush(FlashColor);

        private const int Changes = 6;
        private readonly RepaintDelegate _repaint;
        private readonly Timer _timer = new Timer { Interval = 150 };
        private IFlashable _flashed;
        private int _changesLeft;

        public FlashManager(RepaintDelegate repaint)
        {
            _repaint = repaint;
            _timer.Tick += new EventHandler(Timer_Tick);
        }

        public void Flash(IFlashable control)
        {
            // An item that is still flashing is switched off before the new one takes over, so it
            // does not stay lit.
            if (_flashed != null)
                _flashed.IsFlashed = false;
            _flashed = control;
            _changesLeft = Changes;
            _timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Six changes give three lit phases: _changesLeft goes 5 (on), 4 (off), 3 (on), 2
            // (off), 1 (on), and at 0 the value is forced to false, so the item ends unflashed.
            _flashed.IsFlashed = --_changesLeft > 0 && !_flashed.IsFlashed;
            if (_changesLeft == 0)
                _timer.Stop();
            _repaint();
        }
    }
}
