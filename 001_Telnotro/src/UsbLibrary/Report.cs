using System;
using System.Runtime.InteropServices;  //for marshalling

namespace UsbLibrary
{
	public abstract class Report
	{
		byte[] m_arrBuffer;
		int m_nLength;

		// constructor
		public Report(HIDDevice oDev)
		{
		}


		// Sets the byte array and initializes the Report.
		//
		// Parameters:
		// arrBytes		- (in) reference to byte array which will be sent as a report
		protected void SetBuffer(byte[] arrBytes)
		{
			// The caller's array is kept, not copied. BufferLength is set only here, so assigning
			// Buffer directly leaves the old length.
			m_arrBuffer = arrBytes;
			m_nLength = m_arrBuffer.Length;
		}


		// Return the buffer itself
		public byte[] Buffer
		{
			get
			{
				return m_arrBuffer;
			}
			set
			{
				m_arrBuffer = value;
			}
		}


		// Returns length of the input report
		// This value comes from Input Report length of HID Device handle via OS API
		public int BufferLength
		{
			get
			{
				return m_nLength;
			}
		}

	}
}
