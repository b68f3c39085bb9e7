namespace UsbLibrary
{
	public abstract class InputReport : Report
	{

		// Parses the packet and gives other abstract methods respective values
		public abstract void ProcessData();

		// Constructor
		public InputReport(HIDDevice oDev) : base(oDev)
		{
		}


		// Sets the packet - called by DeviceManagement class
		// This method calls ProcessData method which extracts data from packet
		public void SetData(byte[] arrData)
		{
			// The buffer must be set first because ProcessData reads it.
			SetBuffer(arrData);
			ProcessData();
		}

	}
}
