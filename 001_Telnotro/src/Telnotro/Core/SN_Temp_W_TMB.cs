/*
 * Configures the W-TMB model with the same empty pr setup and the same three cSz/cOf entries as
 * SN_Soil_W_SMC. md builds five MD entries on indexes 0 to 2.
 */
using System;
using Gui_Wizard;

namespace Telnotro.Core {
    class SN_Temp_W_TMB : WSModel {
        public const UInt32 WSID = 0x1030;

        public SN_Temp_W_TMB(byte[] pramBytes) : base(pramBytes) {
            part = "W-TMB"; prSz = new int[] { }; prOf = new int[] { };
            pr = Prams(pramBytes);
            cSz = new int[] { 12, 10, 8 }; cOf = new int[] { 12, 38, 56 };

            // The first thermistor pair is built with 4096 and shows English or Metric. The second
            // pair keeps 1024 and None, so the two pairs differ only in those arguments.
            md =  new MD[] {
                /*3*/  new MD(new Temp_Thermistor(true, 4096),                DisplayMode.English,    0),
                /*4*/  new MD(new Temp_Thermistor(false, 4096),               DisplayMode.Metric,     0),
                /*5*/  new MD(new Temp_Thermistor(true, 1024),                DisplayMode.None,       1),
                /*6*/  new MD(new Temp_Thermistor(false, 1024),               DisplayMode.None,       1),
                /*7*/  new MD(new Voltage_SimplenetStdBattery(),              DisplayMode.None,       2),
            };
        }
    }
}
