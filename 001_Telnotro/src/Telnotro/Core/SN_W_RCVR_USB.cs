/*
 * Configures the W-RCVR-USB model with no pr entries and two cSz/cOf entries. Its three MD entries
 * all use DisplayMode.None: the thermistor pair sits on index 0 and the battery entry on index 1.
 */
using System;
using Gui_Wizard;

namespace Telnotro.Core {
    class SN_W_RCVR_USB : WSModel {
        public const UInt32 WSID = 0x1001;

        public SN_W_RCVR_USB(byte[] pramBytes) : base(pramBytes) {
            part = "W-RCVR-USB"; prSz = new int[] { }; prOf = new int[] { }; 
            pr = Prams(pramBytes); cSz = new int[] { 10, 8 }; cOf = new int[] { 14, 32 };

            md = new MD[] {
                /*3*/  new MD(new Temp_Thermistor(true, 1024), DisplayMode.None, 0),
                /*4*/  new MD(new Temp_Thermistor(false, 1024), DisplayMode.None, 0),
                /*5*/  new MD(new Voltage_SimplenetStdBattery(), DisplayMode.None, 1),
            };
        }
    }
}
