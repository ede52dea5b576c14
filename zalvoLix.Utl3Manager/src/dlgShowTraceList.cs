/*
 * Shows trace entries in a read-only grid and lets the user choose among three sources with radio
 * buttons: general entries from TraceHandler, the list of the assigned ListUtlDevice, or the list
 * of the device picked in the combo box. The caller assigns ListUtlDevice, which binds both
 * binding sources, and loading then selects the USB source. Each source switch or device selection
 * replaces m_ListTraceEntry and rebinds bsTraceEntryList to it, so the grid and Clear both act on
 * that one field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using zalvoLix.Library.Traceing;
using zalvoLix.Utl3Lib;
using zalvoLix.Utl3Lib.UtlDevice;


namespace zalvoLix.Utl3Manager
{
   public class dlgShowTraceList : Form
   {
      private IContainer components = null;
      private DataGridView dgvTraceEntryList;
      private DataGridViewTextBoxColumn timeStampDataGridViewTextBoxColumn;
      private DataGridViewTextBoxColumn messageSeverityDataGridViewTextBoxColumn;
      private DataGridViewTextBoxColumn sourceDataGridViewTextBoxColumn;
      private DataGridViewTextBoxColumn messageDataGridViewTextBoxColumn;
      private DataGridViewTextBoxColumn innerMessageDataGridViewTextBoxColumn;
      private DataGridViewTextBoxColumn exceptionDataGridViewTextBoxColumn;
      private DataGridViewTextBoxColumn fullMessageDataGridViewTextBoxColumn;
      private BindingSource bsTraceEntryList;
      private Button cmdClose;
      private Button cmdClear;
      private RadioButton rbShowUsbTraceEntries;
      private RadioButton rbShowUtlDeviceTraceEntries;
      private ComboBox cbUtlDevice;
      private BindingSource bsUtlDevice;
      private RadioButton rbShowGeneralTraceMessages;

      private ListUtlDevice m_ListUtlDevice;
      /// <summary>
      /// The list the grid shows now: the list returned by the device list or a device for the USB
      /// and device sources, a new BindingList over TraceHandler entries for general ones, or null
      /// when no device is selected.
      /// </summary>
      private BindingList<TraceEntry> m_ListTraceEntry;

      public dlgShowTraceList()
      {
         InitializeComponent();
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing  &&  components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// AutoGenerateColumns is off, so only these seven columns appear, bound by DataPropertyName
      /// to TraceEntry properties, and three of them are hidden. Binding bsTraceEntryList to
      /// typeof(TraceEntry) gives the grid its schema before a real list is assigned. Only the
      /// general and USB buttons hook OnSourcetypeChanged.
      /// </summary>
      private void InitializeComponent()
      {
         components = new Container();
         DataGridViewCellStyle timeStampCellStyle = new DataGridViewCellStyle();
         ComponentResourceManager resources = new ComponentResourceManager(typeof(dlgShowTraceList));
         dgvTraceEntryList = new DataGridView();
         timeStampDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
         messageSeverityDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
         sourceDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
         messageDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
         innerMessageDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
         exceptionDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
         fullMessageDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
         bsTraceEntryList = new BindingSource(components);
         cmdClose = new Button();
         cmdClear = new Button();
         rbShowUsbTraceEntries = new RadioButton();
         rbShowUtlDeviceTraceEntries = new RadioButton();
         cbUtlDevice = new ComboBox();
         bsUtlDevice = new BindingSource(components);
         rbShowGeneralTraceMessages = new RadioButton();
         ((ISupportInitialize)dgvTraceEntryList).BeginInit();
         ((ISupportInitialize)bsTraceEntryList).BeginInit();
         ((ISupportInitialize)bsUtlDevice).BeginInit();
         SuspendLayout();
         //
         // dgvTraceEntryList
         //
         dgvTraceEntryList.AllowUserToAddRows = false;
         dgvTraceEntryList.AllowUserToDeleteRows = false;
         dgvTraceEntryList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
         dgvTraceEntryList.AutoGenerateColumns = false;
         dgvTraceEntryList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
         dgvTraceEntryList.Columns.AddRange(new DataGridViewColumn[] {
            timeStampDataGridViewTextBoxColumn,
            messageSeverityDataGridViewTextBoxColumn,
            sourceDataGridViewTextBoxColumn,
            messageDataGridViewTextBoxColumn,
            innerMessageDataGridViewTextBoxColumn,
            exceptionDataGridViewTextBoxColumn,
            fullMessageDataGridViewTextBoxColumn});
         dgvTraceEntryList.DataSource = bsTraceEntryList;
         dgvTraceEntryList.Location = new Point(13, 41);
         dgvTraceEntryList.Name = "dgvTraceEntryList";
         dgvTraceEntryList.ReadOnly = true;
         dgvTraceEntryList.RowHeadersWidth = 21;
         dgvTraceEntryList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
         dgvTraceEntryList.Size = new Size(709, 336);
         dgvTraceEntryList.TabIndex = 0;
         //
         // timeStampDataGridViewTextBoxColumn
         //
         timeStampDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
         timeStampDataGridViewTextBoxColumn.DataPropertyName = "TimeStamp";
         timeStampCellStyle.Format = "dd.MM.yyyy HH:mm:ss.fff";
         timeStampDataGridViewTextBoxColumn.DefaultCellStyle = timeStampCellStyle;
         timeStampDataGridViewTextBoxColumn.HeaderText = "TimeStamp";
         timeStampDataGridViewTextBoxColumn.Name = "timeStampDataGridViewTextBoxColumn";
         timeStampDataGridViewTextBoxColumn.ReadOnly = true;
         timeStampDataGridViewTextBoxColumn.Width = 83;
         //
         // messageSeverityDataGridViewTextBoxColumn
         //
         messageSeverityDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
         messageSeverityDataGridViewTextBoxColumn.DataPropertyName = "MessageSeverity";
         messageSeverityDataGridViewTextBoxColumn.HeaderText = "Severity";
         messageSeverityDataGridViewTextBoxColumn.Name = "messageSeverityDataGridViewTextBoxColumn";
         messageSeverityDataGridViewTextBoxColumn.ReadOnly = true;
         messageSeverityDataGridViewTextBoxColumn.Width = 68;
         //
         // sourceDataGridViewTextBoxColumn
         //
         sourceDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
         sourceDataGridViewTextBoxColumn.DataPropertyName = "Source";
         sourceDataGridViewTextBoxColumn.HeaderText = "Source";
         sourceDataGridViewTextBoxColumn.Name = "sourceDataGridViewTextBoxColumn";
         sourceDataGridViewTextBoxColumn.ReadOnly = true;
         sourceDataGridViewTextBoxColumn.Width = 64;
         //
         // messageDataGridViewTextBoxColumn
         //
         messageDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
         messageDataGridViewTextBoxColumn.DataPropertyName = "Message";
         messageDataGridViewTextBoxColumn.HeaderText = "Message";
         messageDataGridViewTextBoxColumn.Name = "messageDataGridViewTextBoxColumn";
         messageDataGridViewTextBoxColumn.ReadOnly = true;
         //
         // innerMessageDataGridViewTextBoxColumn
         //
         innerMessageDataGridViewTextBoxColumn.DataPropertyName = "InnerMessage";
         innerMessageDataGridViewTextBoxColumn.HeaderText = "InnerMessage";
         innerMessageDataGridViewTextBoxColumn.Name = "innerMessageDataGridViewTextBoxColumn";
         innerMessageDataGridViewTextBoxColumn.ReadOnly = true;
         innerMessageDataGridViewTextBoxColumn.Visible = false;
         //
         // exceptionDataGridViewTextBoxColumn
         //
         exceptionDataGridViewTextBoxColumn.DataPropertyName = "Exception";
         exceptionDataGridViewTextBoxColumn.HeaderText = "Exception";
         exceptionDataGridViewTextBoxColumn.Name = "exceptionDataGridViewTextBoxColumn";
         exceptionDataGridViewTextBoxColumn.ReadOnly = true;
         exceptionDataGridViewTextBoxColumn.Visible = false;
         //
         // fullMessageDataGridViewTextBoxColumn
         //
         fullMessageDataGridViewTextBoxColumn.DataPropertyName = "FullMessage";
         fullMessageDataGridViewTextBoxColumn.HeaderText = "FullMessage";
         fullMessageDataGridViewTextBoxColumn.Name = "fullMessageDataGridViewTextBoxColumn";
         fullMessageDataGridViewTextBoxColumn.ReadOnly = true;
         fullMessageDataGridViewTextBoxColumn.Visible = false;
         //
         // bsTraceEntryList
         //
         bsTraceEntryList.DataSource = typeof(TraceEntry);
         //
         // cmdClose
         //
         cmdClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
         cmdClose.Location = new Point(647, 383);
         cmdClose.Name = "cmdClose";
         cmdClose.Size = new Size(75, 23);
         cmdClose.TabIndex = 1;
         cmdClose.Text = "Close";
         cmdClose.UseVisualStyleBackColor = true;
         cmdClose.Click += new EventHandler(cmdClose_Click);
         //
         // cmdClear
         //
         cmdClear.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
         cmdClear.Location = new Point(13, 383);
         cmdClear.Name = "cmdClear";
         cmdClear.Size = new Size(75, 23);
         cmdClear.TabIndex = 2;
         cmdClear.Text = "Clear list";
         cmdClear.UseVisualStyleBackColor = true;
         cmdClear.Click += new EventHandler(cmdClear_Click);
         //
         // rbShowUsbTraceEntries
         //
         rbShowUsbTraceEntries.AutoSize = true;
         rbShowUsbTraceEntries.Location = new Point(195, 12);
         rbShowUsbTraceEntries.Name = "rbShowUsbTraceEntries";
         rbShowUsbTraceEntries.Size = new Size(154, 17);
         rbShowUsbTraceEntries.TabIndex = 3;
         rbShowUsbTraceEntries.TabStop = true;
         rbShowUsbTraceEntries.Text = "Show USB trace messages";
         rbShowUsbTraceEntries.UseVisualStyleBackColor = true;
         rbShowUsbTraceEntries.CheckedChanged += new EventHandler(OnSourcetypeChanged);
         //
         // rbShowUtlDeviceTraceEntries
         //
         rbShowUtlDeviceTraceEntries.AutoSize = true;
         rbShowUtlDeviceTraceEntries.Location = new Point(370, 12);
         rbShowUtlDeviceTraceEntries.Name = "rbShowUtlDeviceTraceEntries";
         rbShowUtlDeviceTraceEntries.Size = new Size(185, 17);
         rbShowUtlDeviceTraceEntries.TabIndex = 4;
         rbShowUtlDeviceTraceEntries.TabStop = true;
         rbShowUtlDeviceTraceEntries.Text = "Show messages of UTL-3 device ";
         rbShowUtlDeviceTraceEntries.UseVisualStyleBackColor = true;
         //
         // cbUtlDevice
         //
         cbUtlDevice.DataSource = bsUtlDevice;
         cbUtlDevice.DisplayMember = "SerialNumber";
         cbUtlDevice.DropDownStyle = ComboBoxStyle.DropDownList;
         cbUtlDevice.FormattingEnabled = true;
         cbUtlDevice.Location = new Point(561, 11);
         cbUtlDevice.Name = "cbUtlDevice";
         cbUtlDevice.Size = new Size(121, 21);
         cbUtlDevice.TabIndex = 5;
         cbUtlDevice.SelectedIndexChanged += new EventHandler(OnSelectedUtlDeviceChanged);
         //
         // bsUtlDevice
         //
         bsUtlDevice.DataSource = typeof(IUtlDevice);
         //
         // rbShowGeneralTraceMessages
         //
         rbShowGeneralTraceMessages.AutoSize = true;
         rbShowGeneralTraceMessages.Location = new Point(13, 11);
         rbShowGeneralTraceMessages.Name = "rbShowGeneralTraceMessages";
         rbShowGeneralTraceMessages.Size = new Size(167, 17);
         rbShowGeneralTraceMessages.TabIndex = 6;
         rbShowGeneralTraceMessages.TabStop = true;
         rbShowGeneralTraceMessages.Text = "Show general trace messages";
         rbShowGeneralTraceMessages.UseVisualStyleBackColor = true;
         rbShowGeneralTraceMessages.CheckedChanged += new EventHandler(OnSourcetypeChanged);
         //
         // dlgShowTraceList
         //
         AutoScaleDimensions = new SizeF(6F, 13F);
         AutoScaleMode = AutoScaleMode.Font;
         ClientSize = new Size(734, 418);
         Controls.Add(rbShowGeneralTraceMessages);
         Controls.Add(cbUtlDevice);
         Controls.Add(rbShowUtlDeviceTraceEntries);
         Controls.Add(rbShowUsbTraceEntries);
         Controls.Add(cmdClear);
         Controls.Add(cmdClose);
         Controls.Add(dgvTraceEntryList);
         Icon = (Icon)resources.GetObject("$this.Icon");
         MaximizeBox = false;
         MinimizeBox = false;
         Name = "dlgShowTraceList";
         Text = "UTL-3 trace list";
         ((ISupportInitialize)dgvTraceEntryList).EndInit();
         ((ISupportInitialize)bsTraceEntryList).EndInit();
         ((ISupportInitialize)bsUtlDevice).EndInit();
         ResumeLayout(false);
         PerformLayout();
      }

      protected override void OnLoad(EventArgs e)
      {
         base.OnLoad(e);
         // This raises OnSourcetypeChanged, which reads m_ListUtlDevice without a null check, so
         // ListUtlDevice must be set before the dialog loads.
         rbShowUsbTraceEntries.Checked = true;
      }

      public ListUtlDevice ListUtlDevice
      {
         get
         {
            return m_ListUtlDevice;
         }
         set
         {
            m_ListUtlDevice = value;
            bsUtlDevice.DataSource = m_ListUtlDevice;
            // A null device list yields a null entry list here, which leaves the grid with no
            // rows.
            m_ListTraceEntry       = m_ListUtlDevice?.TraceEntryList;
            // This binds the USB list whatever source is checked; OnLoad then checks the USB
            // button, whose handler rebinds the same list.
            bsTraceEntryList.DataSource = m_ListTraceEntry;
         }
      }

      private void cmdClear_Click(object sender, EventArgs e)
      {
         // This empties the list currently shown; the general entries shown are a copy, so their
         // history is emptied as well.
         if (rbShowGeneralTraceMessages.Checked) TraceHandler.ClearTraceEntryList();
         m_ListTraceEntry?.Clear();
      }

      private void cmdClose_Click(object sender, EventArgs e)
      {
         Close();
      }

      /// <summary>
      /// The device radio button has no handler of its own; it is reached because the radio button
      /// being unchecked raises CheckedChanged when the user switches to it. Each switch therefore
      /// runs this twice.
      /// </summary>
      private void OnSourcetypeChanged(object sender, EventArgs e)
      {
         if (rbShowGeneralTraceMessages.Checked)
         {
            // Verbose is passed as the severity level, and the BindingList raises change
            // notifications so Clear empties the grid.
            m_ListTraceEntry = new BindingList<TraceEntry>(TraceHandler.GetTraceEntryList(enmTraceSeverity.Verbose));
            // The combo box is only used by the device source, so it is disabled here and in the
            // USB branch.
            cbUtlDevice.Enabled = false;
         }
         else if (rbShowUsbTraceEntries.Checked)
         {
            m_ListTraceEntry   = m_ListUtlDevice.TraceEntryList;
            cbUtlDevice.Enabled = false;
         }
         else
         {
            // This is null when the combo box is empty, and the grid then shows no rows.
            IUtlDevice utlDevice = cbUtlDevice.SelectedItem as IUtlDevice;
            m_ListTraceEntry     = utlDevice?.TraceEntryList;
            cbUtlDevice.Enabled   = true;
         }
         // All three branches end here, so this is the one place the grid is rebound.
         bsTraceEntryList.DataSource = m_ListTraceEntry;
      }

      private void OnSelectedUtlDeviceChanged(object sender, EventArgs e)
      {
         // The combo box stays bound while other sources are shown, so selection changes are
         // ignored unless the device source is active.
         if (rbShowUtlDeviceTraceEntries.Checked)
         {
            IUtlDevice utlDevice = cbUtlDevice.SelectedItem as IUtlDevice;
            m_ListTraceEntry     = utlDevice?.TraceEntryList;
            bsTraceEntryList.DataSource = m_ListTraceEntry;
         }
      }
   }
}
