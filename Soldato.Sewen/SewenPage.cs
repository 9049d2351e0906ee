using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Serialization;

namespace Soldato.Sewen {

    /// <summary>
    /// Get-only Slug is not serialized; it is rebuilt from Title after deserialization.
    /// </summary>
    [XmlRoot(Namespace = "http://schemas.example/Sewen/Page/1.0/", ElementName = "page"), XmlType(Namespace = "http://schemas.example/Sewen/Page/1.0/", TypeName = "page")]
    public class SewenPage {

        const string SLUG_WORD_SEPARATOR = "_";
        /// <summary>
        /// Slugs are 1 to 100 characters of ASCII lowercase letters, digits and underscores.
        /// </summary>
        const string SLUG_PATTERN = "^[0-9a-z_]{1,100}$";

        /// <summary>
        /// Gets or sets page title.
        /// </summary>
        [XmlAttribute(AttributeName = "title")]
        public string Title { get; set; }
        /// <summary>
        /// Gets or sets page content body.
        /// </summary>
        [XmlElement(ElementName = "body")]
        public string Body { get; set; }
        /// <summary>
        /// Gets or sets version date and time of page.
        /// </summary>
        [XmlAttribute(AttributeName = "version")]
        public DateTime Version { get; set; }
        /// <summary>
        /// Gets or sets name of user who created page.
        /// </summary>
        [XmlAttribute(AttributeName = "userName")]
        public string UserName { get; set; }
        /// <summary>
        /// Gets or sets IP address of host that created page.
        /// </summary>
        [XmlAttribute(AttributeName = "ipAddress")]
        public string IpAddress { get; set; }
        /// <summary>
        /// Gets or sets optional page version comment.
        /// </summary>
        [XmlElement(ElementName = "comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Gets page slug evaluated from the title.
        /// </summary>
        public string Slug {
            get {
                // Recomputed from Title on every read; throws when Title is null or blank.
                return GetSlug(this.Title);
            }
        }

        /// <summary>
        /// Sets user name and IP address properties to match those of collected from current HTTP context.
        /// </summary>
        public void SetContextInfo() {
            var ctx = HttpContext.Current;
            if (ctx == null) throw new NotSupportedException("This method is not supported when not running in context of web application.");

            // Set user name
            if (ctx.Request.IsAuthenticated) {
                // Anonymous requests store a null user name.
                this.UserName = ctx.User.Identity.Name;
            }
            else {
                this.UserName = null;
            }

            // Set IP address
            this.IpAddress = ctx.Request.UserHostAddress;
        }

        /// <summary>
        /// Check if supplied string isn valid slug
        /// </summary>
        /// <param name="title">Slug to check</param>
        /// <returns>True if supplied string is a valid slug or false otherwise.</returns>
        public static bool IsSlug(string title) {
            if (title == null) throw new ArgumentNullException(nameof(title));
            if (string.IsNullOrWhiteSpace(title)) throw new ArgumentException("Value cannot be empty or whitespace only string.", nameof(title));

            return Regex.IsMatch(title, SLUG_PATTERN);
        }

        /// <summary>
        /// Gets the slug from page name.
        /// </summary>
        /// <param name="title">Title to convert to slug.</param>
        /// <remarks>Title is normalized to lower case and all non-latin characters are either removed or replaced by underscore. The returned string is no longer than 100 characters.</remarks>
        /// <seealso href="http://stackoverflow.com/a/154166/11135"/>
        public static string GetSlug(string title) {
            if (title == null) throw new ArgumentNullException(nameof(title));
            if (string.IsNullOrWhiteSpace(title)) throw new ArgumentException("Value cannot be empty or whitespace only string.", nameof(title));

            // If already slug, return
            if (IsSlug(title)) return title;

            // Trim and lowercase
            title = title.Trim().ToLower();

            // Factor out diacritics
            title = title.Normalize(NormalizationForm.FormD);

            // Replace all non-allowed characters
            var result = new StringBuilder();
            // Starting as true prevents a leading underscore; runs of other characters collapse
            // into one underscore, though a trailing one remains, e.g. "Hello!" gives "hello_".
            var lastSeparator = true;
            for (var i = 0; i < title.Length; i++) {
                // Lowercase letters of any script and decimal digits are kept; letters without
                // case, such as ideographs, become separators.
                switch (CharUnicodeInfo.GetUnicodeCategory(title[i])) {
                    case UnicodeCategory.LowercaseLetter:
                    case UnicodeCategory.DecimalDigitNumber:
                        result.Append(title[i]);
                        lastSeparator = false;
                        break;
                    case UnicodeCategory.NonSpacingMark:
                        break;
                    default:
                        if (!lastSeparator) result.Append(SLUG_WORD_SEPARATOR);
                        lastSeparator = true;
                        break;
                }
                // Stops at 100 characters to respect the length limit in SLUG_PATTERN.
                if (result.Length == 100) break;
            }

            // Restore join diacritics
            return result.ToString().Normalize();
        }
    }
}
