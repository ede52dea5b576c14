using zalvoLix.Library.Utilities;
using zalvoLix;

namespace zalvoLix.Utl3Lib
{
    /// <summary>
    /// UTL3 Device
    /// This device has the following channels:
    /// 0x01:0x02 A Analog Out
    /// </summary>
    class UtlDevice0102 : UtlDevice0101
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UtlDevice0102()
        {
        }
    }
}
