<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ExecSummary" %>
<%@ Register TagPrefix="uc" TagName="PricingDocumentsTable" Src="~/Controls/PricingDocumentsTable.ascx" %>
<%-- The executive summary of a tender: its texts (saved by btnSaveChange) and, once priced, the vendors' prices. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
function fitTheArea(id) { var t = document.getElementById(id); if (t) { t.style.height = 'auto'; t.style.height = t.scrollHeight + 'px'; } }
</script>
</telerik:RadCodeBlock>
<table class="Form">
<tr><td><asp:Label ID="Label10" runat="server" Text="Tender" /></td><td><asp:Label ID="lblProjectName" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label1" runat="server" Text="Description" /></td><td><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Rows="3" Columns="80" /><asp:Label ID="LabeltxtDescription" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label2" runat="server" Text="Tender process" /></td><td><asp:TextBox ID="txtTenderProcess" runat="server" TextMode="MultiLine" Rows="3" Columns="80" /><asp:Label ID="LabeltxtTenderProcess" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label3" runat="server" Text="Currency" /></td><td><asp:Label ID="lblCurrency" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label4" runat="server" Text="Review" /></td><td><asp:TextBox ID="txtReview" runat="server" TextMode="MultiLine" Rows="3" Columns="80" /><asp:Label ID="LabeltxtReview" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label5" runat="server" Text="Clarified" /></td><td><asp:TextBox ID="txtClarified" runat="server" TextMode="MultiLine" Rows="3" Columns="80" /><asp:Label ID="LabeltxtClarified" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label6" runat="server" Text="Final result" /></td><td><asp:TextBox ID="txtFinalResult" runat="server" TextMode="MultiLine" Rows="3" Columns="80" /><asp:Label ID="LabeltxtFinalResult" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label7" runat="server" Text="Recommendation" /></td><td><asp:TextBox ID="txtRecommendation" runat="server" TextMode="MultiLine" Rows="3" Columns="80" /><asp:Label ID="LabeltxtRecommendation" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label8" runat="server" Text="Last updated" /></td><td><asp:Label ID="lblUpdateTime" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label9" runat="server" Text="Updated by" /></td><td><asp:Label ID="lblUpdateby" runat="server" /></td></tr>
</table>
<p><asp:LinkButton ID="btnSaveChange" runat="server" Text="Save" OnClick="btnSaveChange_Click" /></p>
<asp:Panel ID="Panel1" runat="server"><uc:PricingDocumentsTable ID="PricingDocumentsTable1" runat="server" /></asp:Panel>
<input type="hidden" id="hdVendorUnitID" runat="server" />
<input type="hidden" id="hdExecSummaryID" runat="server" />
<input type="hidden" id="hdPricineID" runat="server" />
<input type="hidden" id="hdProjectID" runat="server" />
