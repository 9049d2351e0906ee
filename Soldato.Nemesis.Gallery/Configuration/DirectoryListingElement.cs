/*
 * Holds the directory-listing settings read from configuration: whether listing is on, which XSL
 * template renders it, how long output is cached, whether request parameters reach the template
 * and split the cache, and the masks and filter applied to folders and files.
 * DirectoryListingHandler reads these through GallerySection while it handles each request.
 */
using System.Configuration;

namespace Soldato.Nemesis.Gallery.Configuration {
    public class DirectoryListingElement : ConfigurationElement {

        [ConfigurationProperty("enabled", IsRequired = false, DefaultValue = true)]
        public bool Enabled {
            get { return (bool)this["enabled"]; }
            set { this["enabled"] = value; }
        }

        /// <summary>
        /// App-relative path that the handler resolves with Server.MapPath; when no file exists
        /// there, the raw XML is sent instead.
        /// </summary>
        [ConfigurationProperty("template", IsRequired = false, DefaultValue = "~/App_Data/Templates/Default/DirectoryListing.xsl")]
        public string Template {
            get { return (string)this["template"]; }
            set { this["template"] = value; }
        }

        /// <summary>
        /// Minutes of output caching. The validator rejects negatives, and 0 turns caching off
        /// because the handler caches only when the value is above 0.
        /// </summary>
        [ConfigurationProperty("cacheTimeout", IsRequired = false, DefaultValue = 60), IntegerValidator(MinValue = 0)]
        public int CacheTimeout {
            get { return (int)this["cacheTimeout"]; }
            set { this["cacheTimeout"] = value; }
        }

        [ConfigurationProperty("varyByParams", IsRequired = false, DefaultValue = false)]
        public bool VaryByParams {
            get { return (bool)this["varyByParams"]; }
            set { this["varyByParams"] = value; }
        }

        /// <summary>
        /// When true, the handler skips folders whose names match its prefix check ('App_', '.',
        /// '_') and any folder named bin, in any case.
        /// </summary>
        [ConfigurationProperty("excludeSystemFolders", IsRequired = false, DefaultValue = true)]
        public bool ExcludeSystemFolders {
            get { return (bool)this["excludeSystemFolders"]; }
            set { this["excludeSystemFolders"] = value; }
        }

        [ConfigurationProperty("fileMask", IsRequired = false, DefaultValue = "*.jpg")]
        public string FileMask {
            get { return (string)this["fileMask"]; }
            set { this["fileMask"] = value; }
        }

        [ConfigurationProperty("folderMask", IsRequired = false, DefaultValue = "*.*")]
        public string FolderMask {
            get { return (string)this["folderMask"]; }
            set { this["folderMask"] = value; }
        }

    }
}
