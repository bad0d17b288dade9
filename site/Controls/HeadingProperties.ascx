<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.HeadingProperties" %>
<%@ Register TagPrefix="uc" TagName="HelpControl" Src="~/Controls/HelpControl.ascx" %>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"></telerik:RadCodeBlock>
<telerik:RadNotification ID="ntfParagraph" runat="server"  />
<asp:Panel ID="PanelPropertyExpand" runat="server"  />
<asp:Panel ID="PanelMain" runat="server"  />
<asp:Panel ID="PanelGeneralSetting" runat="server"  />
<asp:Label ID="Label2" runat="server"  />
<table><tr id="RowDescription" runat="server"><td></td></tr></table>
<asp:Label ID="lblHeadingDescription1" runat="server"  />
<asp:TextBox ID="txtHeadingDescription1" runat="server"  />
<asp:Panel ID="PanelDefaultConent" runat="server"  />
<asp:Label ID="lblDefaultContent" runat="server"  />
<uc:HelpControl ID="HelpControl2" runat="server"  />
<telerik:RadEditor ID="DefaultContentEditor" runat="server"  />
<asp:ImageButton ID="ImageButton2" runat="server"  />
<table><tr id="PanelTemplateProperties" runat="server"><td></td></tr></table>
<asp:Label ID="lblSpecification" runat="server"  />
<asp:DropDownList ID="drpSpecification" runat="server"  />
<asp:Panel ID="PanelTemplateSection" runat="server"  />
<uc:HelpControl ID="HelpControl1" runat="server"  />
<asp:Label ID="lblOtherSettings1" runat="server"  />
<asp:Panel ID="PanelTenderInternalSettings" runat="server"  />
<asp:CheckBox ID="chkReqDateShow" runat="server" AutoPostBack="true" OnCheckedChanged="chkReqDateShow_CheckedChanged" />
<asp:ImageButton ID="ImageButton1" runat="server" OnClick="ImageButton1_Click" />
<asp:Panel ID="PanelReqDateDays" runat="server"  />
<table><tr id="RowDays" runat="server"><td></td></tr></table>
<asp:CheckBox ID="ckDays" runat="server" AutoPostBack="true" OnCheckedChanged="ckDays_CheckedChanged" />
<table><tr id="RowDeliveryDays" runat="server"><td></td></tr></table>
<asp:TextBox ID="txtDeliveryDays" runat="server"  />
<asp:ImageButton ID="ImageButton3" runat="server"  />
<table><tr id="RowReqDate1" runat="server"><td></td></tr></table>
<asp:Label ID="lblReqDate" runat="server"  />
<telerik:RadDatePicker ID="calReqDate" runat="server"  />
<asp:ImageButton ID="ImageButton4" runat="server"  />
<asp:CheckBox ID="chkReqComDate" runat="server" AutoPostBack="true" OnCheckedChanged="chkReqComDate_CheckedChanged" />
<asp:ImageButton ID="ImageButton5" runat="server"  />
<asp:Panel ID="PanelComDayDate" runat="server"  />
<table><tr id="RowCommissionDays" runat="server"><td></td></tr></table>
<asp:Label ID="Label6" runat="server"  />
<asp:TextBox ID="txtCommissionDays" runat="server"  />
<asp:ImageButton ID="ImageButton6" runat="server"  />
<table><tr id="RowReqComDate" runat="server"><td></td></tr></table>
<asp:Label ID="lblReqComDate" runat="server"  />
<telerik:RadDatePicker ID="calReqComDate" runat="server"  />
<asp:ImageButton ID="ImageButton7" runat="server"  />
<asp:Panel ID="PanelWeightScore" runat="server"  />
<table><tr id="RowEditWeighting" runat="server"><td></td></tr></table>
<asp:Label ID="LabelWeightingText" runat="server"  />
<asp:TextBox ID="txtWeighting" runat="server"  />
<asp:ImageButton ID="ImageButton16" runat="server"  />
<table><tr id="RowEditWeightingOption" runat="server"><td></td></tr></table>
<asp:CheckBox ID="chkEditWeighting" runat="server"  />
<asp:ImageButton ID="ImageButton17" runat="server"  />
<table><tr id="RowPenalty" runat="server"><td></td></tr></table>
<asp:Label ID="LabelPenaltyRate" runat="server"  />
<asp:TextBox ID="txtPenaltyRate" runat="server"  />
<asp:ImageButton ID="ImageButton18" runat="server"  />
<table><tr id="RowMaxScore" runat="server"><td></td></tr></table>
<asp:Label ID="lblMaxScore1" runat="server"  />
<asp:TextBox ID="txtMaxScore1" runat="server"  />
<asp:ImageButton ID="ImageButton20" runat="server"  />
<table><tr id="RowTMaxScore" runat="server"><td></td></tr></table>
<asp:Label ID="lblTMaxScore" runat="server"  />
<table><tr><td id="Td2" runat="server"></td></tr></table>
<asp:TextBox ID="txtTMaxScore1" runat="server"  />
<table><tr><td id="Td3" runat="server"></td></tr></table>
<asp:ImageButton ID="ImageButton22" runat="server"  />
<asp:Panel ID="PanelQuotationFields" runat="server"  />
<asp:CheckBox ID="ckIsPriced" runat="server"  />
<asp:ImageButton ID="ImageButton23" runat="server"  />
<asp:Label ID="Label12" runat="server"  />
<asp:Panel ID="PanelTenderExternalSettings" runat="server"  />
<asp:Panel ID="PanelVendorSubmission" runat="server"  />
<asp:CheckBox ID="ckResponseRequired" runat="server"  />
<asp:ImageButton ID="ImageButton8" runat="server"  />
<asp:CheckBox ID="ckComSelRequired" runat="server" AutoPostBack="true" OnCheckedChanged="ckComSelRequired_CheckedChanged" />
<asp:ImageButton ID="ImageButton9" runat="server"  />
<asp:CheckBox ID="ckResponseAllow" runat="server"  />
<asp:ImageButton ID="ImageButton10" runat="server"  />
<asp:Panel ID="PanelSubmissionOptions" runat="server"  />
<table><tr id="RowVendorWeighting" runat="server"><td></td></tr></table>
<asp:CheckBox ID="chkVendorWeightView" runat="server"  />
<asp:ImageButton ID="ImageButton11" runat="server"  />
<asp:CheckBox ID="chkVendorPricing" runat="server" AutoPostBack="true" OnCheckedChanged="chkVendorPricing_CheckedChanged" />
<asp:ImageButton ID="ImageButton12" runat="server"  />
<asp:Panel ID="PanelShowUnits" runat="server"  />
<asp:Label ID="lblUnitTemplate" runat="server"  />
<asp:TextBox ID="txtUnit" runat="server"  />
<asp:ImageButton ID="ImageButton13" runat="server"  />
<asp:Label ID="lblUOM" runat="server"  />
<asp:DropDownList ID="ddlUOM" runat="server"  />
<asp:ImageButton ID="ImageButton14" runat="server"  />
<asp:CheckBox ID="chkVendorMayEditUnits" runat="server"  />
<asp:ImageButton ID="ImageButton15" runat="server"  />
<asp:Panel ID="PanelCostItem" runat="server"  />
<asp:Label ID="LabelCostDBLink" runat="server"  />
<asp:Label ID="LabelCostDBLinkInfo" runat="server"  />
<table><tr id="RowLocation" runat="server"><td></td></tr></table>
<asp:DropDownList ID="ddlLocation" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlLocation_SelectedIndexChanged" />
<table><tr id="RowEquipment" runat="server"><td></td></tr></table>
<asp:DropDownList ID="ddlEquipment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEquipment_SelectedIndexChanged" />
<table><tr id="RowCostItem" runat="server"><td></td></tr></table>
<asp:DropDownList ID="ddlCostItem" runat="server"  />
<table><tr id="RowSavePropertiesButton" runat="server"><td></td></tr></table>
<asp:LinkButton ID="btnSaveChanges1" runat="server" Text="Save changes" OnClick="btnSaveChanges1_Click" />
<asp:CheckBox ID="ckSaveClose" runat="server" AutoPostBack="true" OnCheckedChanged="ckSaveClose_CheckedChanged" />
<table><tr id="RowSaveDefaultProperties" runat="server"><td></td></tr></table>
<asp:HyperLink ID="HLImportFull" runat="server" Text="Import full"  />
<asp:LinkButton ID="btnSaveSelected" runat="server" Text="Save selected" OnClick="btnSaveSelected_Click" />
<asp:LinkButton ID="btnSaveSetting" runat="server" Text="Save" OnClick="btnSaveSetting_Click" />
<asp:LinkButton ID="btnSaveDefault" runat="server" Text="Apply to all headings" OnClick="btnSaveDefault_Click" />
<asp:Label ID="lblUpdateName" runat="server"  />
<table><tr id="RowShowHistory" runat="server"><td></td></tr></table>
<table><tr><td id="Td1" runat="server"></td></tr></table>
<asp:LinkButton ID="btnLastChanges" runat="server" Text="Last changes" OnClick="btnLastChanges_Click" />
<asp:LinkButton ID="btnClose" runat="server" Text="Close" OnClick="btnClose_Click" />
<table><tr id="RowHistory" runat="server"><td></td></tr></table>
<telerik:RadGrid ID="RadGrid2" runat="server" OnSortCommand="RadGrid2_SortCommand" OnItemCommand="RadGrid2_ItemCommand" />
<asp:Panel ID="PanelHeadingHistoryDetail" runat="server"  />
<asp:Label ID="Label29" runat="server"  />
<asp:Label ID="Label28" runat="server"  />
<asp:Label ID="Label27" runat="server"  />
<asp:Label ID="lblheadingname" runat="server"  />
<asp:Label ID="Label26" runat="server"  />
<asp:Label ID="lblDescription" runat="server"  />
<asp:Panel ID="PanelTemplateSectionHist" runat="server"  />
<asp:Label ID="Label25" runat="server"  />
<asp:Label ID="lblheadingSelection" runat="server"  />
<asp:Label ID="Label24" runat="server"  />
<asp:Panel ID="PanelTenderInternalSettingHistory" runat="server"  />
<asp:CheckBox ID="ckEnterDel" runat="server"  />
<table><tr id="RowReqDateHist" runat="server"><td></td></tr></table>
<asp:Label ID="lblReqDateHist" runat="server"  />
<asp:CheckBox ID="ckComDateReq" runat="server"  />
<table><tr id="RowComDateHist" runat="server"><td></td></tr></table>
<asp:Label ID="lblReqComDateHist" runat="server"  />
<asp:CheckBox ID="ckEdit" runat="server"  />
<asp:Label ID="lblWeighting" runat="server"  />
<asp:Label ID="LabelPenaltyRate2" runat="server"  />
<asp:Label ID="lblPenaltyRate" runat="server"  />
<asp:Label ID="Label22" runat="server"  />
<asp:Panel ID="PanelTenderExternalSettingHistory" runat="server"  />
<asp:CheckBox ID="ckResponseRequiredHistory" runat="server"  />
<asp:CheckBox ID="ckComSelRequiredHistory" runat="server"  />
<asp:CheckBox ID="ckResponseAllowHistory" runat="server"  />
<asp:CheckBox ID="ckViewWeighting" runat="server"  />
<asp:CheckBox ID="ckVendorPrice" runat="server"  />
<asp:Label ID="Label21" runat="server"  />
<asp:Label ID="lblMaxScore" runat="server"  />
<asp:Label ID="Label1" runat="server"  />
<asp:Label ID="LabelMaxTechScore" runat="server"  />
<asp:Label ID="lblUnitHistext" runat="server"  />
<asp:Label ID="lblUnitHist" runat="server"  />
<asp:Label ID="lblUOMHist" runat="server"  />
<asp:LinkButton ID="btnRollBack" runat="server" Text="Roll back" OnClick="btnRollBack_Click" />
<asp:LinkButton ID="btnCloseHistory" runat="server" Text="Close" OnClick="btnCloseHistory_Click" />
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server"  />
<input type="hidden" id="HeadingID" runat="server" value="0" />
<input type="hidden" id="ProjectID" runat="server" value="0" />
<input type="hidden" id="DocumentID" runat="server" value="0" />
<input type="hidden" id="hdSelectedHistoryID" runat="server" value="0" />
<input type="hidden" id="hdSortOrder" runat="server" value="0" />
<input type="hidden" id="hdSortField" runat="server" />
<asp:Label ID="Label5" runat="server"  />
<asp:DropDownList ID="dlLanguage" runat="server"  />
<asp:DataGrid ID="dgPreviewDocs" runat="server" AutoGenerateColumns="false" ></asp:DataGrid>
<asp:LinkButton ID="btnEditDetail" runat="server" Text="Edit"  />
<asp:LinkButton ID="btnMoveUp" runat="server" Text="Up"  />
<asp:LinkButton ID="btnMoveDown" runat="server" Text="Down"  />
<asp:LinkButton ID="btnUnlink" runat="server" Text="Unlink"  />
<asp:DataGrid ID="dgHyperlinks" runat="server" AutoGenerateColumns="false" ></asp:DataGrid>
<telerik:RadMultiPage ID="mpPageViewCor" runat="server"><telerik:RadPageView ID="PageViewCor" runat="server" /></telerik:RadMultiPage>
<input type="hidden" id="CorrespondenceID" runat="server" />
<telerik:RadMultiPage ID="mpPageViewSpec" runat="server"><telerik:RadPageView ID="PageViewSpec" runat="server" /></telerik:RadMultiPage>
<asp:Label ID="lbl1" runat="server"  />
<asp:HyperLink ID="hlAttachment" runat="server" Text="Attachment"  />
