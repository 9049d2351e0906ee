using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Web.Security;

namespace Soldato.Nemesis.Events.WebCore.Security {
    /// <summary>
    /// Contains common extension methods for membership subsustem
    /// </summary>
    public static class ExtensionMethods {

        /// <summary>
        /// Creates a password reset code
        /// </summary>
        /// <param name="user">User for whom the code will be generated</param>
        /// <returns>Password reset code</returns>
        public static string CreatePasswordResetCode(this MembershipUser user) {
            if (user == null) throw new ArgumentNullException("user");

            // The code carries no expiry of its own; it stays valid only until the later of the
            // last activity and last login times moves, so any recorded activity or login
            // invalidates codes issued earlier.
            long timestamp = Math.Max(user.LastActivityDate.Ticks, user.LastLoginDate.Ticks);
            byte[] data;
            using (var ms = new MemoryStream()) {
                using (var bw = new BinaryWriter(ms)) {
                    // The user name is lower-cased so the code does not depend on how its case was
                    // typed; BinaryWriter length-prefixes each string, so adjacent fields cannot
                    // run together into the same bytes.
                    bw.Write(user.UserName.ToLower());
                    bw.Write(timestamp);
                }
                data = ms.ToArray();
            }

            using (var mac = new HMACSHA1()) {
                // The key is read from configuration on every call, so changing the
                // PasswordResetKey setting invalidates all outstanding codes at once.
                mac.Key = GetMacKey();
                byte[] hash = mac.ComputeHash(data);
                return ToUrlSafeBase64String(hash);
            }
        }

        /// <summary>
        /// Verifies if the password reset code is valid for the user
        /// </summary>
        /// <param name="user">User for whom the code will be generated</param>
        /// <param name="code">Password reset code</param>
        /// <returns>True if password reset code is valid for the user</returns>
        public static bool VerifyPasswordResetCode(this MembershipUser user, string code) {
            if (user == null) throw new ArgumentNullException("user");
            if (code == null) throw new ArgumentNullException("code");
            // Verification recomputes the code from the user's current state and compares it
            // ordinally, so case matters and codes that differ only in case are rejected.
            return code.Equals(CreatePasswordResetCode(user), StringComparison.Ordinal);
        }

        /// <summary>
        /// Creates a email change verification code
        /// </summary>
        /// <param name="user">User for whom the code will be generated</param>
        /// <param name="newEmail">E-mail address to set</param>
        /// <returns>Email change verification code</returns>
        public static string CreateEmailChangeCode(this MembershipUser user, string newEmail) {
            if (user == null) throw new ArgumentNullException("user");
            if (newEmail == null) throw new ArgumentNullException("newEmail");
            if (string.IsNullOrWhiteSpace(newEmail)) throw new ArgumentException("Value cannot be empty or whitespace only string.", "newEmail");

            byte[] data;
            using (var ms = new MemoryStream()) {
                using (var bw = new BinaryWriter(ms)) {
                    bw.Write(user.UserName.ToLower());
                    // The code is bound to the current address as well as the new one, so once the
                    // e-mail is changed, any other pending change codes stop matching.
                    bw.Write(user.Email.ToLower());
                    bw.Write(newEmail.ToLower());
                }
                data = ms.ToArray();
            }

            using (var mac = new HMACSHA1()) {
                mac.Key = GetMacKey();
                byte[] hash = mac.ComputeHash(data);
                return ToUrlSafeBase64String(hash);
            }
        }

        /// <summary>
        /// Verifies if the email change code is valid for the user
        /// </summary>
        /// <param name="user">User for whom the code will be generated</param>
        /// <param name="newEmail">E-mail address to set</param>
        /// <param name="code">Email change verification code</param>
        /// <returns>True if email change code is valid for the user</returns>
        public static bool VerifyEmailChangeCode(this MembershipUser user, string newEmail, string code) {
            if (user == null) throw new ArgumentNullException("user");
            if (newEmail == null) throw new ArgumentNullException("newEmail");
            if (string.IsNullOrWhiteSpace(newEmail)) throw new ArgumentException("Value cannot be empty or whitespace only string.", "newEmail");
            if (code == null) throw new ArgumentNullException("code");
            // A blank code is rejected up front; it could never match, because the computed code
            // is always the encoding of a 20-byte hash.
            if (string.IsNullOrWhiteSpace(code)) throw new ArgumentException("Value cannot be empty or whitespace only string.", "code");
            return code.Equals(CreateEmailChangeCode(user, newEmail), StringComparison.Ordinal);
        }

        /// <summary>
        /// Converts data array to Base64-encoded string
        /// </summary>
        /// <param name="data">Data to convert</param>
        /// <returns>Base64-encoded string</returns>
        public static string ToUrlSafeBase64String(this byte[] data) {
            // A 20-byte HMACSHA1 hash gives 28 Base64 characters ending in one '='; after the
            // character swaps and padding trim, 27 characters remain, which can sit in a URL path
            // segment.
            string base64 = Convert.ToBase64String(data);
            base64 = base64.Replace('+', '-');
            base64 = base64.Replace('/', '_');
            base64 = base64.TrimEnd('=');
            return base64;
        }

        /// <summary>
        /// Gets the MAC key from application configuration file
        /// </summary>
        /// <returns>Message Authentication Code key</returns>
        private static byte[] GetMacKey() {
            // This throws if the setting is missing or is not valid Base64.
            return Convert.FromBase64String(ConfigurationManager.AppSettings["PasswordResetKey"]);
        }

    }
}
