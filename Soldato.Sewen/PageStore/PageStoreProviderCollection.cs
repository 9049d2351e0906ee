/*
 * Typed provider list that admits only PageStoreProvider instances, throwing on null or any other
 * provider type, and returns entries already cast; an unknown name yields null from the base
 * lookup.
 */
using System;
using System.Configuration.Provider;

namespace Soldato.Sewen.PageStore {
    public class PageStoreProviderCollection : ProviderCollection {
        public override void Add(ProviderBase provider) {
            if (provider == null) throw new ArgumentNullException("The provider parameter cannot be null.");
            if (!(provider is PageStoreProvider)) throw new ArgumentException("The provider parameter must be of type PageStoreProvider.");
            base.Add(provider);
        }

        public new PageStoreProvider this[string name] {
            get { return (PageStoreProvider)base[name]; }
        }

    }
}
