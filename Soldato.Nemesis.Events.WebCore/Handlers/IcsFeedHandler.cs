/*
 * Serves every upcoming event as one iCalendar feed. It writes the VCALENDAR header itself, then
 * writes each event's bare VEVENT in start order, then closes the calendar after the loop.
 */
using System;
using System.Linq;
using System.Web;
using Soldato.Nemesis.Events.Data;
using Soldato.Web;

namespace Soldato.Nemesis.Events.WebCore.Handlers {
    /// <summary>
    /// All upcoming events, earliest first, as one iCalendar.
    /// </summary>
    public class IcsFeedHandler : IHttpHandler {

        /// <summary>
        /// It keeps no per-request state, and each request opens its own entities context.
        /// </summary>
        public bool IsReusable {
            get {
                return true;
            }
        }

        public void ProcessRequest(HttpContext context) {
            context.Response.ContentType = "text/calendar;charset=\"UTF-8\"";
            context.Response.Charset = "UTF-8";
            // These header lines must match the ones ToICS writes for a standalone event, because
            // false is passed below and ToICS then writes only the VEVENT.
            context.Response.Output.Write("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//GeekCore//Kalendar akci//CS\r\n");
            using (var ne = new NemesisEventsEntities()) {
                var upcomingEvents = from e in ne.Events
                                     where e.DateBegin > DateTime.Now
                                     orderby e.DateBegin
                                     select e;
                // Enumerating runs the query, so the loop must stay inside the using block; once
                // the context is disposed, enumerating would throw.
                foreach (var ev in upcomingEvents) {
                    context.Response.Output.Write(ev.ToICS(false, context.Request.ApplicationBaseUri() + "/events/{0}"));
                }
            }
            context.Response.Output.Write("END:VCALENDAR\r\n");
        }
    }
}
