<%@ Page Title="Akce" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.EventList" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Akce</h1>
    <asp:ListView ID="ListViewEvents" runat="server" DataSourceID="EntityDataSourceEvents">
        <LayoutTemplate>
            <table class="events">
                <tr><th>Datum</th><th>Název</th><th>Místo</th><th>Oblast</th></tr>
                <tr runat="server" id="itemPlaceholder" />
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><soldato:DateLabel runat="server" DateValue='<%# Eval("DateBegin") %>' Text="{0:d} {0:t}" TodayText="dnes {0:t}" TomorrowText="zítra {0:t}" YesterdayText="včera {0:t}" /></td>
                <td><a href="<%# ResolveUrl("~/events/" + Eval("EventId")) %>"><%# Server.HtmlEncode((string)Eval("Name")) %></a></td>
                <td><%# Server.HtmlEncode((string)Eval("Venue.Name")) %></td>
                <td><%# Server.HtmlEncode((string)Eval("Venue.Area.Name")) %></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate><p>Žádné akce nejsou k dispozici.</p></EmptyDataTemplate>
    </asp:ListView>
    <asp:EntityDataSource ID="EntityDataSourceEvents" runat="server" ConnectionString="name=NemesisEventsEntities"
        DefaultContainerName="NemesisEventsEntities" EntitySetName="Events" Include="Venue.Area" OrderBy="it.DateBegin DESC" />
    <p><a href="<%: ResolveUrl("~/events.rss") %>">RSS</a> | <a href="<%: ResolveUrl("~/events.ics") %>">iCalendar</a></p>
</asp:Content>
