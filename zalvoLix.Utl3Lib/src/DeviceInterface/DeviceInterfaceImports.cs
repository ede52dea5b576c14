/*
 * Holds the Win32 declarations for finding, opening and watching loggers. The setupapi calls run
 * in order: SetupDiGetClassDevs returns a device information set for an interface class GUID, and
 * SetupDiEnumDeviceInterfaces walks it by MemberIndex. SetupDiGetDeviceInterfaceDetail then yields
 * each device path, and SetupDiDestroyDeviceInfoList frees the set. CreateFile opens a path, and
 * RegisterDeviceNotification subscribes a window to interface arrival and removal messages. The
 * structs mirror the native layouts field for field, so their order and sizes must not change.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace zalvoLix.Utl3Lib.DeviceInterface
{
    /// <summary>
    /// setupapi, kernel32 and user32 functions used to find, open and watch the loggers.
    /// </summary>
    internal static class DeviceInterfaceImports
    {
        /// <summary>
        /// Combined as 0x12, these list only attached devices, and the GUID names a device
        /// interface class.
        /// </summary>
        internal const int DIGCF_PRESENT = 0x02;
        internal const int DIGCF_DEVICEINTERFACE = 0x10;
        /// <summary>
        /// Goes into dbcc_devicetype of the filter given to RegisterDeviceNotification.
        /// </summary>
        internal const int DBT_DEVTYP_DEVICEINTERFACE = 5;

        [DllImport("setupapi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, string Enumerator, IntPtr hwndParent, int Flags);

        /// <summary>
        /// Returns false once MemberIndex passes the last interface; SetLastError lets
        /// Marshal.GetLastWin32Error tell that from a real failure.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern bool SetupDiEnumDeviceInterfaces(IntPtr DeviceInfoSet, IntPtr DeviceInfoData, ref Guid InterfaceClassGuid, uint MemberIndex, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData);

        /// <summary>
        /// The IntPtr overload can be called with IntPtr.Zero and size 0 just to learn
        /// RequiredSize.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData, IntPtr DeviceInterfaceDetailData, int DeviceInterfaceDetailDataSize, out int RequiredSize, IntPtr DeviceInfoData);

        /// <summary>
        /// This overload writes the detail straight into the struct, so the size passed must not
        /// exceed it.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData, ref SP_DEVICE_INTERFACE_DETAIL_DATA DeviceInterfaceDetailData, int DeviceInterfaceDetailDataSize, out int RequiredSize, IntPtr DeviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        /// <summary>
        /// The three .NET enums are marshalled as plain 32-bit values; on failure the returned
        /// handle is INVALID_HANDLE_VALUE, not zero.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern IntPtr CreateFile(string lpFileName,
            [MarshalAs(UnmanagedType.U4)] FileAccess dwDesiredAccess,
            [MarshalAs(UnmanagedType.U4)] FileShare dwShareMode,
            IntPtr lpSecurityAttributes,
            [MarshalAs(UnmanagedType.U4)] FileMode dwCreationDisposition,
            uint dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// The returned handle must later be given to UnregisterDeviceNotification.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr NotificationFilter, int Flags);

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern bool UnregisterDeviceNotification(IntPtr Handle);
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct SP_DEVICE_INTERFACE_DATA
    {
        /// <summary>
        /// Must be set to Marshal.SizeOf of this struct before the enumeration call.
        /// </summary>
        internal int cbSize;
        internal Guid InterfaceClassGuid;
        internal int Flags;
        internal IntPtr Reserved;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SP_DEVICE_INTERFACE_DETAIL_DATA
    {
        /// <summary>
        /// Holds the size of the native fixed header, which differs between 32- and 64-bit
        /// processes, not the size of this managed struct.
        /// </summary>
        internal int cbSize;
        /// <summary>
        /// A fixed inline buffer of 256 ANSI characters receives the path.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        internal string DevicePath;
    }

    /// <summary>
    /// A class, not a struct: Marshal.PtrToStructure fills it in place.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class DEV_BROADCAST_DEVICEINTERFACE
    {
        internal int dbcc_size;
        internal int dbcc_devicetype;
        internal int dbcc_reserved;
        internal Guid dbcc_classguid;
        /// <summary>
        /// Only the first character of the variable-length name; the rest follows in memory.
        /// </summary>
        internal short dbcc_name;
    }
}
