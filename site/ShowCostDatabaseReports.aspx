<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowCostDatabaseReports" MasterPageFile="~/App_Master/Admin.master" Title="Cost database reports" meta:resourcekey="PageResource1" %>
<%@ Register TagPrefix="nl" TagName="CDBFilter" Src="~/Controls/CDBFilter.ascx" %>
<%@ Register Assembly="System.Web.DataVisualization" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<script type="text/javascript">
function printreport() { window.print(); return false; }
</script>
<h1><asp:Label ID="LabelPageHeading" runat="server" meta:resourcekey="LabelPageHeadingResource1" Text="Cost database reports" />
    <asp:HyperLink ID="HlPrint" runat="server" NavigateUrl="#"><asp:Image ID="Image1" runat="server" AlternateText="Print" /></asp:HyperLink></h1>
<nl:CDBFilter ID="CDBFilter1" runat="server" />
<table class="Form">
  <tr><td><asp:Label ID="LabelLocation" runat="server" AssociatedControlID="DropDownListLocation" meta:resourcekey="LabelLocationResource1" Text="Location:" /></td>
      <td><asp:DropDownList ID="DropDownListLocation" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListLocation_SelectedIndexChanged" /></td></tr>
  <tr id="RowEquipment" runat="server"><td><asp:Label ID="LabelEquipment" runat="server" AssociatedControlID="DropDownListEquipment" meta:resourcekey="LabelEquipmentResource1" Text="Equipment:" /></td>
      <td><asp:DropDownList ID="DropDownListEquipment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListEquipment_SelectedIndexChanged" /></td></tr>
  <tr id="RowParameterFilter" runat="server"><td><asp:Label ID="Param" runat="server" /></td>
      <td><asp:Label ID="LabelMin" runat="server" meta:resourcekey="LabelMinResource1" Text="from" /> <asp:TextBox ID="TextBoxMin" runat="server" Text="0" Columns="8" />
          <asp:Label ID="LabelMax" runat="server" meta:resourcekey="LabelMaxResource1" Text="to" /> <asp:TextBox ID="TextBoxMax" runat="server" Text="0" Columns="8" /></td></tr>
</table>
<p><asp:LinkButton ID="LinkButtonShoReport" runat="server" OnClick="LinkButtonShoReport_Click" meta:resourcekey="LinkButtonShoReportResource1" Text="Show report" /></p>
<asp:Panel ID="PanelChart" runat="server">
  <asp:Chart ID="Chart1" runat="server" Width="700px" Height="400px" OnDataBound="Chart1_DataBound">
    <Titles><asp:Title Name="Title1" /></Titles>
    <Series>
      <asp:Series Name="Cost" XValueMember="ParameterValue" YValueMembers="Cost" ChartType="Point" MarkerSize="8" />
      <asp:Series Name="Complete cost" XValueMember="ParameterValue" YValueMembers="CompleteCost" ChartType="Point" MarkerSize="8" />
      <asp:Series Name="Cost trend" ChartType="Line" YAxisType="Secondary" />
      <asp:Series Name="Complete cost trend" ChartType="Line" YAxisType="Secondary" />
    </Series>
    <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
  </asp:Chart>
  <telerik:RadGrid ID="RadGridJobSummary" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
      OnItemDataBound="RadGridJobSummary_ItemDataBound" OnDetailTableDataBind="RadGridJobSummary_DetailTableDataBind" OnPageIndexChanged="RadGridJobSummary_PageIndexChanged">
    <MasterTableView DataKeyNames="ID" AutoGenerateColumns="false">
      <Columns>
        <telerik:GridTemplateColumn HeaderText="Job" meta:resourcekey="GridTemplateColumnJobResource1"><ItemTemplate>
          <a href="ShowJobDetail.aspx?JobID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a>
          <asp:Repeater ID="AttachmentList" runat="server"><ItemTemplate><br /><a href="controls/GetFile.aspx?ATTACHMENTID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></ItemTemplate></asp:Repeater>
        </ItemTemplate></telerik:GridTemplateColumn>
        <telerik:GridBoundColumn DataField="Site" HeaderText="Site" meta:resourcekey="GridBoundColumnSiteResource1" />
        <telerik:GridBoundColumn DataField="Supplier" HeaderText="Supplier" meta:resourcekey="GridBoundColumnSupplierResource1" />
        <telerik:GridBoundColumn DataField="Equipment" HeaderText="Equipment" meta:resourcekey="GridBoundColumnEquipmentResource1" />
        <telerik:GridBoundColumn DataField="ParameterValue" HeaderText="Capacity" DataFormatString="{0:#,##0.##}" />
        <telerik:GridBoundColumn DataField="Cost" HeaderText="Cost" DataFormatString="{0:#,##0.00}" meta:resourcekey="GridBoundColumnCostResource1" />
        <telerik:GridTemplateColumn HeaderText="Price ratio"><ItemTemplate><%# Convert.ToDecimal(Eval("ParameterValue")) == 0 ? "" : (Convert.ToDecimal(Eval("Cost")) / Convert.ToDecimal(Eval("ParameterValue"))).ToString("#,##0.00") %></ItemTemplate></telerik:GridTemplateColumn>
        <telerik:GridBoundColumn DataField="JobDate" HeaderText="Date" DataFormatString="{0:dd MMM yyyy}" meta:resourcekey="GridBoundColumnDateResource1" />
      </Columns>
      <DetailTables>
        <telerik:GridTableView Name="Equipment" DataKeyNames="ID" AutoGenerateColumns="false">
          <Columns>
            <telerik:GridBoundColumn DataField="Name" HeaderText="Equipment" meta:resourcekey="GridBoundColumnEquipmentResource2" />
            <telerik:GridBoundColumn DataField="QTY" HeaderText="Qty" DataFormatString="{0:0.##}" meta:resourcekey="GridBoundColumnQtyResource1" />
            <telerik:GridBoundColumn DataField="TotalPriceString" HeaderText="Total" meta:resourcekey="GridBoundColumnTotalResource1" />
          </Columns>
        </telerik:GridTableView>
      </DetailTables>
    </MasterTableView>
  </telerik:RadGrid>
</asp:Panel>
</asp:Content>
