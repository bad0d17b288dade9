<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.HeadingSetting" %>
<%@ Register TagPrefix="uc" TagName="ParagraphDetailProperties" Src="~/Controls/ParagraphDetailProperties.ascx" %>
<%@ Register TagPrefix="uc" TagName="ParagraphProperties" Src="~/Controls/ParagraphProperties.ascx" %>
<%@ Register TagPrefix="uc" TagName="Uploader" Src="~/Controls/Uploader.ascx" %>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"></telerik:RadCodeBlock>
<telerik:RadNotification ID="ntfSetting" runat="server"  />
<asp:Panel ID="PanelMain" runat="server"  />
<asp:Panel ID="PanelParagraphProperties" runat="server"><uc:ParagraphProperties ID="ParagraphProperties1" runat="server" OnItemSaved="ParagraphProperties1_ItemSaved" /></asp:Panel>
<asp:Panel ID="PanelParagraphDetailProperties" runat="server"><uc:ParagraphDetailProperties ID="ParagraphDetailProperties1" runat="server" OnItemSaved="ParagraphDetailProperties1_ItemSaved" /></asp:Panel>
<asp:Panel ID="PanelEditor" runat="server"  />
<asp:Label ID="Label1" runat="server"  />
<asp:LinkButton ID="LinkButtonEditLayout" runat="server" Text="Switch layout" OnClick="LinkButtonEditLayout_Click" />
<telerik:RadEditor ID="RadEditor1" runat="server"  />
<table id="TableMain" runat="server"><tr><td></td></tr></table>
<asp:LinkButton ID="btnPostSubmission" runat="server" Text="Save" OnClick="btnPostSubmission_Click" />
<asp:CheckBox ID="ckSaveClose" runat="server" AutoPostBack="true" OnCheckedChanged="ckSaveClose_CheckedChanged" />
<asp:LinkButton ID="LinkButtonClose" runat="server" Text="Close" OnClick="LinkButtonClose_Click" />
<asp:Label ID="LabelAttachmenHeading" runat="server"  />
<asp:Label ID="lblAttachInfo" runat="server"  />
<asp:Panel ID="PanelAttachments" runat="server"  />
<uc:Uploader ID="Uploader1" runat="server"  />
<input type="hidden" id="ProjectID" runat="server" value="0" />
<input type="hidden" id="hdTransformedData" runat="server" />
<input type="hidden" id="EditMode" runat="server" />
<input type="hidden" id="HeadingID" runat="server" value="0" />
<input type="hidden" id="hdParagraphDetailID" runat="server" value="0" />
<input type="hidden" id="hdParagraphID" runat="server" />
<input type="hidden" id="UserContextID" runat="server" />
<input type="hidden" id="hdRemoveAttachmentList" runat="server" />
<input type="hidden" id="hdHeadingSetting" runat="server" />
<input type="hidden" id="hdModuleType" runat="server" value="0" />
