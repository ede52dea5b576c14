namespace zalvoLix.Utl3Lib
{
    /// <summary>
    /// Window messages both programs watch for plug and unplug of loggers.
    /// </summary>
    public static class UsbLibWrapper
    {
        public const int WM_DEVICECHANGE = 0x0219;
    }
}
