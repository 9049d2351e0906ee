using System.Web;
using System.Web.Configuration;

namespace Soldato.Nemesis.Events.WebCore {
    /// <summary>
    /// Mono's default provider copies only the capability values of the App_Browsers result into a new
    /// object and so drops the control adapters registered there; this one hands the result on whole.
    /// </summary>
    public class AppBrowsersCapabilitiesProvider : HttpCapabilitiesProvider {
        public override HttpBrowserCapabilities GetBrowserCapabilities(HttpRequest request) {
            return (HttpBrowserCapabilities)HttpCapabilitiesBase.GetConfigCapabilities(null, request);
        }
    }
}
