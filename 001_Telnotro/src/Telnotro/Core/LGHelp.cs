using System;
using System.Collections;
using System.Text;
using System.IO;

using System.Windows.Forms;

namespace Telnotro.Core
{
    /// <summary>
    /// Static helpers only. The private constructor stops the class from being instantiated.
    /// </summary>
    class LGHelp
    {
        private LGHelp()
        {
        }

        //takes a single dimension array of strings (str) and returns one string
        //formated as CSV
        //example: ["a","b","c"] returns "a,b,c"
        public static string StringArrayToCSV(string[] str)
        {
            // Elements are written as they are, with no quoting. An empty array gives "" and a
            // null array throws.
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < str.Length; i++)
            {
                sb.Append(str[i]);
                if (i != str.Length - 1) sb.Append(",");
            }
            return sb.ToString();
        }
        public static string StringArrayToTSV(string[] str)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < str.Length; i++)
            {
                sb.Append(str[i]);
                if (i != str.Length - 1) sb.Append("\t");
            }
            return sb.ToString();
        }

        // Sanitizes the path by replacing illegal characters
        public static string MakeNicePath(string inPath)
        {
            // The result always has the same length as inPath, with each flagged character turned
            // into '_'. Separators are replaced too, so the result is one name rather than a path:
            // on Windows "C:\a*b" becomes "C__a_b".
            char[] outPath = new char[inPath.Length];

            for (int i = 0; i < inPath.Length; i++)
            {
                bool needsRepl = false;

                if (inPath[i] == Path.AltDirectorySeparatorChar) { needsRepl = true; }
                else if (inPath[i] == Path.DirectorySeparatorChar) { needsRepl = true; }
                else if (inPath[i] == Path.PathSeparator) { needsRepl = true; }
                else if (inPath[i] == Path.VolumeSeparatorChar) { needsRepl = true; }
                else if (inPath[i] == '*') { needsRepl = true; }
                else if (inPath[i] == '?') { needsRepl = true; }

                if (!needsRepl) // only do this is we're not already going to be replacing
                {
                    foreach (char badChar in Path.GetInvalidPathChars())
                    {
                        if (inPath[i] == badChar)
                        {
                            needsRepl = true;
                            break;
                        }
                    }
                }
                outPath[i] = (needsRepl) ? '_' : inPath[i];
            }

            return new String(outPath);
        }


        public static string GetString(byte[] s, int idx, int len)
        {
            byte[] bContainer = new byte[len];
            // Throws if idx + len runs past the end of s. StreamReader reads the slice as UTF-8
            // unless a byte order mark in it says otherwise.
            Array.Copy(s, idx, bContainer, 0, len);
            MemoryStream pStream = new MemoryStream(bContainer);
            StreamReader pReader = new StreamReader(pStream);

            return pReader.ReadToEnd();
        }

        // takes inBits at a time and returns that value by putting each bit into the return val highest bit first
        // where 1011 yields 1011 etc..
        //inBitLoc is the absolute location from the start of the array of bytes
        //  the array of bytes is assumed to be ordered MSB to LSB, ie byte 0 is first
        public static uint GetXBits(byte inBits, uint inBitLoc, byte[] inStream)
        {
            // Bit 0 of the stream is the top bit of byte 0. The loop walks back from the last
            // requested bit, so that bit lands in bit 0 of the result. With inStream {0xB4} (1011
            // 0100), GetXBits(4, 2, ...) reads 1101 and returns 13.
            if (inBits > 32)
            {
                throw new Exception("Internal Error: >32 bits requested from GetXBits");
            }
            // Reading up to the very last bit is allowed; only going past it throws. A zero-bit
            // request returns 0.
            if (inBits + inBitLoc > inStream.Length * 8)
            {
                throw new Exception("Internal Error: Requested bit location goes beyond array bounds in GetXBits");
            }

            uint retVal = 0;

            for (int i = 0; i < inBits; i++)
            {
                // stream[ byte to shift over from ] >> [ amount to keep ]
                //   >> [ bits to keep from byte ( bit location is way after 8 ) ]
                retVal |= (uint)(Get1Bit(inStream[((inBitLoc + inBits - 1 - i) / 8)], (byte)(7 - ((inBitLoc + inBits - 1 - i) % 8))) << i);
            }

            return retVal;
        }


        //inBits tells how many bit to return, signed results are still +val
        //inLoc is modified to inLoc + inBits
        public static uint IncXBits(byte len, ref uint loc, byte[] stream)
        {
            // loc moves past the field, so back-to-back calls read consecutive fields. From loc 0,
            // two 4-bit calls return the high and then the low nibble of byte 0 and leave loc at
            // 8.
            uint result = GetXBits(len, loc, stream);
            loc += len;
            return result;
        }

        //does the same as GetXBits except in bytes
        //NO SIGN/2'S COMP
        public static byte[] IncXBytes(uint len, ref uint loc, byte[] stream)
        {
            byte[] result = new byte[len];
            // loc / 8 drops any bit offset. A loc that is not a multiple of 8 copies from the
            // start of its byte, yet loc still advances by len * 8.
            Array.Copy(stream, loc / 8, result, 0, len);
            loc += (len * 8);
            return result;
        }

        //returns the time, followed by the current time zone name (daylight or standard)
        //  and the UTC offset in parentheses
        public static String GetFullTimeString(DateTime t)
        {
            String name = "";
            if (TimeZone.CurrentTimeZone.IsDaylightSavingTime(t))
            {
                name = TimeZone.CurrentTimeZone.DaylightName;
            }
            else
            {
                name = TimeZone.CurrentTimeZone.StandardName;
            }
            return String.Format("{0} {1} ({2})", t, name, TimeZone.CurrentTimeZone.GetUtcOffset(t));
        }

        /// <summary>
        /// Counterpart of GetXBits with a 64-bit cap and a ulong result.
        /// </summary>
        public static ulong GetLBits(byte inBits, uint inBitLoc, byte[] inStream)
        {
            if (inBits > 64)
            {
                throw new Exception("Internal Error: >64 bits requested from LongGetXBits");
            }
            if (inBits + inBitLoc > inStream.Length * 8)
            {
                throw new Exception("Internal Error: Requested bit location goes beyond array bounds in GetXBits");
            }

            ulong retVal = 0;

            for (int i = 0; i < inBits; i++)
            {
                // stream[ byte to shift over from ] >> [ amount to keep ]
                //   >> [ bits to keep from byte ( bit location is way after 8 ) ]
                retVal |= ((ulong)Get1Bit(inStream[((inBitLoc + inBits - 1 - i) / 8)],
                    (byte)(7 - ((inBitLoc + inBits - 1 - i) % 8))) << i);
            }

            return retVal;
        }

        public static byte Get1Bit(byte pmem, byte bitNum)
        {
            // bitNum 0 is the lowest bit and the result is always 0 or 1, so Get1Bit(0x04, 2) is
            // 1.
            return (byte)((pmem & (1 << bitNum)) >> bitNum);
        }

        //the max val of inBits, eg returns 7 for 3, 15 for 4, 255 for 8
        public static uint GetMaxBits(byte inBits)
        {
            // 32 needs its own case because C# masks an int shift count to five bits, so 1 << 32
            // is 1 and the formula would give 0.
            return inBits == 32 ? 0xFFFFFFFF : (uint)((1 << inBits) - 1);
        }

        //If the bit is true, the 2^loc number is added to the return value register
        public static ushort GetBitFields(params bool[] inBits)
        {
            // The first argument is bit 0, so (true, false, true) gives 5. Arguments past the
            // sixteenth add nothing, since their weight no longer fits in a ushort.
            ushort retVal = 0;

            int offset = 1;
            foreach (bool bit in inBits)
            {
                if (bit)
                {
                    retVal += (ushort)offset;
                }

                offset = offset << 1;
            }

            return retVal;
        }

        //the reverse of GetBitFields( params bool[] inBits ), this will return the array of true/false
        //  values of each significant bit in inBits
        public static bool[] GetBitFields(ushort inBits)
        {
            // Always 16 entries, with entry i holding bit i, so 5 sets entries 0 and 2.
            bool[] retVal = new bool[16];
            for (int i = 0; i < 16; i++)
            {
                if (((inBits >> i) & 0x1) == 1)
                {
                    retVal[i] = true;
                }
                else
                {
                    retVal[i] = false;
                }
            }
            return retVal;
        }

        public static double GetBCD(ushort inBCD)
        {
            // Each nibble is one decimal digit: tens, ones, tenths, hundredths. 0x1234 gives 12.34
            // to double precision, and a nibble above 9 simply scales, so 0x00A0 gives 1.0.
            return (((inBCD & 0xF000) >> 12) * 10.0) +
                      (((inBCD & 0x0F00) >> 8) * 1.0) +
                      (((inBCD & 0x00F0) >> 4) * 0.1) +
                      (((inBCD & 0x000F)) * 0.01);
        }

        public static String GetBitString(uint bv)
        {
            // BitConverter follows machine byte order. On little-endian hardware index i is bit i
            // of bv, so the string reads most significant bit first.
            return GetBitString(new System.Collections.BitArray(BitConverter.GetBytes(bv)));
        }

        public static String GetBitString(BitArray bv)
        {
            String retVal = "";

            // Always reads indexes 31 down to 0, so bv needs at least 32 bits. A space precedes
            // each group of eight, including the first: 5 gives " 00000000 00000000 00000000
            // 00000101".
            for (int i = 31; i >= 0; --i)
            {
                if (((i + 1) % 8) == 0)
                    retVal += " ";
                if (bv[i])
                    retVal += "1";
                else
                    retVal += "0";
            }

            return retVal;
        }

        public static string GetByteString(byte[] inPkt)
        {
            return GetByteString(inPkt, true);
        }

        public static string GetByteString(byte[] inPkt, bool limit)
        {
            if (inPkt == null || inPkt.Length == 0)
            {
                return "N/A";
            }
            int LimitCount = 0;
            string dString = "0x";
            foreach (byte b in inPkt)
            {
                dString += b.ToString("X2") + " ";
                LimitCount++;
                // With limit set, output stops after 16 bytes and "..." is added even when the
                // array holds exactly 16. Each byte is followed by a space: {0x01, 0xAB} gives
                // "0x01 AB ".
                if (LimitCount >= 0x10 && limit)
                {
                    dString += "...";
                    break;
                }
            }
            return dString;
        }


    }
}
