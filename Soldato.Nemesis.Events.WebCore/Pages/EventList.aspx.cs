/*
 * Code-behind for the public event list page; Page_Load is empty.
 */
using System;

namespace Soldato.Nemesis.Events.WebCore.Pages {
    public partial class EventList : System.Web.UI.Page {

        protected void Page_Load(object sender, EventArgs e) {

        }
    }
}
