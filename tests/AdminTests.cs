/*
 * Drives the organizer and administrator pages of the running site over HTTP as signed-in users,
 * checking the rendered HTML, the rows read back with SQL and the last mail each address received.
 * Each test makes its own users, venues and events, so the assertions look only at its own rows;
 * where a figure spans all rows, as the organizer count does, the expected value is read from the
 * database as well. A form is posted as the name of the pressed button followed by pairs of field
 * name and value.
 */
using System;
using Soldato.Nemesis.Events.WebCore.Security;
using Xunit;

namespace GeekCore.Tests {
    /// <summary>The organizer and administrator jobs, tried through the site started by ./start.sh by users whose flags are set in the database.</summary>
    [Collection("Site")]
    public class AdminTests {
        readonly SiteFixture site;
        public AdminTests(SiteFixture site) { this.site = site; }

        [Fact]
        public void OrganizerCreatesPaidEventAndWatchersAreInvited() {
            var org = site.NewUser("org", organizer: true, commercial: true);
            var venue = site.NewVenue(org);
            // Three watchers of the venue's area, and only the first is expected to be invited;
            // the other two, made with single: false and approved: false, must get no mail.
            var watchers = new[] { site.NewUser("w"), site.NewUser("w", single: false), site.NewUser("w", approved: false) };
            foreach (var w in watchers) site.Sql("INSERT INTO areawatches SELECT areaid, @p1 FROM venues WHERE venueid = @p0", venue, w);
            var c = site.SignIn(org);
            c.Get("/org/events/new");
            c.Post("ButtonSubmit", "NameTextBox", org + " akce", "VenueList", venue.ToString(), "DateBeginTextBox", "24. 12. 2030 18:00",
                "OrganizerTextBox", "Firma", "AdmissionFeeTextBox", "250", "DescriptionTextBox", "Popis akce");
            // The page reports one invitation sent, matching the one mail checked below.
            Assert.Contains("Pozvánky byly rozeslány 1 uživatelům.", c.Text);
            var id = site.Sql("SELECT eventid FROM events WHERE ownerusername = @p0 AND admissionfee = 250 AND datebegin = '2030-12-24 18:00'", org);
            Assert.Contains("/events/" + id + "</a>", c.Html);
            var invitation = site.LastMail(watchers[0] + "@example.com");
            Assert.Contains(org + " akce", invitation.Body);
            Assert.Contains("/events/" + id, invitation.Body);
            Assert.Null(site.LastMail(watchers[1] + "@example.com"));
            Assert.Null(site.LastMail(watchers[2] + "@example.com"));
            c.Get("/org/events");
            // The organizer's list links the new event, shows the owner and a 0 in the last cell.
            Assert.Matches("href=\"/org/events/" + id + "\">" + org + " akce</a></td>\\s*<td>" + org + "</td>\\s*<td>0</td>", c.Text);
        }

        [Fact]
        public void EventFormShowsItsValidatorAndNonCommercialEventIsFree() {
            var org = site.NewUser("org", organizer: true);
            var venue = site.NewVenue(org);
            var c = site.SignIn(org);
            c.Get("/org/events/new");
            // A non-commercial organizer gets no admission fee field, and the saved event has fee
            // 0.
            Assert.DoesNotContain("AdmissionFeeTextBox", c.Html);
            c.Post("ButtonSubmit", "VenueList", venue.ToString(), "DateBeginTextBox", "1. 2. 2031 10:00", "OrganizerTextBox", "Já");
            // With no name given, the name validator's span is shown (no display:none) while the
            // organizer validator stays hidden, because OrganizerTextBox was filled.
            Assert.Matches("<span(?![^>]*display:none)[^>]*>Zadejte název akce.</span>", c.Text);
            Assert.Matches("<span[^>]*display:none[^>]*>Zadejte pořadatele.</span>", c.Text);
            // count(*) comes back as a long, so the expected value is 0L; Assert.Equal compares
            // the boxed values, and an int 0 would not equal a long 0.
            Assert.Equal(0L, site.Sql("SELECT count(*) FROM events WHERE ownerusername = @p0", org));
            // Only the name is sent this time, yet an event is expected afterwards, so the rest of
            // the form as posted before has to reach the server with it.
            c.Post("ButtonSubmit", "NameTextBox", org);
            Assert.Equal(0, site.Sql("SELECT admissionfee FROM events WHERE ownerusername = @p0", org));
        }

        [Fact]
        public void OrganizerMailsRegisteredUsers() {
            var org = site.NewUser("org", organizer: true);
            var id = site.NewEvent(org, "2030-06-01 18:00", org, site.NewVenue(org));
            string registered = site.NewUser("reg"), other = site.NewUser("oth");
            site.Sql("INSERT INTO eventregistrations VALUES (@p0, @p1)", id, registered);
            var c = site.SignIn(org);
            c.Get("/org/events/" + id);
            Assert.Contains("registrováno: 1", c.Text);
            c.Post("ButtonSendMailing", "SubjectTextBox", "Změna místa", "BodyTextBox", "Sejdeme se jinde.");
            Assert.Equal("/org/events", c.Url.AbsolutePath);
            var mail = site.LastMail(registered + "@example.com");
            Assert.Contains("Zpráva od pořadatele akce " + org, mail.Body);
            Assert.Contains("Sejdeme se jinde.", mail.Body);
            // The reply address is checked in the raw message because the sender adds it as a
            // plain Reply-To header.
            Assert.Contains("Reply-To: " + org + "@example.com", mail.Raw);
            Assert.Null(site.LastMail(other + "@example.com"));
            // Another organizer's event is not mailed from its page
            var stranger = site.SignIn(site.NewUser("org", organizer: true));
            stranger.Get("/org/events/" + id);
            stranger.Post("ButtonSendMailing", "SubjectTextBox", "Cizí", "BodyTextBox", "Cizí zpráva.");
            Assert.DoesNotContain("Cizí zpráva.", site.LastMail(registered + "@example.com").Body);
        }

        [Fact]
        public void AdministratorCreatesAndEditsAreaAndVenue() {
            var c = site.SignIn(site.NewUser("adm", admin: true));
            var area = site.Unique("Oblast");
            c.Get("/admin/areas/new");
            c.Post("ButtonInsert", "NameTextBox", area);
            // The new area's id is read from the database by its unique name and is used for its
            // edit page and as the value of the venue form's area list.
            var areaId = site.Sql("SELECT areaid FROM areas WHERE name = @p0", area);
            c.Get("/admin/areas/" + areaId);
            c.Post("ButtonUpdate", "NameTextBox", area + " jih");
            c.Get("/admin/areas");
            Assert.Contains("href=\"/admin/areas/" + areaId + "\">" + area + " jih</a>", c.Text);

            c.Get("/admin/venues/new");
            c.Post("ButtonInsert", "NameTextBox", area + " sál", "AreaList", areaId.ToString());
            var venueId = site.Sql("SELECT venueid FROM venues WHERE name = @p0 AND areaid = @p1", area + " sál", areaId);
            c.Get("/admin/venues/" + venueId);
            // The venue edit page has the venue's area selected in the list.
            Assert.Contains("selected=\"selected\" value=\"" + areaId + "\"", c.Html);
            c.Post("ButtonUpdate", "NameTextBox", area + " klub");
            c.Get("/admin/venues");
            // The venue list shows the area in parentheses under its renamed name.
            Assert.Matches("href=\"/admin/venues/" + venueId + "\">" + area + " klub</a>\\s*\\(" + area + " jih\\)", c.Text);
        }

        [Fact]
        public void AdministratorEditsEvent() {
            var org = site.NewUser("org", organizer: true);
            var id = site.NewEvent(org, "2030-03-01 10:00", org, site.NewVenue(org));
            var otherVenue = site.NewVenue(org + "b");
            var c = site.SignIn(site.NewUser("adm", admin: true));
            c.Get("/admin/events");
            Assert.Contains("href=\"/admin/events/" + id + "\">" + org + "</a>", c.Text);
            c.Get("/admin/events/" + id);
            c.Post("ButtonUpdate", "NameTextBox", org + " nová", "VenueList", otherVenue.ToString(), "DateBeginTextBox", "2. 3. 2030 11:30",
                "OrganizerTextBox", "Spolek", "AdmissionFeeTextBox", "120", "DescriptionTextBox", "Popis");
            // concat_ws joins the columns with '|'. The date "2. 3. 2030 11:30" is day then month,
            // so it is stored as 2030-03-02 11:30.
            Assert.Equal(org + " nová|2030-03-02 11:30|Spolek|Popis|120|" + otherVenue,
                site.Sql("SELECT concat_ws('|', name, to_char(datebegin, 'YYYY-MM-DD HH24:MI'), organizer, description, admissionfee, venueid) FROM events WHERE eventid = @p0", id));
            // Clearing the name makes the update fail validation and shows the name validator.
            c.Post("ButtonUpdate", "NameTextBox", "");
            Assert.Matches("<span(?![^>]*display:none)[^>]*>Zadejte název akce.</span>", c.Text);
        }

        [Fact]
        public void EventFormSavedUnchangedKeepsItsDescription() {
            var id = site.NewEvent(site.Unique("Beze změny "), "2030-04-01 10:00");
            var c = site.SignIn(site.NewUser("adm", admin: true));
            c.Get("/admin/events/" + id);
            // Saving the form with nothing changed must leave the description exactly as stored,
            // formatting marks included.
            c.Post("ButtonUpdate");
            Assert.Equal("Popis **akce**", site.Sql("SELECT description FROM events WHERE eventid = @p0", id));
        }

        [Fact]
        public void AdministratorChangesUserFlags() {
            var user = site.NewUser("usr");
            // The role provider is asked directly, without going through the site, both before the
            // change and after it.
            var roles = new NemesisEventsRoleProvider();
            Assert.Empty(roles.GetRolesForUser(user));
            var c = site.SignIn(site.NewUser("adm", admin: true));
            // The user name is put in upper case in the address, and the edit page is still
            // expected to find the user; the SQL below casts to citext for the same
            // case-insensitive match.
            c.Get("/admin/users/" + user.ToUpper());
            Assert.DoesNotContain("IsOrganizerCheckBox\" checked", c.Html);
            c.Post("ButtonUpdate", "IsOrganizerCheckBox", "on", "IsCommercialCheckBox", "on", "DisplayNameTextBox", "Pavel Nový");
            // The roles are expected in this order: organizers, then commercial.
            Assert.Equal(new[] { "organizers", "commercial" }, roles.GetRolesForUser(user));
            Assert.True(roles.IsUserInRole(user, "organizers"));
            Assert.Equal("Pavel Nový", site.Sql("SELECT displayname FROM users WHERE username = @p0::citext", user));
            var u = site.SignIn(user);
            u.Get("/org/events/new");
            // Once flagged as commercial, the user sees the admission fee field.
            Assert.Contains("AdmissionFeeTextBox", u.Html);
        }

        [Fact]
        public void AdministratorFindsUserByPartOfName() {
            string user = site.NewUser("find"), other = site.NewUser("find");
            var c = site.SignIn(site.NewUser("adm", admin: true));
            c.Get("/admin/users");
            // The search is a postback with no button field, named by __EVENTTARGET; the query is
            // eight characters of the name from index 2, upper-cased. The site answers by moving
            // to ?Query= with that text, and only the matching user is listed.
            c.Post(null, "__EVENTTARGET", "ctl00$MainCPH$ButtonSearch", "TextBoxQuery", user.Substring(2, 8).ToUpper());
            Assert.Equal("/admin/users?Query=" + user.Substring(2, 8).ToUpper(), c.Url.PathAndQuery);
            Assert.Contains("href=\"/admin/users/" + user + "\"", c.Html);
            Assert.DoesNotContain("href=\"/admin/users/" + other + "\"", c.Html);
        }

        [Fact]
        public void AdministratorMailsOrganizersOnlyWithReplyTo() {
            string admin = site.NewUser("adm", admin: true), org = site.NewUser("org", organizer: true), plain = site.NewUser("usr");
            var c = site.SignIn(admin);
            c.Get("/admin/users/mailing");
            Assert.Contains("Odpovědi posílat na mou adresu (" + admin + "@example.com)", c.Text);
            c.Post("ButtonSend", "RecipientsList", "org", "SubjectTextBox", "Pro pořadatele", "BodyTextBox", "Zpráva " + org, "ReplyToMeCheckBox", "on");
            // Every organizer in the database is counted, including those made by other tests,
            // because the page reports the number of all recipients.
            var count = site.Sql("SELECT count(*) FROM users WHERE isorganizer");
            Assert.Contains("Zpráva byla odeslána " + count + " uživatelům.", c.Text);
            Assert.Contains("Zpráva " + org, site.LastMail(org + "@example.com").Body);
            Assert.Contains("Reply-To: " + admin + "@example.com", site.LastMail(org + "@example.com").Raw);
            Assert.Null(site.LastMail(plain + "@example.com"));
        }

        [Fact]
        public void PaidEventsTotalledByMonthAndOrganizer() {
            string a = site.NewUser("org", organizer: true, displayName: "{0}"), b = site.NewUser("org", organizer: true, displayName: "{0}");
            var venue = site.NewVenue(a);
            // A random year far ahead keeps these monthly totals free of other tests' events.
            var year = new Random().Next(2200, 2900);
            // March holds a: 100 + 150 = 250 in 2 events, and b: 50 in 1 event; b's event with fee
            // 0 is left out. The month total is 3 events and 300. April holds a alone: 1 event and
            // 70.
            site.NewEvent(a + " 1", year + "-03-05 10:00", a, venue, 100);
            site.NewEvent(a + " 2", year + "-03-20 10:00", a, venue, 150);
            site.NewEvent(b + " 1", year + "-03-07 10:00", b, venue, 50);
            site.NewEvent(b + " 2", year + "-03-08 10:00", b, venue, 0);
            site.NewEvent(a + " 3", year + "-04-01 10:00", a, venue, 70);
            var c = site.SignIn(site.NewUser("adm", admin: true));
            c.Get("/admin/events/paid");
            var html = c.Text;
            // The April header row, with its total of 1 event and 70, is followed directly by a's
            // row for that month.
            Assert.Matches("<th>4/" + year + "</th><th>celkem</th><th>1</th><th>70</th>\\s*</tr>\\s*<tr>\\s*<td></td>\\s*<td><a href=\"/admin/users/" + a + "\">" + a + "</a></td>\\s*<td>1</td>\\s*<td>70</td>", html);
            Assert.Matches("<th>3/" + year + "</th><th>celkem</th><th>3</th><th>300</th>", html);
            Assert.Matches(a + "</a></td>\\s*<td>2</td>\\s*<td>250</td>", html);
            Assert.Matches(b + "</a></td>\\s*<td>1</td>\\s*<td>50</td>", html);
            Assert.Contains(a + " 1</a>", html);
            // The free event is not listed.
            Assert.DoesNotContain(b + " 2</a>", html);
        }

        [Fact]
        public void UserWithoutTheRoleIsSentToLogin() {
            var c = site.SignIn(site.NewUser("usr"));
            c.Get("/org/events/new");
            // A user without the organizer role is sent to the login page, with the requested path
            // in ReturnUrl encoded as %2f.
            Assert.Equal("/login?ReturnUrl=%2forg%2fevents%2fnew", c.Url.PathAndQuery);
            c = site.SignIn(site.NewUser("org", organizer: true));
            c.Get("/admin/users");
            Assert.Equal("/login?ReturnUrl=%2fadmin%2fusers", c.Url.PathAndQuery);
            c.Get("/org/events");
            // An organizer is kept out of /admin but stays on /org/events.
            Assert.Equal("/org/events", c.Url.PathAndQuery);
        }
    }
}
