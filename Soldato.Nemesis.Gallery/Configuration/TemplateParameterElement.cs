/*
 * One XSLT parameter taken from configuration, which ConfiguredXsltArgumentList adds with its
 * name, namespace URI and string value.
 */
using System.Configuration;

namespace Soldato.Nemesis.Gallery.Configuration {
    public class TemplateParameterElement : ConfigurationElement {
        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }

        [ConfigurationProperty("value", IsRequired = true)]
        public string Value {
            get { return (string)this["value"]; }
            set { this["value"] = value; }
        }

        /// <summary>
        /// With the empty default, the parameter is added in no namespace, so the template declares
        /// it without a prefix.
        /// </summary>
        [ConfigurationProperty("namespace", IsRequired = false, DefaultValue = "")]
        public string Namespace {
            get { return (string)this["namespace"]; }
            set { this["namespace"] = value; }
        }
    }
}
