<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowRecommendedSpares" MasterPageFile="~/App_Master/Admin.master" Title="Recommended spare parts" %>
<%@ Register TagPrefix="uc" TagName="VendorSelector" Src="~/Controls/VendorSelector.ascx" %>
<%@ Register TagPrefix="uc" TagName="PartTree" Src="~/Controls/PartTree.ascx" %>
<%@ Register TagPrefix="uc" TagName="PartEditor" Src="~/Controls/PartEditor.ascx" %>
<%-- A spare-parts document: the parts of the tender by type (PartTree) beside the chosen part's fields (PartEditor);
     once bids are in, the purchaser picks a vendor to see that vendor's parts. --%>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function ReloadTree() { __doPostBack('<%= btnReloadTree.UniqueID %>', ''); }
</script>
</telerik:RadCodeBlock>
<h1><asp:Label ID="lblRecommendedSparesHeading" runat="server" Text="Recommended spare parts" /></h1>
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server">
<asp:Panel ID="PanelMain" runat="server">
<asp:Panel ID="PanelSelectVendor" runat="server"><uc:VendorSelector ID="VendorSelector1" runat="server" OnSelectionChanged="VendorSelector1_SelectionChanged" /></asp:Panel>
<asp:Panel ID="PanelShowDetails" runat="server">
<table><tr>
<td style="vertical-align:top;width:40%"><uc:PartTree ID="PartTree1" runat="server" OnTreeNodeTextChanged="PartTree1_TreeNodeTextChanged" /></td>
<td style="vertical-align:top"><asp:Panel ID="PanelPartEditor" runat="server"><uc:PartEditor ID="PartEditor1" runat="server" /></asp:Panel></td>
</tr></table>
</asp:Panel>
</asp:Panel>
<input type="hidden" id="hdSelectedVendorID" runat="server" value="0" />
<input type="hidden" id="hdProjectID" runat="server" value="0" />
<input type="hidden" id="hdWorkingMode" runat="server" />
<input type="hidden" id="hdDocumentID" runat="server" value="0" />
<asp:LinkButton ID="btnReloadTree" runat="server" OnClick="btnReloadTree_Click" style="display:none" />
</telerik:RadAjaxPanel>
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
</asp:Content>
