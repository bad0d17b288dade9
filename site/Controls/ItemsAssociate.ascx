<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ItemsAssociate" %>
<%-- One group of functions with the show/add/edit/delete rights of a user type; the check boxes post through the
     GroupsPermissions control around it (AjaxPostBack / AjaxPostBackShow). --%>
<telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false">
  <MasterTableView AutoGenerateColumns="false">
    <Columns>
      <telerik:GridBoundColumn DataField="USER_TYPE_ID" UniqueName="USER_TYPE_ID" Display="false" />
      <telerik:GridBoundColumn DataField="FUNCTION_ID" UniqueName="FUNCTION_ID" Display="false" />
      <telerik:GridBoundColumn DataField="FUNCTION_NAME" UniqueName="FUNCTION_NAME" HeaderText="Function" />
      <telerik:GridBoundColumn DataField="SHOW" UniqueName="SHOW" Display="false" />
      <telerik:GridTemplateColumn UniqueName="ShowCol" HeaderText="Show"><ItemTemplate><asp:CheckBox ID="chkShow" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
      <telerik:GridBoundColumn DataField="ADD" UniqueName="ADD" Display="false" />
      <telerik:GridTemplateColumn UniqueName="AddCol" HeaderText="Add"><ItemTemplate><asp:CheckBox ID="chkAdd" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
      <telerik:GridBoundColumn DataField="EDIT" UniqueName="EDIT" Display="false" />
      <telerik:GridTemplateColumn UniqueName="EditCol" HeaderText="Edit"><ItemTemplate><asp:CheckBox ID="chkEdit" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
      <telerik:GridBoundColumn DataField="DELETE" UniqueName="DELETE" Display="false" />
      <telerik:GridTemplateColumn UniqueName="DeleteCol" HeaderText="Delete"><ItemTemplate><asp:CheckBox ID="chkDelete" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
    </Columns>
  </MasterTableView>
</telerik:RadGrid>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    (function () { var ids = [<%= _strScript %>]; for (var i = 0; i < ids.length; i++) { var c = document.getElementById(ids[i]); if (c) c.disabled = true; } })();
</script>
</telerik:RadCodeBlock>
