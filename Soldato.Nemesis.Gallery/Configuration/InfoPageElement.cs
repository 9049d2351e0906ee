/*
 * A configuration element with five optional attributes, each read and written through the base
 * ConfigurationElement indexer, so an attribute left out of the config yields its declared
 * default.
 */
using System;
using System.Configuration;

namespace Soldato.Nemesis.Gallery.Configuration {
    public class InfoPageElement : ConfigurationElement {
        /// <summary>
        /// Getters cast the indexer value straight to the property type, which works for unset
        /// attributes because every property declares a default of that type.
        /// </summary>
        [ConfigurationProperty("enabled", IsRequired = false, DefaultValue = true)]
        public bool Enabled {
            get { return (bool)base["enabled"]; }
            set { base["enabled"] = value; }
        }

        [ConfigurationProperty("template", IsRequired = false, DefaultValue = "~/App_Data/Templates/Default/InfoPage.xsl")]
        public String Template {
            get { return (string)base["template"]; }
            set { base["template"] = value; }
        }

        /// <summary>
        /// Validation rejects negative timeouts when the value is loaded or assigned; zero is
        /// accepted.
        /// </summary>
        [IntegerValidator(MinValue = 0)]
        [ConfigurationProperty("cacheTimeout", IsRequired = false, DefaultValue = 60)]
        public int CacheTimeout {
            get { return (int)base["cacheTimeout"]; }
            set { base["cacheTimeout"] = value; }
        }

        [ConfigurationProperty("varyByParams", IsRequired = false, DefaultValue = false)]
        public bool VaryByParams {
            get { return (bool)base["varyByParams"]; }
            set { base["varyByParams"] = value; }
        }

        [ConfigurationProperty("dependOnFolder", IsRequired = false, DefaultValue = true)]
        public bool DependOnFolder {
            get { return (bool)base["dependOnFolder"]; }
            set { base["dependOnFolder"] = value; }
        }
    }


}
