/*
 * Lets a visitor email an approved user named by the route's username value. On load, an unknown
 * or unapproved name switches to the error view, and a signed-in visitor's email is filled in and
 * locked. On send, a templated message goes out with the sender taken from the member record or
 * the typed address, and then the confirmation view shows.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Web.Security;
using System.Web.UI;
using Soldato.Nemesis.Events.Data;
using Soldato.MailToolkit;

namespace Soldato.Nemesis.Events.WebCore.Pages {
    public partial class UserProfileMessage : Page {
        protected void Page_Load(object sender, EventArgs e) {
            // Load user profile
            using (var dc = new NemesisEventsEntities()) {
                var userName = this.RouteData.Values["username"] as string;
                // The name match ignores case, and SingleOrDefault throws if more than one
                // approved user matches.
                var user = dc.Users.Where(x => x.UserName.Equals(userName, StringComparison.CurrentCultureIgnoreCase)
                    && x.IsApproved).SingleOrDefault();
                if (user == null) {
                    this.MultiViewPage.SetActiveView(this.ViewError);
                    return;
                }
            }

            // Autofill sender address, if user is logged in
            if (this.Request.IsAuthenticated) {
                var member = Membership.GetUser();
                this.SenderEmailTextBox.Text = member.Email;
                // Disabling the box only affects the form, because the authenticated send path
                // reads the sender from the database instead of this box.
                this.SenderEmailTextBox.Enabled = false;
            }
        }

        protected void ButtonSendMessage_Click(object sender, EventArgs e) {
            // When validation fails, the handler returns early and the form view stays active.
            if (!this.IsValid) return;
            using (var dc = new NemesisEventsEntities()) {
                // Load user profile
                var userName = this.RouteData.Values["username"] as string;
                // Unlike the load step, Single throws if the user is now missing or unapproved.
                var user = dc.Users.Single(x => x.UserName.Equals(userName, StringComparison.CurrentCultureIgnoreCase)
                    && x.IsApproved);

                // Create recipient address structure
                var recipient = new MailAddress(user.Email, user.DisplayName);

                // The two templates get different arguments: the authenticated one gets the
                // username, display name, email and body, and the anonymous one gets the typed
                // address and body.
                if (this.Request.IsAuthenticated) {
                    // Send message from authenticated user

                    // Load sender
                    var member = dc.Users.Single(x => x.UserName.Equals(this.User.Identity.Name, StringComparison.CurrentCultureIgnoreCase));

                    // Create sender address structure
                    var senderAddress = new MailAddress(member.Email, member.DisplayName);

                    // Send message
                    Mailer.SendTemplatedMessage(senderAddress, recipient, "ProfileMessage", this.Request.Url, member.UserName, member.DisplayName, member.Email, this.BodyTextBox.Text);
                } else {
                    // Send message from anonymous user

                    // Create sender address structure
                    var senderAddress = new MailAddress(this.SenderEmailTextBox.Text);

                    // Send message
                    Mailer.SendTemplatedMessage(senderAddress, recipient, "ProfileMessageAnonymous", this.Request.Url, this.SenderEmailTextBox.Text, this.BodyTextBox.Text);
                }

            }
            // Reached only when sending did not throw.
            this.MultiViewPage.SetActiveView(this.ViewMessage);
        }
    }

}
