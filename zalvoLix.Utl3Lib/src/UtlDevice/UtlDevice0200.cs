/*
 * Talks to a USB temperature logger through a PicWinUsb connection and keeps the logger's
 * settings, status and texts in fields that the public getters return. Open creates the connection
 * and subscribes to its opened and closed notifications; when it opens, ReadParameter fills the
 * cached fields, and only then is DeviceOpened raised. Each command writes a packet whose first
 * byte is a command code and then reads a fixed-length reply, all while holding lockPicWinUsb so
 * replies pair with their requests. The command methods catch exceptions and add them to
 * TraceEntryList instead of throwing. Raw sample words become temperatures in BinaryToValue using
 * the cached Steinhart-Hart coefficients. StartSampling ends the session by closing the
 * connection.
 */
namespace zalvoLix.Utl3Lib.UtlDevice
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.ComponentModel;
    using System.Threading;
    using zalvoLix.Library.Traceing;

    /// <summary>
    /// IUtlDevice implementation whose cached fields only change through ReadParameter,
    /// SetAdminParameters and StartSampling; getters never contact the device.
    /// </summary>
    public class UtlDevice0200 : IUtlDevice
    {
        /// <summary>
        /// Command codes sent as the first byte of each packet.
        /// </summary>
        private const byte CmdCloseConnection = 0;
        private const byte CmdReadParameter = 2;
        private const byte CmdReadSamples = 3;
        private const byte CmdWriteAdminParameter = 4;
        private const byte CmdStartSampling = 5;
        private const byte CmdStopSampling = 6;
        private const byte CmdClearAndTestMemory = 7;
        /// <summary>
        /// These three text reads follow the parameter block inside ReadParameter.
        /// </summary>
        private const byte CmdReadProject = 8;
        private const byte CmdReadLocation = 9;
        private const byte CmdReadOperator = 10;
        private const byte CmdWriteProject = 11;
        private const byte CmdWriteLocation = 12;
        private const byte CmdWriteOperator = 13;
        private const byte CmdClearAllData = 14;
        private const byte CmdStartBootloader = 15;
        /// <summary>
        /// FirmwareVersion formats these two values, so it reports "2.0" without asking the device.
        /// </summary>
        private const byte FirmwareVersionHb = 2;
        private const byte FirmwareVersionLb = 0;
        /// <summary>
        /// Command methods report failures here rather than throwing. Because it is a BindingList,
        /// a bound view sees each added entry.
        /// </summary>
        private readonly BindingList<zalvoLix.Library.Traceing.TraceEntry> traceEntryList = new BindingList<zalvoLix.Library.Traceing.TraceEntry>();
        /// <summary>
        /// Held for every write-then-read exchange so a reply cannot be taken by another thread's
        /// request; it also guards replacing or clearing picWinUsb.
        /// </summary>
        private readonly object lockPicWinUsb = new object();
        private string devicePath;
        private string nameProject;
        private string nameLocation;
        private string nameOperator;
        /// <summary>
        /// Seconds per unit for sampleInterval and startDelay: the getters multiply by it and
        /// StartSampling divides by it.
        /// </summary>
        private short timeBase;
        private bool isVirgin;
        private bool isSampling;
        private bool isFlatBattery;
        private bool isInterrupted;
        /// <summary>
        /// True when all three coefficients are zero; BinaryToValue then returns sample words
        /// unconverted.
        /// </summary>
        private bool isRawData;
        private float steinhartHartA;
        private float steinhartHartB;
        private float steinhartHartC;
        /// <summary>
        /// Number of stored samples; ReadSamples derives its block count from it.
        /// </summary>
        private int totalSampleCount;
        private short currentSample;
        private short batteryVoltageBefore;
        private short batteryVoltageAfter;
        private short serialNumber;
        /// <summary>
        /// Seconds since 2000-01-01 00:00.
        /// </summary>
        private uint startAt;
        private short sampleInterval;
        private short startDelay;
        private sbyte offsetQuartz;
        private float offsetTemperature;
        /// <summary>
        /// Read from byte 52 of the parameter reply; it bounds the text written by StoreText and
        /// read by ReadParameter, and is reported as all three MaxSize limits.
        /// </summary>
        private int maxTextLength;
        private int batteryResolution;
        private int maxSampleCount;
        /// <summary>
        /// Null until Open, and again after the closed notification or after StartSampling.
        /// </summary>
        private PicWinUsb picWinUsb;
        /// <summary>
        /// Delegate fields behind the custom event accessors below; they are invoked directly after
        /// a null check.
        /// </summary>
        private EventHandler<EventArgs> DeviceOpenedEvent;
        private EventHandler<EventArgs> DeviceClosedEvent;
        private EventHandler<DeviceStatusChangedEventArgs> DeviceStatusChangedEvent;
        private EventHandler<BlockTransferedEventArgs> DeviceBlockTransferedEvent;
        private EventHandler<SampleListTransferedEventArgs> DeviceSampleListTransferedEvent;
        private EventHandler<BootloadProgressEventArgs> DeviceBootloadProgressEvent;

        /// <summary>
        /// DeviceOpened is raised only if the parameter read succeeds, so subscribers find the
        /// cached fields populated.
        /// </summary>
        private void OnPicWinUsbOpened(object sender, EventArgs e)
        {
            if (this.ReadParameter() && (this.DeviceOpenedEvent != null))
            {
                this.DeviceOpenedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Unsubscribes and drops the connection under the lock, then raises DeviceClosed after the
        /// lock is released.
        /// </summary>
        private void OnPicWinUsbClosed(object sender, EventArgs e)
        {
            lock (this.lockPicWinUsb)
            {
                this.picWinUsb.PicWinUsbOpened -= new EventHandler<EventArgs>(this.OnPicWinUsbOpened);
                this.picWinUsb.PicWinUsbClosed -= new EventHandler<EventArgs>(this.OnPicWinUsbClosed);
                this.picWinUsb = null;
            }
            if (this.DeviceClosedEvent != null)
            {
                this.DeviceClosedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// For example, serial number 1234 gives "#1234".
        /// </summary>
        public override string ToString()
        {
            return string.Format("#{0}", this.SerialNumber);
        }

        /// <summary>
        /// Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
        /// calls cannot lose a handler; the same pattern is used for every event below.
        /// </summary>
        public event EventHandler<EventArgs> DeviceOpened
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.DeviceOpenedEvent = (EventHandler<EventArgs>)Delegate.Combine(this.DeviceOpenedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.DeviceOpenedEvent = (EventHandler<EventArgs>)Delegate.Remove(this.DeviceOpenedEvent, value);
            }
        }

        public event EventHandler<EventArgs> DeviceClosed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.DeviceClosedEvent = (EventHandler<EventArgs>)Delegate.Combine(this.DeviceClosedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.DeviceClosedEvent = (EventHandler<EventArgs>)Delegate.Remove(this.DeviceClosedEvent, value);
            }
        }

        public event EventHandler<DeviceStatusChangedEventArgs> DeviceStatusChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.DeviceStatusChangedEvent = (EventHandler<DeviceStatusChangedEventArgs>)Delegate.Combine(this.DeviceStatusChangedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.DeviceStatusChangedEvent = (EventHandler<DeviceStatusChangedEventArgs>)Delegate.Remove(this.DeviceStatusChangedEvent, value);
            }
        }

        public event EventHandler<BlockTransferedEventArgs> DeviceBlockTransfered
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.DeviceBlockTransferedEvent = (EventHandler<BlockTransferedEventArgs>)Delegate.Combine(this.DeviceBlockTransferedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.DeviceBlockTransferedEvent = (EventHandler<BlockTransferedEventArgs>)Delegate.Remove(this.DeviceBlockTransferedEvent, value);
            }
        }

        public event EventHandler<SampleListTransferedEventArgs> DeviceSampleListTransfered
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.DeviceSampleListTransferedEvent = (EventHandler<SampleListTransferedEventArgs>)Delegate.Combine(this.DeviceSampleListTransferedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.DeviceSampleListTransferedEvent = (EventHandler<SampleListTransferedEventArgs>)Delegate.Remove(this.DeviceSampleListTransferedEvent, value);
            }
        }

        public event EventHandler<BootloadProgressEventArgs> DeviceBootloadProgress
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.DeviceBootloadProgressEvent = (EventHandler<BootloadProgressEventArgs>)Delegate.Combine(this.DeviceBootloadProgressEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.DeviceBootloadProgressEvent = (EventHandler<BootloadProgressEventArgs>)Delegate.Remove(this.DeviceBootloadProgressEvent, value);
            }
        }

        /// <summary>
        /// Category attributes group these properties in a property grid. The path stays set after
        /// the connection closes.
        /// </summary>
        [Category("USB")]
        public string DevicePath
        {
            get
            {
                return this.devicePath;
            }
        }

        [Category("USB")]
        public enmUsbDeviceSpeed DeviceSpeed
        {
            get
            {
                lock (this.lockPicWinUsb)
                {
                    // Undefined is reported while there is no connection.
                    return (this.picWinUsb != null) ? this.picWinUsb.Speed : enmUsbDeviceSpeed.Undefined;
                }
            }
        }

        /// <summary>
        /// Read without the lock; false whenever there is no connection object.
        /// </summary>
        [Category("USB")]
        public bool IsOnline
        {
            get
            {
                return (this.picWinUsb != null) ? this.picWinUsb.IsOpen : false;
            }
        }

        /// <summary>
        /// Virtual, so a derived device class can report a different version.
        /// </summary>
        [Category("UTL Status")]
        public virtual string FirmwareVersion
        {
            get
            {
                return string.Format("{0}.{1}", FirmwareVersionHb, FirmwareVersionLb);
            }
        }

        [Category("UTL Status")]
        public bool IsVirgin
        {
            get
            {
                return this.isVirgin;
            }
        }

        [Category("UTL Status")]
        public bool IsSampling
        {
            get
            {
                return this.isSampling;
            }
        }

        [Category("UTL Status")]
        public bool IsFlatBattery
        {
            get
            {
                return this.isFlatBattery;
            }
        }

        [Category("UTL Status")]
        public bool IsSamplingInterrupted
        {
            get
            {
                return this.isInterrupted;
            }
        }

        /// <summary>
        /// These three status flags are constants and nothing in the parameter reply changes them.
        /// </summary>
        [Category("UTL Status")]
        public bool IsBootloader
        {
            get
            {
                return false;
            }
        }

        [Category("UTL Status")]
        public bool IsBootloaderAvailable
        {
            get
            {
                return true;
            }
        }

        [Category("UTL Status")]
        public bool IsControllerInstalled
        {
            get
            {
                return true;
            }
        }

        [Category("UTL Status")]
        public short BatteryVoltageBefore
        {
            get
            {
                return this.batteryVoltageBefore;
            }
        }

        [Category("UTL Status")]
        public short BatteryVoltageAfter
        {
            get
            {
                return this.batteryVoltageAfter;
            }
        }

        /// <summary>
        /// Both checksums are reported as zero rather than read from the device.
        /// </summary>
        [Category("UTL Status")]
        public ushort ChecksumFirmware
        {
            get
            {
                return 0;
            }
        }

        [Category("UTL Status")]
        public ushort ChecksumSoftware
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Project, location and operator share the one limit reported by the device.
        /// </summary>
        [Category("UTL Memory")]
        public int MaxSizeProject
        {
            get
            {
                return this.maxTextLength;
            }
        }

        [Category("UTL Memory")]
        public int MaxSizeLocation
        {
            get
            {
                return this.maxTextLength;
            }
        }

        [Category("UTL Memory")]
        public int MaxSizeOperator
        {
            get
            {
                return this.maxTextLength;
            }
        }

        [Category("UTL Memory")]
        public int MaxSamples
        {
            get
            {
                return this.maxSampleCount;
            }
        }

        /// <summary>
        /// The device value is a 16-bit short, widened here to int.
        /// </summary>
        [Category("Admin. parameter")]
        public int SerialNumber
        {
            get
            {
                return this.serialNumber;
            }
        }

        /// <summary>
        /// A new array is built on each call, so changing it does not alter the cached
        /// coefficients.
        /// </summary>
        [Category("Admin. parameter")]
        public float[] SteinhartHartCoefficients
        {
            get
            {
                return new float[] { this.steinhartHartA, this.steinhartHartB, this.steinhartHartC };
            }
        }

        [Category("Admin. parameter")]
        public bool IsRawData
        {
            get
            {
                return this.isRawData;
            }
        }

        [Category("Project parameter")]
        public string Project
        {
            get
            {
                return this.nameProject;
            }
        }

        [Category("Project parameter")]
        public string Location
        {
            get
            {
                return this.nameLocation;
            }
        }

        [Category("Project parameter")]
        public string Name
        {
            get
            {
                return this.nameOperator;
            }
        }

        [Category("Admin. parameter")]
        public int OffsetQuartz
        {
            get
            {
                return this.offsetQuartz;
            }
        }

        [Category("Admin. parameter")]
        public float OffsetTemperature
        {
            get
            {
                return this.offsetTemperature;
            }
        }

        [Category("Meas. parameter (fixed)")]
        public DateTime SamplingStartsAt
        {
            get
            {
                // startAt counts seconds from 2000-01-01. For example, startAt 86400 gives
                // 2000-01-02 00:00.
                return (new DateTime(2000, 1, 1) + TimeSpan.FromTicks(this.startAt * TimeSpan.TicksPerSecond));
            }
        }

        /// <summary>
        /// Units times timeBase seconds; for example, sampleInterval 60 with timeBase 10 gives 600
        /// seconds, or 10 minutes. The product is computed in long because TicksPerSecond is long.
        /// </summary>
        [Category("Meas. parameter (fixed)")]
        public TimeSpan SamplingInterval
        {
            get
            {
                return TimeSpan.FromTicks(TimeSpan.TicksPerSecond * this.sampleInterval * this.timeBase);
            }
        }

        /// <summary>
        /// Same conversion as SamplingInterval: startDelay 6 with timeBase 10 gives 60 seconds.
        /// </summary>
        [Category("Meas. parameter (fixed)")]
        public TimeSpan StartDelay
        {
            get
            {
                return TimeSpan.FromTicks(TimeSpan.TicksPerSecond * this.startDelay * this.timeBase);
            }
        }

        [Category("Meas. parameter (variable)")]
        public int NumberOfSamples
        {
            get
            {
                return this.totalSampleCount;
            }
        }

        /// <summary>
        /// Stamped with the time of this call, not of the measurement, and built from the value
        /// cached by the last ReadParameter; the value is null when BinaryToValue cannot convert
        /// it.
        /// </summary>
        [Category("Meas. parameter (variable)")]
        public Sample CurrentSample
        {
            get
            {
                return new Sample(DateTime.Now, this.BinaryToValue(this.currentSample), this.isRawData);
            }
        }

        [Category("Meas. parameter (variable)")]
        public short CurrentSampleRaw
        {
            get
            {
                return this.currentSample;
            }
        }

        /// <summary>
        /// Hidden from the property grid, unlike the categorized properties.
        /// </summary>
        [Browsable(false)]
        public BindingList<zalvoLix.Library.Traceing.TraceEntry> TraceEntryList
        {
            get
            {
                return this.traceEntryList;
            }
        }

        /// <summary>
        /// Throws for a null or empty path. The handlers are attached before Open is called so the
        /// opened notification is not missed; Monitor locks are reentrant, so if that notification
        /// runs on this thread inside the lock, ReadParameter's TryEnter still succeeds.
        /// </summary>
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
            traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Information, "Utl opened"));
        }

        /// <summary>
        /// Closes only if a connection exists; unsubscribing and clearing the field happen in
        /// OnPicWinUsbClosed. The trace entry is added either way.
        /// </summary>
        public void Close()
        {
            lock (this.lockPicWinUsb)
            {
                if (this.picWinUsb != null)
                {
                    this.picWinUsb.Close();
                }
            }
            traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Information, "Utl closed"));
        }

        /// <summary>
        /// Sends a 17-byte packet: command, serial number, coefficients A, B and C as floats,
        /// quartz offset and temperature offset. The device echoes the stored values in the same
        /// layout as bytes 0 to 15 of the parameter reply, and the cached fields are set from that
        /// echo. AdminParmsChanged is raised only after a full 16-byte reply; otherwise the error
        /// is traced and nothing changes.
        /// </summary>
        public void SetAdminParameters(float steinhartHartA, float steinhartHartB, float steinhartHartC, int serialNum, int offsetQuarz, float offsetTemp)
        {
            byte[] buffer = new byte[0x11];
            try
            {
                byte[] dst;
                int length;
                buffer[0] = CmdWriteAdminParameter;
                // GetBytes of an int writes four bytes at 1 to 4, and the A coefficient copied
                // next overwrites bytes 3 and 4, leaving only the low 16 bits of serialNum in the
                // packet.
                BitConverter.GetBytes(serialNum).CopyTo(buffer, 1);
                BitConverter.GetBytes(steinhartHartA).CopyTo(buffer, 3);
                BitConverter.GetBytes(steinhartHartB).CopyTo(buffer, 7);
                BitConverter.GetBytes(steinhartHartC).CopyTo(buffer, 11);
                // Only the low byte is kept; it is read back as sbyte, so -5 goes out as 0xFB and
                // returns as -5.
                buffer[15] = (byte)offsetQuarz;
                // The offset is sent in hundredths, rounded away from zero, as a two's-complement
                // byte. For example, 0.257 becomes 25.7 + 0.5 = 26.2, which is sent as 26 and reads
                // back as 0.26. The read-back as sbyte / 100 covers -1.28 to 1.27.
                buffer[0x10] = (byte)(sbyte)((offsetTemp * 100f) + ((offsetTemp < 0f) ? -0.5f : 0.5f));

                lock (this.lockPicWinUsb)
                {
                    this.picWinUsb.WritePipe(buffer);

                    dst = new byte[50];
                    length = this.picWinUsb.ReadPipe(dst);
                    // A short or long reply throws, and the catch below traces it before any
                    // cached field changes.
                    if (length != 16)
                    {
                        throw new UtlException(string.Format("ReadPipe expected 16 bytes, but returned {0}", length));
                    }

                    this.serialNumber = BitConverter.ToInt16(dst, 0);
                    this.steinhartHartA = BitConverter.ToSingle(dst, 2);
                    this.steinhartHartB = BitConverter.ToSingle(dst, 6);
                    this.steinhartHartC = BitConverter.ToSingle(dst, 10);
                    this.offsetQuartz = (sbyte)dst[14];
                    this.offsetTemperature = (float)((sbyte)dst[15] / 100.0);
                    // Recomputed from the echoed coefficients; unlike ReadParameter, no
                    // replacement set is applied here.
                    this.isRawData = ((this.steinhartHartA == 0f) && (this.steinhartHartB == 0f)) && (this.steinhartHartC == 0f);
                }
                this.RaiseDeviceStatusChanged(enmDeviceStatusChanged.AdminParmsChanged);
            }
            catch (Exception exception)
            {
                this.traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception.Message));
            }
        }

        /// <summary>
        /// Copies the cached values; no device traffic.
        /// </summary>
        public void GetSteinhartHartCoefficients(out float steinhartHartA, out float steinhartHartB, out float steinhartHartC)
        {
            steinhartHartA = this.steinhartHartA;
            steinhartHartB = this.steinhartHartB;
            steinhartHartC = this.steinhartHartC;
        }

        /// <summary>
        /// Sends a single-byte command and expects a one-byte reply whose value is 1; a different
        /// length or value is traced as an error and MemoryCleared is not raised.
        /// </summary>
        public void ClearAndTestMemory()
        {
            byte[] dst;
            int length;
            try
            {
                lock (this.lockPicWinUsb)
                {
                    this.picWinUsb.WritePipe(new byte[] { CmdClearAndTestMemory });

                    dst = new byte[100];
                    length = this.picWinUsb.ReadPipe(dst);
                    if (length != 1)
                    {
                        throw new UtlException(string.Format("ReadPipe expected 1 byte, but returned {0}", length));
                    }

                    if (dst[0] != 1)
                    {
                        throw new UtlException(string.Format("Result returned = {0}", dst[0]));
                    }
                }
                this.RaiseDeviceStatusChanged(enmDeviceStatusChanged.MemoryCleared);
            }
            catch (Exception exception)
            {
                this.traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception.Message));
            }
        }

        /// <summary>
        /// Same request and reply check as ClearAndTestMemory; on success the three texts are then
        /// written as empty strings.
        /// </summary>
        public void ClearAllData()
        {
            byte[] dst;
            int length;
            try
            {
                lock (this.lockPicWinUsb)
                {
                    this.picWinUsb.WritePipe(new byte[] { CmdClearAllData });

                    dst = new byte[100];
                    length = this.picWinUsb.ReadPipe(dst);
                    if (length != 1)
                    {
                        throw new UtlException(string.Format("ReadPipe expected 1 byte, but returned {0}", length));
                    }

                    if (dst[0] != 1)
                    {
                        throw new UtlException(string.Format("Result returned = {0}", dst[0]));
                    }
                }
                // StoreText takes the lock again on its own and catches its own errors, so
                // MemoryCleared is raised even if the text write fails. The cached texts change
                // only at the next ReadParameter.
                this.StoreText("", "", "");
                this.RaiseDeviceStatusChanged(enmDeviceStatusChanged.MemoryCleared);
            }
            catch (Exception exception)
            {
                this.traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception.Message));
            }
        }

        /// <summary>
        /// Only the command is sent; no reply is read and no status event is raised.
        /// </summary>
        public void StartBootloader()
        {
            try
            {
                lock (this.lockPicWinUsb)
                {
                    this.picWinUsb.WritePipe(new byte[] { CmdStartBootloader });
                }
            }
            catch (Exception exception)
            {
                this.traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception.Message));
            }
        }

        /// <summary>
        /// Refreshes the parameters first because the sample count, start time, interval and raw
        /// flag come from them. Each request is the command plus a four-byte start index, and each
        /// reply is 64 bytes holding 32 16-bit samples. Any failure is traced and null is returned.
        /// </summary>
        public SampleList ReadSamples(TimeSpan waitBeforeRead)
        {
            try
            {
                lock (this.lockPicWinUsb)
                {
                    // Reentrant locking lets ReadParameter's TryEnter succeed while this thread
                    // already holds the lock.
                    if (!this.ReadParameter())
                    {
                        throw new UtlException("ReadParameter() failed");
                    }

                    byte[] dst = new byte[0x40];
                    byte[] request = new byte[] { CmdReadSamples, 0, 0, 0, 0 };
                    SampleList list = new SampleList(this.SamplingStartsAt, this.SamplingInterval, this.isRawData);
                    // Rounds up: 70 samples give 2 + 1 = 3 blocks, and 64 samples give exactly 2.
                    int blockCount = (this.totalSampleCount / 0x20) + ((this.totalSampleCount % 0x20 == 0) ? 0 : 1);
                    int blockIndex = 0;
                    // For 70 samples, i takes 0, 32 and 64; the last block uses 6 of its 32 words.
                    // With zero samples the loop is skipped and an empty list is returned.
                    for (int i = 0; i < this.totalSampleCount; i += 0x20)
                    {
                        // Progress is raised before each request, with indexes 0 to blockCount -
                        // 1.
                        if (this.DeviceBlockTransferedEvent != null)
                        {
                            this.DeviceBlockTransferedEvent(this, new BlockTransferedEventArgs(blockCount, blockIndex++));
                        }
                        BitConverter.GetBytes(i).CopyTo(request, 1);
                        this.picWinUsb.WritePipe(request);
                        // The lock is held for the whole transfer, sleeps included, so other
                        // commands wait and a ReadParameter from another thread returns false.
                        Thread.Sleep(waitBeforeRead);

                        int samplesInBlock = Math.Min(0x20, this.totalSampleCount - i);
                        int length = this.picWinUsb.ReadPipe(dst);
                        if (length != 0x40)
                        {
                            throw new UtlException(string.Format("ReadPipe expected {0} bytes, but returned {1}", 0x40, length));
                        }
                        for (int j = 0; j < samplesInBlock; j++)
                        {
                            // In converted mode a word of zero or below adds null to the list.
                            list.Add(this.BinaryToValue(BitConverter.ToInt16(dst, 2 * j)));
                        }
                    }
                    // One more event with index equal to blockCount marks completion; with zero
                    // samples this is the only event, as (0, 0).
                    if (this.DeviceBlockTransferedEvent != null)
                    {
                        this.DeviceBlockTransferedEvent(this, new BlockTransferedEventArgs(blockCount, blockIndex));
                    }
                    this.RaiseDeviceStatusChanged(enmDeviceStatusChanged.SamplesRead);
                    return list;
                }
            }
            catch (Exception exception)
            {
                this.traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception.Message));
                return null;
            }
        }

        /// <summary>
        /// A background thread does not keep the process alive; the block and result events are
        /// raised on that worker thread.
        /// </summary>
        public void BeginReadSamples(TimeSpan waitBeforeRead)
        {
            Thread thread = new Thread(new ParameterizedThreadStart(this.ThrdReadSamples)) { Name = "ThrdReadSamples", IsBackground = true };
            thread.Start(waitBeforeRead);
        }

        /// <summary>
        /// Returns NaN when the refresh fails, including when another thread holds the lock, and
        /// null when a refreshed sample cannot be converted.
        /// </summary>
        public float? RefreshCurrentSample()
        {
            try
            {
                return this.ReadParameter() ? this.BinaryToValue(this.currentSample) : new float?(float.NaN);
            }
            catch (Exception exception)
            {
                traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception.Message));
                return new float?(float.NaN);
            }
        }

        /// <summary>
        /// No reply is read, and isSampling is cleared locally without confirmation from the
        /// device.
        /// </summary>
        public void StopSampling()
        {
            try
            {
                lock (lockPicWinUsb)
                {
                    this.picWinUsb.WritePipe(new byte[] { CmdStopSampling });
                }

                this.isSampling = false;
                this.RaiseDeviceStatusChanged(enmDeviceStatusChanged.SamplingStopped);
            }
            catch (Exception exception)
            {
                this.traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception.Message));
            }
        }

        /// <summary>
        /// Writes project, location and operator as three packets, each 1 + maxTextLength bytes:
        /// the command, then the text in code page 1252, one byte per character, truncated to
        /// maxTextLength characters and zero padded. For maxTextLength 30, "Lab" gives a 31-byte
        /// packet with 27 trailing zeros. Each reply should match the packet length; a mismatch is
        /// traced and the next field is still written.
        /// </summary>
        public void StoreText(string project, string location, string operatr)
        {
            try
            {
                lock (this.lockPicWinUsb)
                {
                    Encoding encodingANSI = Encoding.GetEncoding(1252);
                    byte[] dst = new byte[100];
                    byte[] packet = new byte[1 + this.maxTextLength];
                    for (int i = 0; i < packet.Length; i++)
                    {
                        packet[i] = 0;
                    }
                    packet[0] = CmdWriteProject;
                    int count = Math.Min(this.maxTextLength, project.Length);
                    encodingANSI.GetBytes(project, 0, count, packet, 1);
                    this.picWinUsb.WritePipe(packet);
                    int length = this.picWinUsb.ReadPipe(dst);
                    if (length != packet.Length)
                    {
                        traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, string.Format("Project: ReadPipe expected {0} bytes, but returned {1}", packet.Length, length)));
                    }
                    // The buffer is zeroed again so bytes of a longer previous text do not remain
                    // after a shorter one.
                    for (int j = 0; j < packet.Length; j++)
                    {
                        packet[j] = 0;
                    }
                    packet[0] = CmdWriteLocation;
                    count = Math.Min(this.maxTextLength, location.Length);
                    encodingANSI.GetBytes(location, 0, count, packet, 1);
                    this.picWinUsb.WritePipe(packet);
                    length = this.picWinUsb.ReadPipe(dst);
                    if (length != packet.Length)
                    {
                        traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, string.Format("Location: ReadPipe expected {0} bytes, but returned {1}", packet.Length, length)));
                    }
                    for (int k = 0; k < packet.Length; k++)
                    {
                        packet[k] = 0;
                    }
                    packet[0] = CmdWriteOperator;
                    count = Math.Min(this.maxTextLength, operatr.Length);
                    encodingANSI.GetBytes(operatr, 0, count, packet, 1);
                    this.picWinUsb.WritePipe(packet);
                    length = this.picWinUsb.ReadPipe(dst);
                    if (length != packet.Length)
                    {
                        traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, string.Format("Name: ReadPipe expected {0} bytes, but returned {1}", packet.Length, length)));
                    }
                }
            }
            catch (Exception exception)
            {
                this.traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception.Message));
            }
        }

        /// <summary>
        /// Writes the texts, then a 10-byte start packet: command, uint32 start seconds at 1, int16
        /// interval in timeBase units at 5, int16 delay in timeBase units at 7 and a seconds offset
        /// at 9. It expects a 9-byte reply, tracing a mismatch without stopping, and then ends the
        /// session. The cached texts, start time, delay and sampling flag are set locally instead
        /// of being read back.
        /// </summary>
        public void StartSampling(string project, string location, string operatr, DateTime firstSampleAt, TimeSpan samplingInterval)
        {
            try
            {
                this.StoreText(project, location, operatr);

                // Seconds since 2000-01-01: a first sample at 2000-01-02 00:00 gives 86400.
                uint startSeconds = (uint)((firstSampleAt - new DateTime(2000, 1, 1)).Ticks / TimeSpan.TicksPerSecond);
                // Integer division truncates: 10 minutes with timeBase 10 gives 600 / 10 = 60, and
                // 65 seconds gives 6.
                short interval = (short)(samplingInterval.Ticks / TimeSpan.TicksPerSecond / this.timeBase);
                // Seconds until the current second reaches a multiple of timeBase: with timeBase
                // 10 at second 37 this is 10 - 7 = 3, and at second 40 it is 10, never 0.
                byte secondOffset = (byte)(this.timeBase - (DateTime.Now.Second % this.timeBase));

                // The delay to the first sample in timeBase units. It is kept within the Int16 range
                // before the cast, so a delay above 32767 units is sent as 32767 instead of wrapping.
                short delay = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, (firstSampleAt - DateTime.Now).Ticks / TimeSpan.TicksPerSecond / this.timeBase));
                // A start time already past gives a negative delay, which is sent as 0.
                if (delay < 0L)
                {
                    delay = 0;
                }

                byte[] buffer = new byte[10];
                buffer[0] = CmdStartSampling;
                BitConverter.GetBytes(startSeconds).CopyTo(buffer, 1);
                BitConverter.GetBytes(interval).CopyTo(buffer, 5);
                BitConverter.GetBytes(delay).CopyTo(buffer, 7);
                buffer[9] = secondOffset;


                lock(this.lockPicWinUsb)
                {
                    this.picWinUsb.WritePipe(buffer);

                    byte[] dst = new byte[100];
                    int length = this.picWinUsb.ReadPipe(dst);
                    // A wrong reply length is only traced; the session is still closed below.
                    if (length != 9)
                    {
                        traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, "ReadPipe expected 9 bytes, but returned {0}", length));
                    }
                    // The close-connection command is sent before the local connection is closed.
                    this.picWinUsb.WritePipe(new byte[] { CmdCloseConnection });
                    this.picWinUsb.Close();
                    // With the reference cleared, IsOnline is false and DeviceSpeed is Undefined
                    // until Open is called again.
                    this.picWinUsb = null;
                }
                // These fields are set only when every earlier step succeeded, since any exception
                // jumps to the catch.
                this.nameProject = project;
                this.nameLocation = location;
                this.nameOperator = operatr;
                this.startAt = startSeconds;
                this.startDelay = delay;
                this.isSampling = true;
                this.RaiseDeviceStatusChanged(enmDeviceStatusChanged.SamplingStarted);
            }
            catch (Exception caught)
            {
                this.traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, caught));
            }
        }

        /// <summary>
        /// False when the lock is held by another thread or an exchange fails.
        /// </summary>
        public bool Refresh()
        {
            return this.ReadParameter();
        }

        /// <summary>
        /// The bootloader operations are not supported by this class; each throws
        /// NotSupportedException.
        /// </summary>
        public void BootloaderDownloadCode(string hexFilePath)
        {
            throw new NotSupportedException();
        }

        public int BootloaderReadSerialNumber()
        {
            throw new NotSupportedException();
        }

        public void BootloaderWriteSerialNumber(short serNum)
        {
            throw new NotSupportedException();
        }

        public void BootloaderRestartCpu()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unboxes the TimeSpan passed to Thread.Start. The event is raised even when ReadSamples
        /// returned null after a failure.
        /// </summary>
        private void ThrdReadSamples(object tsWaitBeforeRead)
        {
            TimeSpan waitBeforeRead = (TimeSpan) tsWaitBeforeRead;
            SampleList sampleList = this.ReadSamples(waitBeforeRead);
            if (this.DeviceSampleListTransferedEvent != null)
            {
                this.DeviceSampleListTransferedEvent(this, new SampleListTransferedEventArgs(sampleList));
            }
        }

        /// <summary>
        /// Handlers run on the caller's thread, which for ReadSamples started by BeginReadSamples
        /// is the worker thread.
        /// </summary>
        private void RaiseDeviceStatusChanged(enmDeviceStatusChanged deviceStatusChange)
        {
            if (this.DeviceStatusChangedEvent != null)
            {
                this.DeviceStatusChangedEvent(this, new DeviceStatusChangedEventArgs(this, deviceStatusChange));
            }
        }

        /// <summary>
        /// Uses TryEnter, so it returns false at once, without a trace entry, when another thread
        /// holds the lock. It reads the 60-byte parameter block and then the three texts, returning
        /// true only after all four exchanges. On an exception the error is traced and false is
        /// returned, and fields assigned before the failure keep their new values.
        /// </summary>
        private bool ReadParameter()
        {
            try
            {
                // When the same thread already holds the lock, as inside ReadSamples or Open,
                // TryEnter succeeds because Monitor is reentrant.
                if(!Monitor.TryEnter(this.lockPicWinUsb))
                {
                    return false;
                }
                try
                {
                    byte[] dst = new byte[100];

                    this.picWinUsb.WritePipe(new byte[] { CmdReadParameter });

                    int length = this.picWinUsb.ReadPipe(dst);
                    if (length != 60)
                    {
                        throw new UtlException(string.Format("ReadPipe expected {0} bytes, but returned {1}", 60, length));
                    }
                    // Offsets in the reply: serial at 0, coefficients at 2, 6 and 10, quartz at
                    // 14, temperature offset at 15, start at 20, interval at 24, delay at 26, time
                    // base at 30, flags at 32 to 35, sample count at 40, current sample at 44,
                    // battery at 46 and 48, text limit at 52, battery resolution at 53, sample
                    // limit at 54; bytes between are skipped.
                    this.serialNumber = BitConverter.ToInt16(dst, 0);
                    this.steinhartHartA = BitConverter.ToSingle(dst, 2);
                    this.steinhartHartB = BitConverter.ToSingle(dst, 6);
                    this.steinhartHartC = BitConverter.ToSingle(dst, 10);
                    this.offsetQuartz = (sbyte)dst[14];
                    this.offsetTemperature = (float)((sbyte)dst[15] / 100.0);
                    this.startAt = BitConverter.ToUInt32(dst, 20);
                    this.sampleInterval = BitConverter.ToInt16(dst, 24);
                    this.startDelay = BitConverter.ToInt16(dst, 26);
                    this.timeBase = BitConverter.ToInt16(dst, 30);
                    this.isSampling = BitConverter.ToBoolean(dst, 32);
                    this.isFlatBattery = BitConverter.ToBoolean(dst, 33);
                    this.isInterrupted = BitConverter.ToBoolean(dst, 34);
                    this.isVirgin = BitConverter.ToBoolean(dst, 35);
                    this.totalSampleCount = BitConverter.ToInt32(dst, 40);
                    this.currentSample = BitConverter.ToInt16(dst, 44);
                    this.batteryVoltageBefore = BitConverter.ToInt16(dst, 46);
                    this.batteryVoltageAfter = BitConverter.ToInt16(dst, 48);
                    this.maxTextLength = dst[52];
                    this.batteryResolution = dst[53];
                    this.maxSampleCount = BitConverter.ToInt32(dst, 54);
                    // When any coefficient is nonzero but A is below 1e-9, all three are replaced
                    // by this fixed set; for example, A 0 with B 0.0002 is replaced, while all
                    // three zero is left alone and selects raw mode.
                    if (((this.steinhartHartA != 0f) || (this.steinhartHartB != 0f) || (this.steinhartHartC != 0f)) && (this.steinhartHartA < 1e-09))
                    {
                        this.steinhartHartA = 0.001399641f;
                        this.steinhartHartB = 0.000237893f;
                        this.steinhartHartC = 9.7e-08f;
                    }
                    // Decided after the replacement, so only an all-zero set from the device gives
                    // raw mode.
                    this.isRawData = ((this.steinhartHartA == 0f) && (this.steinhartHartB == 0f)) && (this.steinhartHartC == 0f);


                    Encoding encodingANSI = Encoding.GetEncoding(1252);

                    this.picWinUsb.WritePipe(new byte[] { CmdReadProject });
                    // The reply length is capped at maxTextLength; dst is reused and overwritten
                    // by each read.
                    length = Math.Min(this.maxTextLength, this.picWinUsb.ReadPipe(dst));
                    string strProject = encodingANSI.GetString(dst, 0, length);
                    // The text ends at the first NUL: a reply "Lab" followed by zeros gives "Lab",
                    // and a reply without NUL is kept whole.
                    this.nameProject = (strProject.IndexOf('\0') < 0) ? strProject : strProject.Substring(0, strProject.IndexOf('\0'));

                    this.picWinUsb.WritePipe(new byte[] { CmdReadLocation });
                    length = Math.Min(this.maxTextLength, this.picWinUsb.ReadPipe(dst));
                    string strLocation = encodingANSI.GetString(dst, 0, length);
                    this.nameLocation = (strLocation.IndexOf('\0') < 0) ? strLocation : strLocation.Substring(0, strLocation.IndexOf('\0'));

                    this.picWinUsb.WritePipe(new byte[] { CmdReadOperator });
                    length = Math.Min(this.maxTextLength, this.picWinUsb.ReadPipe(dst));
                    string strOperator = encodingANSI.GetString(dst, 0, length);
                    this.nameOperator = (strOperator.IndexOf('\0') < 0) ? strOperator : strOperator.Substring(0, strOperator.IndexOf('\0'));

                }
                finally
                {
                    // Released in finally so a failed exchange cannot leave the lock held; it is
                    // only reached after TryEnter succeeded.
                    Monitor.Exit(this.lockPicWinUsb);
                }

                return true;
            }
            catch (Exception exception)
            {
                traceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception.Message));
                return false;
            }
        }

        /// <summary>
        /// In raw mode the word is returned as is. Otherwise the word gives a resistance R = sample
        /// * 10000 / (4096 - sample), and the result is 1 / (A + B ln R + C ln^3 R) minus
        /// offsetTemperature. Words of zero or below give null.
        /// </summary>
        private float? BinaryToValue(short sample)
        {
            if (this.isRawData)
            {
                return new float?((float)sample);
            }
            if (sample > 0)
            {
                // Example: sample 2048 gives 2048 * 10000 / 2048 = 10000, and ln 10000 is about
                // 9.2103.
                double resistance = ((sample * 10000f) / ((float)(0x1000 - sample)));
                double lnResistance = Math.Log(resistance);
                // With the replacement set from ReadParameter and R 10000, the sum is about
                // 0.0036665, so the reciprocal is about 272.7 before the offset is subtracted.
                return new float?(((float)(1.0 / ((this.steinhartHartA + (this.steinhartHartB * lnResistance)) + (this.steinhartHartC * ((lnResistance * lnResistance) * lnResistance))))) - this.offsetTemperature);
            }
            return null;
        }

    }
}
