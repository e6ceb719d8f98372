// Stand-in for Syncfusion.Windows.Forms.Tools and Syncfusion.Drawing (a commercial WinForms suite,
// served only behind a licence key): the track bar, the super tooltip and the brush type.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Drawing
{
    public enum GradientStyle { None, Vertical, Horizontal }

    public class BrushInfo
    {
        public BrushInfo(GradientStyle style, Color color1, Color color2) { GradientStyle = style; BackColor = color1; ForeColor = color2; }
        public BrushInfo(Color color) : this(GradientStyle.None, color, color) { }
        public GradientStyle GradientStyle { get; }
        public Color BackColor { get; }
        public Color ForeColor { get; }
    }
}

namespace Syncfusion.Windows.Forms.Tools
{
    public class ToolTipControlItem
    {
        public Font Font { get; set; }
        public Image Image { get; set; }
        public ContentAlignment ImageAlign { get; set; }
        public string Text { get; set; }
        public ContentAlignment TextAlign { get; set; }
    }

    public class ToolTipInfo
    {
        public Color BackColor { get; set; }
        public ToolTipControlItem Body { get; } = new ToolTipControlItem();
        public ToolTipControlItem Header { get; } = new ToolTipControlItem();
        public ToolTipControlItem Footer { get; } = new ToolTipControlItem();
    }

    /// <summary>
    /// Shows a control's info (header, body and footer text) in a tooltip while the mouse rests
    /// on the control. The info is read when the tip opens, as the forms change it after setting it.
    /// </summary>
    public class SuperToolTip : Component
    {
        private readonly ToolTip _toolTip = new ToolTip { OwnerDraw = true };
        private readonly Timer _delay = new Timer();
        private readonly Dictionary<Control, ToolTipInfo> _infos = new Dictionary<Control, ToolTipInfo>();
        private Control _target;
        private string _text;
        private Color _backColor;
        private int _duration = 5000;

        public SuperToolTip(Form owner)
        {
            _delay.Tick += OnDelayTick;
            _toolTip.Popup += OnPopup;
            _toolTip.Draw += OnDraw;
        }

        public int InitialDelay { set { _delay.Interval = Math.Max(1, value); } }
        public int MaxWidth { get; set; }
        // In seconds: the forms give 20.
        public int ToolTipDuration { set { _duration = value * 1000; } }

        public void SetToolTip(Control control, ToolTipInfo info)
        {
            if (!_infos.ContainsKey(control))
            {
                control.MouseHover += delegate { Arm(control); };
                control.MouseLeave += delegate { _delay.Stop(); _toolTip.Hide(control); };
            }
            _infos[control] = info;
            if (control.ClientRectangle.Contains(control.PointToClient(Control.MousePosition))) Arm(control);
        }

        private void Arm(Control control)
        {
            _target = control;
            _delay.Stop();
            _delay.Start();
        }

        private void OnDelayTick(object sender, EventArgs e)
        {
            _delay.Stop();
            ToolTipInfo info = _infos[_target];
            // Only the Text of header, body and footer is shown, joined into one plain block in
            // the default font; each part's Font, Image and alignments are ignored here, whereas
            // Syncfusion's SuperToolTip lays out those parts with their own font and image.
            string[] parts = { info.Header.Text, info.Body.Text, info.Footer.Text };
            _text = string.Join(Environment.NewLine, Array.FindAll(parts, p => !string.IsNullOrEmpty(p)));
            _backColor = info.BackColor.IsEmpty ? SystemColors.Info : info.BackColor;
            if (_text.Length > 0) _toolTip.Show(_text, _target, 0, _target.Height + 2, _duration);
        }

        private void OnPopup(object sender, PopupEventArgs e)
        {
            Size text = TextRenderer.MeasureText(_text, Control.DefaultFont, new Size(MaxWidth > 0 ? MaxWidth - 10 : 1000, 0), TextFormatFlags.WordBreak);
            e.ToolTipSize = text + new Size(10, 8);
        }

        private void OnDraw(object sender, DrawToolTipEventArgs e)
        {
            using (Brush back = new SolidBrush(_backColor))
            {
                e.Graphics.FillRectangle(back, e.Bounds);
            }
            e.DrawBorder();
            Rectangle r = e.Bounds;
            r.Inflate(-5, -4);
            TextRenderer.DrawText(e.Graphics, _text, Control.DefaultFont, r, SystemColors.InfoText, TextFormatFlags.WordBreak);
        }
    }

    public class TrackBarEx : TrackBar
    {
        public TrackBarEx(int minimum, int maximum) { Minimum = minimum; Maximum = maximum; }
        /// <summary>
        /// These three values are only stored in this stub; Syncfusion's TrackBarEx uses the
        /// gradient colors to paint its track.
        /// </summary>
        public int TimerInterval { get; set; }
        public Color TrackBarGradientEnd { get; set; }
        public Color TrackBarGradientStart { get; set; }
    }
}
