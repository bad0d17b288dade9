<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ManageCurrency" %>
<%-- Currencies: a row click posts CURRENCYGRID|row through ButtonAction; Delete() posts DELETE for the selected row (SelectedIndex). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function CurrencyAction(action, index) {
        if (index != null) document.getElementById('<%= SelectedIndex.ClientID %>').value = index;
        document.getElementById('<%= hdButtonAction.ClientID %>').value = action;
        document.getElementById('<%= ButtonAction.ClientID %>').click();
    }
    function RowClicked(sender, args) { var i = args.get_itemIndexHierarchical(); CurrencyAction('CURRENCYGRID|' + i, i); }
    function Delete() { if (confirm('<%= GetStringFromResource("ConfirmDelete") %>')) CurrencyAction('DELETE', null); }
</script>
</telerik:RadCodeBlock>
<telerik:RadNotification ID="ntfCurrency" runat="server" />
<p><asp:LinkButton ID="btnAddCurrency" runat="server" CssClass="Button" OnClick="btnAddCurrency_Click" meta:resourcekey="btnAddCurrencyResource1" Text="Add currency" /></p>
<telerik:RadGrid ID="gdCurrency" runat="server">
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowClick="RowClicked" /></ClientSettings>
    <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID" AutoGenerateColumns="false">
        <Columns>
            <telerik:GridBoundColumn DataField="Name" HeaderText="Currency" />
            <telerik:GridBoundColumn DataField="Symbol" HeaderText="Symbol" />
            <telerik:GridBoundColumn DataField="ExchangeRate" HeaderText="Exchange rate" />
            <telerik:GridCheckBoxColumn DataField="IsDefault" HeaderText="Default" />
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
<asp:Panel ID="PanelEdit1" runat="server" CssClass="Box">
    <h3><asp:Label ID="LabelThisCurrency" runat="server" /></h3>
    <table class="Form">
        <tr><td><asp:Label ID="LabelName" runat="server" AssociatedControlID="TxtBox_Editing" meta:resourcekey="LabelNameResource1" Text="Name" /></td>
            <td><asp:TextBox ID="TxtBox_Editing" runat="server" MaxLength="100" OnTextChanged="TxtBox_Editing_TextChanged" /></td></tr>
        <tr><td><asp:Label ID="LabelSymbol" runat="server" AssociatedControlID="txtSymbol" meta:resourcekey="LabelSymbolResource1" Text="Symbol" /></td>
            <td><asp:TextBox ID="txtSymbol" runat="server" MaxLength="10" /></td></tr>
        <tr><td></td><td><asp:CheckBox ID="chkDefault" runat="server" AutoPostBack="true" OnCheckedChanged="chkDefault_CheckedChanged" meta:resourcekey="chkDefaultResource1" Text="Default currency" /></td></tr>
        <tr><td><asp:Label ID="LabelXrate" runat="server" AssociatedControlID="txtXrate" meta:resourcekey="LabelXrateResource1" Text="Exchange rate" /></td>
            <td><asp:Label ID="LabelExchangeRate" runat="server" /> <asp:TextBox ID="txtXrate" runat="server" MaxLength="20" /></td></tr>
    </table>
    <asp:LinkButton ID="btnSaveChanges" runat="server" CssClass="Button" OnClick="btnSaveChanges_Click" meta:resourcekey="btnSaveChangesResource1" Text="Save changes" />
    <asp:LinkButton ID="btnDelete" runat="server" CssClass="Button" OnClick="btnDelete_Click" meta:resourcekey="btnDeleteResource1" Text="Delete" />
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
