/*
 * Maps a configuration element with optional salt and method attributes; salt defaults to an empty
 * string and method defaults to SHA512.
 */
using System.Configuration;

namespace Soldato.Web.Configuration {
	public class HashElement : ConfigurationElement {

		[ConfigurationProperty("salt", IsRequired = false, DefaultValue = "")]
		public string Salt {
			get { return (string)this["salt"]; }
			set { this["salt"] = value; }
		}

		[ConfigurationProperty("method", IsRequired = false, DefaultValue = Hash.HashMethod.SHA512)]
		public Hash.HashMethod Method {
			get { return (Hash.HashMethod)this["method"]; }
			set { this["method"] = value; }
		}

	}
}
