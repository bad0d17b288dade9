<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.HeadingProperties" %>
<%@ Register TagPrefix="uc" TagName="HelpControl" Src="~/Controls/HelpControl.ascx" %>
<%-- A heading's (or a document's default) properties: description, default content, dates, weighting and scores, vendor
     submission options, units, cost database link; saving; the heading's history with roll back. Each small image button
     applies its one property to the headings checked in the document tree (or to all). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><script type="text/javascript">
function ConfirmContentChanging() { return confirm('The headings will take these settings. Continue?'); }
</script></telerik:RadCodeBlock>
<telerik:RadNotification ID="ntfParagraph" runat="server" />
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server">
<asp:Panel ID="PanelPropertyExpand" runat="server" />
<asp:Panel ID="PanelMain" runat="server">
<table class="Form">
<tr><td colspan="2">
  <asp:Panel ID="PanelGeneralSetting" runat="server"><h3><asp:Label ID="Label2" runat="server" Text="General" /></h3>
  <table class="Form">
    <tr id="RowDescription" runat="server"><td><asp:Label ID="lblHeadingDescription1" runat="server" Text="Description" /></td><td><asp:TextBox ID="txtHeadingDescription1" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
  </table>
  <asp:Panel ID="PanelDefaultConent" runat="server"><p><asp:Label ID="lblDefaultContent" runat="server" Text="Default content" /> <uc:HelpControl ID="HelpControl2" runat="server" /> <asp:ImageButton ID="ImageButton2" runat="server" CommandName="CONTENT" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></p>
    <telerik:RadEditor ID="DefaultContentEditor" runat="server" /></asp:Panel>
  <table class="Form">
    <tr id="PanelTemplateProperties" runat="server"><td><asp:Label ID="lblSpecification" runat="server" Text="Selection" /></td><td><asp:DropDownList ID="drpSpecification" runat="server" /></td></tr>
  </table>
  </asp:Panel>
  <asp:Panel ID="PanelTemplateSection" runat="server"><p><uc:HelpControl ID="HelpControl1" runat="server" /> <b><asp:Label ID="lblOtherSettings1" runat="server" Text="Other settings" /></b></p></asp:Panel>
</td></tr>
<tr><td colspan="2">
  <asp:Panel ID="PanelTenderInternalSettings" runat="server">
  <p><asp:CheckBox ID="chkReqDateShow" runat="server" AutoPostBack="true" OnCheckedChanged="chkReqDateShow_CheckedChanged" Text="Required delivery" /> <asp:ImageButton ID="ImageButton1" runat="server" CommandName="REQDATESHOW" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></p>
  <asp:Panel ID="PanelReqDateDays" runat="server"><table class="Form">
    <tr id="RowDays" runat="server"><td colspan="2"><asp:CheckBox ID="ckDays" runat="server" AutoPostBack="true" OnCheckedChanged="ckDays_CheckedChanged" Text="In days after the award" /></td></tr>
    <tr id="RowDeliveryDays" runat="server"><td>Days</td><td><asp:TextBox ID="txtDeliveryDays" runat="server" Columns="6" /> <asp:ImageButton ID="ImageButton3" runat="server" CommandName="DELIVERYDAYS" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></td></tr>
    <tr id="RowReqDate1" runat="server"><td><asp:Label ID="lblReqDate" runat="server" Text="Date" /></td><td><telerik:RadDatePicker ID="calReqDate" runat="server" /> <asp:ImageButton ID="ImageButton4" runat="server" CommandName="REQDATE" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></td></tr>
  </table></asp:Panel>
  <p><asp:CheckBox ID="chkReqComDate" runat="server" AutoPostBack="true" OnCheckedChanged="chkReqComDate_CheckedChanged" Text="Required commissioning" /> <asp:ImageButton ID="ImageButton5" runat="server" CommandName="REQCOMDATE" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></p>
  <asp:Panel ID="PanelComDayDate" runat="server"><table class="Form">
    <tr id="RowCommissionDays" runat="server"><td><asp:Label ID="Label6" runat="server" Text="Days" /></td><td><asp:TextBox ID="txtCommissionDays" runat="server" Columns="6" /> <asp:ImageButton ID="ImageButton6" runat="server" CommandName="COMMISSIONDAYS" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></td></tr>
    <tr id="RowReqComDate" runat="server"><td><asp:Label ID="lblReqComDate" runat="server" Text="Date" /></td><td><telerik:RadDatePicker ID="calReqComDate" runat="server" /> <asp:ImageButton ID="ImageButton7" runat="server" CommandName="CALREQCOMDATE" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></td></tr>
  </table></asp:Panel>
  <asp:Panel ID="PanelWeightScore" runat="server"><table class="Form">
    <tr id="RowEditWeighting" runat="server"><td><asp:Label ID="LabelWeightingText" runat="server" Text="Weighting" /></td><td><asp:TextBox ID="txtWeighting" runat="server" Columns="6" /> <asp:ImageButton ID="ImageButton16" runat="server" CommandName="WEIGHTING" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></td></tr>
    <tr id="RowEditWeightingOption" runat="server"><td colspan="2"><asp:CheckBox ID="chkEditWeighting" runat="server" Text="Weighting may be edited" /> <asp:ImageButton ID="ImageButton17" runat="server" CommandName="EDITWEIGHTING" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></td></tr>
    <tr id="RowPenalty" runat="server"><td><asp:Label ID="LabelPenaltyRate" runat="server" /></td><td><asp:TextBox ID="txtPenaltyRate" runat="server" Columns="8" /> <asp:ImageButton ID="ImageButton18" runat="server" CommandName="PENALTYRATE" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></td></tr>
    <tr id="RowMaxScore" runat="server"><td><asp:Label ID="lblMaxScore1" runat="server" Text="Maximum score" /></td><td><asp:TextBox ID="txtMaxScore1" runat="server" Columns="6" /> <asp:ImageButton ID="ImageButton20" runat="server" CommandName="MAXSCORE" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></td></tr>
    <tr id="RowTMaxScore" runat="server"><td><asp:Label ID="lblTMaxScore" runat="server" Text="Maximum technical score" /></td><td id="Td2" runat="server"><asp:TextBox ID="txtTMaxScore1" runat="server" Columns="6" /></td><td id="Td3" runat="server"><asp:ImageButton ID="ImageButton22" runat="server" CommandName="TMAXSCORE" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></td></tr>
  </table></asp:Panel>
  <asp:Panel ID="PanelQuotationFields" runat="server"><p><asp:CheckBox ID="ckIsPriced" runat="server" Text="Priced item" /> <asp:ImageButton ID="ImageButton23" runat="server" CommandName="ISPRICED" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></p></asp:Panel>
  </asp:Panel>
</td></tr>
<tr><td colspan="2">
  <h3><asp:Label ID="Label12" runat="server" Text="Vendor settings" /></h3>
  <asp:Panel ID="PanelTenderExternalSettings" runat="server">
  <asp:Panel ID="PanelVendorSubmission" runat="server"><p>
    <asp:CheckBox ID="ckResponseRequired" runat="server" Text="Response required" /> <asp:ImageButton ID="ImageButton8" runat="server" CommandName="RESPONSEREQUIRED" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /><br />
    <asp:CheckBox ID="ckComSelRequired" runat="server" AutoPostBack="true" OnCheckedChanged="ckComSelRequired_CheckedChanged" Text="Compliance selection required" /> <asp:ImageButton ID="ImageButton9" runat="server" CommandName="COMSELREQUIRED" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /><br />
    <asp:CheckBox ID="ckResponseAllow" runat="server" Text="Response allowed" /> <asp:ImageButton ID="ImageButton10" runat="server" CommandName="RESPONSEALLOW" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></p></asp:Panel>
  <asp:Panel ID="PanelSubmissionOptions" runat="server"><table class="Form">
    <tr id="RowVendorWeighting" runat="server"><td><asp:CheckBox ID="chkVendorWeightView" runat="server" Text="Vendors see the weighting" /> <asp:ImageButton ID="ImageButton11" runat="server" CommandName="VENDORWEIGHTVIEW" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></td></tr>
    <tr><td><asp:CheckBox ID="chkVendorPricing" runat="server" AutoPostBack="true" OnCheckedChanged="chkVendorPricing_CheckedChanged" Text="Vendor pricing required" /> <asp:ImageButton ID="ImageButton12" runat="server" CommandName="VENDORPRICING" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></td></tr>
  </table>
  <asp:Panel ID="PanelShowUnits" runat="server"><p><asp:Label ID="lblUnitTemplate" runat="server" Text="Units" /> <asp:TextBox ID="txtUnit" runat="server" Columns="8" /> <asp:ImageButton ID="ImageButton13" runat="server" CommandName="UNIT" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" />
    <asp:Label ID="lblUOM" runat="server" Text="Unit of measure" /> <asp:DropDownList ID="ddlUOM" runat="server" /> <asp:ImageButton ID="ImageButton14" runat="server" CommandName="UOM" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /><br />
    <asp:CheckBox ID="chkVendorMayEditUnits" runat="server" Text="Vendors may edit the units" /> <asp:ImageButton ID="ImageButton15" runat="server" CommandName="VENDORMAYEDITUNITS" OnClick="ImageButton1_Click" ImageUrl="~/App_Themes/elreNo/img/icons/Copy16.gif" ToolTip="Apply to the selected headings" /></p></asp:Panel>
  </asp:Panel>
  </asp:Panel>
  <asp:Panel ID="PanelCostItem" runat="server"><p><asp:Label ID="LabelCostDBLink" runat="server" Text="Cost database" /> <asp:Label ID="LabelCostDBLinkInfo" runat="server" /></p>
  <table class="Form">
    <tr id="RowLocation" runat="server"><td>Location</td><td><asp:DropDownList ID="ddlLocation" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlLocation_SelectedIndexChanged" /></td></tr>
    <tr id="RowEquipment" runat="server"><td>Equipment</td><td><asp:DropDownList ID="ddlEquipment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEquipment_SelectedIndexChanged" /></td></tr>
    <tr id="RowCostItem" runat="server"><td>Cost item</td><td><asp:DropDownList ID="ddlCostItem" runat="server" /></td></tr>
  </table></asp:Panel>
</td></tr>
<tr id="RowSavePropertiesButton" runat="server"><td colspan="2"><asp:LinkButton ID="btnSaveChanges1" runat="server" Text="Save changes" OnClick="btnSaveChanges1_Click" /> <asp:CheckBox ID="ckSaveClose" runat="server" AutoPostBack="true" OnCheckedChanged="ckSaveClose_CheckedChanged" Text="Close after saving" /></td></tr>
<tr id="RowSaveDefaultProperties" runat="server"><td colspan="2"><asp:HyperLink ID="HLImportFull" runat="server" Text="Import full" /> <asp:LinkButton ID="btnSaveSelected" runat="server" Text="Save selected" OnClick="btnSaveSelected_Click" /> <asp:LinkButton ID="btnSaveSetting" runat="server" Text="Save" OnClick="btnSaveSetting_Click" /> <asp:LinkButton ID="btnSaveDefault" runat="server" Text="Apply to all headings" OnClick="btnSaveDefault_Click" /> <asp:Label ID="lblUpdateName" runat="server" /></td></tr>
<tr id="RowShowHistory" runat="server"><td id="Td1" runat="server" colspan="2"><asp:LinkButton ID="btnLastChanges" runat="server" Text="Last changes" OnClick="btnLastChanges_Click" /> <asp:LinkButton ID="btnClose" runat="server" Text="Close" OnClick="btnClose_Click" /></td></tr>
<tr id="RowHistory" runat="server"><td colspan="2">
  <telerik:RadGrid ID="RadGrid2" runat="server" AllowSorting="true" OnSortCommand="RadGrid2_SortCommand" OnItemCommand="RadGrid2_ItemCommand" AutoGenerateColumns="false">
    <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
    <MasterTableView DataKeyNames="ID"><Columns>
      <telerik:GridBoundColumn DataField="UpdateTimeString" HeaderText="Changed" SortExpression="UpdateTime" />
      <telerik:GridBoundColumn DataField="UpdatedUser" HeaderText="By" SortExpression="UpdatedUser" />
      <telerik:GridBoundColumn DataField="Name" HeaderText="Name" SortExpression="Name" />
    </Columns></MasterTableView>
  </telerik:RadGrid>
  <asp:Panel ID="PanelHeadingHistoryDetail" runat="server"><table class="Form">
    <tr><td colspan="2"><b><asp:Label ID="Label29" runat="server" Text="Version" /></b> <asp:Label ID="Label28" runat="server" /></td></tr>
    <tr><td><asp:Label ID="Label27" runat="server" Text="Name" /></td><td><asp:Label ID="lblheadingname" runat="server" /></td></tr>
    <tr><td><asp:Label ID="Label26" runat="server" Text="Description" /></td><td><asp:Label ID="lblDescription" runat="server" /></td></tr>
    <tr><td colspan="2"><asp:Panel ID="PanelTemplateSectionHist" runat="server"><asp:Label ID="Label25" runat="server" Text="Selection" /> <asp:Label ID="lblheadingSelection" runat="server" /></asp:Panel></td></tr>
    <tr><td colspan="2"><asp:Label ID="Label24" runat="server" />
      <asp:Panel ID="PanelTenderInternalSettingHistory" runat="server"><table class="Form">
        <tr><td colspan="2"><asp:CheckBox ID="ckEnterDel" runat="server" Enabled="false" Text="Required delivery" /></td></tr>
        <tr id="RowReqDateHist" runat="server"><td>Date</td><td><asp:Label ID="lblReqDateHist" runat="server" /></td></tr>
        <tr><td colspan="2"><asp:CheckBox ID="ckComDateReq" runat="server" Enabled="false" Text="Required commissioning" /></td></tr>
        <tr id="RowComDateHist" runat="server"><td>Date</td><td><asp:Label ID="lblReqComDateHist" runat="server" /></td></tr>
        <tr><td colspan="2"><asp:CheckBox ID="ckEdit" runat="server" Enabled="false" Text="Weighting may be edited" /></td></tr>
        <tr><td>Weighting</td><td><asp:Label ID="lblWeighting" runat="server" /></td></tr>
        <tr><td><asp:Label ID="LabelPenaltyRate2" runat="server" /></td><td><asp:Label ID="lblPenaltyRate" runat="server" /></td></tr>
      </table></asp:Panel></td></tr>
    <tr><td colspan="2"><asp:Label ID="Label22" runat="server" />
      <asp:Panel ID="PanelTenderExternalSettingHistory" runat="server"><table class="Form">
        <tr><td colspan="2"><asp:CheckBox ID="ckResponseRequiredHistory" runat="server" Enabled="false" Text="Response required" /></td></tr>
        <tr><td colspan="2"><asp:CheckBox ID="ckComSelRequiredHistory" runat="server" Enabled="false" Text="Compliance selection required" /></td></tr>
        <tr><td colspan="2"><asp:CheckBox ID="ckResponseAllowHistory" runat="server" Enabled="false" Text="Response allowed" /></td></tr>
        <tr><td colspan="2"><asp:CheckBox ID="ckViewWeighting" runat="server" Enabled="false" Text="Vendors see the weighting" /></td></tr>
        <tr><td colspan="2"><asp:CheckBox ID="ckVendorPrice" runat="server" Enabled="false" Text="Vendor pricing required" /></td></tr>
        <tr><td><asp:Label ID="Label21" runat="server" Text="Maximum score" /></td><td><asp:Label ID="lblMaxScore" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label1" runat="server" Text="Maximum technical score" /></td><td><asp:Label ID="LabelMaxTechScore" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblUnitHistext" runat="server" Text="Units" /></td><td><asp:Label ID="lblUnitHist" runat="server" /> <asp:Label ID="lblUOMHist" runat="server" /></td></tr>
      </table></asp:Panel></td></tr>
    <tr><td colspan="2"><asp:LinkButton ID="btnRollBack" runat="server" Text="Roll back" OnClick="btnRollBack_Click" /> <asp:LinkButton ID="btnCloseHistory" runat="server" Text="Close" OnClick="btnCloseHistory_Click" /></td></tr>
  </table></asp:Panel>
</td></tr>
</table>
</asp:Panel>
</telerik:RadAjaxPanel>
<input type="hidden" id="HeadingID" runat="server" value="0" />
<input type="hidden" id="ProjectID" runat="server" value="0" />
<input type="hidden" id="DocumentID" runat="server" value="0" />
<input type="hidden" id="hdSelectedHistoryID" runat="server" value="0" />
<input type="hidden" id="hdSortOrder" runat="server" value="0" />
<input type="hidden" id="hdSortField" runat="server" />
<%-- The paragraph list of the heading (bound by no caller today; kept with the names its item handler looks for). --%>
<asp:Label ID="Label5" runat="server" Text="Language" Visible="false" /> <asp:DropDownList ID="dlLanguage" runat="server" Visible="false" />
<asp:DataGrid ID="dgPreviewDocs" runat="server" AutoGenerateColumns="false" ShowHeader="false"><Columns><asp:TemplateColumn><ItemTemplate>
  <asp:Label ID="lblDetailName" runat="server" /> <asp:LinkButton ID="btnEditDetail" runat="server" Text="Edit" /> <asp:LinkButton ID="btnMoveUp" runat="server" Text="Up" /> <asp:LinkButton ID="btnMoveDown" runat="server" Text="Down" /> <asp:LinkButton ID="btnUnlink" runat="server" Text="Unlink" />
  <asp:PlaceHolder ID="plcDocumentInfo" runat="server" />
  <asp:Label ID="lblAttachmentHeading" runat="server" Text="Attachments" />
  <asp:DataGrid ID="dgHyperlinks" runat="server" AutoGenerateColumns="false" ShowHeader="false"><Columns><asp:TemplateColumn><ItemTemplate><asp:Label ID="lbl1" runat="server" /> <asp:HyperLink ID="hlAttachment" runat="server" Text='<%# Eval("Name") %>' /></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
</ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
<telerik:RadMultiPage ID="mpPageViewCor" runat="server"><telerik:RadPageView ID="PageViewCor" runat="server" /></telerik:RadMultiPage>
<input type="hidden" id="CorrespondenceID" runat="server" />
<telerik:RadMultiPage ID="mpPageViewSpec" runat="server"><telerik:RadPageView ID="PageViewSpec" runat="server" /></telerik:RadMultiPage>
