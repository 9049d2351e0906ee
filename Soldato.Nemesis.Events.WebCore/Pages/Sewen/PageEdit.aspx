<%@ Page Title="Úprava stránky" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" ValidateRequest="false" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Sewen.PageEdit" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Úprava stránky</h1>
    <asp:FormView ID="PageFormView" runat="server" DataSourceID="PageObjectDataSource" DefaultMode="Edit" RenderOuterTable="false" OnItemUpdated="PageFormView_ItemUpdated">
        <EditItemTemplate>
            <%-- A plain textarea: Mono's multi-line TextBox indents its text with a tab, which a browser sends back as part of the body. --%>
            <p>Název:<br /><asp:TextBox ID="TitleTextBox" runat="server" Text='<%# Bind("Title") %>' Columns="80" />
                <asp:RequiredFieldValidator runat="server" ControlToValidate="TitleTextBox" Text="Zadejte název stránky." /></p>
            <p>Text:<br /><textarea id="BodyTextBox" runat="server" value='<%# Bind("Body") %>' rows="20" cols="80" />
                <asp:RequiredFieldValidator runat="server" ControlToValidate="BodyTextBox" Text="Zadejte text stránky." /></p>
            <p>Komentář ke změně:<br /><asp:TextBox ID="CommentTextBox" runat="server" Text='<%# Bind("Comment") %>' Columns="80" /></p>
            <p><asp:Button ID="SaveButton" runat="server" CommandName="Update" Text="Uložit" /></p>
        </EditItemTemplate>
    </asp:FormView>
    <asp:ObjectDataSource ID="PageObjectDataSource" runat="server" TypeName="Soldato.Sewen.PageStoreManager" DataObjectTypeName="Soldato.Sewen.SewenPage" SelectMethod="LoadPage" UpdateMethod="SavePage">
        <SelectParameters>
            <asp:RouteParameter Name="name" RouteKey="slug" />
        </SelectParameters>
    </asp:ObjectDataSource>
</asp:Content>
