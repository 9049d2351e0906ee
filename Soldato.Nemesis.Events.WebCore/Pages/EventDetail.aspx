<%@ Page Title="Akce" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.EventDetail" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <asp:FormView ID="FormViewEvent" runat="server" DataSourceID="EntityDataSourceEvent" DataKeyNames="EventId" OnItemCommand="FormViewEvent_ItemCommand">
        <ItemTemplate>
            <h1><%# Server.HtmlEncode((string)Eval("Name")) %></h1>
            <dl>
                <dt>Začátek</dt>
                <dd><soldato:DateLabel runat="server" DateValue='<%# Eval("DateBegin") %>' Text="{0:D} {0:t}" TodayText="dnes {0:t}" TomorrowText="zítra {0:t}" YesterdayText="včera {0:t}" /></dd>
                <dt>Místo</dt>
                <dd><%# Server.HtmlEncode((string)Eval("Venue.Name")) %> (<%# Server.HtmlEncode((string)Eval("Venue.Area.Name")) %>)</dd>
                <dt>Pořadatel</dt>
                <dd><%# Server.HtmlEncode((string)Eval("Organizer")) %></dd>
            </dl>
            <nemesis:WikiMarkup runat="server" CssClass="description" Text='<%# Eval("Description") %>' />
            <h2>Registrovaní účastníci</h2>
            <asp:Repeater runat="server" DataSource='<%# Eval("UsersRegistered") %>'>
                <HeaderTemplate><ul class="registered"></HeaderTemplate>
                <ItemTemplate><li><a href="<%# ResolveUrl("~/profiles/" + Eval("UserName")) %>"><%# Server.HtmlEncode((string)Eval("DisplayName")) %></a></li></ItemTemplate>
                <FooterTemplate></ul></FooterTemplate>
            </asp:Repeater>
            <asp:PlaceHolder runat="server" Visible='<%# Request.IsAuthenticated %>'>
                <p>
                    <asp:Button ID="ButtonRegistration" runat="server" CommandName="Registration" Text="Registrovat se" />
                    <asp:Button ID="ButtonCancelRegistration" runat="server" CommandName="CancelRegistration" Text="Zrušit registraci" />
                </p>
            </asp:PlaceHolder>
            <p><a href="<%# ResolveUrl("~/events/" + Eval("EventId") + "/event.ics") %>">Přidat do kalendáře (iCalendar)</a></p>
        </ItemTemplate>
    </asp:FormView>
    <asp:EntityDataSource ID="EntityDataSourceEvent" runat="server" ConnectionString="name=NemesisEventsEntities"
        DefaultContainerName="NemesisEventsEntities" EntitySetName="Events" Include="Venue.Area, UsersRegistered" Where="it.EventId = @id">
        <WhereParameters>
            <asp:RouteParameter Name="id" RouteKey="id" Type="Int32" />
        </WhereParameters>
    </asp:EntityDataSource>
</asp:Content>
