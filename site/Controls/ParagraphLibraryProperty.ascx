<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ParagraphLibraryProperty" %>
<%@ Register TagPrefix="uc" TagName="HeadingSetting" Src="~/Controls/HeadingSetting.ascx" %>
<%@ Register TagPrefix="uc" TagName="ParagraphDetailHistory" Src="~/Controls/ParagraphDetailHistory.ascx" %>
<telerik:RadNotification ID="ntfParagraph" runat="server"  />
<asp:Panel ID="PanelParagraphGroups" runat="server"  />
<asp:TextBox ID="txtParagraphGroup" runat="server"  />
<asp:LinkButton ID="btnSaveParagraphGroup" runat="server" Text="Save" OnClick="btnSaveParagraphGroup_Click" />
<asp:Panel ID="PanelParagraphTypes" runat="server"  />
<asp:TextBox ID="txtParagraphTypeName" runat="server"  />
<asp:LinkButton ID="btnSaveParagraphType" runat="server" Text="Save" OnClick="btnSaveParagraphType_Click" />
<asp:Panel ID="PanelParagraphs" runat="server"  />
<telerik:RadGrid ID="RadGrid1" runat="server"  />
<asp:Panel ID="PanelEditor" runat="server"  />
<uc:HeadingSetting ID="HeadingSetting1" runat="server" OnItemSaved="HeadingSetting1_ItemSaved" />
<asp:Panel ID="PanelHistory" runat="server"  />
<asp:ImageButton ID="ImageButtonExpand" runat="server"  />
<asp:Panel ID="PanelDetailHistory" runat="server"  />
<uc:ParagraphDetailHistory ID="ParagraphDetailHistory1" runat="server" OnHistoryRollback="ParagraphDetailHistory1_HistoryRollback" OnItemClosed="ParagraphDetailHistory1_ItemClosed" />
<input type="hidden" id="hdValue" runat="server" value="0" />
<input type="hidden" id="hdModuleType" runat="server" value="0" />
<input type="hidden" id="hdPermission" runat="server" value="0" />
<input type="hidden" id="hdProjectID" runat="server" value="0" />
<input type="hidden" id="hdFilter" runat="server" />
