// Stand-in for UsbLibrary's SpecifiedDevice, the HIDDevice found by vendor and product id: here the
// only device is the stand-in Receiver.
namespace UsbLibrary
{
    public class SpecifiedDevice : HIDDevice
    {
        public event DataRecievedEventHandler DataRecieved;

        SpecifiedDevice(Receiver receiver) : base(receiver)
        {
        }

        /// <summary>
        /// The plugged-in receiver if it has these ids, else null.
        /// </summary>
        public static SpecifiedDevice FindSpecifiedDevice(int vendor_id, int product_id)
        {
            Receiver receiver = Receiver.Plugged;
            if (receiver == null || vendor_id != Receiver.VendorId || product_id != Receiver.ProductId)
                return null;
            return new SpecifiedDevice(receiver);
        }

        public override InputReport CreateInputReport()
        {
            return new SpecifiedInputReport(this);
        }

        protected override void HandleDataReceived(InputReport oInRep)
        {
            if (DataRecieved != null)
                DataRecieved(this, new DataRecievedEventArgs(((SpecifiedInputReport)oInRep).Data));
        }

        /// <summary>
        /// Sends data (OutputReportLength bytes, [0] left for the report id; a shorter one is
        /// padded with zeros) as one output report.
        /// </summary>
        public void SendData(byte[] data)
        {
            SpecifiedOutputReport oRep = new SpecifiedOutputReport(this);
            oRep.SendData(data);
            Write(oRep);
        }
    }
}
