<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowDeliverablesReport" MasterPageFile="~/App_Master/Admin.master" Title="Deliverables report" %>
<%@ Register TagPrefix="uc" TagName="DeliverablesReport" Src="~/Controls/DeliverablesReport.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><script type="text/javascript">
    // a popup closing asks the report to reload
    function AfterWindowClose() {
        document.getElementById('<%= hdButtonAction.ClientID %>').value = 'AFTERWINDOWCLOSE';
        __doPostBack('<%= ButtonAction.UniqueID %>', '');
    }
</script></telerik:RadCodeBlock>
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
<telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server" LoadingPanelID="RadAjaxLoadingPanel1">
<asp:Panel ID="PanelMain" runat="server">
<h1><asp:Label ID="LabelProjectHeading" runat="server" Text="Deliverables report" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<uc:DeliverablesReport ID="DeliverablesReport1" runat="server" />
</asp:Panel>
<input type="hidden" id="ProjectID" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
</telerik:RadAjaxPanel>
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["ProjectID"]) %>">Back to the tender</a></p>
</asp:Content>
