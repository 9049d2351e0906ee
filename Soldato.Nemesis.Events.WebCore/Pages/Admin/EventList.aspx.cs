/*
 * Code-behind for an admin event list page; Page_Load performs no work.
 */
using System;

namespace Soldato.Nemesis.Events.WebCore.Pages.Admin {
    public partial class EventList : System.Web.UI.Page {
        protected void Page_Load(object sender, EventArgs e) {

        }
    }
}
