<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.SubmissionHistory2" %>
<%@ Register TagPrefix="ucc" TagName="SubmissionHistoryItem2" Src="~/Controls/SubmissionHistoryItem2.ascx" %>
<%-- The earlier responses of a vendor to a heading of the compared tender; "Copy" hands one to the current tender (CopyHistoryToSubmission). --%>
<asp:Panel ID="PanelMain" runat="server">
<h4><asp:Label ID="lblNeg_His" runat="server" Text="Earlier responses" /></h4>
<asp:Panel ID="PanelContents" runat="server">
<asp:Repeater ID="rptNegotiate" runat="server" OnItemDataBound="rptNegotiate_ItemDataBound1">
<ItemTemplate><ucc:SubmissionHistoryItem2 ID="SubmissionHistoryItem21" runat="server" /> <input type="button" id="btnCopyToCurrent" runat="server" value="Copy to the current tender" /></ItemTemplate>
</asp:Repeater>
</asp:Panel>
</asp:Panel>
<input type="hidden" id="hdHeadingID" runat="server" />
<input type="hidden" id="hdVendorID" runat="server" />
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="hdCurrentID" runat="server" />
