/*
 * Declares a parameterless delegate for a package-created notification and two enums, one naming
 * database kinds and one naming publish operations.
 */
using System.Windows.Forms;
using System.Resources;
using System.Xml.XPath;
using System.Xml.Serialization;

using Renlenor;
using Renlenor.ApplicationData;
using DBConnectionDefault = Renlenor.ApplicationData.AppData.ConnectionDefault;
using Renlenor.GT.DataManager;
using Renlenor.Packaging;
using Renlenor.Packaging.Properties;
using Renlenor.Utilities;

namespace Renlenor.Packaging {
    /// <summary>
    /// Takes no arguments, so a handler learns only that a package was created, not which one.
    /// </summary>
    public delegate void PackageCreatedEventHandler();

    /// <summary>
    /// NotSet is 0, so a default-initialized DBType reads as NotSet.
    /// </summary>
    public enum DBType {
        NotSet = 0,
        Template = 1,
        GTIMaster = 2,
        NationalOfficeMaster = 3,
        Engagement = 4,
        NationalMasterProduction = 5,
        Translation = 6
    }
    /// <summary>
    /// Implicitly numbered 0 to 14 as the inline comments show; NotSet is last, so a default
    /// PublishType is GTI_Install, not NotSet.
    /// </summary>
    public enum PublishType {
        GTI_Install          /*0*/
        , GTI_Support        /*1*/
        , GTI_Custom         /*2*/
        , National_Install   /*3*/
        , National_Support   /*4*/
        , National_Custom    /*5*/
        , Engagement_Install /*6*/
        , Engagement_Support /*7*/
        , Engagement_Custom  /*8*/
        , CheckIn            /*9*/
        , CheckOut           /*10*/
        , Archive            /*11*/
        , TBeamTranslation   /*12*/
        , Guest_Archive      /*13*/
        , NotSet             /*14*/
    }
}
