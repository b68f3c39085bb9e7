using System;
using System.Windows.Forms;
using Telnotro.Campfire.Main.Encryption;

namespace Setup_Wizard
{
    /// <summary>
    /// Collects the e-mail settings used for alarms and saves them for the user. Closes with OK
    /// after Finish and with Cancel, saving nothing, after Cancel.
    /// </summary>
    public partial class Wizard_Form : Form
    {
        public Wizard_Form()
        {
            InitializeComponent();

            CampfireUserInformation info = CampfireUserInformation.Instance;
            emailTB.Text = info.EmailAddress;
            smtpTB.Text = info.SMTP_Address;
            portTB.Text = info.Port;
            sslCB.Checked = info.Use_SSL == "True";
            userTB.Text = info.EmailUserName;
            passwordTB.Text = info.Password;
        }

        private void finishB_Click(object sender, EventArgs e)
        {
            // The e-mail fields may stay empty, but a port given must be a base-10 number.
            if (portTB.Text != "")
            {
                try
                {
                    Convert.ToInt32(portTB.Text, 10);
                }
                catch
                {
                    messageL.Text = "The port must be a number.";
                    return;
                }
            }

            CampfireUserInformation info = CampfireUserInformation.Instance;
            info.EmailAddress = emailTB.Text;
            info.SMTP_Address = smtpTB.Text;
            info.Port = portTB.Text;
            info.Use_SSL = sslCB.Checked.ToString();
            info.EmailUserName = userTB.Text;
            info.Password = passwordTB.Text;
            info.Save();

            // Program runs the wizard with Application.Run, where DialogResult alone does not close it.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelB_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
