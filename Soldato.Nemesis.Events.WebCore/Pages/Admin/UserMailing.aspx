<%@ Page Title="Hromadná zpráva" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Admin.UserMailing" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Hromadná zpráva uživatelům</h1>
    <asp:MultiView ID="MultiViewPage" runat="server" ActiveViewIndex="0">
        <asp:View ID="ViewForm" runat="server">
            <p>
                <asp:Label runat="server" AssociatedControlID="RecipientsList" Text="Příjemci:" /><br />
                <asp:DropDownList ID="RecipientsList" runat="server">
                    <asp:ListItem Value="act" Text="Schválení uživatelé" />
                    <asp:ListItem Value="org" Text="Organizátoři" />
                    <asp:ListItem Value="all" Text="Všichni uživatelé" />
                </asp:DropDownList>
            </p>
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
            <p><asp:CheckBox ID="ReplyToMeCheckBox" runat="server" Text="Odpovědi posílat na mou adresu ({0})" /></p>
            <p><asp:Button ID="ButtonSend" runat="server" Text="Odeslat" OnClick="ButtonSend_Click" /></p>
        </asp:View>
        <asp:View ID="ViewMessage" runat="server">
            <p><asp:Literal ID="MessageLiteral" runat="server" Text="Zpráva byla odeslána {0} uživatelům." /></p>
        </asp:View>
    </asp:MultiView>
</asp:Content>
