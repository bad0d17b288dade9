<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowProjectProgressStatus" MasterPageFile="~/App_Master/Admin.master" Title="Approval progress" %>
<%@ Register TagPrefix="uc" TagName="ApprovalStatus" Src="~/Controls/ApprovalStatus.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelApprovalSubmissionStatusHeading" runat="server" Text="Approval and submission status" /></h1>
<asp:Panel ID="PanelPublicationTAApproval" runat="server" CssClass="Box"><h3><asp:Label ID="LabelPublicationApprovalTA" runat="server" Text="Publication approval (project team)" /></h3><uc:ApprovalStatus ID="ApprovalStatusPublicationTA" runat="server" /></asp:Panel>
<asp:Panel ID="PanelPublicationPAApproval" runat="server" CssClass="Box"><h3><asp:Label ID="LabelPublicationApprovalPA" runat="server" Text="Publication approval (purchasing)" /></h3><uc:ApprovalStatus ID="ApprovalStatusPublicationPA" runat="server" /></asp:Panel>
<asp:Panel ID="PanelAFEApproval" runat="server" CssClass="Box"><h3><asp:Label ID="LabelAFEApproval" runat="server" Text="AFE approval" /></h3><uc:ApprovalStatus ID="ApprovalStatusAFEApproval" runat="server" /></asp:Panel>
<asp:Panel ID="PanelBidOpeningApproval" runat="server" CssClass="Box"><h3><asp:Label ID="LabelBidOpeningApproval" runat="server" Text="Bid opening approval" /></h3><uc:ApprovalStatus ID="ApprovalStatusBidOpeningApproval" runat="server" /></asp:Panel>
<asp:Panel ID="PanelAwardApproval" runat="server" CssClass="Box"><h3><asp:Label ID="LabelAwardApproval" runat="server" Text="Award approval" /></h3><uc:ApprovalStatus ID="ApprovalStatusAwardApproval" runat="server" /></asp:Panel>
<asp:Panel ID="PanelSupplementaryAFEApproval" runat="server" CssClass="Box"><h3><asp:Label ID="LabelSupplementaryAFE" runat="server" Text="Supplementary AFE approval" /></h3><uc:ApprovalStatus ID="ApprovalStatusSupplementaryAFE" runat="server" /></asp:Panel>
<asp:Panel ID="PanelVendorSubmissionStatus" runat="server" CssClass="Box">
    <h3><asp:Label ID="LabelSubmissionStatusHeading" runat="server" Text="Vendor submissions" /></h3>
    <telerik:RadGrid ID="RadGrid2" runat="server" AllowSorting="true" AutoGenerateColumns="false" OnSortCommand="RadGrid2_SortCommand">
        <MasterTableView>
            <Columns>
                <telerik:GridBoundColumn DataField="BusinessName" HeaderText="Vendor" SortExpression="BusinessName" />
                <telerik:GridBoundColumn DataField="SubmissionStatusString" HeaderText="Submission" SortExpression="SubmissionStatusString" />
                <telerik:GridBoundColumn DataField="SubmissionStatusDateSting" HeaderText="On" />
                <telerik:GridBoundColumn DataField="InvitationFromString" HeaderText="Invited from" />
                <telerik:GridBoundColumn DataField="InvitationToString" HeaderText="Invited to" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Panel>
<input type="hidden" id="Sort" runat="server" value="1" />
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["ProjectID"]) %>">Back to the tender</a></p>
</asp:Content>
