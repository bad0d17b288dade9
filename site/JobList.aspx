<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.JobList" MasterPageFile="~/App_Master/Admin.master" Title="Jobs" meta:resourcekey="PageResource1" %>
<%@ Register TagPrefix="nl" TagName="CDBFilter" Src="~/Controls/CDBFilter.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<script type="text/javascript">
function ShowDetail(tableId, imageId) {
    var t = document.getElementById(tableId), img = document.getElementById(imageId);
    var show = t.style.display == 'none';
    t.style.display = show ? '' : 'none';
    img.src = img.src.replace(show ? /Plus\.gif$/ : /Minus\.gif$/, show ? 'Minus.gif' : 'Plus.gif');
    return false;
}
</script>
<h1><asp:Label ID="LabelJobHeading" runat="server" meta:resourcekey="LabelJobHeadingResource1" Text="Jobs" /><asp:Label ID="LabelCreateJobHeading" runat="server" Visible="false" meta:resourcekey="LabelCreateJobHeadingResource1" Text="Add job" /></h1>
<asp:Panel ID="PanelJobList" runat="server">
  <nl:CDBFilter ID="CDBFilter1" runat="server" />
  <p><asp:LinkButton ID="LBtnJobSearch" runat="server" OnClick="LBtnJobSearch_Click" meta:resourcekey="LBtnJobSearchResource1" Text="Search" /> |
     <asp:LinkButton ID="BtnAddNew" runat="server" OnClick="BtnAddNew_Click" meta:resourcekey="BtnAddNewResource1" Text="Add job" /> |
     <asp:LinkButton ID="LinkButtonImportJobs" runat="server" OnClick="LinkButtonImportJobs_Click" meta:resourcekey="LinkButtonImportJobsResource1" Text="Import jobs from tenders" /> |
     <asp:LinkButton ID="LinkButtonExportJobs" runat="server" OnClick="LinkButtonExportJobs_Click" meta:resourcekey="LinkButtonExportJobsResource1" Text="Export jobs" /></p>
  <asp:HiddenField ID="hdTenderType" runat="server" /><asp:HiddenField ID="hdPageIndex" runat="server" /><asp:HiddenField ID="hdIsTemplate" runat="server" />
  <p><asp:Label ID="LabelDisplayCount" runat="server" />
     <asp:Label ID="LabelPageSize" runat="server" AssociatedControlID="dlPageSize" meta:resourcekey="LabelPageSizeResource1" Text="Jobs per page:" />
     <asp:DropDownList ID="dlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dlPageSize_SelectedIndexChanged">
       <asp:ListItem Value="10" /><asp:ListItem Value="20" /><asp:ListItem Value="50" /><asp:ListItem Value="100" />
     </asp:DropDownList>
     <asp:Label ID="LabelSort" runat="server" AssociatedControlID="dlSortBy" meta:resourcekey="LabelSortResource1" Text="Sort by:" />
     <asp:DropDownList ID="dlSortBy" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dlSortBy_SelectedIndexChanged">
       <asp:ListItem Value="Name" Text="Name" meta:resourcekey="ListItemNameResource1" />
       <asp:ListItem Value="JobNumber" Text="Job number" meta:resourcekey="ListItemJobNumberResource1" />
       <asp:ListItem Value="Site" Text="Site" meta:resourcekey="ListItemSiteResource1" />
       <asp:ListItem Value="JobDate" Text="Date of purchase" meta:resourcekey="ListItemJobDateResource1" />
       <asp:ListItem Value="TotalCost" Text="Total cost" meta:resourcekey="ListItemTotalCostResource1" />
     </asp:DropDownList>
     <asp:LinkButton ID="btnExpand" runat="server" OnClick="btnExpand_Click" meta:resourcekey="btnExpandResource1" Text="Expand all" /> |
     <asp:LinkButton ID="btnCollapse" runat="server" OnClick="btnCollapse_Click" meta:resourcekey="btnCollapseResource1" Text="Collapse all" /></p>
  <asp:GridView ID="GridViewJobList" runat="server" AutoGenerateColumns="false" AllowPaging="true" ShowHeader="false" GridLines="None" CssClass="JobList"
      OnRowDataBound="GridViewJobList_RowDataBound" OnPageIndexChanging="GridViewJobList_PageIndexChanging" OnSelectedIndexChanged="GridViewJobList_SelectedIndexChanged">
    <Columns>
      <asp:TemplateField>
        <ItemTemplate>
          <asp:ImageButton ID="imgExpand" runat="server" />
          <asp:HyperLink ID="HyperLinkJobHeading" runat="server" CssClass="JobHeading" />
          <table id="tbDetail" runat="server" class="JobDetail">
            <tr><td><asp:Label ID="LabelJobNumber" runat="server" meta:resourcekey="LabelJobNumberResource2" Text="Job number:" /></td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("JobNumber"))) %></td></tr>
            <tr><td><asp:Label ID="LabelSite" runat="server" meta:resourcekey="LabelSiteResource2" Text="Site:" /></td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Site"))) %></td></tr>
            <tr><td><asp:Label ID="LabelSupplier" runat="server" meta:resourcekey="LabelSupplierResource2" Text="Supplier:" /></td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Supplier"))) %></td></tr>
            <tr><td><asp:Label ID="LabelDate" runat="server" meta:resourcekey="LabelDateResource2" Text="Date of purchase:" /></td><td><%# Eval("JobDateString") %></td></tr>
            <tr><td><asp:Label ID="LabelTotal" runat="server" meta:resourcekey="LabelTotalResource2" Text="Total cost:" /></td><td><%# Eval("TotalCostString") %></td></tr>
          </table>
          <asp:HyperLink ID="HyperLinkShowDetails" runat="server" meta:resourcekey="HyperLinkShowDetailsResource1" Text="Show details" />
        </ItemTemplate>
      </asp:TemplateField>
    </Columns>
  </asp:GridView>
</asp:Panel>
<asp:Panel ID="PanelImport" runat="server" CssClass="Box">
  <p><asp:Label ID="LabelImportInfo" runat="server" meta:resourcekey="LabelImportInfoResource1" Text="Awarded tenders whose headings are linked to cost items can be taken into the cost database as jobs." /></p>
  <h3><asp:Label ID="LabelTitleJob0" runat="server" meta:resourcekey="LabelTitleJob0Resource1" Text="Import jobs" /></h3>
  <table>
    <tr><td><asp:Label ID="LabeliSpecProject" runat="server" AssociatedControlID="DropdownListiSpecProjects" meta:resourcekey="LabeliSpecProjectResource1" Text="Tender:" /></td>
        <td><asp:DropDownList ID="DropdownListiSpecProjects" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropdownListiSpecProjects_SelectedIndexChanged" /></td></tr>
    <tr id="RowProjectExchangeRate" runat="server">
        <td><asp:Label ID="LabelExchangeRate" runat="server" meta:resourcekey="LabelExchangeRateResource1" Text="Exchange rate:" /></td>
        <td><asp:Label ID="LabelExchangeRateInformation" runat="server" meta:resourcekey="LabelExchangeRateInformationResource1" Text="The tender was priced in another currency." />
            <asp:Label ID="LabelForeignCurrency" runat="server" /><telerik:RadNumericTextBox ID="RNTBExchangeRate0" runat="server" Value="1" MinValue="0" /><asp:Label ID="LabelBaseCurrency" runat="server" /></td></tr>
  </table>
  <asp:LinkButton ID="LinkButtonImport" runat="server" OnClick="LinkButtonImport_Click" meta:resourcekey="LinkButtonImportResource1" Text="Import" />
  <asp:LinkButton ID="LinkButtonCancel" runat="server" OnClick="LinkButtonCancel_Click" meta:resourcekey="LinkButtonCancelResource1" Text="Cancel" />
</asp:Panel>
<asp:Panel ID="PanelJobDetail" runat="server" Visible="false" CssClass="Box">
  <h3><asp:Label ID="LabelTitleJob" runat="server" meta:resourcekey="LabelTitleJobResource1" Text="New job" /></h3>
  <table>
    <tr><td><asp:Label ID="LabelJobNumber" runat="server" AssociatedControlID="RTBJobNumber" meta:resourcekey="LabelJobNumberResource1" Text="Job number:" /></td><td><telerik:RadTextBox ID="RTBJobNumber" runat="server" /></td></tr>
    <tr><td><asp:Label ID="LabelJobName" runat="server" AssociatedControlID="RTBJobName" meta:resourcekey="LabelJobNameResource1" Text="Job name:" /></td><td><telerik:RadTextBox ID="RTBJobName" runat="server" /></td></tr>
    <tr><td><asp:Label ID="LabelSite" runat="server" AssociatedControlID="RTBSite" meta:resourcekey="LabelSiteResource1" Text="Site:" /></td><td><telerik:RadTextBox ID="RTBSite" runat="server" /></td></tr>
    <tr><td><asp:Label ID="LabelJobCountry" runat="server" AssociatedControlID="DropDownListJobCountry" meta:resourcekey="LabelJobCountryResource1" Text="Site country:" /></td><td><asp:DropDownList ID="DropDownListJobCountry" runat="server" /></td></tr>
    <tr><td><asp:Label ID="LabelSupplier" runat="server" AssociatedControlID="DropDownListSupplier" meta:resourcekey="LabelSupplierResource1" Text="Supplier:" /></td>
        <td><asp:DropDownList ID="DropDownListSupplier" runat="server" />
            <asp:LinkButton ID="LinkButtonAddSupplier" runat="server" OnClick="LinkButtonAddSupplier_Click" meta:resourcekey="LinkButtonAddSupplierResource1" Text="Add supplier" />
            <asp:Panel ID="PanelAddSupplier" runat="server">
              <asp:TextBox ID="TextBoxSupplier" runat="server" />
              <asp:LinkButton ID="LinkButtonSaveSupplier" runat="server" OnClick="LinkButtonSaveSupplier_Click" meta:resourcekey="LinkButtonSaveSupplierResource1" Text="Save supplier" />
              <asp:LinkButton ID="LinkButtonCancelSupplier" runat="server" OnClick="LinkButtonCancelSupplier_Click" meta:resourcekey="LinkButtonCancelSupplierResource1" Text="Cancel" />
            </asp:Panel></td></tr>
    <tr><td><asp:Label ID="LabelDatePurchase" runat="server" meta:resourcekey="LabelDatePurchaseResource1" Text="Date of purchase:" /></td><td><telerik:RadDatePicker ID="RDPDatePurchase" runat="server" /></td></tr>
    <tr id="RowCurrency" runat="server"><td><asp:Label ID="LabelCurrency" runat="server" AssociatedControlID="DDLCurrency" meta:resourcekey="LabelCurrencyResource1" Text="Currency:" /></td>
        <td><asp:DropDownList ID="DDLCurrency" runat="server" DataTextField="Name" DataValueField="ID" /></td></tr>
    <tr id="RowExchangeRate" runat="server"><td><asp:Label ID="Label5" runat="server" meta:resourcekey="Label5Resource1" Text="Exchange rate:" /></td><td><telerik:RadNumericTextBox ID="RNTBExchangeRate" runat="server" MinValue="0" NumberFormat-DecimalDigits="4" /></td></tr>
  </table>
  <asp:LinkButton ID="BtnSaveChanges" runat="server" OnClick="BtnSaveChanges_Click" meta:resourcekey="BtnSaveChangesResource1" Text="Save" /> |
  <asp:LinkButton ID="LBtnCancel" runat="server" OnClick="LBtnCancel_Click" meta:resourcekey="LBtnCancelResource1" Text="Cancel" />
</asp:Panel>
</asp:Content>
