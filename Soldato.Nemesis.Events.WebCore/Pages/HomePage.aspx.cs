/*
 * Binds the upcoming events to the home page list: events starting now or later, with the earliest
 * first.
 */
using System;
using System.Linq;
using System.Web.UI;
using Soldato.Nemesis.Events.Data;

namespace Soldato.Nemesis.Events.WebCore.Pages {
    public partial class HomePage : System.Web.UI.Page {

        protected void Page_Load(object sender, EventArgs e) {
            using (var context = new NemesisEventsEntities()) {
                // Projecting into an anonymous type pulls the venue and area names through
                // navigation properties in the same SQL, so binding needs no loads after the
                // context is disposed.
                var eventsQuery = from evt in context.Events
                                  where evt.DateBegin >= DateTime.Now
                                  orderby evt.DateBegin
                                  select new {
                                      evt.EventId,
                                      evt.Name,
                                      evt.DateBegin,
                                      evt.Description,
                                      VenueName = evt.Venue.Name,
                                      AreaName = evt.Venue.Area.Name,
                                  };
                ListViewEvents.DataSource = eventsQuery;
                // DataBind must run inside the using block, because the query executes only when
                // it is enumerated and needs the open context.
                ListViewEvents.DataBind();
            }
        }

    }
}
