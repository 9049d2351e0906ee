/*
 * Serves an information page for a picture requested as name.jpg.html. ProcessRequest strips the
 * .html suffix to find the picture, then builds an XML description of it with CreatePageInfo. The
 * description holds the picture's names, paths and times, its position among the folder's
 * pictures, its pixel size and its byte count. It is rendered through the configured XSL template,
 * or sent as raw XML when the template file is missing. When caching is on, the output is tied to
 * the template and to either the picture or its whole folder.
 */
using System;
using System.Linq;
using System.Web;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Drawing;

namespace Soldato.Nemesis.Gallery {
    public class InfoPageHandler : IHttpHandler {

        private Configuration.GallerySection config;

        /// <summary>
        /// The section is read once per instance and reused across requests, because the handler
        /// reports itself as reusable.
        /// </summary>
        public InfoPageHandler() {
            this.config = Configuration.GallerySection.GetCurrentOrDefault();
        }

        #region IHttpHandler Members

        public bool IsReusable {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context) {

            // Check if handler is enabled
            if (!this.config.InfoPage.Enabled) context.Response.SendCustomErrorPage(403, "Forbidden", "Disabled in server configuration.");

            // Get picture file name
            string fileName = context.Request.PhysicalPath;
            // Any other mapping is refused with an exception rather than an HTTP status.
            if (!fileName.EndsWith(".jpg.html", StringComparison.OrdinalIgnoreCase)) throw new NotSupportedException("ThumbnailHandler can be mapped only to *.jpg.html extension");
            // Removes the 5 characters of '.html', so 'C:\Site\A\cat.jpg.html' becomes
            // 'C:\Site\A\cat.jpg'.
            fileName = fileName.Substring(0, fileName.Length - 5);
            if (!File.Exists(fileName)) throw new HttpException(404, "Object Not Found");

            // Create document
            XmlDocument doc = CreatePageInfo(fileName);

            // Render document
            string templateFileName = context.Server.MapPath(this.config.InfoPage.Template);
            if (File.Exists(templateFileName)) {
                // Transform XML using XSL stylesheet
                XslCompiledTransform xsl = new XslCompiledTransform();
                xsl.Load(templateFileName);
                // As in the listing handler, request parameters are forwarded only when
                // VaryByParams is on.
                xsl.Transform(doc, new ConfiguredXsltArgumentList(this.config.InfoPage.VaryByParams), context.Response.OutputStream);
                context.Response.ContentType = "text/html";
            }
            else {
                // Just output XML file
                context.Response.ContentType = "text/xml";
                using (XmlWriter xw = new XmlTextWriter(context.Response.OutputStream, System.Text.Encoding.UTF8)) {
                    doc.Save(xw);
                }
            }

            // Enable caching
            if (this.config.InfoPage.CacheTimeout > 0) {
                context.Response.Cache.SetCacheability(HttpCacheability.ServerAndPrivate);
                context.Response.Cache.SetExpires(DateTime.Now.AddMinutes(this.config.InfoPage.CacheTimeout));
                context.Response.AddFileDependency(templateFileName);
                // A dependency on the folder also expires the page when pictures are added or
                // removed, which can change the position and the neighbour names.
                if (this.config.InfoPage.DependOnFolder) {
                    context.Response.AddFileDependency(Path.GetDirectoryName(fileName));
                }
                else {
                    context.Response.AddFileDependency(fileName);
                }
                context.Response.Cache.SetLastModifiedFromFileDependencies();
                context.Response.Cache.SetETagFromFileDependencies();
                if (this.config.InfoPage.VaryByParams) context.Response.Cache.VaryByParams["*"] = true;
            }

        }

        #endregion

        /// <summary>
        /// Every path value comes from HttpContext.Current, so this method needs a live request.
        /// </summary>
        private static XmlDocument CreatePageInfo(string fileName) {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("file"));
            FileInfo file = new FileInfo(fileName);

            var appRootFolder = HttpContext.Current.Request.PhysicalApplicationPath.TrimEnd('\\', '/');
            var virtualRequestPath = HttpContext.Current.Request.AppRelativeCurrentExecutionFilePath;
            // Marks a picture whose folder is the application root, compared case-insensitively
            // with any trailing separator removed.
            var isRootFolder = appRootFolder.Equals(file.DirectoryName.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase);
            
            // Add basic file info
            doc.DocumentElement.SetAttribute("name", file.Name);
            // Drops '.html' from the app-relative request path so that it points at the picture,
            // turning '~/A/cat.jpg.html' into '~/A/cat.jpg'.
            doc.DocumentElement.SetAttribute("virtualPath", virtualRequestPath.Substring(0, virtualRequestPath.Length - 5));
            doc.DocumentElement.SetAttribute("physicalPath", fileName);
            var folderNameElement = doc.DocumentElement.AppendChildElementWithValue("folder", Path.GetFileName(file.DirectoryName).Replace('_', ' '));
            // XmlConvert writes a lowercase 'true' or 'false', unlike the capitalised value in the
            // directory listing.
            folderNameElement.SetAttribute("isRoot", XmlConvert.ToString(isRootFolder));
            doc.DocumentElement.AppendChildElementWithValue("title", Path.GetFileNameWithoutExtension(file.FullName).Replace('_', ' '));
            doc.DocumentElement.AppendChildElementWithValue("creationTime", file.CreationTime.ToString("o"));
            doc.DocumentElement.AppendChildElementWithValue("lastWriteTime", file.LastWriteTime.ToString("o"));

            // File position in directory
            string[] siblings = Directory.GetFiles(file.DirectoryName, "*.jpg");
            // Position and neighbours follow the order in which Directory.GetFiles returns the
            // folder's .jpg files. When the picture is not among them, FindIndex gives -1, current
            // becomes 0, no prevName is written, and nextName is the first sibling.
            int currentPosition = Array.FindIndex(siblings, s => s.Equals(file.FullName, StringComparison.OrdinalIgnoreCase));
            var positionElement = doc.DocumentElement.AppendChild(doc.CreateElement("position")) as XmlElement;
            // The position is 1-based. With three siblings and the picture at index 1, current is
            // 2 and max is 3, prevName is the first file and nextName is the third.
            positionElement.SetAttribute("current", (currentPosition + 1).ToString());
            positionElement.SetAttribute("max", siblings.Count().ToString());
            if (currentPosition > 0) doc.DocumentElement.AppendChildElementWithValue("prevName", Path.GetFileName(siblings[currentPosition - 1]));
            if (currentPosition < siblings.Count() - 1) doc.DocumentElement.AppendChildElementWithValue("nextName", Path.GetFileName(siblings[currentPosition + 1]));

            // Add  dimensions
            using (Image img = Image.FromFile(fileName)) {
                // The image is opened only to read its pixel size, and the using block disposes
                // it, which releases the file.
                var sizeElement = doc.DocumentElement.AppendChild(doc.CreateElement("size")) as XmlElement;
                sizeElement.SetAttribute("width", img.Width.ToString());
                sizeElement.SetAttribute("height", img.Height.ToString());
                sizeElement.SetAttribute("bytes", file.Length.ToString());
            }

            return doc;
        }
    }
}
