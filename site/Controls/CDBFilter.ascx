<%@ Control Language="C#" AutoEventWireup="true" Inherits="NormeLin.Controls.CDBFilter" %>
<%-- Job filter of the cost database (JobList, ShowCostDatabaseReports): the page reads Filter and calls SaveFilter when searching. --%>
<div class="Box">
<h3><asp:Label ID="LabelCostDBHeading" runat="server" meta:resourcekey="LabelCostDBHeadingResource1" Text="Find jobs" /></h3>
<table>
  <tr><td><asp:Label ID="LabelKeywords" runat="server" AssociatedControlID="TextBoxKeywords" meta:resourcekey="LabelKeywordsResource1" Text="Keywords:" /></td>
      <td><asp:TextBox ID="TextBoxKeywords" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelBreweryName" runat="server" AssociatedControlID="DropDownListBrewery" meta:resourcekey="LabelBreweryNameResource1" Text="Site:" /></td>
      <td><asp:DropDownList ID="DropDownListBrewery" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelBreweryLocation" runat="server" AssociatedControlID="DropDownListBreweryLocation" meta:resourcekey="LabelBreweryLocationResource1" Text="Site country:" /></td>
      <td><asp:DropDownList ID="DropDownListBreweryLocation" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelSupplierName" runat="server" AssociatedControlID="DropDownListSupplierName" meta:resourcekey="LabelSupplierNameResource1" Text="Supplier:" /></td>
      <td><asp:DropDownList ID="DropDownListSupplierName" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelSupplierLocation" runat="server" AssociatedControlID="DropDownListSupplierLocation" meta:resourcekey="LabelSupplierLocationResource1" Text="Supplier country:" /></td>
      <td><asp:DropDownList ID="DropDownListSupplierLocation" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelDateRange" runat="server" AssociatedControlID="DropDownListDateSelector" meta:resourcekey="LabelDateRangeResource1" Text="Job date:" /></td>
      <td><asp:DropDownList ID="DropDownListDateSelector" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListPublicationDate_SelectedIndexChanged">
            <asp:ListItem Value="=" Text="on" meta:resourcekey="ListItemOnResource1" />
            <asp:ListItem Value="&lt;" Text="before" meta:resourcekey="ListItemBeforeResource1" />
            <asp:ListItem Value="&gt;" Text="after" meta:resourcekey="ListItemAfterResource1" />
            <asp:ListItem Value="&lt;=" Text="on or before" meta:resourcekey="ListItemOnOrBeforeResource1" />
            <asp:ListItem Value="&gt;=" Text="on or after" meta:resourcekey="ListItemOnOrAfterResource1" />
            <asp:ListItem Value="&lt;&gt;" Text="not on" meta:resourcekey="ListItemNotOnResource1" />
            <asp:ListItem Value="&gt;&lt;" Text="between" meta:resourcekey="ListItemBetweenResource1" />
          </asp:DropDownList>
          <telerik:RadDatePicker ID="RadDatePickerPublicationDate" runat="server" />
          <asp:Label ID="LabelPublicationDateAnd" runat="server" meta:resourcekey="LabelPublicationDateAndResource1" Text="and" />
          <telerik:RadDatePicker ID="RadDatePickerPublicationDateTo" runat="server" /></td></tr>
</table>
<asp:LinkButton ID="LinkButtonClearFilter" runat="server" OnClick="LinkButtonClearFilter_Click" meta:resourcekey="LinkButtonClearFilterResource1" Text="Clear filter" />
</div>
