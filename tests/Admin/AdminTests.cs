/*
 * Drives the Administration main form against simulated loggers, the way a user would. Each test
 * plugs a set of loggers, then builds and shows frmMain. It reaches the form's private menu items,
 * buttons, tab control and device list by reflection, so every click runs through the form's own
 * handlers. Assertions read the tab captions and the control on each tab page, which show whether
 * a logger got an admin page or a bootloader page. The autoscan test writes the stored setting
 * back to enabled before it ends.
 */
extern alias Admin;
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using zalvoLix.Library.Controls;
using zalvoLix.Tests.Device;
using Admin::zalvoLix.Utl3Admin;
using zalvoLix.Utl3Lib;
using zalvoLix.Utl3Lib.UtlDevice;

namespace zalvoLix.Tests.Admin
{
    /// <summary>
    /// The Administration as a user drives it, on the simulated loggers: menus and buttons are
    /// clicked through the form's own handlers.
    /// </summary>
    public class AdminTests
    {
        /// <summary>
        /// Reads a private instance field by name through reflection. A misspelt name makes
        /// GetField return null, so the following GetValue throws and the test fails rather than
        /// reading a default.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// PerformClick raises the item's Click, so the form's handler runs just as for a user. The
        /// field must hold a ToolStripItem, or the cast throws.
        /// </summary>
        private static void Click(object owner, string name)
        {
            Field<ToolStripItem>(owner, name).PerformClick();
        }

        /// <summary>
        /// The loggers must be plugged before the form is built and shown: the tabs the tests check
        /// exist right after Show, with no rescan click. The returned form is left open for the
        /// caller to close.
        /// </summary>
        private static frmMain Start(params string[] loggers)
        {
            SimulatedLoggers.Plug(loggers);
            frmMain form = new frmMain();
            form.Show();
            return form;
        }

        /// <summary>
        /// Tab captions in page order, from the private tcUtl tab control. The tests compare them
        /// as arrays, so order matters.
        /// </summary>
        private static string[] Titles(frmMain form)
        {
            return Field<TabControl>(form, "tcUtl").TabPages.Cast<TabPage>().Select(t => t.Text).ToArray();
        }

        /// <summary>
        /// Each page holds its per-logger control as Controls[0]. The cast throws if the page holds
        /// another type.
        /// </summary>
        private static T Ctl<T>(frmMain form, int tab) where T : Control
        {
            return (T)Field<TabControl>(form, "tcUtl").TabPages[tab].Controls[0];
        }

        [Fact]
        public void StartShowsOneTabPerLoggerAdminOrBootloader()
        {
            // Each spec string gives the firmware version, then a sample count, then boot for a
            // logger in bootloader mode. The returned ids are the loggers' serial numbers, in tab
            // order.
            int[] ids = SimulatedLoggers.Plug("2.00 5", "1.03", "2.00 0 boot");
            using (frmMain form = new frmMain())
            {
                form.Show();
                string[] titles = Titles(form);
                Assert.Equal(3, titles.Length);
                // Both firmware versions, 2.00 and 1.03, get the admin control. Only the third
                // logger, plugged with boot, gets a bootloader page.
                Assert.IsType<CtlUtlDeviceAdmin>(Ctl<Control>(form, 0));
                Assert.IsType<CtlUtlDeviceAdmin>(Ctl<Control>(form, 1));
                // A title is '#', the id, a dash and the device name; for example, logger 17 named
                // sim gives '#17 - sim'.
                Assert.Equal(string.Format("#{0} - {1}", ids[0], Ctl<CtlUtlDeviceAdmin>(form, 0).UtlDevice.Name), titles[0]);
                Assert.Equal("#" + ids[2] + " - Bootloader", titles[2]);
                // The bootloader page holds the very device object at the same index of the form's
                // list.
                Assert.Same(Field<ListUtlDevice>(form, "m_ListUtlDevice")[2], Ctl<CtlUtlBootloader>(form, 2).UtlDevice);
                form.Close();
            }
        }

        [Fact]
        public void RescanAddsPluggedAndRemovesUnpluggedTabs()
        {
            int[] ids = SimulatedLoggers.Plug("2.00", "2.00", "2.00");
            using (frmMain form = new frmMain())
            {
                form.Show();
                string[] before = Titles(form);
                TabControl tabs = Field<TabControl>(form, "tcUtl");
                // Selecting the last page and focusing a box on it sets up the case the next
                // rescan must get through.
                tabs.SelectedIndex = 2;
                Field<IntegerBox>(Ctl<CtlUtlDeviceAdmin>(form, 2), "ibSerialNumber").Focus();
                // Mono threw on removing the selected last page holding the focus.
                SimulatedLoggers.Set(ids[0] + " 2.00", ids[1] + " 2.00");
                Click(form, "mnuRescan");
                // The first two titles remain, unchanged and in their old order.
                Assert.Equal(before.Take(2), Titles(form));

                tabs.SelectedIndex = 0;
                // This time the selected first page belongs to the logger being unplugged.
                SimulatedLoggers.Set(ids[1] + " 2.00");
                Click(form, "mnuRescan");
                Assert.Equal(new[] { before[1] }, Titles(form));
                // The page selected after its predecessor went must be shown (Mono hid it).
                Assert.True(tabs.SelectedTab.Visible);

                // Plug leaves only the new logger plugged, as the single title after the rescan
                // shows.
                int[] added = SimulatedLoggers.Plug("1.05");
                Click(form, "mnuRescan");
                Assert.Equal(new[] { "#" + added[0] + " - " + Ctl<CtlUtlDeviceAdmin>(form, 0).UtlDevice.Name }, Titles(form));
                form.Close();
            }
        }

        [Fact]
        public void AutoscanToggleRescansOnDeviceChangeAndIsKeptByExitThatClosesLoggers()
        {
            // Settings.Default is reached by reflection because the Settings class sits in the
            // aliased Admin assembly. The test starts with autoscan enabled.
            ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(frmMain).Assembly
                .GetType("zalvoLix.Utl3Admin.Properties.Settings").GetProperty("Default", BindingFlags.Static | BindingFlags.Public).GetValue(null);
            settings["AutoScanUsbDevices"] = true;
            frmMain form = Start("2.00");
            ListUtlDevice list = Field<ListUtlDevice>(form, "m_ListUtlDevice");
            IUtlDevice device = list[0];
            // WndProc is protected, so it is invoked by reflection. The message is WM_DEVICECHANGE
            // with zero wParam and lParam, the message Windows sends when a device changes.
            MethodInfo wndProc = typeof(frmMain).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            object[] deviceChange = { Message.Create(form.Handle, UsbLibWrapper.WM_DEVICECHANGE, IntPtr.Zero, IntPtr.Zero) };
            string[] before = Titles(form);

            // The plugged loggers change without a rescan, so only a device-change message can
            // alter the tabs.
            SimulatedLoggers.Plug("2.00");
            // The first click turns autoscan off, so the message leaves the tabs as they were. The
            // second click turns it on again, and the same message then rescans.
            Click(form, "mnuAutoscanEnabled");
            Assert.False(Field<ToolStripMenuItem>(form, "mnuAutoscanEnabled").Checked);
            wndProc.Invoke(form, deviceChange);
            Assert.Equal(before, Titles(form));
            Click(form, "mnuAutoscanEnabled");
            wndProc.Invoke(form, deviceChange);
            Assert.NotEqual(before, Titles(form));

            // Autoscan is left off before exit, so the test can check that exit stores that
            // choice.
            Click(form, "mnuAutoscanEnabled");
            // Exit disposes the form, empties the form's device list and takes the logger offline.
            Click(form, "mnuExit");
            Assert.True(form.IsDisposed);
            Assert.Empty(list);
            Assert.False(device.IsOnline);
            // Reload reads the stored value, so false here means exit saved the setting.
            settings.Reload();
            Assert.False((bool)settings["AutoScanUsbDevices"]);
            // The setting persists beyond this test, so it is stored as enabled again.
            settings["AutoScanUsbDevices"] = true;
            settings.Save();
        }

        [Fact]
        public void ShowUsbTraceShowsTheDeviceListsTraceOnce()
        {
            using (frmMain form = Start("2.00"))
            {
                // The first click creates and shows the trace dialog, bound to the form's own
                // device list, and its grid already has rows.
                Click(form, "mnuShowUSBTrace");
                Admin::zalvoLix.Utl3Manager.dlgShowTraceList dialog = Field<Admin::zalvoLix.Utl3Manager.dlgShowTraceList>(form, "m_dlgShowTraceList");
                Assert.True(dialog.Visible);
                Assert.Same(Field<ListUtlDevice>(form, "m_ListUtlDevice"), dialog.ListUtlDevice);
                Assert.NotEmpty(Field<DataGridView>(dialog, "dgvTraceEntryList").Rows.Cast<DataGridViewRow>());
                // While the dialog is open, another click reuses it instead of opening a second
                // one.
                Click(form, "mnuShowUSBTrace");
                Assert.Same(dialog, Field<object>(form, "m_dlgShowTraceList"));
                dialog.Close();
                // Once the dialog is closed, the next click builds a new one.
                Click(form, "mnuShowUSBTrace");
                Assert.NotSame(dialog, Field<object>(form, "m_dlgShowTraceList"));
                // Mono's owner neither closes nor disposes the dialog it owns: it would stay open.
                Field<Form>(form, "m_dlgShowTraceList").Close();
                form.Close();
            }
        }

        [Fact]
        public void WrittenAdminParametersAreReadBackAndRetitleTheTab()
        {
            using (frmMain form = Start("2.00"))
            {
                CtlUtlDeviceAdmin admin = Ctl<CtlUtlDeviceAdmin>(form, 0);
                IUtlDevice device = admin.UtlDevice;
                // The serial number box starts with the device's current value.
                Assert.Equal(device.SerialNumber, Field<IntegerBox>(admin, "ibSerialNumber").Value);
                int changed = 0;
                // The handler checks that the sender is the admin control and counts each raising.
                // A single write must raise it exactly once.
                admin.UtlDeviceChanged += (s, e) => { Assert.Same(admin, s); changed++; };
                Field<IntegerBox>(admin, "ibSerialNumber").Value = 4321;
                Field<IntegerBox>(admin, "ibOffsetQuartz").Value = -3;
                Field<FloatBox>(admin, "fbOffsetTemperature").Value = -0.25f;
                Field<FloatBox>(admin, "fbSteinhartHartC").Value = 1.1e-7f;
                // One click writes all four boxes to the logger. The C box lands at index 2 of the
                // Steinhart-Hart coefficients.
                Field<Button>(admin, "cmdSetAdminParameters").PerformClick();

                Assert.Equal(1, changed);
                Assert.Equal(new object[] { 4321, -3, -0.25f, 1.1e-7f },
                    new object[] { device.SerialNumber, device.OffsetQuartz, device.OffsetTemperature, device.SteinhartHartCoefficients[2] });
                // The tab title follows the new serial number, so a write also retitles its page.
                Assert.Equal("#4321 - " + device.Name, Titles(form)[0]);
                // After the read-back the box holds exactly the written 1.1e-7.
                Assert.Equal(1.1e-7f, Field<FloatBox>(admin, "fbSteinhartHartC").Value);
                form.Close();
            }
        }

        [Fact]
        public void ClearAndTestMemoryEmptiesTheLogger()
        {
            using (frmMain form = Start("2.00 500"))
            {
                CtlUtlDeviceAdmin admin = Ctl<CtlUtlDeviceAdmin>(form, 0);
                // '2.00 500' plugs a logger holding 500 samples.
                Assert.Equal(500, admin.UtlDevice.NumberOfSamples);
                bool changed = false;
                admin.UtlDeviceChanged += (s, e) => changed = true;
                // Clearing raises UtlDeviceChanged and leaves zero samples.
                Field<Button>(admin, "cmdClearAndTestMemory").PerformClick();
                Assert.True(changed);
                Assert.Equal(0, admin.UtlDevice.NumberOfSamples);
                form.Close();
            }
        }

        [Fact]
        public void StartBootloaderGivesTheBootloaderTabAfterRescan()
        {
            using (frmMain form = Start("2.00"))
            {
                int serial = Ctl<CtlUtlDeviceAdmin>(form, 0).UtlDevice.SerialNumber;
                // The button switches the logger to bootloader mode. Its tab changes only after
                // the rescan, and the title keeps the same serial number.
                Field<Button>(Ctl<CtlUtlDeviceAdmin>(form, 0), "cmdStartBootloader").PerformClick();
                Click(form, "mnuRescan");
                Assert.Equal(new[] { "#" + serial + " - Bootloader" }, Titles(form));
                Assert.True(Ctl<CtlUtlBootloader>(form, 0).UtlDevice.IsBootloader);
                form.Close();
            }
        }
    }
}
