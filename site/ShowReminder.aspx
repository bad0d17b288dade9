<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowReminder" MasterPageFile="~/App_Master/Admin.master" Title="Reminders" %>
<%@ Register TagPrefix="uc" TagName="ShowRemindersItem" Src="~/Controls/ShowReminders.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
function ReminderUIOpen(reminderId) {
    var url = 'ReminderUI.aspx?ModuleType=PAGE&ObjectType=Project&ObjectID=' + document.getElementById('<%= hdProjectID.ClientID %>').value
        + '&UserContextID=' + document.getElementById('<%= hdUserContextID.ClientID %>').value + '&reminderID=' + reminderId;
    radopen(url, 'ReminderWindow');
    return false;
}
function ReminderWindowClosed() { document.getElementById('<%= hdButtonAction.ClientID %>').value = 'REMINDERLISTREFRESH'; __doPostBack('<%= ButtonAction.UniqueID %>', ''); }
</script>
</telerik:RadCodeBlock>
<telerik:RadWindowManager ID="RadWindowManager1" runat="server">
    <Windows><telerik:RadWindow ID="ReminderWindow" runat="server" Width="800" Height="650" OnClientClose="ReminderWindowClosed" /></Windows>
</telerik:RadWindowManager>
<h1><asp:Label ID="LabelRemindersHeading" runat="server" Text="Reminders" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<asp:Panel ID="Panel1" runat="server">
<uc:ShowRemindersItem ID="ShowRemindersItem1" runat="server" />
</asp:Panel>
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="hdUserContextID" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" style="display:none" OnClick="ButtonAction_Click" />
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["projectid"]) %>">Back to the tender</a></p>
</asp:Content>
