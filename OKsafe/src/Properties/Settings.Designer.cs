namespace cz.ralnoria.telvator.safe.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::cz.ralnoria.telvator.utils.gui.WindowStateInfo LastWindowState {
            get {
                return ((global::cz.ralnoria.telvator.utils.gui.WindowStateInfo)(this["LastWindowState"]));
            }
            set {
                this["LastWindowState"] = value;
            }
        }
    }
}
