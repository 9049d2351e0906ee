/*
 * Builds the argument list handed to the XSL templates, adding parameters in a fixed order.
 * Configured parameters come first. When forwarding is requested, every named query-string field
 * and form field follows, each group in its own namespace. Last come the current local time and
 * the host name. XsltArgumentList rejects a second parameter with the same name and namespace, so
 * a configured parameter that repeats a later one makes construction throw.
 */
using System;
using System.Web;
using System.Xml;
using System.Xml.Xsl;

namespace Soldato.Nemesis.Gallery {
    public class ConfiguredXsltArgumentList : XsltArgumentList {

        public const string NamespaceDynamic = "http://schemas.soldato.cz/Nemesis/Gallery/XsltArguments#Dynamic";
        public const string NamespaceQueryString = "http://schemas.soldato.cz/XML4web/Arguments#QueryString";
        public const string NamespaceFormFields = "http://schemas.soldato.cz/XML4web/Arguments#FormFields";

        public ConfiguredXsltArgumentList(bool forwardParams) {
            var cfg = Configuration.GallerySection.GetCurrentOrDefault();

            // Set params from configuration
            foreach (Configuration.TemplateParameterElement prm in cfg.TemplateParameters) AddParam(prm.Name, prm.Namespace, prm.Value);

            // Forward query params
            if (forwardParams) {
                foreach (string key in HttpContext.Current.Request.QueryString.AllKeys) {
                    // A value given without a name, as in '?abc', comes back under a null key and
                    // is skipped.
                    if (key == null) continue;
                    AddParam(key, NamespaceQueryString, HttpContext.Current.Request.QueryString[key]);
                }
                foreach (string key in HttpContext.Current.Request.Form.AllKeys) {
                    if (key == null) continue;
                    AddParam(key, NamespaceFormFields, HttpContext.Current.Request.Form[key]);
                }

            }
            // Set dynamic params
            AddParam("CurrentTime", NamespaceDynamic, XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local));
            // The host is read from the request URL, so it is the name the client used.
            AddParam("HostName", NamespaceDynamic, HttpContext.Current.Request.Url.Host);
        }
    }
}
