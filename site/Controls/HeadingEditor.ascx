<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.HeadingEditor" %>
<%@ Register TagPrefix="uc" TagName="HelpControl" Src="~/Controls/HelpControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="HeadingSetting" Src="~/Controls/HeadingSetting.ascx" %>
<%@ Register TagPrefix="uc" TagName="ParagraphList" Src="~/Controls/ParagraphList.ascx" %>
<%@ Register TagPrefix="uc" TagName="ParagraphTree" Src="~/Controls/ParagraphTree.ascx" %>
<%@ Register TagPrefix="uc" TagName="HeadingContentItem" Src="~/Controls/HeadingContentItem.ascx" %>
<%-- The paragraphs of a heading: add a new paragraph, link paragraphs from the library, edit each paragraph in place. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
function RefreshHeadingPreview() { document.getElementById('<%= hdButtonAction.ClientID %>').value = 'REFRESHPREVIEW|'; __doPostBack('<%= ButtonAction.UniqueID %>', ''); }
</script>
</telerik:RadCodeBlock>
<asp:Panel ID="PanelEditMode" runat="server">
  <asp:ImageButton ID="ImageButtonExpand" runat="server" OnClick="ImageButtonExpand_Click" />
  <asp:LinkButton ID="LinkButtonShowHide" runat="server" Text="Edit content" OnClick="LinkButtonShowHide_Click" />
  <uc:HelpControl ID="HelpControl1" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelValidation" runat="server"><asp:Label ID="lblValidation" runat="server" /></asp:Panel>
<asp:Panel ID="PanelMain" runat="server">
  <asp:DropDownList ID="dlLanguage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dlLanguage_SelectedIndexChanged" />
  <asp:LinkButton ID="btnAddParagraph" runat="server" Text="Add paragraph" OnClick="btnAddParagraph_Click" />
  <asp:LinkButton ID="btnAddLibrary" runat="server" Text="Add from library" OnClick="btnAddLibrary_Click" />
  <asp:HyperLink ID="linkImportXLS" runat="server" Text="Import from spreadsheet" />
  <asp:LinkButton ID="btnHideDetails" runat="server" Text="Hide details" OnClick="btnHideDetails_Click" />
  <asp:LinkButton ID="btnShowHideItems" runat="server" Text="Show/hide unselected" OnClick="btnShowHideItems_Click" />
  <asp:Panel ID="PanelEditParagraph" runat="server" Visible="false">
    <uc:HeadingSetting ID="HeadingSettings1" runat="server" OnContentAdded="HeadingSettings1_ContentAdded" OnItemClosed="HeadingSettings1_ItemClosed" OnItemSaved="HeadingSettings1_ItemSaved" />
  </asp:Panel>
  <asp:Panel ID="PanelParagraphTree" runat="server" Visible="false">
    <asp:Label ID="LabelLibraryInfo" runat="server" />
    <uc:ParagraphTree ID="ParagraphTree1" runat="server" OnParagraphTreeNodeDropped="ParagraphTree1_ParagraphTreeNodeDropped" />
    <asp:LinkButton ID="btnParagraphTreeClose" runat="server" Text="Close" OnClick="btnParagraphTreeClose_Click" />
  </asp:Panel>
  <asp:Panel ID="PanelParagraphList" runat="server" Visible="false">
    <asp:Label ID="LabelLibraryInfo2" runat="server" />
    <uc:ParagraphList ID="ParagraphList1" runat="server" OnParagraphsLinked="ParagraphList1_ParagraphsLinked" />
    <asp:LinkButton ID="LinkButton1" runat="server" Text="Close" OnClick="btnParagraphTreeClose_Click" />
  </asp:Panel>
</asp:Panel>
<asp:Panel ID="PanelMainContent" runat="server"><div id="maindiv" runat="server">
<asp:Repeater ID="Repeater1" runat="server" OnItemDataBound="Repeater1_ItemDataBound"><ItemTemplate>
  <uc:HeadingContentItem ID="HeadingContentItem1" runat="server" OnItemSaved="HeadingContentItem1_ItemSaved" OnAcceptClicked="HeadingContentItem1_AcceptClicked"
      OnItemClosed="HeadingContentItem1_ItemClosed" OnItemMoved="HeadingContentItem1_ItemMoved" OnItemDeleted="HeadingContentItem1_ItemDeleted"
      OnItemSelected="HeadingContentItem1_ItemSelected" OnContentAdded="HeadingContentItem1_ContentAdded" />
</ItemTemplate></asp:Repeater>
</div></asp:Panel>
<input type="hidden" id="hdShowUnselected" runat="server" value="0" />
<input type="hidden" id="hdHeadingID" runat="server" value="0" />
<input type="hidden" id="ProjectID" runat="server" value="0" />
<input type="hidden" id="iTemID" runat="server" value="0" />
<input type="hidden" id="hdSelectedVendorID" runat="server" value="0" />
<input type="hidden" id="hdShowImport" runat="server" value="false" />
<input type="hidden" id="hdShowParagraphList" runat="server" value="false" />
<input type="hidden" id="hdisPopup" runat="server" value="false" />
<input type="hidden" id="hdModuleType" runat="server" value="0" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
<input type="hidden" id="hdButtonAction" runat="server" />
