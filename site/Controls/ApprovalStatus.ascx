<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ApprovalStatus" %>
<%-- Outstanding approvers (with a reminder mail link, column SendReminder) and completed approvals of one approval type. --%>
<telerik:RadGrid ID="RadGridOutstandingApprovals" runat="server" AutoGenerateColumns="false" OnItemCommand="RadGridOutstandingApprovals_ItemCommand" OnItemDataBound="RadGridOutstandingApprovals_ItemDataBound">
    <MasterTableView>
        <Columns>
            <telerik:GridBoundColumn DataField="UserName" HeaderText="Approvers" />
            <telerik:GridButtonColumn UniqueName="SendReminder" ButtonType="LinkButton" CommandName="SendReminder" Text="Send a reminder" />
            <telerik:GridBoundColumn DataField="Comments" HeaderText="Comments" />
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
<telerik:RadGrid ID="RadGridCompletedApprovals" runat="server" AutoGenerateColumns="false" OnNeedDataSource="RadGridCompletedApprovals_NeedDataSource">
    <MasterTableView>
        <Columns>
            <telerik:GridBoundColumn DataField="UserName" HeaderText="Approved by" />
            <telerik:GridBoundColumn DataField="ApprovalDate" HeaderText="On" DataFormatString="{0:dd MMM yyyy HH:mm}" />
            <telerik:GridBoundColumn DataField="Comments" HeaderText="Comments" />
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
<asp:Label ID="LabelApprovalStatus" runat="server" Text="No approvers are assigned." />
<input type="hidden" id="hdApprovalType" runat="server" value="0" />
