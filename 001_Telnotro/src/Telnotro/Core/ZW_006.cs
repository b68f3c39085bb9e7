/*
 * Configures the ZW_006 model, the only model here with four pr entries. prSz and prOf describe
 * those entries, Prams fills pr from pramBytes, and md then builds one English/Metric XS.Ext pair
 * per pr value, followed by SS_BattVoltage(2800) on index 4.
 */
using System;
using Gui_Wizard;

namespace Telnotro.Core {
    class ZW_006 : WSModel {
        public const UInt32 WSID = 3;

        public ZW_006(byte[] pramBytes) : base(pramBytes) {
            // Each prOf value equals the previous prOf plus the previous prSz: 0, then 0+8, 8+8
            // and 16+8.
            part = "ZW_006"; prSz = new int[] { 8, 8, 8, 8 }; prOf = new int[] { 0, 8, 16, 24 };
            pr = Prams(pramBytes); cSz = new int[] { 12, 12, 12, 12, 10 }; cOf = new int[] { 4, 20, 36, 52, 70 };

            // md reads pr[0] through pr[3], so Prams must run first and must return four entries.
            // This XS.Ext overload has no 1024 argument, unlike the one ZW_007 uses.
            md = new MD[] {
                /*3*/   new MD(XS.Ext(true, pr[0]),                 DisplayMode.English,    0),
                /*4*/   new MD(XS.Ext(false, pr[0]),                DisplayMode.Metric,     0),
                /*5*/   new MD(XS.Ext(true, pr[1]),                 DisplayMode.English,    1),
                /*6*/   new MD(XS.Ext(false, pr[1]),                DisplayMode.Metric,     1),
                /*7*/   new MD(XS.Ext(true, pr[2]),                 DisplayMode.English,    2),
                /*8*/   new MD(XS.Ext(false, pr[2]),                DisplayMode.Metric,     2),
                /*9*/   new MD(XS.Ext(true, pr[3]),                 DisplayMode.English,    3),
                /*10*/  new MD(XS.Ext(false, pr[3]),                DisplayMode.Metric,     3),
                /*11*/  new MD(new SS_BattVoltage(2800),            DisplayMode.All,        4),
            };
        }
    }
}
