namespace zalvoLix.Utl3Lib.UtlDevice
{
    /// <summary>
    /// UTL-3 logger with firmware 0.03.
    /// </summary>
    public class UtlDevice0003 : UtlDevice0200
    {
        public override string FirmwareVersion
        {
            get { return "0.3"; }
        }
    }
}
