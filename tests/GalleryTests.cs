/*
 * Starts the Gallery example folder on port 8081 and its all-disabled configuration on 8082
 * through serve.sh, once for the whole test class, and checks the servers over plain HTTP.
 * GalleryExample is the xUnit class fixture: its constructor runs before the first GalleryTests
 * test and its Dispose after the last, stopping both ports. The tests check the XML folder
 * listings, JPEG thumbnails, XML picture info pages and 403 answers, all through one shared static
 * HttpClient that blocks on Result.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Xml.Linq;
using Xunit;

namespace GeekCore.Tests {
    /// <summary>
    /// Runs the repository's serve.sh (serve.sh ROOT PORT, serve.sh stop PORT).
    /// </summary>
    public static class ServeSh {
        /// <summary>
        /// Bash runs the text in bash from the repository root. A nonzero exit becomes an
        /// exception, so a server that fails to start fails the fixture and every test in the
        /// class. The arguments are not quoted.
        /// </summary>
        public static void Run(string args) {
            if (SiteFixture.Bash("./serve.sh " + args) != 0) throw new InvalidOperationException("serve.sh " + args + " failed");
        }
    }

    /// <summary>
    /// The Gallery example on 8081 and its all-disabled twin on 8082.
    /// </summary>
    public class GalleryExample : IDisposable {
        public GalleryExample() {
            ServeSh.Run("Soldato.Nemesis.Gallery/example 8081");
            ServeSh.Run("Soldato.Nemesis.Gallery/example-disabled 8082");
        }

        /// <summary>
        /// Stops the servers by port, in the order they were started.
        /// </summary>
        public void Dispose() {
            ServeSh.Run("stop 8081");
            ServeSh.Run("stop 8082");
        }
    }

    public class GalleryTests : IClassFixture<GalleryExample> {
        static readonly HttpClient Http = new HttpClient();

        static HttpResponseMessage Get(string url) {
            return Http.GetAsync("http://127.0.0.1:" + url).Result;
        }

        static XElement GetXml(string url) {
            var r = Get(url);
            // The media type is checked before parsing, so an HTML error page fails here rather
            // than in the XML parser.
            Assert.Equal("text/xml", r.Content.Headers.ContentType.MediaType);
            return XDocument.Parse(r.Content.ReadAsStringAsync().Result).Root;
        }

        [Fact]
        public void FolderRequestListsFoldersAndPicturesWithoutSystemFolders() {
            var root = GetXml("8081/");
            // The listing writes isRoot capitalised as "True", while the info page in the other
            // test writes it in lowercase.
            Assert.Equal("True", (string)root.Attribute("isRoot"));
            var folder = Assert.Single(root.Elements("folder"));
            Assert.Equal("Vylet_na_Snezku", (string)folder.Attribute("name"));
            Assert.Equal("Vylet na Snezku", (string)folder.Attribute("title"));
            // Sorting the names makes the check independent of the order the server lists files
            // in.
            Assert.Equal(new[] { "photo.jpg", "photo2.jpg" }, root.Elements("file").Select(f => (string)f.Attribute("name")).OrderBy(n => n));

            var sub = GetXml("8081/Vylet_na_Snezku/");
            Assert.Equal("False", (string)sub.Attribute("isRoot"));
            Assert.Equal("vrchol.jpg", (string)Assert.Single(sub.Elements("file")).Attribute("name"));
        }

        [Theory]
        [InlineData("photo2.jpg.tn?Q=VELKY", 400, 300, 0)]   // padded on black, size name in any case
        [InlineData("photo2.jpg.tn", 75, 100, -1)]           // default size, aspect fit only
        [InlineData("photo.jpg.tn?Q=nic", 150, 150, 765)]    // unknown size: 150x150 on white
        public void ThumbnailFitsTheRequestedSize(string url, int width, int height, int cornerBrightness) {
            var r = Get("8081/" + url);
            Assert.Equal("image/jpeg", r.Content.Headers.ContentType.MediaType);
            using (var image = new Bitmap(r.Content.ReadAsStreamAsync().Result)) {
                Assert.Equal(new Size(width, height), image.Size);
                Color corner = image.GetPixel(0, 0);
                // The brightness is R+G+B, so black sums to 0 and white to 3×255 = 765. The ±60
                // margin allows for JPEG noise. A value of -1 skips the corner check.
                if (cornerBrightness >= 0) Assert.InRange(corner.R + corner.G + corner.B, cornerBrightness - 60, cornerBrightness + 60);
            }
        }

        [Fact]
        public void InfoPageDescribesPicturePositionNeighbourAndSize() {
            var file = GetXml("8081/photo.jpg.html");
            Assert.Equal("photo.jpg", (string)file.Attribute("name"));
            Assert.Equal("true", (string)file.Element("folder").Attribute("isRoot"));
            var position = file.Element("position");
            Assert.Equal("2", (string)position.Attribute("max"));
            // The other picture is the neighbour on whichever side the folder order puts it.
            string neighbour = (string)position.Attribute("current") == "1" ? "nextName" : "prevName";
            Assert.Equal("photo2.jpg", (string)file.Element(neighbour));
            // Exactly one neighbour element appears, so the first picture has no prevName and the
            // last has no nextName.
            Assert.Single(file.Elements().Where(e => e.Name == "prevName" || e.Name == "nextName"));
            Assert.Equal("160", (string)file.Element("size").Attribute("width"));
            Assert.Equal("120", (string)file.Element("size").Attribute("height"));

            // Position counts only the pictures in the picture's own folder: the subfolder holds
            // one.
            Assert.Equal("1", (string)GetXml("8081/Vylet_na_Snezku/vrchol.jpg.html").Element("position").Attribute("max"));
            // A missing picture gives 404 for both the info page and the thumbnail.
            Assert.Equal(HttpStatusCode.NotFound, Get("8081/chybi.jpg.html").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Get("8081/chybi.jpg.tn").StatusCode);
        }

        [Theory]
        [InlineData("/")]
        [InlineData("/photo.jpg.tn")]
        [InlineData("/photo.jpg.html")]
        public void DisabledHandlerAnswersForbiddenPage(string url) {
            // Every handler on 8082 is disabled, so the root listing, thumbnail and info URLs all
            // answer with the same 403 body.
            var r = Get("8082" + url);
            Assert.Equal(HttpStatusCode.Forbidden, r.StatusCode);
            Assert.Contains("<h1>403 Forbidden</h1><p>Disabled in server configuration.</p>", r.Content.ReadAsStringAsync().Result);
        }
    }
}
