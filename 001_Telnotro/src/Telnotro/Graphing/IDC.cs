/*
 * Named integer codes from 130 to 148. The values 131 and 133 are skipped, and INVALID sits at 147
 * between LGARROW and ZOOMDRAG.
 */
namespace Telnotro.Graphing {
    enum IDC {
        HANDCURSOR   = 130,
        ZOOM         = 132,
        GRAB         = 134,
        ZOOMIN       = 135,
        ZOOMOUT      = 136,
        ZOOMINH      = 137,
        ZOOMOUTH     = 138,
        GRABH        = 139,
        GRABV        = 140,
        HANDH        = 141,
        HANDV        = 142,
        ZOOMOUTV     = 143,
        ZOOMINV      = 144,
        CROSHAIR     = 145,
        LGARROW      = 146,
        INVALID      = 147,
        ZOOMDRAG     = 148,
    }
}
