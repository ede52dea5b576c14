using System;
using System.Configuration;
using System.Windows.Forms;
using zalvoLix.Utl3Manager.Properties;

namespace zalvoLix.Utl3Manager
{
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread. Each argument is a
        /// dataset file to open.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Mono saves the settings that were not changed as empty values; assigning each value
            // to itself before a save makes it write them all.
            Settings.Default.SettingsSaving += (sender, e) =>
            {
                foreach (SettingsPropertyValue value in Settings.Default.PropertyValues) value.PropertyValue = value.PropertyValue;
            };
            Application.Run(new frmMain(args));
        }
    }
}
