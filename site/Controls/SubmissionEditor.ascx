<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.SubmissionEditor" %>
<%@ Register TagPrefix="uc" TagName="FileUploader" Src="~/Controls/FileUploader.ascx" %>
<%-- A vendor's response to a heading: delivery and commissioning, pricing, compliance, the response text and attachments.
     hlSubmit/hlSubmit2 call UploadFile(): a file chosen in the upload frame is stored first (the frame then calls
     FileUploaded), then btnPostSubmission posts the response. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><script type="text/javascript">
    function SubmissionEditorPost() { __doPostBack('<%= btnPostSubmission.UniqueID %>', ''); }
    function UploadFile() {
        var frame = document.getElementById('<%= FileUploader1.ClientID %>_UploadFrame');
        var doc = frame ? (frame.contentDocument || frame.contentWindow.document) : null;
        var chosen = false;
        if (doc) {
            var inputs = doc.getElementsByTagName('input');
            for (var i = 0; i < inputs.length; i++) if (inputs[i].type == 'file' && inputs[i].value) chosen = true;
        }
        if (!chosen) { SubmissionEditorPost(); return; }
        window.FileUploaded = function () { SubmissionEditorPost(); };
        var links = doc.getElementsByTagName('a');
        for (var j = 0; j < links.length; j++) if (links[j].id && links[j].id.indexOf('btnUploadFile') >= 0) { links[j].click(); return; }
    }
    function AddAttachmentToRemove(id, listId, divId, text) {
        var list = document.getElementById(listId);
        list.value = list.value ? list.value + ',' + id : id;
        var div = document.getElementById(divId);
        if (div) div.innerHTML = div.innerHTML + ' ' + text;
    }
</script></telerik:RadCodeBlock>
<input type="hidden" id="ProjectID" runat="server" />
<input type="hidden" id="hdHeadingID" runat="server" />
<input type="hidden" id="hdResponseID" runat="server" />
<input type="hidden" id="hdVendorID" runat="server" onserverchange="hdVendorID_ServerChange" />
<input type="hidden" id="hdAttachment" runat="server" />
<input type="hidden" id="hdWorkingMode" runat="server" />
<input type="hidden" id="hdRemoveAttachmentList" runat="server" />
<input type="hidden" id="hdShowPricing" runat="server" />
<input type="hidden" id="hdShowDelivery" runat="server" />
<input type="hidden" id="hdShowCompliance" runat="server" />
<h3><asp:Label ID="lblEditItemHeading" runat="server" Text="Your response" /></h3>
<p><asp:HyperLink ID="hlSubmit2" runat="server" NavigateUrl="#" Text="Submit" />
<asp:LinkButton ID="btnPostSubmission2" runat="server" OnClick="btnPostSubmission_Click" />
<asp:CheckBox ID="ckSaveClose" runat="server" AutoPostBack="true" Text="Close after saving" OnCheckedChanged="ckSaveClose_CheckedChanged" />
<asp:LinkButton ID="btnDeleteSubmission2" runat="server" Text="Delete this option" OnClick="btnDeleteSubmission_Click" /></p>
<table class="Form">
<tr id="RowPanelDelivery" runat="server"><td>
  <asp:Panel ID="PanelRelativeDays" runat="server"><asp:Label ID="Label10" runat="server" Text="Enter either a date or a number of days." /></asp:Panel>
  <asp:Panel ID="PanelDelivery" runat="server">
  <table id="TableDelivery" runat="server">
    <tr><td colspan="2"><asp:Label ID="Label6" runat="server" Text="Delivery" /></td></tr>
    <tr><td><asp:Label ID="lblPromDateLabel" runat="server" Text="Promised delivery date:" /></td><td><telerik:RadDatePicker ID="CalPromDate" runat="server" /></td></tr>
    <tr><td><asp:Label ID="Label9" runat="server" Text="or days after the award:" /></td><td><asp:TextBox ID="txtDelDays" runat="server" Columns="5" /> <asp:Label ID="Label7" runat="server" Text="days" /></td></tr>
    <tr><td colspan="2"><asp:Label ID="txtDelDays_Negotiate_Spec" runat="server" /></td></tr>
  </table>
  <asp:Label ID="LabelDeliveryPermission" runat="server" Text="You may not edit the delivery." />
  </asp:Panel>
  <asp:Panel ID="PanelCommission" runat="server">
  <table id="TableCommissioning" runat="server">
    <tr><td><asp:Label ID="lblReqComDate" runat="server" Text="Promised commissioning date:" /></td><td><telerik:RadDatePicker ID="calReqComDate" runat="server" /></td></tr>
    <tr><td><asp:Label ID="Label11" runat="server" Text="or days after the award:" /></td><td><asp:TextBox ID="txtComDays" runat="server" Columns="5" /> <asp:Label ID="Label8" runat="server" Text="days" /></td></tr>
    <tr><td colspan="2"><asp:Label ID="txtComDays_Negotiate_Spec" runat="server" /></td></tr>
  </table>
  <asp:Label ID="LabelCommissioningPermission" runat="server" Text="You may not edit the commissioning." />
  </asp:Panel>
</td></tr>
<tr id="RowPanelPriceHeading" runat="server"><td><asp:Label ID="Label3" runat="server" Text="Pricing" /></td></tr>
<tr id="RowPanelPrice" runat="server"><td>
  <table id="TablePricing" runat="server">
    <tr id="RowLocalComponent" runat="server"><td><asp:Label ID="LabelDefaultComponent" runat="server" /> <asp:Label ID="lblProjectCurrency" runat="server" /></td><td><asp:TextBox ID="txtLocalComponent" runat="server" /></td></tr>
    <tr id="RowForeignComponent" runat="server"><td><asp:Label ID="lblPriceLabel" runat="server" Text="Unit price:" /></td><td><asp:DropDownList ID="DropDownListCurrency" runat="server" /> <asp:TextBox ID="txtPrice" runat="server" /></td></tr>
    <tr><td colspan="2"><asp:Label ID="lblUnitInfoText" runat="server" /></td></tr>
    <tr><td><asp:Label ID="lblUnitsLabel" runat="server" Text="Units:" /> (<asp:Label ID="lblUOM" runat="server" />)</td><td><asp:TextBox ID="txtUnits" runat="server" /></td></tr>
    <tr><td><asp:Label ID="Label15" runat="server" Text="Pricing comment:" /></td><td><asp:TextBox ID="txtcomment" runat="server" TextMode="MultiLine" /> <asp:Label ID="LabelComments" runat="server" /></td></tr>
  </table>
  <asp:Label ID="LabelPricingPermission" runat="server" Text="You may not edit the pricing." />
</td></tr>
</table>
<asp:Panel ID="PanelShowCompliance" runat="server">
  <asp:Label ID="Label4" runat="server" Text="Compliance" /><br />
  <asp:Label ID="LabelSelectCompliance" runat="server" Text="Select your compliance:" />
  <asp:DropDownList ID="drpCompliance" runat="server" AutoPostBack="true" DataTextField="Name" DataValueField="ID" OnSelectedIndexChanged="drpCompliance_SelectedIndexChanged" />
  <asp:Label ID="LabelCompliancePermission" runat="server" Text="You may not edit the compliance." />
  <asp:Label ID="LabelCompliantNote" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelShowNonComplianceItems" runat="server">
  <asp:Label ID="Label1" runat="server" Text="Response" /><br />
  <asp:Label ID="LabelEnterDetailResponse" runat="server" Text="Enter your detailed response:" />
  <asp:Panel ID="PanelEditor" runat="server"><telerik:RadEditor ID="txtComments" runat="server" Height="250px" /></asp:Panel>
  <asp:Label ID="LabelSubmissionPermission" runat="server" Text="You may not edit the response." />
  <asp:Panel ID="PanelShowAttachments" runat="server">
    <asp:Label ID="Label5" runat="server" Text="Attachments" />
    <asp:Panel ID="PanelAttachmentList" runat="server">
      <asp:Repeater ID="rptAttachments" runat="server" OnItemDataBound="rptAttachments_ItemDataBound"><ItemTemplate>
        <div id="AttachmentDiv" runat="server"><%# HttpUtility.HtmlEncode(Eval("Name")) %> <asp:HyperLink ID="hlRemoveLink" runat="server" NavigateUrl="#" Text="Remove" /></div>
      </ItemTemplate></asp:Repeater>
    </asp:Panel>
    <asp:Label ID="LabelAttachmentPermission" runat="server" Text="You may not add attachments." />
    <asp:Label ID="lblAttachInfo" runat="server" Text="Files chosen here are stored when you submit." />
    <uc:FileUploader ID="FileUploader1" runat="server" />
  </asp:Panel>
</asp:Panel>
<p><asp:HyperLink ID="hlSubmit" runat="server" NavigateUrl="#" Text="Submit" />
<asp:LinkButton ID="btnPostSubmission" runat="server" OnClick="btnPostSubmission_Click" />
<asp:LinkButton ID="btnDeleteSubmission" runat="server" Text="Delete this option" OnClick="btnDeleteSubmission_Click" /></p>
<asp:Button ID="ButtonAction" runat="server" style="display:none" />
