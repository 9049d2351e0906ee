using System;
using System.Linq;
using System.Text;
using System.Web;
using Soldato.Nemesis.Events.Data;
using Soldato.Web;

namespace Soldato.Nemesis.Events.WebCore.Handlers {
    public class IcsFeedHandler : IHttpHandler {

        public bool IsReusable {
            get {
                return true;
            }
        }

        public void ProcessRequest(HttpContext context) {
            var sb = new StringBuilder();
            sb.Append("BEGIN:VCALENDAR\r\n");
            sb.Append("VERSION:2.0\r\n");
            sb.Append("PRODID:-//GeekCore//Kalendar akci//CS\r\n");
            using (NemesisEventsEntities ne = new NemesisEventsEntities()) {
                // The same upcoming events as the RSS feed, earliest first
                var upcomingEvents = from e in ne.Events
                                     where e.DateBegin > DateTime.Now
                                     orderby e.DateBegin
                                     select e;

                foreach (var ev in upcomingEvents) {
                    sb.Append(ev.ToICS(false, context.Request.ApplicationBaseUri() + "/events/{0}"));
                }
            }
            sb.Append("END:VCALENDAR\r\n");

            // Send calendar
            context.Response.ContentType = "text/calendar;charset=\"UTF-8\"";
            context.Response.Charset = "UTF-8";
            context.Response.Output.Write(sb.ToString());
        }
    }
}
