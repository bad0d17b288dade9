<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.HeadingContentItem" %>
<%@ Register TagPrefix="uc" TagName="HeadingSetting" Src="~/Controls/HeadingSetting.ascx" %>
<%@ Register TagPrefix="uc" TagName="HeadingUnitContentPrice" Src="~/Controls/HeadingUnitContentPrice.ascx" %>
<%@ Register TagPrefix="uc" TagName="ParagraphDetailHistory" Src="~/Controls/ParagraphDetailHistory.ascx" %>
<%-- One paragraph of a heading: where it comes from and its buttons (edit, move, remove, history), its text, and in place of the text its editor or history. --%>
<asp:Panel ID="PanelReadOnly" runat="server">
<table class="Layout">
  <tr id="RowSelectOptions" runat="server"><td id="td1" runat="server" colspan="2"><asp:CheckBox ID="SelectionBox" runat="server" AutoPostBack="true" OnCheckedChanged="SelectionBox_CheckedChanged1" /><asp:RadioButton ID="SelectionRadio" runat="server" AutoPostBack="true" OnCheckedChanged="SelectionRadio_CheckedChanged" /></td></tr>
  <tr id="RowParagraphDetailName" runat="server"><td id="TR1C1" runat="server" colspan="2"><b><asp:Label ID="lblDetailName" runat="server" /></b></td></tr>
  <tr id="RowLibraryGroup" runat="server"><td id="TR2C1" runat="server"><asp:Label ID="lblLibGrpLabel" runat="server" /></td><td id="TR2C2" runat="server"><asp:Label ID="lblLibGrpName" runat="server" /></td></tr>
  <tr id="RowParagraphType" runat="server"><td id="TR3C1" runat="server"><asp:Label ID="lblParTypeLabel" runat="server" /></td><td id="TR3C2" runat="server"><asp:Label ID="lblParTypeName" runat="server" /></td></tr>
  <tr id="RowParagraphName" runat="server"><td id="TR4C1" runat="server"><asp:Label ID="lblParNameLabel" runat="server" /></td><td id="TR4C2" runat="server"><asp:Label ID="lblParName" runat="server" /></td></tr>
  <tr id="RowEditButtons" runat="server"><td id="TR6C1" runat="server" colspan="2"><asp:ImageButton ID="imgEdit" runat="server" OnClick="imgEdit_Click" /> <asp:ImageButton ID="imgMoveUp" runat="server" OnClick="imgMoveUp_Click" /> <asp:ImageButton ID="imgMoveDown" runat="server" OnClick="imgMoveDown_Click" /> <asp:ImageButton ID="imgRemove" runat="server" OnClick="imgRemove_Click" /> <asp:ImageButton ID="imgHistory" runat="server" OnClick="imgHistory_Click" /></td></tr>
  <tr id="TRCheckRead" runat="server"><td id="Td2" runat="server" colspan="2"><asp:CheckBox ID="ckRead" runat="server" AutoPostBack="true" OnCheckedChanged="ckRead_CheckedChanged" /> <asp:Label ID="lblRead" runat="server" /></td></tr>
</table>
</asp:Panel>
<table class="Layout" style="width:100%">
  <tr id="RowDetailHTML" runat="server"><td>
    <asp:CheckBox ID="CheckBoxIsPricedItem" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBoxIsPricedItem_CheckedChanged" />
    <asp:Panel ID="PanelUnitPriceSetting" runat="server"><uc:HeadingUnitContentPrice ID="HeadingUnitContentPrice1" runat="server" OnItemUpdated="HeadingUnitContentPrice1_ItemUpdated" /></asp:Panel>
    <asp:Label ID="lblClauseContens" runat="server" />
    <asp:Panel ID="PanelAttachments" runat="server"><asp:Label ID="lblAttachments" runat="server" />
      <asp:DataGrid ID="dgHyperlinks" runat="server" AutoGenerateColumns="false" ShowHeader="false" GridLines="None"><Columns><asp:BoundColumn DataField="Name" /></Columns></asp:DataGrid></asp:Panel>
    <asp:Panel ID="PanelRevisions" runat="server"><asp:Label ID="lblRevisionText" runat="server" /> <asp:CheckBox ID="ckAcceptRevision" runat="server" AutoPostBack="true" OnCheckedChanged="ckAcceptRevision_CheckedChanged" /> <asp:LinkButton ID="btnShowRevision" runat="server" Text="Show revision" /></asp:Panel>
  </td></tr>
  <tr id="RowEditor" runat="server"><td><uc:HeadingSetting ID="HeadingSetting1" runat="server" OnContentAdded="HeadingSetting1_ContentAdded" OnItemClosed="HeadingSetting1_ItemClosed" OnItemSaved="HeadingSetting1_ItemSaved" /></td></tr>
  <tr id="RowHistory" runat="server"><td><uc:ParagraphDetailHistory ID="ParagraphDetailHistory1" runat="server" OnHistoryRollback="ParagraphDetailHistory1_HistoryRollback" OnItemClosed="ParagraphDetailHistory1_ItemClosed" /></td></tr>
  <tr id="RowHr" runat="server"><td><hr /></td></tr>
</table>
<input type="hidden" id="hdSelectedVendorID" runat="server" value="0" />
<input type="hidden" id="hdHeadingID" runat="server" value="0" />
<input type="hidden" id="hdFrom" runat="server" />
<input type="hidden" id="hdiNspectionMobile" runat="server" value="false" />
<input type="hidden" id="hdProjectID" runat="server" value="0" />
<input type="hidden" id="hdParagraphDetailID" runat="server" value="0" />
<input type="hidden" id="hdModuleType" runat="server" value="0" />
<input type="hidden" id="hdImagePath" runat="server" />
