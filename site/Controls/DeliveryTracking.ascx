<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.DeliveryTracking" %>
<%@ Register TagPrefix="ucc" TagName="HelpControl" Src="~/Controls/HelpControl.ascx" %>
<%@ Register TagPrefix="ucc" TagName="FileUploader" Src="~/Controls/FileUploader.ascx" %>
<%-- Delivery tracking of one heading: actual delivery, commissioning, penalty start and completion dates, comments and
     attachments. hlSubmit calls <ClientID>.SubmitAttachment(): a file chosen in the upload frame is stored first (the frame
     then calls FileUploaded), then btnPostSubmission saves. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><script type="text/javascript">
    var <%= ClientID %> = {
        Save: function () { __doPostBack('<%= btnPostSubmission.UniqueID %>', ''); },
        SubmitAttachment: function () {
            var self = this, frame = document.getElementById('<%= FileUploader1.ClientID %>_UploadFrame');
            var doc = frame ? (frame.contentDocument || frame.contentWindow.document) : null, chosen = false;
            if (doc) { var inputs = doc.getElementsByTagName('input'); for (var i = 0; i < inputs.length; i++) if (inputs[i].type == 'file' && inputs[i].value) chosen = true; }
            if (!chosen) { self.Save(); return false; }
            window.FileUploaded = function () { self.Save(); };
            var links = doc.getElementsByTagName('a');
            for (var j = 0; j < links.length; j++) if (links[j].id && links[j].id.indexOf('btnUploadFile') >= 0) { links[j].click(); break; }
            return false;
        }
    };
    function AddAttachmentToRemove(id, listId, divId, text) {
        var list = document.getElementById(listId);
        list.value = list.value ? list.value + ',' + id : id;
        var div = document.getElementById(divId);
        if (div) div.innerHTML = div.innerHTML + ' ' + text;
    }
</script></telerik:RadCodeBlock>
<input type="hidden" id="ProjectID" runat="server" />
<input type="hidden" id="hdHeadingID" runat="server" />
<input type="hidden" id="hdVendorID" runat="server" />
<input type="hidden" id="hdAttachment" runat="server" />
<input type="hidden" id="hdRemoveAttachmentList" runat="server" />
<h3>Delivery tracking <ucc:HelpControl ID="HelpControl1" runat="server" /></h3>
<asp:Label ID="lblLastUpdate" runat="server" />
<table class="Form">
<tr><td id="Td1" runat="server"><asp:Label ID="Label2" runat="server" Text="Item" /></td><td id="Td2" runat="server"><asp:Label ID="Label3" runat="server" Text="Actual date" /></td></tr>
<tr id="panelPromDate" runat="server"><td><asp:Label ID="lblDelDate" runat="server" Text="Delivered on:" /></td><td><telerik:RadDatePicker ID="CalPromDate" runat="server" /></td></tr>
<tr id="panelReqComDate" runat="server"><td><asp:Label ID="lblComDate" runat="server" Text="Commissioned on:" /></td><td><telerik:RadDatePicker ID="calReqComDate" runat="server" /></td></tr>
<tr id="PanelPenaltyDate" runat="server"><td><asp:Label ID="Label1" runat="server" Text="Penalty from:" /></td><td><telerik:RadDatePicker ID="CalPenaltyDate" runat="server" /></td></tr>
<tr id="PanelCompletedDate" runat="server"><td><asp:Label ID="Label5" runat="server" Text="Completed on:" /></td><td><telerik:RadDatePicker ID="CalCompletedDate" runat="server" /></td></tr>
<tr id="panelAccumulatedPenalty" runat="server"><td><asp:Label ID="Label6" runat="server" Text="Accumulated penalty:" /></td><td id="Td3" runat="server"><asp:Label ID="lblAccummulatePenalty" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label4" runat="server" Text="Comments:" /></td><td><asp:TextBox ID="txtHeadingComments" runat="server" TextMode="MultiLine" Columns="50" Rows="4" /></td></tr>
</table>
<asp:Label ID="LabelAttachmenHeading" runat="server" Text="Attachments" />
<asp:Repeater ID="rptAttachments" runat="server" OnItemDataBound="rptAttachments_ItemDataBound"><ItemTemplate>
  <div id="AttachmentDiv" runat="server"><%# HttpUtility.HtmlEncode(Eval("Name")) %> <asp:HyperLink ID="hlRemoveLink" runat="server" NavigateUrl="#" Text="Remove" /></div>
</ItemTemplate></asp:Repeater>
<asp:Label ID="lblAttachInfo" runat="server" Text="Files chosen here are stored when you save." />
<ucc:FileUploader ID="FileUploader1" runat="server" />
<p><asp:HyperLink ID="hlSubmit" runat="server" NavigateUrl="#" Text="Save" />
<asp:LinkButton ID="btnPostSubmission" runat="server" OnClick="btnPostSubmission_Click" />
<asp:CheckBox ID="ckSaveClose" runat="server" AutoPostBack="true" Text="Close after saving" OnCheckedChanged="ckSaveClose_CheckedChanged" /></p>
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
