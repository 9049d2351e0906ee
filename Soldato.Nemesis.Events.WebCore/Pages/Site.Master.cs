/*
 * Master page logic that shows the build id, appends a version string to local stylesheet and
 * script URLs so that a new version string makes browsers fetch fresh copies, and sets the page
 * title. Page_Load attaches both handlers, so they run only on requests where the master's Load
 * fires.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Soldato.Nemesis.Events.Data;
using System.Web.Security;
using System.Security.Principal;
using System.Web.UI;

namespace Soldato.Nemesis.Events.WebCore.Pages {
    public partial class Site : System.Web.UI.MasterPage {

        protected void Page_Load(object sender, EventArgs e) {
            this.Page.PreRenderComplete += new EventHandler(Page_PreRenderComplete);
            this.PreRender += new EventHandler(Site_PreRender);
        }

        private void Site_PreRender(object sender, EventArgs e) {
            // Set up build string
            this.LiteralBuild.Text = Global.VersionIdString;

            // Disable caching for CSS files
            var cacheableCssLinks = from c in this.Page.Header.Controls.OfType<System.Web.UI.HtmlControls.HtmlLink>()
                                     where "stylesheet".Equals(c.Attributes["rel"], StringComparison.OrdinalIgnoreCase)
                                     && !Regex.IsMatch(c.Href, @"^(http(s)?:)?//")
                                     && !c.Href.Contains(@"?")
                                     select c;
            foreach (var c in cacheableCssLinks) {
                c.Href += "?" + Global.WebVersionString;
            }

            // Disable caching for scripts
            var scriptManager = System.Web.UI.ScriptManager.GetCurrent(this.Page);
            if (null != scriptManager) {
                // Entries without a Path (for example, name-based script references) are excluded,
                // and the same local, query-free rule then applies.
                var cacheableScripts = from sr in scriptManager.Scripts
                                       where null != sr.Path
                                       && !Regex.IsMatch(sr.Path, @"^(http(s)?:)?//")
                                       && !sr.Path.Contains(@"?")
                                       select sr;
                foreach (var sr in cacheableScripts) {
                    sr.Path += "?" + Global.WebVersionString;
                }
            }
        }

        void Page_PreRenderComplete(object sender, EventArgs e) {
            // sender is the content page, since this handler was attached to
            // Page.PreRenderComplete.
            var thePage = sender as System.Web.UI.Page;

            // The home page gets a fixed full title, and a null NavigateUrl makes the home link
            // render without a target; every other page has the site suffix appended to its own
            // title.
            if (thePage.AppRelativeVirtualPath.Equals("~/Pages/HomePage.aspx", StringComparison.InvariantCultureIgnoreCase)) {
                this.HomeLink.NavigateUrl = null;
                thePage.Title = @"GeekCore - kalendář akcí pro vývojáře a IT profesionály";
            } else {
                thePage.Title += @" | GeekCore";
            }
        }

    }
}
