/*
 * Ends the forms-authentication session and redirects the browser to the route named HomePage.
 */
using System.ServiceModel;
using System.Web;
using Soldato.Nemesis.Events.Data;
using System.Web.Security;

namespace Soldato.Nemesis.Events.WebCore.Handlers {
    public class LogoutHandler : IHttpHandler {

        /// <summary>
        /// No per-request state is held, so ASP.NET may reuse one instance for every request.
        /// </summary>
        public bool IsReusable {
            get {
                return true;
            }
        }

        public void ProcessRequest(HttpContext context) {
            FormsAuthentication.SignOut();
            context.Response.RedirectToRoute("HomePage");
        }
    }
}
