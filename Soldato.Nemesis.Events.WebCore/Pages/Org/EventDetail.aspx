<%@ Page Title="Moje akce" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Org.EventDetail" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <asp:FormView ID="FormViewEvent" runat="server" DataSourceID="EntityDataSourceEvent" RenderOuterTable="false">
        <ItemTemplate>
            <h1><%# HttpUtility.HtmlEncode(Eval("Name")) %></h1>
            <p><%# Eval("DateBegin", "{0:D} {0:t}") %>, <%# HttpUtility.HtmlEncode(Eval("Venue.Name")) %>,
                registrováno: <%# Eval("UsersRegistered.Count") %>,
                <a href="<%# ResolveUrl("~/events/" + Eval("EventId")) %>">veřejná stránka akce</a></p>
        </ItemTemplate>
    </asp:FormView>
    <asp:EntityDataSource ID="EntityDataSourceEvent" runat="server" ConnectionString="name=NemesisEventsEntities"
        DefaultContainerName="NemesisEventsEntities" EntitySetName="Events" Include="Venue, UsersRegistered" Where="it.EventId = @id">
        <WhereParameters>
            <asp:RouteParameter Name="id" RouteKey="id" Type="Int32" />
        </WhereParameters>
    </asp:EntityDataSource>
    <h2>Zpráva registrovaným účastníkům</h2>
    <p>
        <asp:Label runat="server" AssociatedControlID="SubjectTextBox" Text="Předmět:" /><br />
        <asp:TextBox ID="SubjectTextBox" runat="server" Columns="60" />
        <asp:RequiredFieldValidator runat="server" ControlToValidate="SubjectTextBox" Display="Dynamic" Text="Zadejte předmět." />
    </p>
    <p>
        <asp:Label runat="server" AssociatedControlID="BodyTextBox" Text="Text zprávy:" /><br />
        <asp:TextBox ID="BodyTextBox" runat="server" TextMode="MultiLine" Rows="10" Columns="60" />
        <asp:RequiredFieldValidator runat="server" ControlToValidate="BodyTextBox" Display="Dynamic" Text="Zadejte text zprávy." />
    </p>
    <p><asp:Button ID="ButtonSendMailing" runat="server" Text="Odeslat" OnClick="ButtonSendMailing_Click" /></p>
</asp:Content>
