namespace zalvoLix.Utl3Lib
{
    /// <summary>
    /// USB speed of an opened device; Undefined (0) while it is offline.
    /// </summary>
    public enum enmUsbDeviceSpeed
    {
        Undefined = 0,
        Low,
        Full,
        High
    }

    /// <summary>
    /// What changed on a device, carried by DeviceStatusChangedEventArgs.
    /// </summary>
    public enum enmDeviceStatusChanged
    {
        AdminParmsChanged,
        MemoryCleared,
        SamplesRead,
        SamplingStopped,
        SamplingStarted
    }

    /// <summary>
    /// State of a hex file transfer to the bootloader.
    /// </summary>
    public enum BootloaderTransmissionState
    {
        Started,
        Transmitting,
        Finished,
        Failed
    }

    /// <summary>
    /// Unit samples are shown in; settings and files hold the name.
    /// </summary>
    public enum enmTemperatureUnit
    {
        Kelvin,
        Celsius,
        Fahrenheit
    }
}
