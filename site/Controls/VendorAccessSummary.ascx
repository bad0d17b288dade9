<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.VendorAccessSummary" %>
<%-- The vendors of a tender and their access; the code shows columns 3-7 by tender phase (indexes in this order). --%>
<h3><asp:Label ID="LabelVendorAccess" runat="server" Text="Vendor access" /></h3>
<telerik:RadGrid ID="dgTendersVendor" runat="server" AutoGenerateColumns="false" OnItemDataBound="dgTendersVendor_ItemDataBound">
    <MasterTableView>
        <Columns>
            <telerik:GridBoundColumn DataField="BusinessName" HeaderText="Vendor" />
            <telerik:GridBoundColumn DataField="BusinessAccessStartDateString" HeaderText="Access from" />
            <telerik:GridBoundColumn DataField="BusinessAccessEndDateString" HeaderText="Access to" />
            <telerik:GridBoundColumn DataField="InvitationFromString" HeaderText="Invited from" />
            <telerik:GridBoundColumn DataField="InvitationToString" HeaderText="Invited to" />
            <telerik:GridBoundColumn DataField="SubmissionStatusString" HeaderText="Submission" />
            <telerik:GridBoundColumn DataField="MailSentDateString" HeaderText="Result mailed" />
            <telerik:GridBoundColumn DataField="SentDetail" HeaderText="Mail detail" />
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
<input type="hidden" id="hdProjectID" runat="server" value="0" />
