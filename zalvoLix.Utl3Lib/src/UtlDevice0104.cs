using zalvoLix;
using zalvoLix.Library.Utilities;
namespace zalvoLix.Utl3Lib
{
    /// <summary>
    /// UTL3 Device
    /// This device has the following channels:
    /// 0x01:0x04 A Analog Out
    /// </summary>
    class UtlDevice0104 : UtlDevice0101
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UtlDevice0104()
        {
        }
    }
}
