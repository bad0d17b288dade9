<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.DocumentPreview" %>
<%-- The whole document as it will be printed (GenerateDocument); responses can be accepted from it. --%>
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
