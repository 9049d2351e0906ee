namespace Soldato.Nemesis.Events.WebCore.Pages {
    public partial class UserProfile {
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSourceUser;
    }
}
