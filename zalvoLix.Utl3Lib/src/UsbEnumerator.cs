using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using zalvoLix.Utl3Lib.DeviceInterface;

namespace zalvoLix.Utl3Lib
{
    /// <summary>
    /// Provides access to the device Interface classes.
    /// </summary>
    public static class UsbEnumerator
    {
        /// <summary>
        /// Find out how many USB-devices matching your Custom InterfaceID are 
        /// present on the system
        /// </summary>
        /// <param name="interfaceGuid">
        /// The CustomID.
        /// </param>
        /// <returns>
        /// A List of devicepathts of the found devices.
        /// </returns>
        public static List<string> FindConnectedUsbDevices(Guid interfaceGuid)
        {
           SP_DEVICE_INTERFACE_DATA spDeviceInterfaceData = new SP_DEVICE_INTERFACE_DATA();
           IntPtr pDeviceInfoSet = IntPtr.Zero;

           try
           {
              List<string> DevicePaths = new List<string>();

              // Now retrieve a pointer to the device information record for the device we're looking for.
              pDeviceInfoSet = DeviceInterfaceImports.SetupDiGetClassDevs(ref interfaceGuid, null, IntPtr.Zero, DeviceInterfaceImports.DIGCF_DEVICEINTERFACE | DeviceInterfaceImports.DIGCF_PRESENT);

              uint MemberIndex = 0;
              spDeviceInterfaceData.cbSize = Marshal.SizeOf(spDeviceInterfaceData);
              // Enumeration stops when the call fails at the first index past the last interface.
              while (DeviceInterfaceImports.SetupDiEnumDeviceInterfaces(pDeviceInfoSet,
                  IntPtr.Zero, ref interfaceGuid, MemberIndex, ref spDeviceInterfaceData))
              {
                 int RequiredSize;

                 // For this device interface get the size of the data structure ( a variable size structure ) 
                 // We don't need this size as we always use the same structure here because only of the file system).
                 DeviceInterfaceImports.SetupDiGetDeviceInterfaceDetail(
                     pDeviceInfoSet,
                     ref spDeviceInterfaceData,
                     IntPtr.Zero,
                     0,
                     out RequiredSize,
                     IntPtr.Zero);

                 // Initalize a usb device interface detail data buffer (for use with APIs)
                 // starting with the fixed size component the device path has to follow behind.
                 SP_DEVICE_INTERFACE_DETAIL_DATA spDeviceInterfaceDetailData = new SP_DEVICE_INTERFACE_DETAIL_DATA();
                 // cbSize is the fixed header size the API expects: 8 for 64-bit and 5 for 32-bit
                 // processes, not the size of the managed structure.
                 spDeviceInterfaceDetailData.cbSize = (IntPtr.Size == 8) ? 8 : 5;

                 // get the data structure for the device interface. 
                 // This will tell us the device path which we need to hand over to 
                 // CreateFile when we want to open the device. 
                 // We need to work with the device path because it is possible to have multiple 
                 // devices connected with the same GUID. 
                 // Then we might have only this device path to distinguish the different devices
                 bool Result = DeviceInterfaceImports.SetupDiGetDeviceInterfaceDetail(
                     pDeviceInfoSet,
                     ref spDeviceInterfaceData,
                     ref spDeviceInterfaceDetailData,
                     RequiredSize,
                     out RequiredSize,
                     IntPtr.Zero);

                 // A single failing interface aborts the whole scan.
                 if (!Result) throw new UtlException("SetupDiGetDeviceInterfaceDetail failed");

                 // Add the path of the interface detail data and the path to the internalList
                 DevicePaths.Add(spDeviceInterfaceDetailData.DevicePath);

                 ++MemberIndex;
              }

              return DevicePaths;
           }
           catch (Exception Exc)
           {
              // The failure is traced and then rethrown, so the caller still sees it.
              Trace.WriteLine(string.Format("UsbEnumerator: {0} occured, Message={1}", Exc.GetType(), Exc.Message));
              throw;
           }
           finally
           {
              // Clean up the SetupDiGetClassDevs handle, also when the scan fails.
              DeviceInterfaceImports.SetupDiDestroyDeviceInfoList(pDeviceInfoSet);
           }
        }
    }
}
