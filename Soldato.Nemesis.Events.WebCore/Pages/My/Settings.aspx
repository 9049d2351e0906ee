<%@ Page Title="Nastavení" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.My.Settings" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Nastavení</h1>
    <h2 id="profile">Profil</h2>
    <p class="notice">
        <asp:Literal ID="LiteralChange" runat="server" Visible="false" Text="Změny profilu byly uloženy." />
        <asp:Literal ID="LiteralChangeEmail" runat="server" Visible="false" Text="Změny profilu byly uloženy. Na novou e-mailovou adresu jsme poslali odkaz, kterým změnu adresy potvrdíte." />
        <asp:Literal ID="LiteralInvalidCode" runat="server" Visible="false" Text="Potvrzovací kód není platný, e-mailová adresa nebyla změněna." />
        <asp:Literal ID="LiteralEmailChanged" runat="server" Visible="false" Text="E-mailová adresa byla změněna na {0}." />
    </p>
    <p>
        <asp:Label runat="server" AssociatedControlID="DisplayNameTextBox" Text="Zobrazované jméno:" /><br />
        <asp:TextBox ID="DisplayNameTextBox" runat="server" Columns="40" MaxLength="100" />
        <asp:RequiredFieldValidator runat="server" ControlToValidate="DisplayNameTextBox" ValidationGroup="Profile" Display="Dynamic" Text="Zadejte zobrazované jméno." />
    </p>
    <p>
        <asp:Label runat="server" AssociatedControlID="EmailTextBox" Text="E-mail:" /><br />
        <asp:TextBox ID="EmailTextBox" runat="server" Columns="40" MaxLength="100" />
        <asp:RequiredFieldValidator runat="server" ControlToValidate="EmailTextBox" ValidationGroup="Profile" Display="Dynamic" Text="Zadejte e-mailovou adresu." />
        <asp:RegularExpressionValidator runat="server" ControlToValidate="EmailTextBox" ValidationGroup="Profile" Display="Dynamic" ValidationExpression="^\s*\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*\s*$" Text="Zadejte platnou e-mailovou adresu." />
    </p>
    <p>
        <asp:Label runat="server" AssociatedControlID="CommentTextBox" Text="Komentář:" /><br />
        <asp:TextBox ID="CommentTextBox" runat="server" TextMode="MultiLine" Rows="5" Columns="60" />
    </p>
    <p>
        <asp:Button ID="ButtonProfileSubmit" runat="server" Text="Uložit" ValidationGroup="Profile" OnClick="ButtonProfileSubmit_Click" />
        <asp:Button ID="ButtonProfileCancel" runat="server" Text="Zpět" CausesValidation="false" OnClick="ButtonProfileCancel_Click" />
    </p>

    <h2 id="email">Zasílání e-mailů</h2>
    <p class="notice"><asp:Literal ID="LiteralEmailPrefsChanged" runat="server" Visible="false" Text="Nastavení zasílání e-mailů bylo uloženo." /></p>
    <p>
        <asp:CheckBox ID="CheckBoxSingle" runat="server" Text="Pozvánky na nové akce ve sledovaných oblastech" /><br />
        <asp:CheckBox ID="CheckBoxDaily" runat="server" Text="Denní přehled akcí" /><br />
        <asp:CheckBox ID="CheckBoxWeekly" runat="server" Text="Týdenní přehled akcí" />
    </p>
    <p>Sledované oblasti:</p>
    <asp:CheckBoxList ID="WatchedAreaList" runat="server" DataSourceID="EntityDataSourceAreas" DataTextField="Name" DataValueField="AreaId" RepeatLayout="Flow" />
    <asp:EntityDataSource ID="EntityDataSourceAreas" runat="server" ConnectionString="name=NemesisEventsEntities"
        DefaultContainerName="NemesisEventsEntities" EntitySetName="Areas" OrderBy="it.Name" />
    <p>
        <asp:Button ID="ButtonEmailSubmit" runat="server" Text="Uložit" ValidationGroup="Email" OnClick="ButtonEmailSubmit_Click" />
        <asp:Button ID="ButtonEmailCancel" runat="server" Text="Zpět" CausesValidation="false" OnClick="ButtonEmailCancel_Click" />
    </p>

    <h2 id="password">Změna hesla</h2>
    <asp:ChangePassword ID="ChangePassword" runat="server" ChangePasswordTitleText="" PasswordLabelText="Současné heslo:"
        NewPasswordLabelText="Nové heslo:" ConfirmNewPasswordLabelText="Nové heslo znovu:" ChangePasswordButtonText="Změnit heslo"
        CancelButtonText="Zrušit" PasswordRequiredErrorMessage="Zadejte současné heslo." NewPasswordRequiredErrorMessage="Zadejte nové heslo."
        ConfirmPasswordRequiredErrorMessage="Zadejte nové heslo znovu." ConfirmPasswordCompareErrorMessage="Hesla se neshodují."
        ChangePasswordFailureText="Heslo nebylo změněno: současné heslo není správné nebo nové heslo nesplňuje požadavky."
        SuccessTitleText="" SuccessText="Heslo bylo změněno." ContinueButtonText="Pokračovat" ContinueDestinationPageUrl="~/my/settings" />
</asp:Content>
