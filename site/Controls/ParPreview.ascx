<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ParPreview" %>
<%@ Register TagPrefix="uc" TagName="HeadingProperties" Src="~/Controls/HeadingProperties.ascx" %>
<%-- The paragraphs of a heading, read-only or with their edit buttons, revisions and attachments. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
var ParPreview = {
    Action: function (a) { document.getElementById('<%= hdButtonAction.ClientID %>').value = a; __doPostBack('<%= ButtonAction.UniqueID %>', ''); },
    Compare: function (historyId, detailId) { window.open('<%= ResolveUrl("~/Controls/ParagraphDetailDiff.aspx") %>?HistoryID=' + historyId + '&ParagraphDetailsID=' + detailId, 'ParagraphDiff'); }
};
</script>
</telerik:RadCodeBlock>
<div id="maindiv" runat="server">
<asp:Panel ID="PanelValidation" runat="server"><asp:Label ID="lblValidation" runat="server" CssClass="Red" /></asp:Panel>
<asp:Label ID="LabelHeadingContents" runat="server" />
<table class="Form">
<tr id="RowLanguage" runat="server"><td><asp:Label ID="lblLanguage" runat="server" Text="Language" />
  <asp:DropDownList ID="dlLanguage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dlLanguage_SelectedIndexChanged" /></td></tr>
<tr id="RowShowHideItems" runat="server"><td><asp:LinkButton ID="btnShowHideItems" runat="server" CausesValidation="false" OnClick="btnShowHideItems_Click" Text="Hide unselected items" /></td></tr>
<tr id="RowShowHideDetails" runat="server"><td><asp:LinkButton ID="btnHideDetails" runat="server" CausesValidation="false" OnClick="btnHideDetails_Click" Text="Hide details" /></td></tr>
<tr><td id="RowHideShowPropertyButton" runat="server"><asp:LinkButton ID="btnProperties" runat="server" CausesValidation="false" OnClick="btnProperties_Click" Text="Properties" /></td></tr>
<tr id="RowProperties" runat="server"><td><uc:HeadingProperties ID="HeadingProperties1" runat="server" /></td></tr>
</table>
<asp:Repeater ID="Repeater1" runat="server" OnItemDataBound="Repeater1_ItemDataBound" OnItemCommand="Repeater1_ItemCommand">
<ItemTemplate>
<table class="Layout"><tr>
<td style="vertical-align:top">
<asp:Panel ID="PanelReadOnly" runat="server">
<asp:Table ID="TableInfo" runat="server" CssClass="Form">
  <asp:TableRow ID="RowParagraphName" runat="server"><asp:TableCell><asp:Label ID="lblParName" runat="server" /></asp:TableCell></asp:TableRow>
  <asp:TableRow ID="RowParagraphDetailName" runat="server"><asp:TableCell><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></asp:TableCell></asp:TableRow>
  <asp:TableRow ID="RowParagraphType" runat="server"><asp:TableCell><asp:Label ID="lblParTypeName" runat="server" /></asp:TableCell></asp:TableRow>
  <asp:TableRow ID="RowLibraryGroup" runat="server"><asp:TableCell><asp:Label ID="lblLibGrpName" runat="server" /></asp:TableCell></asp:TableRow>
  <asp:TableRow ID="RowSelectOptions" runat="server"><asp:TableCell><asp:CheckBox ID="SelectionBox" runat="server" /><asp:RadioButton ID="SelectionRadio" runat="server" /></asp:TableCell></asp:TableRow>
  <asp:TableRow ID="RowEditButtons" runat="server"><asp:TableCell>
    <asp:LinkButton ID="LinkButtonEdit" runat="server" CommandName="HandleEditClick" CommandArgument='<%# Eval("ID") %>' Text="Edit" />
    <asp:LinkButton ID="btnMoveUp" runat="server" Text="Up" />
    <asp:LinkButton ID="btnMoveDown" runat="server" Text="Down" />
    <asp:LinkButton ID="btnUnlink" runat="server" CommandName="HandleUnlinkClick" CommandArgument='<%# Eval("ID") %>' Text="Unlink" />
    <asp:CheckBox ID="ckRead" runat="server" AutoPostBack="true" OnCheckedChanged="ckRead_CheckedChanged" Text='<%# Eval("ID") %>' /> <asp:Label ID="lblRead" runat="server" />
  </asp:TableCell></asp:TableRow>
</asp:Table>
</asp:Panel>
</td>
<td id="DetailHTML" runat="server" style="vertical-align:top"><%# Eval("DetailHtmlFormatted") %>
<asp:Panel ID="PanelRevisions" runat="server">
  <asp:Label ID="lblRevisionText" runat="server" /> <asp:LinkButton ID="btnShowRevision" runat="server" Text="Show revision" Visible="false" />
  <asp:CheckBox ID="ckAcceptRevision" runat="server" AutoPostBack="true" OnCheckedChanged="ckAcceptRevision_CheckedChanged" Text='<%# Eval("ID") %>' />
</asp:Panel>
<asp:Panel ID="PanelAttachments" runat="server">
  <asp:DataGrid ID="dgHyperlinks" runat="server" AutoGenerateColumns="false" ShowHeader="false">
    <Columns><asp:HyperLinkColumn DataTextField="Name" DataNavigateUrlField="Url" DataNavigateUrlFormatString="~/Controls/{0}" /></Columns>
  </asp:DataGrid>
</asp:Panel>
</td></tr></table>
</ItemTemplate>
</asp:Repeater>
</div>
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="hdHeadingID" runat="server" value="0" />
<input type="hidden" id="ProjectID" runat="server" value="0" />
<input type="hidden" id="UserContextID" runat="server" />
<input type="hidden" id="hdSelectedVendorID" runat="server" value="0" />
<input type="hidden" id="hdFrom" runat="server" />
<input type="hidden" id="hdLanguageID" runat="server" />
<input type="hidden" id="hdParagraphDetail" runat="server" />
<input type="hidden" id="hdReadOnly" runat="server" />
<input type="hidden" id="hdShowDetail" runat="server" />
<input type="hidden" id="hdShowDetailControl" runat="server" />
<input type="hidden" id="hdShowMasterButtons" runat="server" />
<input type="hidden" id="hdShowMasterUnlink" runat="server" />
<input type="hidden" id="hdShowUnselected" runat="server" />
<input type="hidden" id="hdiNspectionMobile" runat="server" value="False" />
<input type="hidden" id="iTemID" runat="server" value="0" />
<input type="hidden" id="CheckType" runat="server" />
<input type="hidden" id="bChecked" runat="server" value="0" />
<input type="hidden" id="ckName" runat="server" />
<input type="hidden" id="Hidden1" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
<asp:Button ID="Button1" runat="server" OnClick="Button1_Click" style="display:none" />
