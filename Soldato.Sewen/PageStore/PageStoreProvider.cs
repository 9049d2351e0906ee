/*
 * Abstract base for page stores plugged in through the provider model; concrete providers
 * implement loading, deletion, saving, version listing and title search. Two virtual overloads
 * only fill in defaults and delegate: an unversioned load asks for the version at the current
 * local time, and a title search without a mode uses Contains.
 */
using System;
using System.Configuration.Provider;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Soldato.Sewen.PageStore {
    public abstract class PageStoreProvider : ProviderBase {

        public virtual SewenPage LoadPage(string name) {
            return this.LoadPage(name, DateTime.Now);
        }

        public abstract SewenPage LoadPage(string name, DateTime version);

        public abstract bool DeletePage(string name);

        public abstract bool DeletePage(string name, DateTime version);

        public abstract IEnumerable<SewenPage> LoadPageVersions(string name);

        public abstract void SavePage(SewenPage page);

        public virtual IEnumerable<SewenPage> FindPagesByTitle(string searchString) {
            return this.FindPagesByTitle(searchString, StringSearchMode.Contains);
        }

        public abstract IEnumerable<SewenPage> FindPagesByTitle(string searchString, StringSearchMode mode);

    }
}
