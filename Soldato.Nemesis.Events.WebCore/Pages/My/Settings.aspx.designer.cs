namespace Soldato.Nemesis.Events.WebCore.Pages.My {
    public partial class Settings {
        protected global::System.Web.UI.WebControls.Literal LiteralChange;
        protected global::System.Web.UI.WebControls.Literal LiteralChangeEmail;
        protected global::System.Web.UI.WebControls.Literal LiteralInvalidCode;
        protected global::System.Web.UI.WebControls.Literal LiteralEmailChanged;
        protected global::System.Web.UI.WebControls.TextBox DisplayNameTextBox;
        protected global::System.Web.UI.WebControls.TextBox EmailTextBox;
        protected global::System.Web.UI.WebControls.TextBox CommentTextBox;
        protected global::System.Web.UI.WebControls.Button ButtonProfileSubmit;
        protected global::System.Web.UI.WebControls.Button ButtonProfileCancel;
        protected global::System.Web.UI.WebControls.Literal LiteralEmailPrefsChanged;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxSingle;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxDaily;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxWeekly;
        protected global::System.Web.UI.WebControls.CheckBoxList WatchedAreaList;
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSourceAreas;
        protected global::System.Web.UI.WebControls.Button ButtonEmailSubmit;
        protected global::System.Web.UI.WebControls.Button ButtonEmailCancel;
        protected global::System.Web.UI.WebControls.ChangePassword ChangePassword;
    }
}
