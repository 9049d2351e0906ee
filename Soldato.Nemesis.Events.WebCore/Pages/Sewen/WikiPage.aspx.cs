/*
 * Code-behind for a wiki page whose load handler does nothing.
 */
using System;
using System.Web.UI;

namespace Soldato.Nemesis.Events.WebCore.Pages.Sewen {
    public partial class WikiPage : Page {

        protected void Page_Load(object sender, EventArgs e) {
        }
    }

}
