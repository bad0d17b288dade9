<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ManageFrequency" %>
<%-- Frequencies: a row click posts FREQUENCYGRID|id through ButtonAction; Delete() posts DELETE for the open one (Selected_ID). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function FrequencyAction(action) {
        document.getElementById('<%= hdButtonAction.ClientID %>').value = action;
        document.getElementById('<%= ButtonAction.ClientID %>').click();
    }
    function RowClicked(sender, args) { FrequencyAction('FREQUENCYGRID|' + args.getDataKeyValue('ID')); }
    function Delete() { if (confirm('<%= GetStringFromResource("ConfirmDelete") %>')) FrequencyAction('DELETE'); }
    // The period takes digits only.
    function numberCheck() { var e = window.event; if (e && (e.keyCode < 48 || e.keyCode > 57)) e.preventDefault(); }
</script>
</telerik:RadCodeBlock>
<telerik:RadNotification ID="ntfFrequency" runat="server" />
<p><asp:LinkButton ID="btnAddUpdateFrequency" runat="server" CssClass="Button" OnClick="btnAddUpdateFrequency_Click" meta:resourcekey="btnAddUpdateFrequencyResource1" Text="Add frequency" /></p>
<telerik:RadGrid ID="dgFrequency" runat="server" OnSelectedIndexChanged="dgFrequency_SelectedIndexChanged">
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowClick="RowClicked" /></ClientSettings>
    <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID" AutoGenerateColumns="false">
        <Columns>
            <telerik:GridBoundColumn DataField="Name" HeaderText="Frequency" />
            <telerik:GridBoundColumn DataField="Period" HeaderText="Period (days)" />
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
<asp:Panel ID="PanelEdit1" runat="server" CssClass="Box">
    <h3><asp:Label ID="Label2" runat="server" meta:resourcekey="Label2Resource1" Text="Edit frequency" /></h3>
    <table class="Form">
        <tr><td><asp:Label ID="Label3" runat="server" AssociatedControlID="txtBUName" meta:resourcekey="Label3Resource1" Text="Name" /></td>
            <td><asp:TextBox ID="txtBUName" runat="server" MaxLength="100" /></td></tr>
        <tr><td><asp:Label ID="Label4" runat="server" AssociatedControlID="txtBUPeriod" meta:resourcekey="Label4Resource1" Text="Period (days)" /></td>
            <td><asp:TextBox ID="txtBUPeriod" runat="server" MaxLength="5" /></td></tr>
    </table>
    <asp:LinkButton ID="btnSaveChanges" runat="server" CssClass="Button" OnClick="btnSaveChanges_Click" meta:resourcekey="btnSaveChangesResource1" Text="Save changes" />
    <asp:LinkButton ID="btnDeleteFrequency" runat="server" CssClass="Button" meta:resourcekey="btnDeleteFrequencyResource1" Text="Delete" />
    <asp:LinkButton ID="btnClose" runat="server" CssClass="Button" OnClick="btnClose_Click" meta:resourcekey="btnCloseResource1" Text="Close" />
</asp:Panel>
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" style="display:none" />
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="SelectedIndex" runat="server" value="-1" />
<input type="hidden" id="EditIndex" runat="server" value="-1" />
<input type="hidden" id="DeleteIndex" runat="server" value="-1" />
<input type="hidden" id="FromWhere" runat="server" value="-1" />
<input type="hidden" id="Selected_ID" runat="server" />
<input type="hidden" id="hdGridSelected" runat="server" value="-1" />
