using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using zalvoLix.Library.Traceing;
using zalvoLix.Tests.Device;
using zalvoLix.Utl3Lib;
using zalvoLix.Utl3Lib.UtlDevice;
using zalvoLix.Utl3Manager;
using zalvoLix.Utl3Manager.UserControls;

namespace zalvoLix.Tests.Manager
{
    /// <summary>
    /// The Manager's jobs through frmMain, UtlDataset and the dialogs, with the simulated loggers.
    /// </summary>
    public class ManagerTests : IDisposable
    {
        private readonly ListUtlDevice m_List = new ListUtlDevice();
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "mgrtest-" + Guid.NewGuid().ToString("N"));
        private readonly object m_Settings;
        private readonly enmTemperatureUnit m_Unit = SampleList.TemperatureUnit;
        private readonly SettingsSavingEventHandler m_Saving;

        public ManagerTests()
        {
            // The settings file goes to a folder of this test; saves fill in unchanged values as
            // Program.Main has them do.
            Directory.CreateDirectory(m_Dir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(m_Dir, "config"));
            m_Settings = typeof(frmMain).Assembly.GetType("zalvoLix.Utl3Manager.Properties.Settings").GetProperty("Default").GetValue(null);
            ApplicationSettingsBase settings = (ApplicationSettingsBase)m_Settings;
            m_Saving = (s, e) =>
            {
                foreach (SettingsPropertyValue value in settings.PropertyValues) value.PropertyValue = value.PropertyValue;
            };
            settings.SettingsSaving += m_Saving;
        }

        public void Dispose()
        {
            ((ApplicationSettingsBase)m_Settings).Reset();
            ((ApplicationSettingsBase)m_Settings).SettingsSaving -= m_Saving;
            SampleList.TemperatureUnit = m_Unit;
            Directory.Delete(m_Dir, true);
        }

        private IUtlDevice Plug(string logger)
        {
            int id = SimulatedLoggers.Plug(logger)[0];
            m_List.UtlRescan();
            return m_List.Single(d => d.SerialNumber == id);
        }

        private object Setting(string name, object value)
        {
            PropertyDescriptor setting = TypeDescriptor.GetProperties(m_Settings)[name];
            if (value != null) setting.SetValue(m_Settings, value);
            return setting.GetValue(m_Settings);
        }

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static void Call(object o, string handler)
        {
            o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void DatasetFromLoggerIsSavedToTheMasksAndReadBackInEachFormat()
        {
            IUtlDevice utl = Plug("2.00 30");
            UtlDataset dataset = new UtlDataset(utl, m_Dir + @"\{Project}\{Location}\", "#{SerialNumber:000000}_{SamplingStartsAt:yyyyMMdd_HHmm}.utl", enmFiletype.Utl);
            string expected = Path.Combine(m_Dir, "Demo", "Room " + utl.SerialNumber, string.Format("#{0:000000}_{1:yyyyMMdd_HHmm}.utl", utl.SerialNumber, utl.SamplingStartsAt));
            Assert.Equal(expected, dataset.Filename);
            Assert.True(File.Exists(expected));
            Assert.Equal(new object[] { "Demo", "Room " + utl.SerialNumber, "sim", utl.SerialNumber, "2.0", 30, TimeSpan.FromMinutes(1), utl.SamplingStartsAt, utl.SamplingStartsAt.AddMinutes(29) },
                new object[] { dataset.Project, dataset.Location, dataset.Name, dataset.SerialNumber, dataset.FirmwareVersion, dataset.NumberOfSamples, dataset.SamplingInterval, dataset.SamplingStartsAt, dataset.SamplingEndsAt });
            Assert.True(dataset.MinSample < dataset.MaxSample);

            // A gap (a sample the logger could not take) goes through each format as well.
            dataset.SampleList.Add((float?)null);
            SampleList.TemperatureUnit = enmTemperatureUnit.Fahrenheit;
            foreach (enmFiletype type in new[] { enmFiletype.Utl, enmFiletype.Xml, enmFiletype.Txt })
            {
                string path = dataset.Save(m_Dir, "copy.utl", type);
                Assert.Equal(Path.Combine(m_Dir, type == enmFiletype.Txt ? "copy.csv" : "copy." + type.ToString().ToLower()), path);
                UtlDataset back = UtlDataset.Open(path, type);
                Assert.Equal(path, back.Filename);
                Assert.Equal(new object[] { dataset.Project, dataset.Location, dataset.Name, dataset.SerialNumber, dataset.FirmwareVersion, dataset.IsSampling, dataset.IsRawData, dataset.SamplingStartsAt, dataset.SamplingInterval, dataset.StartDelay, 31 },
                    new object[] { back.Project, back.Location, back.Name, back.SerialNumber, back.FirmwareVersion, back.IsSampling, back.IsRawData, back.SamplingStartsAt, back.SamplingInterval, back.StartDelay, back.NumberOfSamples });
                for (int i = 0; i < 30; i++)
                {
                    Assert.Equal(dataset.SampleList[i].Time, back.SampleList[i].Time);
                    Assert.Equal(dataset.SampleList[i].SampleValue.Value, back.SampleList[i].SampleValue.Value, 2);
                }
                Assert.Null(back.SampleList[30].SampleValue);
            }
        }

        [Fact]
        public void ManagerOpensFilesScansReadsOutAndFollowsUnplugging()
        {
            int[] ids = SimulatedLoggers.Plug("2.00 20", "2.00 10 sampling");
            m_List.UtlRescan();
            string file = new UtlDataset(m_List.Single(d => d.SerialNumber == ids[0]), m_Dir, "given", enmFiletype.Utl).Filename;
            Setting("DefaultDirectory", Path.Combine(m_Dir, "auto"));

            using (frmMain frm = new frmMain(new[] { file }))
            {
                frm.Show();
                TabControl tabs = Field<TabControl>(frm, "tcMain");
                Func<string[]> titles = () => tabs.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
                // The file from the command line, each logger, and the read-out of the stopped
                // logger that holds samples (AutoSaveOnConnect).
                Assert.Equal(new[] { "Dataset #" + ids[0] + ": Demo/Room " + ids[0], "UTL #" + ids[0] + ": Demo/Room " + ids[0], "Dataset #" + ids[0] + ": Demo/Room " + ids[0], "UTL #" + ids[1] + ": Demo/Room " + ids[1] },
                    titles());
                Assert.Equal("2 UTL3 connected", Field<ToolStripStatusLabel>(frm, "tslNumberOfUtlDevices").Text);
                Assert.Single(Directory.GetFiles(Path.Combine(m_Dir, "auto")));

                // Stopping a logger opens its read-out.
                Field<ListUtlDevice>(frm, "m_ListUtlDevice").Single(d => d.SerialNumber == ids[1]).StopSampling();
                UtlTabPage readout = (UtlTabPage)tabs.SelectedTab;
                Assert.Equal("Dataset #" + ids[1] + ": Demo/Room " + ids[1], readout.Text);
                Assert.Equal(10, readout.UtlDataset.NumberOfSamples);

                // File > Save writes the selected dataset with the default name and type.
                Setting("DefaultFiletype", enmFiletype.Xml);
                Call(frm, "OnSave");
                Assert.Single(Directory.GetFiles(Path.Combine(m_Dir, "auto"), "*.xml"));

                // With the summary open, a logger is plugged in (its tab comes after the summary)
                // and both are unplugged again: their tabs go, the others stay.
                Call(frm, "OnSummary");
                SimulatedLoggers.Set(ids[0] + " 2.00", ids[1] + 5000 + " 2.00");
                Call(frm, "OnScanUtlDevice");
                Assert.StartsWith("UTL #" + (ids[1] + 5000), tabs.TabPages[5].Text);
                SimulatedLoggers.Set(ids[0] + " 2.00");
                Call(frm, "OnScanUtlDevice");
                Assert.Equal(5, tabs.TabCount);
                Assert.DoesNotContain("UTL #" + ids[1] + ": Demo/Room " + ids[1], titles());
                Assert.Equal("1 UTL3 connected", Field<ToolStripStatusLabel>(frm, "tslNumberOfUtlDevices").Text);
                frm.Close();
            }
        }

        [Fact]
        public void StartSamplingStartsTheChosenLoggerWithTextsCutToItsSizes()
        {
            IUtlDevice utl = Plug("2.00 5");
            using (dlgStartSampling dlg = new dlgStartSampling { ListUtlDevice = new List<IUtlDevice> { utl } })
            {
                dlg.Show();
                Assert.Equal("Demo", Field<TextBox>(dlg, "txtProject").Text);
                Field<TextBox>(dlg, "txtProject").Text = new string('p', 40);
                Field<TextBox>(dlg, "txtLocation").Text = "Lab";
                Field<zalvoLix.Library.Controls.TimeSpanBox>(dlg, "tsbSamplingInterval").Value = TimeSpan.FromSeconds(30);
                Field<Button>(dlg, "cmdStart").PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }
            m_List.UtlRescan();
            IUtlDevice started = m_List.Single(d => d.SerialNumber == utl.SerialNumber);
            Assert.Equal(new object[] { true, new string('p', utl.MaxSizeProject), "Lab", "sim", TimeSpan.FromSeconds(30) },
                new object[] { started.IsSampling, started.Project, started.Location, started.Name, started.SamplingInterval });
        }

        [Fact]
        public void OptionsChangeTheUnitOnOkOnlyAndShowTheExampleFile()
        {
            IUtlDevice utl = Plug("2.00 5");
            Setting("TemperatureUnit", enmTemperatureUnit.Celsius);
            int changes = 0;
            foreach (bool ok in new[] { false, true, true })
            {
                using (DlgEditOptions dlg = new DlgEditOptions())
                {
                    dlg.ExampleObject(utl);
                    dlg.TemperatureUnitChanged += (s, e) => changes++;
                    Assert.Contains(string.Format("Room {0}/#{0:000000}_", utl.SerialNumber), Field<Label>(dlg, "lblExample").Text);
                    dlg.Show();
                    Setting("TemperatureUnit", enmTemperatureUnit.Fahrenheit);
                    if (ok) Field<Button>(dlg, "cmdOk").PerformClick();
                    else dlg.Close();
                }
                // Cancel drops the change; the first OK sets the unit, the second changes nothing.
                Assert.Equal(ok ? enmTemperatureUnit.Fahrenheit : enmTemperatureUnit.Celsius, Setting("TemperatureUnit", null));
                Assert.Equal(ok ? 1 : 0, changes);
            }
            Assert.Equal(enmTemperatureUnit.Fahrenheit, SampleList.TemperatureUnit);
        }

        [Fact]
        public void TraceListShowsUsbGeneralAndLoggerEntriesAndClears()
        {
            IUtlDevice utl = Plug("2.00");
            TraceHandler.DateTimeTrace(enmMessageSeverity.Information, "general entry");
            using (dlgShowTraceList dlg = new dlgShowTraceList { ListUtlDevice = m_List })
            {
                dlg.Show();
                BindingSource shown = Field<BindingSource>(dlg, "bsTraceEntryList");
                Assert.Same(m_List.TraceEntryList, shown.DataSource);
                Field<RadioButton>(dlg, "rbShowGeneralTraceMessages").Checked = true;
                Assert.Contains(((IEnumerable<TraceEntry>)shown.DataSource), t => t.Message == "general entry");
                Field<RadioButton>(dlg, "rbShowUtlDeviceTraceEntries").Checked = true;
                Assert.Same(m_List[0].TraceEntryList, shown.DataSource);
                Assert.NotEmpty(m_List[0].TraceEntryList);
                Field<Button>(dlg, "cmdClear").PerformClick();
                Assert.Empty(m_List[0].TraceEntryList);
            }
        }
    }
}
