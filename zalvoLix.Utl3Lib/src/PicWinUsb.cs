using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using zalvoLix.Utl3Lib.DeviceInterface;

namespace zalvoLix.Utl3Lib
{
    /// <summary>
    /// Thin WinUSB wrapper with one bulk OUT pipe (0x01) and one bulk IN pipe (0x81); open is
    /// CreateFile followed by WinUsb_Initialize.
    /// </summary>
    public class PicWinUsb
    {
        #region Structs, enums and P/Invoke calls

        // kernel32 functions are stored in accordance to the directions of "USB-Dev-Module-v1p1i" (= WinUsb in windows driver developing environment)
        // user32 functions are stored in accordance to the directions of "Serial-Dev-Module-v2p14a" (= DeviceInterfaceImports in this project)

        // "winUsb.h"
        // Structures
        internal struct USB_CONFIGURATION_DESCRIPTOR
        {
            internal byte bLength;
            internal byte bDescriptorType;
            internal UInt16 wTotalLength;
            internal byte bNumInterfaces;
            internal byte bConfigurationValue;
            internal byte iConfiguration;
            internal byte bmAttributes;
            internal byte MaxPower;
        }

        internal struct USB_INTERFACE_DESCRIPTOR
        {
            internal byte bLength;
            internal byte bDescriptorType;
            internal byte bInterfaceNumber;
            internal byte bAlternateSetting;
            internal byte bNumEndpoints;
            internal byte bInterfaceClass;
            internal byte bInterfaceSubClass;
            internal byte bInterfaceProtocol;
            internal byte iInterface;
        }

        /// <summary>
        /// Pack = 1 keeps the 8-byte layout of the USB setup packet with no padding between fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct WINUSB_SETUP_PACKET
        {
            internal byte RequestType;
            internal byte Request;
            internal UInt16 Value;
            internal UInt16 Index;
            internal UInt16 Length;
        }

        internal struct WINUSB_PIPE_INFORMATION
        {
            internal USBD_PIPE_TYPE PipeType;
            internal byte PipeId;
            internal UInt16 MaximumPacketSize;
            internal byte Interval;
        }

        // enums
        internal enum USB_DEVICE_SPEED
        {
            UsbLowSpeed,
            UsbFullSpeed,
            UsbHighSpeed
        }

        internal enum POLICY_TYPE
        {
            SHORT_PACKET_TERMINATE = 1,
            AUTO_CLEAR_STALL,
            PIPE_TRANSFER_TIMEOUT,
            IGNORE_SHORT_PACKETS,
            ALLOW_PARTIAL_READS,
            AUTO_FLUSH,
            RAW_IO
        }

        internal enum USBD_PIPE_TYPE
        {
            UsbdPipeTypeControl,
            UsbdPipeTypeIsochronous,
            UsbdPipeTypeBulk,
            UsbdPipeTypeInterrupt
        }

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern bool WinUsb_Free(IntPtr InterfaceHandle);

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern bool WinUsb_Initialize(
            IntPtr DeviceHandle, out IntPtr InterfaceHandle);

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern bool WinUsb_ControlTransfer(
            int InterfaceHandle,
            WINUSB_SETUP_PACKET SetupPacket,
            ref byte Buffer,
            UInt32 BufferLength,
            ref UInt32 LengthTransferred,
            IntPtr Overlapped);

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern bool WinUsb_QueryDeviceInformation(
            IntPtr InterfaceHandle,
            UInt32 InformationType,
            ref UInt32 BufferLength,
            ref byte Buffer);

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern bool WinUsb_QueryInterfaceSettings(
            IntPtr InterfaceHandle,
            byte AlternateInterfaceNumber,
            ref USB_INTERFACE_DESCRIPTOR UsbAltInterfaceDescriptor);

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern bool WinUsb_QueryPipe(
            IntPtr InterfaceHandle,
            byte AlternateInterfaceNumber,
            byte PipeIndex,
            ref WINUSB_PIPE_INFORMATION PipeInformation);

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern bool WinUsb_ReadPipe(
            IntPtr InterfaceHandle,
            byte PipeID,
            byte[] Buffer,
            UInt32 BufferLength,
            out UInt32 LengthTransferred,
            IntPtr Overlapped);

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern bool WinUsb_SetPipePolicy(
            IntPtr InterfaceHandle,
            byte PipeID,
            UInt32 PolicyType,
            UInt32 ValueLength,
            ref byte Value);

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern bool WinUsb_SetPipePolicy(
            IntPtr InterfaceHandle,
            byte PipeID,
            UInt32 PolicyType,
            UInt32 ValueLength,
            ref UInt32 Value);

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern bool WinUsb_WritePipe(
            IntPtr InterfaceHandle,
            byte PipeID,
            byte[] Buffer,
            UInt32 BufferLength,
            out UInt32 LengthTransferred,
            IntPtr Overlapped);
        #endregion


        /// <summary>
        /// Information type for WinUsb_QueryDeviceInformation that returns the device speed as one
        /// byte.
        /// </summary>
        internal const UInt32 DEVICE_SPEED = 1;
        /// <summary>
        /// Set in an endpoint address for IN endpoints, as in 0x81.
        /// </summary>
        internal const byte USB_ENDPOINT_DIRECTION_MASK = 0x80;

        /// <summary>
        /// Handle to the opened device object.  Needed for most method calls.
        /// </summary>
        private IntPtr m_hWinUsb = IntPtr.Zero;

        /// <summary>
        /// Handle used to open the device object.
        /// </summary>
        private IntPtr m_hDevice = IntPtr.Zero;


      #region Public properties and events
      /// <summary>
      /// Evnet indicating that the PicWinUsb is opened
      /// </summary>
      public event EventHandler<EventArgs> PicWinUsbOpened;
      /// <summary>
      /// Evnet indicating that the PicWinUsb is closed
      /// </summary>
      public event EventHandler<EventArgs> PicWinUsbClosed;


      /// <summary>
      /// Path of the device that is opened
      /// </summary>
      public string DevicePath { get; private set; }

      /// <summary>
      /// Speed of the opened device
      /// </summary>
      public enmUsbDeviceSpeed Speed { get; private set; }
      #endregion

      #region Open and close
      /// <summary>
      /// Tries to connect to a device.
      /// </summary>
      public void Open(string devicePath)
      {
            // Set before CreateFile so exceptions and traces can carry the path even when opening
            // fails.
            DevicePath = devicePath;
            // FILE_FLAG_OVERLAPPED | FILE_ATTRIBUTE_NORMAL
            m_hDevice = DeviceInterfaceImports.CreateFile(devicePath,
            System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite,
            IntPtr.Zero, System.IO.FileMode.Open, 0x40000080u, (IntPtr)0);

            // CreateFile fails with INVALID_HANDLE_VALUE (-1), which is not kept, so Close does not
            // close it. When a later step fails the device handle is left set, so a caller must
            // still call Close to release it.
            if (m_hDevice == (IntPtr)(-1))
            {
               m_hDevice = IntPtr.Zero;
               throw new PicWinUsbException("Step 1 failed: CreateFile", devicePath);
            }

            IntPtr hWinUsb;
            bool Success = WinUsb_Initialize(m_hDevice, out hWinUsb);
            if (!Success || hWinUsb == IntPtr.Zero) 
                throw new PicWinUsbException("Step 2 failed: WinUsb_Initialize", devicePath);
            m_hWinUsb = hWinUsb;

            // Get the device information to determine the device speed.
            UInt32 BufferLength = 1;
            byte UsbSpeed = 0;
            Success = WinUsb_QueryDeviceInformation(m_hWinUsb, DEVICE_SPEED, ref BufferLength, ref UsbSpeed);
            if (!Success) throw new PicWinUsbException("Step 3 failed: WinUsb_QueryDeviceInformation", devicePath);

            // WinUSB reports 1 for low, 2 for full and 3 for high speed; any other value is kept as
            // Undefined instead of failing the open.
            switch (UsbSpeed)
            {
               case 0x01:
                  Speed = enmUsbDeviceSpeed.Low;
                  break;
               case 0x02:
                  Speed = enmUsbDeviceSpeed.Full;
                  break;
               case 0x03:
                  Speed = enmUsbDeviceSpeed.High;
                  break;
               default:
                  Speed = enmUsbDeviceSpeed.Undefined;
                  break;
            }
            if (PicWinUsbOpened != null) PicWinUsbOpened(this, EventArgs.Empty);
      }

      /// <summary>
      /// Close WinUSB handle and file handle of the opened device
      /// </summary>
      public void Close()
      {
         // WinUSB handle is freed before the file handle it was created from; both are reset so
         // Close can be called repeatedly.
         if (m_hWinUsb != IntPtr.Zero)
         {
            WinUsb_Free(m_hWinUsb);
            m_hWinUsb = IntPtr.Zero;
         }
         if (m_hDevice != IntPtr.Zero)
         {
            DeviceInterfaceImports.CloseHandle(m_hDevice);
            m_hDevice = IntPtr.Zero;
         }
         // Raised on every call, even when nothing was open.
         if (PicWinUsbClosed != null) PicWinUsbClosed(this, EventArgs.Empty);

      }
      #endregion

      /// <summary>
      /// Writes to the pipe.
      /// </summary>
      public void WritePipe(Byte[] dBuffer)
      {
         UInt32 BytesTransferred = 0;

         if (m_hWinUsb == IntPtr.Zero) throw new PicWinUsbException("PicWinUsb.WritePipe failed: PicWinUsb not initialized", DevicePath);
         // Blocking write to OUT endpoint 1; the number of bytes actually sent is not checked.
         bool WriteStatus = WinUsb_WritePipe(m_hWinUsb, 1, dBuffer, (UInt32)dBuffer.GetLength(0), out BytesTransferred, IntPtr.Zero);
         if (!WriteStatus) throw new PicWinUsbException("PicWinUsb.WritePipe failed", DevicePath);
      }


      /// <summary>
      /// Reads from the pipe
      /// </summary>
      public int ReadPipe(Byte[] dBuffer)
      {
         UInt32 BytesTransferred = 0;
         if (m_hWinUsb == IntPtr.Zero) throw new PicWinUsbException("PicWinUsb.ReadPipe failed: PicWinUsb not initialized", DevicePath);
         // Blocking read from IN endpoint 0x81; returns how many bytes arrived, which may be fewer
         // than the buffer holds.
         bool ReadStatus = WinUsb_ReadPipe(m_hWinUsb, 0x81, dBuffer, (UInt32)dBuffer.GetLength(0), out BytesTransferred, IntPtr.Zero);
         if (!ReadStatus) throw new PicWinUsbException("PicWinUsb.ReadPipe failed", DevicePath);
         return (int)BytesTransferred;
      }


      /// <summary>
      /// Indicates if this object is successfully opened and can be used
      /// </summary>
      public bool IsOpen
      {
         get { return m_hWinUsb != IntPtr.Zero; }
      }

   }
}
