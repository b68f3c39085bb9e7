/*
 * Exception for HID device errors, with one factory that appends the last Win32 error code and one
 * that wraps only the message.
 */
using System;
using System.Runtime.InteropServices;		// DLLImport

namespace UsbLibrary
{
    /// <summary>
	/// HIDDeviceException
	/// </summary>
	public class HIDDeviceException : System.ApplicationException
	{
        public HIDDeviceException(string strMessage) : base(strMessage)
		{
		}

        public static HIDDeviceException GenerateWithWinError(string strMessage)
        {
            // GetLastWin32Error reports the most recent P/Invoke failure, so call this directly
            // after the failing call; the code prints as eight hex digits.
            return new HIDDeviceException(string.Format("Msg:{0} WinEr:{1:X8}", strMessage, Marshal.GetLastWin32Error()));
        }

        public static HIDDeviceException GenerateError(string strMessage)
        {
            return new HIDDeviceException(string.Format("Msg:{0}", strMessage));
        }
	}
}
