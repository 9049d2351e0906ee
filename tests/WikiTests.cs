/*
 * Drives the wiki through a client that signs in, follows redirects and posts form fields, all
 * against the shared site in the "Site" collection. Some tests seed page versions straight into
 * the pages table rather than through the editor. Titles are built from new user names or
 * site.Unique, so each test reads back only its own pages.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Soldato.Sewen;
using Xunit;

namespace GeekCore.Tests {
    /// <summary>The wiki pages, tried as a visitor and an administrator would, against the site started by ./start.sh.</summary>
    [Collection("Site")]
    public class WikiTests {
        readonly SiteFixture site;
        public WikiTests(SiteFixture site) { this.site = site; }

        /// <summary>Stores a page version as the page store would, dated a moment ago.</summary>
        void StorePage(string title, string body) {
            // Fills the seven columns in order: slug, date, NULL, IP, title, body and NULL.
            site.Sql("INSERT INTO pages VALUES (@p0, @p1, NULL, '127.0.0.1', @p2, @p3, NULL)", SewenPage.GetSlug(title), DateTime.Now.AddSeconds(-1), title, body);
        }

        [Fact]
        public void AdministratorCreatesEditsAndOpensAnOldVersion() {
            // Only an administrator can reach /admin/wiki; a visitor is sent to /login.
            var name = site.NewUser("wiki", admin: true);
            var c = site.SignIn(name);

            var title = "Stránka " + name;
            var slug = SewenPage.GetSlug(title);
            c.Get("/admin/wiki/new");
            // Post takes the button name followed by field and value pairs. After saving, the
            // client lands on /wiki/ plus the page's slug.
            c.Post("SaveButton", "TitleTextBox", title, "BodyTextBox", "obsah-1", "CommentTextBox", "založení");
            Assert.Equal("/wiki/" + slug, c.Url.AbsolutePath);
            Assert.Contains("obsah-1", c.Html);
            Assert.Contains("href=\"/admin/wiki/edit/" + slug + "\"", c.Html);
            // Makes versions 2 and 3; each edit page must first show the body saved just before
            // it.
            foreach (var i in new[] { 2, 3 }) {
                c.Get("/admin/wiki/edit/" + slug);
                Assert.Contains("obsah-" + (i - 1), c.Html);
                c.Post("SaveButton", "BodyTextBox", "obsah-" + i, "CommentTextBox", "úprava " + i);
                Assert.Contains("obsah-" + i, c.Html);
            }

            c.Get("/admin/wiki/history/" + slug);
            Assert.Contains("Historie stránky <a href=\"/wiki/" + slug + "\">", c.Html);
            // Version links end in the slug followed by 17 digits; three saves give three links.
            var versions = Regex.Matches(c.Html, "<a href=\"([^\"]*" + slug + "/\\d{17})\">").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(3, versions.Count);
            // Skip(2) drops the text before the first row and that first row. The remaining rows
            // run newest first, so rows[0] holds "úprava 3" and rows[2] the creation.
            var rows = Regex.Split(c.Html, "<tr>").Skip(2).ToList();
            Assert.Contains("&#250;prava 3", rows[0]);
            Assert.Contains("založen&#237;", rows[2]);
            Assert.Contains("<td>" + name + "</td><td>127.0.0.1</td>", rows[2]);
            // versions[2] is the oldest link. It is resolved against the current URL and must show
            // only the first body.
            c.Get(new Uri(c.Url, versions[2]).AbsoluteUri);
            Assert.Contains("obsah-1", c.Html);
            Assert.DoesNotContain("obsah-3", c.Html);
        }

        [Fact]
        public void PageSavedWithAngleBracketsShowsThemEncoded() {
            // The body "List<T>" must come back as text, not as a tag.
            var c = site.SignIn(site.NewUser("wiki", admin: true));
            var title = site.Unique("Generika ");
            c.Get("/admin/wiki/new");
            c.Post("SaveButton", "TitleTextBox", title, "BodyTextBox", "List<T>");
            Assert.Equal("/wiki/" + SewenPage.GetSlug(title), c.Url.AbsolutePath);
            Assert.Contains("List&lt;T&gt;", c.Html);
        }

        [Fact]
        public void VisitorSeesThePageWithItsLinksResolved() {
            var user = site.NewUser("wl", displayName: "Jméno Wiki");
            var evt = site.NewEvent("Wiki sraz", DateTime.Now, user, site.NewVenue("Wiki", "Sál"));
            var title = site.Unique("Odkazy ");
            // The body links with a custom label, a user, an event, a missing user, event id
            // 2000000000 and a braced link.
            StorePage(title, "[Jinam|Jiná stránka] [user:" + user + "] [event:" + evt + "] [user:nikdo" + user + "] [event:2000000000] {[user:" + user + "]}");

            var c = site.Client();
            c.Get("/wiki/" + SewenPage.GetSlug(title));
            Assert.Contains("<a href=\"/wiki/jina_stranka\">Jinam</a>", c.Html);
            Assert.Matches("<a href=\"/profiles/" + user + "\" title=\"[^\"]*\">Jm&#233;no Wiki<span", c.Html);
            Assert.Matches("<a href=\"/events/" + evt + "\" title=\"[^\"]*Sál\">Wiki sraz<span", c.Html);
            // The missing user and event 2000000000 each render the "neexistuje." alert, which
            // makes two; the braced link stays literal text.
            Assert.Equal(2, Regex.Matches(c.Html, "neexistuje.<span class=\"ui-icon ui-icon-alert\">").Count);
            Assert.Contains("{[user:" + user + "]}", c.Html);
            // A visitor gets no edit link.
            Assert.DoesNotContain("/admin/wiki/edit/", c.Html);

            // An unknown slug shows the not-found message.
            c.Get("/wiki/" + site.Unique("nic"));
            Assert.Contains("Požadovaná stránka neexistuje.", c.Html);
        }

        [Fact]
        public void WikiShowsTheFaqPage() {
            var body = site.Unique("Odpovedi ");
            StorePage("FAQ", body);
            // /wiki with no slug shows the page titled FAQ.
            Assert.Contains(body, site.Client().Get("/wiki"));
        }

        [Fact]
        public void SandboxPreviewsTheTypedMarkup() {
            var c = site.Client();
            c.Get("/wiki/sandbox");
            c.Post("PreviewButton", "BodyTextBoxHtml", "Zkouška [Nějaká stránka] {[x]}");
            // The preview turns [Nějaká stránka] into a link to the slug nejaka_stranka, with its
            // text HTML-encoded, and leaves {[x]} untouched.
            Assert.Matches("WikiMarkupSandbox\">\\s*Zkouška <a href=\"/wiki/nejaka_stranka\">Nějak&#225; str&#225;nka</a> {\\[x\\]}", c.Html);
        }

        [Fact]
        public void VisitorCannotOpenTheEditPage() {
            var c = site.Client();
            c.Get("/admin/wiki/edit/faq");
            // A visitor asking for the edit page is redirected to /login, and no save button is
            // shown.
            Assert.Equal("/login", c.Url.AbsolutePath);
            Assert.DoesNotContain("SaveButton", c.Html);
        }
    }
}
