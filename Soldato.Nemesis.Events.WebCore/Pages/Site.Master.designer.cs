namespace Soldato.Nemesis.Events.WebCore.Pages {
    public partial class Site {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.HyperLink HomeLink;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder MainCPH;
        protected global::System.Web.UI.WebControls.Literal LiteralBuild;
    }
}
