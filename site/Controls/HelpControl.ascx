<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.HelpControl" %>
<%-- Help icon: shown when the help page for this page exists under SETTINGS HELP_URL; its tooltip loads that page. --%>
<asp:Image ID="imgHelp" runat="server" CssClass="elreNo_HelpGif" AlternateText="?" />
<telerik:RadToolTipManager ID="RadToolTipManager1" runat="server" OnAjaxUpdate="OnAjaxUpdate" Position="BottomRight" RelativeTo="Element" ManualClose="true" />
