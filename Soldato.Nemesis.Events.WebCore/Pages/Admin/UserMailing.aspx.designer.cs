namespace Soldato.Nemesis.Events.WebCore.Pages.Admin {
    public partial class UserMailing {
        protected global::System.Web.UI.WebControls.MultiView MultiViewPage;
        protected global::System.Web.UI.WebControls.View ViewForm;
        protected global::System.Web.UI.WebControls.DropDownList RecipientsList;
        protected global::System.Web.UI.WebControls.TextBox SubjectTextBox;
        protected global::System.Web.UI.WebControls.TextBox BodyTextBox;
        protected global::System.Web.UI.WebControls.CheckBox ReplyToMeCheckBox;
        protected global::System.Web.UI.WebControls.Button ButtonSend;
        protected global::System.Web.UI.WebControls.View ViewMessage;
        protected global::System.Web.UI.WebControls.Literal MessageLiteral;
    }
}
