/*
 * The main window of a WinForms tool that finds UTL-3 loggers on USB and shows each device and
 * each loaded or downloaded dataset on its own tab page. OnLoad creates the ListUtlDevice, hooks
 * its ListChanged, DeviceOpened and DeviceClosed events, opens any command-line files and then
 * starts the first scan. The device events drive the tabs: an opened device gets a device page, a
 * device whose sampling stops gets a dataset page, and a closed device loses its page. WndProc
 * rescans on USB device-change messages when the AutoScanUsbDevices setting is on. OnClosing
 * detaches these handlers and then closes every device.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using System.Diagnostics;

using System.ComponentModel;

using zalvoLix.Library.Traceing;
using zalvoLix.Utl3Lib;
using zalvoLix.Utl3Lib.UtlDevice;

using zalvoLix.Utl3Manager.UserControls;



namespace zalvoLix.Utl3Manager
{
  /// <summary>
  /// This is the main form of a application to control UTL-3 data loggers via the USB interface.
  /// </summary>
  public class frmMain : Form
  {
    #region Class members

    /// <summary>
    /// Designer-created controls; InitializeComponent builds them and wires the menu Click events
    /// to the handlers further down.
    /// </summary>
    private System.Windows.Forms.ToolStripContainer tsContainer;
    private System.Windows.Forms.StatusStrip sst;
    private System.Windows.Forms.MenuStrip mnu;
    private System.Windows.Forms.ToolStripStatusLabel tslNumberOfUtlDevices;
    private System.Windows.Forms.TabControl tcMain;
    private System.Windows.Forms.TabPage tabPage1;
    private System.Windows.Forms.TabPage tabPage2;
    private System.Windows.Forms.ToolStripMenuItem mnuFile;
    private System.Windows.Forms.ToolStripMenuItem mnuSaveMeasurement;
    private System.Windows.Forms.ToolStripMenuItem mnuSaveMeasurementAs;
    private System.Windows.Forms.ToolStripMenuItem mnuLoadMeasurement;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    private System.Windows.Forms.ToolStripMenuItem mnuExit;
    private System.Windows.Forms.SaveFileDialog sfd;
    private System.Windows.Forms.ToolStripMenuItem mnuCloseUtlDataset;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
    private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem mnuCut;
    private System.Windows.Forms.ToolStripMenuItem mnuCopy;
    private System.Windows.Forms.ToolStripMenuItem mnuPaste;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
    private System.Windows.Forms.ToolStripMenuItem mnuProperties;
    private System.Windows.Forms.OpenFileDialog ofd;
    private System.Windows.Forms.ToolStripMenuItem mnuUtl;
    private System.Windows.Forms.ToolStripMenuItem mnuStartSampling;
    private System.Windows.Forms.ToolStripMenuItem mnuScanUtlDevice;
    private System.Windows.Forms.ToolStripMenuItem mnuExtras;
    private System.Windows.Forms.ToolStripMenuItem mnuShowUSBTrace;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
    private System.Windows.Forms.ToolStripMenuItem mnuOptions;
    private System.Windows.Forms.ImageList ilTabPage;
    private System.Windows.Forms.ToolStripMenuItem mnuSummary;

    /// <summary>List of commandline arguments</summary>
    private readonly string[]          m_Args;

    /// <summary>Dialog box to list the internal USB data object.</summary>
    private dlgShowTraceList           m_dlgShowTraceList;

    /// <summary>List of available UTL-3 datalogger (connected via USB).</summary>
    private ListUtlDevice              m_ListUtlDevice;
    #endregion
    #region Forms designer generated code, dispose methode

    /// <summary>Required designer variable.</summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>Clean up any resources being used.</summary>
    ///
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // components holds the ImageList created with it in InitializeComponent, so disposing it
      // releases those images; with disposing false only the base class runs.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion
    #region InitializeComponet methode

    /// <summary>
    /// Both designer tab pages are removed again in OnLoad. Runtime pages pick icons by index from
    /// ilTabPage: 0 is the UTL3 icon and 1 the open-folder icon. Both file dialogs list their
    /// filters in the order utl, xml, csv.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
      this.tsContainer = new System.Windows.Forms.ToolStripContainer();
      this.sst = new System.Windows.Forms.StatusStrip();
      this.tslNumberOfUtlDevices = new System.Windows.Forms.ToolStripStatusLabel();
      this.tcMain = new System.Windows.Forms.TabControl();
      this.tabPage1 = new System.Windows.Forms.TabPage();
      this.tabPage2 = new System.Windows.Forms.TabPage();
      this.ilTabPage = new System.Windows.Forms.ImageList(this.components);
      this.mnu = new System.Windows.Forms.MenuStrip();
      this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuSaveMeasurement = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuSaveMeasurementAs = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuLoadMeasurement = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuSummary = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuCloseUtlDataset = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
      this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuCut = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuCopy = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuPaste = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuProperties = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuUtl = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuStartSampling = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuExtras = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuShowUSBTrace = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuScanUtlDevice = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuOptions = new System.Windows.Forms.ToolStripMenuItem();
      this.sfd = new System.Windows.Forms.SaveFileDialog();
      this.ofd = new System.Windows.Forms.OpenFileDialog();
      this.tsContainer.BottomToolStripPanel.SuspendLayout();
      this.tsContainer.ContentPanel.SuspendLayout();
      this.tsContainer.TopToolStripPanel.SuspendLayout();
      this.tsContainer.SuspendLayout();
      this.sst.SuspendLayout();
      this.tcMain.SuspendLayout();
      this.mnu.SuspendLayout();
      this.SuspendLayout();
      //
      // tsContainer
      //
      // 
      // tsContainer.BottomToolStripPanel
      // 
      this.tsContainer.BottomToolStripPanel.Controls.Add(this.sst);
      // 
      // tsContainer.ContentPanel
      // 
      this.tsContainer.ContentPanel.Controls.Add(this.tcMain);
      this.tsContainer.ContentPanel.Size = new System.Drawing.Size(801, 572);
      this.tsContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tsContainer.Location = new System.Drawing.Point(0, 0);
      this.tsContainer.Name = "tsContainer";
      this.tsContainer.Size = new System.Drawing.Size(801, 618);
      this.tsContainer.TabIndex = 0;
      this.tsContainer.Text = "toolStripContainer1";
      // 
      // tsContainer.TopToolStripPanel
      // 
      this.tsContainer.TopToolStripPanel.Controls.Add(this.mnu);
      //
      // sst
      //
      this.sst.Dock = System.Windows.Forms.DockStyle.None;
      this.sst.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslNumberOfUtlDevices});
      this.sst.Location = new System.Drawing.Point(0, 0);
      this.sst.Name = "sst";
      this.sst.Size = new System.Drawing.Size(801, 22);
      this.sst.TabIndex = 0;
      this.sst.Text = "ssMain";
      //
      // tslNumberOfUtlDevices
      //
      this.tslNumberOfUtlDevices.Name = "tslNumberOfUtlDevices";
      this.tslNumberOfUtlDevices.Size = new System.Drawing.Size(22, 17);
      this.tslNumberOfUtlDevices.Text = "-/-";
      //
      // tcMain
      //
      this.tcMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tcMain.Controls.Add(this.tabPage1);
      this.tcMain.Controls.Add(this.tabPage2);
      this.tcMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.tcMain.ImageList = this.ilTabPage;
      this.tcMain.ItemSize = new System.Drawing.Size(96, 38);
      this.tcMain.Location = new System.Drawing.Point(3, 3);
      this.tcMain.Name = "tcMain";
      this.tcMain.SelectedIndex = 0;
      this.tcMain.Size = new System.Drawing.Size(795, 566);
      this.tcMain.TabIndex = 0;
      //
      // tabPage1
      //
      this.tabPage1.Location = new System.Drawing.Point(4, 42);
      this.tabPage1.Name = "tabPage1";
      this.tabPage1.Size = new System.Drawing.Size(787, 520);
      this.tabPage1.TabIndex = 0;
      this.tabPage1.Text = "tabPage1";
      //
      // tabPage2
      //
      this.tabPage2.ImageKey = "New.ico";
      this.tabPage2.Location = new System.Drawing.Point(4, 42);
      this.tabPage2.Name = "tabPage2";
      this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
      this.tabPage2.Size = new System.Drawing.Size(787, 520);
      this.tabPage2.TabIndex = 1;
      this.tabPage2.Text = "tabPage2";
      this.tabPage2.UseVisualStyleBackColor = true;
      //
      // ilTabPage
      //
      this.ilTabPage.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTabPage.ImageStream")));
      this.ilTabPage.TransparentColor = System.Drawing.Color.Transparent;
      this.ilTabPage.Images.SetKeyName(0, "UTL3.ico");
      this.ilTabPage.Images.SetKeyName(1, "folder_open.ico");
      this.ilTabPage.Images.SetKeyName(2, "Hard_Drive.ico");
      this.ilTabPage.Images.SetKeyName(3, "Network_Drive.ico");
      this.ilTabPage.Images.SetKeyName(4, "ram.ico");
      //
      // mnu
      //
      this.mnu.Dock = System.Windows.Forms.DockStyle.None;
      this.mnu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.editToolStripMenuItem,
            this.mnuUtl,
            this.mnuExtras});
      this.mnu.Location = new System.Drawing.Point(0, 0);
      this.mnu.Name = "mnu";
      this.mnu.Size = new System.Drawing.Size(801, 24);
      this.mnu.TabIndex = 0;
      this.mnu.Text = "menuStrip1";
      //
      // mnuFile
      //
      this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSaveMeasurement,
            this.mnuSaveMeasurementAs,
            this.mnuLoadMeasurement,
            this.mnuSummary,
            this.toolStripMenuItem1,
            this.mnuCloseUtlDataset,
            this.toolStripMenuItem3,
            this.mnuExit});
      this.mnuFile.Name = "mnuFile";
      this.mnuFile.Size = new System.Drawing.Size(37, 20);
      this.mnuFile.Text = "&File";
      //
      // mnuSaveMeasurement
      //
      this.mnuSaveMeasurement.Name = "mnuSaveMeasurement";
      this.mnuSaveMeasurement.Size = new System.Drawing.Size(197, 22);
      this.mnuSaveMeasurement.Text = "Save measurement";
      this.mnuSaveMeasurement.Click += new System.EventHandler(this.OnSave);
      //
      // mnuSaveMeasurementAs
      //
      this.mnuSaveMeasurementAs.Name = "mnuSaveMeasurementAs";
      this.mnuSaveMeasurementAs.Size = new System.Drawing.Size(197, 22);
      this.mnuSaveMeasurementAs.Text = "Save measurement as...";
      this.mnuSaveMeasurementAs.Click += new System.EventHandler(this.OnSaveAs);
      //
      // mnuLoadMeasurement
      //
      this.mnuLoadMeasurement.Name = "mnuLoadMeasurement";
      this.mnuLoadMeasurement.Size = new System.Drawing.Size(197, 22);
      this.mnuLoadMeasurement.Text = "Load measurement...";
      this.mnuLoadMeasurement.Click += new System.EventHandler(this.OnLoadMeasurement);
      //
      // mnuSummary
      //
      this.mnuSummary.Name = "mnuSummary";
      this.mnuSummary.Size = new System.Drawing.Size(197, 22);
      this.mnuSummary.Text = "Summary...";
      this.mnuSummary.Click += new System.EventHandler(this.OnSummary);
      //
      // toolStripMenuItem1
      //
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new System.Drawing.Size(194, 6);
      //
      // mnuCloseUtlDataset
      //
      this.mnuCloseUtlDataset.Name = "mnuCloseUtlDataset";
      this.mnuCloseUtlDataset.Size = new System.Drawing.Size(197, 22);
      this.mnuCloseUtlDataset.Text = "Close UTL dataset";
      this.mnuCloseUtlDataset.Click += new System.EventHandler(this.OnCloseUtlDataset);
      //
      // toolStripMenuItem3
      //
      this.toolStripMenuItem3.Name = "toolStripMenuItem3";
      this.toolStripMenuItem3.Size = new System.Drawing.Size(194, 6);
      //
      // mnuExit
      //
      this.mnuExit.Name = "mnuExit";
      this.mnuExit.Size = new System.Drawing.Size(197, 22);
      this.mnuExit.Text = "Exit";
      this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
      //
      // editToolStripMenuItem
      //
      this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCut,
            this.mnuCopy,
            this.mnuPaste,
            this.toolStripMenuItem2,
            this.mnuProperties});
      this.editToolStripMenuItem.Name = "editToolStripMenuItem";
      this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
      this.editToolStripMenuItem.Text = "&Edit";
      //
      // mnuCut
      //
      this.mnuCut.Enabled = false;
      this.mnuCut.Name = "mnuCut";
      this.mnuCut.Size = new System.Drawing.Size(136, 22);
      this.mnuCut.Text = "Cut";
      //
      // mnuCopy
      //
      this.mnuCopy.Enabled = false;
      this.mnuCopy.Name = "mnuCopy";
      this.mnuCopy.Size = new System.Drawing.Size(136, 22);
      this.mnuCopy.Text = "Copy";
      //
      // mnuPaste
      //
      this.mnuPaste.Enabled = false;
      this.mnuPaste.Name = "mnuPaste";
      this.mnuPaste.Size = new System.Drawing.Size(136, 22);
      this.mnuPaste.Text = "Paste";
      //
      // toolStripMenuItem2
      //
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      this.toolStripMenuItem2.Size = new System.Drawing.Size(133, 6);
      //
      // mnuProperties
      //
      this.mnuProperties.Name = "mnuProperties";
      this.mnuProperties.Size = new System.Drawing.Size(136, 22);
      this.mnuProperties.Text = "Properties...";
      this.mnuProperties.Click += new System.EventHandler(this.mnuProperties_Click);
      //
      // mnuUtl
      //
      this.mnuUtl.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuStartSampling});
      this.mnuUtl.Name = "mnuUtl";
      this.mnuUtl.Size = new System.Drawing.Size(40, 20);
      this.mnuUtl.Text = "&UTL";
      //
      // mnuStartSampling
      //
      this.mnuStartSampling.Name = "mnuStartSampling";
      this.mnuStartSampling.Size = new System.Drawing.Size(198, 22);
      this.mnuStartSampling.Text = "Launch measurement...";
      this.mnuStartSampling.Click += new System.EventHandler(this.OnStartSampling);
      //
      // mnuExtras
      //
      this.mnuExtras.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuShowUSBTrace,
            this.mnuScanUtlDevice,
            this.toolStripMenuItem4,
            this.mnuOptions});
      this.mnuExtras.Name = "mnuExtras";
      this.mnuExtras.Size = new System.Drawing.Size(49, 20);
      this.mnuExtras.Text = "E&xtras";
      this.mnuExtras.Click += new System.EventHandler(this.mnuExtras_Click);
      //
      // mnuShowUSBTrace
      //
      this.mnuShowUSBTrace.Name = "mnuShowUSBTrace";
      this.mnuShowUSBTrace.Size = new System.Drawing.Size(179, 22);
      this.mnuShowUSBTrace.Text = "Show &trace entries...";
      this.mnuShowUSBTrace.Click += new System.EventHandler(this.mnuShowUSBTrace_Click);
      //
      // mnuScanUtlDevice
      //
      this.mnuScanUtlDevice.Name = "mnuScanUtlDevice";
      this.mnuScanUtlDevice.Size = new System.Drawing.Size(179, 22);
      this.mnuScanUtlDevice.Text = "&Scan attached UTL";
      this.mnuScanUtlDevice.Click += new System.EventHandler(this.OnScanUtlDevice);
      //
      // toolStripMenuItem4
      //
      this.toolStripMenuItem4.Name = "toolStripMenuItem4";
      this.toolStripMenuItem4.Size = new System.Drawing.Size(176, 6);
      //
      // mnuOptions
      //
      this.mnuOptions.Name = "mnuOptions";
      this.mnuOptions.Size = new System.Drawing.Size(179, 22);
      this.mnuOptions.Text = "&Options...";
      this.mnuOptions.Click += new System.EventHandler(this.OnEditOptions);
      //
      // sfd
      //
      this.sfd.Filter = "UTL Files|*.utl|XML Files|*.xml|Text files|*.csv";
      this.sfd.Title = "UTL3 - Save dataset As";
      //
      // ofd
      //
      this.ofd.Filter = "UTL Files|*.utl|XML Files|*.xml|Text files|*.csv";
      this.ofd.Title = "UTL3 - Open dataset";
      //
      // frmMain
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(801, 618);
      this.Controls.Add(this.tsContainer);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MainMenuStrip = this.mnu;
      this.Name = "frmMain";
      this.Text = "UTL-3 management tool";
      this.tsContainer.BottomToolStripPanel.ResumeLayout(false);
      this.tsContainer.BottomToolStripPanel.PerformLayout();
      this.tsContainer.ContentPanel.ResumeLayout(false);
      this.tsContainer.TopToolStripPanel.ResumeLayout(false);
      this.tsContainer.TopToolStripPanel.PerformLayout();
      this.tsContainer.ResumeLayout(false);
      this.tsContainer.PerformLayout();
      this.sst.ResumeLayout(false);
      this.sst.PerformLayout();
      this.tcMain.ResumeLayout(false);
      this.mnu.ResumeLayout(false);
      this.mnu.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion


    //==========================================================================
    #region Constructor

    public frmMain(string[] args)
    {
      // Must run first, since OnLoad and every handler use the controls it creates.
      InitializeComponent();

      // May be null; OnLoad checks it before opening any files.
      m_Args = args;
    }

    #endregion
    #region Form events

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // The static unit is set before any dataset is opened below, so every page created later
      // starts from the saved setting.
      Utl3Lib.SampleList.TemperatureUnit = Properties.Settings.Default.TemperatureUnit;

      // Drops the two designer placeholder pages, leaving only pages created at runtime.
      tcMain.TabPages.Clear();


      // Create a list of UTL-3 loggers
      m_ListUtlDevice = new ListUtlDevice();
      // The handlers are attached before RegisterDeviceEvent and UtlRescan, so loggers found by
      // the very first scan already reach OnDeviceOpened and get a tab.
      m_ListUtlDevice.ListChanged += OnListChanged;
      m_ListUtlDevice.DeviceOpened += OnDeviceOpened;
      m_ListUtlDevice.DeviceClosed += OnDeviceClosed;

      // Parses file names of loading dataset
      if (m_Args != null)
      {
        // One try covers the whole loop: the first file that throws ends the loop, and pages for
        // files opened before it stay.
        try
        {
          foreach (string name in m_Args)
          {
            // Command-line files are always opened as the Utl type, whatever their extension; a
            // null result adds no page.
            UtlDataset dataset = UtlDataset.Open(name, enmFiletype.Utl);
            if (dataset != null)
            {
              // ImageIndex 1 is the open-folder icon; the caption reads "File: project/location".
              UtlTabPage page = new UtlTabPage {Name="ctl",  ImageIndex = 1, Text = string.Format("File: {0}/{1}", dataset.Project, dataset.Location) };
              page.UserCloseRequest += OnUserCloseRequest;
              page.ShowUtlDataset(dataset);
              tcMain.TabPages.Add(page);
              tcMain.SelectedTab = page;
            }
          }
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message, @"UTL-3 Manager", MessageBoxButtons.OK, MessageBoxIcon.Error); 
        }
      }

      // Now search for available UTL-3 data logger
      m_ListUtlDevice.RegisterDeviceEvent(this);
      // The initial scan; RefreshStatus then shows the count, e.g. "2 UTL3 connected".
      m_ListUtlDevice.UtlRescan();

      RefreshStatus();
    }

    // catch event WM_DEVICECHANGE
    [DebuggerHidden()]
    protected override void WndProc(ref Message m)
    {
      try
      {
        // The setting is read on every message. With it off, new loggers appear only through
        // Extras > Scan attached UTL.
        if (Properties.Settings.Default.AutoScanUsbDevices && m.Msg == UsbLibWrapper.WM_DEVICECHANGE)
        {
          RescanUtlDevices();
        }
        base.WndProc(ref m);
      }
      catch(Exception e)
      {
        // The trace list shows the user what failed; message processing continues.
        TraceHandler.DateTimeTrace(enmMessageSeverity.Error, e);
      }
    }

    /// <summary>
    /// Before we close the mainform, we close all connections to UTL-3 devices and so on.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
      // The handlers are detached first, so the Close calls below no longer reach OnDeviceClosed
      // and remove tab pages while the form shuts down.
      base.OnClosing(e);

      // Unsibsribe events
      m_ListUtlDevice.ListChanged -= OnListChanged;
      m_ListUtlDevice.DeviceOpened -= OnDeviceOpened;
      m_ListUtlDevice.DeviceClosed -= OnDeviceClosed;
      m_ListUtlDevice.UnregisterDeviceEvent();

      // Issue a close for each UTL device
      while (m_ListUtlDevice.Count > 0)
      {
        // Index 0 is read on every pass; the loop ends only when Close takes the device out of
        // m_ListUtlDevice.
        m_ListUtlDevice[0].Close();
      }
    }
    #endregion
    #region UTL3 event handler

    /// <summary>
    /// Event handler is called when the list of available UTL-3 devices has changed.
    /// </summary>
    /// <param name="sender">Sender object.</param>
    /// <param name="e">Event arguments.</param>
    private void OnListChanged(object sender, ListChangedEventArgs e)
    {
      // Only the status-bar count is updated here; tabs follow DeviceOpened and DeviceClosed.
      RefreshStatus();
    }

    /// <summary>
    /// Event handler is called when the connection to USB UTL device was established.
    /// </summary>
    /// <param name="sender">Sender object.</param>
    /// <param name="e">Event arguments.</param>
    private void OnDeviceOpened(object sender, UtlDeviceEventArgs e)
    {
      IUtlDevice utlDevice = e.UtlDevice;

      // Paired with the detach in OnDeviceClosed, so each open device has exactly one status
      // handler from this form.
      utlDevice.DeviceStatusChanged += OnDeviceStatusChanged;
      ShowUtlDevice(utlDevice);
    }

    /// <summary>
    /// Event handler is called when the connection to USB UTL device was closed.
    /// </summary>
    /// <param name="sender">Sender object.</param>
    /// <param name="e">Event arguments.</param>
    private void OnDeviceClosed(object sender, UtlDeviceEventArgs e)
    {
      IUtlDevice utlDevice = e.UtlDevice;

      utlDevice.DeviceStatusChanged -= OnDeviceStatusChanged;
      // Removes the first UtlTabPage whose UtlDevice equals this device, if one exists.
      RemoveUtlDevice(utlDevice);
    }

    /// <summary>
    /// Event handler is called when the status of a device has changed.
    /// </summary>
    /// <param name="sender">Sender object.</param>
    /// <param name="e">Event arguments.</param>
    private void OnDeviceStatusChanged(object sender, DeviceStatusChangedEventArgs e)
    {
      IUtlDevice utlDevice = e.UtlDevice;

      // Only SamplingStopped is handled; every other status change is ignored. The new dataset is
      // built from the device using the default directory, filename and file-type settings.
      switch (e.DeviceStatusChange)
      {
        case enmDeviceStatusChanged.SamplingStopped:
          UtlTabPage page = new UtlTabPage { Name = "ctl", ImageIndex = 1 };
          page.UserCloseRequest += OnUserCloseRequest;

          UtlDataset dataset = new UtlDataset(utlDevice, Properties.Settings.Default.DefaultDirectory, Properties.Settings.Default.DefaultFilename, Properties.Settings.Default.DefaultFiletype);
          page.ShowUtlDataset(dataset);
          tcMain.TabPages.Add(page);
          tcMain.SelectedTab = page;
          break;
      }
    }
    #endregion


    /// <summary>
    /// Initiate a rescan of all USB devices to find available UTL-3 data logger.
    /// </summary>
    private void RescanUtlDevices()
    {
      m_ListUtlDevice.UtlRescan();
    }

    /// <summary>
    /// Refreshes the status bar with the current count of UTL-3 devices;
    /// </summary>
    private void RefreshStatus()
    {
      tslNumberOfUtlDevices.Text = string.Format(@"{0} UTL3 connected", m_ListUtlDevice.Count);
    }

    #region USB devices

    /// <summary>
    /// Used to add a UtlDevive to the TabControl. Depending of user preferences it will 
    /// open a measurement window, when UTL is allready measuring or data exist in memory.
    /// In both cases it will load measured dataset.
    /// </summary>
    /// <param name="utlDevice">UtlDevice object.</param>
    private void ShowUtlDevice(IUtlDevice utlDevice)
    {
      // Device pages use icon 0; dataset pages use icon 1.
      UtlTabPage page = new UtlTabPage { Name = "ctl", ImageIndex = 0 };
      page.UserCloseRequest += OnUserCloseRequest;
      page.LoadUtlDataset += OnLoadUtlDataset;

      page.ShowUtlDevice(utlDevice);
      tcMain.TabPages.Add(page);

      // Auto save UTL-dataset
      if (Properties.Settings.Default.AutoSaveOnConnect && !utlDevice.IsSampling && utlDevice.NumberOfSamples > 0)
      {
        page = new UtlTabPage { Name = "ctl", ImageIndex = 1 };
        page.UserCloseRequest += OnUserCloseRequest;

        UtlDataset dataset = new UtlDataset(utlDevice, Properties.Settings.Default.DefaultDirectory, Properties.Settings.Default.DefaultFilename, Properties.Settings.Default.DefaultFiletype);
        page.ShowUtlDataset(dataset);
        tcMain.TabPages.Add(page);
      }

      // page may have been reassigned above, so the selected tab is the last page added.
      tcMain.SelectedTab = page;
    }

    /// <summary>
    /// Called when the currently selected UtlDevice request a load data into a new Dataset.
    /// </summary>
    public void OnLoadUtlDataset(object sender, UtlDeviceEventArgs e)
    {
      // An event without a device adds no page.
      if (e.UtlDevice == null)
        return;

      // Builds the dataset the same way as OnDeviceStatusChanged, from the default directory,
      // filename and file-type settings.
      UtlTabPage page = new UtlTabPage { Name = "ctl", ImageIndex = 1 };
      page.UserCloseRequest += OnUserCloseRequest;


      UtlDataset dataset = new UtlDataset(e.UtlDevice, Properties.Settings.Default.DefaultDirectory, Properties.Settings.Default.DefaultFilename, Properties.Settings.Default.DefaultFiletype);
      page.ShowUtlDataset(dataset);
      tcMain.TabPages.Add(page);
      tcMain.SelectedTab = page;
    }


    /// <summary>
    /// Called when the user has requested to close a UtlTabPage.
    /// </summary>
    private void OnUserCloseRequest(object sender, EventArgs e)
    {
      // A sender that is not a UtlTabPage is ignored.
      UtlTabPage page = sender as UtlTabPage;
      if (page != null)
      {
        RemoveTabPage(page);
      }
    }

    /// <summary>
    /// Remove a IUtlDevice from Tabcontrol.
    /// </summary>
    /// <param name="utlDevice">IUtlDevice object.</param>
    private void RemoveUtlDevice(IUtlDevice utlDevice)
    {
      UtlTabPage page = GetTabPageOfUtlDevice(utlDevice);
      if (page != null)
      {
        RemoveTabPage(page);
      }
    }

    /// <summary>
    /// Searches in Tabcontrol for a IUtlDevice object.
    /// </summary>
    /// <param name="utlDevice">IUtlDevice object.</param>
    private UtlTabPage GetTabPageOfUtlDevice(IUtlDevice utlDevice)
    {
      // With a null device no page matches.
      if (utlDevice == null)  return null;

      // Pages other than UtlTabPage, such as the summary page, are skipped.
      foreach (UtlTabPage page in System.Linq.Enumerable.OfType<UtlTabPage>(tcMain.TabPages))
      {
        // Uses Equals on the device. The first matching page is returned, or null if none matches.
        if (page.UtlDevice != null && page.UtlDevice.Equals(utlDevice))
          return page;
      }
      return null;
    }
    #endregion


    private void OnSave(object sender, EventArgs e)
    {
      TabPage page = tcMain.SelectedTab;

      // Save acts only when the selected page shows a UtlDataset. Otherwise the click does
      // nothing.
      if (page is UtlTabPage && ((UtlTabPage)page).UtlDataset != null)
      {
        // Saves to the default directory, filename and type from the settings, with no dialog;
        // OnSaveAs is the path that asks the control.
        var dataset = ((UtlTabPage)page).UtlDataset;
        dataset.Save(Properties.Settings.Default.DefaultDirectory, Properties.Settings.Default.DefaultFilename, Properties.Settings.Default.DefaultFiletype);
      }
    }

    private void OnSaveAs(object sender, EventArgs e)
    {
      TabPage page = tcMain.SelectedTab;

      // Save As and Properties act only when the page's first child control is a CtlUtlDataset;
      // any other page makes the click do nothing.
      if (page != null && page.Controls.Count > 0 && page.Controls[0] is CtlUtlDataset)
      {
        var ctlUtlDataset = (CtlUtlDataset)page.Controls[0];
        ctlUtlDataset.SaveDataSetAs();
      }
    }

    private void mnuProperties_Click(object sender, EventArgs e)
    {
      TabPage page = tcMain.SelectedTab;

      if (page != null && page.Controls.Count > 0 && page.Controls[0] is CtlUtlDataset)
      {
        var ctlUtlDataset = (CtlUtlDataset)page.Controls[0];
        ctlUtlDataset.Edit();
      }
    }

    private void mnuExit_Click(object sender, EventArgs e)
    {
      // Closing the form raises OnClosing, which closes all devices.
      Close();
    }

    private void OnCloseUtlDataset(object sender, EventArgs e)
    {
      TabPage page = tcMain.SelectedTab;

      // Removes whichever page is selected, including device and summary pages.
      if (page != null)
        RemoveTabPage(page);
    }

    /// <summary>
    /// Mono throws when the selected last page is removed while it holds the focus, so the focus
    /// goes to the tab control first; and it leaves the page selected next hidden.
    /// </summary>
    private void RemoveTabPage(TabPage page)
    {
      tcMain.Focus();
      tcMain.TabPages.Remove(page);
      // The null check covers removing the last page, when nothing stays selected.
      tcMain.SelectedTab?.Show();
    }

    private void OnLoadMeasurement(object sender, EventArgs e)
    {
      if (ofd.ShowDialog(this) != DialogResult.OK)
        return;

      enmFiletype type;
      // The extension is lower-cased, so "log.XML" gives ".xml" and Xml. Both .csv and .txt map to
      // Txt, and any other extension falls back to Utl.
      switch (Path.GetExtension(ofd.FileName).ToLower())
      {
        case ".utl": type = enmFiletype.Utl; 
          break;
        case ".xml": type = enmFiletype.Xml; 
          break;
        case ".csv":
        case ".txt": type = enmFiletype.Txt; 
          break;
        default: type = enmFiletype.Utl;
          break;
      }
        

      // Load; a file that is not a dataset is told in a message box, as at the command line.
      UtlDataset dataset;
      try
      {
        dataset = UtlDataset.Open(ofd.FileName, type);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, @"UTL-3 Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      // A null result adds no page.
      if (dataset == null)
        return;

      UtlTabPage page = new UtlTabPage { Name = "ctl", ImageIndex = 1, Text = string.Format("File: {0}/{1}", dataset.Project, dataset.Location) };
      page.UserCloseRequest += OnUserCloseRequest;
      page.ShowUtlDataset(dataset);
      tcMain.TabPages.Add(page);
      tcMain.SelectedTab = page;

    }

    private void OnSummary(object sender, EventArgs e)
    {
      // Every click adds another summary page; an existing one is not reused.
      var page = new DirectoryUtlDatasetTabPage();
      tcMain.TabPages.Add(page);
      tcMain.SelectedTab = page;
    }

    private void OnStartSampling(object sender, EventArgs e)
    {

      // Search for available UTL-3 devices with stopped sampling
      var availableUtlDevices = new List<IUtlDevice>();
      // Only loggers that are not sampling can be launched.
      foreach (var utlDevice in m_ListUtlDevice)
      {
        if (!utlDevice.IsSampling)
        {
          availableUtlDevices.Add(utlDevice);
        }
      }

      // The message depends on the count. With none connected it says so; with one, that logger is
      // named through its string form; with several, they are all busy.
      if (availableUtlDevices.Count == 0)
      {
        if (m_ListUtlDevice.Count == 0)
        {
          MessageBox.Show("No UTL-3 logger are currently connected", "UTL-3 Manager", MessageBoxButtons.OK,
                          MessageBoxIcon.Information);
        }
        else if (m_ListUtlDevice.Count == 1)
        {
          MessageBox.Show(
            string.Format("The UTL-3 logger {0} is measuring right now.\n\nYou must stop the measurement before launch.",
                          m_ListUtlDevice[0]), "UTL-3 Manager",
            MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        else
        {
          MessageBox.Show(
            string.Format(
              "All {0} UTL-3 loggers are measuring right now.\n\nYou must stop the measurement before launch.",
              m_ListUtlDevice.Count),
            "UTL-3 Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
      }
      else
      {
        // start measurement
        using (dlgStartSampling dlg = new dlgStartSampling())
        {
          // The dialog receives only the idle loggers, never the whole device list.
          dlg.ListUtlDevice = availableUtlDevices;
          dlg.ShowDialog(this);
        }
      }
    }

    private void OnScanUtlDevice(object sender, EventArgs e)
    {
      RescanUtlDevices();
    }

    private void mnuShowUSBTrace_Click(object sender, EventArgs e)
    {
      // One modeless trace dialog is reused until it is closed or disposed; then a new one is
      // built on the same device list.
      if (m_dlgShowTraceList == null || m_dlgShowTraceList.IsDisposed || m_dlgShowTraceList.Disposing)
        m_dlgShowTraceList = new dlgShowTraceList { ListUtlDevice = m_ListUtlDevice };

      m_dlgShowTraceList.Show(this);
    }

    private void OnEditOptions(object sender, EventArgs e)
    {
      using (var dlg = new DlgEditOptions())
      {
        // The options dialog gets the first connected logger as an example, or none when the list
        // is empty.
        if (m_ListUtlDevice.Count > 0)
          dlg.ExampleObject(m_ListUtlDevice[0]);
        // The handler is attached only while the modal dialog is open and detached as soon as
        // ShowDialog returns.
        dlg.TemperatureUnitChanged += OnTemperatureUnitChanged;
        dlg.ShowDialog(this);
        dlg.TemperatureUnitChanged -= OnTemperatureUnitChanged;
      }
    }

    private void OnTemperatureUnitChanged(object sender, EventArgs e)
    {
      // Every UtlTabPage is told about the new unit; other pages, such as the summary page, are
      // skipped.
      foreach (TabPage page in tcMain.TabPages)
      {
        var p = page as UtlTabPage;
        if (p != null)
        {
          p.TemperatureUnitChanged();
        }
      }
    }

    private void mnuExtras_Click(object sender, EventArgs e)
    {
    }

  }
}
