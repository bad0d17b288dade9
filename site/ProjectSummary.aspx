<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ProjectSummary" MasterPageFile="~/App_Master/Admin.master" Title="Summary" %>
<%@ Register TagPrefix="uc" TagName="ProjectSummaryChart" Src="~/Controls/ProjectSummaryChart.ascx" %>
<%@ Register TagPrefix="uc" TagName="ProjectVendorSummary" Src="~/Controls/ProjectVendorSummary.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<uc:EventManager ID="EventManager1" runat="server" />
<h1><asp:Label ID="lblAdminTaskHeading" runat="server" Text="Tender summary" />
    <asp:HyperLink ID="HlPrint" runat="server" NavigateUrl="#"><asp:Image ID="Image2" runat="server" AlternateText="Print" /></asp:HyperLink></h1>
<asp:Panel ID="PnlVendor" runat="server"><uc:ProjectVendorSummary ID="ProjectVendorSummary1" runat="server" /></asp:Panel>
<asp:Panel ID="PnlInternal" runat="server"><uc:ProjectSummaryChart ID="ProjectsSummaryChart1" runat="server" /></asp:Panel>
</asp:Content>
