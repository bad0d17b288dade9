<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ParagraphDetailPreview" %>
<%-- The text of one paragraph and the list of its attachments. --%>
<div class="DocGen_BodyText"><asp:Label ID="lblClauseContens" runat="server" /></div>
<asp:Repeater ID="rptAttachments" runat="server" OnItemDataBound="rptAttachments_ItemDataBound">
<HeaderTemplate><ul class="Attachments"></HeaderTemplate>
<ItemTemplate><li><%# System.Web.HttpUtility.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem, "Name"))) %></li></ItemTemplate>
<FooterTemplate></ul></FooterTemplate>
</asp:Repeater>
