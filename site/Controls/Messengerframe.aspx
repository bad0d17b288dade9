<%@ Page Language="C#" AutoEventWireup="true" Inherits="SharedControls.MessengerFrame" %>
<%@ Register TagPrefix="ucf" TagName="HelpControl" Src="~/Controls/HelpControl.ascx" %>
<%-- The compose form of the correspondence (recipients, CC/BCC, subject, files, editor), shown in Messenger's frame. --%>
<!DOCTYPE html>
<html>
<head runat="server"><title>Correspondence</title>
<script type="text/javascript" src="../Scripts/elreNo.js"></script>
</head>
<body>
<form id="Form1" runat="server" enctype="multipart/form-data">
<telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
function OnSubmitMessage() {
    var l = document.getElementById('<%= dlReceiveList.ClientID %>');
    if (l && l.value == '0') { alert('<%= GetStringFromResource("LabelAlertMSG.ValidReceiver") %>'); return false; }
    return true;
}
var userListField;
function ShowUserList(fieldId) { userListField = fieldId; radopen('UserSelectorPopup.aspx?ProjectID=' + document.getElementById('<%= hdProjectID.ClientID %>').value + '&Field=' + fieldId, 'UserListDialog'); return false; }
function UserListClosed(sender, args) { var a = args.get_argument(); if (a != null) document.getElementById(userListField).value = a; }
</script>
</telerik:RadCodeBlock>
<telerik:RadWindowManager ID="RadWindowManager1" runat="server">
    <Windows><telerik:RadWindow ID="UserListDialog" runat="server" Width="500" Height="450" OnClientClose="UserListClosed" /></Windows>
</telerik:RadWindowManager>
<asp:Panel ID="PanelMain" runat="server">
<asp:Label ID="Label1" runat="server" Text="To" /> <ucf:HelpControl ID="HelpControl1" runat="server" />
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server">
<asp:Panel ID="PanelSelectors" runat="server">
    <asp:DropDownList ID="dlReceiveList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dlReceiveList_SelectedIndexChanged" />
    <asp:Panel ID="PanelShowVendorSelector" runat="server"><asp:DropDownList ID="dlVendorSelector" runat="server" /></asp:Panel>
</asp:Panel>
<table>
<tr id="RowSelectedUsers" runat="server"><td><asp:Label ID="Label2" runat="server" Text="Recipients" /></td><td><asp:Label ID="LabelSelectedUsers" runat="server" /></td></tr>
</table>
</telerik:RadAjaxPanel>
<asp:Panel ID="RowCC" runat="server">
    <asp:Button ID="ButtonShowUserCCPopup" runat="server" Text="CC" OnClientClick="return ShowUserList('txtCC');" /> <asp:TextBox ID="txtCC" runat="server" Width="400" /><br />
    <asp:Label ID="Label5" runat="server" Text="" /><asp:Button ID="ButtonShowUserBCCPopup" runat="server" Text="BCC" OnClientClick="return ShowUserList('txtBCC');" /> <asp:TextBox ID="txtBCC" runat="server" Width="400" />
</asp:Panel>
<asp:Label ID="Label3" runat="server" Text="Subject" /> <asp:TextBox ID="txtSubject" runat="server" Width="400" /><br />
<asp:Label ID="Label4" runat="server" Text="Attach files" /> <telerik:RadUpload ID="RadUpload1" runat="server" />
<input type="file" id="file1" runat="server" style="display:none" />
<telerik:RadProgressManager ID="RadProgressManager1" runat="server" /><telerik:RadProgressArea ID="RadProgressArea1" runat="server" />
<asp:Panel ID="Panel1" runat="server"><telerik:RadEditor ID="RadEditor1" runat="server" Height="220" Width="600" /></asp:Panel>
<asp:LinkButton ID="btnPostMessage" runat="server" Text="Send" OnClick="btnPostMessage_Click" />
<asp:CheckBox ID="ckSaveClose" runat="server" Text="Close after sending" AutoPostBack="true" OnCheckedChanged="ckSaveClose_CheckedChanged" />
</asp:Panel>
<input type="hidden" id="hdHeadingID" runat="server" />
<input type="hidden" id="hdInspectionID" runat="server" />
<input type="hidden" id="hdWorkingMode" runat="server" />
<input type="hidden" id="hdModuleType" runat="server" />
<input type="hidden" id="Uploaded" runat="server" />
<input type="hidden" id="SavePath" runat="server" />
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="hdUserID" runat="server" />
<input type="hidden" id="hdDocumentID" runat="server" />
<input type="hidden" id="hdSelectedVendorID" runat="server" />
<input type="hidden" id="hdUnitID" runat="server" />
</form>
</body>
</html>
