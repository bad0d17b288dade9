<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.DocumentTree1" %>
<%-- The headings of a document as a tree: a click shows the heading, the context menus add, move, copy, paste and delete headings. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
var DocumentTree = {
    Action: function (a) { document.getElementById('<%= hdButtonAction.ClientID %>').value = a; __doPostBack('<%= ButtonAction.UniqueID %>', ''); },
    RefreshNode: function () { DocumentTree.Action('REFRESHNODE|0'); },
    RefreshNodeSegment: function () { DocumentTree.Action('REFRESHNODESEGMENT|0'); },
    Revalidate: function () { DocumentTree.Action('REVALIDATE|0'); },
    StartEdit: function () { var t = $find('<%= RadTreeView1.ClientID %>'); if (t) t.StartEdit(); }
};
</script>
</telerik:RadCodeBlock>
<asp:Panel ID="PanelMain" runat="server">
<div>
<asp:DropDownList ID="ddlFormatNumber" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFormatNumber_SelectedIndexChanged">
  <asp:ListItem Value="0" Text="No numbering" /><asp:ListItem Value="1" Text="1, 2, 3" /><asp:ListItem Value="2" Text="I, II, III" />
</asp:DropDownList>
<asp:LinkButton ID="LinkButtonRefresh" runat="server" Text="Refresh" OnClick="LinkButtonRefresh_Click" />
<asp:LinkButton ID="LinkButtonPreview" runat="server" Text="Preview" OnClick="LinkButtonPreview_Click" />
<asp:LinkButton ID="LinkButtonPreviewSettings" runat="server" Text="Preview with settings" OnClick="LinkButtonPreviewSettings_Click" />
<asp:CheckBox ID="chkCheckChild" runat="server" Text="Check child headings" AutoPostBack="true" OnCheckedChanged="chkCheckChild_CheckedChanged" />
</div>
<asp:Panel ID="PanelTreeView" runat="server">
<telerik:RadTreeView ID="RadTreeView1" runat="server" CheckBoxes="true" AllowNodeEditing="true" EnableDragAndDrop="true"
    OnNodeClick="RadTreeView1_NodeClick" OnNodeExpand="RadTreeView1_NodeExpand" OnNodeCollapse="RadTreeView1_NodeCollapse"
    OnNodeDrop="RadTreeView1_NodeDrop" OnNodeEdit="RadTreeView1_NodeEdit" OnContextMenuItemClick="RadTreeView1_ContextMenuItemClick">
  <ContextMenus>
    <telerik:RadTreeViewContextMenu ID="RNP" runat="server" />
    <telerik:RadTreeViewContextMenu ID="SNP" runat="server" />
  </ContextMenus>
</telerik:RadTreeView>
</asp:Panel>
</asp:Panel>
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="CutIndex" runat="server" value="-1" />
<input type="hidden" id="hdIsCTRL" runat="server" />
<input type="hidden" id="PasteIndex" runat="server" value="-1" />
<input type="hidden" id="CopyIndex" runat="server" value="-1" />
<input type="hidden" id="ModuleType" runat="server" />
<input type="hidden" id="ProjectID" runat="server" value="0" />
<input type="hidden" id="DocumentID" runat="server" value="0" />
<input type="hidden" id="hdSelectedVendorID" runat="server" value="0" />
<input type="hidden" id="hdHeadingID" runat="server" value="-1" />
<input type="hidden" id="hdShowValidation" runat="server" />
<input type="hidden" id="hdHeadingParentID" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
