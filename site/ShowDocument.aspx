<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowDocument" MasterPageFile="~/App_Master/Admin.master" Title="Document" ValidateRequest="false" %>
<%@ Register TagPrefix="uc" TagName="DocumentTree1" Src="~/Controls/DocumentTree1.ascx" %>
<%@ Register TagPrefix="uc" TagName="DocumentPreview" Src="~/Controls/DocumentPreview.ascx" %>
<%@ Register TagPrefix="uc" TagName="VendorSelector" Src="~/Controls/VendorSelector.ascx" %>
<%@ Register TagPrefix="uc" TagName="HeadingDetails" Src="~/Controls/HeadingDetails.ascx" %>
<%@ Register TagPrefix="uc" TagName="DocumentSetting" Src="~/Controls/DocumentSetting.ascx" %>
<%@ Register TagPrefix="uc" TagName="VendorSubmissionGrid" Src="~/Controls/VendorSubmissionGrid.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function DocumentAction(action) { document.getElementById('<%= hdButtonAction.ClientID %>').value = action; __doPostBack('<%= ButtonAction.UniqueID %>', ''); }
    function ReloadPage() { __doPostBack('<%= btnReloadPage1.UniqueID %>', ''); }
    function UpdateAllConfirmation() { return confirm('Apply these settings to every heading of the document?'); }
</script>
</telerik:RadCodeBlock>
<h1><asp:Label ID="lblAdminTaskHeading" runat="server" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<asp:Panel ID="PanelInitialize" runat="server">
<asp:Panel ID="PanelSelectVendor" runat="server"><uc:VendorSelector ID="VendorSelector1" runat="server" OnSelectionChanged="VendorSelector1_SelectionChanged" /></asp:Panel>
<asp:Panel ID="PanelAcceptCompliant" runat="server">
  <asp:Label ID="lblEvaluationOptions" runat="server" Text="Evaluation options" /> <uc:HelpControl ID="HelpControl5" runat="server" />
  <asp:LinkButton ID="btnAcceptCompliantSubmissions" runat="server" Text="Accept compliant submissions" OnClick="btnAcceptCompliantSubmissions_Click" />
  <asp:LinkButton ID="LinkButtonAutoScoreCompliantItems" runat="server" Text="Score compliant items" OnClick="LinkButtonAutoScoreCompliantItems_Click" />
</asp:Panel>
<p>
  <asp:LinkButton ID="LinkButtonShowOutline" runat="server" Text="Outline" OnClick="LinkButtonShowOutline_Click" />
  <asp:LinkButton ID="LinkButtonPreview" runat="server" Text="Preview" OnClick="LinkButtonPreview_Click" />
  <asp:LinkButton ID="LinkButtonGridView" runat="server" Text="Grid view" OnClick="LinkButtonGridView_Click" />
</p>
<asp:Panel ID="PanelGridView" runat="server"><uc:HelpControl ID="HelpControl3" runat="server" /><uc:VendorSubmissionGrid ID="VendorSubmissionGrid1" runat="server" /></asp:Panel>
<asp:Panel ID="PanelPreview" runat="server">
  <asp:CheckBox ID="chkPreviewSettings" runat="server" Text="Show settings" AutoPostBack="true" OnCheckedChanged="chkPreviewSettings_CheckedChanged" />
  <asp:CheckBox ID="chkShowHideExclusion" runat="server" Text="Hide excluded headings" AutoPostBack="true" OnCheckedChanged="chkPreviewSettings_CheckedChanged" />
  <uc:HelpControl ID="HelpControl2" runat="server" />
  <uc:DocumentPreview ID="DocumentPreview1" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelDocumentOutline" runat="server">
<uc:HelpControl ID="HelpControl4" runat="server" />
<table id="TableMain" runat="server" class="Layout"><tr>
<td style="vertical-align:top"><asp:Panel ID="PanelDocumentTree" runat="server"><div id="treeDiv" runat="server">
  <uc:DocumentTree1 ID="DocumentTree1" runat="server" OnTreeNodeSelectionChanged="DocumentTree1_TreeNodeSelectionChanged"
      OnPreviewDocument="DocumentTree1_PreviewDocument" OnPreviewDocumentWithSettings="DocumentTree1_PreviewDocumentWithSettings" />
</div></asp:Panel></td>
<td style="vertical-align:top"><asp:Panel ID="PanelMain" runat="server">
  <asp:Panel ID="PanelDetails" runat="server">
    <uc:HeadingDetails ID="HeadingDetails1" runat="server" OnParagraphTreeNodeDropped="HeadingDetails1_ParagraphTreeNodeDropped" OnItemSaved="HeadingDetails1_ItemSaved"
        OnParagraphsLinked="HeadingDetails1_ParagraphsLinked" OnItemClosed="HeadingDetails1_ItemClosed" OnResponseSubmitted="HeadingDetails1_ResponseSubmitted"
        OnResponseAccepted="HeadingDetails1_ResponseAccepted" OnResponseScored="HeadingDetails1_ResponseScored" OnCorrespondenceSent="HeadingDetails1_CorrespondenceSent"
        OnCorrespondenceRead="HeadingDetails1_CorrespondenceRead" OnDeliverySaved="HeadingDetails1_DeliverySaved" OnRequirementNoteAcceptClicked="HeadingDetails1_RequirementNoteAcceptClicked"
        OnRequirementNoteVendorExcluded="HeadingDetails1_RequirementNoteVendorExcluded" OnResponseDeleted="HeadingDetails1_ResponseDeleted" />
  </asp:Panel>
  <asp:Panel ID="PanelDocumentSettings" runat="server"><uc:DocumentSetting ID="DocumentSetting1" runat="server" /></asp:Panel>
  <asp:Panel ID="PanelExcludeVendors" runat="server">
    <asp:Label ID="LabelGlobalNegotiationHeading" runat="server" Text="Exclude vendors" /> <uc:HelpControl ID="HelpControl6" runat="server" />
    <asp:Label ID="LabelExcludeInfo" runat="server" />
    <asp:DropDownList ID="DropDownListExcludeVendors" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListExcludeVendors_SelectedIndexChanged" />
    <asp:Panel ID="PanelExclusion" runat="server">
      <asp:LinkButton ID="LinkButtonUpdate" runat="server" Text="Update" OnClick="LinkButtonUpdate_Click" />
      <asp:LinkButton ID="LinkButtonUpdateSelected" runat="server" Text="Update selected" OnClick="LinkButtonUpdateSelected_Click" />
      <asp:LinkButton ID="LinkButtonUpdateAll" runat="server" Text="Update all" OnClick="LinkButtonUpdateAll_Click" />
    </asp:Panel>
  </asp:Panel>
</asp:Panel></td>
</tr></table>
</asp:Panel>
</asp:Panel>
<input type="hidden" id="hdProjectID" runat="server" value="0" />
<input type="hidden" id="hdDocumentID" runat="server" value="0" />
<input type="hidden" id="hdHeadingID" runat="server" value="0" />
<input type="hidden" id="hdWorkingMode" runat="server" value="0" />
<input type="hidden" id="hdShowSettings" runat="server" />
<input type="hidden" id="hdSelectedVendorID" runat="server" value="0" />
<input type="hidden" id="hdShowSetting" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="btnReloadPage1" runat="server" OnClick="btnReloadPage1_Click" style="display:none" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
</asp:Content>
