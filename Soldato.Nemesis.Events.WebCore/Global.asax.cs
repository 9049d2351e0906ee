/*
 * Runs once when the application starts. It builds a version label from the web and data assembly
 * versions, installs the App_Browsers capabilities provider, and registers the URL routes. Page
 * routes send URL patterns to .aspx pages, and MapHttpHandler routes send the ICS, RSS and logout
 * URLs to handler classes. The route table tries routes in the order they are added, so the order
 * below and the regex constraints decide which pattern wins.
 */
using System;
using System.Reflection;
using System.Web;
using System.Web.Routing;
using Soldato.Nemesis.Events.Data;
using Soldato.Nemesis.Events.WebCore.Handlers;
using Soldato.Nemesis.Events.WebCore.Security;
using Soldato.Web;

namespace Soldato.Nemesis.Events.WebCore {
    public class Global : HttpApplication {
        /// <summary>
        /// Regex constraint for {email} segments; a URL whose email segment fails it matches
        /// neither confirmation route that uses it.
        /// </summary>
        private const string FORMAT_EMAIL = @"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$";
        /// <summary>
        /// Digits-only constraint for {id}, so segments such as "new" or "paid" never reach the
        /// numeric detail routes.
        /// </summary>
        private const string FORMAT_ID = @"^\d+$";
        private const string FORMAT_VERSION_ID = "Web: {0:4} ({1:d} {1:T}), DB: {2:4} ({3:d} {3:T})";

        public static string VersionIdString { get; private set; }

        public static string WebVersionString { get; set; }

        protected void Application_Start(object sender, EventArgs e) {
            // Prepare version ID
            var version = Assembly.GetAssembly(typeof(ExtensionMethods)).GetName().Version;
            var dbVersion = Assembly.GetAssembly(typeof(NemesisEventsEntities)).GetName().Version;
            // Each version's time comes from VersionToBuildDate, so the label shows the time
            // encoded in the build and revision numbers next to each version number.
            VersionIdString = String.Format(FORMAT_VERSION_ID, version, VersionToBuildDate(version), dbVersion, VersionToBuildDate(dbVersion));
            WebVersionString = version.ToString(4);
            // Control adapters of App_Browsers
            System.Web.Configuration.HttpCapabilitiesBase.BrowserCapabilitiesProvider = new AppBrowsersCapabilitiesProvider();

            // Routes
            RouteTable.Routes.MapPageRoute("HomePage", "", "~/Pages/HomePage.aspx");
            RouteTable.Routes.MapPageRoute("UserProfile", "profiles/{username}", "~/Pages/UserProfile.aspx");
            RouteTable.Routes.MapPageRoute("UserProfileMessage", "profiles/{username}/message", "~/Pages/UserProfileMessage.aspx");

            RouteTable.Routes.MapPageRoute("EventList", "events", "~/Pages/EventList.aspx");
            RouteTable.Routes.MapPageRoute("EventDetail", "events/{id}", "~/Pages/EventDetail.aspx", false, null, new { id = FORMAT_ID });
            RouteTable.Routes.MapHttpHandler<IcsHandler>("EventICS", "events/{id}/event.ics", null, new { id = FORMAT_ID });
            RouteTable.Routes.MapHttpHandler<IcsFeedHandler>("FeedIcs", "events.ics");
            RouteTable.Routes.MapHttpHandler<RssFeedHandler>("FeedRss", "events.rss");

            RouteTable.Routes.MapPageRoute("RegStep1", "reg", "~/Pages/Registration.aspx");
            RouteTable.Routes.MapPageRoute("RegStep3", "reg/{email}/{code}", "~/Pages/Registration.aspx", false, null, new { email = FORMAT_EMAIL });

            RouteTable.Routes.MapPageRoute("PwResetStep1", "reset", "~/Pages/PasswordReset.aspx");
            RouteTable.Routes.MapPageRoute("PwResetStep3", "reset/{user}/{code}", "~/Pages/PasswordReset.aspx");

            RouteTable.Routes.MapPageRoute("Login", "login", "~/Pages/Login.aspx");
            RouteTable.Routes.MapHttpHandler<LogoutHandler>("Logout", "logout");

            RouteTable.Routes.MapPageRoute("MyEvents", "my", "~/Pages/My/EventList.aspx");
            RouteTable.Routes.MapPageRoute("MySettings", "my/settings", "~/Pages/My/Settings.aspx");
            RouteTable.Routes.MapPageRoute("MySettingsConfirm", "my/settings/{email}/{code}", "~/Pages/My/Settings.aspx", false, null, new { email = FORMAT_EMAIL });

            RouteTable.Routes.MapPageRoute("AdminAreaList", "admin/areas", "~/Pages/Admin/AreaList.aspx");
            RouteTable.Routes.MapPageRoute("AdminAreaNew", "admin/areas/new", "~/Pages/Admin/AreaDetail.aspx");
            RouteTable.Routes.MapPageRoute("AdminAreaDetail", "admin/areas/{id}", "~/Pages/Admin/AreaDetail.aspx", false, null, new { id = FORMAT_ID });

            RouteTable.Routes.MapPageRoute("AdminVenueList", "admin/venues", "~/Pages/Admin/VenueList.aspx");
            RouteTable.Routes.MapPageRoute("AdminVenueNew", "admin/venues/new", "~/Pages/Admin/VenueDetail.aspx");
            RouteTable.Routes.MapPageRoute("AdminVenueDetail", "admin/venues/{id}", "~/Pages/Admin/VenueDetail.aspx", false, null, new { id = FORMAT_ID });

            RouteTable.Routes.MapPageRoute("AdminUserList", "admin/users", "~/Pages/Admin/UserList.aspx");
            RouteTable.Routes.MapPageRoute("AdminUserMailing", "admin/users/mailing", "~/Pages/Admin/UserMailing.aspx");
            // Must stay after admin/users/mailing. {username} has no constraint, so if it came
            // first it would also capture "mailing".
            RouteTable.Routes.MapPageRoute("AdminUserDetail", "admin/users/{username}", "~/Pages/Admin/UserDetail.aspx");

            RouteTable.Routes.MapPageRoute("AdminEventList", "admin/events", "~/Pages/Admin/EventList.aspx");
            RouteTable.Routes.MapPageRoute("AdminPaidEventList", "admin/events/paid", "~/Pages/Admin/PaidEventList.aspx");
            RouteTable.Routes.MapPageRoute("AdminEventDetail", "admin/events/{id}", "~/Pages/Admin/EventDetail.aspx", false, null, new { id = FORMAT_ID });

            RouteTable.Routes.MapPageRoute("OrgEventList", "org/events", "~/Pages/Org/EventList.aspx");
            RouteTable.Routes.MapPageRoute("OrgEventNew", "org/events/new", "~/Pages/Org/EventNew.aspx");
            RouteTable.Routes.MapPageRoute("OrgEventDetail", "org/events/{id}", "~/Pages/Org/EventDetail.aspx", false, null, new { id = FORMAT_ID });
            
            // Listed before wiki/{slug} so "wiki/sandbox" opens the sandbox instead of being read
            // as a slug; a bare "wiki" URL falls to the FAQ default below.
            RouteTable.Routes.MapPageRoute("WikiSandbox", "wiki/sandbox", "~/Pages/Sewen/Sandbox.aspx");
            RouteTable.Routes.MapPageRoute("WikiPage", "wiki/{slug}", "~/Pages/Sewen/WikiPage.aspx", false, new { slug = "FAQ" });
            RouteTable.Routes.MapPageRoute("WikiPageEdit", "admin/wiki/edit/{slug}", "~/Pages/Sewen/PageEdit.aspx");
            RouteTable.Routes.MapPageRoute("WikiPageHistory", "admin/wiki/history/{slug}", "~/Pages/Sewen/History.aspx");
            // This route matches only when {version} parses as a full timestamp.
            RouteTable.Routes.MapPageRoute("WikiPageVersion", "admin/wiki/history/{slug}/{version}", "~/Pages/Sewen/WikiPage.aspx", false, null, new { version = new VersionRouteConstraint() });
            RouteTable.Routes.MapPageRoute("WikiPageNew", "admin/wiki/new", "~/Pages/Sewen/PageNew.aspx");
        }

        /// <summary>
        /// Turns an automatically numbered version into a time: Build counts days after the base
        /// day and Revision counts two-second steps. For example, Build 100 and Revision 1800 give
        /// 100 days after the base day plus 3600 seconds, which is 01:00 on that day.
        /// </summary>
        static DateTime VersionToBuildDate(Version version) {
            DateTime result = new DateTime(2000, 1, 1).AddDays(version.Build).AddSeconds(version.Revision * 2);

            // Check if date is in daylight saving time
            if (TimeZone.IsDaylightSavingTime(result, TimeZone.CurrentTimeZone.GetDaylightChanges(result.Year))) result = result.AddHours(1);

            // If the result falls in the server's local daylight saving period for that year, it
            // has been moved one hour later.
            return result;
        }

        void TagRoutes() {
        }

        /// <summary>
        /// Accepts a route value only if it parses exactly as a 17-digit timestamp of year, month,
        /// day, hour, minute, second and milliseconds.
        /// </summary>
        class VersionRouteConstraint : IRouteConstraint {
            public bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values, RouteDirection routeDirection) {
                // A missing or non-string value becomes null, which fails the parse and rejects
                // the route.
                var versionString = values[parameterName] as string;
                DateTime version;
                // Only success matters and the parsed value is discarded; the null provider means
                // the current culture's rules apply.
                return DateTime.TryParseExact(versionString, "yyyyMMddHHmmssfff", null, System.Globalization.DateTimeStyles.AssumeLocal, out version);
            }
        }
    }
}
