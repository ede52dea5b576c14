namespace zalvoLix.Utl3Admin.Properties
{
    /// <summary>Represents the UTL-3 Administration settings.</summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>Gets the Default instance of the <see cref="Settings"/> class.</summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Specifies whether the administration rescans the usb bus on every device change message.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoScanUsbDevices {
            get {
                return ((bool)(this["AutoScanUsbDevices"]));
            }
            set {
                this["AutoScanUsbDevices"] = value;
            }
        }
    }
}
