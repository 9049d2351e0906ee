<%@ Page Title="Nová akce" Language="C#" MasterPageFile="~/Pages/Site.Master" AutoEventWireup="true" ValidateRequest="false" Inherits="Soldato.Nemesis.Events.WebCore.Pages.Org.EventNew" %>
<asp:Content ContentPlaceHolderID="MainCPH" runat="server">
    <h1>Nová akce</h1>
    <asp:MultiView ID="MultiViewPage" runat="server" ActiveViewIndex="0">
        <asp:View ID="ViewForm" runat="server">
            <asp:FormView ID="PageFormView" runat="server" DataSourceID="PageObjectDataSource" RenderOuterTable="false">
                <ItemTemplate><nemesis:WikiMarkup runat="server" Text='<%# Eval("Body") %>' /></ItemTemplate>
            </asp:FormView>
            <asp:ObjectDataSource ID="PageObjectDataSource" runat="server" TypeName="Soldato.Sewen.PageStoreManager" SelectMethod="LoadPage">
                <SelectParameters>
                    <asp:Parameter Name="name" DefaultValue="nova_akce" />
                </SelectParameters>
            </asp:ObjectDataSource>
            <p>
                <asp:Label runat="server" AssociatedControlID="NameTextBox" Text="Název:" /><br />
                <asp:TextBox ID="NameTextBox" runat="server" Columns="60" MaxLength="100" />
                <asp:RequiredFieldValidator runat="server" ControlToValidate="NameTextBox" Display="Dynamic" Text="Zadejte název akce." />
            </p>
            <p>
                <asp:Label runat="server" AssociatedControlID="VenueList" Text="Místo konání:" /><br />
                <asp:DropDownList ID="VenueList" runat="server" DataSourceID="EntityDataSourceVenues" DataTextField="Name" DataValueField="VenueId" />
                <asp:EntityDataSource ID="EntityDataSourceVenues" runat="server" ConnectionString="name=NemesisEventsEntities"
                    DefaultContainerName="NemesisEventsEntities" EntitySetName="Venues" OrderBy="it.Name" />
            </p>
            <p>
                <asp:Label runat="server" AssociatedControlID="DateBeginTextBox" Text="Začátek (např. 24. 12. 2030 18:00):" /><br />
                <nemesis:DateTimeTextBox ID="DateBeginTextBox" runat="server" Columns="20" />
                <asp:RequiredFieldValidator runat="server" ControlToValidate="DateBeginTextBox" Display="Dynamic" Text="Zadejte datum a čas začátku." />
            </p>
            <p>
                <asp:Label runat="server" AssociatedControlID="OrganizerTextBox" Text="Pořadatel:" /><br />
                <asp:TextBox ID="OrganizerTextBox" runat="server" Columns="60" MaxLength="100" />
                <asp:RequiredFieldValidator runat="server" ControlToValidate="OrganizerTextBox" Display="Dynamic" Text="Zadejte pořadatele." />
            </p>
            <p>
                <asp:CheckBox ID="UseRegistrationCheckBox" runat="server" Text="Evidovat registrace účastníků" Checked="true" /><br />
                <asp:CheckBox ID="AllowRegistrationCheckBox" runat="server" Text="Povolit registraci" Checked="true" />
            </p>
            <asp:Panel ID="NonCommercialPanel" runat="server">
                <p>Akce je bez vstupného. Placené akce mohou zakládat jen komerční uživatelé.</p>
            </asp:Panel>
            <asp:Panel ID="CommercialPanel" runat="server">
                <p>
                    <asp:Label runat="server" AssociatedControlID="AdmissionFeeTextBox" Text="Vstupné (Kč):" /><br />
                    <asp:TextBox ID="AdmissionFeeTextBox" runat="server" Columns="10" Text="0" />
                    <asp:RequiredFieldValidator runat="server" ControlToValidate="AdmissionFeeTextBox" Display="Dynamic" Text="Zadejte vstupné." />
                    <asp:CompareValidator runat="server" ControlToValidate="AdmissionFeeTextBox" Operator="DataTypeCheck" Type="Integer" Display="Dynamic" Text="Vstupné musí být celé číslo." />
                </p>
            </asp:Panel>
            <p>
                <asp:Label runat="server" AssociatedControlID="DescriptionTextBox" Text="Popis:" /><br />
                <asp:TextBox ID="DescriptionTextBox" runat="server" TextMode="MultiLine" Rows="10" Columns="60" />
            </p>
            <p><asp:Button ID="ButtonSubmit" runat="server" Text="Vytvořit akci" OnClick="ButtonSubmit_Click" /></p>
        </asp:View>
        <asp:View ID="ViewResult" runat="server">
            <p>Akce byla vytvořena: <asp:HyperLink ID="HyperLinkEventInfo" runat="server" /></p>
            <p><asp:Literal ID="LiteralEmailStats" runat="server" Visible="false" Text="Pozvánky byly rozeslány {0} uživatelům." /></p>
        </asp:View>
    </asp:MultiView>
</asp:Content>
