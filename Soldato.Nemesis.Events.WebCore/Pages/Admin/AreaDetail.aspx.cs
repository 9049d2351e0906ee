/*
 * Code-behind for an admin area detail page; it only declares its EntityDataSource field and
 * leaves Page_Load empty.
 */
using System;
using System.Web;
using System.Web.UI;
using Soldato.Nemesis.Events.Data;
using Soldato.Sewen;

namespace Soldato.Nemesis.Events.WebCore.Pages.Admin {
    public class AreaDetail : System.Web.UI.Page {
        protected System.Web.UI.WebControls.EntityDataSource EntityDataSourceItem;

        protected void Page_Load(object sender, EventArgs e) {
        }
    }
}
