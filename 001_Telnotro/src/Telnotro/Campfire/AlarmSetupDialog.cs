/*
 * Shows a modal dialog in which the user defines an alarm for one sensor reading: a limit type,
 * one or two limits, a sample count, a note, and the email and audible flags. The calling code
 * reads the public controls and the public string fields after the dialog closes. On save, the
 * typed values are copied into those fields, then checked, and the result is reported through
 * DialogResult: OK for a saved alarm and Abort when nothing was configured. The Remove button
 * fills the fields with placeholder values and sets removeAlarm, and the designer-assigned
 * DialogResult.OK closes the dialog.
 */
using System;
using System.Windows.Forms;

namespace Telnotro.Campfire
{
    public partial class AlarmSetupDialog : Form
    {
        public AlarmSetupDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These fields are filled only by OkB_Click or button1_Click and keep the text exactly as
        /// the user typed it. The caller parses them itself; for "Outside range", value holds the
        /// lower limit and rangeValue the upper limit.
        /// </summary>
        public string alarmType;
        public string value;
        public string rangeValue;
        public string samples;
        public string note;
        public bool removeAlarm;

        /// <summary>
        /// Cancel handler. The designer also gives this button DialogResult.Cancel. Because the
        /// form disposes itself here, a caller cannot show the same instance again after a cancel.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            this.Visible = false;
            this.Hide();
            this.Dispose();
        }

        /// <summary>
        /// Lets the caller relabel the save button, whose designer text is "Save Alarm", without
        /// giving it access to the private button.
        /// </summary>
        public string ok_Button_Text
        {
            get { return OkB.Text; }
            set { OkB.Text = value; }
        }

        /// <summary>
        /// Switches the layout between one limit and two. Only "Outside range" shows rangeValueTB
        /// with its "Upper Limit" label and renames the first box "Lower Limit". The "Above" and
        /// "Below" types hide the second box again.
        /// </summary>
        private void alarmTypeCB_SelectedValueChanged(object sender, EventArgs e)
        {
            if (alarmTypeCB.Text == "Outside range")
            {
                rangeValueTB.Visible = true;
                label1.Visible = true;
                label3.Text = "Lower Limit";
            }
            else
            {
                rangeValueTB.Visible = false;
                label1.Visible = false;
                label3.Text = "Limit";
            }
        }

        /// <summary>
        /// Has three paths: email is unchecked; email is checked and the SMTP server and address
        /// are both set; or email is checked and one of them is empty, so the user is offered the
        /// setup wizard first. Each path that saves copies the controls into the fields, checks the
        /// numbers and the range, and sets DialogResult to OK. Each rejection sets Abort, and some
        /// of them also clear the email checkbox.
        /// </summary>
        private void OkB_Click(object sender, EventArgs e)
        {
            if (emailAlarmChkBox.Checked)
            {
                // The same instance is read again after the wizard closes, so values the wizard
                // saves to it count in the second check.
                Main.Encryption.CampfireUserInformation campUser = Main.Encryption.CampfireUserInformation.Instance;

                if (campUser.SMTP_Address.Equals("") || campUser.EmailAddress.Equals(""))
                {
                    // If the user chooses Cancel here, the alarm is not saved: the else branch
                    // below turns off email and returns Abort.
                    if (MessageBox.Show(this, "You must first configure your email settings to continue", "No email address found", MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        Setup_Wizard.Wizard_Form wizard = new Setup_Wizard.Wizard_Form();
                        wizard.ShowDialog();
                        // A modal dialog is not disposed on closing; its result stays readable.
                        wizard.Dispose();
                        if (wizard.DialogResult == System.Windows.Forms.DialogResult.OK)
                        {
                            // The wizard can close with OK and still leave a field empty. In that
                            // case the alarm is abandoned, not saved without email.
                            if (campUser.SMTP_Address.Equals("") || campUser.EmailAddress.Equals(""))
                            {
                                this.emailAlarmChkBox.Checked = false;
                                this.DialogResult = DialogResult.Abort;
                            }
                            else
                            {
                                alarmType = this.alarmTypeCB.Text;
                                value = this.valueTB.Text;
                                rangeValue = this.rangeValueTB.Text;
                                samples = this.SampleSelector.Text;
                                note = this.noteTB.Text;

                                try
                                {
                                    Convert.ToDouble(value);
                                    Convert.ToDouble(rangeValue);
                                }
                                catch
                                {
                                    if (MessageBox.Show(this, "Invalid value(s) entered", "No Alarm Configured", MessageBoxButtons.OK) == DialogResult.OK)
                                    {
                                        this.emailAlarmChkBox.Checked = false;
                                        this.DialogResult = DialogResult.Abort;
                                        return;
                                    }
                                }

                                // The check is strict. A lower limit of 10 with an upper limit of
                                // 5 is rejected, while 5 and 5 is accepted as a range of a single
                                // point.
                                if (alarmType == "Outside range" && Convert.ToDouble(value) > Convert.ToDouble(rangeValue))
                                {
                                    if (MessageBox.Show(this, "Invalid Range Specified.", "No Alarm Configured", MessageBoxButtons.OK) == DialogResult.OK)
                                    {
                                        this.emailAlarmChkBox.Checked = false;
                                        this.DialogResult = DialogResult.Abort;
                                        return;
                                    }
                                }

                                this.Visible = false;
                                this.Hide();
                                this.DialogResult = DialogResult.OK;
                            }
                        }
                        else
                        {
                            // The wizard closed without OK, so the alarm is not saved and email
                            // stays off.
                            if (MessageBox.Show(this, "No email notifications will be sent", "Email Notifications Disabled", MessageBoxButtons.OK) == DialogResult.OK)
                            {
                                this.emailAlarmChkBox.Checked = false;
                                this.DialogResult = DialogResult.Abort;
                            }
                        }
                    }
                    else
                    {
                        if (MessageBox.Show(this, "No email notifications will be sent", "Email Notifications Disabled", MessageBoxButtons.OK) == DialogResult.OK)
                        {
                            this.emailAlarmChkBox.Checked = false;
                            this.DialogResult = DialogResult.Abort;
                        }
                    }
                }
                else
                {
                    alarmType = this.alarmTypeCB.Text;
                    value = this.valueTB.Text;
                    rangeValue = this.rangeValueTB.Text;
                    samples = this.SampleSelector.Text;
                    note = this.noteTB.Text;

                    try
                    {
                        Convert.ToDouble(value);
                        Convert.ToDouble(rangeValue);
                    }
                    catch
                    {
                        if (MessageBox.Show(this, "Invalid value(s) entered", "No Alarm Configured", MessageBoxButtons.OK) == DialogResult.OK)
                        {
                            this.emailAlarmChkBox.Checked = false;
                            this.DialogResult = DialogResult.Abort;
                            return;
                        }
                    }

                    if (alarmType == "Outside range" && Convert.ToDouble(value) > Convert.ToDouble(rangeValue))
                    {
                        if (MessageBox.Show(this, "Invalid Range Specified.", "No Alarm Configured", MessageBoxButtons.OK) == DialogResult.OK)
                        {
                            this.emailAlarmChkBox.Checked = false;
                            this.DialogResult = DialogResult.Abort;
                            return;
                        }
                    }

                    this.Visible = false;
                    this.Hide();
                    this.DialogResult = DialogResult.OK;
                }
            }
            else
            {
                alarmType = this.alarmTypeCB.Text;
                value = this.valueTB.Text;
                rangeValue = this.rangeValueTB.Text;
                samples = this.SampleSelector.Text;
                note = this.noteTB.Text;

                try
                {
                    Convert.ToDouble(value);
                    Convert.ToDouble(rangeValue);
                }
                catch
                {
                    if (MessageBox.Show(this, "Invalid value(s) entered", "No Alarm Configured", MessageBoxButtons.OK) == DialogResult.OK)
                    {
                        this.emailAlarmChkBox.Checked = false;
                        this.DialogResult = DialogResult.Abort;
                        return;
                    }
                }

                if (alarmType == "Outside range" && Convert.ToDouble(value) > Convert.ToDouble(rangeValue))
                {
                    if (MessageBox.Show(this, "Invalid Range Specified.", "No Alarm Configured", MessageBoxButtons.OK) == DialogResult.OK)
                    {
                        this.DialogResult = DialogResult.Abort;
                        return;
                    }
                }

                this.Visible = false;
                this.Hide();
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Remove handler. It writes neutral placeholder values so that the fields are never left
        /// null, and sets the flag the caller checks. The designer gives this button
        /// DialogResult.OK, so the caller must test removeAlarm to tell removing from saving.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            alarmType = "Select";
            value = "0";
            rangeValue = "0";
            samples = "1";
            note = "n/a";
            removeAlarm = true;
        }
    }
}
