namespace Soldato.Nemesis.Events.WebCore.Pages.Admin {
    public partial class EventList {
        protected global::System.Web.UI.WebControls.ListView ListViewEvents;
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSourceEvents;
    }
}
