using System;

namespace zalvoLix.Utl3Lib
{
	/// <summary>
	/// Exception of the PicWinUsb, controls all basic usb communication to the UTL-3
	/// </summary>
	/// <remarks>
	/// <para>Is thrown in all stages of any failure, so that the developer can determine the stage of error, <br />
	/// based on the last line of the error message.</para>
	/// <para>The failing stage is appended at the end of the standard message.</para>
	/// <para>All stages are always thrown in the same order as in the stage order below.</para>
	/// <para>The stages have never to occur in a standard informational message provided by the PicWinUsb class.</para>
	/// <para>
	/// The complete order of possible stages is:
	/// <list type="table">
	///   <item>
	///   <description>
	///   Step 1 failed: CreateFile
	///   </description>
	///   </item>
	///   <item>
	///   <description>
	///   Step 2 failed: WinUsb_Initialize
	///   </description>
	///   </item>
	///   <item>
	///   <description>
	///   Step 3 failed: WinUsb_QueryDeviceInformation
	///   </description>
	///   </item>
	/// </list>
	/// </para>
	/// </remarks>
	public class PicWinUsbException: Exception
	{
		/// <summary>
		/// Set only in the constructor; reports the device that failed, which may be null.
		/// </summary>
		private string m_DevicePath;

		/// <summary>
		/// Alternate ctor to add the the device path as inforamtion
		/// </summary>
		/// <param name="Message">
		/// The text message indicating what failed (OS, system...)
		/// </param>
		/// <param name="devicePath">
		/// The device path that was trying to be opened
		/// </param>
		public PicWinUsbException(string Message, string devicePath) : base(Message)
		{
			DevicePath = devicePath;
		}

		/// <summary>
		/// Indicating the device path that failed to open or write
		/// </summary>
		public string DevicePath
		{
			get { return m_DevicePath; }
			private set { m_DevicePath = value; }
		}

	}
}
