<%@ Page Title="Místa konání" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="System.Web.UI.Page" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Místa konání</h1>
    <p><a href="<%= ResolveUrl("~/admin/venues/new") %>">Nové místo</a></p>
    <asp:ListView ID="ListViewVenues" runat="server" DataSourceID="EntityDataSourceList">
        <LayoutTemplate><ul><li runat="server" id="itemPlaceholder" /></ul></LayoutTemplate>
        <ItemTemplate>
            <li><a href="<%# ResolveUrl("~/admin/venues/" + Eval("VenueId")) %>"><%# HttpUtility.HtmlEncode(Eval("Name")) %></a>
                (<%# HttpUtility.HtmlEncode(Eval("Area.Name")) %>)</li>
        </ItemTemplate>
        <EmptyDataTemplate><p>Žádná místa.</p></EmptyDataTemplate>
    </asp:ListView>
    <asp:EntityDataSource ID="EntityDataSourceList" runat="server" ConnectionString="name=NemesisEventsEntities"
        DefaultContainerName="NemesisEventsEntities" EntitySetName="Venues" Include="Area" OrderBy="it.Name" />
</asp:Content>
