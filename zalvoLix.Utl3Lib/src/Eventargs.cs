/*
 * Immutable event-argument classes that carry device, transfer, sample-list and bootloader data to
 * event handlers; each constructor copies its arguments into properties whose setters are private,
 * so handlers can only read them.
 */
using System;

namespace zalvoLix.Utl3Lib
{
    public class UtlDeviceEventArgs : EventArgs
    {
        public UtlDevice.IUtlDevice UtlDevice { get; private set; }

        /// <summary>
        /// The device reference is stored as given, with no null check.
        /// </summary>
        public UtlDeviceEventArgs(UtlDevice.IUtlDevice utlDevice)
        {
            UtlDevice = utlDevice;
        }
    }

    public class BlockTransferedEventArgs : EventArgs
    {
        public int BlocksTotal { get; private set; }
        public int BlocksTransfered { get; private set; }

        /// <summary>
        /// Both counts are stored unchecked, so a handler that computes a fraction from them must
        /// handle a BlocksTotal of zero itself.
        /// </summary>
        public BlockTransferedEventArgs(int blocksTotal, int blocksTransfered)
        {
            BlocksTotal = blocksTotal;
            BlocksTransfered = blocksTransfered;
        }
    }

    public class SampleListTransferedEventArgs : EventArgs
    {
        public SampleList SampleList { get; private set; }

        public SampleListTransferedEventArgs(SampleList sampleList)
        {
            SampleList = sampleList;
        }
    }

    public class DeviceStatusChangedEventArgs : EventArgs
    {
        public UtlDevice.IUtlDevice UtlDevice { get; private set; }

        public enmDeviceStatusChanged DeviceStatusChange { get; private set; }

        /// <summary>
        /// Carries both the affected device and the kind of change.
        /// </summary>
        public DeviceStatusChangedEventArgs(UtlDevice.IUtlDevice utlDevice, enmDeviceStatusChanged deviceStatusChange)
        {
            UtlDevice = utlDevice;
            DeviceStatusChange = deviceStatusChange;
        }
    }

    public class BootloadProgressEventArgs : EventArgs
    {
        public int RecordCount { get; private set; }
        public int CurrentRecord { get; private set; }

        public BootloaderTransmissionState BootloaderTransmissionState { get; private set; }

        /// <summary>
        /// Record counts and transmission state are stored exactly as passed, with no range check
        /// between currentRecord and recordCount.
        /// </summary>
        public BootloadProgressEventArgs(int recordCount, int currentRecord, BootloaderTransmissionState bootloaderTransmissionState)
        {
            RecordCount = recordCount;
            CurrentRecord = currentRecord;
            BootloaderTransmissionState = bootloaderTransmissionState;
        }
    }
}
