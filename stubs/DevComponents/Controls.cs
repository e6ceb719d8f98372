// Stand-in for DevComponents.DotNetBar (a commercial WinForms control suite that can't be had here):
// the panels, buttons, labels, tab control and message box that the forms use, built on the
// Windows Forms controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>A panel that paints its style's gradient and border and shows its text.</summary>
    public class PanelEx : Panel
    {
        public PanelEx()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// CanvasColor and ColorSchemeStyle are only stored, and painting below ignores them, while
        /// DotNetBar's PanelEx takes its colours from the chosen colour scheme.
        /// </summary>
        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public ItemStyle Style { get; } = new ItemStyle();

        internal static Color Or(Color color, Color fallback)
        {
            return color.IsEmpty ? fallback : color;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            if (r.Width <= 0 || r.Height <= 0)
            {
                return;
            }
            Color back = Or(Style.BackColor1.Color, BackColor);
            using (Brush brush = new LinearGradientBrush(r, back, Or(Style.BackColor2.Color, back), Style.GradientAngle))
            {
                e.Graphics.FillRectangle(brush, r);
            }
            if (Style.Border != eBorderType.SingleLine)
            {
                return;
            }
            int right = r.Right - 1, bottom = r.Bottom - 1;
            using (Pen pen = new Pen(Or(Style.BorderColor.Color, ForeColor)))
            {
                if ((Style.BorderSide & eBorderSide.Left) != 0) e.Graphics.DrawLine(pen, 0, 0, 0, bottom);
                if ((Style.BorderSide & eBorderSide.Right) != 0) e.Graphics.DrawLine(pen, right, 0, right, bottom);
                if ((Style.BorderSide & eBorderSide.Top) != 0) e.Graphics.DrawLine(pen, 0, 0, right, 0);
                if ((Style.BorderSide & eBorderSide.Bottom) != 0) e.Graphics.DrawLine(pen, 0, bottom, right, bottom);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = ClientRectangle;
            r.X += Style.MarginLeft;
            r.Width -= Style.MarginLeft;
            using (StringFormat format = new StringFormat { Alignment = Style.Alignment, LineAlignment = StringAlignment.Center })
            using (Brush brush = new SolidBrush(Or(Style.ForeColor.Color, ForeColor)))
            {
                e.Graphics.DrawString(Text, Font, brush, r, format);
            }
        }
    }

    public class ButtonX : Button
    {
        /// <summary>
        /// Only stored: the button paints as a plain Windows Forms button, while DotNetBar's
        /// ButtonX draws itself with this colour table.
        /// </summary>
        public eButtonColor ColorTable { get; set; }
    }

    /// <summary>A label whose text is placed by a horizontal and a vertical alignment.</summary>
    public class LabelX : Label
    {
        private StringAlignment _textAlignment;
        private StringAlignment _textLineAlignment = StringAlignment.Center;

        public LabelX()
        {
            Align();
        }

        public StringAlignment TextAlignment
        {
            get { return _textAlignment; }
            set { _textAlignment = value; Align(); }
        }

        public StringAlignment TextLineAlignment
        {
            get { return _textLineAlignment; }
            set { _textLineAlignment = value; Align(); }
        }

        // ContentAlignment has one bit per cell: three per row, rows four bits apart.
        private void Align()
        {
            TextAlign = (ContentAlignment)(1 << ((int)_textAlignment + 4 * (int)_textLineAlignment));
        }
    }

    public class TabItem : Component
    {
        public TabItem(IContainer container) { if (container != null) container.Add(this); }
        public Control AttachedControl { get; set; }
        public Image Image { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
    }

    public class TabsCollection : List<TabItem>
    {
    }

    /// <summary>
    /// Shows the panel of the selected tab; the tab strip (top or bottom) selects another on a click.
    /// </summary>
    public class TabControl : Control, ISupportInitialize
    {
        private int _selectedTabIndex;
        private eTabStripAlignment _tabAlignment;

        public TabControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// CanReorderTabs, CloseButtonOnTabsAlwaysDisplayed, ShowFocusRectangle, Style and
        /// TabLayoutType are only stored and change nothing here, while in DotNetBar, for example,
        /// CanReorderTabs lets the user drag tabs into a new order.
        /// </summary>
        public bool CanReorderTabs { get; set; }
        public bool CloseButtonOnTabsAlwaysDisplayed { get; set; }
        public TabColorScheme ColorScheme { get; } = new TabColorScheme();
        public Font SelectedTabFont { get; set; }
        public bool ShowFocusRectangle { get; set; }
        public eTabStripStyle Style { get; set; }
        public eTabLayoutType TabLayoutType { get; set; }
        public TabsCollection Tabs { get; } = new TabsCollection();

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set { _selectedTabIndex = value; ShowSelected(); }
        }

        public eTabStripAlignment TabAlignment
        {
            get { return _tabAlignment; }
            set { _tabAlignment = value; PerformLayout(); Invalidate(); }
        }

        // The panels fill what the tab strip leaves.
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle r = ClientRectangle;
                r.Height = Math.Max(0, r.Height - StripHeight);
                if (_tabAlignment == eTabStripAlignment.Top) r.Y += StripHeight;
                return r;
            }
        }

        private int StripHeight
        {
            get { return Math.Max(Font.Height, 16) + 8; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            foreach (TabItem tab in Tabs)
            {
                if (tab.AttachedControl != null) tab.AttachedControl.Dock = DockStyle.Fill;
            }
            ShowSelected();
        }

        private void ShowSelected()
        {
            for (int i = 0; i < Tabs.Count; i++)
            {
                if (Tabs[i].AttachedControl != null) Tabs[i].AttachedControl.Visible = i == _selectedTabIndex;
            }
            Invalidate();
        }

        private Font TabFont(int index)
        {
            return index == _selectedTabIndex && SelectedTabFont != null ? SelectedTabFont : Font;
        }

        private Rectangle[] TabBounds()
        {
            int height = StripHeight - 2;
            int y = _tabAlignment == eTabStripAlignment.Bottom ? Height - StripHeight : 2;
            int x = 2;
            Rectangle[] bounds = new Rectangle[Tabs.Count];
            for (int i = 0; i < Tabs.Count; i++)
            {
                int width = TextRenderer.MeasureText(Tabs[i].Text ?? "", TabFont(i)).Width + (Tabs[i].Image != null ? 34 : 14);
                bounds[i] = new Rectangle(x, y, width, height);
                x += width + 1;
            }
            return bounds;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Rectangle[] bounds = TabBounds();
            for (int i = 0; i < bounds.Length; i++)
            {
                if (bounds[i].Contains(e.Location)) SelectedTabIndex = i;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (Brush brush = new SolidBrush(PanelEx.Or(ColorScheme.TabBackground, BackColor)))
            {
                g.FillRectangle(brush, ClientRectangle);
            }
            Rectangle[] bounds = TabBounds();
            for (int i = 0; i < bounds.Length; i++)
            {
                Rectangle r = bounds[i];
                bool selected = i == _selectedTabIndex;
                Color back = selected ? PanelEx.Or(ColorScheme.TabItemSelectedBackground, SystemColors.Window)
                    : PanelEx.Or(ColorScheme.TabItemBackground, SystemColors.Control);
                using (Brush brush = new SolidBrush(back))
                {
                    g.FillRectangle(brush, r);
                }
                g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                int x = r.X + 7;
                if (Tabs[i].Image != null)
                {
                    g.DrawImage(Tabs[i].Image, new Rectangle(x, r.Y + (r.Height - 16) / 2, 16, 16));
                    x += 20;
                }
                TextRenderer.DrawText(g, Tabs[i].Text, TabFont(i), new Rectangle(x, r.Y, r.Right - x, r.Height), ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
        }
    }

    public class TabControlPanel : PanelEx
    {
        public TabItem TabItem { get; set; }
    }

    /// <summary>
    /// Each overload passes straight to the standard MessageBox, so the dialog has the system look
    /// rather than DotNetBar's styled one.
    /// </summary>
    public static class MessageBoxEx
    {
        public static DialogResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            return MessageBox.Show(owner, text, caption);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(owner, text, caption, buttons);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>A panel in its style's back colour with a border and its text as a title.</summary>
    public class GroupPanel : Panel
    {
        public GroupPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        /// <summary>
        /// DrawTitleBox is only stored, and this panel paints no title text, while DotNetBar's
        /// GroupPanel shows its Text as a caption.
        /// </summary>
        public bool DrawTitleBox { get; set; }
        /// <summary>
        /// Only the back colour and the four border widths are read here, and the alignment, class
        /// and scheme-part settings change nothing.
        /// </summary>
        public ElementStyle Style { get; } = new ElementStyle();

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Color back = PanelEx.Or(Style.BackColor, BackColor);
            e.Graphics.Clear(back);
            using (Brush border = new SolidBrush(ControlPaint.Dark(back, 0.2f)))
            {
                e.Graphics.FillRectangle(border, 0, 0, Style.BorderLeftWidth, Height);
                e.Graphics.FillRectangle(border, Width - Style.BorderRightWidth, 0, Style.BorderRightWidth, Height);
                e.Graphics.FillRectangle(border, 0, 0, Width, Style.BorderTopWidth);
                e.Graphics.FillRectangle(border, 0, Height - Style.BorderBottomWidth, Width, Style.BorderBottomWidth);
            }
        }
    }
}

namespace DevComponents.Schedule.Model
{
    // The forms import this namespace but take no type from it.
    internal static class NamespaceMarker { }
}
