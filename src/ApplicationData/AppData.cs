using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Syncfusion.Windows.Forms.Grid;
using V6DataManager;

namespace Renlenor.ApplicationData
{
    /// <summary>
    /// The Voyager programs that load this library; the host sets the one running.
    /// Engagement, GTEngagement and User name the same engagement-level program.
    /// </summary>
    public enum VoyagerExeType
    {
        GTI,
        National,
        Field,
        Engagement,
        GTEngagement = Engagement,
        User = Engagement,
        Arms_Length_Session_App,
        VoyagerQCUtility
    }

    /// <summary>
    /// Application-wide data shared by the Voyager programs: where the program runs, which program
    /// it is, its main window, its version and its colour scheme.
    /// </summary>
    public class AppData
    {
        /// <summary>The defaults for a database connection.</summary>
        public class ConnectionDefault
        {
        }

        #region members

        private static readonly Color SchemeBackground = Color.LightSteelBlue;
        private static readonly Color SchemeBackground2 = Color.FromArgb(194, 217, 247);
        private static readonly Color SchemeBorder = Color.SteelBlue;
        private static readonly Color SchemeText = Color.MidnightBlue;
        private static VoyagerExeType _executableType;
        private static Form _renlenorMain;

        #endregion

        #region properties

        /// <summary>The program's folder, with its trailing separator.</summary>
        public static string BaseFolder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>The Voyager program running; set by the host.</summary>
        public static VoyagerExeType ExecutableType
        {
            get { return _executableType; }
            set { _executableType = value; }
        }

        /// <summary>The host's main window, owner of this library's dialogs; set by the host.</summary>
        public static Form RenlenorMain
        {
            get { return _renlenorMain; }
            set { _renlenorMain = value; }
        }

        /// <summary>The code's schema version as it appears in folder and database names.</summary>
        public static string VersionString
        {
            get { return DataManager.CodeVersion().ToString(); }
        }

        public static string GTIExecutable
        {
            get { return BaseFolder + "VoyagerGTI.exe"; }
        }

        public static string NationalExecutable
        {
            get { return BaseFolder + "VoyagerNational.exe"; }
        }

        public static string FieldExecutable
        {
            get { return BaseFolder + "VoyagerField.exe"; }
        }

        #endregion

        /// <summary>A schema number such as 800 as the version text "8.0.0".</summary>
        public static string GetVersionString(int schemaVersion)
        {
            return GenerateSchemaVersion((short)schemaVersion).Replace("_", ".");
        }

        /// <summary>A schema number and patch level such as 800 and 2 as "8.0.0.2".</summary>
        public static string GetVersionString(int schemaVersion, int patchVersion)
        {
            return GetVersionString(schemaVersion) + "." + patchVersion;
        }

        /// <summary>A schema number such as 800 as "8_0_0": one part per digit after the major.</summary>
        public static string GenerateSchemaVersion(short schemaVersion)
        {
            string digits = Math.Abs((int)schemaVersion).ToString("000");
            return digits.Substring(0, digits.Length - 2) + "_" + digits[digits.Length - 2] + "_" + digits[digits.Length - 1];
        }

        /// <summary>Gives the form's panels and labels the scheme's colours.</summary>
        public static void ApplyColorScheme(Form form)
        {
            ApplyColorScheme(form.Controls);
        }

        private static void ApplyColorScheme(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                // TabControlPanel is a PanelEx too.
                ItemStyle style = control is PanelEx ? ((PanelEx)control).Style : null;
                if (style != null)
                {
                    if (style.BackColor1.Color.IsEmpty) style.BackColor1.Color = SchemeBackground;
                    if (style.BackColor2.Color.IsEmpty) style.BackColor2.Color = SchemeBackground2;
                    if (style.BorderColor.Color.IsEmpty) style.BorderColor.Color = SchemeBorder;
                    if (style.ForeColor.Color.IsEmpty) style.ForeColor.Color = SchemeText;
                    control.BackColor = style.BackColor1.Color;
                    control.ForeColor = style.ForeColor.Color;
                }
                else if (control is LabelX || control is DevComponents.DotNetBar.Controls.GroupPanel)
                {
                    control.ForeColor = SchemeText;
                }
                ApplyColorScheme(control.Controls);
            }
        }

        /// <summary>Gives the grid's header row the scheme's colours.</summary>
        public static void ApplyColorScheme(Renlenor.UI.GridHelper.GTVirtualGridControl grid, GridPrepareViewStyleInfoEventArgs e)
        {
            if (e.RowIndex == 0)
            {
                e.Style.Interior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, SchemeBackground2, SchemeBackground);
                e.Style.TextColor = SchemeText;
            }
        }

        /// <summary>
        /// The rectangle at (x, y) of the given size, cut to the horizontal span from minX to maxX.
        /// </summary>
        public static Rectangle GetRectangle(int x, int y, int width, int height, int minX, int maxX)
        {
            int left = Math.Max(x, minX);
            int right = Math.Min(x + width, maxX);
            return new Rectangle(left, y, Math.Max(0, right - left), height);
        }
    }
}
