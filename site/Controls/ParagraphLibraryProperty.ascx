<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ParagraphLibraryProperty" %>
<%@ Register TagPrefix="uc" TagName="HeadingSetting" Src="~/Controls/HeadingSetting.ascx" %>
<%@ Register TagPrefix="uc" TagName="ParagraphDetailHistory" Src="~/Controls/ParagraphDetailHistory.ascx" %>
<%-- The selected library item: a group's or a type's name, a paragraph (its settings and the tenders using it) or a language version (its text and history). --%>
<telerik:RadNotification ID="ntfParagraph" runat="server" />
<asp:Panel ID="PanelParagraphGroups" runat="server"><p>Group: <asp:TextBox ID="txtParagraphGroup" runat="server" /> <asp:LinkButton ID="btnSaveParagraphGroup" runat="server" Text="Save" OnClick="btnSaveParagraphGroup_Click" /></p></asp:Panel>
<asp:Panel ID="PanelParagraphTypes" runat="server"><p>Type: <asp:TextBox ID="txtParagraphTypeName" runat="server" /> <asp:LinkButton ID="btnSaveParagraphType" runat="server" Text="Save" OnClick="btnSaveParagraphType_Click1" /></p></asp:Panel>
<asp:Panel ID="PanelParagraphs" runat="server"><telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false"><MasterTableView><Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Used in" /></Columns></MasterTableView></telerik:RadGrid></asp:Panel>
<asp:Panel ID="PanelEditor" runat="server"><uc:HeadingSetting ID="HeadingSetting1" runat="server" OnItemSaved="HeadingSetting1_ItemSaved" /></asp:Panel>
<asp:Panel ID="PanelHistory" runat="server"><asp:ImageButton ID="ImageButtonExpand" runat="server" OnClick="ImageButtonExpand_Click1" /> <asp:LinkButton ID="LinkButtonShowHide" runat="server" Text="History" OnClick="LinkButtonShowHide_Click" />
<asp:Panel ID="PanelDetailHistory" runat="server"><uc:ParagraphDetailHistory ID="ParagraphDetailHistory1" runat="server" OnHistoryRollback="ParagraphDetailHistory1_HistoryRollback" OnItemClosed="ParagraphDetailHistory1_ItemClosed" /></asp:Panel></asp:Panel>
<input type="hidden" id="hdValue" runat="server" value="0" />
<input type="hidden" id="hdModuleType" runat="server" value="0" />
<input type="hidden" id="hdPermission" runat="server" value="0" />
<input type="hidden" id="hdProjectID" runat="server" value="0" />
<input type="hidden" id="hdFilter" runat="server" />
