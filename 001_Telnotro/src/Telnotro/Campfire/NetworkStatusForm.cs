namespace Telnotro.Campfire {
    public partial class NetworkStatusForm : System.Windows.Forms.Form {
        /// <summary>
        /// Builds the two-column list with its default "n/a" rows; callers fill StatusLV after
        /// construction.
        /// </summary>
        public NetworkStatusForm() {
            InitializeComponent();
        }
    }
}
