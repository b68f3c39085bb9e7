using System;
using System.Collections.Generic;

namespace Telnotro.Campfire
{
    /// <summary>
    /// Payloads from the SS receiver. Each is put in PacketSN's layout and shown by PacketSN.Build,
    /// whose WSModel.GetModel picks the ZW_ model from the model byte.
    /// </summary>
    class PacketSS : Packet
    {
        // Payload layout: [0] size of the rest, [1..4] serial number MSB first, [5] model (a ZW_
        // WSID), [6] count n of parameter bytes, [7..6+n] parameter bytes (data0), then the
        // channel bytes (data1). Battery shows as unknown (0x89), the slot
        // as 0 and the network id is left as it was.
        public static void Build(byte[] pkt, CampfireForm f, DateTime rcvTime)
        {
            int nPram = pkt[6];
            List<byte> sn = new List<byte>(new byte[] { 0, 0, 0, (byte)(PacketSN.NetworkId >> 8), (byte)PacketSN.NetworkId, 0, 0, 0, 0, 0 });
            sn.AddRange(new ArraySegment<byte>(pkt, 1, 4));
            sn.AddRange(new byte[] { 0, pkt[5], 0, 0x89, 0, 0, (byte)nPram });
            sn.AddRange(new ArraySegment<byte>(pkt, 7, nPram));
            sn.Add((byte)(pkt.Length - 7 - nPram));
            sn.AddRange(new ArraySegment<byte>(pkt, 7 + nPram, pkt.Length - 7 - nPram));
            sn.Add(0);                  // no data2
            ushort crc = Telnotro.Core.F.ComputeChecksum(sn.GetRange(1, sn.Count - 1).ToArray());
            sn.AddRange(new byte[] { (byte)crc, (byte)(crc >> 8) });   // CRC, low byte first
            sn.AddRange(new byte[5]);   // tail bytes and tail slot 0
            PacketSN.Build(sn.ToArray(), f, rcvTime);
        }
    }
}
