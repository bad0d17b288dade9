<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.DeliveryTrackingHistory" %>
<%-- Earlier delivery tracking entries of a heading (RadGrid1; a row click shows that entry in PanelDetail). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"></telerik:RadCodeBlock>
<h3><asp:ImageButton ID="ImageButtonExpand" runat="server" OnClick="ImageButtonExpand_Click" />
<asp:LinkButton ID="LinkButtonShowHide" runat="server" Text="History" OnClick="LinkButtonShowHide_Click" /></h3>
<asp:Panel ID="PanelMain" runat="server">
<telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" OnItemCommand="RadGrid1_ItemCommand">
    <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
    <MasterTableView DataKeyNames="ID">
        <Columns>
            <telerik:GridBoundColumn DataField="UpdateTimeString" HeaderText="Updated" />
            <telerik:GridBoundColumn DataField="UpdatedUser" HeaderText="By" />
            <telerik:GridBoundColumn DataField="DelDateString" HeaderText="Delivered" />
            <telerik:GridBoundColumn DataField="ComDateString" HeaderText="Commissioned" />
            <telerik:GridBoundColumn DataField="CompletedDateString" HeaderText="Completed" />
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
<asp:Panel ID="PanelDetail" runat="server">
<table class="Form">
<tr id="Tr1" runat="server"><td id="Td1" runat="server"><asp:Label ID="Label2" runat="server" Text="Item" /></td><td id="Td2" runat="server"><asp:Label ID="Label3" runat="server" Text="Actual date" /></td></tr>
<tr id="panelPromDate" runat="server"><td id="Td3" runat="server"><asp:Label ID="lblDelDate" runat="server" /></td><td id="Td4" runat="server"><asp:Label ID="DelPromDate" runat="server" /></td></tr>
<tr id="panelReqComDate" runat="server"><td id="Td5" runat="server"><asp:Label ID="lblComDate" runat="server" /></td><td id="Td6" runat="server"><asp:Label ID="RecDate" runat="server" /></td></tr>
<tr id="PanelPenaltyDate" runat="server"><td id="Td7" runat="server"><asp:Label ID="Label1" runat="server" Text="Penalty from:" /></td><td id="Td8" runat="server"><asp:Label ID="PenaltyDate" runat="server" /></td></tr>
<tr id="PanelCompletedDate" runat="server"><td id="Td9" runat="server"><asp:Label ID="Label5" runat="server" Text="Completed on:" /></td><td id="Td10" runat="server"><asp:Label ID="CompleteDate" runat="server" /></td></tr>
<tr id="panelAccumulatedPenalty" runat="server"><td id="Td11" runat="server"><asp:Label ID="Label6" runat="server" Text="Accumulated penalty:" /></td><td id="Td12" runat="server"><asp:Label ID="lblAccummulatePenalty" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label4" runat="server" Text="Comments:" /></td><td><asp:TextBox ID="txtHeadingComments" runat="server" TextMode="MultiLine" ReadOnly="true" /></td></tr>
</table>
<asp:Label ID="LabelAttachmenHeading" runat="server" Text="Attachments" />
<asp:Repeater ID="rptAttachments" runat="server"><ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("Name")) %></div></ItemTemplate></asp:Repeater>
</asp:Panel>
</asp:Panel>
<input type="hidden" id="ProjectID" runat="server" />
<input type="hidden" id="hdHeadingID" runat="server" />
<input type="hidden" id="hdVendorID" runat="server" />
<input type="hidden" id="hdAttachment" runat="server" />
<input type="hidden" id="hdRemoveAttachmentList" runat="server" />
<input type="hidden" id="SelectedID" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
