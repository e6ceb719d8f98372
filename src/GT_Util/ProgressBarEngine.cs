/*
 * Shows progress in one shared window kept in static fields and guarded by one lock. Open makes
 * the window on first use, waits until it is shown, then sets its text, style and range on the
 * window's thread. Step and Close also hand their work to that thread. A second Begin while a
 * window is open reuses that window and resets it.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace GT_Util
{
    /// <summary>
    /// A small modeless progress window: a bar that steps, or a marquee, with a text. The window
    /// runs on a background thread of its own, so it keeps painting while the caller works, can be
    /// used from any thread, and never keeps the process alive; closing it ends that thread.
    /// </summary>
    public static class ProgressBarEngine
    {
        /// <summary>
        /// Guards _window, so Step, Open and Close never see a window that is half made or already
        /// closing.
        /// </summary>
        private static readonly object Sync = new object();
        private static Form _window;
        private static Label _label;
        private static ProgressBar _bar;

        public static void BeginIndefinate(string text)
        {
            Open(text, 0, 100, ProgressBarStyle.Marquee);
        }

        public static void EndIndefinate()
        {
            Close();
        }

        public static void Begin(int min, int max, string text)
        {
            Open(text, min, max, ProgressBarStyle.Continuous);
        }

        public static void Step()
        {
            lock (Sync)
            {
                // BeginInvoke queues the step without blocking the caller. The bar's Step is 1, so
                // each call advances the value by one.
                if (_window != null) _window.BeginInvoke((MethodInvoker)_bar.PerformStep);
            }
        }

        public static void End()
        {
            Close();
        }

        private static void Open(string text, int min, int max, ProgressBarStyle style)
        {
            lock (Sync)
            {
                if (_window == null)
                {
                    using (ManualResetEvent shown = new ManualResetEvent(false))
                    {
                        Thread thread = new Thread(delegate ()
                        {
                            Form window = CreateWindow();
                            // The event is set only once the window is shown, so _window and its
                            // handle exist before Open calls Invoke on it.
                            window.Shown += delegate { shown.Set(); };
                            Application.Run(window);
                            // Sends the closing to the display before the thread ends.
                            Application.DoEvents();
                        });
                        thread.IsBackground = true;
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.Start();
                        // The lock is held while waiting, but the new thread never takes it, so
                        // this cannot deadlock.
                        shown.WaitOne();
                    }
                }
                _window.Invoke((MethodInvoker)delegate
                {
                    _label.Text = text;
                    _bar.Style = style;
                    _bar.Minimum = min;
                    _bar.Maximum = max;
                    // The value starts at min. For example, Begin(0, 10, text) followed by ten
                    // Step calls fills the bar.
                    _bar.Value = min;
                });
            }
        }

        private static Form CreateWindow()
        {
            _window = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ControlBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterScreen,
                Size = new Size(380, 96),
                Padding = new Padding(10)
            };
            _bar = new ProgressBar { Dock = DockStyle.Bottom, Height = 20, Step = 1 };
            _label = new Label { Dock = DockStyle.Fill, AutoEllipsis = true };
            _window.Controls.Add(_label);
            _window.Controls.Add(_bar);
            return _window;
        }

        private static void Close()
        {
            lock (Sync)
            {
                // Invoke waits until the form has closed, which lets Application.Run return.
                // Clearing _window makes the next Open build a new window; closing when none is
                // open does nothing.
                if (_window != null) _window.Invoke((MethodInvoker)_window.Close);
                _window = null;
            }
        }
    }
}
