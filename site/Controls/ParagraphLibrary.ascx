<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ParagraphLibrary" %>
<%@ Register TagPrefix="uc" TagName="MultiParagraphApproval" Src="~/Controls/MultiParagraphApproval.ascx" %>
<%@ Register TagPrefix="uc" TagName="ParagraphLibraryProperty" Src="~/Controls/ParagraphLibraryProperty.ascx" %>
<%@ Register TagPrefix="uc" TagName="ParagraphTree" Src="~/Controls/ParagraphTree.ascx" %>
<%-- The paragraph library: its tree on the left, the selected item's properties (or the approval list) on the right. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><script type="text/javascript">
    // the import link: the system library imports paragraphs only (mode 0), a tender's library its specification with headings (mode 1)
    function ImportLibrary() {
        var mode = document.getElementById('<%= hdFilter.ClientID %>').value == 'Project_Paragraph_Library' ? 1 : 0;
        var url = 'ParagraphImport.aspx?projectID=' + document.getElementById('<%= hdProjectID.ClientID %>').value + '&userID=<%= UserID %>&importMode=' + mode + '&headingID=0';
        if (window.radopen) radopen(url, 'ParagraphImport'); else window.open(url, 'ParagraphImport', 'width=700,height=500,resizable=yes,scrollbars=yes');
        return false;
    }
</script></telerik:RadCodeBlock>
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
<p><asp:HyperLink ID="HyperLinkImport" runat="server" Text="Import paragraphs from a spreadsheet" /></p>
<table class="Layout"><tr>
<td style="vertical-align:top"><asp:Panel ID="PanelParagraphTree" runat="server"><div id="treeDiv" runat="server">
  <uc:ParagraphTree ID="ParagraphTreePLS" runat="server" OnNodeEdited="ParagraphTreePLS_NodeEdited" OnTreeNodeSelectionChanged="ParagraphTreePLS_TreeNodeSelectionChanged" OnNodeAdded="ParagraphTreePLS_NodeAdded" />
</div></asp:Panel></td>
<td style="vertical-align:top"><asp:Panel ID="PanelLibraryContent" runat="server">
  <asp:Panel ID="PanelMultiApprove" runat="server"><uc:MultiParagraphApproval ID="MultiParagraphApproval1" runat="server" /></asp:Panel>
  <asp:Panel ID="PanelParagraphLibProperty" runat="server"><uc:ParagraphLibraryProperty ID="ParagraphLibraryProperty1" runat="server" OnItemSaved="ParagraphLibraryProperty1_ItemSaved" /></asp:Panel>
</asp:Panel></td>
</tr></table>
<input type="hidden" id="hdProjectID" runat="server" value="0" />
<input type="hidden" id="hdFilter" runat="server" value="0" />
<input type="hidden" id="hdModuleType" runat="server" value="0" />
