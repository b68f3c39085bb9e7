// Stand-in for UsbLibrary's UsbHidPort component, without its Windows device notifications:
// CheckDevicePresent finds the stand-in Receiver by VendorId/ProductId, and the receiver's end of
// input raises OnSpecifiedDeviceRemoved. OnDataRecieved and the removal come on the reading thread.
using System;
using System.ComponentModel;

namespace UsbLibrary
{
    public class UsbHidPort : Component
    {
        SpecifiedDevice specified_device;

        public event EventHandler OnSpecifiedDeviceArrived;
        public event EventHandler OnSpecifiedDeviceRemoved;
        public event DataRecievedEventHandler OnDataRecieved;

        public int VendorId { get; set; }

        public int ProductId { get; set; }

        public SpecifiedDevice SpecifiedDevice
        {
            get { return specified_device; }
        }

        public void CheckDevicePresent()
        {
            if (specified_device != null)
                return;
            specified_device = SpecifiedDevice.FindSpecifiedDevice(VendorId, ProductId);
            if (specified_device == null)
                return;
            specified_device.DataRecieved += (sender, args) => { if (OnDataRecieved != null) OnDataRecieved(sender, args); };
            specified_device.OnDeviceRemoved += (sender, args) =>
            {
                specified_device = null;
                if (OnSpecifiedDeviceRemoved != null)
                    OnSpecifiedDeviceRemoved(this, args);
            };
            if (OnSpecifiedDeviceArrived != null)
                OnSpecifiedDeviceArrived(this, EventArgs.Empty);
            specified_device.BeginAsyncRead();
        }
    }
}
