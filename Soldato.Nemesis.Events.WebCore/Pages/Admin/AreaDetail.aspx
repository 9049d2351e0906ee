<%@ Page Title="Oblast" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Admin.AreaDetail" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <p><a href="<%= ResolveUrl("~/admin/areas") %>">Zpět na seznam oblastí</a></p>
    <% if (RouteData.Values["id"] == null) { %>
    <h1>Nová oblast</h1>
    <asp:FormView ID="FormViewNew" runat="server" DataSourceID="EntityDataSourceItem" DefaultMode="Insert" RenderOuterTable="false">
        <InsertItemTemplate>
            <p>
                <asp:Label runat="server" AssociatedControlID="NameTextBox" Text="Název:" /><br />
                <asp:TextBox ID="NameTextBox" runat="server" Columns="40" Text='<%# Bind("Name") %>' />
                <asp:RequiredFieldValidator runat="server" ControlToValidate="NameTextBox" Display="Dynamic" ValidationGroup="New" Text="Zadejte název." />
            </p>
            <p><asp:Button ID="ButtonInsert" runat="server" CommandName="Insert" ValidationGroup="New" Text="Vytvořit" /></p>
        </InsertItemTemplate>
    </asp:FormView>
    <% } else { %>
    <h1>Oblast</h1>
    <asp:FormView ID="FormViewItem" runat="server" DataSourceID="EntityDataSourceItem" DataKeyNames="AreaId" DefaultMode="Edit" RenderOuterTable="false">
        <EditItemTemplate>
            <p>
                <asp:Label runat="server" AssociatedControlID="NameTextBox" Text="Název:" /><br />
                <asp:TextBox ID="NameTextBox" runat="server" Columns="40" Text='<%# Bind("Name") %>' />
                <asp:RequiredFieldValidator runat="server" ControlToValidate="NameTextBox" Display="Dynamic" ValidationGroup="Edit" Text="Zadejte název." />
            </p>
            <p><asp:Button ID="ButtonUpdate" runat="server" CommandName="Update" ValidationGroup="Edit" Text="Uložit" /></p>
        </EditItemTemplate>
    </asp:FormView>
    <% } %>
    <asp:EntityDataSource ID="EntityDataSourceItem" runat="server" ConnectionString="name=NemesisEventsEntities"
        DefaultContainerName="NemesisEventsEntities" EntitySetName="Areas" Where="it.AreaId = @id" EnableInsert="true" EnableUpdate="true">
        <WhereParameters>
            <asp:RouteParameter Name="id" RouteKey="id" Type="Int32" />
        </WhereParameters>
    </asp:EntityDataSource>
</asp:Content>
