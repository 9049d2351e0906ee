<%@ Page Title="Akce" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" ValidateRequest="false" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Admin.EventDetail" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <p><a href="<%= ResolveUrl("~/admin/events") %>">Zpět na seznam akcí</a></p>
    <asp:FormView ID="FormViewEvent" runat="server" DataSourceID="EntityDataSourceEvent" DataKeyNames="EventId" DefaultMode="Edit" RenderOuterTable="false">
        <EditItemTemplate>
            <h1><a href="<%# ResolveUrl("~/events/" + Eval("EventId")) %>"><%# HttpUtility.HtmlEncode(Eval("Name")) %></a></h1>
            <p>
                <asp:Label runat="server" AssociatedControlID="NameTextBox" Text="Název:" /><br />
                <asp:TextBox ID="NameTextBox" runat="server" Columns="60" Text='<%# Bind("Name") %>' />
                <asp:RequiredFieldValidator runat="server" ControlToValidate="NameTextBox" Display="Dynamic" Text="Zadejte název akce." />
            </p>
            <p>
                <asp:Label runat="server" AssociatedControlID="VenueList" Text="Místo konání:" /><br />
                <asp:DropDownList ID="VenueList" runat="server" DataSourceID="EntityDataSourceVenues" DataTextField="Name" DataValueField="VenueId" SelectedValue='<%# Bind("VenueId") %>' />
            </p>
            <p>
                <asp:Label runat="server" AssociatedControlID="DateBeginTextBox" Text="Začátek:" /><br />
                <nemesis:DateTimeTextBox ID="DateBeginTextBox" runat="server" Columns="20" Text='<%# Bind("DateBegin", "{0:d} {0:t}") %>' />
                <asp:RequiredFieldValidator runat="server" ControlToValidate="DateBeginTextBox" Display="Dynamic" Text="Zadejte datum a čas začátku." />
            </p>
            <p>
                <asp:Label runat="server" AssociatedControlID="OrganizerTextBox" Text="Pořadatel:" /><br />
                <asp:TextBox ID="OrganizerTextBox" runat="server" Columns="60" Text='<%# Bind("Organizer") %>' />
            </p>
            <p>
                <asp:Label runat="server" AssociatedControlID="OwnerTextBox" Text="Vlastník (uživatel):" /><br />
                <asp:TextBox ID="OwnerTextBox" runat="server" Columns="30" Text='<%# Bind("OwnerUserName") %>' />
                <asp:RequiredFieldValidator runat="server" ControlToValidate="OwnerTextBox" Display="Dynamic" Text="Zadejte vlastníka." />
            </p>
            <p>
                <asp:CheckBox ID="UseRegistrationCheckBox" runat="server" Text="Evidovat registrace účastníků" Checked='<%# Bind("UseRegistration") %>' /><br />
                <asp:CheckBox ID="AllowRegistrationCheckBox" runat="server" Text="Povolit registraci" Checked='<%# Bind("AllowRegistration") %>' />
            </p>
            <p>
                <asp:Label runat="server" AssociatedControlID="AdmissionFeeTextBox" Text="Vstupné (Kč):" /><br />
                <asp:TextBox ID="AdmissionFeeTextBox" runat="server" Columns="10" Text='<%# Bind("AdmissionFee") %>' />
                <asp:RequiredFieldValidator runat="server" ControlToValidate="AdmissionFeeTextBox" Display="Dynamic" Text="Zadejte vstupné." />
                <asp:CompareValidator runat="server" ControlToValidate="AdmissionFeeTextBox" Operator="DataTypeCheck" Type="Integer" Display="Dynamic" Text="Vstupné musí být celé číslo." />
            </p>
            <p>
                <asp:Label runat="server" AssociatedControlID="DescriptionTextBox" Text="Popis:" /><br />
                <%-- A plain textarea: Mono's multi-line TextBox indents its text with a tab, which a browser sends back as part of the text. --%>
                <textarea id="DescriptionTextBox" runat="server" value='<%# Bind("Description") %>' rows="10" cols="60" />
            </p>
            <p><asp:Button ID="ButtonUpdate" runat="server" CommandName="Update" Text="Uložit" /></p>
        </EditItemTemplate>
    </asp:FormView>
    <asp:EntityDataSource ID="EntityDataSourceEvent" runat="server" ConnectionString="name=NemesisEventsEntities"
        DefaultContainerName="NemesisEventsEntities" EntitySetName="Events" Where="it.EventId = @id" EnableUpdate="true">
        <WhereParameters>
            <asp:RouteParameter Name="id" RouteKey="id" Type="Int32" />
        </WhereParameters>
    </asp:EntityDataSource>
    <asp:EntityDataSource ID="EntityDataSourceVenues" runat="server" ConnectionString="name=NemesisEventsEntities"
        DefaultContainerName="NemesisEventsEntities" EntitySetName="Venues" OrderBy="it.Name" />
</asp:Content>
