/*
 * Code-behind for the login page; it declares the Login control and adds no load logic.
 */
using System;
using System.Web.UI;
using System.Web.Security;

namespace Soldato.Nemesis.Events.WebCore.Pages {
    public class Login : Page {
        protected System.Web.UI.WebControls.Login LoginControl;

        protected void Page_Load(object sender, EventArgs e) {
        }
    }

}
