// Stand-in for the USB receiver itself, which can't be had here: a receiver of vendor 0x0F1B and
// product 0x0333 (the SN receiver), or the hex product id in RECEIVER_PRODUCT_ID (2000 for the SS
// receiver), whose input reports are the lines read from its input (one report a line, bytes in
// hex, "00 00 00 01 02 00 22 C1 ...", byte [0] the report id) and whose output reports are
// written to its output as such lines. End of input means it was removed. It answers nothing.
using System;
using System.IO;

namespace UsbLibrary
{
    public class Receiver
    {
        public const int VendorId = 0x0F1B;
        public static readonly int ProductId = Convert.ToInt32(Environment.GetEnvironmentVariable("RECEIVER_PRODUCT_ID") ?? "0333", 16);
        // 64 bytes after the report id, as a full-speed HID report.
        public const int ReportLength = 65;

        /// <summary>
        /// The receiver plugged in: the one on standard input and output until it is removed.
        /// </summary>
        public static Receiver Plugged = new Receiver(Console.In, Console.Out);

        readonly TextReader input;
        readonly TextWriter output;

        public Receiver(TextReader input, TextWriter output)
        {
            this.input = input;
            this.output = output;
        }

        /// <summary>
        /// Waits for the next input report; null once the receiver is removed.
        /// </summary>
        public byte[] Read()
        {
            string line = input.ReadLine();
            if (line == null)
            {
                if (Plugged == this)
                    Plugged = null;
                return null;
            }
            return Array.ConvertAll(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries), s => Convert.ToByte(s, 16));
        }

        public void Write(byte[] report)
        {
            output.WriteLine(BitConverter.ToString(report).Replace('-', ' '));
        }
    }
}
