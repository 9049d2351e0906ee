/*
 * Describes the wikiLink element, whose four attributes are all optional and fall back to their
 * declared defaults when left out of the configuration file, so reading any of them never yields
 * an unset value.
 */
using System.Configuration;

namespace Soldato.Sewen.Configuration {
    public class WikiLinkElement : ConfigurationElement {

        [ConfigurationProperty("resolveMode", DefaultValue = LinkResolveMode.Format, IsRequired = false)]
        public LinkResolveMode ResolveMode {
            get { return (LinkResolveMode)this["resolveMode"]; }
            set { this["resolveMode"] = value; }
        }

        /// <summary>
        /// The {0} placeholder is a composite-format slot, and the leading ~ marks an
        /// application-relative path in ASP.NET.
        /// </summary>
        [ConfigurationProperty("formatString", DefaultValue = "~/Default.aspx?page={0}", IsRequired = false)]
        public string FormatString {
            get { return (string)this["formatString"]; }
            set { this["formatString"] = value; }
        }

        [ConfigurationProperty("routeName", DefaultValue = "SewenWikiPage", IsRequired = false)]
        public string RouteName {
            get { return (string)this["routeName"]; }
            set { this["routeName"] = value; }
        }

        [ConfigurationProperty("slugValueName", DefaultValue = "slug", IsRequired = false)]
        public string SlugValueName {
            get { return (string)this["slugValueName"]; }
            set { this["slugValueName"] = value; }
        }

    }
}
