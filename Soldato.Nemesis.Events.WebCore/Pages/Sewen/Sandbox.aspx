<%@ Page Title="Pískoviště" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" ValidateRequest="false" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Sewen.Sandbox" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Pískoviště</h1>
    <p>Zde si můžete vyzkoušet wiki syntaxi; nic se neukládá.</p>
    <asp:TextBox ID="BodyTextBoxHtml" runat="server" TextMode="MultiLine" Rows="15" Columns="80" />
    <p><asp:Button ID="PreviewButton" runat="server" Text="Náhled" /></p>
    <nemesis:WikiMarkup ID="WikiMarkupSandbox" runat="server" />
</asp:Content>
