/*
 * Code-behind for an admin area list page; Page_Load adds no behavior.
 */
using System;
using System.Web.UI;

namespace Soldato.Nemesis.Events.WebCore.Pages.Admin {
    public partial class AreaList : System.Web.UI.Page {

        protected void Page_Load(object sender, EventArgs e) {
        }
    }
}
