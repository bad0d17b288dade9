<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.FileUploader" %>
<%-- The upload form in a frame (Controls/uploaderframe.aspx, set by Initialize). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"></telerik:RadCodeBlock>
<iframe id="UploadFrame" runat="server" frameborder="0" style="width:100%;height:90px"></iframe>
<input type="hidden" id="SavePath" runat="server" />
<input type="hidden" id="hdItemID" runat="server" />
<input type="hidden" id="hdContainerControlID" runat="server" />
<input type="hidden" id="Hidden1" runat="server" />
