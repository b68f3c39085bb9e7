/*
 * Holds a single constant, TELNOTRO_VID, with the hexadecimal value 0x0F1B.
 */
namespace Telnotro.Campfire {
    enum RCV_VID {
        TELNOTRO_VID = 0x0F1B,
    }
}
