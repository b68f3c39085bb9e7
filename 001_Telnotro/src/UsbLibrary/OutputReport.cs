using System;

namespace UsbLibrary
{
    /// <summary>
    /// Represents an OUTPUT usb report.
    /// For not predefined report.
    /// </summary>
    public abstract class OutputReport : Report
    {
        // constructor for subclass
        public OutputReport(HIDDevice oDev)
            : base(oDev)
        {
            // The buffer length is fixed by the device's output report length.
            SetBuffer(new byte[oDev.OutputReportLength]);
        }
    }

    public class SpecifiedOutputReport : OutputReport
    {
        // constructor for subclass
        public SpecifiedOutputReport(HIDDevice oDev)
            : base(oDev)
        {
        }
        /// <summary>
        /// Send data to the device via OutputReport
        /// </summary>
        /// <param name="data">data to send</param>
        /// <returns>true is success</returns>
        public bool SendData(byte[] data)
        {
            byte[] buffer = Buffer;
            // Index 0 is skipped, leaving that byte for the report ID; data shorter than the
            // buffer leaves the rest of it zero.
            for (int i = 1; i < buffer.Length && i < data.Length; i++)
                buffer[i] = data[i];
        
            // Returns false when data is longer than the buffer; its trailing bytes are not
            // copied.
            if (buffer.Length < data.Length)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
