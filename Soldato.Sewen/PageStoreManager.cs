/*
 * Static facade over the configured page stores. The static constructor runs once before first
 * use, reads the soldato.sewen section, builds every listed provider, freezes the collection and
 * picks the default by name; each public method then forwards to that default provider. A failure
 * during that setup surfaces as a TypeInitializationException on first access to the class.
 */
using System;
using Soldato.Sewen.Configuration;
using Soldato.Sewen.PageStore;
using System.Configuration;
using System.Configuration.Provider;
using System.Collections.Generic;
using System.Web.Configuration;

namespace Soldato.Sewen {
    public static class PageStoreManager {

        static PageStoreManager() {
            var settings = ConfigurationManager.GetSection("soldato.sewen") as SewenConfigurationSection;
            // A missing section or an empty provider list aborts initialization, so no method can
            // run without at least one configured provider.
            if (settings == null || settings.Store.Providers == null || settings.Store.Providers.Count == 0) throw new ProviderException("No page store providers specified");
            Providers = new PageStoreProviderCollection();
            ProvidersHelper.InstantiateProviders(settings.Store.Providers, Providers, typeof(PageStoreProvider));
            // Freezing after instantiation makes later Add calls throw, keeping Providers fixed
            // for the life of the process.
            Providers.SetReadOnly();
            DefaultProvider = Providers[settings.Store.DefaultProvider];
        }

        public static PageStoreProvider DefaultProvider { get; private set; }

        public static PageStoreProviderCollection Providers { get; private set; }

        public static SewenPage LoadPage(string name) {
            return DefaultProvider.LoadPage(name);
        }

        public static SewenPage LoadPage(string name, DateTime version) {
            return DefaultProvider.LoadPage(name, version);
        }

        public static SewenPage LoadPage(string name, string versionString) {
            DateTime version;
            // Versions arrive as 17 digits, year down to milliseconds, read as local time; a null
            // or malformed string falls back to now, the same result as the unversioned load.
            if (!DateTime.TryParseExact(versionString, "yyyyMMddHHmmssfff", null, System.Globalization.DateTimeStyles.AssumeLocal, out version)) {
                version = DateTime.Now;
            }

            return DefaultProvider.LoadPage(name, version);
        }

        public static bool DeletePage(string name) {
            return DefaultProvider.DeletePage(name);
        }

        public static bool DeletePage(string name, DateTime version) {
            return DefaultProvider.DeletePage(name, version);
        }

        public static void SavePage(SewenPage page) {
            DefaultProvider.SavePage(page);
        }

        public static IEnumerable<SewenPage> LoadPageVersions(string name) {
            return DefaultProvider.LoadPageVersions(name);
        }

        public static IEnumerable<SewenPage> FindPagesByTitle(string searchString) {
            return DefaultProvider.FindPagesByTitle(searchString);
        }

        public static IEnumerable<SewenPage> FindPagesByTitle(string searchString, StringSearchMode mode) {
            return DefaultProvider.FindPagesByTitle(searchString, mode);
        }

    }
}
