<%@ Page Title="Wiki" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Sewen.WikiPage" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <asp:FormView ID="PageFormView" runat="server" DataSourceID="PageObjectDataSource" RenderOuterTable="false">
        <%-- Mono's ObjectDataSource hands a missing page on as one null item, so the template tells the two apart. --%>
        <ItemTemplate>
            <asp:PlaceHolder runat="server" Visible='<%# Container.DataItem != null %>'>
            <h1><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Title") %>' /></h1>
            <asp:PlaceHolder runat="server" Visible='<%# User.IsInRole("administrators") %>'>
                <p>
                    <asp:HyperLink runat="server" NavigateUrl='<%# GetRouteUrl("WikiPageEdit", new { slug = Eval("Slug") }) %>' Text="Upravit" /> |
                    <asp:HyperLink runat="server" NavigateUrl='<%# GetRouteUrl("WikiPageHistory", new { slug = Eval("Slug") }) %>' Text="Historie" />
                </p>
            </asp:PlaceHolder>
            <nemesis:WikiMarkup runat="server" Text='<%# Eval("Body") %>' />
            </asp:PlaceHolder>
            <asp:PlaceHolder runat="server" Visible='<%# Container.DataItem == null %>'>
                <p>Požadovaná stránka neexistuje.</p>
            </asp:PlaceHolder>
        </ItemTemplate>
    </asp:FormView>
    <asp:ObjectDataSource ID="PageObjectDataSource" runat="server" TypeName="Soldato.Sewen.PageStoreManager" SelectMethod="LoadPage">
        <SelectParameters>
            <asp:RouteParameter Name="name" RouteKey="slug" />
            <asp:RouteParameter Name="versionString" RouteKey="version" />
        </SelectParameters>
    </asp:ObjectDataSource>
</asp:Content>
