<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.JobProperties" %>
<%@ Register TagPrefix="uc" TagName="AttachmentsList" Src="~/Controls/AttachmentsList.ascx" %>
<%-- The properties of a cost database job (EditJob): Initial(jobId) fills them, LinkButtonUpdate saves them. --%>
<h3><asp:Label ID="LabelTitleJob" runat="server" meta:resourcekey="LabelTitleJobResource1" Text="Job" /></h3>
<table class="Form">
  <tr><td><asp:Label ID="LabelJobName" runat="server" AssociatedControlID="RTBJobName" meta:resourcekey="LabelJobNameResource1" Text="Job name:" /></td><td><telerik:RadTextBox ID="RTBJobName" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label1" runat="server" AssociatedControlID="RTBJobNumber" meta:resourcekey="Label1Resource1" Text="Job number:" /></td><td><telerik:RadTextBox ID="RTBJobNumber" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelSite" runat="server" AssociatedControlID="RTBSite" meta:resourcekey="LabelSiteResource1" Text="Site:" /></td><td><telerik:RadTextBox ID="RTBSite" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelJobCountry" runat="server" AssociatedControlID="DropDownListJobCountry" meta:resourcekey="LabelJobCountryResource1" Text="Site country:" /></td><td><asp:DropDownList ID="DropDownListJobCountry" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelSupplier" runat="server" AssociatedControlID="DropDownListSupplier" meta:resourcekey="LabelSupplierResource1" Text="Supplier:" /></td><td><asp:DropDownList ID="DropDownListSupplier" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelDatePurchase" runat="server" meta:resourcekey="LabelDatePurchaseResource1" Text="Date of purchase:" /></td><td><telerik:RadDatePicker ID="RDPDatePurchase" runat="server" /></td></tr>
  <tr id="RowCurrency" runat="server"><td><asp:Label ID="LabelCurrency" runat="server" AssociatedControlID="DDLCurrency" meta:resourcekey="LabelCurrencyResource1" Text="Currency:" /></td>
      <td><asp:DropDownList ID="DDLCurrency" runat="server" DataTextField="Name" DataValueField="ID" /></td></tr>
  <tr id="RowExchangeRate" runat="server"><td><asp:Label ID="Label5" runat="server" meta:resourcekey="Label5Resource1" Text="Exchange rate:" /></td><td><telerik:RadNumericTextBox ID="RNTBExchangeRate" runat="server" MinValue="0" NumberFormat-DecimalDigits="4" /></td></tr>
  <tr><td><asp:Label ID="LabelCapacity" runat="server" AssociatedControlID="TextCapacity" meta:resourcekey="LabelCapacityResource1" Text="Capacity:" /></td>
      <td><telerik:RadNumericTextBox ID="TextCapacity" runat="server" /> <asp:DropDownList ID="DropDownListParameter" runat="server" /> <asp:Label ID="LabelNoteCompleteCost0" runat="server" meta:resourcekey="LabelNoteCompleteCost0Resource1" Text="(the capacity of the complete job)" /></td></tr>
  <tr><td><asp:Label ID="LabelCompleteCost" runat="server" AssociatedControlID="TextCompleteCost" meta:resourcekey="LabelCompleteCostResource1" Text="Complete cost:" /></td>
      <td><telerik:RadNumericTextBox ID="TextCompleteCost" runat="server" /> <asp:Label ID="LabelNoteCompleteCost" runat="server" meta:resourcekey="LabelNoteCompleteCostResource1" Text="(what the complete job cost, in the job's currency)" /></td></tr>
  <tr><td colspan="2"><asp:Label ID="LabelComments" runat="server" meta:resourcekey="LabelCommentsResource1" Text="Comments:" />
      <asp:Panel ID="Panel1" runat="server"><telerik:RadEditor ID="RadEditor1" runat="server" Height="200px" /></asp:Panel></td></tr>
</table>
<p><asp:LinkButton ID="LinkButtonUpdate" runat="server" OnClick="LinkButtonUpdate_Click" meta:resourcekey="LinkButtonUpdateResource1" Text="Save changes" /></p>
<uc:AttachmentsList ID="AttachmentsList1" runat="server" />
