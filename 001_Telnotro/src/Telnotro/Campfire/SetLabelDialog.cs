using System;
using System.Windows.Forms;

namespace Telnotro.Campfire
{
    /// <summary>
    /// Provides a means to access label edit via explicit user prompting.
    /// </summary>
    public partial class SetLabelDialog : Form
    {
        #region Constructors

        public SetLabelDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Hiding ends ShowDialog without disposing the form, so the caller can still read labelTB
        /// afterwards.
        /// </summary>
        private void okB_Click(object sender, EventArgs e)
        {
            label = labelTB.Text;
            // Prevent focus issues after using OK button.
            Visible = false;
            Hide();
        }
        
        private void cancelB_Click(object sender, EventArgs e)
        {
            // Prevent focus issues after using Cancel button.
            Visible = false;
            Hide();
            // Unlike Set, Cancel also disposes the form.
            base.Dispose();
        }

        private void labelTB_KeyDown(object sender, KeyEventArgs e)
        {
            // Return in the text box acts as the Set button.
            if (e.KeyCode == Keys.Return)
            {
                okB.PerformClick();
            }
        }

        #endregion
    }
}
