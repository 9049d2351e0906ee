/*
 * Thumbnail settings that also form the collection of named SizeElement entries, keyed by Name.
 * ThumbnailHandler reads the switch, the default size name and the cache timeout from here, then
 * searches the entries for the requested size.
 */
using System.Configuration;

namespace Soldato.Nemesis.Gallery.Configuration {
    public class ThumbnailsElement : ConfigurationElementCollection {

        #region Public properties

        [ConfigurationProperty("enabled", IsRequired = false, DefaultValue = true)]
        public bool Enabled {
            get { return (bool)this["enabled"]; }
            set { this["enabled"] = value; }
        }


        /// <summary>
        /// Names the entry used when a request has no Q parameter. The empty default normally
        /// matches no entry, so the handler falls back to its built-in white 150×150 size.
        /// </summary>
        [ConfigurationProperty("defaultSize", IsRequired = true, DefaultValue = "")]
        public string DefaultSize {
            get { return (string)this["defaultSize"]; }
            set { this["defaultSize"] = value; }
        }

        [ConfigurationProperty("cacheTimeout", IsRequired = false, DefaultValue = 60), IntegerValidator(MinValue = 0)]
        public int CacheTimeout {
            get { return (int)this["cacheTimeout"]; }
            set { this["cacheTimeout"] = value; }
        }
        #endregion

        protected override ConfigurationElement CreateNewElement() {
            return new SizeElement();
        }

        protected override object GetElementKey(ConfigurationElement element) {
            return ((SizeElement)element).Name;
        }
    }
}
