/*
 * Admin user search page that keeps its search text in the URL. Clicking search redirects back to
 * this route with a Query parameter, and the first, non-postback load copies that parameter into
 * the text box.
 */
using System;
using System.Web.UI;

namespace Soldato.Nemesis.Events.WebCore.Pages.Admin {
    public partial class UserList : System.Web.UI.Page {

        protected void Page_Load(object sender, EventArgs e) {
            if (!this.IsPostBack) this.TextBoxQuery.Text = this.Request.QueryString["Query"];
        }

        protected void ButtonSearch_Click(object sender, EventArgs e) {
            // UrlEncode keeps spaces or characters such as & in the typed text from breaking the
            // query string.
            this.Response.Redirect(this.GetRouteUrl("AdminUserList", null) + "?Query=" + this.Server.UrlEncode(this.TextBoxQuery.Text));
        }
    }
}
