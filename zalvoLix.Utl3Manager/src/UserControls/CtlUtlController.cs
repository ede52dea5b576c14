/*
 * Shows one logger's state in a grid of read-only labels and offers buttons to stop, start, read,
 * clear and re-flash it. Assigning UtlDevice stores the device, turns the two-second timer on or
 * off by whether it is null, and fills every label at once through RefreshUtlDevice. Each timer
 * tick repeats that refresh while the device reports itself online. Reading samples and closing
 * the view are passed to the host through the LoadUtlDataset and UserCloseRequest events.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using zalvoLix.Library.Traceing;
using zalvoLix.Utl3Lib;
using zalvoLix.Utl3Lib.UtlDevice;

namespace zalvoLix.Utl3Manager.UserControls {
  public partial class CtlUtlController: UserControl {
    /// <summary>
    /// Owns the timer and tooltip built in InitializeComponent, so Dispose releases both with the
    /// control.
    /// </summary>
    private IContainer components = null;

    /// <summary>
    /// Initializes a new User Control
    /// </summary>
    public CtlUtlController() {
      InitializeComponent();
    }

    protected override void OnLoad(EventArgs e) {
      base.OnLoad(e);

      // Makes the control fill whatever container the host places it in.
      Dock = DockStyle.Fill;
    }

    /// <summary>
    /// Gets or sets associated UTL-3 Device
    /// </summary>
    public IUtlDevice UtlDevice {
      get { return utlDevice; }

      set {
        utlDevice = value;
        // Polling runs only while a device is attached, so assigning null also stops the timer
        // ticks.
        timer.Enabled = (utlDevice != null);
        RefreshUtlDevice();
      }
    }

    private void RefreshUtlDevice() {
      if (utlDevice != null) {
        // Pulls fresh state from the device before any property below is read.
        utlDevice.Refresh();

        lblCaption.Text = string.Format("UTL-3 #{0}", utlDevice.SerialNumber);
        lblProject.Text = utlDevice.Project;
        lblLocation.Text = utlDevice.Location;
        lblName.Text = utlDevice.Name;

        // With nothing logged, a start time already in the past is shown as "---"; a future start
        // is shown as the scheduled time.
        if (utlDevice.NumberOfSamples == 0) {
          if (utlDevice.SamplingStartsAt < DateTime.Now) {
            lblSamplingStartsAt.Text = "---";
          } else {
            lblSamplingStartsAt.Text = string.Format("{0:dd.MM.yyyy HH:mm:ss}", utlDevice.SamplingStartsAt);
          }
          lblSamplingEndsAt.Text = "---";
        } else {
          lblSamplingStartsAt.Text = string.Format("{0:dd.MM.yyyy HH:mm:ss}", utlDevice.SamplingStartsAt);
          // The last sample lies n-1 intervals after the first, e.g. 10 samples at one minute from
          // 12:00:00 ends at 12:09:00.
          lblSamplingEndsAt.Text = string.Format("{0:dd.MM.yyyy HH:mm:ss}", utlDevice.SamplingStartsAt.AddTicks((utlDevice.NumberOfSamples - 1) * utlDevice.SamplingInterval.Ticks));
        }
        lblSamplingInterval.Text = utlDevice.SamplingInterval.ToString();

        lblCurrentSample.Text = string.Format("{0:###0.00} {1}", utlDevice.CurrentSample.Value, (utlDevice.CurrentSample.IsRawData ? "(Raw)" : SampleList.TemperatureSymbol));
        lblNumberOfSamples.Text = string.Format("{0}", utlDevice.NumberOfSamples);

        lblIsSampling.Text = (utlDevice.IsSampling ? "Measuring" : "Halted");
        lblIsSamplingInterrupted.Text = (utlDevice.IsSamplingInterrupted ? "Yes" : "No");

        lblSerialNumber.Text = utlDevice.SerialNumber.ToString();
        lblFirmwareVersion.Text = utlDevice.FirmwareVersion;
        // The programming time is derived as the first sample time minus the start delay, e.g.
        // start 14:00 with a 30-minute delay gives 13:30.
        lblProgrammedAt.Text = string.Format("{0:dd.MM.yyyy HH:mm:ss}", utlDevice.SamplingStartsAt - utlDevice.StartDelay);

        // Stop is usable only while sampling; read, start and clear only while halted.
        cmdStopSampling.Enabled = utlDevice.IsSampling;
        cmdReadSamples.Enabled = !utlDevice.IsSampling;
        cmdStartSampling.Enabled = !utlDevice.IsSampling;
        cmdClearMemory.Enabled = !utlDevice.IsSampling;
      } else {
        lblCaption.Text = "(UTL-3 Logger not defined)";
        lblSamplingStartsAt.Text = "-/-";
        lblSamplingEndsAt.Text = "-/-";
        lblSamplingInterval.Text = "-/-";
        lblCurrentSample.Text = "-/-";
        lblNumberOfSamples.Text = "-/-";
        lblIsSampling.Text = "-/-";
        lblIsSamplingInterrupted.Text = "-/-";
        lblSerialNumber.Text = "-/-";
        lblFirmwareVersion.Text = "-/-";
        lblProgrammedAt.Text = "-/-";

        cmdStopSampling.Enabled = false;
        cmdReadSamples.Enabled = false;
        cmdStartSampling.Enabled = false;
        cmdClearMemory.Enabled = false;
      }

      // Set outside both branches so the bootloader button follows the same rule with or without a
      // device.
      cmdStartBootloader.Enabled = (utlDevice != null && utlDevice.IsBootloaderAvailable);
    }

    #region IUtlDevice

    private IUtlDevice utlDevice;
    public event EventHandler<EventArgs> UserCloseRequest;
    public event EventHandler<UtlDeviceEventArgs> LoadUtlDataset;

    #endregion

    /// <summary>
    /// An offline device is skipped, leaving the labels at their last values until it is online
    /// again.
    /// </summary>
    private void OnTimerRefresh(object sender, EventArgs e) {
      if (utlDevice != null) {
        if (utlDevice.IsOnline ) {
          utlDevice.Refresh();
          RefreshUtlDevice();
        }
      }
    }

    private void OnStopSampling(object sender, EventArgs e) {
      if ((utlDevice != null) && utlDevice.IsOnline) {
        // Confirmation is asked only when a running measurement already holds samples; otherwise
        // the stop goes through directly, and the labels catch up on the next timer tick.
        if (utlDevice.NumberOfSamples > 0 && utlDevice.IsSampling) {
          if (MessageBox.Show(string.Format("UTL-3 #{0} is currently measuring and has {1} measurements in memory.\n\nAre you sure you want to stop the measurement and read out the data now?", utlDevice.SerialNumber, utlDevice.NumberOfSamples), "UTL-3 Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) { return; }
        }

        utlDevice.StopSampling();
        MessageBox.Show(string.Format("UTL-3 #{0} is stopped now", utlDevice.SerialNumber));
      }
    }

    private void OnReadSamples(object sender, EventArgs e) {
      if (LoadUtlDataset != null) { LoadUtlDataset(this, new UtlDeviceEventArgs(utlDevice)); }
    }

    private void OnStartSampling(object sender, EventArgs e) {
      if (utlDevice != null) {
        // The dialog is modal and disposed by the using block once it closes.
        using (dlgStartSampling StartSamplingForm = new dlgStartSampling()) {
          StartSamplingForm.UtlDevice = utlDevice;
          StartSamplingForm.ShowDialog(this);
        }
      }
    }

    private void OnClearMemory(object sender, EventArgs e) {
      try {
        if (utlDevice != null) {
          if (utlDevice.NumberOfSamples > 0) {
            if (MessageBox.Show(string.Format("UTL-3 #{0} has {1} measurements in memory.\n\nDou you really want to clear all this data?", utlDevice.SerialNumber, utlDevice.NumberOfSamples), "UTL-3 Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) { return; }
          }

          // The wait cursor is reset in finally, and any failure is traced rather than passed to
          // the caller.
          Cursor = Cursors.WaitCursor;
          utlDevice.ClearAllData();
          RefreshUtlDevice();
        }
      } catch (Exception Excp) {
        TraceHandler.DateTimeTrace(enmMessageSeverity.Error, Excp);
      } finally {
        Cursor = Cursors.Default;
      }
    }

    private void OnUserCloseRequest(object sender, EventArgs e) {
      if (UserCloseRequest != null) {
        // Nothing happens without a subscriber; with one, the device is closed before the host is
        // told, then polling stops.
        if (utlDevice != null) { utlDevice.Close(); }
        UserCloseRequest(this, EventArgs.Empty);
        timer.Enabled = false;
      }
    }

    private void OnCmdStartBootloader(object sender, EventArgs e) {
      if (MessageBox.Show(this, "Start the bootloader to replace the UTL-3 Controller firmware with another version?", "UTL-3 Bootloader", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
        // Reachable only through the button, which RefreshUtlDevice enables only when a device is
        // set and reports a bootloader.
        utlDevice.StartBootloader();
      }
    }
  }
}
