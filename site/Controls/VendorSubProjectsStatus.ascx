<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.VendorSubProjectsStatus" %>
<%-- The sub-tenders of a tender a vendor bids on, each with its include-in-bid box. --%>
<asp:Label ID="LabelLinkInfo" runat="server" Text="Link info" />
<telerik:RadGrid ID="RadGridLinkedTenders" runat="server" AutoGenerateColumns="false" OnItemDataBound="RadGridLinkedTenders_ItemDataBound"><MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID"><Columns><telerik:GridTemplateColumn HeaderText="Tender"><ItemTemplate><asp:HyperLink ID="HyperlinkOpenProject" runat="server" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %>' /> <asp:Image ID="ImageEmail" runat="server" /> <asp:Image ID="ImageIncomplete" runat="server" /></ItemTemplate></telerik:GridTemplateColumn><telerik:GridTemplateColumn HeaderText="Include in bid"><ItemTemplate><asp:CheckBox ID="CkBSubmit" runat="server" AutoPostBack="true" OnCheckedChanged="CkBSubmit_CheckedChanged" /></ItemTemplate></telerik:GridTemplateColumn></Columns></MasterTableView></telerik:RadGrid>
<input type="hidden" id="hdUserID" runat="server" />
<input type="hidden" id="hdProjectID" runat="server" />
