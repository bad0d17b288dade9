<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowCostDBOverview" MasterPageFile="~/App_Master/Admin.master" Title="Cost database" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelCostDBHeading" runat="server" meta:resourcekey="LabelCostDBHeadingResource1" Text="Cost database" /></h1>
<p><asp:Label ID="LabelCostDBText" runat="server" meta:resourcekey="LabelCostDBTextResource1" Text="The cost database keeps the costs of finished jobs: each job has its equipment and the cost items of that equipment." /></p>
<ul>
  <li><asp:HyperLink ID="HyperLinkJobs" runat="server" NavigateUrl="~/JobList.aspx" meta:resourcekey="HyperLinkJobsResource1" Text="Jobs: find, add, import and export jobs" /></li>
  <li><asp:HyperLink ID="HyperLinkReports" runat="server" NavigateUrl="~/ShowCostDatabaseReports.aspx" meta:resourcekey="HyperLinkReportsResource1" Text="Reports: cost against capacity, with chart" /></li>
</ul>
</asp:Content>
