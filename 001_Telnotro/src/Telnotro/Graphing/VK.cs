namespace Telnotro.Graphing {
    /// <summary>
    /// SPACE is 0x20, but SHIFT and CONTROL use the local codes 0x00 and 0x01 and cover either the
    /// left or right key.
    /// </summary>
    enum VK {
        /// <summary>
        /// Sets the current tool to the hand grabber
        /// </summary>
        SPACE    = 0x20,

        /// <summary>
        /// Shift key, may be left or right.  Virtual key code
        /// is set to 0x00
        /// </summary>
        SHIFT    = 0x00,

        /// <summary>
        /// Control key, may be left or right.  Virtual key code
        /// is set to 0x01
        /// </summary>
        CONTROL  = 0x01,
    }
}
