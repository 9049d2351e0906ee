/*
 * Produces a JPEG thumbnail for a picture requested as name.jpg.tn. ProcessRequest strips the .tn
 * suffix to find the picture and picks a configured size from the Q query value or the default
 * size name. It then resizes the picture with or without a background colour and writes JPEG bytes
 * to the response. When a timeout is set, one cached copy is kept per Q value.
 */
using System;
using System.Web;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace Soldato.Nemesis.Gallery {
    public class ThumbnailHandler : IHttpHandler {

        private Configuration.GallerySection config;

        public ThumbnailHandler() {
            this.config = Configuration.GallerySection.GetCurrentOrDefault();
        }

        #region IHttpHandler Members

        public bool IsReusable {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context) {

            // Check if handler is enabled
            if (!this.config.Thumbnails.Enabled) context.Response.SendCustomErrorPage(403, "Forbidden", "Disabled in server configuration.");

            // Get picture file name
            string fileName = context.Request.PhysicalPath;
            if (!fileName.EndsWith(".jpg.tn", StringComparison.OrdinalIgnoreCase)) throw new NotSupportedException("ThumbnailHandler can be mapped only to *.jpg.tn extension");
            // Removes the 3 characters of '.tn', so 'cat.jpg.tn' maps to 'cat.jpg'.
            fileName = fileName.Substring(0, fileName.Length - 3);
            if (!File.Exists(fileName)) throw new HttpException(404, "Object Not Found");

            // Get requested thumbnail size (implied or effective)
            string sizeName = context.Request.QueryString["Q"] ?? this.config.Thumbnails.DefaultSize;
            Configuration.SizeElement selectedThumbnail = null;
            // Size names match case-insensitively, and the first match wins.
            foreach (Configuration.SizeElement t in this.config.Thumbnails) {
                if (t.Name.Equals(sizeName, StringComparison.OrdinalIgnoreCase)) {
                    selectedThumbnail = t;
                    break;
                }
            }
            // An unknown or missing size name falls back to a white 150×150 size instead of
            // failing; for example, ?Q=huge with no such entry gets that size.
            selectedThumbnail = selectedThumbnail ?? new Configuration.SizeElement { Width = 150, Height = 150, BackgroundColor = Color.White };
            Size size = new Size(selectedThumbnail.Width, selectedThumbnail.Height);

            // Generate thumbnail
            if (selectedThumbnail.BackgroundColor == Color.Transparent) {
                // Only a background of Transparent selects the Resize overload that takes no
                // colour.
                using (Image i = Image.FromFile(fileName))
                    using (Image tn = i.Resize(size)) {
                        tn.Save(context.Response.OutputStream, ImageFormat.Jpeg);
                    }
            }
            else {
                using (Image i = Image.FromFile(fileName))
                    using (Image tn = i.Resize(size, selectedThumbnail.BackgroundColor)) {
                        tn.Save(context.Response.OutputStream, ImageFormat.Jpeg);

                    }
            }
            context.Response.ContentType = "image/jpeg";
            if (config.Thumbnails.CacheTimeout > 0) {
                context.Response.Cache.SetCacheability(HttpCacheability.ServerAndPrivate);
                context.Response.Cache.SetExpires(DateTime.Now.AddMinutes(config.Thumbnails.CacheTimeout));
                context.Response.AddFileDependency(fileName);
                context.Response.Cache.SetLastModifiedFromFileDependencies();
                context.Response.Cache.SetETagFromFileDependencies();
                // Each Q value gets its own cached copy, and other parameters do not split the
                // cache, since Q alone chooses the size.
                context.Response.Cache.VaryByParams["Q"] = true;
            }
        }

        #endregion
    }
}
