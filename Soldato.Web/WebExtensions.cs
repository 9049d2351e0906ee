using System;
using System.Web;
using System.Web.Routing;

using Soldato.Web.Resources;

namespace Soldato.Web {
	/// <summary>
	/// Extension methods for requests, responses and routes.
	/// </summary>
	public static class WebExtensions {

		/// <summary>
		/// Scheme, host, port and application path of the current request, without a trailing slash,
		/// e.g. "http://example.com:8080/app".
		/// </summary>
		public static string ApplicationBaseUri(this HttpRequest request) {
			return request.Url.GetLeftPart(UriPartial.Authority) + request.ApplicationPath.TrimEnd('/');
		}

		/// <summary>
		/// Sets the status, writes the generic error page with the given values and ends the response,
		/// so nothing the caller writes afterwards is sent.
		/// </summary>
		public static void SendErrorResponse(this HttpResponse response, int statusCode, string statusDescription, string message) {
			response.StatusCode = statusCode;
			response.StatusDescription = statusDescription;
			response.ContentType = "text/html";
			response.Write(string.Format(Pages.GenericErrorResponse, statusCode, HttpUtility.HtmlEncode(statusDescription), HttpUtility.HtmlEncode(message)));
			response.End();
		}

		public static Route MapHttpHandler<THandler>(this RouteCollection routes, string name, string url) where THandler : IHttpHandler, new() {
			return routes.MapHttpHandler<THandler>(name, url, null, null);
		}

		/// <summary>
		/// Adds a route whose requests are served by a new THandler each.
		/// </summary>
		public static Route MapHttpHandler<THandler>(this RouteCollection routes, string name, string url, object defaults, object constraints) where THandler : IHttpHandler, new() {
			Route route = new Route(url, new RouteValueDictionary(defaults), new RouteValueDictionary(constraints), new HttpHandlerRouteHandler<THandler>());
			routes.Add(name, route);
			return route;
		}

		public static Route MapPageRoute(this RouteCollection routes, string routeName, string routeUrl, string physicalFile, bool checkPhysicalUrlAccess, object defaults) {
			return routes.MapPageRoute(routeName, routeUrl, physicalFile, checkPhysicalUrlAccess, defaults, null);
		}

		/// <summary>
		/// MapPageRoute with defaults and constraints given as anonymous objects, like MapHttpHandler.
		/// </summary>
		public static Route MapPageRoute(this RouteCollection routes, string routeName, string routeUrl, string physicalFile, bool checkPhysicalUrlAccess, object defaults, object constraints) {
			return routes.MapPageRoute(routeName, routeUrl, physicalFile, checkPhysicalUrlAccess, new RouteValueDictionary(defaults), new RouteValueDictionary(constraints));
		}

		private class HttpHandlerRouteHandler<THandler> : IRouteHandler where THandler : IHttpHandler, new() {
			public IHttpHandler GetHttpHandler(RequestContext requestContext) {
				return new THandler();
			}
		}

	}
}
