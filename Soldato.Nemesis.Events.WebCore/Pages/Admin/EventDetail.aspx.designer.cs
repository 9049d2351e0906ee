namespace Soldato.Nemesis.Events.WebCore.Pages.Admin {
    public partial class EventDetail {
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSourceEvent;
    }
}
