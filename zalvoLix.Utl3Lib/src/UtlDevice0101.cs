namespace zalvoLix.Utl3Lib
{
    /// <summary>
    /// UTL-3 logger with firmware 1.01; the loggers with 1.02 to 1.05 derive from it, and the
    /// version is read from the class name.
    /// </summary>
    public class UtlDevice0101 : UtlDevice.UtlDevice0200
    {
        public override string FirmwareVersion
        {
            get
            {
                string version = GetType().Name.Substring(GetType().Name.Length - 4);
                return string.Format("{0}.{1}", int.Parse(version.Substring(0, 2)), int.Parse(version.Substring(2, 2)));
            }
        }
    }
}
