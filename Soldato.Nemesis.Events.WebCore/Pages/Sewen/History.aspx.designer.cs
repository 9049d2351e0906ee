namespace Soldato.Nemesis.Events.WebCore.Pages.Sewen {
    public partial class History {
        protected global::System.Web.UI.WebControls.ObjectDataSource HeaderObjectDataSource;
        protected global::System.Web.UI.WebControls.ObjectDataSource HistoryObjectDataSource;
    }
}
