/*
 * Checks Sewen's table page store against the PostgreSQL database named in tests/App.config, along
 * with slug folding, provider attribute checks and WikiMarkup rendering. The static constructor
 * repairs configuration reading before any test touches the store. Save wraps each SavePage in a
 * temporary signed-in HttpContext, so the store can record a user and a client address. The store
 * test works on one fixed title and deletes it first, so leftovers from an earlier run do not
 * affect it.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using Soldato.Sewen;
using Soldato.Sewen.PageStore;
using Soldato.Sewen.WebControls;
using Xunit;

namespace GeekCore.Tests {
    /// <summary>
    /// Sewen's page store on the test PostgreSQL (tests/App.config) and its WikiMarkup control.
    /// </summary>
    public class SewenTests {
        /// <summary>
        /// Its slug is sewen_zkusebni_stranka, as the search checks below expect.
        /// </summary>
        const string Title = "Sewen Zkušební stránka";

        /// <summary>
        /// Mono's System.Web, once started, routes ConfigurationManager through its web host, which
        /// outside a site and in the runner's AppDomain ignores this assembly's .config. The client
        /// configuration system is put back so tests/App.config is read.
        /// </summary>
        static SewenTests() {
            // Running HttpRuntime's static constructor now means whatever it does to
            // ConfigurationManager has already happened. Otherwise it could run later and undo the
            // swap below.
            RuntimeHelpers.RunClassConstructor(typeof(HttpRuntime).TypeHandle);
            // Passing true lets Activator use the type's non-public constructor.
            var client = Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true);
            typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new[] { client });
        }

        /// <summary>
        /// Saves within a signed-in request; a worker request gives it the client address.
        /// </summary>
        static void Save(string body, string comment = null) {
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("admin/wiki/new", "", TextWriter.Null)) {
                User = new GenericPrincipal(new GenericIdentity("tester"), new string[0])
            };
            try {
                PageStoreManager.SavePage(new SewenPage { Title = Title, Body = body, Comment = comment });
            }
            finally {
                // Clearing the context in finally stops later code from seeing a stale request
                // even when SavePage throws.
                HttpContext.Current = null;
            }
        }

        [Fact]
        public void StoreKeepsVersionsFindsAndDeletesPages() {
            // The result is ignored because the page may not exist yet.
            PageStoreManager.DeletePage(Title);
            Save("První verze", "založení");
            // The two 50 ms sleeps keep `between` strictly after the first version and before the
            // second, even with a coarse clock.
            Thread.Sleep(50);
            var between = DateTime.Now;
            Thread.Sleep(50);
            Save("Druhá verze");
            Save("Druhá verze", "beze změny");

            var newest = PageStoreManager.LoadPage(Title);
            // The newest Comment is null, so the third save with an identical body and a new
            // comment neither added a version nor changed the stored one. LoadPageVersions
            // confirms two versions.
            Assert.Equal(new[] { "Druhá verze", "tester", "127.0.0.1", null }, new[] { newest.Body, newest.UserName, newest.IpAddress, newest.Comment });
            // A time loads the version that was current at that moment.
            Assert.Equal("První verze", PageStoreManager.LoadPage(Title, between).Body);
            var versions = PageStoreManager.LoadPageVersions(Title).ToList();
            Assert.Equal(new[] { "Druhá verze", "První verze" }, versions.Select(p => p.Body));
            // The history pages address a version by its time to the millisecond
            Assert.Equal("založení", PageStoreManager.LoadPage(Title, versions[1].Version.ToString("yyyyMMddHHmmssfff")).Comment);
            // A version read back loads that version on a server not in UTC too
            var tz = Environment.GetEnvironmentVariable("TZ");
            // ClearCachedData makes TimeZoneInfo.Local re-read TZ. The finally restores the old
            // value, and a null value removes the variable.
            Environment.SetEnvironmentVariable("TZ", "Europe/Prague");
            TimeZoneInfo.ClearCachedData();
            try { Assert.Equal("založení", PageStoreManager.LoadPage(Title, versions[1].Version).Comment); }
            finally { Environment.SetEnvironmentVariable("TZ", tz); TimeZoneInfo.ClearCachedData(); }

            // Each row gives a title fragment that must find the page and one that must not.
            // "sewen ZK" and "STRÁNKA" show matching ignores case. "stránka" misses StartsWith
            // because it is only the title's end, and "Sewen" misses Equals because it is only
            // part of the title. The Body check shows the newest version is returned.
            foreach (var (hit, miss, mode) in new[] {
                ("sewen ZK", "stránka", StringSearchMode.StartsWith),
                ("STRÁNKA", "Sewen", StringSearchMode.EndsWith),
                ("šební", "verze", StringSearchMode.Contains),
                (Title, "Sewen", StringSearchMode.Equals) }) {
                Assert.Contains(PageStoreManager.FindPagesByTitle(hit, mode), p => p.Slug == "sewen_zkusebni_stranka" && p.Body == "Druhá verze");
                Assert.DoesNotContain(PageStoreManager.FindPagesByTitle(miss, mode), p => p.Slug == "sewen_zkusebni_stranka");
            }

            // DeletePage returns true when a page existed, and afterwards no version of it
            // remains.
            Assert.True(PageStoreManager.DeletePage(Title));
            Assert.Empty(PageStoreManager.LoadPageVersions(Title));
            Assert.Null(PageStoreManager.LoadPage(Title));
        }

        [Fact]
        public void GetSlugFoldsTitles() {
            Assert.Equal("prilis_zlutoucky_kun", SewenPage.GetSlug("Příliš žluťoučký kůň"));
            // Leading spaces vanish, and each run of other non-letters becomes one underscore: "#
            // & ." and ": " each give "_", and the final "!" leaves a trailing "_".
            Assert.Equal("c_net_tipy_", SewenPage.GetSlug("  C# & .NET: tipy!"));
            Assert.Equal("uz_je_slug", SewenPage.GetSlug("uz_je_slug"));
            // "Ab " repeated 60 times is 180 characters. The slug is cut to 100: 33 × "ab_" plus
            // "a".
            Assert.Equal(string.Concat(Enumerable.Repeat("ab_", 33)) + "a", SewenPage.GetSlug(string.Concat(Enumerable.Repeat("Ab ", 60))));
        }

        [Fact]
        public void InitializeReadsAndChecksAttributes() {
            // Every config starts with connectionStringName SewenPages, and later pairs override
            // it, e.g. ("connectionStringName", "Missing").
            NameValueCollection Config(params string[] pairs) {
                var c = new NameValueCollection { { "connectionStringName", "SewenPages" } };
                for (var i = 0; i < pairs.Length; i += 2) c[pairs[i]] = pairs[i + 1];
                return c;
            }
            var provider = new TablePageStoreProvider();
            provider.Initialize("p", Config("tableName", "WikiPages", "versionTimeKind", "Utc"));
            Assert.Equal(new object[] { "WikiPages", DateTimeKind.Utc }, new object[] { provider.TableName, provider.VersionTimeKind });

            // Initialize rejects an empty config, an unknown connection string name, a
            // DateTimeKind of Unspecified, and any unrecognised attribute. The message for an
            // unrecognised attribute names it after ": ".
            Assert.Throws<ConfigurationErrorsException>(() => new TablePageStoreProvider().Initialize("p", new NameValueCollection()));
            Assert.Throws<ConfigurationErrorsException>(() => new TablePageStoreProvider().Initialize("p", Config("connectionStringName", "Missing")));
            Assert.Throws<ConfigurationErrorsException>(() => new TablePageStoreProvider().Initialize("p", Config("versionTimeKind", "Unspecified")));
            var ex = Assert.Throws<ConfigurationErrorsException>(() => new TablePageStoreProvider().Initialize("p", Config("tableName", "Pages", "pageSize", "10")));
            Assert.Contains(": pageSize", ex.Message);
        }

        [Fact]
        public void WikiMarkupRendersLinksEscapesAndText() {
            var markup = new WikiMarkup { Text = "a < b & [Main Page], [Hlavní|Main Page] {[Other Page]}\nkonec" };
            var html = new StringWriter();
            markup.RenderControl(new HtmlTextWriter(html));
            // [Page] links to its slug and [Label|Page] uses the label. Text in {[...]} stays
            // literal. A newline becomes <br />. "<" and "&" are escaped, and í becomes &#237;.
            // HtmlTextWriter adds the div and its tab.
            Assert.Equal("<div>\n\ta &lt; b &amp; <a href=\"/wiki/main_page\">Main Page</a>, <a href=\"/wiki/main_page\">Hlavn&#237;</a> {[Other Page]}<br />\nkonec\n</div>", html.ToString());
        }
    }
}
