/*
 * Event argument types that each carry one byte array, storing the reference passed in rather than
 * a copy.
 */
using System;

namespace UsbLibrary
{
	public class DataRecievedEventArgs : EventArgs
	{
		public readonly byte[] data;

		public DataRecievedEventArgs(byte[] data)
		{
			this.data = data;
		}
	}

	public class DataSendEventArgs : EventArgs
	{
		public readonly byte[] data;

		public DataSendEventArgs(byte[] data)
		{
			this.data = data;
		}
	}
}
