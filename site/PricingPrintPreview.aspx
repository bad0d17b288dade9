<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.PricingPrintPreview" %>
<!DOCTYPE html>
<html>
<head runat="server">
<title>Pricing print preview</title>
<script type="text/javascript">
function printreport() { document.getElementById('printbar').style.display = 'none'; window.print(); document.getElementById('printbar').style.display = ''; return false; }
</script>
</head>
<body>
<form id="form1" runat="server">
<div id="printbar"><asp:HyperLink ID="HlPrint" runat="server" NavigateUrl="#"><asp:Image ID="Image1" runat="server" AlternateText="Print" /> Print</asp:HyperLink></div>
<asp:Label ID="Label1" runat="server" />
</form>
</body>
</html>
