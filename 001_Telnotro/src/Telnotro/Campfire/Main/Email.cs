/*
 * Builds one alarm notification for a device and sends it on request. The constructor takes
 * recipients, server, port, SSL flag and credentials from the shared CampfireUserInformation
 * instance and puts the device's label, serial number, readings and alarm note into the body, with
 * status placed between "has" and "its alarm"; SendEmail then starts delivery.
 */
using System;
using System.Net.Mail;
using System.Net;
using SimpleNET_Network_Tree;

namespace Telnotro.Campfire.Main
{
    class Email
    {
        MailMessage message;
        SmtpClient client;

        ~Email()
        {
        }

        public Email(SimpleNET_Device device, string status) 
        {
            var containerInstance = Encryption.CampfireUserInformation.Instance;
            string sendAddresses = containerInstance.EmailAddress;
            // EmailAddress holds several recipients separated by semicolons, and each entry is
            // trimmed. An empty entry, such as one after a trailing semicolon, is skipped.
            string[] runSendAddressCheck = sendAddresses.Split(';');

            this.message = new MailMessage();

            foreach (string address in runSendAddressCheck)
            {
                if (address.Trim() != "")
                    this.message.To.Add(address.Trim());
            }

            this.message.From = new MailAddress("sensor_alerts@alerts.example");
            this.message.ReplyTo = new MailAddress("NoReply@alerts.example");

            this.message.Subject = "HOBOnode Alarm";
            this.message.Body = "HOBOnode " + device.Label + " S/N: " + device.SerialNumber + " has " + status + " its alarm and is currently reporting " + device.CurrentReadings + "." + Environment.NewLine + Environment.NewLine + "Notes: " + device.Alarm.Note;

            this.client = new SmtpClient();

            this.client.Host = containerInstance.SMTP_Address;
            // Convert.ToInt32 throws on a Port value that is not a base-10 integer, and the
            // exception leaves the constructor.
            this.client.Port = Convert.ToInt32(containerInstance.Port, 10);

            // Only a value equal to the string "True" turns SSL on.
            if (containerInstance.Use_SSL.Equals("True"))
            {
                this.client.EnableSsl = true;
            }

            // Explicit credentials replace the defaults when either a user name or a password is
            // set.
            if (containerInstance.EmailUserName != null || containerInstance.Password != null)
            {
                this.client.UseDefaultCredentials = false;

                NetworkCredential cred = new NetworkCredential();

                // A null or empty user name is left unset on the credential.
                if (!string.IsNullOrEmpty(containerInstance.EmailUserName))
                {
                    cred.UserName = containerInstance.EmailUserName;
                }

                if (containerInstance.Password != null)
                {
                    cred.Password = containerInstance.Password;
                }

                this.client.Credentials = cred;
         
            }
        }

        public void SendEmail()
        {
            try
            {
                // SendAsync returns before delivery finishes; the string is the token handed back
                // with the completion event, and exceptions raised while starting the send are
                // discarded.
                this.client.SendAsync(message, "sending email");
            }
            catch(Exception) {}
        }
    }
}
