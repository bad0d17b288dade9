<%@ Control Language="C#" AutoEventWireup="true" Inherits="NormeLin.Controls.Breadcrumb" %>
<%-- The trail of pages visited (kept in the session as BreadcrumbItem: URL, Name, Level). --%>
<div class="Breadcrumb">
<asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Default.aspx" Text="elreNo" />
<asp:Repeater ID="Repeater1" runat="server">
<ItemTemplate> &rsaquo; <a href="<%# HttpUtility.HtmlAttributeEncode(((NormeLin.Controls.BreadcrumbItem)Container.DataItem).URL) %>"><%# HttpUtility.HtmlEncode(((NormeLin.Controls.BreadcrumbItem)Container.DataItem).Name) %></a></ItemTemplate>
</asp:Repeater>
</div>
