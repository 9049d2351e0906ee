<%@ Page Language="C#" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e) {
        if (Request.HttpMethod != "POST") return;
        Validate();
        Response.Write(IsValid ? "platné" : "neplatné");
        Response.End();
    }
</script>
<html><body><form runat="server">
<soldato:ReCaptchaImage ID="ReCaptcha" runat="server" ErrorMessage="Potvrďte, že nejste robot." />
<soldato:IconLinkButton ID="Search" runat="server" IconName="search" Text="Hledat" />
</form></body></html>
