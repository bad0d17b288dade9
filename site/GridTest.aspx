<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.GridTest" MasterPageFile="~/App_Master/Admin.master" Title="Grid test" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadGrid ID="RadGrid1" runat="server" OnNeedDataSource="RadGrid1_NeedDataSource">
    <MasterTableView AutoGenerateColumns="false" DataKeyNames="ID">
        <Columns>
            <telerik:GridBoundColumn DataField="LoginName" HeaderText="Login" meta:resourcekey="GridBoundColumnLoginResource1" />
            <telerik:GridBoundColumn DataField="FirstName" HeaderText="First name" meta:resourcekey="GridBoundColumnFirstNameResource1" />
            <telerik:GridBoundColumn DataField="LastName" HeaderText="Last name" meta:resourcekey="GridBoundColumnLastNameResource1" />
            <telerik:GridBoundColumn DataField="UserType" HeaderText="User type" meta:resourcekey="GridBoundColumnUserTypeResource1" />
            <telerik:GridBoundColumn DataField="UnitName" HeaderText="Unit" meta:resourcekey="GridBoundColumnUnitResource1" />
            <telerik:GridBoundColumn DataField="Status" HeaderText="Status" meta:resourcekey="GridBoundColumnStatusResource1" />
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
</asp:Content>
