<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.HeadingContentItem" %>
<%@ Register TagPrefix="uc" TagName="HeadingSetting" Src="~/Controls/HeadingSetting.ascx" %>
<%@ Register TagPrefix="uc" TagName="HeadingUnitContentPrice" Src="~/Controls/HeadingUnitContentPrice.ascx" %>
<%@ Register TagPrefix="uc" TagName="ParagraphDetailHistory" Src="~/Controls/ParagraphDetailHistory.ascx" %>
<asp:Panel ID="PanelReadOnly" runat="server"  />
<table><tr id="RowSelectOptions" runat="server"><td></td></tr></table>
<table><tr><td id="td1" runat="server"></td></tr></table>
<asp:CheckBox ID="SelectionBox" runat="server"  />
<asp:RadioButton ID="SelectionRadio" runat="server" AutoPostBack="true" OnCheckedChanged="SelectionRadio_CheckedChanged" />
<table><tr id="RowParagraphDetailName" runat="server"><td></td></tr></table>
<table><tr><td id="TR1C1" runat="server"></td></tr></table>
<asp:Label ID="lblDetailName" runat="server"  />
<table><tr id="RowLibraryGroup" runat="server"><td></td></tr></table>
<table><tr><td id="TR2C1" runat="server"></td></tr></table>
<asp:Label ID="lblLibGrpLabel" runat="server"  />
<table><tr><td id="TR2C2" runat="server"></td></tr></table>
<asp:Label ID="lblLibGrpName" runat="server"  />
<table><tr id="RowParagraphType" runat="server"><td></td></tr></table>
<table><tr><td id="TR3C1" runat="server"></td></tr></table>
<asp:Label ID="lblParTypeLabel" runat="server"  />
<table><tr><td id="TR3C2" runat="server"></td></tr></table>
<asp:Label ID="lblParTypeName" runat="server"  />
<table><tr id="RowParagraphName" runat="server"><td></td></tr></table>
<table><tr><td id="TR4C1" runat="server"></td></tr></table>
<asp:Label ID="lblParNameLabel" runat="server"  />
<table><tr><td id="TR4C2" runat="server"></td></tr></table>
<asp:Label ID="lblParName" runat="server"  />
<table><tr id="RowEditButtons" runat="server"><td></td></tr></table>
<table><tr><td id="TR6C1" runat="server"></td></tr></table>
<asp:ImageButton ID="imgEdit" runat="server" OnClick="imgEdit_Click" />
<asp:ImageButton ID="imgMoveUp" runat="server" OnClick="imgMoveUp_Click" />
<asp:ImageButton ID="imgMoveDown" runat="server" OnClick="imgMoveDown_Click" />
<asp:ImageButton ID="imgRemove" runat="server" OnClick="imgRemove_Click" />
<asp:ImageButton ID="imgHistory" runat="server" OnClick="imgHistory_Click" />
<table><tr id="TRCheckRead" runat="server"><td></td></tr></table>
<table><tr><td id="Td2" runat="server"></td></tr></table>
<asp:CheckBox ID="ckRead" runat="server" AutoPostBack="true" OnCheckedChanged="ckRead_CheckedChanged" />
<asp:Label ID="lblRead" runat="server"  />
<table><tr id="RowDetailHTML" runat="server"><td></td></tr></table>
<asp:CheckBox ID="CheckBoxIsPricedItem" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBoxIsPricedItem_CheckedChanged" />
<asp:Panel ID="PanelUnitPriceSetting" runat="server"  />
<uc:HeadingUnitContentPrice ID="HeadingUnitContentPrice1" runat="server" OnItemUpdated="HeadingUnitContentPrice1_ItemUpdated" />
<asp:Panel ID="PanelAttachments" runat="server"  />
<asp:Label ID="lblAttachments" runat="server"  />
<asp:DataGrid ID="dgHyperlinks" runat="server" AutoGenerateColumns="false" ></asp:DataGrid>
<asp:Label ID="lblClauseContens" runat="server"  />
<table><tr id="RowEditor" runat="server"><td></td></tr></table>
<uc:HeadingSetting ID="HeadingSetting1" runat="server" OnContentAdded="HeadingSetting1_ContentAdded" OnItemClosed="HeadingSetting1_ItemClosed" OnItemSaved="HeadingSetting1_ItemSaved" />
<table><tr id="RowHistory" runat="server"><td></td></tr></table>
<uc:ParagraphDetailHistory ID="ParagraphDetailHistory1" runat="server" OnHistoryRollback="ParagraphDetailHistory1_HistoryRollback" OnItemClosed="ParagraphDetailHistory1_ItemClosed" />
<asp:Panel ID="PanelRevisions" runat="server"  />
<asp:Label ID="lblRevisionText" runat="server"  />
<asp:CheckBox ID="ckAcceptRevision" runat="server" AutoPostBack="true" OnCheckedChanged="ckAcceptRevision_CheckedChanged" />
<asp:LinkButton ID="btnShowRevision" runat="server" Text="Show revision"  />
<table><tr id="RowHr" runat="server"><td></td></tr></table>
<input type="hidden" id="hdSelectedVendorID" runat="server" value="0" />
<input type="hidden" id="hdHeadingID" runat="server" value="0" />
<input type="hidden" id="hdFrom" runat="server" />
<input type="hidden" id="hdiNspectionMobile" runat="server" value="false" />
<input type="hidden" id="hdProjectID" runat="server" value="0" />
<input type="hidden" id="hdParagraphDetailID" runat="server" value="0" />
<input type="hidden" id="hdModuleType" runat="server" value="0" />
<input type="hidden" id="hdImagePath" runat="server" />
