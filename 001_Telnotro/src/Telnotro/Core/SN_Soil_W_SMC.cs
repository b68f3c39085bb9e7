/*
 * Configures the W-SMC model. prSz and prOf are left empty before Prams turns pramBytes into pr.
 * cSz and cOf get three entries each, and md holds five MD entries whose trailing integers run
 * from 0 to 2.
 */
using System;
using Gui_Wizard;

namespace Telnotro.Core {
    class SN_Soil_W_SMC : WSModel {
        public const UInt32 WSID = 0x1031;

        public SN_Soil_W_SMC(byte[] pramBytes) : base(pramBytes) {
            part = "W-SMC"; prSz = new int[] { }; prOf = new int[] { };
            pr = Prams(pramBytes);
            cSz = new int[] { 12, 10, 8 }; cOf = new int[] { 12, 38, 56 };

            // The DecagonVWC pair is split into English and Metric, while the thermistor pair and
            // the battery entry both get None.
            md = new MD[] {
                /*3*/  new MD(new DecagonVWC(true),                DisplayMode.English,    0),
                /*4*/  new MD(new DecagonVWC(false),               DisplayMode.Metric,     0),
                /*5*/  new MD(new Temp_Thermistor(true, 1024),     DisplayMode.None,       1),
                /*6*/  new MD(new Temp_Thermistor(false, 1024),    DisplayMode.None,       1),
                /*7*/  new MD(new Voltage_SimplenetStdBattery(),   DisplayMode.None,       2),
            };
        }
    }
}
