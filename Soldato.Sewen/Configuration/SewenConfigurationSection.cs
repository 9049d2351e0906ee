using System.Configuration;
using Soldato.Sewen.Configuration;

namespace Soldato.Sewen.Configuration {
    /// <summary>
    /// Registered under the section name "soldato.sewen"; both child elements are optional.
    /// </summary>
    public class SewenConfigurationSection : ConfigurationSection {

        /// <summary>
        /// Holds the page store provider list and which one is the default.
        /// </summary>
        [ConfigurationProperty("store")]
        public StoreElement Store {
            get { return (StoreElement)this["store"]; }
            set { this["store"] = value; }
        }

        [ConfigurationProperty("wikiLink")]
        public WikiLinkElement WikiLink {
            get { return (WikiLinkElement)this["wikiLink"]; }
            set { this["wikiLink"] = value; }
        }

    }
}
