/*
 * Loads the soldato.web/utils configuration section, or a fresh default instance when it is absent
 * or of another type, and exposes its hash element.
 */
using System.Configuration;

namespace Soldato.Web.Configuration {
	internal class UtilsSection : ConfigurationSection {

		private const string ConfigurationPath = "soldato.web/utils";

		public static UtilsSection GetCurrentOrDefault() {
			return ConfigurationManager.GetSection(ConfigurationPath) as UtilsSection ?? new UtilsSection();
		}

		[ConfigurationProperty("hash", IsRequired = false)]
		public HashElement Hash {
			get { return this["hash"] as HashElement; }
			set { this["hash"] = value; }
		}

	}
}
