/*
 * Display selections where All (3) equals Metric (1) combined with English (2).
 */
using Gui_Wizard;

namespace Telnotro.Core {
    enum DisplayMode {
        None = 0x0,
        Metric = 0x01,
        English = 0x02,
        All = 0x03,
        Raw = 0x04,
    }
}
