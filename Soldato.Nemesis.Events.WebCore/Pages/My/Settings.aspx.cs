/*
 * Lets the signed-in user edit their profile, notification settings and watched areas. It also
 * completes e-mail address changes. Every method opens its own entity context and finds the user
 * row by a case-insensitive match on the login name. Saving the profile with a different address
 * mails a link that carries the new address and an HMAC code. When that link brings the user back
 * with "email" and "code" route values, Page_Load verifies the code and stores the address. On the
 * first, non-postback load the form is filled from the database.
 */
using System;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Soldato.MailToolkit;
using Soldato.Nemesis.Events.Data;
using Soldato.Nemesis.Events.WebCore.Security;
using Soldato.Web;

namespace Soldato.Nemesis.Events.WebCore.Pages.My {
    public partial class Settings : System.Web.UI.Page {
        protected void Page_Load(object sender, EventArgs e) {
            var email = this.RouteData.Values["email"] as string;
            var code = this.RouteData.Values["code"] as string;

            using (NemesisEventsEntities context = new NemesisEventsEntities()) {
                // Single throws if no user row, or more than one, matches the login name.
                var user = context.Users.Single(x => x.UserName.Equals(this.User.Identity.Name, StringComparison.CurrentCultureIgnoreCase));
                // Verification runs only when both route values are present; a plain visit to the
                // page leaves both null.
                if (email != null && code != null) {
                    // We are verifying user e-mail change
                    if (System.Web.Security.Membership.GetUser().VerifyEmailChangeCode(email, code)) {
                        // Change e-mail
                        user.Email = email;
                        context.SaveChanges();
                        // Display notice
                        this.LiteralEmailChanged.Text = string.Format(this.LiteralEmailChanged.Text, email);
                        this.LiteralEmailChanged.Visible = true;
                    } else {
                        // Display error message
                        this.LiteralInvalidCode.Visible = true;
                    }
                }

                // Populate form
                if (!this.Page.IsPostBack) {
                    this.DisplayNameTextBox.Text = user.DisplayName;
                    this.EmailTextBox.Text = user.Email;
                    this.CommentTextBox.Text = user.Comment;
                    this.CheckBoxDaily.Checked = user.SendDailyMessages;
                    this.CheckBoxSingle.Checked = user.SendSingleMessages;
                    this.CheckBoxWeekly.Checked = user.SendWeeklyMessages;

                    int[] watchedAreaIds = user.WatchedAreas.Select(x => x.AreaId).ToArray();
                    // DataBind has to run first so the list items exist. Each item whose Value
                    // parses to a watched area ID is then checked.
                    this.WatchedAreaList.DataBind();
                    foreach (ListItem item in this.WatchedAreaList.Items) {
                        item.Selected = watchedAreaIds.Contains(int.Parse(item.Value));
                    }
                }
            }
        }

        protected void ButtonEmailSubmit_Click(object sender, EventArgs e) {
            // Nothing is saved when page validation fails.
            if (!this.IsValid) return;

            using (NemesisEventsEntities ne = new NemesisEventsEntities()) {
                var user = ne.Users.Single(x => x.UserName.Equals(this.User.Identity.Name, StringComparison.CurrentCultureIgnoreCase));

                // Save settings
                user.SendDailyMessages = this.CheckBoxDaily.Checked;
                user.SendSingleMessages = this.CheckBoxSingle.Checked;
                user.SendWeeklyMessages = this.CheckBoxWeekly.Checked;

                // Remove all areas
                foreach (var areaToRemove in user.WatchedAreas.ToArray()) {
                    user.WatchedAreas.Remove(areaToRemove);
                }

                // Add selected areas
                foreach (ListItem item in this.WatchedAreaList.Items) {
                    // Skip not selected items
                    if (!item.Selected) continue;

                    // Select area
                    int aid = int.Parse(item.Value);
                    // Single throws if a checked item's ID no longer matches an area.
                    user.WatchedAreas.Add(ne.Areas.Single(x => x.AreaId == aid));
                }

                // Save changes
                ne.SaveChanges();
                this.LiteralEmailPrefsChanged.Visible = true;
            }
        }

        protected void ButtonEmailCancel_Click(object sender, EventArgs e) {
            this.Response.RedirectToRoute("HomePage");
        }

        protected void ButtonProfileSubmit_Click(object sender, EventArgs e) {
            if (!this.IsValid) return;

            using (NemesisEventsEntities ne = new NemesisEventsEntities()) {
                var user = ne.Users.Single(x => x.UserName.Equals(this.User.Identity.Name, StringComparison.CurrentCultureIgnoreCase));

                // Change display name
                user.DisplayName = this.DisplayNameTextBox.Text;

                // Change comment, check for empty comment
                user.Comment = string.IsNullOrWhiteSpace(this.CommentTextBox.Text) ? null : this.CommentTextBox.Text;

                // Save changes to database
                ne.SaveChanges();
                // The profile is saved before the e-mail check, so name and comment changes
                // persist even if sending the mail fails.
                this.LiteralChange.Visible = true;

                // Change e-mail if it is changed
                string newEmail = this.EmailTextBox.Text.Trim().ToLower();
                // The new address is trimmed and lowercased, and the comparison ignores case. A
                // change in letter case alone therefore sends no verification mail.
                if (!user.Email.Equals(newEmail, StringComparison.OrdinalIgnoreCase)) {
                    // Prepare data for e-mail template
                    string code = System.Web.Security.Membership.GetUser().CreateEmailChangeCode(newEmail);
                    UriBuilder validationUrl = new UriBuilder(Request.ApplicationBaseUri());
                    // The path puts the new address and the code in two segments, the same two
                    // values Page_Load looks for.
                    validationUrl.Path = string.Format("/my/settings/{0}/{1}", newEmail, code);

                    // Send e-mail, update display
                    Mailer.SendTemplatedMessage(newEmail, "EmailChange", user.UserName, user.Email, newEmail, validationUrl.ToString());
                    // The general "changed" notice is replaced by the notice about the pending
                    // e-mail change.
                    this.LiteralChange.Visible = false;
                    this.LiteralChangeEmail.Visible = true;
                }
            }
        }

        protected void ButtonProfileCancel_Click(object sender, EventArgs e) {
            this.Response.RedirectToRoute("HomePage");
        }

    }
}
