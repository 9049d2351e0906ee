namespace Soldato.Nemesis.Events.WebCore.Pages.Sewen {
    public partial class Sandbox {
        protected global::System.Web.UI.WebControls.TextBox BodyTextBoxHtml;
        protected global::Soldato.Nemesis.Events.WebCore.Controls.WikiMarkup WikiMarkupSandbox;
    }
}
