<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowApproval" MasterPageFile="~/App_Master/Admin.master" Title="Approval" %>
<%@ Register TagPrefix="uc" TagName="DocumentGenerator" Src="~/Controls/DocumentGenerator.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function ApprovalActionClicking(id, e) { if ((e.keyCode || e.which) == 13) { if (e.preventDefault) e.preventDefault(); return false; } return true; }
</script>
</telerik:RadCodeBlock>
<h1><asp:Label ID="LabelApprovalHeading" runat="server" /></h1>
<asp:Panel ID="PanelNoSelection" runat="server"><asp:Label ID="Label8" runat="server" Text="Select an approval." /></asp:Panel>
<asp:Panel ID="PanelShowSelection" runat="server">
    <h3><asp:Label ID="Label9" runat="server" Text="Approvers" /></h3>
    <%-- Columns by index: 0 approver, 1 publication, 2 AFE, 3 bid opening, 4 award, 5 bypass (shown by approval type). --%>
    <asp:DataGrid ID="dgApprovers" runat="server" AutoGenerateColumns="false" CssClass="Grid" OnItemDataBound="dgApprovers_ItemDataBound" OnSelectedIndexChanged="dgApprovers_SelectedIndexChanged">
        <Columns>
            <asp:BoundColumn DataField="fullName" HeaderText="Approver" />
            <asp:BoundColumn DataField="ApprovePublicationString" HeaderText="Approved" />
            <asp:BoundColumn DataField="ApproveFinanceString" HeaderText="Approved" />
            <asp:BoundColumn DataField="ApproveOpeningString" HeaderText="Approved" />
            <asp:BoundColumn DataField="ApproveAwardString" HeaderText="Approved" />
            <asp:BoundColumn DataField="ByPassing" HeaderText="Bypass" />
            <asp:BoundColumn DataField="Comments" HeaderText="Comments" />
        </Columns>
    </asp:DataGrid>
</asp:Panel>
<table class="Form">
<tr id="RowViewTenderDocuments" runat="server"><td>
    <asp:Panel ID="PanelDisplay4" runat="server">
        <uc:DocumentGenerator ID="DocumentGenerator1" runat="server" />
        <asp:CheckBox ID="ckConfirm" runat="server" AutoPostBack="true" OnCheckedChanged="ckConfirm_CheckedChanged" Text="I have read the tender documents" />
    </asp:Panel></td></tr>
</table>
<asp:Panel ID="PanelApprove" runat="server">
    <h3><asp:Label ID="Label3" runat="server" Text="Your decision" /></h3>
    <table class="Form">
    <tr id="RowBidOpeningPolicy" runat="server"><td><asp:Label ID="LabelBidOpeningPolicyHeading" runat="server" Text="Bid opening policy" /></td><td><asp:Label ID="LabelBidOpeningPolicy" runat="server" /></td></tr>
    <tr><td><asp:Label ID="Label4" runat="server" AssociatedControlID="txtBPassword" Text="Your password" /></td><td><asp:TextBox ID="txtBPassword" runat="server" TextMode="Password" /></td></tr>
    <tr><td><asp:Label ID="Label5" runat="server" AssociatedControlID="txtComment" Text="Comment" /></td><td><asp:TextBox ID="txtComment" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
    </table>
    <asp:LinkButton ID="btnApprove" runat="server" CssClass="Button" OnClick="btnApprove_Click" CausesValidation="false" Text="Approve" />
    <asp:LinkButton ID="btnReject" runat="server" CssClass="Button" OnClick="btnReject_Click" CausesValidation="false" Text="Reject" />
    <asp:LinkButton ID="BYPASS" runat="server" CssClass="Button" OnClick="BYPASS_Click" OnPreRender="BYPASS_PreRender" CausesValidation="false" Text="Bypass" />
    <asp:Label ID="LabelBypass" runat="server" />
</asp:Panel>
</asp:Content>
