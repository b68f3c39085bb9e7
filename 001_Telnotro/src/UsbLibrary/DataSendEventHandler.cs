namespace UsbLibrary
{

	/// <summary>
	/// Usb data send event.
	/// </summary>
	/// <param name="sender">The source object</param>
	/// <param name="args">The data</param>
	public delegate void DataSendEventHandler(object sender, DataSendEventArgs args);
}
