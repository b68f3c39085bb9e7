namespace Telnotro.Graphing {
    /// <summary>
    /// No explicit values are given, so the members number 0 to 4 by order. Reordering them changes
    /// their values.
    /// </summary>
    enum ToolModifer {
        /// <summary>
        /// Restricts the tool to horizontal movement
        /// </summary>
        RESTRICT_HORIZ,

        /// <summary>
        /// Restricts the tool to vertical movement
        /// </summary>
        RESTRICT_VERT,

        /// <summary>
        /// Zoom tool only:  Set to zoom out when using the mouse
        /// </summary>
        REVERSE_ZOOM,

        /// <summary>
        /// Forces the zoom or crosshair to render as the hand hool
        /// </summary>
        FORCE_HAND,

        /// <summary>
        /// Allows the user to select multiple points
        /// </summary>
        MULTI_SELECT,
    }
}
