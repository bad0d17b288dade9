<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.SubmissionManager" %>
<%@ Register TagPrefix="ucc" TagName="HelpControl" Src="~/Controls/HelpControl.ascx" %>
<%@ Register TagPrefix="ucc" TagName="Submission" Src="~/Controls/Submission.ascx" %>
<%@ Register TagPrefix="ucc" TagName="SubmissionEditor" Src="~/Controls/SubmissionEditor.ascx" %>
<%@ Register TagPrefix="ucc" TagName="SubmissionHistory" Src="~/Controls/SubmissionHistory.ascx" %>
<%-- A vendor's responses to one heading (rptSubmissions, one Submission each), adding an option (btnSubmitOption opens
     SubmissionEditor1), and the revision history. ButtonAction with hdButtonAction "RELOAD|0" reloads. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><script type="text/javascript">
    function SubmissionManagerReload() {
        document.getElementById('<%= hdButtonAction.ClientID %>').value = 'RELOAD|0';
        __doPostBack('<%= ButtonAction.UniqueID %>', '');
    }
</script></telerik:RadCodeBlock>
<asp:Panel ID="PanelNoSubmissionRequired" runat="server"><asp:Label ID="Label1" runat="server" Text="No response is asked for this item." /></asp:Panel>
<asp:Panel ID="PanelSubmissionRequired" runat="server">
<asp:Panel ID="PanelMain" runat="server">
<h3><asp:ImageButton ID="ImageButtonExpand" runat="server" OnClick="ImageButtonExpand_Click" />
<asp:LinkButton ID="LinkButtonShowHide" runat="server" Text="Responses" OnClick="LinkButtonShowHide_Click" /> <ucc:HelpControl ID="HelpControl1" runat="server" /></h3>
<asp:Label ID="lblSubmissionRequired" runat="server" CssClass="Error" />
<asp:Panel ID="PanelCurrentSubmissionParent" runat="server">
<asp:Panel ID="PanelCurrentSubmission" runat="server">
<asp:Repeater ID="rptSubmissions" runat="server" OnItemDataBound="rptSubmissions_ItemDataBound"><ItemTemplate>
  <ucc:Submission ID="Submission1" runat="server" OnResponseScored="Submission1_ResponseScored" OnResponseAccepted="Submission1_ResponseAccepted"
      OnResponseDeleted="Submission1_ResponseDeleted" OnResponseSubmitted="Submission1_ResponseSubmitted" />
</ItemTemplate><SeparatorTemplate><hr /></SeparatorTemplate></asp:Repeater>
</asp:Panel>
</asp:Panel>
<p><asp:LinkButton ID="btnSubmitOption" runat="server" OnClick="btnSubmitOption_Click" /></p>
<asp:Panel ID="PanelSubmissionEditor" runat="server">
<asp:Panel ID="PanelSubmission" runat="server" Visible="false">
<ucc:SubmissionEditor ID="SubmissionEditor1" runat="server" OnResponseSubmitted="SubmissionEditor1_ResponseSubmitted" OnResponseOptionDeleted="SubmissionEditor1_ResponseOptionDeleted" />
<asp:LinkButton ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Panel>
</asp:Panel>
<asp:Panel ID="PanelSubmissionHistoryParent" runat="server"><ucc:SubmissionHistory ID="SubmissionHistory1" runat="server" /></asp:Panel>
</asp:Panel>
</asp:Panel>
<input type="hidden" id="hdHeadingID" runat="server" />
<input type="hidden" id="hdVendorID" runat="server" />
<input type="hidden" id="hdWorkingMode" runat="server" />
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="hdisPopup" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
