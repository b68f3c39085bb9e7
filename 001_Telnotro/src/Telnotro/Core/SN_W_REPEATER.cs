/*
 * Configures the W-REPEATER model. Its cSz, cOf and md settings are identical to SN_W_RCVR_USB,
 * and only the part name and WSID differ: three None entries, with the thermistor pair on index 0
 * and the battery on 1.
 */
using System;
using Gui_Wizard;

namespace Telnotro.Core {
    class SN_W_REPEATER : WSModel {
        public const UInt32 WSID = 0x1010;

        public SN_W_REPEATER(byte[] pramBytes) : base(pramBytes) {
            part = "W-REPEATER"; prSz = new int[] { }; prOf = new int[] { };
            pr = Prams(pramBytes); cSz = new int[] { 10, 8 }; cOf = new int[] { 14, 32 };

            md = new MD[] {
                /*3*/  new MD(new Temp_Thermistor(true, 1024), DisplayMode.None, 0),
                /*4*/  new MD(new Temp_Thermistor(false, 1024), DisplayMode.None, 0),
                /*5*/  new MD(new Voltage_SimplenetStdBattery(), DisplayMode.None, 1),
            };
        }
    }
}
