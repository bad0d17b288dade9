<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.DeliveryProgress" MasterPageFile="~/App_Master/Admin.master" Title="Delivery progress" %>
<%@ Register TagPrefix="nl" TagName="PieChart" Src="~/Controls/PieChart.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><script type="text/javascript">
    // prints the two charts under the tender's and the vendor's names
    function printreport(projectName, vendorName) {
        var w = window.open('', 'print');
        w.document.write('<html><head><title>' + document.title + '</title></head><body><h2>' + projectName + '</h2><h3>' + vendorName + '</h3>'
            + document.getElementById('DeliveryProgressCharts').innerHTML + '</body></html>');
        w.document.close();
        w.print();
        return false;
    }
</script></telerik:RadCodeBlock>
<h1><asp:Label ID="LabelvendorReportsHeading" runat="server" Text="Delivery progress" /> <uc:HelpControl ID="HelpControl1" runat="server" />
<asp:HyperLink ID="HlPrint" runat="server" NavigateUrl="#"><asp:Image ID="Image1" runat="server" AlternateText="Print" /></asp:HyperLink></h1>
<input type="hidden" id="hdProjectName" runat="server" />
<table id="DeliveryProgressCharts">
<tr><td><h3><asp:Label ID="LabelDelivery" runat="server" Text="Delivery" /></h3><nl:PieChart ID="VendorCompliantPieChart" runat="server" /></td>
<td><h3><asp:Label ID="LabelCommissioning" runat="server" Text="Commissioning" /></h3><nl:PieChart ID="VendorNegotiationPieChart" runat="server" /></td></tr>
</table>
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["ProjectID"]) %>">Back to the tender</a></p>
</asp:Content>
