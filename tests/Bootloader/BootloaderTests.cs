/*
 * Exercises the bootloader device against a simulated logger plugged in bootloader mode. Each test
 * instance plugs one, rescans its own device list and records every bootload progress event as a
 * 'state current/count' string. Intel HEX files are built from the record constants in temp files,
 * which Dispose deletes; xUnit calls it after each test. Downloads are judged by that progress
 * trail, and the error paths by exception text, trace severity and how many records went out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using zalvoLix.Library.Traceing;
using zalvoLix.Tests.Device;
using zalvoLix.Utl3Lib;
using zalvoLix.Utl3Lib.UtlDevice;

namespace zalvoLix.Tests.Bootloader
{
    /// <summary>
    /// UtlBootloader0100 against the simulated loggers (one new logger in bootloader mode each).
    /// </summary>
    public class BootloaderTests : IDisposable
    {
        /// <summary>
        /// Four Intel HEX records used to build the test files. Each one counts as one record in
        /// the progress totals.
        /// </summary>
        private const string ExtendedAddress = ":020000040000FA";
        private const string Data0 = ":10000000000102030405060708090A0B0C0D0E0F78";
        private const string Data1 = ":10001000101112131415161718191A1B1C1D1E1F68";
        private const string EndOfFile = ":00000001FF";

        /// <summary>
        /// xUnit makes a new instance for each test, so these lists start empty every time.
        /// </summary>
        private readonly ListUtlDevice m_List = new ListUtlDevice();
        private readonly List<string> m_Files = new List<string>();
        private readonly List<BootloadProgressEventArgs> m_Progress = new List<BootloadProgressEventArgs>();
        private int m_Id;

        private IUtlDevice PlugBootloader()
        {
            // '2.00 10 boot' gives a bootloader that comes back as firmware holding 10 samples.
            // The id returned is its serial number.
            m_Id = SimulatedLoggers.Plug("2.00 10 boot")[0];
            m_List.UtlRescan();
            IUtlDevice utl = m_List.Single();
            utl.DeviceBootloadProgress += (s, e) => m_Progress.Add(e);
            return utl;
        }

        private string HexFile(params string[] lines)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".hex");
            File.WriteAllLines(path, lines);
            m_Files.Add(path);
            return path;
        }

        private string[] Progress()
        {
            // For example, an event in the Transmitting state for the second of four records reads
            // 'Transmitting 2/4'.
            return m_Progress.Select(p => string.Format("{0} {1}/{2}", p.BootloaderTransmissionState, p.CurrentRecord, p.RecordCount)).ToArray();
        }

        public void Dispose()
        {
            m_Files.ForEach(File.Delete);
        }

        [Fact]
        public void ProbeAnswering8100GivesBootloaderThatAnswersAsEmptyHaltedLoggerAndAlwaysClosesWithEvent()
        {
            IUtlDevice utl = PlugBootloader();
            Assert.IsType<UtlBootloader0100>(utl);
            Assert.True(utl.IsBootloader);
            Assert.Equal(m_Id, utl.SerialNumber);
            // A bootloader answers the logger queries as an idle, empty logger: not sampling, zero
            // samples, an empty read and empty texts.
            Assert.Equal(new object[] { false, 0, 0, "", "" }, new object[] { utl.IsSampling, utl.NumberOfSamples, utl.ReadSamples(TimeSpan.Zero).Count, utl.Project, utl.Location });

            int closed = 0;
            utl.DeviceClosed += (s, e) => closed++;
            // Close removes the device from the list and takes it offline. A second Close still
            // raises DeviceClosed, so the count reaches two.
            utl.Close();
            Assert.Empty(m_List);
            Assert.False(utl.IsOnline);
            utl.Close();
            Assert.Equal(2, closed);
        }

        [Fact]
        public void DownloadReportsProgressToTheEnd()
        {
            IUtlDevice utl = PlugBootloader();
            // The empty line between the data records does not count, so there are four records.
            // Progress runs Started 0/4, one Transmitting per record, then Finished 4/4.
            utl.BootloaderDownloadCode(HexFile(ExtendedAddress, Data0, "", Data1, EndOfFile));
            Assert.Equal(new[] { "Started 0/4", "Transmitting 1/4", "Transmitting 2/4", "Transmitting 3/4", "Transmitting 4/4", "Finished 4/4" }, Progress());
        }

        [Fact]
        public void BadFileFailsBeforeSendingAndRejectedRecordStopsTheTransfer()
        {
            IUtlDevice utl = PlugBootloader();
            string badChecksum = HexFile(ExtendedAddress, Data0.Replace("0F78", "0F79"), EndOfFile);
            // Changing the last checksum byte makes the second line fail, and the message names
            // that line.
            Assert.Contains("line 2: checksum error", Assert.Throws<UtlException>(() => utl.BootloaderDownloadCode(badChecksum)).Message);
            string notHex = HexFile("Firmware 2.01", EndOfFile);
            Assert.Contains("line 1: not an Intel HEX record", Assert.Throws<UtlException>(() => utl.BootloaderDownloadCode(notHex)).Message);
            // Both bad files fail while being read: each gives one Failed event at 0/0 and no
            // Started, so nothing was sent.
            Assert.Equal(new[] { "Failed 0/0", "Failed 0/0" }, Progress());
            Assert.Equal(enmMessageSeverity.Error, utl.TraceEntryList.Last().MessageSeverity);

            // Start segment address (type 03) is Intel HEX, but this bootloader refuses it.
            m_Progress.Clear();
            // The type 03 record is the second of three, so one record goes out before it is
            // refused: Failed 1/3.
            string startAddress = HexFile(Data0, ":0400100300000000E9", EndOfFile);
            Assert.Throws<UtlException>(() => utl.BootloaderDownloadCode(startAddress));
            Assert.Equal(new[] { "Started 0/3", "Transmitting 1/3", "Failed 1/3" }, Progress());
            // After the refused transfer the bootloader still answers, with its serial number
            // unchanged.
            Assert.Equal(m_Id, utl.BootloaderReadSerialNumber());
        }

        [Fact]
        public void SerialNumberWrittenIsReadBack()
        {
            IUtlDevice utl = PlugBootloader();
            // The written serial number shows in the cached property and again in a fresh read
            // from the bootloader.
            utl.BootloaderWriteSerialNumber(4321);
            Assert.Equal(4321, utl.SerialNumber);
            Assert.Equal(4321, utl.BootloaderReadSerialNumber());
        }

        [Fact]
        public void RestartBringsLoggerBackAsFirmwareOnNextRescan()
        {
            IUtlDevice utl = PlugBootloader();
            // After the restart, the rescan brings the same logger back as a new firmware object,
            // while the old bootloader object stays offline.
            utl.BootloaderRestartCpu();
            m_List.UtlRescan();
            IUtlDevice firmware = m_List.Single();
            Assert.False(utl.IsOnline);
            Assert.IsType<UtlDevice0200>(firmware);
            Assert.Equal(new object[] { m_Id, 10 }, new object[] { firmware.SerialNumber, firmware.NumberOfSamples });
            firmware.Close();
        }
    }
}
