namespace Soldato.Nemesis.Events.WebCore.Pages.Admin {
    public partial class UserDetail {
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSourceUser;
    }
}
