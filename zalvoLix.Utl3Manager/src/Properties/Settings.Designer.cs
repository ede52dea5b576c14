namespace zalvoLix.Utl3Manager.Properties
{
    /// <summary>Represents the UTLManager Settings from the Settings.settings File.</summary>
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
        /// Specifies whether the manager should automatically scan the usb bus for new devices, e.g. after import.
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
        
        /// <summary>
        /// Defines the default filename while downloading the data af a recorder
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#{SerialNumber:000000}_{SamplingStartsAt:yyyyMMdd_HHmm}.utl")]
        public string DefaultFilename {
            get {
                return ((string)(this["DefaultFilename"]));
            }
            set {
                this["DefaultFilename"] = value;
            }
        }
        
        /// <summary>
        /// Defines the default value for the filetype used when downloading the recorded data. Shadows the current filename extension
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Utl")]
        public global::zalvoLix.Utl3Manager.enmFiletype DefaultFiletype {
            get {
                return ((global::zalvoLix.Utl3Manager.enmFiletype)(this["DefaultFiletype"]));
            }
            set {
                this["DefaultFiletype"] = value;
            }
        }
        
        /// <summary>
        /// Defines if after a successful connection to a recorder the locally stored data shall be saved using the current configured filename and storage location.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoSaveOnConnect {
            get {
                return ((bool)(this["AutoSaveOnConnect"]));
            }
            set {
                this["AutoSaveOnConnect"] = value;
            }
        }
        
        /// <summary>
        /// Defines the default storage location for data files
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\UTL3\\{Project}\\{Location}\\")]
        public string DefaultDirectory {
            get {
                return ((string)(this["DefaultDirectory"]));
            }
            set {
                this["DefaultDirectory"] = value;
            }
        }
        
        /// <summary>
        /// Defines the format of datetime similar to the custom datetime format strings used in .NET. Uses the normal format if this field is left blank.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DateTimeScaleHorizontal {
            get {
                return ((string)(this["DateTimeScaleHorizontal"]));
            }
            set {
                this["DateTimeScaleHorizontal"] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the value for the temperature unit used within the manager.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Celsius")]
        public global::zalvoLix.Utl3Lib.enmTemperatureUnit TemperatureUnit {
            get {
                return ((global::zalvoLix.Utl3Lib.enmTemperatureUnit)(this["TemperatureUnit"]));
            }
            set {
                this["TemperatureUnit"] = value;
            }
        }
        
        /// <summary>
        /// Specifies the time in milliseconds the firmware shall wait before putting out the actual content of an UTL-3 data file
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:00.0100000")]
        public global::System.TimeSpan WaitBeforeRead {
            get {
                return ((global::System.TimeSpan)(this["WaitBeforeRead"]));
            }
            set {
                this["WaitBeforeRead"] = value;
            }
        }
        
        /// <summary>
        /// Specifies the last used summary directory to preset the destination path if a summary report shall be written
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastUsedSummaryDirectory {
            get {
                return ((string)(this["LastUsedSummaryDirectory"]));
            }
            set {
                this["LastUsedSummaryDirectory"] = value;
            }
        }
        
        /// <summary>
        /// Specifies the default firmware file to be installed otherwise prefer this one rather than being asked to choose one.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("D:\\Projekte\\0702 Vellarel AG - UTL3 Datalogger\\Source\\Logger\\Firmware-CCS\\UTL3Control" +
            "ler.hex")]
        public string DefaultFirmwareFile {
            get {
                return ((string)(this["DefaultFirmwareFile"]));
            }
            set {
                this["DefaultFirmwareFile"] = value;
            }
        }
    }
}
