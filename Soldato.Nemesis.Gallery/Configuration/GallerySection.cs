/*
 * Root configuration section that groups the thumbnail, directory-listing and info-page settings
 * with the list of parameters passed to the XSL templates. Each handler and
 * ConfiguredXsltArgumentList obtain it through GetCurrentOrDefault, so they all share the same
 * lookup.
 */
using System.Configuration;

namespace Soldato.Nemesis.Gallery.Configuration {
    public class GallerySection : ConfigurationSection {

        public static GallerySection GetCurrentOrDefault() {
            // Falls back to a fresh instance, whose elements carry their declared defaults, when
            // the section is missing or is registered with another type, so callers never receive
            // null.
            return ConfigurationManager.GetSection("soldato.nemesis.gallery") as GallerySection ?? new GallerySection();
        }

        [ConfigurationProperty("thumbnails", IsRequired = true, IsDefaultCollection = true), ConfigurationCollection(typeof(ThumbnailsElement), AddItemName = "size")]
        public ThumbnailsElement Thumbnails {
            get { return (ThumbnailsElement)this["thumbnails"]; }
            set { this["thumbnails"] = value; }
        }

        [ConfigurationProperty("directoryListing", IsRequired = false)]
        public DirectoryListingElement DirectoryListing {
            get { return (DirectoryListingElement)this["directoryListing"]; }
            set { this["directoryListing"] = value; }
        }

        [ConfigurationProperty("infoPage", IsRequired = false)]
        public InfoPageElement InfoPage {
            get { return (InfoPageElement)this["infoPage"]; }
            set { this["infoPage"] = value; }
        }

        [ConfigurationProperty("templateParameters", IsRequired = false)]
        [ConfigurationCollection(typeof(TemplateParameterCollection))]
        public TemplateParameterCollection TemplateParameters {
            get { return (TemplateParameterCollection)this["templateParameters"]; }
            set { this["templateParameters"] = value; }
        }
    }
}
