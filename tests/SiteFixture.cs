using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Security;
using Npgsql;
using Soldato.Nemesis.Events.WebCore.Security;
using Xunit;

namespace GeekCore.Tests {
    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture> { }

    /// <summary>
    /// The site started the README way (./start.sh, once, unless something answers on PORT or 8080),
    /// its mail pickup folder and SQL on its database. Tests in the "Site" collection receive it.
    /// </summary>
    public class SiteFixture : IDisposable {
        public static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);
        public readonly string BaseUrl = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("PORT") ?? "8080");
        public readonly string MailDir = Path.Combine(Root, ".run", "mail");
        const string Db = "Host=127.0.0.1;Port=5432;Database=geekcore;Username=geekcore;Password=geekcore";

        readonly bool started;

        public SiteFixture() {
            if (new SiteClient(BaseUrl).TryGet("/") != 0) return;
            Directory.CreateDirectory(Path.Combine(Root, ".run"));
            if (Bash("./start.sh > .run/start.log 2>&1") != 0) throw new Exception("start.sh failed:\n" + File.ReadAllText(Path.Combine(Root, ".run", "start.log")));
            started = true;
        }

        /// <summary>Stops the site and the captcha stand-in if this fixture started them.</summary>
        public void Dispose() {
            if (started) Bash("./serve.sh stop " + BaseUrl.Substring(BaseUrl.LastIndexOf(':') + 1) + "; kill $(cat .run/captcha.pid)");
        }

        public static int Bash(string command) {
            var psi = new ProcessStartInfo("bash", "-c \"" + command + "\"") { WorkingDirectory = Root, UseShellExecute = false };
            using (var p = Process.Start(psi)) {
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        public SiteClient Client() { return new SiteClient(BaseUrl); }

        /// <summary>The newest mail to the address.</summary>
        public Mail LastMail(string to) {
            var mails = Directory.Exists(MailDir) ? new DirectoryInfo(MailDir).GetFiles("*.eml").OrderByDescending(f => f.LastWriteTimeUtc).Select(f => Mail.Parse(File.ReadAllText(f.FullName))) : new Mail[0];
            return mails.FirstOrDefault(m => m.To.IndexOf(to, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>Runs SQL with parameters @p0, @p1...; returns the first column of the first row.</summary>
        public object Sql(string sql, params object[] args) {
            using (var con = new NpgsqlConnection(Db))
            using (var cmd = new NpgsqlCommand(sql, con)) {
                for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
                con.Open();
                return cmd.ExecuteScalar();
            }
        }

        public string Unique(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 10); }

        public static MembershipProvider Provider() {
            var provider = new NemesisEventsMembershipProvider();
            provider.Initialize("NemesisEventsMembershipProvider", new NameValueCollection { { "minRequiredPasswordLength", "6" } });
            return provider;
        }

        /// <summary>
        /// A new user made by the membership provider, with password heslo1, the given flags, comment "Komentář {name}"
        /// and display name displayName with {0} for the name; returns the (lowercase) name.
        /// </summary>
        public string NewUser(string prefix, bool admin = false, bool organizer = false, bool commercial = false, bool single = true, bool approved = true, string displayName = "Jméno {0}") {
            var name = Unique(prefix).ToLower();
            MembershipCreateStatus status;
            Provider().CreateUser(name, "heslo1", name + "@example.com", null, null, true, null, out status);
            Assert.Equal(MembershipCreateStatus.Success, status);
            Sql("UPDATE users SET displayname = @p1, comment = @p2, isadministrator = @p3, isorganizer = @p4, iscommercial = @p5, sendsinglemessages = @p6, isapproved = @p7 WHERE username = @p0::citext",
                name, string.Format(displayName, name), "Komentář " + name, admin, organizer, commercial, single, approved);
            return name;
        }

        /// <summary>A client signed in through /login.</summary>
        public SiteClient SignIn(string name, string password = "heslo1") {
            var c = Client();
            c.Get("/login");
            c.Post("LoginButton", "UserName", name, "Password", password);
            Assert.Contains("Přihlášen: " + name, c.Text);
            return c;
        }

        /// <summary>A new area with one venue, named as the area unless named; returns the venue id.</summary>
        public int NewVenue(string area, string venue = null) {
            return (int)Sql("WITH a AS (INSERT INTO areas (name) VALUES (@p0) RETURNING areaid) INSERT INTO venues (name, areaid) SELECT @p1, areaid FROM a RETURNING venueid", area, venue ?? area);
        }

        /// <summary>
        /// An event beginning at begin (a DateTime or timestamp text), with registration used and allowed unless told otherwise,
        /// owned by a new user and in a new area "Oblast {name}" and venue "Místo {name}" unless given; returns its id.
        /// </summary>
        public int NewEvent(string name, object begin, string owner = null, int? venue = null, int fee = 0, bool allowRegistration = true) {
            return (int)Sql("INSERT INTO events (name, datebegin, description, organizer, ownerusername, useregistration, allowregistration, venueid, admissionfee) VALUES (@p0, @p1::timestamp, 'Popis **akce**', 'Pořadatel', @p2, true, @p3, @p4, @p5) RETURNING eventid",
                name, begin, owner ?? NewUser("own"), allowRegistration, venue ?? NewVenue("Oblast " + name, "Místo " + name), fee);
        }

        /// <summary>The page's text, HTML decoded, as a new visitor gets it.</summary>
        public string VisitorText(string url) { return WebUtility.HtmlDecode(Client().Get(url)); }

        static string FindRoot(string dir) {
            while (!File.Exists(Path.Combine(dir, "start.sh"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }
    }

    public class Mail {
        public string To, Body, Raw;

        public static Mail Parse(string eml) {
            var parts = eml.Replace("\r\n", "\n").Split(new[] { "\n\n" }, 2, StringSplitOptions.None);
            var base64 = parts[0].Contains("Content-Transfer-Encoding: base64");
            return new Mail { Raw = eml, To = Regex.Match(parts[0], "^To: (.*)$", RegexOptions.Multiline).Groups[1].Value, Body = base64 ? Encoding.UTF8.GetString(Convert.FromBase64String(parts[1])) : parts[1] };
        }

        /// <summary>The first link in the body.</summary>
        public string Link { get { return Regex.Match(Body, @"https?://\S+").Value; } }
    }

    /// <summary>
    /// A browser with cookies: GETs pages and posts their WebForms form back with every input's
    /// current value (__VIEWSTATE, __EVENTVALIDATION...), changed fields and the button pressed.
    /// Short field names match the end of the full name (EmailTextBox for ctl00$MainCPH$EmailTextBox).
    /// </summary>
    public class SiteClient {
        readonly HttpClient http;
        public string Html = "";
        public Uri Url;
        public HttpStatusCode Status;

        /// <summary>The page, HTML decoded.</summary>
        public string Text { get { return WebUtility.HtmlDecode(Html); } }

        public SiteClient(string baseUrl) {
            http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(baseUrl) };
            http.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0 (X11; Linux x86_64; rv:120.0) Gecko/20100101 Firefox/120.0");
        }

        public string Get(string url) { return Send(new HttpRequestMessage(HttpMethod.Get, url)); }

        internal int TryGet(string url) {
            try { Get(url); return (int)Status; } catch (AggregateException) { return 0; }
        }

        public string Post(string button, params string[] fields) {
            var form = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"[^>]*>(.*?)</form>", RegexOptions.Singleline);
            var values = new List<KeyValuePair<string, string>>();
            foreach (Match m in Regex.Matches(form.Groups[2].Value, @"<(input|textarea|select)\b([^>]*)>((?<=<(?:textarea|select)\b[^>]*>).*?</(textarea|select)>)?", RegexOptions.Singleline)) {
                string name = Attr(m.Groups[2].Value, "name"), type = Attr(m.Groups[2].Value, "type") ?? "text";
                if (name == null || type == "submit" || type == "image" || ((type == "checkbox" || type == "radio") && !m.Groups[2].Value.Contains("checked"))) continue;
                var value = m.Groups[1].Value == "input" ? Attr(m.Groups[2].Value, "value") ?? (type == "checkbox" ? "on" : "")
                    : m.Groups[1].Value == "textarea" ? WebUtility.HtmlDecode(Regex.Replace(m.Groups[3].Value, "^\r?\n|</textarea>$", ""))
                    : Regex.Matches(m.Groups[3].Value, "<option([^>]*)>").Cast<Match>().OrderBy(o => o.Value.Contains("selected") ? 0 : 1).Select(o => Attr(o.Groups[1].Value, "value")).FirstOrDefault() ?? "";
                values.Add(new KeyValuePair<string, string>(name, value));
            }
            var names = Regex.Matches(form.Groups[2].Value, "name=\"([^\"]+)\"").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();
            Func<string, string> full = n => names.FirstOrDefault(x => x == n || x.EndsWith("$" + n)) ?? n;
            for (int i = 0; i < fields.Length; i += 2) {
                values.RemoveAll(v => v.Key == full(fields[i]));
                values.Add(new KeyValuePair<string, string>(full(fields[i]), fields[i + 1]));
            }
            if (button != null) values.Add(new KeyValuePair<string, string>(full(button), "x"));
            var action = new Uri(Url, WebUtility.HtmlDecode(form.Groups[1].Value));
            return Send(new HttpRequestMessage(HttpMethod.Post, action) { Content = new FormUrlEncodedContent(values) });
        }

        string Send(HttpRequestMessage request) {
            using (var response = http.SendAsync(request).Result) {
                Status = response.StatusCode;
                Url = response.RequestMessage.RequestUri;
                return Html = response.Content.ReadAsStringAsync().Result;
            }
        }

        static string Attr(string tag, string name) {
            var m = Regex.Match(tag, @"\b" + name + "=\"([^\"]*)\"");
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }
    }
}
