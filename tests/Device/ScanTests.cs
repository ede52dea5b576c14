/*
 * Checks how the device list handles a rescan, how opening a USB path by an unknown name fails,
 * and how device-change notification for a window is registered and released. The rescan test runs
 * three rescans in order on one list, so each check depends on what the previous rescan left: four
 * loggers plugged, then one, then the same one again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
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
            // Of the four loggers, the one reporting firmware 3.00 is expected to be refused and
            // traced as a failed add, while the scan goes on and opens the other three.
            int[] ids = SimulatedLoggers.Plug("2.00 5", "3.00", "1.03", "0.03");
            ListUtlDevice list = new ListUtlDevice();
            List<IUtlDevice> closed = new List<IUtlDevice>();
            list.DeviceClosed += (s, e) => closed.Add(e.UtlDevice);
            list.UtlRescan();
            Assert.Equal(new[] { ids[0], ids[2], ids[3] }, list.Select(d => d.SerialNumber).OrderBy(s => s));
            Assert.Equal(new[] { "2.0", "1.3", "0.3" }, list.Select(d => d.FirmwareVersion));
            Assert.Contains(list.TraceEntryList, t => t.Message.Contains("firmware version 3.00"));
            Assert.EndsWith("4 devices connected on USB, 3 devices added, 0 devices removed, 1 devices failed to add", list.TraceEntryList.Last().Message);

            IUtlDevice kept = list[0];
            // With only the first logger left, the rescan keeps the same instance and raises
            // DeviceClosed for each of the two others.
            SimulatedLoggers.Set(ids[0] + " 2.00");
            list.UtlRescan();
            Assert.Equal(new[] { kept }, list);
            Assert.Equal(2, closed.Count);
            Assert.False(closed[0].IsOnline);
            Assert.EndsWith("1 devices connected on USB, 0 devices added, 2 devices removed, 0 devices failed to add", list.TraceEntryList.Last().Message);
            list.UtlRescan();
            Assert.Equal(new[] { kept }, list);
        }

        [Fact]
        public void OpenOfUnknownPathFailsAtCreateFile()
        {
            PicWinUsb usb = new PicWinUsb();
            // The failure is reported from the first step of opening, and the object stays closed;
            // Close on a never-opened object must not throw.
            PicWinUsbException e = Assert.Throws<PicWinUsbException>(() => usb.Open(@"\\?\usb#nothing"));
            Assert.Contains("Step 1", e.Message);
            Assert.False(usb.IsOpen);
            usb.Close();
        }

        [Fact]
        public void RegisterAndUnregisterDeviceEvent()
        {
            ListUtlDevice list = new ListUtlDevice();
            using (Form form = new Form())
            {
                // The handle is private, so it is read by reflection.
                System.Reflection.FieldInfo handle = typeof(ListUtlDevice).GetField("m_DeviceNotificationHandle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                list.RegisterDeviceEvent(form);
                // Each call is made twice, so repeats must be harmless and, per the last check,
                // add no trace entries.
                list.RegisterDeviceEvent(form);
                Assert.NotEqual(IntPtr.Zero, handle.GetValue(list));
                list.UnregisterDeviceEvent();
                list.UnregisterDeviceEvent();
                Assert.Equal(IntPtr.Zero, handle.GetValue(list));
            }
            Assert.Empty(list.TraceEntryList);
        }
    }
}
