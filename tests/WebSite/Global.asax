<%@ Application Language="C#" %>
<%@ Import Namespace="System.Web.Routing" %>
<%@ Import Namespace="Soldato.Web" %>
<script runat="server">
    // Writes the application base URI, or with a code in the route the error response (which ends it).
    public class TestHandler : IHttpHandler {
        public bool IsReusable { get { return false; } }
        public void ProcessRequest(HttpContext context) {
            var code = context.Request.RequestContext.RouteData.Values["code"] as string;
            if (code != null) context.Response.SendErrorResponse(int.Parse(code), "Nenalezeno", "Událost <1> nenalezena");
            context.Response.Write(context.Request.ApplicationBaseUri());
        }
    }

    void Application_Start(object sender, EventArgs e) {
        RouteTable.Routes.MapHttpHandler<TestHandler>("Base", "base");
        RouteTable.Routes.MapHttpHandler<TestHandler>("Error", "errors/{code}", new { code = "404" }, new { code = @"^\d+$" });
    }
</script>
