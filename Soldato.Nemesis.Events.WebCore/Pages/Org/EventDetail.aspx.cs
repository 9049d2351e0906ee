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

        protected void ButtonSendMailing_Click(object sender, EventArgs e) {
            if (!IsValid) return;
            using (var dc = new NemesisEventsEntities()) {
                var eventId = int.Parse(RouteData.Values["id"] as string);
                var event1 = dc.Events.Single(x => x.EventId == eventId && x.OwnerUserName == User.Identity.Name.ToLower());
                var ub = new UriBuilder(Request.ApplicationBaseUri()) { Path = string.Format("/events/{0}", event1.EventId) };

                var recipients = event1.UsersRegistered.Select(x => new MailAddress(x.Email, x.DisplayName));
                Mailer.SendTemplatedMessages(
                    new MailAddress(event1.OwnerUser.Email, event1.OwnerUser.DisplayName),
                    recipients, 
                    "EventMailing", 
                    SubjectTextBox.Text,
                    event1.Name,
                    event1.DateBegin,
                    BodyTextBox.Text,
                    ub);
            }
            Response.RedirectToRoute("OrgEventList");
        }
    }
}
