/*
 * Runs the Soldato.Web test site on port 8083 and a reCAPTCHA process on port 8084 once for the
 * whole WebTests class, then stops both when the class is done. The hash tests call Hash
 * in-process. The other tests send blocking HTTP requests to the site and check its routing, error
 * pages and captcha check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Soldato.Web;
using Xunit;

namespace GeekCore.Tests {
    /// <summary>
    /// The reCAPTCHA stand-in on 8084 and the Soldato.Web test site (tests/WebSite) on 8083.
    /// </summary>
    public class SoldatoWebSite : IDisposable {
        /// <summary>
        /// Kept so Dispose can kill the process; the site is stopped through ServeSh instead.
        /// </summary>
        readonly Process standIn;

        /// <summary>
        /// Copies the Soldato.Web assembly the tests are compiled against into the site's bin
        /// folder before starting it, so the site and the tests run the same build.
        /// </summary>
        public SoldatoWebSite() {
            string site = Path.Combine(SiteFixture.Root, "tests/WebSite");
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            // Overwrite is true so a copy left by an earlier run is replaced.
            File.Copy(typeof(Hash).Assembly.Location, Path.Combine(site, "bin/Soldato.Web.dll"), true);
            ServeSh.Run("tests/WebSite 8083");
            standIn = Process.Start(new ProcessStartInfo("mono", "stubs/ReCaptcha/bin/Debug/net48/ReCaptchaStandIn.exe 8084 test-secret") {
                WorkingDirectory = SiteFixture.Root, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Blocks until the process prints its first line, so the constructor does not return,
            // and no test runs, before the process has produced output.
            standIn.StandardOutput.ReadLine();
        }

        /// <summary>
        /// Stops the site on 8083 and then kills the process started in the constructor.
        /// </summary>
        public void Dispose() {
            ServeSh.Run("stop 8083");
            standIn.Kill();
        }
    }

    public class WebTests : IClassFixture<SoldatoWebSite> {
        /// <summary>
        /// A single client shared by every test in the class.
        /// </summary>
        static readonly HttpClient Http = new HttpClient();

        static HttpResponseMessage Get(string path) {
            return Http.GetAsync("http://127.0.0.1:8083/" + path).Result;
        }

        static string Text(HttpResponseMessage r) {
            return r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Each case hashes "abc" both as a string and as the bytes 97, 98, 99, so the string
        /// overload must turn the text into those same bytes.
        /// </summary>
        [Theory]
        [InlineData(Hash.HashMethod.MD5, "kAFQmDzST7DWlj99KOF_cg")]
        [InlineData(Hash.HashMethod.SHA1, "qZk-NkcGgWq6PiVxeFDCbJzQ2J0")]
        [InlineData(Hash.HashMethod.SHA256, "ungWv48Bz-pBQUDeXa4iI7ADYaOWF3qctBD_YfIAFa0")]
        [InlineData(Hash.HashMethod.SHA384, "ywB1P0WjXou1oD1pmsZQBycsMqsO3tFjGotgWkP_W-2AhgcroefMI1i67KE0yCWn")]
        [InlineData(Hash.HashMethod.SHA512, "3a81oZNherrMQXNJriBBMRLm-k6JqX6iCp7u5ktV05ohkpkqJ0_BqDa6PCOj_uu9RU1EI2Q86A4qmslPpUyknw")]
        [InlineData(Hash.HashMethod.MD160, "jrII9-BdmHqbBEqOmMawh_FaC_w")]
        public void HashMethodGivesUrlSafeDigest(Hash.HashMethod method, string expected) {
            Assert.Equal(expected, Hash.ComputeHash(method, "abc"));
            Assert.Equal(expected, Hash.ComputeHash(method, new byte[] { 97, 98, 99 }));
        }

        [Fact]
        public void ConfiguredMethodAndSaltApply() {
            // tests/App.config: method SHA256, salt "sůl" appended to the text.
            Assert.Equal("ungWv48Bz-pBQUDeXa4iI7ADYaOWF3qctBD_YfIAFa0", Hash.ComputeHash("abc"));
            // The default overload and the false overload both give the unsalted SHA256 digest
            // above, so the salt is added only when true is passed.
            Assert.Equal("oKrzNAHBglun4dD4iDTlfq0z21GS9bRqdLWpDlCizf4", Hash.ComputeHash("abc", true));
            Assert.Equal(Hash.ComputeHash("abc"), Hash.ComputeHash("abc", false));
        }

        /// <summary>
        /// "errors" with no code gets the 404 page, "errors/410" picks code 410, and "errors/abc"
        /// matches no route, so the server's own 404 comes back without the Czech page.
        /// </summary>
        [Fact]
        public void RoutedHandlerGetsRouteValuesDefaultsAndConstraints() {
            Assert.Equal("http://127.0.0.1:8083", Text(Get("base")));
            Assert.Contains("<title>404 Nenalezeno</title>", Text(Get("errors")));
            Assert.Equal(HttpStatusCode.Gone, Get("errors/410").StatusCode);
            var unrouted = Get("errors/abc");
            Assert.Equal(HttpStatusCode.NotFound, unrouted.StatusCode);
            Assert.DoesNotContain("Nenalezeno", Text(unrouted));
        }

        [Fact]
        public void ErrorResponseWritesPageAndEndsResponse() {
            // The handler sets the reason phrase as well as the status, and HTML-encodes the "<1>"
            // in its message.
            var r = Get("errors/410");
            Assert.Equal("Nenalezeno", r.ReasonPhrase);
            string page = Text(r);
            Assert.Contains("<title>410 Nenalezeno</title>", page);
            Assert.Contains("&lt;1&gt; nenalezena", page);
            // The handler writes the base URI after the call; ending the response drops it.
            Assert.DoesNotContain("http://", page);
        }

        /// <summary>
        /// The token is taken from the served script as 32 hex digits inside single quotes.
        /// </summary>
        [Fact]
        public void CaptchaIsValidOnlyForIssuedTokenOnce() {
            string page = Text(Get("Captcha.aspx"));
            Assert.Contains("data-sitekey=\"test-site-key\"", page);
            Assert.Contains("src=\"http://127.0.0.1:8084/api.js\"", page);

            string script = Http.GetStringAsync("http://127.0.0.1:8084/api.js").Result;
            string token = Regex.Match(script, "'([0-9a-f]{32})'").Groups[1].Value;
            Func<string, string> post = value => Text(Http.PostAsync("http://127.0.0.1:8083/Captcha.aspx",
                new FormUrlEncodedContent(new Dictionary<string, string> { { "g-recaptcha-response", value } })).Result);
            // The same token is accepted once and rejected the second time it is posted.
            Assert.Equal("platné", post(token));
            Assert.Equal("neplatné", post(token));
            // Replacing the first character with 'x' leaves a non-hex string, which cannot be any
            // issued token.
            Assert.Equal("neplatné", post("x" + token.Substring(1)));
            Assert.Equal("neplatné", post(""));
        }
    }
}
