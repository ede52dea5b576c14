namespace zalvoLix.Utl3Manager.UserControls {
  partial class CtlUtlController {
    /// <summary>
    /// Releases the used resources
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.cmdStopSampling = new System.Windows.Forms.Button();
      this.cmdStartSampling = new System.Windows.Forms.Button();
      this.cmdReadSamples = new System.Windows.Forms.Button();
      this.label3 = new System.Windows.Forms.Label();
      this.tlpProjectSettings = new System.Windows.Forms.TableLayoutPanel();
      this.lblHeader1 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.lblProject = new System.Windows.Forms.Label();
      this.lblLocation = new System.Windows.Forms.Label();
      this.lblName = new System.Windows.Forms.Label();
      this.timer = new System.Windows.Forms.Timer(this.components);
      this.tlpSamplingSettings = new System.Windows.Forms.TableLayoutPanel();
      this.lblHeader2 = new System.Windows.Forms.Label();
      this.label8 = new System.Windows.Forms.Label();
      this.lblSamplingStartsAt = new System.Windows.Forms.Label();
      this.label9 = new System.Windows.Forms.Label();
      this.lblSamplingEndsAt = new System.Windows.Forms.Label();
      this.label10 = new System.Windows.Forms.Label();
      this.lblSamplingInterval = new System.Windows.Forms.Label();
      this.tlpCurrentValues = new System.Windows.Forms.TableLayoutPanel();
      this.lblHeader3 = new System.Windows.Forms.Label();
      this.label18 = new System.Windows.Forms.Label();
      this.lblCurrentSample = new System.Windows.Forms.Label();
      this.label19 = new System.Windows.Forms.Label();
      this.lblNumberOfSamples = new System.Windows.Forms.Label();
      this.tlpSamplingStatus = new System.Windows.Forms.TableLayoutPanel();
      this.lblHeader4 = new System.Windows.Forms.Label();
      this.label25 = new System.Windows.Forms.Label();
      this.lblIsSampling = new System.Windows.Forms.Label();
      this.label26 = new System.Windows.Forms.Label();
      this.lblIsSamplingInterrupted = new System.Windows.Forms.Label();
      this.tlpAdminSettings = new System.Windows.Forms.TableLayoutPanel();
      this.lblHeader5 = new System.Windows.Forms.Label();
      this.label35 = new System.Windows.Forms.Label();
      this.lblSerialNumber = new System.Windows.Forms.Label();
      this.label36 = new System.Windows.Forms.Label();
      this.lblFirmwareVersion = new System.Windows.Forms.Label();
      this.label37 = new System.Windows.Forms.Label();
      this.lblProgrammedAt = new System.Windows.Forms.Label();
      this.flp = new System.Windows.Forms.FlowLayoutPanel();
      this.lblCaption = new System.Windows.Forms.Label();
      this.cmdClearMemory = new System.Windows.Forms.Button();
      this.cmdClose = new System.Windows.Forms.Button();
      this.cmdStartBootloader = new System.Windows.Forms.Button();
      this.tlpProjectSettings.SuspendLayout();
      this.tlpSamplingSettings.SuspendLayout();
      this.tlpCurrentValues.SuspendLayout();
      this.tlpSamplingStatus.SuspendLayout();
      this.tlpAdminSettings.SuspendLayout();
      this.flp.SuspendLayout();
      this.SuspendLayout();
      // 
      // dataGridViewTextBoxColumn1
      // 
      this.dataGridViewTextBoxColumn1.DataPropertyName = "Exception";
      this.dataGridViewTextBoxColumn1.HeaderText = "Exception";
      this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
      this.dataGridViewTextBoxColumn1.ReadOnly = true;
      this.dataGridViewTextBoxColumn1.Visible = false;
      // 
      // cmdStopSampling
      // 
      this.cmdStopSampling.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.cmdStopSampling.BackColor = System.Drawing.SystemColors.ControlLight;
      this.cmdStopSampling.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
      this.cmdStopSampling.FlatAppearance.BorderSize = 3;
      this.cmdStopSampling.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Red;
      this.cmdStopSampling.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Yellow;
      this.cmdStopSampling.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.cmdStopSampling.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cmdStopSampling.Location = new System.Drawing.Point(6, 525);
      this.cmdStopSampling.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
      this.cmdStopSampling.Name = "cmdStopSampling";
      this.cmdStopSampling.Size = new System.Drawing.Size(149, 61);
      this.cmdStopSampling.TabIndex = 4;
      this.cmdStopSampling.Text = "&Stop measurement";
      this.toolTip.SetToolTip(this.cmdStopSampling, "Terminates the current measurement");
      this.cmdStopSampling.UseVisualStyleBackColor = false;
      this.cmdStopSampling.Click += new System.EventHandler(this.OnStopSampling);
      // 
      // cmdStartSampling
      // 
      this.cmdStartSampling.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.cmdStartSampling.BackColor = System.Drawing.SystemColors.ControlLight;
      this.cmdStartSampling.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
      this.cmdStartSampling.FlatAppearance.BorderSize = 3;
      this.cmdStartSampling.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Red;
      this.cmdStartSampling.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Yellow;
      this.cmdStartSampling.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.cmdStartSampling.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cmdStartSampling.Location = new System.Drawing.Point(328, 525);
      this.cmdStartSampling.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
      this.cmdStartSampling.Name = "cmdStartSampling";
      this.cmdStartSampling.Size = new System.Drawing.Size(149, 61);
      this.cmdStartSampling.TabIndex = 6;
      this.cmdStartSampling.Text = "&Launch measurement";
      this.toolTip.SetToolTip(this.cmdStartSampling, "Starts a new measurement");
      this.cmdStartSampling.UseVisualStyleBackColor = false;
      this.cmdStartSampling.Click += new System.EventHandler(this.OnStartSampling);
      // 
      // cmdReadSamples
      // 
      this.cmdReadSamples.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.cmdReadSamples.BackColor = System.Drawing.SystemColors.ControlLight;
      this.cmdReadSamples.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
      this.cmdReadSamples.FlatAppearance.BorderSize = 3;
      this.cmdReadSamples.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Red;
      this.cmdReadSamples.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Yellow;
      this.cmdReadSamples.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.cmdReadSamples.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cmdReadSamples.Location = new System.Drawing.Point(167, 525);
      this.cmdReadSamples.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
      this.cmdReadSamples.Name = "cmdReadSamples";
      this.cmdReadSamples.Size = new System.Drawing.Size(149, 61);
      this.cmdReadSamples.TabIndex = 5;
      this.cmdReadSamples.Text = "&Readout measurement";
      this.toolTip.SetToolTip(this.cmdReadSamples, "Reads all data and displays it");
      this.cmdReadSamples.UseVisualStyleBackColor = false;
      this.cmdReadSamples.Click += new System.EventHandler(this.OnReadSamples);
      // 
      // label3
      // 
      this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(3, 77);
      this.label3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(58, 22);
      this.label3.TabIndex = 7;
      this.label3.Text = "&Name";
      this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tlpProjectSettings
      // 
      this.tlpProjectSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.tlpProjectSettings.ColumnCount = 2;
      this.tlpProjectSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
      this.tlpProjectSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpProjectSettings.Controls.Add(this.lblHeader1, 0, 0);
      this.tlpProjectSettings.Controls.Add(this.label1, 0, 1);
      this.tlpProjectSettings.Controls.Add(this.label2, 0, 2);
      this.tlpProjectSettings.Controls.Add(this.label3, 0, 3);
      this.tlpProjectSettings.Controls.Add(this.lblProject, 1, 1);
      this.tlpProjectSettings.Controls.Add(this.lblLocation, 1, 2);
      this.tlpProjectSettings.Controls.Add(this.lblName, 1, 3);
      this.tlpProjectSettings.Location = new System.Drawing.Point(283, 44);
      this.tlpProjectSettings.Name = "tlpProjectSettings";
      this.tlpProjectSettings.RowCount = 6;
      this.tlpProjectSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpProjectSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpProjectSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpProjectSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpProjectSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpProjectSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
      this.tlpProjectSettings.Size = new System.Drawing.Size(618, 123);
      this.tlpProjectSettings.TabIndex = 2;
      // 
      // lblHeader1
      // 
      this.lblHeader1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblHeader1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
      this.tlpProjectSettings.SetColumnSpan(this.lblHeader1, 2);
      this.lblHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblHeader1.ForeColor = System.Drawing.SystemColors.ControlLightLight;
      this.lblHeader1.Location = new System.Drawing.Point(3, 0);
      this.lblHeader1.Name = "lblHeader1";
      this.lblHeader1.Size = new System.Drawing.Size(612, 23);
      this.lblHeader1.TabIndex = 0;
      this.lblHeader1.Text = "Project settings";
      this.lblHeader1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // label1
      // 
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(3, 25);
      this.label1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(58, 22);
      this.label1.TabIndex = 1;
      this.label1.Text = "&Project";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label2
      // 
      this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(3, 51);
      this.label2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(58, 22);
      this.label2.TabIndex = 4;
      this.label2.Text = "L&ocation";
      this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblProject
      // 
      this.lblProject.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblProject.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblProject.Location = new System.Drawing.Point(67, 27);
      this.lblProject.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.lblProject.Name = "lblProject";
      this.lblProject.Size = new System.Drawing.Size(548, 18);
      this.lblProject.TabIndex = 9;
      this.lblProject.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblLocation
      // 
      this.lblLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblLocation.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblLocation.Location = new System.Drawing.Point(67, 53);
      this.lblLocation.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.lblLocation.Name = "lblLocation";
      this.lblLocation.Size = new System.Drawing.Size(548, 18);
      this.lblLocation.TabIndex = 9;
      this.lblLocation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblName
      // 
      this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblName.Location = new System.Drawing.Point(67, 79);
      this.lblName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.lblName.Name = "lblName";
      this.lblName.Size = new System.Drawing.Size(548, 18);
      this.lblName.TabIndex = 9;
      this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // timer
      // 
      this.timer.Enabled = true;
      this.timer.Interval = 2000;
      this.timer.Tick += new System.EventHandler(this.OnTimerRefresh);
      // 
      // tlpSamplingSettings
      // 
      this.tlpSamplingSettings.ColumnCount = 3;
      this.tlpSamplingSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
      this.tlpSamplingSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
      this.tlpSamplingSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
      this.tlpSamplingSettings.Controls.Add(this.lblHeader2, 0, 0);
      this.tlpSamplingSettings.Controls.Add(this.label8, 0, 1);
      this.tlpSamplingSettings.Controls.Add(this.lblSamplingStartsAt, 1, 1);
      this.tlpSamplingSettings.Controls.Add(this.label9, 0, 2);
      this.tlpSamplingSettings.Controls.Add(this.lblSamplingEndsAt, 1, 2);
      this.tlpSamplingSettings.Controls.Add(this.label10, 0, 3);
      this.tlpSamplingSettings.Controls.Add(this.lblSamplingInterval, 1, 3);
      this.tlpSamplingSettings.Location = new System.Drawing.Point(3, 3);
      this.tlpSamplingSettings.Name = "tlpSamplingSettings";
      this.tlpSamplingSettings.RowCount = 5;
      this.tlpSamplingSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpSamplingSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpSamplingSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpSamplingSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpSamplingSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpSamplingSettings.Size = new System.Drawing.Size(271, 123);
      this.tlpSamplingSettings.TabIndex = 0;
      // 
      // lblHeader2
      // 
      this.lblHeader2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblHeader2.BackColor = System.Drawing.SystemColors.ControlDarkDark;
      this.tlpSamplingSettings.SetColumnSpan(this.lblHeader2, 3);
      this.lblHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblHeader2.ForeColor = System.Drawing.SystemColors.ControlLightLight;
      this.lblHeader2.Location = new System.Drawing.Point(3, 15);
      this.lblHeader2.Margin = new System.Windows.Forms.Padding(3, 15, 3, 0);
      this.lblHeader2.Name = "lblHeader2";
      this.lblHeader2.Size = new System.Drawing.Size(265, 20);
      this.lblHeader2.TabIndex = 0;
      this.lblHeader2.Text = "Measurement settings";
      this.lblHeader2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // label8
      // 
      this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(3, 37);
      this.label8.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(134, 22);
      this.label8.TabIndex = 1;
      this.label8.Text = "First measurement at";
      this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblSamplingStartsAt
      // 
      this.lblSamplingStartsAt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblSamplingStartsAt.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblSamplingStartsAt.Location = new System.Drawing.Point(143, 39);
      this.lblSamplingStartsAt.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.lblSamplingStartsAt.Name = "lblSamplingStartsAt";
      this.lblSamplingStartsAt.Size = new System.Drawing.Size(114, 18);
      this.lblSamplingStartsAt.TabIndex = 2;
      this.lblSamplingStartsAt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label9
      // 
      this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(3, 63);
      this.label9.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(134, 22);
      this.label9.TabIndex = 3;
      this.label9.Text = "Last measurement at";
      this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblSamplingEndsAt
      // 
      this.lblSamplingEndsAt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblSamplingEndsAt.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblSamplingEndsAt.Location = new System.Drawing.Point(143, 65);
      this.lblSamplingEndsAt.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.lblSamplingEndsAt.Name = "lblSamplingEndsAt";
      this.lblSamplingEndsAt.Size = new System.Drawing.Size(114, 18);
      this.lblSamplingEndsAt.TabIndex = 4;
      this.lblSamplingEndsAt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label10
      // 
      this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.label10.AutoSize = true;
      this.label10.Location = new System.Drawing.Point(3, 89);
      this.label10.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(134, 22);
      this.label10.TabIndex = 5;
      this.label10.Text = "Measuring interval";
      this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblSamplingInterval
      // 
      this.lblSamplingInterval.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblSamplingInterval.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblSamplingInterval.Location = new System.Drawing.Point(143, 91);
      this.lblSamplingInterval.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.lblSamplingInterval.Name = "lblSamplingInterval";
      this.lblSamplingInterval.Size = new System.Drawing.Size(114, 18);
      this.lblSamplingInterval.TabIndex = 6;
      this.lblSamplingInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tlpCurrentValues
      // 
      this.tlpCurrentValues.ColumnCount = 3;
      this.tlpCurrentValues.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
      this.tlpCurrentValues.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
      this.tlpCurrentValues.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpCurrentValues.Controls.Add(this.lblHeader3, 0, 0);
      this.tlpCurrentValues.Controls.Add(this.label18, 0, 1);
      this.tlpCurrentValues.Controls.Add(this.lblCurrentSample, 1, 1);
      this.tlpCurrentValues.Controls.Add(this.label19, 0, 2);
      this.tlpCurrentValues.Controls.Add(this.lblNumberOfSamples, 1, 2);
      this.tlpCurrentValues.Location = new System.Drawing.Point(280, 3);
      this.tlpCurrentValues.Name = "tlpCurrentValues";
      this.tlpCurrentValues.RowCount = 4;
      this.tlpCurrentValues.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpCurrentValues.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpCurrentValues.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpCurrentValues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpCurrentValues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpCurrentValues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpCurrentValues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpCurrentValues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpCurrentValues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpCurrentValues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpCurrentValues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpCurrentValues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpCurrentValues.Size = new System.Drawing.Size(271, 123);
      this.tlpCurrentValues.TabIndex = 1;
      // 
      // lblHeader3
      // 
      this.lblHeader3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblHeader3.BackColor = System.Drawing.SystemColors.ControlDarkDark;
      this.tlpCurrentValues.SetColumnSpan(this.lblHeader3, 2);
      this.lblHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblHeader3.ForeColor = System.Drawing.SystemColors.ControlLightLight;
      this.lblHeader3.Location = new System.Drawing.Point(3, 15);
      this.lblHeader3.Margin = new System.Windows.Forms.Padding(3, 15, 3, 0);
      this.lblHeader3.Name = "lblHeader3";
      this.lblHeader3.Size = new System.Drawing.Size(254, 20);
      this.lblHeader3.TabIndex = 0;
      this.lblHeader3.Text = "Current values";
      this.lblHeader3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // label18
      // 
      this.label18.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.label18.AutoSize = true;
      this.label18.Location = new System.Drawing.Point(3, 37);
      this.label18.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.label18.Name = "label18";
      this.label18.Size = new System.Drawing.Size(134, 22);
      this.label18.TabIndex = 1;
      this.label18.Text = "Measurement";
      this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblCurrentSample
      // 
      this.lblCurrentSample.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblCurrentSample.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblCurrentSample.Location = new System.Drawing.Point(143, 39);
      this.lblCurrentSample.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.lblCurrentSample.Name = "lblCurrentSample";
      this.lblCurrentSample.Size = new System.Drawing.Size(114, 18);
      this.lblCurrentSample.TabIndex = 2;
      this.lblCurrentSample.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label19
      // 
      this.label19.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.label19.AutoSize = true;
      this.label19.Location = new System.Drawing.Point(3, 63);
      this.label19.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.label19.Name = "label19";
      this.label19.Size = new System.Drawing.Size(134, 22);
      this.label19.TabIndex = 3;
      this.label19.Text = "Number of measurements";
      this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblNumberOfSamples
      // 
      this.lblNumberOfSamples.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblNumberOfSamples.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblNumberOfSamples.Location = new System.Drawing.Point(143, 65);
      this.lblNumberOfSamples.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.lblNumberOfSamples.Name = "lblNumberOfSamples";
      this.lblNumberOfSamples.Size = new System.Drawing.Size(114, 18);
      this.lblNumberOfSamples.TabIndex = 4;
      this.lblNumberOfSamples.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tlpSamplingStatus
      // 
      this.tlpSamplingStatus.ColumnCount = 3;
      this.tlpSamplingStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
      this.tlpSamplingStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
      this.tlpSamplingStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpSamplingStatus.Controls.Add(this.lblHeader4, 0, 0);
      this.tlpSamplingStatus.Controls.Add(this.label25, 0, 1);
      this.tlpSamplingStatus.Controls.Add(this.lblIsSampling, 1, 1);
      this.tlpSamplingStatus.Controls.Add(this.label26, 0, 2);
      this.tlpSamplingStatus.Controls.Add(this.lblIsSamplingInterrupted, 1, 2);
      this.tlpSamplingStatus.Location = new System.Drawing.Point(6, 44);
      this.tlpSamplingStatus.Name = "tlpSamplingStatus";
      this.tlpSamplingStatus.RowCount = 5;
      this.tlpSamplingStatus.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpSamplingStatus.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpSamplingStatus.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpSamplingStatus.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpSamplingStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpSamplingStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpSamplingStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpSamplingStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpSamplingStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpSamplingStatus.Size = new System.Drawing.Size(271, 123);
      this.tlpSamplingStatus.TabIndex = 2;
      // 
      // lblHeader4
      // 
      this.lblHeader4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblHeader4.BackColor = System.Drawing.SystemColors.ControlDarkDark;
      this.tlpSamplingStatus.SetColumnSpan(this.lblHeader4, 2);
      this.lblHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblHeader4.ForeColor = System.Drawing.SystemColors.ControlLightLight;
      this.lblHeader4.Location = new System.Drawing.Point(3, 0);
      this.lblHeader4.Name = "lblHeader4";
      this.lblHeader4.Size = new System.Drawing.Size(254, 23);
      this.lblHeader4.TabIndex = 0;
      this.lblHeader4.Text = "Measurement status";
      this.lblHeader4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // label25
      // 
      this.label25.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.label25.AutoSize = true;
      this.label25.Location = new System.Drawing.Point(3, 25);
      this.label25.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.label25.Name = "label25";
      this.label25.Size = new System.Drawing.Size(134, 22);
      this.label25.TabIndex = 1;
      this.label25.Text = "Measuring state";
      this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblIsSampling
      // 
      this.lblIsSampling.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblIsSampling.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblIsSampling.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblIsSampling.Location = new System.Drawing.Point(143, 27);
      this.lblIsSampling.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.lblIsSampling.Name = "lblIsSampling";
      this.lblIsSampling.Size = new System.Drawing.Size(114, 18);
      this.lblIsSampling.TabIndex = 2;
      this.lblIsSampling.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label26
      // 
      this.label26.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.label26.AutoSize = true;
      this.label26.Location = new System.Drawing.Point(3, 51);
      this.label26.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.label26.Name = "label26";
      this.label26.Size = new System.Drawing.Size(134, 22);
      this.label26.TabIndex = 3;
      this.label26.Text = "Measurement interrupted";
      this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblIsSamplingInterrupted
      // 
      this.lblIsSamplingInterrupted.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblIsSamplingInterrupted.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblIsSamplingInterrupted.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblIsSamplingInterrupted.Location = new System.Drawing.Point(143, 53);
      this.lblIsSamplingInterrupted.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.lblIsSamplingInterrupted.Name = "lblIsSamplingInterrupted";
      this.lblIsSamplingInterrupted.Size = new System.Drawing.Size(114, 18);
      this.lblIsSamplingInterrupted.TabIndex = 4;
      this.lblIsSamplingInterrupted.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tlpAdminSettings
      // 
      this.tlpAdminSettings.ColumnCount = 3;
      this.tlpAdminSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
      this.tlpAdminSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
      this.tlpAdminSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpAdminSettings.Controls.Add(this.lblHeader5, 0, 0);
      this.tlpAdminSettings.Controls.Add(this.label35, 0, 1);
      this.tlpAdminSettings.Controls.Add(this.lblSerialNumber, 1, 1);
      this.tlpAdminSettings.Controls.Add(this.label36, 0, 2);
      this.tlpAdminSettings.Controls.Add(this.lblFirmwareVersion, 1, 2);
      this.tlpAdminSettings.Controls.Add(this.label37, 0, 3);
      this.tlpAdminSettings.Controls.Add(this.lblProgrammedAt, 1, 3);
      this.tlpAdminSettings.Location = new System.Drawing.Point(557, 3);
      this.tlpAdminSettings.Name = "tlpAdminSettings";
      this.tlpAdminSettings.RowCount = 5;
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpAdminSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpAdminSettings.Size = new System.Drawing.Size(271, 123);
      this.tlpAdminSettings.TabIndex = 3;
      // 
      // lblHeader5
      // 
      this.lblHeader5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblHeader5.BackColor = System.Drawing.SystemColors.ControlDarkDark;
      this.tlpAdminSettings.SetColumnSpan(this.lblHeader5, 2);
      this.lblHeader5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblHeader5.ForeColor = System.Drawing.SystemColors.ControlLightLight;
      this.lblHeader5.Location = new System.Drawing.Point(3, 15);
      this.lblHeader5.Margin = new System.Windows.Forms.Padding(3, 15, 3, 0);
      this.lblHeader5.Name = "lblHeader5";
      this.lblHeader5.Size = new System.Drawing.Size(254, 20);
      this.lblHeader5.TabIndex = 0;
      this.lblHeader5.Text = "Administrative settings";
      this.lblHeader5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // label35
      // 
      this.label35.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.label35.AutoSize = true;
      this.label35.Location = new System.Drawing.Point(3, 37);
      this.label35.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.label35.Name = "label35";
      this.label35.Size = new System.Drawing.Size(134, 22);
      this.label35.TabIndex = 1;
      this.label35.Text = "Serial number";
      this.label35.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblSerialNumber
      // 
      this.lblSerialNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblSerialNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblSerialNumber.Location = new System.Drawing.Point(143, 39);
      this.lblSerialNumber.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.lblSerialNumber.Name = "lblSerialNumber";
      this.lblSerialNumber.Size = new System.Drawing.Size(114, 18);
      this.lblSerialNumber.TabIndex = 2;
      this.lblSerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label36
      // 
      this.label36.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.label36.AutoSize = true;
      this.label36.Location = new System.Drawing.Point(3, 63);
      this.label36.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.label36.Name = "label36";
      this.label36.Size = new System.Drawing.Size(134, 22);
      this.label36.TabIndex = 3;
      this.label36.Text = "Firmware release";
      this.label36.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblFirmwareVersion
      // 
      this.lblFirmwareVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblFirmwareVersion.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblFirmwareVersion.Location = new System.Drawing.Point(143, 65);
      this.lblFirmwareVersion.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.lblFirmwareVersion.Name = "lblFirmwareVersion";
      this.lblFirmwareVersion.Size = new System.Drawing.Size(114, 18);
      this.lblFirmwareVersion.TabIndex = 4;
      this.lblFirmwareVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label37
      // 
      this.label37.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.label37.AutoSize = true;
      this.label37.Location = new System.Drawing.Point(3, 89);
      this.label37.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.label37.Name = "label37";
      this.label37.Size = new System.Drawing.Size(134, 22);
      this.label37.TabIndex = 5;
      this.label37.Text = "UTL programmed at";
      this.label37.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblProgrammedAt
      // 
      this.lblProgrammedAt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblProgrammedAt.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblProgrammedAt.Location = new System.Drawing.Point(143, 91);
      this.lblProgrammedAt.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.lblProgrammedAt.Name = "lblProgrammedAt";
      this.lblProgrammedAt.Size = new System.Drawing.Size(114, 18);
      this.lblProgrammedAt.TabIndex = 6;
      this.lblProgrammedAt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // flp
      // 
      this.flp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.flp.Controls.Add(this.tlpSamplingSettings);
      this.flp.Controls.Add(this.tlpCurrentValues);
      this.flp.Controls.Add(this.tlpAdminSettings);
      this.flp.Location = new System.Drawing.Point(3, 173);
      this.flp.Name = "flp";
      this.flp.Size = new System.Drawing.Size(899, 346);
      this.flp.TabIndex = 3;
      // 
      // lblCaption
      // 
      this.lblCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblCaption.BackColor = System.Drawing.SystemColors.ControlDark;
      this.lblCaption.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblCaption.Location = new System.Drawing.Point(3, 4);
      this.lblCaption.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.lblCaption.Name = "lblCaption";
      this.lblCaption.Padding = new System.Windows.Forms.Padding(0, 0, 34, 0);
      this.lblCaption.Size = new System.Drawing.Size(898, 33);
      this.lblCaption.TabIndex = 0;
      this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // cmdClearMemory
      // 
      this.cmdClearMemory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.cmdClearMemory.BackColor = System.Drawing.SystemColors.ControlLight;
      this.cmdClearMemory.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
      this.cmdClearMemory.FlatAppearance.BorderSize = 3;
      this.cmdClearMemory.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Red;
      this.cmdClearMemory.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Yellow;
      this.cmdClearMemory.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.cmdClearMemory.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cmdClearMemory.Location = new System.Drawing.Point(489, 525);
      this.cmdClearMemory.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
      this.cmdClearMemory.Name = "cmdClearMemory";
      this.cmdClearMemory.Size = new System.Drawing.Size(149, 61);
      this.cmdClearMemory.TabIndex = 7;
      this.cmdClearMemory.Text = "&Clear all data";
      this.cmdClearMemory.UseVisualStyleBackColor = false;
      this.cmdClearMemory.Click += new System.EventHandler(this.OnClearMemory);
      // 
      // cmdClose
      // 
      this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdClose.BackColor = System.Drawing.SystemColors.ControlDark;
      this.cmdClose.BackgroundImage = global::zalvoLix.Utl3Manager.Properties.Resources.delete;
      this.cmdClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.cmdClose.FlatAppearance.BorderSize = 0;
      this.cmdClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.cmdClose.Location = new System.Drawing.Point(873, 8);
      this.cmdClose.Margin = new System.Windows.Forms.Padding(8);
      this.cmdClose.Name = "cmdClose";
      this.cmdClose.Size = new System.Drawing.Size(24, 24);
      this.cmdClose.TabIndex = 1;
      this.cmdClose.UseVisualStyleBackColor = false;
      this.cmdClose.Click += new System.EventHandler(this.OnUserCloseRequest);
      // 
      // cmdStartBootloader
      // 
      this.cmdStartBootloader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdStartBootloader.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cmdStartBootloader.Location = new System.Drawing.Point(748, 525);
      this.cmdStartBootloader.Name = "cmdStartBootloader";
      this.cmdStartBootloader.Size = new System.Drawing.Size(153, 61);
      this.cmdStartBootloader.TabIndex = 8;
      this.cmdStartBootloader.Text = "Start Bootloader...";
      this.cmdStartBootloader.UseVisualStyleBackColor = true;
      this.cmdStartBootloader.Click += new System.EventHandler(this.OnCmdStartBootloader);
      // 
      // CtlUtlController
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.cmdStartBootloader);
      this.Controls.Add(this.cmdClose);
      this.Controls.Add(this.lblCaption);
      this.Controls.Add(this.cmdClearMemory);
      this.Controls.Add(this.tlpProjectSettings);
      this.Controls.Add(this.cmdStartSampling);
      this.Controls.Add(this.tlpSamplingStatus);
      this.Controls.Add(this.cmdReadSamples);
      this.Controls.Add(this.cmdStopSampling);
      this.Controls.Add(this.flp);
      this.Name = "CtlUtlController";
      this.Size = new System.Drawing.Size(905, 589);
      this.tlpProjectSettings.ResumeLayout(false);
      this.tlpProjectSettings.PerformLayout();
      this.tlpSamplingSettings.ResumeLayout(false);
      this.tlpSamplingSettings.PerformLayout();
      this.tlpCurrentValues.ResumeLayout(false);
      this.tlpCurrentValues.PerformLayout();
      this.tlpSamplingStatus.ResumeLayout(false);
      this.tlpSamplingStatus.PerformLayout();
      this.tlpAdminSettings.ResumeLayout(false);
      this.tlpAdminSettings.PerformLayout();
      this.flp.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TableLayoutPanel tlpProjectSettings;
    private System.Windows.Forms.Label lblHeader1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Timer timer;
    private System.Windows.Forms.TableLayoutPanel tlpSamplingSettings;
    private System.Windows.Forms.Label lblHeader2;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Label lblSamplingStartsAt;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label lblSamplingEndsAt;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label lblSamplingInterval;
    private System.Windows.Forms.TableLayoutPanel tlpCurrentValues;
    private System.Windows.Forms.Label lblHeader3;
    private System.Windows.Forms.Label label18;
    private System.Windows.Forms.Label lblCurrentSample;
    private System.Windows.Forms.Label label19;
    private System.Windows.Forms.Label lblNumberOfSamples;
    private System.Windows.Forms.TableLayoutPanel tlpSamplingStatus;
    private System.Windows.Forms.Label lblHeader4;
    private System.Windows.Forms.Label label25;
    private System.Windows.Forms.Label lblIsSampling;
    private System.Windows.Forms.Label label26;
    private System.Windows.Forms.Label lblIsSamplingInterrupted;
    private System.Windows.Forms.TableLayoutPanel tlpAdminSettings;
    private System.Windows.Forms.Label lblHeader5;
    private System.Windows.Forms.Label label35;
    private System.Windows.Forms.Label lblSerialNumber;
    private System.Windows.Forms.Label label36;
    private System.Windows.Forms.Label lblFirmwareVersion;
    private System.Windows.Forms.Label label37;
    private System.Windows.Forms.Label lblProgrammedAt;
    private System.Windows.Forms.FlowLayoutPanel flp;
    private System.Windows.Forms.Button cmdStopSampling;
    private System.Windows.Forms.Label lblCaption;
    private System.Windows.Forms.Button cmdStartSampling;
    private System.Windows.Forms.Button cmdClearMemory;
    private System.Windows.Forms.Button cmdReadSamples;
    private System.Windows.Forms.Button cmdClose;
    private System.Windows.Forms.Label lblProject;
    private System.Windows.Forms.Label lblLocation;
    private System.Windows.Forms.Label lblName;
    private System.Windows.Forms.Button cmdStartBootloader;
  }
}
