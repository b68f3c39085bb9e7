/*
 * Keeps one lazily loaded set of e-mail settings in a file that Windows data protection encrypts
 * for the current user. Instance calls Load on first use and caches the result. Load decrypts the
 * file and splits the UTF-8 text at NUL characters into six fields. Save joins the same six
 * fields, in the same order, and encrypts them. The field order is therefore the file format, and
 * the two methods must change together.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Telnotro.Campfire.Main.Encryption
{
    /// <summary>
    /// The user's e-mail settings, kept per user in a file encrypted for that user alone.
    /// </summary>
    public class CampfireUserInformation
    {
        // Tests point this elsewhere, and drop the loaded instance, so the user's own settings are left alone.
        internal static string StorePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Campfire", "UserInformation.dat");
        /// <summary>
        /// Filled by the first read of Instance and reused after that; Save updates the same
        /// object, so nothing reloads it.
        /// </summary>
        internal static CampfireUserInformation instance;

        public bool InfoAvailble;
        public string EmailAddress, SMTP_Address, Port, Use_SSL, EmailUserName, Password;

        public static CampfireUserInformation Instance
        {
            get
            {
                if (instance == null)
                    instance = Load();
                return instance;
            }
        }

        internal static CampfireUserInformation Load()
        {
            CampfireUserInformation info = new CampfireUserInformation();
            // With no file, every field stays null and InfoAvailble stays false.
            if (File.Exists(StorePath))
            {
                // Only the same Windows user can decrypt this data. Text holding fewer than six
                // NUL-separated values makes the indexing below throw.
                string[] values = Encoding.UTF8.GetString(ProtectedData.Unprotect(File.ReadAllBytes(StorePath), null, DataProtectionScope.CurrentUser)).Split('\0');
                info.EmailAddress = values[0];
                info.SMTP_Address = values[1];
                info.Port = values[2];
                info.Use_SSL = values[3];
                info.EmailUserName = values[4];
                info.Password = values[5];
                info.InfoAvailble = true;
            }
            return info;
        }

        public void Save()
        {
            // String.Join writes a null field as empty, so an unset field comes back from Load as
            // "" rather than null.
            string values = String.Join("\0", EmailAddress, SMTP_Address, Port, Use_SSL, EmailUserName, Password);
            // Needed on the first save, when the Campfire folder may not exist yet.
            Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
            File.WriteAllBytes(StorePath, ProtectedData.Protect(Encoding.UTF8.GetBytes(values), null, DataProtectionScope.CurrentUser));
            InfoAvailble = true;
        }
    }
}
