/*
 * Implements ASP.NET membership over the Users table through NemesisEventsEntities, opening a new
 * context in each call that touches the database. A password is stored as a random 16-byte salt
 * and a 32-byte Rfc2898DeriveBytes hash, so it can be checked or replaced but never read back.
 * Each lookup by user name lower-cases and trims the name first. A successful ValidateUser also
 * stamps the last login time, and ChangePassword goes through it. Lockout, deletion, searching and
 * updating throw NotSupportedException.
 */
using System;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Linq;
using System.Security.Cryptography;
using System.Web.Security;
using Soldato.Nemesis.Events.Data;

namespace Soldato.Nemesis.Events.WebCore.Security {
    /// <summary>
    /// Keeps accounts in the Users table: a salted password hash, no password question and no
    /// lockout. User names are stored in lower case.
    /// </summary>
    public class NemesisEventsMembershipProvider : MembershipProvider {
        /// <summary>
        /// Sizes are in bytes. Changing HASH_LENGTH or HASH_ITERATIONS makes every stored hash stop
        /// matching. Salts are stored per user, so changing SALT_LENGTH affects only new salts.
        /// </summary>
        private const int SALT_LENGTH = 16;
        private const int HASH_LENGTH = 32;
        private const int HASH_ITERATIONS = 1000;

        private int minRequiredPasswordLength;
        private int minRequiredNonAlphanumericCharacters;

        public override void Initialize(string name, NameValueCollection config) {
            if (config == null) throw new ArgumentNullException("config");
            base.Initialize(name, config);
            // A missing setting defaults to a length of 6 and zero non-alphanumeric characters. A
            // non-numeric value makes int.Parse throw during initialization.
            this.minRequiredPasswordLength = int.Parse(config["minRequiredPasswordLength"] ?? "6");
            this.minRequiredNonAlphanumericCharacters = int.Parse(config["minRequiredNonalphanumericCharacters"] ?? "0");
        }

        public override string ApplicationName { get; set; }

        public override bool EnablePasswordReset {
            get { return true; }
        }

        public override bool EnablePasswordRetrieval {
            get { return false; }
        }

        public override MembershipPasswordFormat PasswordFormat {
            get { return MembershipPasswordFormat.Hashed; }
        }

        public override bool RequiresQuestionAndAnswer {
            get { return false; }
        }

        /// <summary>
        /// CreateUser enforces this with a case-insensitive lookup before it inserts.
        /// </summary>
        public override bool RequiresUniqueEmail {
            get { return true; }
        }

        public override int MinRequiredPasswordLength {
            get { return this.minRequiredPasswordLength; }
        }

        public override int MinRequiredNonAlphanumericCharacters {
            get { return this.minRequiredNonAlphanumericCharacters; }
        }

        /// <summary>
        /// An empty string means no pattern is applied; IsPasswordValid checks only length and the
        /// non-alphanumeric count.
        /// </summary>
        public override string PasswordStrengthRegularExpression {
            get { return string.Empty; }
        }

        /// <summary>
        /// The checks run in this order: blank user name, blank email, password rules, duplicate
        /// name, duplicate email. The first failure sets status and returns null. passwordQuestion,
        /// passwordAnswer and providerUserKey are ignored.
        /// </summary>
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status) {
            if (string.IsNullOrWhiteSpace(username)) {
                status = MembershipCreateStatus.InvalidUserName;
                return null;
            }
            if (string.IsNullOrWhiteSpace(email)) {
                status = MembershipCreateStatus.InvalidEmail;
                return null;
            }
            if (!IsPasswordValid(password)) {
                status = MembershipCreateStatus.InvalidPassword;
                return null;
            }

            // Normalize
            username = username.ToLower().Trim();
            // The email keeps its case; only the comparisons ignore case.
            email = email.Trim();

            using (var db = new NemesisEventsEntities()) {
                // The name is already lower-cased here, and the comparison ignores case, so "Bob"
                // is refused when "bob" exists.
                if ((from u in db.Users where u.UserName.Equals(username, StringComparison.CurrentCultureIgnoreCase) select u).Any()) {
                    status = MembershipCreateStatus.DuplicateUserName;
                    return null;
                }
                if ((from u in db.Users where u.Email.Equals(email, StringComparison.CurrentCultureIgnoreCase) select u).Any()) {
                    status = MembershipCreateStatus.DuplicateEmail;
                    return null;
                }

                // Each user gets a fresh salt, so equal passwords still get different hashes.
                var salt = CreateSalt();
                var now = DateTime.Now;
                // New users get single messages (event invitations) only; the digests are opt-in.
                var user = User.CreateUser(username, ComputeHash(password, salt), salt, email, isApproved, now, now, false, false, false, true, false, false);
                db.Users.AddObject(user);
                db.SaveChanges();

                status = MembershipCreateStatus.Success;
                return ToMembershipUser(user);
            }
        }

        /// <summary>
        /// Returns false rather than throwing for a blank name, an empty password, an unknown name,
        /// an unapproved account or a wrong hash. The login time is written only on success.
        /// </summary>
        public override bool ValidateUser(string username, string password) {
            if (string.IsNullOrWhiteSpace(username) || string.IsNullOrEmpty(password)) return false;

            // Normalize
            username = username.ToLower().Trim();

            using (var db = new NemesisEventsEntities()) {
                // SingleOrDefault gives null when no row matches and throws if more than one row
                // matches.
                var u = (from q in db.Users
                         where q.UserName.Equals(username, StringComparison.CurrentCultureIgnoreCase)
                         select q).SingleOrDefault();
                // Unapproved accounts cannot sign in.
                if (u == null || !u.IsApproved || !ComputeHash(password, u.PasswordSalt).SequenceEqual(u.PasswordHash)) return false;

                // Moving the last login time also invalidates password reset codes issued earlier.
                u.DateLastLogin = DateTime.Now;
                db.SaveChanges();
                return true;
            }
        }

        /// <summary>
        /// The old password is checked first, so a wrong old password returns false even when the
        /// new one is weak. A weak new password throws instead, after ValidateUser has already
        /// saved the login time.
        /// </summary>
        public override bool ChangePassword(string username, string oldPassword, string newPassword) {
            // Checking the old password counts as a login, like any successful validation.
            if (!ValidateUser(username, oldPassword)) return false;
            if (!IsPasswordValid(newPassword)) throw new ArgumentException("The new password does not meet the password rules.", "newPassword");
            SetPassword(username, newPassword);
            return true;
        }

        /// <summary>
        /// A null or blank name throws here, while GetUser returns null for a blank name. An
        /// unknown name reaches SetPassword, which throws ProviderException.
        /// </summary>
        public override string ResetPassword(string username, string answer) {
            if (username == null) throw new ArgumentNullException("username");
            if (string.IsNullOrWhiteSpace(username)) throw new ArgumentException("Value cannot be empty or whitespace only string.", "username");

            // No question and answer are kept, so the answer is ignored.
            var newPassword = CreateSalt().ToUrlSafeBase64String();
            // The new password is 16 random bytes in URL-safe Base64: 24 characters, minus the
            // trimmed "==" padding, leaves 22. It is returned to the caller in clear.
            SetPassword(username, newPassword);
            return newPassword;
        }

        /// <summary>
        /// A null name throws, while a blank name returns null. With userIsOnline, DateLastActivity
        /// is updated and saved before the user is returned.
        /// </summary>
        public override MembershipUser GetUser(string username, bool userIsOnline) {
            if (username == null) throw new ArgumentNullException("username");
            if (string.IsNullOrWhiteSpace(username)) return null;

            // Normalize
            username = username.ToLower().Trim();

            using (var db = new NemesisEventsEntities()) {
                var u = (from q in db.Users
                         where q.UserName.Equals(username, StringComparison.CurrentCultureIgnoreCase)
                         select q).SingleOrDefault();
                if (u == null) return null;

                if (userIsOnline) {
                    u.DateLastActivity = DateTime.Now;
                    db.SaveChanges();
                }
                return ToMembershipUser(u);
            }
        }

        /// <summary>
        /// ToMembershipUser sets ProviderUserKey to the user name, so a key taken from a returned
        /// user leads back to the same user through ToString.
        /// </summary>
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) {
            if (providerUserKey == null) throw new ArgumentNullException("providerUserKey");
            // The user name is the key of the Users table.
            return GetUser(providerUserKey.ToString(), userIsOnline);
        }

        /// <summary>
        /// Returns null for a blank email or no match. If several rows match, FirstOrDefault takes
        /// the first one.
        /// </summary>
        public override string GetUserNameByEmail(string email) {
            if (string.IsNullOrWhiteSpace(email)) return null;

            using (var db = new NemesisEventsEntities()) {
                return (from u in db.Users
                        where u.Email.Equals(email, StringComparison.CurrentCultureIgnoreCase)
                        select u.UserName).FirstOrDefault();
            }
        }

        /// <summary>
        /// No failed-attempt count is kept, so these settings throw instead of reporting a number.
        /// </summary>
        public override int MaxInvalidPasswordAttempts {
            get { throw new NotSupportedException(); }
        }

        public override int PasswordAttemptWindow {
            get { throw new NotSupportedException(); }
        }

        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) {
            throw new NotSupportedException();
        }

        public override bool DeleteUser(string username, bool deleteAllRelatedData) {
            throw new NotSupportedException();
        }

        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) {
            throw new NotSupportedException();
        }

        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) {
            throw new NotSupportedException();
        }

        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) {
            throw new NotSupportedException();
        }

        public override int GetNumberOfUsersOnline() {
            throw new NotSupportedException();
        }

        public override string GetPassword(string username, string answer) {
            throw new NotSupportedException();
        }

        public override bool UnlockUser(string userName) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Changes made to a MembershipUser's email, comment or approval cannot be saved through
        /// this provider.
        /// </summary>
        public override void UpdateUser(MembershipUser user) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Every char that is neither a letter nor a digit counts, including spaces. With the
        /// defaults, "abc12!" passes with length 6 and one such char, while "abc12" fails on
        /// length.
        /// </summary>
        private bool IsPasswordValid(string password) {
            return password != null
                && password.Length >= this.MinRequiredPasswordLength
                && password.Count(c => !char.IsLetterOrDigit(c)) >= this.MinRequiredNonAlphanumericCharacters;
        }

        /// <summary>
        /// Replaces the salt as well as the hash, so the old password stops working at once. An
        /// unknown user throws ProviderException.
        /// </summary>
        private void SetPassword(string username, string password) {
            // Normalize
            username = username.ToLower().Trim();

            using (var db = new NemesisEventsEntities()) {
                var u = (from q in db.Users
                         where q.UserName.Equals(username, StringComparison.CurrentCultureIgnoreCase)
                         select q).SingleOrDefault();
                if (u == null) throw new ProviderException("User not found.");

                u.PasswordSalt = CreateSalt();
                u.PasswordHash = ComputeHash(password, u.PasswordSalt);
                u.DateLastPasswordChange = DateTime.Now;
                db.SaveChanges();
            }
        }

        /// <summary>
        /// IsLockedOut is always false, the lockout date is DateTime.MinValue and the password
        /// question is null, since none of these is stored.
        /// </summary>
        private MembershipUser ToMembershipUser(User u) {
            // A user who never signed in counts as last seen at creation.
            return new MembershipUser(this.Name, u.UserName, u.UserName, u.Email, null, u.Comment, u.IsApproved, false,
                u.DateCreated, u.DateLastLogin ?? u.DateCreated, u.DateLastActivity ?? u.DateCreated, u.DateLastPasswordChange, DateTime.MinValue);
        }

        /// <summary>
        /// Fills the array from the cryptographic RNG. ResetPassword also uses it, Base64-encoded,
        /// as a new password.
        /// </summary>
        private static byte[] CreateSalt() {
            var salt = new byte[SALT_LENGTH];
            using (var rng = new RNGCryptoServiceProvider()) {
                rng.GetBytes(salt);
            }
            return salt;
        }

        /// <summary>
        /// The same password and salt always yield the same 32 bytes, which is what lets
        /// ValidateUser compare them with the stored hash.
        /// </summary>
        private static byte[] ComputeHash(string password, byte[] salt) {
            using (var kdf = new Rfc2898DeriveBytes(password, salt, HASH_ITERATIONS)) {
                return kdf.GetBytes(HASH_LENGTH);
            }
        }
    }
}
