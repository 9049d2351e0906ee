/*
 * Describes the store element: the name of the provider to use by default, which must be present
 * whenever the element is read, and a standard provider list that accepts add, remove and clear
 * entries.
 */
using System.Configuration;

namespace Soldato.Sewen.Configuration {

    public class StoreElement : ConfigurationElement {

        [ConfigurationProperty("defaultProvider", IsRequired = true)]
        public string DefaultProvider {
            get { return (string)this["defaultProvider"]; }
            set { this["defaultProvider"] = value; }
        }

        [ConfigurationProperty("providers")]
        public ProviderSettingsCollection Providers {
            get { return (ProviderSettingsCollection)this["providers"]; }
            set { this["providers"] = value; }
        }

    }

}
