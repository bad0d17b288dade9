<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ParagraphList" %>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"></telerik:RadCodeBlock>
<asp:Panel ID="PanelMain" runat="server"  />
<asp:Label ID="Label1" runat="server"  />
<asp:DropDownList ID="ddlParagraphGroup" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlParagraphGroup_SelectedIndexChanged" />
<asp:Label ID="Label2" runat="server"  />
<asp:DropDownList ID="ddlParagraphType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlParagraphType_SelectedIndexChanged" />
<asp:Panel ID="PanelGrid" runat="server"  />
<telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" OnItemDataBound="RadGrid1_ItemDataBound"><MasterTableView DataKeyNames="ID" AutoGenerateColumns="false"><Columns><telerik:GridTemplateColumn UniqueName="Sel"><ItemTemplate><asp:CheckBox ID="chk" runat="server" /></ItemTemplate></telerik:GridTemplateColumn><telerik:GridBoundColumn DataField="Name" HeaderText="Paragraph" /><telerik:GridTemplateColumn UniqueName="Units"><ItemTemplate><asp:TextBox ID="txtUnit" runat="server" Columns="5" /><asp:DropDownList ID="ddlUOM" runat="server" /><asp:LinkButton ID="bntPreview" runat="server" Text="Preview" /></ItemTemplate></telerik:GridTemplateColumn></Columns></MasterTableView></telerik:RadGrid>
<asp:LinkButton ID="btnAdd" runat="server" Text="Add selected" OnClick="btnAdd_Click" />
<input type="hidden" id="hdProjectID" runat="server" value="0" />
<input type="hidden" id="hdHeadingID" runat="server" value="0" />
<input type="hidden" id="hdSelectedVendorID" runat="server" />
