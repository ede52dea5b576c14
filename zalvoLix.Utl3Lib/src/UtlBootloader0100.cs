namespace zalvoLix.Utl3Lib
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using zalvoLix.Library.Traceing;
    using zalvoLix.Utl3Lib.UtlDevice;

    /// <summary>
    /// UTL-3 logger running its bootloader 1.00 (the version probe answers 0x8100). It takes a new
    /// firmware as Intel HEX records, keeps the serial number and restarts into the firmware.
    /// Members that mean nothing in bootloader mode answer as a halted, empty logger would;
    /// firmware operations throw NotSupportedException.
    /// </summary>
    public class UtlBootloader0100 : IUtlDevice
    {
        /// <summary>
        /// Command codes sent as the first byte of each packet, on the same pipes as the firmware.
        /// ReadSerialNumber [0x20] answers the Int16 serial; WriteSerialNumber [0x21, lo, hi] and
        /// WriteHexRecord [0x22, the binary bytes of one record line] answer 1 byte, ReplyAccepted
        /// or 0 (rejected); RestartCpu [0x23] answers nothing. The version probe (0x01) answers
        /// 0x8100.
        /// </summary>
        private const byte CmdReadSerialNumber = 0x20;
        private const byte CmdWriteSerialNumber = 0x21;
        private const byte CmdWriteHexRecord = 0x22;
        private const byte CmdRestartCpu = 0x23;
        private const byte ReplyAccepted = 0x01;

        private readonly BindingList<TraceEntry> traceEntryList = new BindingList<TraceEntry>();
        private readonly object lockPicWinUsb = new object();
        private string devicePath;
        private short serialNumber;
        private PicWinUsb picWinUsb;

        public event EventHandler<EventArgs> DeviceOpened;
        public event EventHandler<EventArgs> DeviceClosed;
        public event EventHandler<DeviceStatusChangedEventArgs> DeviceStatusChanged;
        public event EventHandler<BlockTransferedEventArgs> DeviceBlockTransfered;
        public event EventHandler<SampleListTransferedEventArgs> DeviceSampleListTransfered;
        public event EventHandler<BootloadProgressEventArgs> DeviceBootloadProgress;

        /// <summary>
        /// The serial number is read before DeviceOpened is raised; if that fails, DeviceOpened is
        /// not raised.
        /// </summary>
        private void OnPicWinUsbOpened(object sender, EventArgs e)
        {
            if (this.Refresh() && (this.DeviceOpened != null))
            {
                this.DeviceOpened(this, EventArgs.Empty);
            }
        }

        private void OnPicWinUsbClosed(object sender, EventArgs e)
        {
            lock (this.lockPicWinUsb)
            {
                this.picWinUsb.PicWinUsbOpened -= new EventHandler<EventArgs>(this.OnPicWinUsbOpened);
                this.picWinUsb.PicWinUsbClosed -= new EventHandler<EventArgs>(this.OnPicWinUsbClosed);
                this.picWinUsb = null;
            }
            if (this.DeviceClosed != null)
            {
                this.DeviceClosed(this, EventArgs.Empty);
            }
        }

        public override string ToString()
        {
            return string.Format("#{0}", this.SerialNumber);
        }

        public string DevicePath { get { return this.devicePath; } }

        public enmUsbDeviceSpeed DeviceSpeed
        {
            get
            {
                lock (this.lockPicWinUsb)
                {
                    return (this.picWinUsb != null) ? this.picWinUsb.Speed : enmUsbDeviceSpeed.Undefined;
                }
            }
        }

        public bool IsOnline { get { return (this.picWinUsb != null) ? this.picWinUsb.IsOpen : false; } }

        /// <summary>
        /// Version of the bootloader itself; the firmware's version is unknown in this mode.
        /// </summary>
        public string FirmwareVersion { get { return "1.0"; } }
        public bool IsVirgin { get { return false; } }
        public bool IsSampling { get { return false; } }
        public bool IsFlatBattery { get { return false; } }
        public bool IsSamplingInterrupted { get { return false; } }
        public bool IsBootloader { get { return true; } }
        public bool IsBootloaderAvailable { get { return false; } }
        public bool IsControllerInstalled { get { return false; } }
        public short BatteryVoltageBefore { get { return 0; } }
        public short BatteryVoltageAfter { get { return 0; } }
        public ushort ChecksumFirmware { get { return 0; } }
        public ushort ChecksumSoftware { get { return 0; } }
        public int MaxSizeProject { get { return 0; } }
        public int MaxSizeLocation { get { return 0; } }
        public int MaxSizeOperator { get { return 0; } }
        public int MaxSamples { get { return 0; } }

        /// <summary>
        /// As read from the bootloader on open, or last written.
        /// </summary>
        public int SerialNumber { get { return this.serialNumber; } }
        public float[] SteinhartHartCoefficients { get { return new float[3]; } }
        public bool IsRawData { get { return false; } }
        public string Project { get { return string.Empty; } }
        public string Location { get { return string.Empty; } }
        public string Name { get { return string.Empty; } }
        public int OffsetQuartz { get { return 0; } }
        public float OffsetTemperature { get { return 0f; } }
        public DateTime SamplingStartsAt { get { return new DateTime(2000, 1, 1); } }
        public TimeSpan SamplingInterval { get { return TimeSpan.Zero; } }
        public TimeSpan StartDelay { get { return TimeSpan.Zero; } }
        public int NumberOfSamples { get { return 0; } }
        public Sample CurrentSample { get { return new Sample(DateTime.Now, null, false); } }
        public short CurrentSampleRaw { get { return 0; } }
        public BindingList<TraceEntry> TraceEntryList { get { return this.traceEntryList; } }

        public void Open(string usbDevicePath)
        {
            if (string.IsNullOrEmpty(usbDevicePath))
            {
                throw new ArgumentNullException("usbDevicePath", "A valid usbDevicePath must be supplied");
            }
            this.devicePath = usbDevicePath;
            lock (this.lockPicWinUsb)
            {
                this.picWinUsb = new PicWinUsb();
                this.picWinUsb.PicWinUsbOpened += new EventHandler<EventArgs>(this.OnPicWinUsbOpened);
                this.picWinUsb.PicWinUsbClosed += new EventHandler<EventArgs>(this.OnPicWinUsbClosed);
                this.picWinUsb.Open(this.devicePath);
            }
            this.traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Information, "Utl bootloader opened"));
        }

        /// <summary>
        /// Always raises DeviceClosed: through the connection when there is one, else directly, so
        /// the callers' close loops end.
        /// </summary>
        public void Close()
        {
            PicWinUsb connection;
            lock (this.lockPicWinUsb)
            {
                connection = this.picWinUsb;
            }
            if (connection != null)
            {
                connection.Close();
            }
            else if (this.DeviceClosed != null)
            {
                this.DeviceClosed(this, EventArgs.Empty);
            }
            this.traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Information, "Utl bootloader closed"));
        }

        public void SetAdminParameters(float steinhartHartA, float steinhartHartB, float steinhartHartC, int serialNum, int offsetQuarz, float offsetTemp)
        {
            throw new NotSupportedException();
        }

        public void GetSteinhartHartCoefficients(out float steinhartHartA, out float steinhartHartB, out float steinhartHartC)
        {
            steinhartHartA = 0f;
            steinhartHartB = 0f;
            steinhartHartC = 0f;
        }

        public void ClearAndTestMemory()
        {
            throw new NotSupportedException();
        }

        public void ClearAllData()
        {
            throw new NotSupportedException();
        }

        public void StartBootloader()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The bootloader holds no samples: an empty list.
        /// </summary>
        public SampleList ReadSamples(TimeSpan waitBeforeRead)
        {
            return new SampleList(this.SamplingStartsAt, this.SamplingInterval, false);
        }

        public void BeginReadSamples(TimeSpan waitBeforeRead)
        {
            if (this.DeviceSampleListTransfered != null)
            {
                this.DeviceSampleListTransfered(this, new SampleListTransferedEventArgs(this.ReadSamples(waitBeforeRead)));
            }
        }

        /// <summary>
        /// No temperature is measured in bootloader mode.
        /// </summary>
        public float? RefreshCurrentSample()
        {
            return null;
        }

        public void StopSampling()
        {
            throw new NotSupportedException();
        }

        public void StoreText(string project, string location, string operatr)
        {
            throw new NotSupportedException();
        }

        public void StartSampling(string project, string location, string operatr, DateTime firstSampleAt, TimeSpan samplingInterval)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads the serial number again; false (and a trace entry) if that fails.
        /// </summary>
        public bool Refresh()
        {
            try
            {
                this.BootloaderReadSerialNumber();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the whole Intel HEX file and checks every record (":", hex digits, length byte,
        /// checksum) before anything is sent, so a bad file leaves the device unchanged. Then sends
        /// one record a packet and stops at the first one the device rejects. Progress: Started
        /// (n, 0), Transmitting (n, i) after each record, Finished (n, n), or Failed; a failure is
        /// traced and rethrown.
        /// </summary>
        public void BootloaderDownloadCode(string hexFilePath)
        {
            int recordCount = 0;
            int currentRecord = 0;
            try
            {
                List<byte[]> records = ReadHexFile(hexFilePath);
                recordCount = records.Count;
                this.RaiseBootloadProgress(recordCount, 0, BootloaderTransmissionState.Started);
                lock (this.lockPicWinUsb)
                {
                    foreach (byte[] record in records)
                    {
                        byte[] buffer = new byte[1 + record.Length];
                        buffer[0] = CmdWriteHexRecord;
                        record.CopyTo(buffer, 1);
                        if (!this.IsAccepted(buffer))
                        {
                            throw new UtlException(string.Format("Record {0} of {1} rejected by the bootloader", currentRecord + 1, recordCount));
                        }
                        currentRecord++;
                        this.RaiseBootloadProgress(recordCount, currentRecord, BootloaderTransmissionState.Transmitting);
                    }
                }
                this.RaiseBootloadProgress(recordCount, recordCount, BootloaderTransmissionState.Finished);
                this.traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Information, "{0}: {1} records downloaded", Path.GetFileName(hexFilePath), recordCount));
            }
            catch (Exception exception)
            {
                this.traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception.Message));
                this.RaiseBootloadProgress(recordCount, currentRecord, BootloaderTransmissionState.Failed);
                throw;
            }
        }

        /// <summary>
        /// A failure is traced and rethrown.
        /// </summary>
        public int BootloaderReadSerialNumber()
        {
            try
            {
                lock (this.lockPicWinUsb)
                {
                    byte[] dst = new byte[10];
                    this.picWinUsb.WritePipe(new byte[] { CmdReadSerialNumber });
                    int length = this.picWinUsb.ReadPipe(dst);
                    if (length != 2)
                    {
                        throw new UtlException(string.Format("ReadPipe expected 2 bytes, but returned {0}", length));
                    }
                    this.serialNumber = BitConverter.ToInt16(dst, 0);
                }
                return this.serialNumber;
            }
            catch (Exception exception)
            {
                this.traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception.Message));
                throw;
            }
        }

        /// <summary>
        /// A failure is traced and rethrown.
        /// </summary>
        public void BootloaderWriteSerialNumber(short serNum)
        {
            try
            {
                lock (this.lockPicWinUsb)
                {
                    byte[] buffer = new byte[3];
                    buffer[0] = CmdWriteSerialNumber;
                    BitConverter.GetBytes(serNum).CopyTo(buffer, 1);
                    if (!this.IsAccepted(buffer))
                    {
                        throw new UtlException(string.Format("Serial number {0} not stored by the bootloader", serNum));
                    }
                    this.serialNumber = serNum;
                }
            }
            catch (Exception exception)
            {
                this.traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception.Message));
                throw;
            }
        }

        /// <summary>
        /// No reply: the logger leaves and comes back in firmware mode under another device path,
        /// so the next rescan closes this device and opens the firmware one.
        /// </summary>
        public void BootloaderRestartCpu()
        {
            try
            {
                lock (this.lockPicWinUsb)
                {
                    this.picWinUsb.WritePipe(new byte[] { CmdRestartCpu });
                }
            }
            catch (Exception exception)
            {
                this.traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception.Message));
                throw;
            }
        }

        /// <summary>
        /// Sends one packet; true when the bootloader answers with ReplyAccepted alone.
        /// </summary>
        private bool IsAccepted(byte[] buffer)
        {
            this.picWinUsb.WritePipe(buffer);
            byte[] dst = new byte[10];
            return (this.picWinUsb.ReadPipe(dst) == 1) && (dst[0] == ReplyAccepted);
        }

        private void RaiseBootloadProgress(int recordCount, int currentRecord, BootloaderTransmissionState state)
        {
            if (this.DeviceBootloadProgress != null)
            {
                this.DeviceBootloadProgress(this, new BootloadProgressEventArgs(recordCount, currentRecord, state));
            }
        }

        /// <summary>
        /// One record a non-empty line: ':' then hex digit pairs of length, address (2 bytes),
        /// type, data and checksum. The length byte must match the data, and all bytes including
        /// the checksum must add up to 0 modulo 256.
        /// </summary>
        private static List<byte[]> ReadHexFile(string hexFilePath)
        {
            string fileName = Path.GetFileName(hexFilePath);
            string[] lines = File.ReadAllLines(hexFilePath);
            List<byte[]> records = new List<byte[]>();
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                bool isHex = (line[0] == ':') && (line.Length >= 11) && (line.Length % 2 == 1);
                for (int j = 1; isHex && j < line.Length; j++)
                {
                    isHex = Uri.IsHexDigit(line[j]);
                }
                if (!isHex)
                {
                    throw new UtlException(string.Format("{0}, line {1}: not an Intel HEX record", fileName, i + 1));
                }
                byte[] record = new byte[(line.Length - 1) / 2];
                byte sum = 0;
                for (int j = 0; j < record.Length; j++)
                {
                    record[j] = Convert.ToByte(line.Substring(1 + 2 * j, 2), 16);
                    sum += record[j];
                }
                if (record[0] != record.Length - 5)
                {
                    throw new UtlException(string.Format("{0}, line {1}: length {2} does not match the record", fileName, i + 1, record[0]));
                }
                if (sum != 0)
                {
                    throw new UtlException(string.Format("{0}, line {1}: checksum error", fileName, i + 1));
                }
                records.Add(record);
            }
            if (records.Count == 0)
            {
                throw new UtlException(string.Format("{0}: no Intel HEX records", fileName));
            }
            return records;
        }
    }
}
