/*
 * Describes one named thumbnail size as a width, a height and a background colour.
 * ThumbnailHandler picks an entry by name and passes its size and colour to the resize step.
 */
using System.Configuration;
using System.Drawing;

namespace Soldato.Nemesis.Gallery.Configuration {
    public class SizeElement : ConfigurationElement {

        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }

        /// <summary>
        /// Both width and height are validated to lie between 50 and 5000.
        /// </summary>
        [ConfigurationProperty("width", IsRequired = true, DefaultValue = 50), IntegerValidator(MinValue = 50, MaxValue = 5000)]
        public int Width {
            get { return (int)this["width"]; }
            set { this["width"] = value; }
        }

        [ConfigurationProperty("height", IsRequired = true, DefaultValue = 50), IntegerValidator(MinValue = 50, MaxValue = 5000)]
        public int Height {
            get { return (int)this["height"]; }
            set { this["height"] = value; }
        }

        /// <summary>
        /// The configured string is converted to a Color. Transparent, the default, makes the
        /// handler call the Resize overload without a colour, while any other value is passed to
        /// the overload that takes one.
        /// </summary>
        [ConfigurationProperty("backgroundColor", IsRequired = false, DefaultValue = "Transparent")]
        public System.Drawing.Color BackgroundColor {
            get { return (System.Drawing.Color)this["backgroundColor"]; }
            set { this["backgroundColor"] = value; }
        }

    }
}
