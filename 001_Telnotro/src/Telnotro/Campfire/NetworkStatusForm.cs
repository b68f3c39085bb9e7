/*
 * Receiver status window; callers address the rows of its public StatusLV through the Values
 * indexes.
 */
namespace Telnotro.Campfire {
    public partial class NetworkStatusForm : System.Windows.Forms.Form {
        /// <summary>
        /// Row indexes of StatusLV.
        /// </summary>
        public enum Values { CHANNEL_NETID = 0, AIR_UTIL = 1 }

        public NetworkStatusForm() {
            InitializeComponent();
        }
    }
}
