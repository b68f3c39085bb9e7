namespace Telnotro.Campfire
{
    /// <summary>
    /// Byte values of a receiver report's header, as Packet.RoutePacket reads them.
    /// </summary>
    class Comm_Ser
    {
        // A data report has COMMAND_NONE (0) in [1] and ECHO_NORMAL (0) in block 1's [5]; its
        // subtype [2] is ECHO_NORMAL for a packet or ECHO_DEBUG (1) for debug text. A network
        // status reply has COMMAND_NW_STATUS (6) in [1].
        public enum Commands : byte { COMMAND_NONE = 0x00, COMMAND_NW_STATUS = 0x06 }
        public enum Echos : byte { ECHO_NORMAL = 0x00, ECHO_DEBUG = 0x01 }
    }
}
