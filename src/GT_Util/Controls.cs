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
        public eCheckBoxStyle CheckBoxStyle { get; set; }
    }

    public class GTTextBox : TextBox
    {
        public ElementStyle Border { get; } = new ElementStyle();
        public bool WatermarkEnabled { get; set; }
    }

    public class GTButton : Button
    {
        public eButtonColor ColorTable { get; set; }
        public new FlatButtonAppearance FlatAppearance { get { return base.FlatAppearance; } set { } }
    }

    public class GTListView : ListView
    {
        public ElementStyle Border { get; } = new ElementStyle();
        public bool SaveSingleSelect { get; set; }
    }

    public class GTPanelEx : PanelEx
    {
        public bool BorderSideBottom { get; set; }
        public bool BorderSideLeft { get; set; }
        public bool BorderSideRight { get; set; }
        public bool BorderSideTop { get; set; }
    }

    public class GTMultiColumnTreeView : Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.MultiColumnTreeView
    {
    }
}
