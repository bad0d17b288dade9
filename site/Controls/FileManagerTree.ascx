<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.FileManagerTree" %>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"></telerik:RadCodeBlock>
<telerik:RadTreeView ID="RadTreeView1" runat="server" OnNodeExpand="RadTreeView1_NodeExpand" OnNodeCollapse="RadTreeView1_NodeCollapse" OnContextMenuItemClick="RadTreeView1_ContextMenuItemClick" OnNodeEdit="RadTreeView1_NodeEdit" OnNodeDrop="RadTreeView1_NodeDrop" ><ContextMenus><telerik:RadTreeViewContextMenu ID="mF" runat="server" /><telerik:RadTreeViewContextMenu ID="mDP" runat="server" /><telerik:RadTreeViewContextMenu ID="mRp" runat="server" /></ContextMenus></telerik:RadTreeView>
<input type="hidden" id="CopyIndex" runat="server" />
<input type="hidden" id="CutIndex" runat="server" />
<asp:Button ID="ButtonAction" runat="server" style="display:none" OnClick="ButtonAction_Click" />
<input type="hidden" id="hdButtonAction" runat="server" />
