/*
 * When the event form raises a command, registers or unregisters the signed-in user for the event
 * named in the route, saves, and redirects back to that event.
 */
using System;
using System.Data.Objects;
using System.Linq;
using System.Web.UI.WebControls;
using Soldato.Nemesis.Events.Data;

namespace Soldato.Nemesis.Events.WebCore.Pages {
    public partial class EventDetail : System.Web.UI.Page {
        protected void Page_Load(object sender, EventArgs e) {
        }

        protected void FormViewEvent_ItemCommand(object sender, FormViewCommandEventArgs e) {
            // Get data
            using (var db = new NemesisEventsEntities()) {
                // Get event and user info
                var eventId = Int32.Parse((string)this.RouteData.Values["id"]);
                // Single throws if no event has this id, and nothing changes while
                // ActiveRegistration is false.
                var eventToRegister = db.Events.Single(x => x.EventId == eventId);
                if (!eventToRegister.ActiveRegistration) return;
                // The user is matched by login name, ignoring case.
                var regUser = db.Users.Single(x => x.UserName.Equals(this.User.Identity.Name, StringComparison.CurrentCultureIgnoreCase));

                // Change registration
                if (e.CommandName.Equals("Registration") && !eventToRegister.UsersRegistered.Contains(regUser)) {
                    // Both branches check membership first, so a repeated command or an unknown
                    // command name saves no change.
                    eventToRegister.UsersRegistered.Add(regUser);
                }
                else if (e.CommandName.Equals("CancelRegistration") && eventToRegister.UsersRegistered.Contains(regUser)) {
                    eventToRegister.UsersRegistered.Remove(regUser);
                }
                db.SaveChanges();
                // The redirect makes the browser load the page again with a GET, so the form shows
                // the updated registration.
                this.Response.RedirectToRoute("EventDetail", new { id = eventToRegister.EventId });
            }
        }
    }
}
