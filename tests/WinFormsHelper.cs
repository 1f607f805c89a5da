using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives Windows Forms the way a user would: mouse input, and modal windows answered by
    /// handlers.
    /// </summary>
    public static class WinFormsHelper
    {
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void Mouse(Control control, string onMouseEvent, Point point, MouseButtons button = MouseButtons.Left)
        {
            Raise(control, onMouseEvent, new MouseEventArgs(button, 1, point.X, point.Y, 0));
        }

        /// <summary>
        /// Calls the control's protected On... method, as the user's input would.
        /// </summary>
        public static void Raise(Control control, string onEvent, EventArgs args)
        {
            control.GetType().GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { args });
        }

        /// <summary>
        /// Runs show, which opens modal windows; each window that opens goes to the next handler,
        /// which must close it. Each window is watched for by a timer of its own, since a timer
        /// does not tick again while its handler runs a nested modal loop.
        /// </summary>
        public static void Modal(Action show, params Action<Form>[] handlers)
        {
            var seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var timers = new List<Timer>();
            int handled = 0;
            Action<int> watch = null;
            watch = index =>
            {
                var timer = new Timer { Interval = 50 };
                timers.Add(timer);
                timer.Tick += (sender, e) =>
                {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(x => !seen.Contains(x) && x.Visible);
                    if (form == null)
                        return;
                    timer.Stop();
                    seen.Add(form);
                    if (index + 1 < handlers.Length)
                        watch(index + 1);
                    handled++;
                    handlers[index](form);
                };
                timer.Start();
            };
            watch(0);
            show();
            timers.ForEach(x => x.Dispose());
            Assert.Equal(handlers.Length, handled);
        }

        public static void WaitWhile(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (condition() && watch.Elapsed.TotalSeconds < 30)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
        }
    }
}
