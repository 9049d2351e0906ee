<%@ Page Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" CodeBehind="PasswordReset.aspx.cs" Inherits="Soldato.Nemesis.Events.WebCore.Pages.PasswordReset" Title="Obnovení hesla" %>
<asp:Content ID="MainContent" ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Obnovení hesla</h1>
    <asp:MultiView ID="MultiViewPage" runat="server" ActiveViewIndex="0">
        <asp:View ID="ViewStep1" runat="server">
            <p>Zadejte své uživatelské jméno nebo e-mailovou adresu. Pošleme vám odkaz, kterým si nastavíte nové heslo.</p>
            <div class="form-row">
                <asp:Label ID="UserLabel" runat="server" AssociatedControlID="UserTextBox">Jméno nebo e-mail:</asp:Label>
                <asp:TextBox ID="UserTextBox" runat="server" MaxLength="100" />
                <asp:RequiredFieldValidator ID="UserRequiredValidator" runat="server" ControlToValidate="UserTextBox" Display="Dynamic" CssClass="validator" ErrorMessage="Zadejte uživatelské jméno nebo e-mailovou adresu." />
            </div>
            <asp:Button ID="ButtonSubmitStep1" runat="server" Text="Poslat odkaz" OnClick="ButtonSubmitStep1_Click" />
        </asp:View>
        <asp:View ID="ViewStep2" runat="server">
            <p>Na e-mailovou adresu vašeho účtu jsme poslali odkaz, kterým si nastavíte nové heslo.</p>
        </asp:View>
        <asp:View ID="ViewStep3" runat="server">
            <p><asp:Literal ID="LiteralPrompt" runat="server" Text="Zadejte nové heslo pro uživatele {0}." /></p>
            <div class="form-row">
                <asp:Label ID="PasswordLabel" runat="server" AssociatedControlID="PasswordTextBox">Nové heslo:</asp:Label>
                <asp:TextBox ID="PasswordTextBox" runat="server" TextMode="Password" />
                <asp:RequiredFieldValidator ID="PasswordRequiredValidator" runat="server" ControlToValidate="PasswordTextBox" Display="Dynamic" CssClass="validator" ErrorMessage="Zadejte nové heslo." />
                <asp:RegularExpressionValidator ID="PasswordLengthValidator" runat="server" ControlToValidate="PasswordTextBox" Display="Dynamic" CssClass="validator" ValidationExpression="^.{6,}$" ErrorMessage="Heslo musí mít alespoň 6 znaků." />
            </div>
            <div class="form-row">
                <asp:Label ID="PasswordAgainLabel" runat="server" AssociatedControlID="PasswordAgainTextBox">Heslo znovu:</asp:Label>
                <asp:TextBox ID="PasswordAgainTextBox" runat="server" TextMode="Password" />
                <asp:CompareValidator ID="PasswordAgainValidator" runat="server" ControlToValidate="PasswordAgainTextBox" ControlToCompare="PasswordTextBox" Display="Dynamic" CssClass="validator" ErrorMessage="Hesla se neshodují." />
            </div>
            <asp:Button ID="ButtonSubmitStep3" runat="server" Text="Nastavit heslo a přihlásit se" OnClick="ButtonSubmitStep3_Click" />
        </asp:View>
        <asp:View ID="ViewError" runat="server">
            <p class="error">
                <asp:Literal ID="LiteralErrorUserNotFound" runat="server" Visible="false" Text="Uživatel {0} nebyl nalezen." />
                <asp:Literal ID="LiteralErrorCodeInvalid" runat="server" Visible="false" Text="Odkaz pro obnovení hesla uživatele {0} není platný nebo už byl použit." />
            </p>
            <p><asp:HyperLink ID="PasswordResetAgainLink" runat="server" NavigateUrl="~/reset">Zkusit to znovu</asp:HyperLink></p>
        </asp:View>
    </asp:MultiView>
</asp:Content>
