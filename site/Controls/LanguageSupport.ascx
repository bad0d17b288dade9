<%@ Control Language="C#" AutoEventWireup="true" Inherits="NormeLin.Controls.LanguageSupport" %>
<%-- One additional language of a tender: its status and, where allowed, the link that makes it available. --%>
<asp:Label ID="LabelLanguageStatus" runat="server" />
<asp:LinkButton ID="LinkButtonMakeAvailable" runat="server" OnClick="LinkButtonMakeAvailable_Click" CausesValidation="false" Text="Make available" />
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="hdLanguageID" runat="server" />
