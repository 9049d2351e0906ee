using System;
using System.Web.UI.WebControls;
using Soldato.Sewen;

namespace Soldato.Nemesis.Events.WebCore.Pages.Sewen {
    public class PageEdit : System.Web.UI.Page {

        /// <summary>
        /// The form and its saving live in the markup; a saved page is shown under its (maybe new) slug.
        /// </summary>
        protected void PageFormView_ItemUpdated(object sender, FormViewUpdatedEventArgs e) {
            this.Response.RedirectToRoute("WikiPage", new { slug = SewenPage.GetSlug((string)e.NewValues["Title"]) });
        }
    }
}
