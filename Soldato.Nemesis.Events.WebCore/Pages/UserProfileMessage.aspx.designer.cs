namespace Soldato.Nemesis.Events.WebCore.Pages {
    public partial class UserProfileMessage {
        protected global::System.Web.UI.WebControls.MultiView MultiViewPage;
        protected global::System.Web.UI.WebControls.View ViewForm;
        protected global::System.Web.UI.WebControls.TextBox SenderEmailTextBox;
        protected global::System.Web.UI.WebControls.TextBox BodyTextBox;
        protected global::Soldato.Web.UI.WebControls.ReCaptchaImage ReCaptcha;
        protected global::System.Web.UI.WebControls.Button ButtonSendMessage;
        protected global::System.Web.UI.WebControls.View ViewMessage;
        protected global::System.Web.UI.WebControls.View ViewError;
    }
}
