/*
 * Configures the ZW_013 model with two pr entries of width 8 and five cSz/cOf entries. Its
 * settings are identical to ZW_007 apart from the part name and WSID.
 */
using System;
using Gui_Wizard;

namespace Telnotro.Core {
    class ZW_013 : WSModel {
        public const UInt32 WSID = 1;

        public ZW_013(byte[] pramBytes) : base(pramBytes) {
            part = "ZW_013"; prSz = new int[] { 8, 8 }; prOf = new int[] { 0, 8 };
            pr = Prams(pramBytes); cSz = new int[] { 10, 12, 10, 10, 10 }; cOf = new int[] { 6, 20, 38, 54, 70 };

            // Indexes 0 through 4 are each used, and 0 is shared by the thermistor pair and
            // RH_Sensirion10BitTemp, which also takes 1. The XS.Ext pairs are built from pr[0] and
            // pr[1] with 1024.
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
