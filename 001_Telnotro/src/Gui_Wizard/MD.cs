using Telnotro.Core;

namespace Gui_Wizard {
    /// <summary>
    /// One shown quantity of a WSModel: its Measurement, the DisplayMode it belongs to and the
    /// channels whose raw values its Xfer takes, in that order (RH takes its temperature first).
    /// </summary>
    class MD {
        public Measurement m;
        public DisplayMode mode;
        public int[] chans;

        public MD(Measurement m, DisplayMode mode, int chan) {
            this.m = m; this.mode = mode; chans = new int[] { chan };
        }

        public MD(Measurement m, DisplayMode mode, int chan, int chan2) {
            this.m = m; this.mode = mode; chans = new int[] { chan, chan2 };
        }
    }
}
