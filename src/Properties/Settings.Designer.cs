namespace Renlenor.Packaging.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string frmInstallPackage_Last_Folder_Browsed {
            get {
                return ((string)(this["frmInstallPackage_Last_Folder_Browsed"]));
            }
            set {
                this["frmInstallPackage_Last_Folder_Browsed"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string frmPublishPackage_Last_Folder_Browsed {
            get {
                return ((string)(this["frmPublishPackage_Last_Folder_Browsed"]));
            }
            set {
                this["frmPublishPackage_Last_Folder_Browsed"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string frmPublishPackage_Last_RadioButton_Selected {
            get {
                return ((string)(this["frmPublishPackage_Last_RadioButton_Selected"]));
            }
            set {
                this["frmPublishPackage_Last_RadioButton_Selected"] = value;
            }
        }
    }
}
