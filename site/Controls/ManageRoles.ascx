<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ManageRoles" %>
<%-- The rights of a role: per heading type and tender phase (edit a heading type's row for its grid), and the tender
     information, settings, management and general options. A check box posts through hdButton1 with hdAction
     ("ITEM|type|role|function|flag|checked" or "HEADER|role|heading type|type|checked"); Controls/Includes/ManageRoles.js. --%>
<asp:Panel ID="PanelMain" runat="server">
<h2><asp:Label ID="LabelEditRolesHeading" runat="server" /></h2>
<asp:Panel ID="PanelManageRoles" runat="server">
  <h3>Documents</h3>
  <telerik:RadGrid ID="RadGridDocumentPermission" runat="server" AutoGenerateColumns="false" OnItemDataBound="RadGridDocumentPermission_ItemDataBound"
      OnEditCommand="RadGridDocumentPermission_EditCommand" OnUpdateCommand="RadGridDocumentPermission_UpdateCommand" OnCancelCommand="RadGridDocumentPermission_CancelCommand">
    <MasterTableView DataKeyNames="HEADING_TYPE_ID" AutoGenerateColumns="false" EditMode="EditForms">
      <Columns>
        <telerik:GridBoundColumn DataField="HEADING_TYPE_ID" UniqueName="HEADING_TYPE_ID" Display="false" />
        <telerik:GridBoundColumn DataField="NAME" UniqueName="NAME" HeaderText="Heading type" />
        <telerik:GridEditCommandColumn UniqueName="EditCommandColumn" EditText="Rights by phase" />
      </Columns>
      <EditFormSettings EditFormType="Template">
        <FormTemplate>
          <telerik:RadGrid ID="RadGrid5" runat="server" AutoGenerateColumns="false" OnItemDataBound="RadGrid5_ItemDataBound">
            <MasterTableView AutoGenerateColumns="false">
              <Columns>
                <telerik:GridBoundColumn DataField="NAME" UniqueName="NAME" HeaderText="Phase" />
                <telerik:GridTemplateColumn UniqueName="SHOW"><HeaderTemplate><asp:CheckBox ID="chkHeadShow" runat="server" Text="Show" /></HeaderTemplate><ItemTemplate><%# Eval("SHOW") %></ItemTemplate></telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="EDITABLE"><ItemTemplate><%# Eval("EDITABLE") %></ItemTemplate></telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="ADD"><HeaderTemplate><asp:CheckBox ID="chkHeadAdd" runat="server" Text="Add" /></HeaderTemplate><ItemTemplate><%# Eval("ADD") %></ItemTemplate></telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="EDIT"><HeaderTemplate><asp:CheckBox ID="chkHeadEdit" runat="server" Text="Edit" /></HeaderTemplate><ItemTemplate><%# Eval("EDIT") %></ItemTemplate></telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="DELETE"><HeaderTemplate><asp:CheckBox ID="chkHeadDelete" runat="server" Text="Delete" /></HeaderTemplate><ItemTemplate><%# Eval("DELETE") %></ItemTemplate></telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="CCMAIL"><HeaderTemplate><asp:CheckBox ID="chkHeadCCMAIL" runat="server" Text="Copy by e-mail" /></HeaderTemplate><ItemTemplate><%# Eval("CCMAIL") %></ItemTemplate></telerik:GridTemplateColumn>
              </Columns>
            </MasterTableView>
          </telerik:RadGrid>
          <asp:LinkButton ID="btnClose" runat="server" CommandName="Cancel" CausesValidation="false" Text="Close" />
        </FormTemplate>
      </EditFormSettings>
    </MasterTableView>
  </telerik:RadGrid>
  <h3><asp:Label ID="LabelProjectInformation" runat="server" Text="Tender information" /></h3>
  <telerik:RadGrid ID="RadgridProjectInformation" runat="server" AutoGenerateColumns="false" OnItemDataBound="PermissionGrids_ItemDataBound">
    <MasterTableView AutoGenerateColumns="false"><Columns>
      <telerik:GridBoundColumn DataField="ROLE_ID" UniqueName="ROLE_ID" Display="false" />
      <telerik:GridBoundColumn DataField="FUNCTION_ID" UniqueName="FUNCTION_ID" Display="false" />
      <telerik:GridBoundColumn DataField="FUNCTION_NAME" UniqueName="FUNCTION_NAME" HeaderText="Function" />
      <telerik:GridBoundColumn DataField="SHOW" UniqueName="SHOW" Display="false" />
      <telerik:GridTemplateColumn UniqueName="ShowTab" HeaderText="Allowed"><ItemTemplate><asp:CheckBox ID="chkShowTab" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
    </Columns></MasterTableView>
  </telerik:RadGrid>
  <h3><asp:Label ID="LabelProjectSettings" runat="server" Text="Tender settings" /></h3>
  <telerik:RadGrid ID="RadGridProjectSettings" runat="server" AutoGenerateColumns="false" OnItemDataBound="PermissionGrids_ItemDataBound">
    <MasterTableView AutoGenerateColumns="false"><Columns>
      <telerik:GridBoundColumn DataField="ROLE_ID" UniqueName="ROLE_ID" Display="false" />
      <telerik:GridBoundColumn DataField="FUNCTION_ID" UniqueName="FUNCTION_ID" Display="false" />
      <telerik:GridBoundColumn DataField="FUNCTION_NAME" UniqueName="FUNCTION_NAME" HeaderText="Function" />
      <telerik:GridBoundColumn DataField="SHOW" UniqueName="SHOW" Display="false" />
      <telerik:GridTemplateColumn UniqueName="ShowTab" HeaderText="Allowed"><ItemTemplate><asp:CheckBox ID="chkShowTab" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
    </Columns></MasterTableView>
  </telerik:RadGrid>
  <h3><asp:Label ID="lblProjectStatus" runat="server" Text="Tender management" /></h3>
  <telerik:RadGrid ID="RadGridProjectManagement" runat="server" AutoGenerateColumns="false" OnItemDataBound="PermissionGrids_ItemDataBound">
    <MasterTableView AutoGenerateColumns="false"><Columns>
      <telerik:GridBoundColumn DataField="ROLE_ID" UniqueName="ROLE_ID" Display="false" />
      <telerik:GridBoundColumn DataField="FUNCTION_ID" UniqueName="FUNCTION_ID" Display="false" />
      <telerik:GridBoundColumn DataField="FUNCTION_NAME" UniqueName="FUNCTION_NAME" HeaderText="Function" />
      <telerik:GridBoundColumn DataField="SHOW" UniqueName="SHOW" Display="false" />
      <telerik:GridTemplateColumn UniqueName="ShowTab" HeaderText="Allowed"><ItemTemplate><asp:CheckBox ID="chkShowTab" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
    </Columns></MasterTableView>
  </telerik:RadGrid>
  <h3><asp:Label ID="LabelGeneralProjectOptions" runat="server" Text="General options" /></h3>
  <telerik:RadGrid ID="RadGridGeneralOptions" runat="server" AutoGenerateColumns="false" OnItemDataBound="PermissionGrids_ItemDataBound">
    <MasterTableView AutoGenerateColumns="false"><Columns>
      <telerik:GridBoundColumn DataField="ROLE_ID" UniqueName="ROLE_ID" Display="false" />
      <telerik:GridBoundColumn DataField="FUNCTION_ID" UniqueName="FUNCTION_ID" Display="false" />
      <telerik:GridBoundColumn DataField="FUNCTION_NAME" UniqueName="FUNCTION_NAME" HeaderText="Function" />
      <telerik:GridBoundColumn DataField="SHOW" UniqueName="SHOW" Display="false" />
      <telerik:GridTemplateColumn UniqueName="ShowTab" HeaderText="Allowed"><ItemTemplate><asp:CheckBox ID="chkShowTab" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
    </Columns></MasterTableView>
  </telerik:RadGrid>
</asp:Panel>
</asp:Panel>
<asp:HiddenField ID="m_EditID" runat="server" />
<input type="hidden" id="CurAmtShow" runat="server" />
<input type="hidden" id="hdRoleID" runat="server" />
<input type="hidden" id="hdAction" runat="server" />
<div style="display:none"><asp:Button ID="hdButton1" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" /></div>
