namespace UsbLibrary
{

	/// <summary>
	/// Usb device  reports.
	/// </summary>
	/// <param name="sender">The source object</param>
	/// <param name="args">The report</param>
	public delegate void DataRecievedEventHandler(object sender, DataRecievedEventArgs args);
}
