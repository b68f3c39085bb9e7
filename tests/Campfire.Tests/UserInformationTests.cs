/*
 * Tests CampfireUserInformation, which stores the e-mail and SMTP settings, and Wizard_Form, which
 * edits them. The constructor points StorePath at a new file in a temporary folder and clears the
 * cached instance, so Instance and Load start with nothing stored; Dispose undoes both. The tests
 * check that saved values load back, that the file does not hold them as UTF-8 or UTF-16 text, and
 * that the wizard saves only on a valid Finish and reports the outcome through DialogResult.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Setup_Wizard;
using Telnotro.Campfire.Main.Encryption;
using Xunit;

namespace Campfire.Tests
{
    // Every test keeps the store in a folder of its own and drops the loaded settings afterwards.
    public class UserInformationTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the real path
        /// before it is redirected.
        /// </summary>
        readonly string realPath = CampfireUserInformation.StorePath;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "campfire-user-" + Guid.NewGuid().ToString("N"));

        public UserInformationTests()
        {
            CampfireUserInformation.StorePath = Path.Combine(dir, "UserInformation.dat");
            // Clearing the cached instance makes the next Instance or Load read from the
            // redirected path.
            CampfireUserInformation.instance = null;
        }

        public void Dispose()
        {
            // Drops the settings that were loaded from the temporary store, so code that runs
            // later does not see test values.
            CampfireUserInformation.instance = null;
            CampfireUserInformation.StorePath = realPath;
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        [Fact]
        public void SavedSettingsLoadBackAndAreNotStoredAsPlainText()
        {
            // No file exists yet, so no settings are available.
            Assert.False(CampfireUserInformation.Instance.InfoAvailble);

            CampfireUserInformation info = CampfireUserInformation.Load();
            info.EmailAddress = "first@mail.example;second@mail.example";
            info.SMTP_Address = "smtp.mail.example";
            info.Port = "587";
            info.Use_SSL = "True";
            info.EmailUserName = "sensoruser";
            info.Password = "Pa55word!";
            info.Save();

            // A second Load reads the saved file back.
            CampfireUserInformation loaded = CampfireUserInformation.Load();
            Assert.True(loaded.InfoAvailble);
            Assert.Equal(new[] { info.EmailAddress, info.SMTP_Address, info.Port, info.Use_SSL, info.EmailUserName, info.Password },
                new[] { loaded.EmailAddress, loaded.SMTP_Address, loaded.Port, loaded.Use_SSL, loaded.EmailUserName, loaded.Password });

            // The raw file is decoded as both UTF-8 and UTF-16. None of the values may appear in
            // either; "mail.example" covers both the addresses and the SMTP host.
            byte[] stored = File.ReadAllBytes(CampfireUserInformation.StorePath);
            foreach (Encoding enc in new[] { Encoding.UTF8, Encoding.Unicode })
            {
                string text = enc.GetString(stored);
                foreach (string value in new[] { "mail.example", "587", "True", "sensoruser", "Pa55word!" })
                    Assert.DoesNotContain(value, text);
            }
        }

        /// <summary>
        /// The fields are set after Show, since a shown wizard fills them from the stored settings,
        /// as the reopened wizard below shows.
        /// </summary>
        static Wizard_Form OpenWizard(string port)
        {
            Wizard_Form wizard = new Wizard_Form();
            wizard.Show();
            wizard.emailTB.Text = "alarm@mail.example";
            wizard.smtpTB.Text = "smtp.mail.example";
            wizard.portTB.Text = port;
            wizard.sslCB.Checked = true;
            wizard.userTB.Text = "sensoruser";
            wizard.passwordTB.Text = "secret";
            return wizard;
        }

        [Fact]
        public void WizardFinishSavesOnlyWithNumericPortAndClosesOk()
        {
            // "25x" is not a number, so Finish has to refuse it.
            Wizard_Form wizard = OpenWizard("25x");
            wizard.finishB.PerformClick();
            // The form stays open with a message, and nothing is written to the store.
            Assert.Equal(DialogResult.None, wizard.DialogResult);
            Assert.False(wizard.IsDisposed);
            Assert.NotEqual("", wizard.messageL.Text);
            Assert.False(File.Exists(CampfireUserInformation.StorePath));
            Assert.False(CampfireUserInformation.Instance.InfoAvailble);

            wizard.portTB.Text = "465";
            wizard.finishB.PerformClick();
            // With a numeric port, Finish saves the settings, closes the form with OK and disposes
            // it.
            Assert.Equal(DialogResult.OK, wizard.DialogResult);
            Assert.True(wizard.IsDisposed);
            Assert.True(CampfireUserInformation.Instance.InfoAvailble);
            CampfireUserInformation loaded = CampfireUserInformation.Load();
            // The checked SSL box is stored as the text "True".
            Assert.Equal(new[] { "alarm@mail.example", "smtp.mail.example", "465", "True", "sensoruser", "secret" },
                new[] { loaded.EmailAddress, loaded.SMTP_Address, loaded.Port, loaded.Use_SSL, loaded.EmailUserName, loaded.Password });

            // Opened again, as from the alarm dialog, it shows the stored settings and may finish with them emptied.
            wizard = new Wizard_Form();
            wizard.Show();
            Assert.Equal("smtp.mail.example", wizard.smtpTB.Text);
            Assert.True(wizard.sslCB.Checked);
            // The chained assignment empties all three fields.
            wizard.emailTB.Text = wizard.smtpTB.Text = wizard.portTB.Text = "";
            wizard.finishB.PerformClick();
            Assert.Equal(DialogResult.OK, wizard.DialogResult);
            // Empty fields are still accepted, an empty port included, unlike "25x", and they
            // overwrite the stored values.
            Assert.Equal("", CampfireUserInformation.Load().SMTP_Address);
        }

        [Fact]
        public void WizardCancelSavesNothing()
        {
            // A valid port, so the only reason nothing is saved is the Cancel button.
            Wizard_Form wizard = OpenWizard("25");
            wizard.cancelB.PerformClick();
            Assert.Equal(DialogResult.Cancel, wizard.DialogResult);
            Assert.True(wizard.IsDisposed);
            Assert.False(File.Exists(CampfireUserInformation.StorePath));
            Assert.False(CampfireUserInformation.Instance.InfoAvailble);
            // With nothing stored, the property is null rather than the empty string that an
            // emptied save gives.
            Assert.Null(CampfireUserInformation.Instance.SMTP_Address);
        }
    }
}
