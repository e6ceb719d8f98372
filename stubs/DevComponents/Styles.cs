// Stand-in for DevComponents.DotNetBar (a commercial WinForms control suite that can't be had here):
// the style enums and style holders that the forms set. They only hold their settings; PanelEx,
// TabControlPanel, GroupPanel and TabControl read them to paint.
using System;
using System.Drawing;

namespace DevComponents.DotNetBar
{
    public enum eBorderType { None, SingleLine }
    public enum eColorSchemePart { None, PanelText, PanelBackground, PanelBackground2, PanelBorder }
    public enum eButtonColor { BlueOrb, BlueWithBackground }
    public enum eCheckBoxStyle { CheckBox, RadioButton }
    public enum eDotNetBarStyle { Office2007 }
    public enum eStyleTextAlignment { Near, Center, Far }
    [Flags]
    public enum eBorderSide { None = 0, Left = 1, Right = 2, Top = 4, Bottom = 8 }
    public enum eTabStripStyle { Office2007Dock }
    public enum eTabStripAlignment { Top, Bottom }
    public enum eTabLayoutType { FixedWithNavigationBox, MultiLineFit }

    public class ColorEx
    {
        public Color Color { get; set; } = Color.Empty;
        /// <summary>
        /// Only stored: DotNetBar takes the colour from this scheme part, but here a Color that is
        /// left unset falls back to the control's own colour.
        /// </summary>
        public eColorSchemePart ColorSchemePart { get; set; }
    }

    public class ItemStyle
    {
        public StringAlignment Alignment { get; set; }
        public ColorEx BackColor1 { get; } = new ColorEx();
        public ColorEx BackColor2 { get; } = new ColorEx();
        public eBorderType Border { get; set; }
        public ColorEx BorderColor { get; } = new ColorEx();
        public eBorderSide BorderSide { get; set; } = eBorderSide.Left | eBorderSide.Right | eBorderSide.Top | eBorderSide.Bottom;
        public ColorEx ForeColor { get; } = new ColorEx();
        public int GradientAngle { get; set; }
        public int MarginLeft { get; set; }
    }

    public class ElementStyle
    {
        public string Class { get; set; }
        public eStyleTextAlignment TextAlignment { get; set; }
        public Color BackColor { get; set; } = Color.Empty;
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public int BackColorGradientAngle { get; set; }
        public int BorderBottomWidth { get; set; }
        public eColorSchemePart BorderColorSchemePart { get; set; }
        public int BorderLeftWidth { get; set; }
        public int BorderRightWidth { get; set; }
        public int BorderTopWidth { get; set; }
        public eColorSchemePart TextColorSchemePart { get; set; }
        public eStyleTextAlignment TextLineAlignment { get; set; }
    }

    public class BackgroundColorBlend
    {
        /// <summary>
        /// The colour and position are dropped, unlike DotNetBar, which keeps them to paint
        /// gradients.
        /// </summary>
        public BackgroundColorBlend(Color color, float position) { }
    }

    public class BackgroundColorBlendCollection : System.Collections.Generic.List<BackgroundColorBlend>
    {
    }

    public class TabColorScheme
    {
        public Color TabBackground { get; set; }
        public Color TabBackground2 { get; set; }
        public Color TabItemBackground { get; set; }
        public BackgroundColorBlendCollection TabItemBackgroundColorBlend { get; } = new BackgroundColorBlendCollection();
        public BackgroundColorBlendCollection TabItemHotBackgroundColorBlend { get; } = new BackgroundColorBlendCollection();
        public Color TabItemSelectedBackground { get; set; }
        public BackgroundColorBlendCollection TabItemSelectedBackgroundColorBlend { get; } = new BackgroundColorBlendCollection();
        public Color TabPanelBackground { get; set; }
        public Color TabPanelBackground2 { get; set; }
        public Color TabPanelBorder { get; set; }
    }
}
