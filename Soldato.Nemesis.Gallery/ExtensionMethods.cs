/*
 * Extension helpers for appending XML child elements, case-insensitive multi-prefix string tests,
 * writing a minimal HTML error response, and resizing images with System.Drawing. The three Resize
 * overloads share GetRealMaxSize, which finds the largest size that keeps the source aspect ratio
 * inside a box. The plain overload returns a bitmap of exactly that fitted size. The padded
 * overloads draw the fitted image onto a background-filled canvas of the full requested size,
 * placed by alignment, with the colour-only overload centring it.
 */
using System;
using System.Drawing;
using System.Web;
using System.Xml;

namespace Soldato.Nemesis.Gallery {
    internal static class ExtensionMethods {

        /// <summary>
        /// The child is created through the owner document so it can be appended here, and the
        /// appended node is returned cast back to XmlElement.
        /// </summary>
        public static XmlElement AppendChildElementWithValue(this XmlElement e, string elementName, string innerText) {
            XmlElement newElement = e.OwnerDocument.CreateElement(elementName);
            newElement.InnerText = innerText;
            return e.AppendChild(newElement) as XmlElement;

        }

        /// <summary>
        /// Ordinal, case-insensitive test that stops at the first matching prefix and returns false
        /// when no values are given. A call with a single string argument binds to the instance
        /// String.StartsWith instead, so this overload applies only to two or more values or an
        /// array.
        /// </summary>
        public static bool StartsWith(this string s, params string[] values) {
            foreach (string value in values) {
                if (s.StartsWith(value, StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        public static void SendCustomErrorPage(this HttpResponse r, Int32 statusCode, string statusDescription, string message) {
            // Null and empty descriptions are rejected before any response state is changed.
            if (statusDescription == null) throw new ArgumentNullException("statusDescription");
            if (string.IsNullOrEmpty(statusDescription)) throw new ArgumentException("Value cannot be null or empty string.", "statusDescription");
            r.StatusCode = statusCode;
            r.StatusDescription = statusDescription;
            r.ContentType = "text/html";
            r.Output.Write("<html><head><title>{0} {1}</title></head>", statusCode, statusDescription);
            r.Output.Write("<body><h1>{0} {1}</h1>", statusCode, statusDescription);
            if (!string.IsNullOrEmpty(message)) r.Output.Write("<p>{0}</p>", message);
            r.Output.Write("</body></html>");
            // End halts the request after the page is written, so code following a call to this
            // method does not run in the normal path.
            r.End();
        }

        public static Image Resize(this Image originalImage, Size newSize) {
            // A matching size returns the same instance rather than a copy, so callers disposing
            // both input and result must check for identity.
            if (originalImage.Size == newSize) return originalImage;
            // Example: 800x600 into a 200x200 box gives ratios 0.25 and 0.333, so the new bitmap
            // is 200x150.
            Size realMaxSize = GetRealMaxSize(originalImage.Size, newSize);
            var newImage = new Bitmap(realMaxSize.Width, realMaxSize.Height);
            var g = Graphics.FromImage(newImage);
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(originalImage, 0, 0, realMaxSize.Width, realMaxSize.Height);
            g.Dispose();
            return newImage;
        }

        public static Image Resize(this Image originalImage, Size newSize, Color backgroundColor) {
            return originalImage.Resize(newSize, backgroundColor, HorizontalAlign.Center, VerticalAlign.Middle);
        }

        public static Image Resize(this Image originalImage, Size newSize, Color backgroundColor, HorizontalAlign hAlign, VerticalAlign vAlign) {
            if (originalImage.Size == newSize) return originalImage;
            var newImage = new Bitmap(newSize.Width, newSize.Height);
            var g = Graphics.FromImage(newImage);
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            // The whole canvas is filled first so the margins left by the aspect-preserving draw
            // show the background colour.
            using (var brush = new SolidBrush(backgroundColor)) g.FillRectangle(brush, 0, 0, newSize.Width, newSize.Height);
            Size realMaxSize = GetRealMaxSize(originalImage.Size, newSize);

            Point drawPoint = new Point(0, 0);
            switch (vAlign) {
                case VerticalAlign.Middle:
                    // Example: a 200x150 fitted image on a 200x200 canvas gets Y = 25 here and 50
                    // for Bottom, and Top keeps 0; integer division drops an odd leftover pixel.
                    drawPoint.Y = (newSize.Height - realMaxSize.Height) / 2;
                    break;
                case VerticalAlign.Bottom:
                    drawPoint.Y = newSize.Height - realMaxSize.Height;
                    break;
            }
            // Left keeps X at 0, and Center and Right mirror the vertical cases using the width
            // difference.
            switch (hAlign) {
                case HorizontalAlign.Center:
                    drawPoint.X = (newSize.Width - realMaxSize.Width) / 2;
                    break;
                case HorizontalAlign.Right:
                    drawPoint.X = newSize.Width - realMaxSize.Width;
                    break;
            }
            g.DrawImage(originalImage, new Rectangle(drawPoint, realMaxSize));
            g.Dispose();
            return newImage;
        }

        /// <summary>
        /// Taking the smaller ratio makes both sides fit, and the image is enlarged when the box
        /// exceeds it. Convert.ToInt32 rounds to the nearest integer, sending halves to the even
        /// value.
        /// </summary>
        private static Size GetRealMaxSize(SizeF originalSize, SizeF maxSize) {

            SizeF resizeRatio = new SizeF(maxSize.Width / originalSize.Width,
                maxSize.Height / originalSize.Height);
            float realRatio = resizeRatio.Width < resizeRatio.Height ? resizeRatio.Width :
                resizeRatio.Height;

            return new Size(Convert.ToInt32(originalSize.Width * realRatio),
                Convert.ToInt32(originalSize.Height * realRatio));
        }

    }
}
