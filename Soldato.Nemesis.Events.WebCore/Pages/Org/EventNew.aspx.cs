/*
 * Lets a signed-in user create an event and announces it by e-mail. Page_Load shows the commercial
 * panel to users in the "commercial" role and the non-commercial panel to everyone else. On a
 * valid submit, the event is saved under the lowercased login name and the page switches from the
 * form to a result view showing the event's absolute link. Invitations then go to approved users
 * watching the venue's area who accept single messages, and the number of recipients is shown.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Web;
using System.Globalization;

using Soldato.MailToolkit;
using Soldato.Nemesis.Events.Data;
using Soldato.Web;

namespace Soldato.Nemesis.Events.WebCore.Pages.Org {
    public class EventNew : System.Web.UI.Page {
        protected System.Web.UI.WebControls.MultiView MultiViewPage;
        protected System.Web.UI.WebControls.View ViewForm;
        protected System.Web.UI.WebControls.Panel NonCommercialPanel;
        protected System.Web.UI.WebControls.TextBox NameTextBox;
        protected System.Web.UI.WebControls.DropDownList VenueList;
        protected System.Web.UI.WebControls.EntityDataSource EntityDataSourceVenues;
        protected System.Web.UI.WebControls.FormView PageFormView;
        protected System.Web.UI.WebControls.ObjectDataSource PageObjectDataSource;
        protected Soldato.Nemesis.Events.WebCore.Controls.DateTimeTextBox DateBeginTextBox;
        protected System.Web.UI.WebControls.TextBox OrganizerTextBox;
        protected System.Web.UI.WebControls.CheckBox UseRegistrationCheckBox;
        protected System.Web.UI.WebControls.CheckBox AllowRegistrationCheckBox;
        protected System.Web.UI.WebControls.Panel CommercialPanel;
        protected System.Web.UI.WebControls.TextBox AdmissionFeeTextBox;
        protected System.Web.UI.WebControls.TextBox DescriptionTextBox;
        protected System.Web.UI.WebControls.Button ButtonSubmit;
        protected System.Web.UI.WebControls.View ViewResult;
        protected System.Web.UI.WebControls.HyperLink HyperLinkEventInfo;
        protected System.Web.UI.WebControls.Literal LiteralEmailStats;

        protected void Page_Load(object sender, EventArgs e) {
            // Runs on every request, postbacks included, so the panels follow the user's current
            // role each time.
            CommercialPanel.Visible = User.IsInRole("commercial");
            NonCommercialPanel.Visible = !CommercialPanel.Visible;
        }

        protected void ButtonSubmit_Click(object sender, EventArgs e) {
            if (!IsValid)
                return;

            // The start text is read in the current culture's format, and the venue id comes from
            // the drop-down's value. int.Parse throws on an empty or non-numeric venue or fee.
            using (var dc = new NemesisEventsEntities()) {

                // Create database record
                var item = new Event() {
                    AllowRegistration = AllowRegistrationCheckBox.Checked,
                    DateBegin = DateTime.Parse(DateBeginTextBox.Text, CultureInfo.CurrentCulture),
                    Description = DescriptionTextBox.Text,
                    Name = NameTextBox.Text,
                    OwnerUserName = User.Identity.Name.ToLower(),
                    Organizer = OrganizerTextBox.Text,
                    UseRegistration = UseRegistrationCheckBox.Checked,
                    VenueId = int.Parse(VenueList.SelectedValue),
                    AdmissionFee = int.Parse(AdmissionFeeTextBox.Text),
                };
                dc.Events.AddObject(item);
                // Saving must come before the URL is built, because the URL reads EventId from the
                // saved item.
                dc.SaveChanges();

                // Display view with event link
                var eventUrl = new UriBuilder(Request.ApplicationBaseUri()) { Path = string.Format("/events/{0}", item.EventId) };
                // The hyperlink shows and targets the same absolute event URL.
                this.HyperLinkEventInfo.Text = eventUrl.ToString();
                this.HyperLinkEventInfo.NavigateUrl = this.HyperLinkEventInfo.Text;
                // Replaces the form with the result view.
                this.MultiViewPage.SetActiveView(this.ViewResult);

                // Send invitations
                var recipients = item.Venue.Area.WatchingUsers.Where(u => u.IsApproved && u.SendSingleMessages).Select(u => new MailAddress(u.Email, u.DisplayName));
                // The invitation gets the event name, start, venue, the same event link and the
                // description, plus a link to the "email" fragment of the user's settings page.
                Mailer.SendTemplatedMessages(
                    recipients,
                    "EventInvitation",
                    item.Name,
                    item.DateBegin,
                    item.Venue.Name,
                    eventUrl,
                    item.Description,
                    new UriBuilder(Request.ApplicationBaseUri()) { Path = "/my/settings", Fragment="email" });
                this.LiteralEmailStats.Visible = true;
                // The literal's existing text serves as the format string, so it must contain a
                // {0} placeholder. Count() enumerates the recipients sequence again to get the
                // number.
                this.LiteralEmailStats.Text = string.Format(this.LiteralEmailStats.Text, recipients.Count());
            }
        }
    }
}
