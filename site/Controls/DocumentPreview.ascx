<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.DocumentPreview" %>
<%-- The whole document as it will be printed (GenerateDocument); responses can be accepted from it. --%>
<telerik:RadCodeBlock ID="RadCodeBlockPreview" runat="server"><script type="text/javascript">
    // the generated document's links (GenerateDocument, ClientID "DocumentPreview"): heading icons, a vendor's added response and compliance
    var DocumentPreview = {
        onHeadingItemClientClicking: function (projectId, headingId, vendorId, what) {
            var pages = { SUBMISSION: 'ShowNegotiation.aspx', DELIVERY: 'ShowDelivery.aspx', MESSENGER: 'ShowMessenger.aspx', PROPERTIES: 'ShowHeadingProperties.aspx', CONTENT: 'ShowContent.aspx' };
            if (pages[what]) window.open(pages[what] + '?ProjectID=' + projectId + '&HeadingID=' + headingId + '&SelectedVendorID=' + vendorId, what, 'width=900,height=700,resizable=yes,scrollbars=yes');
        },
        AddResponse: function (headingId) { $find('<%= RadAjaxPanel2.ClientID %>').ajaxRequest('ADDRESPONSE|' + document.getElementById('<%= hdDocumentID.ClientID %>').value + '|' + headingId); return false; },
        CompliantChecking: function (responseId, list) { return this.send('UPDATECOMPLIANT', responseId, 'COMPLIANCE', list.value, list.id); },
        // a compliance, price, units or days, a currency chosen, a response accepted: ButtonAction_Click reads ACTION|responseID|FIELD|value|the field's id
        send: function (action, responseId, field, value, elementId) {
            document.getElementById('<%= hdButtonAction.ClientID %>').value = action + '|' + responseId + '|' + field + '|' + value + '|' + elementId;
            __doPostBack('<%= ButtonAction.UniqueID %>', ''); return false;
        },
        ResponseItemEditing: function (responseId, field, input) { return this.send('SAVERESPONSE', responseId, field, input.value, input.id); },
        ResponseCurrencyUpdated: function (responseId, list) { return this.send('UPDATECURRENCY', responseId, 'CURRENCY', list.value, list.id); },
        AcceptResponse: function (responseId, how, box) { return this.send('ACCEPTRESPONSE', responseId, how, box.checked, box.id); }
    };
    function EditSubmission(responseId, headingId) { window.open('SubmissionEditor.aspx?SubmissionID=' + responseId, 'SUBMISSION', 'width=900,height=700,resizable=yes,scrollbars=yes'); }
</script></telerik:RadCodeBlock>
<telerik:RadAjaxPanel ID="RadAjaxPanel2" runat="server" OnAjaxRequest="RadAjaxPanel2_AjaxRequest">
<asp:Label ID="lblHeadingDetail" runat="server" />
</telerik:RadAjaxPanel>
<telerik:RadCalendar ID="RadCalendar1" runat="server" Visible="false" />
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="hdDocumentID" runat="server" />
<input type="hidden" id="hdShowSettings" runat="server" />
<input type="hidden" id="hdShowExclusion" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
