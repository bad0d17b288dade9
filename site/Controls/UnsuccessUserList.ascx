<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.UnsuccessUserList" %>
<%-- The users of the unsuccessful bidders; ticked users (hdUserList ",id,id") get the letter. --%>
<script type="text/javascript">
    function UserSelected(id, box) {
        var f = document.getElementById('<%= hdUserList.ClientID %>'), v = f.value.replace(',' + id + ',', ',');
        if (v == '') v = ',';
        if (box.checked) v = v + id + ',';
        f.value = v;
    }
</script>
<asp:Panel ID="Panel2" runat="server">
  <telerik:RadGrid ID="dgUserUnSuccess" runat="server" AutoGenerateColumns="false" OnItemDataBound="dgUserUnSuccess_ItemDataBound" OnDetailTableDataBind="dgUserUnSuccess_DetailTableDataBind" OnNeedDataSource="dgUserUnSuccess_NeedDataSource"><MasterTableView DataKeyNames="ID"><Columns><telerik:GridBoundColumn DataField="BusinessName" HeaderText="Vendor" /></Columns><DetailTables><telerik:GridTableView Name="VendorLinkDetail" DataKeyNames="ID" AutoGenerateColumns="false"><Columns><telerik:GridTemplateColumn UniqueName="TempCol"><ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate></telerik:GridTemplateColumn><telerik:GridBoundColumn DataField="fullName" HeaderText="User" /><telerik:GridBoundColumn DataField="EmailAddress1" HeaderText="E-mail" /></Columns></telerik:GridTableView></DetailTables></MasterTableView></telerik:RadGrid>
  <asp:LinkButton ID="LinkButton1" runat="server" CausesValidation="false" OnClick="LinkButton1_Click" Text="Send the letter" />
  <input type="hidden" id="ProjectID" runat="server" />
  <input type="hidden" id="hdUserList" runat="server" />
  <asp:Button ID="ButtonAction" runat="server" CausesValidation="false" OnClick="ButtonAction_Click" Text="" style="display:none" />
  <input type="hidden" id="hdButtonAction" runat="server" />
</asp:Panel>
