<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.Messenger" %>
<%-- Compose correspondence: the form lives in a frame (Controls/Messengerframe.aspx, set by Initialize); once it has posted,
     the frame calls Messenger.OnMessagePosted() here, which raises CorrespondenceSent on the server. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
var Messenger = {
    FileUploaded: function (name) { },
    OnMessagePosted: function () {
        document.getElementById('<%= hdButtonAction.ClientID %>').value = 'MESSAGEPOSTED|0';
        __doPostBack('<%= ButtonAction.UniqueID %>', '');
    }
};
</script>
</telerik:RadCodeBlock>
<asp:Panel ID="Panel1" runat="server">
<iframe id="UploadFrame" runat="server" frameborder="0" style="width:100%;height:520px"></iframe>
</asp:Panel>
<input type="hidden" id="SavePath" runat="server" />
<input type="hidden" id="hdWorkingMode" runat="server" />
<input type="hidden" id="hdModuleType" runat="server" />
<input type="hidden" id="hdHeadingID" runat="server" />
<input type="hidden" id="hdInspectionID" runat="server" />
<input type="hidden" id="hdUnitID" runat="server" />
<input type="hidden" id="hdSelectedVendorID" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" style="display:none" OnClick="ButtonAction_Click" />
