<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ResponseReport" %>
<%-- Vendors' responses per heading (Table1, built in code). The heading icons call ResponseReport.onHeadingItemClientClicking. --%>
<script type="text/javascript">
    var ResponseReport = {
        onHeadingItemClientClicking: function (projectId, headingId, vendorId, what) {
            var q = '?ProjectID=' + projectId + '&HeadingID=' + headingId + '&SelectedVendorID=' + vendorId;
            var pages = { SUBMISSION: 'ShowNegotiation.aspx', DELIVERY: 'ShowDelivery.aspx', MESSENGER: 'ShowMessenger.aspx', PROPERTIES: 'ShowHeadingProperties.aspx', CONTENT: 'ShowContent.aspx' };
            if (pages[what]) window.open(pages[what] + q, what, 'width=900,height=700,resizable=yes,scrollbars=yes');
        }
    };
    function onHeadingScoreClientClicking(responseId) {
        document.getElementById('<%= Selected_ID.ClientID %>').value = responseId;
        window.open('ShowSubmissionEditor.aspx?ResponseID=' + responseId, 'SUBMISSION', 'width=900,height=700,resizable=yes,scrollbars=yes');
    }
</script>
<asp:HiddenField ID="Selected_ID" runat="server" />
<asp:Table ID="Table1" runat="server" />
