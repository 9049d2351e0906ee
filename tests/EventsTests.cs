using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Security;
using System.Xml.Linq;
using Soldato.Nemesis.Events.WebCore.Security;
using Xunit;

namespace GeekCore.Tests {
    /// <summary>Events, profiles and my pages, tried as a visitor or member would, against the site started by ./start.sh.</summary>
    [Collection("Site")]
    public class EventsTests {
        readonly SiteFixture site;
        public EventsTests(SiteFixture site) { this.site = site; }

        static string Unique(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 10); }

        static string D(string html) { return WebUtility.HtmlDecode(html); }

        /// <summary>An approved user with password heslo1 and display name "Jméno {name}".</summary>
        string NewUser(string prefix = "ev") {
            var name = Unique(prefix).ToLower();
            var provider = new NemesisEventsMembershipProvider();
            provider.Initialize("NemesisEventsMembershipProvider", new NameValueCollection());
            MembershipCreateStatus status;
            provider.CreateUser(name, "heslo1", name + "@example.com", null, null, true, null, out status);
            Assert.Equal(MembershipCreateStatus.Success, status);
            site.Sql("UPDATE users SET displayname = @p1, comment = @p2 WHERE username = @p0", name, "Jméno " + name, "Komentář " + name);
            return name;
        }

        SiteClient Login(string name, string password = "heslo1") {
            var c = site.Client();
            c.Get("/login");
            c.Post("LoginButton", "UserName", name, "Password", password);
            Assert.Contains("Přihlášen: " + name, D(c.Html));
            return c;
        }

        /// <summary>An event in a new area and venue, beginning the given number of days from now; returns its id.</summary>
        int NewEvent(string name, double days, bool allowRegistration = true) {
            var owner = NewUser("own");
            var venue = site.Sql("WITH a AS (INSERT INTO areas (name) VALUES (@p0) RETURNING areaid) INSERT INTO venues (name, areaid) SELECT @p1, areaid FROM a RETURNING venueid", "Oblast " + name, "Místo " + name);
            return (int)site.Sql("INSERT INTO events (name, datebegin, description, organizer, ownerusername, useregistration, allowregistration, venueid, admissionfee) VALUES (@p0, now() + @p1 * interval '1 day', 'Popis **akce**', 'Pořadatel', @p2, true, @p3, @p4, 0) RETURNING eventid", name, days, owner, allowRegistration, venue);
        }

        [Fact]
        public void EventListAndDetailShowTheEvent() {
            var name = Unique("Akce");
            var id = NewEvent(name, 3);
            NewEvent(name + "později", 6);
            var list = D(site.Client().Get("/events"));
            Assert.Contains("<a href=\"/events/" + id + "\">" + name + "</a>", list);
            Assert.InRange(list.IndexOf(">" + name + "později<"), 0, list.IndexOf(">" + name + "<"));
            Assert.Contains("Místo " + name, list);
            var c = site.Client();
            c.Get("/events/" + id);
            Assert.Contains("<h1>" + name + "</h1>", D(c.Html));
            Assert.Contains("Místo " + name + " (Oblast " + name + ")", D(c.Html));
            Assert.Contains("href=\"/events/" + id + "/event.ics\"", D(c.Html));
            Assert.DoesNotContain("ButtonRegistration", D(c.Html));
        }

        [Fact]
        public void MemberRegistersSeesItUnderMyAndCancels() {
            var name = Unique("Reg");
            var id = NewEvent(name, 5);
            var past = NewEvent(name + "minulá", -5);
            var user = NewUser();
            site.Sql("INSERT INTO eventregistrations VALUES (@p0, @p1)", past, user);
            Func<object> count = () => site.Sql("SELECT count(*) FROM eventregistrations WHERE eventid = @p0 AND username = @p1", id, user);
            var c = Login(user);
            c.Get("/events/" + id);
            c.Post("ButtonRegistration");
            Assert.Equal(1L, count());
            Assert.Equal("/events/" + id, c.Url.AbsolutePath);
            Assert.Contains("Jméno " + user, D(c.Html));
            c.Post("ButtonRegistration");
            Assert.Equal(1L, count());
            c.Get("/my");
            var my = D(c.Html); var next = my.IndexOf("Nadcházející"); var prev = my.IndexOf("Proběhlé");
            Assert.InRange(my.IndexOf(">" + name + "<"), next, prev);
            Assert.True(my.IndexOf(name + "minulá") > prev);
            c.Get("/events/" + id);
            c.Post("ButtonCancelRegistration");
            Assert.Equal(0L, count());
            Assert.DoesNotContain("Jméno " + user, D(c.Html));
            c.Get("/my");
            Assert.DoesNotContain(">" + name + "<", D(c.Html));
        }

        [Fact]
        public void ClosedRegistrationIgnoresTheButtons() {
            var id = NewEvent(Unique("Zavřená"), 5, false);
            var user = NewUser();
            site.Sql("INSERT INTO eventregistrations VALUES (@p0, @p1)", id, user);
            var c = Login(user);
            c.Get("/events/" + id);
            c.Post("ButtonCancelRegistration");
            Assert.Equal(1L, site.Sql("SELECT count(*) FROM eventregistrations WHERE eventid = @p0", id));
            var other = Login(NewUser());
            other.Get("/events/" + id);
            other.Post("ButtonRegistration");
            Assert.Equal(1L, site.Sql("SELECT count(*) FROM eventregistrations WHERE eventid = @p0", id));
        }

        /// <summary>iCalendar text; read as bytes, because Mono's HttpClient rejects the quoted charset the handlers send.</summary>
        string Ics(string url) { return Encoding.UTF8.GetString(new HttpClient().GetByteArrayAsync(site.BaseUrl + url).Result); }

        [Fact]
        public void EventAsICalendarAndUnknownIdGives404() {
            var name = Unique("Ics");
            var id = NewEvent(name, 2);
            var c = site.Client();
            var ics = Ics("/events/" + id + "/event.ics");
            Assert.Equal(1, Regex.Matches(ics, "BEGIN:VCALENDAR").Count);
            Assert.Equal(1, Regex.Matches(ics, "BEGIN:VEVENT").Count);
            Assert.Contains("SUMMARY:" + name, ics);
            Assert.Contains("URL:" + site.BaseUrl + "/events/" + id, ics);
            c.Get("/events/999999999/event.ics");
            Assert.Equal(HttpStatusCode.NotFound, c.Status);
        }

        [Fact]
        public void FeedsHoldTheUpcomingEvents() {
            var name = Unique("Feed");
            NewEvent(name + "budoucí", 4);
            NewEvent(name + "minulá", -4);
            var ics = Ics("/events.ics");
            Assert.StartsWith("BEGIN:VCALENDAR\r\n", ics);
            Assert.EndsWith("END:VCALENDAR\r\n", ics);
            Assert.Equal(1, Regex.Matches(ics, "BEGIN:VCALENDAR").Count);
            Assert.Contains("SUMMARY:" + name + "budoucí", ics);
            Assert.DoesNotContain(name + "minulá", ics);
            var rss = site.Client().Get("/events.rss");
            var feed = XDocument.Parse(rss).Root;
            Assert.Equal("2.0", (string)feed.Attribute("version"));
            var items = feed.Element("channel").Elements("item").ToList();
            var item = items.Single(i => (string)i.Element("title") == name + "budoucí");
            Assert.Equal("Oblast " + name + "budoucí", (string)item.Element("category"));
            Assert.DoesNotContain(items, i => (string)i.Element("title") == name + "minulá");
        }

        [Fact]
        public void ProfileShowsApprovedUserOnly() {
            var user = NewUser();
            var html = D(site.Client().Get("/profiles/" + user.ToUpper()));
            Assert.Contains("Jméno " + user, html);
            Assert.Contains("Komentář " + user, html);
            Assert.Contains("href=\"/profiles/" + user + "/message\"", html);
            site.Sql("UPDATE users SET isapproved = false WHERE username = @p0", user);
            html = D(site.Client().Get("/profiles/" + user));
            Assert.DoesNotContain("Jméno " + user, html);
        }

        /// <summary>A token from the captcha stand-in whose script the page names, as its widget would put into the form.</summary>
        static string CaptchaToken(string html) {
            var script = new HttpClient().GetStringAsync(Regex.Match(html, "src=\"(http://127.0.0.1:\\d+/api.js)\"").Groups[1].Value).Result;
            return Regex.Match(script, "'([0-9a-f]{32})'").Groups[1].Value;
        }

        [Fact]
        public void AnonymousMessageGoesThroughCaptcha() {
            var user = NewUser();
            var c = site.Client();
            c.Get("/profiles/" + user + "/message");
            c.Post("ButtonSendMessage", "SenderEmailTextBox", "host@example.com", "BodyTextBox", "");
            Assert.Contains("Napište text zprávy.", D(c.Html));
            c.Post("ButtonSendMessage", "SenderEmailTextBox", "host@example.com", "BodyTextBox", "Ahoj bez captchy");
            Assert.DoesNotContain("Zpráva byla odeslána.", D(c.Html));
            c.Post("ButtonSendMessage", "SenderEmailTextBox", "host@example.com", "BodyTextBox", "Ahoj anonymně", "g-recaptcha-response", CaptchaToken(c.Html));
            Assert.Contains("Zpráva byla odeslána.", D(c.Html));
            var mail = site.LastMail(user + "@example.com");
            Assert.Contains("Ahoj anonymně", mail.Body);
            Assert.Contains("host@example.com", mail.Body);
            Assert.Contains("Uživatel neexistuje", D(site.Client().Get("/profiles/" + Unique("nikdo") + "/message")));
        }

        [Fact]
        public void SignedInMessageCarriesTheSender() {
            var user = NewUser();
            var sender = NewUser();
            var c = Login(sender);
            c.Get("/profiles/" + user + "/message");
            Assert.Contains("value=\"" + sender + "@example.com\"", D(c.Html));
            c.Post("ButtonSendMessage", "BodyTextBox", "Ahoj od člena", "g-recaptcha-response", CaptchaToken(c.Html));
            Assert.Contains("Zpráva byla odeslána.", D(c.Html));
            var mail = site.LastMail(user + "@example.com");
            Assert.Contains("Ahoj od člena", mail.Body);
            Assert.Contains("Jméno " + sender, mail.Body);
        }

        [Fact]
        public void SettingsChangeProfileAndConfirmedEmail() {
            var user = NewUser();
            var c = Login(user);
            c.Get("/my/settings");
            c.Post("ButtonProfileSubmit", "DisplayNameTextBox", "Nové jméno", "CommentTextBox", " ");
            Assert.Contains("Změny profilu byly uloženy.", D(c.Html));
            Assert.Equal("Nové jméno", site.Sql("SELECT displayname FROM users WHERE username = @p0", user));
            Assert.Equal(DBNull.Value, site.Sql("SELECT comment FROM users WHERE username = @p0", user));
            var email = Unique("nova") + "@example.com";
            c.Post("ButtonProfileSubmit", "EmailTextBox", " " + email.ToUpper() + " ");
            Assert.Contains("odkaz, kterým změnu adresy potvrdíte", D(c.Html));
            Assert.Equal(user + "@example.com", site.Sql("SELECT email::text FROM users WHERE username = @p0", user));
            var link = site.LastMail(email).Link;
            c.Get(link.Substring(0, link.Length - 1) + (link.EndsWith("A") ? "B" : "A"));
            Assert.Contains("Potvrzovací kód není platný", D(c.Html));
            c.Get(link);
            Assert.Contains("E-mailová adresa byla změněna na " + email, D(c.Html));
            Assert.Equal(email, site.Sql("SELECT email::text FROM users WHERE username = @p0", user));
        }

        [Fact]
        public void SettingsSaveMailPreferencesAndChangePassword() {
            var user = NewUser();
            var area = Unique("Oblast");
            var areaId = site.Sql("INSERT INTO areas (name) VALUES (@p0) RETURNING areaid", area);
            var c = Login(user);
            c.Get("/my/settings");
            var box = Regex.Match(c.Html, "name=\"([^\"]+)\"[^>]*/>\\s*<label[^>]*>" + area + "<").Groups[1].Value;
            c.Post("ButtonEmailSubmit", box, areaId.ToString(), "CheckBoxDaily", "on");
            Assert.Contains("Nastavení zasílání e-mailů bylo uloženo.", D(c.Html));
            Assert.Equal(areaId, site.Sql("SELECT areaid FROM areawatches WHERE username = @p0", user));
            Assert.Equal("TTF", site.Sql("SELECT CASE WHEN sendsinglemessages THEN 'T' ELSE 'F' END || CASE WHEN senddailymessages THEN 'T' ELSE 'F' END || CASE WHEN sendweeklymessages THEN 'T' ELSE 'F' END FROM users WHERE username = @p0", user));
            c.Get("/my/settings");
            Assert.Matches("checked=\"checked\"[^>]*/>\\s*<label[^>]*>" + area + "<", D(c.Html));
            c.Post("ChangePasswordPushButton", "CurrentPassword", "heslo1", "NewPassword", "noveheslo", "ConfirmNewPassword", "noveheslo");
            Assert.Contains("Heslo bylo změněno.", D(c.Html));
            Login(user, "noveheslo");
        }
    }
}
