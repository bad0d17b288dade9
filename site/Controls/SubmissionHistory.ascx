<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.SubmissionHistory" %>
<%-- The revisions of a vendor's responses to a heading, as text built by the library (lblNegHistory), shown or hidden. --%>
<h4><asp:ImageButton ID="ImageButtonExpand" runat="server" OnClick="ImageButtonExpand_Click" />
<asp:LinkButton ID="LinkButtonShowHide" runat="server" Text="Revisions" OnClick="LinkButtonShowHide_Click" /></h4>
<asp:Panel ID="PanelMain" runat="server">
<asp:Label ID="lblNegHistory" runat="server" />
<asp:Repeater ID="rptNegotiate" runat="server" OnItemDataBound="rptNegotiate_ItemDataBound1"><ItemTemplate></ItemTemplate></asp:Repeater>
</asp:Panel>
<input type="hidden" id="hdHeadingID" runat="server" />
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="hdVendorID" runat="server" />
