/*
 * On every load, postbacks included, the text in BodyTextBoxHtml is copied into the
 * WikiMarkupSandbox control's Text.
 */
using System;
using System.Net.Mail;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Web;
using System.Web.UI.WebControls;
using Soldato.MailToolkit;

namespace Soldato.Nemesis.Events.WebCore.Pages.Sewen {
    public partial class Sandbox : System.Web.UI.Page {

        protected void Page_Load(object sender, EventArgs e) {
            this.WikiMarkupSandbox.Text = this.BodyTextBoxHtml.Text;
        }

    }
}
