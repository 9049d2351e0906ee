<%@ Page Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" CodeBehind="HomePage.aspx.cs" Inherits="Soldato.Nemesis.Events.WebCore.Pages.HomePage" %>
<asp:Content ID="MainContent" ContentPlaceHolderID="MainCPH" runat="server">
    <asp:FormView ID="PageFormView" runat="server" DataSourceID="PageObjectDataSource" CssClass="wiki">
        <ItemTemplate>
            <nemesis:WikiMarkup ID="PageWikiMarkup" runat="server" Text='<%# Eval("Body") %>' />
        </ItemTemplate>
    </asp:FormView>
    <asp:ObjectDataSource ID="PageObjectDataSource" runat="server" TypeName="Soldato.Sewen.PageStoreManager" SelectMethod="LoadPage">
        <SelectParameters>
            <asp:Parameter Name="name" Type="String" DefaultValue="homepage" />
        </SelectParameters>
    </asp:ObjectDataSource>

    <h2>Nejbližší akce</h2>
    <asp:ListView ID="ListViewEvents" runat="server">
        <LayoutTemplate>
            <ul class="events">
                <asp:PlaceHolder ID="itemPlaceholder" runat="server" />
            </ul>
        </LayoutTemplate>
        <ItemTemplate>
            <li>
                <asp:HyperLink ID="EventLink" runat="server" NavigateUrl='<%# GetRouteUrl("EventDetail", new { id = Eval("EventId") }) %>' Text='<%# Server.HtmlEncode((string)Eval("Name")) %>' />
                <span class="when"><soldato:DateLabel ID="EventDateLabel" runat="server" DateValue='<%# Eval("DateBegin") %>' Text="{0:d. M. yyyy H:mm}" TodayText="dnes {0:H:mm}" TomorrowText="zítra {0:H:mm}" />,
                <%# Server.HtmlEncode((string)Eval("VenueName")) %> (<%# Server.HtmlEncode((string)Eval("AreaName")) %>)</span>
            </li>
        </ItemTemplate>
        <EmptyDataTemplate>
            <p>Žádné akce zatím nejsou naplánovány.</p>
        </EmptyDataTemplate>
    </asp:ListView>
    <p><asp:HyperLink ID="EventListLink" runat="server" NavigateUrl="~/events">Všechny akce</asp:HyperLink></p>
</asp:Content>
