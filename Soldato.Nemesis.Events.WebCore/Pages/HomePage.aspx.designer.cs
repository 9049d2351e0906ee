namespace Soldato.Nemesis.Events.WebCore.Pages {
    public partial class HomePage {
        protected global::System.Web.UI.WebControls.FormView PageFormView;
        protected global::System.Web.UI.WebControls.ObjectDataSource PageObjectDataSource;
        protected global::System.Web.UI.WebControls.ListView ListViewEvents;
    }
}
