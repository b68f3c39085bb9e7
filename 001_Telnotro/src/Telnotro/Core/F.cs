/*
 * Small static helpers that turn raw serial-number packet fields into display text or numbers, and
 * compute the 16-bit CCITT checksum that PacketSN.Build compares against a packet's CRC field,
 * both as computed and byte-swapped with SWAP.
 */
using System.Windows.Resources;
using System.Windows.Forms;

using Microsoft.Win32;
using System.Resources;


namespace Telnotro.Core
{
    internal class F
    {
        /// <summary>
        /// Maps the raw signal byte to 1 to 5 bars: 0 gives 1, 1 to 2 give 2, 3 to 5 give 3, 6 to
        /// 10 give 4, and 11 or more give 5.
        /// </summary>
        public static int SN_RSSI2Bars (uint ed)
        {
            if( ed == 0x00 )
                return 1;
            if( ed < 0x03 )
                return 2;
            if( ed < 0x06 )
                return 3;
            if( ed < 0x0B )
                return 4;
            else
                return 5;
        }

        public static int SN_ALIGNMENT( uint alignment )
        {
            // Reads the byte as a signed two's-complement value, so 0x80 gives -128 and 0xFF gives
            // -1.
            if (alignment >= 0x80)
            {
                return (int)(alignment - 256);
            }
            else
            {
                return (int)(alignment);
            }
        }
        
        public static string HWSBattString( uint raw )
        {
            // Values 0 to 100 are percentages, and 0x80 to 0x89 are named states.
            if( raw <= 0x64 )
                return raw.ToString() + "%";
            else
                switch(raw)
                {
                    case 0x80:
                        return "Empty";
                    case 0x81:
                        return "Poor";
                    case 0x82:
                        return "Fair";
                    case 0x83:
                        return "Good";
                    case 0x84:
                        return "Full";
                    case 0x85:
                        return "Defective";
                    case 0x86:
                        return "Reserve";
                    case 0x87:
                        return "Charging";
                    case 0x88:
                        return "Ext. Supply";
                    case 0x89:
                        return "Unknown";
                    default:
                        // Any other code, such as 0x65, is shown as "0x65?".
                        return string.Format("0x{0:X02}",raw) + "?";
                }
        }

        public static ushort CalcCRC16Bytes(byte[] pkt, ushort count)
        {
            // The checksum always covers every byte of pkt.
            return ComputeChecksum(pkt);
        }

        /**
         * CRC-CCITT
         * 
         * 0 is the seed for this version of CRC.
         */
        public static ushort ComputeChecksum(byte[] array)
        {
			// The seed is 0, so an empty array yields 0.
			ushort crc = 0;
            for (int i = 0; i < array.Length; i++)
            {
                crc = crc_ccitt_update(crc, array[i]);
            }
            return crc;
        }

		/**
		 * CCITT Cyclic Redundancy Check (CRC)
		 */
		public static ushort crc_ccitt_update(ushort crc, byte data)
		{
			// Folds the low byte of the running CRC into the data byte before the shifts and XORs.
			data ^= (byte)(crc & 0xFF);
			data ^= (byte)(data << 4);

			return (ushort)( ((data << 8) | ((crc & 0xFF00) >> 8)) ^ (byte)(data >> 4) ^ (data << 3));
		}

		/// <summary>
		///  SWAP() swap high and low bytes.
		/// </summary>
		public static ushort SWAP( ushort value )
		{
			// Swaps the two bytes, so 0x1234 becomes 0x3412.
			return (ushort)(((value >> 8) & 0xFF) | ((value << 8) & 0xFF00));
		}
    }
}
////////////////////// END OF NAMESPACE
