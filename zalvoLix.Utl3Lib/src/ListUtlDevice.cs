using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using zalvoLix.Library.Traceing;
using zalvoLix.Utl3Lib.UtlDevice;
using zalvoLix.Utl3Lib.DeviceInterface;

namespace zalvoLix.Utl3Lib
{
   /// <summary>
   /// List of (open) UtlDevice
   /// </summary>
   public  class ListUtlDevice : BindingList<IUtlDevice>
   {
      private static readonly Guid s_InterfaceGuidUtl3 = new Guid("31415926-5358-9793-2384-626433832795");
      private readonly BindingList<TraceEntry> m_TraceEntryList = new BindingList<TraceEntry>();
      private IntPtr m_DeviceNotificationHandle = IntPtr.Zero;

      /// <summary>
      /// Evnet indicating that a IUtlDevice is opened
      /// </summary>
      public event EventHandler<UtlDeviceEventArgs> DeviceOpened;
      /// <summary>
      /// Evnet indicating that a IUtlDevice is closed
      /// </summary>
      public event EventHandler<UtlDeviceEventArgs> DeviceClosed;

      /// <summary>
      /// Scans for connected UTL-3 devices on USB and add/remove them from the list
      /// </summary>
      public void UtlRescan()
      {
         // Paths are compared by exact string equality against DevicePath of each open device, so
         // the same logger must come back with the same path for it to be matched rather than
         // opened twice.
         List<string> DevicePaths = UsbEnumerator.FindConnectedUsbDevices(s_InterfaceGuidUtl3);
         int AddCount = 0;
         int RemoveCount = 0;
         int ErrorCount = 0;

         // Counted before any open is attempted, so the trace reports every connected interface,
         // including ones that then fail to open.
         int AvailableUtlDevices = DevicePaths.Count;

         // Search for new devices  
         foreach (string DevicePath in DevicePaths)
         {
            bool Found = false;
            // A path already held by an open device is left alone; only unknown paths are opened.
            foreach (IUtlDevice UtlDevice in this)
            {
               if (UtlDevice.DevicePath == DevicePath)
               {
                  Found = true;
                  break;
               }
            }
            if (!Found)
            {
               // One logger that fails to open is traced and counted, and the scan carries on with
               // the remaining paths instead of aborting.
               try
               {
                  OpenUtlDevice(DevicePath);
                  // Counts a successful open call; the device only enters this list when it raises
                  // its DeviceOpened event.
                  AddCount++;
               }
               catch (Exception SomeException)
               {
                  m_TraceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, SomeException.Message));
                  ErrorCount++;
               }
            }
         }

         // Search for removed device
         List<IUtlDevice> UtlDeviceToRemove = new List<IUtlDevice>();
         foreach (IUtlDevice UtlDevice in this)
         {
            bool Found = false;
            foreach (string DevicePath in DevicePaths)
            {
               if (UtlDevice.DevicePath == DevicePath)
               {
                  Found = true;
                  break;
               }
            }
            if (!Found) UtlDeviceToRemove.Add(UtlDevice);
         }
         foreach (IUtlDevice UtlDevice in UtlDeviceToRemove)
         {
            // Closing is what removes the device from this list, through OnUtlDeviceClosed.
            UtlDevice.Close();
            RemoveCount++;
         }
         m_TraceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Information, "{0} devices connected on USB, {1} devices added, {2} devices removed, {3} devices failed to add",
            AvailableUtlDevices, AddCount, RemoveCount, ErrorCount));
      }

      /// <summary>
      /// Opens an IUtlDevice
      /// </summary>
      /// <param name="devicePath"></param>
      private void OpenUtlDevice(string devicePath)
      {
         // Null outside the probing phase, so the catch block closes the probe connection only
         // while it is still open.
         PicWinUsb PicWinUsbDevice = null;

         try
         {
            PicWinUsbDevice = new PicWinUsb();
            PicWinUsbDevice.Open(devicePath);
            // Get UTL IO descriptor and close PicWinUsb object
            // Reset io data pin to disable io output and to get the byte count in the UTL IO descriptor
            PicWinUsbDevice.WritePipe(new byte[] { 0x01 });
            // Larger than the two bytes expected, so a longer answer shows up as a wrong length
            // instead of being cut to fit.
            byte[] dIoData = new byte[10]; // receive buffer
            int iIoDataLength = PicWinUsbDevice.ReadPipe(dIoData);
            // The two bytes hold the version in little-endian order, low byte first and high byte
            // second.
            if (iIoDataLength != 2) throw new UtlException(string.Format("ReadPipe expected 2 bytes, but {0} are returned", iIoDataLength));
            // The probe connection is closed before the device-specific class opens the same path
            // itself.
            PicWinUsbDevice.Close();
            PicWinUsbDevice = null;
         
            // Decide which type of class inherited from IUtlDevice to create
            bool OldVersion;
            // The top bit of the high byte marks a device running the UTL bootloader; it must be
            // cleared before decoding, or 0x8100 would not match case 0x0100.
            if ((dIoData[1] & 0x80) == 0x80)
            {
               dIoData[1] &= 0x7F;  // remove flag before decoding version
               OldVersion = true;
            }
            else
            {
               OldVersion = false;
            }
            // Little-endian on x86, so bytes {0x01, 0x01} give 0x0101, shown in messages as 1.01.
            UInt16 Version = BitConverter.ToUInt16(dIoData, 0);
            IUtlDevice pNewDevice;
            if (OldVersion)
            {
               // Old version with UTL bootloader
               switch (Version)
               {
                  case 0x0100:
                     pNewDevice = new UtlBootloader0100();
                     break;
                  default:
                     // Major is the high byte and minor the low byte printed with two digits, so
                     // 0x0003 reads 0.03.
                     throw new UtlException(string.Format("UTL-3 device with UTL bootloader version {0}.{1:00} detected.  This version is not supported by this software",
                        Convert.ToByte(Version >> 8), unchecked((byte)Version)));

               }
            }
            else
            {
               switch (Version)
               {
                  case 0x0003:
                     pNewDevice = new UtlDevice0003();
                     break;
                  case 0x0100:
                     pNewDevice = new UtlDevice0100();
                     break;
                  case 0x0101:
                     pNewDevice = new UtlDevice0101();
                     break;
                  case 0x0102:
                     pNewDevice = new UtlDevice0102();
                     break;
                  case 0x0103:
                     pNewDevice = new UtlDevice0103();
                     break;
                  case 0x0104:
                     pNewDevice = new UtlDevice0104();
                     break;
                  case 0x0105:
                     pNewDevice = new UtlDevice0105();
                     break;
                  case 0x0200:
                     pNewDevice = new UtlDevice0200();
                     break;
                  case 0x0201:
                     pNewDevice = new UtlDevice0201();
                     break;
                  default:
                     throw new UtlException(string.Format("UTL-3 device with UTL firmware version {0}.{1:00} detected.  This version is not supported by this software",
                        Convert.ToByte(Version >> 8), unchecked((byte)Version)));

               }
            }
            // Register event handler
             pNewDevice.DeviceOpened += new EventHandler<EventArgs>(OnUtlDeviceOpened);
            pNewDevice.DeviceClosed += new EventHandler<EventArgs>(OnUtlDeviceClosed);

            // Open the new device
            pNewDevice.Open(devicePath);
         }
         catch(Exception)
         {
            // After the probe has been closed, this is null and an exception from the
            // device-specific Open leaves cleanup to that class.
            if (PicWinUsbDevice != null)
            {
               PicWinUsbDevice.Close();
            }
            throw;
         }         
      }

      /// <summary>
      /// List of traces that occured in the WinUsb layer.  
      /// It is not garantied that this tarces are serialized.
      /// </summary>
      public BindingList<TraceEntry> TraceEntryList
      {
         get { return m_TraceEntryList; }
      }

      #region Attach and remove devices
      
      /// <summary>
      /// Event that indicate that a UTL-3 device is opened successful
      /// </summary>
      /// <param name="sender">This object (type IUtlDevice)</param>
      /// <param name="e">never used</param>
      private void OnUtlDeviceOpened(object sender, EventArgs e)
      {
         // Senders that are not IUtlDevice are ignored.
         IUtlDevice UtlDevice = sender as IUtlDevice;
         if (UtlDevice != null)
         {
            int Index = IndexOf(UtlDevice);
            // The IndexOf check keeps a device from being listed twice if it raises DeviceOpened
            // more than once.
            if (Index == -1) Add(UtlDevice);
            if (DeviceOpened != null) DeviceOpened(sender, new UtlDeviceEventArgs(UtlDevice));
         }
      }

      /// <summary>
      /// Event that indicate that a UTL-3 device is closed
      /// </summary>
      /// <param name="sender">This object (type IUtlDevice)</param>
      /// <param name="e">never used</param>
      private void OnUtlDeviceClosed(object sender, EventArgs e)
      {
         IUtlDevice UtlDevice = sender as IUtlDevice;
         if (UtlDevice != null)
         {
            // The handlers are detached even when the device is not in the list, so a closed
            // device never raises events into this list again.
            int Index = IndexOf(UtlDevice);
            if (Index >= 0)
            {
               RemoveAt(Index);
            }
            // Unregister event handler
             UtlDevice.DeviceOpened -= new EventHandler<EventArgs>(OnUtlDeviceOpened);
            UtlDevice.DeviceClosed -= new EventHandler<EventArgs>(OnUtlDeviceClosed);
            if (DeviceClosed != null) DeviceClosed(sender, new UtlDeviceEventArgs(UtlDevice));
         }
      }
      
      /// <summary>
      /// Register windows events for device attaching and removing
      /// </summary>
      /// <param name="form">Form that is listening for device changes</param>
      public void RegisterDeviceEvent(Form form)
      {
         // Create buffer for registering for device events.
         DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface = new DEV_BROADCAST_DEVICEINTERFACE();

         try
         {
            // Unregister from device event if it was registered before
            UnregisterDeviceEvent();
            // dbcc_size must hold the marshalled size of the structure for
            // RegisterDeviceNotification to accept it.
            int InterfaceDevBroadcastDeviceInterfaceSize = Marshal.SizeOf(devBroadcastDeviceInterface);

            // Set all values in buffer for device event registration
            devBroadcastDeviceInterface.dbcc_size = InterfaceDevBroadcastDeviceInterfaceSize;
            devBroadcastDeviceInterface.dbcc_reserved = 0;
            devBroadcastDeviceInterface.dbcc_devicetype = DeviceInterfaceImports.DBT_DEVTYP_DEVICEINTERFACE;
            devBroadcastDeviceInterface.dbcc_classguid = s_InterfaceGuidUtl3;

            // Allocate memory for registering device events
            IntPtr Buffer = Marshal.AllocHGlobal(InterfaceDevBroadcastDeviceInterfaceSize);
            // Only the GUID filter is passed; notifications arrive as WM_DEVICECHANGE messages to
            // the form's window, which has to call UtlRescan itself.
            Marshal.StructureToPtr(devBroadcastDeviceInterface, Buffer, true);

            // Register device events for the window handle of the form
            m_DeviceNotificationHandle = DeviceInterfaceImports.RegisterDeviceNotification(form.Handle, Buffer, 0);

            // Update device information structure from registration results
            Marshal.PtrToStructure(Buffer, devBroadcastDeviceInterface);
            // The buffer is freed before the handle is checked, so the throw after it does not
            // leak it.
            Marshal.FreeHGlobal(Buffer);
            if (m_DeviceNotificationHandle == IntPtr.Zero) throw new UtlException("Registering device class for change notification failed");
         }
         catch(Exception Exc)
         {
            m_TraceEntryList.Add(TraceHandler.DateTimeTrace(enmMessageSeverity.Error, Exc.Message));
            throw;
         }
      }
      /// <summary>
      /// Unregister windows events for chnages of opened UTL-3 devices
      /// </summary>
      public void UnregisterDeviceEvent()
      {
         // If already done nothing
         if (m_DeviceNotificationHandle != IntPtr.Zero)
         {
            // Remove registration of device events
            DeviceInterfaceImports.UnregisterDeviceNotification(m_DeviceNotificationHandle);
            // Reset so a second call, or a new registration, does not unregister a stale handle.
            m_DeviceNotificationHandle = IntPtr.Zero;
         }
      }

      #endregion
   }
}
