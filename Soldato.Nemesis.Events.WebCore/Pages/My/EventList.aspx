<%@ Page Title="Moje akce" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.My.EventList" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Moje akce</h1>
    <h2>Nadcházející</h2>
    <asp:ListView ID="ListViewNextEvents" runat="server">
        <LayoutTemplate>
            <table class="events">
                <tr><th>Datum</th><th>Název</th><th>Místo</th><th>Registrováno</th></tr>
                <tr runat="server" id="itemPlaceholder" />
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><soldato:DateLabel runat="server" DateValue='<%# Eval("DateBegin") %>' Text="{0:d} {0:t}" TodayText="dnes {0:t}" TomorrowText="zítra {0:t}" YesterdayText="včera {0:t}" /></td>
                <td><a href="<%# ResolveUrl("~/events/" + Eval("EventId")) %>"><%# Server.HtmlEncode((string)Eval("Name")) %></a></td>
                <td><%# Server.HtmlEncode((string)Eval("VenueName")) %></td>
                <td><%# Eval("RegCount") %></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate><p>Nejste registrováni na žádnou nadcházející akci.</p></EmptyDataTemplate>
    </asp:ListView>
    <h2>Proběhlé</h2>
    <asp:ListView ID="ListViewPrevEvents" runat="server">
        <LayoutTemplate>
            <table class="events">
                <tr><th>Datum</th><th>Název</th><th>Místo</th><th>Registrováno</th></tr>
                <tr runat="server" id="itemPlaceholder" />
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><soldato:DateLabel runat="server" DateValue='<%# Eval("DateBegin") %>' Text="{0:d} {0:t}" TodayText="dnes {0:t}" TomorrowText="zítra {0:t}" YesterdayText="včera {0:t}" /></td>
                <td><a href="<%# ResolveUrl("~/events/" + Eval("EventId")) %>"><%# Server.HtmlEncode((string)Eval("Name")) %></a></td>
                <td><%# Server.HtmlEncode((string)Eval("VenueName")) %></td>
                <td><%# Eval("RegCount") %></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate><p>Žádné proběhlé akce.</p></EmptyDataTemplate>
    </asp:ListView>
</asp:Content>
