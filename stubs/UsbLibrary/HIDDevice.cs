// Stand-in for UsbLibrary's HIDDevice, whose Windows HID layer can't be had here: it reads the
// stand-in Receiver's input reports on a background thread and writes output reports to it.
using System;
using System.Threading;

namespace UsbLibrary
{
    public abstract class HIDDevice
    {
        /// <summary>
        /// Raised on the reading thread when the receiver is removed (its input ended).
        /// </summary>
        public event EventHandler OnDeviceRemoved;

        readonly Receiver receiver;

        protected HIDDevice(Receiver receiver)
        {
            this.receiver = receiver;
        }

        public int OutputReportLength
        {
            get { return Receiver.ReportLength; }
        }

        public void Write(OutputReport oOutRep)
        {
            receiver.Write(oOutRep.Buffer);
        }

        public abstract InputReport CreateInputReport();

        protected abstract void HandleDataReceived(InputReport oInRep);

        internal void BeginAsyncRead()
        {
            Thread t = new Thread(ReadReports);
            t.IsBackground = true;
            t.Start();
        }

        void ReadReports()
        {
            byte[] data;
            while ((data = receiver.Read()) != null)
            {
                InputReport oInRep = CreateInputReport();
                oInRep.SetData(data);
                HandleDataReceived(oInRep);
            }
            if (OnDeviceRemoved != null)
                OnDeviceRemoved(this, EventArgs.Empty);
        }
    }
}
