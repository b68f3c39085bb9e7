namespace Telnotro.Graphing
{
    /// <summary>
    /// In Campfire, points are plotted before log completion by translating
    /// incoming packets to a map containing the id's of all actual LineSeries
    /// for plotting.  This data structure contains these id's and some limits
    /// as well.
    /// </summary>
    class LSeriesMap
    {
        /// <summary>
        /// The array of currently available LineSeries for static graphics.
        /// </summary>
        public int[] locA;

        /// <summary>
        /// An integer representing the data type of the LineSeries within the array.
        /// 0, or CUMULUS_GROUP  is render 10080 packets at once.
        /// 1, ot CUMULUS_STATION is render 1 packet at a time.
        /// </summary>
        public int groupLoc;

        /// <summary>
        /// The number of series defined for this class.
        /// </summary>
        public int nSeries;

        /// <summary>
        /// Every slot starts at 0, and groupLoc starts at 0 as well.
        /// </summary>
        public LSeriesMap(int inSeries)
        {
            nSeries= inSeries;

            // A negative count throws here; zero gives an empty array.
            locA = new int[nSeries];
            for (int seriesNum = 0; seriesNum < nSeries; seriesNum++)
                locA[seriesNum] = 0;

            // Per the member comment, 0 means the group mode rendering 10080 packets at once.
            groupLoc = 0; 
        }

        /// <summary>
        /// LSeriesMap destructor. Releases member locA.
        /// </summary>
        ~LSeriesMap()
        {
            // Runs only at finalization.
            locA = null;
        }
    }
}
