<%@ Page Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" CodeBehind="Registration.aspx.cs" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Registration" Title="Registrace" %>
<asp:Content ID="MainContent" ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Registrace</h1>
    <asp:MultiView ID="MultiViewPage" runat="server" ActiveViewIndex="0">
        <asp:View ID="ViewStep1" runat="server">
            <p>Zadejte svou e-mailovou adresu. Pošleme na ni odkaz, kterým registraci dokončíte.</p>
            <div class="form-row">
                <asp:Label ID="EmailLabel" runat="server" AssociatedControlID="EmailTextBox">E-mail:</asp:Label>
                <asp:TextBox ID="EmailTextBox" runat="server" MaxLength="100" />
                <asp:RequiredFieldValidator ID="EmailRequiredValidator" runat="server" ControlToValidate="EmailTextBox" Display="Dynamic" CssClass="validator" ErrorMessage="Zadejte e-mailovou adresu." />
                <asp:RegularExpressionValidator ID="EmailFormatValidator" runat="server" ControlToValidate="EmailTextBox" Display="Dynamic" CssClass="validator" ValidationExpression="^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$" ErrorMessage="Zadejte platnou e-mailovou adresu." />
            </div>
            <asp:Button ID="ButtonSubmitStep1" runat="server" Text="Pokračovat" OnClick="ButtonSubmitStep1_Click" />
        </asp:View>
        <asp:View ID="ViewStep2" runat="server">
            <p><asp:Literal ID="LiteralVerify" runat="server" Text="Na adresu {0} jsme poslali e-mail s odkazem. Registraci dokončíte otevřením tohoto odkazu." /></p>
        </asp:View>
        <asp:View ID="ViewStep3" runat="server">
            <p><asp:Literal ID="LiteralVerified" runat="server" Text="Adresa {0} je ověřena. Zbývá vyplnit údaje o vašem účtu." /></p>
            <div class="form-row">
                <asp:Label ID="DisplayNameLabel" runat="server" AssociatedControlID="DisplayNameTextBox">Jméno a příjmení:</asp:Label>
                <asp:TextBox ID="DisplayNameTextBox" runat="server" MaxLength="100" />
                <asp:RequiredFieldValidator ID="DisplayNameRequiredValidator" runat="server" ControlToValidate="DisplayNameTextBox" Display="Dynamic" CssClass="validator" ErrorMessage="Zadejte své jméno." />
            </div>
            <div class="form-row">
                <asp:Label ID="UserNameLabel" runat="server" AssociatedControlID="UserNameTextBox">Uživatelské jméno:</asp:Label>
                <asp:TextBox ID="UserNameTextBox" runat="server" MaxLength="50" />
                <asp:RequiredFieldValidator ID="UserNameRequiredValidator" runat="server" ControlToValidate="UserNameTextBox" Display="Dynamic" CssClass="validator" ErrorMessage="Zadejte uživatelské jméno." />
                <asp:RegularExpressionValidator ID="UserNameFormatValidator" runat="server" ControlToValidate="UserNameTextBox" Display="Dynamic" CssClass="validator" ValidationExpression="^[a-zA-Z0-9_\-]+$" ErrorMessage="Uživatelské jméno smí obsahovat jen písmena bez diakritiky, číslice, podtržítko a pomlčku." />
            </div>
            <div class="form-row">
                <asp:Label ID="PasswordLabel" runat="server" AssociatedControlID="PasswordTextBox">Heslo:</asp:Label>
                <asp:TextBox ID="PasswordTextBox" runat="server" TextMode="Password" />
                <asp:RequiredFieldValidator ID="PasswordRequiredValidator" runat="server" ControlToValidate="PasswordTextBox" Display="Dynamic" CssClass="validator" ErrorMessage="Zadejte heslo." />
                <asp:RegularExpressionValidator ID="PasswordLengthValidator" runat="server" ControlToValidate="PasswordTextBox" Display="Dynamic" CssClass="validator" ValidationExpression="^.{6,}$" ErrorMessage="Heslo musí mít alespoň 6 znaků." />
            </div>
            <div class="form-row">
                <asp:Label ID="PasswordAgainLabel" runat="server" AssociatedControlID="PasswordAgainTextBox">Heslo znovu:</asp:Label>
                <asp:TextBox ID="PasswordAgainTextBox" runat="server" TextMode="Password" />
                <asp:CompareValidator ID="PasswordAgainValidator" runat="server" ControlToValidate="PasswordAgainTextBox" ControlToCompare="PasswordTextBox" Display="Dynamic" CssClass="validator" ErrorMessage="Hesla se neshodují." />
            </div>
            <asp:Button ID="ButtonSubmitStep3" runat="server" Text="Dokončit registraci" OnClick="ButtonSubmitStep3_Click" />
        </asp:View>
        <asp:View ID="ViewError" runat="server">
            <p class="error">
                <asp:Literal ID="LiteralErrorCodeInvalid" runat="server" Visible="false" Text="Ověřovací kód pro adresu {0} není platný. Zkontrolujte, že jste odkaz z e-mailu zkopírovali celý, nebo začněte registraci znovu." />
                <asp:Literal ID="LiteralErrorDuplicateEmail" runat="server" Visible="false" Text="Adresa {0} už patří uživateli {1}. Pokud je to váš účet a nepamatujete si heslo, můžete si ho obnovit." />
                <asp:Literal ID="LiteralErrorDuplicateUserName" runat="server" Visible="false" Text="Uživatelské jméno {0} už používá někdo jiný. Otevřete odkaz z e-mailu znovu a zvolte jiné jméno." />
                <asp:Literal ID="LiteralErrorOther" runat="server" Visible="false" Text="Účet se nepodařilo vytvořit (chyba {0})." />
            </p>
            <p><asp:HyperLink ID="RegistrationAgainLink" runat="server" NavigateUrl="~/reg">Začít registraci znovu</asp:HyperLink>
                | <asp:HyperLink ID="PasswordResetLink" runat="server" NavigateUrl="~/reset">Obnovit zapomenuté heslo</asp:HyperLink></p>
        </asp:View>
    </asp:MultiView>
</asp:Content>
