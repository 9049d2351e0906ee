/*
 * Sends an organizer's own message to every user registered for one of their events, then
 * redirects to the organizer's event list.
 */
using System;
using System.Linq;
using System.Net.Mail;
using Soldato.MailToolkit;
using Soldato.Nemesis.Events.Data;
using Soldato.Web;

namespace Soldato.Nemesis.Events.WebCore.Pages.Org {
    public class EventDetail : System.Web.UI.Page {
        protected System.Web.UI.WebControls.EntityDataSource EntityDataSourceEvent;
        protected System.Web.UI.WebControls.TextBox SubjectTextBox;
        protected System.Web.UI.WebControls.TextBox BodyTextBox;
        protected System.Web.UI.WebControls.Button ButtonSendMailing;

        protected void Page_Load(object sender, EventArgs e) {
        }

        /// <summary>
        /// Nothing is sent when page validation fails.
        /// </summary>
        protected void ButtonSendMailing_Click(object sender, EventArgs e) {
            if (!IsValid) return;
            using (var dc = new NemesisEventsEntities()) {
                // The event id comes from the route value "id"; int.Parse throws if it is missing
                // or not numeric.
                var eventId = int.Parse(RouteData.Values["id"] as string);
                // Owner names are compared with the lowercased login name, as EventNew stores
                // them, so only the current user's own event matches. Single throws when no event
                // matches.
                var evt = dc.Events.Single(x => x.EventId == eventId && x.OwnerUserName == User.Identity.Name.ToLower());
                // Absolute link to the event page, built from the application base address and
                // passed to the template.
                var eventUrl = new UriBuilder(Request.ApplicationBaseUri()) { Path = string.Format("/events/{0}", evt.EventId) };

                // Each registered user becomes a recipient under their display name, and the event
                // owner is the sender.
                var recipients = evt.UsersRegistered.Select(x => new MailAddress(x.Email, x.DisplayName));
                Mailer.SendTemplatedMessages(
                    new MailAddress(evt.OwnerUser.Email, evt.OwnerUser.DisplayName),
                    recipients, 
                    "EventMailing", 
                    SubjectTextBox.Text,
                    evt.Name,
                    evt.DateBegin,
                    BodyTextBox.Text,
                    eventUrl);
            }
            // Redirects only after the context has been disposed and the messages handed to the
            // mailer.
            Response.RedirectToRoute("OrgEventList");
        }
    }
}
