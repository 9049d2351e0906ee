<%@ Page Title="Nová stránka" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" ValidateRequest="false" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Sewen.PageNew" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Nová stránka</h1>
    <asp:FormView ID="PageFormView" runat="server" DataSourceID="PageObjectDataSource" DefaultMode="Insert" RenderOuterTable="false" OnItemInserted="PageFormView_ItemInserted">
        <InsertItemTemplate>
            <%-- A plain textarea: Mono's multi-line TextBox indents its text with a tab, which a browser sends back as part of the body. --%>
            <p>Název:<br /><asp:TextBox ID="TitleTextBox" runat="server" Text='<%# Bind("Title") %>' Columns="80" />
                <asp:RequiredFieldValidator runat="server" ControlToValidate="TitleTextBox" Text="Zadejte název stránky." /></p>
            <p>Text:<br /><textarea id="BodyTextBox" runat="server" value='<%# Bind("Body") %>' rows="20" cols="80" />
                <asp:RequiredFieldValidator runat="server" ControlToValidate="BodyTextBox" Text="Zadejte text stránky." /></p>
            <p>Komentář:<br /><asp:TextBox ID="CommentTextBox" runat="server" Text='<%# Bind("Comment") %>' Columns="80" /></p>
            <p><asp:Button ID="SaveButton" runat="server" CommandName="Insert" Text="Vytvořit" /></p>
        </InsertItemTemplate>
    </asp:FormView>
    <asp:ObjectDataSource ID="PageObjectDataSource" runat="server" TypeName="Soldato.Sewen.PageStoreManager" DataObjectTypeName="Soldato.Sewen.SewenPage" SelectMethod="LoadPage" InsertMethod="SavePage">
        <SelectParameters>
            <asp:Parameter Name="name" />
        </SelectParameters>
    </asp:ObjectDataSource>
</asp:Content>
