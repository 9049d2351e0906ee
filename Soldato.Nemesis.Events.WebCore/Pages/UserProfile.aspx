<%@ Page Title="Profil uživatele" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" Inherits="Soldato.Nemesis.Events.WebCore.Pages.UserProfile" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <asp:FormView runat="server" DataSourceID="EntityDataSourceUser">
        <ItemTemplate>
            <h1><%# Server.HtmlEncode((string)Eval("DisplayName")) %></h1>
            <p class="comment"><%# Server.HtmlEncode((string)Eval("Comment")) %></p>
            <p><a href="<%# ResolveUrl("~/profiles/" + Eval("UserName") + "/message") %>">Poslat zprávu</a></p>
        </ItemTemplate>
    </asp:FormView>
    <asp:EntityDataSource ID="EntityDataSourceUser" runat="server" ConnectionString="name=NemesisEventsEntities"
        DefaultContainerName="NemesisEventsEntities" EntitySetName="Users" Where="it.UserName = @username AND it.IsApproved">
        <WhereParameters>
            <asp:RouteParameter Name="username" RouteKey="username" Type="String" />
        </WhereParameters>
    </asp:EntityDataSource>
</asp:Content>
