/*
 * Hosts one UTL view inside a tab and titles the tab with serial number, project and location. For
 * a device, IsBootloader picks either a bootloader control or a controller control; for a dataset,
 * a dataset control is used. Close requests from the child are raised again with this page as
 * sender. Dataset-load requests are passed on unchanged. Temperature unit changes reach only a
 * dataset control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using zalvoLix.Utl3Lib;
using zalvoLix.Utl3Lib.UtlDevice;
using zalvoLix.Utl3Manager.UserControls;

namespace zalvoLix.Utl3Manager.UserControls
{
    public class UtlTabPage : TabPage
    {
        public event EventHandler<EventArgs> UserCloseRequest;

        public event EventHandler<UtlDeviceEventArgs> LoadUtlDataset;

        private IContainer components = null;

        #region Properties

        public IUtlDevice UtlDevice { get; private set; }

        public UtlDataset UtlDataset { get; private set; }

        #endregion

        public UtlTabPage()
        {
            // Verbindung mit der Designeroberfläche herstellen.
            InitializeComponent();
        }

        /// <summary>
        /// Both branches wire the same events and set the same title, e.g. "UTL #1234: Alpha/Hall";
        /// only the child type differs. A null device throws, because IsBootloader is read with no
        /// check.
        /// </summary>
        public void ShowUtlDevice(IUtlDevice utlDevice)
        {
            UtlDevice = utlDevice;

            if (UtlDevice.IsBootloader)
            {
                CtlUtlBootloader ctl = new CtlUtlBootloader();
                ctl.Name = "ctl";
                ctl.UserCloseRequest += OnUserCloseRequest;
                ctl.LoadUtlDataset += OnLoadUtlDataset;
                ctl.UtlDevice = utlDevice;
                Text = string.Format("UTL #{0}: {1}/{2}", UtlDevice.SerialNumber, UtlDevice.Project, UtlDevice.Location);
                Controls.Add(ctl);
            }
            else
            {
                CtlUtlController ctl = new CtlUtlController();
                ctl.Name = "ctl";
                ctl.UserCloseRequest += OnUserCloseRequest;
                ctl.LoadUtlDataset += OnLoadUtlDataset;
                ctl.UtlDevice = utlDevice;
                Text = string.Format("UTL #{0}: {1}/{2}", UtlDevice.SerialNumber, UtlDevice.Project, UtlDevice.Location);
                Controls.Add(ctl);
            }
        }

        /// <summary>
        /// The dataset control has only a close request to forward, and the title uses the "Dataset
        /// #" prefix.
        /// </summary>
        public void ShowUtlDataset(UtlDataset utlDataset)
        {
            UtlDataset = utlDataset;

            CtlUtlDataset ctl = new CtlUtlDataset();
            ctl.Name = "ctl";
            ctl.UserCloseRequest += OnUserCloseRequest;
            ctl.UtlDataset = utlDataset;
            Text = string.Format("Dataset #{0}: {1}/{2}", UtlDataset.SerialNumber, UtlDataset.Project, UtlDataset.Location);
            Controls.Add(ctl);
        }

        /// <summary>
        /// The sender is replaced by this page, so a handler can tell which tab asked to close.
        /// </summary>
        private void OnUserCloseRequest(object sender, EventArgs e)
        {
            if (UserCloseRequest != null)
            {
                UserCloseRequest(this, e);
            }
        }

        /// <summary>
        /// Unlike close requests, the child control stays the sender.
        /// </summary>
        private void OnLoadUtlDataset(object sender, UtlDeviceEventArgs e)
        {
            if (LoadUtlDataset != null) LoadUtlDataset(sender, e);
        }

        public void TemperatureUnitChanged()
        {
            // Only the first child is examined, so device pages and empty pages are skipped.
            if (Controls.Count > 0 && Controls[0] is CtlUtlDataset)
            {
                CtlUtlDataset ctl = (CtlUtlDataset)Controls[0];
                ctl.TemperatureUnitChanged();
            }
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
