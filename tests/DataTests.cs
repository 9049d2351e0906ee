/*
 * Checks the LINQ and Entity SQL queries that the site's pages, feed handlers and role provider
 * rely on, using NemesisEventsEntities against the database. Each test saves its rows in one
 * context and queries them in a fresh one, so the results come from the store and not from objects
 * already tracked in memory. Assertions filter results down to names that start with the tag, so
 * other data in the shared database does not disturb them. xUnit builds a new instance for each
 * test, so every test gets its own tag.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data.Objects;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Web.Security;
using System.Web.UI;
using Soldato.Nemesis.Events.Data;
using Soldato.Web.UI.WebControls;
using Xunit;

namespace GeekCore.Tests {
    // The query forms of the site's pages, handlers and role provider, run through NemesisEventsEntities against
    // the local PostgreSQL. Each test makes its own rows, named with a unique tag, and deletes them after.
    public class DataTests : IDisposable {
        /// <summary>
        /// "Dt" plus the first eight hex digits of a new Guid, e.g. Dt3f9a0c12. It holds only
        /// letters and hex digits, so it has no LIKE wildcard, and tag + "%" in Dispose matches
        /// exactly the names that start with it. The uppercase D is what makes the lowercased names
        /// in the case tests differ from the stored ones.
        /// </summary>
        readonly string tag = "Dt" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Adds a user but does not save it: the name is tag + name, with a matching example.com
        /// address and "Display " + name as display name. The flags reach User.CreateUser by
        /// position, and NewEventGetsItsIdAndInvitesWatchers relies on single: false to keep a
        /// watcher out of the SendSingleMessages recipients. The caller must call SaveChanges on
        /// the same context.
        /// </summary>
        User NewUser(NemesisEventsEntities db, string name, bool approved = true, bool organizer = false, bool admin = false, bool single = true) {
            var u = User.CreateUser(tag + name, new byte[] { 1 }, new byte[] { 2 }, tag + name + "@example.com", approved, DateTime.Now, DateTime.Now, admin, organizer, false, single, false, false);
            u.DisplayName = "Display " + name;
            db.Users.AddObject(u);
            return u;
        }

        /// <summary>
        /// Adds a venue with a new area, both named from the tag so that Dispose finds them. The
        /// area is attached only through the venue's navigation and is stored by the same
        /// SaveChanges.
        /// </summary>
        Venue NewVenue(NemesisEventsEntities db) {
            var v = new Venue { Name = tag + " venue", Area = new Area { Name = tag + " area" } };
            db.Venues.AddObject(v);
            return v;
        }

        /// <summary>
        /// Links the owner through OwnerUserName, not a navigation, and uses registration and
        /// allows it. The fee is zero unless given, which keeps such events out of the paid totals
        /// in PaidEventTotalsByMonthAndOrganizer.
        /// </summary>
        Event NewEvent(NemesisEventsEntities db, string name, DateTime begin, Venue venue, User owner, int fee = 0) {
            var e = new Event { Name = tag + name, DateBegin = begin, Venue = venue, OwnerUserName = owner.UserName, Organizer = "Org", UseRegistration = true, AllowRegistration = true, AdmissionFee = fee };
            db.Events.AddObject(e);
            return e;
        }

        /// <summary>
        /// Runs after each test. Events are deleted first because they point at venues and owners,
        /// and venues are deleted before areas because venues point at areas. The one parameter,
        /// tag + "%", is reused by all four statements.
        /// </summary>
        public void Dispose() {
            using (var db = new NemesisEventsEntities()) {
                db.ExecuteStoreCommand("DELETE FROM events WHERE name LIKE {0}; DELETE FROM venues WHERE name LIKE {0}; DELETE FROM areas WHERE name LIKE {0}; DELETE FROM users WHERE username LIKE {0}", tag + "%");
            }
        }

        /// <summary>
        /// Saves an organizer and an administrator, then queries with names whose case differs from
        /// the stored ones, as the role provider receives them.
        /// </summary>
        [Fact]
        public void RoleProviderQueriesIgnoreCaseOfNames() {
            using (var db = new NemesisEventsEntities()) {
                NewUser(db, "Org", organizer: true);
                NewUser(db, "Adm", admin: true);
                db.SaveChanges();
            }
            using (var db = new NemesisEventsEntities()) {
                // FindUsersInRole lowercases the pattern; GetRolesForUser and IsUserInRole compare with Equals(..., CurrentCultureIgnoreCase)
                var pattern = tag.ToLower();
                // tag starts with "Dt" and pattern with "dt", so these matches show that the store
                // comparison behind Contains ignores case. Ordering by name keeps the arrays in a
                // stable order.
                Assert.Equal(new[] { tag + "Org" }, (from u in db.Users where u.UserName.Contains(pattern) && u.IsOrganizer orderby u.UserName select u.UserName).ToArray());
                Assert.Equal(new[] { tag + "Adm" }, (from u in db.Users where u.UserName.Contains(pattern) && u.IsAdministrator orderby u.UserName select u.UserName).ToArray());
                // DtxxxxADM lowercased differs in case from the stored DtxxxxAdm. SingleOrDefault
                // gives the one row or null, so a miss would throw on user.UserName.
                var name = (tag + "ADM").ToLower();
                var user = (from q in db.Users where q.UserName.Equals(name, StringComparison.CurrentCultureIgnoreCase) select q).SingleOrDefault();
                Assert.Equal(tag + "Adm", user.UserName);
                Assert.True((from u in db.Users where u.UserName.Equals(name, StringComparison.CurrentCultureIgnoreCase) && u.IsAdministrator select u).Any());
                Assert.False((from u in db.Users where u.UserName.Equals(name, StringComparison.CurrentCultureIgnoreCase) && u.IsOrganizer select u).Any());
                // This list spans the whole table and is not filtered by tag; Contains and
                // DoesNotContain check only this test's two names.
                var organizers = (from u in db.Users where u.IsOrganizer orderby u.UserName select u.UserName).ToArray();
                Assert.Contains(tag + "Org", organizers);
                Assert.DoesNotContain(tag + "Adm", organizers);
            }
        }

        /// <summary>
        /// Role counts are compared with live counts over the whole table, because other users may
        /// exist in the shared database. The organizer saved here makes the organizer count at
        /// least one.
        /// </summary>
        [Fact]
        public void RolesDataSourceCountsTheUsersOfEachRole() {
            // Outside a site Mono's Roles reads machine.config alone: it is handed tests/App.config's roleManager section
            // (the site's role provider, as in Web.config), read once SewenTests has put the client configuration back.
            RuntimeHelpers.RunClassConstructor(typeof(SewenTests).TypeHandle);
            // Depends on a non-public static field named config in Mono's Roles class. If that
            // field is absent, GetField returns null and SetValue throws.
            typeof(Roles).GetField("config", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, ConfigurationManager.GetSection("system.web/roleManager"));
            using (var db = new NemesisEventsEntities()) {
                NewUser(db, "Org", organizer: true);
                db.SaveChanges();
                IEnumerable rows = null;
                ((IDataSource)new RolesDataSource()).GetView(null).Select(DataSourceSelectArguments.Empty, r => rows = r);
                // The data source hands its rows to the callback, and rows is read right after
                // Select, so the check expects the callback to run during the call. The roles must
                // come back in this order: organizers, administrators, commercial.
                Assert.Equal(new[] { "organizers " + db.Users.Count(u => u.IsOrganizer), "administrators " + db.Users.Count(u => u.IsAdministrator), "commercial " + db.Users.Count(u => u.IsCommercial) },
                    rows.Cast<Role>().Select(r => r.RoleName + " " + r.UserCount));
            }
        }

        [Fact]
        public void EventListQueries() {
            // now is taken once for the setup, while the queries below read DateTime.Now when they
            // run. The offsets are whole days, so each event stays on the same side of both times.
            DateTime now = DateTime.Now;
            using (var db = new NemesisEventsEntities()) {
                var owner = NewUser(db, "Owner", organizer: true);
                var member = NewUser(db, "Member");
                var venue = NewVenue(db);
                // The member is registered for later, sooner and past but not for other. That
                // gives RegCount 1 for the member's events and 0 for other.
                NewEvent(db, " later", now.AddDays(20), venue, owner).UsersRegistered.Add(member);
                NewEvent(db, " sooner", now.AddDays(10), venue, owner).UsersRegistered.Add(member);
                NewEvent(db, " past", now.AddDays(-10), venue, owner).UsersRegistered.Add(member);
                NewEvent(db, " other", now.AddDays(5), venue, owner);
                db.SaveChanges();
            }
            using (var db = new NemesisEventsEntities()) {
                // HomePage
                var home = (from evt in db.Events
                            where evt.DateBegin >= DateTime.Now
                            orderby evt.DateBegin
                            select new { evt.EventId, evt.Name, evt.DateBegin, evt.Description, VenueName = evt.Venue.Name, AreaName = evt.Venue.Area.Name }).ToList();
                // DateBegin >= now keeps other (+5 days), sooner (+10) and later (+20), in that
                // order, and drops past (-10).
                Assert.Equal(new[] { tag + " other", tag + " sooner", tag + " later" }, home.Where(x => x.Name.StartsWith(tag)).Select(x => x.Name));
                Assert.True(home.Where(x => x.Name.StartsWith(tag)).All(x => x.VenueName == tag + " venue" && x.AreaName == tag + " area"));
                // Checks the order across every returned row, including other tests' events, by
                // comparing it with a client-side sort.
                Assert.Equal(home.OrderBy(x => x.DateBegin).Select(x => x.EventId), home.Select(x => x.EventId));

                // RssFeedHandler: entities, venue and area lazy-loaded
                var rss = (from e in db.Events where e.DateBegin > DateTime.Now orderby e.DateBegin select e).ToList().Where(x => x.Name.StartsWith(tag));
                // The query is turned into a list before the tag filter runs in memory. Each
                // Venue.Area access then lazy-loads through the context, which is still open.
                Assert.Equal(new[] { tag + " area", tag + " area", tag + " area" }, rss.Select(x => x.Venue.Area.Name));

                // My/EventList: the signed-in name in another case
                string me = (tag + "member").ToUpper();
                // me is the whole name upper-cased, so only the ignore-case comparison finds the
                // stored Member. Upcoming events come in ascending order: sooner, then later.
                var next = db.Events.Where(evt => evt.UsersRegistered.Any(x => x.UserName.Equals(me, StringComparison.CurrentCultureIgnoreCase)) && evt.DateBegin > DateTime.Now).OrderBy(evt => evt.DateBegin)
                    .Select(evt => new { evt.EventId, evt.Name, evt.DateBegin, VenueName = evt.Venue.Name, RegCount = evt.UsersRegistered.Count() }).ToList();
                Assert.Equal(new[] { tag + " sooner", tag + " later" }, next.Select(x => x.Name));
                Assert.All(next, x => Assert.Equal(1, x.RegCount));
                // This mirrors the upcoming query with <= and descending order; of this member's
                // events, only past qualifies.
                var prev = db.Events.Where(evt => evt.UsersRegistered.Any(x => x.UserName.Equals(me, StringComparison.CurrentCultureIgnoreCase)) && evt.DateBegin <= DateTime.Now).OrderByDescending(evt => evt.DateBegin)
                    .Select(evt => new { evt.EventId, evt.Name, evt.DateBegin, VenueName = evt.Venue.Name, RegCount = evt.UsersRegistered.Count() }).ToList();
                Assert.Equal(new[] { tag + " past" }, prev.Select(x => x.Name));

                // Org/EventList: OwnerUserName compared with the lowercased signed-in name
                string owner = (tag + "Owner").ToLower();
                // == compares the lowercased name with the mixed-case stored OwnerUserName. The
                // three upcoming events are found only if the store compares without regard to
                // case.
                var nextEvents = (from evt in db.Events
                          where evt.OwnerUserName == owner && evt.DateBegin > DateTime.Now
                          orderby evt.DateBegin
                          select new { evt.EventId, evt.Name, evt.DateBegin, VenueName = evt.Venue.Name, RegCount = evt.UsersRegistered.Count() }).ToList();
                // 0, 1, 1: other has no registrations, while sooner and later have one each.
                Assert.Equal(new[] { 0, 1, 1 }, nextEvents.Select(x => x.RegCount));
                Assert.Equal(new[] { tag + " other", tag + " sooner", tag + " later" }, nextEvents.Select(x => x.Name));
                // Only past lies at or before now for this owner.
                Assert.Single(from evt in db.Events where evt.OwnerUserName == owner && evt.DateBegin <= DateTime.Now orderby evt.DateBegin descending select evt.EventId);

                // WikiMarkup and IcsHandler lookups
                int id = nextEvents[0].EventId;
                // id belongs to other, the earliest upcoming event; its Venue loads lazily.
                Assert.Equal(tag + " venue", db.Events.FirstOrDefault(x => x.EventId == id).Venue.Name);
                Assert.Equal(id, db.Events.SingleOrDefault(x => x.EventId.Equals(id)).EventId);
                // Looking up an id that no row has returns null from SingleOrDefault instead of
                // throwing.
                Assert.Null(db.Events.SingleOrDefault(x => x.EventId.Equals(-1)));
            }
        }

        /// <summary>
        /// The events are dated 2091, apart from the 2090 and near-present dates used elsewhere in
        /// these tests.
        /// </summary>
        [Fact]
        public void PaidEventTotalsByMonthAndOrganizer() {
            using (var db = new NemesisEventsEntities()) {
                var a = NewUser(db, "A", organizer: true);
                var b = NewUser(db, "B", organizer: true);
                var venue = NewVenue(db);
                NewEvent(db, " 1", new DateTime(2091, 3, 1), venue, a, 100);
                NewEvent(db, " 2", new DateTime(2091, 3, 20), venue, a, 50);
                NewEvent(db, " 3", new DateTime(2091, 3, 5), venue, b, 30);
                NewEvent(db, " 4", new DateTime(2091, 4, 5), venue, b, 10);
                NewEvent(db, " free", new DateTime(2091, 4, 6), venue, b);
                db.SaveChanges();
            }
            using (var db = new NemesisEventsEntities()) {
                // Zero fees are filtered out, so the free April event counts nowhere. Each month
                // group holds per-owner groups keyed by the OwnerUser entity.
                var data = (from paidEvent in db.Events
                            where paidEvent.AdmissionFee != 0
                            group paidEvent by new { paidEvent.DateBegin.Year, paidEvent.DateBegin.Month } into month
                            orderby month.Key.Year descending, month.Key.Month descending
                            select new {
                                Year = month.Key.Year,
                                Month = month.Key.Month,
                                EventCount = month.Count(),
                                AdmissionFeeSum = month.Sum(x => x.AdmissionFee),
                                Users = from monthEvent in month
                                        group monthEvent by monthEvent.OwnerUser into owner
                                        select new { owner.Key.UserName, owner.Key.DisplayName, EventCount = owner.Count(), AdmissionFeeSum = owner.Sum(x => x.AdmissionFee) }
                            }).ToList();
                // Year * 12 + Month turns a month into one number, e.g. March 2091 is 25095 and
                // April 2091 is 25096. A descending sort of these keys must match the order
                // returned.
                Assert.Equal(data.Select(x => x.Year * 12 + x.Month).OrderByDescending(x => x), data.Select(x => x.Year * 12 + x.Month));
                var march = data.Single(x => x.Year == 2091 && x.Month == 3);
                var april = data.Single(x => x.Year == 2091 && x.Month == 4);
                // Totals are checked against their own per-owner breakdown, not fixed sums,
                // because other paid events may fall in these months. Counting this test's rows
                // alone, March has 3 events and a sum of 180, split A 2/150 and B 1/30.
                Assert.Equal(march.AdmissionFeeSum, march.Users.Sum(x => x.AdmissionFeeSum));
                Assert.Equal(march.EventCount, march.Users.Sum(x => x.EventCount));
                var ma = march.Users.Single(x => x.UserName == tag + "A");
                Assert.Equal(new object[] { 2, 150, "Display A" }, new object[] { ma.EventCount, ma.AdmissionFeeSum, ma.DisplayName });
                Assert.Equal(30, march.Users.Single(x => x.UserName == tag + "B").AdmissionFeeSum);
                // For this owner, April holds only the event with fee 10; the free event on 6
                // April was filtered out.
                var ab = april.Users.Single(x => x.UserName == tag + "B");
                Assert.Equal(new[] { 1, 10 }, new[] { ab.EventCount, ab.AdmissionFeeSum });
            }
        }

        [Fact]
        public void UserMailingRecipients() {
            using (var db = new NemesisEventsEntities()) {
                NewUser(db, "Act");
                NewUser(db, "Inact", approved: false);
                NewUser(db, "Org", organizer: true);
                db.SaveChanges();
            }
            // Builds the recipient query again for each filter value, adding Where clauses to the
            // IQueryable before projecting.
            foreach (var filter in new[] { "all", "act", "org" }) {
                using (var context = new NemesisEventsEntities()) {
                    var mailingMembers = from x in context.Users select x;
                    if (filter == "act") mailingMembers = from x in mailingMembers where x.IsApproved select x;
                    if (filter == "org") mailingMembers = from x in mailingMembers where x.IsOrganizer select x;
                    var to = (from x in mailingMembers select new { x.Email, x.DisplayName }).ToList();
                    var ours = to.Where(x => x.Email.StartsWith(tag)).Select(x => x.DisplayName).OrderBy(x => x);
                    // Act and Org are approved through the default, Inact is not, and only Org is
                    // an organizer. So "act" gives Act and Org, and "org" gives Org alone.
                    var expected = filter == "all" ? new[] { "Display Act", "Display Inact", "Display Org" } : filter == "act" ? new[] { "Display Act", "Display Org" } : new[] { "Display Org" };
                    Assert.Equal(expected, ours);
                    // The server-side Count of the same query must agree with the projected list.
                    Assert.Equal(to.Count, mailingMembers.Count());
                }
            }
        }

        [Fact]
        public void WatchedAreasAndRegistrationsAreSaved() {
            int eventId, area1, area2;
            using (var db = new NemesisEventsEntities()) {
                var u = NewUser(db, "Reg");
                var venue = NewVenue(db);
                var other = new Area { Name = tag + " other" };
                db.Areas.AddObject(other);
                u.WatchedAreas.Add(venue.Area);
                var ev = NewEvent(db, " reg", DateTime.Now.AddDays(3), venue, u);
                db.SaveChanges();
                // Keys are read after SaveChanges, once the store-generated values are filled in,
                // so later contexts can query by them.
                eventId = ev.EventId;
                area1 = venue.Area.AreaId;
                area2 = other.AreaId;
            }
            // The lowercased name is matched with the ignore-case comparison, as the pages receive
            // it.
            string name = (tag + "reg").ToLower();
            // My/Settings: replace the watched areas
            using (var ne = new NemesisEventsEntities()) {
                var user = ne.Users.Single(x => x.UserName.Equals(name, StringComparison.CurrentCultureIgnoreCase));
                Assert.Equal(new[] { area1 }, user.WatchedAreas.Select(x => x.AreaId).ToArray());
                user.SendDailyMessages = true;
                // ToArray copies the areas first, since removing from the collection while looping
                // over it would break the loop.
                foreach (var areaToRemove in user.WatchedAreas.ToArray()) user.WatchedAreas.Remove(areaToRemove);
                user.WatchedAreas.Add(ne.Areas.Single(x => x.AreaId == area2));
                ne.SaveChanges();
            }
            // EventDetail: register, then cancel
            foreach (var command in new[] { "Registration", "CancelRegistration" }) {
                using (var db = new NemesisEventsEntities()) {
                    var eventToRegister = db.Events.Single(x => x.EventId == eventId);
                    // The event starts three days ahead with registration used and allowed, and it
                    // is expected to count as active.
                    Assert.True(eventToRegister.ActiveRegistration);
                    var regUser = db.Users.Single(x => x.UserName.Equals(name, StringComparison.CurrentCultureIgnoreCase));
                    // The Contains checks stop a second registration from adding a duplicate link.
                    // They also make cancelling do nothing when the user is not registered.
                    if (command == "Registration" && !eventToRegister.UsersRegistered.Contains(regUser)) eventToRegister.UsersRegistered.Add(regUser);
                    else if (command == "CancelRegistration" && eventToRegister.UsersRegistered.Contains(regUser)) eventToRegister.UsersRegistered.Remove(regUser);
                    db.SaveChanges();
                }
                using (var db = new NemesisEventsEntities()) {
                    // Plain == with the lowercased name, again relying on the store comparing
                    // without regard to case.
                    var user = db.Users.Single(x => x.UserName == name);
                    // The watched area and daily flag saved in the settings step must survive both
                    // registration round trips.
                    Assert.Equal(new[] { area2 }, user.WatchedAreas.Select(x => x.AreaId).ToArray());
                    Assert.True(user.SendDailyMessages);
                    Assert.Equal(command == "Registration" ? 1 : 0, user.EventsRegistered.Count(x => x.EventId == eventId));
                }
            }
        }

        [Fact]
        public void NewEventGetsItsIdAndInvitesWatchers() {
            int venueId;
            using (var db = new NemesisEventsEntities()) {
                var venue = NewVenue(db);
                NewUser(db, "Owner", organizer: true);
                // Of the three watchers, only Watcher is both approved and single-message.
                // Elsewhere watches no area at all.
                venue.Area.WatchingUsers.Add(NewUser(db, "Watcher"));
                venue.Area.WatchingUsers.Add(NewUser(db, "Quiet", single: false));
                venue.Area.WatchingUsers.Add(NewUser(db, "Unapproved", approved: false));
                NewUser(db, "Elsewhere");
                db.SaveChanges();
                venueId = venue.VenueId;
            }
            using (var dc = new NemesisEventsEntities()) {
                // Sets only VenueId, not the Venue navigation, as a posted form would, and gives
                // the owner name in lowercase.
                var item = new Event { AllowRegistration = true, DateBegin = new DateTime(2090, 1, 2, 18, 30, 0), Description = "Popis", Name = tag + " new", OwnerUserName = (tag + "Owner").ToLower(), Organizer = "Org", UseRegistration = true, VenueId = venueId, AdmissionFee = 0 };
                dc.Events.AddObject(item);
                dc.SaveChanges();
                // EventId is generated by the store and filled in by SaveChanges.
                Assert.True(item.EventId > 0);
                // After the save, Venue and then Area load lazily from VenueId; the filter leaves
                // only Watcher.
                var recipients = item.Venue.Area.WatchingUsers.Where(u => u.IsApproved && u.SendSingleMessages).Select(u => u.UserName);
                Assert.Equal(new[] { tag + "Watcher" }, recipients);
                // The lowercased OwnerUserName must still reach the owner through OwnerUser.
                Assert.Equal("Display Owner", dc.Events.Where(x => x.EventId == item.EventId).Select(x => x.OwnerUser.DisplayName).Single());
            }
        }

        [Fact]
        public void EntitySqlQueryWithInclude() {
            using (var db = new NemesisEventsEntities()) {
                var owner = NewUser(db, "Esql");
                var venue = NewVenue(db);
                NewEvent(db, " b", new DateTime(2090, 5, 2), venue, owner);
                NewEvent(db, " a", new DateTime(2090, 5, 1), venue, owner);
                db.SaveChanges();
            }
            using (var db = new NemesisEventsEntities()) {
                // With lazy loading off, Venue is filled only because of Include; without it,
                // x.Venue would be null and the venue check below would throw.
                db.ContextOptions.LazyLoadingEnabled = false;
                // The Entity SQL names the set through its container, "it" stands for the current
                // row, and @owner carries the lowercased name.
                var list = db.CreateQuery<Event>("[NemesisEventsEntities].[Events]").Include("Venue")
                    .Where("it.OwnerUserName = @owner", new ObjectParameter("owner", (tag + "ESQL").ToLower()))
                    .OrderBy("it.DateBegin").ToList();
                // " a" (1 May) was added after " b" (2 May), so this order comes from OrderBy, not
                // from insertion.
                Assert.Equal(new[] { tag + " a", tag + " b" }, list.Select(x => x.Name));
                Assert.All(list, x => Assert.Equal(tag + " venue", x.Venue.Name));
            }
        }

        [Fact]
        public void EventToIcs() {
            using (var db = new NemesisEventsEntities()) {
                var ev = NewEvent(db, " Akce; a, b", new DateTime(2090, 6, 1, 18, 0, 0), NewVenue(db), NewUser(db, "Ics"));
                ev.Description = "Řádek 1\nŘádek 2 " + new string('x', 100);
                db.SaveChanges();
                // true wraps the event in a calendar, while false gives the bare VEVENT below; {0}
                // in the format string receives the event id.
                var ics = ev.ToICS(true, "http://127.0.0.1:8080/events/{0}");
                Assert.StartsWith("BEGIN:VCALENDAR\r\nVERSION:2.0\r\n", ics);
                Assert.EndsWith("END:VEVENT\r\nEND:VCALENDAR\r\n", ics);
                // iCalendar limits each line to 75 octets, so lines are measured in UTF-8 bytes,
                // where each Ř or á counts as two.
                Assert.All(ics.Split(new[] { "\r\n" }, StringSplitOptions.None), l => Assert.True(System.Text.Encoding.UTF8.GetByteCount(l) <= 75, l));
                // Removing every CRLF that is followed by a space undoes the line folding, so
                // whole properties can be searched for.
                var unfolded = ics.Replace("\r\n ", "");
                // Semicolons and commas in text are escaped with a backslash, and the
                // description's newline is written as \n.
                Assert.Contains("\r\nSUMMARY:" + tag + " Akce\\; a\\, b\r\n", unfolded);
                Assert.Contains("\r\nLOCATION:" + tag + " venue\r\n", unfolded);
                Assert.Contains("\r\nDESCRIPTION:Řádek 1\\nŘádek 2 " + new string('x', 100) + "\r\n", unfolded);
                // DTSTART is written in UTC, so the expected value converts the local time the
                // same way.
                Assert.Contains("\r\nDTSTART:" + new DateTime(2090, 6, 1, 18, 0, 0).ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'") + "\r\n", unfolded);
                Assert.Contains("\r\nURL:http://127.0.0.1:8080/events/" + ev.EventId + "\r\n", unfolded);
                // The host part of the UID comes from the host of the URL that was passed in.
                Assert.Contains("\r\nUID:event-" + ev.EventId + "@127.0.0.1\r\n", unfolded);
                var bare = ev.ToICS(false, "http://127.0.0.1:8080/events/{0}");
                Assert.StartsWith("BEGIN:VEVENT\r\n", bare);
                Assert.DoesNotContain("VCALENDAR", bare);
            }
        }
    }
}
