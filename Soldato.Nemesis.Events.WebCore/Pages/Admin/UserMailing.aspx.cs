/*
 * Sends one templated mailing to a chosen group of users and then reports how many users were
 * addressed. The recipient query starts with every user, and the dropdown narrows it: "act" keeps
 * approved users, "org" keeps organizers, and any other value leaves all users. The current
 * member's e-mail fills the reply-to checkbox label on every load, and it becomes the reply-to
 * address when that box is checked.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Web;
using System.Web.UI;
using Soldato.MailToolkit;
using Soldato.Nemesis.Events.Data;
using System.Web.Security;

namespace Soldato.Nemesis.Events.WebCore.Pages.Admin {
    public partial class UserMailing : System.Web.UI.Page {

        protected void Page_Load(object sender, EventArgs e) {
            // Membership.GetUser() with no arguments returns the logged-in member; the label text
            // is a format string with a {0} slot for the address.
            this.ReplyToMeCheckBox.Text = string.Format(this.ReplyToMeCheckBox.Text, Membership.GetUser().Email);
        }

        protected void ButtonSend_Click(object sender, EventArgs e) {
            if (!this.IsValid) return;

            using (var context = new NemesisEventsEntities()) {
                var mailingMembers = from x in context.Users
                                     select x;

                switch (this.RecipientsList.SelectedValue) {
                    case "act":
                        mailingMembers = from x in mailingMembers
                                          where x.IsApproved
                                          select x;
                        break;
                    case "org":
                        mailingMembers = from x in mailingMembers
                                          where x.IsOrganizer
                                          select x;
                        break;
                }

                MailAddress replyTo = null;
                if (this.ReplyToMeCheckBox.Checked) replyTo = new MailAddress(Membership.GetUser().Email);

                var mailQuery = from x in mailingMembers
                                select new {
                                    x.Email,
                                    x.DisplayName
                                };

                // The first ToList runs the SQL projection; the MailAddress objects are then built
                // in memory, because LINQ to Entities cannot translate constructor calls that take
                // arguments.
                var to = mailQuery.ToList().Select(x => new MailAddress(x.Email, x.DisplayName)).ToList();
                Mailer.SendTemplatedMessages(replyTo, to, "Mailing", this.SubjectTextBox.Text, this.BodyTextBox.Text);
                this.MultiViewPage.SetActiveView(this.ViewMessage);
                // Count() runs a further database query after the messages are sent, and its
                // number fills the {0} slot in MessageLiteral.
                this.MessageLiteral.Text = string.Format(this.MessageLiteral.Text, mailingMembers.Count());
            }
        }


    }
}
