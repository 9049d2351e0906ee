// Stands in for System.Web.UI.WebControls.EntityDataSource from .NET's System.Web.Entity.dll,
// which Mono does not ship: a declarative data source over an Entity Framework 4 ObjectContext.
// Only the members the site's markup uses: ConnectionString, DefaultContainerName, EntitySetName,
// Where with WhereParameters, OrderBy, Include, EnableInsert/EnableUpdate.
using System.Collections;
using System.ComponentModel;
using System.Web.UI;

namespace System.Web.UI.WebControls {
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class EntityDataSource : DataSourceControl {
        private EntityDataSourceView view;
        private ParameterCollection whereParameters;

        /// <summary>
        /// Entity connection string, usually "name=..." of an entry in connectionStrings.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Name of the entity container the entity set belongs to.
        /// </summary>
        public string DefaultContainerName { get; set; }

        /// <summary>
        /// Entity set to read and write.
        /// </summary>
        public string EntitySetName { get; set; }

        /// <summary>
        /// Entity SQL predicate over "it", with @name parameters taken from WhereParameters.
        /// </summary>
        public string Where { get; set; }

        /// <summary>
        /// Entity SQL ordering over "it", e.g. "it.DateBegin DESC".
        /// </summary>
        public string OrderBy { get; set; }

        /// <summary>
        /// Comma-separated navigation paths loaded with the entities, e.g. "Venue.Area, OwnerUser".
        /// </summary>
        public string Include { get; set; }

        public bool EnableInsert { get; set; }

        public bool EnableUpdate { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [MergableProperty(false)]
        [DefaultValue(null)]
        public ParameterCollection WhereParameters {
            get {
                if (this.whereParameters == null) {
                    this.whereParameters = new ParameterCollection();
                    // A changed parameter value makes the bound controls select again.
                    this.whereParameters.ParametersChanged += (s, e) => this.GetView().RaiseChanged();
                    if (this.IsTrackingViewState) ((IStateManager)this.whereParameters).TrackViewState();
                }
                return this.whereParameters;
            }
        }

        protected override void OnInit(EventArgs e) {
            base.OnInit(e);
            if (this.Page != null) this.Page.LoadComplete += (s, args) => this.WhereParameters.UpdateValues(this.Context, this);
        }

        protected override void OnUnload(EventArgs e) {
            if (this.view != null) this.view.DisposeContext();
            base.OnUnload(e);
        }

        protected override DataSourceView GetView(string viewName) {
            return this.GetView();
        }

        protected override ICollection GetViewNames() {
            return new[] { this.GetView().Name };
        }

        private EntityDataSourceView GetView() {
            if (this.view == null) this.view = new EntityDataSourceView(this, this.EntitySetName ?? "DefaultView");
            return this.view;
        }

        protected override void TrackViewState() {
            base.TrackViewState();
            if (this.whereParameters != null) ((IStateManager)this.whereParameters).TrackViewState();
        }

        protected override object SaveViewState() {
            var own = base.SaveViewState();
            var parameters = this.whereParameters == null ? null : ((IStateManager)this.whereParameters).SaveViewState();
            return own == null && parameters == null ? null : new Pair(own, parameters);
        }

        protected override void LoadViewState(object savedState) {
            if (savedState == null) return;
            var pair = (Pair)savedState;
            base.LoadViewState(pair.First);
            if (pair.Second != null) ((IStateManager)this.WhereParameters).LoadViewState(pair.Second);
        }
    }
}
