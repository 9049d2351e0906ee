<%@ Page Title="Akce" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Admin.EventList" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Akce</h1>
    <p><a href="<%= ResolveUrl("~/admin/events/paid") %>">Placené akce</a></p>
    <asp:ListView ID="ListViewEvents" runat="server" DataSourceID="EntityDataSourceEvents">
        <LayoutTemplate>
            <table class="events">
                <tr><th>Datum</th><th>Název</th><th>Místo</th><th>Vlastník</th></tr>
                <tr runat="server" id="itemPlaceholder" />
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><%# Eval("DateBegin", "{0:d} {0:t}") %></td>
                <td><a href="<%# ResolveUrl("~/admin/events/" + Eval("EventId")) %>"><%# HttpUtility.HtmlEncode(Eval("Name")) %></a></td>
                <td><%# HttpUtility.HtmlEncode(Eval("Venue.Name")) %></td>
                <td><%# HttpUtility.HtmlEncode(Eval("OwnerUserName")) %></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate><p>Žádné akce.</p></EmptyDataTemplate>
    </asp:ListView>
    <asp:EntityDataSource ID="EntityDataSourceEvents" runat="server" ConnectionString="name=NemesisEventsEntities"
        DefaultContainerName="NemesisEventsEntities" EntitySetName="Events" Include="Venue" OrderBy="it.DateBegin DESC" />
</asp:Content>
