<%@ Page Title="Zpráva uživateli" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.UserProfileMessage" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Zpráva uživateli</h1>
    <asp:MultiView ID="MultiViewPage" runat="server" ActiveViewIndex="0">
        <asp:View ID="ViewForm" runat="server">
            <p>
                <asp:Label runat="server" AssociatedControlID="SenderEmailTextBox" Text="Váš e-mail:" /><br />
                <asp:TextBox ID="SenderEmailTextBox" runat="server" Columns="40" />
                <asp:RequiredFieldValidator runat="server" ControlToValidate="SenderEmailTextBox" Display="Dynamic" Text="Zadejte svou e-mailovou adresu." />
                <asp:RegularExpressionValidator runat="server" ControlToValidate="SenderEmailTextBox" Display="Dynamic" ValidationExpression="^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$" Text="Zadejte platnou e-mailovou adresu." />
            </p>
            <p>
                <asp:Label runat="server" AssociatedControlID="BodyTextBox" Text="Zpráva:" /><br />
                <asp:TextBox ID="BodyTextBox" runat="server" TextMode="MultiLine" Rows="10" Columns="60" />
                <asp:RequiredFieldValidator runat="server" ControlToValidate="BodyTextBox" Display="Dynamic" Text="Napište text zprávy." />
            </p>
            <soldato:ReCaptchaImage ID="ReCaptcha" runat="server" Display="Dynamic" Text="Potvrďte, že nejste robot." />
            <p><asp:Button ID="ButtonSendMessage" runat="server" Text="Odeslat zprávu" OnClick="ButtonSendMessage_Click" /></p>
        </asp:View>
        <asp:View ID="ViewMessage" runat="server">
            <p>Zpráva byla odeslána.</p>
        </asp:View>
        <asp:View ID="ViewError" runat="server">
            <p>Uživatel neexistuje nebo není aktivní.</p>
        </asp:View>
    </asp:MultiView>
</asp:Content>
