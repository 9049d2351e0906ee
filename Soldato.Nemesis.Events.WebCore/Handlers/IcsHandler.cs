/*
 * Serves one event as an iCalendar download. The event ID comes from the route, the event is
 * loaded from the entity context, and its ToICS output is written to the response with a UTF-8
 * calendar content type. The context is disposed in a finally block.
 */
using System;
using System.Linq;
using System.Web;
using Soldato.Nemesis.Events.Data;
using Soldato.Web;

namespace Soldato.Nemesis.Events.WebCore.Handlers {
    public class IcsHandler : IHttpHandler {

        /// <summary>
        /// Returning true lets ASP.NET reuse one instance across requests, which works because the
        /// handler keeps no per-request fields.
        /// </summary>
        public bool IsReusable {
            get {
                return true;
            }
        }

        /// <summary>
        /// int.Parse throws if the route has no numeric "ID" value.
        /// </summary>
        public void ProcessRequest(HttpContext context) {
            int eventId;
            NemesisEventsEntities ne;
            Event ev;

            // Get event ID from route data
            eventId = int.Parse(context.Request.RequestContext.RouteData.Values["ID"] as string);

            // Get event and validate if it exists
            ne = new NemesisEventsEntities();
            try {
                ev = ne.Events.SingleOrDefault(x => x.EventId.Equals(eventId));
                if (ev == null) context.Response.SendErrorResponse(404, "Object Not Found", "Event not found");

                // Create ICS and send as output
                context.Response.ContentType = "text/calendar;charset=\"UTF-8\"";
                context.Response.Charset = "UTF-8";
                // ToICS receives a URL pattern with a {0} placeholder, built from the application
                // base URI plus "/events/".
                context.Response.Output.Write(ev.ToICS(true, context.Request.ApplicationBaseUri() + "/events/{0}"));
            } finally {
                if (ne != null) ne.Dispose();
            }
        }



    }
}
