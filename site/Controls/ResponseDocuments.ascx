<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ResponseDocuments" %>
<%-- Documents of a tender that ask for responses (RadGrid1); a row click posts ButtonAction with "GRIDROWSELECTED|documentId"
     and the vendors' responses of that document are shown in Table1. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><script type="text/javascript">
    function ResponseDocumentsRowClick(sender, args) {
        var id = args.getDataKeyValue('ID');
        document.getElementById('<%= Selected_ID.ClientID %>').value = id;
        document.getElementById('<%= hdButtonAction.ClientID %>').value = 'GRIDROWSELECTED|' + id;
        __doPostBack('<%= ButtonAction.UniqueID %>', '');
    }
    var ResponseDocuments = {
        onHeadingItemClientClicking: function (projectId, headingId, vendorId, what) {
            var q = '?ProjectID=' + projectId + '&HeadingID=' + headingId + '&SelectedVendorID=' + vendorId;
            var pages = { SUBMISSION: 'ShowNegotiation.aspx', DELIVERY: 'ShowDelivery.aspx', MESSENGER: 'ShowMessenger.aspx', PROPERTIES: 'ShowHeadingProperties.aspx', CONTENT: 'ShowContent.aspx' };
            if (pages[what]) window.open(pages[what] + q, what, 'width=900,height=700,resizable=yes,scrollbars=yes');
        }
    };
    function onHeadingScoreClientClicking(responseId) {
        window.open('ShowSubmissionEditor.aspx?ResponseID=' + responseId, 'SUBMISSION', 'width=900,height=700,resizable=yes,scrollbars=yes');
    }
</script></telerik:RadCodeBlock>
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server" OnAjaxRequest="RadAjaxPanel1_AjaxRequest">
<asp:Panel ID="PanelMain" runat="server">
<asp:Panel ID="PanelProjectDocuments" runat="server">
<h3><asp:Label ID="Label1" runat="server" Text="Documents with responses" /></h3>
<telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false">
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowClick="ResponseDocumentsRowClick" /></ClientSettings>
    <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID">
        <Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Document" /></Columns>
    </MasterTableView>
</telerik:RadGrid>
<asp:Table ID="tbProjectTotal" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelDetail" runat="server">
<h3><asp:Label ID="LabelDocumentName" runat="server" /></h3>
<asp:CheckBox ID="ckOnlySHortlist" runat="server" AutoPostBack="true" Text="Shortlisted vendors only" OnCheckedChanged="ckOnlySHortlist_CheckedChanged" />
<asp:Label ID="Label2" runat="server" />
<asp:Table ID="Table1" runat="server" />
</asp:Panel>
</asp:Panel>
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="Selected_ID" runat="server" value="0" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
</telerik:RadAjaxPanel>
