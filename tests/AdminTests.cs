using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Web.Security;
using Soldato.Nemesis.Events.WebCore.Security;
using Xunit;

namespace GeekCore.Tests {
    /// <summary>The organizer and administrator jobs, tried through the site started by ./start.sh by users whose flags are set in the database.</summary>
    [Collection("Site")]
    public class AdminTests {
        readonly SiteFixture site;
        public AdminTests(SiteFixture site) { this.site = site; }

        static string Unique(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 10); }

        /// <summary>A new user with password heslo1 and the given flags; returns the (lowercase) name.</summary>
        string User(string prefix, bool admin = false, bool organizer = false, bool commercial = false, bool single = true, bool approved = true) {
            var name = Unique(prefix);
            var provider = new NemesisEventsMembershipProvider();
            provider.Initialize("NemesisEventsMembershipProvider", new NameValueCollection());
            MembershipCreateStatus status;
            provider.CreateUser(name, "heslo1", name + "@example.com", null, null, true, null, out status);
            site.Sql("UPDATE users SET displayname = @p0, isadministrator = @p1, isorganizer = @p2, iscommercial = @p3, sendsinglemessages = @p4, isapproved = @p5 WHERE username = @p0::citext",
                name, admin, organizer, commercial, single, approved);
            return name.ToLower();
        }

        SiteClient SignIn(string name) {
            var c = site.Client();
            c.Get("/login");
            c.Post("LoginButton", "UserName", name, "Password", "heslo1");
            return c;
        }

        /// <summary>A new area with one venue, both named name; returns the venue id.</summary>
        int Venue(string name) {
            return (int)site.Sql("WITH a AS (INSERT INTO areas (name) VALUES (@p0) RETURNING areaid) INSERT INTO venues (name, areaid) SELECT @p0, areaid FROM a RETURNING venueid", name);
        }

        int Event(string name, string owner, int venue, string dateBegin, int fee) {
            return (int)site.Sql("INSERT INTO events (name, datebegin, ownerusername, useregistration, allowregistration, venueid, admissionfee) VALUES (@p0, @p1::timestamp, @p2, true, true, @p3, @p4) RETURNING eventid",
                name, dateBegin, owner, venue, fee);
        }

        static string Text(SiteClient c) { return WebUtility.HtmlDecode(c.Html); }

        /// <summary>The raw message (headers and base64 body) sent to the address, or null.</summary>
        string RawMail(string to) {
            return Directory.GetFiles(site.MailDir, "*.eml").Select(File.ReadAllText).FirstOrDefault(m => m.Contains("<" + to + ">"));
        }

        [Fact]
        public void OrganizerCreatesPaidEventAndWatchersAreInvited() {
            var org = User("org", organizer: true, commercial: true);
            var venue = Venue(org);
            var watchers = new[] { User("w"), User("w", single: false), User("w", approved: false) };
            foreach (var w in watchers) site.Sql("INSERT INTO areawatches SELECT areaid, @p1 FROM venues WHERE venueid = @p0", venue, w);
            var c = SignIn(org);
            c.Get("/org/events/new");
            c.Post("ButtonSubmit", "NameTextBox", org + " akce", "VenueList", venue.ToString(), "DateBeginTextBox", "24. 12. 2030 18:00",
                "OrganizerTextBox", "Firma", "AdmissionFeeTextBox", "250", "DescriptionTextBox", "Popis akce");
            Assert.Contains("Pozvánky byly rozeslány 1 uživatelům.", Text(c));
            var id = site.Sql("SELECT eventid FROM events WHERE ownerusername = @p0 AND admissionfee = 250 AND datebegin = '2030-12-24 18:00'", org);
            Assert.Contains("/events/" + id + "</a>", c.Html);
            var invitation = site.LastMail(watchers[0] + "@example.com");
            Assert.Contains(org + " akce", invitation.Body);
            Assert.Contains("/events/" + id, invitation.Body);
            Assert.Null(site.LastMail(watchers[1] + "@example.com"));
            Assert.Null(site.LastMail(watchers[2] + "@example.com"));
            c.Get("/org/events");
            Assert.Matches("href=\"/org/events/" + id + "\">" + org + " akce</a></td>\\s*<td>" + org + "</td>\\s*<td>0</td>", Text(c));
        }

        [Fact]
        public void EventFormShowsItsValidatorAndNonCommercialEventIsFree() {
            var org = User("org", organizer: true);
            var venue = Venue(org);
            var c = SignIn(org);
            c.Get("/org/events/new");
            Assert.DoesNotContain("AdmissionFeeTextBox", c.Html);
            c.Post("ButtonSubmit", "VenueList", venue.ToString(), "DateBeginTextBox", "1. 2. 2031 10:00", "OrganizerTextBox", "Já");
            Assert.Matches("<span(?![^>]*display:none)[^>]*>Zadejte název akce.</span>", Text(c));
            Assert.Matches("<span[^>]*display:none[^>]*>Zadejte pořadatele.</span>", Text(c));
            Assert.Equal(0L, site.Sql("SELECT count(*) FROM events WHERE ownerusername = @p0", org));
            c.Post("ButtonSubmit", "NameTextBox", org);
            Assert.Equal(0, site.Sql("SELECT admissionfee FROM events WHERE ownerusername = @p0", org));
        }

        [Fact]
        public void OrganizerMailsRegisteredUsers() {
            var org = User("org", organizer: true);
            var id = Event(org, org, Venue(org), "2030-06-01 18:00", 0);
            string registered = User("reg"), other = User("oth");
            site.Sql("INSERT INTO eventregistrations VALUES (@p0, @p1)", id, registered);
            var c = SignIn(org);
            c.Get("/org/events/" + id);
            Assert.Contains("registrováno: 1", Text(c));
            c.Post("ButtonSendMailing", "SubjectTextBox", "Změna místa", "BodyTextBox", "Sejdeme se jinde.");
            Assert.Equal("/org/events", c.Url.AbsolutePath);
            var mail = site.LastMail(registered + "@example.com");
            Assert.Contains("Zpráva od pořadatele akce " + org, mail.Body);
            Assert.Contains("Sejdeme se jinde.", mail.Body);
            Assert.Contains("Reply-To: " + org + "@example.com", RawMail(registered + "@example.com"));
            Assert.Null(site.LastMail(other + "@example.com"));
        }

        [Fact]
        public void AdministratorCreatesAndEditsAreaAndVenue() {
            var c = SignIn(User("adm", admin: true));
            var area = Unique("Oblast");
            c.Get("/admin/areas/new");
            c.Post("ButtonInsert", "NameTextBox", area);
            var areaId = site.Sql("SELECT areaid FROM areas WHERE name = @p0", area);
            c.Get("/admin/areas/" + areaId);
            c.Post("ButtonUpdate", "NameTextBox", area + " jih");
            c.Get("/admin/areas");
            Assert.Contains("href=\"/admin/areas/" + areaId + "\">" + area + " jih</a>", Text(c));

            c.Get("/admin/venues/new");
            c.Post("ButtonInsert", "NameTextBox", area + " sál", "AreaList", areaId.ToString());
            var venueId = site.Sql("SELECT venueid FROM venues WHERE name = @p0 AND areaid = @p1", area + " sál", areaId);
            c.Get("/admin/venues/" + venueId);
            Assert.Contains("selected=\"selected\" value=\"" + areaId + "\"", c.Html);
            c.Post("ButtonUpdate", "NameTextBox", area + " klub");
            c.Get("/admin/venues");
            Assert.Matches("href=\"/admin/venues/" + venueId + "\">" + area + " klub</a>\\s*\\(" + area + " jih\\)", Text(c));
        }

        [Fact]
        public void AdministratorEditsEvent() {
            var org = User("org", organizer: true);
            var id = Event(org, org, Venue(org), "2030-03-01 10:00", 0);
            var otherVenue = Venue(org + "b");
            var c = SignIn(User("adm", admin: true));
            c.Get("/admin/events");
            Assert.Contains("href=\"/admin/events/" + id + "\">" + org + "</a>", Text(c));
            c.Get("/admin/events/" + id);
            c.Post("ButtonUpdate", "NameTextBox", org + " nová", "VenueList", otherVenue.ToString(), "DateBeginTextBox", "2. 3. 2030 11:30",
                "OrganizerTextBox", "Spolek", "AdmissionFeeTextBox", "120", "DescriptionTextBox", "Popis");
            Assert.Equal(org + " nová|2030-03-02 11:30|Spolek|Popis|120|" + otherVenue,
                site.Sql("SELECT concat_ws('|', name, to_char(datebegin, 'YYYY-MM-DD HH24:MI'), organizer, description, admissionfee, venueid) FROM events WHERE eventid = @p0", id));
            c.Post("ButtonUpdate", "NameTextBox", "");
            Assert.Matches("<span(?![^>]*display:none)[^>]*>Zadejte název akce.</span>", Text(c));
        }

        [Fact]
        public void AdministratorChangesUserFlags() {
            var user = User("usr");
            var roles = new NemesisEventsRoleProvider();
            Assert.Empty(roles.GetRolesForUser(user));
            var c = SignIn(User("adm", admin: true));
            c.Get("/admin/users/" + user.ToUpper());
            Assert.DoesNotContain("IsOrganizerCheckBox\" checked", c.Html);
            c.Post("ButtonUpdate", "IsOrganizerCheckBox", "on", "IsCommercialCheckBox", "on", "DisplayNameTextBox", "Pavel Nový");
            Assert.Equal(new[] { "organizers", "commercial" }, roles.GetRolesForUser(user));
            Assert.True(roles.IsUserInRole(user, "organizers"));
            Assert.Equal("Pavel Nový", site.Sql("SELECT displayname FROM users WHERE username = @p0::citext", user));
            var u = SignIn(user);
            u.Get("/org/events/new");
            Assert.Contains("AdmissionFeeTextBox", u.Html);
        }

        [Fact]
        public void AdministratorFindsUserByPartOfName() {
            string user = User("find"), other = User("find");
            var c = SignIn(User("adm", admin: true));
            c.Get("/admin/users");
            c.Post(null, "__EVENTTARGET", "ctl00$MainCPH$ButtonSearch", "TextBoxQuery", user.Substring(2, 8).ToUpper());
            Assert.Equal("/admin/users?Query=" + user.Substring(2, 8).ToUpper(), c.Url.PathAndQuery);
            Assert.Contains("href=\"/admin/users/" + user + "\"", c.Html);
            Assert.DoesNotContain("href=\"/admin/users/" + other + "\"", c.Html);
        }

        [Fact]
        public void AdministratorMailsOrganizersOnlyWithReplyTo() {
            string admin = User("adm", admin: true), org = User("org", organizer: true), plain = User("usr");
            var c = SignIn(admin);
            c.Get("/admin/users/mailing");
            Assert.Contains("Odpovědi posílat na mou adresu (" + admin + "@example.com)", Text(c));
            c.Post("ButtonSend", "RecipientsList", "org", "SubjectTextBox", "Pro pořadatele", "BodyTextBox", "Zpráva " + org, "ReplyToMeCheckBox", "on");
            var count = site.Sql("SELECT count(*) FROM users WHERE isorganizer");
            Assert.Contains("Zpráva byla odeslána " + count + " uživatelům.", Text(c));
            Assert.Contains("Zpráva " + org, site.LastMail(org + "@example.com").Body);
            Assert.Contains("Reply-To: " + admin + "@example.com", RawMail(org + "@example.com"));
            Assert.Null(site.LastMail(plain + "@example.com"));
        }

        [Fact]
        public void PaidEventsTotalledByMonthAndOrganizer() {
            string a = User("org", organizer: true), b = User("org", organizer: true);
            var venue = Venue(a);
            var year = new Random().Next(2200, 2900);
            Event(a + " 1", a, venue, year + "-03-05 10:00", 100);
            Event(a + " 2", a, venue, year + "-03-20 10:00", 150);
            Event(b + " 1", b, venue, year + "-03-07 10:00", 50);
            Event(b + " 2", b, venue, year + "-03-08 10:00", 0);
            Event(a + " 3", a, venue, year + "-04-01 10:00", 70);
            var c = SignIn(User("adm", admin: true));
            c.Get("/admin/events/paid");
            var html = Text(c);
            Assert.Matches("<th>4/" + year + "</th><th>celkem</th><th>1</th><th>70</th>\\s*</tr>\\s*<tr>\\s*<td></td>\\s*<td><a href=\"/admin/users/" + a + "\">" + a + "</a></td>\\s*<td>1</td>\\s*<td>70</td>", html);
            Assert.Matches("<th>3/" + year + "</th><th>celkem</th><th>3</th><th>300</th>", html);
            Assert.Matches(a + "</a></td>\\s*<td>2</td>\\s*<td>250</td>", html);
            Assert.Matches(b + "</a></td>\\s*<td>1</td>\\s*<td>50</td>", html);
            Assert.Contains(a + " 1</a>", html);
            Assert.DoesNotContain(b + " 2</a>", html);
        }

        [Fact]
        public void UserWithoutTheRoleIsSentToLogin() {
            var c = SignIn(User("usr"));
            c.Get("/org/events/new");
            Assert.Equal("/login?ReturnUrl=%2forg%2fevents%2fnew", c.Url.PathAndQuery);
            c = SignIn(User("org", organizer: true));
            c.Get("/admin/users");
            Assert.Equal("/login?ReturnUrl=%2fadmin%2fusers", c.Url.PathAndQuery);
            c.Get("/org/events");
            Assert.Equal("/org/events", c.Url.PathAndQuery);
        }
    }
}
