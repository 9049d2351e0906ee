namespace Soldato.Nemesis.Events.WebCore.Pages {
    public partial class PasswordReset {
        protected global::System.Web.UI.WebControls.MultiView MultiViewPage;
        protected global::System.Web.UI.WebControls.View ViewStep1;
        protected global::System.Web.UI.WebControls.TextBox UserTextBox;
        protected global::System.Web.UI.WebControls.Button ButtonSubmitStep1;
        protected global::System.Web.UI.WebControls.View ViewStep2;
        protected global::System.Web.UI.WebControls.View ViewStep3;
        protected global::System.Web.UI.WebControls.Literal LiteralPrompt;
        protected global::System.Web.UI.WebControls.TextBox PasswordTextBox;
        protected global::System.Web.UI.WebControls.TextBox PasswordAgainTextBox;
        protected global::System.Web.UI.WebControls.Button ButtonSubmitStep3;
        protected global::System.Web.UI.WebControls.View ViewError;
        protected global::System.Web.UI.WebControls.Literal LiteralErrorUserNotFound;
        protected global::System.Web.UI.WebControls.Literal LiteralErrorCodeInvalid;
    }
}
