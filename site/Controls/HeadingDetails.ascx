<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.HeadingDetails" %>
<%@ Register TagPrefix="uc" TagName="RequirementNotes" Src="~/Controls/RequirementNotes.ascx" %>
<%@ Register TagPrefix="uc" TagName="DeliveryTrackingManager" Src="~/Controls/DeliveryTrackingManager.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubmissionManager" Src="~/Controls/SubmissionManager.ascx" %>
<%@ Register TagPrefix="uc" TagName="Messenger" Src="~/Controls/Messenger.ascx" %>
<%@ Register TagPrefix="uc" TagName="MessageHistory" Src="~/Controls/MessageHistory.ascx" %>
<%@ Register TagPrefix="uc" TagName="HeadingProperties" Src="~/Controls/HeadingProperties.ascx" %>
<%@ Register TagPrefix="uc" TagName="HeadingEditor" Src="~/Controls/HeadingEditor.ascx" %>
<%-- The details of the selected heading: notes, paragraphs (editor), properties, submissions, delivery and messages, each in a dock. --%>
<telerik:RadScriptBlock ID="RadScriptBlock1" runat="server">
<script type="text/javascript">
function SaveHeadingDetailsState() { __doPostBack('<%= btnSaveState.UniqueID %>', ''); }
</script>
</telerik:RadScriptBlock>
<asp:Panel ID="PanelMain" runat="server">
<asp:Panel ID="PanelRequirementNotes" runat="server">
  <uc:RequirementNotes ID="RequirementNotes1" runat="server" OnAcceptClicked="RequirementNotes1_AcceptClicked" OnVendorExcluded="RequirementNotes1_VendorExcluded" />
</asp:Panel>
<telerik:RadDockLayout ID="RadDockLayout1" runat="server" OnLoadDockLayout="RadDockLayout1_LoadDockLayout" OnSaveDockLayout="RadDockLayout1_SaveDockLayout">
<asp:Panel ID="PanelDetails" runat="server">
<telerik:RadDockZone ID="rdZoneDetails" runat="server">
  <telerik:RadDock ID="PanelPreview" runat="server" Title="Content" OnDockPositionChanged="RadDocks_DockPositionChanged"><ContentTemplate>
    <uc:HeadingEditor ID="HeadingEditor1" runat="server" OnItemSaved="HeadingEditor1_ItemSaved" OnItemClosed="HeadingEditor1_ItemClosed" OnContentAdded="HeadingEditor1_ContentAdded"
        OnParagraphsLinked="HeadingEditor1_ParagrapshLinked" OnParagraphTreeNodeDropped="HeadingEditor1_ParagraphTreeNodeDropped" />
  </ContentTemplate></telerik:RadDock>
  <telerik:RadDock ID="PanelHideShowPropertyButton" runat="server" Title="Properties" OnDockPositionChanged="RadDocks_DockPositionChanged"><ContentTemplate>
    <uc:HeadingProperties ID="HeadingProperties1" runat="server" OnPropertiesSaved="HeadingProperties1_PropertiesSaved" />
  </ContentTemplate></telerik:RadDock>
  <telerik:RadDock ID="PanelSubmission" runat="server" Title="Submission" OnDockPositionChanged="RadDocks_DockPositionChanged"><ContentTemplate>
    <uc:SubmissionManager ID="SubmissionManager1" runat="server" OnResponseSubmitted="SubmissionManager1_ResponseSubmitted" OnResponseAccepted="SubmissionManager1_ResponseAccepted"
        OnResponseDeleted="SubmissionManager1_ResponseDeleted" OnResponseScored="SubmissionManager1_ResponseScored" />
  </ContentTemplate></telerik:RadDock>
  <telerik:RadDock ID="PanelTrackDelivery" runat="server" Title="Delivery" OnDockPositionChanged="RadDocks_DockPositionChanged"><ContentTemplate>
    <uc:DeliveryTrackingManager ID="DeliveryTrackingManager1" runat="server" OnDeliveryTrackingSaved="DeliveryTrackingManager1_DeliveryTrackingSaved" />
  </ContentTemplate></telerik:RadDock>
  <telerik:RadDock ID="PanelMessenger" runat="server" Title="Messenger" OnDockPositionChanged="RadDocks_DockPositionChanged"><ContentTemplate>
    <uc:Messenger ID="Messenger1" runat="server" OnCorrespondenceSent="Messenger1_CorrespondenceSent" />
  </ContentTemplate></telerik:RadDock>
  <telerik:RadDock ID="PanelMsgHistory" runat="server" Title="Messages" OnDockPositionChanged="RadDocks_DockPositionChanged"><ContentTemplate>
    <uc:MessageHistory ID="MessageHistory1" runat="server" OnCorrespondenceRead="MessageHistory1_CorrespondenceRead" />
  </ContentTemplate></telerik:RadDock>
</telerik:RadDockZone>
</asp:Panel>
</telerik:RadDockLayout>
</asp:Panel>
<input type="hidden" id="hdProjectID" runat="server" value="0" />
<input type="hidden" id="hdDocumentID" runat="server" value="0" />
<input type="hidden" id="hdHeadingID" runat="server" value="0" />
<input type="hidden" id="hdWorkingMode" runat="server" value="0" />
<input type="hidden" id="hdIsPopup" runat="server" value="false" />
<input type="hidden" id="hdModuleType" runat="server" value="0" />
<asp:Button ID="btnSaveState" runat="server" OnClick="btnSaveState_Click" style="display:none" />
<telerik:RadScriptBlock ID="RadScriptBlock2" runat="server"></telerik:RadScriptBlock>
