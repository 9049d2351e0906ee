<%@ Page Title="Uživatel" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Admin.UserDetail" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <p><a href="<%= ResolveUrl("~/admin/users") %>">Zpět na seznam uživatelů</a></p>
    <asp:FormView ID="FormViewUser" runat="server" DataSourceID="EntityDataSourceUser" DataKeyNames="UserName" DefaultMode="Edit" RenderOuterTable="false">
        <EditItemTemplate>
            <h1><%# HttpUtility.HtmlEncode(Eval("UserName")) %></h1>
            <p>Registrován <%# Eval("DateCreated", "{0:d} {0:t}") %>, naposledy přihlášen <%# Eval("DateLastLogin", "{0:d} {0:t}") %></p>
            <p>
                <asp:Label runat="server" AssociatedControlID="DisplayNameTextBox" Text="Zobrazované jméno:" /><br />
                <asp:TextBox ID="DisplayNameTextBox" runat="server" Columns="40" Text='<%# Bind("DisplayName") %>' />
            </p>
            <p>
                <asp:Label runat="server" AssociatedControlID="EmailTextBox" Text="E-mail:" /><br />
                <asp:TextBox ID="EmailTextBox" runat="server" Columns="40" Text='<%# Bind("Email") %>' />
                <asp:RequiredFieldValidator runat="server" ControlToValidate="EmailTextBox" Display="Dynamic" Text="Zadejte e-mailovou adresu." />
            </p>
            <p>
                <asp:Label runat="server" AssociatedControlID="CommentTextBox" Text="Komentář:" /><br />
                <%-- A plain textarea: Mono's multi-line TextBox indents its text with a tab, which a browser sends back as part of the text. --%>
                <textarea id="CommentTextBox" runat="server" value='<%# Bind("Comment") %>' rows="5" cols="60" />
            </p>
            <p>
                <asp:CheckBox ID="IsApprovedCheckBox" runat="server" Text="Schválen" Checked='<%# Bind("IsApproved") %>' /><br />
                <asp:CheckBox ID="IsAdministratorCheckBox" runat="server" Text="Administrátor" Checked='<%# Bind("IsAdministrator") %>' /><br />
                <asp:CheckBox ID="IsOrganizerCheckBox" runat="server" Text="Organizátor" Checked='<%# Bind("IsOrganizer") %>' /><br />
                <asp:CheckBox ID="IsCommercialCheckBox" runat="server" Text="Komerční" Checked='<%# Bind("IsCommercial") %>' />
            </p>
            <p>
                <asp:CheckBox ID="SendSingleCheckBox" runat="server" Text="Pozvánky na nové akce" Checked='<%# Bind("SendSingleMessages") %>' /><br />
                <asp:CheckBox ID="SendDailyCheckBox" runat="server" Text="Denní přehled" Checked='<%# Bind("SendDailyMessages") %>' /><br />
                <asp:CheckBox ID="SendWeeklyCheckBox" runat="server" Text="Týdenní přehled" Checked='<%# Bind("SendWeeklyMessages") %>' />
            </p>
            <p><asp:Button ID="ButtonUpdate" runat="server" CommandName="Update" Text="Uložit" /></p>
        </EditItemTemplate>
    </asp:FormView>
    <asp:EntityDataSource ID="EntityDataSourceUser" runat="server" ConnectionString="name=NemesisEventsEntities"
        DefaultContainerName="NemesisEventsEntities" EntitySetName="Users" Where="it.UserName = @username" EnableUpdate="true">
        <WhereParameters>
            <asp:RouteParameter Name="username" RouteKey="username" Type="String" />
        </WhereParameters>
    </asp:EntityDataSource>
</asp:Content>
