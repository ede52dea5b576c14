/*
 * Overrides the inherited FirmwareVersion property to report a fixed version built from two
 * constant bytes.
 */
namespace zalvoLix.Utl3Lib.UtlDevice
{
    using System.ComponentModel;

    public class UtlDevice0201 : UtlDevice0200
    {
        private const byte FirmwareVersionHb = 2;
        private const byte FirmwareVersionLb = 1;

        [Category("UTL Status")]
        public override string FirmwareVersion
        {
            get
            {
                // High and low bytes join with a dot, so 2 and 1 give "2.1".
                return string.Format("{0}.{1}", FirmwareVersionHb, FirmwareVersionLb);
            }
        }
    }
}
