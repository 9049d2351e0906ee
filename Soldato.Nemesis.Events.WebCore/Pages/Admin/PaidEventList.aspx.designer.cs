namespace Soldato.Nemesis.Events.WebCore.Pages.Admin {
    public partial class PaidEventList {
        protected global::System.Web.UI.WebControls.ListView ListViewEvents;
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSourceEvents;
        protected global::System.Web.UI.WebControls.ListView ListViewAccounting;
    }
}
