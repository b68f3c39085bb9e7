/*
 * Feeds hand-built HID input reports through Packet.RoutePacket as if they came from a USB port
 * with a given product id. Each test then checks where the decoded data lands: the static
 * PacketSN.NetworkId, the form's serial number list, its USB log text box, or a new
 * NetworkStatusForm. Join puts the block number at [3], the block count at [4] and a size byte at
 * [5] ahead of the payload. Two Route calls that share one ArrayList act as one packet split over
 * two reports, because the list keeps the bytes between calls.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Telnotro.Campfire;
using UsbLibrary;
using Xunit;

namespace Campfire.Tests
{
    /// <summary>
    /// Classes in the same xUnit collection never run in parallel with one another.
    /// </summary>
    [Collection("Support folder")]
    public class ReceiverTests
    {
        /// <summary>
        /// Gives RoutePacket a UsbHidPort with vendor 0x0F1B and the chosen product id, and returns
        /// RoutePacket's result. The form may be null when a test checks only static state.
        /// </summary>
        static bool Route(int product, ArrayList al, CampfireForm f, params byte[] report)
        {
            var port = new UsbHidPort { VendorId = 0x0F1B, ProductId = product };
            return Packet.RoutePacket(f, port, al, report, DateTime.Now);
        }

        static byte[] Join(byte[] header, System.Collections.Generic.IEnumerable<byte> data)
        {
            return header.Concat(data).ToArray();
        }

        [Fact]
        public void SnBlocksAreJoinedAndReachPacketSNBuild()
        {
            // NetworkId is static, so it is reset here; otherwise a value left by another test
            // could make the checks below pass or fail wrongly.
            PacketSN.NetworkId = 0xFFFF;
            var al = new ArrayList();
            byte[] p = PacketSN.FAKE_W_RCVR_USB;   // destId E0 0C at [3..4]
            // Block 1's data starts at [6] and ends inside destId; block 2's starts at [5].
            Assert.True(Route(0x0333, al, null, Join(new byte[] { 0, 0, 0, 1, 2, 0 }, p.Take(4))));
            // After block 1 of 2 the packet is still incomplete, so nothing has been built from it
            // yet.
            Assert.Equal(0xFFFFu, PacketSN.NetworkId);
            Assert.True(Route(0x0333, al, null, Join(new byte[] { 0, 0, 0, 2, 2 }, p.Skip(4))));
            // Block 2 completes the bytes of FAKE_W_RCVR_USB, and its destId E0 0C is read as
            // 0xE00C.
            Assert.Equal(0xE00Cu, PacketSN.NetworkId);
        }

        /// <summary>
        /// Each case breaks the header in one way, or names a product that is not 0x0333.
        /// RoutePacket still returns true, but neither the list nor NetworkId may change.
        /// </summary>
        [Theory]
        [InlineData(0x0333, 0, 1, 0)]   // block 0
        [InlineData(0x0333, 1, 0, 0)]   // no blocks
        [InlineData(0x0333, 3, 2, 0)]   // block past the count
        [InlineData(0x0333, 1, 1, 6)]   // first block without the normal echo size
        [InlineData(0x1234, 1, 1, 0)]   // not a receiver
        public void BadReportsAreDropped(int product, byte block, byte count, byte size)
        {
            PacketSN.NetworkId = 0xFFFF;
            // The list starts with two bytes, so a report that wrongly appended to it or cleared
            // it would change Count.
            var al = new ArrayList { (byte)1, (byte)2 };
            Assert.True(Route(product, al, null, Join(new byte[] { 0, 0, 0, block, count, size }, PacketSN.FAKE_W_RCVR_USB)));
            Assert.Equal(2, al.Count);
            Assert.Equal(0xFFFFu, PacketSN.NetworkId);
        }

        [Fact]
        public void CorruptedSnPacketIsDropped()
        {
            var f = new CampfireForm();
            // The static sample is cloned so that this change cannot reach other tests.
            byte[] p = (byte[])PacketSN.FAKE_W_TMP.Clone();
            p[13] = 0xBD;   // serial 3005, the CRC still that of 3004
            Route(0x0333, new ArrayList(), f, Join(new byte[] { 0, 0, 0, 1, 1, 0 }, p));
            Route(0x0333, new ArrayList(), f, Join(new byte[] { 0, 0, 0, 1, 1, 0 }, PacketSN.FAKE_W_TMP));
            // Only the intact packet's serial appears; the changed copy fails its CRC and adds no
            // row. SubItems[1] holds the serial.
            Assert.Equal(new[] { "3004" }, f.serialNumbersLV.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
        }

        [Fact]
        public void ShortOutputReportIsPaddedWithZeros()
        {
            // Plugged is replaced by a Receiver that writes to a StringWriter, and it is restored
            // before the assertion.
            Receiver plugged = Receiver.Plugged;
            var output = new System.IO.StringWriter();
            Receiver.Plugged = new Receiver(new System.IO.StringReader(""), output);
            SpecifiedDevice.FindSpecifiedDevice(Receiver.VendorId, Receiver.ProductId).SendData(new byte[] { 0, 2, 1, 0x0A });
            Receiver.Plugged = plugged;
            // The four bytes sent are followed by 61 zeros, 65 bytes in all, written as
            // space-separated hex on one line.
            Assert.Equal("00 02 01 0A" + string.Concat(Enumerable.Repeat(" 00", 61)) + Environment.NewLine, output.ToString());
        }

        [Fact]
        public void DebugEchoGoesToUsbLog()
        {
            var f = new CampfireForm();
            // Unlike the receiver reports in the other tests, this one makes RoutePacket return
            // false.
            Assert.False(Route(0x0333, new ArrayList(), f, 0, 0, 1, 1, 1, 0, (byte)'h', (byte)'i', 0));
            Assert.Contains("DEBUG: \"hi \"", f.Controls.Find("usbLogTB", true)[0].Text);
        }

        [Fact]
        public void NetworkStatusReplyOpensStatusWindow()
        {
            // Channel 15 (nibble 4), id 0x123, air use 42 %.
            Assert.True(Route(0x0333, new ArrayList(), null, 0, 6, 0, 1, 1, 6, 0, 0, 0, 0x41, 0x23, 0, 0, 0, 0, 42));
            // RoutePacket opens the status window rather than returning it, so the test takes the
            // most recent one from OpenForms.
            var nw = Application.OpenForms.OfType<NetworkStatusForm>().Last();
            // The id 0x123 is shown in decimal, as 291.
            Assert.Equal("Channel: 15 Unique Id: 291", nw.StatusLV.Items[(int)NetworkStatusForm.Values.CHANNEL_NETID].SubItems[1].Text);
            Assert.Equal("42%", nw.StatusLV.Items[(int)NetworkStatusForm.Values.AIR_UTIL].SubItems[1].Text);
            // Closed so that later tests do not find this window in OpenForms.
            nw.Close();
        }

        [Fact]
        public void SsPayloadShowsAsSerialNumber()
        {
            var f = new CampfireForm();
            // Outer size 12, then one payload: size 10, serial 3004, ZW_001 (WSID 4), no
            // parameters, channels 512 and 512 at bits 6 and 22.
            Route(0x2000, new ArrayList(), f, 0, 0, 0, 1, 1, 0, 12, 10, 0, 0, 0x0B, 0xBC, 4, 0, 0x02, 0x00, 0x02, 0x00);
            // SubItems[2] holds the type name that is looked up from the WSID.
            Assert.Contains(f.serialNumbersLV.Items.Cast<ListViewItem>(), i => i.SubItems[1].Text == "3004" && i.SubItems[2].Text == "ZW_001");
        }
    }
}
