<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.RequirementNotes" %>
<%@ Register TagPrefix="ucc" TagName="HelpControl" Src="~/Controls/HelpControl.ascx" %>
<%-- What the buyer requires of a heading's response; each row is shown only when it applies. --%>
<table class="Form">
<tr id="RowHeading" runat="server"><td colspan="2"><h3><asp:Label ID="lblRequirementNotes" runat="server" Text="Requirements" /> <ucc:HelpControl ID="HelpControl1" runat="server" /></h3></td></tr>
<tr id="RowExcludeVendor" runat="server"><td colspan="2"><asp:Label ID="LabelExcluded" runat="server" Text="This item is awarded to one vendor only." />
  <asp:CheckBox ID="CheckBoxExcluded" runat="server" AutoPostBack="true" Text="Acknowledged" OnCheckedChanged="CheckBoxExcluded_CheckedChanged" />
  <asp:Label ID="LabelAcceptedByVendor" runat="server" /> <asp:Label ID="LabelNotAcceptedByVendor" runat="server" /></td></tr>
<tr id="RowDateEntry" runat="server"><td colspan="2"><asp:Label ID="LabelDateEntry" runat="server" Text="Enter either a date or a number of days." /></td></tr>
<tr id="RowDelDays_Negotiate" runat="server"><td colspan="2"><asp:Label ID="txtDelDays_Negotiate_Spec" runat="server" /></td></tr>
<tr id="RowComDays_Negotiate" runat="server"><td colspan="2"><asp:Label ID="txtComDays_Negotiate_Spec" runat="server" /></td></tr>
<tr id="RowPromDate_Negotiate" runat="server"><td colspan="2"><asp:Label ID="CalPromDate_Negotiate_Spec" runat="server" /></td></tr>
<tr id="RowPromComDate_Negotiate" runat="server"><td colspan="2"><asp:Label ID="calReqComDate_Negotiate_Spec" runat="server" /></td></tr>
<tr id="RowVendorMustSubmitText" runat="server"><td colspan="2"><asp:Label ID="lblVendorMustSubmitText" runat="server" /></td></tr>
<tr id="RowVendorMustSelectCompliance" runat="server"><td colspan="2"><asp:Label ID="lblVendorMustSelectCompliance" runat="server" /></td></tr>
<tr id="RowAllowDataOnNonCompliant" runat="server"><td colspan="2"><asp:Label ID="lblAllowDataOnNonCompliant" runat="server" /></td></tr>
<tr id="RowSupplyPricing" runat="server"><td colspan="2"><asp:Label ID="LabelSupplyPricing" runat="server" /></td></tr>
<tr id="RowBidPricing" runat="server"><td colspan="2"><asp:Label ID="LabelBidPricing" runat="server" /></td></tr>
<tr id="RowRequirement" runat="server"><td><asp:Label ID="LabelExcludeRequirement" runat="server" Text="Award to:" /></td>
  <td><asp:DropDownList ID="DropDownListExclude" runat="server" /> <asp:LinkButton ID="LinkButtonSave" runat="server" Text="Save" OnClick="LinkButtonSave_Click" /></td></tr>
</table>
<asp:HiddenField ID="hdHeadingID" runat="server" />
<asp:HiddenField ID="hdAllProjectPhases" runat="server" />
