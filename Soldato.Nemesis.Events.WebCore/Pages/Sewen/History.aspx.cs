/*
 * Code-behind with an empty Page_Load; the page declares two ObjectDataSource controls for its
 * content.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using Soldato.Nemesis.Events.Data;
using System.ServiceModel;

namespace Soldato.Nemesis.Events.WebCore.Pages.Sewen {
    public partial class History : System.Web.UI.Page {

        protected void Page_Load(object sender, EventArgs e) {
        }
    }
}
