namespace Soldato.Nemesis.Events.WebCore.Pages.Admin {
    public partial class AreaList {
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSourceList;
    }
}
