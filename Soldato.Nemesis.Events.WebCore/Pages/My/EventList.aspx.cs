/*
 * Fills two list views with the events the signed-in user is registered for, split on whether the
 * start date is later than the current time. Upcoming events are listed soonest first and past
 * events most recent first. Each row carries the id, name, start date, venue name and registration
 * count.
 */
using System;
using System.Linq;
using Soldato.Nemesis.Events.Data;

namespace Soldato.Nemesis.Events.WebCore.Pages.My {
    public partial class EventList : System.Web.UI.Page {
        protected void Page_Load(object sender, EventArgs e) {
            // Load events
            using (var dc = new NemesisEventsEntities()) {
                this.ListViewNextEvents.DataSource = dc.Events.Where(evt => evt.UsersRegistered.Any(x => x.UserName.Equals(User.Identity.Name, StringComparison.CurrentCultureIgnoreCase)) && evt.DateBegin > DateTime.Now).OrderBy(evt => evt.DateBegin).
                    Select(evt => new { evt.EventId, evt.Name, evt.DateBegin, VenueName = evt.Venue.Name, RegCount = evt.UsersRegistered.Count() });
                // Binding happens inside the using block because the query runs only when
                // enumerated, and the context is disposed at the end of the block.
                this.ListViewNextEvents.DataBind();
                // An event starting exactly now lands here, since this filter uses less-or-equal
                // and the upcoming one uses a strict greater-than.
                this.ListViewPrevEvents.DataSource = dc.Events.Where(evt => evt.UsersRegistered.Any(x => x.UserName.Equals(User.Identity.Name, StringComparison.CurrentCultureIgnoreCase)) && evt.DateBegin <= DateTime.Now).OrderByDescending(evt => evt.DateBegin).
                    Select(evt => new { evt.EventId, evt.Name, evt.DateBegin, VenueName = evt.Venue.Name, RegCount = evt.UsersRegistered.Count() });
                this.ListViewPrevEvents.DataBind();
            }
        }
    }

}
