namespace zalvoLix.Utl3Lib.UtlDevice
{
    /// <summary>
    /// UTL-3 logger with firmware 1.00.
    /// </summary>
    public class UtlDevice0100 : UtlDevice0200
    {
        public override string FirmwareVersion
        {
            get { return "1.0"; }
        }
    }
}
