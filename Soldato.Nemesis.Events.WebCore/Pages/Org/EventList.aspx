<%@ Page Title="Moje akce" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Org.EventList" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Moje akce</h1>
    <p><a href="<%= ResolveUrl("~/org/events/new") %>">Nová akce</a></p>
    <h2>Nadcházející akce</h2>
    <asp:ListView ID="ListViewNextEvents" runat="server">
        <LayoutTemplate>
            <table class="events">
                <tr><th>Datum</th><th>Název</th><th>Místo</th><th>Registrováno</th></tr>
                <tr runat="server" id="itemPlaceholder" />
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><%# Eval("DateBegin", "{0:d} {0:t}") %></td>
                <td><a href="<%# ResolveUrl("~/org/events/" + Eval("EventId")) %>"><%# HttpUtility.HtmlEncode(Eval("Name")) %></a></td>
                <td><%# HttpUtility.HtmlEncode(Eval("VenueName")) %></td>
                <td><%# Eval("RegCount") %></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate><p>Žádné nadcházející akce.</p></EmptyDataTemplate>
    </asp:ListView>
    <h2>Proběhlé akce</h2>
    <asp:ListView ID="ListViewPrevEvents" runat="server">
        <LayoutTemplate>
            <table class="events">
                <tr><th>Datum</th><th>Název</th><th>Místo</th><th>Registrováno</th></tr>
                <tr runat="server" id="itemPlaceholder" />
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><%# Eval("DateBegin", "{0:d} {0:t}") %></td>
                <td><a href="<%# ResolveUrl("~/org/events/" + Eval("EventId")) %>"><%# HttpUtility.HtmlEncode(Eval("Name")) %></a></td>
                <td><%# HttpUtility.HtmlEncode(Eval("VenueName")) %></td>
                <td><%# Eval("RegCount") %></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate><p>Žádné proběhlé akce.</p></EmptyDataTemplate>
    </asp:ListView>
</asp:Content>
