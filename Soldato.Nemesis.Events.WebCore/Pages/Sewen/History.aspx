<%@ Page Title="Historie stránky" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Sewen.History" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <asp:Repeater runat="server" DataSourceID="HeaderObjectDataSource">
        <ItemTemplate>
            <h1>Historie stránky <asp:HyperLink runat="server" NavigateUrl='<%# GetRouteUrl("WikiPage", new { slug = Eval("Slug") }) %>' Text='<%# HttpUtility.HtmlEncode(Eval("Title")) %>' /></h1>
        </ItemTemplate>
    </asp:Repeater>
    <asp:ObjectDataSource ID="HeaderObjectDataSource" runat="server" TypeName="Soldato.Sewen.PageStoreManager" SelectMethod="LoadPage">
        <SelectParameters>
            <asp:RouteParameter Name="name" RouteKey="slug" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:GridView runat="server" DataSourceID="HistoryObjectDataSource" AutoGenerateColumns="false">
        <Columns>
            <asp:HyperLinkField HeaderText="Verze" DataTextField="Version" DataTextFormatString="{0:d. M. yyyy H:mm:ss}" DataNavigateUrlFields="Slug,Version" DataNavigateUrlFormatString="~/admin/wiki/history/{0}/{1:yyyyMMddHHmmssfff}" />
            <asp:BoundField HeaderText="Autor" DataField="UserName" />
            <asp:BoundField HeaderText="Adresa" DataField="IpAddress" />
            <asp:BoundField HeaderText="Komentář" DataField="Comment" />
        </Columns>
    </asp:GridView>
    <asp:ObjectDataSource ID="HistoryObjectDataSource" runat="server" TypeName="Soldato.Sewen.PageStoreManager" SelectMethod="LoadPageVersions">
        <SelectParameters>
            <asp:RouteParameter Name="name" RouteKey="slug" />
        </SelectParameters>
    </asp:ObjectDataSource>
</asp:Content>
