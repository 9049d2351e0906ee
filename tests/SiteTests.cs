/*
 * Drives the site's account pages as a visitor would, through SiteClient: the home page,
 * registration confirmed by an emailed link, logout and login, password reset, and the membership
 * provider called directly. The "Site" collection shares one SiteFixture, which starts the site if
 * needed and offers SQL, mail pickup and unique names. Each test makes its own uniquely named
 * user, so tests neither depend on each other nor clean up. Every Post fills the form found on the
 * page the client last fetched, so the order of Get and Post calls matters.
 */
using System;
using System.Web.Security;
using Xunit;

namespace GeekCore.Tests {
    /// <summary>The site's account jobs, tried as a visitor would, against the site started by ./start.sh.</summary>
    [Collection("Site")]
    public class SiteTests {
        readonly SiteFixture site;
        public SiteTests(SiteFixture site) { this.site = site; }

        /// <summary>Registers name (display name Pepa) with password heslo1; the client ends signed in.</summary>
        SiteClient Register(string name, string email) {
            // The registration has three steps: step 1 mails a link, the link verifies the
            // address, and step 3 creates the account. The mixed-case name is stored and shown in
            // lowercase.
            var c = site.Client();
            c.Get("/reg");
            c.Post("ButtonSubmitStep1", "EmailTextBox", email);
            Assert.Contains("jsme poslali e-mail", c.Html);
            // LastMail takes the newest mail to the address from the pickup folder; if none has
            // arrived it returns null and Link throws.
            c.Get(site.LastMail(email).Link);
            Assert.Contains("je ověřena", c.Html);
            c.Post("ButtonSubmitStep3", "DisplayNameTextBox", "Pepa", "UserNameTextBox", name, "PasswordTextBox", "heslo1", "PasswordAgainTextBox", "heslo1");
            return c;
        }

        [Fact]
        public void HomePageListsUpcomingEventsInTheMasterPage() {
            // The unique prefix tells these two events apart from events left by earlier runs.
            // Only the one two days ahead may be listed.
            var owner = site.Unique("owner");
            site.NewEvent(owner + " budoucí", DateTime.Now.AddDays(2));
            site.NewEvent(owner + " minulá", DateTime.Now.AddDays(-2));
            var html = site.VisitorText("/");
            Assert.Contains(owner + " budoucí", html);
            Assert.DoesNotContain(owner + " minulá", html);
            // Removing \r makes the check independent of line endings. The rendered title starts
            // with a newline and a tab.
            Assert.Contains("<title>\n\tGeekCore - kalendář", html.Replace("\r", ""));
            Assert.Matches(@"Web: \d+\.\d+\.\d+\.\d+ \(", html);
            Assert.Matches(@"href=""Styles/site\.css\?\d+\.\d+\.\d+\.\d+""", html);
            Assert.Matches(@"<ul class=""menu"">\s*<li>\s*<a href=""/events"">", html);
            Assert.DoesNotContain("href=\"/my\"", html);
        }

        [Fact]
        public void RegistrationCreatesTheAccountAndSignsIn() {
            var name = site.Unique("Reg");
            var c = Register(name, name + "@example.com");
            Assert.Contains("Přihlášen: " + name.ToLower(), c.Html);
            Assert.Contains("href=\"/my\"", c.Html);
            // username is compared as text, so the stored value must be exactly the lowercase
            // name.
            Assert.Equal("Pepa", site.Sql("SELECT displayname FROM users WHERE username::text = @p0", name.ToLower()));
        }

        [Fact]
        public void RegistrationShowsItsErrors() {
            var name = site.Unique("dup");
            Register(name, name + "@example.com");
            var c = site.Client();
            c.Get("/reg");
            // Email lookup ignores case, so the existing address typed in capitals is refused at
            // step 1.
            c.Post("ButtonSubmitStep1", "EmailTextBox", name.ToUpper() + "@EXAMPLE.COM");
            Assert.Contains("už patří uživateli " + name, c.Html);
            var email = site.Unique("other") + "@example.com";
            c.Get("/reg");
            c.Post("ButtonSubmitStep1", "EmailTextBox", email);
            // Appending "x" spoils the code. The original link from the same mail then still
            // works, because no new mail was sent in between.
            c.Get(site.LastMail(email).Link + "x");
            Assert.Contains("Ověřovací kód pro adresu " + email + " není platný", c.Html);
            c.Get(site.LastMail(email).Link);
            c.Post("ButtonSubmitStep3", "DisplayNameTextBox", "X", "UserNameTextBox", name, "PasswordTextBox", "heslo1", "PasswordAgainTextBox", "heslo1");
            Assert.Contains("Uživatelské jméno " + name + " už používá", c.Html);
            c.Get("/reg");
            // Posting with no fields sends an empty email. The required-field validator must be
            // rendered without display:none, i.e. shown.
            c.Post("ButtonSubmitStep1");
            Assert.Contains("EmailRequiredValidator", c.Html);
            Assert.DoesNotMatch("EmailRequiredValidator[^>]*display:none", c.Html);
        }

        [Fact]
        public void LogoutAndLogin() {
            var name = site.Unique("log");
            var c = Register(name, name + "@example.com");
            c.Get("/logout");
            Assert.Contains("Přihlásit se", c.Html);
            c.Get("/my");
            // HttpClient follows the redirect, and Send records the final URI, so Url is the login
            // page carrying the return path.
            Assert.Equal("/login?ReturnUrl=%2fmy", c.Url.PathAndQuery);
            c.Get("/login");
            c.Post("LoginButton", "UserName", name.ToUpper(), "Password", "spatne");
            Assert.Contains("Přihlášení se nezdařilo", c.Html);
            // The failed login page still holds the form, so it can be posted again. A successful
            // sign-in shows the name as it was typed, here in capitals.
            c.Post("LoginButton", "UserName", name.ToUpper(), "Password", "heslo1");
            Assert.Contains("Přihlášen: " + name.ToUpper(), c.Html);
            Assert.Contains("href=\"/my\"", c.Html);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PasswordResetByNameOrEmail(bool byEmail) {
            var name = site.Unique("pw");
            Register(name, name + "@example.com");
            var c = site.Client();
            c.Get("/reset");
            // The address in capitals shows the reset lookup ignores case in email as well as
            // accepting the name.
            c.Post("ButtonSubmitStep1", "UserTextBox", byEmail ? name.ToUpper() + "@example.com" : name);
            var link = site.LastMail(name + "@example.com").Link;
            c.Get(link);
            Assert.Contains("Zadejte nové heslo pro uživatele " + name, c.Html);
            c.Post("ButtonSubmitStep3", "PasswordTextBox", "noveheslo", "PasswordAgainTextBox", "noveheslo");
            Assert.Contains("Přihlášen: " + name, c.Html);
            // The same link is refused after one use, and the provider confirms the new password.
            c.Get(link);
            Assert.Contains("není platný nebo už byl použit", c.Html);
            Assert.True(SiteFixture.Provider().ValidateUser(name, "noveheslo"));
        }

        [Fact]
        public void PasswordResetOfUnknownUser() {
            var c = site.Client();
            c.Get("/reset");
            c.Post("ButtonSubmitStep1", "UserTextBox", "nikdo@example.com");
            Assert.Contains("Uživatel nikdo@example.com nebyl nalezen.", c.Html);
            // The reset URL carries the user name and code, so an unknown name is reported
            // straight from the link.
            c.Get("/reset/nikdo/kod");
            Assert.Contains("Uživatel nikdo nebyl nalezen.", c.Html);
        }

        [Fact]
        public void MembershipProviderRules() {
            var name = site.Unique("Prov");
            var membership = SiteFixture.Provider();
            MembershipCreateStatus status;
            Func<string, string, string, MembershipCreateStatus> create = (n, p, e) => { membership.CreateUser(n, p, e, null, null, true, null, out status); return status; };
            Assert.Equal(MembershipCreateStatus.Success, create(name, "heslo1", name + "@example.com"));
            Assert.Equal(MembershipCreateStatus.Success, create(name + "b", "heslo1", name + "b@example.com"));
            // Name and email duplicates are found regardless of case. "krat" has 4 characters,
            // below the provider's minimum of 6.
            Assert.Equal(MembershipCreateStatus.DuplicateUserName, create(name.ToUpper(), "heslo1", name + "c@example.com"));
            Assert.Equal(MembershipCreateStatus.DuplicateEmail, create(name + "c", "heslo1", name.ToUpper() + "@EXAMPLE.COM"));
            Assert.Equal(MembershipCreateStatus.InvalidPassword, create(name + "d", "krat", name + "d@example.com"));
            Func<string, object> column = col => site.Sql("SELECT " + col + " FROM users WHERE username = @p0::citext", name);
            Assert.Equal(name.ToLower(), column("username::text"));
            // Two users with the same password get different stored hashes.
            Assert.NotEqual(column("encode(passwordhash, 'hex')"), site.Sql("SELECT encode(passwordhash, 'hex') FROM users WHERE username = @p0::citext", name + "b"));

            // A successful validation stamps the last login; a user fetched as online, the last activity.
            Assert.False(membership.ValidateUser(name, "spatne"));
            // A failed validation leaves datelastlogin unset; only a successful one stamps it.
            Assert.Equal(DBNull.Value, column("datelastlogin"));
            Assert.True(membership.ValidateUser(name.ToUpper(), "heslo1"));
            Assert.NotEqual(DBNull.Value, column("datelastlogin"));
            // GetUser with false leaves datelastactivity unset, while true sets it and returns the
            // lowercase name.
            membership.GetUser(name, false);
            Assert.Equal(DBNull.Value, column("datelastactivity"));
            Assert.Equal(name.ToLower(), membership.GetUser(name.ToUpper(), true).UserName);
            Assert.NotEqual(DBNull.Value, column("datelastactivity"));

            // ResetPassword returns a new password and voids the old one. ChangePassword succeeds
            // only with the current password, and an unapproved user fails validation.
            var password = membership.ResetPassword(name, null);
            Assert.False(membership.ValidateUser(name, "heslo1"));
            Assert.True(membership.ValidateUser(name, password));
            Assert.False(membership.ChangePassword(name, "heslo1", "jineheslo"));
            Assert.True(membership.ChangePassword(name, password, "jineheslo"));
            site.Sql("UPDATE users SET isapproved = false WHERE username = @p0::citext", name);
            Assert.False(membership.ValidateUser(name, "jineheslo"));
            Assert.Null(membership.GetUserNameByEmail("nikdo@example.com"));
        }
    }
}
