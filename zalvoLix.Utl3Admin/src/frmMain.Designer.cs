namespace zalvoLix.Utl3Admin
{
    partial class frmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TabControl tcUtl;
        private System.Windows.Forms.ToolStripContainer tsContainer;
        private System.Windows.Forms.StatusStrip sts;
        private System.Windows.Forms.MenuStrip mnu;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripMenuItem mnuEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuExtra;
        private System.Windows.Forms.ToolStripMenuItem mnuRescan;
        private System.Windows.Forms.ToolStripMenuItem mnuShowUSBTrace;
        private System.Windows.Forms.ToolStripMenuItem mnuAutoscanEnabled;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tcUtl = new System.Windows.Forms.TabControl();
            this.tsContainer = new System.Windows.Forms.ToolStripContainer();
            this.sts = new System.Windows.Forms.StatusStrip();
            this.mnu = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExtra = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRescan = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAutoscanEnabled = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuShowUSBTrace = new System.Windows.Forms.ToolStripMenuItem();
            this.tsContainer.BottomToolStripPanel.SuspendLayout();
            this.tsContainer.ContentPanel.SuspendLayout();
            this.tsContainer.TopToolStripPanel.SuspendLayout();
            this.tsContainer.SuspendLayout();
            this.mnu.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcUtl
            // 
            this.tcUtl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tcUtl.Location = new System.Drawing.Point(3, 3);
            this.tcUtl.Name = "tcUtl";
            this.tcUtl.SelectedIndex = 0;
            this.tcUtl.Size = new System.Drawing.Size(648, 588);
            this.tcUtl.TabIndex = 10;
            // 
            // tsContainer
            // 
            // 
            // tsContainer.BottomToolStripPanel
            // 
            this.tsContainer.BottomToolStripPanel.Controls.Add(this.sts);
            // 
            // tsContainer.ContentPanel
            // 
            this.tsContainer.ContentPanel.Controls.Add(this.tcUtl);
            this.tsContainer.ContentPanel.Size = new System.Drawing.Size(654, 594);
            this.tsContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tsContainer.LeftToolStripPanelVisible = false;
            this.tsContainer.Location = new System.Drawing.Point(0, 0);
            this.tsContainer.Name = "tsContainer";
            this.tsContainer.RightToolStripPanelVisible = false;
            this.tsContainer.Size = new System.Drawing.Size(654, 640);
            this.tsContainer.TabIndex = 11;
            this.tsContainer.Text = "toolStripContainer1";
            // 
            // tsContainer.TopToolStripPanel
            // 
            this.tsContainer.TopToolStripPanel.Controls.Add(this.mnu);
            // 
            // sts
            // 
            this.sts.Dock = System.Windows.Forms.DockStyle.None;
            this.sts.Location = new System.Drawing.Point(0, 0);
            this.sts.Name = "sts";
            this.sts.Size = new System.Drawing.Size(654, 22);
            this.sts.TabIndex = 0;
            // 
            // mnu
            // 
            this.mnu.Dock = System.Windows.Forms.DockStyle.None;
            this.mnu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuEdit,
            this.mnuExtra});
            this.mnu.Location = new System.Drawing.Point(0, 0);
            this.mnu.Name = "mnu";
            this.mnu.Size = new System.Drawing.Size(654, 24);
            this.mnu.TabIndex = 0;
            this.mnu.Text = "menuStrip1";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(37, 20);
            this.mnuFile.Text = "File";
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Size = new System.Drawing.Size(92, 22);
            this.mnuExit.Text = "Exit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Size = new System.Drawing.Size(39, 20);
            this.mnuEdit.Text = "Edit";
            // 
            // mnuExtra
            // 
            this.mnuExtra.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRescan,
            this.mnuAutoscanEnabled,
            this.mnuShowUSBTrace});
            this.mnuExtra.Name = "mnuExtra";
            this.mnuExtra.Size = new System.Drawing.Size(49, 20);
            this.mnuExtra.Text = "Extras";
            // 
            // mnuRescan
            // 
            this.mnuRescan.Name = "mnuRescan";
            this.mnuRescan.Size = new System.Drawing.Size(194, 22);
            this.mnuRescan.Text = "Rescan all UTL-3";
            this.mnuRescan.Click += new System.EventHandler(this.mnuRescan_Click);
            // 
            // mnuAutoscanEnabled
            // 
            this.mnuAutoscanEnabled.Name = "mnuAutoscanEnabled";
            this.mnuAutoscanEnabled.Size = new System.Drawing.Size(194, 22);
            this.mnuAutoscanEnabled.Text = "Autoscan USB enabled";
            this.mnuAutoscanEnabled.Click += new System.EventHandler(this.mnuAutoscanEnabled_Click);
            // 
            // mnuShowUSBTrace
            // 
            this.mnuShowUSBTrace.Name = "mnuShowUSBTrace";
            this.mnuShowUSBTrace.Size = new System.Drawing.Size(194, 22);
            this.mnuShowUSBTrace.Text = "Show USB trace entries";
            this.mnuShowUSBTrace.Click += new System.EventHandler(this.mnuShowUSBTrace_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(654, 640);
            this.Controls.Add(this.tsContainer);
            this.MainMenuStrip = this.mnu;
            this.Name = "frmMain";
            this.Text = "UTL-3 Administration";
            this.tsContainer.BottomToolStripPanel.ResumeLayout(false);
            this.tsContainer.BottomToolStripPanel.PerformLayout();
            this.tsContainer.ContentPanel.ResumeLayout(false);
            this.tsContainer.TopToolStripPanel.ResumeLayout(false);
            this.tsContainer.TopToolStripPanel.PerformLayout();
            this.tsContainer.ResumeLayout(false);
            this.tsContainer.PerformLayout();
            this.mnu.ResumeLayout(false);
            this.mnu.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
