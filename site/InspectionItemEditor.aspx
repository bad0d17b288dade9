<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.InspectionItemEditor" meta:resourcekey="PageResource1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Inspection item</title></head>
<body>
<form id="form1" runat="server">
<telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    // a photo over the upload limit (SETTINGS MAXFILEUPLOADSIZE, MB) is refused before it is sent
    function CheckFileSize() {
        var inputs = document.getElementById('<%= RadUpload1.ClientID %>').getElementsByTagName('input');
        for (var i = 0; i < inputs.length; i++)
            if (inputs[i].files && inputs[i].files.length > 0 && inputs[i].files[0].size > <%= BeldeRen.Utils.Globals.MaxFileUploadSize %> * 1048576) {
                alert('<%= GetStringForFileSize %>');
                return false;
            }
        return true;
    }
</script>
</telerik:RadCodeBlock>
<asp:Panel ID="PanelCurrent" runat="server">
  <h2><asp:Label ID="LabelPunchlistHeading" runat="server" meta:resourcekey="LabelPunchlistHeadingResource1" Text="Inspection item" /> <asp:Label ID="LabelPunchListID" runat="server" /></h2>
  <table class="Form">
    <tr><td><asp:Label ID="LabelConfiguration" runat="server" AssociatedControlID="DropDownListEquipment" meta:resourcekey="LabelConfigurationResource1" Text="Equipment" /></td>
      <td><asp:DropDownList ID="DropDownListEquipment" runat="server" /></td></tr>
    <tr><td><asp:Label ID="LabelLocation" runat="server" AssociatedControlID="TextBoxLocation" meta:resourcekey="LabelLocationResource1" Text="Location" /></td>
      <td><asp:TextBox ID="TextBoxLocation" runat="server" MaxLength="1000" /></td></tr>
    <tr><td><asp:Label ID="LabelPunchListType" runat="server" AssociatedControlID="DropDownListPunchListType" meta:resourcekey="LabelPunchListTypeResource1" Text="Punch list" /></td>
      <td><asp:DropDownList ID="DropDownListPunchListType" runat="server" /></td></tr>
    <tr><td><asp:Label ID="LabelDescription" runat="server" AssociatedControlID="TextBoxDescription" meta:resourcekey="LabelDescriptionResource1" Text="Description" /></td>
      <td><asp:TextBox ID="TextBoxDescription" runat="server" TextMode="MultiLine" Rows="4" Columns="50" /></td></tr>
    <tr><td>Photo</td>
      <td><asp:HyperLink ID="HyperLink1" runat="server" Target="_blank" Visible="false" /><asp:Image ID="Image1" runat="server" AlternateText="Photo" /><br />
        <telerik:RadUpload ID="RadUpload1" runat="server" InitialFileInputsCount="1" MaxFileInputsCount="1" />
        <telerik:RadProgressArea ID="RadProgressArea1" runat="server" /><telerik:RadProgressManager ID="RadProgressManager1" runat="server" /></td></tr>
    <tr><td><asp:Label ID="LabelCorrectiveAction" runat="server" AssociatedControlID="TextBoxCorrectionResults" meta:resourcekey="LabelCorrectiveActionResource1" Text="Corrective action taken" /></td>
      <td><asp:TextBox ID="TextBoxCorrectionResults" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="CheckBoxCompleted" runat="server" meta:resourcekey="CheckBoxCompletedResource1" Text="Completed" /></td></tr>
  </table>
  <p><asp:LinkButton ID="LinkButtonSave" runat="server" CssClass="Button" OnClick="LinkButtonSave_Click" OnClientClick="return CheckFileSize();" meta:resourcekey="LinkButtonSaveResource1" Text="Save" />
    <asp:CheckBox ID="CheckBoxClose" runat="server" meta:resourcekey="CheckBoxCloseResource1" Text="Close on save" /></p>
</asp:Panel>
<p><asp:LinkButton ID="LinkButtonHistory" runat="server" OnClick="LinkButtonHistory_Click" meta:resourcekey="LinkButtonHistoryResource2" Text="Show history" /></p>
<asp:Panel ID="PanelHistory" runat="server">
  <h2><asp:Label ID="Label1" runat="server" meta:resourcekey="Label1Resource1" Text="History of item" /> <asp:Label ID="LabelPunchListID2" runat="server" /></h2>
  <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" OnPageIndexChanged="RadGrid1_PageIndexChanged" OnItemCommand="RadGrid1_ItemCommand" OnItemDataBound="RadGrid1_ItemDataBound">
    <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
    <MasterTableView DataKeyNames="ID" AutoGenerateColumns="false" EditMode="EditForms">
      <Columns>
        <telerik:GridBoundColumn DataField="UpdateTimeString" HeaderText="Changed" UniqueName="UpdateTimeString" ReadOnly="true" />
        <telerik:GridBoundColumn DataField="UpdateUser" HeaderText="By" UniqueName="UpdateUser" HtmlEncode="true" ReadOnly="true" />
        <telerik:GridBoundColumn DataField="Description" HeaderText="Description" UniqueName="Description" HtmlEncode="true" ReadOnly="true" />
        <telerik:GridBoundColumn DataField="Status" HeaderText="Status" UniqueName="Status" ReadOnly="true" />
        <telerik:GridButtonColumn CommandName="RollBack" Text="Roll back" UniqueName="RollBack" ConfirmText="Restore the item to this version?" />
      </Columns>
      <EditFormSettings EditFormType="Template"><FormTemplate>
        <table class="Form">
          <tr><td>Location</td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Location"))) %></td></tr>
          <tr><td>Punch list</td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Punchlist"))) %></td></tr>
          <tr><td>Description</td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Description"))) %></td></tr>
          <tr><td>Action taken</td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("ActionTaken"))) %></td></tr>
          <tr><td>Photo</td><td><asp:HyperLink ID="HyperLink1" runat="server" Target="_blank" Visible="false" /><asp:Image ID="Image1" runat="server" Visible="false" AlternateText="Photo" /></td></tr>
        </table>
      </FormTemplate></EditFormSettings>
    </MasterTableView>
  </telerik:RadGrid>
</asp:Panel>
<asp:HiddenField ID="hdItemID" runat="server" />
</form>
</body>
</html>
