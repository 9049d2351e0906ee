/*
 * Builds an RSS 2.0 feed of upcoming events for the application. It selects events that begin
 * after the current server time, sorted by start time, and turns each one into a syndication item.
 * Each item carries the event page link, the organizer as author, the venue's area as category,
 * and the start time in a custom XML extension element. The feed is then written to the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Syndication;
using System.Web;
using System.Xml;
using Soldato.Nemesis.Events.Data;
using Soldato.Web;

namespace Soldato.Nemesis.Events.WebCore.Handlers {
    public class RssFeedHandler : IHttpHandler {

        /// <summary>
        /// Namespace URI for the "date-begin" extension element, so clients can read the raw start
        /// time without parsing the summary text.
        /// </summary>
        private const string NAMESPACE_NC = "http://schemas.example/Nemesis/Calendar/EventRssExtension";

        public bool IsReusable {
            get {
                return true;
            }
        }

        public void ProcessRequest(HttpContext context) {

            var items = new List<SyndicationItem>();
            IOrderedQueryable<Event> upcomingEvents;
            // The query runs and Venue and Area are read inside this using block, because the
            // entity context is disposed when the block ends.
            using (NemesisEventsEntities ne = new NemesisEventsEntities()) {
                upcomingEvents = from e in ne.Events
                                 where e.DateBegin > DateTime.Now
                                 orderby e.DateBegin
                                 select e;

                foreach (var ev in upcomingEvents) {
                    var eventUrl = new UriBuilder(context.Request.ApplicationBaseUri());
                    eventUrl.Path = "/events/" + ev.EventId;
                    // The summary shows the start time as day. month. year hours:minutes, then a
                    // comma and the venue name.
                    var item = new SyndicationItem(ev.Name, string.Format("{0:dd. MM. yyyy HH:mm}, {1}", ev.DateBegin, ev.Venue.Name), eventUrl.Uri);
                    item.Authors.Add(new SyndicationPerson(ev.Organizer));
                    item.Categories.Add(new SyndicationCategory(ev.Venue.Area.Name));
                    item.ElementExtensions.Add("date-begin", NAMESPACE_NC, ev.DateBegin);
                    items.Add(item);
                }
            }

            // Prepare feed
            var feed = new SyndicationFeed("Plánované akce", "Seznam plánovaných akcí", null, items);

            // Send feed
            context.Response.ContentType = "text/xml";
            // XmlWriter.Create wraps the response TextWriter and buffers its output.
            XmlWriter xw = XmlWriter.Create(context.Response.Output);
            Rss20FeedFormatter rssFeed = new Rss20FeedFormatter(feed);
            rssFeed.WriteTo(xw);
            // Close flushes the buffered XML to the response. Without it, the feed body could be
            // left unwritten.
            xw.Close();
        }
    }
}
