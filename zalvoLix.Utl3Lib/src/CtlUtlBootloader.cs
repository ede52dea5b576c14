/*
 * Drives a logger in bootloader mode through IUtlDevice. The UtlDevice setter moves the progress
 * subscription to the new device and calls RefreshUtlDevice. RefreshUtlDevice rebuilds the caption
 * and the serial number field, and decides which buttons are enabled from IsOnline and the chosen
 * HEX file. Each button handler calls one Bootloader method, refreshes the view and shows any
 * exception in a message box. UtlDeviceChanged and UserCloseRequest tell the host about a written
 * serial number or a close. After a CPU restart every button except Close stays disabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using zalvoLix.Utl3Lib.UtlDevice;

namespace zalvoLix.Utl3Lib
{
    /// <summary>
    /// Tab view of a UTL-3 logger running its bootloader, used by the Manager and the
    /// Administration: downloads an Intel HEX firmware file, reads and writes the serial number,
    /// restarts the CPU into the firmware and closes the tab.
    /// </summary>
    public class CtlUtlBootloader : UserControl
    {
        /// <summary>
        /// Null until the host assigns a device, and every device button is disabled while it is
        /// null.
        /// </summary>
        private IUtlDevice m_UtlDevice;

        /// <summary>
        /// Raised after the serial number was written, with this control as sender.
        /// </summary>
        public event EventHandler<EventArgs> UtlDeviceChanged;

        /// <summary>
        /// Raised by the Close button, after the device was closed.
        /// </summary>
        public event EventHandler<EventArgs> UserCloseRequest;

        /// <summary>
        /// Never raised: a logger in bootloader mode holds no dataset to load.
        /// </summary>
        public event EventHandler<UtlDeviceEventArgs> LoadUtlDataset;

        public CtlUtlBootloader()
        {
            InitializeComponent();
            // m_UtlDevice is still null here, so the control starts with the "not defined" caption
            // and all device buttons off.
            RefreshUtlDevice();
        }

        /// <summary>
        /// Gets or sets the logger in bootloader mode shown by this control.
        /// </summary>
        public IUtlDevice UtlDevice
        {
            get { return m_UtlDevice; }

            set
            {
                // Unsubscribing from the old device first keeps it from driving this control's
                // progress bar after it has been replaced.
                if (m_UtlDevice != null)
                {
                    m_UtlDevice.DeviceBootloadProgress -= OnDeviceBootloadProgress;
                }
                m_UtlDevice = value;
                if (m_UtlDevice != null)
                {
                    m_UtlDevice.DeviceBootloadProgress += OnDeviceBootloadProgress;
                }
                RefreshUtlDevice();
            }
        }

        private void RefreshUtlDevice()
        {
            bool isOnline = (m_UtlDevice != null && m_UtlDevice.IsOnline);
            if (m_UtlDevice != null)
            {
                lblCaption.Text = string.Format("UTL-3 #{0} - Bootloader {1}", m_UtlDevice.SerialNumber, m_UtlDevice.FirmwareVersion);
                // NumericUpDown.Value throws outside Minimum..Maximum, so the serial number is
                // clamped to 0..32767; a serial of 40000 shows as 32767.
                nudSerialNumber.Value = Math.Max(nudSerialNumber.Minimum, Math.Min(nudSerialNumber.Maximum, m_UtlDevice.SerialNumber));
            }
            else
            {
                lblCaption.Text = "(UTL-3 Logger not defined)";
            }
            cmdBrowse.Enabled = isOnline;
            // Download also needs a file path, which only OnBrowse can set because the text box is
            // read-only.
            cmdDownload.Enabled = isOnline && txtHexFile.Text.Length > 0;
            cmdReadSerialNumber.Enabled = isOnline;
            cmdWriteSerialNumber.Enabled = isOnline;
            cmdRestartCpu.Enabled = isOnline;
        }

        private void ShowError(Exception exception)
        {
            MessageBox.Show(this, exception.Message, "UTL-3 Bootloader", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void OnBrowse(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = "Firmware file";
                ofd.Filter = "Intel HEX files (*.hex)|*.hex|All files (*.*)|*.*";
                // Opens the dialog on the previously chosen file, if any.
                ofd.FileName = txtHexFile.Text;
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    txtHexFile.Text = ofd.FileName;
                    // Re-evaluates the buttons so Download becomes enabled now that a path exists.
                    RefreshUtlDevice();
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread; the progress bar is repainted at each record.
        /// </summary>
        private void OnDownload(object sender, EventArgs e)
        {
            try
            {
                // The finally block puts the cursor back even when the download throws.
                Cursor = Cursors.WaitCursor;
                m_UtlDevice.BootloaderDownloadCode(txtHexFile.Text);
            }
            catch (Exception exception)
            {
                ShowError(exception);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void OnDeviceBootloadProgress(object sender, BootloadProgressEventArgs e)
        {
            // Maximum is at least 1 and Value is clamped to it, because ProgressBar.Value throws
            // outside its range: RecordCount 0 gives Maximum 1, and CurrentRecord 12 of 10 shows
            // as 10.
            pbDownload.Maximum = Math.Max(1, e.RecordCount);
            pbDownload.Value = Math.Min(e.CurrentRecord, pbDownload.Maximum);
            lblDownloadState.Text = string.Format("{0}: record {1} of {2}", e.BootloaderTransmissionState, e.CurrentRecord, e.RecordCount);
            // The download blocks the UI thread, so without these Update calls nothing would
            // repaint until it ends.
            pbDownload.Update();
            lblDownloadState.Update();
        }

        private void OnReadSerialNumber(object sender, EventArgs e)
        {
            try
            {
                // The returned number is not used; RefreshUtlDevice shows the device's
                // SerialNumber property instead.
                m_UtlDevice.BootloaderReadSerialNumber();
                RefreshUtlDevice();
            }
            catch (Exception exception)
            {
                ShowError(exception);
            }
        }

        private void OnWriteSerialNumber(object sender, EventArgs e)
        {
            try
            {
                // The field's 0..short.MaxValue range keeps this cast to short from overflowing.
                m_UtlDevice.BootloaderWriteSerialNumber((short)nudSerialNumber.Value);
                RefreshUtlDevice();
                // Raised only after the write succeeded, because an exception jumps straight to
                // the catch.
                if (UtlDeviceChanged != null) UtlDeviceChanged(this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                ShowError(exception);
            }
        }

        /// <summary>
        /// The logger comes back with its firmware under another device path; the next rescan
        /// closes this tab and opens the firmware one.
        /// </summary>
        private void OnRestartCpu(object sender, EventArgs e)
        {
            try
            {
                m_UtlDevice.BootloaderRestartCpu();
                lblDownloadState.Text = "CPU restarted: the logger returns with its firmware at the next scan";
                // The buttons are disabled here, not through RefreshUtlDevice, so they stay off
                // until a device is assigned again.
                cmdBrowse.Enabled = false;
                cmdDownload.Enabled = false;
                cmdReadSerialNumber.Enabled = false;
                cmdWriteSerialNumber.Enabled = false;
                cmdRestartCpu.Enabled = false;
            }
            catch (Exception exception)
            {
                ShowError(exception);
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            // The device is closed before the host hears the request, and the request is raised
            // even when no device is set.
            if (m_UtlDevice != null) { m_UtlDevice.Close(); }
            if (UserCloseRequest != null) UserCloseRequest(this, EventArgs.Empty);
        }

        #region Layout

        private Label lblCaption;
        private GroupBox gbFirmware;
        private TextBox txtHexFile;
        private Button cmdBrowse;
        private Button cmdDownload;
        private ProgressBar pbDownload;
        private Label lblDownloadState;
        private GroupBox gbSerialNumber;
        private NumericUpDown nudSerialNumber;
        private Button cmdReadSerialNumber;
        private Button cmdWriteSerialNumber;
        private Button cmdRestartCpu;
        private Button cmdClose;

        /// <summary>
        /// Child locations are relative to their group box, and the buttons are wired to the
        /// handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            lblCaption = new Label { Location = new Point(8, 8), Size = new Size(480, 24), Font = new Font(Font.FontFamily, 12f, FontStyle.Bold) };

            txtHexFile = new TextBox { Location = new Point(10, 24), Size = new Size(380, 23), ReadOnly = true };
            cmdBrowse = new Button { Location = new Point(396, 23), Size = new Size(74, 25), Text = "Browse..." };
            cmdDownload = new Button { Location = new Point(10, 56), Size = new Size(120, 25), Text = "Download" };
            pbDownload = new ProgressBar { Location = new Point(140, 57), Size = new Size(330, 23) };
            lblDownloadState = new Label { Location = new Point(10, 90), Size = new Size(460, 20) };
            gbFirmware = new GroupBox { Location = new Point(8, 40), Size = new Size(480, 120), Text = "Firmware (Intel HEX file)" };
            gbFirmware.Controls.AddRange(new Control[] { txtHexFile, cmdBrowse, cmdDownload, pbDownload, lblDownloadState });

            nudSerialNumber = new NumericUpDown { Location = new Point(10, 25), Size = new Size(100, 23), Minimum = 0, Maximum = short.MaxValue };
            cmdReadSerialNumber = new Button { Location = new Point(120, 24), Size = new Size(100, 25), Text = "Read" };
            cmdWriteSerialNumber = new Button { Location = new Point(230, 24), Size = new Size(100, 25), Text = "Write" };
            gbSerialNumber = new GroupBox { Location = new Point(8, 170), Size = new Size(480, 62), Text = "Serial number" };
            gbSerialNumber.Controls.AddRange(new Control[] { nudSerialNumber, cmdReadSerialNumber, cmdWriteSerialNumber });

            cmdRestartCpu = new Button { Location = new Point(8, 244), Size = new Size(150, 30), Text = "Restart CPU" };
            cmdClose = new Button { Location = new Point(338, 244), Size = new Size(150, 30), Text = "Close" };

            cmdBrowse.Click += OnBrowse;
            cmdDownload.Click += OnDownload;
            cmdReadSerialNumber.Click += OnReadSerialNumber;
            cmdWriteSerialNumber.Click += OnWriteSerialNumber;
            cmdRestartCpu.Click += OnRestartCpu;
            cmdClose.Click += OnClose;

            Controls.AddRange(new Control[] { lblCaption, gbFirmware, gbSerialNumber, cmdRestartCpu, cmdClose });
            Size = new Size(500, 290);
        }

        #endregion
    }
}
