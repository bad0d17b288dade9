<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.DeliverablesList" %>
<%-- Deliverables of a tender: required, agreed and actual delivery and commissioning dates per heading, for the unit chosen
     in ddlUnitsList ("0" = internal view). The code hides columns 2, 4, 6, 8 and sets cells 3, 5, 7, 9, 11, 12, 13. --%>
<script type="text/javascript">
    function DeliverablesListSort(field) {
        var f = document.getElementById('<%= SortField.ClientID %>'), o = document.getElementById('<%= SortOrder.ClientID %>');
        o.value = (f.value == field && o.value == '1') ? '2' : '1';
        f.value = field;
    }
</script>
<asp:Panel ID="Panel1" runat="server">
<asp:DropDownList ID="ddlUnitsList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlUnitsList_SelectedIndexChanged" />
</asp:Panel>
<asp:Panel ID="PanelDeliveryListss" runat="server">
<telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSortCommand="Radgrid1_SortCommand" OnItemDataBound="Radgrid1_ItemDataBound" OnNeedDataSource="RadGrid1_NeedDataSource">
    <MasterTableView>
        <Columns>
            <telerik:GridBoundColumn DataField="Name" HeaderText="Item" SortExpression="Name" />
            <telerik:GridBoundColumn DataField="ReqDelDate" HeaderText="Required delivery" SortExpression="ReqDelDate" />
            <telerik:GridBoundColumn DataField="ReqDelDays" HeaderText="Required delivery (days)" />
            <telerik:GridBoundColumn DataField="ReqComDate" HeaderText="Required commissioning" SortExpression="ReqComDate" />
            <telerik:GridBoundColumn DataField="ReqComDays" HeaderText="Required commissioning (days)" />
            <telerik:GridBoundColumn DataField="AgrDelDate" HeaderText="Agreed delivery" SortExpression="AgrDelDate" />
            <telerik:GridBoundColumn DataField="AgrDelDays" HeaderText="Agreed delivery (days)" />
            <telerik:GridBoundColumn DataField="AgrComDate" HeaderText="Agreed commissioning" SortExpression="AgrComDate" />
            <telerik:GridBoundColumn DataField="AgrComDays" HeaderText="Agreed commissioning (days)" />
            <telerik:GridBoundColumn DataField="ActDelDate" HeaderText="Delivered" SortExpression="ActDelDate" />
            <telerik:GridBoundColumn DataField="ActComDate" HeaderText="Commissioned" SortExpression="ActComDate" />
            <telerik:GridBoundColumn DataField="CompletedDate" HeaderText="Completed" SortExpression="CompletedDate" />
            <telerik:GridBoundColumn DataField="Response" HeaderText="Response" />
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
</asp:Panel>
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="SortField" runat="server" />
<input type="hidden" id="SortOrder" runat="server" />
