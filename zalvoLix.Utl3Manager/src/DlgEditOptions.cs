/*
 * Lets the user edit Settings.Default live in a PropertyGrid. OK saves the settings, and any other
 * close reloads them, which drops the edits. The temperature unit at opening is kept so OK can
 * tell whether it changed. A change is pushed into SampleList and announced through
 * TemperatureUnitChanged. The example label is re-resolved after every grid edit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using zalvoLix.Utl3Lib;
using zalvoLix.Utl3Manager.Properties;

namespace zalvoLix.Utl3Manager
{
    /// <summary>
    /// Edits the Manager's settings and shows where a read-out of the example logger is saved.
    /// </summary>
    public class DlgEditOptions : Form
    {
        public event EventHandler<EventArgs> TemperatureUnitChanged;

        private PropertyGrid pgSettings;
        private Label lblExample;
        private Button cmdOk;
        private Button cmdCancel;

        private object m_ExampleObject;
        /// <summary>
        /// A snapshot taken when the dialog opens, compared on OK to detect a unit change.
        /// </summary>
        private readonly enmTemperatureUnit m_TemperatureUnit;

        public DlgEditOptions()
        {
            InitializeComponent();
            m_TemperatureUnit = Settings.Default.TemperatureUnit;
            // The grid edits the shared Settings.Default itself, not a copy, which is why
            // OnFormClosed must Reload when the user cancels.
            pgSettings.SelectedObject = Settings.Default;
            ShowExample();
        }

        /// <summary>
        /// The object (a logger) the filename masks are resolved against.
        /// </summary>
        public void ExampleObject(object example)
        {
            m_ExampleObject = example;
            ShowExample();
        }

        private void ShowExample()
        {
            // Called from the constructor before ExampleObject, so the label first shows the
            // no-logger text.
            lblExample.Text = (m_ExampleObject == null)
                ? "Example: no UTL-3 logger connected"
                : "Example: " + UtlDataset.ResolvePath(m_ExampleObject, Settings.Default.DefaultDirectory, Settings.Default.DefaultFilename, Settings.Default.DefaultFiletype);
        }

        private void OnOk(object sender, EventArgs e)
        {
            Settings.Default.Save();
            if (Settings.Default.TemperatureUnit != m_TemperatureUnit)
            {
                // The static unit is set before the event, so handlers already format with the new
                // unit.
                SampleList.TemperatureUnit = Settings.Default.TemperatureUnit;
                if (TemperatureUnitChanged != null) TemperatureUnitChanged(this, EventArgs.Empty);
            }
            // Set before Close so that OnFormClosed sees OK and keeps the saved values.
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Closed without OK: the edits made in the grid are dropped.
            if (DialogResult != DialogResult.OK) Settings.Default.Reload();
            base.OnFormClosed(e);
        }

        private void InitializeComponent()
        {
            pgSettings = new PropertyGrid();
            lblExample = new Label();
            cmdOk = new Button();
            cmdCancel = new Button();
            SuspendLayout();

            pgSettings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pgSettings.Location = new Point(12, 12);
            pgSettings.Size = new Size(460, 300);
            pgSettings.ToolbarVisible = false;
            pgSettings.PropertyValueChanged += (s, e) => ShowExample();
            lblExample.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblExample.Location = new Point(12, 318);
            lblExample.Size = new Size(460, 32);
            cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdOk.Location = new Point(316, 356);
            cmdOk.Text = "OK";
            cmdOk.Click += OnOk;
            cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdCancel.Location = new Point(397, 356);
            cmdCancel.Text = "Cancel";
            cmdCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(pgSettings);
            Controls.Add(lblExample);
            Controls.Add(cmdOk);
            Controls.Add(cmdCancel);

            AcceptButton = cmdOk;
            CancelButton = cmdCancel;
            ClientSize = new Size(484, 391);
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "DlgEditOptions";
            Text = "UTL-3 Manager - Options";
            ResumeLayout(false);
        }
    }
}
