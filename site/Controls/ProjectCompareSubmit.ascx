<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ProjectCompareSubmit" %>
<%@ Register TagPrefix="ucc" TagName="RequirementNotes" Src="~/Controls/RequirementNotes.ascx" %>
<%@ Register TagPrefix="ucc" TagName="SubmissionManager" Src="~/Controls/SubmissionManager.ascx" %>
<%@ Register TagPrefix="ucc" TagName="ParPreview" Src="~/Controls/ParPreview.ascx" %>
<%@ Register TagPrefix="ucc" TagName="MessageHistory" Src="~/Controls/MessageHistory.ascx" %>
<%-- The selected heading of the current tender: its notes, responses, paragraphs and correspondence; takes over responses copied from the compared tender. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
function ProjectCompareSubmit_Action(a) { document.getElementById('<%= hdButtonAction.ClientID %>').value = a; __doPostBack('<%= ButtonAction.UniqueID %>', ''); }
function CopyHistoryToSubmission(id) { ProjectCompareSubmit_Action('COPYREPONSE|' + id); return false; }
function CopySubmissionToSubmission(id) { ProjectCompareSubmit_Action('COPYREPONSE2|' + id); return false; }
</script>
</telerik:RadCodeBlock>
<telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server"><asp:Image ID="Image1" runat="server" AlternateText="Loading" /></telerik:RadAjaxLoadingPanel>
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server">
<asp:Panel ID="PanelMain" runat="server">
<asp:Panel ID="PanelSubmission" runat="server">
<ucc:RequirementNotes ID="RequirementNotes1" runat="server" />
<ucc:SubmissionManager ID="SubmissionManager1" runat="server" />
<ucc:ParPreview ID="ParPreview1" runat="server" />
<h4><asp:Label ID="LabelCorrespondenceHistory" runat="server" Text="Correspondence" /></h4>
<ucc:MessageHistory ID="MessageHistory1" runat="server" />
</asp:Panel>
</asp:Panel>
<input type="hidden" id="hdHeadingID" runat="server" value="0" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
</telerik:RadAjaxPanel>
