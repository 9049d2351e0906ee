<%@ Page Title="Placené akce" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Admin.PaidEventList" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Placené akce</h1>
    <h2>Přehled po měsících</h2>
    <asp:ListView ID="ListViewAccounting" runat="server">
        <LayoutTemplate>
            <table class="accounting">
                <tr><th>Měsíc</th><th>Pořadatel</th><th>Akcí</th><th>Vstupné celkem</th></tr>
                <tr runat="server" id="itemPlaceholder" />
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr class="month">
                <th><%# Eval("Month") %>/<%# Eval("Year") %></th><th>celkem</th><th><%# Eval("EventCount") %></th><th><%# Eval("AdmissionFeeSum") %></th>
            </tr>
            <asp:Repeater runat="server" DataSource='<%# Eval("Users") %>'>
                <ItemTemplate>
                    <tr>
                        <td></td>
                        <td><a href="<%# ResolveUrl("~/admin/users/" + Eval("UserName")) %>"><%# HttpUtility.HtmlEncode(Eval("DisplayName") ?? Eval("UserName")) %></a></td>
                        <td><%# Eval("EventCount") %></td>
                        <td><%# Eval("AdmissionFeeSum") %></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </ItemTemplate>
        <EmptyDataTemplate><p>Žádné placené akce.</p></EmptyDataTemplate>
    </asp:ListView>
    <h2>Seznam placených akcí</h2>
    <asp:ListView ID="ListViewEvents" runat="server" DataSourceID="EntityDataSourceEvents">
        <LayoutTemplate>
            <table class="events">
                <tr><th>Datum</th><th>Název</th><th>Vlastník</th><th>Vstupné</th></tr>
                <tr runat="server" id="itemPlaceholder" />
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><%# Eval("DateBegin", "{0:d} {0:t}") %></td>
                <td><a href="<%# ResolveUrl("~/admin/events/" + Eval("EventId")) %>"><%# HttpUtility.HtmlEncode(Eval("Name")) %></a></td>
                <td><%# HttpUtility.HtmlEncode(Eval("OwnerUserName")) %></td>
                <td><%# Eval("AdmissionFee") %></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate><p>Žádné placené akce.</p></EmptyDataTemplate>
    </asp:ListView>
    <asp:EntityDataSource ID="EntityDataSourceEvents" runat="server" ConnectionString="name=NemesisEventsEntities"
        DefaultContainerName="NemesisEventsEntities" EntitySetName="Events" Where="it.AdmissionFee != 0" OrderBy="it.DateBegin DESC" />
</asp:Content>
