<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.UserLog" %>
<%-- The activity log of a user (or of a unit's users): dates, the kinds of entries, then Search. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function PrintTest() { window.print(); return false; }
</script>
</telerik:RadCodeBlock>
<p><asp:HyperLink ID="HlPrint" runat="server" NavigateUrl="#"><asp:Image ID="Image1" runat="server" AlternateText="Print" /> Print</asp:HyperLink></p>
<table class="Form">
  <tr><td><asp:Label ID="Label2" runat="server" Text="From" /></td><td><telerik:RadDatePicker ID="CalendarFrom" runat="server" /></td>
      <td><asp:Label ID="Label3" runat="server" Text="To" /></td><td><telerik:RadDatePicker ID="CalendarTo" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label1" runat="server" Text="Entries" /></td><td colspan="3">
    <asp:CheckBoxList ID="chkListAction" runat="server" RepeatDirection="Horizontal">
      <asp:ListItem Value="ALL" Text="All" Selected="True" />
      <asp:ListItem Value="LOGIN" Text="Log in / log out" />
      <asp:ListItem Value="PROJECT" Text="Tenders" />
      <asp:ListItem Value="DOCUMENT" Text="Documents" />
      <asp:ListItem Value="PARAGRAPH" Text="Paragraphs" />
      <asp:ListItem Value="GENERAL" Text="General" />
    </asp:CheckBoxList></td></tr>
  <tr><td></td><td colspan="3"><asp:LinkButton ID="btnSearch" runat="server" CssClass="Button" OnClick="btnSearch_Click1" Text="Search" /></td></tr>
</table>
<asp:Panel ID="PanelShowLog" runat="server" Visible="false">
<telerik:RadGrid ID="RadGridUserLog" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnItemDataBound="RadGrid1_ItemDataBound"
    OnSortCommand="RadGrid1_SortCommand" OnPageIndexChanged="RadGridUserLog_PageIndexChanged" OnPageSizeChanged="RadGridUserLog_PageSizeChanged">
  <MasterTableView AutoGenerateColumns="false" AllowPaging="true" PageSize="50">
    <Columns>
      <telerik:GridBoundColumn DataField="LoginDate" UniqueName="LoginDate" SortExpression="LoginDate" HeaderText="Date" DataFormatString="{0:dd MMM yyyy HH:mm:ss}" />
      <telerik:GridBoundColumn DataField="FullName" UniqueName="FullName" SortExpression="FullName" HeaderText="User" />
      <telerik:GridBoundColumn DataField="LogTypeName" UniqueName="LogTypeName" SortExpression="LogTypeName" HeaderText="Entry" />
      <telerik:GridBoundColumn DataField="Description" UniqueName="Description" HeaderText="Description" />
      <telerik:GridBoundColumn DataField="ProjectName" UniqueName="ProjectName" HeaderText="Tender" />
      <telerik:GridBoundColumn DataField="HostNameIP" UniqueName="HostNameIP" HeaderText="Computer" />
    </Columns>
  </MasterTableView>
</telerik:RadGrid>
</asp:Panel>
<input type="hidden" id="UserID" runat="server" />
<input type="hidden" id="UnitID" runat="server" />
<input type="hidden" id="UserContextID" runat="server" />
<input type="hidden" id="SortField" runat="server" />
<input type="hidden" id="SortOrder" runat="server" />
