namespace Telnotro.Graphing {
    /// <summary>
    /// Values 0 to 3 are used as stored codes, so keep the existing numbers when adding tools.
    /// </summary>
    enum PlotTool {
        /// <summary>
        /// Zoom tool selected
        /// </summary>
        PT_Zoom = 0,

        /// <summary>
        /// Hand tool selected
        /// </summary>
        PT_Hand = 1,

        /// <summary>
        /// Crosshair tool selected
        /// </summary>
        PT_Crosshair = 2,

        /// <summary>
        /// Arrow (selection) tool selected
        /// </summary>
        PT_Arrow = 3,
    }
}
