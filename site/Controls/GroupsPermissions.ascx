<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.GroupsPermissions" %>
<%@ Register TagPrefix="uc" TagName="ItemsAssociate" Src="~/Controls/ItemsAssociate.ascx" %>
<%-- The rights of a user type, by function group. A check box posts "right|user type|function|checked" through ButtonAction
     (right: 1 show, 2 add, 3 edit, 4 delete); unchecking "show" disables the other three of its row. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function AjaxPostBack(chk, arg) {
        document.getElementById('<%= hdButtonAction.ClientID %>').value = arg.split('|')[0] + '|' + arg.split('|')[1] + '|' + arg.split('|')[2] + '|' + (chk.checked ? 'true' : 'false');
        __doPostBack('<%= ButtonAction.UniqueID %>', '');
        return true;
    }
    function AjaxPostBackShow(chk, addId, editId, deleteId, arg) {
        var ids = [addId, editId, deleteId];
        for (var i = 0; i < ids.length; i++) { var c = document.getElementById(ids[i]); if (c) c.disabled = !chk.checked; }
        return AjaxPostBack(chk, arg);
    }
</script>
</telerik:RadCodeBlock>
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server">
<telerik:RadPanelBar ID="RadPanelbar1" runat="server" ExpandMode="MultipleExpandedItems">
  <Items>
    <telerik:RadPanelItem Text="System configuration" Value="SYSTEMCONFIGURATION" Expanded="true"><ContentTemplate><uc:ItemsAssociate ID="ItemsAssociate1" runat="server" /></ContentTemplate></telerik:RadPanelItem>
    <telerik:RadPanelItem Text="Tenders" Value="PROJECTS" Expanded="true"><ContentTemplate><uc:ItemsAssociate ID="ItemsAssociate2" runat="server" /></ContentTemplate></telerik:RadPanelItem>
    <telerik:RadPanelItem Text="Users" Value="USERS" Expanded="true"><ContentTemplate><uc:ItemsAssociate ID="ItemsAssociate3" runat="server" /></ContentTemplate></telerik:RadPanelItem>
    <telerik:RadPanelItem Text="Document library" Value="DOCUMENTLIBRARY" Expanded="true"><ContentTemplate><uc:ItemsAssociate ID="ItemsAssociate5" runat="server" /></ContentTemplate></telerik:RadPanelItem>
    <telerik:RadPanelItem Text="Evaluation" Value="COSTDATABASE" Expanded="true"><ContentTemplate><uc:ItemsAssociate ID="ItemsAssociateCostDatabase" runat="server" /></ContentTemplate></telerik:RadPanelItem>
  </Items>
</telerik:RadPanelBar>
</telerik:RadAjaxPanel>
<div style="display:none">
  <asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" />
  <input type="hidden" id="hdButtonAction" runat="server" />
  <img id="Img5" runat="server" alt="" src="" />
</div>
