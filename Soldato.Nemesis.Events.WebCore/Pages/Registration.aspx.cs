/*
 * Registers a user in three steps, tied together by an HMAC of the e-mail address. Step 1 refuses
 * an address already in use, then mails a /reg/{email}/{code} link whose code comes from
 * GetEmailVerificationCode. When the page is requested with email and code route values, Page_Load
 * recomputes the code and, if it matches and the address is still free, shows the account form.
 * Step 3 creates the membership user with the routed address, fills in its profile through the
 * entity context, and signs the user in. Each failure switches the MultiView to ViewError and
 * makes one Literal visible.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using Soldato.MailToolkit;
using Soldato.Nemesis.Events.Data;
using Soldato.Nemesis.Events.WebCore.Security;
using Soldato.Web;

namespace Soldato.Nemesis.Events.WebCore.Pages {
    public partial class Registration : System.Web.UI.Page {

        protected void Page_Load(object sender, EventArgs e) {
            var emailAddress = this.RouteData.Values["email"] as string;
            var emailCode = this.RouteData.Values["code"] as string;

            if (!string.IsNullOrEmpty(emailCode) && !string.IsNullOrEmpty(emailAddress)) {
                // Email confirmation, validate email address
                var existingUserName = Membership.GetUserNameByEmail(emailAddress);
                // The duplicate check runs again here because the address may have been registered
                // after the link was mailed.
                if (!string.IsNullOrEmpty(existingUserName)) {
                    // Duplicite email
                    this.MultiViewPage.SetActiveView(this.ViewError);
                    this.LiteralErrorDuplicateEmail.Text = string.Format(this.LiteralErrorDuplicateEmail.Text, this.Server.HtmlEncode(emailAddress), this.Server.HtmlEncode(existingUserName));
                    this.LiteralErrorDuplicateEmail.Visible = true;
                    return;
                } else if (!emailCode.Equals(GetEmailVerificationCode(emailAddress))) {
                    // Code validate failed
                    this.MultiViewPage.SetActiveView(this.ViewError);
                    this.LiteralErrorCodeInvalid.Text = string.Format(this.LiteralErrorCodeInvalid.Text, this.Server.HtmlEncode(emailAddress));
                    this.LiteralErrorCodeInvalid.Visible = true;
                } else {
                    // Author is who he claims to be
                    this.MultiViewPage.SetActiveView(this.ViewStep3);
                    this.LiteralVerified.Text = string.Format(this.LiteralVerified.Text, this.Server.HtmlEncode(emailAddress));
                }
            }
        }

        protected void ButtonSubmitStep1_Click(object sender, EventArgs e) {
            // Validate
            if (!this.IsValid) return;

            // Reject duplicite email address
            var emailAddress = this.EmailTextBox.Text;
            var existingUserName = Membership.GetUserNameByEmail(emailAddress);
            if (!string.IsNullOrEmpty(existingUserName)) {
                // Found duplicite
                this.MultiViewPage.SetActiveView(this.ViewError);
                this.LiteralErrorDuplicateEmail.Text = string.Format(this.LiteralErrorDuplicateEmail.Text, this.Server.HtmlEncode(emailAddress), this.Server.HtmlEncode(existingUserName));
                this.LiteralErrorDuplicateEmail.Visible = true;
                return;
            }

            // Construct URL
            var url = new UriBuilder(this.Request.ApplicationBaseUri());
            var code = GetEmailVerificationCode(emailAddress);
            // The code is URL-safe Base64, so it can sit in a path segment.
            url.Path = string.Format("/reg/{0}/{1}", emailAddress, code);
            Mailer.SendTemplatedMessage(emailAddress, "EmailVerification", url.ToString());

            // Step finished
            this.MultiViewPage.SetActiveView(this.ViewStep2);
            this.LiteralVerify.Text = string.Format(this.LiteralVerify.Text, this.Server.HtmlEncode(emailAddress));
        }

        protected void ButtonSubmitStep3_Click(object sender, EventArgs e) {
            // Validate; the form counts only where Page_Load verified the link on this postback
            if (!this.IsValid || this.MultiViewPage.GetActiveView() != this.ViewStep3) return;

            // Add user
            MembershipCreateStatus status;
            // The e-mail is taken from the route values that Page_Load verified on this same
            // request; the account is created approved (the true argument) with no password
            // question or answer.
            var user = Membership.CreateUser(this.UserNameTextBox.Text, this.PasswordTextBox.Text, this.RouteData.Values["email"] as string, null, null, true, out status);
            if (status == MembershipCreateStatus.Success) {
                using (var context = new NemesisEventsEntities()) {
                    // Get ID of recently inserted user
                    // For an extra fun, we cannot use last inserted identity SELECT @@IDENTITY because 
                    // user is not with Entity Framework and is inserted at different scope. 
                    // Therefore we are querying user profile using user name and grabbing SurrogateId
                    var userProfile = context.Users.Single(x => x.UserName.Equals(user.UserName, StringComparison.InvariantCultureIgnoreCase));
                    
                    // Setup other user properties
                    userProfile.DisplayName = this.DisplayNameTextBox.Text;
                    // Every area in the database is added, so a new user starts out watching all
                    // areas.
                    foreach (var area in context.Areas) {
                        userProfile.WatchedAreas.Add(area);
                    }

                    // Save user profile changes
                    context.SaveChanges();
                }

                // Finally, log in and redirect
                FormsAuthentication.RedirectFromLoginPage(user.UserName, false);

            } else if (status == MembershipCreateStatus.DuplicateUserName) {
                // Duplicite user name
                this.MultiViewPage.SetActiveView(this.ViewError);
                this.LiteralErrorDuplicateUserName.Text = string.Format(this.LiteralErrorDuplicateUserName.Text, this.Server.HtmlEncode(this.UserNameTextBox.Text));
                this.LiteralErrorDuplicateUserName.Visible = true;
                return;

            } else {
                this.MultiViewPage.SetActiveView(this.ViewError);
                this.LiteralErrorOther.Text = string.Format(this.LiteralErrorOther.Text, status.ToString());
                this.LiteralErrorOther.Visible = true;
                return;
            }
        }        

        /// <summary>
        /// Computes HMAC-SHA1 over the UTF-8 bytes of the address, keyed with the Base64
        /// EmailVerificationKey app setting, and returns URL-safe Base64. The same address and key
        /// always give the same code, so nothing is stored between step 1 and the link visit, and
        /// changing the key invalidates every link already mailed. Null, empty or whitespace input
        /// throws.
        /// </summary>
        private static string GetEmailVerificationCode(string emailAddress) {
            if (null == emailAddress) throw new ArgumentNullException("emailAddress");
            if (string.IsNullOrWhiteSpace(emailAddress)) throw new ArgumentException("Value cannot be empty or whitespace only string.", "emailAddress");
            // The bytes are case-sensitive, so two addresses that differ only in letter case get
            // different codes.
            var emailBytes = Encoding.UTF8.GetBytes(emailAddress);
            using (var hmac = new HMACSHA1()) {
                // Setting Key replaces the random key that the parameterless HMACSHA1 constructor
                // generates; without it, every call would produce a different code.
                hmac.Key = Convert.FromBase64String(ConfigurationManager.AppSettings["EmailVerificationKey"]);
                var emailHash = hmac.ComputeHash(emailBytes);
                return emailHash.ToUrlSafeBase64String();
            }
        }

    }
}
