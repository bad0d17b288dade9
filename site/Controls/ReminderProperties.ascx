<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ReminderProperties" %>
<%@ Register TagPrefix="uc" TagName="FileUploader" Src="~/Controls/FileUploader.ascx" %>
<%@ Register TagPrefix="ucf" TagName="EventManager" Src="~/Controls/EventManager.ascx" %>
<%-- The reminders of a heading, a tender or an inspection: list, edit form (dates, recipients, attachments) and history. --%>
<ucf:EventManager ID="EventManager1" runat="server" />
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
function ReminderAction(a) { document.getElementById('<%= hdButtonAction.ClientID %>').value = a; __doPostBack('<%= ButtonAction.UniqueID %>', ''); }
function RelativeDaysCHK_Click() { ReminderAction('SHOWRELATIVEDAYS'); }
function CalendarCHK_Click() { ReminderAction('SHOWCALENDAR'); }
function rbtContract_Click() { ReminderAction('SHOWCONTRACT'); }
function rbtDelivery_Click() { ReminderAction('SHOWDELIVERY'); }
function RadGrid1RowClick(sender, args) { ReminderAction('RADGRID1ROWSELECTED|' + args.getDataKeyValue('ID')); }
function RadGrid2RowClick(sender, args) { ReminderAction('RADGRID2ROWSELECTED|' + args.getDataKeyValue('ID')); }
function HistoryRowClick(sender, args) { document.getElementById('<%= SelectedHistID.ClientID %>').value = args.getDataKeyValue('ID'); ReminderAction('REMINDERHISTGRID'); }
function AddAttachmentToRemove(id, listId, divId, text) {
    var l = document.getElementById(listId); l.value = l.value == '' ? id : l.value + ',' + id;
    var d = document.getElementById(divId); if (d) d.style.textDecoration = 'line-through';
}
function AttachmentToRemove() { }
// the upload frame (FileUploader1) calls ReminderProperties.FileUploaded() for a file it stored on the reminder, then
// FileUploaded('name|file|id;...'): the reminder's attachment list is shown again with the file
var ReminderProperties = { FileUploaded: function () { ReminderAction('REFRESHATTACHMENT'); } };
function FileUploaded(files) { }
function Close() { var w = window.GetRadWindow ? GetRadWindow() : null; if (w) w.close(); else window.close(); }
</script>
</telerik:RadCodeBlock>
<asp:Panel ID="PanelMain" runat="server">
<table>
<tr id="RowReminderGrid" runat="server"><td>
    <h3><asp:Label ID="Label1" runat="server" Text="Reminders" /></h3>
    <asp:LinkButton ID="btnAddReminder" runat="server" Text="Add reminder" OnClick="btnAddReminder_Click" />
    <telerik:RadGrid ID="ReminderGrid" runat="server" AutoGenerateColumns="false" OnItemDataBound="ReminderGrid_ItemDataBound" OnItemCommand="ReminderGrid_ItemCommand">
        <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID">
            <Columns>
                <telerik:GridBoundColumn DataField="Name" HeaderText="Name" />
                <telerik:GridBoundColumn DataField="DueTimeString" HeaderText="Due" />
                <telerik:GridBoundColumn DataField="AlarmTimeString" HeaderText="Alarm" />
                <telerik:GridBoundColumn DataField="ReminderStatus" HeaderText="Status" />
                <telerik:GridTemplateColumn HeaderText="Completed"><ItemTemplate><asp:Image ID="imgCompleted" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</td></tr>
</table>
<asp:Panel ID="PanelEdit" runat="server">
<table id="TABLE1" runat="server">
<tr><td colspan="2"><asp:Label ID="Label2" runat="server" Text="Reminder" />
    <asp:ImageButton ID="btnSaveChange1" runat="server" AlternateText="Save" OnClick="btnSaveChange_Click" />
    <asp:ImageButton ID="btnClose1" runat="server" AlternateText="Close" OnClick="btnClose_Click" />
    <asp:ImageButton ID="btnDelete1" runat="server" AlternateText="Delete" OnClick="btnDelete_Click" /></td></tr>
<tr><td><asp:Label ID="Label3" runat="server" Text="Name" /></td><td><asp:TextBox ID="txtName" runat="server" Width="300" /></td></tr>
<tr><td><asp:Label ID="Label4" runat="server" Text="Description" /></td><td><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Width="300" /></td></tr>
<tr id="RowNote" runat="server"><td><asp:Label ID="Label25" runat="server" Text="Notes" /></td><td><asp:TextBox ID="txtNotes" runat="server" TextMode="MultiLine" Width="300" /></td></tr>
<tr id="RowPenalty" runat="server"><td><asp:Label ID="Label27" runat="server" Text="Penalty" /></td><td><asp:TextBox ID="txtPenalty" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label24" runat="server" Text="Completed (%)" /></td><td><asp:TextBox ID="txtPercentageCompleted" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label5" runat="server" Text="Repeat every (days)" /></td><td><asp:TextBox ID="txtRepeatInternalDays" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label46" runat="server" Text="Due by" /></td><td><asp:RadioButton ID="CalendarDate" runat="server" GroupName="DateKind" Text="Calendar date" /> <asp:RadioButton ID="RelativeDays" runat="server" GroupName="DateKind" Text="Relative days" /></td></tr>
<tr id="Row10" runat="server"><td id="Td1" runat="server" colspan="2"><asp:RadioButton ID="rbtContract" runat="server" GroupName="Relative" Text="From the contract" /> <asp:RadioButton ID="rbtDelivery" runat="server" GroupName="Relative" Text="From a delivery" /></td></tr>
<tr id="Row11" runat="server"><td id="Td2" runat="server"><asp:Label ID="Label33" runat="server" Text="Due after (days)" /></td><td><asp:TextBox ID="txtRelativeDays" runat="server" /> <asp:Label ID="Label48" runat="server" Text="days" /></td></tr>
<tr id="DateRow" runat="server"><td><asp:Label ID="Label6" runat="server" Text="Due date" /></td><td><telerik:RadDatePicker ID="RadDatePicker1" runat="server" /></td></tr>
<tr id="Row13" runat="server"><td><asp:Label ID="Label13" runat="server" Text="Alarm after (days)" /></td><td><asp:TextBox ID="txtExDays" runat="server" /> <asp:Label ID="Label47" runat="server" Text="days" /></td></tr>
<tr id="RowAlarmDate" runat="server"><td><asp:Label ID="Label35" runat="server" Text="Alarm date" /></td><td><telerik:RadDatePicker ID="RadDatePicker2" runat="server" /></td></tr>
<tr id="Row15" runat="server"><td><asp:Label ID="Label45" runat="server" Text="Due from item" /></td><td>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false"><ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowClick="RadGrid1RowClick" /></ClientSettings>
        <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID"><Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Item" /><telerik:GridBoundColumn DataField="ReqDelDate" HeaderText="Delivery" /><telerik:GridBoundColumn DataField="ReqComDate" HeaderText="Commissioning" /></Columns></MasterTableView></telerik:RadGrid>
    <asp:Panel ID="PanelDateGrid1" runat="server"><asp:RadioButton ID="rbtDueDel" runat="server" GroupName="DueFrom" Text="Delivery" Checked="true" /> <asp:RadioButton ID="rbtDueCom" runat="server" GroupName="DueFrom" Text="Commissioning" />
        <asp:TextBox ID="txtDueDel" runat="server" /> <asp:Label ID="Label50" runat="server" Text="days" /></asp:Panel></td></tr>
<tr id="Row16" runat="server"><td><asp:Label ID="Label10" runat="server" Text="Alarm from item" /></td><td>
    <telerik:RadGrid ID="RadGrid2" runat="server" AutoGenerateColumns="false"><ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowClick="RadGrid2RowClick" /></ClientSettings>
        <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID"><Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Item" /><telerik:GridBoundColumn DataField="ReqDelDate" HeaderText="Delivery" /><telerik:GridBoundColumn DataField="ReqComDate" HeaderText="Commissioning" /></Columns></MasterTableView></telerik:RadGrid>
    <asp:Panel ID="PanelDateGrid2" runat="server"><asp:RadioButton ID="rbtRemDel" runat="server" GroupName="RemFrom" Text="Delivery" Checked="true" /> <asp:RadioButton ID="rbtRemCom" runat="server" GroupName="RemFrom" Text="Commissioning" />
        <asp:TextBox ID="txtRemDel" runat="server" /> <asp:Label ID="Label49" runat="server" Text="days" /></asp:Panel></td></tr>
<tr><td><asp:Label ID="Label9" runat="server" Text="Completed" /></td><td><asp:CheckBox ID="ckCompleted" runat="server" /></td></tr>
<tr id="RowAcceptance" runat="server"><td><asp:Label ID="Label23" runat="server" Text="Acceptance" /></td><td><asp:RadioButton ID="Accepted" runat="server" GroupName="Acceptance" Text="Accepted" /> <asp:RadioButton ID="Rejected" runat="server" GroupName="Acceptance" Text="Rejected" /></td></tr>
<tr id="RowPublic" runat="server"><td><asp:Label ID="Label11" runat="server" Text="Public" /></td><td><asp:CheckBox ID="ckPublic" runat="server" /></td></tr>
<tr id="RowUserRole" runat="server"><td><asp:Label ID="Label7" runat="server" Text="Remind role" /></td><td><asp:DropDownList ID="ddlRoles" runat="server" /></td></tr>
<tr id="RowUser" runat="server"><td><asp:Label ID="Label8" runat="server" Text="Remind user" /></td><td><asp:DropDownList ID="ddlUsers" runat="server" /></td></tr>
<tr id="RowCustomerRole" runat="server"><td><asp:Label ID="Label12" runat="server" Text="Vendor role" /></td><td><asp:DropDownList ID="ddlVendorRoles" runat="server" /></td></tr>
<tr id="RowCustomer" runat="server"><td><asp:Label ID="Label37" runat="server" Text="Vendor" /></td><td><asp:DropDownList ID="ddlVendors" runat="server" /></td></tr>
<tr id="RowUserList" runat="server"><td><asp:Label ID="Label44" runat="server" Text="Also remind" /></td><td>
    <telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server">
    <table><tr><td><asp:Label ID="Label42" runat="server" Text="Users of the tender" /><br /><asp:ListBox ID="ListBoxUsers" runat="server" Rows="5" AutoPostBack="true" OnSelectedIndexChanged="ListBoxUsers_SelectedIndexChanged1" /></td>
    <td><asp:Panel ID="Panel2" runat="server"><asp:Button ID="btnAdd" runat="server" Text="&gt;&gt;" OnClick="btnAdd_Click" /><br /><asp:Button ID="btnRemove" runat="server" Text="&lt;&lt;" OnClick="btnRemove_Click" /></asp:Panel></td>
    <td><asp:Label ID="Label43" runat="server" Text="Reminded users" /><br /><asp:ListBox ID="ListBoxReminderUserLink" runat="server" Rows="5" AutoPostBack="true" OnSelectedIndexChanged="ListBoxReminderUserLink_SelectedIndexChanged1" /></td></tr></table>
    </telerik:RadAjaxPanel></td></tr>
<tr id="RowAttachment" runat="server"><td><asp:Label ID="Label26" runat="server" Text="Attachments" /></td><td>
    <asp:Repeater ID="rptAttachments" runat="server" OnItemDataBound="rptAttachments_ItemDataBound"><ItemTemplate><div id="AttachmentDiv" runat="server"><asp:HyperLink ID="Hyperlink1" runat="server" Target="_blank" /> <asp:HyperLink ID="hlRemoveLink" runat="server" NavigateUrl="#" Text="remove" /></div></ItemTemplate></asp:Repeater>
    <asp:Label ID="lblAttachInfo" runat="server" />
    <uc:FileUploader ID="FileUploader1" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Label ID="lblDetail1" runat="server" /> <asp:Label ID="lblDetail2" runat="server" /> <asp:Label ID="lblDetail5" runat="server" /> <asp:Label ID="lblDetail6" runat="server" /> <asp:Label ID="lblDetail3" runat="server" /> <asp:Label ID="lblDetail4" runat="server" /></td></tr>
<tr><td colspan="2"><asp:ImageButton ID="btnSaveChange" runat="server" AlternateText="Save" OnClick="btnSaveChange_Click" />
    <asp:ImageButton ID="btnClose" runat="server" AlternateText="Close" OnClick="btnClose_Click" />
    <asp:ImageButton ID="btnDelete" runat="server" AlternateText="Delete" OnClick="btnDelete_Click" />
    <asp:LinkButton ID="btnReminderHistory" runat="server" Text="History" OnClick="btnReminderHistory_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="PanelHistoryMain" runat="server">
    <asp:Label ID="Label22" runat="server" />
    <telerik:RadGrid ID="RadgridReminderHistory" runat="server" AutoGenerateColumns="false" OnItemDataBound="RadgridReminderHistory_ItemDataBound">
        <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowClick="HistoryRowClick" /></ClientSettings>
        <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID"><Columns>
            <telerik:GridBoundColumn DataField="Name" HeaderText="Name" />
            <telerik:GridBoundColumn DataField="CreateDate" HeaderText="Saved" />
            <telerik:GridTemplateColumn HeaderText="Completed"><ItemTemplate><asp:Image ID="imgCompletedHis" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
        </Columns></MasterTableView>
    </telerik:RadGrid>
    <asp:Panel ID="PanelHistory" runat="server">
    <table id="Table4" runat="server">
    <tr><td id="Td3" runat="server" colspan="2"><asp:Label ID="Label32" runat="server" Text="Earlier version" /></td></tr>
    <tr><td><asp:Label ID="Label31" runat="server" Text="Name" /></td><td><asp:TextBox ID="txtNameHist" runat="server" ReadOnly="true" /></td></tr>
    <tr><td><asp:Label ID="Label30" runat="server" Text="Description" /></td><td><asp:TextBox ID="txtDescriptionHist" runat="server" ReadOnly="true" TextMode="MultiLine" /></td></tr>
    <tr id="RowHisNote" runat="server"><td><asp:Label ID="Label29" runat="server" Text="Notes" /></td><td><asp:TextBox ID="txtNotesHist" runat="server" ReadOnly="true" TextMode="MultiLine" /></td></tr>
    <tr id="RowHisAttachment" runat="server"><td><asp:Label ID="Label28" runat="server" Text="Attachments" /></td><td><asp:Repeater ID="rptAttachmentHistory" runat="server"><ItemTemplate><%# Eval("Name") %><br /></ItemTemplate></asp:Repeater></td></tr>
    <tr id="RowHisPenalty" runat="server"><td><asp:Label ID="Label21" runat="server" Text="Penalty" /></td><td><asp:TextBox ID="txtPenaltyHist" runat="server" ReadOnly="true" /></td></tr>
    <tr><td><asp:Label ID="Label20" runat="server" Text="Completed (%)" /></td><td><asp:TextBox ID="txtPercentageCompletedHist" runat="server" ReadOnly="true" /></td></tr>
    <tr><td><asp:Label ID="Label19" runat="server" Text="Repeat every (days)" /></td><td><asp:TextBox ID="txtRepeatIntervalDaysHist" runat="server" ReadOnly="true" /></td></tr>
    <tr><td><asp:Label ID="Label34" runat="server" Text="Relative days" /></td><td><asp:TextBox ID="txtRelativeDaysHist" runat="server" ReadOnly="true" /></td></tr>
    <tr><td><asp:Label ID="Label18" runat="server" Text="Alarm date" /></td><td><asp:Label ID="txtAlarmDate" runat="server" /></td></tr>
    <tr><td><asp:Label ID="Label36" runat="server" Text="Alarm after (days)" /></td><td><asp:TextBox ID="txtExDaysHist" runat="server" ReadOnly="true" /></td></tr>
    <tr><td><asp:Label ID="Label38" runat="server" Text="Due date" /></td><td><asp:Label ID="txtDueDate" runat="server" /></td></tr>
    <tr><td><asp:Label ID="Label17" runat="server" Text="Completed" /></td><td><asp:CheckBox ID="ckCompletedHist" runat="server" Enabled="false" /></td></tr>
    <tr id="RowHisAcceptance" runat="server"><td><asp:Label ID="Label16" runat="server" Text="Acceptance" /></td><td id="Td4" runat="server"><asp:Label ID="lbl_AcceptanceHist" runat="server" /></td></tr>
    <tr id="RowHisPublic" runat="server"><td><asp:Label ID="Label41" runat="server" Text="Public" /></td><td><asp:CheckBox ID="ckPublicHist" runat="server" Enabled="false" /></td></tr>
    <tr id="RowHisUserRole" runat="server"><td><asp:Label ID="Label15" runat="server" Text="Remind role" /></td><td><asp:Label ID="lblRoleHist" runat="server" /></td></tr>
    <tr id="RowHisUser" runat="server"><td><asp:Label ID="Label14" runat="server" Text="Remind user" /></td><td id="Td5" runat="server"><asp:Label ID="lblUserHist" runat="server" /></td></tr>
    <tr id="RowHisCustomerRole" runat="server"><td><asp:Label ID="Label39" runat="server" Text="Vendor role" /></td><td><asp:Label ID="lblVendorRoleHist" runat="server" /></td></tr>
    <tr id="RowHisCustomer" runat="server"><td><asp:Label ID="Label40" runat="server" Text="Vendor" /></td><td><asp:Label ID="lblVendorHist" runat="server" /></td></tr>
    <tr id="Tr1" runat="server"><td><asp:Label ID="Label51" runat="server" Text="Reminded users" /></td><td><asp:Repeater ID="rptReminderUserLinkHist" runat="server"><ItemTemplate><%# Eval("fullNameWithCompany") %><br /></ItemTemplate></asp:Repeater></td></tr>
    <tr><td colspan="2"><asp:Label ID="lblDetail1Hist" runat="server" /> <asp:Label ID="lblDetail2Hist" runat="server" /> <asp:Label ID="lblDetail3Hist" runat="server" /> <asp:Label ID="lblDetail4Hist" runat="server" /></td></tr>
    <tr><td colspan="2"><asp:ImageButton ID="btnRollBack" runat="server" AlternateText="Roll back" OnClick="btnRollBack_Click" /> <asp:ImageButton ID="btnCloseHist" runat="server" AlternateText="Close" OnClick="btnCloseHist_Click" /></td></tr>
    </table>
    </asp:Panel>
</asp:Panel>
</asp:Panel>
<asp:Button ID="ButtonAction" runat="server" style="display:none" OnClick="ButtonAction_Click" />
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="hdShowGrid" runat="server" value="true" />
<input type="hidden" id="SelectedID" runat="server" value="0" />
<input type="hidden" id="UserContextID" runat="server" />
<input type="hidden" id="ObjectType" runat="server" />
<input type="hidden" id="ObjectID" runat="server" />
<input type="hidden" id="SortOrder" runat="server" />
<input type="hidden" id="SelectedHistID" runat="server" />
<input type="hidden" id="hdRemoveAttachmentList" runat="server" />
<input type="hidden" id="Project_ID" runat="server" />
<input type="hidden" id="HGrid1" runat="server" value="-1" />
<input type="hidden" id="HGrid2" runat="server" value="-1" />
<input type="hidden" id="hdSelectedIndex" runat="server" />
