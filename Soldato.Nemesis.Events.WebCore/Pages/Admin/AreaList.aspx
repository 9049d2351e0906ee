<%@ Page Title="Oblasti" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Admin.AreaList" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Oblasti</h1>
    <p><a href="<%= ResolveUrl("~/admin/areas/new") %>">Nová oblast</a></p>
    <asp:ListView ID="ListViewAreas" runat="server" DataSourceID="EntityDataSourceList">
        <LayoutTemplate><ul><li runat="server" id="itemPlaceholder" /></ul></LayoutTemplate>
        <ItemTemplate>
            <li><a href="<%# ResolveUrl("~/admin/areas/" + Eval("AreaId")) %>"><%# HttpUtility.HtmlEncode(Eval("Name")) %></a></li>
        </ItemTemplate>
        <EmptyDataTemplate><p>Žádné oblasti.</p></EmptyDataTemplate>
    </asp:ListView>
    <asp:EntityDataSource ID="EntityDataSourceList" runat="server" ConnectionString="name=NemesisEventsEntities"
        DefaultContainerName="NemesisEventsEntities" EntitySetName="Areas" OrderBy="it.Name" />
</asp:Content>
