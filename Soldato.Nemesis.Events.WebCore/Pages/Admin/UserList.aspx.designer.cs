namespace Soldato.Nemesis.Events.WebCore.Pages.Admin {
    public partial class UserList {
        protected global::Soldato.Web.UI.WebControls.IconLinkButton ButtonSearch;
        protected global::System.Web.UI.WebControls.TextBox TextBoxQuery;
        protected global::System.Web.UI.WebControls.ListView ListViewUsers;
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSourceUsers;
    }
}
