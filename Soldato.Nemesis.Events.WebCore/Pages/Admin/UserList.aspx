<%@ Page Title="Uživatelé" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Admin.UserList" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Uživatelé</h1>
    <p><a href="<%= ResolveUrl("~/admin/users/mailing") %>">Hromadná zpráva uživatelům</a></p>
    <asp:Panel runat="server" DefaultButton="ButtonSearch">
        <asp:TextBox ID="TextBoxQuery" runat="server" Columns="30" />
        <soldato:IconLinkButton ID="ButtonSearch" runat="server" IconName="search" Text="Hledat" OnClick="ButtonSearch_Click" />
    </asp:Panel>
    <asp:ListView ID="ListViewUsers" runat="server" DataSourceID="EntityDataSourceUsers" EnableViewState="false">
        <LayoutTemplate>
            <table class="users">
                <tr><th>Uživatel</th><th>Jméno</th><th>E-mail</th><th>Schválen</th><th>Role</th></tr>
                <tr runat="server" id="itemPlaceholder" />
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><a href="<%# ResolveUrl("~/admin/users/" + Eval("UserName")) %>"><%# HttpUtility.HtmlEncode(Eval("UserName")) %></a></td>
                <td><%# HttpUtility.HtmlEncode(Eval("DisplayName")) %></td>
                <td><%# HttpUtility.HtmlEncode(Eval("Email")) %></td>
                <td><%# (bool)Eval("IsApproved") ? "ano" : "ne" %></td>
                <td><%# (bool)Eval("IsAdministrator") ? "administrátor " : "" %><%# (bool)Eval("IsOrganizer") ? "organizátor " : "" %><%# (bool)Eval("IsCommercial") ? "komerční" : "" %></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate><p>Žádný uživatel nenalezen.</p></EmptyDataTemplate>
    </asp:ListView>
    <asp:EntityDataSource ID="EntityDataSourceUsers" runat="server" ConnectionString="name=NemesisEventsEntities"
        DefaultContainerName="NemesisEventsEntities" EntitySetName="Users" OrderBy="it.UserName"
        Where="it.UserName LIKE '%' + @Query + '%' OR ToLower(it.DisplayName) LIKE '%' + ToLower(@Query) + '%' OR it.Email LIKE '%' + @Query + '%'">
        <WhereParameters>
            <asp:QueryStringParameter Name="Query" QueryStringField="Query" Type="String" DefaultValue="" ConvertEmptyStringToNull="false" />
        </WhereParameters>
    </asp:EntityDataSource>
</asp:Content>
