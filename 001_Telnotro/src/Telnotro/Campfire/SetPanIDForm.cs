using System;
using System.Linq;
using System.Windows.Forms;
using Telnotro.Core.GUI;

namespace Telnotro.Campfire
{
    public partial class SetPanIDForm : Form
    {
        CampfireForm m_InstanceRef;
        public SetPanIDForm()
        {
            // The top nibble of the network ID is the RF channel minus 11 and its low 12 bits are
            // the subnet, so 0x4123 shows channel 15, subnet 291.
            uint panid = PacketSN.NetworkId;

            InitializeComponent();

            //these show the number adding back the min/base value
            RFChanUD.Value = ((panid & 0xF000) >> 12) + 11;
            SubnetUD.Value = (panid & 0x0FFF);
        }

        public CampfireForm InstanceRef
        {
            get
            {
                return m_InstanceRef;
            }
            set
            {
                m_InstanceRef = value;
            }
        }

        /// <summary>
        /// InstanceRef must be assigned before OK is clicked, because the command is sent through
        /// it.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            DialogResult dr = NotifyForm.ContinueConfirmation("Are you sure you want to set the receiver's Network ID?", "Set ID",
                "Are you sure you want to set the receiver's Network ID? \r\n\r\n" +
                "Setting the Network ID on the receiver will cause all other HOBOnodes to go lost and " +
                "require manual button resets of all HOBOnodes to clear their Network IDs.  This button reset " +
                "clears the Network ID from each node and allows the receiver with the new PAN ID to relocate them again and reset each of their Netowrk ID's to the receiver's network ID." +
                "  Press Set ID to Continue or Cancel.",
                MessageBoxIcon.Question);

            // Anything other than Yes closes the form without sending.
            if (dr != DialogResult.Yes)
            {
                this.Close();
                this.Dispose();
                return;
            }


            // The controls limit the channel to 11-25 and the subnet to 0-4095, so RFChan is 0-14
            // and the subnet fits 12 bits. Channel 15 with subnet 291 sends "IO 05 00 41 23".
            int RFChan = (int)RFChanUD.Value - 11; //this value may not be 0-10 so it needs a bit of math
            int subnet = (int)SubnetUD.Value;

            //format: XX XX XX 
            //        RR SS SS
            //RR is the RF channel #, SSSS is the subnet ID
            m_InstanceRef.DoCommand("IO 05 " + string.Format("{0:X02}", 0) + " " + //this bit is before the RFChan for legacy cleanliness
                string.Format("{0:X02}", ((RFChan << 4) + (subnet / 256))) + " " +
                string.Format("{0:X02}", (subnet % 256)));
            this.Close();
            this.Dispose();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
            this.Dispose();
        }
    }
}
