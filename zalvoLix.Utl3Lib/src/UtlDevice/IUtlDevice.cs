/*
 * Gives the programs one view of a logger, whether it runs its firmware or its bootloader. Events
 * report open and close, status changes, block and sample-list transfers, and bootload progress.
 * The read-only properties expose the logger's state, and the methods send commands. The
 * Bootloader methods belong to bootloader mode: CtlUtlBootloader calls them and listens to
 * DeviceBootloadProgress for its progress bar.
 */
namespace zalvoLix.Utl3Lib.UtlDevice
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// A UTL-3 logger as the programs see it, in firmware or in bootloader mode.
    /// </summary>
    public interface IUtlDevice
    {
        event EventHandler<EventArgs> DeviceOpened;
        event EventHandler<EventArgs> DeviceClosed;
        event EventHandler<DeviceStatusChangedEventArgs> DeviceStatusChanged;
        event EventHandler<BlockTransferedEventArgs> DeviceBlockTransfered;
        event EventHandler<SampleListTransferedEventArgs> DeviceSampleListTransfered;
        /// <summary>
        /// CtlUtlBootloader moves its handler on and off this event whenever its device is
        /// replaced.
        /// </summary>
        event EventHandler<BootloadProgressEventArgs> DeviceBootloadProgress;
        string DevicePath { get; }
        enmUsbDeviceSpeed DeviceSpeed { get; }
        bool IsOnline { get; }
        string FirmwareVersion { get; }
        bool IsVirgin { get; }
        bool IsSampling { get; }
        bool IsFlatBattery { get; }
        bool IsSamplingInterrupted { get; }
        bool IsBootloader { get; }
        bool IsBootloaderAvailable { get; }
        bool IsControllerInstalled { get; }
        short BatteryVoltageBefore { get; }
        short BatteryVoltageAfter { get; }
        ushort ChecksumFirmware { get; }
        ushort ChecksumSoftware { get; }
        int MaxSizeProject { get; }
        int MaxSizeLocation { get; }
        int MaxSizeOperator { get; }
        int MaxSamples { get; }
        /// <summary>
        /// An int, while BootloaderWriteSerialNumber takes a short, so callers have to narrow the
        /// value themselves.
        /// </summary>
        int SerialNumber { get; }
        float[] SteinhartHartCoefficients { get; }
        bool IsRawData { get; }
        string Project { get; }
        string Location { get; }
        string Name { get; }
        int OffsetQuartz { get; }
        float OffsetTemperature { get; }
        DateTime SamplingStartsAt { get; }
        TimeSpan SamplingInterval { get; }
        TimeSpan StartDelay { get; }
        int NumberOfSamples { get; }
        Sample CurrentSample { get; }
        short CurrentSampleRaw { get; }
        /// <summary>
        /// A BindingList, so controls bound to it follow added entries.
        /// </summary>
        BindingList<zalvoLix.Library.Traceing.TraceEntry> TraceEntryList { get; }
        void Open(string usbDevicePath);
        void Close();
        void SetAdminParameters(float steinhartHartA, float steinhartHartB, float steinhartHartC, int serialNum, int offsetQuarz, float offsetTemp);
        void GetSteinhartHartCoefficients(out float steinhartHartA, out float steinhartHartB, out float steinhartHartC);
        void ClearAndTestMemory();
        void ClearAllData();
        void StartBootloader();
        /// <summary>
        /// Returns the list directly, while the Begin variant below returns nothing.
        /// </summary>
        SampleList ReadSamples(TimeSpan waitBeforeRead);
        void BeginReadSamples(TimeSpan waitBeforeRead);
        float? RefreshCurrentSample();
        void StopSampling();
        void StoreText(string project, string location, string operatr);
        void StartSampling(string project, string location, string operatr, DateTime firstSampleAt, TimeSpan samplingInterval);
        bool Refresh();
        void BootloaderDownloadCode(string hexFilePath);
        /// <summary>
        /// CtlUtlBootloader ignores this return value and rereads SerialNumber.
        /// </summary>
        int BootloaderReadSerialNumber();
        void BootloaderWriteSerialNumber(short serNum);
        void BootloaderRestartCpu();
    }
}
