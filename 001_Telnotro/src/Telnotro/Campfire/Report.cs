using System;

using Microsoft.Win32;


namespace Telnotro.Campfire
{
    #region Report
    /// <summary>
    /// The class is used as an item of the reportsQueue.  Its data describes one packet sent/received
    /// from the HID.
    /// </summary>
    public struct Report
    {
        #region static members
        /// <summary>
        /// Names the three HID report kinds a logged packet can be.
        /// </summary>
        public enum ReportType {Input,Output,Feature};
        #endregion

        #region members
        public DateTime pktTime;
        public ReportType pktType;
        
        /// <summary>
        /// Packet bytes are kept by reference; changing the array afterwards also changes this
        /// report.
        /// </summary>
        public byte[]   pkt;
        #endregion

        #region constructor
        public Report( DateTime inPktTime ,ReportType inPktType ,byte[] inPkt)
        {
            pktTime = inPktTime;
            pktType = inPktType;
            pkt     = inPkt;
        }
        #endregion
    }
    #endregion

}
