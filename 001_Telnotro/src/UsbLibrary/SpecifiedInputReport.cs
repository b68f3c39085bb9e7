using System;
using UsbLibrary;

namespace UsbLibrary
{
	public class SpecifiedInputReport : InputReport
	{


		#region Class Variables

		byte[] arrData;

		#endregion


		#region Public Methods

		public SpecifiedInputReport(HIDDevice oDev) : base(oDev)
		{ }


		/// <summary>
		/// Extracts data from the input report i.e.(buffer).
		/// This method is called by SetData method defined in class - Report
		/// (the parent class of InputReport).			
		/// </summary>
		public override void ProcessData()
		{
			// Data is the very array passed to SetData, not a copy, and stays null until SetData
			// runs.
			arrData = Buffer;
		}

		#endregion

		#region Public Properties

		public byte[] Data
		{
			get
			{
				return arrData;
			}
		}
		#endregion
	}
}
