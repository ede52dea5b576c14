namespace zalvoLix.Utl3Manager.UserControls {
    partial class DirectoryUtlDatasetTabPage {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cmdRefresh = new System.Windows.Forms.Button();
            this.dgvListUtlDataset = new System.Windows.Forms.DataGridView();
            this.filenameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.serialNumberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.projectDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.locationDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.isSamplingInterruptedDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.isBatteryExhaustedDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.isSamplingDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.isVirginDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.firmwareVersionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.programmedAtDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.samplingStartsAtDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.samplingEndsAtDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.samplingIntervalDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.startDelayDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.numberOfSamplesDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.minSampleDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.maxSampleDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bsUtlDataset = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.cmdBrowseDirectory = new System.Windows.Forms.Button();
            this.txtDirectoryUtlDataset = new System.Windows.Forms.TextBox();
            this.fbd = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.dgvListUtlDataset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsUtlDataset)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdRefresh
            // 
            this.cmdRefresh.Location = new System.Drawing.Point(5, 61);
            this.cmdRefresh.Name = "cmdRefresh";
            this.cmdRefresh.Size = new System.Drawing.Size(75, 23);
            this.cmdRefresh.TabIndex = 4;
            this.cmdRefresh.Text = "Refresh";
            this.cmdRefresh.UseVisualStyleBackColor = true;
            this.cmdRefresh.Click += new System.EventHandler(this.cmdRefresh_Click);
            // 
            // dgvListUtlDataset
            // 
            this.dgvListUtlDataset.AllowUserToAddRows = false;
            this.dgvListUtlDataset.AllowUserToDeleteRows = false;
            this.dgvListUtlDataset.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvListUtlDataset.AutoGenerateColumns = false;
            this.dgvListUtlDataset.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvListUtlDataset.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.filenameDataGridViewTextBoxColumn,
            this.serialNumberDataGridViewTextBoxColumn,
            this.projectDataGridViewTextBoxColumn,
            this.locationDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.isSamplingInterruptedDataGridViewCheckBoxColumn,
            this.isBatteryExhaustedDataGridViewCheckBoxColumn,
            this.isSamplingDataGridViewCheckBoxColumn,
            this.isVirginDataGridViewCheckBoxColumn,
            this.firmwareVersionDataGridViewTextBoxColumn,
            this.programmedAtDataGridViewTextBoxColumn,
            this.samplingStartsAtDataGridViewTextBoxColumn,
            this.samplingEndsAtDataGridViewTextBoxColumn,
            this.samplingIntervalDataGridViewTextBoxColumn,
            this.startDelayDataGridViewTextBoxColumn,
            this.numberOfSamplesDataGridViewTextBoxColumn,
            this.minSampleDataGridViewTextBoxColumn,
            this.maxSampleDataGridViewTextBoxColumn});
            this.dgvListUtlDataset.DataSource = this.bsUtlDataset;
            this.dgvListUtlDataset.Location = new System.Drawing.Point(5, 90);
            this.dgvListUtlDataset.Name = "dgvListUtlDataset";
            this.dgvListUtlDataset.ReadOnly = true;
            this.dgvListUtlDataset.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvListUtlDataset.Size = new System.Drawing.Size(776, 386);
            this.dgvListUtlDataset.TabIndex = 3;
            // 
            // filenameDataGridViewTextBoxColumn
            // 
            this.filenameDataGridViewTextBoxColumn.DataPropertyName = "Filename";
            this.filenameDataGridViewTextBoxColumn.HeaderText = "Filename";
            this.filenameDataGridViewTextBoxColumn.Name = "filenameDataGridViewTextBoxColumn";
            this.filenameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // serialNumberDataGridViewTextBoxColumn
            // 
            this.serialNumberDataGridViewTextBoxColumn.DataPropertyName = "SerialNumber";
            this.serialNumberDataGridViewTextBoxColumn.HeaderText = "Serialnumber";
            this.serialNumberDataGridViewTextBoxColumn.Name = "serialNumberDataGridViewTextBoxColumn";
            this.serialNumberDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // projectDataGridViewTextBoxColumn
            // 
            this.projectDataGridViewTextBoxColumn.DataPropertyName = "Project";
            this.projectDataGridViewTextBoxColumn.HeaderText = "Project";
            this.projectDataGridViewTextBoxColumn.Name = "projectDataGridViewTextBoxColumn";
            this.projectDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // locationDataGridViewTextBoxColumn
            // 
            this.locationDataGridViewTextBoxColumn.DataPropertyName = "Location";
            this.locationDataGridViewTextBoxColumn.HeaderText = "Location";
            this.locationDataGridViewTextBoxColumn.Name = "locationDataGridViewTextBoxColumn";
            this.locationDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "Name";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // isSamplingInterruptedDataGridViewCheckBoxColumn
            // 
            this.isSamplingInterruptedDataGridViewCheckBoxColumn.DataPropertyName = "IsSamplingInterrupted";
            this.isSamplingInterruptedDataGridViewCheckBoxColumn.HeaderText = "is sampling interrupted";
            this.isSamplingInterruptedDataGridViewCheckBoxColumn.Name = "isSamplingInterruptedDataGridViewCheckBoxColumn";
            this.isSamplingInterruptedDataGridViewCheckBoxColumn.ReadOnly = true;
            // 
            // isBatteryExhaustedDataGridViewCheckBoxColumn
            // 
            this.isBatteryExhaustedDataGridViewCheckBoxColumn.DataPropertyName = "IsFlatBattery";
            this.isBatteryExhaustedDataGridViewCheckBoxColumn.HeaderText = "is battery exhausted";
            this.isBatteryExhaustedDataGridViewCheckBoxColumn.Name = "isBatteryExhaustedDataGridViewCheckBoxColumn";
            this.isBatteryExhaustedDataGridViewCheckBoxColumn.ReadOnly = true;
            // 
            // isSamplingDataGridViewCheckBoxColumn
            // 
            this.isSamplingDataGridViewCheckBoxColumn.DataPropertyName = "IsSampling";
            this.isSamplingDataGridViewCheckBoxColumn.HeaderText = "is Sampling";
            this.isSamplingDataGridViewCheckBoxColumn.Name = "isSamplingDataGridViewCheckBoxColumn";
            this.isSamplingDataGridViewCheckBoxColumn.ReadOnly = true;
            // 
            // isVirginDataGridViewCheckBoxColumn
            // 
            this.isVirginDataGridViewCheckBoxColumn.DataPropertyName = "IsVirgin";
            this.isVirginDataGridViewCheckBoxColumn.HeaderText = "is Virgin";
            this.isVirginDataGridViewCheckBoxColumn.Name = "isVirginDataGridViewCheckBoxColumn";
            this.isVirginDataGridViewCheckBoxColumn.ReadOnly = true;
            // 
            // firmwareVersionDataGridViewTextBoxColumn
            // 
            this.firmwareVersionDataGridViewTextBoxColumn.DataPropertyName = "FirmwareVersion";
            this.firmwareVersionDataGridViewTextBoxColumn.HeaderText = "Firmware";
            this.firmwareVersionDataGridViewTextBoxColumn.Name = "firmwareVersionDataGridViewTextBoxColumn";
            this.firmwareVersionDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // programmedAtDataGridViewTextBoxColumn
            // 
            this.programmedAtDataGridViewTextBoxColumn.DataPropertyName = "ProgrammedAt";
            dataGridViewCellStyle1.Format = "dd.MM.yyyy HH:mm:ss";
            this.programmedAtDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
            this.programmedAtDataGridViewTextBoxColumn.HeaderText = "Programmed at";
            this.programmedAtDataGridViewTextBoxColumn.Name = "programmedAtDataGridViewTextBoxColumn";
            this.programmedAtDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // samplingStartsAtDataGridViewTextBoxColumn
            // 
            this.samplingStartsAtDataGridViewTextBoxColumn.DataPropertyName = "SamplingStartsAt";
            dataGridViewCellStyle2.Format = "dd.MM.yyyy HH:mm:ss";
            this.samplingStartsAtDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle2;
            this.samplingStartsAtDataGridViewTextBoxColumn.HeaderText = "Sampling starts at";
            this.samplingStartsAtDataGridViewTextBoxColumn.Name = "samplingStartsAtDataGridViewTextBoxColumn";
            this.samplingStartsAtDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // samplingEndsAtDataGridViewTextBoxColumn
            // 
            this.samplingEndsAtDataGridViewTextBoxColumn.DataPropertyName = "SamplingEndsAt";
            dataGridViewCellStyle3.Format = "dd.MM.yyyy HH:mm:ss";
            this.samplingEndsAtDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle3;
            this.samplingEndsAtDataGridViewTextBoxColumn.HeaderText = "Sampling ends at";
            this.samplingEndsAtDataGridViewTextBoxColumn.Name = "samplingEndsAtDataGridViewTextBoxColumn";
            this.samplingEndsAtDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // samplingIntervalDataGridViewTextBoxColumn
            // 
            this.samplingIntervalDataGridViewTextBoxColumn.DataPropertyName = "SamplingInterval";
            this.samplingIntervalDataGridViewTextBoxColumn.HeaderText = "Sampling interval";
            this.samplingIntervalDataGridViewTextBoxColumn.Name = "samplingIntervalDataGridViewTextBoxColumn";
            this.samplingIntervalDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // startDelayDataGridViewTextBoxColumn
            // 
            this.startDelayDataGridViewTextBoxColumn.DataPropertyName = "StartDelay";
            this.startDelayDataGridViewTextBoxColumn.HeaderText = "Start delay";
            this.startDelayDataGridViewTextBoxColumn.Name = "startDelayDataGridViewTextBoxColumn";
            this.startDelayDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // numberOfSamplesDataGridViewTextBoxColumn
            // 
            this.numberOfSamplesDataGridViewTextBoxColumn.DataPropertyName = "NumberOfSamples";
            this.numberOfSamplesDataGridViewTextBoxColumn.HeaderText = "Sample count";
            this.numberOfSamplesDataGridViewTextBoxColumn.Name = "numberOfSamplesDataGridViewTextBoxColumn";
            this.numberOfSamplesDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // minSampleDataGridViewTextBoxColumn
            // 
            this.minSampleDataGridViewTextBoxColumn.DataPropertyName = "MinSample";
            this.minSampleDataGridViewTextBoxColumn.HeaderText = "min. Sample";
            this.minSampleDataGridViewTextBoxColumn.Name = "minSampleDataGridViewTextBoxColumn";
            this.minSampleDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // maxSampleDataGridViewTextBoxColumn
            // 
            this.maxSampleDataGridViewTextBoxColumn.DataPropertyName = "MaxSample";
            this.maxSampleDataGridViewTextBoxColumn.HeaderText = "max. Sample";
            this.maxSampleDataGridViewTextBoxColumn.Name = "maxSampleDataGridViewTextBoxColumn";
            this.maxSampleDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // bsUtlDataset
            // 
            this.bsUtlDataset.DataSource = typeof(zalvoLix.Utl3Manager.UtlDataset);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(2, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(167, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Directory containing UTL datafiles";
            // 
            // cmdBrowseDirectory
            // 
            this.cmdBrowseDirectory.Location = new System.Drawing.Point(755, 35);
            this.cmdBrowseDirectory.Name = "cmdBrowseDirectory";
            this.cmdBrowseDirectory.Size = new System.Drawing.Size(26, 20);
            this.cmdBrowseDirectory.TabIndex = 1;
            this.cmdBrowseDirectory.Text = "...";
            this.cmdBrowseDirectory.UseVisualStyleBackColor = true;
            this.cmdBrowseDirectory.Click += new System.EventHandler(this.cmdBrowseDirectory_Click);
            // 
            // txtDirectoryUtlDataset
            // 
            this.txtDirectoryUtlDataset.Location = new System.Drawing.Point(5, 35);
            this.txtDirectoryUtlDataset.Name = "txtDirectoryUtlDataset";
            this.txtDirectoryUtlDataset.Size = new System.Drawing.Size(744, 20);
            this.txtDirectoryUtlDataset.TabIndex = 0;
            // 
            // DirectoryUtlDatasetTabPage
            // 
            this.Controls.Add(this.cmdRefresh);
            this.Controls.Add(this.dgvListUtlDataset);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmdBrowseDirectory);
            this.Controls.Add(this.txtDirectoryUtlDataset);
            this.ImageIndex = 1;
            this.Location = new System.Drawing.Point(4, 42);
            this.Name = "tabPage1";
            this.Padding = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.Size = new System.Drawing.Size(787, 520);
            this.Text = "Summary";
            this.UseVisualStyleBackColor = true;
            ((System.ComponentModel.ISupportInitialize)(this.dgvListUtlDataset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsUtlDataset)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button cmdBrowseDirectory;
        private System.Windows.Forms.TextBox txtDirectoryUtlDataset;
        private System.Windows.Forms.FolderBrowserDialog fbd;
        private System.Windows.Forms.Button cmdRefresh;
        private System.Windows.Forms.DataGridView dgvListUtlDataset;
        private System.Windows.Forms.DataGridViewTextBoxColumn filenameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn serialNumberDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn projectDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn locationDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isSamplingInterruptedDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isBatteryExhaustedDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isSamplingDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isVirginDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn firmwareVersionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn programmedAtDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn samplingStartsAtDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn samplingEndsAtDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn samplingIntervalDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn startDelayDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn numberOfSamplesDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn minSampleDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn maxSampleDataGridViewTextBoxColumn;
        private System.Windows.Forms.BindingSource bsUtlDataset;

        private SortableBindingList<UtlDataset> m_ListUtlDataset;
    }
}
