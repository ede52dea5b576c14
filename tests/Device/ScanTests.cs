using System;
using System.Linq;
using Xunit;
using zalvoLix.Utl3Lib;
using zalvoLix.Utl3Lib.UtlDevice;

namespace zalvoLix.Tests.Device
{
    public class ScanTests
    {
        [Fact]
        public void RescanOpensNewClosesUnpluggedAndGoesOnAfterUnsupported()
        {
            int[] ids = SimulatedLoggers.Plug("2.00 5", "3.00", "1.03");
            ListUtlDevice list = new ListUtlDevice();
            list.UtlRescan();
            Assert.Equal(new[] { ids[0], ids[2] }, list.Select(d => d.SerialNumber).OrderBy(s => s));
            Assert.Contains(list.TraceEntryList, t => t.Message.Contains("firmware version 3.00"));
            Assert.EndsWith("3 devices connected on USB, 2 devices added, 0 devices removed, 1 devices failed to add", list.TraceEntryList.Last().Message);
        }
    }
}
