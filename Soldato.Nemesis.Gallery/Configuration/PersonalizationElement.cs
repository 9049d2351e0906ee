using System.Configuration;

namespace Soldato.Nemesis.Gallery.Configuration {
    public class PersonalizationElement : ConfigurationElement {
        [ConfigurationProperty("title", IsRequired = false, DefaultValue = "Nemesis Gallery")]
        public string Title {
            get { return (string)this["title"]; }
            set { this["title"] = value; }
        }

        [ConfigurationProperty("copyrightText", IsRequired = false, DefaultValue = "(c) Soldato, 2008")]
        public string CopyrightText {
            get { return (string)this["copyrightText"]; }
            set { this["copyrightText"] = value; }
        }

        [ConfigurationProperty("copyrightLink", IsRequired = false, DefaultValue = "http://www.soldato.example/")]
        public string CopyrightLink {
            get { return (string)this["copyrightLink"]; }
            set { this["copyrightLink"] = value; }
        }

        /// <summary>
        /// The default starts with a slash, so it is rooted at the site rather than at the
        /// application.
        /// </summary>
        [ConfigurationProperty("styleSheet", IsRequired = false, DefaultValue = "/_Static/Default/silver.css")]
        public string StyleSheet {
            get { return (string)this["styleSheet"]; }
            set { this["styleSheet"] = value; }
        }
    }
}
