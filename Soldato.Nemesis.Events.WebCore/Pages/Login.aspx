<%@ Page Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Login" Title="Přihlášení" %>
<asp:Content ID="MainContent" ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Přihlášení</h1>
    <asp:Login ID="LoginControl" runat="server" TitleText="" UserNameLabelText="Uživatelské jméno:" PasswordLabelText="Heslo:"
        RememberMeText="Pamatovat si mě" LoginButtonText="Přihlásit se" DisplayRememberMe="true"
        FailureText="Přihlášení se nezdařilo: neznámé jméno nebo chybné heslo." FailureTextStyle-CssClass="error"
        UserNameRequiredErrorMessage="Zadejte uživatelské jméno." PasswordRequiredErrorMessage="Zadejte heslo."
        CreateUserText="Nemáte účet? Zaregistrujte se." CreateUserUrl="~/reg"
        PasswordRecoveryText="Zapomněli jste heslo?" PasswordRecoveryUrl="~/reset" />
</asp:Content>
