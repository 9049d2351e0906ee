namespace Soldato.Nemesis.Events.WebCore.Pages {
    public partial class EventDetail {
        protected global::System.Web.UI.WebControls.FormView FormViewEvent;
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSourceEvent;
    }
}
