using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace GT_Util
{
    /// <summary>The base of the product's dialog forms.</summary>
    public class GTForm : Form
    {
    }

    /// <summary>The base of the product's tool windows.</summary>
    public class GTForm2 : Form
    {
    }

    public class GTRadioButton : RadioButton
    {
        public eCheckBoxStyle CheckBoxStyle;
    }

    public class GTTextBox : TextBox
    {
        public readonly ElementStyle Border = new ElementStyle();
        public bool WatermarkEnabled;
    }

    public class GTButton : Button
    {
        public eButtonColor ColorTable;
        // The forms' designer code assigns null; the button keeps its own appearance.
        public new FlatButtonAppearance FlatAppearance { get { return base.FlatAppearance; } set { } }
    }

    public class GTListView : ListView
    {
        public readonly ElementStyle Border = new ElementStyle();
        public bool SaveSingleSelect;
    }

    /// <summary>A PanelEx whose border sides are switched one by one.</summary>
    public class GTPanelEx : PanelEx
    {
        public bool BorderSideBottom { set { SetBorderSide(eBorderSide.Bottom, value); } }
        public bool BorderSideLeft { set { SetBorderSide(eBorderSide.Left, value); } }
        public bool BorderSideRight { set { SetBorderSide(eBorderSide.Right, value); } }
        public bool BorderSideTop { set { SetBorderSide(eBorderSide.Top, value); } }

        private void SetBorderSide(eBorderSide side, bool on)
        {
            Style.BorderSide = on ? Style.BorderSide | side : Style.BorderSide & ~side;
            Invalidate();
        }
    }

    public class GTMultiColumnTreeView : Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.MultiColumnTreeView
    {
    }
}
