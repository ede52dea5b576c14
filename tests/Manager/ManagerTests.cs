/*
 * Drives the Manager's user-facing jobs end to end against simulated loggers. Covered are saving
 * and reloading datasets, the main form's tabs, the start-sampling, options and trace-list
 * dialogs, the buttons of a logger tab, the launch messages of the menu, and the summary with file
 * loading. Each test plugs loggers through SimulatedLoggers, then either rescans its own
 * ListUtlDevice or lets frmMain scan. Private handlers and designer fields are reached by
 * reflection through Call and Field, and modal boxes are answered through DatasetTests.WhileModal
 * with Answer callbacks. All tests share the static Settings.Default and
 * SampleList.TemperatureUnit, so the constructor redirects and hooks the settings, and Dispose
 * restores both and removes the test folder.
 */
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
        /// <summary>
        /// Logger list for tests that do not go through frmMain; it sees newly plugged loggers only
        /// after UtlRescan.
        /// </summary>
        private readonly ListUtlDevice m_List = new ListUtlDevice();
        /// <summary>
        /// A fresh folder for each test instance, so files from one test never meet another's;
        /// Dispose deletes it with all contents.
        /// </summary>
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "mgrtest-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The settings type lives in the Manager assembly and is reached by reflection, so it is
        /// held as object and cast where needed.
        /// </summary>
        private readonly object m_Settings;
        /// <summary>
        /// Captured before any test changes the static unit, so Dispose can put it back.
        /// </summary>
        private readonly enmTemperatureUnit m_Unit = SampleList.TemperatureUnit;
        /// <summary>
        /// Kept so Dispose can unsubscribe the very same delegate; a new lambda would not match and
        /// handlers would pile up on the shared settings object.
        /// </summary>
        private readonly SettingsSavingEventHandler m_Saving;

        public ManagerTests()
        {
            // The settings file goes to a folder of this test; saves fill in unchanged values as
            // Program.Main has them do.
            Directory.CreateDirectory(m_Dir);
            // Pointing XDG_DATA_HOME into the test folder is what sends the settings file there;
            // it is set before the settings object is fetched below.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(m_Dir, "config"));
            m_Settings = typeof(frmMain).Assembly.GetType("zalvoLix.Utl3Manager.Properties.Settings").GetProperty("Default").GetValue(null);
            ApplicationSettingsBase settings = (ApplicationSettingsBase)m_Settings;
            m_Saving = (s, e) =>
            {
                // Assigning each value to itself marks it as set, so a save writes every setting
                // and not only those changed.
                foreach (SettingsPropertyValue value in settings.PropertyValues) value.PropertyValue = value.PropertyValue;
            };
            settings.SettingsSaving += m_Saving;
        }

        /// <summary>
        /// Undoes the shared state in turn: settings back to defaults, the save hook removed, the
        /// static unit restored, then the folder deleted recursively.
        /// </summary>
        public void Dispose()
        {
            ((ApplicationSettingsBase)m_Settings).Reset();
            ((ApplicationSettingsBase)m_Settings).SettingsSaving -= m_Saving;
            SampleList.TemperatureUnit = m_Unit;
            Directory.Delete(m_Dir, true);
        }

        /// <summary>
        /// Plugs one simulated logger from a spec string, rescans and returns the device whose
        /// serial is the new one; Single throws unless exactly one device matches.
        /// </summary>
        private IUtlDevice Plug(string logger)
        {
            // Plug returns the serial numbers of the plugged loggers in order; only one is plugged
            // here.
            int id = SimulatedLoggers.Plug(logger)[0];
            m_List.UtlRescan();
            return m_List.Single(d => d.SerialNumber == id);
        }

        /// <summary>
        /// Sets the named setting when value is not null and always returns its current value, so
        /// passing null only reads; a setting cannot be set to null this way.
        /// </summary>
        private object Setting(string name, object value)
        {
            // The collection indexer gives null for an unknown name, and the next line then fails
            // with a NullReferenceException.
            PropertyDescriptor setting = TypeDescriptor.GetProperties(m_Settings)[name];
            if (value != null) setting.SetValue(m_Settings, value);
            return setting.GetValue(m_Settings);
        }

        /// <summary>
        /// Reads a private instance field, such as a designer control, by name; a missing field or
        /// a wrong T ends in an exception.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Runs a private handler with a null sender and EventArgs.Empty, as when its menu item or
        /// timer fires; exceptions come back wrapped in TargetInvocationException.
        /// </summary>
        private static void Call(object o, string handler)
        {
            o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        /// <summary>Notes a message box's text in texts and clicks its button named answer</summary>
        private static Action<Form> Answer(string answer, List<string> texts)
        {
            // Used by WhileModal for one modal form; several answers are handled in the order the
            // boxes appear.
            return box =>
            {
                // The text is recorded before the click, so the list keeps the boxes in the order
                // shown across the whole test.
                texts.Add(Field<string>(box, "msgbox_text"));
                // The & mnemonic marker is stripped before comparing; Single needs exactly one
                // button with that caption.
                box.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == answer).PerformClick();
            };
        }

        [Fact]
        public void DatasetFromLoggerIsSavedToTheMasksAndReadBackInEachFormat()
        {
            // By the assertions below, this spec gives firmware "2.0" and 30 samples taken one
            // minute apart.
            IUtlDevice utl = Plug("2.00 30");
            // The constructor both reads the logger and saves the file, as File.Exists shows; the
            // placeholders take the dataset's values, and the backslashes must come out as the
            // platform separator to match the Path.Combine result.
            UtlDataset dataset = new UtlDataset(utl, m_Dir + @"\{Project}\{Location}\", "#{SerialNumber:000000}_{SamplingStartsAt:yyyyMMdd_HHmm}.utl", enmFiletype.Utl);
            // For example, serial 42 gives a name starting "#000042_", followed by the start time
            // as yyyyMMdd_HHmm.
            string expected = Path.Combine(m_Dir, "Demo", "Room " + utl.SerialNumber, string.Format("#{0:000000}_{1:yyyyMMdd_HHmm}.utl", utl.SerialNumber, utl.SamplingStartsAt));
            Assert.Equal(expected, dataset.Filename);
            Assert.True(File.Exists(expected));
            // With 30 samples one minute apart, the last one falls 29 minutes after the start.
            Assert.Equal(new object[] { "Demo", "Room " + utl.SerialNumber, "sim", utl.SerialNumber, "2.0", 30, TimeSpan.FromMinutes(1), utl.SamplingStartsAt, utl.SamplingStartsAt.AddMinutes(29) },
                new object[] { dataset.Project, dataset.Location, dataset.Name, dataset.SerialNumber, dataset.FirmwareVersion, dataset.NumberOfSamples, dataset.SamplingInterval, dataset.SamplingStartsAt, dataset.SamplingEndsAt });
            // The samples are expected to vary, so the minimum lies below the maximum.
            Assert.True(dataset.MinSample < dataset.MaxSample);

            // A gap (a sample the logger could not take) goes through each format as well.
            dataset.SampleList.Add((float?)null);
            // Saved in one unit and read back in another.
            foreach (enmFiletype type in new[] { enmFiletype.Utl, enmFiletype.Xml, enmFiletype.Txt })
            {
                // The unit is switched only around Save, so each file is written in Fahrenheit and
                // read back in Celsius.
                SampleList.TemperatureUnit = enmTemperatureUnit.Fahrenheit;
                string path = dataset.Save(m_Dir, "copy.utl", type);
                SampleList.TemperatureUnit = enmTemperatureUnit.Celsius;
                // Save swaps the extension for the type: .utl and .xml keep their names, while Txt
                // is written as .csv.
                Assert.Equal(Path.Combine(m_Dir, type == enmFiletype.Txt ? "copy.csv" : "copy." + type.ToString().ToLower()), path);
                UtlDataset back = UtlDataset.Open(path, type);
                Assert.Equal(path, back.Filename);
                // 31 is the 30 logger samples plus the gap added above.
                Assert.Equal(new object[] { dataset.Project, dataset.Location, dataset.Name, dataset.SerialNumber, dataset.FirmwareVersion, dataset.IsSampling, dataset.IsRawData, dataset.SamplingStartsAt, dataset.SamplingInterval, dataset.StartDelay, 31 },
                    new object[] { back.Project, back.Location, back.Name, back.SerialNumber, back.FirmwareVersion, back.IsSampling, back.IsRawData, back.SamplingStartsAt, back.SamplingInterval, back.StartDelay, back.NumberOfSamples });
                for (int i = 0; i < 30; i++)
                {
                    Assert.Equal(dataset.SampleList[i].Time, back.SampleList[i].Time);
                    // Compared to two decimals, which leaves room for rounding in the unit
                    // conversion.
                    Assert.Equal(dataset.SampleList[i].SampleValue.Value, back.SampleList[i].SampleValue.Value, 2);
                }
                // The gap must come back as null and not as a number.
                Assert.Null(back.SampleList[30].SampleValue);
            }
        }

        [Fact]
        public void ManagerOpensFilesScansReadsOutAndFollowsUnplugging()
        {
            // The first logger is stopped with 20 samples; the second is sampling with 10.
            int[] ids = SimulatedLoggers.Plug("2.00 20", "2.00 10 sampling");
            m_List.UtlRescan();
            // Saved as "given" in the test folder and handed to frmMain as a command-line file.
            string file = new UtlDataset(m_List.Single(d => d.SerialNumber == ids[0]), m_Dir, "given", enmFiletype.Utl).Filename;
            // Folder for automatic read-outs and for File > Save with the default name.
            Setting("DefaultDirectory", Path.Combine(m_Dir, "auto"));

            using (frmMain frm = new frmMain(new[] { file }))
            {
                frm.Show();
                TabControl tabs = Field<TabControl>(frm, "tcMain");
                // Evaluated anew on each call, so it always reflects the current tabs.
                Func<string[]> titles = () => tabs.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
                // The file from the command line, each logger, and the read-out of the stopped
                // logger that holds samples (AutoSaveOnConnect).
                Assert.Equal(new[] { "Dataset #" + ids[0] + ": Demo/Room " + ids[0], "UTL #" + ids[0] + ": Demo/Room " + ids[0], "Dataset #" + ids[0] + ": Demo/Room " + ids[0], "UTL #" + ids[1] + ": Demo/Room " + ids[1] },
                    titles());
                // The status bar counts the connected loggers.
                Assert.Equal("2 UTL3 connected", Field<ToolStripStatusLabel>(frm, "tslNumberOfUtlDevices").Text);
                // Only the stopped logger was read out on connect; the sampling one wrote no file.
                Assert.Single(Directory.GetFiles(Path.Combine(m_Dir, "auto")));

                // Stopping a logger opens its read-out.
                Field<ListUtlDevice>(frm, "m_ListUtlDevice").Single(d => d.SerialNumber == ids[1]).StopSampling();
                // The read-out tab opened by stopping becomes the selected one.
                UtlTabPage readout = (UtlTabPage)tabs.SelectedTab;
                Assert.Equal("Dataset #" + ids[1] + ": Demo/Room " + ids[1], readout.Text);
                // All 10 samples of the spec are read out.
                Assert.Equal(10, readout.UtlDataset.NumberOfSamples);

                // File > Save writes the selected dataset with the default name and type.
                Setting("DefaultFiletype", enmFiletype.Xml);
                // With Xml as the default type, Save adds one .xml file next to the automatic
                // read-out.
                Call(frm, "OnSave");
                Assert.Single(Directory.GetFiles(Path.Combine(m_Dir, "auto"), "*.xml"));

                // With the summary open, a logger is plugged in (its tab comes after the summary)
                // and both are unplugged again: their tabs go, the others stay.
                Call(frm, "OnSummary");
                // Set replaces the whole simulated set: the first logger stays, the second is
                // swapped for a new serial, ids[1] + 5000.
                SimulatedLoggers.Set(ids[0] + " 2.00", ids[1] + 5000 + " 2.00");
                Call(frm, "OnScanUtlDevice");
                // The same scan drops the tab of ids[1], which is no longer in the set, so the new
                // tab lands at index 5, right after the summary.
                Assert.StartsWith("UTL #" + (ids[1] + 5000), tabs.TabPages[5].Text);
                SimulatedLoggers.Set(ids[0] + " 2.00");
                Call(frm, "OnScanUtlDevice");
                // Five tabs stay: the file, the first logger, its read-out, the read-out of ids[1]
                // and the summary.
                Assert.Equal(5, tabs.TabCount);
                // The logger tab goes, while its dataset tab stays.
                Assert.DoesNotContain("UTL #" + ids[1] + ": Demo/Room " + ids[1], titles());
                Assert.Equal("1 UTL3 connected", Field<ToolStripStatusLabel>(frm, "tslNumberOfUtlDevices").Text);
                frm.Close();
            }
        }

        [Fact]
        public void StartSamplingStartsTheChosenLoggerWithTextsCutToItsSizes()
        {
            // A stopped logger with 5 samples, so it can be started.
            IUtlDevice utl = Plug("2.00 5");
            // The dialog offers only the loggers in this list.
            using (dlgStartSampling dlg = new dlgStartSampling { ListUtlDevice = new List<IUtlDevice> { utl } })
            {
                dlg.Show();
                // The project box is prefilled from the logger.
                Assert.Equal("Demo", Field<TextBox>(dlg, "txtProject").Text);
                // Forty characters are more than the logger holds; the assertion below expects the
                // text cut to MaxSizeProject.
                Field<TextBox>(dlg, "txtProject").Text = new string('p', 40);
                Field<TextBox>(dlg, "txtLocation").Text = "Lab";
                Field<zalvoLix.Library.Controls.TimeSpanBox>(dlg, "tsbSamplingInterval").Value = TimeSpan.FromMinutes(2);
                Field<Button>(dlg, "cmdStart").PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }
            // A rescan gives a device object that reflects the logger's new state.
            m_List.UtlRescan();
            IUtlDevice started = m_List.Single(d => d.SerialNumber == utl.SerialNumber);
            // The name is not edited in the dialog and stays "sim".
            Assert.Equal(new object[] { true, new string('p', utl.MaxSizeProject), "Lab", "sim", TimeSpan.FromMinutes(2) },
                new object[] { started.IsSampling, started.Project, started.Location, started.Name, started.SamplingInterval });
        }

        [Fact]
        public void OptionsChangeTheUnitOnOkOnlyAndShowTheExampleFile()
        {
            IUtlDevice utl = Plug("2.00 5");
            // Each round starts from Celsius as stored by the previous round or by this line.
            Setting("TemperatureUnit", enmTemperatureUnit.Celsius);
            int changes = 0;
            // The first round cancels, the next two confirm with OK.
            foreach (bool ok in new[] { false, true, true })
            {
                using (DlgEditOptions dlg = new DlgEditOptions())
                {
                    dlg.ExampleObject(utl);
                    // Each dialog gets its own handler, but the counter runs across all rounds.
                    dlg.TemperatureUnitChanged += (s, e) => changes++;
                    // The example label shows the masks applied to the given logger, for instance
                    // "Room 42/#000042_".
                    Assert.Contains(string.Format("Room {0}/#{0:000000}_", utl.SerialNumber), Field<Label>(dlg, "lblExample").Text);
                    dlg.Show();
                    // The setting itself is changed while the dialog shows; how the dialog closes
                    // decides whether the change remains.
                    Setting("TemperatureUnit", enmTemperatureUnit.Fahrenheit);
                    if (ok) Field<Button>(dlg, "cmdOk").PerformClick();
                    else dlg.Close();
                }
                // Cancel drops the change; the first OK sets the unit, the second changes nothing.
                Assert.Equal(ok ? enmTemperatureUnit.Fahrenheit : enmTemperatureUnit.Celsius, Setting("TemperatureUnit", null));
                // The count stays cumulative: 0 after Cancel, 1 after the first OK, and still 1
                // after the second OK, which finds the unit already set.
                Assert.Equal(ok ? 1 : 0, changes);
            }
            // OK also sets the static unit used for samples; Dispose restores it.
            Assert.Equal(enmTemperatureUnit.Fahrenheit, SampleList.TemperatureUnit);
        }

        [Fact]
        public void TraceListShowsUsbGeneralAndLoggerEntriesAndClears()
        {
            // A logger with no samples; plugging and rescanning leaves trace entries in its own
            // list.
            IUtlDevice utl = Plug("2.00");
            // Written through TraceHandler, so it lands in the general entries.
            TraceHandler.DateTimeTrace(enmMessageSeverity.Information, "general entry");
            using (dlgShowTraceList dlg = new dlgShowTraceList { ListUtlDevice = m_List })
            {
                dlg.Show();
                BindingSource shown = Field<BindingSource>(dlg, "bsTraceEntryList");
                // The list's own entries are shown before any radio button is chosen.
                Assert.Same(m_List.TraceEntryList, shown.DataSource);
                Field<RadioButton>(dlg, "rbShowGeneralTraceMessages").Checked = true;
                // Choosing the general view switches the data source to the general entries.
                Assert.Contains(((IEnumerable<TraceEntry>)shown.DataSource), t => t.Message == "general entry");
                Field<RadioButton>(dlg, "rbShowUtlDeviceTraceEntries").Checked = true;
                // The logger view shows the entries of the list's first logger.
                Assert.Same(m_List[0].TraceEntryList, shown.DataSource);
                Assert.NotEmpty(m_List[0].TraceEntryList);
                Field<Button>(dlg, "cmdClear").PerformClick();
                // Clear empties whichever list is shown.
                Assert.Empty(m_List[0].TraceEntryList);
                // Cleared general entries stay cleared when shown again.
                Field<RadioButton>(dlg, "rbShowGeneralTraceMessages").Checked = true;
                Field<Button>(dlg, "cmdClear").PerformClick();
                // Switching away and back makes the dialog fetch the general entries again, which
                // must still be empty.
                Field<RadioButton>(dlg, "rbShowUsbTraceEntries").Checked = true;
                Field<RadioButton>(dlg, "rbShowGeneralTraceMessages").Checked = true;
                Assert.Empty((IEnumerable<TraceEntry>)shown.DataSource);
            }
        }

        [Fact]
        public void DeviceTabStopsReadsOutClearsLaunchesStartsBootloaderAndCloses()
        {
            // The first logger is sampling with 10 samples; the second is idle and empty.
            int[] ids = SimulatedLoggers.Plug("2.00 10 sampling", "2.00");
            Setting("DefaultDirectory", m_Dir);
            List<string> texts = new List<string>();
            // A null argument list means no files are opened at start.
            using (frmMain frm = new frmMain(null))
            {
                frm.Show();
                TabControl tabs = Field<TabControl>(frm, "tcMain");
                // Finds the tab of a logger by serial, or null if none; dataset tabs have no
                // UtlDevice and are skipped.
                Func<int, UtlTabPage> tab = id => tabs.TabPages.OfType<UtlTabPage>().SingleOrDefault(p => p.UtlDevice != null && p.UtlDevice.SerialNumber == id);
                // Selects the logger's tab and runs its control's refresh handler, so the buttons'
                // enabled state matches the device before one is clicked.
                Func<int, string, Button> button = (id, name) =>
                {
                    tabs.SelectedTab = tab(id);
                    Call(tab(id).Controls["ctl"], "OnTimerRefresh");
                    return Field<Button>(tab(id).Controls["ctl"], name);
                };
                // Kept so the device's state can be checked after each action.
                IUtlDevice utl = tab(ids[0]).UtlDevice;

                // Stop asks as the logger holds samples: No keeps it sampling, Yes stops it and
                // opens its read-out.
                DatasetTests.WhileModal(button(ids[0], "cmdStopSampling").PerformClick, Answer("No", texts));
                Assert.True(utl.IsSampling);
                // Yes to the question, then OK to the notice; texts now holds the No question, the
                // Yes question and the notice, in that order.
                DatasetTests.WhileModal(button(ids[0], "cmdStopSampling").PerformClick, Answer("Yes", texts), Answer("OK", texts));
                Assert.Contains("is currently measuring and has", texts[1]);
                Assert.Equal("UTL-3 #" + ids[0] + " is stopped now", texts[2]);
                Assert.False(utl.IsSampling);
                // The selected tab is the read-out opened by stopping.
                Assert.Equal(utl.NumberOfSamples, ((UtlTabPage)tabs.SelectedTab).UtlDataset.NumberOfSamples);

                // Readout opens another dataset tab; Clear all data asks, then clears.
                button(ids[0], "cmdReadSamples").PerformClick();
                Assert.Equal(utl.NumberOfSamples, ((UtlTabPage)tabs.SelectedTab).UtlDataset.NumberOfSamples);
                // Two logger tabs plus the read-out from stopping and the one from this button.
                Assert.Equal(4, tabs.TabCount);
                DatasetTests.WhileModal(button(ids[0], "cmdClearMemory").PerformClick, Answer("Yes", texts));
                Assert.Contains("Dou you really want to clear all this data?", texts[3]);
                // The clear is applied to the device object itself.
                Assert.Equal(0, utl.NumberOfSamples);

                // Launch measurement opens the start dialog for this logger, which then comes back
                // sampling; Start bootloader brings it back as a bootloader.
                DatasetTests.WhileModal(button(ids[0], "cmdStartSampling").PerformClick, dlg =>
                {
                    Assert.Same(utl, Field<ComboBox>(dlg, "cbUtlDevice").SelectedItem);
                    Field<Button>(dlg, "cmdStart").PerformClick();
                });
                // Starting makes the logger leave, so its tab is gone until the next scan.
                Assert.Null(tab(ids[0]));
                Call(frm, "OnScanUtlDevice");
                Assert.True(tab(ids[0]).UtlDevice.IsSampling);
                // After Yes the logger leaves, and the rescan brings it back with a bootloader
                // control in its tab.
                DatasetTests.WhileModal(button(ids[0], "cmdStartBootloader").PerformClick, Answer("Yes", texts));
                Call(frm, "OnScanUtlDevice");
                Assert.IsType<CtlUtlBootloader>(tab(ids[0]).Controls["ctl"]);

                // The close button closes the logger and its tab.
                IUtlDevice other = tab(ids[1]).UtlDevice;
                button(ids[1], "cmdClose").PerformClick();
                Assert.Null(tab(ids[1]));
                // Close takes the logger offline and out of the form's list as well.
                Assert.False(other.IsOnline);
                Assert.DoesNotContain(other, Field<ListUtlDevice>(frm, "m_ListUtlDevice"));
                frm.Close();
            }
        }

        [Fact]
        public void LaunchFromUtlMenuTellsWhyNoLoggerIsFreeOrOffersTheFreeOnes()
        {
            // Set with no arguments leaves no simulated logger plugged.
            SimulatedLoggers.Set();
            List<string> texts = new List<string>();
            using (frmMain frm = new frmMain(null))
            {
                frm.Show();
                List<int> ids = new List<int>();
                // Three rounds, and the expected texts give the message for each: no logger, one
                // sampling, and all sampling.
                foreach (string[] loggers in new[] { new string[0], new[] { "2.00 1 sampling" }, new[] { "2.00 1 sampling", "2.00 1 sampling" } })
                {
                    ids.AddRange(SimulatedLoggers.Plug(loggers));
                    Call(frm, "OnScanUtlDevice");
                    // Each round raises exactly one message box, answered with OK.
                    DatasetTests.WhileModal(() => Call(frm, "OnStartSampling"), Answer("OK", texts));
                }
                Assert.Equal(new[] { "No UTL-3 logger are currently connected",
                    "The UTL-3 logger #" + ids[0] + " is measuring right now.\n\nYou must stop the measurement before launch.",
                    "All 2 UTL-3 loggers are measuring right now.\n\nYou must stop the measurement before launch." }, texts);

                // With one logger free, the start dialog offers just that one.
                int[] free = SimulatedLoggers.Plug("2.00 1 sampling", "2.00");
                // One sampling and one idle logger are now plugged.
                Call(frm, "OnScanUtlDevice");
                DatasetTests.WhileModal(() => Call(frm, "OnStartSampling"), dlg =>
                {
                    // Only the idle logger is offered; sampling ones are left out.
                    Assert.Equal(new[] { free[1] }, Field<ComboBox>(dlg, "cbUtlDevice").Items.Cast<IUtlDevice>().Select(d => d.SerialNumber));
                    dlg.Close();
                });
                frm.Close();
            }
        }

        [Fact]
        public void SummaryListsAndSortsAFolderLoadOpensByExtensionCloseAndExitCloseAll()
        {
            // Two loggers with 30 and 20 samples.
            int[] ids = SimulatedLoggers.Plug("2.00 30", "2.00 20");
            m_List.UtlRescan();
            // "ab"[i] is a char, so the files are named a.utl and b.utl in the test folder.
            UtlDataset[] sets = ids.Select((id, i) => new UtlDataset(m_List.Single(d => d.SerialNumber == id), m_Dir, "ab"[i] + ".utl", enmFiletype.Utl)).ToArray();
            // Files to load lie in the temporary folder itself: Mono's file dialog opens in the folder
            // of the last file loaded, and hangs if that folder is gone.
            string[] files = { sets[0].Save("", m_Dir + "c", enmFiletype.Txt), sets[1].Save("", m_Dir + "d", enmFiletype.Xml) };
            // Off, so connecting opens no read-out tabs and the tab counts come only from the
            // summary and the loads.
            Setting("AutoSaveOnConnect", false);
            using (frmMain frm = new frmMain(null))
            {
                frm.Show();
                TabControl tabs = Field<TabControl>(frm, "tcMain");
                Call(frm, "OnSummary");
                TabPage summary = tabs.SelectedTab;
                // The summary lists the folder holding a.utl and b.utl.
                Field<TextBox>(summary, "txtDirectoryUtlDataset").Text = m_Dir;
                Field<Button>(summary, "cmdRefresh").PerformClick();
                DataGridView grid = Field<DataGridView>(summary, "dgvListUtlDataset");
                // Reads the sample counts in row order, so the order shows how the grid is sorted.
                Func<object[]> counts = () => grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["numberOfSamplesDataGridViewTextBoxColumn"].Value).ToArray();
                // A click on a column header sorts by it, the next click reverses.
                MethodInfo click = typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.NonPublic | BindingFlags.Instance);
                // The first click sorts ascending (20, 30), the second reverses (30, 20).
                foreach (object[] order in new[] { new object[] { 20, 30 }, new object[] { 30, 20 } })
                {
                    // Row index -1 marks a header cell; the protected handler is invoked directly,
                    // as a left click would.
                    click.Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(grid.Columns["numberOfSamplesDataGridViewTextBoxColumn"].Index, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
                    Assert.Equal(order, counts());
                }

                // Load takes the type from the extension (.csv is text); Close takes the tab away.
                Func<string, Action<Form>> choose = file => dlg =>
                {
                    // The file dialog's editable combo box is its name field; typing the path and
                    // accepting picks the file.
                    dlg.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    dlg.AcceptButton.PerformClick();
                };
                // Loads the .csv file, then the .xml one; the type comes from the extension.
                for (int i = 0; i < 2; i++)
                {
                    DatasetTests.WhileModal(() => Call(frm, "OnLoadMeasurement"), choose(files[i]));
                    UtlDataset loaded = ((UtlTabPage)tabs.SelectedTab).UtlDataset;
                    // The loaded tab holds the original serial and sample count under the file's
                    // own name.
                    Assert.Equal(new object[] { files[i], ids[i], sets[i].NumberOfSamples }, new object[] { loaded.Filename, loaded.SerialNumber, loaded.NumberOfSamples });
                }
                // A file of any type that is not a dataset opens no tab and is told in a message box.
                List<string> texts = new List<string>();
                // Each file has a dataset extension but plain text content.
                foreach (string junk in new[] { m_Dir + "j.utl", m_Dir + "j.xml", m_Dir + "j.txt" })
                {
                    File.WriteAllText(junk, "hello world");
                    // Each load answers the file dialog, then the message box.
                    DatasetTests.WhileModal(() => Call(frm, "OnLoadMeasurement"), choose(junk), Answer("OK", texts));
                    File.Delete(junk);
                }
                // The two logger tabs, the summary and the two loaded datasets; the junk opened
                // none.
                Assert.Equal(5, tabs.TabCount);
                // The third message, for the .txt file, names the reason.
                Assert.Contains("not a UTL-3 dataset", texts[2]);
                // The loaded tabs already hold their data, so the files can go.
                Array.ForEach(files, File.Delete);
                TabPage last = tabs.SelectedTab;
                Call(frm, "OnCloseUtlDataset");
                Assert.DoesNotContain(last, tabs.TabPages.Cast<TabPage>());
                // One tab fewer than before.
                Assert.Equal(4, tabs.TabCount);
                // Closing the selected first page shows the page selected next (Mono hides it).
                tabs.SelectedIndex = 0;
                Call(frm, "OnCloseUtlDataset");
                // The page selected after closing the first one must be visible.
                Assert.True(tabs.SelectedTab.Visible);

                // Exit closes every logger.
                ListUtlDevice list = Field<ListUtlDevice>(frm, "m_ListUtlDevice");
                // Copied first, since Exit empties the list.
                IUtlDevice[] loggers = list.ToArray();
                // The Exit menu handler.
                Call(frm, "mnuExit_Click");
                Assert.Empty(list);
                Assert.All(loggers, d => Assert.False(d.IsOnline));
            }
        }
    }
}
