namespace Soldato.Nemesis.Events.WebCore.Pages {
    public partial class Registration {
        protected global::System.Web.UI.WebControls.MultiView MultiViewPage;
        protected global::System.Web.UI.WebControls.View ViewStep1;
        protected global::System.Web.UI.WebControls.TextBox EmailTextBox;
        protected global::System.Web.UI.WebControls.Button ButtonSubmitStep1;
        protected global::System.Web.UI.WebControls.View ViewStep2;
        protected global::System.Web.UI.WebControls.Literal LiteralVerify;
        protected global::System.Web.UI.WebControls.View ViewStep3;
        protected global::System.Web.UI.WebControls.Literal LiteralVerified;
        protected global::System.Web.UI.WebControls.TextBox DisplayNameTextBox;
        protected global::System.Web.UI.WebControls.TextBox UserNameTextBox;
        protected global::System.Web.UI.WebControls.TextBox PasswordTextBox;
        protected global::System.Web.UI.WebControls.TextBox PasswordAgainTextBox;
        protected global::System.Web.UI.WebControls.Button ButtonSubmitStep3;
        protected global::System.Web.UI.WebControls.View ViewError;
        protected global::System.Web.UI.WebControls.Literal LiteralErrorCodeInvalid;
        protected global::System.Web.UI.WebControls.Literal LiteralErrorDuplicateEmail;
        protected global::System.Web.UI.WebControls.Literal LiteralErrorDuplicateUserName;
        protected global::System.Web.UI.WebControls.Literal LiteralErrorOther;
    }
}
