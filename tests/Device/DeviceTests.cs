/*
 * Tests each job of the device classes against one simulated logger per test. A plug helper adds
 * the logger, rescans a list owned by the test instance and picks the device by serial number. The
 * tests then call IUtlDevice methods directly and check read-back values and raised events. Where
 * the logger restarts, they also check that it reappears on a rescan. The temperature unit is
 * static on SampleList, so the test that changes it restores it in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xunit;
using zalvoLix.Utl3Lib;
using zalvoLix.Utl3Lib.UtlDevice;

namespace zalvoLix.Tests.Device
{
    /// <summary>
    /// The jobs of the device classes, against the simulated loggers (one new logger each).
    /// </summary>
    public class DeviceTests
    {
        private readonly ListUtlDevice m_List = new ListUtlDevice();

        /// <summary>
        /// Picking by serial number keeps the helper independent of how many devices the rescan
        /// finds.
        /// </summary>
        private IUtlDevice Plug(string logger)
        {
            int id = SimulatedLoggers.Plug(logger)[0];
            m_List.UtlRescan();
            return m_List.Single(d => d.SerialNumber == id);
        }

        /// <summary>
        /// Reading .Value first means a missing sample throws and fails the test instead of
        /// slipping through the range check.
        /// </summary>
        private static void InRange(double low, double high, float? value)
        {
            Assert.InRange(value.Value, low, high);
        }

        [Fact]
        public void OpenReadsParametersTextsAndCurrentSample()
        {
            IUtlDevice utl = Plug("2.00 500");
            Assert.True(utl.Refresh());
            // The simulated logger's defaults: project Demo, location 'Room ' plus the serial
            // number, name sim, 32 characters for the project, a one-minute interval, not
            // sampling, full-speed USB.
            Assert.Equal(new object[] { "Demo", "Room " + utl.SerialNumber, "sim", 500, 32, TimeSpan.FromMinutes(1), false, true, enmUsbDeviceSpeed.Full },
                new object[] { utl.Project, utl.Location, utl.Name, utl.NumberOfSamples, utl.MaxSizeProject, utl.SamplingInterval, utl.IsSampling, utl.IsOnline, utl.DeviceSpeed });
            // Raw sample values are in kelvin, as the Kelvin case below shows by equating them
            // with Value; here they must lie between 288 and 299 K.
            InRange(288, 299, utl.RefreshCurrentSample());
            enmTemperatureUnit unit = SampleList.TemperatureUnit;
            try
            {
                Sample sample = utl.CurrentSample;
                // Value converts the same raw SampleValue by the static unit: kelvin less 273.15
                // for Celsius, and kelvin times 1.8 less 459.67 for Fahrenheit.
                SampleList.TemperatureUnit = enmTemperatureUnit.Celsius;
                InRange(14.5, 25.5, sample.Value);
                Assert.Equal(sample.SampleValue.Value - 273.15, sample.Value.Value, 0.001);
                SampleList.TemperatureUnit = enmTemperatureUnit.Fahrenheit;
                Assert.Equal(sample.SampleValue.Value * 1.8 - 459.67, sample.Value.Value, 0.001);
                SampleList.TemperatureUnit = enmTemperatureUnit.Kelvin;
                Assert.Equal(sample.SampleValue, sample.Value);
            }
            finally
            {
                SampleList.TemperatureUnit = unit;
            }
        }

        [Fact]
        public void ReadSamplesInBlocksAndInBackground()
        {
            IUtlDevice utl = Plug("2.00 70");
            List<int> blocks = new List<int>();
            // 70 samples come in 3 blocks. The event fires once with 0 before the first block and
            // once after each block, giving 0, 1, 2, 3.
            utl.DeviceBlockTransfered += (s, e) => { Assert.Equal(3, e.BlocksTotal); blocks.Add(e.BlocksTransfered); };
            SampleList list = utl.ReadSamples(TimeSpan.Zero);
            Assert.Equal(new[] { 0, 1, 2, 3 }, blocks);
            Assert.Equal(70, list.Count);
            // With the one-minute interval, sample 69 is timed 69 minutes after the start.
            Assert.Equal(utl.SamplingStartsAt.AddMinutes(69), list[69].Time);
            Assert.All(list, s => InRange(288, 299, s.SampleValue));

            SampleList background = null;
            // The background read reports later through DeviceSampleListTransfered, so the test
            // waits up to 10 s on this event before comparing.
            ManualResetEvent done = new ManualResetEvent(false);
            utl.DeviceSampleListTransfered += (s, e) => { background = e.SampleList; done.Set(); };
            utl.BeginReadSamples(TimeSpan.FromMilliseconds(1));
            Assert.True(done.WaitOne(10000));
            Assert.Equal(list.Select(s => s.SampleValue), background.Select(s => s.SampleValue));
        }

        [Fact]
        public void StartSamplingLeavesListAndComesBackSamplingUntilStopped()
        {
            IUtlDevice utl = Plug("2.00");
            int id = utl.SerialNumber;
            DateTime first = DateTime.Now.AddSeconds(-9);
            // Cut to whole seconds so that the start time read back below can compare equal.
            first = first.AddTicks(-(first.Ticks % TimeSpan.TicksPerSecond));
            // Starting 9 s in the past with a 4 s interval puts samples at -9, -5 and -1 s, hence
            // at least 3 when read.
            utl.StartSampling("Project", "Location", "Operator", first, TimeSpan.FromSeconds(4));
            // The logger leaves the list when sampling starts, and the rescan finds it again as a
            // new object.
            Assert.Empty(m_List);
            Assert.True(utl.IsSampling);

            m_List.UtlRescan();
            utl = m_List.Single();
            Assert.Equal(new object[] { id, "Project", "Location", "Operator", first, TimeSpan.FromSeconds(4), true },
                new object[] { utl.SerialNumber, utl.Project, utl.Location, utl.Name, utl.SamplingStartsAt, utl.SamplingInterval, utl.IsSampling });
            int count = utl.NumberOfSamples;
            Assert.True(count >= 3);
            // Waiting just over one interval must add at least one sample; after StopSampling the
            // same wait adds none.
            Thread.Sleep(4100);
            utl.Refresh();
            Assert.True(utl.NumberOfSamples > count);

            utl.StopSampling();
            Assert.False(utl.IsSampling);
            utl.Refresh();
            count = utl.NumberOfSamples;
            Thread.Sleep(4100);
            utl.Refresh();
            Assert.Equal(new object[] { false, count }, new object[] { utl.IsSampling, utl.NumberOfSamples });

            // A first sample further ahead than the delay field holds is sent as its longest delay.
            utl.StartSampling("Project", "Location", "Operator", DateTime.Now.AddHours(20), TimeSpan.FromSeconds(4));
            // 32767 * 2 s is 65534 s, about 18.2 hours, short of the 20 hours asked for.
            Assert.Equal(TimeSpan.FromSeconds(32767 * 2), utl.StartDelay);
        }

        [Fact]
        public void StoreTextIsReadBackCutToMaxSize()
        {
            IUtlDevice utl = Plug("2.00");
            // 40 characters exceed the 32 the logger keeps for the project. The other texts fit,
            // the non-ASCII Å included.
            utl.StoreText(new string('p', 40), "Lab", "Åse");
            utl.Refresh();
            Assert.Equal(new[] { new string('p', 32), "Lab", "Åse" }, new[] { utl.Project, utl.Location, utl.Name });
        }

        [Fact]
        public void SetAdminParametersIsReadBackAndValuesUseTheLoggersCoefficients()
        {
            IUtlDevice utl = Plug("2.00");
            float before = utl.RefreshCurrentSample().Value;
            enmDeviceStatusChanged? status = null;
            utl.DeviceStatusChanged += (s, e) => status = e.DeviceStatusChange;
            // The arguments are the three Steinhart-Hart coefficients, then the serial number, the
            // quartz offset and the temperature offset, as the read-back order shows.
            utl.SetAdminParameters(1.129148e-3f, 2.34125e-4f, 8.76741e-8f, 4321, -5, -0.26f);
            Assert.Equal(enmDeviceStatusChanged.AdminParmsChanged, status);
            Assert.True(utl.Refresh());
            Assert.Equal(new object[] { 4321, 1.129148e-3f, 2.34125e-4f, 8.76741e-8f, -5, -0.26f },
                new object[] { utl.SerialNumber }.Concat(utl.SteinhartHartCoefficients.Cast<object>()).Concat(new object[] { utl.OffsetQuartz, utl.OffsetTemperature }));
            // The current value, now computed with the written coefficients and offset, stays
            // within 0.3 of the value before.
            Assert.Equal(before, utl.RefreshCurrentSample().Value, 0.3);
        }

        [Fact]
        public void ClearAndTestMemoryAndClearAllData()
        {
            IUtlDevice utl = Plug("2.00 100");
            List<enmDeviceStatusChanged> status = new List<enmDeviceStatusChanged>();
            utl.DeviceStatusChanged += (s, e) => status.Add(e.DeviceStatusChange);
            utl.ClearAndTestMemory();
            // ClearAndTestMemory leaves no samples but keeps the texts. ClearAllData below also
            // empties project, location and name.
            Assert.Empty(utl.ReadSamples(TimeSpan.Zero));
            Assert.Equal("Demo", utl.Project);

            utl.ClearAllData();
            utl.Refresh();
            Assert.Equal(new object[] { 0, "", "", "" }, new object[] { utl.NumberOfSamples, utl.Project, utl.Location, utl.Name });
            // The middle SamplesRead comes from the ReadSamples call; both clearing calls report
            // MemoryCleared.
            Assert.Equal(new[] { enmDeviceStatusChanged.MemoryCleared, enmDeviceStatusChanged.SamplesRead, enmDeviceStatusChanged.MemoryCleared }, status.ToArray());
            Assert.DoesNotContain(utl.TraceEntryList, t => t.MessageSeverity == zalvoLix.Library.Traceing.enmMessageSeverity.Error);
        }

        [Fact]
        public void StartBootloaderComesBackAsBootloaderUnderAnotherPath()
        {
            IUtlDevice utl = Plug("2.00");
            string path = utl.DevicePath;
            utl.StartBootloader();
            m_List.UtlRescan();
            Assert.DoesNotContain(utl, m_List);
            // After StartBootloader the logger is found under this interface GUID, at a device
            // path other than the old one. The old path no longer opens.
            string boot = UsbEnumerator.FindConnectedUsbDevices(new Guid("31415926-5358-9793-2384-626433832795")).Single();
            Assert.NotEqual(path, boot);
            Assert.Throws<PicWinUsbException>(() => new PicWinUsb().Open(path));

            PicWinUsb probe = new PicWinUsb();
            probe.Open(boot);
            // A single 0x01 byte gets a two-byte reply, 0x00 then 0x81.
            probe.WritePipe(new byte[] { 0x01 });
            byte[] reply = new byte[10];
            Assert.Equal(2, probe.ReadPipe(reply));
            probe.Close();
            Assert.Equal(new byte[] { 0x00, 0x81 }, reply.Take(2));
        }
    }
}
