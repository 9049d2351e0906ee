namespace Soldato.Nemesis.Events.WebCore.Pages.Sewen {
    public partial class WikiPage {
        protected global::System.Web.UI.WebControls.FormView PageFormView;
        protected global::System.Web.UI.WebControls.ObjectDataSource PageObjectDataSource;
    }
}
