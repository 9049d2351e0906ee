/*
 * Drives the running site over HTTP through SiteFixture and checks both the returned pages and the
 * database. Each test seeds what it needs with the fixture's helpers or with plain SQL, then
 * browses and posts forms with a client. Names come from site.Unique, so a test can pick out its
 * own events and users among everything else on the shared site. Each Post follows a Get of the
 * page that holds the form and names a button and the field values to send. Mail is read back with
 * site.LastMail, by recipient address.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace GeekCore.Tests {
    /// <summary>Events, profiles and my pages, tried as a visitor or member would, against the site started by ./start.sh.</summary>
    [Collection("Site")]
    public class EventsTests {
        /// <summary>
        /// Every test in the Site collection receives this same fixture, so all of them use one
        /// started site.
        /// </summary>
        readonly SiteFixture site;
        public EventsTests(SiteFixture site) { this.site = site; }

        [Fact]
        public void EventListAndDetailShowTheEvent() {
            var name = site.Unique("Akce");
            var id = site.NewEvent(name, DateTime.Now.AddDays(3));
            // A second event, three days later, whose name starts with the first one's.
            site.NewEvent(name + "později", DateTime.Now.AddDays(6));
            var list = site.VisitorText("/events");
            Assert.Contains("<a href=\"/events/" + id + "\">" + name + "</a>", list);
            // The later event's title appears at or after the start of the page but before the
            // earlier one's, so the list puts later events first. The > and < around the name stop
            // the shorter name from matching inside the longer one.
            Assert.InRange(list.IndexOf(">" + name + "později<"), 0, list.IndexOf(">" + name + "<"));
            Assert.Contains("Místo " + name, list);
            var c = site.Client();
            c.Get("/events/" + id);
            Assert.Contains("<h1>" + name + "</h1>", c.Text);
            Assert.Contains("Místo " + name + " (Oblast " + name + ")", c.Text);
            // The detail page links to the event's own iCalendar file, and an anonymous visitor
            // gets no registration button.
            Assert.Contains("href=\"/events/" + id + "/event.ics\"", c.Text);
            Assert.DoesNotContain("ButtonRegistration", c.Text);
        }

        [Fact]
        public void MemberRegistersSeesItUnderMyAndCancels() {
            var name = site.Unique("Reg");
            var id = site.NewEvent(name, DateTime.Now.AddDays(5));
            var past = site.NewEvent(name + "minulá", DateTime.Now.AddDays(-5));
            var user = site.NewUser("ev");
            // Seeds a registration for the past event directly, so that it shows among past events
            // on /my.
            site.Sql("INSERT INTO eventregistrations VALUES (@p0, @p1)", past, user);
            // count(*) is bigint in PostgreSQL, so the result is compared as a long.
            Func<object> count = () => site.Sql("SELECT count(*) FROM eventregistrations WHERE eventid = @p0 AND username = @p1", id, user);
            var c = site.SignIn(user);
            c.Get("/events/" + id);
            c.Post("ButtonRegistration");
            Assert.Equal(1L, count());
            // After the post the client is still on the event page, which now lists the member.
            Assert.Equal("/events/" + id, c.Url.AbsolutePath);
            Assert.Contains("Jméno " + user, c.Text);
            // A second registration must not add a row.
            c.Post("ButtonRegistration");
            Assert.Equal(1L, count());
            c.Get("/my");
            // The upcoming event sits between the two headings and the past one after the second,
            // so Nadcházející heads upcoming events and Proběhlé past ones.
            var my = c.Text; var next = my.IndexOf("Nadcházející"); var prev = my.IndexOf("Proběhlé");
            Assert.InRange(my.IndexOf(">" + name + "<"), next, prev);
            Assert.True(my.IndexOf(name + "minulá") > prev);
            c.Get("/events/" + id);
            c.Post("ButtonCancelRegistration");
            Assert.Equal(0L, count());
            Assert.DoesNotContain("Jméno " + user, c.Text);
            c.Get("/my");
            Assert.DoesNotContain(">" + name + "<", c.Text);
        }

        [Fact]
        public void ClosedRegistrationIgnoresTheButtons() {
            var id = site.NewEvent(site.Unique("Zavřená"), DateTime.Now.AddDays(5), allowRegistration: false);
            var user = site.NewUser("ev");
            site.Sql("INSERT INTO eventregistrations VALUES (@p0, @p1)", id, user);
            var c = site.SignIn(user);
            c.Get("/events/" + id);
            // With registration not allowed, cancelling keeps the seeded row, and another member's
            // registration adds none; the count stays 1 throughout.
            c.Post("ButtonCancelRegistration");
            Assert.Equal(1L, site.Sql("SELECT count(*) FROM eventregistrations WHERE eventid = @p0", id));
            var other = site.SignIn(site.NewUser("ev"));
            other.Get("/events/" + id);
            other.Post("ButtonRegistration");
            Assert.Equal(1L, site.Sql("SELECT count(*) FROM eventregistrations WHERE eventid = @p0", id));
        }

        /// <summary>iCalendar text; read as bytes, because Mono's HttpClient rejects the quoted charset the handlers send.</summary>
        string Ics(string url) { return Encoding.UTF8.GetString(new HttpClient().GetByteArrayAsync(site.BaseUrl + url).Result); }

        [Fact]
        public void EventAsICalendarAndUnknownIdGives404() {
            var name = site.Unique("Ics");
            var id = site.NewEvent(name, DateTime.Now.AddDays(2));
            var c = site.Client();
            var ics = Ics("/events/" + id + "/event.ics");
            // The page must hold exactly one calendar with exactly one event.
            Assert.Equal(1, Regex.Matches(ics, "BEGIN:VCALENDAR").Count);
            Assert.Equal(1, Regex.Matches(ics, "BEGIN:VEVENT").Count);
            Assert.Contains("SUMMARY:" + name, ics);
            Assert.Contains("URL:" + site.BaseUrl + "/events/" + id, ics);
            // An id that no event has gets a 404 rather than an empty calendar.
            c.Get("/events/999999999/event.ics");
            Assert.Equal(HttpStatusCode.NotFound, c.Status);
        }

        [Fact]
        public void FeedsHoldTheUpcomingEvents() {
            var name = site.Unique("Feed");
            site.NewEvent(name + "budoucí", DateTime.Now.AddDays(4));
            site.NewEvent(name + "minulá", DateTime.Now.AddDays(-4));
            // The whole feed is one calendar, holding the upcoming event and not the past one.
            var ics = Ics("/events.ics");
            Assert.StartsWith("BEGIN:VCALENDAR\r\n", ics);
            Assert.EndsWith("END:VCALENDAR\r\n", ics);
            Assert.Equal(1, Regex.Matches(ics, "BEGIN:VCALENDAR").Count);
            Assert.Contains("SUMMARY:" + name + "budoucí", ics);
            Assert.DoesNotContain(name + "minulá", ics);
            var rss = site.Client().Get("/events.rss");
            // RSS 2.0 with one item per upcoming event. An item's category is the event's area
            // name, which here is Oblast plus the event name.
            var feed = XDocument.Parse(rss).Root;
            Assert.Equal("2.0", (string)feed.Attribute("version"));
            var items = feed.Element("channel").Elements("item").ToList();
            var item = items.Single(i => (string)i.Element("title") == name + "budoucí");
            Assert.Equal("Oblast " + name + "budoucí", (string)item.Element("category"));
            Assert.DoesNotContain(items, i => (string)i.Element("title") == name + "minulá");
        }

        [Fact]
        public void ProfileShowsApprovedUserOnly() {
            var user = site.NewUser("ev");
            // The name is upper-cased in the URL, so the profile lookup must ignore case.
            var html = site.VisitorText("/profiles/" + user.ToUpper());
            Assert.Contains("Jméno " + user, html);
            Assert.Contains("Komentář " + user, html);
            Assert.Contains("href=\"/profiles/" + user + "/message\"", html);
            // Once the user is unapproved, the profile no longer shows them.
            site.Sql("UPDATE users SET isapproved = false WHERE username = @p0", user);
            html = site.VisitorText("/profiles/" + user);
            Assert.DoesNotContain("Jméno " + user, html);
        }

        /// <summary>A token from the captcha stand-in whose script the page names, as its widget would put into the form.</summary>
        static string CaptchaToken(string html) {
            var script = new HttpClient().GetStringAsync(Regex.Match(html, "src=\"(http://127.0.0.1:\\d+/api.js)\"").Groups[1].Value).Result;
            return Regex.Match(script, "'([0-9a-f]{32})'").Groups[1].Value;
        }

        [Fact]
        public void AnonymousMessageGoesThroughCaptcha() {
            var user = site.NewUser("ev");
            var c = site.Client();
            c.Get("/profiles/" + user + "/message");
            // An empty body is refused with a prompt, and the next post has no captcha token, so
            // nothing is sent.
            c.Post("ButtonSendMessage", "SenderEmailTextBox", "host@example.com", "BodyTextBox", "");
            Assert.Contains("Napište text zprávy.", c.Text);
            c.Post("ButtonSendMessage", "SenderEmailTextBox", "host@example.com", "BodyTextBox", "Ahoj bez captchy");
            Assert.DoesNotContain("Zpráva byla odeslána.", c.Text);
            // c.Html is the message form just returned, and the token is taken from the script it
            // names.
            c.Post("ButtonSendMessage", "SenderEmailTextBox", "host@example.com", "BodyTextBox", "Ahoj anonymně", "g-recaptcha-response", CaptchaToken(c.Html));
            Assert.Contains("Zpráva byla odeslána.", c.Text);
            // The mail goes to the recipient's address and carries both the text and the anonymous
            // sender's address.
            var mail = site.LastMail(user + "@example.com");
            Assert.Contains("Ahoj anonymně", mail.Body);
            Assert.Contains("host@example.com", mail.Body);
            // An unknown recipient gets an error page instead of a form.
            Assert.Contains("Uživatel neexistuje", site.VisitorText("/profiles/" + site.Unique("nikdo") + "/message"));
        }

        [Fact]
        public void SignedInMessageCarriesTheSender() {
            var user = site.NewUser("ev");
            var sender = site.NewUser("ev");
            var c = site.SignIn(sender);
            c.Get("/profiles/" + user + "/message");
            // A signed-in sender finds the address field filled with their own address, so only
            // the body and the token are posted.
            Assert.Contains("value=\"" + sender + "@example.com\"", c.Text);
            c.Post("ButtonSendMessage", "BodyTextBox", "Ahoj od člena", "g-recaptcha-response", CaptchaToken(c.Html));
            Assert.Contains("Zpráva byla odeslána.", c.Text);
            var mail = site.LastMail(user + "@example.com");
            Assert.Contains("Ahoj od člena", mail.Body);
            // The mail names the sender by display name.
            Assert.Contains("Jméno " + sender, mail.Body);
        }

        [Fact]
        public void SettingsChangeProfileAndConfirmedEmail() {
            var user = site.NewUser("ev");
            var c = site.SignIn(user);
            c.Get("/my/settings");
            // A comment of a single space is stored as NULL, as the next check shows.
            c.Post("ButtonProfileSubmit", "DisplayNameTextBox", "Nové jméno", "CommentTextBox", " ");
            Assert.Contains("Změny profilu byly uloženy.", c.Text);
            Assert.Equal("Nové jméno", site.Sql("SELECT displayname FROM users WHERE username = @p0", user));
            Assert.Equal(DBNull.Value, site.Sql("SELECT comment FROM users WHERE username = @p0", user));
            var email = site.Unique("nova") + "@example.com";
            // The new address is posted with padding and in capitals. The stored address stays the
            // old one until the mailed link is followed, and then equals the trimmed lowercase
            // form.
            c.Post("ButtonProfileSubmit", "EmailTextBox", " " + email.ToUpper() + " ");
            Assert.Contains("odkaz, kterým změnu adresy potvrdíte", c.Text);
            // Casting email to text returns the value as a plain string for the comparison.
            Assert.Equal(user + "@example.com", site.Sql("SELECT email::text FROM users WHERE username = @p0", user));
            var link = site.LastMail(email).Link;
            // Replacing the link's last character with a different one (B if it ends in A,
            // otherwise A) gives a code that must be rejected.
            c.Get(link.Substring(0, link.Length - 1) + (link.EndsWith("A") ? "B" : "A"));
            Assert.Contains("Potvrzovací kód není platný", c.Text);
            c.Get(link);
            Assert.Contains("E-mailová adresa byla změněna na " + email, c.Text);
            Assert.Equal(email, site.Sql("SELECT email::text FROM users WHERE username = @p0", user));
        }

        [Fact]
        public void SettingsSaveMailPreferencesAndChangePassword() {
            var user = site.NewUser("ev");
            var area = site.Unique("Oblast");
            var areaId = site.Sql("INSERT INTO areas (name) VALUES (@p0) RETURNING areaid", area);
            var c = site.SignIn(user);
            c.Get("/my/settings");
            // The checkbox's form name is read from the page: it is the name of the input just
            // before the label showing the new area's name.
            var box = Regex.Match(c.Html, "name=\"([^\"]+)\"[^>]*/>\\s*<label[^>]*>" + area + "<").Groups[1].Value;
            // Ticks that area's checkbox and turns on daily mail.
            c.Post("ButtonEmailSubmit", box, areaId.ToString(), "CheckBoxDaily", "on");
            Assert.Contains("Nastavení zasílání e-mailů bylo uloženo.", c.Text);
            Assert.Equal(areaId, site.Sql("SELECT areaid FROM areawatches WHERE username = @p0", user));
            // The flags are packed as single, daily, weekly, so TTF means single and daily on and
            // weekly off.
            Assert.Equal("TTF", site.Sql("SELECT CASE WHEN sendsinglemessages THEN 'T' ELSE 'F' END || CASE WHEN senddailymessages THEN 'T' ELSE 'F' END || CASE WHEN sendweeklymessages THEN 'T' ELSE 'F' END FROM users WHERE username = @p0", user));
            c.Get("/my/settings");
            // The reloaded page must show the area as checked.
            Assert.Matches("checked=\"checked\"[^>]*/>\\s*<label[^>]*>" + area + "<", c.Text);
            // heslo1 is posted as the current password, the one SignIn(user) signs in with when no
            // password is given.
            c.Post("ChangePasswordPushButton", "CurrentPassword", "heslo1", "NewPassword", "noveheslo", "ConfirmNewPassword", "noveheslo");
            Assert.Contains("Heslo bylo změněno.", c.Text);
            // The last check is that signing in with the new password works.
            site.SignIn(user, "noveheslo");
        }
    }
}
