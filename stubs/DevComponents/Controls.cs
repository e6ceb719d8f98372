// Stand-in for DevComponents.DotNetBar (a commercial WinForms control suite that can't be had here):
// the panels, buttons, labels, tab control and message box that the forms use, built on the
// Windows Forms controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class PanelEx : Panel
    {
        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public ItemStyle Style { get; } = new ItemStyle();
    }

    public class ButtonX : Button
    {
        public eButtonColor ColorTable { get; set; }
    }

    public class LabelX : Label
    {
        public StringAlignment TextAlignment { get; set; }
        public StringAlignment TextLineAlignment { get; set; }
    }

    public class TabItem : Component
    {
        public TabItem(IContainer container) { if (container != null) container.Add(this); }
        public Control AttachedControl { get; set; }
        public Image Image { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
    }

    public class TabsCollection : System.Collections.Generic.List<TabItem>
    {
    }

    public class TabControl : Control, ISupportInitialize
    {
        public bool CanReorderTabs { get; set; }
        public bool CloseButtonOnTabsAlwaysDisplayed { get; set; }
        public TabColorScheme ColorScheme { get; } = new TabColorScheme();
        public Font SelectedTabFont { get; set; }
        public int SelectedTabIndex { get; set; }
        public bool ShowFocusRectangle { get; set; }
        public eTabStripStyle Style { get; set; }
        public eTabStripAlignment TabAlignment { get; set; }
        public eTabLayoutType TabLayoutType { get; set; }
        public TabsCollection Tabs { get; } = new TabsCollection();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class TabControlPanel : Panel
    {
        public ItemStyle Style { get; } = new ItemStyle();
        public TabItem TabItem { get; set; }
    }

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
    public class GroupPanel : Panel
    {
        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public bool DrawTitleBox { get; set; }
        public ElementStyle Style { get; } = new ElementStyle();
    }
}

namespace DevComponents.Schedule.Model
{
    // The forms import this namespace but take no type from it.
    internal static class NamespaceMarker { }
}
