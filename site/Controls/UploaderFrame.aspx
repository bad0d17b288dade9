<%@ Page Language="C#" AutoEventWireup="true" Inherits="SharedControls.UploaderFrame" Theme="elreNo" %>
<%@ Register TagPrefix="ucf" TagName="EventManager" Src="~/Controls/EventManager.ascx" %>
<%-- The upload form shown in a frame by FileUploader: the chosen files are stored on the item named in the query (ItemID, AttachmentType);
     then the frame calls parent.FileUploaded('name|file|id;...') of the page around it. --%>
<!DOCTYPE html>
<html>
<head runat="server"><title>Upload</title></head>
<body>
<form id="Form1" runat="server" enctype="multipart/form-data">
<telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript" src="<%= ResolveUrl("~/Scripts/elreNo.js") %>"></script>
<script type="text/javascript">
function CheckUpload() { return true; }
</script>
</telerik:RadCodeBlock>
<ucf:EventManager ID="EventManager1" runat="server" />
<telerik:RadProgressManager ID="RadProgressManager1" runat="server" />
<telerik:RadUpload ID="RadUpload1" runat="server" InitialFileInputsCount="1" MaxFileInputsCount="5" />
<telerik:RadProgressArea ID="RadProgressArea1" runat="server" />
<asp:LinkButton ID="btnUploadFile" runat="server" OnClick="btnUploadFile_Click" Text="Upload" />
<asp:Label ID="Label1" runat="server" />
<input type="hidden" id="hdItemID" runat="server" />
<input type="hidden" id="Uploaded" runat="server" />
<input type="hidden" id="hdControlID" runat="server" />
<input type="hidden" id="isReminder" runat="server" />
<input type="hidden" id="hdAttachmentType" runat="server" />
<input type="hidden" id="Hidden1" runat="server" />
</form>
</body>
</html>
