using System;
using Gui_Wizard;

namespace Telnotro.Core {
    /// <summary>
    /// Base of the sensor models. A subclass sets part, the parameter fields of data0 (prSz/prOf,
    /// in bits), the channels of data1 (cSz/cOf, in bits) and md. Only the md entries whose
    /// DisplayMode shares a flag with the mode given to GetModel are shown.
    /// </summary>
    class WSModel {
        public string part = "?";
        public string model = "";
        public string[] props = new string[0];
        public string[] units = new string[0];
        protected int[] prSz, prOf, cSz, cOf;
        protected uint[] pr;
        protected MD[] md = new MD[0];
        private DisplayMode dispMode;

        public WSModel(byte[] pramBytes) {
        }

        /// <summary>
        /// A code no model knows gives a plain WSModel: part "?" and no readings.
        /// </summary>
        public static WSModel GetModel(uint model, byte[] data0, DisplayMode dispMode) {
            WSModel m;
            switch (model) {
                case SN_Temp_W_TMB.WSID:    m = new SN_Temp_W_TMB(data0); break;
                case SN_Soil_W_SMC.WSID:    m = new SN_Soil_W_SMC(data0); break;
                case SN_W_RCVR_USB.WSID:    m = new SN_W_RCVR_USB(data0); break;
                case SN_W_REPEATER.WSID:    m = new SN_W_REPEATER(data0); break;
                case ZW_001.WSID:           m = new ZW_001(data0); break;
                case ZW_006.WSID:           m = new ZW_006(data0); break;
                case ZW_007.WSID:           m = new ZW_007(data0); break;
                case ZW_013.WSID:           m = new ZW_013(data0); break;
                default:                    m = new WSModel(data0); break;
            }
            m.model = string.Format("0x{0:X02}", model);
            m.dispMode = dispMode;
            m.props = m.Props();
            m.units = m.Units();
            return m;
        }

        protected uint[] Prams(byte[] data0) {
            uint[] p = new uint[prSz.Length];
            for (int i = 0; i < p.Length; i++)
                p[i] = LGHelp.GetXBits((byte)prSz[i], (uint)prOf[i], data0);
            return p;
        }

        private MD[] Shown() {
            return Array.FindAll(md, e => (e.mode & dispMode) != 0);
        }

        // Channel c is cSz[c] bits at bit cOf[c] of data1; only the shown entries' channels are read.
        private uint[] Raw(MD e, byte[] data1) {
            return Array.ConvertAll(e.chans, c => LGHelp.GetXBits((byte)cSz[c], (uint)cOf[c], data1));
        }

        public double[] RealValues(byte[] data1) {
            return Array.ConvertAll(Shown(), e => e.m.Xfer(Raw(e, data1)));
        }

        public double[] RawValues(byte[] data1) {
            return Array.ConvertAll(Shown(), e => (double)Raw(e, data1)[0]);
        }

        public string[] Props() {
            return Array.ConvertAll(Shown(), e => e.m.Prop);
        }

        public string[] Units() {
            return Array.ConvertAll(Shown(), e => e.m.Unit);
        }

        // A serial number packet carries only the current measurement.
        public string[] Sources() {
            return Array.ConvertAll(Shown(), e => "Current");
        }
    }
}
