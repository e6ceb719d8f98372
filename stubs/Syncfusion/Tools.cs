// Stand-in for Syncfusion.Windows.Forms.Tools and Syncfusion.Drawing (a commercial WinForms suite,
// served only behind a licence key): the track bar, the super tooltip and the brush type.
using System;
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

    public class SuperToolTip : Component
    {
        private readonly ToolTip _toolTip = new ToolTip();

        public SuperToolTip(Form owner) { }
        public int InitialDelay { get { return _toolTip.InitialDelay; } set { _toolTip.InitialDelay = value; } }
        public int MaxWidth { get; set; }
        public int ToolTipDuration { get { return _toolTip.AutoPopDelay; } set { _toolTip.AutoPopDelay = value; } }

        public void SetToolTip(Control control, ToolTipInfo info)
        {
            string[] parts = { info.Header.Text, info.Body.Text, info.Footer.Text };
            _toolTip.SetToolTip(control, string.Join(Environment.NewLine, Array.FindAll(parts, p => !string.IsNullOrEmpty(p))));
        }
    }

    public class TrackBarEx : TrackBar
    {
        public TrackBarEx(int minimum, int maximum) { Minimum = minimum; Maximum = maximum; }
        public int TimerInterval { get; set; }
        public Color TrackBarGradientEnd { get; set; }
        public Color TrackBarGradientStart { get; set; }
    }
}
