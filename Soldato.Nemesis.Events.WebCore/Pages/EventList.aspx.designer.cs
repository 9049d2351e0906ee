namespace Soldato.Nemesis.Events.WebCore.Pages {
    public partial class EventList {
        protected global::System.Web.UI.WebControls.ListView ListViewEvents;
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSourceEvents;
    }
}
