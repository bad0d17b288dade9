<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowVendorBidEvaluation" MasterPageFile="~/App_Master/Admin.master" Title="Bid evaluation" %>
<%@ Register TagPrefix="nl" TagName="PieChart" Src="~/Controls/PieChart.ascx" %>
<%@ Register TagPrefix="uc" TagName="HelpControl" Src="~/Controls/HelpControl.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<script type="text/javascript">
function printreport(projectName, vendorName) {
    var w = window.open('', '_blank');
    w.document.write('<html><head><title>' + projectName + '</title></head><body><h2>' + projectName + ' ' + vendorName + '</h2>'
        + document.getElementById('BidEvaluationReport').innerHTML + '</body></html>');
    w.document.close(); w.print();
    return false;
}
</script>
<h1><asp:Label ID="LabelvendorReportsHeading" runat="server" Text="Bid evaluation" /> <uc:HelpControl ID="HelpControl1" runat="server" />
 <asp:HyperLink ID="HlPrint" runat="server" NavigateUrl="#"><asp:Image ID="imgPrint" runat="server" AlternateText="Print" /></asp:HyperLink></h1>
<div id="BidEvaluationReport">
<telerik:RadGrid ID="RadGrid1" runat="server" OnItemDataBound="RadGrid1_ItemDataBound" OnSortCommand="RadGrid1_SortCommand">
  <MasterTableView DataKeyNames="ID" AutoGenerateColumns="false">
    <Columns>
      <telerik:GridBoundColumn DataField="BusinessName" HeaderText="Vendor" UniqueName="BusinessName" />
      <telerik:GridBoundColumn DataField="SubmissionStatusString" HeaderText="Bid submission" UniqueName="BIDSUBMISSION" />
      <telerik:GridTemplateColumn HeaderText="Shortlisted" UniqueName="SHORTLIST">
        <ItemTemplate><asp:CheckBox ID="chkShortList" runat="server" /></ItemTemplate>
      </telerik:GridTemplateColumn>
      <telerik:GridBoundColumn DataField="TotalTScore" HeaderText="Technical score" UniqueName="TotalTScore" />
      <telerik:GridBoundColumn DataField="TotalScore" HeaderText="Commercial score" UniqueName="TotalScore" />
      <telerik:GridBoundColumn DataField="TotalCost" HeaderText="Total cost" UniqueName="TotalCost" />
      <telerik:GridTemplateColumn HeaderText="Non-compliance" UniqueName="NONCOMPLIANCE">
        <ItemTemplate><asp:HyperLink ID="btnVendorViewNonCompliance" runat="server" Text='<%# Eval("NonCompliantItems") %>' /></ItemTemplate>
      </telerik:GridTemplateColumn>
    </Columns>
  </MasterTableView>
</telerik:RadGrid>
<h2><asp:Label ID="LabelComplianceHeading" runat="server" Text="Compliance" /></h2>
<table>
<asp:Repeater ID="Repeater1" runat="server" OnItemDataBound="Repeater1_ItemDataBound">
  <ItemTemplate><asp:Label ID="lblTR" runat="server" /><td><nl:PieChart ID="VendorCompliantPieChart" runat="server" /></td><asp:Label ID="lblTRClose" runat="server" /></ItemTemplate>
</asp:Repeater>
</table>
<h2><asp:Label ID="LabelScoreHeading" runat="server" Text="Scores" /></h2>
<telerik:RadChart ID="RadChart1" runat="server" DataYColumn="CHARTVALUE" OnItemDataBound="RadChart1_ItemDataBound" />
<telerik:RadChart ID="RadChart2" runat="server" DataYColumn="CHARTVALUE" OnItemDataBound="RadChart2_ItemDataBound" OnClick="RadChart2_Click" />
<telerik:RadChart ID="RadChart3" runat="server" DataYColumn="CHARTVALUE" OnItemDataBound="RadChart1_ItemDataBound" />
<telerik:RadChart ID="RadChart4" runat="server" DataYColumn="CHARTVALUE" OnItemDataBound="RadChart2_ItemDataBound" />
<p><asp:LinkButton ID="btnShowScoreDetail" runat="server" OnClick="btnShowScoreDetail_Click" Text="Score details" /></p>
<h2><asp:Label ID="LabelNegotiation2" runat="server" Text="Negotiation" /></h2>
<table>
<asp:Repeater ID="Repeater2" runat="server" OnItemDataBound="Repeater2_ItemDataBound">
  <ItemTemplate><asp:Label ID="lblWriteln" runat="server" /><td><nl:PieChart ID="VendorNegotiationPieChart" runat="server" /></td><asp:Label ID="lblWritel" runat="server" /></ItemTemplate>
</asp:Repeater>
</table>
</div>
<input type="hidden" id="hdProjectName" runat="server" />
<asp:HiddenField ID="ProjectID" runat="server" />
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["ProjectID"]) %>">Back to the tender</a></p>
</asp:Content>
