/*
 * Collection of configured template parameters that creates TemplateParameterElement entries and
 * keys them by Name alone, so the namespace plays no part in the key.
 */
using System.Configuration;

namespace Soldato.Nemesis.Gallery.Configuration {
    public class TemplateParameterCollection : ConfigurationElementCollection {
        protected override ConfigurationElement CreateNewElement() {
            return new TemplateParameterElement();
        }

        protected override object GetElementKey(ConfigurationElement element) {
            return ((TemplateParameterElement)element).Name;
        }
    }


}
