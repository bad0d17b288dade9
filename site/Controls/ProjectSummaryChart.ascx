<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ProjectSummaryChart" %>
<%@ Register TagPrefix="uc" TagName="ProjectOverviewSummary" Src="~/Controls/ProjectOverviewSummary.ascx" %>
<%-- Tenders of one phase (hdPStatus): filter by dates, the list (columns hidden by unique name per phase), costs by item type. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function printreport(caption) { window.print(); return false; }
</script>
</telerik:RadCodeBlock>
<table id="TableFilter" runat="server" class="Form">
<tr><td><asp:Label ID="LabelFilter" runat="server" Text="Publication date" /></td>
    <td><asp:DropDownList ID="DropDownListStartComparitor" runat="server"><asp:ListItem Value="&gt;=" Text="on or after" /><asp:ListItem Value="&lt;=" Text="on or before" /></asp:DropDownList>
        <telerik:RadDatePicker ID="RadDatePickerStartDate" runat="server" /></td></tr>
<tr><td><asp:Label ID="LabelFilterCloseDate" runat="server" Text="Closing date" /></td>
    <td><asp:DropDownList ID="DropDownListEndDateComparitor" runat="server"><asp:ListItem Value="&lt;=" Text="on or before" /><asp:ListItem Value="&gt;=" Text="on or after" /></asp:DropDownList>
        <telerik:RadDatePicker ID="RadDatePickerEndDate" runat="server" />
        <asp:LinkButton ID="LinkButtonUpdate" runat="server" OnClick="LinkButtonUpdate_Click" CausesValidation="false" Text="Update" /></td></tr>
</table>
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server">
<telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="20" AllowSorting="true" AutoGenerateColumns="false"
    OnItemDataBound="RadGrid1_ItemDataBound" OnSortCommand="RadGrid1_SortCommand" OnNeedDataSource="RadGrid1_NeedDataSource" OnPageIndexChanged="RadGrid1_PageIndexChanged">
    <MasterTableView DataKeyNames="ID">
        <Columns>
            <telerik:GridTemplateColumn UniqueName="Name" HeaderText="Tender" SortExpression="Name"><ItemTemplate><asp:HyperLink ID="HyperLinkProjectHeading" runat="server" /> <asp:Image ID="ImageEmail" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
                <telerik:GridBoundColumn UniqueName="CreatedDateString" DataField="CreatedDateString" HeaderText="Created" />
                <telerik:GridBoundColumn UniqueName="Publication_FromString" DataField="Publication_FromString" HeaderText="Published" />
                <telerik:GridBoundColumn UniqueName="Publication_ToString" DataField="Publication_ToString" HeaderText="Closes" />
                <telerik:GridBoundColumn UniqueName="DaysClosing" DataField="DaysClosing" HeaderText="Days to closing" />
                <telerik:GridBoundColumn UniqueName="TA_Status_String" DataField="TA_Status_String" HeaderText="Publication approval" />
                <telerik:GridBoundColumn UniqueName="AFE_Status_String" DataField="AFE_Status_String" HeaderText="AFE approval" />
                <telerik:GridBoundColumn UniqueName="DateToCompleteTA" DataField="DateToCompleteTA" HeaderText="Approval due" />
                <telerik:GridBoundColumn UniqueName="DateToCompleteAFE" DataField="DateToCompleteAFE" HeaderText="AFE due" />
                <telerik:GridBoundColumn UniqueName="AwardedCost" DataField="AwardedCost" HeaderText="Awarded cost" />
                <telerik:GridBoundColumn UniqueName="Unedititems" DataField="Unedititems" HeaderText="Unedited" />
                <telerik:GridBoundColumn UniqueName="UnselectedOptions" DataField="UnselectedOptions" HeaderText="Unselected options" />
                <telerik:GridBoundColumn UniqueName="UnapprovedItems" DataField="UnapprovedItems" HeaderText="Unapproved" />
                <telerik:GridBoundColumn UniqueName="UnopenedCorrespondenceCount" DataField="UnopenedCorrespondenceCount" HeaderText="Unread mail" />
                <telerik:GridBoundColumn UniqueName="MissingDefaultDate" DataField="MissingDefaultDate" HeaderText="Missing dates" />
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
</telerik:RadAjaxPanel>
<asp:Panel ID="PanelShowProjectPhaseChart" runat="server"><uc:ProjectOverviewSummary ID="ProjectOverviewSummary1" runat="server" /></asp:Panel>
<asp:Panel ID="PanelCostSummary" runat="server">
    <h3><asp:Label ID="LabelEstimatedByItemTipeHeading" runat="server" Text="Costs by item type" /></h3>
    <telerik:RadChart ID="RadChart1" runat="server" OnItemDataBound="RadChart1_ItemDataBound" />
    <asp:Label ID="LabelEstimatedEachItemType" runat="server" />
    <asp:Repeater ID="Repeater1" runat="server" OnItemDataBound="Repeater1_ItemDataBound"><ItemTemplate><telerik:RadChart ID="RadChart2" runat="server" OnItemDataBound="RadChart2_ItemDataBound" /></ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" style="display:none" />
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="SortField" runat="server" />
<input type="hidden" id="SortOrder" runat="server" value="0" />
<input type="hidden" id="hdAsc" runat="server" />
<input type="hidden" id="hdSortField" runat="server" />
<input type="hidden" id="hdPStatus" runat="server" />
<telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
