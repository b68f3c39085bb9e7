/*
 * Configures the ZW_001 model with no pr entries and two cSz/cOf entries. The thermistor pair on
 * index 0 shows English or Metric, and SS_BattVoltage(2500) on index 1 shows All.
 */
using System;
using Gui_Wizard;

namespace Telnotro.Core {
    class ZW_001 : WSModel {
        public const UInt32 WSID = 4;

        public ZW_001(byte[] pramBytes) : base(pramBytes) {
            part = "ZW_001"; prSz = new int[] { }; prOf = new int[] { };
            pr = Prams(pramBytes); cSz = new int[] { 10, 10 }; cOf = new int[] { 6, 22 };

            md = new MD[] {
                /*3*/  new MD(new Temp_Thermistor(true, 1024),    DisplayMode.English,    0),
                /*4*/  new MD(new Temp_Thermistor(false, 1024),   DisplayMode.Metric,     0),
                /*5*/  new MD(new SS_BattVoltage(2500),           DisplayMode.All,        1),
            };
        }
    }
}
