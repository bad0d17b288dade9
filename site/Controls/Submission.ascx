<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.Submission" %>
<%@ Register TagPrefix="ucc" TagName="SubmissionEditor" Src="~/Controls/SubmissionEditor.ascx" %>
<%-- One response option of a vendor to a heading: what was offered, scores, acceptance, and its editor for a revision. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"></telerik:RadCodeBlock>
<input type="hidden" id="ProjectID" runat="server" />
<input type="hidden" id="hdResponseID" runat="server" />
<input type="hidden" id="hdWorkingMode" runat="server" />
<input type="hidden" id="hdVendorID" runat="server" />
<input type="hidden" id="hdisPopup" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
<asp:Label ID="lblHeadingRequirement" runat="server" />
<table class="Form">
<tr id="RowEvaluateFactor" runat="server"><td><asp:Label ID="Label4" runat="server" Text="Evaluation factor:" /></td>
  <td><asp:TextBox ID="txtEvaluateFactor" runat="server" Columns="6" /> <asp:LinkButton ID="btnEvaluateFactor" runat="server" Text="Save" OnClick="btnEvaluateFactor_Click" /></td></tr>
<tr id="RowPenaltyRate" runat="server"><td><asp:Label ID="Label3" runat="server" Text="Penalty:" /></td>
  <td><asp:Label ID="lblPenalty" runat="server" /> <asp:LinkButton ID="LinkButtonUpdatePenalty" runat="server" Text="Change" OnClick="LinkButtonUpdatePenalty_Click" />
  <asp:Panel ID="PanelUpdatePenalty" runat="server" Visible="false"><asp:TextBox ID="TextBoxNewPenalty" runat="server" Columns="8" />
  <asp:LinkButton ID="LinkButtonSavePenalty" runat="server" Text="Save" OnClick="LinkButtonSavePenalty_Click" /> <asp:LinkButton ID="LinkButtonCancel" runat="server" Text="Cancel" OnClick="LinkButtonCancel_Click" /></asp:Panel></td></tr>
</table>
<asp:Panel ID="PanelCommercialScore" runat="server">
<table class="Form">
<tr id="RowMaxScore" runat="server"><td><asp:Label ID="Label5" runat="server" Text="Commercial score" /></td><td><asp:Label ID="lblMaxScore" runat="server" /></td></tr>
<tr id="RowScore" runat="server"><td><asp:Label ID="lblScore" runat="server" Text="Score:" /></td>
  <td><asp:TextBox ID="txtScore" runat="server" Columns="5" OnTextChanged="txtScore_TextChanged" /> <asp:Label ID="Label2" runat="server" Text="Comments:" />
  <asp:TextBox ID="txtCcomments" runat="server" /> <asp:LinkButton ID="btnUpdateScore" runat="server" Text="Save score" OnClick="btnUpdateScore_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="PanelTechnicalScore" runat="server">
<asp:Label ID="Label6" runat="server" Text="Technical score" /> <asp:Label ID="lblTMaxScore" runat="server" /> <asp:Label ID="lblTCurrentScore" runat="server" />
<asp:TextBox ID="txtTScore" runat="server" Columns="5" /> <asp:Label ID="Label1" runat="server" Text="Comments:" /> <asp:TextBox ID="txtTcomments" runat="server" />
<asp:LinkButton ID="btnUpdateTScore" runat="server" Text="Save score" OnClick="btnUpdateTScore_Click" />
</asp:Panel>
<asp:Panel ID="PanelAccept" runat="server">
<table class="Form"><tr id="RowAcceptAsCompliant" runat="server"><td><asp:Label ID="Label7" runat="server" Text="Acceptance:" /></td>
  <td><asp:Label ID="lblAccept" runat="server" /> <asp:Label ID="lblAcceptedBy" runat="server" />
  <asp:Panel ID="PanelAcceptAsCompliant" runat="server"><asp:CheckBox ID="cbAcceptOfferAsCompliant" runat="server" AutoPostBack="true" Text="Accept as compliant" OnCheckedChanged="cbAcceptOfferAsCompliant_CheckedChanged" /></asp:Panel>
  <asp:Panel ID="PanelAcceptAsNonCompliant" runat="server"><asp:CheckBox ID="cbAcceptOfferAsNonCompliant" runat="server" AutoPostBack="true" Text="Accept as not compliant" OnCheckedChanged="cbAcceptOfferAsNonCompliant_CheckedChanged" /></asp:Panel>
  <asp:Panel ID="PanelAcceptDefault" runat="server"><asp:CheckBox ID="cbAcceptOfferDefault" runat="server" AutoPostBack="true" Text="Accept this offer" OnCheckedChanged="CheckBox1_CheckedChanged" /></asp:Panel></td></tr></table>
</asp:Panel>
<p><asp:LinkButton ID="btnEditSubmission" runat="server" Text="Edit" OnClick="btnEditSubmission_Click" /></p>
<asp:Panel ID="PanelEditSubmission" runat="server" Visible="false">
<ucc:SubmissionEditor ID="SubmissionEditor1" runat="server" OnResponseSubmitted="SubmissionEditor1_ResponseSubmitted" OnResponseOptionDeleted="SubmissionEditor1_ResponseOptionDeleted" />
<asp:LinkButton ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Panel>
<asp:Panel ID="PanelHide" runat="server">
<h4><asp:Label ID="lblCurrentOffer1" runat="server" /> <asp:Label ID="lblResponseOption" runat="server" /></h4>
<table class="Form">
<tr id="RowDeliveryDays" runat="server"><td><asp:Label ID="txtDelDays_Negotiate" runat="server" /></td><td><asp:Label ID="txtDelDays_Negotiate_Spec" runat="server" /></td></tr>
<tr id="RowCommissioningDays" runat="server"><td><asp:Label ID="txtComDays_Negotiate" runat="server" /></td><td><asp:Label ID="txtComDays_Negotiate_Spec" runat="server" /></td></tr>
<tr id="RowDeliveryDate" runat="server"><td><asp:Label ID="CalPromDate_Negotiate" runat="server" /></td><td><asp:Label ID="CalPromDate_Negotiate_Spec" runat="server" /></td></tr>
<tr id="RowCommissioningDate" runat="server"><td><asp:Label ID="calReqComDate_Negotiate" runat="server" /></td><td><asp:Label ID="calReqComDate_Negotiate_Spec" runat="server" /></td></tr>
<tr id="RowItemPrice" runat="server"><td colspan="2"><asp:Label ID="txtPrice_Negotiate" runat="server" /></td></tr>
<tr id="RowItemUnits" runat="server"><td colspan="2"><asp:Label ID="lblUnit_Negotiate" runat="server" /></td></tr>
<tr id="RowTotal" runat="server"><td colspan="2"><asp:Label ID="lblTotalPrice" runat="server" /></td></tr>
<tr id="RowWeighting" runat="server"><td colspan="2"><asp:Label ID="lblWeighting" runat="server" /></td></tr>
<tr id="RowShowCompliance" runat="server"><td><asp:Label ID="LabelCompliance" runat="server" Text="Compliance:" /></td><td><asp:Label ID="drpCompliance_Negotiate" runat="server" /></td></tr>
</table>
<div><asp:Label ID="txtComment_Negotiate" runat="server" /></div>
<asp:Repeater ID="rptAttachment_Negotiate" runat="server"><ItemTemplate>
  <div><a href="GetFile.aspx?ATTACHMENTID=<%# Eval("ID") %>" target="_blank"><%# HttpUtility.HtmlEncode(Eval("Name")) %></a></div>
</ItemTemplate></asp:Repeater>
</asp:Panel>
