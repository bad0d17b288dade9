<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ShowRemindersItem" %>
<%-- The reminders of a tender; a row click or "Add reminder" opens the reminder in ReminderUI (the page's ReminderUIOpen). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
function ReminderRowClick(sender, args) { document.getElementById('<%= hdButtonAction.ClientID %>').value = 'REMINDERROWSELECTED|' + args.getDataKeyValue('ID'); __doPostBack('<%= ButtonAction.UniqueID %>', ''); }
</script>
</telerik:RadCodeBlock>
<asp:Panel ID="PanelAddReminder" runat="server"><asp:LinkButton ID="btnAddReminder" runat="server" Text="Add reminder" OnClick="btnAddReminder_Click" /></asp:Panel>
<asp:Panel ID="Panel1" runat="server">
<telerik:RadGrid ID="RadGrid1" runat="server" AllowSorting="true" AutoGenerateColumns="false" OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnSortCommand="RadGrid1_SortCommand">
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowClick="ReminderRowClick" /></ClientSettings>
    <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID">
        <Columns>
            <telerik:GridBoundColumn DataField="Name" HeaderText="Reminder" SortExpression="Name" />
            <telerik:GridBoundColumn DataField="DocumentName" HeaderText="Document" SortExpression="DocumentName" />
            <telerik:GridBoundColumn DataField="DueTimeString" HeaderText="Due" SortExpression="DueDate" />
            <telerik:GridBoundColumn DataField="AlarmTimeString" HeaderText="Alarm" SortExpression="AlarmTime" />
            <telerik:GridBoundColumn DataField="ReminderStatus" HeaderText="Status" SortExpression="ReminderStatusID" />
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
</asp:Panel>
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="hdUserContextID" runat="server" />
<input type="hidden" id="SortField" runat="server" />
<input type="hidden" id="SortOrder" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" style="display:none" OnClick="ButtonAction_Click" />
