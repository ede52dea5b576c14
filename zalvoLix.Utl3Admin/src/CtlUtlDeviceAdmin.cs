/*
 * Shows one logger in firmware mode to an admin: a categorized property grid of its cached values,
 * a group of boxes prefilled from the device, and three buttons. Assigning UtlDevice fills the
 * grid and the boxes. Writing the admin parameters or clearing memory calls the device, reads it
 * back, redisplays it and raises UtlDeviceChanged, while starting the bootloader only tells the
 * device and leaves the rest to the next rescan. The layout is built in code, with AddBox and
 * AddButton placing controls on a fixed grid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using zalvoLix.Library.Controls;
using zalvoLix.Utl3Lib.UtlDevice;

namespace zalvoLix.Utl3Admin
{
    /// <summary>
    /// Admin tab of a logger in firmware mode: its values grouped by category, the admin
    /// parameters to write, clear and test of the memory, and the jump to the bootloader.
    /// </summary>
    public class CtlUtlDeviceAdmin : UserControl, ICtlUtlDevice
    {
        private PropertyGrid pgUtlDevice;
        private GroupBox gbAdminParameter;
        private IntegerBox ibSerialNumber;
        private IntegerBox ibOffsetQuartz;
        private FloatBox fbOffsetTemperature;
        private FloatBox fbSteinhartHartA;
        private FloatBox fbSteinhartHartB;
        private FloatBox fbSteinhartHartC;
        private Button cmdSetAdminParameters;
        private Button cmdClearAndTestMemory;
        private Button cmdStartBootloader;

        /// <summary>
        /// Null when no logger is shown.
        /// </summary>
        private IUtlDevice m_UtlDevice;

        /// <summary>
        /// Raised only after a parameter write or a memory clear, never when UtlDevice is assigned
        /// or the bootloader starts.
        /// </summary>
        public event EventHandler<EventArgs> UtlDeviceChanged;

        public CtlUtlDeviceAdmin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter redisplays at once, even when given the same device.
        /// </summary>
        public IUtlDevice UtlDevice
        {
            get
            {
                return m_UtlDevice;
            }
            set
            {
                m_UtlDevice = value;
                ShowUtlDevice();
            }
        }

        /// <summary>
        /// Shows the cached values of the device and prefills the admin parameters with them.
        /// </summary>
        private void ShowUtlDevice()
        {
            // The grid is set before the null check, so a null device clears it, while the boxes
            // keep their last values.
            pgUtlDevice.SelectedObject = m_UtlDevice;
            pgUtlDevice.Refresh();
            if (m_UtlDevice == null)
            {
                return;
            }

            float steinhartHartA, steinhartHartB, steinhartHartC;
            // All three coefficients come back through out parameters in one call.
            m_UtlDevice.GetSteinhartHartCoefficients(out steinhartHartA, out steinhartHartB, out steinhartHartC);
            ibSerialNumber.Value = m_UtlDevice.SerialNumber;
            fbSteinhartHartA.Value = steinhartHartA;
            fbSteinhartHartB.Value = steinhartHartB;
            fbSteinhartHartC.Value = steinhartHartC;
            ibOffsetQuartz.Value = m_UtlDevice.OffsetQuartz;
            fbOffsetTemperature.Value = m_UtlDevice.OffsetTemperature;
        }

        /// <summary>
        /// Reads the device again after a change and tells the form, which retitles the tab.
        /// </summary>
        private void OnUtlDeviceChanged()
        {
            // Reading the device before redisplaying means the boxes show what the logger holds,
            // not what was typed.
            m_UtlDevice.Refresh();
            ShowUtlDevice();
            // Raised after the redisplay, so listeners find the refreshed device.
            if (UtlDeviceChanged != null)
            {
                UtlDeviceChanged(this, EventArgs.Empty);
            }
        }

        private void cmdSetAdminParameters_Click(object sender, EventArgs e)
        {
            // The coefficients go first, then the serial, quartz and temperature offsets, unlike
            // the order of the boxes on screen.
            m_UtlDevice.SetAdminParameters(fbSteinhartHartA.Value, fbSteinhartHartB.Value, fbSteinhartHartC.Value,
                ibSerialNumber.Value, ibOffsetQuartz.Value, fbOffsetTemperature.Value);
            OnUtlDeviceChanged();
        }

        private void cmdClearAndTestMemory_Click(object sender, EventArgs e)
        {
            m_UtlDevice.ClearAndTestMemory();
            OnUtlDeviceChanged();
        }

        /// <summary>
        /// The logger leaves and comes back as a bootloader device; the next rescan swaps the tab.
        /// </summary>
        private void cmdStartBootloader_Click(object sender, EventArgs e)
        {
            m_UtlDevice.StartBootloader();
        }

        /// <summary>
        /// The box ranges limit input: serial 0 to 32767, quartz offset -128 to 127, temperature
        /// offset -1.28 to 1.27 with two decimals; the coefficients use the round-trip format "R"
        /// so no digits are lost.
        /// </summary>
        private void InitializeComponent()
        {
            pgUtlDevice = new PropertyGrid();
            gbAdminParameter = new GroupBox();
            ibSerialNumber = new IntegerBox { minValue = 0, maxValue = short.MaxValue };
            ibOffsetQuartz = new IntegerBox { minValue = sbyte.MinValue, maxValue = sbyte.MaxValue };
            fbOffsetTemperature = new FloatBox { minValue = -1.28f, maxValue = 1.27f, Format = "0.00" };
            fbSteinhartHartA = new FloatBox { Format = "R" };
            fbSteinhartHartB = new FloatBox { Format = "R" };
            fbSteinhartHartC = new FloatBox { Format = "R" };
            cmdSetAdminParameters = new Button();
            cmdClearAndTestMemory = new Button();
            cmdStartBootloader = new Button();
            gbAdminParameter.SuspendLayout();
            SuspendLayout();
            //
            // pgUtlDevice
            //
            pgUtlDevice.Dock = DockStyle.Fill;
            pgUtlDevice.Name = "pgUtlDevice";
            pgUtlDevice.PropertySort = PropertySort.Categorized;
            pgUtlDevice.ToolbarVisible = false;
            pgUtlDevice.HelpVisible = false;
            //
            // gbAdminParameter
            //
            AddBox(ibSerialNumber, "Serial number", 0, 0);
            AddBox(ibOffsetQuartz, "Quartz offset", 0, 1);
            AddBox(fbOffsetTemperature, "Temp. offset", 0, 2);
            AddBox(fbSteinhartHartA, "Steinhart-Hart A", 1, 0);
            AddBox(fbSteinhartHartB, "Steinhart-Hart B", 1, 1);
            AddBox(fbSteinhartHartC, "Steinhart-Hart C", 1, 2);
            AddButton(cmdSetAdminParameters, "Write admin parameters", 0, cmdSetAdminParameters_Click);
            AddButton(cmdClearAndTestMemory, "Clear and test memory", 1, cmdClearAndTestMemory_Click);
            AddButton(cmdStartBootloader, "Start bootloader", 2, cmdStartBootloader_Click);
            gbAdminParameter.Dock = DockStyle.Bottom;
            gbAdminParameter.Name = "gbAdminParameter";
            gbAdminParameter.Size = new Size(640, 106);
            gbAdminParameter.Text = "Admin. parameter";
            //
            // CtlUtlDeviceAdmin
            //
            Controls.Add(pgUtlDevice);
            Controls.Add(gbAdminParameter);
            Name = "CtlUtlDeviceAdmin";
            Size = new Size(640, 500);
            gbAdminParameter.ResumeLayout(false);
            gbAdminParameter.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Columns sit 215 px apart and rows 26 px apart; for example column 1, row 2 puts the
        /// label at (223, 75) and the box at (320, 72).
        /// </summary>
        private void AddBox(TextBox box, string text, int column, int row)
        {
            Label label = new Label { Text = text, AutoSize = true, Location = new Point(8 + column * 215, 23 + row * 26) };
            box.Location = new Point(105 + column * 215, 20 + row * 26);
            box.Size = new Size(100, 20);
            gbAdminParameter.Controls.Add(label);
            gbAdminParameter.Controls.Add(box);
        }

        private void AddButton(Button button, string text, int row, EventHandler click)
        {
            button.Text = text;
            // Buttons form a third column at x 440, stacked from y 18 in 26 px steps.
            button.Location = new Point(440, 18 + row * 26);
            button.Size = new Size(160, 23);
            button.UseVisualStyleBackColor = true;
            button.Click += click;
            gbAdminParameter.Controls.Add(button);
        }
    }
}
