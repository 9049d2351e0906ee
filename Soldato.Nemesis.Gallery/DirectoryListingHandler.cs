/*
 * Serves a folder as a listing page. ProcessRequest checks the switch and that the physical path
 * is a directory, then builds an XML document of the folder's subfolders and matching files with
 * CreateDirectoryListing. The document then goes through the configured XSL template with
 * ConfiguredXsltArgumentList, or is written as raw XML when the template file is missing. When a
 * cache timeout is set, the response is cached and tied to the folder and the template.
 */
using System;
using System.Web;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace Soldato.Nemesis.Gallery {
    public class DirectoryListingHandler : IHttpHandler {

        private Configuration.GallerySection config;

        /// <summary>
        /// The section is read once per instance. Because IsReusable is true, one instance and its
        /// settings object may serve many requests.
        /// </summary>
        public DirectoryListingHandler() {
            this.config = Configuration.GallerySection.GetCurrentOrDefault();
        }

        #region IHttpHandler Members

        public bool IsReusable {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context) {

            // Check if handler is enabled
            if (!this.config.DirectoryListing.Enabled) context.Response.SendCustomErrorPage(403, "Forbidden", "Disabled in server configuration.");

            // Require dir listing path. It should always be set, because this handler should be started with DefaultDocument
            string path = context.Request.PhysicalPath;
            // A request whose physical path is a file or a missing folder gets the 403 page.
            if (!Directory.Exists(path)) context.Response.SendCustomErrorPage(403, "Forbidden", "Directory listing required for invalid or non-existent path, most likely due to server configuration error.");

            // Create document
            var doc = CreateDirectoryListing(path);

            // Render document
            string templateFileName = context.Server.MapPath(this.config.DirectoryListing.Template);
            // The mapped template path is also registered below as a cache dependency, whether or
            // not the file exists.
            if (File.Exists(templateFileName)) {
                // Transform XML using XSL stylesheet
                XslCompiledTransform xsl = new XslCompiledTransform();
                xsl.Load(templateFileName);
                // Request parameters reach the template only when VaryByParams is on, which
                // matches keeping one cached copy per parameter set below.
                xsl.Transform(doc, new ConfiguredXsltArgumentList(config.DirectoryListing.VaryByParams), context.Response.OutputStream);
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
            if (config.DirectoryListing.CacheTimeout > 0) {
                // Output expires after the configured minutes. The folder and template
                // dependencies drop the cached copy when either changes, and Last-Modified and
                // ETag are derived from those same files.
                context.Response.Cache.SetCacheability(HttpCacheability.ServerAndPrivate);
                context.Response.Cache.SetExpires(DateTime.Now.AddMinutes(config.DirectoryListing.CacheTimeout));
                context.Response.AddFileDependency(path);
                context.Response.AddFileDependency(templateFileName);
                context.Response.Cache.SetLastModifiedFromFileDependencies();
                context.Response.Cache.SetETagFromFileDependencies();
                if (config.DirectoryListing.VaryByParams) context.Response.Cache.VaryByParams["*"] = true;
            }
        }

        #endregion

        /// <summary>
        /// Returns a directoryListing root that carries attributes about the folder, with folder
        /// elements placed before file elements in document order.
        /// </summary>
        private XmlDocument CreateDirectoryListing(string path) {
            var di = new DirectoryInfo(path);

            var doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("directoryListing"));

            // A missing folder yields the bare root element, with no attributes and no children.
            if (!di.Exists) return doc;

            doc.DocumentElement.SetAttribute("title", di.Name.Replace('_', ' '));
            // True when the folder is the application root itself. Trailing backslashes are
            // trimmed on both sides and case is ignored, so 'C:\Site\' and 'c:\site' match.
            var isRootFolder = di.FullName.TrimEnd('\\').Equals(HttpContext.Current.Request.PhysicalApplicationPath.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase);
            // bool.ToString is used, so templates see 'True' or 'False' with a capital letter.
            doc.DocumentElement.SetAttribute("isRoot", isRootFolder.ToString());
            doc.DocumentElement.SetAttribute("virtualPath", HttpContext.Current.Request.AppRelativeCurrentExecutionFilePath);
            doc.DocumentElement.SetAttribute("physicalPath", HttpContext.Current.Request.PhysicalPath);

            // Iterate subdirectories
            foreach (var d in di.GetDirectories(this.config.DirectoryListing.FolderMask)) {
                if (this.config.DirectoryListing.ExcludeSystemFolders) {
                    // Skips names that the prefix check matches against 'App_', '.' and '_'.
                    if (d.Name.StartsWith("App_", ".", "_")) continue;
                    if (d.Name.Equals("bin", StringComparison.OrdinalIgnoreCase)) continue;
                }
                var dElem = doc.CreateElement("folder");
                dElem.SetAttribute("title", d.Name.Replace('_', ' '));
                dElem.SetAttribute("name", d.Name);
                // Times use the round-trip 'o' format, so templates can parse them as ISO 8601
                // values.
                dElem.SetAttribute("creationTime", d.CreationTime.ToString("o"));
                dElem.SetAttribute("lastWriteTime", d.LastWriteTime.ToString("o"));

                doc.DocumentElement.AppendChild(dElem);
            }
            // Iterate files
            foreach (FileInfo f in di.GetFiles(this.config.DirectoryListing.FileMask)) {
                var fElem = doc.CreateElement("file");
                // Titles drop the extension and turn underscores into spaces, so 'Beach_Day.jpg'
                // becomes 'Beach Day'.
                fElem.SetAttribute("title", Path.GetFileNameWithoutExtension(f.Name).Replace('_', ' '));
                fElem.SetAttribute("name", f.Name);
                fElem.SetAttribute("creationTime", f.CreationTime.ToString("o"));
                fElem.SetAttribute("lastWriteTime", f.LastWriteTime.ToString("o"));
                fElem.SetAttribute("size", f.Length.ToString());

                doc.DocumentElement.AppendChild(fElem);
            }

            return doc;
        }
    }
}
