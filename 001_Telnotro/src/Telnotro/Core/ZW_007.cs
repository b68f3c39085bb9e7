/*
 * Configures the ZW_007 model with two pr entries and five cSz/cOf entries. Its pr, cSz, cOf and
 * md settings match ZW_013 exactly, so only the part name and WSID distinguish the two.
 */
using System;
using Gui_Wizard;

namespace Telnotro.Core {
    class ZW_007 : WSModel {
        public const UInt32 WSID = 2;

        public ZW_007(byte[] pramBytes) : base(pramBytes) {
            part = "ZW_007"; prSz = new int[] { 8, 8 }; prOf = new int[] { 0, 8 };
            pr = Prams(pramBytes); cSz = new int[] { 10, 12, 10, 10, 10 }; cOf = new int[] { 6, 20, 38, 54, 70 };

            // RH_Sensirion10BitTemp is the only entry given two trailing integers, 0 and 1, and it
            // shares 0 with the thermistor pair. The XS.Ext pairs read pr[0] and pr[1], so Prams
            // must have returned at least two entries.
            md = new MD[] {
                /*3*/  new MD(new Temp_Thermistor(true, 1024),    DisplayMode.English,    0),
                /*4*/  new MD(new Temp_Thermistor(false, 1024),   DisplayMode.Metric,     0),
                /*5*/  new MD(new RH_Sensirion10BitTemp( ),       DisplayMode.All,        0, 1),
                /*6*/  new MD(XS.Ext(true, 1024, pr[0]),          DisplayMode.English,    2),
                /*7*/  new MD(XS.Ext(false, 1024, pr[0]),         DisplayMode.Metric,     2),
                /*8*/  new MD(XS.Ext(true, 1024, pr[1]),          DisplayMode.English,    3),
                /*9*/  new MD(XS.Ext(false, 1024, pr[1]),         DisplayMode.Metric,     3),
                /*10*/ new MD(new SS_BattVoltage(2500),           DisplayMode.All,        4),
            };
        }
    }
}
