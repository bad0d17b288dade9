<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ProjectCompareSubmit2" %>
<%@ Register TagPrefix="ucc" TagName="RequirementNotes" Src="~/Controls/RequirementNotes.ascx" %>
<%@ Register TagPrefix="ucc" TagName="Submission" Src="~/Controls/Submission.ascx" %>
<%@ Register TagPrefix="ucc" TagName="SubmissionHistory2" Src="~/Controls/SubmissionHistory2.ascx" %>
<%@ Register TagPrefix="ucc" TagName="ParPreview" Src="~/Controls/ParPreview.ascx" %>
<%@ Register TagPrefix="ucc" TagName="MessageHistory" Src="~/Controls/MessageHistory.ascx" %>
<%-- The selected heading of the compared tender (read side): notes, responses (each can be copied to the current tender), earlier responses, paragraphs, correspondence. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"></telerik:RadCodeBlock>
<telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server"><asp:Image ID="Image1" runat="server" AlternateText="Loading" /></telerik:RadAjaxLoadingPanel>
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server">
<asp:Panel ID="PanelContent" runat="server">
<ucc:RequirementNotes ID="RequirementNotes1" runat="server" />
<h4><asp:Label ID="LabelCurrentSubmission" runat="server" Text="Responses" /></h4>
<asp:Repeater ID="rptSubmissions" runat="server" OnItemDataBound="rptSubmissions_ItemDataBound">
<ItemTemplate><ucc:Submission ID="Submission1" runat="server" /> <input type="button" id="btnCopyToCurrent2" runat="server" value="Copy to the current tender" /></ItemTemplate>
</asp:Repeater>
<ucc:SubmissionHistory2 ID="SubmissionHistory21" runat="server" />
<ucc:ParPreview ID="ParPreview1" runat="server" />
<h4><asp:Label ID="Label1" runat="server" Text="Correspondence" /></h4>
<ucc:MessageHistory ID="MessageHistory1" runat="server" />
</asp:Panel>
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
</telerik:RadAjaxPanel>
