/*
 * Shows the signed-in organizer's events in two lists: upcoming ones soonest first and past ones
 * most recent first. Each row carries the id, name, start, venue name and number of registered
 * users. Both queries filter on the lowercased login name, matching how EventNew stores the owner.
 */
using System;
using System.Linq;
using Soldato.Nemesis.Events.Data;
using System.Net.Mail;
using Soldato.MailToolkit;
using Soldato.Web;
using System.Data.Objects.SqlClient;
using Soldato.Nemesis.Events.WebCore.Controls;
using System.Data.Objects;


namespace Soldato.Nemesis.Events.WebCore.Pages.Org {
    public class EventList : System.Web.UI.Page {
        protected System.Web.UI.WebControls.ListView ListViewNextEvents;
        protected System.Web.UI.WebControls.ListView ListViewPrevEvents;

        protected void Page_Load(object sender, EventArgs e) {
            // Both queries are deferred, so each runs at its DataBind call while this context is
            // still open.
            using (var dc = new NemesisEventsEntities()) {
                // Query events data - for next events
                var nextEvents = (
                        from evt in dc.Events
                        where evt.OwnerUserName == User.Identity.Name.ToLower() && evt.DateBegin > DateTime.Now
                        orderby evt.DateBegin
                        select new {
                            evt.EventId,
                            evt.Name,
                            evt.DateBegin,
                            VenueName = evt.Venue.Name,
                            RegCount = evt.UsersRegistered.Count(),
                        }
                    );
                // Bind data to list view
                this.ListViewNextEvents.DataSource = nextEvents;
                this.ListViewNextEvents.DataBind();

                // Query events data - for previous events
                var prevEvents = (
                        from evt in dc.Events
                        where evt.OwnerUserName == User.Identity.Name.ToLower() && evt.DateBegin <= DateTime.Now
                        orderby evt.DateBegin descending
                        select new {
                            evt.EventId,
                            evt.Name,
                            evt.DateBegin,
                            VenueName = evt.Venue.Name,
                            RegCount = evt.UsersRegistered.Count(),
                        }
                    );
                // Bind data to list view
                this.ListViewPrevEvents.DataSource = prevEvents;
                this.ListViewPrevEvents.DataBind();
            }
        }

    }
}
