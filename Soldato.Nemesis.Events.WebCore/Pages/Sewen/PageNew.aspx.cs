using System;
using System.Web.UI.WebControls;
using Soldato.Sewen;

namespace Soldato.Nemesis.Events.WebCore.Pages.Sewen {
    public class PageNew : System.Web.UI.Page {

        /// <summary>
        /// The form and its saving live in the markup; the new page is shown once saved.
        /// </summary>
        protected void PageFormView_ItemInserted(object sender, FormViewInsertedEventArgs e) {
            this.Response.RedirectToRoute("WikiPage", new { slug = SewenPage.GetSlug((string)e.Values["Title"]) });
        }
    }
}
