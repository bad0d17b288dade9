<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.DeliverablesReport" %>
<%-- Documents of a tender (RadGrid1); a row click sends "GRIDROWSELECTED|documentId" to RadAjaxPanel1 and the delivery
     details of that document are shown in Table1. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><script type="text/javascript">
    function DeliverablesReportRowClick(sender, args) {
        var id = args.getDataKeyValue('ID');
        document.getElementById('<%= Selected_ID.ClientID %>').value = id;
        $find('<%= RadAjaxPanel1.ClientID %>').ajaxRequest('GRIDROWSELECTED|' + id);
    }
    var DeliverablesReport = {
        onHeadingItemClientClicking: function (projectId, headingId, vendorId, what) {
            var q = '?ProjectID=' + projectId + '&HeadingID=' + headingId + '&SelectedVendorID=' + vendorId;
            var pages = { SUBMISSION: 'ShowNegotiation.aspx', DELIVERY: 'ShowDelivery.aspx', MESSENGER: 'ShowMessenger.aspx', PROPERTIES: 'ShowHeadingProperties.aspx', CONTENT: 'ShowContent.aspx' };
            if (pages[what]) window.open(pages[what] + q, what, 'width=900,height=700,resizable=yes,scrollbars=yes');
        }
    };
</script></telerik:RadCodeBlock>
<telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server" LoadingPanelID="RadAjaxLoadingPanel1" OnAjaxRequest="RadAjaxPanel1_AjaxRequest">
<asp:Panel ID="PanelMain" runat="server">
<asp:Panel ID="PanelProjectDocuments" runat="server">
<h3><asp:Label ID="Label1" runat="server" Text="Documents" /></h3>
<telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false">
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowClick="DeliverablesReportRowClick" /></ClientSettings>
    <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID">
        <Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Document" /></Columns>
    </MasterTableView>
</telerik:RadGrid>
<asp:Table ID="tbProjectTotal" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelDetail" runat="server">
<asp:CheckBox ID="ckOnlySHortlist" runat="server" AutoPostBack="true" Text="Shortlisted vendors only" OnCheckedChanged="ckOnlySHortlist_CheckedChanged" />
<h3><asp:Label ID="LabelDocumentName" runat="server" /></h3>
<asp:Label ID="Label2" runat="server" />
<asp:Table ID="Table1" runat="server" />
</asp:Panel>
</asp:Panel>
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="Selected_ID" runat="server" value="0" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
</telerik:RadAjaxPanel>
