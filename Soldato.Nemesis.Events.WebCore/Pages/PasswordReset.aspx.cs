/*
 * Runs a password reset in one page whose MultiView shows the current step or an error. Step 1
 * finds an approved user by name or e-mail, creates a reset code, and mails a /reset/{user}/{code}
 * link. When the page is requested with user and code route values, Page_Load verifies them and
 * shows the new-password form. Step 3 resets the password, sets the typed value, and signs the
 * user in. It relies on Page_Load having set user on the same request.
 */
using System;
using System.Net.Mail;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using Soldato.MailToolkit;
using Soldato.Nemesis.Events.Data;
using Soldato.Nemesis.Events.WebCore.Security;
using Soldato.Web;

namespace Soldato.Nemesis.Events.WebCore.Pages {
    public partial class PasswordReset : System.Web.UI.Page {
        /// <summary>
        /// Filled per request by Page_Load or step 1; it stays null otherwise, because each request
        /// gets a new page instance.
        /// </summary>
        private MembershipUser user;

        protected void Page_Load(object sender, EventArgs e) {
            var username = this.RouteData.Values["user"] as string;
            var code = this.RouteData.Values["code"] as string;

            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(code)) {
                // Reset password from e-mail, validate code
                this.user = Membership.GetUser(username);
                // An unapproved account is treated like an unknown one, so both show the not-found
                // message.
                if (null == this.user || !this.user.IsApproved) {
                    // Not found
                    this.MultiViewPage.SetActiveView(this.ViewError);
                    this.LiteralErrorUserNotFound.Visible = true;
                    // The name is HTML-encoded because it comes from the URL and is written into a
                    // Literal.
                    this.LiteralErrorUserNotFound.Text = string.Format(this.LiteralErrorUserNotFound.Text, this.Server.HtmlEncode(username));
                } else if (!string.IsNullOrEmpty(code) && this.user.VerifyPasswordResetCode(code)) {
                    // Passed, display form
                    this.LiteralPrompt.Text = string.Format(this.LiteralPrompt.Text, this.Server.HtmlEncode(user.UserName));
                    this.MultiViewPage.SetActiveView(this.ViewStep3);
                } else {
                    // Invalid code                    
                    this.MultiViewPage.SetActiveView(this.ViewError);
                    this.LiteralErrorCodeInvalid.Visible = true;
                    this.LiteralErrorCodeInvalid.Text = string.Format(this.LiteralErrorCodeInvalid.Text, this.Server.HtmlEncode(user.UserName));
                }
            }

        }

        protected void ButtonSubmitStep1_Click(object sender, EventArgs e) {
            if (!this.IsValid) return;

            this.user = FindUserByNameOrEmail(this.UserTextBox.Text);

            if (null == user || !this.user.IsApproved) {
                // Unknown user
                this.MultiViewPage.SetActiveView(this.ViewError);
                this.LiteralErrorUserNotFound.Visible = true;
                this.LiteralErrorUserNotFound.Text = string.Format(this.LiteralErrorUserNotFound.Text, this.Server.HtmlEncode(this.UserTextBox.Text));
                return;
            }

            // Construct URL
            var url = new UriBuilder(this.Request.ApplicationBaseUri());
            var code = this.user.CreatePasswordResetCode();
            // The path uses the account's user name, not the typed text, so a lookup by e-mail
            // still yields a link based on the name.
            url.Path = string.Format("/reset/{0}/{1}", user.UserName, code);
            Mailer.SendTemplatedMessage(user.Email, "PasswordReset", user.UserName, url.ToString());

            // Display success
            this.MultiViewPage.SetActiveView(this.ViewStep2);
        }

        /// <summary>
        /// Acts only where Page_Load set user from the route and verified its code on this same postback.
        /// </summary>
        protected void ButtonSubmitStep3_Click(object sender, EventArgs e) {
            // Validate
            if (!this.IsValid || null == this.user || this.MultiViewPage.GetActiveView() != this.ViewStep3) return;

            // Reset password
            var forgottenPassword = this.user.ResetPassword();
            // ResetPassword returns a generated password, which then serves as the old password
            // that ChangePassword requires.
            this.user.ChangePassword(forgottenPassword, this.PasswordTextBox.Text);

            // Log in
            FormsAuthentication.RedirectFromLoginPage(user.UserName, false);
        }

        /// <summary>
        /// Treats the text first as a user name and then as an e-mail address; it returns null for
        /// blank input or when nothing matches. Passing false means the lookups do not update the
        /// user's last-activity time.
        /// </summary>
        private static MembershipUser FindUserByNameOrEmail(string nameOrEmail) {
            // Validate input
            if (string.IsNullOrWhiteSpace(nameOrEmail)) return null;

            // Find by name
            MembershipUser user = Membership.GetUser(nameOrEmail, false);
            if (null != user) return user;

            // Find by email address
            var userName = Membership.GetUserNameByEmail(nameOrEmail);
            if (string.IsNullOrEmpty(userName)) return null;

            return Membership.GetUser(userName, false);
        }

    }
}
