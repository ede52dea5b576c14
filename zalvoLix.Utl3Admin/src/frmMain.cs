/*
 * Main window that shows one tab for each UTL-3 device in a device list. OnLoad creates that list,
 * attaches its list, open and close events, hands the form to RegisterDeviceEvent and runs a first
 * scan. Later scans come from the menu or, when autoscan is on, from WM_DEVICECHANGE messages seen
 * in WndProc. Each added device gets a tab holding either a bootloader control or an admin
 * control, and tabs are found again by comparing device paths. OnClosing detaches the events and
 * closes the remaining devices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using zalvoLix.Library.Traceing;
using zalvoLix.Utl3Lib;
using zalvoLix.Utl3Lib.UtlDevice;
using zalvoLix.Utl3Admin.Properties;
using zalvoLix.Utl3Manager;

namespace zalvoLix.Utl3Admin
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Created in OnLoad, so every handler that uses it assumes the form has already loaded.
        /// </summary>
        ListUtlDevice m_ListUtlDevice;
        /// <summary>
        /// Kept so one trace dialog is reused while it lives and recreated after it has been
        /// disposed.
        /// </summary>
        dlgShowTraceList m_dlgShowTraceList;


        public frmMain()
        {
            InitializeComponent();
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // Set through the type rather than an instance, before any device tab exists.
            SampleList.TemperatureUnit = enmTemperatureUnit.Celsius;
            // The menu check mark mirrors the persisted autoscan setting from the start.
            mnuAutoscanEnabled.Checked = Settings.Default.AutoScanUsbDevices;
            // Starts with no pages; tabs are added only through OnListChanged.
            tcUtl.TabPages.Clear();

            m_ListUtlDevice = new ListUtlDevice();
            // The handlers are attached before the first scan below, so devices that scan reports
            // already reach them.
            m_ListUtlDevice.ListChanged += this.OnListChanged;
            m_ListUtlDevice.DeviceOpened += this.OnDeviceOpened;
            m_ListUtlDevice.DeviceClosed += this.OnDeviceClosed;

            m_ListUtlDevice.RegisterDeviceEvent(this);
            m_ListUtlDevice.UtlRescan();
        }


        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // Events are detached before the devices are closed, so those closes do not call
            // OnDeviceClosed on a closing form.
            m_ListUtlDevice.ListChanged -= this.OnListChanged;
            m_ListUtlDevice.DeviceOpened -= this.OnDeviceOpened;
            m_ListUtlDevice.DeviceClosed -= this.OnDeviceClosed;

            m_ListUtlDevice.UnregisterDeviceEvent();

            // The loop relies on Close removing the device from the list, since it reads index 0
            // until Count is zero.
            while (m_ListUtlDevice.Count > 0)
            {
                m_ListUtlDevice[0].Close();
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Exceptions from a rescan or default handling go to the trace list, where the user
            // sees them, and message processing continues.
            try
            {
                // A rescan runs on WM_DEVICECHANGE only while autoscan is on; the message still
                // goes to default handling afterwards.
                if (Settings.Default.AutoScanUsbDevices && m.Msg == UsbLibWrapper.WM_DEVICECHANGE)
                {
                    RescanUtlDevices();
                }

                base.WndProc(ref m);
            }
            catch (Exception ex)
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
            }
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    // NewIndex is the position of the added device in the list.
                    IUtlDevice utlDevice = m_ListUtlDevice[e.NewIndex];

                    TabPage tabPage;
                    // Bootloader devices get a bootloader control and a title with the serial
                    // number only; others get serial number and name, e.g. serial 1234 and name
                    // Lab give "#1234 - Lab".
                    if (utlDevice.IsBootloader)
                    {
                        // The control name comes from the serial number, e.g. "ucUtl_1234".
                        CtlUtlBootloader ctlUtlBootloader = new CtlUtlBootloader
                        {
                            UtlDevice = utlDevice,
                            Name = string.Format("ucUtl_{0}", utlDevice.SerialNumber),
                            Dock = DockStyle.Fill
                        };
                        // Subscribed so the tab title is refreshed when the control reports a
                        // device change.
                        ctlUtlBootloader.UtlDeviceChanged += this.OnUtlDeviceChanged;

                        tabPage = new TabPage(string.Format("#{0} - Bootloader", utlDevice.SerialNumber));
                        tabPage.Controls.Add(ctlUtlBootloader);

                    }
                    else
                    {
                        CtlUtlDeviceAdmin ctlUtlDeviceAdmin = new CtlUtlDeviceAdmin
                        {
                            UtlDevice = utlDevice,
                            Name = string.Format("ucUtl_{0}", utlDevice.SerialNumber),
                            Dock = DockStyle.Fill
                        };

                        ctlUtlDeviceAdmin.UtlDeviceChanged += this.OnUtlDeviceChanged;

                        tabPage = new TabPage(string.Format("#{0} - {1}", utlDevice.SerialNumber, utlDevice.Name));
                        tabPage.Controls.Add(ctlUtlDeviceAdmin);
                    }

                    tcUtl.TabPages.Add(tabPage);
                    break;
                // Nothing is done here; tabs are removed in OnDeviceClosed instead.
                case ListChangedType.ItemDeleted:
                    break;
            }
        }

        private void OnUtlDeviceChanged(object sender, EventArgs e)
        {
            // Senders that do not implement ICtlUtlDevice are ignored.
            ICtlUtlDevice ctlUtlDevice = sender as ICtlUtlDevice;
            if (ctlUtlDevice == null)
            {
                return;
            }

            TabPage foundTabPage = GetTabPageOfUtlDevice(ctlUtlDevice.UtlDevice);
            if (foundTabPage != null)
            {
                // Rebuilds the title from serial number and name, the same format used for
                // non-bootloader tabs.
                foundTabPage.Text = string.Format("#{0} - {1}", ctlUtlDevice.UtlDevice.SerialNumber, ctlUtlDevice.UtlDevice.Name);
            }
        }

        private void OnDeviceOpened(object sender, UtlDeviceEventArgs e)
        {

        }

        /// <summary>
        /// Returns the page whose first control, admin or bootloader, holds a device with the same
        /// DevicePath, or null when the device is null or no page matches.
        /// </summary>
        private TabPage GetTabPageOfUtlDevice(IUtlDevice utlDevice)
        {
            if (utlDevice == null)
            {
                return null;
            }

            foreach (TabPage tabPage in tcUtl.TabPages)
            {
                // Pages without controls are skipped, and only the first control of a page is
                // examined.
                if (tabPage.Controls.Count > 0)
                {
                    if (tabPage.Controls[0] is CtlUtlDeviceAdmin)
                    {
                        CtlUtlDeviceAdmin ctlUtlDeviceAdmin = (CtlUtlDeviceAdmin)tabPage.Controls[0];
                        if (ctlUtlDeviceAdmin.UtlDevice != null && ctlUtlDeviceAdmin.UtlDevice.DevicePath == utlDevice.DevicePath)
                        {
                            // found the right UtlDevice
                            return tabPage;
                        }
                    }
                    else if (tabPage.Controls[0] is CtlUtlBootloader)
                    {
                        CtlUtlBootloader ctlUtlBootloader = (CtlUtlBootloader)tabPage.Controls[0];
                        if (ctlUtlBootloader.UtlDevice != null && ctlUtlBootloader.UtlDevice.DevicePath == utlDevice.DevicePath)
                        {
                            // found the right UtlDevice
                            return tabPage;
                        }
                    }

                }
            }

            return null;
        }

        /// <summary>
        /// Removes the tab of a closed device; nothing happens when the device is null or has no
        /// tab.
        /// </summary>
        private void OnDeviceClosed(object sender, UtlDeviceEventArgs e)
        {
            IUtlDevice utlDevice = e.UtlDevice;
            TabPage tabPage = GetTabPageOfUtlDevice(e.UtlDevice);
            if (utlDevice != null && tabPage != null)
            {
                // Mono throws when the selected last page is removed while it holds the focus, so
                // the focus goes to the tab control first; and it leaves the page selected next
                // hidden when the selected first page is removed.
                tcUtl.Focus();
                tcUtl.TabPages.Remove(tabPage);
                tcUtl.SelectedTab?.Show();
            }
        }

        private void mnuRescan_Click(object sender, EventArgs e)
        {
            RescanUtlDevices();
        }

        /// <summary>
        /// Shared by the Rescan menu item and WndProc.
        /// </summary>
        private void RescanUtlDevices()
        {
            m_ListUtlDevice.UtlRescan();
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            // Settings, including the autoscan flag, are saved on this exit path; OnClosing does
            // not save them.
            Settings.Default.Save();
            Close();
        }

        private void mnuShowUSBTrace_Click(object sender, EventArgs e)
        {
            // A new dialog is created on first use or once the previous one is disposed or
            // disposing; otherwise the same instance is shown again.
            if (m_dlgShowTraceList == null || m_dlgShowTraceList.IsDisposed || m_dlgShowTraceList.Disposing)
            {
                m_dlgShowTraceList = new dlgShowTraceList();
                m_dlgShowTraceList.ListUtlDevice = m_ListUtlDevice;
            }

            // Shown modeless with this form as owner.
            m_dlgShowTraceList.Show(this);
        }

        private void mnuAutoscanEnabled_Click(object sender, EventArgs e)
        {
            // The flag changes at once, so WndProc reads the new value on the next device-change
            // message.
            Settings.Default.AutoScanUsbDevices = !Settings.Default.AutoScanUsbDevices;
            mnuAutoscanEnabled.Checked = Settings.Default.AutoScanUsbDevices;
        }
    }
}
