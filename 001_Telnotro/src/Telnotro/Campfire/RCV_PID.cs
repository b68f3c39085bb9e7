/*
 * Holds two hexadecimal constants: SS_RECEIVER is 0x2000 and SN_RECEIVER is 0x0333.
 */
namespace Telnotro.Campfire {
    enum RCV_PID {
        SS_RECEIVER = 0x2000,
        SN_RECEIVER = 0x0333,
    }
}
