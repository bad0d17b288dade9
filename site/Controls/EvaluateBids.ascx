<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.EvaluateBids" %>
<%-- Scores of the vendors' responses per document and heading (Table1); the score icon opens the response's score detail, the response icon (EvaluateBids.onHeadingItemClientClicking) the response to score it. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
var EvaluateBids = {
    onHeadingItemClientClicking: function (projectId, headingId, vendorId, what) {
        var q = '?ProjectID=' + projectId + '&HeadingID=' + headingId + '&SelectedVendorID=' + vendorId;
        var pages = { SUBMISSION: 'ShowNegotiation.aspx', DELIVERY: 'ShowDelivery.aspx', MESSENGER: 'ShowMessenger.aspx', PROPERTIES: 'ShowHeadingProperties.aspx', CONTENT: 'ShowContent.aspx' };
        if (pages[what]) window.open(pages[what] + q, what, 'width=900,height=700,resizable=yes,scrollbars=yes');
    }
};
function onHeadingScoreClientClicking(responseId) {
    window.open('ShowPageScoreItem.aspx?ResponseID=' + responseId, '_blank');
    return false;
}
</script>
</telerik:RadCodeBlock>
<asp:Label ID="Label1" runat="server" />
<asp:Table ID="Table1" runat="server" Width="100%" />
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="hdDocID" runat="server" />
<input type="hidden" id="hdHeadingID" runat="server" />
<input type="hidden" id="hdSelectedVendorID" runat="server" />
